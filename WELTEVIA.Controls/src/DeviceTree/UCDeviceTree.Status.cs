namespace WELTEVIA.Controls.DeviceTree
{
    public partial class UCDeviceTree
    {
        /// <summary>
        /// 创建设备树，并指定初始显示的设备范围（全部/仅在线）。
        /// </summary>
        public UCDeviceTree(bool ShowChannel, SearchUIDeviceStatus deviceStatus) : this(ShowChannel)
        {
            // this(ShowChannel) runs first, so the view model already exists here.
            ViewModel.SearchUIDeviceStatus = deviceStatus;
        }
    }
}
