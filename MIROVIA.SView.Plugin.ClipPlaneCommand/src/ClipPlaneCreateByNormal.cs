/*
 * Creates a section plane from the face under the cursor. While the mouse hovers with no button
 * held, the face hit and its surface normal are tracked, and an indicator dragger is bound or
 * moved to show them. A left-button release on a face that did not end a drag creates a section
 * plane at the last hovered point, facing opposite that normal. It names the plane from the shared
 * sectionNumber counter, registers it in the pane and closes, and Close also unbinds the dragger.
 * Prompts such as "PickPoint" reach the UI only through the single handler set by
 * AddEditProcessHandle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using SyriNex;

namespace MIROVIA.SView.Plugin.ClipPlaneCommand
{
    class ClipPlaneCreateByNormal : SClipPlaneCommand
    {
        /// <summary>
        /// Set when the mouse moves with the left button held, so the release that ends a view
        /// rotation is not taken as a pick; cleared on each left press.
        /// </summary>
        bool _isRotationOperation = false;
        /// <summary>
        /// 0 while hovering; a successful click raises it to 1, after which OnPreSelected stops
        /// updating the preview and returns 2.
        /// </summary>
        private int stepCount = 0;
        /// <summary>
        /// Handle of the bound dragger; 0 means none. Every bind first releases the old handle, and
        /// unBindDragger sets it back to 0.
        /// </summary>
        public ulong m_Dragger = 0;
        /// <summary>
        /// Leaf models of the current selection, rebuilt from scratch by each bind method.
        /// </summary>
        protected List<M3DCLI.SModel> selectedLeafModels = new List<M3DCLI.SModel>();
        public bool ShowCappingPlane = true;
        /// <summary>
        /// The normal and position from the latest hover hit. The click builds the plane from these
        /// values and does not pick again for them.
        /// </summary>
        Vector3 direction;
        Vector3 position;

        /// <summary>
        /// Resetting stepCount lets a re-executed instance start hovering again. Direction falls
        /// back to +X until the first hover hit.
        /// </summary>
        public override void OnExecute()
        {
            base.OnExecute();
            direction = new Vector3(1, 0, 0);
            stepCount = 0;
            ShowWarn(ControlResource.FindString("PickPoint"));
        }

        /// <summary>
        /// The base close runs first, then any indicator dragger still bound is released so it does
        /// not stay in the view.
        /// </summary>
        public override void Close()
        {
            base.Close();
            if (m_Dragger != 0)
            {
                unBindDragger();
            }
        }
        /// <summary>
        /// Returns 1 during the hover step, whether or not a face was hit, and 2 once a click has
        /// been taken. A miss removes the indicator. A hit records the pick position and the normal
        /// of the ray intersection just computed.
        /// </summary>
        protected override int OnPreSelected(object sender, SMotionEvent e)
        {
            uint prenativeId = sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, (int)M3DCLI.ShapeType.SHAPE_FACE, 0);
            if (prenativeId == 0)//未抓取到模型
            {
                if (m_Dragger != 0)
                {
                    unBindDragger();
                }
                return 1;
            }
            if (stepCount == 0)
            {
                position = sviewControl.GetNViewer().GetPickPosition(e.X, e.Y, true, true);
                direction = sviewControl.GetNViewer().getRayIntersectNormal();
                // The dragger is bound on the first hit and only moved afterwards, so repeated
                // mouse moves reuse one dragger.
                if (m_Dragger == 0)
                {
                    m_Dragger = sviewControl.DraggerManager.BindIndicatorDragger(direction, position);
                }
                else
                {
                    sviewControl.DraggerManager.MoveIndicatorDragger(m_Dragger, direction, position);
                }
                return 1;
            }
            else
            {
                return 2;
            }
        }

        /// <summary>
        /// Handles single-touch events only. It returns true only when a release on a face was
        /// taken as a pick. It returns false when no view control is set or when a release misses
        /// every face.
        /// </summary>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool result = false;

            if (sviewControl == null)
                return result;
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_DOWN:
                    if (e.TouchCount == 1)
                    {
                        MouseEventArgs mouseArgs = e.MouseEvent;
                        if (mouseArgs.LeftButton == MouseButtonState.Pressed)
                        {
                            _isRotationOperation = false;
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MOVE:
                    if (e.TouchCount == 1)
                    {
                        MouseEventArgs mouseArgs = e.MouseEvent;
                        if (mouseArgs.LeftButton == MouseButtonState.Released
                            && mouseArgs.MiddleButton == MouseButtonState.Released
                            && mouseArgs.RightButton == MouseButtonState.Released)
                        {
                            // A move with no button held is a hover: the view is redrawn and the
                            // preview is updated.
                            sviewControl.Refresh();
                            OnPreSelected(sender, e);
                        }

                        if (mouseArgs.LeftButton == MouseButtonState.Pressed)
                        {
                            _isRotationOperation = true;
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_UP:
                    if (e.TouchCount == 1)
                    {
                        MouseEventArgs mouseArgs = e.MouseEvent;
                        if (mouseArgs.LeftButton == MouseButtonState.Released)
                        {
                            if (!_isRotationOperation)
                            {
                                // The face is hit-tested again at the release. A miss returns
                                // false and leaves the event unhandled.
                                uint prenativeId = sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, (int)M3DCLI.ShapeType.SHAPE_FACE, 0);
                                if (prenativeId == 0)//未抓取到模模型
                                {
                                    return false;
                                }
                                else
                                {
                                    stepCount++;
                                    // Example: with the localized "Sectioning" text and
                                    // sectionNumber at 3, the plane gets that text with "3"
                                    // appended and the counter becomes 4. The counter is static,
                                    // so the next plane made by any clip-plane command continues
                                    // from 4. The normal is negated, so the plane faces into the
                                    // picked face.
                                    M3DCLI.SSectionPlane sSectionPlane = new M3DCLI.SSectionPlane(direction.Nagative(), position);
                                    string name = ControlResource.FindString("Sectioning") + sectionNumber;
                                    sviewControl.SectionManager.AddPlane(sSectionPlane);
                                    sSectionPlane.SetShowCappingPlane(ShowCappingPlane);//设置切割面可见
                                    sSectionPlane.SetName(name);
                                    sectionNumber++;
                                    EditObjectToPane("TeamworkPage", ControlResource.FindString("Sectioning"), "", sSectionPlane, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.ADD, true);
                                    Close();
                                }
                                // Marks the WPF mouse event as handled after the plane has been
                                // made and the command closed.
                                mouseArgs.Handled = true;
                                result = true;
                                _isRotationOperation = false;
                            }

                        }
                    }
                    break;
            }
            return result;
        }
        
        /// <summary>
        /// Replaces any bound dragger with a free explosion dragger over the selection's leaf
        /// models, using the current direction and the given position.
        /// </summary>
        public void bindFreemDragger(Vector3 pos)
        {
            if (m_Dragger != 0)
            {
                unBindDragger();
            }
            selectedLeafModels.Clear();
            M3DCLI.SModel[] selectorModelArray = sviewControl.Selector.GetModels().ToArray();
            getChildModel(selectorModelArray);
            m_Dragger = sviewControl.DraggerManager.BindExplosionFreedomDragger(selectedLeafModels.ToArray(), 0, direction, pos);
        }
        /// <summary>
        /// Depth-first walk that appends to selectedLeafModels every model with no children or a
        /// null child list. Inner nodes are not added, and the list is not cleared here, so callers
        /// clear it first. Example: a selection [A], where A has children B and C and C has child
        /// D, appends B then D.
        /// </summary>
        protected void getChildModel(M3DCLI.SModel[] models)
        {
            for (int i = 0; i < models.Length; i++)
            {
                M3DCLI.SModel model = models[i];
                if (model.GetChildren() != null && model.GetChildren().ToArray().Length != 0)
                {
                    M3DCLI.SModel[] children = (M3DCLI.SModel[])model.GetChildren().ToArray(typeof(M3DCLI.SModel));
                    getChildModel(children);
                }
                else
                {
                    selectedLeafModels.Add(model);
                }
            }
        }
        /// <summary>
        /// Like bindFreemDragger, but binds a plain explosion dragger along the current direction
        /// with no position.
        /// </summary>
        public void bindDragger()
        {
            if (m_Dragger != 0)
            {
                unBindDragger();
            }
            selectedLeafModels.Clear();
            M3DCLI.SModel[] selectorModelArray = sviewControl.Selector.GetModels().ToArray();
            getChildModel(selectorModelArray);
            m_Dragger = sviewControl.DraggerManager.BindExplosionDragger(selectedLeafModels.ToArray(), 0, direction);
        }
        /// <summary>
        /// Safe to call repeatedly: it does nothing when no dragger is bound.
        /// </summary>
        protected void unBindDragger()
        {
            if (m_Dragger != 0)
            {
                sviewControl.DraggerManager.UnBindDragger(m_Dragger);
                m_Dragger = 0;
            }
        }

        public delegate void EditProcessHandle(string title);

        private event EditProcessHandle EditProcessDelegate;

        /// <summary>
        /// Assigns rather than adds, so a later call replaces the earlier handler.
        /// </summary>
        public void AddEditProcessHandle(EditProcessHandle eventHandler)
        {
            EditProcessDelegate = eventHandler;
        }

        /// <summary>
        /// Does nothing when no handler has been set.
        /// </summary>
        public void ShowWarn(String value)
        {
            if (EditProcessDelegate != null)
                EditProcessDelegate(value); //激发事件
        }
    }
    }
