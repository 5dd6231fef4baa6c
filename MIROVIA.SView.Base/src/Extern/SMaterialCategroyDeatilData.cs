/*
 * Data holder for one detail entry of a material category: an internal detail name, a display name
 * and a list of strings. The list starts empty and is replaced by reference when the setter is
 * used.
 */
using System.Collections.Generic;

namespace MIROVIA.SView.Base.Extern
{
    public class SMaterialCategroyDeatilData
    {

        private string _detailName;

        private string _displayDetailName;

        /// <summary>
        /// Created empty at construction, so DetailCategroyList is not null unless it is set to
        /// null.
        /// </summary>
        private List<string> _detailCategroyList = new List<string>();



        public SMaterialCategroyDeatilData()
        {

        }

        /// <summary>
        /// 细类名称
        /// 由C++使用
        /// </summary>
        public string DetailName
        {
            get
            {
                return _detailName;
            }
            set
            {
                _detailName = value;
            }
        }

        /// <summary>
        /// 显示类名称
        /// </summary>
        public List<string> DetailCategroyList
        {
            get
            {
                return _detailCategroyList;
            }
            set
            {
                _detailCategroyList = value;
            }
        }

        /// <summary>
        /// 显示的细类名称
        /// </summary>
        public string DisplayDetailName
        {
            get
            {
                return _displayDetailName;
            }
            set
            {
                _displayDetailName = value;
            }
        }
    }
}
