/*
 * Builds a combined turn-and-travel animation for a set of models. The user adds models one by one
 * or as a coupled group, picks a direction (world or part X/Y/Z, or a picked face or edge), a
 * travel distance and a number of turns, and Rec writes keyframes into a behavior action. At
 * construction the control creates its own preview behavior action, and previews clear, re-record
 * and play only that action. OK records the same motion into the current process behavior action
 * and reports through _resultHandler. Cancel rewinds the preview and reports. All handlers share
 * _xcrewInsInfoList and the direction state (_nDir, _nDirRef, _vecDir, _bSelectRef).
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyriNex;
using M3DCLI;
using UnDoCLI;
using System.Text.RegularExpressions;
using MIROVIA.SView.Base;
using AnimationDesignerCLI;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Base.Interaction;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// XcrewControl.xaml 的交互逻辑
    /// </summary>
    public partial class XcrewControl : UserControl
    {
        /// <summary>
        /// Host viewer that supplies the selection, the picking mode, the animation API and the
        /// undo recorder. Every handler reads it.
        /// </summary>
        private SViewControl _sviewControl;
        /// <summary>
        /// Private preview action created in InitData. PreView records into it and plays it, so OK
        /// can later record the same motion into the real process action.
        /// </summary>
        private CLISBehaviorAction _behaviorAction;

        /// <summary>
        /// Index XcrewDirection had before the current change. XcrewDirection_SelectionChanged uses
        /// it to rebuild the reference list only when leaving reference mode (index 3).
        /// </summary>
        private int m_nPreSelected = -1;

        /// <summary>
        /// Unit motion axis for X/Y/Z, or the normal or direction written into it by SelectShape in
        /// reference mode. It is changed in place, so the field instance itself is updated.
        /// </summary>
        private Vector3 _vecDir = new Vector3(1, 0, 0);

        /// <summary>
        /// Chosen motion direction. DIR_REF means _vecDir came from a picked face or edge instead
        /// of an axis.
        /// </summary>
        private direction _nDir;
        /// <summary>
        /// Frame for axis directions. DIR_REF_INS rotates the axis by each uncoupled model's start
        /// world rotation, and DIR_REF_WORLD uses it as given.
        /// </summary>
        private direction_ref _nDirRef;

        /// <summary>
        /// Set only after SelectShape picks a face or edge. Rec refuses to record in reference mode
        /// while it is false.
        /// </summary>
        private bool _bSelectRef = false;
        /// <summary>
        /// Called by OK_Click and Cancel_Click with this control and a ReturnCode value.
        /// </summary>
        public PassResultHandler _resultHandler;
        /// <summary>
        /// Receives an empty title at the start of Rec to clear old text, and later the list of
        /// models that could not be recorded.
        /// </summary>
        public EditProcessHandle _showMessageEvent = null;
        /// <summary>
        /// One entry per added group. Each entry holds parallel lists (model, start placement
        /// matrix, start world matrix, end matrix) that share an index j, so they must always be
        /// appended together.
        /// </summary>
        private List<XcrewInsInfo> _xcrewInsInfoList = new List<XcrewInsInfo>();

        /// <summary>
        /// ID of the simulation animation that was current before this control added its preview
        /// action. PreView restores it after every preview.
        /// </summary>
        int _curSAID;



        /// <summary>
        /// The host must be set before InitData runs, because InitData reads its AnimationAPI.
        /// </summary>
        public XcrewControl(SViewControl sviewControl)
        {
            _sviewControl = sviewControl;
            InitializeComponent();
            InitData();
        }

        /// <summary>
        /// Signature of _showMessageEvent. It takes the text to show, and an empty string clears
        /// it.
        /// </summary>
        public delegate void EditProcessHandle(string title);

        /// <summary>
        /// Sets the default offset of 0.00 and 1.0 turn, then adds the preview behavior action. If
        /// there is no animation API, _behaviorAction stays null and PreView and Rewind do nothing.
        /// </summary>
        private void InitData()
        {
            OffsetValue.Text = "0.00";
            RotValue.Text = "1.0";
            if (_sviewControl.AnimationAPI == null)
                return;
            CCLISimulationAnimationManager saManager = _sviewControl.AnimationAPI.GetSAManager();
            if (saManager != null)
            {
                _curSAID = saManager.GetCurSAID();
                // The arguments 10, 0 and the three empty strings are passed as they stand. The ID
                // comes from RegisterBehaviorActionID so the preview action gets its own new ID.
                _behaviorAction = saManager.AddSimAni(saManager.RegisterBehaviorActionID(), 10, 0, "", "", "");
                // Switches the manager back to the saved animation, so adding the preview action
                // does not leave it as the current one.
                saManager.SetCurSAByID(_curSAID);
            }
        }
        /// <summary>
        /// Index 0–2 selects the X, Y or Z axis and index 3 selects reference mode. Any other index
        /// falls back to X.
        /// </summary>
        private void XcrewDirection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // XcrewRefer can be null if this event fires before that control is created, so
            // nothing is done then.
            if (XcrewRefer != null)
            {
                // Reference mode discards any earlier pick and offers Face/Edge. It switches
                // picking to designer entities, so the next click in the view goes to SelectShape.
                // No preview runs until a reference is picked.
                if (XcrewDirection.SelectedIndex == 3)
                {
                    _nDir = direction.DIR_REF;
                    _bSelectRef = false;
                    XcrewRefer.Items.Clear();
                    XcrewRefer.Items.Add(ControlResource.FindString("XcrewFace"));
                    XcrewRefer.Items.Add(ControlResource.FindString("XcrewEdge"));
                    // Setting SelectedIndex raises XcrewRefer_SelectionChanged, which sees
                    // reference mode and keeps face picking.
                    XcrewRefer.SelectedIndex = 0;

                    _sviewControl.PickShapeType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_ENTITY;
                }
                else
                {
                    // The Global/Part list is restored only when coming back from reference mode.
                    // Between axis choices the user's frame choice is kept.
                    if (this.m_nPreSelected == 3)
                    {
                        XcrewRefer.Items.Clear();
                        XcrewRefer.Items.Add(ControlResource.FindString("Global"));
                        XcrewRefer.Items.Add(ControlResource.FindString("Part"));
                        // Setting index 0 also raises XcrewRefer_SelectionChanged, which resets
                        // _nDirRef to world. The next line sets it again directly.
                        XcrewRefer.SelectedIndex = 0;
                        _nDirRef = direction_ref.DIR_REF_WORLD;
                        _sviewControl.PickShapeType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_MODEL;
                    }

                    switch (XcrewDirection.SelectedIndex)
                    {
                        case 0:
                            _nDir = direction.DIR_X;
                            _vecDir.m_x = 1;
                            _vecDir.m_y = 0;
                            _vecDir.m_z = 0;
                            break;
                        case 1:
                            _nDir = direction.DIR_Y;
                            _vecDir.m_x = 0;
                            _vecDir.m_y = 1;
                            _vecDir.m_z = 0;
                            break;
                        case 2:
                            _nDir = direction.DIR_Z;
                            _vecDir.m_x = 0;
                            _vecDir.m_y = 0;
                            _vecDir.m_z = 1;
                            break;
                        default:
                            _nDir = direction.DIR_X;
                            _vecDir.m_x = 1;
                            _vecDir.m_y = 0;
                            _vecDir.m_z = 0;
                            break;
                    }

                    // Rewinds and replays the preview, but only if automatic preview is checked.
                    AutoPreView(true);
                }

                // Saved after both branches so the next change knows whether it is leaving
                // reference mode.
                this.m_nPreSelected = XcrewDirection.SelectedIndex;
            
            }
        }

        /// <summary>
        /// Each selected model becomes its own uncoupled group, so it turns about its own box
        /// centre. Images and models already in any group are skipped.
        /// </summary>
        private void AddModel_Click(object sender, RoutedEventArgs e)
        {
            if (_sviewControl == null)
                return;
            List<SShape> shapes = _sviewControl.Selector.GetShapes();
            for (int i = 0; i < shapes.Count; i++)
            {
                SModel model = (SModel)shapes[i];
                if (model != null && !(shapes[i] is SImage) && !IsExistModel(model))
                {
                    XcrewInsInfo xcrewInsInfo = new XcrewInsInfo();

                    Matrix3x4 startMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
                    Matrix3x4 startWorldMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
                    Matrix3x4 endMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
                    // The placement (local) matrix and the world transform are both kept. Rec
                    // needs the pair to turn a new world pose back into a placement matrix.
                    startMatrix = model.GetPlcMatrix();
                    startWorldMatrix = model.GetWorldTransform();
                    //获取当前的部件设置状态下，部件的属性
                    endMatrix.SetTranslation(startMatrix.Translation());
                    // The end matrix starts as the start pose (translation and rotation only). Rec
                    // overwrites it at every step.
                    endMatrix.SetRotation(startMatrix.RotationMatrix());

                    xcrewInsInfo.bCoupling = false;

                    xcrewInsInfo.modelList.Add(model);
                    xcrewInsInfo.startMatrixList.Add(startMatrix);
                    xcrewInsInfo.startWorldMatrixList.Add(startWorldMatrix);
                    xcrewInsInfo.endMatrixList.Add(endMatrix);

                    _xcrewInsInfoList.Add(xcrewInsInfo);
                }
            }

            // Refreshes the rows and the default offset before previewing, so the preview uses the
            // new offset.
            UpdateInsList();
            AutoPreView(true);
        }

        /// <summary>
        /// Compares by GetID across every group, so one model can belong to only one group. The
        /// break leaves only the inner loop, but the result is the same.
        /// </summary>
        private bool IsExistModel(SModel model)
        {
            bool bExist = false;
            for (int i = 0; i < _xcrewInsInfoList.Count; i++)
            {
                if (_xcrewInsInfoList[i] != null)
                {
                    for (int j = 0; j < _xcrewInsInfoList[i].modelList.Count; j++)
                    {
                        if (_xcrewInsInfoList[i].modelList[j].GetID() == model.GetID())
                        {
                            bExist = true;
                            break;
                        }
                    }
                }
            }
            return bExist;
        }

        /// <summary>
        /// Rewinds the preview first, then rebuilds one list row per group. Rows are numbered from
        /// 1 and show the comma-joined model names.
        /// </summary>
        private void UpdateInsList()
        {
            Rewind();

            // The offset field is overwritten with the largest bounding-box diagonal over all
            // groups. For example, a 3×4×0 box gives 5.00. With no groups it stays 0.00.
            float fMaxOffset = 0.0f;

            modelList.Items.Clear();
            for (int i = 0; i < _xcrewInsInfoList.Count; i++)
            {
                XcrewInsInfo xcrewInsInfo = _xcrewInsInfoList[i];

                if (xcrewInsInfo != null)
                {
                    string insName = "";
                    BoundingBox boundingBox = new BoundingBox();
                    for (int j = 0; j < xcrewInsInfo.modelList.Count; j++)
                    {
                        if(xcrewInsInfo.modelList[j] != null)
                        {
                            if (j != 0)
                                insName += ",";
                            insName += xcrewInsInfo.modelList[j].GetName();
                            boundingBox.Merge(xcrewInsInfo.modelList[j].GetTotalBoundingBox());
                        }
                    }

                    Vector3 min = boundingBox.m_min;
                    Vector3 max = boundingBox.m_max;
                    Vector3 boxDiagonal = new Vector3(max.m_x - min.m_x, max.m_y - min.m_y, max.m_z - min.m_z);
                    float fOffset = boxDiagonal.Length();
                    if(fOffset > fMaxOffset)
                    {
                        fMaxOffset = fOffset;
                    }
                    // Row order matches _xcrewInsInfoList order. DelModel_Click relies on this to
                    // map the selected row back to a group.
                    modelList.Items.Add(new ModelInfo(Convert.ToString(i + 1), insName));
                }
            }
            
            OffsetValue.Text = fMaxOffset.ToString("#0.00");

            // Preview and OK need at least one group.
            if (modelList.HasItems == true)
            {
                PreviewAutomatic.IsEnabled = true;
                OK.IsEnabled = true;
            }
            else
            {
                PreviewAutomatic.IsEnabled = false;
                OK.IsEnabled = false;
            }

            // The rebuilt list has no selection, so deleting is disabled until
            // modelList_SelectionChanged enables it again.
            DelModel.IsEnabled = false;
        }

        private void Rewind()
        {
            //重播后才能删除部件
            if (_behaviorAction != null)
            {
                _behaviorAction.Rewind();
            }
        }

        /// <summary>
        /// 自动预演
        /// </summary>
        /// <param name="bRewind">是否重播</param>
        private void AutoPreView(bool bRewind)
        {
            // PreviewAutomatic can be null while the XAML is still loading, and then no preview
            // runs.
            if (PreviewAutomatic != null && PreviewAutomatic.IsChecked == true)
            {
                PreView(bRewind);
            }
        }

        /// <summary>
        /// Order matters: rewind, drop all earlier animations, record again, then play. If the
        /// animations were not dropped, each preview would add keys on top of the last one.
        /// </summary>
        private void PreView(bool bRewind)
        {
            if (_behaviorAction == null)
                return;
            
            if (bRewind)
                _behaviorAction.Rewind();
            
            //清除全部动画
            _behaviorAction.DeleteAllAnimations();
            //记录动画
            Rec(_behaviorAction);
            //播放预览动画
            _behaviorAction.Continue();
            //还原行为管理器
            CCLISimulationAnimationManager saManager = _sviewControl.AnimationAPI.GetSAManager();
            // Recording may change the manager's current simulation animation, so it is reset to
            // the ID saved in InitData.
            if (saManager != null)
                saManager.SetCurSAByID(_curSAID);
        }

        /// <summary>
        /// 计算部件运动并录制部件运动
        /// </summary>
        /// <param name="behaviorAction">预览器</param>
        private void Rec(CLISBehaviorAction behaviorAction)
        {
            // Sends an empty title to clear any earlier message.
            this._showMessageEvent("");

            if (behaviorAction == null)
                return;
            
            //记录：记录小车行为预览器，以便编辑操作保持在一个undo tran内完成............
            _sviewControl.GetUnDoRecorder().EditBehaviorAction(behaviorAction);
            
            // Reference mode without a picked face or edge would use a stale _vecDir, so recording
            // stops with a message.
            if (_nDir == direction.DIR_REF && !_bSelectRef)
            {
                MessageBox.Show(ControlResource.FindString("ChooseReferElement"));
                return;
            }

            String strdistance = OffsetValue.Text;
            String strrot = RotValue.Text;
            // Only unsigned values like "12" or "12.5" pass. Signs, a leading ".", blanks and
            // empty text fail, so the values can never be negative here.
            String decimalPattern = "^\\d+\\.\\d+$";
            String integerPattern = "^\\d+$";
            bool bRecord = false;

            if (Regex.IsMatch(strdistance, decimalPattern) || Regex.IsMatch(strdistance, integerPattern))
            {
                bRecord = true;
            }

            // Both fields must match. A valid offset with an invalid turn count still ends as
            // false.
            if (bRecord && (Regex.IsMatch(strrot, decimalPattern) || Regex.IsMatch(strrot, integerPattern)))
            {
                bRecord = true;
            }
            else
            {
                bRecord = false;
            }

            if (!bRecord)
            {
                MessageBox.Show(ControlResource.FindString("XcrewMsg"));
                return;
            }

            float fTranslate = Convert.ToSingle(strdistance);
            float fRotation = Convert.ToSingle(strrot);

            // Offsets are capped at 1e9 and turns at 30.
            if (Math.Abs(fTranslate) > 1e9f)
            {
                MessageBox.Show(ControlResource.FindString("PanLessMsg"));
                return;
            }
            if (Math.Abs(fRotation) > 30f)
            {
                MessageBox.Show(ControlResource.FindString("RotLimitMsg"));
                return;
            }

            // One step per half turn, plus one, truncated. For example, 1.0 turn gives 3 steps,
            // 0.3 gives 1 step, and 30 gives 61 steps.
            int recDuration = (int)(Math.Abs(fRotation) / 0.5 + 1);

            //修改录制帧数
            int frameNum = _sviewControl.AnimationAPI.GetAutoKeyFrameNum();
            // Spreads the host's auto keyframe count across the steps, with a floor of 5. For
            // example, 30 frames and 3 steps gives 10 frames per step, and 12 frames and 3 steps
            // gives 5.
            _sviewControl.AnimationAPI.SetAutoKeyFrameNum(frameNum / recDuration);
            if (_sviewControl.AnimationAPI.GetAutoKeyFrameNum() < 5)
            {
                _sviewControl.AnimationAPI.SetAutoKeyFrameNum(5);
            }

            // The auto-key and record states are saved here and restored after the step loop.
            bool bAutoKey = _sviewControl.AnimationAPI.GetAutoKey();
            _sviewControl.AnimationAPI.SetAutoKey(true);//自动录制
            bool recStatus = _sviewControl.AnimationAPI.GetRecStatus();
            _sviewControl.AnimationAPI.SetRecStatus(true);//开始录制

            ArrayList cannotRecNameList = new ArrayList();
            List<SModel> cannotRecModelList = new List<SModel>();

            // Parallel lists with one entry per recordable model. Every RecInsPosRot call must
            // pass points and quaternions in this same order.
            ArrayList insPathList = new ArrayList();
            ArrayList insNameList = new ArrayList();
            ArrayList pointList = new ArrayList();
            ArrayList quatList = new ArrayList();
            ArrayList localPointList = new ArrayList();

            //修改开始矩阵:包含最终的矩阵
            //整理数据信息
            for (int i = 0; i < _xcrewInsInfoList.Count; i++)
            {
                XcrewInsInfo xcrewInsInfo = _xcrewInsInfoList[i];
                if (xcrewInsInfo != null)
                {
                    // The merged world box of the group. Its centre is the shared pivot for
                    // coupled groups.
                    BoundingBox boundingBox = new BoundingBox();
                    for (int j = 0; j < xcrewInsInfo.modelList.Count; j++)
                    {
                        if (xcrewInsInfo.modelList[j] != null)
                        {
                            boundingBox.Merge(xcrewInsInfo.modelList[j].GetWorldBoudingBox());
                        }
                    }

                    for (int j = 0; j < xcrewInsInfo.modelList.Count; j++)
                    {
                        SModel model = xcrewInsInfo.modelList[j];
                        if (model != null)
                        {
                            //编辑部件
                            _sviewControl.GetUnDoRecorder().EditInstance(model);

                            string insName = model.GetName();
                            Vector3 localCenter = new Vector3(0, 0, 0);
                            // A coupled group turns about its merged world centre. That centre is
                            // converted into each model's own frame through the inverse of its
                            // start world matrix, so each model gets the same world pivot.
                            if (xcrewInsInfo.bCoupling)
                            {
                                //职责块的的局部坐标需要使用联动职责块集合的中心点的相对偏移
                                localCenter = boundingBox.Center();
                                Vector4 worldPoint = new Vector4(localCenter, 1);
                                localCenter = xcrewInsInfo.startWorldMatrixList[j].Inverse().Multiply(worldPoint);
                            }
                            else
                            {
                                //职责块的的局部坐标就是部件包围合一半
                                localCenter = model.GetTotalBoundingBox().Center();
                                
                            }
                            
                            //创建部件的空间路径及判断能否录制
                            CLIAniPoint startPoint = new CLIAniPoint();
                            CLIAniQuat startQuat = new CLIAniQuat();
                            CLIAniPoint localPoint = new CLIAniPoint();
                           
                            string insPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(model.GetPath(), (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS);
                            // A model that cannot be recorded into the current animation is kept
                            // out of every list and named in a message.
                            if (!_sviewControl.AnimationAPI.IsInsCanRecToCurAni(insPath))//不能录制到当前动画中判断
                            {
                                cannotRecNameList.Add(model.GetName());
                                cannotRecModelList.Add(model);
                                continue;
                            }

                            Vector3 insStartTrans = xcrewInsInfo.startMatrixList[j].Translation();
                            Quaternion insStartRot = xcrewInsInfo.startMatrixList[j].Rotation();
                            Vector3 insStartScale = xcrewInsInfo.startMatrixList[j].Scale();

                            // Translation is divided by the X scale for all three axes before it
                            // is stored as a key point.
                            startPoint.X = Convert.ToSingle(insStartTrans.m_x / insStartScale.m_x);
                            startPoint.Y = Convert.ToSingle(insStartTrans.m_y / insStartScale.m_x);
                            startPoint.Z = Convert.ToSingle(insStartTrans.m_z / insStartScale.m_x);
                            startQuat.X = Convert.ToSingle(insStartRot.m_x);
                            startQuat.Y = Convert.ToSingle(insStartRot.m_y);
                            startQuat.Z = Convert.ToSingle(insStartRot.m_z);
                            startQuat.W = Convert.ToSingle(insStartRot.m_w);

                            localPoint.X = Convert.ToSingle(localCenter.m_x);
                            localPoint.Y = Convert.ToSingle(localCenter.m_y);
                            localPoint.Z = Convert.ToSingle(localCenter.m_z);

                            insPathList.Add(insPath);
                            insNameList.Add(insName);
                            localPointList.Add(localPoint);
                            pointList.Add(startPoint);
                            quatList.Add(startQuat);
                        }
                    }
                }
            }
            
            // The names are joined with commas and placed before the resource text. For example,
            // "A,B" followed by the message.
            if (cannotRecNameList.Count > 0)
            {
                string message = ControlResource.FindString("CannotRecordToChildAnimation");
                string modelNames = "";
                for (int i = 0; i < cannotRecNameList.Count; i++)
                {
                    if (modelNames == "")
                    {
                        modelNames = cannotRecNameList[i] as string;
                    }
                    else
                    {
                        modelNames += ("," + cannotRecNameList[i]);
                    }
                }
                message = modelNames + message;
                if(message != "")
                {
                    this._showMessageEvent(message);
                }
            }
            // First recording: the start pose of every recordable model, before any motion.
            _sviewControl.AnimationAPI.RecInsPosRot(insPathList, insNameList, pointList, quatList, localPointList,true,false,behaviorAction);

            //开始录制
            Matrix3x4 insMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
            for (int addFrameTimes = 1; addFrameTimes <= recDuration; addFrameTimes++)
            {                
                pointList.Clear();
                quatList.Clear();
                //计算一次的移动值
                for (int i = 0; i < _xcrewInsInfoList.Count; i++)
                {
                    XcrewInsInfo xcrewInsInfo = _xcrewInsInfoList[i];
                    if (xcrewInsInfo != null)
                    {
                        // Step k of n moves k/n of the offset and turns k/n of the turn count
                        // times 360. For example, with 1 turn and 3 steps, step 2 turns 240.
                        float curOrignMoveLen = fTranslate / recDuration * addFrameTimes;
                        float curOrignRotLen = fRotation / recDuration * addFrameTimes * (float)(180.0 * 2);

                        //计算
                        BoundingBox boundingBox = new BoundingBox();
                        for (int j = 0; j < xcrewInsInfo.modelList.Count; j++)
                        {
                            if (xcrewInsInfo.modelList[j] != null)
                            {
                                boundingBox.Merge(xcrewInsInfo.modelList[j].GetWorldBoudingBox());
                            }
                        }
                        // The top model is used to check whether a model's material is also used
                        // elsewhere.
                        SModel topModel = _sviewControl.GetTopModel();
                        for (int j = 0; j < xcrewInsInfo.modelList.Count; j++)
                        {
                            SModel model = xcrewInsInfo.modelList[j];
                            // Skips the same unrecordable models as the first pass, so point and
                            // quaternion indices stay in step with insPathList.
                            if (model != null && !(xcrewInsInfo.modelList[j] is SImage) && !cannotRecModelList.Contains(model))
                            {
                                if (FadeOutAfterUncrewed.IsChecked == true)
                                {
                                    SMaterial material = _sviewControl.ResourceManager.GetMaterial(model);
                                    if (material != null)
                                    {
                                        // A shared material is replaced by a copy, so the fade-out
                                        // recorded later affects only this model.
                                        if (_sviewControl.ResourceManager.IsMaterialUsed(topModel, material, model))
                                        {
                                            //对CAD文件换成颜色                                            
                                            SMaterial newMaterial = _sviewControl.ResourceManager.CopyMaterial(material);
                                            model.SetMaterial(newMaterial);
                                        }
                                    }
                                }

                                Vector3 localCenter = new Vector3(0, 0, 0);
                                if (xcrewInsInfo.bCoupling)
                                {
                                    //职责块的的局部坐标需要使用联动职责块集合的中心点
                                    localCenter = boundingBox.Center();
                                }
                                else
                                {
                                    //职责块的的局部坐标就是部件包围合一半
                                    localCenter = model.GetWorldBoudingBox().Center();
                                }

                                // Each step starts again from the start world pose. Steps are not
                                // added to the previous step.
                                insMatrix = new Matrix3x4(Matrix3x4.IDENTITY);//初始化矩阵
                                insMatrix.SetTranslation(xcrewInsInfo.startWorldMatrixList[j].Translation());
                                insMatrix.SetRotation(xcrewInsInfo.startWorldMatrixList[j].RotationMatrix());

                                Vector3 dir = new Vector3();

                                //和平移方向计算需要和 Xcrew 位移方向一致
                                //旋转方向是矢量的相反方向，矢量即为旋转方向
                                if (this._nDir == direction.DIR_Y || this._nDir == direction.DIR_Z || this._nDir == direction.DIR_X)
                                {
                                    // For an uncoupled model in the Part frame, the axis is turned
                                    // by the model's start world rotation. A coupled group always
                                    // uses the axis as given, so all its members move the same
                                    // way.
                                    if (this._nDirRef == direction_ref.DIR_REF_INS && !xcrewInsInfo.bCoupling)
                                    {
                                        dir = insMatrix.ToMatrix3().Multiply(_vecDir);
                                    }
                                    else
                                    {
                                        dir.m_x = _vecDir.m_x;
                                        dir.m_y = _vecDir.m_y;
                                        dir.m_z = _vecDir.m_z;
                                    }
                                }
                                else
                                {
                                    dir.m_x = _vecDir.m_x;
                                    dir.m_y = _vecDir.m_y;
                                    dir.m_z = _vecDir.m_z;
                                }

                                // Reverse flips both the travel and the turning axis.
                                if (Reverse.IsChecked == true)
                                {
                                    dir.m_x = -(dir.m_x);
                                    dir.m_y = -(dir.m_y);
                                    dir.m_z = -(dir.m_z);
                                }

                                //保存位移和旋转的变化矩阵
                                Quaternion rot = new Quaternion(curOrignRotLen, dir);
                                // The model turns first about its centre, then moves along the
                                // same direction.
                                insMatrix = Rotation(insMatrix, rot, localCenter);
                                Vector3 trans = new Vector3(dir);
                                trans = trans.Multiply(curOrignMoveLen);
                                insMatrix = Translate(insMatrix, trans);

                                //保存部件的平移旋转变化矩阵
                                //开始部件的平移旋转矩阵
                                Matrix3x4 startMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
                                startMatrix.SetTranslation(xcrewInsInfo.startWorldMatrixList[j].Translation());
                                startMatrix.SetRotation(xcrewInsInfo.startWorldMatrixList[j].RotationMatrix());
                                //这个矩阵就是部件开始的全局平移旋转矩阵
                                insMatrix = startMatrix.Multiply(xcrewInsInfo.startMatrixList[j].Inverse()).Inverse().Multiply(insMatrix);

                                // The end matrix always holds the pose of the latest step.
                                xcrewInsInfo.endMatrixList[j].SetTranslation(insMatrix.Translation());
                                xcrewInsInfo.endMatrixList[j].SetRotation(insMatrix.RotationMatrix());

                                CLIAniPoint insPoint = new CLIAniPoint();
                                CLIAniQuat insQuat = new CLIAniQuat();
                                Vector3 insEndTrans = xcrewInsInfo.endMatrixList[j].Translation();
                                Quaternion insEndRot = xcrewInsInfo.endMatrixList[j].Rotation();
                                Vector3 insStartScale = xcrewInsInfo.startMatrixList[j].Scale();
                                insPoint.X = Convert.ToSingle(insEndTrans.m_x / insStartScale.m_x);
                                insPoint.Y = Convert.ToSingle(insEndTrans.m_y / insStartScale.m_x);
                                insPoint.Z = Convert.ToSingle(insEndTrans.m_z / insStartScale.m_x);
                                insQuat.X = Convert.ToSingle(insEndRot.m_x);
                                insQuat.Y = Convert.ToSingle(insEndRot.m_y);
                                insQuat.Z = Convert.ToSingle(insEndRot.m_z);
                                insQuat.W = Convert.ToSingle(insEndRot.m_w);
                                
                                pointList.Add(insPoint);
                                quatList.Add(insQuat);
                            }
                        }
                    }
                }
                //修改矩阵结束
                //开始录制开始矩阵
                _sviewControl.AnimationAPI.RecInsPosRot(insPathList, insNameList, pointList, quatList, localPointList, true,false,behaviorAction);
            }

            // Restores the auto-key state, record state and frame count saved before recording.
            _sviewControl.AnimationAPI.SetAutoKey(bAutoKey);//自动录制
            _sviewControl.AnimationAPI.SetRecStatus(recStatus);
            _sviewControl.AnimationAPI.SetAutoKeyFrameNum(frameNum);

            //部件消失
            if (FadeOutAfterUncrewed.IsChecked == true)
            {
                // Adds a visibility fade for every recorded model after the motion.
                _sviewControl.AnimationAPI.RecVisibleFade(insPathList, insNameList, false,false,behaviorAction);
            }

            // Closes the undo record opened by EditBehaviorAction.
            _sviewControl.GetUnDoRecorder().EndRecord(true, true);

            // Clears the lists used for this recording.
            insPathList.Clear();
            insNameList.Clear();
            localPointList.Clear();
            pointList.Clear();
            quatList.Clear();

            //修改结束
        }

        /// <summary>
        /// 计算部件的插值矩阵，并保存部件的变化矩阵
        /// </summary>
        /// <param name="fTranslate">变化偏移值</param>
        /// <param name="fRotation">旋转矩阵圈数</param>
        private void CalculateInsNewMatrix(float fTranslate, float fRotation)
        {   
            for (int i = 0; i < _xcrewInsInfoList.Count; i++)
            {
                XcrewInsInfo xcrewInsInfo = _xcrewInsInfoList[i];
                if (xcrewInsInfo != null)
                {                    
                    for (int j = 0; j < xcrewInsInfo.modelList.Count; j++)
                    {
                        SModel model = xcrewInsInfo.modelList[j];
                        if (model != null)
                        {
                            //获取当前部件的局部坐标，这个是用来计算饶其自身的转动
                            Vector3 localCenter = new Vector3(0, 0, 0);
                            localCenter = model.GetWorldBoudingBox().Center();

                            Matrix3x4 startMatrix = new Matrix3x4(Matrix3x4.IDENTITY);//初始运动矩阵
                            startMatrix.SetTranslation(xcrewInsInfo.startWorldMatrixList[j].Translation());
                            startMatrix.SetRotation(xcrewInsInfo.startWorldMatrixList[j].RotationMatrix());

                            Vector3 dir = new Vector3();

                            if (this._nDir == direction.DIR_Y || this._nDir == direction.DIR_Z || this._nDir == direction.DIR_X)
                            {
                                if (this._nDirRef == direction_ref.DIR_REF_INS && !xcrewInsInfo.bCoupling)
                                {
                                    // As in Rec, only uncoupled models in the Part frame turn the
                                    // axis by their start world rotation.
                                    dir = startMatrix.ToMatrix3().Multiply(_vecDir);
                                }
                                else
                                {
                                    dir.m_x = _vecDir.m_x;
                                    dir.m_y = _vecDir.m_y;
                                    dir.m_z = _vecDir.m_z;
                                }
                            }
                            else
                            {
                                dir.m_x = _vecDir.m_x;
                                dir.m_y = _vecDir.m_y;
                                dir.m_z = _vecDir.m_z;
                            }

                            if (Reverse.IsChecked == true)
                            {
                                dir.m_x = -(dir.m_x);
                                dir.m_y = -(dir.m_y);
                                dir.m_z = -(dir.m_z);
                            }

                            //保存位移和旋转的变化矩阵
                            Quaternion rot = new Quaternion(fRotation, dir);
                            startMatrix = Rotation(startMatrix, rot, localCenter);
                            Vector3 trans = new Vector3(dir);
                            trans = trans.Multiply(fTranslate);
                            startMatrix = Translate(startMatrix, trans);

                            //保存部件的平移旋转变化矩阵
                            //开始部件的平移旋转矩阵
                            Matrix3x4 startWorldMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
                            startWorldMatrix.SetTranslation(xcrewInsInfo.startWorldMatrixList[j].Translation());
                            startWorldMatrix.SetRotation(xcrewInsInfo.startWorldMatrixList[j].RotationMatrix());
                            //这个矩阵就是部件开始的全局平移旋转矩阵
                            startMatrix = startWorldMatrix.Multiply(xcrewInsInfo.startMatrixList[j].Inverse()).Inverse().Multiply(startMatrix);

                            xcrewInsInfo.endMatrixList[j].SetTranslation(startMatrix.Translation());
                            xcrewInsInfo.endMatrixList[j].SetRotation(startMatrix.RotationMatrix());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 根据矩阵获得一个新位置矩阵， 新的位置是绕局部旋转中心点（rotCenter）旋转角度后的结果，注意！！这是个 临时矩阵
        /// </summary>
        /// <param name="insMatrix">运动矩阵</param>
        /// <param name="rot">旋转矩阵</param>
        /// <param name="rotCenter">局部中心点</param>
        /// <returns>获得一个新位置矩阵， 新的位置是绕局部旋转中心点（rotCenter）旋转角度后的结果</returns>
        private Matrix3x4 Rotation(Matrix3x4 insMatrix, Quaternion rot, Vector3 rotCenter)
        {
            Matrix3x4 tempMatrix = insMatrix.Inverse();
            Matrix3x4 posMatrix = new Matrix3x4();
            Matrix3x4 rotMatrix = new Matrix3x4();
            Vector3 axis = new Vector3();
            // The native float is needed because Quaternion.GetValue writes the angle through a
            // pointer. The starting value 1 is overwritten, and the pointer is freed once it has
            // been read.
            SWIGTYPE_p_float angle = M3D.new_floatp();

            M3D.floatp_assign(angle, 1);
            rot.GetValue(axis, angle);
            float nAngle = M3D.floatp_value(angle);
            M3D.delete_floatp(angle);

            // Only the 3×3 part is applied, so the axis is rotated and not translated.
            axis = tempMatrix.ToMatrix3().Multiply(axis);
            Quaternion qtRot = new Quaternion(nAngle, axis);
            rotMatrix.SetRotation(qtRot.RotationMatrix());

            Vector4 tempCenter = new Vector4(rotCenter.m_x, rotCenter.m_y, rotCenter.m_z, 1);
            rotCenter = tempMatrix.Multiply(tempCenter);
            // posMatrix holds only the local pivot translation. Its inverse moves the pivot back
            // after the rotation.
            posMatrix.SetTranslation(rotCenter);
            insMatrix = insMatrix.Multiply(posMatrix);
            insMatrix = insMatrix.Multiply(rotMatrix);
            insMatrix = insMatrix.Multiply(posMatrix.Inverse());

            return insMatrix;
        }

        /// <summary>
        /// 根据矩阵获得一个新位置矩阵，新的位置是绕局部矩阵移动后的结果，注意！！这是个临时矩阵
        /// </summary>
        /// <param name="insMatrix">运动矩阵</param>
        /// <param name="trans">位移</param>
        /// <returns>获得一个新位置矩阵，新的位置是绕局部矩阵移动后的结果，注意！！这是个临时矩阵</returns>
        private Matrix3x4 Translate(Matrix3x4 insMatrix, Vector3 trans)
        {
            Vector3 pos = insMatrix.Translation();
            pos.m_x += trans.m_x;
            pos.m_y += trans.m_y;
            pos.m_z += trans.m_z;
            insMatrix.SetTranslation(pos);

            return insMatrix;
        }



        /// <summary>
        /// Puts every new selected model into one coupled group, so they all turn about the group's
        /// shared centre. An empty group (nothing new selected) is not added.
        /// </summary>
        private void MultiAddModel_Click(object sender, RoutedEventArgs e)
        {
            if (_sviewControl == null)
                return;

            XcrewInsInfo xcrewInsInfo = new XcrewInsInfo();
            xcrewInsInfo.bCoupling = true;
            List<SShape> shapes = _sviewControl.Selector.GetShapes();
            for (int i = 0; i < shapes.Count; i++)
            {
                SModel model = (SModel)shapes[i];
                if (model != null && !IsExistModel(model))
                {
                    Matrix3x4 startMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
                    Matrix3x4 startWorldMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
                    Matrix3x4 endMatrix = new Matrix3x4(Matrix3x4.IDENTITY);
                    startMatrix = model.GetPlcMatrix();
                    startWorldMatrix = model.GetWorldTransform();

                    endMatrix.SetTranslation(startMatrix.Translation());
                    endMatrix.SetRotation(startMatrix.RotationMatrix());

                    xcrewInsInfo.modelList.Add(model);
                    xcrewInsInfo.startMatrixList.Add(startMatrix);
                    xcrewInsInfo.startWorldMatrixList.Add(startWorldMatrix);
                    xcrewInsInfo.endMatrixList.Add(endMatrix);
                }
            }            
            if (xcrewInsInfo.modelList.Count > 0)
                _xcrewInsInfoList.Add(xcrewInsInfo);

            UpdateInsList();
            AutoPreView(true);
        }

        /// <summary>
        /// Always previews and rewinds first, whatever the automatic preview checkbox is set to.
        /// </summary>
        private void Preview_Click(object sender, RoutedEventArgs e)
        {
            PreView(true);
        }

        /// <summary>
        /// The preview is rewound before the real record, so poses are read from the start state.
        /// Recording goes into the process behavior action, and then the key editor is refreshed
        /// and the action is rescheduled and run at its current tick.
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            Rewind();
            if (_sviewControl == null || _sviewControl.AnimationAPI == null)
            {
                return;
            }

            CLISBehaviorAction curBehaviorAction = _sviewControl.AnimationAPI.GetCurProcessBehaviorAction();
            if (curBehaviorAction != null)
            {
                Rec(curBehaviorAction);
                _sviewControl.AnimationAPI.UpdateKeyEditor();
                curBehaviorAction.ScheduleAllAnimations(false);
                curBehaviorAction.ExecuteAnimations(curBehaviorAction.GetCurrentTick(), 0);
            }
            // Must run before Clear, because it walks the groups to select their models.
            SelectAllIns();
            _xcrewInsInfoList.Clear();

            _resultHandler(this, (int)ReturnCode.OK);
        }

        /// <summary>
        /// Adds every model in every group to the viewer selection by ID.
        /// </summary>
        private void SelectAllIns()
        {
            for (int i = 0; i < _xcrewInsInfoList.Count; i++)
            {
                XcrewInsInfo xcrewInsInfo = _xcrewInsInfoList[i];

                if (xcrewInsInfo != null)
                {
                    for (int j = 0; j < xcrewInsInfo.modelList.Count; j++)
                    {
                        SModel model = xcrewInsInfo.modelList[j];
                        if (model != null)
                        {
                            _sviewControl.Selector.AddShape(model.GetID());
                        }
                    }
                }
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            //回退到最近的动画
            Rewind();

            //返回
            _resultHandler(this, (int)ReturnCode.Cancel);
        }

        /// <summary>
        /// Reverse changes the direction sign, so the preview is replayed.
        /// </summary>
        private void Reverse_Click(object sender, RoutedEventArgs e)
        {
            AutoPreView(true);
        }

        private void PreviewAutomatic_Click(object sender, RoutedEventArgs e)
        {
            AutoPreView(true);
        }

        /// <summary>
        /// 删除部件
        /// </summary>
        private void DelModel_Click(object sender, RoutedEventArgs e)
        {
            int nSelectIns = modelList.SelectedIndex;
            if (nSelectIns < 0)
            {
                return;
            }
            //删除部件集合
            if (nSelectIns >= 0 && nSelectIns < _xcrewInsInfoList.Count)
            {
                _xcrewInsInfoList.RemoveAt(modelList.SelectedIndex);
            }
            UpdateInsList();
            AutoPreView(false);
        }

        /// <summary>
        /// SelectedIndex is -1 while Items.Clear runs, so nothing happens then.
        /// </summary>
        private void XcrewRefer_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(XcrewRefer.SelectedIndex == -1)
                return;

            // In reference mode, choosing Face or Edge switches the picking type. Choosing the
            // picked entry that SelectShape puts at index 0 runs the preview instead.
            if (XcrewDirection.SelectedIndex == 3)
            {
                String sSelect = e.AddedItems[0] as string;
                if (sSelect == ControlResource.FindString("XcrewFace"))
                {
                    _sviewControl.PickShapeType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_ENTITY;
                }
                else if (sSelect == ControlResource.FindString("XcrewEdge"))
                {
                    _sviewControl.PickShapeType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE;
                }
                else
                {
                    AutoPreView(true);
                }
                return;
            }

            // Index 1 is the Part entry and uses the part's own frame; anything else uses world
            // axes.
            if (XcrewRefer.SelectedIndex == 1)
                _nDirRef = direction_ref.DIR_REF_INS;
            else
                _nDirRef = direction_ref.DIR_REF_WORLD;

            AutoPreView(true);
        }

        /// <summary>
        /// Only enables deleting. DelModel_Click checks the index itself.
        /// </summary>
        private void modelList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DelModel.IsEnabled = true;
        }

        /// <summary>
        /// Handles a click in the view while picking a face or edge. The picked face normal or edge
        /// direction becomes _vecDir, and picking goes back to models.
        /// </summary>
        public void SelectShape(MIROVIA.SView.Base.SMotionEvent e)
        {
            if (_sviewControl == null)
            {
                return; 
            }
            string strInfo = "";
            if (_sviewControl.PickShapeType == (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_ENTITY)
            {
                SFace surface = null;
                // Tries the face query with argument 1, then with 9 if nothing is found. An ID of
                // 0 means no hit.
                uint id = _sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, (int)ShapeType.SHAPE_FACE, 1);
                if (id == 0)
                {
                    id = _sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, (int)ShapeType.SHAPE_FACE, 9);
                }
                if (id > 0)
                {
                    surface = (SFace)_sviewControl.NativeShapeManager.GetShape((ulong)id);
                }
                if (surface == null)
                {
                    return;
                }
                strInfo += ControlResource.FindString("XcrewFace");
                strInfo += ":";
                strInfo += id.ToString();
                Vector3 origin = new Vector3();
                // The origin is not used; only the normal written into _vecDir is kept.
                surface.GetOriginNormal(origin, _vecDir);
                _sviewControl.PickShapeType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_MODEL;
            }
            else if (_sviewControl.PickShapeType == (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE)
            {
                SEdge pEdge = null;
                // The same two-try query for edges, first with argument 8, then with 7.
                uint id = _sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, (int)ShapeType.SHAPE_EDGE, 8);
                if (id == 0)
                {
                    id = _sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, (int)ShapeType.SHAPE_EDGE, 7);
                }
                if (id > 0)
                {
                    pEdge = (SEdge)_sviewControl.NativeShapeManager.GetShape((ulong)id);
                }
                if (pEdge == null)
                {
                    return;
                }
                strInfo += ControlResource.FindString("XcrewEdge");
                strInfo += ":";
                strInfo += id.ToString();
                pEdge.GetDirection(_vecDir);
                _sviewControl.PickShapeType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_MODEL;
            }

            // The text is empty unless a face or edge was found, and only then does the pick
            // count.
            if (strInfo != "")
            {
                _bSelectRef = true;
                XcrewRefer.Items.Clear();
                XcrewRefer.Items.Add(strInfo);
                XcrewRefer.Items.Add(ControlResource.FindString("XcrewFace"));
                XcrewRefer.Items.Add(ControlResource.FindString("XcrewEdge"));
                // Setting index 0 to the picked entry raises XcrewRefer_SelectionChanged. That
                // text matches neither Face nor Edge, so the preview runs.
                XcrewRefer.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Digit keys, numpad digits and both period keys pass through. Return is not handled here,
        /// and every other key, including Back, Delete, arrows and minus, is blocked.
        /// </summary>
        private void Value_KeyDown(object sender, KeyEventArgs e)
        {

            if ((e.Key >= System.Windows.Input.Key.D0 && e.Key <= System.Windows.Input.Key.D9) ||
                e.Key >= System.Windows.Input.Key.NumPad0 && e.Key <= System.Windows.Input.Key.NumPad9 ||
                e.Key == System.Windows.Input.Key.OemPeriod || 
                e.Key == System.Windows.Input.Key.Decimal)
            {
                return;
            }
            if (e.Key != System.Windows.Input.Key.Return)
            {
                e.Handled = true;
            }
        }
    }
}
