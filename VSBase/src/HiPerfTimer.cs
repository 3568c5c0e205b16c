using System.Diagnostics;

namespace VSBase
{
    /// <summary>
    /// High-resolution timer over the performance counter: Start marks the beginning, Stop the end,
    /// and Duration gives the seconds between them.
    /// </summary>
    public class HiPerfTimer
    {
        private long _startTime;
        private long _stopTime;

        public void Start()
        {
            _startTime = Stopwatch.GetTimestamp();
        }

        public void Stop()
        {
            _stopTime = Stopwatch.GetTimestamp();
        }

        /// <summary>
        /// Seconds between the last Start and the last Stop.
        /// </summary>
        public double Duration
        {
            get { return (double)(_stopTime - _startTime) / Stopwatch.Frequency; }
        }
    }
}
