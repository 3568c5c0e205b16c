namespace VSBase
{
    /// <summary>
    /// 本地保存的用户弱密码提醒设置
    /// </summary>
    public class UserLocal
    {
        public string UserName { get; set; }

        /// <summary>
        /// 下次是否还提醒
        /// </summary>
        public bool IsNextTip { get; set; }
    }
}
