/*
 * A pane that lists the models and annotations linked to one target: a view, a story, an animation
 * process manager or a single animation process. Each InitList overload makes its target the only
 * current one and builds a target path from it. _objectList holds the linked objects as currently
 * edited, and _originObjectDict holds the objects found earlier, keyed by id, so RemoveData can
 * tell whether anything changed and offer to save. The list selection follows the selector's
 * shapes through updateSelectItem and removeSelectItem, and follows the user's own clicks and keys
 * through SelectShapes. OK and Cancel both call _resultHandler, but only OK calls SaveValue first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using M3DCLI;
using SyriNex;
using MIROVIA.SView.PluginBase;
using MIROVIA.SView.SViewExtension.Story;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System.Windows.Threading;
using MIROVIA.SView.SViewExtension;
using Encoder = System.Drawing.Imaging.Encoder;
using UnDoCLI;
using AnimationDesignerCLI;

namespace MIROVIA.SView.Plugin.AssembleCommand
{
    /// <summary>
    /// LinkModelsControl.xaml 的交互逻辑
    /// </summary>
    public partial class LinkModelsControl : UserControl, MIROVIA.SView.PluginBase.IPane
    {
        private SViewControl _viewControl;
        public SViewControl ViewControl
        {
            get { return _viewControl; }
            set { _viewControl = value; }
        }
        
        private SModelView _curView;
        private SStory _curStory;
        private CCLIProcessManager _curAnimationProcessManager;
        private CCLIProcess _curAnimationProcess;
        /// <summary>
        /// Called with this pane by both ok_Click and cancel_Click.
        /// </summary>
        public ResultHandler _resultHandler;
        /// <summary>
        /// Listener on the view control's Selector. UpdatePanelData, RemoveData and the finalizer
        /// detach it and set it to null.
        /// </summary>
        private LinkModelListener _linkModelListener;
        private LinkModelsPageListener _pageListener;
        /// <summary>
        /// The finalizer unsubscribes _pageListener from UnDoManager.RestoreEvent only when this
        /// flag is true.
        /// </summary>
        private bool _bInitEventHandler;     
        /// <summary>
        /// Linked objects in display order; the entry at position i is shown with index i+1.
        /// </summary>
        private List<Object> _objectList = new List<Object>();
        //记录从Selector找到的Object指针及其编号。
        private Dictionary<int, object> _originObjectDict = new Dictionary<int, object>();
        /// <summary>
        /// Set by DelModel_Click and cleared by UpdatePanelData. ShowSaveMessage prompts only while
        /// it is true.
        /// </summary>
        private bool _bEdited;
        /// <summary>
        /// Display name of the current target; for a process it is "manager\process".
        /// </summary>
        private string _strTargetName = "";

        public LinkModelsControl()
        {
            InitializeComponent();
            _pageListener = new LinkModelsPageListener(this);
        }

        /// <summary>
        /// With a null view control the constructor returns before creating _pageListener, so it
        /// stays null.
        /// </summary>
        public LinkModelsControl(SViewControl viewControl)
        {
            InitializeComponent();
            _viewControl = viewControl;
            if(_viewControl == null)
                return;
            _pageListener = new LinkModelsPageListener(this);
        }

        ~LinkModelsControl()
        {
            if (_linkModelListener != null)
            {
                _viewControl.Selector.RemoveListener(_linkModelListener);
                _linkModelListener = null;
            }
            if (_bInitEventHandler)
            {
                _viewControl.UnDoManager.RestoreEvent -= _pageListener.UndoRestoreEventHandler;
                _bInitEventHandler = false;
            }
        }

        /// <summary>
        /// Drops all list data, the edit flag and the current target, then empties the target text.
        /// A selector listener is detached only when the view control, its Selector and the
        /// listener are all non-null.
        /// </summary>
        public void UpdatePanelData(SViewControl viewControl)
        {
            _bEdited = false;
            _originObjectDict.Clear();
            _objectList.Clear();
            modelList.Items.Clear();
            _viewControl = viewControl;
            _pageListener.ViewControl = _viewControl;
            _curView = null;
            _curStory = null;
            _curAnimationProcessManager = null;
            _curAnimationProcess = null;
            if (_viewControl != null && _viewControl.Selector != null && _linkModelListener != null)
            {              
                _viewControl.Selector.RemoveListener(_linkModelListener);
                _linkModelListener = null;
            }
            tb_LinkObject.Text = "";
            ButtonAvailableOrNot();
        }

        public void InitData()
        {
            UpdatePanelData(_viewControl);
        }

        public PanelListener GetListener()
        {
            return _pageListener;
        }

        public void EditItemNode(string parent, string node, object addnode, int OperateType)
        {    
            if (_viewControl != null)
            {
            }
        }

        /// <summary>
        /// Each InitList overload clears the other three target fields and stores its own target
        /// before the null check. A null view control or target therefore still leaves this target
        /// as the only current one. The view's ID becomes the target path, for example "7".
        /// </summary>
        public void InitList(SModelView curView)
        {
            _curStory = null;
            _curAnimationProcessManager = null;
            _curAnimationProcess = null;
            _curView = curView;
            if (_viewControl == null || _curView == null)
                return;
            string strTargetPath = _curView.GetID().ToString();
            InitList(strTargetPath);
            tb_LinkObject.Text = ControlResource.FindString("View") +":"+ _curView.GetName();
            _strTargetName = _curView.GetName();
        }
        
        public void InitList(SStory story)
        {
            _curView = null;
            _curStory = story;
            _curAnimationProcessManager = null;
            _curAnimationProcess = null;
            if (_viewControl == null || _curStory == null)
                return;
            string strTargetPath = _curStory.ID.ToString();
            InitList(strTargetPath);
            tb_LinkObject.Text = ControlResource.FindString("Story") + ":" + _curStory.Name;
            _strTargetName = _curStory.Name;
        }

        public void InitList(CCLIProcessManager animationProcessManager)
        {
            _curView = null;
            _curStory = null;
            _curAnimationProcessManager = animationProcessManager;
            _curAnimationProcess = null;
            if (_viewControl == null || _curAnimationProcessManager == null)
                return;
            string strTargetPath = _curAnimationProcessManager.GetID().ToString();
            InitList(strTargetPath);
            tb_LinkObject.Text = ControlResource.FindString("Animation") + ":" + _curAnimationProcessManager.GetName();
            _strTargetName = _curAnimationProcessManager.GetName();
        }

        public void InitList(CCLIProcess animationProcess)
        {
            _curView = null;
            _curStory = null;
            _curAnimationProcessManager = null;
            _curAnimationProcess = animationProcess;
            if (_viewControl == null || _curAnimationProcess == null)
                return;
            // The process's owning manager is looked up by ID. If none is found, the method
            // returns with the list and the target text unchanged.
            CCLIProcessManager processManager = _viewControl.SAManager.GetAnimationStepManager().GetCLIProcessManagerByID(_curAnimationProcess.GetProcessManagerID());
            if (processManager == null)
                return;
            // The path joins the manager ID and the process ID, for example manager 3 and process
            // 12 give "3|12".
            string strTargetPath = processManager.GetID().ToString() + "|" + animationProcess.GetID().ToString();
            InitList(strTargetPath);
            _strTargetName = processManager.GetName() +"\\" +  animationProcess.GetName();
            tb_LinkObject.Text = ControlResource.FindString("Animation") + ":" + _strTargetName;

        }

        /// <summary>
        /// For an SModel that is not an SImage, returns its world translation with two decimals.
        /// For example, (1, 2.5, -3) gives "pos=1.00 2.50 -3.00". Any other object gets an empty
        /// string.
        /// </summary>
        private String GetCondition(Object linkedObject)
        {
            String condition = "";
            if (linkedObject is SModel)
            {
                if (linkedObject is SImage)
                {
                    condition = "";
                }
                else
                {
                    Vector3 pos = (linkedObject as SModel).GetWorldTransform().Translation();
                    condition = "pos=" + pos.m_x.ToString("0.00") + " " + pos.m_y.ToString("0.00") + " " + pos.m_z.ToString("0.00");
                }
            }

            return condition;
        }

        private void DelModel_Click(object sender, RoutedEventArgs e)
        {
            int iSelectedCnt = modelList.SelectedItems.Count;
            if (iSelectedCnt <= 0)
            {
                return;
            }

            // Removal is by reference from _objectList. SelectedItems is still intact during this
            // loop because Items is cleared only after it.
            for (int i = 0; i < iSelectedCnt; ++i)
            {
                object selectedItem = modelList.SelectedItems[i];
                ModelInfo info = selectedItem as ModelInfo;
                if (info != null && info.srcObject != null)
                {
                    _objectList.Remove(info.srcObject);
                }
            }

            // Clearing Items also empties SelectedItems, which is why this comes after the removal
            // loop.
            modelList.Items.Clear();
            // Rebuilding renumbers the entries. Removing the second of three makes the former
            // third show "2". A null entry is skipped but still uses up its number.
            for (int i = 0; i < _objectList.Count; ++i)
            {
                if (_objectList[i] == null)
                    continue;
                String strName = "";
                String strType = "";
                // Objects that are neither SModel nor SAnnotation are listed with an empty type
                // and name.
                if (_objectList[i] is SModel)
                {
                    strType = "model";
                    strName = ((SModel)_objectList[i]).GetName();
                }
                else if (_objectList[i] is SAnnotation)
                {
                    strType = "note";
                    strName = ((SAnnotation)_objectList[i]).GetText();
                }

                ModelInfo info = new ModelInfo();
                info.index = (i + 1).ToString();
                info.srcType = strType;
                info.srcName = strName;
                info.srcObject = _objectList[i];
                modelList.Items.Add(info);
            }

            _bEdited = true;
            ButtonAvailableOrNot();
        }

        private void ok_Click(object sender, RoutedEventArgs e)
        {
            SaveValue();
            if (_resultHandler != null)
                _resultHandler(this);
        }

        /// <summary>
        /// Choosing No discards the prompt without clearing _bEdited, so a later call prompts
        /// again.
        /// </summary>
        public void ShowSaveMessage()
        {
            if(!_bEdited)
                return;
            MessageBoxResult result = MessageBox.Show(ControlResource.FindString("SavePrompt"), "",
                                                MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                SaveValue();
            }
        }

        private void cancel_Click(object sender, RoutedEventArgs e)
        {
            if (_resultHandler != null)
                _resultHandler(this);
        }

        /// <summary>
        /// Detaches the selector listener, then decides whether the edited list differs from the
        /// objects found earlier. When both are empty, it returns without a prompt.
        /// </summary>
        public void RemoveData()
        {
            if (_viewControl != null && _viewControl.Selector != null && _linkModelListener != null)
            {
                _viewControl.Selector.RemoveListener(_linkModelListener);
                _linkModelListener = null;
            }

            int listCount = _objectList.Count;
            int dictCount = _originObjectDict.Count;
            //找到的数量为0,返回
            if (listCount == 0 && dictCount == 0)
                return;
            bool needSave = false;
            //找到的数量和保存的数量不一样，需要保存
            if (listCount != dictCount)
                needSave = true;
            else
            {
                for (int i = 0; i < listCount; i++)
                {
                    object curObj = _objectList[i];
                    if (curObj == null)
                    {
                        needSave = true;
                        break;
                    }
                    // An SModel is keyed by its SVL id and an SAnnotation by its create ID; any
                    // other object gets key 0. For example, a list [A] with A's id 5 matches {5:
                    // A}, but {5: B} triggers the prompt.
                    int objectKey = 0;
                    if (curObj is SModel)
                        objectKey = ((SModel)curObj).GetSVLId();
                    else if (curObj is SAnnotation)
                        objectKey = (int)((SAnnotation)curObj).GetCreateID();
                    object orgObj = null;
                    _originObjectDict.TryGetValue(objectKey,out orgObj);
                    if(orgObj == null || orgObj != curObj)
                    {
                        needSave = true;
                        break;
                    }
                }
            }
            if(needSave)
            {
                MessageBoxResult result = MessageBox.Show(ControlResource.FindString("SavePrompt"), "SView Designer", MessageBoxButton.OKCancel);
                // Cancel leaves the edits unsaved.
                if (result == MessageBoxResult.OK)
                {
                    SaveValue();
                }
            }
        }

        /// <summary>
        /// Selects every list item whose object is the same reference as one of the shapes. Items
        /// already selected stay selected, because the selection is never cleared here.
        /// </summary>
        public void updateSelectItem(SShape[] shapes)
        {
            for (int i = 0; i < modelList.Items.Count; ++i)
            {
                ModelInfo curModelInfo = modelList.Items[i] as ModelInfo;
                if (curModelInfo != null)
                {
                    for (int j = 0; j < shapes.Length; j++)
                    {
                        Object selectedShape = shapes[j];
                        if (selectedShape != null && curModelInfo.srcObject == selectedShape)
                        {
                            modelList.SelectedItems.Add(curModelInfo);
                        }
                    }
                }
            }//for
            ButtonAvailableOrNot();
        }

        /// <summary>
        /// 模型取消选中时的显示
        /// </summary>
        public void removeSelectItem(SShape shape)
        {
            // AddModel is disabled and dimmed on every call, even before the shape is checked.
            AddModel.IsEnabled = false;
            AddModel.Opacity = 0.5;
            // A null shape clears the whole selection and returns before ButtonAvailableOrNot
            // runs.
            if (shape == null)
            {
                modelList.SelectedItems.Clear();
                return;
            }

            Object removedShape = shape;
            if (removedShape == null)
            {
                return;
            }

            // Deselects only the items whose object is this exact shape reference.
            for (int i = 0; i < modelList.Items.Count; ++i)
            {
                ModelInfo curModelInfo = modelList.Items[i] as ModelInfo;
                if (curModelInfo != null)
                {
                    if (curModelInfo.srcObject == removedShape)
                    {
                        modelList.SelectedItems.Remove(curModelInfo);
                    }
                }
            }
            ButtonAvailableOrNot();
        }

        /// <summary>
        /// Updates the buttons first, then pushes the list's selection out through SelectShapes.
        /// </summary>
        private void modelList_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ButtonAvailableOrNot();
            SelectShapes();
        }

        private void modelList_KeyUp(object sender, KeyEventArgs e)
        {
            // Because && binds tighter than ||, this reads as Up, or Down, or Ctrl together with
            // A. So Up triggers with any modifier, while A triggers only with Ctrl held.
            if (e.Key == Key.Up || e.Key == Key.Down || (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control
            && e.Key == Key.A)
            {
                SelectShapes();
            }
        }

    }
}
