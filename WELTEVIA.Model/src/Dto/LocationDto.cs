/*
 * Shapes the paged vehicle position reply: LocationDto wraps a Data page whose dataList holds one
 * DataListItem per reported position, carrying coordinates, speed, voltage, oil volume and device
 * state fields, mostly as strings.
 */
using System;
using System.Collections.Generic;

namespace WELTEVIA.Model.Dto
{
    public class DataListItem
    {
        public string guid { get; set; }
        public string deviceguid { get; set; }
        public string deviceName { get; set; }
        /// <summary>
        /// Built on each read as longitude then latitude joined by a comma: longitude 113.5 and
        /// latitude 22.25 give 113.5,22.25; the interpolation uses the current culture, so a comma
        /// decimal separator yields 113,5,22,25.
        /// </summary>
        public string location
        {
            get
            {
                return $"{longitude},{latitude}";
            }
        }
        public double longitude { get; set; }
        public double latitude { get; set; }
        public double altitude { get; set; }
        /// <summary>
        /// Parsed from the JSON into a DateTime, whereas reportTime stays a string.
        /// </summary>
        public DateTime createtime { get; set; }
        public double devVoltage { get; set; }
        public double speed { get; set; }
        public string precision { get; set; }
        public string direct { get; set; }
        public string satellites { get; set; }
        public string mode { get; set; }
        public string recordstateFormatter { get; set; }
        public string videoloststateFormatter { get; set; }
        public string videomaskstateFormatter { get; set; }
        public string iostateFormatter { get; set; }
        public string urgency { get; set; }
        public string accstate { get; set; }
        public string stateJson { get; set; }
        public string reportTime { get; set; }
        public int isLater { get; set; }
        public List<string> tempeAndHumidity { get; set; }

        public string videoLostState { get; set; }
        public string videoMaskState { get; set; }
        public string recordState { get; set; }
        public double oilVolume { get; set; }
        public string overSpeed { get; set; }
        public string ioState { get; set; }
        public string lowSpeed { get; set; }
        /// <summary>
        /// accstate and accState differ only in case; Json.NET matches each JSON key to the
        /// exact-case property first, so each is filled from its own key.
        /// </summary>
        public string accState { get; set; }
    }
    public class Data
    {
        public int totalCount { get; set; }
        public int pageCount { get; set; }
        public int fromCount { get; set; }
        public int toCount { get; set; }
        public int totalNum { get; set; }
        public int pageNum { get; set; }
        public List<DataListItem> dataList { get; set; }
    }

    public class LocationDto
    {
        public int status { get; set; }
        public string msg { get; set; }
        public Data data { get; set; }
        public int count { get; set; }
    }
}
