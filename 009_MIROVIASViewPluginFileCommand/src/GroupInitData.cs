using MIROVIA.SView.Base.Utils;
using System;
using System.Collections.Generic;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// 组面板树的固定节点：根节点下一个“组”节点（Mark为"Group"），其子节点由组管理器中的组生成
    /// </summary>
    public class GroupInitData
    {
        private string imageUrl = "pack://application:,,,/FileCommand;Component";
        private bool _isVisible = false;
        private bool _isShow = false;
        private System.Windows.Media.Imaging.BitmapImage _parImage;
        private bool _isExpanded;
        public string Name { get; set; }
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }
        public bool IsShow
        {
            get { return _isShow; }
            set { _isShow = value; }
        }
        public Object Icon
        {
            get { return _parImage; }
        }
        private List<GroupInitData> itemList = new List<GroupInitData>();
        public List<GroupInitData> ItemList
        {
            get { return itemList; }
            set { itemList = value; }
        }
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { _isExpanded = value; }
        }
        public string Mark { get; set; }

        public GroupInitData(string name, bool visible)
        {
            Name = name;
            IsShow = visible;
            Mark = "";
        }

        public void Add(GroupInitData InitData)
        {
            itemList.Add(InitData);
        }

        public GroupInitData()
        {
            Name = "模型";
            Mark = "";
            IsExpanded = true;
            SetIcon("/Images/icon_asm.png");
            GroupInitData groupData = new GroupInitData(ControlResource.FindString("Model_Group"), false);
            groupData.SetIcon("/Images/icon_asm.png");
            groupData.Mark = "Group";
            groupData.IsExpanded = true;
            Add(groupData);
        }

        public void SetIcon(string ImageUri)
        {
            _parImage = new System.Windows.Media.Imaging.BitmapImage(new Uri(imageUrl + ImageUri, UriKind.Absolute));
        }
    }
}
