/*
 * Parses the text typed into geometry panels into numbers and reports failure through sentinel
 * values rather than exceptions. A vector comes back through a ref parameter with a status code,
 * and sizes come back as -1 when they cannot be parsed.
 */
using System;
using SyriNex;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    public class FormatUtil
    {
        /// <summary>
        /// Returns 1 on success, -1 for an empty string, and -2 when there are not exactly three
        /// parts or a part fails float.Parse; for example "1,2,3" gives (1,2,3) and status 1, while
        /// "1,2" gives -2. pos is only assigned on success.
        /// </summary>
        public static int formatVector3(string str, ref Vector3 pos)
        {
            int status = 0;
            string[] strs = str.Split(',');
            if (str.Length == 0)
            {
                status = -1;
            }
            else
            {
                if (strs.Length == 3)
                {
                    try
                    {
                        float x = float.Parse(strs[0]);
                        float y = float.Parse(strs[1]);
                        float z = float.Parse(strs[2]);
                        pos = new Vector3(x, y, z);
                        status = 1;
                    }
                    catch (Exception)
                    {
                        status = -2;
                    }
                }
                else
                    status = -2;
            }

            return status;
        }
        /// <summary>
        /// Any parse failure yields -1, so callers treat a size of 0 or less as invalid; the input
        /// "-1" is indistinguishable from a failure.
        /// </summary>
        public static float formatSize(string str)
        {
            float size = -1;
            try
            {
                size = float.Parse(str);
            }
            catch {
                size = -1;
            }
            return size;
        }

        public static double formatDoubleSize(string str)
        {
            double size = -1;
            try
            {
                size = double.Parse(str);
            }
            catch
            {
                size = -1;
            }
            return size;
        }
    }
}
