/*
 * Lets the user place a new hotspot by clicking in the view, fill in its details in a dialog page,
 * and commit it with undo support. OnExecute creates the dialog and one marker image, shows the
 * dialog and turns pre-selection off. Touch events then pass through ProcessEditAndDrag: a single
 * click on space without temporary shapes moves the marker there through CreateHotspotObject2, and
 * pressing on an image drags it. The dialog reports through PassResult; OK validates, copies the
 * marker position and the current camera state into the hotspot and registers it. Close restores
 * pre-selection and removes the marker unless OK committed it.
 */
using System;
using System.Windows.Controls;

using SyriNex;
using M3DCLI;
using MIROVIA.SView.SViewExtension.HotSpot;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SViewDesigner.HotSpotCommand;
using UnDoCLI;
using MIROVIA.SView.Base.Interaction;

namespace MIROVIA.SView.Plugin.HotSpotCommand
{
    public  class CreateHotSpotCommand : SAsyncCommand
    {
        CreateHotSpot g_hotspotDig;//界面
        private SViewControl sviewControl;
        /// <summary>
        /// Cleared only by OnOK; while it is true, Close removes the marker from the temporary
        /// models, so cancelling or closing any other way leaves no stray icon.
        /// </summary>
        private bool _isNeedDeleteImage = true;
        /// <summary>
        /// The camera containers are allocated once here, because OnOK passes them to
        /// GetCameraStates and then reads their fields.
        /// </summary>
        public CreateHotSpotCommand()
        {
             cameraPosition = new Vector3();
            cameraRotation = new Quaternion();
            cameraZoom = new Vector3(); 
        }

        protected override void OnAsyncExecute(string[] args)
        {
        }


        /// <summary>
        /// Status 0 cancels and 1 commits; any other value is ignored and the dialog stays open.
        /// </summary>
        private void PassResult(object sender, int status, SHotSpot hotspotData)
        {
            switch (status)
            {
                case 0://cancel
                    {
                        OnCancel();
                        break;
                    }
                case 1://ok
                    {
                        OnOK(hotspotData);
                        break;
                    }
            }
        }

        private void OnCancel()
        {
            this.Close();
        }

        private void OnOK(SHotSpot hotspotData)
        {
            // Validation comes first, so a rejected attempt registers nothing and the user can
            // correct the input and press OK again.
            if (!CheckStatus(hotspotData))
            {
                return;
            }
            hotspotData.ID = sviewControl.SHotSpotManager.RegisterHotspotID();
            hotspotData.hotspotImage = sImage;
            hotspotData.SetVisible(true);
            // pickPos holds the latest placement or drag position; CheckStatus has confirmed that
            // a placement happened, so it isn't null here.
            hotspotData.posX = pickPos.m_x;
            hotspotData.posY = pickPos.m_y;
            hotspotData.posZ = pickPos.m_z;
            // Captures the camera as it is when OK is pressed, not as it was when the marker was
            // placed.
            sviewControl.GetCameraStates(cameraPosition, cameraRotation, cameraZoom);
            hotspotData.cameraPositionX = cameraPosition.m_x;
            hotspotData.cameraPositionY = cameraPosition.m_y;
            hotspotData.cameraPositionZ = cameraPosition.m_z;
            hotspotData.cameraRotationX = cameraRotation.m_x;
            hotspotData.cameraRotationY = cameraRotation.m_y;
            hotspotData.cameraRotationZ = cameraRotation.m_z;
            hotspotData.cameraRotationW = cameraRotation.m_w;
            hotspotData.cameraZoomX = cameraZoom.m_x;
            hotspotData.cameraZoomY = cameraZoom.m_y;
            hotspotData.cameraZoomZ = cameraZoom.m_z;
            hotspotData.cameraProjectionType = sviewControl.GetCameraProjectionType();
            sviewControl.SHotSpotManager.AddHotspot(hotspotData);
            EditObjectToPane("TeamworkPage", ControlResource.FindString("hotspot"), "", hotspotData,
                MIROVIA.SView.Base.Utils.PropForm.XmlMerger.ADD, true);

            // A record group is begun only when undo is enabled, but the creation of the hotspot
            // and of its image instance is passed to the recorder either way.
            CLIUnDoRecorder unDoRecorder = GetUnDoRecorder();
            if (IsEnableUndo)
            {
                unDoRecorder.BeginRecord(ControlResource.FindString("UnDoName_CreateHotSpot") + "-" + hotspotData.GetName());
            }
            unDoRecorder.CreateObject(hotspotData, sviewControl.SHotSpotManager);
            unDoRecorder.CreateInstance(hotspotData.hotspotImage, sviewControl.GetTopModel());

            // The marker now belongs to the hotspot, so Close must leave it in the scene.
            _isNeedDeleteImage = false;

            this.Close();
        }

