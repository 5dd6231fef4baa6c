/*
 * Base class for the measure commands. It holds the view control, the measure being built, the
 * command type and the step counter that subclasses advance. ProcessEditAndDrag turns raw touch
 * events into three outcomes, which subclasses read from its return value: dragging an existing
 * measurement's label, with an undo record spanning touch down to touch up; hover preselection
 * through the overridable OnPreSelected; and single-click selection of measurements. Once a
 * measurement is created, SaveMeasure registers it and records undo. ReExecute then starts a fresh
 * command of the same runtime type with copied settings and closes the current one. Helpers cover
 * point picking with optional snapping, selection highlighting, warnings through a delegate and
 * emptying a temporary folder.
 */
using System;
using System.Windows.Input;
using MIROVIA.SView.Base;
using MIROVIA.SView.Base.Utils;

namespace MIROVIA.SView.Plugin.MeasureCommand
{
    /// <summary>
    /// 测量类型
    /// </summary>
    public enum MeasureCommandType
    {
        /// <summary>
        /// 直径
        /// </summary>
        MEASURE_DIAMETER = 3,
        /// <summary>
        /// 长度
        /// </summary>
        MEASURE_LENGTH = 1,
        /// <summary>
        /// 无
        /// </summary>
        MEASURE_NONE = 0,
        /// <summary>
        /// 半径
        /// </summary>
        MEASURE_RADIUS = 2,
        /// <summary>
        /// 距离
        /// </summary>
        MEASURE_DISTANCE = 5,
        /// <summary>
        /// 角度
        /// </summary>
        MEASURE_ANGLE = 6,
        /// <summary>
        /// 属性
        /// </summary>
        MEASURE_PROPERTY = 7,
        /// <summary>
        /// 注释
        /// </summary>
        MEASURE_NOTE = 8,
        /// <summary>
        /// 文字注释
        /// </summary>
        MEASURE_TEXT_NOTE = 9,
        /// <summary>
        /// 语音注释
        /// </summary>
        MEASURE_VOICE_NOTE = 10,
        /// <summary>
        /// 编辑测量
        /// </summary>
        MEASURE_EDIT = 11,
        /// <summary>
        /// 文字注释(CT)
        /// </summary>
        MEASURE_CT_TEXT_NOTE = 30,

        MEASURE_PROPERTYNew = 12,
        MEASURE_SEQUENCE_NUM = 13
    }

    /// <summary>
    /// The Measure property must be set before OnExecute runs, because OnExecute configures it with
    /// the type and viewer.
    /// </summary>
    public class SMeasureCommand : SAsyncCommand
    {
        /// <summary>
        /// View控件
        /// </summary>
        protected SViewControl sviewControl = null;

        /// <summary>
        /// 测量类型(M3DCLI.Measurement.TYPE_XX)
        /// </summary>
        private int _measureType;
        /// <summary>
        /// ReExecute copies this into each new command, and OnExecute pushes it into Measure.
        /// </summary>
        public int MeasureType
        {
            get { return _measureType; }
            set { _measureType = value; }
        }

        /// <summary>
        /// 测量类型
        /// </summary>
        protected MeasureCommandType measureCommandType;

        // Handle click
        private float _previousX = 0;
        private float _previousY = 0;
        /// <summary>
        /// Set by a single-finger touch down and cleared when movement exceeds the limit distance
        /// or on touch up; read by IsSingleClick.
        /// </summary>
        private bool _clickflag = false;

        /// <summary>
        /// The last pointer position recorded at touch down or while dragging.
        /// </summary>
        private float _priDragX = 0;
        private float _priDragY = 0;

        /// <summary>
        /// Step counter that subclasses advance through their picking stages; 0 means nothing has
        /// been picked yet.
        /// </summary>
        protected int measureStep = 0;

        //吸附功能
        private bool _useFeaturePnt = false;

        //鼠标按下时选中的实体对象
        private M3DCLI.SMeasure _touchDownSelectedShape = null;
        public delegate void EditProcessHandle(string title);
        /// <summary>
        /// Only one handler is kept, because AddEditProcessHandle assigns it instead of adding to
        /// it.
        /// </summary>
        private event EditProcessHandle EditProcessDelegate;
        /// <summary>
        /// 预览状态标记
        /// </summary>
        private bool _onDrag = false;

