/*
 * Places a serial-number annotation on a model in the 3D view, numbering each new one after the
 * highest number already present. OnExecute saves the viewer's pick settings, registers a selector
 * listener, prepares an order-type annotation and turns off section selection. Moves before the
 * first press drag a marker over the picked point, and the first press fixes the first anchor.
 * Moves then preview the annotation with its leader and stub, and the second press commits it with
 * an undo record and begins a new one. AddShape fills in the number once a model is selected, and
 * Close reverses each setting change.
 */
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;
using M3DCLI;
using SyriNex;
using System;
using System.Collections.Generic;

namespace MIROVIA.SView.Plugin.SignCommand
{
    /// <summary>
    /// _annotationStep holds progress (0 before the first anchor, 1 while previewing). The flags
    /// record a valid marker position, a chosen model, and whether the current annotation exists in
    /// the view, which tells Close whether to delete it.
    /// </summary>
    class SSignSerialNumberCommand : SAsyncCommand
    {
        private SViewControl sviewControl = null;
        private SAnnotation _annotation;
        private int _annotationStep = 0;
        private SImage _pointImage = null;
        private bool _bCreatedAnnotation = false;
        private bool _bValidFirstPoint = false;
        private bool _bSelectedModel = false;
        /// <summary>
        /// Holds the viewer pick settings captured in Init and restored in Close.
        /// </summary>
        private int _pickShapeType = 4;
        private int _pickGeoType;
        private SignSerialNumberListener _signSerialNumberListener = null;
        public SSignSerialNumberCommand() { }
        protected override void OnAsyncExecute(string[] args)
        {
        }

        public override void OnExecute()
        {
            this.sviewControl = this.GetManager().GetSView();
            Init();
            // Section selection is switched off while the command runs and switched back on in
            // Close.
            this.sviewControl.SectionManager.SetSectionSelectable(false);
        }

        // 初始化视图环境
        private void Init()
        {
            // Captured before the overrides below, so Close restores the settings that were active
            // before the command started.
            _pickShapeType = sviewControl.PickShapeType;
            _pickGeoType = sviewControl.PickGeoType;
            // The listener and the annotation are built only when absent, so a repeated Init
            // reuses them.
            if (_signSerialNumberListener == null)
            {
                _signSerialNumberListener = new SignSerialNumberListener(this);
            }
            sviewControl.Selector.AddListener(_signSerialNumberListener);
            if (_annotation == null)
            {
                _annotation = new SAnnotation();
                _annotation.SetAnnotationType(SAnnotation.ANNOTATION_TYPE_ORDER);
                _annotation.SetView(sviewControl.GetNViewer());
            }
            // 拾取面
            sviewControl.PickShapeType = 404;
            sviewControl.PickGeoType = 0;

            // 显示提示图标
            if (_pointImage != null)
            {
                sviewControl.ModelManager.DeleteFromTemp(_pointImage);
                _pointImage = null;
            }
            RemovePoint();
            // 显示提示信息
            EditProcessDelegate(ControlResource.FindString("SerialNumberAnnotationFirstPoint"));
        }
        /// <summary>
        /// 移除选择器侦听器
        /// </summary>
        public void RemoveListener()
        {
            // Removes the instance registered in Init; nulling it lets the next Init create a new
            // listener.
            sviewControl.Selector.RemoveListener(_signSerialNumberListener);

            // 释放侦听器
            _signSerialNumberListener = null;
        }
        private void RemovePoint()
        {
            if (_pointImage != null)
            {
                sviewControl.ModelManager.DeleteFromTemp(_pointImage);
                _pointImage = null;
            }
        }

