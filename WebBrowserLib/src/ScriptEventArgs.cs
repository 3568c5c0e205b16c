using System;

namespace WebBrowserLib
{
    /// <summary>
    /// Js调用后台事件参数
    /// </summary>
    public class ScriptEventArgs : EventArgs
    {
        #region 属性

        /// <summary>
        /// 相关命令
        /// </summary>
        public int Command { get; set; }

        /// <summary>
        /// 类型值
        /// </summary>
        public Object[] Params { get; set; }

        #endregion
    }
}