        public SMeasureCommand()
        {
            this.SetCommandType(MeasureCommandType.MEASURE_NONE);
        }

        /// <summary>
        /// Chains to the parameterless constructor, so the type is MEASURE_NONE until a subclass
        /// constructor overrides it.
        /// </summary>
        public SMeasureCommand(SViewControl sviewControl) : this()
        {
            this.sviewControl = sviewControl;
        }

        public override void Close()
        {
            // Resets the viewer to selection type 4 and turns preselection off, undoing changes
            // such as the edit command's type 50.
            this.sviewControl.IsPreSelect = false;
            this.sviewControl.GetNViewer().SetSelectType(4);
            base.Close();
        }

        public M3DCLI.SMeasure Measure { set; get; }


        public void SaveMeasure(M3DCLI.SMeasure measure)
        {
            // Registers the measure with the measure manager, then merges it into the TeamworkPage
            // pane as an ADD. The creation is then wrapped in one undo record. Callers in this
            // code pass this.Measure, so the undo entry and the registered measure are the same
            // object.
            this.sviewControl.GetMeasureManager().Add(measure);
            this.EditObjectToPane("TeamworkPage", MIROVIA.SView.Base.Utils.ControlResource.FindString("Model_Measure"), "", measure, MIROVIA.SView.Base.Utils.PropForm.XmlMerger.ADD, true);
            //UnDo/Redo处理的代码
            this.GetUnDoRecorder().BeginRecord(MIROVIA.SView.Base.Utils.ControlResource.FindString("UnDoName_CreateMeasure") + "-" + measure.GetName());
            this.GetUnDoRecorder().CreateMeasure(this.Measure);
            this.GetUnDoRecorder().EndRecord(true);
        }
        /// <summary>
        /// 新建命令重新执行
        /// </summary>
        public void ReExecute()
        { 
            //创建新的命令,
            SMeasureCommand measureCommand = (SMeasureCommand)Activator.CreateInstance(this.GetType());
            //添加到命令队列
            this.GetManager().AddCommand(measureCommand);
            measureCommand.SetCommandType(this.GetCommandType());
            measureCommand.MeasureType = this.MeasureType;
            measureCommand.IsEnableUndo = this.IsEnableUndo;
            // Fetched again here because Close below uses sviewControl.
            this.sviewControl = this.GetManager().GetSView();
            foreach (SCommandEventHandlerDelegate eve in this.GetEventHandlers())
            {
                measureCommand.AddEventHandler(eve);
            }
            // Closes this command before the new one executes, so the old command's cleanup does
            // not undo the new one's viewer settings.
            this.Close();
            measureCommand.Execute();

        }

        public override void OnExecute()
        {
            // Commands built by the parameterless constructor have no view control, so it is taken
            // from the manager here.
            this.sviewControl = this.GetManager().GetSView();
            this.Measure.SetMeasureType(this.MeasureType);
            this.Measure.SetView(this.sviewControl.GetNViewer());

            if (this.sviewControl != null)
            {
                this.sviewControl.IsPreSelect = false;
            }
            base.OnExecute();
        }

        public void SetCommandType(MeasureCommandType measureCommandType)
        {
            this.measureCommandType = measureCommandType;
        }


        public MeasureCommandType GetCommandType()
        {
            return this.measureCommandType;
        }

        protected override void OnAsyncExecute(string[] args)
        {

        }

        /// <summary>
        /// 选中点(优先选择特征点,其次选择实体点)  默认使用吸附功能
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public uint SelectedPnt(float x, float y, bool isFerture)
        {
            uint nativeId = 0;
            if (isFerture)
            {
                nativeId = sviewControl.GetNViewer().SelectTempShape(x, y, -2, 0);
            }
            if (nativeId <= 0)
            {
                nativeId = sviewControl.GetNViewer().SelectTempShape(x, y, -1, 0);
            }
            return nativeId;

        }
        /// <summary>
        /// 使用特征点
        /// </summary>
        /// <returns></returns>
        public bool IsUseFeaturePnt()
        {
            return this._useFeaturePnt;
        }

        public void SetUseFeaturePnt(bool useFeaturePnt)
        {
            this._useFeaturePnt = useFeaturePnt;
        }

