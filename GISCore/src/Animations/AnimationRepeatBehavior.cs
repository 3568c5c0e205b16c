using System.Windows;
using System.Windows.Media.Animation;

namespace GISCore.Animations
{
    /// <summary>
    /// 动画重复属性
    /// </summary>
    public enum AnimationRepeatBehavior
    {
        /// <summary>
        /// 不重复
        /// </summary>
        None,

        /// <summary>
        /// 一直重复
        /// </summary>
        Forever
    }
}
