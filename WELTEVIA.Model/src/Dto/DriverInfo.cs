/*
 * Describes one driver as returned by the server, with Json.NET mapping each lower-case key
 * through JsonProperty onto a Pascal-case property.
 */
using Newtonsoft.Json;

namespace WELTEVIA.Model.Dto
{
    public class DriverInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("drivername")]
        public string Drivername { get; set; }

        [JsonProperty("tel")]
        public string Tel { get; set; }

        [JsonProperty("sex")]
        public string Sex { get; set; }

        [JsonProperty("age")]
        public int Age { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("cardno")]
        public string Cardno { get; set; }

        [JsonProperty("pid")]
        public string Pid { get; set; }

        /// <summary>
        /// Remarks, Faceimagepath, Driverlicensepath, Fleetname and SendState are typed object, so
        /// Json.NET fills them with the JSON value's own type; a numeric SendState such as 2
        /// arrives as a boxed long, so compare it after Convert.ToInt32 rather than against a boxed
        /// int.
        /// </summary>
        [JsonProperty("remarks")]
        public object Remarks { get; set; }

        [JsonProperty("identityid")]
        public string Identityid { get; set; }

        [JsonProperty("faceimagepath")]
        public object Faceimagepath { get; set; }

        [JsonProperty("driverlicenseno")]
        public string Driverlicenseno { get; set; }

        [JsonProperty("driverlicensepath")]
        public object Driverlicensepath { get; set; }

        /// <summary>
        /// Dates come through as strings and are not parsed here.
        /// </summary>
        [JsonProperty("birthdate")]
        public string Birthdate { get; set; }

        [JsonProperty("createtime")]
        public string Createtime { get; set; }

        [JsonProperty("modifytime")]
        public string Modifytime { get; set; }

        [JsonProperty("fleetname")]
        public object Fleetname { get; set; }
        /// <summary>
        /// 司机同步状态;0为未下发,1为正在下发，2已下发，3下发失败
        /// </summary>
        [JsonProperty("sendState")]
        public object SendState { get; set; }
    }
}