        /// <summary>
        /// Clears any existing preselection first, then sets both the viewer highlight and the
        /// selector membership for the same id.
        /// </summary>
        public void SetShapeSelected(uint nativeId, bool selected)
        {
            this.sviewControl.Selector.RemovePreSelect();

            this.sviewControl.GetNViewer().PreSelect(nativeId, selected);
            if (selected)
            {
                this.sviewControl.Selector.AddShape(nativeId);
            }
            else
            {
                this.sviewControl.Selector.RemoveShape(nativeId);
            }

        }

        /// <summary>
        /// Works as a small state machine over down, move and up events. For example, with a limit
        /// of 5 and a touch down at (100, 100), a move to (103, 104) keeps the click, but a move to
        /// (106, 100) cancels it. The touch up then returns true only if the click flag survived. A
        /// down with more than one touch does not set the flag.
        /// </summary>
        protected bool IsSingleClick(SMotionEvent e)
        {
            bool isSingleClick = false;
            SMotionEvent.TOUCH_MASK mask = e.EventType;
            switch (mask)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    //判断点击次数
                    if (e.TouchCount == 1)
                    {
                        _clickflag = true;
                    }
                    _previousX = e.X;
                    _previousY = e.Y;
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    uint limitDistance = M3DCLI.SParameters.GetLimitDistance();
                    //偏差小于限定距离认为是单击事件
                    if (Math.Abs(e.X - _previousX) >= limitDistance || Math.Abs(e.Y - _previousY) >= limitDistance)
                    {
                        _clickflag = false;
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    if (_clickflag == true)
                    {
                        // 鼠标单击(左键按下->左键弹起为单击)
                        isSingleClick = true;
                    }
                    _clickflag = false;
                    break;
                default:
                    break;
            }
            return isSingleClick;
        }

        /// <summary>
        /// The default returns 1, so a hover event counts as handled; subclasses override this to
        /// preselect shapes.
        /// </summary>
        protected virtual int OnPreSelected(object sender, SMotionEvent e)
        {
            return 1;
        }

