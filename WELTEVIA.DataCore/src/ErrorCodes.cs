/*
 * Result codes used across the data layer, for example DataEntry.Login's Success, UnSupport,
 * PluginNotFound and Exp. Values are implicit and count up from Success, and some members carry a
 * Description string key.
 */
using System.ComponentModel;

namespace WELTEVIA.DataCore
{
    public enum ErrorCodes
    {
        /// <summary>
        /// Being 0, Success is also the default value of an ErrorCodes variable. Inserting a member
        /// shifts every later value: Exp is currently 12 and ReQuryToContinue 26.
        /// </summary>
        Success,
        [Description("strErrorCode_Failed")]
        Failed,
        [Description("strErrorCode_LogInFaild")]
        LogInFaild,
        [Description("strErrorCode_ConnectFaild")]
        Disconnect,
        [Description("strErrorCode_AccountNotExists")]
        AccountNotExists,
        [Description("strErrorCode_PasswordError")]
        PasswordError,
        [Description("strErrorCode_UserCountLimit")]
        UserCountLimit,
        [Description("strErrorCode_UserLogined")]
        UserLogined,
        [Description("strErrorCode_AccountExpired")]
        AccountExpired,
        [Description("strErrorCode_ServerVerError")]
        ServerVerError,
        [Description("strErrorCode_UnInit")]
        UnInit,
        [Description("strErrorCode_UnLogined")]
        UnLogined,
        [Description("strErrorCode_Exception")]
        Exp,
        [Description("strErrorCode_DeviceOffline")]
        DeviceOffline,
        NoRecord,
        ParamError,
        InvalidHandle,
        UnSupport,
        Transferring,
        RecordQuerying,
        BeforeQuerying,
        PluginNotFound,
        [Description("strErrorCode_LoadDataFailed")]
        LoadDataFailed,
        OverTime,
        [Description("strErrorCode_NetOrServerError")]
        NetOrServerError,
        /// <summary>
        /// 云台控制优先级过高
        /// </summary>
        PTZPriorityTooHigh,
        ReQuryToContinue, // Playback: 重新查询以继续
    }
}
