using System.Windows;
using System.Windows.Input;
using MIROVIA.SView.Base;
using M3DCLI;

namespace MIROVIA.SView.Plugin.MaterialEditorCommand
{
    /// <summary>
    /// 材质库：在WorkshopsPage中显示材质库面板（模型材质、模板材质及分类），
    /// 面板打开“拾取模型材质”时，单击模型选中其材质。再次执行命令关闭面板。
    /// </summary>
    public class MaterialLibraryCommand : SAsyncCommand
    {
        private const int ShapeTypeModel = 4;
        private const int ShapeTypeAll = 0;

        private SViewControl sviewControl = null;

        /// <summary>
        /// 材质库按钮是否按下（由工具条在命令开始时设置）
        /// </summary>
        public bool materialLibraryCommandOpened = true;

        /// <summary>
        /// 材质库面板
        /// </summary>
        public MaterialLibraryDlg MaterialLibraryDlg { get; private set; }

        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            sviewControl = GetManager().GetSView();
            if (!materialLibraryCommandOpened)
            {
                Close();
                return;
            }
            InitControl();
        }

        public override void Close()
        {
            base.Close();
            if (MaterialLibraryDlg != null)
            {
                MaterialLibraryDlg.NeedPickModelMaterial = false;
            }
            AddPageToPane(null, "WorkshopsPage");
        }

        private void InitControl()
        {
            //材质缩略图由隐藏的预览窗口生成，加载完成后窗口自行隐藏
            TempSViewControlWindow tempSView = sviewControl.MateriaLibrarylControl as TempSViewControlWindow;
            if (tempSView == null)
            {
                tempSView = new TempSViewControlWindow(sviewControl);
                sviewControl.MateriaLibrarylControl = tempSView;
                tempSView.ShowInTaskbar = false;
                tempSView.Show();
            }
            else
            {
                tempSView.InitControl();
            }

            if (MaterialLibraryDlg == null)
            {
                MaterialLibraryDlg = new MaterialLibraryDlg();
            }
            MaterialLibraryDlg.SetSViewControl(sviewControl);
            MaterialLibraryDlg.InitControl(tempSView.dataCollection, tempSView.dataTemplateMaterialCollection);
            AddPageToPane(MaterialLibraryDlg, "WorkshopsPage");
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            if (sviewControl == null || MaterialLibraryDlg == null || !MaterialLibraryDlg.NeedPickModelMaterial)
            {
                return false;
            }
            if (e.EventType == SMotionEvent.TOUCH_MASK.TOUCH_UP && e.TouchCount == 1)
            {
                MouseEventArgs mouseEvent = e.MouseEvent;
                if (mouseEvent.LeftButton == MouseButtonState.Released && mouseEvent.MiddleButton == MouseButtonState.Released && mouseEvent.RightButton == MouseButtonState.Released)
                {
                    OnPreSelected(sender, e);
                }
            }
            return false;
        }

        protected int OnPreSelected(object sender, SMotionEvent e)
        {
            SShape shape = null;
            ulong shapeId = sviewControl.GetNViewer().SelectShape(e.X, e.Y, ShapeTypeModel, ShapeTypeAll);
            if (shapeId > 0)
            {
                shape = sviewControl.NativeShapeManager.GetShape(shapeId);
            }
            if (shape is SModel)
            {
                SMaterial material = sviewControl.ResourceManager.GetMaterial(shape as SModel);
                MaterialLibraryDlg.SetPickedModelMaterial(material);
                return 0;
            }
            return -1;
        }
    }
}