        /// <summary>
        /// Returns 1 when a drag or a click on a measurement consumed the event. It returns 2 when
        /// the event is not a single click. It returns 0 on a click that hit no measurement, which
        /// subclasses treat as a pick. Hover moves return the OnPreSelected result instead.
        /// </summary>
        public int ProcessEditAndDrag(object sender, SMotionEvent e)
        {
            int result = 0;
            //如果有实体被选择,其优先级高
            switch (e.EventType)
            {
                case SMotionEvent.TOUCH_MASK.TOUCH_DOWN:
                    if (e.TouchCount == 1)
                    {
                        _priDragX = e.X;
                        _priDragY = e.Y;
                        // A single-finger press on a measurement starts a possible drag; when undo
                        // is enabled, it also opens an undo record for the edit.
                        uint nativeId = this.sviewControl.GetNViewer().SelectTempShape(_priDragX, _priDragY, (int)M3DCLI.ShapeType.SHAPE_MEASURE_BASE, 0);
                        if (nativeId > 0)
                        {
                            M3DCLI.SShape selected = this.sviewControl.NativeShapeManager.GetShape(nativeId);
                            if (selected is M3DCLI.SMeasure)
                            {
                                _touchDownSelectedShape = (M3DCLI.SMeasure)selected;
                            }
                            if (this.IsEnableUndo && _touchDownSelectedShape != null)
                            {
                                this.GetUnDoRecorder().BeginRecord(MIROVIA.SView.Base.Utils.ControlResource.FindString("UnDoName_EditMeasure") + "-" + _touchDownSelectedShape.GetName());
                                this.GetUnDoRecorder().EditMeasure(_touchDownSelectedShape);
                            }
                        }
                        else
                        {
                            _touchDownSelectedShape = null;
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_MOVE:
                    if (e.TouchCount == 1)
                    {
                        //有测量被选中
                        if (_touchDownSelectedShape != null)
                        {
                            _onDrag = true;
                            _priDragX = e.X;
                            _priDragY = e.Y;

                            _touchDownSelectedShape.UpdateImagePos(_priDragX, _priDragY);
                            this.sviewControl.Refresh();
                            return 1;
                        }
                        MouseEventArgs mouseEvent = e.MouseEvent;
                        // A move with no button pressed counts as hovering; it refreshes the view
                        // and lets the subclass preselect.
                        if (mouseEvent.LeftButton == MouseButtonState.Released
                            && mouseEvent.MiddleButton == MouseButtonState.Released
                            && mouseEvent.RightButton == MouseButtonState.Released)
                        {
                            this.sviewControl.Refresh();
                            return this.OnPreSelected(sender, e);
                        }
                    }
                    break;
                case SMotionEvent.TOUCH_MASK.TOUCH_UP:
                    // Closes the undo record opened at touch down and releases the held
                    // measurement.
                    this.GetUnDoRecorder().EndRecord(true);
                    _touchDownSelectedShape = null;
                    break;
                default:
                    break;
            }
            // After a drag, the next event that gets here, normally the touch up, returns 1 once,
            // so releasing after a drag is not treated as a click.
            if (_onDrag == true)
            {
                _onDrag = false;
                return 1;
            }
            //单击事件
            if (this.IsSingleClick(e) == false)//不认为是单击事件
            {
                //不认为是单击事件
                return 2;
            }
            // On a click, a hit measurement is added to the selector, and a voice note is also
            // asked to play by its id. A miss clears the measurement selection and returns 0 so
            // the subclass can handle the click.
            uint measureNativeId = sviewControl.GetNViewer().SelectTempShape(e.X, e.Y, (int)M3DCLI.ShapeType.SHAPE_MEASURE_BASE, 0);
            if (measureNativeId > 0)
            {
                M3DCLI.SShape shape = sviewControl.NativeShapeManager.GetShape(measureNativeId);
                if (shape != null)
                {
                    this.sviewControl.Selector.AddShape(shape);
                    result = 1;
                    if (shape is M3DCLI.SVoiceNote)
                    {
                        this.sviewControl.MeasureVoiceNoteStr("play", measureNativeId.ToString());
                    }
                }                
            }
            else
            {
                this.sviewControl.GetMeasureManager().ClearSelected();
            }

            return result;
        }

         /// <summary>
         /// Replaces any handler registered earlier.
         /// </summary>
         public void AddEditProcessHandle(EditProcessHandle eventHandler)
        {
            this.EditProcessDelegate = eventHandler;
        }


        /// <summary>
        /// 提示信息
        /// </summary>
        /// <param name="value"></param>
        public void ShowWarn(string value)
        {
            // Does nothing when no handler has been registered.
            if (this.EditProcessDelegate != null)
            {
                this.EditProcessDelegate(value);
            }
        }

        /// <summary>
        /// 清空保存文件夹的内容
        /// </summary>
        protected void ClearSaveFile(){
            // The folder is data/temp/measure/ under the application's base directory.
            string saveRootDir = System.AppDomain.CurrentDomain.BaseDirectory + "data/temp/measure/";
            this.ClearSaveFile(saveRootDir);
        }


        /// <summary>
        /// Creates the folder if it is missing, then deletes everything inside it while keeping the
        /// folder itself.
        /// </summary>
        private void ClearSaveFile(string dir)
        {
            if (!System.IO.Directory.Exists(dir))
            {
                System.IO.DirectoryInfo dirinfo = new System.IO.DirectoryInfo(dir);
                dirinfo.Create();
            }
            foreach (string str in System.IO.Directory.GetFileSystemEntries(dir))
            {
                if (System.IO.File.Exists(str))//如果是文件,修改成普通文件,进行删除
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(str);
                    // Read-only files are reset to Normal first, because File.Delete refuses to
                    // delete read-only files.
                    if (fileInfo.Attributes.ToString().IndexOf("ReadOnly") != -1)
                    {
                        fileInfo.Attributes = System.IO.FileAttributes.Normal;
                    }
                    System.IO.File.Delete(str);
                }
                else//如果是文件夹,先删除里边内容,再删除文件夹
                {
                    System.IO.DirectoryInfo dirinfo = new System.IO.DirectoryInfo(str);
                    // Subfolders are emptied recursively first, because Directory.Delete without
                    // the recursive flag only removes empty folders.
                    if (dirinfo.GetFileSystemInfos().Length != 0)
                    {
                        this.ClearSaveFile(dirinfo.FullName);
                    }
                    System.IO.Directory.Delete(str);
                }

            }
        }
    }
}
