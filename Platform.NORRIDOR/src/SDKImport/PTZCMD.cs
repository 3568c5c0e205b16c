/*
 * PTZ command codes: eight move directions 0 to 7, DEL/ADD pairs for focus, light and zoom,
 * OPEN/CLOSE pairs, then cruise and stop.
 */
namespace Platform.NORRIDOR.SDKImport
{
    internal enum PTZCMD
    {
        GPS_PTZ_MOVE_LEFT = 0,
        GPS_PTZ_MOVE_RIGHT = 1,
        GPS_PTZ_MOVE_TOP = 2,
        GPS_PTZ_MOVE_BOTTOM = 3,
        GPS_PTZ_MOVE_LEFT_TOP = 4,
        GPS_PTZ_MOVE_RIGHT_TOP = 5,
        GPS_PTZ_MOVE_LEFT_BOTTOM = 6,
        GPS_PTZ_MOVE_RIGHT_BOTTOM = 7,
        GPS_PTZ_FOCUS_DEL = 8,
        GPS_PTZ_FOCUS_ADD = 9,
        GPS_PTZ_LIGHT_DEL = 10,
        GPS_PTZ_LIGHT_ADD = 11,
        GPS_PTZ_ZOOM_DEL = 12,
        GPS_PTZ_ZOOM_ADD = 13,
        GPS_PTZ_LIGHT_OPEN = 14,
        GPS_PTZ_LIGHT_CLOSE = 15,
        GPS_PTZ_WIPER_OPEN = 16,
        GPS_PTZ_WIPER_CLOSE = 17,
        GPS_PTZ_CRUISE = 18,
        GPS_PTZ_MOVE_STOP = 19,
        /// <summary>
        /// Value 20 is unused, so preset codes begin at 21 and a cast of 20 gives an unnamed value.
        /// </summary>
        GPS_PTZ_PRESET_MOVE = 21,
        GPS_PTZ_PRESET_SET = 22,
        GPS_PTZ_PRESET_DEL = 23
    }
}
