/*
 * Backs a group tree on a GroupPage: a root PropertyModelItemG is built from a fresh
 * GroupInitData, and its Children form the top level of the tree. Searching works by model ID.
 * Callers set SearchID and ExecuteType, then invoke SearchCommand, which forwards to
 * PerformSearch. PerformSearch steps through the matches of FindMatches one per call and wraps to
 * the first match when the list runs out. Depending on the event type, it either reveals and
 * selects the match or only updates its selection.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace MIROVIA.SView.Plugin.FileCommand
{
    /// <summary>
    /// 报表项基类
    /// </summary>
    internal class GroupDataG
    {
        private readonly ObservableCollection<PropertyModelItemG> _firstGeneration;
        private readonly PropertyModelItemG _root;
        private readonly ICommand _searchCommand;
        private UInt64 _searchID;
        /// <summary>
        /// Static, so UpdateVisible reads and writes one flag shared by every GroupDataG instance.
        /// </summary>
        public static bool _bUpdateVisible = true;
        private UInt32 _executetype;

        private GroupPage _userControl;
        /// <summary>
        /// Lazy enumerator over the current search's matches, kept between calls so each search
        /// steps to the next match.
        /// </summary>
        private IEnumerator<PropertyModelItemG> _matchingSModelEnumerator;
        private NodeTreeSelectionG _treeSelection;

        public GroupDataG(SViewControl sviewControl, GroupPage userControl)
        {
            GroupInitData data = new GroupInitData();
            _userControl = userControl;
            _root = new PropertyModelItemG(data, sviewControl);
            // The same collection instance as the root's Children, so changes to the root's
            // children show through FirstGeneration.
            _firstGeneration = _root.Children;
            _searchCommand = new GSearchFamilyTreeCommand(this);
            _treeSelection = new NodeTreeSelectionG();
        }

        public bool UpdateVisible
        {
            get { return _bUpdateVisible; }
            set { _bUpdateVisible = value; }
        }
        public ObservableCollection<PropertyModelItemG> FirstGeneration
        {
            get { return _firstGeneration; }
        }

        public PropertyModelItemG Root
        {
            get { return _root; }
        }

        public NodeTreeSelectionG TreeSelctionT
        {
            get { return _treeSelection; }
            set { _treeSelection = value; }
        }
        /// <summary>
        /// SModelID
        /// </summary>
        public UInt64 SearchID
        {
            get { return _searchID; }
            set { _searchID = value; }
        }

        /// <summary>
        /// 搜索类型、选择搜索、鼠标双我搜索
        /// </summary>
        public UInt32 ExecuteType
        {
            get { return _executetype; }
            set { _executetype = value; }
        }

        /// <summary>
        /// 鼠标双击获取Command
        /// </summary>
        public ICommand SearchCommand
        {
            get { return _searchCommand; }
        }

        public void PerformSearch(object obj)
        {
            // Only EVT_ADD_TREE and EVT_REMOVE_TREE are handled; any other ExecuteType does
            // nothing.
            if (_executetype == (uint)Selector.EventType.EVT_ADD_TREE)
            {
                // Advances to the next match and restarts from the first when there is no
                // enumerator yet or the matches are used up; with matches A and B, successive
                // calls select A, B, A, and so on.
                if (_matchingSModelEnumerator == null || !_matchingSModelEnumerator.MoveNext())
                {
                    RestartMatchingSModelEnumerator();
                }
                PropertyModelItemG model = _matchingSModelEnumerator.Current;
                // Null when the tree holds no node with the search ID.
                if (model == null)
                {
                    return;
                }
                if (model.Parent != null)
                {
                    // Expands only the immediate parent, then selects the node and positions it on
                    // the page.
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

                PropertyModelItemG model = _matchingSModelEnumerator.Current;
                if (model == null)
                {
                    return;
                }
                // For removal, the node's selection state is refreshed without expanding or
                // scrolling.
                model.UpdateSelected();

            }
        }

        /// <summary>
        /// Walks the subtree depth first, clearing IsSelected where set and calling UpdateSelected
        /// on every node, selected or not.
        /// </summary>
        private void SetIsExpandedFalse(PropertyModelItemG model)
        {
            if (model.IsSelected)
            {
                model.IsSelected = false;
            }

            model.UpdateSelected();

            if (model.Children != null && model.Children.Count > 0)
            {
                foreach (PropertyModelItemG models in model.Children)
                {
                    SetIsExpandedFalse(models);
                }
            }
        }

        private void RestartMatchingSModelEnumerator()
        {
            IEnumerable<PropertyModelItemG> matches = FindMatches(_searchID, _root);
            _matchingSModelEnumerator = matches.GetEnumerator();
            // Primes the enumerator so Current is the first match, or null when there is none.
            _matchingSModelEnumerator.MoveNext();
        }

        /// <summary>
        /// Yields in pre-order, a node before its descendants and children in list order; the
        /// starting node itself can match.
        /// </summary>
        public IEnumerable<PropertyModelItemG> FindMatches(UInt64 searchID, PropertyModelItemG smodel)
        {
            if (searchID == smodel.SModelID)
            {
                yield return smodel;
            }
            if (smodel.Children != null)
            {
                // Iterates a copy of each child list taken when that node is reached, not the live
                // collection.
                PropertyModelItemG[] arrMatches = smodel.Children.ToArray();
                for (int i = 0; i < arrMatches.Length; i++)
                {
                    PropertyModelItemG match = arrMatches[i];

                    foreach (PropertyModelItemG models in FindMatches(searchID, match))
                    {
                        yield return models;
                    }
                }
            }
        }
        /// <summary>
        /// Removes aniItem from parentItem's children only; nothing happens if any argument is
        /// null, and sviewControl is only null-checked.
        /// </summary>
        public void DeleteModelItem(SViewControl sviewControl, PropertyModelItemG aniItem, PropertyModelItemG parentItem)
        {
            if (sviewControl == null || aniItem == null || parentItem == null)
            {
                return;
            }
            parentItem.Children.Remove(aniItem);

        }
    }

    /// <summary>
    /// Adapts PerformSearch to ICommand for binding; it can always execute, and its
    /// CanExecuteChanged accessors ignore handlers, so bindings never re-query it.
    /// </summary>
    internal class GSearchFamilyTreeCommand : ICommand
    {
        private readonly GroupDataG _familyTree;
        public GSearchFamilyTreeCommand(GroupDataG familyTree)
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
        /// <summary>
        /// The command parameter is passed through, but PerformSearch does not read it.
        /// </summary>
        public void Execute(object parameter)
        {
            _familyTree.PerformSearch(parameter);
        }
    }
}
