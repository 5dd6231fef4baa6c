/*
 * Turns a behavior action and its nested animations into a tree of PropertySAnimationItem nodes
 * under one synthetic root, and lets a command select, deselect or clear the tree items that refer
 * to a chosen animation. The constructor and InitChildren walk the animation hierarchy depth-first
 * and subscribe every item, root included, so any item's PropertyChanged is raised again through
 * ItemPropertyChanged. SearchBehaviorActionTreeCommand forwards Execute to PerformSearch, which
 * picks its action by ExecuteType. PerformSearch keeps an enumerator over FindMatches between
 * calls, so repeated runs step through the matches in tree order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using AnimationDesignerCLI;
using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// Wraps a single string exposed as DisplayName.
    /// </summary>
    public class Item
    {
        public string DisplayName { get; set; }

        public Item(string value)
        {
            DisplayName = value;
        }
    }

    class BehaviorActionData
    {
        #region Fields

        /// <summary>
        /// A synthetic node with no animation object. It is assigned only when the constructor
        /// receives a non-null behavior action; otherwise it stays null.
        /// </summary>
        private readonly PropertySAnimationItem _root;

        /// <summary>
        /// Holds only the root item.
        /// </summary>
        private List<PropertySAnimationItem> _rootList;

        /// <summary>
        /// A one-element list holding the same root item, built as a separate list from _rootList.
        /// </summary>
        private List<PropertySAnimationItem> _firstGeneration;

        private readonly ICommand _searchCommand;

        public event PropertyChangedEventHandler ItemPropertyChanged;

        private CLISAnimation _searchAnimation;

        /// <summary>
        /// 0 selects the next match, 1 deselects it, and 2 clears selection through expanded
        /// branches; any other value makes PerformSearch do nothing.
        /// </summary>
        private uint _executetype = 0;

        // Keeps track of the item returned from the previous search.
        private IEnumerator<PropertySAnimationItem> _matchingSAnimationItemEnumerator;

        #endregion // Fields

        #region Public Members

        /// <summary>
        /// Returns the root item of the behavior action tree.
        /// </summary>
        public PropertySAnimationItem Root { get { return _root; } }

        public List<PropertySAnimationItem> FirstGeneration
        {
            get
            {
                return _firstGeneration;
            }
        }

        /// <summary>
        /// The root gets the action's name, starts expanded and hides its checkbox. Each top-level
        /// animation becomes a child of the root and is expanded recursively by InitChildren.
        /// </summary>
        public BehaviorActionData(CLISBehaviorAction sBehaviorAction, SViewControl viewControl)
        {
            _searchCommand = new SearchBehaviorActionTreeCommand(this);
            if (sBehaviorAction != null)
            {
                _rootList = new List<PropertySAnimationItem>();

                PropertySAnimationItem rootItem = new PropertySAnimationItem(null, null);
                rootItem.PropertyChanged += ItemPropertyChangedEventHandler;
                rootItem.Name = sBehaviorAction.GetName();
                _rootList.Add(rootItem);
                rootItem.IsExpanded = true;
                rootItem.ShowCheckBox = Visibility.Collapsed;
                _root = rootItem;

                // Each entry is cast to CLISAnimation, so an entry of any other type throws
                // InvalidCastException.
                ArrayList topAnimationList = sBehaviorAction.GetTopAnimation();
                if (topAnimationList != null)
                {
                    for (int i = 0; i < topAnimationList.Count; i++)
                    {
                        CLISAnimation sAniChild = (CLISAnimation)topAnimationList[i];
                        PropertySAnimationItem sAniChildItem = new PropertySAnimationItem(sAniChild, rootItem);
                        sAniChildItem.PropertyChanged += ItemPropertyChangedEventHandler;
                        rootItem.Children.Add(sAniChildItem);
                        InitChildren(sAniChild, sAniChildItem);

                    }
                }

                _firstGeneration = new List<PropertySAnimationItem>();
                if (_rootList != null)
                {
                    for (int i = 0; i < _rootList.Count; i++)
                    {
                        _firstGeneration.Add(_rootList[i]);
                    }
                }
                
            }

        }

        /// <summary>
        /// Works depth-first: each child is attached and fully expanded before its next sibling, so
        /// Children order matches GetChildren order at every level. A null animation or a null
        /// child list adds nothing.
        /// </summary>
        public void InitChildren(CLISAnimation sParentAnimation, PropertySAnimationItem parentPropertySAnimationItem)
        {
            
            if (sParentAnimation != null)
            {
                ArrayList sChildAnimations = sParentAnimation.GetChildren();
                if (sChildAnimations != null)
                {
                    for (int i = 0; i < sChildAnimations.Count; i++)
                    {
                        CLISAnimation sAniChild = (CLISAnimation)sChildAnimations[i];
                        PropertySAnimationItem sAniChildItem = new PropertySAnimationItem(sAniChild, parentPropertySAnimationItem);
                        sAniChildItem.PropertyChanged += ItemPropertyChangedEventHandler;
                        parentPropertySAnimationItem.Children.Add(sAniChildItem);
                        InitChildren(sAniChild, sAniChildItem);
                    }
                }
            }

        }

        /// <summary>
        /// Raises the event again with the original sender, so listeners can tell which item
        /// changed.
        /// </summary>
        void ItemPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
        {
            if (ItemPropertyChanged != null)
                ItemPropertyChanged(sender, e);
        }

        #endregion // Public Members

        #region Search

        /// <summary>
        /// The animation whose tree item the search command looks for.
        /// </summary>
        public CLISAnimation SearchAnimation
        {
            get { return _searchAnimation; }
            set { _searchAnimation = value; }
        }

        public uint ExecuteType
        {
            get { return _executetype; }
            set { _executetype = value; }
        }

        public ICommand SearchCommand { get { return _searchCommand; } }

        /// <summary>
        /// Used by the search command to select or deselect the next matching
        /// item in the tree, or to clear all selections.
        /// </summary>
        public void PerformSearch(object obj)
        {
            // The enumerator is rebuilt only when none exists or the current one is exhausted.
            // After SearchAnimation changes, the remaining matches of the earlier search are still
            // visited first.
            if (ExecuteType == 0 && _searchAnimation != null)
            {
                // Example with two matches, A and B: the first call builds the enumerator and
                // selects A, the second advances to B, and the third finds it exhausted, restarts
                // and selects A again.
                if (_matchingSAnimationItemEnumerator == null || !_matchingSAnimationItemEnumerator.MoveNext())
                    RestartMatchingSAnimationItemEnumerator();

                var result = _matchingSAnimationItemEnumerator.Current;
                // Null when the restarted search found no match.
                if (result == null)
                    return;

                result.IsSelected = true;
            }
            else if(ExecuteType == 1 && _searchAnimation != null)
            {
                if (_matchingSAnimationItemEnumerator == null || !_matchingSAnimationItemEnumerator.MoveNext())
                    RestartMatchingSAnimationItemEnumerator();

                var result = _matchingSAnimationItemEnumerator.Current;
                if (result == null)
                    return;

                result.IsSelected = false;
            }
            else if(ExecuteType == 2 )
            {
                // Clearing starts only if the root is expanded and then descends only through
                // expanded items, so selections under collapsed nodes are kept.
                if (_root.IsExpanded)
                {
                    if (_root.Children != null)
                    {
                        foreach (PropertySAnimationItem child in _root.Children)
                        {
                            SetIsSelectedFalse(child);
                        }
                    }
                }
            }
           
        }

        /// <summary>
        /// Recursive. The root itself is never cleared, because PerformSearch starts at its
        /// children.
        /// </summary>
        private void SetIsSelectedFalse(PropertySAnimationItem animationItem)
        {
            if (animationItem.IsSelected)
            {
                animationItem.IsSelected = false;
            }

            if (animationItem.Children != null && animationItem.IsExpanded && animationItem.Children.Count > 0)
            {
                foreach (PropertySAnimationItem child in animationItem.Children)
                {
                    SetIsSelectedFalse(child);
                }
            }
        }

        /// <summary>
        /// Moves to the first match at once, so Current is ready without the caller calling
        /// MoveNext again.
        /// </summary>
        void RestartMatchingSAnimationItemEnumerator()
        {
            IEnumerable<PropertySAnimationItem> matches = FindMatches(_searchAnimation, _root);
            _matchingSAnimationItemEnumerator = matches.GetEnumerator();
            _matchingSAnimationItemEnumerator.MoveNext();
        }

        /// <summary>
        /// A lazy pre-order walk: each node is yielded before its descendants. Nodes are compared
        /// with IsSame on their animation object; the root has none and is never yielded.
        /// </summary>
        public IEnumerable<PropertySAnimationItem> FindMatches(CLISAnimation searchAnimation, PropertySAnimationItem animationItem)
        {
            if (animationItem.AnimationObject != null
                && animationItem.AnimationObject.IsSame(searchAnimation))
            {
                yield return animationItem;
            }

            if (animationItem.Children != null)
            {
                foreach (PropertySAnimationItem child in animationItem.Children)
                {
                    foreach (PropertySAnimationItem match in FindMatches(searchAnimation, child))
                    {
                        yield return match;
                    }
                }
            }
        }

        #endregion 

    }

    /// <summary>
    /// An ICommand adapter that runs searches on a BehaviorActionData.
    /// </summary>
    internal class SearchBehaviorActionTreeCommand : ICommand
    {
        private readonly BehaviorActionData _familyTree;

        public SearchBehaviorActionTreeCommand(BehaviorActionData familyTree)
        {
            _familyTree = familyTree;
        }

        #region ICommand Members

        /// <summary>
        /// Always executable. CanExecuteChanged has empty accessors, so subscribers are neither
        /// stored nor notified.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        event EventHandler ICommand.CanExecuteChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Passes the parameter on. The outcome is decided by the data object's ExecuteType and
        /// SearchAnimation.
        /// </summary>
        public void Execute(object parameter)
        {
            _familyTree.PerformSearch(parameter);
        }

        #endregion // ICommand Members
    }
}
