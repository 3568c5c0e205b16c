/*
 * Shape of a version-check reply: a status code plus data holding "last" and "low" version strings
 * for the web, pc and app clients. Only Pc turns its strings into integers for comparison.
 */
using System;

namespace WELTEVIA.Model
{
    public class Web
    {

        public string last { get; set; }
        public string low { get; set; }

    }
    
    public class Pc
    {

        public string last { get; set; }
        public string low { get; set; }

        public int lastVersion
        {
            get
            {
                // The dots are removed and the remaining digits are parsed, so "1.2.10" becomes
                // 1210. A string that does not parse yields 0, and a null last throws on Replace.
                int intLast = 0;
                int.TryParse(this.last.Replace(".", ""), out intLast);
                return intLast;
            }
        }

        public int lowVersion
        {
            get
            {
                // lowVersion applies the same rule to the low string.
                int intLast = 0;
                int.TryParse(this.low.Replace(".", ""), out intLast);
                return intLast;
            }
        }

    }
    
    public class App
    {

        public string last { get; set; }
        public string low { get; set; }

    }
    
    public class VersionCheckData
    {

        public Web web { get; set; }
        public Pc pc { get; set; }
        public App app { get; set; }

    }
    
    public class VersionCheck
    {

        public int status { get; set; }
        public VersionCheckData data { get; set; }

    }
}
