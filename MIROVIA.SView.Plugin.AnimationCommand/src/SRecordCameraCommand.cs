/*
 * Records camera keyframes into the current animation process while the user moves the view.
 * OnExecute finds the behavior action of the current process and opens an undo record on it;
 * without such an action the command closes at once. Releasing or cancelling a touch records the
 * camera right away, while two-finger moves restart a 500 ms timer, so a pinch or zoom is recorded
 * once it pauses. Each recording builds the same camera data as the capture command and ends the
 * undo record with two flags, and Close ends it again and stops the timer.
 */
using System;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using System.Windows;
using System.Security.Cryptography;
using System.Windows.Forms;


using SyriNex;

using MessageBox = System.Windows.MessageBox;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using System.Windows.Controls.Primitives;
using M3DCLI;
using AnimationDesignerCLI;
using System.Windows.Ink;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SRecordCameraCommand : SAsyncCommand
    {
        private SViewControl _sviewControl = null;
        /// <summary>
        /// Set only when the step manager has a current process; if it stays null, OnExecute closes
        /// the command.
        /// </summary>
        private CLISBehaviorAction _behaviorAction = null;
        /// <summary>
        /// Delays recording during two-finger gestures; Close sets it to null.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _mouseWheelTimer = new System.Windows.Threading.DispatcherTimer();


        protected override void OnAsyncExecute(String[] args)
        {
        }

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            if (_sviewControl != null && _sviewControl.SAManager != null)
            {
                CCLIAnimationStepManager stepManager = _sviewControl.SAManager.GetAnimationStepManager();
                if (stepManager != null)
                {
                    CCLIProcess process = stepManager.GetCurrentCLIProcess();
                    if (process != null)
                    {
                        _behaviorAction = process.GetBehaviorAction() as CLISBehaviorAction;
                    }
                }
            }

            if (_behaviorAction == null)
            {
                // 当前录制物体为空，将关闭窗口
                this.Close();
                return;
            }

            // The Tick handler is attached in OnExecute, but the timer is not started until a
            // two-finger move.
            _mouseWheelTimer.Interval = TimeSpan.FromMilliseconds(500);
            _mouseWheelTimer.Tick += new EventHandler(MouseWheel_Tick);
            // EditBehaviorAction is called after BeginRecord, inside the record it opens.
            _sviewControl.GetUnDoRecorder().BeginRecord(ControlResource.FindString("UnDoName_RecordCamera"));
            _sviewControl.GetUnDoRecorder().EditBehaviorAction(_behaviorAction);

        }

        public override void Close()
        {
            // Ends the undo record begun in OnExecute; this runs whenever a view exists, even if
            // no behavior action was found.
            if (_sviewControl != null)
                _sviewControl.GetUnDoRecorder().EndRecord(true);
            if (_mouseWheelTimer != null)
                _mouseWheelTimer.Stop();
            _mouseWheelTimer = null;
            base.Close();
        }

        /// <summary>
        /// ProcessEditAndDrag always returns 0, so this handler reports every touch as unhandled
        /// and the view goes on processing it.
        /// </summary>
        public override bool OnTouchHandle(Object sender, SMotionEvent e)
        {
            if (ProcessEditAndDrag(sender, e) == 1)
                return true;
            return false;
        }

        public int ProcessEditAndDrag(Object sender, SMotionEvent e)
        {
            int ret = 0;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    RecordCameraAnimation();
                    break;
				case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    // Stop followed by Start restarts the 500 ms interval, so recording waits
                    // until two-finger movement has been idle that long.
                    if (e.TouchCount == 2)
                    {
                        _mouseWheelTimer.Stop();
                        _mouseWheelTimer.Start();
                    }
                    break;
				case SMotionEvent.TOUCH_MASK.TOUCH_CANCELLED:
                    RecordCameraAnimation();
                    break;
			}

			return ret;
		}

        /// <summary>
        /// Same camera conversion as the capture command, but the viewer is reached through
        /// null-conditional calls and RecCameraTargetRot gets true as its last argument.
        /// </summary>
        public void RecordCameraAnimation()
        {
            if (_sviewControl.AnimationAPI != null)
            {
                Vector3 eye = new Vector3(0, 0, 0);
                Vector3 target = new Vector3(0, 0, 0);
                Vector3 up = new Vector3(1, 100, 100);
                Quaternion orientation = new Quaternion(1, 0, 0, 0);
                _sviewControl.GetNViewer()?.GetCameraState(eye, orientation, up);

                Vector3 center = _sviewControl.GetNViewer()?.GetSceneBox()?.Center();
                float[] sceneCenter = new float[3];
                float[,] viewMat = new float[4, 4];
                float[] screenSize = new float[2];

                sceneCenter[0] = center.m_x;
                sceneCenter[1] = center.m_y;
                sceneCenter[2] = center.m_z;

                Matrix4 mat = new Matrix4(eye, orientation, 1);
                // Target distance is 0.8 times the length of the scene box size, as in the capture
                // command.
                float? radial = (float)(_sviewControl.GetNViewer()?.GetSceneBox().Size().Length() * 0.8);
                Vector3 dir = new Vector3(-mat.m_m02, -mat.m_m12, -mat.m_m22);
                target = eye.Add(dir.Multiply((float)radial));

                mat = mat.Transpose();
                viewMat[0, 0] = mat.m_m00; viewMat[0, 1] = mat.m_m01; viewMat[0, 2] = mat.m_m02; viewMat[0, 3] = mat.m_m03;
                viewMat[1, 0] = mat.m_m10; viewMat[1, 1] = mat.m_m11; viewMat[1, 2] = mat.m_m12; viewMat[1, 3] = mat.m_m13;
                viewMat[2, 0] = mat.m_m20; viewMat[2, 1] = mat.m_m21; viewMat[2, 2] = mat.m_m22; viewMat[2, 3] = mat.m_m23;
                viewMat[3, 3] = mat.m_m33; viewMat[3, 0] = target.m_x; viewMat[3, 1] = target.m_y; viewMat[3, 2] = target.m_z;

                Vector2 viewSize = _sviewControl.GetNViewer()?.GetCameraOrthoSize();
                float viewAspect = 1;
                CLICameraProjectionType projType = CLICameraProjectionType.Orthographic;
                if (_sviewControl.GetNViewer()?.GetCameraProjectionType() == ProjectionType.Parallel)
                {
                    screenSize[0] = viewSize.m_x;
                    screenSize[1] = viewSize.m_y;
                    viewAspect = up.m_x;
                }
                else
                {
                    double sAngle = 1;
                    // Screen height is 2·radial·tan(0.5) for a 1-radian field of view; e.g. radial
                    // 10 gives about 10.93.
                    screenSize[1] = (float)(radial * 2 * Math.Tan(sAngle / 2));
                    screenSize[0] = screenSize[1] * (viewSize.m_x / viewSize.m_y);
                    viewAspect = 1;
                    projType = CLICameraProjectionType.Perspective;
                }

                _sviewControl.AnimationAPI.RecCameraTargetRot(projType, sceneCenter, viewMat, viewAspect, screenSize, true);

                // Each recorded camera ends the undo record with a second true argument; the
                // command stays open for more navigation afterwards.
                _sviewControl.GetUnDoRecorder().EndRecord(true, true);
            }
        }

        /// <summary>
        /// Fires once two-finger movement pauses, records the camera and then stops itself so it
        /// does not repeat.
        /// </summary>
        private void MouseWheel_Tick(object sender, EventArgs e)
        {
            RecordCameraAnimation();
            _mouseWheelTimer.Stop();
        }
    }
}
