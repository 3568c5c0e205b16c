/*
 * Groups a byte buffer, its separate length, caller data, a device number and a channel number
 * into one object.
 */
namespace Platform.NORRIDOR
{
    class DeviceSnapTask
    {
        public byte[] Data { get; set; }
        public int DataLenght { get; set; }
        public object UserData { get; set; }
        public string DeviceNo;
        public int ChannelNumber;
    }
}
