/*
 * Lets the user pick a curve or a straight line and records a camera animation that follows it.
 * The recording goes into a scratch action for preview, or into the current process action on OK.
 * RecAnimation reads the viewer's scene box, camera state and projection to get a scene center,
 * view extents and a scale. It then builds the points in travel order, adds extra points before
 * sharp turns, and derives one heading per point with GetRotation. Everything is passed, with the
 * typed duration, to RecCameraPosRotFollowPath. Unlike the model page, this page never changes
 * PickShapeType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using AnimationDesignerCLI;
using System.Collections;
using SyriNex;
using System.Windows.Controls.Primitives;
using M3DCLI;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    /// <summary>
    /// MoveCameraAlongTracksPage.xaml 的交互逻辑
    /// </summary>
    public partial class MoveCameraAlongTracksPage : UserControl
    {
        public delegate void EditProcessHandle(string title);
        public EditProcessHandle showMessageEvent;
        public event PassResultHandler resultEvent;
        private SViewControl _sviewControl;
        private MoveCameraAlongTracksListener _moveAlongTracksListener;
        private CLISBehaviorAction _tempBehaviorAction;
        /// <summary>
        /// UpdateUIContent clears both fields before setting one, so at most one of them is
        /// non-null; RecAnimation checks the curve first.
        /// </summary>
        private SCurve _selectCurve;
        private SLine _selectLine;

        /// <summary>
        /// SA ID that was current before the scratch action was added, restored after construction
        /// and after every preview.
        /// </summary>
        private int _curSAID;

        public MoveCameraAlongTracksPage(SViewControl sviewControl)
        {
            this.InitializeComponent();
            _sviewControl = sviewControl;
            _moveAlongTracksListener = new MoveCameraAlongTracksListener(this);
            _sviewControl.Selector.AddListener(_moveAlongTracksListener);

            if (_sviewControl.AnimationAPI.GetSAManager() != null)
            {
                _curSAID = _sviewControl.AnimationAPI.GetSAManager().GetCurSAID();
                // Adding the scratch action is followed by switching back to the saved ID, so the
                // previously current SA stays current.
                _tempBehaviorAction = _sviewControl.AnimationAPI.GetSAManager().AddSimAni(_sviewControl.AnimationAPI.GetSAManager().RegisterBehaviorActionID(), 10, 0, "", "", "");
                _sviewControl.AnimationAPI.GetSAManager().SetCurSAByID(_curSAID);
            }

            // Runs once at construction so a curve or line that was already selected shows up and
            // can be used without picking again.
            UpdateUIContent();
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
            if (count <= 0)
                return;
            // If the last selected shape is neither a curve nor a line, the method returns before
            // clearing, so the earlier selection is kept.
            if (!(shapes[count - 1] is SCurve) && !(shapes[count - 1] is SLine))
                return;

            _selectCurve = null;
            _selectLine = null;
            string content = "";
            if(shapes[count - 1] is SCurve)
            {
                _selectCurve = shapes[count - 1] as SCurve;
            }
            else if(shapes[count - 1] is SLine)
            {
                _selectLine = shapes[count - 1] as SLine;
            }
            if (_selectCurve == null && _selectLine == null)
                return;

            content += "轨迹线：";
            if (_selectCurve != null)
            {
                content += ((SBaseGeoData)_selectCurve).GetID();
            }
            else if (_selectLine != null)
            {
                content += ((SBaseGeoData)_selectLine).GetID();
            }
            selectTrackLine.Text = content;
        }

        /// <summary>
        /// 预览，Preview
        /// </summary>
        private void preview_Click(object sender, RoutedEventArgs e)
        {
            if (_tempBehaviorAction == null)
                return;
            _tempBehaviorAction.Rewind();

            bool bReverse = (bool)reverse.IsChecked;

            _tempBehaviorAction.DeleteAllAnimations();

            // RecAnimation stops the scratch action itself before recording, so a preview that is
            // still running does not block the new one.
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
            if (_tempBehaviorAction != null)
                _tempBehaviorAction.Rewind();

            if (_sviewControl == null || _sviewControl.AnimationAPI == null)
                return;

            // With no process action, nothing is recorded, but the listener is removed and OK is
            // still reported.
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

            // The scratch action is only stopped here; it is deleted when the control unloads.
            if (_tempBehaviorAction != null)
            {
                _tempBehaviorAction.Stop();
            }
            resultEvent(sender, (int)ReturnCode.OK);
        }

        /// <summary>
        /// Cancel，取消
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {

            _sviewControl.Selector.RemoveListener(_moveAlongTracksListener);

            if (_tempBehaviorAction != null)
            {
                _tempBehaviorAction.Stop();
            }
            resultEvent(sender, (int)ReturnCode.Cancel);
        }

        private void selectTrackLine_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void RecAnimation(bool bReverse, CLISBehaviorAction behaviorAction)
        {
            if (_tempBehaviorAction != null)
            {
                _tempBehaviorAction.Stop();
            }
            // Clears any earlier message before recording.
            showMessageEvent("");

            if (behaviorAction == null)
                return;
            
            if(_selectLine == null && _selectCurve == null)
                return;

            if (behaviorAction.IsPlaying())
                return;


            int recTime = 0;
            // The time box must parse as an integer; otherwise a message box is shown and nothing
            // is recorded. The parsed value is passed on as recTime.
            if (!int.TryParse(time.Text,out recTime))
            {
                MessageBox.Show(ControlResource.FindString("TimeMustBeNumber"));
                return;
            }

            bool bSInsPosSameAsCamera = true;

            Vector3 center = _sviewControl.GetNViewer()?.GetSceneBox().Center();
            CLIAniPoint sceneCenter = new CLIAniPoint();
            float[] aspects = new float[2];
            sceneCenter.X = center.m_x;
            sceneCenter.Y = center.m_y;
            sceneCenter.Z = center.m_z;

            Vector3 temPos = new Vector3(0, 0, 0);
            Vector3 temSclUp = new Vector3(1, 100, 100);


            // These starting values stay in place if GetCameraState is not called because there is
            // no viewer.
            Quaternion temOri = new Quaternion(1, 0, 0, 0);

            _sviewControl.GetNViewer()?.GetCameraState(temPos, temOri, temSclUp);

            // maxShowDis is 0.8 times the scene box diagonal, or 0 when there is no viewer.
            float maxShowDis = _sviewControl.GetNViewer()?.GetSceneBox().Size().Length() * 0.8f ?? default;
            Vector2 orthoSize = _sviewControl.GetNViewer()?.GetCameraOrthoSize();
            float orthoScale = 1;
            // Parallel projection takes the extents straight from the ortho size and the scale
            // from the x component filled by GetCameraState.
            if (_sviewControl.GetNViewer()?.GetCameraProjectionType() == ProjectionType.Parallel)
            {
                aspects[0] = orthoSize.m_x;
                aspects[1] = orthoSize.m_y;
                orthoScale = temSclUp.m_x;
            }
            else
            {
                double angle = 1;

                // Perspective extents are traced as follows: a diagonal of 100 gives maxShowDis
                // 80, so aspects[1] = 160 × tan(0.5) ≈ 87.4. An ortho size of 16×9 then gives
                // aspects[0] ≈ 155.4. The scale stays 1.
                aspects[1] =  (float)(maxShowDis * 2 * Math.Tan(angle/2));
                aspects[0] = aspects[1] * (orthoSize.m_x / orthoSize.m_y);
                orthoScale = 1;
            }

            ArrayList Pntlist = new ArrayList();
            ArrayList rotStartlist = new ArrayList();
            bool bCurveIsNotCircle = true;

            ArrayList pList = new ArrayList();
            if (_selectCurve != null)
            {
                // Ellipse curves use GetPathPointList and are left out of the corner-point
                // insertion below; other curves use GetPointList.
                if(((SBaseGeoData)_selectCurve).GetType() == ShapeType.CURVE_ELLIPSE)
                {
                    bCurveIsNotCircle = false;
                }
                if (bCurveIsNotCircle)
                {
                    pList = _selectCurve.GetPointList();
                }
                else
                {
                    pList = _selectCurve.GetPathPointList();
                }
                
            }
            else if (_selectLine != null)
            {
                // A line contributes just its two end points.
                pList.Add(_selectLine.GetStartPoint());
                pList.Add(_selectLine.GetEndPoint());
            }
            // At least two points are needed, because every heading is taken from a segment
            // between neighbouring points.
            if (pList.Count <= 1)
                return;



            if (bReverse)
            {
                // Where the direction changes by more than 0.01 in any normalized component, a
                // point is added after the corner, one tenth of the next segment toward the next
                // point. For (0,0,0),(10,0,0),(10,10,0), (10,1,0) follows (10,0,0), so it comes
                // just before the corner in reversed order.
                if (bCurveIsNotCircle && pList.Count > 2)
                {
                    ArrayList list = new ArrayList();
                    for (int i = 0; i < pList.Count; i++)
                    {
                        Vector3 p = (Vector3)pList[i];
                        list.Add(p);
                        if (i > 0 && i < pList.Count - 1)
                        {
                            Vector3 dirc = ((Vector3)pList[i + 1]).Sub(p);
                            Vector3 dirc2 = p.Sub((Vector3)pList[i - 1]);
                            dirc.Normalize();
                            dirc2.Normalize();

                            if (Math.Abs(dirc.m_x - dirc2.m_x) > 0.01f
                                || Math.Abs(dirc.m_y - dirc2.m_y) > 0.01f
                                || Math.Abs(dirc.m_z - dirc2.m_z) > 0.01f)
                            {
                                Vector3 tempPnt = new Vector3();
                                float dist = p.Sub((Vector3)pList[i + 1]).Length();
                                tempPnt = p.Add(dirc.Multiply(dist / 10));
                                list.Add(tempPnt);
                            }

                        }
                    }
                    // pList is replaced only when at least one point was inserted.
                    if (list.Count > pList.Count)
                    {
                        pList.Clear();
                        for (int i = 0; i < list.Count; i++)
                        {
                            Vector3 p = (Vector3)list[i];
                            pList.Add(p);
                        }
                    }
                }
                for (int i = pList.Count - 1; i >= 0; i--)
                {
                    CLIAniPoint pnt2 = new CLIAniPoint();
                    Vector3 p = pList[i] as Vector3;
                    pnt2.X = p.m_x;
                    pnt2.Y = p.m_y;
                    pnt2.Z = p.m_z;
                    Pntlist.Add(pnt2);
                }

                // Headings are filled after Pntlist because GetRotation overwrites the y of its
                // start vector, which is the list element itself. Each point faces the next point
                // in reversed order, and point 0 reuses the segment from point 1.
                for (int i = pList.Count - 1; i >= 0; i--)
                {
                    Vector3 p2 = null;
                    Vector3 p3 = null;
                    if (i > 0 && i < pList.Count)
                    {
                        p2 = (Vector3)pList[i];
                        p3 = (Vector3)pList[i - 1];
                    }
                    else
                    {
                        p2 = (Vector3)pList[i + 1];
                        p3 = (Vector3)pList[i];
                    }

                    CLIAniQuat rotq = GetRotation(p2, p3);

                    rotStartlist.Add(rotq);
                }
            }
            else
            {
                // At each sharp turn, a point one tenth of the incoming segment back from the
                // corner is inserted before it. For (0,0,0),(10,0,0),(10,10,0) this adds (9,0,0).
                // That point gets the incoming heading, so the keyed heading changes only between
                // it and the corner.
                if (bCurveIsNotCircle && pList.Count > 2)
                {
                    ArrayList list = new ArrayList();
                    for (int i = 0; i < pList.Count; i++)
                    {
                        Vector3 p = (Vector3)pList[i];
                        if (i > 0 && i < pList.Count - 1)
                        {
                            Vector3 dirc = p.Sub((Vector3)pList[i - 1]);
                            Vector3 dirc2 = ((Vector3)pList[i + 1]).Sub(p);
                            dirc.Normalize();
                            dirc2.Normalize();

                            if (Math.Abs(dirc.m_x - dirc2.m_x) > 0.01f
                                || Math.Abs(dirc.m_y - dirc2.m_y) > 0.01f
                                || Math.Abs(dirc.m_z - dirc2.m_z) > 0.01f)
                            {
                                Vector3 tempPnt = new Vector3();
                                float dist = p.Sub((Vector3)pList[i - 1]).Length();
                                tempPnt = p.Sub(dirc.Multiply(dist / 10));
                                list.Add(tempPnt);
                            }

                        }
                        list.Add(p);
                    }
                    if (list.Count > pList.Count)
                    {
                        pList.Clear();
                        for (int i = 0; i < list.Count; i++)
                        {
                            Vector3 p = (Vector3)list[i];
                            pList.Add(p);
                        }
                    }
                }
                for (int i = 0; i < pList.Count; i++)
                {
                    CLIAniPoint pnt2 = new CLIAniPoint();
                    Vector3 p = pList[i] as Vector3;
                    pnt2.X = p.m_x;
                    pnt2.Y = p.m_y;
                    pnt2.Z = p.m_z;
                    Pntlist.Add(pnt2);
                }

                // Each point faces the next point, and the last point reuses the heading of the
                // final segment, so rotStartlist matches Pntlist one to one.
                for (int i = 0; i < pList.Count; i++)
                {
                    Vector3 p2 = null;
                    Vector3 p3 = null;
                    if (i < pList.Count - 1)
                    {
                        p2 = (Vector3)pList[i];
                        p3 = (Vector3)pList[i + 1];
                    }
                    else
                    {
                        p2 = (Vector3)pList[i - 1];
                        p3 = (Vector3)pList[i];
                    }

                    CLIAniQuat rotq = GetRotation(p2, p3);

                    rotStartlist.Add(rotq);
                }
            }
            // The constant true and recTime go along with the center, points, headings, scale and
            // extents into the given action.
            _sviewControl.AnimationAPI.RecCameraPosRotFollowPath(sceneCenter, Pntlist, rotStartlist, orthoScale, aspects, bSInsPosSameAsCamera, recTime, behaviorAction);
        }


        /// <summary>
        /// Builds a heading from startPnt toward endPnt with world Y as up. The start is first
        /// lifted or lowered to the end's height, so the heading is horizontal. The matrix columns
        /// are right (direction × up), up and the negated direction, so the local -Z axis points
        /// along the travel direction. The matrix is converted to a quaternion.
        /// </summary>
        private CLIAniQuat GetRotation(Vector3 startPnt, Vector3 endPnt)
        {
            Vector3 upCmr = new Vector3(0.0f, 1.0f, 0.0f);
            // Vector3 is a reference type here, so this also changes the caller's vector.
            startPnt.m_y = endPnt.m_y;

            CLIAniQuat qDir = new CLIAniQuat();

            Vector3 direction = null;
            direction = endPnt.Sub(startPnt);

            direction.Normalize();
            Vector3 right = direction.CrossProduct(upCmr);
            Matrix3 mat3 = new Matrix3(right.m_x, upCmr.m_x, -direction.m_x
                , right.m_y, upCmr.m_y, -direction.m_y
                , right.m_z, upCmr.m_z, -direction.m_z);
            SyriNex.Quaternion rotation = new SyriNex.Quaternion();
            rotation.FromRotationMatrix(mat3);
            qDir.X = rotation.m_x;
            qDir.Y = rotation.m_y;
            qDir.Z = rotation.m_z;
            qDir.W = rotation.m_w;
            return qDir;

        }

        /// <summary>
        /// Undoes the constructor's setup: it detaches the listener, then stops and deletes the
        /// scratch action if the SA manager is available.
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
        }
    }
}
