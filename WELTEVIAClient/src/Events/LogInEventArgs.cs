/*
 * Carries the state of a login attempt: the step reached, an error message and an error code.
 */
using WELTEVIA.DataCore;


namespace WELTEVIAClient.Events
{
    class LogInEventArgs
    {
        /// <summary>
        /// 登录步骤
        /// </summary>
        public LogInStep Step { get; set; }
        /// <summary>
        /// 错误消息
        /// </summary>
        public string msg { get; set; }
        public ErrorCodes ErrorCode { get; set; }

    }
}
