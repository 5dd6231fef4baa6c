/*
 * Places a picture on the screen overlay and records it in the current animation, in two phases.
 * OnExecute lets the user choose an image and refuses one already present in the current behaviour
 * action under the same action id. It then keeps the command open with the file path stored.
 * OnTouchHandle captures a press and a release while frame selection is active. The rectangle
 * between them sets the image's centre and size. InsertPicture copies the file into the
 * animation's resource folder, adds the image as a HUD element and records it with its offset and
 * scale.
 */
using System;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using SyriNex;
using M3DCLI;
using System.Windows.Forms;
using System.IO;
using AnimationDesignerCLI;


namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class SInsertPictureCommand : SAsyncCommand
    {

        private SViewControl _sviewControl;
        private Vector3 _firstPickPoint;
        private Vector3 _secondPickPoint;
        private string _strPicPath = null;

        protected override void OnAsyncExecute(string[] args)
        {

        }

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            if (_sviewControl == null)
            {
                return;
            }

            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = ControlResource.FindString("InsertPicture");
            openFileDialog.Filter = ControlResource.FindString("PictureFilter");
            if (openFileDialog.ShowDialog() != DialogResult.OK)
            {
                Close();
                return;
            }

            string strSABB = null;
            string strActionID = "IMAGE:";
            CCLISimulationAnimationManager sviewAnimationManager = _sviewControl.AnimationAPI.GetSAManager();
            if (sviewAnimationManager != null && sviewAnimationManager.GetCurrentSA() != null)
            {
                strSABB = sviewAnimationManager.GetCurrentSA().GetSAFilePath();
            }
            if (strSABB == null)
            {
                Close();
                return;
            }
            if (strSABB.EndsWith(".sa"))
            {
                // Turns the animation file path into its resource folder name. "...\outline.xml"
                // becomes "...\outline_sares", and "...\a.animation" or "...\a.sa" become
                // "...\a_sares".
                strSABB = strSABB.Substring(0, strSABB.Length - 3) + "_sares";
            }
            if (strSABB.IndexOf(".animation") > 0)
            {
                strSABB = strSABB.Replace(".animation", "_sares");
            }
            else
            {
                //svlx格式为outline.xml
                strSABB = strSABB.Replace(".xml", "_sares");
            }
            int location = strSABB.LastIndexOf("\\");
            strActionID += strSABB.Substring(location + 1);
            strActionID += "\\";
            string strFileName = openFileDialog.FileName;
            strFileName = strFileName.Substring(strFileName.LastIndexOf("\\") + 1);
            strActionID += strFileName;
            if (_sviewControl.AnimationAPI.GetCurBehaviorAction() != null)
            {
                if (_sviewControl.AnimationAPI.GetCurBehaviorAction().FindAnimation(strActionID, "Pos", false) != null)
                {
                    System.Windows.Forms.MessageBox.Show(ControlResource.FindString("Picture") + strFileName +
                                                    ControlResource.FindString("InsertAgain"));
                    Close();
                    return;
                }
            }


            // Reached only after all checks pass, and the command stays open; a non-null path is
            // what lets OnTouchHandle act.
            _strPicPath = openFileDialog.FileName;
            _strPicPath = _strPicPath.Replace("/", "\\");
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            // Never set to true, so this handler always returns false.
            bool bResult = false;
            if (_sviewControl == null || _strPicPath == null)
            {
                return bResult;
            }
            if (!_sviewControl.IsFrameSelect)
            {
                return bResult;
            }

            Vector3 pickPoint = _sviewControl.GetNViewer().GetUILayerPickPoint(e.X, e.Y);

            switch (e.EventType)
            {
                // Press and release are read from the UI layer pick point; only the release
                // triggers the insert.
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    {
                        _firstPickPoint = pickPoint;
                        break;
                    }
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    {
                        _secondPickPoint = pickPoint;
                        InsertPicture();
                        break;
                    }
                default:
                    break;
            }

            return bResult;
        }

        private void InsertPicture()
        {
            if (_sviewControl == null || _firstPickPoint == null || _secondPickPoint == null)
            {
                return;
            }
            //Widthe和Height不能为0值
            if (_firstPickPoint.Equals(_secondPickPoint))
            {
                return;
            }
            float width = _secondPickPoint.m_x - _firstPickPoint.m_x;
            float height = _secondPickPoint.m_y - _firstPickPoint.m_y;
            width = Math.Abs(width);
            height = Math.Abs(height);
            if (width == 0 || height == 0)
            {
                return;
            }

            float viewWidth = (float)_sviewControl.ActualWidth;
            float viewHeight = (float)_sviewControl.ActualHeight;

            //计算位置
            float posX = Math.Min(_firstPickPoint.m_x, _secondPickPoint.m_x) + width / 2;
            float posY = Math.Max(_firstPickPoint.m_y, _secondPickPoint.m_y) - height / 2;

            string strResDir = "";
            string strPicName = _strPicPath.Substring(_strPicPath.LastIndexOf("\\") + 1);
            //获取当前临时的地址
            CCLISimulationAnimationManager sviewAnimationManager = _sviewControl.AnimationAPI.GetSAManager();
            // Everything below, including the copy and the HUD image, is done only when a current
            // simulation animation exists. The command closes either way.
            if (sviewAnimationManager != null && sviewAnimationManager.GetCurrentSA() != null)
            {
                strResDir = sviewAnimationManager.GetCurrentSA().GetSAFilePath();
                if (strResDir.EndsWith(".sa"))
                {
                    strResDir = strResDir.Substring(0, strResDir.Length - 3) + "_sares";
                }
                if (strResDir.IndexOf(".animation") > 0)
                {
                    strResDir = strResDir.Replace(".animation", "_sares");
                }
                else
                {
                    //svlx格式为outline.xml
                    strResDir = strResDir.Replace(".xml", "_sares");
                }
                int location = strResDir.LastIndexOf("\\");
                // Falls back to a forward slash when the path has no backslash.
                if (location == -1)
                {
                    location = strResDir.LastIndexOf("/");
                }
                strResDir = strResDir.Substring(location + 1);
                // The resource folder is rebuilt under the animation's temporary file path rather
                // than next to the saved file.
                strResDir = sviewAnimationManager.GetCurrentSA().GetTempFilePath() + strResDir;
                if (!Directory.Exists(strResDir))
                {
                    Directory.CreateDirectory(strResDir);
                }
                string strResPicPath = strResDir;
                strResPicPath += "\\";
                strResPicPath += strPicName;
                if (_strPicPath != strResPicPath)
                {
                    //不是库里的图片，复制到临时文件夹中
                    if (!File.Exists(strResPicPath))
                    {
                        // An existing file of the same name in the resource folder is kept rather
                        // than overwritten.
                        File.Copy(_strPicPath, strResPicPath);
                    }
                }
                SViewControl sView = _sviewControl;
                Vector3 offset = new Vector3(0, 0, 0);
                offset.m_x = posX;
                offset.m_y = posY;
                SImage image = sView.ModelManager.CreateImage();
                string strActionID = "IMAGE:";       //插入当前插入动画设置的id
                strActionID += strPicName;
                image.SetName(strActionID);
                // The HUD image shows the originally chosen file, while the recorded action id
                // refers to the copy in the resource folder.
                image.SetImagePath(_strPicPath);
                image.SetImageSize(offset, new Vector2(width, height));
                image.SetAllowScall(true);
                image.SetAllowRotate(true);

                image.SetInTopShow(true);
                image.SetFixShowInScreen(true);   //这两个属性绑定当前窗口对象
                sView.ScreenUILayerManager.AddHud(image);


                //构造actionID为文件名.文件类型.挂载对象
                string strRecActionID = "IMAGE:";       //插入当前插入动画设置的id
                strRecActionID += strResDir.Substring(strResDir.LastIndexOf("\\") + 1);
                strRecActionID += "\\";
                strRecActionID += strPicName;
                CLIAniPoint pointOffset = new CLIAniPoint();   //显示偏移位置
                pointOffset.X = posX;
                pointOffset.Y = posY;
                pointOffset.Z = 0;
                CLIAniPoint scale = new CLIAniPoint();    //缩放比例
                // With an 800x600 view and a 200x100 drag this gives X = 6, Y = 800/600 ≈ 1.33 and
                // Z = 2.
                scale.X = viewHeight / height;
                scale.Y = viewWidth / viewHeight;
                scale.Z = width / height;
                sView.AnimationAPI.RecImageVisible(strRecActionID, strPicName, pointOffset, scale, false, null);
            }

            Close();
        }
    }
}
