/*
 * Implements the map for Baidu. Positions inside a fixed longitude/latitude box are converted with
 * Coordtransform.Wgs84tobd09 before they go to the page, and zoom percentages map linearly onto
 * levels 3 to 19. Addresses come from Baidu's reverse geocoding web service, using a key read from
 * the application configuration, and ReverseGeocodingAsync runs the same lookup on a task. The
 * service responses are read into private classes with Newtonsoft.Json.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WebBrowserLib;
using VSBase;
using Log = VSBase.Log;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Globalization;
using WELTEVIA.DataCore;

namespace GISCore.Map
{
    /// <summary>
    /// Internal to the assembly; reports Baidu as both its provider and its coordinate type.
    /// </summary>
    class Baidu : IMap
    {
        private string _mapKey = string.Empty;
        public Baidu(WebBrowserTypes wb) : base(wb)
        {
            try
            {
                // A missing entry throws inside the try and is logged, and an empty entry is
                // logged too. In both cases _mapKey stays a string, and requests are still sent
                // with it.
                var appconfig = DataEntry.Instance.DataService.Config;
                _mapKey = appconfig.AppSettings.Settings["baidukey"].Value;
                if (string.IsNullOrWhiteSpace(_mapKey))
                {
                    Log.Logger.Error("应用程序中的baidukey参数无效。");
                }
            }
            catch
            {
                Log.Logger.Error("应用程序中缺少baidukey参数。");
            }
        }
        #region 地理坐标转换
        /// <summary>
        /// 地理坐标转换
        /// 将百度自定义或GPS坐标转换为百度地理坐标
        /// </summary>
        /// <param name="rs"></param>
        /// <param name="latLng"></param>
        /// <returns></returns>
        private bool LngLatConvert(out LatLng rs, LatLng latLng)
        {
            try
            {
                // Coordinates are formatted with the invariant culture, so the decimal separator
                // is always a dot.
                string url = string.Format(CultureInfo.InvariantCulture, "http://api.map.baidu.com/geoconv/v1/?coords={0},{1}&from=1&to=5&ak={2}", latLng.Lng, latLng.Lat, _mapKey);
                // A 5-second timeout bounds the request; any network or parse error falls into the
                // catch, which returns the input as rs and false.
                var req = (HttpWebRequest)WebRequest.Create(url);
                req.Timeout = 5000;
                var response = (HttpWebResponse)req.GetResponse();
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    var responceText = reader.ReadToEnd();
                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<ConvertResult>(responceText);
                    // A non-zero status is an error code; the input is handed back unchanged,
                    // together with false.
                    if (result.status != 0)
                    {
                        ConvertErrorCode err = (ConvertErrorCode)result.status;
                        string errText = Helper.GetEnumDesc(err);
                        rs = latLng;
                        return false;
                    }
                    // On success the first converted point is used, with x as longitude and y as
                    // latitude, tagged as Baidu coordinates.
                    rs = new LatLng() { CoordinateType = CoordinateTypes.Baidu, Lat = result.result[0].y, Lng = result.result[0].x };
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                rs = latLng;
                return false;
            }
        }
        private class ConvertResultItem
        {
            public double x { get; set; }
            public double y { get; set; }
        }
        private class ConvertResult
        {
            public int status { get; set; }
            public List<ConvertResultItem> result { get; set; }
        }
        /// <summary>
        /// Status codes returned by the conversion service, each with a description read through
        /// Helper.GetEnumDesc.
        /// </summary>
        private enum ConvertErrorCode
        {
            [Description("内部错误")]
            ec1 = 1,
            [Description("转换失败（X→GPS时必现，根据法律规定，不支持将任何类型的坐标转换为GPS坐标）")]
            ec4 = 4,
            [Description("from非法")]
            ec21 = 21,
            [Description("to非法")]
            ec22 = 22,
            [Description("coords格式非法")]
            ec24 = 24,
            [Description("coords个数非法，超过限制")]
            ec25 = 25,

        }


        #endregion

        #region 反向地址解析
        private class BaiduAddressRequestResult
        {
            public int status { get; set; }
        }
        private class BaiduAddressComponent
        {
            public string country { get; set; }
            public string country_code { get; set; }
            public string province { get; set; }
            public string city { get; set; }
            public string district { get; set; }
            public string adcode { get; set; }
            public string street { get; set; }
            public string street_number { get; set; }
            public string direction { get; set; }
            public string distance { get; set; }
        }
        private class BaiduAddress
        {
            public string formatted_address { get; set; }
            public BaiduAddressComponent addressComponent { get; set; }
        }
        /// <summary>
        /// Root of the reverse geocoding response; the property names in these classes match the
        /// JSON keys, and result holds the formatted address and its parts.
        /// </summary>
        private class BaiduAddressJson
        {
            public int status { get; set; }
            public BaiduAddress result { get; set; }
        }
        #endregion

        /// <summary>
        /// FromBase64String runs outside the try, so malformed Base64 throws to the caller; only a
        /// failure of the text decoding falls back to returning the input unchanged.
        /// </summary>
        private string DecodeBase64(Encoding encode, string result)
        {
            string decode = "";
            byte[] bytes = Convert.FromBase64String(result);
            try
            {
                decode = encode.GetString(bytes);
            }
            catch
            {
                decode = result;
            }
            return decode;
        }

       
        public override MapProviders MapProvider => MapProviders.Baidu;

        public override CoordinateTypes CoordinateType => CoordinateTypes.Baidu;

        protected override LatLng AdjustLngLat(LatLng latLng)
        {
            try
            {
                // Only points with longitude 97 to 122 and latitude 17.7 to 43 are converted.
                // Anything else, including an unset (0, 0), comes back as the same object, while
                // (113, 22) comes back as a new LatLng tagged Baidu. A null argument throws here,
                // is logged, and null is returned.
                if((latLng.Lng<97||latLng.Lng>122)
                   ||latLng.Lat<17.7
                   || latLng.Lat > 43)
                {
                    return latLng;
                }
                var ret = Coordtransform.Wgs84tobd09(latLng.Lng, latLng.Lat);
                // The converter returns longitude at index 0 and latitude at index 1.
                return new LatLng() { Lat = ret[1], Lng = ret[0], CoordinateType = CoordinateTypes.Baidu };
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return latLng;
            }
        }
        protected override int PercentToZoom(int percent)
        {
            try
            {
                // Maps 0-100 linearly onto levels 3-19 and truncates: 50 gives 8 + 3 = 11, and 100
                // gives 19. Values above 100 give levels above 19, and negative values give levels
                // below 3.
                double res = (percent / 100.0) * 16;
                return (int)res + 3;
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return 1;
            }
        }
        protected override int ZoomToPercent(int zoom)
        {
            try
            {
                // This is not the exact inverse of PercentToZoom. Levels below 3 read as 0, levels
                // above 19 as 100, and the rest as zoom/19 of 100, so level 11 reads as 57 while
                // 50 percent maps to level 11.
                if (zoom < 3)
                    zoom = 0;
                if (zoom > 19)
                    return 100;
                return (int)(zoom / 19.0 * 100);
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                return 0;
            }
        }
        #region 反向地址编码
        public override string ReverseGeocoding(LatLng latlngWGS)
        {
            try
            {
                // The input is adjusted first, so the query uses Baidu coordinates; a (0, 0) point
                // skips the web request and returns the plain coordinate text.
                LatLng latlng = AdjustLngLat(latlngWGS);
                if (latlng == null || (latlng.Lng == 0 && latlng.Lat == 0))
                {
                    return base.ReverseGeocoding(latlng);
                }
                string addr = "";
                // The query puts latitude before longitude and uses the invariant culture, so
                // decimals always use a dot.
                string url = string.Format(CultureInfo.InvariantCulture, "http://api.map.baidu.com/reverse_geocoding/v3/?ak={0}&output=json&location={1},{2}"
                    , _mapKey,
                    latlng.Lat, latlng.Lng
                    );
                // No Timeout is set here, so the HttpWebRequest default of 100 seconds applies,
                // unlike the 5-second limit in LngLatConvert.
                var req = (HttpWebRequest)WebRequest.Create(url);
                var response = (HttpWebResponse)req.GetResponse();
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    var responceText = reader.ReadToEnd();
                    // An empty body gives an empty string, not the coordinate fallback.
                    if (string.IsNullOrWhiteSpace(responceText))
                    {
                        return "";
                    }
                    try
                    {
                        var result = JsonConvert.DeserializeObject<BaiduAddressJson>(responceText);
                        if (result != null && result.result != null)
                        {
                            // formatted_address is preferred. Otherwise the address parts are
                            // joined with spaces from street to country, and a missing parts
                            // object falls back to the coordinate text.
                            if (string.IsNullOrWhiteSpace(result.result.formatted_address))
                            {
                                if (result.result.addressComponent == null)
                                    addr = string.Format("{0},{1}", latlng.Lng, latlng.Lat);
                                else
                                    addr = string.Format("{0} {1} {2} {3} {4}",
                                        result.result.addressComponent.street,
                                        result.result.addressComponent.district,
                                        result.result.addressComponent.city,
                                        result.result.addressComponent.province,
                                        result.result.addressComponent.country
                                        );
                            }
                            else
                            {
                                addr = result.result.formatted_address;
                            }

                        }
                        // Anything that left addr blank, such as an error status with no result,
                        // falls back to the coordinate text.
                        return string.IsNullOrWhiteSpace(addr) ? base.ReverseGeocoding(latlng) : addr;
                    }
                    catch (Exception)
                    {
                        // Unparseable JSON also falls back to the coordinate text; only failures
                        // outside this inner try produce the exception message.
                        return base.ReverseGeocoding(latlng);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exp(ex);
                // Request failures come back as text that starts with "get address exception:"
                // instead of being thrown.
                return "get address exception:" + ex.Message;
            }
        }
        public override bool ReverseGeocodingAsync(LatLng latlng, Action<string, object> callback, object userData)
        {
            // Runs the synchronous lookup on a task. The callback and userData travel in the state
            // array, and the callback runs on that worker thread after this method has already
            // returned true.
            Task.Factory.StartNew((arg) =>
            {
                string addr = ReverseGeocoding(latlng);
                ((arg as object[])[0] as Action<string, object>).Invoke(addr, (arg as object[])[1]);
            }, new object[] { callback, userData });
            return true;
        }
        #endregion
    }
}
