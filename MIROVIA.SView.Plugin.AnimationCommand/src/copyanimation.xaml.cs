/*
 * Dialog control that gathers two groups of models for copying an animation: reference models,
 * which must already have an animation in the current behavior action, and target models, which
 * are listed in modelList. It listens to the AnimationPage pane's SetRefAnimationEvent so the
 * current action's name is shown in stepName. It subscribes from the constructor or, if the pane
 * is not there yet, on Loaded, and unsubscribes on Unloaded or in the finalizer. Button clicks
 * report to the host through _resultEvent, _refResetEvent and _showWarn. The host must subscribe
 * to these events before any button is clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using M3DCLI;
using AnimationDesignerCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    public partial class CopyAnimationDlg : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Mirrors the createNewStep checkbox and is updated only when that box is clicked.
        /// </summary>
        public bool IsCreateNewStep { get; set; }
        SViewControl _sviewControl;
        /// <summary>
        /// Holds the objects that ButtonAvailableOrNot compares against the current selection by
        /// path.
        /// </summary>
        List<object> _objectList = new List<object>();
        /// <summary>
        /// Holds the reference models. btnRefReset_Click adds a model only when the current action
        /// has an animation for it. AddModel_Click compares prototype ids against the first entry
        /// only.
        /// </summary>
        public List<SModel> _refModelList = new List<SModel>();
        /// <summary>
        /// Holds the target models in display order. Entry i appears in modelList with id i+1, and
        /// DelModel_Click uses that id to map a row back to its entry.
        /// </summary>
        public List<SModel> _repeatModelList = new List<SModel>();

        /// <summary>
        /// Guards against subscribing SetRefAnimation twice and against unsubscribing it when it
        /// was never added.
        /// </summary>
        bool _isRegisterModelViewSelectedEvent = false;

        /// <summary>
        /// Subscribes before InitializeComponent if the AnimationPage pane is already available.
        /// Otherwise OnDlgLoaded tries again once the control is loaded.
        /// </summary>
        public CopyAnimationDlg( Base.SViewControl sviewControl)
        {
            if (!_isRegisterModelViewSelectedEvent)
            {
                AnimationPage animationPage = LayoutManager.GetInstance().GetPane("AnimationPage") as AnimationPage;
                if (animationPage != null)
                {
                    animationPage.SetRefAnimationEvent += new SetRefAnimationHandler(SetRefAnimation);
                    _isRegisterModelViewSelectedEvent = true;
                }
            }
            _sviewControl = sviewControl;
            InitializeComponent();
            Loaded += new RoutedEventHandler(OnDlgLoaded);
            Unloaded += new RoutedEventHandler(OnDlgUnloaded);
        }
        private void OnDlgLoaded(object sender, RoutedEventArgs e)
        {
            if (!_isRegisterModelViewSelectedEvent)
            {
                AnimationPage animationPage = LayoutManager.GetInstance().GetPane("AnimationPage") as AnimationPage;
                if (animationPage != null)
                {
                    animationPage.SetRefAnimationEvent += new SetRefAnimationHandler(SetRefAnimation);
                    _isRegisterModelViewSelectedEvent = true;
                }
            }
        }
        /// <summary>
        /// Unsubscribes when the control leaves the visual tree. The next Loaded event subscribes
        /// again. Removing a new delegate instance works because delegates compare equal by target
        /// and method.
        /// </summary>
        private void OnDlgUnloaded(object sender, RoutedEventArgs e)
        {
            if (_isRegisterModelViewSelectedEvent)
            {
                AnimationPage animationPage = LayoutManager.GetInstance().GetPane("AnimationPage") as AnimationPage;
                if (animationPage != null)
                {
                    animationPage.SetRefAnimationEvent -= new SetRefAnimationHandler(SetRefAnimation);
                    _isRegisterModelViewSelectedEvent = false;
                }
            }
        }
        ~CopyAnimationDlg()
        {
            if (_isRegisterModelViewSelectedEvent)
            {
                AnimationPage animationPage = LayoutManager.GetInstance().GetPane("AnimationPage") as AnimationPage;
                if (animationPage != null)
                {
                    animationPage.SetRefAnimationEvent -= new SetRefAnimationHandler(SetRefAnimation);
                    _isRegisterModelViewSelectedEvent = false;
                }
            }
        }
        /// <summary>
        /// Shows the name of the current behavior action. It expects AnimationAPI and the current
        /// action to be non-null.
        /// </summary>
        public void SetRefAnimation()
        {
            CLISBehaviorAction action = _sviewControl.AnimationAPI.GetCurBehaviorAction();
            stepName.Text = action.GetName();
        }

        public event PassResultHandler _resultEvent;
        public event PassResultHandler _refResetEvent;
        public event SCopyAnimationCommandShowWarn _showWarn;

        private void createNewStep_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Without a view the flag is left unchanged even though the checkbox toggles.
            if (_sviewControl == null)
                return;
            IsCreateNewStep = createNewStep.IsChecked.Value;
        }

        private void btnOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Sends the return code to the host as an int. The host decides whether to close the
            // dialog.
            _resultEvent(this, (int)ReturnCode.OK);
        }

        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _resultEvent(this, (int)ReturnCode.Cancel);
        }
        private void btnStepReset_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Accepts at most one selected shape and warns without changing anything when more are
        /// selected. A non-image model that is already a target gets a warning. A model with no
        /// animation in the current action also gets a warning. Otherwise the model is appended to
        /// _refModelList. Nothing here checks whether the model is already in that list.
        /// </summary>
        private void btnRefReset_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            List<SShape> shapes = _sviewControl.Selector.GetShapes();
            if (shapes.Count() > 1)
            {
                _showWarn(ControlResource.FindString("SelOnlyOneModel"));
                return;
            }
            for (int i = 0; i < shapes.Count; i++)
            {
                SModel model = shapes[i] as SModel;
                // SImage shapes also cast to SModel, so they have to be excluded explicitly.
                if (model != null && !(shapes[i] is SImage))
                {
                    if (_repeatModelList.Contains(model))
                    {
                        _showWarn(ControlResource.FindString("IsRepModel"));
                        continue;
                    }
                    CLISBehaviorAction action = _sviewControl.AnimationAPI.GetCurBehaviorAction();
                    string plcPath = model.GetPath();
                    // The model's path is converted to the animation-side instance path before the
                    // animation is looked up.
                    string SAPlcPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(plcPath, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS);
                    CLISAnimation ani = action.FindAnimation(SAPlcPath, null, false);
                    if (ani == null)
                    {
                        _showWarn(ControlResource.FindString("NullAnimation"));
                        continue;
                    }
                    else
                    {
                        _refModelList.Add(model);
                    }
                }
            }
            // Raised after the loop, even when no model was added or a warning was shown.
            _refResetEvent(this, (int)ReturnCode.OK);
        }

        /// <summary>
        /// Matches models by GetID, not by reference, through a linear scan of _repeatModelList.
        /// </summary>
        private bool IsExistModel(M3DCLI.SModel model)
        {
            bool isExist = false;
            for (int i = 0; i < _repeatModelList.Count; i++)
            {
                if (_repeatModelList[i].GetID() == model.GetID())
                {
                    isExist = true;
                    break;
                }
            }
            return isExist;
        }

        /// <summary>
        /// Checks each selected non-image model in order. A model already in the target list (by
        /// ID) gets a warning. A model already in the reference list gets a warning. A model whose
        /// prototype differs from the first reference model needs a Yes answer to continue. A model
        /// that cannot be recorded to the current animation is set aside. Only models that pass
        /// every check are appended to the targets. The list is then rebuilt.
        /// </summary>
        private void AddModel_Click(object sender, RoutedEventArgs e)
        {
            if (_sviewControl == null)
                return;
            ArrayList cannotRecordNames = new ArrayList();
            List<SShape> shapes = _sviewControl.Selector.GetShapes();
            for (int i = 0; i < shapes.Count; i++)
            {
                SModel model = shapes[i] as SModel;
                if (model != null && !(shapes[i] is SImage))
                {
                    if (IsExistModel(model))
                    {
                        _showWarn(ControlResource.FindString("ModelAdded"));
                        continue;
                    }
                    if (_refModelList.Contains(model))
                    {
                        _showWarn(ControlResource.FindString("IsRefModel"));
                        continue;
                    }
                    // With no reference models there is nothing to compare, so no confirmation is
                    // asked.
                    if (_refModelList.Count > 0 && _refModelList[0].GetProtoTypeId() != model.GetProtoTypeId())
                    {
                        string caption = ControlResource.FindString("Reminder");
                        if (System.Windows.Forms.MessageBox.Show(ControlResource.FindString("NotSameAssembly"), caption, System.Windows.Forms.MessageBoxButtons.YesNo) != System.Windows.Forms.DialogResult.Yes)
                            continue;
                    }
                    string plcPath = model.GetPath();
                    string SAPlcPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(plcPath, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS);
                    if (!_sviewControl.AnimationAPI.IsInsCanRecToCurAni(SAPlcPath))
                    {
                        // Names are collected here, not warned one by one, so that a single
                        // message can list them all.
                        cannotRecordNames.Add(model.GetName());
                        continue;
                    }
                    _repeatModelList.Add(model);
                }
            }

            if (cannotRecordNames.Count > 0)
            {
                string warnStr = ControlResource.FindString("CannotRecordToChildAnimation");
                string shapeNames = "";
                // Joins the collected names with commas, so names A, B and C become "A,B,C". That
                // text then goes in front of the resource message.
                for (int i = 0; i < cannotRecordNames.Count; i++)
                {
                    if (shapeNames == "")
                        shapeNames = cannotRecordNames[i] as string;
                    else
                        shapeNames += "," + cannotRecordNames[i] as string;
                }
                warnStr = shapeNames + warnStr;
                if (warnStr != "")
                    _showWarn(warnStr);
            }

            UpdateInsList();
        }
        /// <summary>
        /// Rebuilds modelList from _repeatModelList. The third model gets the id "3". A null entry
        /// is skipped but still uses up its number.
        /// </summary>
        private void UpdateInsList()
        {
            modelList.Items.Clear();
            String strName = "";

            for (int i = 0; i < _repeatModelList.Count; i++)
            {
                SModel model = _repeatModelList[i];
                if (model != null)
                {
                    strName = model.GetName();
                    this.modelList.Items.Add(new ModelInfo((i + 1).ToString(), strName));
                }
            }
        }
        /// <summary>
        /// Turns the selected rows' ids back into zero-based indices and removes them from the
        /// highest index down. For example, ids "2" and "4" become indices 1 and 3, and 3 is
        /// removed first so index 1 does not shift.
        /// </summary>
        private void DelModel_Click(object sender, RoutedEventArgs e)
        {
            int totalIndexCount = modelList.SelectedItems.Count;
            if (totalIndexCount <= 0)
                return;
            List<int> indexArray = new List<int>();
            for (int i = 0; i < totalIndexCount; i++)
            {
                ModelInfo info = modelList.SelectedItems[i] as ModelInfo;
                if (info != null)
                {
                    int index = Convert.ToInt32(info.strId) - 1;
                    indexArray.Add(index);
                }
            }
            indexArray.Sort();
            indexArray.Reverse();
            for (int i = 0; i < totalIndexCount; i++)
            {
                int index = indexArray[i];
                // The bounds check skips any index that no longer fits the list.
                if (index >= 0 && index < _repeatModelList.Count)
                    _repeatModelList.RemoveAt(index);
            }
            UpdateInsList();
            ButtonAvailableOrNot();
        }

        /// <summary>
        /// Re-evaluates the button states after the user clicks in the list.
        /// </summary>
        private void modelList_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ButtonAvailableOrNot();
        }
        public void AddButtonNotAvailable()
        {
            AddModel.IsEnabled = false;
            AddModel.Opacity = 0.5;
        }
        /// <summary>
        /// Both buttons are disabled (opacity 0.5) when there is no view or no top model. Add is
        /// enabled when something is selected and either _objectList is empty or at least one
        /// selected shape's path is not in _objectList. Delete is enabled only while a row in
        /// modelList is selected.
        /// </summary>
        public void ButtonAvailableOrNot()
        {
            if (_sviewControl == null || _sviewControl.GetTopModel() == null)
            {
                AddModel.IsEnabled = false;
                AddModel.Opacity = 0.5;
                DelModel.IsEnabled = false;
                DelModel.Opacity = 0.5;
                return;
            }
            if (_sviewControl != null)
            {
                SModel topModel = _sviewControl.GetTopModel();
            }

            List<SShape> shapes = _sviewControl.Selector.GetShapes();
            if (shapes.Count > 0)
            {
                if (this._objectList.Count > 0)
                {
                    bool hasNewShape = false;
                    for (int i = 0; i < shapes.Count; i++)
                    {
                        Object selectedShape = shapes[i];
                        if (selectedShape != null)
                        {
                            bool hasContains = false;
                            // Images and non-model shapes keep an empty path, so they compare
                            // equal to any listed image or non-model.
                            string path = "";
                            if (selectedShape is SModel)
                            {
                                if (selectedShape is SImage)
                                {
                                    path = "";
                                }
                                else
                                {
                                    path = (selectedShape as SModel).GetPath();
                                }
                            }
                            for (int j = 0; j < this._objectList.Count; j++)
                            {
                                Object listedObject = this._objectList[j];
                                string listedPath = "";
                                if (listedObject is SModel)
                                {
                                    if (listedObject is SImage)
                                    {
                                        listedPath = "";
                                    }
                                    else
                                    {
                                        listedPath = (listedObject as SModel).GetPath();
                                    }
                                }
                                if (path == listedPath)
                                {
                                    hasContains = true;
                                    break;
                                }
                            }
                            if (!hasContains)
                            {
                                hasNewShape = true;
                                break;
                            }
                        }
                    }
                    if (hasNewShape)
                    {
                        this.AddModel.IsEnabled = true;
                        this.AddModel.Opacity = 1;
                    }
                    else
                    {
                        this.AddModel.IsEnabled = false;
                        this.AddModel.Opacity = 0.5;
                    }
                }
                else
                {
                    this.AddModel.IsEnabled = true;
                    this.AddModel.Opacity = 1;
                }
            }
            else
            {
                this.AddModel.IsEnabled = false;
                this.AddModel.Opacity = 0.5;
            }
            if (this.modelList.SelectedItems.Count > 0)
            {
                this.DelModel.IsEnabled = true;
                this.DelModel.Opacity = 1;
            }
            else
            {
                this.DelModel.IsEnabled = false;
                this.DelModel.Opacity = 0.5;
            }
        }
        /// <summary>
        /// One row in modelList. strId is the 1-based position as text, and strName is the model
        /// name. DelModel_Click parses strId back into an index.
        /// </summary>
        class ModelInfo
        {
            public string strId { get; set; }
            public string strName { get; set; }

            public ModelInfo(string id, string name)
            {
                this.strId = id;
                this.strName = name;
            }
        }
        private void modelList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
