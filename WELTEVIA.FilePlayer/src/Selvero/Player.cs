/*
 * Implements part of IPlayer for the Selvero backend. It declares the three events and funnels
 * single-file conversion into ConvertAndMergeRecords. The frame-stepping methods do nothing, and
 * conversion, export and list playback all return -1.
 */
using WELTEVIA.FilePlayer.Selvero;
using WELTEVIA.Fenrolia;
using System.Collections.Generic;
using System;
using WELTEVIA.Fenrolia.Media;

namespace WELTEVIA.FilePlayer.Selvero
{
    partial class Player : IPlayer
    {
        public event Action<int, double> ConvertRecordProgress;
        public event Action<string, int, GPS, GSensor, Status> InfoFrameCallback;
        public event Action<int, RecordInfo> PlayEnd;

        /// <summary>
        /// Wraps the file in a one-element list, so the result is whatever ConvertAndMergeRecords
        /// returns, which here is -1.
        /// </summary>
        public int ConvertRecord(RecordInfo file, FileExtensions extension, string fileStore)
        {
            return ConvertAndMergeRecords(new List<RecordInfo> { file }, extension, fileStore);
        }

        /// 服务器有iframe逻辑，无需处理
        public void IFrameForward(int handle)
        {
        }
        public void IFrameBack(int handle)
        {
        }
        public void IFrameCancel(int handle)
        {
        }




        /// <summary>
        /// Does nothing for any handle or flags.
        /// </summary>
        public void PlayOneFrame(int handle, bool isForward, bool isIFrame)
        {
        }

        //   以下命令无需操作
        public int ConvertAndMergeRecords(IEnumerable<RecordInfo> recordFiles, FileExtensions fileExtensions, string fileStore)
        {
            return -1;
        }
        public int ExportFile(RecordInfo recordInfo, string storeFileName)
        {
            return -1;
        }
        public int PlayFileList(List<RecordInfo> recordInfos, DateTime playBegin, List<IntPtr> ctrlHandles)
        {
            return -1;
        }
    }
}
