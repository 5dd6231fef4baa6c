using M3DCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.SViewExtension.Group;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media.Imaging;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// 组面板树的节点：GroupInitData的固定节点、组管理器中的一个组（Mark为"Group"），
    /// 或组中的一个装配节点（Mark为"SAssemblyNode"）
    /// </summary>
    public class PropertyModelItemG : INotifyPropertyChanged
    {
        #region Fields

        private ObservableCollection<PropertyModelItemG> _children = new ObservableCollection<PropertyModelItemG>();

        private object _Icon;
        private string _name = "";
        private bool _isSelected;
        private bool _isExpanded;
        private PropertyModelItemG _parent;
        private SViewControl sviewControl;
        private bool _isVisible = true;
        private bool _isContextMenuShow = true;
        private SGroup _group;
        private SAssemblyNode _assemblyNode;
        private string sMark;

        private const string Urlpath = "pack://application:,,,/FileCommand;component";

        #endregion

        #region Properties

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Name"));
                    }
                }
            }
        }

        public object Icon
        {
            get { return _Icon; }
            set
            {
                _Icon = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("Icon"));
                }
            }
        }

        /// <summary>
        /// 组和装配节点的显示状态记在SGroup.isVisible、SAssemblyNode.IsVisible中（模型的显隐由GroupEdit命令处理）
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                _isVisible = value;
                if (_group != null)
                {
                    _group.isVisible = value;
                }
                if (_assemblyNode != null)
                {
                    _assemblyNode.IsVisible = value;
                }
                OnPropertyChanged("IsVisible", value);
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    OnPropertyChanged("IsExpanded", _isExpanded);
                }
                if (_isExpanded && _parent != null)
                {
                    _parent.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// 选中组即高亮该组；选中装配节点时在视图中选中对应的模型
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged("IsSelected", _isSelected);
                }
                if (_group != null)
                {
                    _group.IsSelected = value;
                }
                if (_assemblyNode != null)
                {
                    _assemblyNode.IsSelected = value;
                    SModel model = GetNodeModel();
                    if (model != null && value != model.IsSelected())
                    {
                        sviewControl.Selector.AddShape(model);
                    }
                }
            }
        }

        public SGroup Group
        {
            get { return _group; }
        }

        public SAssemblyNode AssemblyNode
        {
            get { return _assemblyNode; }
        }

        public PropertyModelItemG Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public ObservableCollection<PropertyModelItemG> Children
        {
            get { return _children; }
        }

        public int SelectedLevel { get; set; }

        public string SMark
        {
            get { return sMark; }
        }

        public string Mark
        {
            get { return sMark; }
        }

        public bool IsContextMenuShow
        {
            get { return _isContextMenuShow; }
            set { _isContextMenuShow = value; }
        }

        /// <summary>
        /// 组节点为组ID，装配节点为模型的SVL ID，固定节点为0
        /// </summary>
        public UInt64 SModelID
        {
            get
            {
                if (_group != null)
                    return _group.ID;
                if (_assemblyNode != null)
                    return _assemblyNode.NodeID;
                return 0;
            }
        }

        #endregion

        #region Constructors

        public PropertyModelItemG(ModelInitData Data, SViewControl viewControl)
            : this(Data, viewControl, null, 0)
        {
        }

        /// <summary>
        /// 固定节点；非根的"Group"节点的子节点为组管理器中的每个组
        /// </summary>
        public PropertyModelItemG(ModelInitData Data, SViewControl viewControl, PropertyModelItemG parent, int level)
        {
            sviewControl = viewControl;
            _parent = parent;
            SelectedLevel = level;
            SetInitData(Data);
            if (Data != null && Data.ItemList.Count > 0)
            {
                _children = new ObservableCollection<PropertyModelItemG>(
                                                        (from item in Data.ItemList
                                                         select new PropertyModelItemG(item, viewControl, this, level + 1))
                                                         .ToList<PropertyModelItemG>());
            }
            else if (parent != null && sMark.Equals("Group"))
            {
                SGroupManager groupManager = sviewControl?.GroupManager;
                if (groupManager != null && groupManager.GroupArray != null)
                {
                    _children = new ObservableCollection<PropertyModelItemG>(
                                                            (from child in groupManager.GroupArray.Values
                                                             select new PropertyModelItemG(child, viewControl, this, level + 1))
                                                             .ToList<PropertyModelItemG>());
                }
            }
        }

        /// <summary>
        /// 组节点，子节点为组中的装配节点
        /// </summary>
        public PropertyModelItemG(SGroup group, SViewControl viewControl, PropertyModelItemG parent, int level)
        {
            _group = group;
            sviewControl = viewControl;
            _parent = parent;
            SelectedLevel = level;
            SetGroupData(group);
            if (group != null && group.AssemblyNodeArray != null)
            {
                _children = new ObservableCollection<PropertyModelItemG>(
                                                        (from child in _group.AssemblyNodeArray.Values
                                                         select new PropertyModelItemG(child, viewControl, this, level + 1))
                                                         .ToList<PropertyModelItemG>());
            }
        }

        /// <summary>
        /// 装配节点
        /// </summary>
        public PropertyModelItemG(SAssemblyNode assemblyNode, SViewControl viewControl, PropertyModelItemG parent, int level)
        {
            _assemblyNode = assemblyNode;
            sviewControl = viewControl;
            _parent = parent;
            SelectedLevel = level;
            SetAssemblyNodeData(assemblyNode);
        }

        #endregion

        #region Methods

        public void InsertItems(int iIndex, PropertyModelItemG item)
        {
            if (_children == null)
            {
                _children = new ObservableCollection<PropertyModelItemG>();
            }
            if (iIndex >= 0 && iIndex <= _children.Count - 1)
            {
                _children.Insert(iIndex, item);
            }
            else
            {
                _children.Add(item);
            }
        }

        private void SetInitData(ModelInitData data)
        {
            if (data != null)
            {
                _name = data.Name;
                _Icon = data.Icon;
                _isVisible = data.IsVisible;
                _isExpanded = data.IsExpanded;
                sMark = data.Mark;
            }
        }

        private void SetGroupData(SGroup group)
        {
            if (group != null)
            {
                _name = group.Name;
                _isVisible = group.isVisible;
                _isSelected = group.IsSelected;
                _isExpanded = false;
                sMark = "Group";
                _Icon = new BitmapImage(new Uri(Urlpath + "/Images/icon_asm.png", UriKind.Absolute));
            }
        }

        private void SetAssemblyNodeData(SAssemblyNode node)
        {
            if (node != null)
            {
                _name = node.NodeName;
                _isVisible = node.IsVisible;
                _isSelected = node.IsSelected;
                _isExpanded = false;
                sMark = "SAssemblyNode";
                _Icon = new BitmapImage(new Uri(Urlpath + "/Images/icon_part.png", UriKind.Absolute));
            }
        }

        /// <summary>
        /// 装配节点对应的模型（按SVL ID查找）
        /// </summary>
        private SModel GetNodeModel()
        {
            if (sviewControl == null || _assemblyNode == null)
            {
                return null;
            }
            List<SModel> models = sviewControl.ModelManager.GetAllModels();
            if (models == null)
            {
                return null;
            }
            return models.FirstOrDefault(model => model != null && (ulong)model.GetSVLId() == _assemblyNode.NodeID);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName, bool newValue)
        {
            if (propertyName.Equals("IsVisible"))
            {
                sviewControl?.Refresh();
            }
            if (_children != null)
            {
                foreach (PropertyModelItemG item in _children)
                {
                    item.OnPropertyChanged(propertyName, newValue);
                }
            }
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void UpdateSelected()
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("IsSelected"));
            }
        }

        /// <summary>
        /// 父节点在所有子节点都显示时才显示（只改字段，不影响组和模型）
        /// </summary>
        public void UpdateVisiale()
        {
            if (_parent != null)
            {
                foreach (PropertyModelItemG item in _parent._children)
                {
                    _parent._isVisible = true;
                    if (item.IsVisible == false)
                    {
                        _parent._isVisible = false;
                        break;
                    }
                }
                _parent.OnPropertyChanged("IsVisible", _isVisible);
            }
        }

        /// <summary>
        /// 组和装配节点滚动到可见处
        /// </summary>
        public void SetPosition(GroupPage page)
        {
            if (_group != null || _assemblyNode != null)
            {
                page?.SetScrollPosition(SModelID);
            }
        }

        #endregion
    }
}
