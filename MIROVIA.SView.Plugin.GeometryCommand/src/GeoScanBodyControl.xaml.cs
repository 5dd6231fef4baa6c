/*
 * Provides the panel that builds a scan body with a pipe radius along a line, polyline or NURBS
 * path, or edits an existing one, depending on whether the owning command is a
 * CreateGeoScanBodyCommand or an UpdateGeoScanBodyCommand. In create mode the user picks a path
 * type and then a path from the geometry model. Picking the path lazily creates the ScanBody, and
 * the create button copies radius, color, model flag and path points into it before handing it to
 * the command. In update mode SetScanBodyData loads the body and draws a red preview curve named
 * "geoController" from its points, and the button then uses that preview as the path. A
 * GeoListener registered with the view's selector drives the same combo boxes when shapes are
 * picked in the view. Both the listener and the preview have to be removed when the panel closes.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.GeometryModel;
using M3DCLI;
using SyriNex;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    /// <summary>
    /// GeoScanBodyControl.xaml 的交互逻辑
    /// </summary>
    public partial class GeoScanBodyControl : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// view控件
        /// </summary>
        SViewControl sviewControl;
        /// <summary>
        /// 父命令
        /// </summary>
        SCreateGeoCommand cmd;
        /// <summary>
        /// geomodel模型管理
        /// </summary>
        GeometryModelManager geoManager;
        /// <summary>
        /// path数据
        /// </summary>
        List<Object> datas;
        /// <summary>
        /// 扫描体
        /// </summary>
        ScanBody scanBody;
        /// <summary>
        /// 扫描路径
        /// </summary>
        SBaseGeoData geoPath;
        /// <summary>
        /// 修改时扫描路径
        /// </summary>
        public SBaseGeoData geoController;
        /// <summary>
        /// Selector listener created in the constructor; Close_ScanningBody removes and nulls it,
        /// and UpdateGeoScanBodyCommand.Close reads it to remove it from the selector.
        /// </summary>
        public GeoListener listener;
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="_cmd"></param>
        /// <param name="_sviewControl"></param>
        public GeoScanBodyControl(SCreateGeoCommand _cmd, SViewControl _sviewControl)
        {
            this.cmd = _cmd;
            sviewControl = _sviewControl;
            // geoManager is fetched before InitializeComponent, so it is already set if a combo
            // selection handler runs while the XAML loads.
            geoManager = sviewControl.GetGeometryModelManager();
            InitializeComponent();
            listener = new GeoListener(this);
            // From here on each shape added to the view's selection reaches
            // GeoListener.OnAddShape, until the listener is removed on close.
            sviewControl.Selector.AddListener(listener);
        }
        /// <summary>
        /// 修改时初始化attribute
        /// </summary>
        /// <param name="body"></param>
        public void SetScanBodyData(ScanBody body)
        {
            // The edit branch runs only for a non-null body under an update command; under a
            // create command a body picked in the view takes the else branch, which just resets
            // the button text and the default name.
            if (body != null && cmd is UpdateGeoScanBodyCommand)
            {
                scanBody = body;
                textScanName.Text = scanBody.GetName();
                textBodySize.Text = body.GetPipeRadiu().ToString();
                btnCreateScanBody.Content = MIROVIA.SView.Base.Utils.ControlResource.FindString("UpdateGeoData");
                FrameColor.SelectedColor = ((UpdateGeoScanBodyCommand)cmd).getMediaColor(scanBody.GetColor());
                ArrayList pointList = body.GetPointList();
                // Preview color is opaque red (RGBA 1, 0, 0, 1).
                SyriNex.Color geoColor = new SyriNex.Color(1.0f, 0.0f, 0.0f, 1.0f);
                // Any earlier preview is removed first, so selecting another body does not leave
                // the previous curve in the model.
                if (geoController != null)
                {
                    sviewControl.GetGeometryModelManager().RemoveGeoData(geoController);
                    geoController = null;
                }
                // A hidden body gets no preview and geoController stays null, so the update button
                // then does nothing because CreateScanBody returns on a null path.
                if (body.Visible())
                {
                    //根据path构建元素
                    switch (body.GetPathType())
                    {
                        // A line preview takes exactly the first two entries of the body's point
                        // list as start and end.
                        case ShapeType.CURVE_LINE:
                            geoController = new SLine();
                            //设置名称
                            geoController.SetName("geoController");
                            //设置线段渲染类型

                            ((SLine)geoController).SetStyle(0);
                            //设置可见性
                            geoController.SetVisible(true);
                            ((SLine)geoController).SetColor(geoColor);
                            ((SLine)geoController).SetSetSelectable(true);
                            ((SLine)geoController).SetStartPoint((Vector3)pointList[0]);
                            ((SLine)geoController).SetEndPoint((Vector3)pointList[1]);
                            ((SLine)geoController).SetFrontAway(true);
                            sviewControl.GetGeometryModelManager().AddGeoData(geoController);
                            break;
                        case ShapeType.CURVE_POLYLINE:
                            geoController = new SCurve(ShapeType.CURVE_POLYLINE);
                            //设置名称
                            geoController.SetName("geoController");
                            ((SCurve)geoController).SetWidth(1f);
                            geoController.SetID(geoController.GetID());
                            ((SCurve)geoController).SetVisible(true);
                            ((SCurve)geoController).SetColor(geoColor);
                            ((SCurve)geoController).SetLineStyle(0);
                            ((SCurve)geoController).SetFrontAway(true);
                            // The polyline preview copies every stored point in list order.
                            foreach (Vector3 ver in pointList)
                            {
                                ((SCurve)geoController).AddPoint(ver);
                            }
                            sviewControl.GetGeometryModelManager().AddGeoData(geoController);
                            break;
                        case ShapeType.CURVE_NURBSCURVE:
                            geoController = new SCurve(ShapeType.CURVE_NURBSCURVE);
                            //设置名称
                            geoController.SetName("geoController");
                            ((SCurve)geoController).SetWidth(1f);
                            geoController.SetID(geoController.GetID());
                            ((SCurve)geoController).SetVisible(true);
                            ((SCurve)geoController).SetColor(geoColor);
                            ((SCurve)geoController).SetLineStyle(0);
                            // The NURBS preview adds the stored points first and calls
                            // MakeCurveLine only after all of them are in.
                            foreach (Vector3 ver in pointList)
                            {
                                ((SCurve)geoController).AddPoint(ver);
                            }
                            ((SCurve)geoController).SetFrontAway(true);
                            ((SCurve)geoController).MakeCurveLine();
                            sviewControl.GetGeometryModelManager().AddGeoData(geoController);
                            break;
                    }
                }
            }
            else if (cmd is CreateGeoScanBodyCommand)
            {
                btnCreateScanBody.Content = MIROVIA.SView.Base.Utils.ControlResource.FindString("Create");
                //创建时，显示默认扫描体名。
                textScanName.Text = MIROVIA.SView.Base.Utils.ControlResource.FindString("ScanningBody") + geoManager.getRootChildrenCout(ShapeType.SHAPE_SCANNINGBODY);
            }
        }
        /// <summary>
        /// 扫描路径选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScanningType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The handler can fire before comboScanObj exists, so it does nothing until the path
            // combo is there to fill.
            if (comboScanObj == null)
                return;
            int index = combScannType.SelectedIndex;
            ScanningType(index);
        }
        /// <summary>
        /// geomodel中选择path
        /// </summary>
        /// <param name="index"></param>
        private void ScanningType(int index)
        {
            // Index 0, 1 and 2 map to line, polyline and NURBS curves; any other index keeps the
            // previous datas list.
            if (index == 0)
            {
                datas = geoManager.GetGeoData((int)ShapeType.CURVE_LINE);
            }
            else if (index == 1)
            {
                datas = geoManager.GetGeoData((int)ShapeType.CURVE_POLYLINE);
            }
            else if (index == 2)
            {
                datas = geoManager.GetGeoData((int)ShapeType.CURVE_NURBSCURVE);
            }
            // The path combo is rebuilt from datas in order, so a combo position equals the datas
            // index that CreateScanningBody and GeoListener rely on.
            comboScanObj.Items.Clear();
            if (datas != null && datas.Count > 0)
            {
                foreach (SBaseGeoData data in datas)
                {
                    comboScanObj.Items.Insert(comboScanObj.Items.Count, data.GetName());
                }
            }
        }
        /// <summary>
        /// 根据所选path生成扫描体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScanObj_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string bodyName = textScanName.Text;
            // An empty name stops here before any body is created.
            if (bodyName.Length == 0)
            {
                MessageBox.Show(MIROVIA.SView.Base.Utils.ControlResource.FindString("NameIsEmpty"));
                return;
            }
            // The body is created only once and reused on later path changes; its path points are
            // filled in only when the button calls CreateScanBody.
            if (scanBody == null)
                scanBody = sviewControl.GetGeometryModelManager().CreateScanBody(bodyName);
        }
        /// <summary>
        /// 创建扫描体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CreateScanningBody(object sender, RoutedEventArgs e)
        {
            if (cmd is CreateGeoScanBodyCommand)
            {
                int index = comboScanObj.SelectedIndex;
                // Needs a chosen path; index -1 or an empty list shows the select-path message
                // instead.
                if (datas != null && datas.Count > 0 && index >= 0)
                {
                    //获取path点集
                    geoPath = (SBaseGeoData)datas.ElementAt(index);
                    CreateScanBody(geoPath);
                }
                else
                {
                    MessageBox.Show(MIROVIA.SView.Base.Utils.ControlResource.FindString("PLSSelectPath"));
                }
            }
            else if (cmd is UpdateGeoScanBodyCommand)
            {
                // Update mode sweeps along the preview curve built in SetScanBodyData rather than
                // a path picked from the combo.
                CreateScanBody(geoController);
            }
        }
        /// <summary>
        /// 关闭创建扫描体页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close_ScanningBody(object sender, RoutedEventArgs e)
        {
            // The listener is detached before the preview is removed and the command closed, so no
            // selection event reaches the panel while it shuts down.
            sviewControl.Selector.RemoveListener(listener);
            listener = null;
            if (geoController != null)
            {
                sviewControl.GetGeometryModelManager().RemoveGeoData(geoController);
                geoController = null;
            }
            cmd.Close();
        }
        public void CreateScanBody(SBaseGeoData path)
        {
            // A null path is ignored silently; a missing scanBody means no path was picked yet, so
            // the user is asked to pick one.
            if (path == null) return;
            if (scanBody == null)
            {
                MessageBox.Show(MIROVIA.SView.Base.Utils.ControlResource.FindString("PLSSelectBodyPath"));
                return;
            }
            // The radius text is parsed by FormatUtil; zero or negative results are rejected with
            // the size message.
            double size = FormatUtil.formatDoubleSize(textBodySize.Text);
            if (size <= 0)
            {
                MessageBox.Show(MIROVIA.SView.Base.Utils.ControlResource.FindString("SizeError"));
                return;
            }
            System.Windows.Media.Color mediaColor = FrameColor.SelectedColor.Value;
            SyriNex.Color color = cmd.getSharpeColor(mediaColor);
            //是否作为模型
            bool isModel = combSaveAsModel.SelectedIndex == 0;
            scanBody.SetPipeRadius(size);
            scanBody.SetColor(color);
            scanBody.SetIsSaveModel(isModel);
            ArrayList pointList = null;
            // This GetType is the geometry's own method returning a ShapeType; any other type
            // leaves pointList null, so nothing is written to the body.
            switch (path.GetType())
            {
                case ShapeType.CURVE_LINE:
                    pointList = new ArrayList();
                    pointList.Add(((SLine)path).GetStartPoint());
                    pointList.Add(((SLine)path).GetEndPoint());
                    scanBody.SetPathType(ShapeType.CURVE_LINE);
                    break;
                case ShapeType.CURVE_POLYLINE:
                    pointList = ((SCurve)path).GetPointList();
                    scanBody.SetPathType(ShapeType.CURVE_POLYLINE);
                    break;
                case ShapeType.CURVE_NURBSCURVE:
                    pointList = ((SCurve)path).GetPointList();
                    scanBody.SetPathType(ShapeType.CURVE_NURBSCURVE);
                    // Only NURBS paths set a pipe tolerance, 0.01.
                    scanBody.SetPipeTolerance(0.01);
                    break;
            }
            if (pointList != null && pointList.Count > 0)
            {
                // Old points are cleared before adding, so updating replaces the path rather than
                // extending it.
                scanBody.RemovePoints();
                scanBody.addPoints(pointList);
                if (cmd is CreateGeoScanBodyCommand)
                {
                    ((CreateGeoScanBodyCommand)cmd).CreateScanBody(scanBody);
                    // The combo index is reset before scanBody is cleared, so if the selection
                    // handler runs here it still sees a body and does not create another; the next
                    // path pick then creates a fresh body.
                    comboScanObj.SelectedIndex = -1;
                    scanBody = null;
                }
                else if (cmd is UpdateGeoScanBodyCommand)
                {
                    ((UpdateGeoScanBodyCommand)cmd).UpdateScanBodyt(scanBody);
                    // After an update the preview curve is removed from the model and both
                    // references are dropped.
                    sviewControl.GetGeometryModelManager().RemoveGeoData(geoController);
                    geoController = null;
                    scanBody = null;
                }
            }
        }
        /// <summary>
        /// Turns view selection into panel input: picking a scan body loads it, and picking a line
        /// or curve selects the matching path type and path in the combos.
        /// </summary>
        public class GeoListener : Base.Selector.Listener
        {
            private GeoScanBodyControl control;
            public GeoListener(GeoScanBodyControl ctl)
            {
                control = ctl;
            }
            public override void OnAddShape(Base.Selector selector, SShape shape)
            {
                //如果选中扫描体则初始化扫描体参数
                if (shape is ScanBody)
                {
                    control.SetScanBodyData((ScanBody)shape);
                    return;
                }
                //设置扫描路径类型
                if (shape is SLine)
                {
                    // Setting combScannType also fires ScanningType_SelectionChanged, but
                    // ScanningType is still called below so datas is refreshed even when the index
                    // did not change.
                    control.combScannType.SelectedIndex = 0;
                }
                else if (shape is SCurve)
                {
                    SCurve curve = (SCurve)shape;
                    if (curve.GetType() == ShapeType.CURVE_POLYLINE)
                    {
                        control.combScannType.SelectedIndex = 1;
                    }
                    else if (curve.GetType() == ShapeType.CURVE_NURBSCURVE)
                    {
                        control.combScannType.SelectedIndex = 2;
                    }
                }
                // Example: picking a polyline sets index 1 and datas becomes all polylines; if it
                // is the third one, comboScanObj index becomes 2, which fires
                // ScanObj_SelectionChanged and creates the body.
                int index = control.combScannType.SelectedIndex;
                control.ScanningType(index);
                if (control.datas == null)
                    return;
                //设置扫描路径名称
                for (int i = 0; i < control.datas.Count; i++)
                {
                    object data = control.datas.ElementAt(i);
                    if (data != null && data is SBaseGeoData)
                    {
                        // Paths are matched by ID, so a shape that is not in the current datas
                        // list leaves the path combo unchanged.
                        if (((SBaseGeoData)data).GetID().Equals(shape.GetID()))
                        {
                            control.comboScanObj.SelectedIndex = i;
                            return;
                        }
                    }
                }
            }
        }
    }
}
