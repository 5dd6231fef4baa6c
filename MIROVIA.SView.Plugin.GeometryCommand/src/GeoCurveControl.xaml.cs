/*
 * Edits a single SCurve for either creating or updating it, with the mode decided by whether cmd
 * is a CreateGeoCurveCommand or an UpdateGeoCurveCommand. The command supplies the curve through
 * SetCurveData, which in update mode loads its name, color and width into the form, and in create
 * mode proposes a default name. The create button checks the name, width and point count, writes
 * the form values into the curve and passes it to the command. In create mode the field is then
 * cleared, so the next click needs a new curve.
 */
using System;
using System.Linq;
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
    /// GeoCurveControl.xaml 的交互逻辑
    /// </summary>
    public partial class GeoCurveControl : UserControl
    {
        SViewControl sviewControl;
        SCreateGeoCommand cmd;
        MIROVIA.SView.Base.GeometryModel.GeometryModelManager geoManager;
        SCurve curve;

        public GeoCurveControl(SCreateGeoCommand _cmd, SViewControl _sviewControl)
        {
            cmd = _cmd;
            sviewControl = _sviewControl;
            geoManager = sviewControl.GetGeometryModelManager();
            InitializeComponent();
        }

        public void SetCurveData(SCurve curve)
        {
            this.curve = curve;
            // The update branch needs a non-null curve and turns its point display on while it is
            // being edited.
            if (cmd is UpdateGeoCurveCommand && curve!=null)
            {
                textCurveName.Text = curve.GetName();
                FrameColor.SelectedColor = cmd.getMediaColor(curve.GetColor());
                textCurveWidth.Text = curve.GetWidth().ToString();
                curve.SetShowPoint(true);
                btnCreateCurve.Content = ControlResource.FindString("UpdateGeoData");
            }
            else if (cmd is CreateGeoCurveCommand)
            {
                // The default name is the resource text followed by the number of NURBS curves
                // under the root, so with three such curves the suffix is 3.
                textCurveName.Text = ControlResource.FindString("CreateGeoCurve") + geoManager.getRootChildrenCout(M3DCLI.ShapeType.CURVE_NURBSCURVE);
                btnCreateCurve.Content = ControlResource.FindString("Create");
            }
        }

        private void CreateCurve(object sender, RoutedEventArgs e)
        {
            // In create mode a curve has to have been supplied before this button can do anything.
            if (curve == null && cmd is CreateGeoCurveCommand)
            {
                MessageBox.Show(ControlResource.FindString("PLSCreateTmp"));
                return;
            }
            string name = textCurveName.Text;
            // Any width at or below zero is rejected below.
            float width = FormatUtil.formatSize(textCurveWidth.Text);
            if (name.Length == 0)
            {
                MessageBox.Show(ControlResource.FindString("NameIsEmpty"));
                return;
            }
            if (width <= 0f)
            {
                MessageBox.Show(ControlResource.FindString("SizeError"));
                return;
            }
            // In create mode, a curve with two or fewer points is rejected. The temporary curve is
            // removed from the manager, the preview is reset through InitPreLine and the view is
            // refreshed, so the user starts over.
            if (curve.GetPointList().Count <= 2 && cmd is CreateGeoCurveCommand)
            {
                this.sviewControl.GetGeometryModelManager().RemoveGeoData(this.curve);
                (cmd as CreateGeoCurveCommand).InitPreLine();
                this.sviewControl.Refresh();
                MessageBox.Show(ControlResource.FindString("PolyLineSizeError"));
                return;
            }

            curve.SetName(name);
            curve.SetWidth(width);
            // The line style is stored as the combo box's index.
            curve.SetLineStyle(cboxCurveStyle.SelectedIndex);
            // Nullable.Value throws if the color picker has no color selected.
            Color color = FrameColor.SelectedColor.Value;
            curve.SetColor(cmd.getSharpeColor(color));
           
            if (cmd is CreateGeoCurveCommand)
            {
                (cmd as CreateGeoCurveCommand).CreateGeoCurve(curve);
                // Clearing the field makes the next click demand a new curve.
                curve = null;
            }
            else if (cmd is UpdateGeoCurveCommand)
            {
                (cmd as UpdateGeoCurveCommand).UpdateGeoCurve(curve);
            }
        }

        private void ExitCmd(object sender, RoutedEventArgs e)
        {
            cmd.Close();
        }
    }
}
