/*
 * Defines what a recorded-video player backend must offer: searching a folder for recordings,
 * playing one or several into native window handles, controlling playback, and converting or
 * exporting recordings. PlayFile and PlayFileList return an int, and every control method takes an
 * int handle. Results that arrive later come back through the SearchDirectory callback and the
 * three events, which report conversion progress, per-frame GPS, G-sensor and status data, and the
 * end of playback.
 */
using WELTEVIA.Fenrolia;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.FilePlayer.NORRIDOR;
using WELTEVIA.FilePlayer.Selvero;

namespace WELTEVIA.FilePlayer
{
    public interface IPlayer
    {
        event Action<int, double> ConvertRecordProgress;
        event Action<string, int, GPS, GSensor, Status> InfoFrameCallback;
        event Action<int, RecordInfo> PlayEnd;

        /// <summary>
        /// 从文件系统搜索指定类型的指定通道的录像
        /// </summary>
        /// <param name="path">路径</param>
        /// <param name="callback">是否有新数据，即是否首次访问</param>
        /// <param name="recordType"></param>
        /// <returns></returns>
        Task SearchDirectory(string path, Action<RecordInfo, bool> callback, RecordType recordType = RecordType.All);

        /// <summary>
        /// 播放录像
        /// </summary>
        /// <param name="file"></param>
        int PlayFile(RecordInfo file, DateTime playBegin, IntPtr ctrlHandle);
        /// <summary>
        /// Takes a list of recordings and a list of native window handles with one shared start
        /// time, and returns a single int, like PlayFile.
        /// </summary>
        int PlayFileList(List<RecordInfo> recordInfos, DateTime playBegin, List<IntPtr> ctrlHandles);
        void Pause(int playHandle, bool isPause);
        void SetPlayRate(int playHandle, int rate);
        bool Stop(int handle);
        void SoundControl(int handle, bool open);
        void SetVolume(int handle, int volume);
        void SetTimePlayed(int handle, int milliseconds);
        /// <summary>
        /// Returns the position through an out parameter rather than a return value; it uses the
        /// same millisecond unit that SetTimePlayed takes.
        /// </summary>
        void GetTimePlayed(int handle, out int milliseconds);
        string Snap(int handle, string fileStore);
        void IFrameForward(int handle);
        void IFrameBack(int handle);
        void IFrameCancel(int handle);
        void PlayOneFrame(int handle, bool isForward, bool isIFrame);

        /// <summary>
        /// ConvertRecord takes one recording and ConvertAndMergeRecords takes many; both take the
        /// target format and output location and return an int.
        /// </summary>
        int ConvertRecord(RecordInfo file, FileExtensions extension, string fileStore);
        int ConvertAndMergeRecords(IEnumerable<RecordInfo> recordFiles, FileExtensions fileExtensions, string fileStore);

        /// <summary>
        /// 导出文件，平台格式是“文件名.20170203T113000.h264” 
        /// </summary>
        /// <param name="recordInfo">录像信息</param>
        /// <param name="storeFileName">存储文件全路径</param>
        /// <returns></returns>
        int ExportFile(RecordInfo recordInfo, string storeFileName);
    }
}
