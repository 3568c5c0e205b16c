/*
 * Kinds of real-time data block: a header tag of 1 and three 32-bit frame tags.
 */
namespace Platform.NORRIDOR.SDKImport {
    enum RealDataTypes : int {
        NETMEDIA_REAL_DATA_TYPE_HEAD = 1,
        NETMEDIA_REAL_DATA_TYPE_I_FRAME = 0x63643030,
        NETMEDIA_REAL_DATA_TYPE_P_FRAME = 0x63643130,
        NETMEDIA_REAL_DATA_TYPE_A_FRAME = 0x63643230,
    }
}
