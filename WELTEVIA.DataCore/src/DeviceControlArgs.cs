/*
 * Parameters for a device control call: channel, disk number and name, and IO number.
 */
namespace WELTEVIA.DataCore
{
    public class DeviceControlArgs
    {
        public int Channel { get; set; }
        public int DiskNumber { get; set; }
        public int IONum { get; set; }
        public string DiskName { get; set; }
    }
}
