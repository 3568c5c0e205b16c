/*
 * MediaHandle groups the play and download handles with their record file and channel. FrameInfo
 * describes a decoded planar YUV frame: its size, the luma stride, one stride shared by both
 * chroma planes, and a pointer to each plane.
 */
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Model;

namespace WELTEVIA.DataCore.Media
{
    public class MediaHandle
    {
        public int PlayHandle { get; set; }
        public int DownloadHandle { get; set; }
        public int DownloadHandleUser { get; set; }
        public RecordInfo RecordFile { get; set; }
        public VideoChannel Camera { get; set; }
    }
    public struct FrameInfo
    {
        public int Width;
        public int Height;
        public int YStride;
        public int UVStride;
        public System.IntPtr Y;
        public System.IntPtr U;
        public System.IntPtr V;
    }
}
