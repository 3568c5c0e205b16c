/*
 * Shapes of server replies deserialized with Json.NET: a paged list of map entries, a
 * vehicle-location window setting whose details sit in an embedded JSON string, an oil-volume
 * key/value pair, and a custom alarm setting. Each reply wraps its payload in status, msg, data
 * and count.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELTEVIA.Model.Dto.DefaultMapDto
{
    /// <summary>
    /// One entry of a paged map list; property names match the JSON keys as written, including
    /// enbale, so they must stay spelled this way.
    /// </summary>
    public class ListItem
    {
        public string key { get; set; }
        public bool isdefault { get; set; }
        public int value { get; set; }
        public bool enbale { get; set; }
        public string mapkey { get; set; }
    }
    /// <summary>
    /// This Data is separate from the one in WELTEVIA.Model.Dto; the namespaces keep the two apart.
    /// </summary>
    public class Data
    {
        /// <summary>
        /// Paging fields; isFirstPage, isLastPage, hasPreviousPage and hasNextPage are strings, not
        /// bools, so they are compared as text.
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
        public string isFirstPage { get; set; }
        public string isLastPage { get; set; }
        public string hasPreviousPage { get; set; }
        public string hasNextPage { get; set; }
        public int navigatePages { get; set; }
        public List<int> navigatepageNums { get; set; }
    }

    public class DefaultMapDto
    {
        public int status { get; set; }
        public string msg { get; set; }
        public Data data { get; set; }
        public int count { get; set; }
    }

    public class ConfigJsonLocationDataFlowThreshold
    {
        public string day { get; set; }
        public string month { get; set; }
        public string settlement { get; set; }
    }

    public class ConfigJsonLocationData
    {
        public string gps { get; set; }
        public string email { get; set; }
        public string chinaRegion { get; set; }
        public ConfigJsonLocationDataFlowThreshold flowThreshold { get; set; }
    }

    public class LocationData
    {
        public string guid { get; set; }
        public int configType { get; set; }
        public string fleetId { get; set; }
        public string configJson { get; set; }
        /// <summary>
        /// Parses configJson again on every read, so it reflects the current string but returns a
        /// new object each time, and edits to that object never reach configJson. A null configJson
        /// makes the read throw, as does malformed JSON. Json.NET also writes this getter when
        /// serializing LocationData.
        /// </summary>
        public ConfigJsonLocationData ConfigJsonLocationData
        {
            get
            {
                return JsonConvert.DeserializeObject<ConfigJsonLocationData>(configJson);
            }
        }
    }

    /// <summary>
    /// 获取车辆位置(浮窗)设置返回数据
    /// </summary>
    public class DefaultLocation
    {
        public int status { get; set; }
        public string msg { get; set; }
        public LocationData data { get; set; }
        public int count { get; set; }
    }
    /// <summary>
    /// 获取车辆位置(浮窗)用来保存油量
    /// </summary>
    public class DefaultLocation_OilVolume
    {
        public double key { get; set; }
        public double val { get; set; }
    }

    /// <summary>
    /// 获取自定义报警设置 返回数据
    /// </summary>   

    public class CustomAlarmData
    {
        public string guid { get; set; }
        public int configType { get; set; }
        public string fleetId { get; set; }
        /// <summary>
        /// Unlike LocationData, the setting stays as raw JSON text with no parsed view.
        /// </summary>
        public string configJson { get; set; }
    }
    public class CustomAlarmDto
    {
        public int status { get; set; }
        public string msg { get; set; }
        public CustomAlarmData data { get; set; }
        public int count { get; set; }
    }
}
