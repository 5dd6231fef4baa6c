/*
 * Shows GeoScanBodyControl and adds whatever object it passes to CreateScanBody as a tree root. If
 * AddGeoDataTreeRoot returns true, the object opens for editing; otherwise a localized failure
 * message appears. Close unregisters the control's selector listener and drops the control.
 */
using MIROVIA.SView.Base;
using SyriNex;
using M3DCLI;
using MIROVIA.SView.Base.Utils;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
namespace MIROVIA.SView.Plugin.GeometryCommand
{
    public class CreateGeoScanBodyCommand : SCreateGeoCommand
    {
        private GeoScanBodyControl _control = null;
        #region ICommand 成员
        public override void OnExecute()
        {
            base.OnExecute();

            if(_control==null)
                _control = new GeoScanBodyControl(this, sviewControl);
            // The control is given null data each time the command starts.
            _control.SetScanBodyData( null);
            AddPageToPane(_control, "WorkshopsPage");
        }
        public void CreateScanBody(object data)
        {
            bool ret = sviewControl.GetGeometryModelManager().AddGeoDataTreeRoot(data);
            sviewControl.Refresh();
            if(ret)
                EditObjectToPane("TeamworkPage", ControlResource.FindString("GeoModel"), "", data, (int)EditGeoControl.TabType.Create);
            else
                System.Windows.MessageBox.Show(ControlResource.FindString("Create_Fial"));
        }
        public override void Close()
        {
            base.Close();
            sviewControl.Selector.RemoveListener(_control.listener);
            // With the field null, the next OnExecute builds a new control along with its
            // listener.
            _control = null;
            AddPageToPane(null, "WorkshopsPage");
        }
        #endregion
    }
}
