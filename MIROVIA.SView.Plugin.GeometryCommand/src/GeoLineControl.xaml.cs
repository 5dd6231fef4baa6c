/*
 * Creates or edits one straight SLine, with the mode taken from the command type. SetLineData
 * fills the form: in create mode it sets a numbered default name and zero points, and in update
 * mode it copies the line's name, points, style, color and width. CreateLine parses the start and
 * end text with FormatUtil.formatVector3 and validates in a fixed order: name, malformed points,
 * missing or origin points, then width. It then either builds a new SLine, passes it to the
 * command and resets the form, or writes the values into the held line and hands it back for
 * updating.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using Color = System.Windows.Media.Color;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    /// <summary>
    /// GeoLineControl.xaml 的交互逻辑
    /// </summary>
    public partial class GeoLineControl : UserControl
    {
        SViewControl sviewControl;
        SCreateGeoCommand cmd;
        MIROVIA.SView.Base.GeometryModel.GeometryModelManager geoManager;
        /// <summary>
        /// In update mode this is the line being edited; in create mode it is replaced by the newly
        /// built line on each successful click.
        /// </summary>
        SLine sLine;

        public GeoLineControl(SCreateGeoCommand _cmd, SViewControl _sviewControl)
        {
            cmd = _cmd;
            sviewControl = _sviewControl;
            geoManager = sviewControl.GetGeometryModelManager();
            InitializeComponent();
        }

        public void SetLineData(SLine line)
        {
            sLine = line;
            //判断是更新几何数据还是创建几个数据
            if (cmd is CreateGeoLineCommand)
            {
                // The default name is suffixed with the number of plain lines under the root.
                textLineName.Text = ControlResource.FindString("Line")+geoManager.getRootChildrenCout(ShapeType.CURVE_LINE);
                btnCreateLine.Content = ControlResource.FindString("Create");
                // Both defaults are the origin, and CreateLine rejects a zero-length point, so the
                // user has to change both before creation succeeds.
                textLineStart.Text = "0,0,0";
                textLineEnd.Text= "0,0,0";
            }
            else if(cmd is UpdateGeoLineCommand && line!=null)
            {
                textLineName.Text = line.GetName();
                setLineValue(line.GetStartPoint(), 1);
                setLineValue(line.GetEndPoint(), 2);
                cboxLineStyle.SelectedIndex=line.GetStyle();
                FrameColor.SelectedColor = (cmd as UpdateGeoLineCommand).getMediaColor(line.GetColor());
                textLineWidth.Text=line.GetWidth().ToString();
                line.SetShowPoint(true);
                btnCreateLine.Content = ControlResource.FindString("UpdateGeoData");
            }
        }

        /// <summary>
        /// Writes a point as "x,y,z" using the round-trip "R" format, so parsing it back restores
        /// the same floats; for example (1.5, 0, 2) becomes "1.5,0,2". Index 1 fills the start box,
        /// index 2 fills the end box, and any other index is ignored.
        /// </summary>
        public void setLineValue(Vector3 start,int index)
        {
            string str = string.Format("{0:R}",start.m_x)+","+string.Format("{0:R}",start.m_y)+","+string.Format("{0:R}",start.m_z);
            if (index == 1)
            {
                textLineStart.Text=str;
            }
            else if (index == 2)
            {
                textLineEnd.Text=str;
            }
        }

        private void ExitCmd(object sender, RoutedEventArgs e)
        {
            cmd.Close();
        }

        /// <summary>
        /// 创建线段
        /// </summary>
         private void CreateLine(object sender, RoutedEventArgs e)
        {
            string name = textLineName.Text;
            string strStart=textLineStart.Text;
            string strEnd = textLineEnd.Text;
            Vector3 start= new Vector3();
            Vector3 end = new Vector3();
            // Return codes -2 and -1 are handled below as two different failures, each with its
            // own message; every other value is accepted.
            int flagStart=FormatUtil.formatVector3(strStart, ref start);
            int flagEnd=FormatUtil.formatVector3(strEnd, ref end);
            float width =FormatUtil.formatSize(textLineWidth.Text);

            if (name.Length == 0)
            {
                MessageBox.Show(ControlResource.FindString("NameIsEmpty"));
                return;
            }
            if (flagStart == -2)
            {
                MessageBox.Show(ControlResource.FindString("StartPosError"));
                return;
            }
            if (flagEnd == -2)
            {
                MessageBox.Show(ControlResource.FindString("EndPosError"));
                return;
            }
            // Length() is zero only at (0,0,0), so a point exactly at the origin is treated like a
            // missing one, and a line cannot start or end there.
            if (flagStart == -1 || start.Length() == 0)
            {
                MessageBox.Show(ControlResource.FindString("SelectStratPosPl"));
                return;
            }
            if (flagEnd == -1 || end.Length() == 0)
            {
                MessageBox.Show(ControlResource.FindString("SelectEndPosPl"));
                return;
            }

            if (width <= 0f)
            {
                MessageBox.Show(ControlResource.FindString("SizeError"));
                return;
            }

            // Nullable.Value throws if the color picker has no color selected.
            Color color = FrameColor.SelectedColor.Value;
            if (cmd is CreateGeoLineCommand)
            {
                sLine=new SLine();
                sLine.SetName(name);
                sLine.SetVisible(true);
                sLine.SetID(sLine.GetID());
                sLine.SetStartPoint(start);
                sLine.SetEndPoint(end);
                sLine.SetColor((cmd as CreateGeoLineCommand).getSharpeColor(color));
                sLine.SetWidth(width);
                sLine.SetStyle(cboxLineStyle.SelectedIndex);
                (cmd as CreateGeoLineCommand).CreateGeoLine(sLine);
                // The create branch of SetLineData does not use its argument, so passing null just
                // resets the form to defaults with a freshly numbered name.
                SetLineData(null);
            }
            else if (cmd is UpdateGeoLineCommand)
            {
                sLine.SetName(textLineName.Text);
                sLine.SetStartPoint(start);
                sLine.SetEndPoint(end);
                sLine.SetColor((cmd as UpdateGeoLineCommand).getSharpeColor(color));
                sLine.SetWidth(width);
                sLine.SetStyle(cboxLineStyle.SelectedIndex);
                // Turns off the point markers that SetLineData switched on for editing.
                sLine.SetShowPoint(false);
                (cmd as UpdateGeoLineCommand).UpdateGeoLine(sLine);
            }
        }



     
    }
}