        /// <summary>
        /// Press and move events drive the placement, and what they do depends on _annotationStep.
        /// Release events are ignored, and the method returns false on every path.
        /// </summary>
        public override bool OnTouchHandle(object sender, SMotionEvent e)
        {
            bool bOwnerHandle = false;
            if (sviewControl == null)
                return bOwnerHandle;

            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_DOWN:
                    if (_annotationStep == 0)
                    {
                        AddPointImage(e);
                    }
                    else if (_annotationStep == 1)
                    {
                        ExecuteNextLoop();
                    }
                    break;
                case SMotionEvent.TOUCH_MOVE:
                    if (_annotationStep == 0)
                    {
                        ShowPointImage(e);
                    }
                    else if (_annotationStep == 1)
                    {
                        PreviewAnnotation(e);
                    }
                    break;
                case SMotionEvent.TOUCH_UP:
                    break;
                default:
                    break;
            }
            return bOwnerHandle;
        }
        /// <summary>
        /// Adds the finished annotation to the manager and links its create ID to the current model
        /// view when that view reports an update state. It then publishes the annotation to the
        /// TeamworkPage pane as an ADD entry and records an undo step named after its number text.
        /// </summary>
        private void ExecuteNextLoop()
        {
            if (_annotation != null)
            {
                sviewControl.AnnotationManager.Add(_annotation);

                SModelView view = sviewControl.GetCurrentModelView();
                if (view != null && view.GetUpDataModelState())
                {
                    view.AddNoteId((int)_annotation.GetCreateID());
                }

                this.EditObjectToPane("TeamworkPage", ControlResource.FindString("Model_Number"), "", _annotation, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.ADD, true);
            }

            // 记录UNDO
            UnDoCLI.CLIUnDoRecorder unDoRecorder = sviewControl?.GetUnDoRecorder();
            unDoRecorder.BeginRecord(ControlResource.FindString("UnDoName_CreateAnnotation") + "-" + _annotation.GetText());
            unDoRecorder.CreateAnnotation(_annotation);
            unDoRecorder.EndRecord(true);

            // Resets to step 0 with _bCreatedAnnotation cleared, so Close will not delete the
            // annotation just committed; the new order annotation starts the next placement.
            _annotationStep = 0;
            _bCreatedAnnotation = false;
            _bValidFirstPoint = false;
            _bSelectedModel = false;
            RemovePoint();
            _annotation = new SAnnotation();
            _annotation.SetAnnotationType(SAnnotation.ANNOTATION_TYPE_ORDER);
            _annotation.SetView(sviewControl.GetNViewer());


            //显示引导提示
            EditProcessDelegate(ControlResource.FindString("SerialNumberAnnotationFirstPoint"));
        }

        /// <summary>
        /// Called on moves in step 1. Without a model chosen through AddShape, the placement is
        /// dropped and the marker removed, so the user starts again from the first point.
        /// </summary>
        private void PreviewAnnotation(SMotionEvent e)
        {
            if (!_bSelectedModel)
            {
                _annotationStep = 0;
                _bValidFirstPoint = false;
                _bSelectedModel = false;
                RemovePoint();
                return;
            }
            // Styled and created once per annotation; a false result from Create leaves the flag
            // clear so the next move retries.
            if (!_bCreatedAnnotation)
            {
                _annotation.SetFillColor(Color.WHITE);
                _annotation.SetFrameColor(Color.BLACK);
                _annotation.SetHaveLenderLine(true);
                _annotation.SetHaveEnvelope(true);
                _annotation.SetHaveStub(true);
                _annotation.SetFixed(false);
                if (_annotation.Create())
                    _bCreatedAnnotation = true;
            }

            // The second anchor tracks the pointer, and the third lies 50 units to the side away
            // from the first anchor at the same Y. With the first anchor at X 200, a move to X 120
            // puts the third anchor at 70. When X equals the first anchor, the left half of the
            // view sends it right and the right half sends it left.
            _annotation.SetSecondAnchorX(e.X);
            _annotation.SetSecondAnchorY(e.Y);

            float thirdAnchorX = 0;
            float thirdAnchorY = e.Y;
            if (e.X > _annotation.GetFirstAnchorX())
            {
                thirdAnchorX = e.X + 50;
            }
            else if (e.X < _annotation.GetFirstAnchorX())
            {
                thirdAnchorX = e.X - 50;
            }
            else
            {
                int width = (int)sviewControl.Width;
                if (e.X <= width / 2)
                {
                    thirdAnchorX = e.X + 50;
                }
                else
                {
                    thirdAnchorX = e.X - 50;
                }
            }
            _annotation.SetThirdAnchorX(thirdAnchorX);
            _annotation.SetThirdAnchorY(thirdAnchorY);

            _annotation.UpdateImagePos(e.X, e.Y);
            sviewControl.Refresh();
        }

        /// <summary>
        /// 添加序号
        /// </summary>
        /// <param name="shape"></param>
        public void AddShape(SShape shape)
        {
            // Non-model shapes are ignored. The text is the next free number padded with one space
            // on each side, falling back to 1 when no existing order annotation holds a usable
            // number.
            if (shape is SModel)
            {
                int number = GetModelOrder();
                if (number == -1)
                {
                    number = 1;
                }
                string str = " ";
                str += number.ToString();
                str += " ";

                _annotation.SetText(str);


                _bSelectedModel = true;
            }
        }

