/*
 * Builds, on execution, a docked page for sharing one assembly's child animation with similar
 * assemblies, and keeps it in step with the current selection through a selector listener. The
 * source must be a single assembly that already has a child animation, found by its converted
 * placement path. The model tree is then searched from the top model for other assemblies with the
 * same prototype id and child count that have no child animation of their own, and these are
 * offered on the page. When the page reports Ok, each model the page holds in its reference list
 * gets a referencing child animation under one undo record. Ok and Close then undock the page and
 * end the command, while Delete re-runs the selection check.
 */
using AnimationDesignerCLI;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.PluginBase;
using M3DCLI;
using SyriNex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SReferenceAnimationCommand : SAsyncCommand
    {
        /// <summary>
        /// Candidate targets from the latest search. The list is cleared before each search and on
        /// Close, and it is handed to the page.
        /// </summary>
        private List<SModel> _refModels = new List<SModel>();
        /// <summary>
        /// Source assembly, set by SetReferenceAnimationPage. The tree search compares child counts
        /// against it and the result handler converts its path, so both need it set first.
        /// </summary>
        private SModel _model;
        private SViewControl _sviewControl;
        private ReferenceAnimationControl _referenceAnimationPage;
        private ReferenceAnimationListener _referenceAnimationListener;
        public delegate void EditProcessHandle(string title);

        private event EditProcessHandle EditProcessDelegate;

        /// <summary>
        /// Assigns rather than adds, so a second call replaces the earlier handler.
        /// </summary>
        public void AddEditProcessHandle(EditProcessHandle eventHandler)
        {
            EditProcessDelegate = eventHandler;
        }

        /// <summary>
        /// Without a handler the message is silently dropped.
        /// </summary>
        public void ShowWarn(string value)
        {
            if (EditProcessDelegate != null)
            {
                EditProcessDelegate(value);
            }
        }

        protected override void OnAsyncExecute(string[] args)
        {

        }

        /// <summary>
        /// The view must be fetched first because InitControl returns early without it. The page
        /// must exist before SetReferenceAnimationPage, which dereferences it without a null check.
        /// </summary>
        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();

            _referenceAnimationListener = new ReferenceAnimationListener(this);
            if (_referenceAnimationListener == null)
            {
                _referenceAnimationListener = new ReferenceAnimationListener(this);
            }
            _sviewControl.Selector.AddListener(_referenceAnimationListener);
            InitControl();
            SetReferenceAnimationPage();
        }

        /// <summary>
        /// 获取组件下符合条件的组件
        /// </summary>
        /// <param name="model"></param>
        /// <param name="typeId"></param>
        /// <param name="excModels"></param>
        /// <param name="refModels"></param>
        private void FindModelsWithSameTypeId(SModel model, int typeId, List<SModel> excModels, List<SModel> refModels)
        {
            // Only a null output list stops the search; the exclusion list is used without a
            // check.
            if (refModels == null)
            {
                return;
            }

            ArrayList children = model.GetChildren();

            if (children != null)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    SModel childModel = children[i] as SModel;
                    // Only children that have children of their own are tested or descended into,
                    // so leaf parts can never become candidates.
                    if (childModel.GetChildren()?.Count > 0)
                    {
                        if (childModel.GetProtoTypeId() == typeId && !excModels.Contains(childModel))
                        {
                            string path = childModel.GetPath();
                            string strPlcPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(path, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS);
                            {
                                // Drops the first six characters when the converted path carries
                                // the "PLCID:" marker. A result of exactly "PLCID:" is kept
                                // because its length is not above six.
                                if (strPlcPath.Length > 6 && strPlcPath.Contains("PLCID:"))
                                {
                                    strPlcPath = strPlcPath.Substring(6);
                                }
                            }
                            // Skips assemblies that already own a child animation, since those
                            // cannot take a reference.
                            if (_sviewControl.SAManager.GetAnimationStepManager().GetChildAnimationByPlcPath(strPlcPath) == null)
                            {
                                if (childModel.GetChildren()?.Count == _model.GetChildren()?.Count)
                                {
                                    refModels.Add(childModel);
                                }
                            }
                        }

                        // Recursion runs whether or not this child matched, so a same-type
                        // assembly nested inside a match is also found.
                        FindModelsWithSameTypeId(childModel, typeId, excModels, refModels);
                    }
                }
            }
        }

        void InitControl()
        {
            if (_sviewControl == null)
            {
                return;
            }

            // The page is built once and reused. The result handler nulls it, so the next build
            // wires the handlers again.
            if (_referenceAnimationPage == null)
            {
                _referenceAnimationPage = new ReferenceAnimationControl(this._sviewControl);

                _referenceAnimationPage._resultHandler = new ResultHandler(ResultHander);
                _referenceAnimationPage.ShowWarn += new SReferenceAnimationControlShowWarn(ShowWarn);
            }
            AddPageToPane(_referenceAnimationPage, "WorkshopsPage");
        }

        void ResultHander(object sender, int result)
        {
            if (result == (int)EReferenceAnimationResult.Ok ||
                result == (int)EReferenceAnimationResult.Close)
            {
                if (result == (int)EReferenceAnimationResult.Ok)
                {
                    string srcPath = _model.GetPath();
                    string strSrcPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(srcPath, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS);
                    {
                        if (strSrcPath.Length > 6 && strSrcPath.Contains("PLCID:"))
                        {
                            strSrcPath = strSrcPath.Substring(6);
                        }
                    }

                    // Groups every reference created below into one undoable step.
                    _sviewControl.GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_Animation_Reference"));

                    // Works from the page's list, i.e. the targets the user kept, not from the raw
                    // search results in _refModels.
                    List<SModel> refModels = _referenceAnimationPage.m_refModelList;

                    for (int i = 0; i < refModels.Count; i++)
                    {
                        SModel refModel = refModels[i];
                        string strRefName = refModel.GetName();

                        string refPath = refModel.GetPath();

                        refPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(refPath, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS);
                        {
                            if (refPath.Length > 6 && refPath.Contains("PLCID:"))
                            {
                                refPath = refPath.Substring(6);
                            }
                        }

                        CCLIChildAnimation refChildanimation = _sviewControl.AnimationAPI.ReferenceChildAnimation(strRefName, strSrcPath, refPath);

                        // Only references the API actually created are registered with the undo
                        // recorder; a null result is skipped.
                        if (refChildanimation != null)
                        {
                            _sviewControl.GetUnDoRecorder().CreateSAProcessManager(refChildanimation, refChildanimation.GetAnimationStepManager());
                        }
                    }

                    _sviewControl.GetUnDoRecorder().EndRecord(true);
                }

                // The page is undocked before the command closes, and the reference is dropped so
                // a later run builds a fresh page.
                AddPageToPane(null, "WorkshopsPage");

                _referenceAnimationPage = null;

                _sviewControl.GetUnDoRecorder().EndRecord(true);
                Close();
            }

            // Delete keeps the command open and re-validates the current selection to refresh the
            // page.
            if (result == (int)EReferenceAnimationResult.Delete)
            {
                SetReferenceAnimationPage();
            }
        }

        /// <summary>
        /// 设置引用动画页面
        /// </summary>
        public void SetReferenceAnimationPage()
        {
            // When the selected shape is a model, the page updates its button state before
            // validation.
            if (this._sviewControl.Selector.GetShape() is SModel)
            {
                _referenceAnimationPage.ButtonAvailableOrNot();
            }

            List<SModel> selectedModels = _sviewControl.Selector.GetModels();

            // Exactly one selected model is accepted; zero or several only produce a warning and
            // leave the page contents unchanged.
            if (selectedModels.Count <= 0)
            {
                ShowWarn(ControlResource.FindString("SelModel"));
                return;
            }

            if (selectedModels.Count > 1)
            {
                ShowWarn(ControlResource.FindString("SelOnlyOneModel"));

                return;
            }

            _model = selectedModels[0];
            // A null child list marks a part rather than an assembly.
            if (_model.GetChildren() == null)
            {
                ShowWarn(ControlResource.FindString("NotAssembly"));
                return;
            }
            else
            {
                // A model already chosen as a target cannot also serve as the source.
                if (_referenceAnimationPage.m_refModelList.Contains(_model))
                {
                    ShowWarn(ControlResource.FindString("IsReferenceModel"));
                    return;
                }

                string srcPath = _model.GetPath();

                string strSrcPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(srcPath, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS);
                {
                    if (strSrcPath.Length > 6 && strSrcPath.Contains("PLCID:"))
                    {
                        strSrcPath = strSrcPath.Substring(6);
                    }

                }

                if (_sviewControl.SAManager.GetAnimationStepManager().GetChildAnimationByPlcPath(strSrcPath) == null)
                {
                    ShowWarn(ControlResource.FindString("NoChildAnimation"));
                    return;
                }

                _referenceAnimationPage.tx_srcName.Text = _model.GetName();

                int protoTypeId = _model.GetProtoTypeId();
                SModel topModel = _sviewControl.GetTopModel();
                List<SModel> excModels = new List<SModel>();
                excModels.Add(_model);

                // Clearing first keeps repeated selections from piling up candidates.
                _refModels.Clear();

                // The whole tree is searched, and the source itself is excluded so it cannot
                // reference itself.
                FindModelsWithSameTypeId(topModel, protoTypeId, excModels, _refModels);

                _referenceAnimationPage.InitReferenceItems(_model, _refModels);               
            }
        }

        public void Clear()
        {
            _referenceAnimationPage.AddButtonNotAvailable();
        }

        public void Option()
        {
            _referenceAnimationPage.ButtonAvailableOrNot();
        }

        /// <summary>
        /// The null-conditional lets Close run even if OnExecute never fetched the view.
        /// </summary>
        public override void Close()
        {
            if (_refModels != null)
            {
                _refModels.Clear();
            }
            _sviewControl?.Selector.RemoveListener(_referenceAnimationListener);
            _referenceAnimationListener = null;

            base.Close();
        }

        /// <summary>
        /// Returns false for every event; the up and move cases take no action.
        /// </summary>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool isContinue = false;

            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    if (e.TouchCount == 1)
                    {
                    }
                    break;

                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    break;
            }
            return isContinue;
        }
    }
}
