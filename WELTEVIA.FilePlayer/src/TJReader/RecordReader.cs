/*
 * Lists every recording on the disk through the DiskRead SDK, running on a thread-pool thread
 * through Task.Run. It opens a search session, copies the unit list into managed structs, frees
 * the native list and closes the session. It then opens a fresh session and, for each unit, copies
 * its record list into RecordInfo objects before freeing that native list. The session is closed
 * at the end. Any exception is logged, and the records gathered so far are returned, so callers
 * get a possibly partial or empty list instead of an exception.
 */
using WELTEVIA.FilePlayer.TJReader;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Collections.Generic;
using System;
using VSBase.Log;

namespace WELTEVIA.FilePlayer.TJReader
{
    static class RecordReader
    {
        public static async Task<List<RecordInfo>> SearchAsync()
        {
            return await Task.Run(() =>
            {
                var files = new List<RecordInfo>();
                try
                {
                    var unLists = new List<SDK.UnitItem_t>();
                    Logger.Verbose($"COMM_InitSearch -- begin");
                    //  磁盘读取初始描述符
                    IntPtr intPtrS = SDK.COMM_InitSearch();
                    Logger.Verbose($"COMM_InitSearch -- end");

                    //  获取通道列表
                    IntPtr ptrUnitList = Marshal.AllocHGlobal(4);
                    Logger.Verbose($"COMM_GetUnitList -- begin");
                    int nRecNum = SDK.COMM_GetUnitList(intPtrS, ptrUnitList);
                    Logger.Verbose($"COMM_GetUnitList -- end");
                    IntPtr pStartList = (IntPtr)Marshal.ReadInt32(ptrUnitList);
                    Marshal.FreeHGlobal(ptrUnitList);
                    {
                        int nItemSize = Marshal.SizeOf(typeof(SDK.UnitItem_t));
                        for (int i = 0; i < nRecNum; i++)
                        {
                            // PtrToStructure copies each item, stepping by the struct size (8
                            // bytes for UnitItem_t), so the managed copies stay valid after
                            // COMM_FreeUnitList. When nRecNum is 0, nothing is read.
                            SDK.UnitItem_t unitItem = (SDK.UnitItem_t)Marshal.PtrToStructure(pStartList + i * nItemSize, typeof(SDK.UnitItem_t));
                            unLists.Add(unitItem);
                        }
                    }

                    //  获取到通道列表后，应马上释放
                    Logger.Verbose($"COMM_FreeUnitList -- begin");
                    SDK.COMM_FreeUnitList(pStartList);
                    Logger.Verbose($"COMM_FreeUnitList -- end");
                    Logger.Verbose($"COMM_QuitSearch -- begin");

                    SDK.COMM_QuitSearch(intPtrS);
                    Logger.Verbose($"COMM_QuitSearch -- end");

                    Logger.Verbose($"COMM_InitSearch -- begin");
                    // The per-unit record search runs on this second session, not the one used for
                    // the unit list.
                    intPtrS = SDK.COMM_InitSearch();
                    Logger.Verbose($"COMM_InitSearch -- end");
                    //  遍历每一条通道
                    foreach (var list in unLists)
                    {
                        //  获取录像列表
                        IntPtr ptr = Marshal.AllocHGlobal(4);
                        Logger.Verbose($"COMM_SearchUnitRecList -- begin");

                        int recNum = SDK.COMM_SearchUnitRecList(intPtrS, list.unit_id, ptr);
                        Logger.Verbose($"COMM_SearchUnitRecList -- end");

                        IntPtr pStart = (IntPtr)Marshal.ReadInt32(ptr);
                        Marshal.FreeHGlobal(ptr);

                        // The stride is 32 bytes per RecordItem_t under its Pack = 8 layout.
                        int itemSize = Marshal.SizeOf(typeof(SDK.RecordItem_t));
                        for (int i = 0; i < recNum; i++)
                        {
                            SDK.RecordItem_t recordItem = (SDK.RecordItem_t)Marshal.PtrToStructure(pStart + i * itemSize, typeof(SDK.RecordItem_t));
                            var file = new RecordInfo();
                            // AlarmType is filled from record_type, not from the alarm_type field.
                            file.AlarmType = (int)recordItem.record_type;
                            file.ChannelNum = (int)recordItem.chn;
                            file.Size = (int)recordItem.record_size;
                            // Times are Unix seconds added to a 1970 date with no time-zone
                            // conversion; for example, start_time 3600 becomes 1970-01-01
                            // 01:00:00.
                            file.Begin = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(recordItem.start_time);
                            file.End = DateTime.Parse("1970-01-01 00:00:00").AddSeconds(recordItem.end_time);
                            // FilePath holds the name built by GetRecordFileName, not a path read
                            // from the disk.
                            file.FilePath = recordItem.GetRecordFileName();
                            files.Add(file);
                        }
                        Logger.Verbose($"COMM_FreeUnitRecList -- begin");
                        // Each unit's native list is freed right after its items are copied,
                        // before the next unit is searched.
                        SDK.COMM_FreeUnitRecList(pStart);
                        Logger.Verbose($"COMM_FreeUnitRecList -- end");
                    }

                    //  关闭会话描述符
                    Logger.Verbose($"COMM_QuitSearch -- begin");
                    SDK.COMM_QuitSearch(intPtrS);
                    Logger.Verbose($"COMM_QuitSearch -- end");

                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
                return files;
            });
        }
    }
}