        private bool CheckStatus(SHotSpot hotspotData)
        {
            // Checks run in this order: marker placed, name not empty, name not used by an
            // existing hotspot. The first failure shows its warning and stops the checks.
            if (!_hasCreated)
            {
                OnWarning(ControlResource.FindString("positionWarning"));
                return false;
            }
            if (hotspotData.name == "")
            {
                OnWarning(ControlResource.FindString("NameWarning"));
                return false;
            }
            if (sviewControl.SHotSpotManager.GetHotspot(hotspotData.name) != null)
            {
                OnWarning(ControlResource.FindString("ExistWarning"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 提示输入有误（热点未放置、名称为空或重名），界面保持打开
        /// </summary>
        private void OnWarning(string message)
        {
            UIHelper.ShowWarning(sviewControl, ControlResource.FindString("Warning"), message);
        }

        public CreateHotSpot HotSpotDialog
        {
            get { return g_hotspotDig; }
        }

        public override void OnExecute()
        {
            // Reset on each execution so that a new run again removes its marker if it isn't
            // committed.
            _isNeedDeleteImage = true;
            sviewControl = GetManager().GetSView();
            InitControl();
            AddPageToPane();

            // The current flag is saved before SetSViewBaseStatus turns it off, so Close can
            // restore it.
            _isPreSelect = sviewControl.IsPreSelect;
            SetSViewBaseStatus();
        }

        public override void Close()
        {
            if (_isNeedDeleteImage )
            {
                sviewControl.ModelManager.DeleteFromTemp(sImage);
            }
            sviewControl.IsPreSelect = _isPreSelect;
            // Resets the viewer's selection mode to none and then clears the "WorkshopsPage" pane
            // by passing null, reversing what OnExecute showed.
            sviewControl.GetNViewer().SetSelectType((int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_NONE);
            base.Close();
            base.AddPageToPane(null, "WorkshopsPage");
        }

        /// <summary>
        /// Restarts the command: a new instance of the same runtime type is registered and given
        /// this command's event handlers. It is executed only after this one closes, so this run's
        /// uncommitted marker is removed first and the new run starts with a fresh dialog and
        /// image.
        /// </summary>
        public void ReExecute()
        {
            CreateHotSpotCommand newCommand = (CreateHotSpotCommand)System.Activator.CreateInstance(this.GetType());
            GetManager().AddCommand(newCommand);
            sviewControl = GetManager().GetSView();
            foreach (System.Delegate del in GetEventHandlers())
            {
                SCommandEventHandlerDelegate handler = (SCommandEventHandlerDelegate)del;
                newCommand.AddEventHandler(handler);
            }
            this.Close();
            newCommand.Execute();
        }

        private void InitControl()
        {
            // The dialog's result event is the only path by which OK or cancel reaches this
            // command.
            g_hotspotDig = new CreateHotSpot(sviewControl);
            // One image per execution; every later placement repositions this same image object.
            sImage = sviewControl.ModelManager.CreateImage();
            g_hotspotDig.resultEvent += new PassResultHandler(PassResult);
        }

        private void AddPageToPane()
        {
            base.AddPageToPane(g_hotspotDig, "WorkshopsPage");
        }

        private void SetSViewBaseStatus()
        {
            if (sviewControl != null)
            {
                sviewControl.IsPreSelect = false;
            }
        }


        #region 继承的方法和属性

        #region 方法

        #region 触控事件重载

        /// <summary>
        /// Viewer shape ID of the point currently highlighted by hover; 0 means none.
        /// </summary>
        private uint _prenativePntId = 0;
        /// <summary>
        /// Set while an image is being dragged, so that the following release is swallowed instead
        /// of being read as a click.
        /// </summary>
        private bool _onDrag = false;
        /// <summary>
        /// Becomes true at the first placement and stays true for this execution; OK is refused
        /// until then.
        /// </summary>
        private bool _hasCreated = false;
        /// <summary>
        /// ProcessEditAndDrag returns 1 when it handled the event (drag, hover, selecting a shape),
        /// 2 when the event doesn't complete a single click, and 0 only for a single click that hit
        /// no temporary shape. Only 0 places the marker; the method itself always returns false.
        /// </summary>
        public override bool OnTouchHandle(Object sender, SMotionEvent e)
        {
            bool rValue = false;
            int editRes = ProcessEditAndDrag(sender, e);
            if (editRes == 1)
            {
                return true;
            }
            else if (editRes == 2)
            {
                return false;
            }

            CreateHotspotObject2(sender, e);
            return rValue;

        }
        
        
        /// <summary>
        /// Set only when a one-touch press lands on a temporary shape that is an SImage, and
        /// cleared on release.
        /// </summary>
        private SImage _touchDownSelectedShape = null;//按下时候选中的部件
        public int ProcessEditAndDrag(Object sender, SMotionEvent e)
        {
            int rValue = 0;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    // Only single-touch presses update the pressed shape; a multi-touch press
                    // leaves the previous value in place.
                    if (e.TouchCount == 1)
                    {
                        _priDragX = e.X;
                        _priDragY = e.Y;
                        uint nativePntId = 0;
                        nativePntId = sviewControl.GetNViewer().SelectTempShape(e.X, e.Y);
                        if (nativePntId > 0)
                        {
                            SShape shape = sviewControl.NativeShapeManager.GetShape(nativePntId);
                            if(shape is SImage)
                            {
                                _touchDownSelectedShape = (SImage)shape;
                            }
                            else
                            {
                                _touchDownSelectedShape = null;
                            }
                        }
                        else
                        {
                            _touchDownSelectedShape = null;
                        }
                        
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    if (e.TouchCount == 1)
                    {
                        // Moves whichever image was pressed and updates pickPos, so a later OK
                        // uses the dragged position. Returning here skips IsSingleClick, so this
                        // move doesn't count against a click.
                        if (_touchDownSelectedShape != null)
                        {
                            _onDrag = true;
                            _priDragX = e.X;
                            _priDragY = e.Y;
                            pickPos = sviewControl.GetNViewer().GetPickPosition(e.X, e.Y, true);
                            _touchDownSelectedShape.SetImageSize(pickPos, new Vector2(1, 1));
                            sviewControl.Refresh();
                            return 1;
                        }
                        System.Windows.Input.MouseEventArgs mouseEvent = e.MouseEvent;
                        // With no mouse button held the move is a hover: the point under the
                        // cursor is highlighted and the event counts as handled.
                        if (mouseEvent.LeftButton == System.Windows.Input.MouseButtonState.Released
                            && mouseEvent.MiddleButton == System.Windows.Input.MouseButtonState.Released
                            && mouseEvent.RightButton == System.Windows.Input.MouseButtonState.Released)
                        {
                            sviewControl.Refresh();
                            return OnPreSelected(sender, e);
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    _touchDownSelectedShape = null;
                    break;
                default:
                    break;
            }
            // Example: press on the marker, move, release. The moves return 1 above, and the
            // release arrives here with _onDrag set, so it returns 1 and no new placement happens.
            if (_onDrag)
            {
                _onDrag = false;
                return 1;
            }
            
            // IsSingleClick must see every remaining event, presses and moves included, to track
            // the press position and the distance travelled.
            if (!IsSingleClick(e))
            {
                return 2;
            }
            // A click on a temporary shape selects that shape instead of placing the marker; a
            // voice note is also played through the view.
            uint nativeHotSpotId = sviewControl.GetNViewer().SelectTempShape(e.X, e.Y);
            if (nativeHotSpotId > 0)
            {
                SShape shape = sviewControl.NativeShapeManager.GetShape(nativeHotSpotId);
                if (shape != null)
                {
                    sviewControl.Selector.AddShape(shape);
                    rValue = 1;
                    //语音便签
                    if (shape is SVoiceNote)
                    {
                        sviewControl.MeasureVoiceNoteStr("play", nativeHotSpotId.ToString());
                    }
                }
            }
            else
            {
                // A click on space without temporary shapes clears the measurement selection and
                // returns 0, which lets OnTouchHandle place the marker.
                sviewControl.GetMeasureManager().ClearSelected();
            }
            return rValue;
        }

        /// <summary>
        /// Removes the previous highlight before picking the next one, so at most one hover
        /// highlight exists; it always returns 1, so hover never places a marker.
        /// </summary>
        protected int OnPreSelected(object sender, SMotionEvent e)
        {
            int rValue = 1;
            if (_prenativePntId > 0)
            {
                sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                _prenativePntId = 0;
            }
            _prenativePntId = SelectedPnt(e.X, e.Y, true);
            return rValue;
        }


        /// <summary>
        /// 根据屏幕坐标查找临时部件
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="isFerture">true:特征点;false:其他</param>
        /// <returns></returns>
        public UInt32 SelectedPnt(float x, float y, bool isFerture)
        {
            // Feature points are tried first when isFerture is true; if none is found (0),
            // designer points are tried. Example: with nothing under the cursor both lookups
            // return 0, and so does the method.
            UInt32 rValue = 0;
            if (isFerture)
            {
                rValue = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_FEATURE, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            }
            if (rValue <= 0)
            {
                rValue = sviewControl.GetNViewer().SelectTempShape(x, y, (int)INTERACTIVE_SELECT_TYPE.INTERACTIVE_SELECT_DESIGNER_POINT, (int)SELECT_TYPE_PRE_SELECT.PRESELECT_TYPE_NONE);
            }
            return rValue;
        }
        #endregion
        private SImage sImage;
        /// <summary>
        /// Null until the first placement or drag.
        /// </summary>
        private Vector3 pickPos = null;
        private Vector3 cameraPosition = null;
        private Quaternion cameraRotation = null;
        private Vector3 cameraZoom = null;

        protected void CreateHotspotObject2(Object sender, SMotionEvent e)
        {
            // The marker uses the fixed icon under the application's data folder. It is sized 1 by
            // 1 at the picked 3D point, can't be scaled or rotated, and is drawn on top.
            pickPos = sviewControl.GetNViewer().GetPickPosition(e.X, e.Y, true);
            string path = System.AppDomain.CurrentDomain.BaseDirectory
                        + "data\\pic\\hotspot.png";
            sImage.SetImagePath(path);
            sImage.SetImageSize(pickPos, new Vector2(1, 1));
            // The name is built from the image's own ID, because the hotspot has no ID until OK.
            string imageName = "hotspot" + sImage.GetID().ToString();
            sImage.SetName(imageName);
            sviewControl.ModelManager.AddToTemp(sImage);

            sImage.SetAllowScall(false);
            sImage.SetAllowRotate(false);
            sImage.SetInTopShow(true);
            _hasCreated = true;
        }

        private float _priDragX;
        private float _priDragY;

        private bool _isPreSelect;

        #region 单击
        private float _previousX;
        private float _previousY;
        private bool _clickflag = false;
        
        /// <summary>
        /// 判断是否单击
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        protected bool IsSingleClick(SMotionEvent e)
        {
            // A press with one touch arms the flag. Movement is measured from the press point, not
            // from the last move, and going past the limit on either axis disarms the flag;
            // release reports the flag and resets it. Example: with a limit of 5, pressing at
            // (100,100) and releasing after a move to (103,106) is no click, since 6 isn't below
            // 5.
            bool rValue = false;
            switch (e.EventType)
            {
                //手指按下时坐标位置
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    if (e.TouchCount == 1)
                    {
                        _clickflag = true;
                    }
                    _previousX = e.X;
                    _previousY = e.Y;
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    uint limitDistance = SParameters.GetLimitDistance();
                    //如果滑动大，就不是单击了
                    if (!(Math.Abs(e.X - _previousX) < limitDistance) || !(Math.Abs(e.Y - _previousY) < limitDistance))
                    {
                        _clickflag = false;
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    if (_clickflag)
                    {
                        rValue = true;
                    }
                    _clickflag = false;
                    break;
                default:
                    break;
            }
            return rValue;
        }
        #endregion
        #endregion
        #endregion
    }
}
