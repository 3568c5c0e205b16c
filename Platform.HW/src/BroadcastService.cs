/*
 * Starts, on construction, a background task that loops forever, dequeuing one custom alarm at a
 * time from the shared DataEntry queue and playing it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using WELTEVIA.DataCore;
using VSBase;

namespace Platform.HW
{
    public class BroadcastService
    {
        public BroadcastService()
        {
            Task.Factory.StartNew((Action) delegate
            {
                while (true)
                {
                    if (DataEntry.Instance.CustomAlarmPlayConcurrentQueue.TryDequeue(out var item))
                    {
                        MusicPlaybackConsumer.Play(item);
                    }

                    // The 500 ms pause follows every check, including empty ones, so at most two
                    // alarms start per second.
                    Thread.Sleep(500);
                }
            });
        }
    }
}
