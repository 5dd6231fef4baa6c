/*
 * Sets an explosion direction from picked points and binds an explosion dragger along it for the
 * leaf models of the current selection. In THREE_POINT mode, hovering previews a temporary point
 * and three clicks record positions; the normal of the plane through them becomes the direction.
 * In GEO_PROPERTY mode, hovering before the first click moves an indicator dragger to the picked
 * surface position, oriented by the ray-intersection normal, and a click binds the explosion
 * dragger along that normal. A selector listener rebinds the dragger whenever the selection
 * changes. The dragger callback opens an undo record and later closes it, and Close commits the
 * record and removes temporary points, the dragger and the listener.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using SyriNex;
using MIROVIA.SView.Base;
using M3DCLI;
using MIROVIA.SView.Base.Utils;
using AnimationCommand;

namespace MIROVIA.SView.Plugin.AnimationCommand
{
    class ExplosionByPointsCommand : ExplosionSetVectorCommand
    {
        /// <summary>
        /// Counts accepted clicks. Three-point mode finishes at 3, and geometry mode stops
        /// accepting once the count exceeds 1.
        /// </summary>
        private int stepCount;
        /// <summary>
        /// Reset to the X axis in OnExecute and replaced by a hover normal or a plane normal before
        /// each bind.
        /// </summary>
        private Vector3 direction;
        private Vector3 position;
        private Vector3 firstPickPosition;
        private Vector3 secondPickPosition;
        private Vector3 thirdPickPosition;

        /// <summary>
        /// A value of 0 means no dragger is bound. In geometry mode the same handle first holds the
        /// indicator dragger, which bindDragger unbinds before binding the explosion dragger.
        /// </summary>
        public UInt64 m_Dragger = 0;
        private ExplosionSelectorListener _listener;
        /// <summary>
        /// Kept in a field so the delegate handed to SetDraggerCB stays reachable for as long as
        /// the command exists.
        /// </summary>
        private CLIDRAGGERCB draggerCB;
        private ThrPoint thrPoint;
        /// <summary>
        /// ID of the most recent temporary point. 0 means there is none.
        /// </summary>
        private uint _prenativePntId = 0;

        /// <summary>
        /// IDs of the temporary points recorded at each pick, kept so clernTmpShapes can remove
        /// them later.
        /// </summary>
        public class ThrPoint
        {
            public uint firstPoint = 0;
            public uint secondPoint = 0;
            public uint threePoint = 0;
        }

        public override void OnExecute()
        {
            // Runs the base setup first. The code then resets the direction, pick counter and
            // recorded point IDs so a re-run starts clean, subscribes to selection changes and
            // shows the first prompt.
            base.OnExecute();
            direction = new Vector3(1, 0, 0);
            thrPoint = new ThrPoint();
            stepCount = 0;
            _listener = new ExplosionSelectorListener(this);
            sviewControl.Selector.AddListener(_listener);
            ShowWarn(ControlResource.FindString("PickPoint"));
        }

        public override void Close()
        {
            // The order is: commit any open undo record, then close through the base, then remove
            // temporary points and the dragger, reset the explosive view, and finally unsubscribe.
            GetUnDoRecorder().EndRecord(true);
            base.Close();
            clernTmpShapes();
            unBindDragger();
            sviewControl.SetExplosiveView(0, 0, true);
            sviewControl.Selector.RemoveListener(_listener);
        }

        protected override int OnPreSelected(object sender, SMotionEvent e)
        {
            // A result of 0 or less means no point can be picked under the cursor, so the event is
            // consumed with nothing changed.
            if (0 >= sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, (int)ShapeType.SHAPE_POINT, 0))
                return (int)SXButtonEvents.ButtonEvent.SX_HANDLED;

            if (VectorType == ExplosionSetVectorCommand.THREE_POINT)
            {
                //make sure the temp nativepoint is no more than 1 in scene
                if (_prenativePntId > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                    _prenativePntId = 0;
                }
                CreateTmpObject(e.X, e.Y, ShapeType.SHAPE_COORDINATE);
            }
            else if (VectorType == ExplosionSetVectorCommand.GEO_PROPERTY) 
            {
                // Before the first click the indicator follows the cursor: the first hover binds
                // it and later hovers move it. After a click, SX_STOP freezes the direction.
                if (stepCount == 0)
                {
                    position = sviewControl.GetNViewer().GetPickPosition(e.X, e.Y, true, true);
                    direction = sviewControl.GetNViewer().getRayIntersectNormal();
                    if (m_Dragger == 0)
                        m_Dragger = sviewControl.DraggerManager.BindIndicatorDragger(direction, position);
                    else
                        sviewControl.DraggerManager.MoveIndicatorDragger(m_Dragger, direction, position);
                    return (int)SXButtonEvents.ButtonEvent.SX_HANDLED;
                }
                else
                    return (int)SXButtonEvents.ButtonEvent.SX_STOP;
            }
            return (int)SXButtonEvents.ButtonEvent.SX_HANDLED;
        }

        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            // Returns false once picking is complete. Geometry mode accepts two clicks, because
            // the second click still sees a count of 1.
            if (stepCount >= 3 || (VectorType == ExplosionSetVectorCommand.GEO_PROPERTY && stepCount > 1))
                return false;

            // An active dragger gets the event first: SX_HANDLED consumes it and SX_STOP declines
            // it. Any other result falls through to point picking.
            int dragResult = ProcessEditAndDrag(sender, e);
            if (dragResult == (int)SXButtonEvents.ButtonEvent.SX_HANDLED)
                return true;
            else if (dragResult == (int)SXButtonEvents.ButtonEvent.SX_STOP)
                return false;

            if (0 < sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, (int)ShapeType.SHAPE_POINT, 0))
            {
                // The counter is incremented before the branches so that 1, 2 and 3 correspond to
                // the first, second and third pick.
                stepCount++;
                if (VectorType == ExplosionSetVectorCommand.THREE_POINT && stepCount <= 3)
                {
                    if (stepCount == 1)
                    {
                        // Stores the hover preview's ID and the clicked world position for the
                        // plane computed on the third pick.
                        thrPoint.firstPoint = _prenativePntId;
                        CreateTmpObject(e.X, e.Y, ShapeType.SHAPE_COORDINATE);
                        firstPickPosition = sviewControl.GetNViewer().GetPickPosition(e.X, e.Y, true, true);
                        ShowWarn(ControlResource.FindString("PickSecondPoint"));
                    }
                    else if (stepCount == 2)
                    {
                        ShowWarn(ControlResource.FindString("PickPoint"));
                        thrPoint.secondPoint = _prenativePntId;
                        CreateTmpObject(e.X, e.Y, ShapeType.SHAPE_COORDINATE);
                        secondPickPosition = sviewControl.GetNViewer().GetPickPosition(e.X, e.Y, true, true);
                        ShowWarn(ControlResource.FindString("PickThirdPoint"));
                    }
                    else if (stepCount == 3)
                    {
                        ShowWarn(ControlResource.FindString("PickSecondPoint"));

                        //make sure the temp nativepoint is no more than 1 in scene
                        sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                        CreateTmpObject(e.X, e.Y, ShapeType.SHAPE_COORDINATE);

                        thrPoint.threePoint = _prenativePntId;
                        thirdPickPosition = sviewControl.GetNViewer().GetPickPosition(e.X, e.Y, true, true);

                        // For example, picks at (0,0,0), (1,0,0) and (0,1,0) lie in the z = 0
                        // plane, so the normal, and with it the explosion direction, lies along
                        // the Z axis.
                        Plane plane = new Plane(firstPickPosition, secondPickPosition, thirdPickPosition);
                        direction = new Vector3(plane.m_normal);
                        // Binds the explosion along the new normal to the current selection, then
                        // removes the three temporary points.
                        bindDragger(false);
                        clernTmpShapes();

                        ShowWarn(ControlResource.FindString("Ready"));
                    }
                }
                else if (VectorType == ExplosionSetVectorCommand.GEO_PROPERTY)
                {
                    // Binds along the normal captured during the last hover before the first
                    // click.
                    bindDragger(false);
                    return true;
                }
            }
            else
                return false;

            return true;
        }

        /// <summary>
        /// Unlike bindDragger, this always uses the selection and binds a freedom dragger placed at
        /// the given position along the current direction.
        /// </summary>
        public void bindFreemDragger(Vector3 pos)
        {
            if (m_Dragger != 0)
            {
                unBindDragger();
            }
            selectedLeafModels.Clear();
            SModel[] models = sviewControl.Selector.GetModels().ToArray();
            getChildModel(models);
            m_Dragger = sviewControl.DraggerManager.BindExplosionFreedomDragger(selectedLeafModels.ToArray(), 0, direction, pos);
        
            draggerCB = new CLIDRAGGERCB(DraggerCBFunction);
            GC.KeepAlive(draggerCB);
            sviewControl.DraggerManager.SetDraggerCB(draggerCB);
        }
        
        public void bindDragger(bool isClearAll)
        {
            if (m_Dragger != 0)
            {
                unBindDragger();
            }
            selectedLeafModels.Clear();
            SModel[] models = sviewControl.Selector.GetModels().ToArray();
            // Nulling every entry makes getChildModel skip them all, so the dragger is bound with
            // an empty leaf list.
            if (isClearAll)
                Array.Clear(models, 0, models.Length);
            getChildModel(models);
            // The callback is created and registered again on every bind, replacing the previously
            // stored delegate.
            m_Dragger = sviewControl.DraggerManager.BindExplosionDragger(selectedLeafModels.ToArray(), 0, direction);
        
            draggerCB = new CLIDRAGGERCB(DraggerCBFunction);
            GC.KeepAlive(draggerCB);
            sviewControl.DraggerManager.SetDraggerCB(draggerCB);
        }

        protected void unBindDragger()
        {
            // Does nothing when no dragger is bound. Otherwise it unbinds the dragger and resets
            // the handle to 0.
            if (m_Dragger > 0)
            {
                sviewControl.DraggerManager.UnBindDragger(m_Dragger);
                m_Dragger = 0;
            }
        }

        /// <summary>
        /// add for 3dPoint,
        /// create tmp point, when user click
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="shapeType"></param>
        /// <returns></returns>
        private uint CreateTmpObject(float x, float y, ShapeType shapeType)
        {
            // Only a shape type whose value is -1 triggers a new pick. Any other value leaves
            // _prenativePntId as it was and returns it.
            if((int)shapeType == -1)
                _prenativePntId = this.SelectedPnt(x, y, false);


            return _prenativePntId;
        }

        private void clernTmpShapes()
        {
            if (thrPoint != null)
            {
                if (thrPoint.firstPoint > 0)
                {
                    sviewControl.NativeShapeManager.GetShape(thrPoint.firstPoint);
                    sviewControl.GetNViewer().RemoveShape(thrPoint.firstPoint);
                }

                if (thrPoint.secondPoint > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(thrPoint.secondPoint);
                }

                if (thrPoint.threePoint > 0)
                {
                    sviewControl.GetNViewer().RemoveShape(thrPoint.threePoint);
                }

                // Removes the current preview only if it is not one of the recorded points, so no
                // shape ID is removed twice.
                if (_prenativePntId > 0 && _prenativePntId != thrPoint.firstPoint
                    && _prenativePntId != thrPoint.secondPoint && _prenativePntId != thrPoint.threePoint)
                {
                    sviewControl.GetNViewer().RemoveShape(_prenativePntId);
                }
                _prenativePntId = 0;

                sviewControl.Refresh();
            }
        }

        public delegate void EditProcessHandle(string title);
        private event EditProcessHandle EditProcessDelegate;
        public void AddEditProcessHandle(EditProcessHandle eventHandler)
        {
            // Assignment replaces any earlier handler instead of adding to it, so only the latest
            // subscriber receives prompts.
            EditProcessDelegate = eventHandler;
        }

        public void ShowWarn(string value)
        {
            // When no handler is set, the prompt is silently dropped.
            if (EditProcessDelegate != null)
                EditProcessDelegate(value);
        }

        /// <summary>
        /// when drag the dragger. it will called backStep
        /// </summary>
        /// <param name="nType"></param>
        /// <param name="strDraggerName"></param>
        private void DraggerCBFunction(ref int nType, ref string strDraggerName)
        {
            if (draggerCB != null)
            {
                // nType 1 opens the undo record and registers the models about to change: the
                // selected models, or every model when nothing is selected.
                if (nType == 1)
                {
                    if (IsEnableUndo)
                    {
                        // Checking IsRecording keeps a single record open across repeated type-1
                        // callbacks.
                        if (!GetUnDoRecorder().IsRecording())
                        {
                            GetUnDoRecorder().BeginRecord(ControlResource.FindString("Undo_Explosion"));
                            SModel[] models = sviewControl.Selector.GetModels().ToArray();
                            if (models.GetLength(0) > 0)
                            {
                                for (int i = 0; i < models.GetLength(0); i++)
                                {
                                    SModel model = models[i];
                                    if (null != model)
                                        GetUnDoRecorder().EditInstance(model);
                                }
                            }
                            else
                            {
                                List<SModel> allModels = sviewControl.ModelManager.GetAllModels();
                                if (allModels != null)
                                {
                                    foreach (SModel model in allModels)
                                    {
                                        if (null != model)
                                            GetUnDoRecorder().EditInstance(model);
                                    }
                                }
                            }
                        }
                    }
                }

                // nType 3 commits the open undo record.
                if (nType == 3)
                {
                    GetUnDoRecorder().EndRecord(true, true);
                }
            }
        }

        /// <summary>
        /// Adding shapes rebinds the dragger to the new selection. Clearing rebinds it with an
        /// empty leaf list. Removing a shape leaves the dragger as it is.
        /// </summary>
        public class ExplosionSelectorListener : MIROVIA.SView.Base.Selector.Listener
        {
            private ExplosionByPointsCommand command;

            public ExplosionSelectorListener(ExplosionByPointsCommand cmd)
            {
                this.command = cmd;
            }

            public override void OnAddShape(Base.Selector selector, SShape shape)
            {
                command.bindDragger(false);
            }

            public override void OnAddShapes(Base.Selector selector, SShape[] shapes)
            {
                command.bindDragger(false);
            }

            public override void OnClear(Base.Selector selector)
            {
                command.bindDragger(true);
            }

            public override void OnRemoveShape(Base.Selector selector, SShape shape)
            {
            }
        }
    }
}
