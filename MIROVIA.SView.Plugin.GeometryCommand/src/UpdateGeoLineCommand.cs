/*
 * Edits an existing straight line through GeoLineControl in the workshop pane. The first shape of
 * the current selection is loaded if it is an SLine. After that, EditGeoDelegate switches the
 * panel to lines picked in the view, and UpdateLineDelegate copies endpoints into the panel while
 * a line is being dragged. UpdateGeoLine refreshes the view and sends the line to the team pane
 * under its parent group.
 */
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using System.Windows.Controls;
using static MIROVIA.SView.Plugin.GeometryCommand.SCreateGeoCommand;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    /// <summary>
    /// 线
    /// </summary>
    public class UpdateGeoLineCommand : SCreateGeoCommand
    {
        /// <summary>
        /// 控件
        /// </summary>
        private GeoLineControl _control;
        private SLine sLine;
        public override void OnExecute() 
        {
            base.OnExecute();
            if (this._control == null)
            {
                this._control = new GeoLineControl(this, this.sviewControl);
            }
            // Drag updates from the base arrive here so the panel's coordinates follow the line
            // while it moves.
            UpdateLineDelegate += new UpdateLineHandle(UpdateLineData);
            EditGeoDelegate += new EditGeoHandle(SelectEditGeoData); 
            this.EditType = ShapeType.CURVE_LINE;
            this.AddPageToPane(this._control, "WorkshopsPage");//加入pane显示
            //命令在显示控件之前已发送选择的模型组
            //所以需要捕获当前已选择模型此处显示
            var shapes = sviewControl.Selector.GetShapes();
            if (shapes != null && shapes.Count > 0)
            {
                // Only the first selected shape is considered; any other selected shapes are
                // ignored.
                SShape shape = shapes[0];
                if (shape != null && shape is SLine)
                {
                    sLine = (SLine)shape;
                    this._control.SetLineData(sLine);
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
        /// 将正在编辑的模型数据更新到geomodel与view
        /// </summary>
        /// <param name="line"></param>
        public void UpdateGeoLine(SLine line)
        {
            // Unlike the curve commands, this does not hide the line's points before refreshing.
            this.sviewControl.Refresh();
            // The parent ID must resolve to an SGeoGroup, whose name labels the edit entry.
            SBaseGeoData parentData = (SGeoGroup)this.sviewControl.GetGeometryModelManager().GetGeoDataByID(line.GetParentID());
            EditObjectToPane("TeamworkPage", parentData.GetName(), "", line, (int)EditGeoControl.TabType.Edit, true);//更新时使用

        }
        /// <summary>
        /// 拖动模型事调用方法，用于刷新面板数据
        /// </summary>
        /// <param name="sline"></param>
        private void UpdateLineData(SLine sline)
        {
            // 更改编辑数据
            _control.setLineValue(sline.GetStartPoint(), 1);
            // Slot 1 of the panel holds the start point and slot 2 the end point.
            _control.setLineValue(sline.GetEndPoint(), 2);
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
                if (data.GetType() == ShapeType.CURVE_LINE)
                {
                    // The previously edited line hides its points before the new one takes over.
                    if (sLine != null)
                    sLine.SetShowPoint(false);
                    sLine = (SLine)data;
                    _control.SetLineData(sLine);
                }
            }
        }
        public override void Close()
        {
            base.Close();
            if (sLine != null)
                sLine.SetShowPoint(false);
            AddPageToPane(null, "WorkshopsPage");//命令结束后应该隐藏页面
        }
    }
}
