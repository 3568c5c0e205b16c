using System;

namespace WELTEVIA.FilePlayer
{
    /// <summary>
    /// One GPS sample read alongside the video; GPSTime ties it to a playback position.
    /// </summary>
    public class GPS
    {
        public double Lng { get; set; }
        public double Lat { get; set; }
        public double Speed { get; set; }
        public int Direction { get; set; }
        public DateTime GPSTime { get; set; }
    }
    /// <summary>
    /// Vehicle status sample; TempValid and SpeedValid flag whether Temperature and Speed hold
    /// readings, with units in TempUnit and SpeedUnit.
    /// </summary>
    public class Status
    {
        public int AccStatus { get; set; }
        public int Brake { get; set; }
        public int Winker { get; set; }
        public int TempValid { get; set; }
        public int TempUnit { get; set; }
        public int SpeedValid { get; set; }
        public int SpeedUnit { get; set; }
        public int AlarmIn { get; set; }
        public int Temperature { get; set; }
        public int Speed { get; set; }
        public DateTime DateTime { get; set; }
    }
    /// <summary>
    /// G-sensor sample read alongside the video: acceleration on the three axes, already divided
    /// by the sensor's unit; Time ties it to a playback position.
    /// </summary>
    public class GSensor
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public DateTime Time { get; set; }
    }
}
