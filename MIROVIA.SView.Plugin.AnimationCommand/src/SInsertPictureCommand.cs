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
            if (strSABB.IndexOf("sa") >= 0)
            {
                strSABB = strSABB.Replace("sa", "_sares");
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


            _strPicPath = openFileDialog.FileName;
            _strPicPath = _strPicPath.Replace("/", "\\");
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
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
            float Height = _secondPickPoint.m_y - _firstPickPoint.m_y;
            width = Math.Abs(width);
            Height = Math.Abs(Height);
            if (width == 0 || Height == 0)
            {
                return;
            }

            float mWidth = (float)_sviewControl.ActualWidth;
            float mHeight = (float)_sviewControl.ActualHeight;

            //计算位置
            float Pos_X = Math.Min(_firstPickPoint.m_x, _secondPickPoint.m_x) + width / 2;
            float Pos_Y = Math.Max(_firstPickPoint.m_y, _secondPickPoint.m_y) - Height / 2;

            string strSABB = "";
            string strPath = _strPicPath.Substring(_strPicPath.LastIndexOf("\\") + 1);
            //获取当前临时的地址
            CCLISimulationAnimationManager sviewAnimationManager = _sviewControl.AnimationAPI.GetSAManager();
            if (sviewAnimationManager != null && sviewAnimationManager.GetCurrentSA() != null)
            {
                strSABB = sviewAnimationManager.GetCurrentSA().GetSAFilePath();
                if (strSABB.IndexOf("sa") >= 0)
                {
                    strSABB = strSABB.Replace("sa", "_sares");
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
                if (location == -1)
                {
                    location = strSABB.LastIndexOf("/");
                }
                strSABB = strSABB.Substring(location + 1);
                strSABB = sviewAnimationManager.GetCurrentSA().GetTempFilePath() + strSABB;
                if (!Directory.Exists(strSABB))
                {
                    Directory.CreateDirectory(strSABB);
                }
                string tempSABB = strSABB;
                tempSABB += "\\";
                tempSABB += strPath;
                if (_strPicPath != tempSABB)
                {
                    //不是库里的图片，复制到临时文件夹中
                    if (!File.Exists(tempSABB))
                    {
                        File.Copy(_strPicPath, tempSABB);
                    }
                }
                SViewControl sView = _sviewControl;
                Vector3 offset = new Vector3(0, 0, 0);
                offset.m_x = Pos_X;
                offset.m_y = Pos_Y;
                SImage mImage = sView.ModelManager.CreateImage();
                string strActionID = "IMAGE:";       //插入当前插入动画设置的id
                strActionID += strPath;
                mImage.SetName(strActionID);
                mImage.SetImagePath(_strPicPath);
                mImage.SetImageSize(offset, new Vector2(width, Height));
                mImage.SetAllowScall(true);
                mImage.SetAllowRotate(true);

                mImage.SetInTopShow(true);
                mImage.SetFixShowInScreen(true);   //这两个属性绑定当前窗口对象
                sView.ScreenUILayerManager.AddHud(mImage);


                //构造actionID为文件名.文件类型.挂载对象
                string strActionID1 = "IMAGE:";       //插入当前插入动画设置的id
                strActionID1 += strSABB.Substring(strSABB.LastIndexOf("\\") + 1);
                strActionID1 += "\\";
                strActionID1 += strPath;
                CLIAniPoint pointOffset = new CLIAniPoint();   //显示偏移位置
                pointOffset.X = Pos_X;
                pointOffset.Y = Pos_Y;
                pointOffset.Z = 0;
                CLIAniPoint pScale = new CLIAniPoint();    //缩放比例
                pScale.X = mHeight / Height;
                pScale.Y = mWidth / mHeight;
                pScale.Z = width / Height;
                sView.AnimationAPI.RecImageVisible(strActionID1, strPath, pointOffset, pScale, false, null);
            }

            Close();
        }
    }
}
