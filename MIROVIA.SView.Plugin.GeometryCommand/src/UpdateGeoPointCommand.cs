/*
 * Edits an existing point through GeoPointControl in the workshop pane. The first selected shape
 * is loaded if it is an SPoint. EditGeoDelegate then loads points picked in the view, and
 * UpdatePointDelegate sends drag updates straight into the panel. UpdateGeoPoint sends the point
 * to the team pane under its parent group and then refreshes the view.
 */
using System;
using System.Windows.Controls;
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using UnDoCLI;
using static MIROVIA.SView.Plugin.GeometryCommand.SCreateGeoCommand;

namespace MIROVIA.SView.Plugin.GeometryCommand{

    /// <summary>
    /// 修改点
    /// </summary>
    public class UpdateGeoPointCommand : SCreateGeoCommand
    {
        /// <summary>
        /// 控件
        /// </summary>
        private GeoPointControl _control;
        //记录记录点
        private SPoint updatePoint;
        private SPoint prePoint;
        /// <summary>
        /// The edit handler and EditType are set once per command instance here, while the drag
        /// handler is attached in OnExecute because the control exists only from then on.
        /// </summary>
        public UpdateGeoPointCommand() :base()
        {
            EditGeoDelegate += new EditGeoHandle(SelectEditGeoData);
            this.EditType = ShapeType.SHAPE_POINT;
        }
        /// <summary>
        /// The override has an empty body, so asynchronous execution does nothing for this command.
        /// </summary>
        protected override void OnAsyncExecute(String[] args) { }
        public override void OnExecute() 
        {
            base.OnExecute();
            if (this._control == null)
            {
                this._control = new GeoPointControl(this, this.sviewControl);
            }
            // Drag updates go directly to the panel's setPointValue rather than through a method
            // of this command.
            UpdatePointDelegate += new UpdatePointHandle(_control.setPointValue);//drag mode update
            this.AddPageToPane(this._control, "WorkshopsPage");//加入pane显示
            //命令在显示控件之前已发送选择的模型组，
            //所以需要捕获当前已选择模型此处显示
            var shapes = sviewControl.Selector.GetShapes();
            if (shapes != null && shapes.Count > 0)
            {
                SShape shape = shapes[0];
                if (shape != null && shape is SPoint)
                {
                    // Both fields start out referring to the same selected point.
                    prePoint = updatePoint = (SPoint)shape;
                    this._control.setPointData(updatePoint);
                }
            }
        }
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            int status = ProcessEditAndDrag(sender, e);
            if (status == 1)
                return true;
            return false;
        }
        /// <summary>
        /// 将正在编辑的模型数据更新到geomodel与view
        /// </summary>
        /// <param name="point"></param>
        public void UpdateGeoPoint(SPoint point)
        {
            // The parent must be an SGeoGroup; the pane is updated before the view refresh, the
            // reverse of the line and curve commands.
            SBaseGeoData parentData = (SGeoGroup)this.sviewControl.GetGeometryModelManager().GetGeoDataByID(point.GetParentID());
            EditObjectToPane("TeamworkPage", parentData.GetName(), "", point, (int)EditGeoControl.TabType.Edit, true);//更新时使用
            this.sviewControl.Refresh();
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
                // Only points are loaded; updatePoint keeps the point chosen at execute time.
                if (data.GetType() == ShapeType.SHAPE_POINT)
                {
                    SPoint point = (SPoint)data;
                    _control.setPointData(point);
                }
            }
        }
        public override void Close()
        {
            base.Close();
            AddPageToPane(null, "WorkshopsPage");
        }
        /// <summary>
        /// OnAddShape has an empty body, so shapes added to the selection have no effect through
        /// this listener.
        /// </summary>
        public class SelectPointListner : MIROVIA.SView.Base.Selector.Listener
        {

            public override void OnAddShape(MIROVIA.SView.Base.Selector selector, SShape shape)
            {
            }

        }
    }
}
