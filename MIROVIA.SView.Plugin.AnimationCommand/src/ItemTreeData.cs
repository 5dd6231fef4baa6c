/*
 * Tree node for a list of items: each node holds an id, a name, a value and its child nodes, plus
 * flags for deletion, expansion and selection.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public class ItemTreeData
    {
        /// <summary>
        /// Starts with an empty child list so children can be added without a null check, parent id
        /// 0 and not deleted. IsExpanded and IsSelected stay at their default of false.
        /// </summary>
        public ItemTreeData()
        {
            this.IsDeleted = false;
            this.Items = new List<ItemTreeData>();
            this.parentId = 0;
        }
        public int itemId
        {
            get;
            set;
        }
        public String itemName
        {
            get;
            set;
        }
        public String itemValue
        {
            get;
            set;
        }
        public List<ItemTreeData> Items
        {
            get;
            set;
        }
        public int parentId
        {
            get;
            set;
        }
        public Boolean IsDeleted
        {
            get;
            set;
        }
        public Boolean IsExpanded
        {
            get;
            set;
        }
        public Boolean IsSelected
        {
            get;
            set;
        }
    }
}
