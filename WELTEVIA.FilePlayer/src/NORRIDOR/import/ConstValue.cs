/*
 * Collects numeric codes shared with the native library: argument selectors, error codes, array
 * counts, units, mirror modes, audio formats and rates, file and log types, log event codes, frame
 * types and a path length. Every member is const, so its value is compiled into each caller, and
 * callers must be rebuilt after a change. All are UInt32 except MAX_PATH.
 */
using System;

namespace WELTEVIA.FilePlayer.NORRIDOR.import
{
    internal static class ConstValue
    {
        //argument type
        public const UInt32 AVPLAY_READ_INFO_FRAME = 0xFF000011;//info
        /// <summary>
        /// These selectors exceed Int32.MaxValue. Casting them to int therefore needs an unchecked
        /// context, because as constants a plain cast fails to compile.
        /// </summary>
        public const UInt32 AVPLAY_MAIN_STREAM = 0xFF000022;
        public const UInt32 AVPLAY_VOICE_CHANNEL = 0xFF000033;

        //error code
        public const UInt32 AVFILE_ERR_PASSWORD = 0x0002;
        /// <summary>
        /// Only the password (2) and old-file (3) failures are named here, so compare returned
        /// codes against these values.
        /// </summary>
        public const UInt32 AVFILE_ERR_OLD_FILE = 0x0003;

        //Para Config
        public const UInt32 AVFILE_CHANNEL_COUNT = 16;
        /// <summary>
        /// The structs use the literal SizeConst = 16 for their channel, file and IO-name arrays,
        /// so changing these values does not resize them.
        /// </summary>
        public const UInt32 AVFILE_IO_COUNT = 16;

        //Other Config
        public const UInt32 AVFILE_SPEED_UNIT_KM = 1;
        /// <summary>
        /// Speed unit codes, the same values listed for AVFILEGPSInfo_S.cSpeedUnit.
        /// </summary>
        public const UInt32 AVFILE_SPEED_UNIT_MILE = 2;
        public const UInt32 AVFILE_MIRROR_MODE_NORMAL = 0;
        /// <summary>
        /// Codes to compare with the nMirrorMode argument of DisplayCBFun.
        /// </summary>
        public const UInt32 AVFILE_MIRROR_MODE_LEFTRIGHT = 1;



