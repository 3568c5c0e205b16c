/*
 * Shapes the paged oil sensor list reply: OilSensorDto wraps an OilSensor page, and its list holds
 * one ListItem per sensor.
 */
using System.Collections.Generic;

namespace WELTEVIA.Model.Dto
{
    /// <summary>
    /// This ListItem is separate from the one in WELTEVIA.Model.Dto.DefaultMapDto; the namespaces keep
    /// the two apart.
    /// </summary>
    public class ListItem
    {
        public string guid { get; set; }
        public string sensorName { get; set; }
        /// <summary>
        /// Kept as raw JSON text; nothing here parses it.
        /// </summary>
        public string scaleJson { get; set; }
        public string roleNumber { get; set; }
        public string createUsername { get; set; }
        public string memo { get; set; }
        public string createTime { get; set; }
    }
    public class OilSensor
    {
        /// <summary>
        /// Same paging fields as the map list Data type, but list holds oil sensor entries.
        /// </summary>
        public int pageNum { get; set; }
        public int pageSize { get; set; }
        public int size { get; set; }
        public string orderBy { get; set; }
        public int startRow { get; set; }
        public int endRow { get; set; }
        public int total { get; set; }
        public int pages { get; set; }
        public List<ListItem> list { get; set; }
        public int firstPage { get; set; }
        public int prePage { get; set; }
        public int nextPage { get; set; }
        public int lastPage { get; set; }
        /// <summary>
        /// These page flags are strings rather than bools, so they are compared as text.
        /// </summary>
        public string isFirstPage { get; set; }
        public string isLastPage { get; set; }
        public string hasPreviousPage { get; set; }
        public string hasNextPage { get; set; }
        public int navigatePages { get; set; }
        public List<int> navigatepageNums { get; set; }
    }

    public class OilSensorDto
    {
        public int status { get; set; }
        public string msg { get; set; }
        public OilSensor data { get; set; }
        public int count { get; set; }
    }
}
