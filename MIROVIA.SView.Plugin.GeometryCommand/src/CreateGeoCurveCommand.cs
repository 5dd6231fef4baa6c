/*
 * Lets the user draw a NURBS curve with two helper curves kept in the geometry manager: PreScurve
 * previews the edge under the cursor while Ctrl is held, and SelectScurve gathers the curve being
 * drawn. A Ctrl-click replaces SelectScurve's points with a picked edge's native points, while a
 * plain click appends the picked 3D position; each change is passed to GeoCurveControl.
 * CreateGeoCurve adds the finished curve as a tree root, opens it for editing and starts a new
 * SelectScurve. Close removes both helpers and the page.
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
    public class CreateGeoCurveCommand : SCreateGeoCommand
    {
        private GeoCurveControl _control = null;
        public SCurve PreScurve = null;
        public SCurve SelectScurve = null;
        Vector3 pickPos = null;

        public override void OnExecute()
        {
            base.OnExecute();
            if (_control == null)
                _control = new GeoCurveControl(this, sviewControl);

            // InitPreLine calls _control.SetCurveData, so the control has to exist before it runs.
            InitPreLine();
            AddPageToPane(_control, "WorkshopsPage");
        }
        public override void Close()
        {
            sviewControl.GetGeometryModelManager().RemoveGeoData(PreScurve);
            sviewControl.GetGeometryModelManager().RemoveGeoData(SelectScurve);
            base.Close();
            
            AddPageToPane(null, "WorkshopsPage");


        }

        /// <summary>
        /// Hover preview only: with Ctrl held the edge under the cursor is copied into PreScurve,
        /// and in every other case the preview is hidden. Each path returns OK.
        /// </summary>
        protected override int OnPreSelected(object sender, SMotionEvent e)
        {
            if (System.Windows.Forms.Control.ModifierKeys == Keys.Control)
            {
                SEdge edge = PickSEdge(e);
                if (edge != null)
                {
                    ArrayList edgePoints = edge.GetNativePoints();
                    PreScurve.ClearPoints();
                    PreScurve.SetVisible(true);
                    for (int i = 0; i < edgePoints.Count; i++)
                    {
                        PreScurve.AddPoint((Vector3)edgePoints[i]);
                    }
                    PreScurve.MakeCurveLine();
                    PreScurve.SetShowPoint(true);
                }
                else
                {
                    PreScurve.SetVisible(false);
                }
            }
            else
            {
                PreScurve.SetVisible(false);
            }
            return (int)SView.PICK_CLIENT_TYPE.OK;
        }
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            // Edit and drag handling runs first: a value change consumes the click, and an active
            // or finished drag returns false so the click adds no point.
            int ret = ProcessEditAndDrag(sender, e);
            if (ret == (int) SViewControl.DragMask.ValueChanged)
                return true;
            if (ret == (int) SViewControl.DragMask.Dragged || ret == (int)SViewControl.DragMask.Dragging)
                return false;

            PreScurve.SetVisible(false);
            SelectScurve.SetVisible(true);

            if (System.Windows.Forms.Control.ModifierKeys == Keys.Control)
            {
                SEdge edge = PickSEdge(e);
                if (edge != null)
                {
                    ArrayList edgePoints = edge.GetNativePoints();

                    // A Ctrl-click replaces the whole curve rather than appending; with no edge
                    // under the cursor the curve is left unchanged but is still sent to the
                    // control.
                    SelectScurve.ClearPoints();
                    for (int i = 0; i < edgePoints.Count; i++)
                    {
                        SelectScurve.AddPoint((Vector3)edgePoints[i]);
                    }
                    SelectScurve.MakeCurveLine();
                }
            }
            else
            {
                pickPos = sviewControl.GetNViewer().GetPickPosition(new Vector2(e.X, e.Y),false);
                // Plain clicks accumulate: three clicks give a three-point curve, rebuilt by
                // MakeCurveLine each time.
                SelectScurve.AddPoint(pickPos);
                SelectScurve.MakeCurveLine();
            }
            _control.SetCurveData(SelectScurve);
            SelectScurve.SetShowPoint(true);
            sviewControl.Refresh();
            
            return true;
        }

        public void CreateGeoCurve(SCurve curve)
        {
            // The stored curve is added to the tree with its point markers off.
            curve.SetShowPoint(false);
            sviewControl.GetGeometryModelManager().AddGeoDataTreeRoot(curve);
            sviewControl.Refresh();
            EditObjectToPane("TeamworkPage", ControlResource.FindString("GeoModel"), "", curve, (int)EditGeoControl.TabType.Create);
            // A new SelectScurve replaces the field so the next clicks start a separate curve.
            InitPreLine();
        }

        /// <summary>
        /// SelectScurve is recreated on each call, while PreScurve is built only once and then
        /// reused. The working curve is selectable and the preview is not.
        /// </summary>
        public void InitPreLine()
        {
           
            Color color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
            SelectScurve = new SCurve(ShapeType.CURVE_NURBSCURVE);
            SelectScurve.SetName("SelectScurve");
            SelectScurve.SetWidth(1.0f);
            SelectScurve.SetID(SelectScurve.GetID());
            SelectScurve.SetVisible(true);
            SelectScurve.SetColor(color);
            SelectScurve.SetLineStyle(0);
            SelectScurve.SetSetSelectable(true);
            sviewControl.GetGeometryModelManager().AddGeoData(SelectScurve);
            _control.SetCurveData(SelectScurve);
            if(PreScurve==null)
            {
                PreScurve = new SCurve(ShapeType.CURVE_NURBSCURVE);
                PreScurve.SetName("PreSCurve");
                PreScurve.SetWidth(1.0f);
                PreScurve.SetID(PreScurve.GetID());
                PreScurve.SetVisible(true);
                PreScurve.SetSetSelectable(false);
                PreScurve.SetShowPoint(true);
                PreScurve.SetColor(color);
                PreScurve.SetLineStyle(0);
                sviewControl.GetGeometryModelManager().AddGeoData(PreScurve);
            }
            
            
        }
        
    }
}