        /// <summary>
        /// Audio codec codes run from 0 to 9, with 0 meaning unknown. They are identifiers with no
        /// ordering.
        /// </summary>
        public const UInt32 AVFILE_AUDIO_TYPE_UNKOWN = 0;
        public const UInt32 AVFILE_AUDIO_TYPE_ADPCM = 1;
        public const UInt32 AVFILE_AUDIO_TYPE_G726 = 2;
        public const UInt32 AVFILE_AUDIO_TYPE_G726_MEDIA = 3;
        public const UInt32 AVFILE_AUDIO_TYPE_ACC = 4;
        public const UInt32 AVFILE_AUDIO_TYPE_G711U = 5;
        public const UInt32 AVFILE_AUDIO_TYPE_G711A = 6;
        public const UInt32 AVFILE_AUDIO_TYPE_HI_G711U = 7;
        public const UInt32 AVFILE_AUDIO_TYPE_HI_G711A = 8;
        public const UInt32 AVFILE_AUDIO_TYPE_ADPCM_IMA = 9;
        /// <summary>
        /// Rate codes are not sorted by bitrate: code 1 is 40 kbps but code 3 is 8 kbps. Map each
        /// code to its kbps value before ranking rates.
        /// </summary>
        public const UInt32 AVFILE_AUDIO_RATE_UNKOWN = 0;
        public const UInt32 AVFILE_AUDIO_RATE_40KBPS = 1;
        public const UInt32 AVFILE_AUDIO_RATE_16KBPS = 2;
        public const UInt32 AVFILE_AUDIO_RATE_8KBPS = 3;
        public const UInt32 AVFILE_AUDIO_RATE_24KBPS = 4;
        public const UInt32 AVFILE_AUDIO_RATE_32KBPS = 5;
        public const UInt32 AVFILE_AUDIO_RATE_48KBPS = 6;
        /// <summary>
        /// File type codes, the same 0 and 1 values used by nFileType in AVFILEInfo_S and
        /// AVFILEGroup_S.
        /// </summary>
        public const UInt32 AVFILE_TYPE_NORMAL = 0;
        public const UInt32 AVFILE_TYPE_ALARM = 1;
        /// <summary>
        /// Log categories run from 1 to 3. The event codes below fall into thousands bands, but the
        /// band digit is not the category: alarm-named events use the 1000s while LOG_TYPE_ALARM is
        /// 2, and user events use the 2000s.
        /// </summary>
        public const UInt32 AVFILE_LOG_TYPE_OPERATE = 1;
        public const UInt32 AVFILE_LOG_TYPE_ALARM = 2;
        public const UInt32 AVFILE_LOG_TYPE_SYSTEM = 3;
        /// <summary>
        /// For inputs 1 to 8 the code is 1000 plus the input number, so IO_IN_3 gives 1003.
        /// </summary>
        public const UInt32 AVFILE_LOG_IO_IN_1 = 1001;
        public const UInt32 AVFILE_LOG_IO_IN_2 = 1002;
        public const UInt32 AVFILE_LOG_IO_IN_3 = 1003;
        public const UInt32 AVFILE_LOG_IO_IN_4 = 1004;
        public const UInt32 AVFILE_LOG_IO_IN_5 = 1005;
        public const UInt32 AVFILE_LOG_IO_IN_6 = 1006;
        public const UInt32 AVFILE_LOG_IO_IN_7 = 1007;
        public const UInt32 AVFILE_LOG_IO_IN_8 = 1008;
        public const UInt32 AVFILE_LOG_IO_IN_9 = 1001;
        public const UInt32 AVFILE_LOG_IO_IN_10 = 1002;
        public const UInt32 AVFILE_LOG_IO_IN_11 = 1003;
        public const UInt32 AVFILE_LOG_IO_IN_12 = 1004;
        public const UInt32 AVFILE_LOG_IO_IN_13 = 1005;
        public const UInt32 AVFILE_LOG_IO_IN_14 = 1006;
        public const UInt32 AVFILE_LOG_IO_IN_15 = 1007;
        public const UInt32 AVFILE_LOG_IO_IN_16 = 1008;
        /// <summary>
        /// Button, G-sensor and speed events continue the 1000s band from 1017 to 1020.
        /// </summary>
        public const UInt32 AVFILE_LOG_BUTTON = 1017;
        public const UInt32 AVFILE_LOG_G_SENSOR = 1018;
        public const UInt32 AVFILE_LOG_SPEED = 1019;
        public const UInt32 AVFILE_LOG_SPEED_LOW = 1020;
        /// <summary>
        /// A separate run of 1100s codes, 1101 to 1107.
        /// </summary>
        public const UInt32 AVFILE_LOG_VIDEO_LOSS = 1101;
        public const UInt32 AVFILE_LOG_LOWTMEP = 1102;
        public const UInt32 AVFILE_LOG_HIGHTMEP = 1103;
        public const UInt32 AVFILE_LOG_GPS_OUTSIDE = 1104;
        public const UInt32 AVFILE_LOG_HDD_ERROR = 1105;
        public const UInt32 AVFILE_LOG_HDD_FULL = 1106;
        public const UInt32 AVFILE_LOG_MD = 1107;
        /// <summary>
        /// The USER_SD events run from 2001 to 2024, and the USER_HDD events below start a new run
        /// at 2101.
        /// </summary>
        public const UInt32 AVFILE_LOG_USER_SD_LOGIN_SYS = 2001;
        public const UInt32 AVFILE_LOG_USER_SD_BASE_SETUP = 2002;
        public const UInt32 AVFILE_LOG_USER_SD_TERMINAL_SET = 2003;
        public const UInt32 AVFILE_LOG_USER_SD_NETWORK_SET = 2004;
        public const UInt32 AVFILE_LOG_USER_SD_PWD_SET = 2005;
        public const UInt32 AVFILE_LOG_USER_SD_REC_BASESET = 2006;
        public const UInt32 AVFILE_LOG_USER_SD_CHL_SET = 2007;
        public const UInt32 AVFILE_LOG_USER_SD_REC_PLAN = 2008;
        public const UInt32 AVFILE_LOG_USER_SD_SUB_SET = 2009;
        public const UInt32 AVFILE_LOG_USER_SD_ALARM_SET = 2010;
        public const UInt32 AVFILE_LOG_USER_SD_SPEED_SET = 2011;
        public const UInt32 AVFILE_LOG_USER_SD_GSENSORTH_SET = 2012;
        public const UInt32 AVFILE_LOG_USER_SD_TEMP_SET = 2013;
        public const UInt32 AVFILE_LOG_USER_SD_FORMAT_HDD = 2014;
        public const UInt32 AVFILE_LOG_USER_SD_EXPORT_CFG = 2015;
        public const UInt32 AVFILE_LOG_USER_SD_IMPORT_CFG = 2016;
        public const UInt32 AVFILE_LOG_USER_SD_SET_DEFUALT_CFG = 2017;
        public const UInt32 AVFILE_LOG_USER_SD_SYSTEM_UPDATA = 2018;
        public const UInt32 AVFILE_LOG_USER_SD_MOTION_DETECT = 2019;
        public const UInt32 AVFILE_LOG_USER_SD_WIRELESS_SET = 2020;
        public const UInt32 AVFILE_LOG_USER_SD_WIFI_SET = 2021;
        public const UInt32 AVFILE_LOG_USER_SD_PTZ_SET = 2022;
        public const UInt32 AVFILE_LOG_USER_SD_PLAYBACK_FILE = 2023;
        public const UInt32 AVFILE_LOG_USER_SD_TELPHOE = 2024;
        /// <summary>
        /// The USER_HDD codes run from 2101 to 2130 with no gaps.
        /// </summary>
        public const UInt32 AVFILE_LOG_USER_HDD_SYSTEM_INFO = 2101;
        public const UInt32 AVFILE_LOG_USER_HDD_BASE_SETUP = 2102;
        public const UInt32 AVFILE_LOG_USER_HDD_TERMINAL_SET = 2103;
        public const UInt32 AVFILE_LOG_USER_HDD_SECURITY_SET = 2104;
        public const UInt32 AVFILE_LOG_USER_HDD_LOCAL_SET = 2105;
        public const UInt32 AVFILE_LOG_USER_HDD_CENTER_SET = 2106;
        public const UInt32 AVFILE_LOG_USER_HDD_VIDEODISPLAY_SET = 2107;
        public const UInt32 AVFILE_LOG_USER_HDD_RECORD_GENERAL_SET = 2108;
        public const UInt32 AVFILE_LOG_USER_HDD_MAIN_STREAM_SET = 2109;
        public const UInt32 AVFILE_LOG_USER_HDD_SUB_STREAM_SET = 2110;
        public const UInt32 AVFILE_LOG_USER_HDD_PLAN_RECORD_SET = 2111;
        public const UInt32 AVFILE_LOG_USER_HDD_MIRROR_RECORD_SET = 2112;
        public const UInt32 AVFILE_LOG_USER_HDD_ALARM_RECORD_SET = 2113;
        public const UInt32 AVFILE_LOG_USER_HDD_SDBACK_RECORD_SET = 2114;
        public const UInt32 AVFILE_LOG_USER_HDD_ALARM_IO_SET = 2115;
        public const UInt32 AVFILE_LOG_USER_HDD_ALARM_SPEED_SET = 2116;
        public const UInt32 AVFILE_LOG_USER_HDD_ALARM_GSENSOR_SET = 2117;
        public const UInt32 AVFILE_LOG_USER_HDD_ALARM_TEMPRATURE_SET = 2118;
        public const UInt32 AVFILE_LOG_USER_HDD_ALARM_MD_SET = 2119;
        public const UInt32 AVFILE_LOG_USER_HDD_ALARM_LINK_SET = 2120;
        public const UInt32 AVFILE_LOG_USER_HDD_EX_DEV_PTZ_SET = 2121;
        public const UInt32 AVFILE_LOG_USER_HDD_EX_DEV_3G_SET = 2122;
        public const UInt32 AVFILE_LOG_USER_HDD_EX_DEV_WIFI_SET = 2123;
        public const UInt32 AVFILE_LOG_USER_HDD_FORMATE_HDD = 2124;
        public const UInt32 AVFILE_LOG_USER_HDD_FORMATE_SD = 2125;
        public const UInt32 AVFILE_LOG_USER_HDD_FORMATE_MIRROR_USB = 2126;
        public const UInt32 AVFILE_LOG_USER_HDD_RESET_DEFUAL_PAR = 2127;
        public const UInt32 AVFILE_LOG_USER_HDD_EXPORT_PAR = 2128;
        public const UInt32 AVFILE_LOG_USER_HDD_SET_SYSTEM_TIME = 2129;
        public const UInt32 AVFILE_LOG_USER_HDD_GPS_ADJUST_TIME = 2130;
        /// <summary>
        /// System events use 3001 to 3003.
        /// </summary>
        public const UInt32 AVFILE_LOG_SYSTEM_SD_POWNON = 3001;
        public const UInt32 AVFILE_LOG_SYSTEM_SD_POWNOFF = 3002;
        public const UInt32 AVFILE_LOG_SYSTEM_SD_GPSAUTOTIME = 3003;
        /// <summary>
        /// Values for AVFILEFrame_S.u32Type, in the same 0 to 3 order used there.
        /// </summary>
        public const UInt32 AVFILE_FRM_TYPE_I = 0;
        public const UInt32 AVFILE_FRM_TYPE_P = 1;
        public const UInt32 AVFILE_FRM_TYPE_A = 2;
        public const UInt32 AVFILE_FRM_TYPE_INFO = 3;
        /// <summary>
        /// Declared as Int32 so it can size arrays or a SizeConst without a cast. Its 260 matches
        /// the FileCount path slot.
        /// </summary>
        public const Int32 MAX_PATH = 260;
    };
}
