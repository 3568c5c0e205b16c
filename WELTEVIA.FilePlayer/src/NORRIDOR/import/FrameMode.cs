/*
 * Public int enum of playback frame-stepping modes with values 0 to 2.
 */
namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    public enum FrameMode:int
    {
        AVPLAY_PLAY_FRAME_NORMAL = 0,
        AVPLAY_PLAY_FRAME_BACKWARD = 1,
        AVPLAY_PLAY_FRAME_FORWARD = 2
    }
}
