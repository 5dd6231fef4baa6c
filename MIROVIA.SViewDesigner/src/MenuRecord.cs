/*
 * Plain data holders for a menu: MenuRecord carries a type string and an ordered list of
 * ItemRecord entries, each pairing a menu name with a command string.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Controls.Ribbon;
using MIROVIA.SView.Base;
using System.Windows;
using System.ComponentModel.Design;

namespace MIROVIA.SViewDesigner
{
    public class MenuRecord
    {
        public String Type;
        private List<ItemRecord> itemRecords = new List<ItemRecord>();
        public List<ItemRecord> ItemRecords
        {
            get { return itemRecords; }
            set { itemRecords = value; }
        }

        /// <summary>
        /// Returns null instead of throwing when the index is past the end; for example, with 3
        /// items, index 3 gives null. A negative index still reaches the list indexer, which
        /// throws.
        /// </summary>
        public ItemRecord GetItemIndex(int index)
        {
            if (itemRecords.Count > index)
            {
                return itemRecords[index];
            }
            return null;
        }
    }

    public class ItemRecord
    {
        public String MenuName
        {
            get;
            set;
        }

        public String Command
        {
            get;
            set;
        }
    }
}
