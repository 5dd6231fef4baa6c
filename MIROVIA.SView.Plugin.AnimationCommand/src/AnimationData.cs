/*
 * Builds and edits a tree of PropertyAnimationItem nodes from the process managers of an
 * SViewControl's simulation animation manager. The constructor fills the top level from the step
 * manager. It also stores the current process manager and process IDs in static fields, so each
 * construction overwrites what CurrentActiveProcess and CurrentActiveStep return for all
 * instances. Top-level items are held in two lists, RootList and FirstGeneration, which start with
 * the same items in the same order. The add, insert and delete methods change both lists together,
 * while deeper items live in each parent's Children list.
 */
using System.Collections.Generic;

using System.Windows;
using AnimationDesignerCLI;

using MIROVIA.SView.Base;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public class AnimationData
    {
        /// <summary>
        /// The add and insert methods do nothing useful with AnimationType_Manager: an item is
        /// built but null is returned, and the delete method ignores it.
        /// </summary>
        public enum AnimationType
        {
            AnimationType_Manager,
            AnimationType_Process,
            AnimationType_Step,
        }

        /// <summary>
        /// A separate list object from _rootList that holds the same top-level items; each
        /// top-level change is applied to both lists.
        /// </summary>
        private List<PropertyAnimationItem> _firstGeneration;

        private List<PropertyAnimationItem> _rootList; 
        public List<PropertyAnimationItem> RootList
        {
            get
            {
                return _rootList;
            }
        }
        /// <summary>
        /// Static, so it is shared by all instances. Each construction that reaches the step
        /// manager resets it to 0 and then sets it to the current process manager's ID. It stays 0
        /// when there is no current process manager.
        /// </summary>
        private static int curActiveProcess;
        public static int CurrentActiveProcess
        {
            get
            {
                return curActiveProcess;
            }
        }
        /// <summary>
        /// Static like curActiveProcess; it holds the current process's ID, or 0 when there is
        /// none.
        /// </summary>
        private static int curActiveStep;
        public static int CurrentActiveStep
        {
            get
            {
                return curActiveStep;
            }
        }

        private static PropertyAnimationItem _activeItem;
        public static PropertyAnimationItem ActiveItem
        {
            get
            {
                return _activeItem;
            }
            set
            {
                _activeItem = value;
            }
        }
        /// <summary>
        /// If the control or its SAManager is null, both lists stay null. If the step manager is
        /// null, RootList is an empty list and FirstGeneration stays null.
        /// </summary>
        public AnimationData(SViewControl sviewControl)
        {
            CCLISimulationAnimationManager sAManager = sviewControl?.SAManager;
            if (sAManager != null)
            {               
                _rootList = new List<PropertyAnimationItem>();

                CCLIAnimationStepManager animationStepManager = sAManager.GetAnimationStepManager();
                if (animationStepManager == null)
                {
                    return;
                }

                // Reset before reading, so a missing current manager or process gives 0 rather
                // than a value left by an earlier instance.
                curActiveProcess = 0;
                curActiveStep = 0;
                if (animationStepManager.GetCurrentCLIProcessManager() != null)
                {
                    curActiveProcess = animationStepManager.GetCurrentCLIProcessManager().GetID();
                }
                if (animationStepManager.GetCurrentCLIProcess() != null)
                {
                    curActiveStep = animationStepManager.GetCurrentCLIProcess().GetID();
                }

                // Each process manager becomes a top-level Process item with no parent, in index
                // order.
                int nCount = animationStepManager.GetCLIProcessManagerCount();
                for (int i = 0; i < nCount; i++)
                {
                    CCLIProcessManager processManager = animationStepManager.GetCLIProcessManagerByIndex(i);
                    PropertyAnimationItem item = new PropertyAnimationItem
                        (sviewControl, processManager, AnimationData.AnimationType.AnimationType_Process, null);              
                    _rootList.Add(item);
                }

                // Copies the references, not the items: both lists point to the same
                // PropertyAnimationItem objects.
                _firstGeneration = new List<PropertyAnimationItem>();

                if (_rootList != null)
                {
                    for (int i = 0; i < _rootList.Count; i++)
                    {
                        _firstGeneration.Add(_rootList[i]);
                    }
                }
                
            }
        }

        public List<PropertyAnimationItem> FirstGeneration
        {
            get
            {
                return _firstGeneration;
            }
        }

        /// <summary>
        /// Returns null when the control or object is null, and for any type other than Process or
        /// Step. A Step item is appended to parentItem.Children, so it needs a non-null parent.
        /// </summary>
        public PropertyAnimationItem AddAnimationItem
            (SViewControl sviewControl, object aniObject, AnimationData.AnimationType aniType, PropertyAnimationItem parentItem)
        {
            if (sviewControl == null || aniObject == null)
            {
                return null;
            }
            PropertyAnimationItem item = new PropertyAnimationItem
                (sviewControl, aniObject, aniType, parentItem);
            if (item == null)
            {
                return null;
            }
            if (aniType == AnimationType.AnimationType_Process)
            {
                // A Process item nests under its parent only when that parent wraps a
                // CCLIChildAnimation. Otherwise it is appended to the end of the top level and is
                // not selected or expanded.
                if (parentItem != null && parentItem.AnimationObject is CCLIChildAnimation)
                {
                    parentItem.Children.Add(item);
                    item.IsSelected = true;
                    item.IsExpanded = true;
                }
                else
                {
                    if (_rootList != null && _firstGeneration != null)
                    {
                        _rootList.Add(item);
                        _firstGeneration.Add(item);
                    }
                }

                return item;
            }
            else if (aniType == AnimationType.AnimationType_Step)
            {
                // Step items always go under their parent, appended last, and are selected and
                // expanded.
                parentItem.Children.Add(item);
                item.IsSelected = true;
                item.IsExpanded = true;
                return item;
            }

            return null;
        }

        /// <summary>
        /// Places the new item directly after preItem; with no preItem it behaves like
        /// AddAnimationItem and appends instead.
        /// </summary>
        public PropertyAnimationItem InsertAnimationItem
            (SViewControl sviewControl, object aniObject, AnimationData.AnimationType aniType, PropertyAnimationItem parentItem, PropertyAnimationItem preItem)
        {
            if (sviewControl == null || aniObject == null)
            {
                return null;
            }
            if (preItem == null)
            {
                return AddAnimationItem(sviewControl, aniObject, aniType, parentItem);
            }

            PropertyAnimationItem item = new PropertyAnimationItem
                (sviewControl, aniObject, aniType, parentItem);
            if (item == null)
            {
                return null;
            }
            if (aniType == AnimationType.AnimationType_Process)
            {
                // The parent's children are searched first. If preItem is not among them, the code
                // falls through to the top level even when parentItem is set.
                if (parentItem != null)
                {
                    List<PropertyAnimationItem> itemList = parentItem.Children;
                    if (itemList != null)
                    {
                        int nIndex = itemList.FindIndex(delegate(PropertyAnimationItem AniItem)
                        {
                            return AniItem == preItem;
                        }
                        );
                        if (nIndex != -1)
                        {
                            itemList.Insert(nIndex + 1, item);

                            return item;
                        }
                    }                 
                }

                if (_rootList != null && _firstGeneration != null)
                {
                    // Example: preItem at index 2 gives insertion at index 3 in both lists. If
                    // preItem is absent, FindIndex returns -1 and the item goes to index 0, the
                    // head of the top level.
                    int nIndex = _rootList.FindIndex(delegate(PropertyAnimationItem AniItem)
                    {
                        return AniItem == preItem;
                    }
                    );

                    _rootList.Insert(nIndex + 1, item);
                    _firstGeneration.Insert(nIndex + 1, item);

                    return item;
                }                
            }
            else if (aniType == AnimationType.AnimationType_Step)
            {
                // Uses the same index rule as the top level: the item goes after preItem, or at
                // index 0 if preItem is not a child of parentItem.
                int nIndex = parentItem.Children.FindIndex(delegate(PropertyAnimationItem AniItem)
                {
                    return AniItem == preItem;
                }
                );
                parentItem.Children.Insert(nIndex + 1, item);
                // Reassigns Parent only if the constructor left a different value, so the item's
                // back-reference matches the list that now holds it.
                if (parentItem != item.Parent)
                {
                    item.Parent = parentItem;
                }
                item.IsSelected = true;
                item.IsExpanded = true;

                return item;
            }

            return null;
        }

        /// <summary>
        /// Accepts only Step items; any other type, or a null control, object or parent, returns
        /// null. The new item becomes the first child of parentItem and is selected and expanded.
        /// </summary>
        public PropertyAnimationItem InsertAnimationItemToHead
           (SViewControl sviewControl, object aniObject, AnimationData.AnimationType aniType, PropertyAnimationItem parentItem)
        {
            if (sviewControl == null || aniObject == null || aniType != AnimationData.AnimationType.AnimationType_Step)
            {
                return null;
            }

            if (parentItem == null)
            {
                return null;
            }

            PropertyAnimationItem item = new PropertyAnimationItem
                (sviewControl, aniObject, aniType, parentItem);
            if (item == null)
            {
                return null;
            }

            parentItem.Children.Insert(0, item);
            if (parentItem != item.Parent)
            {
                item.Parent = parentItem;
            }
            item.IsSelected = true;
            item.IsExpanded = true;

            return item;
        }

        /// <summary>
        /// Returns without change on a null control or item, or on a Step item with no parent. The
        /// Manager type is ignored.
        /// </summary>
        public void DeleteAnimationItem(SViewControl sviewControl, PropertyAnimationItem aniItem, 
            AnimationData.AnimationType aniType , PropertyAnimationItem parentItem )
        {
            if (sviewControl == null || aniItem == null)
            {
                return;
            }
            if (aniType == AnimationType.AnimationType_Step)
            {
                if (parentItem == null)
                {
                    return;
                }
                parentItem.Children.Remove(aniItem);
            }
            else if (aniType == AnimationType.AnimationType_Process)
            {
                // A Process item is removed from parentItem.Children if it is found there.
                // Otherwise it is removed from both top-level lists, and List.Remove leaves a list
                // unchanged when the item is absent.
                if (parentItem != null)
                {
                    List<PropertyAnimationItem> itemList = parentItem.Children;
                    if (itemList != null)
                    {
                        int nIndex = itemList.FindIndex(delegate(PropertyAnimationItem AniItem)
                        {
                            return AniItem == aniItem;
                        }
                        );
                        if (nIndex != -1)
                        {
                            itemList.Remove(aniItem);

                            return;
                        }
                    }                 
                }

                _rootList.Remove(aniItem);
                _firstGeneration.Remove(aniItem);
            }
        }
    }
}
