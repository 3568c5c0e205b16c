/*
 * Native time value packed into one 32-bit word. Each Get method reads one range through
 * Funs.GetData, and GetValue joins those results into a DateTime by formatting them as text and
 * parsing it back.
 */
using System;

namespace Platform.NORRIDOR.SDKImport
{
    struct GPSTime_S
    {
        /// <summary>
        /// Ranges used below: year 0–5, month 6–9, day 10–14, hour 15–19, minute 20–25, second
        /// 26–31, matching the widths listed.
        /// </summary>
        public uint DataValue;/* : 6     //Äê
                                : 4    //ÔÂ
                                : 5    //ÈÕ
                                : 5    //Ê±
                                : 6    //·Ö
                                : 6    //Ãë*/
        public uint GetYear()
        {
            // Adds 2000, so the six-position field covers 2000 through 2063.
            return Funs.GetData(DataValue, 0, 5) + 2000;
        }
        public uint GetMonth()
        {
            return Funs.GetData(DataValue, 6, 9);
        }
        public uint GetDay()
        {
            return Funs.GetData(DataValue, 10, 14);
        }
        public uint GetHour()
        {
            return Funs.GetData(DataValue, 15, 19);
        }
        public uint GetMinute()
        {
            return Funs.GetData(DataValue, 20, 25);
        }
        public uint GetSecond()
        {
            return Funs.GetData(DataValue, 26, 31);
        }

        public DateTime GetValue()
        {
            try
            {
                string strTime = string.Format("{0}-{1}-{2} {3}:{4}:{5}", GetYear(), GetMonth(), GetDay()
                                                                        , GetHour(), GetMinute(), GetSecond());
                DateTime dt = DateTime.MinValue;
                // Parsing uses the current culture. Impossible values, such as month 0 or day 31
                // in a 30-day month, make TryParse fail and leave dt at DateTime.MinValue.
                DateTime.TryParse(strTime, out dt);
                return dt;
            }
            catch (Exception ex)
            {
                VSBase.Log.Logger.Exp(ex);
                return DateTime.MinValue;
            }
        }

        public void SetValue(DateTime dateTime)
        {
            try
            {

            }
            catch (Exception)
            {
               
            }
        }
    }
}
