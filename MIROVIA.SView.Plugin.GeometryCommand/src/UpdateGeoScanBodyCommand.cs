/*
 * Runs the scan-body edit session. All geometry data is hidden while GeoScanBodyControl is shown,
 * and a selected ScanBody is loaded into it. The control calls UpdateScanBodyt to push changes to
 * the model. Close detaches the control's listener, removes its preview curve, discards the
 * control, makes geometry visible again and restores the geometry model page.
 */
using MIROVIA.SView.Base;
using M3DCLI;
using SyriNex;
using System;
using System.Windows.Controls;
using UnDoCLI;
using static MIROVIA.SView.Plugin.GeometryCommand.SCreateGeoCommand;

namespace MIROVIA.SView.Plugin.GeometryCommand{

    
    /// <summary>
    /// 修改扫描体
    /// </summary>
    class UpdateGeoScanBodyCommand : SCreateGeoCommand
    {
        /// <summary>
        /// 控件
        /// </summary>
        private GeoScanBodyControl _control;
        public UpdateGeoScanBodyCommand() 
        {
            // EditType is fixed in the constructor, so it is set before the first execute.
            this.EditType = ShapeType.SHAPE_SCANNINGBODY;
        }
        protected override void OnAsyncExecute(String[] args) { }
        public override void OnExecute() 
        {
            base.OnExecute();
            // All geometry data is hidden while editing; Close makes it visible again.
            sviewControl.GetGeometryModelManager().SetGeoDataVisible(false);
            if (this._control == null)
            {
                this._control = new GeoScanBodyControl(this, this.sviewControl);
            }
            this.AddPageToPane(this._control, "WorkshopsPage");//加入pane显示
            //如果选中扫描体则初始化扫描体参数
            if (selectShape != null)
            {
                // Only a selected ScanBody initializes the panel; other shapes leave it empty
                // until the listener reports a body.
                if (this.selectShape is ScanBody)
                {
                    ScanBody body = (ScanBody)this.selectShape;
                    _control.SetScanBodyData(body);
                }
            }
        }
        public void UpdateScanBodyt(ScanBody body)
        {
            // The model manager applies the body's new radius, color and points, then the view is
            // redrawn.
            sviewControl.GetGeometryModelManager().UpdateScanBody(body);
            this.sviewControl.Refresh();
        }
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            int status = ProcessEditAndDrag(sender, e);
            if (status == 1)
                return true;
            return false;
        }
        public override void Close()
        {
            base.Close();
            // The control's selector listener is removed before the control reference is dropped.
            sviewControl.Selector.RemoveListener(_control.listener);
            if (_control.geoController != null)
            {
                sviewControl.GetGeometryModelManager().RemoveGeoData(_control.geoController);
            }
            // Dropping the control means the next execute builds a new one with a new listener.
            _control = null;
            sviewControl.GetGeometryModelManager().SetGeoDataVisible(true);
            // The team pane switches back to the geometry model page labelled with the "GeoModel"
            // resource text.
            this.EditObjectToPane("TeamworkPage", MIROVIA.SView.Base.Utils.ControlResource.FindString("GeoModel"), "", true, 4, true);
            AddPageToPane(null, "WorkshopsPage");
        }
    }
}
