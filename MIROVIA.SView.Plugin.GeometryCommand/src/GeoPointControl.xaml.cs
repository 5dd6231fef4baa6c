/*
 * Panel that creates a new point or edits an existing one, with the mode decided by the runtime
 * type of the command passed in. setPointData fills the fields for that mode, and CreatePoint
 * validates the inputs. CreatePoint then builds or changes an SPoint and hands it to the command.
 * After a create, the form resets itself for the next point, while an update keeps working on the
 * same SPoint. setPointValue writes coordinates in the same comma format that
 * FormatUtil.formatVector3 reads back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Base;
using SyriNex;
using MIROVIA.SView.Base.GeometryModel;
using M3DCLI;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    /// <summary>
    /// GeoPointControl.xaml 的交互逻辑
    /// </summary>
    public partial class GeoPointControl : UserControl
    {
        private SViewControl sviewControl;
        private SCreateGeoCommand cmd;
        private GeometryModelManager geoManager;
        /// <summary>
        /// Holds the point being edited in update mode, or the last point created in create mode.
        /// </summary>
        private SPoint sPoint;

        public GeoPointControl(SCreateGeoCommand _cmd, SViewControl _sviewControl)
        {
            this.cmd = _cmd;
            this.sviewControl = _sviewControl;
            this.geoManager = sviewControl.GetGeometryModelManager();
            InitializeComponent();
        }

        /// <summary>
        /// 设置输出数据
        /// </summary>
        /// <param name="point">点数据</param>
        public void setPointData(SPoint point)
        {
            sPoint = point;
            if (cmd is CreateGeoPointCommand)
            {
                // Appends the current number of root point shapes to the localized default name.
                textPointName.Text = ControlResource.FindString("CreateGeoPoint") + geoManager.getRootChildrenCout(ShapeType.SHAPE_POINT);
                btnCreatePoint.Content = ControlResource.FindString("Create");
                textPointCoordinates.Text = "0,0,0";
                textPointSize.Text = "1.0";
            }
            else if(cmd is UpdateGeoPointCommand)
            {
                this.textPointName.Text = point.GetName();
                // Update mode needs the existing point here, because CreatePoint later changes
                // this same object instead of making a new one.
                this.setPointValue(point.GetPoint());
                this.textPointSize.Text = point.GetSize().ToString();
                colorPicker.SelectedColor = ((UpdateGeoPointCommand)cmd).getMediaColor(point.GetColor());
                btnCreatePoint.Content = ControlResource.FindString("UpdateGeoData");
            }
        }

        /// <summary>
        /// 校验输入数据并创建或更新点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CreatePoint(object sender, RoutedEventArgs e)
        {
            // Lowercasing only feeds the empty check; the name stored on the point is the
            // unmodified text.
            string _name = textPointName.Text.ToLower();
            string _pos = textPointCoordinates.Text;
            Vector3 _vec = new Vector3();
            int _isVector = FormatUtil.formatVector3(_pos, ref _vec);
            float _size = FormatUtil.formatSize(textPointSize.Text);
             
            if (_name.Length == 0)
            {
                MessageBox.Show(ControlResource.FindString("NameIsEmpty"));
                return;
            }
            else if (_isVector == -1 || _vec.Length() == 0)
            {
                MessageBox.Show(ControlResource.FindString("SelectPosPl"));
                return;
            }
            else if (_isVector == -2)
            {
                MessageBox.Show(ControlResource.FindString("FormatEror"));
                return;
            }
            else if (_size <= 0)
            {
                MessageBox.Show(ControlResource.FindString("SizeError"));
                return;
            }
            else if (_size > 30)
            {
                MessageBox.Show(ControlResource.FindString("SuggestSize"));
                return;
            }

            System.Windows.Media.Color _color = colorPicker.SelectedColor.Value;
            int _style = 0;
            if (cmd is CreateGeoPointCommand)
            {
                sPoint = new SPoint();
                sPoint.SetVisible(true);
                sPoint.SetID(sPoint.GetID());
                sPoint.SetSize(_size);
                sPoint.SetName(textPointName.Text);
                sPoint.SetPoint(_vec);
                sPoint.SetColor(cmd.getSharpeColor(_color));
                sPoint.SetStyle(_style);
                sPoint.SetSetSelectable(true);
                ((CreateGeoPointCommand)cmd).CreateGeoPoint(sPoint);
                // Refills the fields with defaults so that the name picks up the new point count.
                this.setPointData(null);
            }
            else if (cmd is UpdateGeoPointCommand)
            {
                // Changes the SPoint supplied earlier through setPointData; visibility, ID and
                // selectability are left as they were.
                sPoint.SetSize(_size);
                sPoint.SetName(textPointName.Text);
                sPoint.SetPoint(_vec);
                sPoint.SetColor(((UpdateGeoPointCommand)cmd).getSharpeColor(_color));
                sPoint.SetStyle(_style);
                ((UpdateGeoPointCommand)cmd).UpdateGeoPoint(sPoint);
            }
        }

        /// <summary>
        /// 退出命令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExitCmd(object sender, RoutedEventArgs e)
        {
            cmd.Close();
        }

        public void setPointValue(Vector3 pos)
        {
            // The "R" round-trip format keeps enough digits for formatVector3 to parse back the
            // same values.
            textPointCoordinates.Text = string.Format("{0:R}", pos.m_x) + "," + string.Format("{0:R}", pos.m_y) + "," + string.Format("{0:R}", pos.m_z);
        }
    }
}
