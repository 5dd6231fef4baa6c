/*
 * Lets the user draw a polyline with two helper CURVE_POLYLINE curves in the geometry manager:
 * PrePolyLine previews the edge under the cursor while Ctrl is held, and SelectPolyLine collects
 * the vertices. A Ctrl-click replaces all vertices with a picked edge's native points, and a plain
 * click appends the picked 3D position. The working curve goes to GeoPolyLineControl after each
 * click. CreateGeoPolyLine stores the finished curve as a tree root, opens it for editing and
 * starts a fresh working curve. Close removes both helpers before the base close.
 */
using System.Collections;
using MIROVIA.SView.Base;
using SyriNex;
using M3DCLI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.GeometryCommand
{
    public class CreateGeoPolyLineCommand : SCreateGeoCommand
    {
        private GeoPolyLineControl _control = null;
        Vector3 pickPos = null;
        public SCurve PrePolyLine = null;
        public SCurve SelectPolyLine = null;
        #region ICommand 成员
        public override void OnExecute()
        {
            base.OnExecute();
            if(_control==null)
                _control = new GeoPolyLineControl(this, sviewControl);

            // InitPreLine calls _control.SetPolyLineData, so the control must exist before it
            // runs.
            InitPreLine();
            AddPageToPane(_control, "WorkshopsPage");
        }
        public override void Close()
        {
            sviewControl.GetGeometryModelManager().RemoveGeoData(PrePolyLine);
            sviewControl.GetGeometryModelManager().RemoveGeoData(SelectPolyLine);
            base.Close();
            AddPageToPane(null, "WorkshopsPage");

        }

        /// <summary>
        /// Points are copied straight into the preview with no MakeCurveLine step; without Ctrl, or
        /// with no edge under the cursor, the preview is hidden.
        /// </summary>
        protected override int OnPreSelected(object sender, SMotionEvent e)
        {
            if (System.Windows.Forms.Control.ModifierKeys == Keys.Control)
            {
                SEdge edge = PickSEdge(e);
                if (edge != null)
                {
                    ArrayList nativePoints = edge.GetNativePoints();
                    PrePolyLine.ClearPoints();
                    PrePolyLine.SetVisible(true);
                    for (int i = 0; i < nativePoints.Count;i++ )
                    {
                        PrePolyLine.AddPoint((Vector3)nativePoints[i]);
                    }
                    PrePolyLine.SetShowPoint(true);
                }
                else
                {
                    PrePolyLine.SetVisible(false);
                }
            }
            else
            {
                PrePolyLine.SetVisible(false);
            }
            return (int)SView.PICK_CLIENT_TYPE.OK;
        }
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            // A value change consumes the click; a drag returns false and adds no vertex.
            int ret = ProcessEditAndDrag(sender, e);
            if (ret == (int) SViewControl.DragMask.ValueChanged)
                return true;
            if (ret == (int) SViewControl.DragMask.Dragged || ret == (int)SViewControl.DragMask.Dragging)
                return false;

            PrePolyLine.SetVisible(false);
            SelectPolyLine.SetVisible(true);
            
            if (System.Windows.Forms.Control.ModifierKeys == Keys.Control)
            {
                SEdge edge = PickSEdge(e);
                if (edge != null)
                {
                    ArrayList nativePoints = edge.GetNativePoints();
                    
                    // A Ctrl-click replaces every vertex; when no edge is hit the existing
                    // vertices are kept.
                    SelectPolyLine.ClearPoints();
                    for (int i = 0; i < nativePoints.Count; i++)
                    {
                        SelectPolyLine.AddPoint((Vector3)nativePoints[i]);
                    }
                }
            }
            else
            {
                pickPos = sviewControl.GetNViewer().GetPickPosition(new Vector2(e.X, e.Y),false);
                // Plain clicks append, so four clicks give a four-vertex polyline.
                SelectPolyLine.AddPoint(pickPos);
                
            }
            // Runs after either branch, so even a missed Ctrl-click sends the working curve to the
            // control again.
            SelectPolyLine.SetShowPoint(true);
            _control.SetPolyLineData(SelectPolyLine);
            sviewControl.Refresh();

            return true;
        }

        public void CreateGeoPolyLine(SCurve polyLine)
        {
            // Vertex markers are switched off before the curve joins the tree.
            polyLine.SetShowPoint(false);
            sviewControl.GetGeometryModelManager().AddGeoDataTreeRoot(polyLine);
            sviewControl.Refresh();
            EditObjectToPane("TeamworkPage", ControlResource.FindString("GeoModel"), "", polyLine, (int)EditGeoControl.TabType.Create);
            // A new SelectPolyLine replaces the field so later clicks start a separate polyline.
            InitPreLine();

        }
        #endregion
        /// <summary>
        /// SelectPolyLine is rebuilt on each call and is selectable; PrePolyLine is built only on
        /// the first call, is not selectable and shows its vertices.
        /// </summary>
        private void InitPreLine()
        {
            Color color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
            SelectPolyLine = new SCurve(ShapeType.CURVE_POLYLINE);
            SelectPolyLine.SetName("SelectPolyLine");
            SelectPolyLine.SetWidth(1.0f);
            SelectPolyLine.SetID(SelectPolyLine.GetID());
            SelectPolyLine.SetVisible(true);
            SelectPolyLine.SetColor(color);
            SelectPolyLine.SetLineStyle(0);
            SelectPolyLine.SetSetSelectable(true);
            sviewControl.GetGeometryModelManager().AddGeoData(SelectPolyLine);
            _control.SetPolyLineData(SelectPolyLine);
            if (PrePolyLine == null)
            {
                PrePolyLine = new SCurve(ShapeType.CURVE_POLYLINE);
                PrePolyLine.SetName("PreSPolyLine");
                PrePolyLine.SetWidth(1.0f);
                PrePolyLine.SetID(PrePolyLine.GetID());
                PrePolyLine.SetVisible(true);
                PrePolyLine.SetColor(color);
                PrePolyLine.SetLineStyle(0);
                PrePolyLine.SetSetSelectable(false);
                PrePolyLine.SetShowPoint(true);
                sviewControl.GetGeometryModelManager().AddGeoData(PrePolyLine);
            }
        }
    }
}
