/*
 * Three stream modes numbered 1 to 3; the default value 0 names none.
 */
namespace Platform.NORRIDOR.SDKImport {
    using System.Security;
    using System.Windows;

    enum StreamMode : int {
        AVDEC_STREAM_MODE_FILE = 1,
        AVDEC_STREAM_MODE_REAL = 2,
        AVDEC_STREAM_MODE_SMOOTH = 3,

    }
}
