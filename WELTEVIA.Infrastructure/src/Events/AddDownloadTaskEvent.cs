/*
 * Prism pub/sub event whose payload is a list of DownloadTask items plus a Start flag.
 */
using Prism.Events;
using System.Collections.Generic;
using WELTEVIA.Infrastructure.Services;


namespace WELTEVIA.Infrastructure.Events
{
    public class AddDownloadTaskEvent : PubSubEvent<AddDownloadTaskEventArgs>
    {
    }

    public class AddDownloadTaskEventArgs
    {
        private System.Collections.Generic.List<DownloadTask> _taskes;
        /// <summary>
        /// Plain field-backed list with no change notification; it stays null unless the publisher
        /// assigns one.
        /// </summary>
        public System.Collections.Generic.List<DownloadTask> Taskes
        {
            get { return _taskes; }
            set { _taskes = value; }
        }

        public bool Start { get; set; }
    }
}
