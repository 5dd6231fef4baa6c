/*
 * Shows a texture settings page and, while picking is pending, reads pointer input on the view to
 * pick a model and pass its diffuse texture key to that page. OnExecute stores the view control,
 * and InitControl creates the page once, binds it to the view and to this command, and adds it to
 * a pane. OnTouchHandle tracks whether a left-button gesture is a rotation. On a release with all
 * buttons up it refreshes the view and calls OnPreSelected, which acts only while the page's
 * NeedPickTexture flag is set. SelectPicture, using GetLastModel, assigns an image chosen in a
 * file dialog as the diffuse map of the last selected model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using System.Windows.Controls;
using System.Windows.Forms;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    public class MaterialTextureCommand : SAsyncCommand
    {
        private const int MaterialTypePhong = 1;
        private const int MaterialTypePbr = 2;
        /// <summary>
        /// Passed as the two filter arguments of SelectShape in OnPreSelected.
        /// </summary>
        private const int ShapeTypeModel = 4;
        private const int ShapeTypeAll = 0;

        private SViewControl sviewControl = null;

        /// <summary>
        /// Created once and reused across executions; its NeedPickTexture flag gates picking in
        /// OnTouchHandle and OnPreSelected.
        /// </summary>
        private TextureSettingControl _textureSettingControl;
        /// <summary>
        /// Cleared on a single-touch left press and set when a single-touch release still reports
        /// the left button pressed; while it is set, a left drag does not cancel a pending pick.
        /// </summary>
        private bool _isRotationOperation;

        protected override void OnAsyncExecute(string[] args)
        {
           
        }


        /// <summary>
        ///  执行命令
        /// </summary>
        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            InitControl();
        }

        private void InitControl()
        {
            if (_textureSettingControl == null)
            {
                _textureSettingControl = new TextureSettingControl();
            }
            // Rebound on every execution so the page uses the view control fetched in the latest
            // OnExecute.
            _textureSettingControl?.SetSViewControl(sviewControl);
            _textureSettingControl?.SetCommand(this);
            AddPageToPane(_textureSettingControl, "WorkshopsPage");
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool ret = false;


            // Events that arrive before OnExecute has stored the view control are returned
            // unhandled.
            if (sviewControl == null)
            {
                return ret;
            }
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    if (e.TouchCount == 1 && e.MouseEvent.LeftButton == MouseButtonState.Pressed)
                    { 
                        _isRotationOperation = false;                     
                    }                                   
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    if (e.TouchCount == 1)
                    {
                        System.Windows.Input.MouseEventArgs mouseEvent = e.MouseEvent;
                        // Picking happens only on a release with no mouse button still down, so
                        // releasing one button while another is held does not pick.
                        if (mouseEvent.LeftButton == MouseButtonState.Released && mouseEvent.MiddleButton == MouseButtonState.Released && mouseEvent.RightButton == MouseButtonState.Released)
                        {
                            //按下----松开
                            sviewControl.Refresh();
                            OnPreSelected(sender, e);
                        }
                        if(mouseEvent.LeftButton == MouseButtonState.Pressed)
                        {
                            _isRotationOperation = true;
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    if (e.TouchCount == 1)
                    {
                        System.Windows.Input.MouseEventArgs mouseEvent = e.MouseEvent;
                        // A single-touch left drag while a pick is pending, and not marked as
                        // rotation, cancels the pick by clearing NeedPickTexture, marks the mouse
                        // event handled and returns true.
                        if (mouseEvent.LeftButton == MouseButtonState.Pressed && _textureSettingControl.NeedPickTexture && !_isRotationOperation)
                        {
                            // 单触点移动的时候进行设置

                            _textureSettingControl.NeedPickTexture = false;
                            mouseEvent.Handled = true;
                            ret = true;
                            _isRotationOperation = false;
                        }
                    }
                    break;
            }
            // True only for the move that cancels a pending pick; every other event returns false.
            return ret;
        }

        /// <summary>
        /// Returns -1 when no pick is pending or the hit model has no material, -2 when its
        /// material has no diffuse map, and 0 otherwise, including when nothing or a non-model
        /// shape is hit.
        /// </summary>
        protected int OnPreSelected(object sender, SMotionEvent e)
        {
            if (!_textureSettingControl.NeedPickTexture)
            {
                return -1;
            }
            SShape shape = null;
            ulong shapeId = sviewControl.GetNViewer().SelectShape(e.X, e.Y, ShapeTypeModel, ShapeTypeAll);
            // A shape id of 0 counts as no hit.
            if (shapeId > 0)
            {
                shape = sviewControl.NativeShapeManager.GetShape(shapeId);
            }
            if (shape != null && shape is SModel)
            {
                SModel currentModel = shape as SModel;
                SMaterial material = sviewControl.ResourceManager.GetMaterial(currentModel);
                if (material == null)
                {
                    return -1;
                }
                string texturePath;
                switch (material.GetMaterialType())
                {
                    case MaterialTypePhong:
                        STexture phongTexture = (material as SPhongMaterial).GetDiffuseMap();
                        if (phongTexture == null)
                        {
                            return -2;
                        }
                        // The page receives the texture key as its path; NeedPickTexture is not
                        // cleared here.
                        texturePath = phongTexture.GetTextureKey();
                        _textureSettingControl.SetTexturePath(texturePath);
                        break;
                    case MaterialTypePbr:
                        STexture physicsTexture = (material as SPhysicsMaterial).GetDiffuseMap();
                        if (physicsTexture == null)
                        {
                            return -2;
                        }
                        texturePath = physicsTexture.GetTextureKey();
                        _textureSettingControl.SetTexturePath(texturePath);
                        break;
                }
            }
            return 0;
        }


        /// <summary>
        ///  选择图片
        /// </summary>
        private void SelectPicture()
        {
            // Stays empty when the dialog is cancelled, and that stops the rest of the method from
            // changing anything.
            string picturePath = "";
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "图片(*.jpg;*.png;*.bmp)|*.jpg;*.png;*.bmp";
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
            {
                if (dlg.CheckFileExists)
                {
                    picturePath = dlg.FileName;
                }
            }

            // The image goes only to the last model in the selection list.
            SModel lastModel = GetLastModel();

            if (picturePath != ""&&lastModel!=null)
            {
                SMaterial material = sviewControl.ResourceManager.GetMaterial(lastModel);

                STexture diffuseMap = sviewControl.ResourceManager.GetOrCreateTexture(picturePath, STexture.TEXTURE_2D);

                if (material != null)
                {
                    // Materials of any other type keep their diffuse map, but the view is still
                    // refreshed.
                    switch (material.GetMaterialType())
                    {
                        case MaterialTypePhong:
                            (material as SPhongMaterial).SetDiffuseMap(diffuseMap);
                            break;
                        case MaterialTypePbr:
                            (material as SPhysicsMaterial).SetDiffuseMap(diffuseMap);
                            break;
                    }
                    sviewControl.Refresh(); 
                }
            }
        }


        /// <summary>
        /// 获取最近一次操作的模型
        /// </summary>
        /// <returns></returns>
        private SModel GetLastModel()
        {
            SModel shape = null;
            List<SModel> selectModels = sviewControl.Selector.GetModels();
            // Returns null for an empty selection, and SelectPicture then changes nothing.
            if (selectModels.Count > 0)
            {
                shape = selectModels.Last();
            }

            return shape;
        }
    }
}
