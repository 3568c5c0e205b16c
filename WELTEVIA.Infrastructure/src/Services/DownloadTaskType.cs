/*
 * Kind of download task; Record is 0 and so the default.
 */
namespace WELTEVIA.Infrastructure.Services
{
    public enum DownloadTaskType
    {
        Record,
        RecordGps
    }
}