        /// <summary>
        /// Scans the existing order annotations and returns one more than the largest number found,
        /// or -1 when none qualify. Texts are trimmed first, so padded values such as " 3 " parse,
        /// and texts that fail to parse throw inside the try and are skipped. Texts " 3 ", " 7 "
        /// and "A" give 4, then 8, with "A" ignored, so the method returns 8.
        /// </summary>
        private int GetModelOrder()
        {
            int order = -1;
            List<SAnnotation> annoList = new List<SAnnotation>();
            sviewControl.AnnotationManager.GetAnnotationByType(SAnnotation.ANNOTATION_TYPE_ORDER, ref annoList);
            foreach (SAnnotation anno in annoList)
            {
                if (anno.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_ORDER)
                {
                    int curOrder = -1;
                    string targetStr = anno.GetText();
                    if (targetStr != null)
                    {
                        targetStr = targetStr.Trim();
                        try
                        {
                            curOrder = Convert.ToInt32(targetStr);
                            // Because order starts at -1, a parsed value below -1 never raises it,
                            // and a value of -1 yields 0, which AddShape then uses as " 0 ".
                            if (curOrder >= order)
                            {
                                order = curOrder + 1;
                            }
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                }
            }
            return order;
        }

        private void AddPointImage(SMotionEvent e)
        {
            if (sviewControl == null) return;
            if (_pointImage == null) return;

            // A press counts only after a move has placed the marker at a pick position; otherwise
            // it is ignored and the step stays at 0.
            if (!_bValidFirstPoint) return;
            if (_annotationStep == 0)
            {
                // 设置批注的第一个位置(视窗的绝对坐标)
                _annotation.SetFirstAnchorX(e.X);
                _annotation.SetFirstAnchorY(e.Y);
                _annotationStep++;
                // 显示提示信息
                EditProcessDelegate(ControlResource.FindString("SerialNumberAnnotationSecondPoint"));
            }
        }
        private void ShowPointImage(SMotionEvent e)
        {
            if (sviewControl == null) return;
            // Cleared before picking and set again only after the marker is moved, so the flag
            // refers to the latest move.
            _bValidFirstPoint = false;
            Vector3 position = sviewControl.GetNViewer().GetPickPosition(e.X, e.Y,true);
            if (_pointImage == null)
            {
                // Created once with a fixed 0.2 by 0.2 size at the first pick position, drawn on
                // top and not fixed to the screen, then added to the temporary set; later moves
                // only reposition it.
                _pointImage = sviewControl.ModelManager.CreateImage();
                string strPath = AppDomain.CurrentDomain.BaseDirectory + "data\\pic\\pointr2.png";
                _pointImage.SetImagePath(strPath);
                _pointImage.SetImageSize(position, new Vector2(0.2f, 0.2f));
                _pointImage.SetAllowScall(false);
                _pointImage.SetAllowRotate(false);
                _pointImage.SetInTopShow(true);
                _pointImage.SetFixShowInScreen(false);
                sviewControl.ModelManager.AddToTemp(_pointImage);
            }
            _pointImage.SetImagePosition(position);
            _bValidFirstPoint = true;
            sviewControl.Refresh();
        }

        public override void Close()
        {
            // Deletes only an annotation that was created for preview but not committed, since
            // ExecuteNextLoop clears the flag after committing.
            if (_bCreatedAnnotation)
            {
                _annotation.Delete();
            }
            //移除侦听器
            RemoveListener();

            //移除拾取点
            RemovePoint();

            //恢复拾取对象
            sviewControl.PickShapeType = _pickShapeType;
            sviewControl.PickGeoType = _pickGeoType;

            //清除标题
            EditProcessDelegate("");
            // Re-enables the section selection turned off in OnExecute.
            this.sviewControl.SectionManager.SetSectionSelectable(true);
            base.Close();
        }
        private event EditProcessHandle EditProcessDelegate = null;
        /// <summary>
        /// Replaces any earlier handler. Init invokes the handler directly, so one is expected to
        /// be set before OnExecute.
        /// </summary>
        public void AddEditProcessHandle(EditProcessHandle eventHandler)
        {
            EditProcessDelegate = eventHandler;
        }

        public delegate void EditProcessHandle(string title);

    }
}
