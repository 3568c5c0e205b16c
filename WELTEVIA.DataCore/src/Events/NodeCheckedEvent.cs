using Prism.Events;
using WELTEVIA.Model;
namespace WELTEVIA.DataCore.Events
{
    /// <summary>
    /// 设备勾选Event
    /// </summary>
    public class NodeCheckedEvent : PubSubEvent<NodeCheckedEventArgs>
    {
    }
    /// <summary>
    /// 设备文件夹勾选操作
    /// </summary> 
    public class NodeCheckedEventArgs
    {
        /// <summary>
        /// 车辆对象
        /// </summary>
        public Vehicle Vehicle { get; set; }

        /// <summary>
        /// 设备对象
        /// </summary>
        public Device DVR { get; set; }

        /// <summary>
        /// 通道对象
        /// </summary>
        public VideoChannel Channel { get; set; }

        /// <summary>
        /// 树节点对象
        /// </summary>
        public object Node { get; set; }
    }
}
