/*
 * Stamps a chosen seal image onto the screen overlay where the user touches. SetSelectItem stores
 * the seal icon picked by the caller and must run before OnExecute, which closes the command when
 * there is no view or no bitmap. On the first touch-down the icon is matched against the seal
 * manager's first-generation seals to find its file. That file is added as a scalable, rotatable
 * HUD image, and the command then closes.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Extern;
using M3DCLI;
using SyriNex;
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UnDoCLI;
using MIROVIA.SView.Base.Utils;
using System.Windows.Forms;


namespace MIROVIA.SView.Plugin.SignCommand
{
    class SignetCommand : SAsyncCommand
    {
        private SViewControl _sviewControl;
        private BitmapImage _selectImage; 

        protected override void OnAsyncExecute(string[] args)
        {
        }
        /// <summary>
        /// 保存选中印章
        /// </summary>
        /// <param name="selectItem"></param>
        public void SetSelectItem(object selectItem)
        {
            // Anything other than a BitmapImage becomes null, which makes OnExecute close the
            // command.
            _selectImage = selectItem as BitmapImage;
        }

        public override void OnExecute()
        {
            _sviewControl = GetManager().GetSView();
            if (_sviewControl == null || _selectImage == null)
            {
                Close();
                return;
            }
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            // Only touch-down acts; the method always returns false.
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
            if (_selectImage == null || _sviewControl == null)
                return;

            string strPath = FindSelectPath(_selectImage);
            // When no seal matches, nothing is placed and the command stays open.
            if (strPath == null)
                return;

            Vector3 imagePos = _sviewControl.GetNViewer().GetUILayerPickPoint(e.X, e.Y);

            SImage pImage = _sviewControl.ModelManager.CreateImage();
            string imgName = "SEAL:";
            // The name is "SEAL:" plus the file name after the last backslash, e.g.
            // "...\seals\red.png" gives "SEAL:red.png".
            imgName += strPath.Substring(strPath.LastIndexOf("\\") + 1);
            pImage.SetName(imgName);
            pImage.SetImagePath(strPath);

            //Image
            System.Drawing.Image imageFile = System.Drawing.Image.FromFile(strPath);
            // The file is read only to get its pixel width and height for the initial size.
            pImage.SetImageSize(imagePos, new Vector2(imageFile.Width, imageFile.Height));
            imageFile.Dispose();

            pImage.SetAllowScall(true); // 允许缩放
            pImage.SetAllowRotate(true); // 允许旋转
            pImage.SetInTopShow(true); // 在最上
            pImage.SetFixShowInScreen(true);
            _sviewControl.ScreenUILayerManager.AddHud(pImage);

       

            Close();
        }

        private string FindSelectPath(object selectItem)
        {
            // The comparison is by reference, so the stored icon must be the same BitmapImage
            // instance the seal manager holds; the first match's RealPath is returned, otherwise
            // null.
            foreach (var sealModel in _sviewControl.GetDesignerParameters().SealManager.FirstGeneration)
            {
                if (sealModel != null && sealModel.SealIcon == selectItem)
                {
                    var selectBit = (BitmapImage)selectItem;
                    var sealBit = (BitmapImage)sealModel.SealIcon;
                     
                     
                    return sealModel.RealPath;
                }
            }
            return null;
        }

    }
}
