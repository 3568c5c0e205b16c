using System;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Model;

namespace Platform.NORRIDOR
{
  /// <summary>
  /// The IMediaService members of the string and multi-window forms. PTZ control is the same
  /// command as the int form; recording while broadcasting, playback of several channels by
  /// device and time, and GPS file download are not offered by the NORRIDOR SDK, so they answer
  /// UnSupport the way StartLocalRecord does.
  /// </summary>
  partial class MediaService
  {
    /// <summary>
    /// Speed and preset arrive as text; anything that is not a number counts as 0.
    /// </summary>
    public ErrorCodes PTZControl(int realHandle, PTZCommand cmd, string speed, string preset, string channel, Device dev)
    {
      int.TryParse(speed, out int speedValue);
      int.TryParse(preset, out int presetValue);
      return PTZControl(realHandle, cmd, speedValue, presetValue);
    }

    public ErrorCodes RecordWhileBroadcasting(VideoChannel cam, string sessionID, string path, bool isEnable = true)
    {
      return ErrorCodes.UnSupport;
    }

    public ErrorCodes StartPlaybackByFile(out int playHandle, string chs, string deviceNo, DateTime begin, DateTime end, IntPtr[] ctrlHandle, bool isAsyncPlay)
    {
      playHandle = -1;
      return ErrorCodes.UnSupport;
    }

    public ErrorCodes DownloadRecordGps(out int downloadHandle, Device device, DateTime? begin, DateTime? end, string storeFileName, out string realStoreFileName)
    {
      downloadHandle = -1;
      realStoreFileName = null;
      return ErrorCodes.UnSupport;
    }
  }
}
