/*
 * Edits an existing NURBS curve. It shows GeoCurveControl in the workshop pane and fills it from
 * the curve that was already selected when the command started. When the base class later reports
 * another NURBS curve through EditGeoDelegate, the panel switches to that curve. Touch events go
 * to the base drag and edit handling, and UpdateGeoCurve pushes the edited curve to the team pane
 * under its parent group.
 */
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using System.Windows.Controls;
using System.Windows.Forms;
using static MIROVIA.SView.Plugin.GeometryCommand.SCreateGeoCommand;

namespace MIROVIA.SView.Plugin.GeometryCommand{

    internal class UpdateGeoCurveCommand : SCreateGeoCommand
    {
        /// <summary>
        /// 控件
        /// </summary>
        private GeoCurveControl _control;
        private SCurve sSCurve;
        public override void OnExecute()
        {
            base.OnExecute();
            // The control is built on the first execute and reused afterwards.
            if (this._control == null)
            {
                this._control = new GeoCurveControl(this, this.sviewControl);
            }
            EditGeoDelegate += new EditGeoHandle(SelectEditGeoData); 
            this.EditType = ShapeType.CURVE_NURBSCURVE;
            this.AddPageToPane(this._control, "WorkshopsPage");//加入pane显示
            //命令在显示控件之前已发送选择的模型组
            //所以需要捕获当前已选择模型
            if(selectShape!=null&&selectShape is SCurve)
            {
                // selectShape is set by the base before the control is shown, so a curve picked
                // before the command started is loaded here.
                sSCurve= (SCurve)selectShape;
                this._control.SetCurveData(sSCurve);
            }
            
        }
        public override bool OnTouchHandle(object sender,SMotionEvent e)
        {
            int status = ProcessEditAndDrag(sender, e);
            // Returns true only when ProcessEditAndDrag reports status 1.
            if (status == 1)
                return true;
            return false;
        }
        public void UpdateGeoCurve(SCurve curve)
        {
            // Control points are hidden before the refresh so the refreshed view does not draw
            // them.
            curve.SetShowPoint(false);
            sviewControl.Refresh();
            // The curve's parent is looked up by ID and cast to SGeoGroup, so the curve must sit
            // under a group.
            SBaseGeoData parentData = (SGeoGroup)this.sviewControl.GetGeometryModelManager().GetGeoDataByID(curve.GetParentID());
            EditObjectToPane("TeamworkPage", parentData.GetName(), "", curve, (int)EditGeoControl.TabType.Edit, true);//更新时使用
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
                if (data.GetType() == ShapeType.CURVE_NURBSCURVE)
                {
                    // The previously edited curve hides its points, so only the new one shows
                    // them.
                    if(sSCurve!=null)
                    sSCurve.SetShowPoint(false);
                    sSCurve = (SCurve)data;
                    _control.SetCurveData(sSCurve);
                    // The equality test means Ctrl held alone; Ctrl with another modifier does not
                    // enter control-point editing.
                    if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
                    {
                        //从图上选择的线,进入控制点编辑模式
                        sSCurve.EditControlPoint();
                    }
                }
            }
        }
        public override void Close()
        {
            base.Close();
            if (sSCurve != null)
                sSCurve.SetShowPoint(false);
            AddPageToPane(null, "WorkshopsPage");
        }
    }
}
