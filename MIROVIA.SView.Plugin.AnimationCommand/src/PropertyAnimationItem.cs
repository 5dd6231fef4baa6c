/*
 * Wraps one process manager or one step from the animation library as a node in a selectable,
 * expandable tree. The constructor builds the whole subtree recursively, and each child keeps a
 * reference to the node that created it as its parent. A step node whose IDs match AnimationData's
 * current active process and step selects itself while it is being built. Selecting any node stops
 * a paused animation and tells the animation manager which process or step is now active. The icon
 * is loaded lazily from the node type, and only IsSelected and IsExpanded raise change
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using MIROVIA.SView.Base;
using AnimationDesignerCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public class PropertyAnimationItem: INotifyPropertyChanged
    {
        /// <summary>
        /// Base pack URI for the application's resource assembly; Icon appends an image path to it.
        /// </summary>
        private string imageUrl = "pack://application:,,,/SViewDesigner;Component";
        private string _name { get; set; }

        /// <summary>
        /// Starts empty and is filled only by SetContextMenu; the Items setter replaces the whole
        /// list.
        /// </summary>
        private List<Item> items = new List<Item>();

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

        public object _icon { get; set; }

        public object Icon  
        {
            get 
            {
                // The image is created once and cached, so a node's icon never changes after the
                // first read. A node that is neither a process nor a step leaves it null, and
                // every read tries again.
                if (_icon == null)
                {
                    if(_animationType == AnimationData.AnimationType.AnimationType_Process)
                    {
                        // If the object is not a process manager, `as` yields null and `is` is
                        // false, so the node gets the plain process icon.
                        if((_animationObject as CCLIProcessManager) is CCLIChildAnimation)
                        {
                            _icon = new BitmapImage(new Uri(imageUrl + "/Images/ChildAnimation.png", UriKind.Absolute));
                        }
                        else
                        {
                            _icon = new BitmapImage(new Uri(imageUrl + "/Images/icon_process.bmp", UriKind.Absolute));//icon_process.bmp
                        }
                     }
                    else if(_animationType == AnimationData.AnimationType.AnimationType_Step)
                    {
                        _icon = new BitmapImage(new Uri(imageUrl + "/Images/icon_step.bmp", UriKind.Absolute));//      icon_step.bmp
                    
                    }
                    
                }
                return _icon;
            }

        }

        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Assigning the current value does nothing, so re-selecting an already selected
                // node neither resets the active item nor raises an event.
                if (_isSelected != value)
                {
                    _isSelected = value;

                    // Only selection reaches the animation manager; deselecting just raises the
                    // notification.
                    if (value)
                    {//刷新动画按钮栏
                        SetActiveAnimation(this);
                    }

                    OnPropertyChanged("IsSelected",_isSelected);
                }
            }
        }

        private void SetActiveAnimation(PropertyAnimationItem aniItem)
        {
            if (aniItem == null)
            {
                return;
            }
            if(_sviewControl == null || _sviewControl.GetAnimationManager()==null)
            {
                return;
            }
            // A paused animation is stopped before the active process or step is switched.
            if (_sviewControl.GetAnimationManager().IsPauseState())
            {
                _sviewControl.GetAnimationManager().StopAnimation();
            }
            // The cast follows the node type. For example, a step node passes its owning process
            // manager's ID together with its own ID.
            if(aniItem._animationType == AnimationData.AnimationType.AnimationType_Step)
            {
                CCLIProcess step = (CCLIProcess)aniItem.AnimationObject;
                if (step != null)
                {
                    _sviewControl.GetAnimationManager().SetCurrentActiveStep(step.GetProcessManagerID(), step.GetID());                
                
                }
            }
            else if (aniItem._animationType == AnimationData.AnimationType.AnimationType_Process)
            {
                CCLIProcessManager process = (CCLIProcessManager)aniItem.AnimationObject;
                if (process != null)
                {
                    _sviewControl.GetAnimationManager().SetCurrentActiveProcess(process.GetID()); 
                
                }            
            }
        }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                if (value != _isExpanded)
                {
                    _isExpanded = value;
                    
                    // Assigning the field directly, as the constructor does, changes the value
                    // without a notification.
                    OnPropertyChanged("IsExpanded", _isExpanded);
                }
            }
        }
        /// <summary>
        /// Only process nodes create this list; for step nodes it stays null.
        /// </summary>
        private List<PropertyAnimationItem> _children;
        
        public List<PropertyAnimationItem> Children
        {
            get
            {
                return _children;
            }
        }

        private PropertyAnimationItem _parent;
        public PropertyAnimationItem Parent 
        {
            get
            {
                return _parent;
            }
            set
            {
                _parent = value;
            }
        }

        private object _animationObject;
        public object AnimationObject
        {
            get
            {
                return _animationObject;
            }
        }

        private MIROVIA.SView.Base.SViewControl _sviewControl;

       
        /// <summary>
        /// _sviewControl and _animationType must be assigned before the step branch sets
        /// IsSelected, because the setter calls SetActiveAnimation, which reads both. No handler
        /// can be subscribed yet, so that selection raises no event; UpdateSelected can announce it
        /// later.
        /// </summary>
        public PropertyAnimationItem(MIROVIA.SView.Base.SViewControl sviewControl, object aniObject, AnimationData.AnimationType aniType, PropertyAnimationItem parent)
        {   
            _parent = parent;
            _sviewControl = sviewControl;
            _animationObject = aniObject;
            _animationType = aniType;

            // Nodes start expanded without raising a notification.
            _isExpanded = true;

            if(aniType == AnimationData.AnimationType.AnimationType_Process)
            {
                CCLIProcessManager processManager = (CCLIProcessManager)aniObject;
                Name = processManager.GetName();
                _children = new List<PropertyAnimationItem>();

                // The count is read once into i. Steps are added first, in index order, and child
                // process managers follow, so a process with 3 steps and 2 sub-processes gets
                // children 0–2 as steps and 3–4 as processes.
                for (int i = processManager.GetProcessCount(), j = 0; j < i; j++)
                {
                    CCLIProcess step = processManager.GetProcessByIndex(j);
                    PropertyAnimationItem item = new PropertyAnimationItem(sviewControl, step, AnimationData.AnimationType.AnimationType_Step, this);
                    _children.Add(item);
                }
                
                for (int i = processManager.GetChildProcessManagerCount(), j = 0; j < i; j++)
                {
                    CCLIProcessManager childProcessManager = processManager.GetChildProcessManagerByIndex(j);
                    PropertyAnimationItem item = new PropertyAnimationItem(sviewControl, childProcessManager, AnimationData.AnimationType.AnimationType_Process, this);
                    _children.Add(item);
                }
                
            }
            else
            {
                CCLIProcess step = (CCLIProcess)aniObject;
                Name = step.GetName();

                // Both IDs must match. If several step nodes match, AnimationData.ActiveItem ends
                // up holding the last one built.
                if(step !=null && step.GetProcessManagerID() == AnimationData.CurrentActiveProcess &&
                    step.GetID() == AnimationData.CurrentActiveStep )
                {                
                   IsSelected = true;
                   AnimationData.ActiveItem=this;
                }
            }
        }

        /// <summary>
        /// Fills the menu labels according to the node type. Entries are appended, so calling it
        /// twice lists each label twice.
        /// </summary>
        private void SetContextMenu()
        {
            if (_animationType == AnimationData.AnimationType.AnimationType_Process)
            {
                items.Add(new Item("新建步骤"));
                items.Add(new Item("删除"));
                items.Add(new Item("重命名"));
                items.Add(new Item("播放当前过程"));
                items.Add(new Item("从当前过程播放"));
                items.Add(new Item("属性"));
                items.Add(new Item("复制"));

            }
            else if (_animationType == AnimationData.AnimationType.AnimationType_Step)
            {
                items.Add(new Item("删除"));
                items.Add(new Item("重命名"));                             
                items.Add(new Item("播放当前步骤"));
                items.Add(new Item("从当前步骤播放"));
                items.Add(new Item("更新步骤"));
                items.Add(new Item("属性"));
                items.Add(new Item("播放范围"));
                items.Add(new Item("复制"));
    
            }

        }

        public List<Item> Items
        {
            get
            {
                return items;
            }
            set
            {
                items = value;
            }
        }

        /// <summary>
        /// Set by the constructor; it picks the icon, the menu entries and which manager call
        /// SetActiveAnimation makes.
        /// </summary>
        public AnimationData.AnimationType _animationType { get; set; }

       

        /// <summary>
        /// Defaults to true and raises no change notification.
        /// </summary>
        private bool _isContextMenuShow = true;
        public bool IsContextMenuShow
        {
            get { return _isContextMenuShow; }
            set { _isContextMenuShow = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Only the property name is passed to handlers; bFlag does not affect the event.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName,bool bFlag)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises IsSelected without changing the value, so bound views re-read a selection that
        /// was made while no handler was attached.
        /// </summary>
        public void UpdateSelected()
        {            
            if(PropertyChanged != null)
            {
                PropertyChanged(this,new PropertyChangedEventArgs("IsSelected"));            
            }
        }



    }
}
