/*
 * Lets the user pick one or more models and a track edge, then records an animation that moves
 * those models along the edge's points. The recording goes into a scratch action for preview, or
 * into the current process action on OK. A MoveAlongTracksListener built with this page is added
 * to the selector. UpdateUIContent reads the selection and, depending on which text box last took
 * focus, stores either the last selected edge or every selected model. Preview and OK both go
 * through RecAnimation, which gathers parallel lists per recordable model and hands them, with the
 * edge points, to RecInsPosRotFollowPath.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Base.Interaction;
using SyriNex;
using AnimationDesignerCLI;
using System.Windows.Controls.Primitives;
using M3DCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// MoveAlongTracksPage.xaml 的交互逻辑
    /// </summary>
    public partial class MoveAlongTracksPage : UserControl
    {
        public delegate void EditProcessHandle(string title);
        /// <summary>
        /// Invoked with an empty string at the start of every RecAnimation call, and again with the
        /// joined failure text when some models cannot be recorded.
        /// </summary>
        public EditProcessHandle showMessageEvent;
        /// <summary>
        /// Raised by OK with ReturnCode.OK and by Cancel with ReturnCode.Cancel, without a null
        /// check, so a subscriber has to be attached before either button is clicked.
        /// </summary>
        public event PassResultHandler resultEvent;
        private SViewControl _sviewControl;
        private MoveAlongTracksListener _moveAlongTracksListener;
        /// <summary>
        /// Scratch action used only by preview: created in the constructor and deleted on unload,
        /// so previews never write keys into the process action.
        /// </summary>
        private CLISBehaviorAction _tempBehaviorAction;

        /// <summary>
        /// Set by the two GotFocus handlers; decides whether UpdateUIContent fills the track-line
        /// box or the model box.
        /// </summary>
        private int _pickType;
        private List<SModel> _selectModelList;
        private SEdge _selectEdge;

        /// <summary>
        /// SA ID that was current before the scratch action was added; it is restored after
        /// construction and after every preview.
        /// </summary>
        private int _curSAID;

        public MoveAlongTracksPage(SViewControl sviewControl)
        {
            this.InitializeComponent();
            _sviewControl = sviewControl;
            _selectModelList = new List<SModel>();
            _moveAlongTracksListener = new MoveAlongTracksListener(this);
            _sviewControl.Selector.AddListener(_moveAlongTracksListener);

            if (_sviewControl.AnimationAPI.GetSAManager() != null)
            {
                _curSAID = _sviewControl.AnimationAPI.GetSAManager().GetCurSAID();
                // Adding the scratch action is followed at once by switching back to the saved ID,
                // so the SA that was current before stays current.
                _tempBehaviorAction = _sviewControl.AnimationAPI.GetSAManager().AddSimAni(_sviewControl.AnimationAPI.GetSAManager().RegisterBehaviorActionID(), 10, 0, "", "", "");
                _sviewControl.AnimationAPI.GetSAManager().SetCurSAByID(_curSAID);
            }
        }

        /// <summary>
        /// 更新UI显示的当前选择信息
        /// </summary>
        public void UpdateUIContent()
        {
            if (_sviewControl == null)
                return;

            List<SShape> shapes = _sviewControl.Selector.GetShapes();
            int count = shapes.Count();
            // An empty selection returns early and leaves the previously stored edge and models
            // untouched.
            if (count <= 0)
                return;

            if (_pickType == (int)enumPickType.selectTrackLine)
            {
                string content = "";

                // Only the last selected shape is considered; if it is not an edge, the earlier
                // _selectEdge is kept.
                SEdge edge = shapes[count - 1] as SEdge;
                if (edge == null)
                    return;
                _selectEdge = edge;
                content += "轨迹线：";
                content += edge.GetID();
                selectTrackLine.Text = content;
            }
            else
            {
                // The model list is rebuilt from the whole selection each time, and shapes that
                // are not models are skipped.
                _selectModelList.Clear();
                string content = "";
                for (int i = 0; i < count; i++)
                {
                    SModel model = shapes[i] as SModel;
                    if (model == null)
                        continue;

                    _selectModelList.Add(model);
                    content += model.GetName();
                    if (i + 1 < count)
                    {
                        content += ",";
                    }
                }
                selectModel.Text = content;
            }

        }

        /// <summary>
        /// 预览，Preview
        /// </summary>
        private void preview_Click(object sender, RoutedEventArgs e)
        {
            if (_tempBehaviorAction == null)
                return;
            // Rewinding and clearing the scratch action before recording means each preview plays
            // only the latest recording.
            _tempBehaviorAction.Rewind();


            bool bReverse = (bool)reverse.IsChecked;

            _tempBehaviorAction.DeleteAllAnimations();

            RecAnimation(bReverse, _tempBehaviorAction);

            _tempBehaviorAction.Continue();

            if (_sviewControl.AnimationAPI.GetSAManager() != null)
            {
                _sviewControl.AnimationAPI.GetSAManager().SetCurSAByID(_curSAID);
            }
        }

        /// <summary>
        /// OK，确定
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // The scratch action is rewound even on OK, so the preview state is undone before the
            // real recording.
            if (_tempBehaviorAction != null)
                _tempBehaviorAction.Rewind();


            if (_sviewControl == null || _sviewControl.AnimationAPI == null)
                return;

            // If there is no process action, nothing is recorded, but the listener is still
            // removed and OK is still reported.
            CLISBehaviorAction behaviorAction = _sviewControl.AnimationAPI.GetCurProcessBehaviorAction();
            if (behaviorAction != null)
            {
                bool bReverse = (bool)reverse.IsChecked;

                RecAnimation(bReverse, behaviorAction);

                _sviewControl.AnimationAPI.UpdateKeyEditor();

                // Schedules the new keys, then executes at the current tick so the scene reflects
                // the action at that tick.
                behaviorAction.ScheduleAllAnimations(false);


                behaviorAction.ExecuteAnimations(behaviorAction.GetCurrentTick(), 0);
            }
            _sviewControl.Selector.RemoveListener(_moveAlongTracksListener);
            resultEvent(sender, (int)ReturnCode.OK);

            // Picking goes back to models, because focusing the track-line box switched it to
            // designer lines.
            _sviewControl.PickShapeType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_MODEL;
        }

        /// <summary>
        /// Cancel，取消
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {

            _sviewControl.Selector.RemoveListener(_moveAlongTracksListener);
            resultEvent(sender, (int)ReturnCode.Cancel);

            _sviewControl.PickShapeType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_MODEL;
        }



        private void selectModel_GotFocus(object sender, RoutedEventArgs e)
        {
            _pickType = (int)enumPickType.selectModel;
            _sviewControl.PickShapeType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_MODEL;
        }

        private void selectTrackLine_GotFocus(object sender, RoutedEventArgs e)
        {
            _pickType = (int)enumPickType.selectTrackLine;
            _sviewControl.PickShapeType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_LINE;
        }

        /// <summary>
        /// Records into the given action only when models and an edge are selected, the action
        /// exists and it is not playing; otherwise it returns without effect.
        /// </summary>
        private void RecAnimation(bool bReverse, CLISBehaviorAction behaviorAction)
        {
            showMessageEvent("");

            int count = _selectModelList.Count();
            if (count <= 0)
                return;

            if (behaviorAction == null)
                return;

            if (_selectEdge == null)
                return;

            if (behaviorAction.IsPlaying())
                return;

            Vector3 offset = Vector3.ZERO;

            ArrayList inspathlist = new ArrayList();
            ArrayList objNamelist = new ArrayList();
            ArrayList posStartlist = new ArrayList();
            ArrayList posEndlist = new ArrayList();
            ArrayList rotStartlist = new ArrayList();
            ArrayList failNamelist = new ArrayList();
            ArrayList originQlist = new ArrayList();
            ArrayList Pntlist = new ArrayList();
            ArrayList timelist;

            for (int i = 0; i < count; i++)
            {
                SModel model = _selectModelList[i];
                if (model == null)
                    continue;

                string path = model.GetPath();
                // Each model's placement path is converted to an SA path. Instances the API
                // refuses for the current animation go to failNamelist and are left out of every
                // other list.
                string SAPath = _sviewControl.AnimationAPI.ConvertPlcPathToSAPlcPath(path, (int)CLIComponentType.CLI_COMPONENT_TYPE_INSTANCE, CLITargetObjectType.INS);
                if (!_sviewControl.AnimationAPI.IsInsCanRecToCurAni(SAPath))
                {
                    failNamelist.Add(model.GetName());
                    continue;
                }

                inspathlist.Add(SAPath);

                string modelName = model.GetName();
                objNamelist.Add(modelName);

                CLIAniPoint offsetS = new CLIAniPoint();
                offsetS.X = offset.m_x;
                offsetS.Y = offset.m_y;
                offsetS.Z = offset.m_z;


                Matrix3x4 plcMatrix = model.GetPlcMatrix();
                Vector3 trans = plcMatrix.Translation();
                Quaternion quat = plcMatrix.Rotation();
                Vector3 scale = plcMatrix.Scale();
                CLIAniPoint start = new CLIAniPoint();
                // All three position components are divided by the x scale. For example,
                // translation (10,20,30) with scale (2,1,1) gives (5,10,15).
                start.X = trans.m_x / scale.m_x;
                start.Y = trans.m_y / scale.m_x;
                start.Z = trans.m_z / scale.m_x;
                CLIAniQuat rotstart = new CLIAniQuat();
                rotstart.X = quat.m_x;
                rotstart.Y = quat.m_y;
                rotstart.Z = quat.m_z;
                rotstart.W = quat.m_w;

                posStartlist.Add(start);
                // posEndlist gets two entries per model, the start point and then the zero offset,
                // so it is twice as long as posStartlist.
                posEndlist.Add(start);
                rotStartlist.Add(rotstart);
                posEndlist.Add(offsetS);

                SModel pModel = model.GetParent();
                // A parent rotation is added only for models that have a parent, so originQlist
                // can be shorter than inspathlist.
                if (pModel != null)
                {
                    Quaternion pQuat = pModel.GetWorldTransform().Rotation();
                    CLIAniQuat originQ = new CLIAniQuat();
                    originQ.X = pQuat.m_x;
                    originQ.Y = pQuat.m_y;
                    originQ.Z = pQuat.m_z;
                    originQ.W = pQuat.m_w;
                    originQlist.Add(originQ);
                }
            }

            if (failNamelist.Count > 0)
            {
                string content = ControlResource.FindString("CannotRecordToChildAnimation");
                string failNames = "";
                // Failed names are joined with commas and put in front of the localized message.
                // For example, A and B give "A,B" followed by the message text.
                for (int i = 0; i < failNamelist.Count; i++)
                {
                    if (failNames == "")
                        failNames = failNamelist[i] as string;
                    else
                        failNames += "," + failNamelist[i];
                }
                content = failNames + content;
                if (content != "")
                {
                    showMessageEvent(content);
                }
            }

            // If every model failed, nothing is recorded; the failure message has already been
            // shown.
            if (inspathlist.Count <= 0)
                return;

            //轨迹线
            ArrayList pList = _selectEdge.GetNativePoints();
            if (pList.Count <= 0)
                return;

            if (bReverse)
            {
                // In reverse mode the edge points are copied last to first, so the models travel
                // from the edge's end to its start.
                for (int i = pList.Count - 1; i >= 0; i--)
                {
                    CLIAniPoint pnt = new CLIAniPoint();
                    Vector3 p = pList[i] as Vector3;
                    pnt.X = p.m_x;
                    pnt.Y = p.m_y;
                    pnt.Z = p.m_z;
                    Pntlist.Add(pnt);
                }

                timelist = new ArrayList();
                // Both directions pass one time entry equal to the last point index. For example,
                // an edge with 5 points gives [4].
                timelist.Add(pList.Count - 1);
            }
            else
            {
                timelist = new ArrayList();
                timelist.Add(pList.Count - 1);

                for (int i = 0; i < pList.Count; i++)
                {
                    CLIAniPoint pnt = new CLIAniPoint();
                    Vector3 p = pList[i] as Vector3;
                    pnt.X = p.m_x;
                    pnt.Y = p.m_y;
                    pnt.Z = p.m_z;
                    Pntlist.Add(pnt);
                }
            }


            _sviewControl.AnimationAPI.RecInsPosRotFollowPath(inspathlist, objNamelist, posStartlist, rotStartlist, posEndlist, Pntlist, timelist, originQlist, behaviorAction);
        }

        /// <summary>
        /// Undoes what the constructor set up: it detaches the listener, stops and deletes the
        /// scratch action, and resets picking to models.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            _sviewControl.Selector.RemoveListener(_moveAlongTracksListener);
            if (_tempBehaviorAction != null)
            {
                _tempBehaviorAction.Stop();
                if (_sviewControl.AnimationAPI.GetSAManager() != null)
                {
                    _sviewControl.AnimationAPI.GetSAManager().DeleteSimAni(_tempBehaviorAction);
                }
            }

            _sviewControl.PickShapeType = (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_MODEL;
        }

       
    }
}
