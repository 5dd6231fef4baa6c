/*
 * Copies the keyframed animation of one reference model onto a set of other models, writing the
 * keys into the current behavior action or into a newly added step. OnExecute opens the dialog and
 * takes the single selected model as the reference, but only if it has an animation. The dialog's
 * events then drive OnRefResetHandle when the reference changes and OnResultHandle when the user
 * confirms or cancels. On confirm, the reference's position, visibility and color keys are read
 * back as strings and parsed. Position keys become offsets relative to the first key, and
 * CreateAnimaitonInfomation applies those offsets to each receiving model's own pose. All keys are
 * written tick by tick inside one undo record with auto-key switched off, and RecAnimation keys
 * the receiving models' placement before and after the copy.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Media.Imaging;

using MIROVIA.SView.Plugin;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using SyriNex;
using AnimationDesignerCLI;
using UnDoCLI;
using MIROVIA.SView.ControlData;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// Async command that hosts the copy dialog. Its fields carry the reference and receiving
    /// models between OnExecute and the dialog callbacks. OnExecute must run first, because it
    /// creates the dialog and the view that every other method uses.
    /// </summary>
    class SCopyAnimationCommand :SAsyncCommand
    {
        /// <summary>
        /// Registered with the selector at the end of OnExecute, then removed and set to null in
        /// Close.
        /// </summary>
        private CopyAnimationListener _copyAnimationListener;
        /// <summary>
        /// Holds the reference model. OnExecute fills it, and OnRefResetHandle rebuilds it from the
        /// dialog's list. OnResultHandle copies from the last entry only.
        /// </summary>
        private List<SModel> _refModelList = new List<SModel>();
        /// <summary>
        /// The models that receive the copied keys. It is taken from the dialog when the user
        /// confirms and is read by RecAnimation, so RecAnimation keys nothing until the first
        /// confirm.
        /// </summary>
        private List<SModel> _repeatModelList = new List<SModel>();
        private SViewControl _sviewControl;
       
        /// <summary>
        /// Set to true at the end of OnExecute and back to false in Close.
        /// </summary>
        private bool _cmdIsActivate = false;
        private CopyAnimationDlg _copyAnimationDlg;
        public delegate void EditProcessHandle(string title);
        /// <summary>
        /// Holds one handler at a time; see AddEditProcessHandle.
        /// </summary>
        private event EditProcessHandle EditProcessDelegate;
        public void AddEditProcessHandle(EditProcessHandle eventHandler)
        {
            // Plain assignment, so a new handler replaces any earlier one instead of being added
            // to it.
            EditProcessDelegate = eventHandler;
        }
        public void ShowWarn(string value)
        {
            // With no handler set, warnings are dropped silently.
            if (EditProcessDelegate != null)
            {
                EditProcessDelegate(value);
            }
        }
        /// <summary>
        /// Does nothing here; the command's work is done in OnExecute and the dialog callbacks.
        /// </summary>
        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            // Shows the animation page pane, which OnResultHandle later fetches by this same name
            // and casts to AnimationPage.
            PluginBase.LayoutManager.GetInstance().SetSelected("AnimationPage", true);//Show Page
            _sviewControl = GetManager().GetSView();

            _copyAnimationDlg = new CopyAnimationDlg(_sviewControl);
            // The dialog's confirm or cancel result goes to OnResultHandle, a reference reset goes
            // to OnRefResetHandle, and dialog warnings are forwarded through ShowWarn.
            _copyAnimationDlg._resultEvent += new PassResultHandler(OnResultHandle);
            _copyAnimationDlg._refResetEvent += new PassResultHandler(OnRefResetHandle);
            _copyAnimationDlg._showWarn += new SCopyAnimationCommandShowWarn(ShowWarn);
            AddPageToPane(_copyAnimationDlg, "WorkshopsPage");
            // The dialog's buttons are refreshed only when the selector's current shape is a
            // model.
            if (_sviewControl.Selector.GetShape() is SModel)
            {
                _copyAnimationDlg.ButtonAvailableOrNot();
            }
            
            // The step name box shows the current behavior action's name. The reference name is
            // cleared until a valid reference is found below.
            CLISBehaviorAction cliAction = _sviewControl.AnimationAPI.GetCurBehaviorAction();
            _copyAnimationDlg.stepName.Text = cliAction.GetName();
            _copyAnimationDlg.refName.Text = string.Empty;
            base.OnExecute();
            _cmdIsActivate = true;

            var listShape = _sviewControl.Selector.GetShapes();
            int shapeNum = listShape.Count();
            // With more than one selected shape, a warning is shown and shapeNum is forced to 0.
            // The loop then never runs, no reference is taken from the selection, and the
            // reference has to be picked in the dialog.
            if (shapeNum > 1)
            {
                ShowWarn(ControlResource.FindString("SelOnlyOneModel"));
                shapeNum = 0;
            }
            // shapeNum is 0 or 1 here, so i == shapeNum - 1 is true on the loop's only pass. For
            // example, one selected model that has an animation is added to both reference lists
            // and its name is shown.
            for (int i = 0; i < shapeNum; i++)
            {
                SModel model = listShape[i] as SModel;
                if (model != null)
                {
                    var cliBehaviorAction = _sviewControl.AnimationAPI.GetCurBehaviorAction();
                    string plcPath = model.GetPath();
                    // Converts the model's placement path into the animation path form, so
                    // FindAnimation can look the model up in the current behavior action.
                    string spaPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(plcPath, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE,
                        CLITargetObjectType.INS);
                    var ani = cliBehaviorAction.FindAnimation(spaPath, null, false);
                    // A model without an animation in the current action gets a warning and does
                    // not become the reference.
                    if (ani == null)
                    {
                        ShowWarn(ControlResource.FindString("NullAnimation"));
                        continue;
                    }
                    if (i == shapeNum - 1)
                    {
                        _refModelList.Add(model);
                        _copyAnimationDlg._refModelList.Add(model);
                        _copyAnimationDlg.refName.Text = model.GetName();
                    }
                }
            }
            // Adding the listener to the selector lets selection changes reach this command while
            // it is open; Close removes it again.
            _copyAnimationListener = new CopyAnimationListener(this);
            if (_copyAnimationListener == null)
            {
                _copyAnimationListener = new CopyAnimationListener(this);
            }
            _sviewControl.Selector.AddListener(_copyAnimationListener);
        }
      

        private void OnRefResetHandle(object sender, int result)
        {
            // Keeps only the last model of the dialog's list. For example, a dialog list [A, B, C]
            // leaves _refModelList as [C] and shows C's name. An empty dialog list leaves the
            // reference empty and the name box unchanged.
            _refModelList.Clear();
            List<SModel> listModel = _copyAnimationDlg._refModelList;
            int modelCount = listModel.Count();
            for (int i = 0; i < modelCount;i++)
            {
                SModel model = listModel[i];
                if (i == modelCount - 1)
                {
                    _refModelList.Add(model);
                    _copyAnimationDlg.refName.Text = model.GetName();
                }
            }
        }
        private void OnResultHandle(object sender, int result)
        {
            bool editSucess = true;
            // Cancel closes the command before anything is recorded.
            if (result == (int)ReturnCode.Cancel)
            {
                Close();
                return;
            }
            // The receiving models and the new-step choice are read from the dialog at confirm
            // time, not when the command opens.
            _repeatModelList = _copyAnimationDlg._repeatModelList;
            bool createNewStep = _copyAnimationDlg.IsCreateNewStep;
            int refCount = _refModelList.Count();
            // With no reference, this returns before the undo record starts or auto-key changes,
            // so nothing is recorded and the dialog stays open.
            if (refCount <= 0)
            {
                return;
            }
            // Everything up to EndRecord forms one undo entry. Both exit paths at the end call
            // EndRecord, which is why failures inside the loop set editSucess and leave with break
            // or continue instead of returning.
            _sviewControl.GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_Animation_Copy"));
            // Keys the receiving models' current placement inside the undo record, before any
            // copied key is written.
            RecAnimation();
            // Auto-key is saved and switched off for the copy, then restored to the saved value on
            // both the success and the failure path.
            bool tempKey = _sviewControl.AnimationAPI.GetAutoKey();
            _sviewControl.AnimationAPI.SetAutoKey(false);
            for (int i = 0; i < refCount; i++)
            {
                SModel model = _refModelList[i];
                if (model == null)
                {
                    continue;
                }
                // Only the last reference entry is copied; every earlier entry is skipped.
                if (i != refCount - 1)
                {
                    continue;
                }
                
                var curBehaviorAction = _sviewControl.AnimationAPI.GetCurBehaviorAction();
                string plcPath = model.GetPath();
                string spaPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(plcPath, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE,
                    CLITargetObjectType.INS);
                // The reference animation is looked up again at confirm time. If it is missing, a
                // warning is shown and the copy is marked failed; since this is the last entry,
                // the loop then ends.
                var ani = curBehaviorAction.FindAnimation(spaPath, null, false);
                if (ani == null)
                {
                    ShowWarn(ControlResource.FindString("NullAnimation"));
                    editSucess = false;
                    continue;
                }
                CLISBehaviorAction cliBehaviorAction = null;

                // When a new step is requested, it is appended to the active process and its
                // behavior action receives the keys. If there is no active process or AddStep
                // returns null, the loop ends as a failure: the undo record is closed but the
                // command stays open.
                if (createNewStep)
                {
                    CCLIProcess step = null;
                  MIROVIA.SView.Base.AnimationManager animationManager = this._sviewControl?.GetAnimationManager();

                    CCLIProcessManager procMgr = animationManager.GetCurrentActiveProcess();
                    if (procMgr != null)
                    {
                          step = procMgr.AddStep(-1, null, true);
                        if (step == null)
                        {
                            editSucess = false;
                            break;
                        }
                        cliBehaviorAction = step.GetBehaviorAction();
                    }
                    else
                    {
                        editSucess = false;
                        break;
                    }
                    // Updates the new step's target list, then adds it to the animation page and
                    // refreshes the page so the step appears there.
                    animationManager.UpdateStepTargetList(step);

                    AnimationPage animationPage = (AnimationPage)PluginBase.LayoutManager.GetInstance().GetPane("AnimationPage");
                    animationPage.AddAnimationItem(step, AnimationData.AnimationType.AnimationType_Step, procMgr);
                    animationPage.UpdatePanelData(_sviewControl);
                }
                else
                {
                    // Without a new step, keys go into the same behavior action the reference
                    // animation was found in.
                    cliBehaviorAction = curBehaviorAction;
                }
                // The reference's child animations. Each child is checked separately for position,
                // visibility and color, and one child can run more than one of the blocks below.
                ArrayList lanimationArray = ani.GetChildren();
                ArrayList lPathList=  new ArrayList();
                ArrayList lNameList = new ArrayList();

                ArrayList lPosList = new ArrayList();
                ArrayList lRotList = new ArrayList();
                int repeatCount = _repeatModelList.Count();

                // Builds one converted path and one name per receiving model, in _repeatModelList
                // order. These lists are the targets for every Rec call below, and each model is
                // registered with the undo recorder before it is changed.
                for (int j = 0; j < repeatCount; j++)
                {
                    SModel repeatMode = _repeatModelList[j];
                    _sviewControl.GetUnDoRecorder().EditInstance(repeatMode);
                    if (repeatMode != null)
                    {
                        string repeatPlcPath = repeatMode.GetPath();
                        string repeatSpcPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(repeatPlcPath, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE,
                        CLITargetObjectType.INS);
                        lPathList.Add(repeatSpcPath);
                        string repeatName = repeatMode.GetName();
                        lNameList.Add(repeatName);

                        Matrix3x4 repeatObMatrix = repeatMode.GetPlcMatrix();
                        Quaternion repeatRot = repeatObMatrix.Rotation();
                        Vector3 repeatPos = repeatObMatrix.Translation();
                        lPosList.Add(repeatPos);
                        lRotList.Add(repeatRot);
                       _sviewControl.Refresh();
                    }
                  
                    
                }

                for (int m = 0; m < lanimationArray.Count; m++)
                {
                    CLISAnimation refAnimation = lanimationArray[m] as CLISAnimation;

                    bool isPos = refAnimation.IsPosition();
                    bool isShow = refAnimation.IsVisible();
                    bool isColor = refAnimation.IsColor();
                    
                     if (isPos)
                     {   

                         ArrayList lrefPosList = new ArrayList();
                         ArrayList lrefRotList = new ArrayList();
                         ArrayList lrefPivotList = new ArrayList();
                         ArrayList lrefTickList = new ArrayList();

                         

                         // Fills four parallel lists with one entry per key: position, rotation
                         // and pivot as text, plus the key's tick.
                         _sviewControl.AnimationAPI.GetInterpolatorPositionInfoList(lrefPosList, lrefRotList, lrefPivotList, lrefTickList,refAnimation);

                         ArrayList lrefNewPosList = new ArrayList();
                         ArrayList lrefNewPivotList = new ArrayList();
                         ArrayList lrefNewRotList = new ArrayList();

                         // Each position text is trimmed of its brackets and split on spaces. For
                         // example, "[1.5 2 -3]" gives three tokens and the position (1.5, 2, -3).
                         // With four tokens the first is skipped and the next three are used. Any
                         // other token count leaves the vector as constructed. Parsing uses the
                         // invariant culture, so the decimal point is read the same way under any
                         // locale.
                         for (int k = 0; k < lrefPosList.Count; k++)
                         {
                             Vector3 sPos = new Vector3();
                             string[] sPosTemp = ((string)lrefPosList[k]).TrimStart('[').TrimEnd(']').Split(' ');
                             if (sPosTemp.Length == 4)
                             {
                                 sPos.m_x = (float)Convert.ToDouble(sPosTemp[1], CultureInfo.InvariantCulture);
                                 sPos.m_y = (float)Convert.ToDouble(sPosTemp[2], CultureInfo.InvariantCulture);
                                 sPos.m_z = (float)Convert.ToDouble(sPosTemp[3], CultureInfo.InvariantCulture);
                             }
                             else if (sPosTemp.Length == 3)
                             {
                                 sPos.m_x = (float)Convert.ToDouble(sPosTemp[0], CultureInfo.InvariantCulture);
                                 sPos.m_y = (float)Convert.ToDouble(sPosTemp[1], CultureInfo.InvariantCulture);
                                 sPos.m_z = (float)Convert.ToDouble(sPosTemp[2], CultureInfo.InvariantCulture);
                             }
                             lrefNewPosList.Add(sPos);
                             
                             Vector3 sPivot = new Vector3();
                             // Pivot texts follow the same three- or four-token rule as positions.
                             string[] sPivotTemp = ((string)lrefPivotList[k]).TrimStart('[').TrimEnd(']').Split(' ');
                             if (sPivotTemp.Length == 4)
                             {
                                 sPivot.m_x = (float)Convert.ToDouble(sPivotTemp[1], CultureInfo.InvariantCulture);
                                 sPivot.m_y = (float)Convert.ToDouble(sPivotTemp[2], CultureInfo.InvariantCulture);
                                 sPivot.m_z = (float)Convert.ToDouble(sPivotTemp[3], CultureInfo.InvariantCulture);
                             }
                             else if (sPivotTemp.Length == 3)
                             {
                                 sPivot.m_x = (float)Convert.ToDouble(sPivotTemp[0], CultureInfo.InvariantCulture);
                                 sPivot.m_y = (float)Convert.ToDouble(sPivotTemp[1], CultureInfo.InvariantCulture);
                                 sPivot.m_z = (float)Convert.ToDouble(sPivotTemp[2], CultureInfo.InvariantCulture);
                             }

                                 
                             Quaternion sRot = new Quaternion();
                             // Rotation text also has a leading space trimmed after the bracket.
                             // Five tokens give x, y, z, w from tokens one to four, four tokens
                             // give them from tokens zero to three, and any other count leaves the
                             // quaternion as constructed.
                             string[] sRotTemp = ((string)lrefRotList[k]).TrimStart('[').TrimEnd(']').TrimStart(' ').Split(' ');
                             if (sRotTemp.Length == 5)
                             {
                                 sRot.m_x = (float)Convert.ToDouble(sRotTemp[1], CultureInfo.InvariantCulture);
                                 sRot.m_y = (float)Convert.ToDouble(sRotTemp[2], CultureInfo.InvariantCulture);
                                 sRot.m_z = (float)Convert.ToDouble(sRotTemp[3], CultureInfo.InvariantCulture);
                                 sRot.m_w = (float)Convert.ToDouble(sRotTemp[4], CultureInfo.InvariantCulture);
                             }
                             else if (sRotTemp.Length == 4)
                             {
                                 sRot.m_x = (float)Convert.ToDouble(sRotTemp[0], CultureInfo.InvariantCulture);
                                 sRot.m_y = (float)Convert.ToDouble(sRotTemp[1], CultureInfo.InvariantCulture);
                                 sRot.m_z = (float)Convert.ToDouble(sRotTemp[2], CultureInfo.InvariantCulture);
                                 sRot.m_w = (float)Convert.ToDouble(sRotTemp[3], CultureInfo.InvariantCulture);
                             }
                             lrefNewRotList.Add(sRot);

                             CLIAniPoint pos = new CLIAniPoint();
                             pos.X = sPos.m_x;
                             pos.Y = sPos.m_y;
                             pos.Z = sPos.m_z;

                             CLIAniPoint pivot = new CLIAniPoint();
                             pivot.X = sPivot.m_x;
                             pivot.Y = sPivot.m_y;
                             pivot.Z = sPivot.m_z;

                             CLIAniQuat rot = new CLIAniQuat();
                             rot.X = sRot.m_x;
                             rot.Y = sRot.m_y;
                             rot.Z = sRot.m_z;
                             rot.W = sRot.m_w;
                             // The parsed pivot is converted using the key's position and
                             // rotation, and the converted value replaces the parsed pivot in the
                             // list.
                             pivot = CCLIAnimationAPI.UniTanslationToMtxTanslation(pos, rot, pivot);
                             sPivot.m_x = pivot.X;
                             sPivot.m_y = pivot.Y;
                             sPivot.m_z = pivot.Z;
                                lrefNewPivotList.Add(sPivot);

                         }

                         Vector3 targetRefPos = new Vector3();
                         Quaternion targetRefRot = new Quaternion();
                         Vector3 targetRefScal = new Vector3();

                         ArrayList lMatrixOBList = new ArrayList();
                         Matrix4 srcMatrix = new Matrix4();
                         ArrayList lPivotList = new ArrayList();

                         // Only the scale of the reference's placement matrix carries through to
                         // every key frame; translation and rotation are overwritten for each key
                         // below.
                         Matrix4 targetRefMatrix = model.GetPlcMatrix().ToMatrix4();

                         targetRefPos = targetRefMatrix.Translation();
                         targetRefRot = targetRefMatrix.Rotation();
                         targetRefScal = targetRefMatrix.Scale();
                                
                         Matrix4 parentWorld = model.GetParent().GetWorldTransform().ToMatrix4();
                         Matrix4 worldMtx = model.GetWorldTransform().ToMatrix4();

                         // For each key, builds a world-space frame. The pivot goes through the
                         // reference parent's world transform with w = 1, so that transform's
                         // translation applies. The rotation axis is turned by the parent's world
                         // rotation while the angle is kept. The key's position is saved in
                         // lPivotList for CreateAnimaitonInfomation.
                         for (int n = 0; n < lrefNewPivotList.Count; n++)
                         {
                             Vector4 source = new Vector4();
                             Vector3 pivotTemp = null;
                             float angleTemp = 0;
                             Vector3 refPivot = (Vector3)lrefNewPivotList[n];
                             Quaternion refRot = (Quaternion)lrefNewRotList[n];
                             Vector3 refPos = (Vector3)lrefNewPosList[n];
                             source.m_x = refPivot.m_x;
                             source.m_y = refPivot.m_y;
                             source.m_z = refPivot.m_z;
                             source.m_w = 1f;
                             source = parentWorld.Multiply(source);

                             targetRefPos.m_x = source.m_x;
                             targetRefPos.m_y = source.m_y;
                             targetRefPos.m_z = source.m_z;

                             targetRefRot = new Quaternion(refRot);
                             pivotTemp = targetRefRot.GetAixsValue();
                             angleTemp = targetRefRot.GetAngleValue();
                             pivotTemp = parentWorld.RotationMatrix().Multiply(pivotTemp);
                             targetRefRot.FromAngleAxis(angleTemp, pivotTemp);

                             lPivotList.Add(refPos);
                             
                             // Key 0 becomes the source frame. Each later key n is turned by
                             // GetMatrixOffSet into its offset from key 0, so lMatrixOBList has
                             // one entry fewer than there are keys, and offset n-1 belongs to key
                             // n. For example, 3 keys give 2 offsets.
                             if (n == 0)
                             {
                                 srcMatrix.SetScale(targetRefScal);
                                 srcMatrix.SetTranslation(targetRefPos);
                                 srcMatrix.SetRotation(targetRefRot.RotationMatrix());
                                 continue;
                             }
                             Matrix4 targetMatrix = new Matrix4(targetRefPos, targetRefRot, targetRefScal);
                             Matrix4 offsetMatrix = new Matrix4();
                             GetMatrixOffSet(srcMatrix, targetMatrix, ref offsetMatrix);
                             lMatrixOBList.Add(offsetMatrix);
                         }

                         ArrayList lrefNewRelPosList = new ArrayList();
                         ArrayList lrefNewRelPivotList = new ArrayList();
                         ArrayList lrefNewRelRotList = new ArrayList();


                         // Produces, per key, the placement, rotation and pivot of every receiving
                         // model, in the nested layout that the tick loop below indexes.
                         CreateAnimaitonInfomation(lMatrixOBList, lPivotList, _repeatModelList, lrefNewRelPivotList, lrefNewRelPosList, lrefNewRelRotList);

                         // For each tick, sets the action's current tick and records all receiving
                         // models at once. The per-key lists are indexed by tick position, so this
                         // relies on one tick per parsed key.
                         for (int repeat = 0; repeat < lrefTickList.Count; repeat++)
                         {
                             ArrayList endPositionList = (ArrayList)lrefNewRelPosList[repeat];
                             ArrayList endPivoList = (ArrayList)lrefNewRelPivotList[repeat];
                             ArrayList endQuatList = (ArrayList)lrefNewRelRotList[repeat];
                             int begionTick = (int)lrefTickList[repeat];
                             cliBehaviorAction.SetCurrentTick(begionTick);
                             _sviewControl.AnimationAPI.RecInsPosRot(lPathList, lNameList, endPositionList, endQuatList, endPivoList, false, false, cliBehaviorAction);

                             // After the last tick, each receiving model's placement matrix is set
                             // to its last-key translation and rotation, and the view is
                             // refreshed, so the scene shows the end pose. Entries are matched to
                             // models by their index in _repeatModelList.
                             if (repeat != lrefTickList.Count - 1)
                             {
                                 continue;
                             }

                             for (int loop = 0; loop < repeatCount; loop++)
                             {   
                                 SModel repeatModel = _repeatModelList[loop];
                                 if (repeatModel != null)
                                 {
                                     Matrix3x4 instObMatrix = repeatModel.GetPlcMatrix();
                                     Vector3 instPos = new Vector3();
                                     instPos.m_x = ((CLIAniPoint)endPositionList[loop]).X;
                                     instPos.m_y = ((CLIAniPoint)endPositionList[loop]).Y;
                                     instPos.m_z = ((CLIAniPoint)endPositionList[loop]).Z;

                                     Quaternion instRot = new Quaternion();
                                     instRot.m_x = ((CLIAniQuat)endQuatList[loop]).X;
                                     instRot.m_y = ((CLIAniQuat)endQuatList[loop]).Y;
                                     instRot.m_z = ((CLIAniQuat)endQuatList[loop]).Z;
                                     instRot.m_w = ((CLIAniQuat)endQuatList[loop]).W;

                                     instObMatrix.SetTranslation(instPos);
                                     instObMatrix.SetRotation(instRot.RotationMatrix());
                                     repeatModel.SetPlcMatrix(instObMatrix);
                                       
                                      _sviewControl.Refresh();
                                 }
                             }
                         }
                    } 
                     
                     
                     // Each visibility key counts as shown only when its text is exactly "on"; any
                     // other value records the models as hidden at that tick.
                     if (isShow)
                     {
                         ArrayList lrefShowList = new ArrayList();
                         ArrayList lrefTickList = new ArrayList();

                         _sviewControl.AnimationAPI.GetInterpolatorVisibleInfoList(lrefShowList,lrefTickList,refAnimation);

                         for (int index = 0; index < lrefTickList.Count; index++)
                         {
                             int tick = (int)lrefTickList[index];
                             cliBehaviorAction.SetCurrentTick(tick);
                             string visibleState = (string)lrefShowList[index];
                             bool isShown = false;
                             if(visibleState == "on")
                             {
                                 isShown = true;
                             }
                             _sviewControl.AnimationAPI.RecVisible(lPathList, lNameList, isShown, cliBehaviorAction);
                         }
                     }

                     // Color keys are taken only when the text splits into four tokens. A first
                     // token of "d" sets fade, and the other three become the color components.
                     // Other token counts record the color as constructed, with fade false.
                     // RecColor takes no behavior action, so the tick set on cliBehaviorAction
                     // just before is the only link to the target action.
                     if (isColor)
                     {
                         ArrayList lrefColorList = new ArrayList();
                         ArrayList lrefTickList = new ArrayList();
                         _sviewControl.AnimationAPI.GetInterpolatorColorInfoList(lrefColorList, lrefTickList, refAnimation);

                         for (int index = 0; index < lrefTickList.Count; index++)
                         {
                             int tick = (int)lrefTickList[index];
                             cliBehaviorAction.SetCurrentTick(tick);
                             CLIAniPoint color = new CLIAniPoint();
                             bool fade = false;
                             string[] sColorTemp = ((string)lrefColorList[index]).TrimStart('[').TrimEnd(']').Split(' ');
                             if (sColorTemp.Length == 4)
                             {
                                 if (sColorTemp[0] == "d")
                                 {
                                     fade = true;
                                 }
                                 color.X = (float)Convert.ToDouble(sColorTemp[1], CultureInfo.InvariantCulture);
                                 color.Y = (float)Convert.ToDouble(sColorTemp[2], CultureInfo.InvariantCulture);
                                 color.Z = (float)Convert.ToDouble(sColorTemp[3], CultureInfo.InvariantCulture);
                             }
                             _sviewControl.AnimationAPI.RecColor(lPathList, lNameList, color, fade);
                         }

                     }

                }
            }
            // On success, the final placement is keyed, the undo record is closed, auto-key is
            // restored, the record event is fired, the dialog's reference animation is updated,
            // and the command closes. On failure, only the undo record is closed and auto-key
            // restored, so the dialog stays open for another try.
            if (editSucess)
            {
                RecAnimation();
                _sviewControl.GetUnDoRecorder().EndRecord(true);
                _sviewControl.AnimationAPI.SetAutoKey(tempKey);
                _sviewControl.AnimationAPI.FireRecordEvent();
                _copyAnimationDlg.SetRefAnimation();
                Close();
            }
            else
            {
                _sviewControl.GetUnDoRecorder().EndRecord(true);
                _sviewControl.AnimationAPI.SetAutoKey(tempKey);
            }

        }

        public override void Close()
        {
            // Closing before OnExecute has run does nothing, since there is no view to detach
            // from.
            if (_sviewControl == null)
            {
                return;
            }
            _cmdIsActivate = false;
            // The listener is detached before the base close, so later selection changes no longer
            // reach this command.
            _sviewControl.Selector.RemoveListener(_copyAnimationListener);
            _copyAnimationListener = null;
            base.Close();
        }


        /// <summary>
        /// Records one placement key, at the current tick, for every receiving model that is an
        /// SModel, using its current translation and rotation. It returns early if there is no
        /// view, no animation API, recording is disabled, or there are no receiving models.
        /// </summary>
        public void RecAnimation()
        {
            if (_sviewControl == null)
            {
                return;
            }

            if (_sviewControl.AnimationAPI == null)
            {
                return;
            }

            if (!_sviewControl.AnimationAPI.IsEnableRec())
            {
                return;
            }

            List<SShape> listModel = new List<SShape>();
            for (int i = 0; i < _repeatModelList.Count; i++)
            {
                SShape repeatModel = _repeatModelList[i];
                listModel.Add(repeatModel);
            }
            int itemNum = listModel.Count;
            if (itemNum <= 0)
            {
                return;
            }
            Vector3 bindVec = new Vector3(0, 0, 0);
            // The bind center is taken from the last model in the list and moved into that model's
            // local frame through its inverse world transform. This one center is used for every
            // model.
            SModel last = listModel[itemNum - 1] as SModel;
            if (last != null)
            {
                bindVec = _sviewControl.DraggerManager.GetBindCenter(last);
                bindVec = last.GetWorldTransform().ToMatrix4().Inverse().Multiply(bindVec);
            }
            ArrayList path = new ArrayList();
            ArrayList name = new ArrayList();
            ArrayList endObPivot = new ArrayList();
            ArrayList endObPosition = new ArrayList();
            ArrayList endObQuat = new ArrayList();

            for (int i = 0; i < itemNum; i++)
            {
                SModel source = listModel[i] as SModel;
                if (source == null)
                {
                    continue;
                }
                CLIAniPoint pos = new CLIAniPoint();
                CLIAniPoint pivot = new CLIAniPoint();
                CLIAniQuat  quat = new CLIAniQuat();

                string plcPath = source.GetPath();
                string SPAPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(plcPath,
                0x00000010,
                AnimationDesignerCLI.CLITargetObjectType.INS);

                path.Add(SPAPath);

                string sourceName = source.GetName();
                name.Add(sourceName);

                pos.X = bindVec.m_x;
                pos.Y = bindVec.m_y;
                pos.Z = bindVec.m_z;

                Matrix3x4 obMatrix = source.GetPlcMatrix();
                Vector3 tempOrPosition = obMatrix.Translation();
                Quaternion tempOrRotation = obMatrix.Rotation();
                Vector3 tempOrScale = obMatrix.Scale();
                
                
                pivot.X = tempOrPosition.m_x / tempOrScale.m_x;
                pivot.Y = tempOrPosition.m_y / tempOrScale.m_x;
                pivot.Z = tempOrPosition.m_z / tempOrScale.m_x;

                // The pivot entry ends up holding the placement translation, while pos holds the
                // bind center. Both go to RecInsPosRot in the same slots as in OnResultHandle:
                // translations third, centers fifth.
                pivot.X = tempOrPosition.m_x;
                pivot.Y = tempOrPosition.m_y;
                pivot.Z = tempOrPosition.m_z;

                quat.X = tempOrRotation.m_x;
                quat.Y = tempOrRotation.m_y;
                quat.Z = tempOrRotation.m_z;
                quat.W = tempOrRotation.m_w;

                endObPivot.Add(pivot);
                endObPosition.Add(pos);
                endObQuat.Add(quat);
            }
            // If no path was collected, the method returns before touching the undo recorder.
            if (path.Count <= 0)
            {
                return;
            }
            var behaviorAction = _sviewControl.AnimationAPI.GetCurBehaviorAction();
            if (behaviorAction != null)
            {
                // The behavior action is registered with the undo recorder before the key is
                // written, so the key belongs to the open undo entry.
                _sviewControl.GetUnDoRecorder().EditBehaviorAction(behaviorAction);
            }
            _sviewControl.AnimationAPI.RecInsPosRot(path, name, endObPivot, endObQuat, endObPosition, true, true, null);

        }

        /// <summary>
        /// Option and Clear only forward to the dialog, so both need OnExecute to have created it.
        /// </summary>
        public void Option()
        {
            _copyAnimationDlg.ButtonAvailableOrNot();
        }

        /// <summary>
        /// Adds the offset to the matrix's translation column in place and copies the result into
        /// newTrans. For example, translation (1, 2, 3) plus offset (0.5, 0, -1) gives (1.5, 2, 2)
        /// in both the matrix and newTrans.
        /// </summary>
        private void Translate(ref Matrix4 sbMatrix, ref Vector3 newTrans, Vector3 offsetTrans)
        {
            sbMatrix.m_m03 = sbMatrix.m_m03 + offsetTrans.m_x;
            sbMatrix.m_m13 = sbMatrix.m_m13 + offsetTrans.m_y;
            sbMatrix.m_m23 = sbMatrix.m_m23 + offsetTrans.m_z;

            newTrans.m_x = (sbMatrix.m_m03);
            newTrans.m_y = (sbMatrix.m_m13);
            newTrans.m_z = (sbMatrix.m_m23);
        }
        /// <summary>
        /// Turns sbMatrix about a world-space center by offsetRot. The rotation axis is brought
        /// into sbMatrix's own frame through its inverse, and the center into local coordinates.
        /// The matrix then becomes M · T(c) · R · T(c)⁻¹, a turn about local point c. sbMatrix is
        /// updated for the caller, and newRot receives the resulting rotation.
        /// </summary>
        private void Rotation(ref Matrix4 sbMatrix, ref Quaternion newRot, Quaternion offsetRot, Vector3 centerWord)
        {
             
            Matrix4 sbRotMatrix = new Matrix4();
            Vector3 aixs = new Vector3();
            float angle = 0;
            Matrix4 sbCurMatrix = sbMatrix;
            Matrix4 sbTransMatrix = new Matrix4();
            Vector4 vecTemp = new Vector4();

            sbRotMatrix.ToIdentity();
            aixs.m_x = 1;
            aixs.m_y = 0;
            aixs.m_z = 0;
            
           

            Matrix4 tempCurMatrix = sbCurMatrix.Inverse();

            aixs = offsetRot.GetAixsValue();
            angle = offsetRot.GetAngleValue();
            aixs = tempCurMatrix.RotationMatrix().Multiply(aixs);
            offsetRot.FromAngleAxis(angle, aixs);
            sbRotMatrix.SetRotation(offsetRot.RotationMatrix());

            vecTemp.m_x = centerWord.m_x;
            vecTemp.m_y = centerWord.m_y;
            vecTemp.m_z = centerWord.m_z;
            vecTemp.m_w = 1;

            vecTemp = tempCurMatrix.Multiply(vecTemp);

            centerWord.m_x = vecTemp.m_x;
            centerWord.m_y = vecTemp.m_y;
            centerWord.m_z = vecTemp.m_z;

            sbTransMatrix.SetTranslation(centerWord);

            sbMatrix = sbMatrix.Multiply(sbTransMatrix);
            sbMatrix = sbMatrix.Multiply(sbRotMatrix);
            sbTransMatrix = sbTransMatrix.Inverse();
            sbMatrix = sbMatrix.Multiply(sbTransMatrix);

            sbMatrix.Translation();
            newRot = sbMatrix.Rotation();
            sbMatrix.Scale();
        }
        /// <summary>
        /// Returns three nested lists with one inner list per key, in vecPivot order. Each inner
        /// list has one entry per model, in modelList order. Every model gets the same pivot entry
        /// for a given key. Offsets are indexed one behind the keys, because key 0 has no offset.
        /// </summary>
        private void CreateAnimaitonInfomation(ArrayList vecOffsetMatirx,ArrayList vecPivot,
            List<SModel> modelList, ArrayList endPivotListList, ArrayList endPositionListList,
            ArrayList endQuatListList)
        {
            int pivotCount = vecPivot.Count;
            Vector3 scale = new Vector3();
            for (int j = 0; j < pivotCount; j++)
            {
                ArrayList endPositionList = new ArrayList();
                ArrayList endQuatList = new ArrayList();
                ArrayList endPivotList = new ArrayList();
                for (int repeat = 0; repeat < modelList.Count; repeat++)
                {
                    SModel model = modelList[repeat];
                    Vector3 outOBPos = new Vector3();
                    Quaternion outOBRot = new Quaternion();
                    Vector3 outOBPivot = new Vector3();
                    Matrix4 parentWorld = model.GetParent().GetWorldTransform().ToMatrix4();
                    Matrix4 worldMtx = model.GetWorldTransform().ToMatrix4();
                    Matrix4 sbMat = model.GetPlcMatrix().ToMatrix4();
                    Vector3 tempwordVect = new Vector3();
                    outOBPivot = (Vector3)vecPivot[j];
                    Quaternion tempRot;
                    CLIAniPoint pivot = new CLIAniPoint();
                    pivot.X = outOBPivot.m_x;
                    pivot.Y = outOBPivot.m_y;
                    pivot.Z = outOBPivot.m_z;

                    endPivotList.Add(pivot);
                    // Key 0 uses each model's current placement unchanged, with no offset applied.
                    if (j == 0)
                    {
                        outOBPos = sbMat.Translation();
                        outOBRot = sbMat.Rotation();
                        scale = sbMat.Scale();

                        CLIAniPoint posTemp = new CLIAniPoint();
                        posTemp.X = outOBPos.m_x / scale.m_x;
                        posTemp.Y = outOBPos.m_y / scale.m_x;
                        posTemp.Z = outOBPos.m_z / scale.m_x;

                        CLIAniQuat rotTemp = new CLIAniQuat();
                        rotTemp.X = outOBRot.m_x;
                        rotTemp.Y = outOBRot.m_y;
                        rotTemp.Z = outOBRot.m_z;
                        rotTemp.W = outOBRot.m_w;
                        endPositionList.Add(posTemp);
                        endQuatList.Add(rotTemp);
                    }
                    else
                    {
                        // For a later key, the model's world matrix is turned by the offset's
                        // rotation about the key pivot, which is mapped to world space through the
                        // model's world transform. The matrix is then shifted by the offset's
                        // translation, rebuilt with the scale, and brought into the parent's space
                        // through the inverse of the parent's world transform, which gives
                        // placement values.
                        Matrix4 tempOffSetMatrix = (Matrix4)vecOffsetMatirx[j-1];
                        
                        Matrix4 curOffsetMatrix = worldMtx;
                        outOBRot.FromRotationMatrix(tempOffSetMatrix.RotationMatrix());
                        tempRot = Quaternion.IDENTITY;

                        Vector4 posTemp = new Vector4();
                        posTemp.m_x = outOBPivot.m_x;
                        posTemp.m_y = outOBPivot.m_y;
                        posTemp.m_z = outOBPivot.m_z;
                        posTemp.m_w = 1;
                        posTemp = worldMtx.Multiply(posTemp);

                        outOBPivot.m_x = posTemp.m_x;
                        outOBPivot.m_y = posTemp.m_y;
                        outOBPivot.m_z = posTemp.m_z;
                        Rotation(ref curOffsetMatrix, ref tempRot, outOBRot, outOBPivot);

                        outOBPos.m_x = tempOffSetMatrix.m_m03;
                        outOBPos.m_y = tempOffSetMatrix.m_m13;
                        outOBPos.m_z = tempOffSetMatrix.m_m23;

                        tempwordVect.m_x = 0;
                        tempwordVect.m_y = 0;
                        tempwordVect.m_z = 0;
                        Translate(ref curOffsetMatrix, ref tempwordVect, outOBPos);
                        
                        Matrix4 tempOutObMatrix = new Matrix4(tempwordVect, tempRot, scale);
                        tempOutObMatrix = parentWorld.Inverse().Multiply(tempOutObMatrix);
                        outOBPos = tempOutObMatrix.Translation();
                        outOBRot = tempOutObMatrix.Rotation();
                        scale = tempOutObMatrix.Scale();

                        CLIAniPoint posTemp2 = new CLIAniPoint();
                        posTemp2.X = outOBPos.m_x / scale.m_x;
                        posTemp2.Y = outOBPos.m_y / scale.m_x;
                        posTemp2.Z = outOBPos.m_z / scale.m_x;

                        CLIAniQuat rotTemp2 = new CLIAniQuat();
                        rotTemp2.X = outOBRot.m_x;
                        rotTemp2.Y = outOBRot.m_y;
                        rotTemp2.Z = outOBRot.m_z;
                        rotTemp2.W = outOBRot.m_w;

                        endPositionList.Add(posTemp2);
                        endQuatList.Add(rotTemp2);
                    }
                }
                // Appending the inner lists once per key makes the outer index the key index in
                // all three outputs.
                endPivotListList.Add(endPivotList);
                endPositionListList.Add(endPositionList);
                endQuatListList.Add(endQuatList);
            }
        }
        /// <summary>
        /// srcToTarget = target · src⁻¹, so srcToTarget · src = target. targetToSrc is the inverse
        /// of that product.
        /// </summary>
        private void GetSrcMatrixToTargetMatrix(Matrix4 sbSrcMatrix, Matrix4 sbTargetMatrix, ref Matrix4 sbSrcToTargetMatrix, ref Matrix4 sbTargetToSrcMatrix)
        {
            Matrix4 sbSourceInvMatrix = sbSrcMatrix;

            sbSourceInvMatrix = sbSourceInvMatrix.Inverse();
            sbSrcToTargetMatrix = sbTargetMatrix.Multiply(sbSourceInvMatrix);
            sbTargetToSrcMatrix = sbSrcToTargetMatrix.Inverse();
        }
        
        /// <summary>
        /// Builds the offset between two frames. Rotation angle and scale come from the relative
        /// matrix, with the axis turned by the target's rotation. The translation is the difference
        /// of the two translation columns: for example, src (1, 0, 0) and target (4, 2, 0) give (3,
        /// 2, 0), which is then passed through the target's inverse rotation and then its rotation.
        /// </summary>
        private void GetMatrixOffSet(Matrix4 sbSrcRefMatrix, Matrix4 sbTargetRefMatrix, ref Matrix4 offsetMatrix)
        {
            Vector3 dstReftrans = new Vector3();
            Quaternion dstRefRot = new Quaternion();
            Matrix4 sbTargetInvMatrix = sbTargetRefMatrix;
            Vector3 scale;
            Matrix4 ssSrcToTargetMatrix = new Matrix4();
            Matrix4 ssTargetToSrcMatrix = new Matrix4();

             ssSrcToTargetMatrix.ToIdentity();
             ssTargetToSrcMatrix.ToIdentity();

            sbTargetInvMatrix = sbTargetInvMatrix.Inverse();

            dstReftrans.m_x = 0;
            dstReftrans.m_y = 0;
            dstReftrans.m_z = 0;
            dstRefRot.m_x = 0;
            dstRefRot.m_y = 0;
            dstRefRot.m_z = 0;
            dstRefRot.m_w = 1;
            GetSrcMatrixToTargetMatrix(sbSrcRefMatrix, sbTargetRefMatrix, ref ssSrcToTargetMatrix, ref ssTargetToSrcMatrix);

            dstReftrans = ssSrcToTargetMatrix.Translation();
            dstRefRot = ssSrcToTargetMatrix.Rotation();
            scale = ssSrcToTargetMatrix.Scale();

            Vector3 aixs = dstRefRot.GetAixsValue();
            float angle = dstRefRot.GetAngleValue();

            dstReftrans.m_x = sbTargetRefMatrix.m_m03 - sbSrcRefMatrix.m_m03;
            dstReftrans.m_y = sbTargetRefMatrix.m_m13 - sbSrcRefMatrix.m_m13;
            dstReftrans.m_z = sbTargetRefMatrix.m_m23 - sbSrcRefMatrix.m_m23;


            dstReftrans = sbTargetInvMatrix.RotationMatrix().Multiply(dstReftrans);
            aixs = sbTargetRefMatrix.RotationMatrix().Multiply(aixs);
            dstRefRot.FromAngleAxis(angle, aixs);
            dstReftrans = sbTargetRefMatrix.RotationMatrix().Multiply(dstReftrans);

            offsetMatrix.SetScale(scale);
            offsetMatrix.SetTranslation(dstReftrans);
            offsetMatrix.SetRotation(dstRefRot.RotationMatrix());
            
        }


        public void Clear()
        {
            _copyAnimationDlg.AddButtonNotAvailable();
        }

        /// <summary>
        /// Returns false for every touch event type, so this command consumes no touch input.
        /// </summary>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool consumed = false;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    break;
            }
            
            return consumed;
        }
    }
}
