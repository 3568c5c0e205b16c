/*
 * Prism event reporting an upload by handle and file name, with a double progress, an integer
 * status and an ErrorCodePlatform code.
 */
using Prism.Events;
using WELTEVIA.Model;

namespace WELTEVIA.DataCore.Events
{
    public class UploadFileToServerEvent : PubSubEvent<UploadFileToServerEventArg>
    {

    }
    public class UploadFileToServerEventArg
    {
        public double Progress { get; set; }
        public string FileName { get; set; }
        public int UploadHandle { get; set; }
        public int Status { get; set; }
        public ErrorCodePlatform ErrorCode { get; set; }
    }
}
