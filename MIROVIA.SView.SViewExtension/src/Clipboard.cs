/*
 * Holds a single object tagged with a format string: SetData replaces whatever was held, Clear
 * drops it, and GetData hands the object back only to a caller asking for the same format.
 */
using System;
namespace MIROVIA.SView.SViewExtension
{
    public class Clipboard
    {
        private Object curObject;
        private string strFormat = "";
        //----------------------------------------
        public Clipboard()
        {
        }
        //----------------------------------------
        public void Clear()
        {
            curObject = null;
            strFormat = "";
        }
        //----------------------------------------
        public void SetData(string strFormat, Object curObject)
        {
            this.strFormat = strFormat;
            this.curObject = curObject;
        }
        //----------------------------------------
        public Object GetData(string strFormat)
        {
            // This is an exact, case-sensitive string match, so asking for any other format yields
            // null.
            if (this.strFormat == strFormat)
                return curObject;
            else
                return null;
        }
    }
}
