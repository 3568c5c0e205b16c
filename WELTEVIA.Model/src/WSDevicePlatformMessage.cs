/*
 * Plain public-field shapes for a device message: an action string, then a payload with the device
 * guid, two nullable times and an alarm type, nesting a further payload whose disk and traffic
 * figures are all strings; nothing here parses or checks them.
 */
using System;

namespace WELTEVIA.Model
{
    public class WSDevicePlatformMessage
    {
        public string action;//系统操作指令，如 msg等
        public WSDevicePlatformMessage_payload payload;//消息指令体
    }

    public  class WSDevicePlatformMessage_payload
    {
        public string guid;//此guid需与device信息中的guid匹配
        public DateTime? createTime;//所对应的本端时间
        public DateTime? reportTime;//上报本端时间
        public int alarmType;
        public WSDevicePlatformMessage_payload_payload payload;
    }

    public  class WSDevicePlatformMessage_payload_payload
    {
        public string freeSpace;
        public string totalSpace;//剩余
        public string dayUsed;
        public string daylimit;
        public string monthUsed;
        public string monthLimit;
    }
}
