/*
 * Places an arrow image on the screen overlay at the point the user touches. Type selects the
 * arrow (1 line, 2 clockwise, 3 anticlockwise) and must be set before OnExecute, which closes the
 * command at once when Type is 0 or no view is available. The first touch-down then loads the
 * matching PNG, adds it as a scalable, rotatable HUD image and closes the command, so each run
 * places one arrow.
 */
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using System;
using System.Windows.Controls;
using MIROVIA.SView.Base.Utils;


namespace MIROVIA.SView.Plugin.SignCommand
{
    class ArrowCommand : SAsyncCommand
    {
        SViewControl _sviewControl;
        private int _Type = 0;
        public int Type { get { return _Type; } set { _Type = value; } }
        protected override void OnAsyncExecute(string[] args)
        {
        }
        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            if (_sviewControl == null || _Type == 0)
            {
                Close();
                return;
            }
        }

        /// <summary>
        /// Only touch-down acts; the method always returns false.
        /// </summary>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool bOwnerHandle = false;
            if (_sviewControl == null)
                return bOwnerHandle;

            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_DOWN:
                    OnMouseDown(e);
                    break;
                case SMotionEvent.TOUCH_MOVE:
                    break;
                case SMotionEvent.TOUCH_UP:
                    break;
                default:
                    break;
            }
            return bOwnerHandle;
        }

        private void OnMouseDown(SMotionEvent e)
        {
            string strPath = System.Windows.Forms.Application.StartupPath;
            strPath += "\\data\\Arrow\\";
            string strArrowName = "";
            // A Type outside 1 to 3 leaves the name empty, so the path ends in "\data\Arrow\.png",
            // and the command closes if no such file exists.
            if (_Type == 1)
            {
                strArrowName = "LineArrow";
            }
            else if (_Type == 2)
            {
                strArrowName = "ClockWiseArrow";
            }
            else if (_Type == 3)
            {
                strArrowName = "AntiClockWiseArrow";
            }
            strPath += strArrowName;
            strPath += ".png";

            if (!System.IO.File.Exists(strPath))
            {
                Close();
                return;
            }

            // The touch point is mapped onto the UI layer to anchor the image.
            Vector3 imagePos = _sviewControl.GetNViewer().GetUILayerPickPoint(e.X, e.Y);

            SImage pImage = _sviewControl.ModelManager.CreateImage();
            // The name is "ARROW:" plus the arrow name, e.g. "ARROW:ClockWiseArrow".
            string imgName = "ARROW:";
                    imgName += strArrowName;
            pImage.SetName(imgName);
            pImage.SetImagePath(strPath);
            
            //Image
            System.Drawing.Image imageFile = System.Drawing.Image.FromFile(strPath);
            // The file is opened only to read its pixel width and height as the initial size, and
            // is then released.
            pImage.SetImageSize(imagePos, new Vector2(imageFile.Width, imageFile.Height));
            imageFile.Dispose();

            pImage.SetAllowScall(true); // 允许缩放
            pImage.SetAllowRotate(true); // 允许旋转
            pImage.SetInTopShow(true); // 在最上
            pImage.SetFixShowInScreen(true);
            _sviewControl.ScreenUILayerManager.AddHud(pImage);

            Close();
        }

    }
}
