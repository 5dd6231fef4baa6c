/*
 * Edits an existing polyline through GeoPolyLineControl in the workshop pane. The first selected
 * curve is loaded when the command runs. EditGeoDelegate then switches the panel to polylines
 * picked in the view, and holding Ctrl during that pick enters control-point editing.
 * UpdateGeoPolyLine hides the points, refreshes the view and sends the polyline to the team pane
 * under its parent group.
 */
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using System.Windows.Controls;
using System.Windows.Forms;
using static MIROVIA.SView.Plugin.GeometryCommand.SCreateGeoCommand;

namespace MIROVIA.SView.Plugin.GeometryCommand{

    class UpdateGeoPolyLineCommand : SCreateGeoCommand
    {
        /// <summary>
        /// 控件
        /// </summary>
        private GeoPolyLineControl _control;
        private SCurve polyline;
        public override void OnExecute() 
        {
            base.OnExecute();
            if (this._control == null)
            {
               this._control = new GeoPolyLineControl(this, this.sviewControl);
            }
            this.EditType = ShapeType.CURVE_POLYLINE;
            this.AddPageToPane(this._control, "WorkshopsPage");//加入pane显示
            // The edit handler is attached after the page is shown, and it is attached on every
            // execute.
            this.EditGeoDelegate += new EditGeoHandle(SelectEditGeoData);
            //命令在显示控件之前已发送选择的模型组，
            //所以需要捕获当前已选择模型此处显示
            var shapes = sviewControl.Selector.GetShapes();
            if (shapes != null && shapes.Count > 0)
            {
                SShape shape = shapes[0];
                // The initial selection accepts any SCurve without checking its curve type, while
                // later picks must be CURVE_POLYLINE.
                if (shape != null && shape is SCurve)
                {
                    polyline = (SCurve)shape;
                    this._control.SetPolyLineData(polyline);
                }
            }

        }
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            int status = ProcessEditAndDrag(sender, e);
            if (status == 1)return true;
            return false;
        }
        /// <summary>
        /// 更新线段于geomodel，并刷新view
        /// </summary>
        /// <param name="polyLine"></param>
        public void UpdateGeoPolyLine(SCurve polyLine)
        {
            // Points are hidden before the refresh so the refreshed view does not draw them.
            polyLine.SetShowPoint(false);
            sviewControl.Refresh();
            SBaseGeoData parentData = (SGeoGroup)this.sviewControl.GetGeometryModelManager().GetGeoDataByID(polyLine.GetParentID());
            EditObjectToPane("TeamworkPage", parentData.GetName(), "", polyLine, (int)EditGeoControl.TabType.Edit, true);//更新时使用

        }
        /// <summary>
        /// 选择编辑数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="pos"></param>
        private void SelectEditGeoData(SBaseGeoData data, Vector3 pos)
        {
            if (data != null && _control != null)
            {
                if (data.GetType() == ShapeType.CURVE_POLYLINE)
                {
                    // The previously edited polyline hides its points, so only the current one
                    // shows them.
                    if(polyline!=null)
                    polyline.SetShowPoint(false);
                    polyline = (SCurve)data;
                    _control.SetPolyLineData((SCurve)data);
                    // The equality test means Ctrl held alone.
                    if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
                    {
                        //从图上选择的线,进入控制点编辑模式
                        polyline.EditControlPoint();
                    }
                }
            }
        }
        public override void Close()
        {
            base.Close();
            // The last edited polyline hides its points before the pane is emptied.
            if (polyline != null)
                polyline.SetShowPoint(false);
            AddPageToPane(null, "WorkshopsPage");
        }
    }
}
