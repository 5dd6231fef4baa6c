using MIROVIA.SView.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// 协同面板的树数据：根节点由TeamworkInitData构造，FirstGeneration为其第一级子节点
    /// </summary>
    class TeamworkData
    {
        private readonly ObservableCollection<PropertyModelItemT> _firstGeneration;
        private readonly PropertyModelItemT _root;
        private readonly ICommand _searchCommand;
        private UInt64 _searchID;
        private UInt32 _executetype;
        private TeamworkPage _userControl;
        private IEnumerator<PropertyModelItemT> _matchingSModelEnumerator;
        private NodeTreeSelectionT _treeSelectionT;

        /// <summary>
        /// 控制只更新当前点击的node节点而不影响其他节点
        /// </summary>
        public static bool _bUpdateVisible = false;

        public TeamworkData(SViewControl sviewControl, TeamworkPage userControl)
        {
            TeamworkInitData initData = new TeamworkInitData();
            _userControl = userControl;
            _root = new PropertyModelItemT(initData, sviewControl);
            _firstGeneration = _root.Children;
            _searchCommand = new TSearchFamilyTreeCommand(this);
            _treeSelectionT = new NodeTreeSelectionT();
        }

        public bool UpdateVisible
        {
            get { return _bUpdateVisible; }
            set { _bUpdateVisible = value; }
        }

        public ObservableCollection<PropertyModelItemT> FirstGeneration
        {
            get { return _firstGeneration; }
        }

        public NodeTreeSelectionT TreeSelctionT
        {
            get { return _treeSelectionT; }
            set { _treeSelectionT = value; }
        }

        /// <summary>
        /// 查找的对象ID
        /// </summary>
        public UInt64 SearchID
        {
            get { return _searchID; }
            set { _searchID = value; }
        }

        /// <summary>
        /// 搜索类型：0选中并定位，1选中，2清空
        /// </summary>
        public UInt32 ExecuteType
        {
            get { return _executetype; }
            set { _executetype = value; }
        }

        public ICommand SearchCommand
        {
            get { return _searchCommand; }
        }

        public void PerformSearch(object obj)
        {
            if (_executetype == (uint)Selector.EventType.EVT_ADD_TREE)
            {
                if (_matchingSModelEnumerator == null || !_matchingSModelEnumerator.MoveNext())
                {
                    RestartMatchingSModelEnumerator();
                }
                PropertyModelItemT model = _matchingSModelEnumerator.Current;
                if (model == null)
                {
                    return;
                }
                if (model.Parent != null)
                {
                    model.Parent.IsExpanded = true;
                }
                model.UpdateSelected();
                model.SetPosition(_userControl);
            }
            else if (_executetype == (uint)Selector.EventType.EVT_REMOVE_TREE)
            {
                if (_matchingSModelEnumerator == null || !_matchingSModelEnumerator.MoveNext())
                {
                    RestartMatchingSModelEnumerator();
                }
                PropertyModelItemT model = _matchingSModelEnumerator.Current;
                if (model == null)
                {
                    return;
                }
                model.UpdateSelected();
            }
            else if (_executetype == (uint)Selector.EventType.EVT_CLEAR_TREE)
            {
                _root.UpdateSelected();
                if (_root.Children != null)
                {
                    foreach (PropertyModelItemT model in _root.Children)
                    {
                        SetIsSelectedFalse(model);
                    }
                }
            }
        }

        private void SetIsSelectedFalse(PropertyModelItemT model)
        {
            if (model.IsSelected)
            {
                model.IsSelected = false;
            }
            model.UpdateSelected();
            if (model.Children != null && model.Children.Count > 0)
            {
                foreach (PropertyModelItemT child in model.Children)
                {
                    SetIsSelectedFalse(child);
                }
            }
        }

        private void RestartMatchingSModelEnumerator()
        {
            IEnumerable<PropertyModelItemT> matches = FindMatches(_searchID, _root);
            _matchingSModelEnumerator = matches.GetEnumerator();
            _matchingSModelEnumerator.MoveNext();
        }

        public IEnumerable<PropertyModelItemT> FindMatches(UInt64 searchID, PropertyModelItemT smodel)
        {
            if (searchID == smodel.SModelID)
            {
                yield return smodel;
            }
            if (smodel.Children != null)
            {
                PropertyModelItemT[] arrMatches = smodel.Children.ToArray();
                for (int i = 0; i < arrMatches.Length; i++)
                {
                    foreach (PropertyModelItemT models in FindMatches(searchID, arrMatches[i]))
                    {
                        yield return models;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 执行search功能的Command类
    /// </summary>
    class TSearchFamilyTreeCommand : ICommand
    {
        private readonly TeamworkData _familyTree;

        public TSearchFamilyTreeCommand(TeamworkData familyTree)
        {
            _familyTree = familyTree;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public void Execute(object parameter)
        {
            _familyTree.PerformSearch(parameter);
        }
    }

    /// <summary>
    /// 协同树的当前选中节点
    /// </summary>
    class NodeTreeSelectionT : INotifyPropertyChanged
    {
        private PropertyModelItemT _selectedItem;
        public PropertyModelItemT MySelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("MySelectedItem"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
