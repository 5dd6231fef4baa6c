/*
 * Places a point from a click. Hovering moves PrePointer to the picked 3D position under the
 * cursor or, with Ctrl held, to the arc centre of the edge there, and a MouseLeave handler hides
 * it once the pointer leaves the view. A click resolves a position the same way into preSelectPos,
 * shows PreSelectPoint1 there and hands the position to GeoPointControl. CreateGeoPoint adds the
 * finished SPoint as a tree root and opens it for editing. Close unhooks MouseLeave and removes
 * both markers.
 */
using MIROVIA.SView.Base;
using SyriNex;
using M3DCLI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    public class CreateGeoPointCommand : SCreateGeoCommand
    {
        private GeoPointControl _control = null;

        public SPoint PreSelectPoint1 = null;
        public SPoint PreSelectPoint2 = null;
        SEdge edge = null;
        #region ICommand 成员
        public override void OnExecute()
        {
            base.OnExecute();
            if(_control==null)
                _control = new GeoPointControl(this, sviewControl);

            // InitPrePointe makes new markers on each execution, before the page is shown.
            InitPrePointe();
            AddPageToPane(_control, "WorkshopsPage");
            
            _control.setPointData(null);

        }
        public override void Close()
        {
            base.Close();
            sviewControl.MouseLeave -= new System.Windows.Input.MouseEventHandler(SviewControl_MouseLeave);
            sviewControl.GetGeometryModelManager().RemoveGeoData(PreSelectPoint1);
            sviewControl.GetGeometryModelManager().RemoveGeoData(PreSelectPoint2);
            AddPageToPane(null, "WorkshopsPage");
        }

        protected override int OnPreSelected(object sender, SMotionEvent e)
        {
            if (System.Windows.Forms.Control.ModifierKeys == Keys.Control)
            {
                edge = PickSEdge(e);
                
                if (edge != null)
                {
                    PointerPos = edge.GetArcCenter();
                    // A zero-length centre, the origin, counts as no centre and hides the preview;
                    // with Ctrl held but no edge, the preview keeps its last state.
                    if(PointerPos!=null && PointerPos.Length()>0)
                    {
                        PrePointer.SetPoint(PointerPos);
                        PrePointer.SetVisible(true);
                    }
                    else
                    {
                        PrePointer.SetVisible(false);
                    }
                    
                }
            }
            else
            {
                PointerPos = sviewControl.GetNViewer().GetPickPosition(new Vector2(e.X, e.Y),false);
                // Removing before adding keeps one subscription however many hover events arrive;
                // delegates for the same method on the same instance compare equal, so the removal
                // matches.
                sviewControl.MouseLeave -= new System.Windows.Input.MouseEventHandler(SviewControl_MouseLeave);
                sviewControl.MouseLeave += new System.Windows.Input.MouseEventHandler(SviewControl_MouseLeave);
                PrePointer.SetPoint(PointerPos);
                PrePointer.SetVisible(true);
            }
            return (int)SView.PICK_CLIENT_TYPE.OK;
        }
        private void SviewControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            PrePointer.SetVisible(false);
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            // A value change consumes the click, while a drag returns false without moving the
            // marker.
            int ret = ProcessEditAndDrag(sender, e);
            if (ret == (int)SViewControl.DragMask.ValueChanged)
                return true;
            if (ret == (int)SViewControl.DragMask.Dragged || ret == (int)SViewControl.DragMask.Dragging)
                return false;

            PrePointer.SetVisible(false);
            CloseAnnotation();

            if(System.Windows.Forms.Control.ModifierKeys==Keys.Control)
            {
                edge = PickSEdge(e);
                if (edge != null)
                {
                    preSelectPos = edge.GetArcCenter();

                }
                else
                {
                    preSelectPos = null;
                }
            }
            else
            {
                preSelectPos = sviewControl.GetNViewer().GetPickPosition(new Vector2(e.X, e.Y),false);
                
            }
            // Same origin rule as the hover: a null or zero-length position leaves the marker and
            // control untouched, but the view is still refreshed and the click is reported as
            // handled.
            if (preSelectPos != null && preSelectPos.Length()>0)
            {
                PreSelectPoint1.SetPoint(preSelectPos);
                PreSelectPoint1.SetVisible(true);
                _control.setPointValue(preSelectPos);
            }
            sviewControl.Refresh();
            return true;
        }

        public void CreateGeoPoint(SPoint point)
        {
            sviewControl.GetGeometryModelManager().AddGeoDataTreeRoot(point);
            // Only the marker is hidden; the same marker objects stay in use for the next point.
            PreSelectPoint1.SetVisible(false);
            sviewControl.Refresh();
            EditObjectToPane("TeamworkPage", ControlResource.FindString("GeoModel"), "", point, (int)EditGeoControl.TabType.Create);
        }
        #endregion
        /// <summary>
        /// Both markers start hidden with size 2; only the first is set unselectable.
        /// </summary>
        private void InitPrePointe()
        {
            PreSelectPoint1 = new SPoint();
            PreSelectPoint1.SetSize(2.0f);

            Color color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
            PreSelectPoint1.SetColor(color);
            PreSelectPoint1.SetVisible(false);
            PreSelectPoint1.SetStyle(0);
            PreSelectPoint1.SetName("PreSelectPoint");
            PreSelectPoint1.SetSetSelectable(false);
            sviewControl.GetGeometryModelManager().AddGeoData(PreSelectPoint1);
            
            PreSelectPoint2 = new SPoint();
            PreSelectPoint2.SetSize(2.0f);
            PreSelectPoint2.SetColor(color);
            PreSelectPoint2.SetVisible(false);
            PreSelectPoint2.SetStyle(0);
            PreSelectPoint2.SetName("PreSelectPoint");
            sviewControl.GetGeometryModelManager().AddGeoData(PreSelectPoint2);

        }
    }
}
