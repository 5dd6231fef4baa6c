/*
 * Data holder for one material category: an internal name, a display name, a list of
 * SMaterialCategroyDeatilData entries and a list of category strings. Both lists start empty, so
 * they can be filled with Add without a null check unless a setter assigns null.
 */
using System;
using System.Collections.Generic;

namespace MIROVIA.SView.Base.Extern
{
    public class SMaterialCategroyData
    {
        private String _name;

        private string _displayName;

        /// <summary>
        /// Created empty at construction. The setter replaces the list reference itself, so later
        /// changes through either reference affect the same list.
        /// </summary>
        private List<SMaterialCategroyDeatilData> _detailList = new List<SMaterialCategroyDeatilData>();

        /// <summary>
        /// Created empty at construction; the setter swaps the reference rather than copying items.
        /// </summary>
        private List<string> _categroyList = new List<string>();

        public SMaterialCategroyData()
        {

        }

        /// <summary>
        /// 类型名称
        /// 由C++使用
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }


        /// <summary>
        /// 详细信息列表
        /// 由C++使用
        /// </summary>
        public List<SMaterialCategroyDeatilData> DetailList
        {
            get
            {
                return _detailList;
            }
            set
            {
                _detailList = value;
            }
        }


        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }

        /// <summary>
        /// 归类
        /// </summary>
        public List<string> CategroyList
        {
            get
            {
                return this._categroyList;
            }
            set
            {
                this._categroyList = value;
            }
        }
    }
}
