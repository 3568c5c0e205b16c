/*
 * Plain response envelope with a status code, a message, a list of DriverGroupInfo entries and a
 * count.
 */
using System.Collections.Generic;

namespace WELTEVIA.Model.Dto
{
    public class DefaultDriverDto
    {
        public int status { get; set; }
        public string msg { get; set; }
        public List<DriverGroupInfo> data { get; set; }
        public int count { get; set; }
    }
}
