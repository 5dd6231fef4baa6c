/*
 * Builds a straight line from two points using a preview SLine and a working SLine held in the
 * geometry manager. A Ctrl-click on an edge with both line endpoints takes them in one step.
 * Otherwise plain clicks are counted in step: the first sets the start, the second the end, and
 * while step is 1 hovering drags the end to the cursor. Each point goes to GeoLineControl with
 * index 1 or 2. CreateGeoLine adds the finished line as a tree root, and UpdateGeoLine opens an
 * existing line under its parent group's name.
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
    public class CreateGeoLineCommand : SCreateGeoCommand
    {
        private GeoLineControl _control = null;
        private SLine PreSLine = null;
        private SLine SelectSLine = null;
        Vector3 pickPos = null;
        /// <summary>
        /// 0 means no point picked, 1 the start only, 2 both ends.
        /// </summary>
        int step;
        #region ICommand 成员
        public override void OnExecute()
        {
            base.OnExecute();
            if(_control==null)
                _control = new GeoLineControl(this, sviewControl);

            // InitPreLine calls _control.SetLineData, so the control must be created first.
            InitPreLine();
            AddPageToPane(_control, "WorkshopsPage");
        }
        public override void Close()
        {
            base.Close();
            sviewControl.GetGeometryModelManager().RemoveGeoData(PreSLine);
            sviewControl.GetGeometryModelManager().RemoveGeoData(SelectSLine);
            AddPageToPane(null, "WorkshopsPage");
        }

        protected override int OnPreSelected(object sender, SMotionEvent e)
        {
            if(System.Windows.Forms.Control.ModifierKeys==Keys.Control)
            {
                SEdge edge = PickSEdge(e);
                if(edge!=null)
                {
                    Vector3 start = edge.GetLineStart();
                    Vector3 end = edge.GetLineEnd();
                    // Edges without both endpoints leave the preview as it was.
                    if(start!=null&&end!=null)
                    {
                        PreSLine.SetStartPoint(start);
                        PreSLine.SetEndPoint(end);
                        PreSLine.SetVisible(true);
                    }
                }
                else
                {
                    PreSLine.SetVisible(false);
                }
            }
            else if(step==1)
            {
                // Rubber-band step: after the first plain click the end follows the cursor. Ctrl
                // takes priority, so holding it switches to edge preview.
                PointerPos = sviewControl.GetNViewer().GetPickPosition(new Vector2(e.X, e.Y),false);
                SelectSLine.SetEndPoint(PointerPos);
                SelectSLine.SetVisible(true);
            }
            else
            {
                PreSLine.SetVisible(false);
            }
            return (int)SView.PICK_CLIENT_TYPE.OK;
        }
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            int ret = ProcessEditAndDrag(sender, e);
            if (ret == (int)SViewControl.DragMask.ValueChanged)
                return true;
            if (ret == (int)SViewControl.DragMask.Dragged || ret == (int)SViewControl.DragMask.Dragging)
                return false;
            pickPos = null;
            if(System.Windows.Forms.Control.ModifierKeys==Keys.Control)
            {
                SEdge edge = PickSEdge(e);
                if (edge != null)
                {
                    Vector3 start = edge.GetLineStart();
                    Vector3 end = edge.GetLineEnd();
                    if (start != null && end!= null)
                    {
                        PreSLine.SetVisible(false);
                        SelectSLine.SetVisible(true);
                        SelectSLine.SetStartPoint(start);
                        SelectSLine.SetEndPoint(end);
                        _control.setLineValue(start, 1);
                        _control.setLineValue(end, 2);
                        // Resetting step means the next plain click begins a new start point
                        // instead of moving this end.
                        step = 0;
                    }
                }
            }
            else
            {
                PreSLine.SetVisible(false);
                SelectSLine.SetVisible(true);
                pickPos = sviewControl.GetNViewer().GetPickPosition(new Vector2(e.X, e.Y),false);
                step++;
                // Clicks past the second keep step at 2, so each extra click moves only the end:
                // step 2 becomes 3, is clamped back to 2, and the end-point branch runs.
                if (step > 2) step = 2;
                if(step==1)
                {
                    SelectSLine.SetStartPoint(pickPos);
                    // A line with only a start point stays hidden until hovering or a second click
                    // gives it an end.
                    SelectSLine.SetVisible(false);
                    if (_control != null)
                        _control.setLineValue(pickPos, step);
                }
                else if(step==2)
                {
                    SelectSLine.SetVisible(true);
                    SelectSLine.SetEndPoint(pickPos);
                    if (_control != null)
                        _control.setLineValue(pickPos, step);

                }
            }
            sviewControl.Refresh();
            return true;
        }

        public void CreateGeoLine(SLine line)
        {
            line.SetShowPoint(false);
            sviewControl.GetGeometryModelManager().AddGeoDataTreeRoot(line);
            PreSLine.SetVisible(false);
            SelectSLine.SetVisible(false);
            sviewControl.Refresh();
            // The helpers are hidden and step is reset, but the same helper lines stay in use for
            // the next line.
            step = 0;
            EditObjectToPane("TeamworkPage", ControlResource.FindString("GeoModel"), "", line, (int)EditGeoControl.TabType.Create);
        }
        //详细设置
        public void UpdateGeoLine(SLine line) 
        {
            // The parent is looked up by ID and cast to SGeoGroup; its name becomes the editor
            // title before the command closes.
            SGeoGroup parentGroup = (SGeoGroup)sviewControl.GetGeometryModelManager().GetGeoDataByID(line.GetParentID());                                                                                                               
            EditObjectToPane("TeamworkPage", parentGroup.GetName(), "", line, (int)EditGeoControl.TabType.Edit);
            Close();
        }

        #endregion
        /// <summary>
        /// New helper lines are made on each OnExecute; both start hidden and unselectable, and the
        /// control is bound to PreSLine.
        /// </summary>
        private void InitPreLine()
        {
            PreSLine = new SLine();
            PreSLine.SetName("PreSLine");
            Color color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
            PreSLine.SetColor(color);

            PreSLine.SetStyle(0);
            PreSLine.SetVisible(false);
            PreSLine.SetSetSelectable(false);
            sviewControl.GetGeometryModelManager().AddGeoData(PreSLine);
            _control.SetLineData(PreSLine);

            SelectSLine = new SLine();
            SelectSLine.SetName("SelectSLine");
            SelectSLine.SetColor(color);
            SelectSLine.SetStyle(0);
            SelectSLine.SetVisible(false);
            SelectSLine.SetSetSelectable(false);
            sviewControl.GetGeometryModelManager().AddGeoData(SelectSLine);
        }
    }
}
