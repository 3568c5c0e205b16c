/*
 * Describes one driver group as returned by the server, with its contact details, online and
 * offline counts, and its drivers as a nested list; JsonProperty attributes map the lower-case
 * JSON keys onto the Pascal-case properties.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WELTEVIA.Model.Dto
{
    public class DriverGroupInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("fleetname")]
        public string Fleetname { get; set; }

        [JsonProperty("pid")]
        public string Pid { get; set; }

        [JsonProperty("contacts")]
        public string Contacts { get; set; }

        [JsonProperty("tel")]
        public string Tel { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("createtime")]
        public string Createtime { get; set; }

        [JsonProperty("modifytime")]
        public string Modifytime { get; set; }

        /// <summary>
        /// Declared as object, so Json.NET fills it with whatever JSON type arrives, for example a
        /// string, a boxed long or a JToken.
        /// </summary>
        [JsonProperty("parentfleetname")]
        public object Parentfleetname { get; set; }

        [JsonProperty("totalcount")]
        public int Totalcount { get; set; }

        [JsonProperty("offlinecount")]
        public int Offlinecount { get; set; }

        [JsonProperty("onlinecount")]
        public int Onlinecount { get; set; }

        [JsonProperty("vehiclecount")]
        public object Vehiclecount { get; set; }

        [JsonProperty("isdefault")]
        public int Isdefault { get; set; }

        [JsonProperty("treeList")]
        public List<DriverInfo> TreeList { get; set; }
    }
}
