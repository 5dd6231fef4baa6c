/*
 * Creates or updates a polyline held as an SCurve, with the mode taken from the command type.
 * SetPolyLineData stores the curve the command supplies and either loads its name, color and width
 * for an update or proposes a numbered default name for creation. CreateBrokenLine checks the name
 * and width, copies name, width, style and color into the curve and passes it to the command. No
 * point-count check is made here.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using Color = System.Windows.Media.Color;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    /// <summary>
    /// GeoPolyLineControl.xaml 的交互逻辑
    /// </summary>
    public partial class GeoPolyLineControl : UserControl
    {
        SViewControl sviewControl;
        SCreateGeoCommand cmd;
        MIROVIA.SView.Base.GeometryModel.GeometryModelManager geoManager;
        /// <summary>
        /// Supplied by the command; in create mode it is cleared after each creation, so every new
        /// polyline must be supplied again.
        /// </summary>
        SCurve polyLine;

        public GeoPolyLineControl(SCreateGeoCommand _cmd, SViewControl _sviewControl)
        {
            cmd = _cmd;
            sviewControl = _sviewControl;
            geoManager = sviewControl.GetGeometryModelManager();
            InitializeComponent();
        }

       public void SetPolyLineData(SCurve polyLine)
       {
           this.polyLine = polyLine;
           //判断是更新几何数据还是创建几个数据
           if (cmd is UpdateGeoPolyLineCommand && polyLine!=null)
           {
               textPolyLineName.Text = polyLine.GetName();
               FrameColor.SelectedColor = cmd.getMediaColor(polyLine.GetColor());
               textPolyLineWidth.Text = polyLine.GetWidth().ToString();
               polyLine.SetShowPoint(true);
               btnCreatePolyLine.Content = ControlResource.FindString("UpdateGeoData");
           }
           else if (cmd is CreateGeoPolyLineCommand)
           {
               // The default name is suffixed with the number of polylines under the root.
               textPolyLineName.Text = ControlResource.FindString("BrokenLine")+geoManager.getRootChildrenCout(M3DCLI.ShapeType.CURVE_POLYLINE);
               btnCreatePolyLine.Content = ControlResource.FindString("Create");
           }
       }

        
        /// <summary>
        /// 创建折线
        /// </summary>
        private void CreateBrokenLine(object sender, RoutedEventArgs e)
        {
            // In create mode a curve must already have been supplied.
            if (polyLine == null && cmd is CreateGeoPolyLineCommand)
            {
                MessageBox.Show(ControlResource.FindString("PLSCreateTmp"));
                return;
            }
            string name = textPolyLineName.Text;
            // Any width at or below zero is rejected below.
            float width =FormatUtil.formatSize(textPolyLineWidth.Text);
            if (name.Length == 0)
            {
                MessageBox.Show(ControlResource.FindString("NameIsEmpty"));
                return;
            }
            if (width <= 0)
            {
                MessageBox.Show(ControlResource.FindString("SizeError"));
                return;
            }
            polyLine.SetName(name);
            polyLine.SetWidth(width);
            polyLine.SetLineStyle(cboxPolyLineStyle.SelectedIndex);
            Color selectedColor = FrameColor.SelectedColor.Value;
            // The command converts the WPF color into the SyriNex color type stored on the curve.
            SyriNex.Color lineColor = cmd.getSharpeColor(selectedColor);
            polyLine.SetColor(lineColor);
            if (cmd is CreateGeoPolyLineCommand)
            {
                (cmd as CreateGeoPolyLineCommand).CreateGeoPolyLine(polyLine);
                // Cleared so that a repeated click asks for a new curve instead of re-creating
                // this one.
                polyLine = null;
            }
            else if (cmd is UpdateGeoPolyLineCommand)
            {
                (cmd as UpdateGeoPolyLineCommand).UpdateGeoPolyLine(polyLine);
            }
        }

        private void ExitCmd(object sender, RoutedEventArgs e)
        {
            cmd.Close();
        }
    }
}
