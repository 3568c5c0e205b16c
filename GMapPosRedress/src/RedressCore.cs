/*
 * Loads an offset table from a text file into two parallel float lists and uses it to shift a
 * longitude/latitude pair. Init must run first, because it fills LngList and LatList. Redress then
 * reads those lists through TempC, a row-major index over a grid 660 cells wide with 0.1-degree
 * steps starting at 72 east and 10 north. Redress bilinearly interpolates the table around its
 * current estimate and refines that estimate over ten passes.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GMapPosRedress
{
    /// <summary>
    /// 地图坐标纠偏
    /// </summary>
    public static class RedressCore
    {
        /// 经度列表
        private static List<float> LngList;
        /// 纬度列表
        private static List<float> LatList;

        /// <summary>
        /// 将纠偏库加载到系统中
        /// 注意：此函数必须先于Redress函数先加载
        /// </summary>
        /// <param name="fileName">偏离库文件路径</param>
        /// <returns>加载成功与否</returns>
        public static bool Init(string fileName)
        {
            FileStream fs = null;
            StreamReader sr = null;
            try
            {
                // FileShare.ReadWrite lets the file open even while another process has it open
                // for writing.
                fs = new FileStream(fileName, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                sr = new StreamReader(fs);
                string temp = "";
                // Each call replaces any lists loaded before.
                LngList = new List<float>();
                LatList = new List<float>();
                // Counts the non-empty tokens seen so far on the current line.
                int mod = 0;
                while (true)
                {
                    temp = sr.ReadLine();
                    if (temp == null) break;

                    string[] ts = temp.Split(' ');
                    for (int i = 0; i < ts.Length; i++)
                    {
                        if (ts[i].Trim() == "") continue;
                        // The first and third non-empty tokens go to LngList and the second and
                        // fourth to LatList, each divided by 100000, so a line "11637000 3992000"
                        // adds 116.37 and 39.92. Tokens after the fourth are skipped.
                        if (mod == 0)
                            LngList.Add(float.Parse(ts[i].Trim()) / 100000.0f);
                        else if (mod == 1)
                            LatList.Add(float.Parse(ts[i].Trim()) / 100000.0f);
                        else if (mod == 2)
                            LngList.Add(float.Parse(ts[i].Trim()) / 100000.0f);
                        else if (mod == 3)
                            LatList.Add(float.Parse(ts[i].Trim()) / 100000.0f);
                        mod++;
                    }
                    // Resets the count so each line starts again with a longitude.
                    mod = 0;
                }
                sr.Close();
                fs.Close();
                return true;
            }
            catch (Exception e)
            {
                // A missing file or an unparsable token ends up here, and the lists keep any
                // values already added.
                return false;
            }
            finally
            {
                if (sr != null) sr.Close();
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// 地图坐标纠偏
        /// 经纬度必须为东经北纬，否则纠偏会失败
        /// 切记：功能函数运行前，必须使用Init先加载离线数据
        /// </summary>
        /// <param name="lat">被纠偏纬度坐标</param>
        /// <param name="lng">被纠偏经度坐标</param>
        /// <param name="rsLat">纠偏后的纬度坐标</param>
        /// <param name="rsLng">纠偏后的经度坐标</param>
        /// <returns></returns>
        public static bool Redress(float lat, float lng, ref float rsLat, ref float rsLng)
        {
            try
            {
                int latIndex;
                int lngIndex;
                int t;

                float lat00;
                float lat01;
                float lat10;
                float lat11;
                float lng00;
                float lng01;
                float lng10;
                float lng11;

                float left;
                float right;
                float top;
                float bottom;

                float logLng = lng;
                float logLat = lat;

                // Runs ten passes, and each one feeds the new estimate back in.
                for (t = 0; t < 10; t++)
                {
                    // Takes the grid column from the estimate's longitude and the row from its
                    // latitude, truncated, so 116.37, 39.92 gives 443 and 299.
                    latIndex = (int)((logLng - 72.0) * 10.0);
                    lngIndex = (int)((logLat - 10.0) * 10.0);

                    // Reads the corners in the order (i,j), (i+1,j), (i+1,j+1), (i,j+1); in the
                    // example, TempC(443,299) is 197783.
                    lng00 = LngList[TempC(latIndex, lngIndex)];
                    lat00 = LatList[TempC(latIndex, lngIndex)];
                    lng01 = LngList[TempC(latIndex + 1, lngIndex)];
                    lat01 = LatList[TempC(latIndex + 1, lngIndex)];
                    lng10 = LngList[TempC(latIndex + 1, lngIndex + 1)];
                    lat10 = LatList[TempC(latIndex + 1, lngIndex + 1)];
                    lng11 = LngList[TempC(latIndex, lngIndex + 1)];
                    lat11 = LatList[TempC(latIndex, lngIndex + 1)];

                    // Position inside the cell as fractions from 0 up to under 1, which are 0.7
                    // and 0.2 in the example.
                    left = (float)((logLng - 72.0 - 0.1 * latIndex) * 10.0);
                    right = (float)((logLat - 10.0 - 0.1 * lngIndex) * 10.0);

                    // Bilinear blend of the four corners minus the current estimate, giving how
                    // far the table value lies from it.
                    top = (float)((1.0 - left) * (1.0 - right) * lng00 + left * (1.0 - right) * lng01 + left * right * lng10 + (1.0 - left) * right * lng11 - logLng);
                    bottom = (float)((1.0 - left) * (1.0 - right) * lat00 + left * (1.0 - right) * lat01 + left * right * lat10 + (1.0 - left) * right * lat11 - logLat);

                    // Since top adds back logLng minus itself, this sets the estimate to the mean
                    // of the input and the interpolated table value.
                    logLng = (float)((logLng + lng + top) / 2.0);
                    logLat = (float)((logLat + lat + bottom) / 2.0);
                }
                rsLng = logLng;
                rsLat = logLat;
                return true;
            }
            catch (Exception e)
            {
                // Any failure, such as Init not yet run or an index outside the table, returns the
                // input unchanged.
                rsLat = lat;
                rsLng = lng;
                return false;
            }
        }

        /// <summary>
        /// 定义纠偏离线数据库的寻址系统
        /// </summary>
        /// <param name="i">离线库中x坐标</param>
        /// <param name="j">离线库中y坐标</param>
        /// <returns></returns>
        private static int TempC(int i, int j)
        {
            // Row-major layout with 660 cells per row, so j picks the row and i the column.
            return i + 660 * j;
        }
    }
}
