/*
 * Two enumerations for the native decoder layer: file alarm categories numbered 0 to 5 in
 * declaration order, and playback speed steps spanning -4 to 4.
 */
namespace Platform.NORRIDOR.SDKImport
{
    enum AVDEC_FILE_ALARM
    {
        AVDEC_FILE_NORMAL,
        AVDEC_FILE_ALARM,
        AVDEC_FILE_ALARM_MOTION,
        AVDEC_FILE_ALARM_IO,
        AVDEC_FILE_ALARM_IA,
        AVDEC_FILE_ALARM_OTHER
    };

    enum AVDEC_PLAY_SPEED
    {
        AVDEC_PLAY_FAST_MAX = 4,
        AVDEC_PLAY_FAST_RATE = 1,
        AVDEC_PLAY_SLOW_MAX = -4,
        AVDEC_PLAY_RATE_NORMAL = 0,
        AVDEC_PLAY_RATE_IFRM = (3),
    }
}
