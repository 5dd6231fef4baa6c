/*
 * Hosts a native 3D viewer inside a WPF user control: a SharpGL OpenGL context renders off screen,
 * and its pixels are copied on each timer tick into a WriteableBitmap shown by the image element.
 * Mouse, wheel and touch input become one-point or two-point OperaDown/OperaMove/OperaUp calls on
 * the native Viewer, after the current command has first refusal, and clicks become picks that
 * feed the Selector. A 10 ms DispatcherTimer drives RenderFrame, while Refresh only re-arms a
 * frame counter, so callers request redraws rather than draw. Opening, closing and saving files
 * coordinate the Viewer with many lazily created managers, and completion events reach the UI
 * thread later through one-shot timers. Native viewer access is serialized on LockThis; the OpenGL
 * context is serialized separately by locking gl.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Threading;
using System.IO;

using System.Timers;

using Ionic.Zip;



using M3DCLI;
using System.Management;

using SyriNex;
using MIROVIA.SView.SViewExtension;
using AnimationDesignerCLI;

using UnDoCLI;

using MIROVIA.SView.SViewExtension.HotSpot;

using MIROVIA.SView.Base.Loader;
using MIROVIA.SView.Base.RenderContextProviders;
using MIROVIA.SView.Base.Version;
using SharpGL;
using SharpGL.WPF;
using System.Runtime.InteropServices;
using Colors = System.Windows.Media.Colors;
using Color = SyriNex.Color;
using Rect = System.Windows.Rect;

using System.Windows.Threading;



using Log4N;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.SViewExtension.Selection;
using MIROVIA.SView.SViewExtension.Group;
using MIROVIA.SView.SViewExtension.Pivot;
using MIROVIA.SView.SViewExtension.Link;
using MIROVIA.SView.SViewExtension.Story;
using MIROVIA.SView.Base.Native;
using MIROVIA.SView.Base.Layer;
using MIROVIA.SView.Base.Extern;
using MIROVIA.SView.Base.ModelView;
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;



namespace MIROVIA.SView.Base
{
    /// <summary>
    /// SViewControl.xaml 的交互逻辑
    /// </summary>
    public partial class SViewControl : UserControl, IDisposable
    {
        /// <summary>
        /// 命令的拖动处理结果（ProcessEditAndDrag 的返回值）：1 拖动改变了对象，2 正在拖动视图（非单击），3 拾取或结束拖动
        /// </summary>
        public enum DragMask
        {
            ValueChanged = 1,
            Dragging = 2,
            Dragged = 3
        }

        /// <summary>
        /// Defaults to the lite edition until a host assigns VersionType.
        /// </summary>
        private VersionType _versionType = VersionType.SVIEWLITE;

        /// <summary>
        /// Notifications for the host. The begin, end, finished and read-end load events are raised
        /// about 100 ms after their Fire helper is called, on the UI thread. The mouse events carry
        /// control-relative coordinates already turned into strings.
        /// </summary>
        public event SViewBase_Loaded ControlLoadedEvent;
        public event SViewBase_FileLoadBegin FileLoadBeginEvent;
        public event SViewBase_FileLoading FileLoadingEvent;
        public event SViewBase_FileLoadEnd FileLoadEndEvent;
        public event SViewBase_FileLoadFinished FileLoadFinishedEvent;


        public event SViewBase_RightMouseDown RightMouseDownEvent;
        public event SViewBase_RestoreView RestoreViewEvent;
        public event SViewBase_LeftMouseDown LeftMouseDownEvent;
        public event SViewBase_FullScreen FullScreenEvent;
        public event SViewBase_LeftMouseDoubleClick LeftMouseDoubleClickEvent;
        public event SViewBase_RightMouseDoubleClick RightMouseDoubleClickEvent;
        public event SViewBase_MiddleMouseDoubleClick MiddleMouseDoubleClickEvent;
        //readend
        public event SViewBase_ReadEndEventHandler ReadEndEvent;
        public event SViewBase_CreateCompNameBeginHandler CreateCompNameBeginEvent;
        public event SViewBase_CreateSerilNumberBeginHandler CreateSerialNumberBeginEvent;
        public event SViewBase_CreateMeasureEndHandler CreateMeasureEndEvent;
        public event SViewBase_PlayBeginHandler PlayBeginEvent;

        /// <summary>
        /// Time of the last middle-button press. SViewBaseControlMouseDown compares each new middle
        /// press against it and treats a gap under 500 ms as a middle double click.
        /// </summary>
        private DateTime _previousMiddleButtonDownTime = DateTime.Now;

        /// <summary>
        /// Called at the end of InitViewer with null event args, so ControlLoadedEvent handlers
        /// must not use the RoutedEventArgs.
        /// </summary>
        private void FireBaseLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            if (null != ControlLoadedEvent)
            {
                ControlLoadedEvent(sender, routedEventArgs);
            }

        }

        /// <summary>
        /// This Fire helper and the ones that follow it up to FirePlayBeginEvent raise their event
        /// at once on the caller's thread, and they do nothing when there is no subscriber.
        /// </summary>
        public void FireCreateCompNameBeginEvent()
        {
            if (CreateCompNameBeginEvent != null)
                CreateCompNameBeginEvent(this);
        }

        public void FireCreateSerialNumberBeginEvent()
        {
            if (CreateSerialNumberBeginEvent != null)
                CreateSerialNumberBeginEvent(this);
        }

        public void FireCreateMeasureEndEvent(string strGUID)
        {
            if (CreateMeasureEndEvent != null)
                CreateMeasureEndEvent(this, strGUID);
        }

        public void FirePlayBeginEvent(int iProcessID,int iStepID)
        {
            if (PlayBeginEvent != null)
                PlayBeginEvent(this,iProcessID,iStepID);
        }


        /// <summary>
        /// Nothing is scheduled when ReadEndEvent has no subscriber at call time. Otherwise a new
        /// System.Timers.Timer is created for each call and fires once after 100 ms. Its handler
        /// stops and disposes it, which is what makes it one-shot.
        /// </summary>
        public void FireReadEndEvent()
        {
            if (ReadEndEvent != null)
            {
                System.Timers.Timer timer = new System.Timers.Timer();
                timer.Elapsed += new System.Timers.ElapsedEventHandler(ReadEndEventTimerOut);
                timer.Interval = 100;
                timer.Enabled = true;
            }
        }
      
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so the event is marshalled
        /// to the UI thread with BeginInvoke. ReadFilePath is read when the queued delegate runs,
        /// not when FireReadEndEvent was called. The subscriber check is repeated because handlers
        /// may have detached during the delay.
        /// </summary>
        private void ReadEndEventTimerOut(object sender, System.Timers.ElapsedEventArgs e)
        {
            System.Timers.Timer timer = sender as System.Timers.Timer;
            timer.Stop();
            timer.Dispose();

            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
            {
                if (ReadEndEvent != null)
                {
                    ReadEndEvent(this, this.ReadFilePath);
                }
            }));
        }

        /// <summary>
        /// Only forwards the flag to FullScreenEvent subscribers. The control does not change its
        /// own size or window state here.
        /// </summary>
        public void FullScreen(bool isFullScreen)
        {
            if (FullScreenEvent != null)
            {
                FullScreenEvent(isFullScreen);
            }
        }


        /*
         * 
         * OpenGL Initialized
         * 
         */
        #region OpenGL Methods

        /// <summary>
        /// Called when OpenGL has been initialized.
        /// </summary>
        [Category("SharpGL"), Description("Called when OpenGL has been initialized.")]
        public event OpenGLEventHandler OpenGLInitialized;

        /// <summary>
        /// Called whenever OpenGL drawing can should occur.
        /// </summary>
        [Category("SharpGL"), Description("Called whenever OpenGL drawing can should occur.")]
        public event OpenGLEventHandler OpenGLDraw;

        /// <summary>
        /// Called when the control is resized - you can use this to do custom viewport projections.
        /// </summary>
        [Category("SharpGL"), Description("Called when the control is resized - you can use this to do custom viewport projections.")]
        public event OpenGLEventHandler Resized;

        /// <summary>
        /// The OpenGL object. Use this to do all your rendering!
        /// OpenGL.UnsafeInvokeIfRequired() method can be used if you want to draw code manually, outside of the render loop.
        /// </summary>
        public OpenGL OpenGL
        {
            // The same OpenGL instance that OnApplyTemplate creates the context on and that
            // RenderFrame draws with.
            get { return gl; }
        }

        /// <summary>
        /// This dependency property controls the frame rate at which the control will update.
        /// Use this rather than adjusting code in the OpenGLDraw event.
        /// </summary>
        private static readonly DependencyProperty FrameRateProperty =
            DependencyProperty.Register("FrameRate", typeof(double), typeof(SViewControl), new PropertyMetadata(100.0, OnFrameRateChanged));

        /// <summary>
        /// The name of the frame rate property.
        /// </summary>
        public double FrameRate
        {
            // Defaults to 100. Drawing is paced by the DispatcherTimer started in
            // OpenGLControl_Loaded, not by this value.
            get { return (double)GetValue(FrameRateProperty); }
            set { SetValue(FrameRateProperty, value); }
        }
        /// <summary>
        /// This dependency property controls the type of render context used.
        /// It defaults to DIBSection - you can experiment with this to find the mode that works for you.
        /// </summary>
        private static readonly DependencyProperty RenderContextTypeProperty =
            DependencyProperty.Register("RenderContextType", typeof(RenderContextType), typeof(SViewControl), new PropertyMetadata(RenderContextType.DIBSection, OnRenderContextTypeChanged));

        /// <summary>
        /// The name of the render context type property.
        /// </summary>
        public RenderContextType RenderContextType
        {
            // The constructor sets this to FBO. OnApplyTemplate reads it when it creates the
            // context, and FillImageSource reads it to decide whether to flip the image
            // vertically.
            get { return (RenderContextType)GetValue(RenderContextTypeProperty); }
            set { SetValue(RenderContextTypeProperty, value); }
        }

        private static void OnRenderContextTypeChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
        }

        private static void OnFrameRateChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        public void Dispose()
        {
            //  Stop the timer.

            StopRender();

            // StopRender runs first so that no timer tick draws while Dispose(true) closes the
            // file and releases the native viewer. The render context provider is released only
            // after that.
            Dispose(true);

            //  Dispose the context.
            gl.RenderContextProvider.Dispose();
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// The open GL version.
        /// </summary>
        private static readonly DependencyProperty OpenGLVersionProperty =
            DependencyProperty.Register("OpenGLVersion", typeof(OpenGLVersion), typeof(SViewControl), new PropertyMetadata(OpenGLVersion.OpenGL2_1));

        /// <summary>
        /// Gets or sets the open GL version.
        /// </summary>
        public OpenGLVersion OpenGLVersion
        {
            // Read once, when OnApplyTemplate creates the context, so it has to be set before the
            // template is applied.
            get { return (OpenGLVersion)GetValue(OpenGLVersionProperty); }
            set { SetValue(OpenGLVersionProperty, value); }
        }

        /// <summary>
        /// Cleans up references to this viewmodel.
        /// </summary>
        ~SViewControl()
        {
            _mouseWheelTimer.Stop();
            _mouseWheelTimer = null;
            // disposing=false makes Dispose(bool) call only the native CloseFile instead of the
            // managed CloseFile sequence, which touches many other managed objects.
            Dispose(false);
        }

        private static readonly DependencyProperty DrawFPSProperty =
            DependencyProperty.Register("DrawFPS", typeof(bool), typeof(SViewControl),
                new PropertyMetadata(false));

        private bool _drawFPS;

        /// <summary>
        /// OpenGLControl的性能分析
        /// </summary>
        public bool DrawFPS
        {
            get
            {
                return _drawFPS;
            }

            set
            {
                // The setter only toggles the FPS label. SViewBaseControlOpenGlDraw writes the
                // frame rate into the label on each frame only while DrawFPS is true. Hidden keeps
                // the label's layout space reserved, where Collapsed would not.
                _drawFPS = value;
                if (_drawFPS)
                {
                    FPS.Visibility = Visibility.Visible;
                }
                else
                {
                    FPS.Visibility = Visibility.Hidden;
                }
            }
        }

        //指示点
        private M3DCLI.SPoint IndicatorPoint;
        /// <summary>
        /// 显示指示点当前的点位置
        /// </summary>
        /// <param name="pos"></param>
        public void ShowIndicator(Vector3 pos)
        {
            // The indicator is created lazily on the first call as a 2-unit red point that cannot
            // be selected, and it is registered once with the geometry manager. Later calls only
            // show it and move it to pos. CloseFile removes it and sets it to null, so the next
            // call after a close creates a new one.
            if (this.IndicatorPoint == null)
            {
                this.IndicatorPoint = new SPoint();
                this.IndicatorPoint.SetSize(2.0f);
                Color redColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);
                this.IndicatorPoint.SetColor(redColor);
                this.IndicatorPoint.SetStyle((SBaseGeoData.SPoint_Style.Point));
                this.IndicatorPoint.SetName("IndicatorPoint");
                this.IndicatorPoint.SetSetSelectable(false);
                GetGeometryModelManager().AddGeoData(this.IndicatorPoint);
            }

            this.IndicatorPoint.SetVisible(true);
            this.IndicatorPoint.SetPoint(pos);
        }

        /// <summary>
        /// 隐藏指示点
        /// </summary>
	    public void HideIndicator()
        {
            // Only hides the point and keeps it registered. Calling this before any ShowIndicator
            // does nothing.
            if (IndicatorPoint != null)
                this.IndicatorPoint.SetVisible(false);
        }

        /// <summary>
        /// The one SharpGL context. It is also the lock object for RenderFrame, UpdateOpenGLControl
        /// and OnApplyTemplate, separate from LockThis, so GL work and native viewer calls take
        /// different locks.
        /// </summary>
        private OpenGL gl = new OpenGL();
        protected Stopwatch stopwatch = new Stopwatch();

        public Canvas GetCanvas()
        {
            return this.canvas;
        }
        /// <summary>
        /// The constructor only loads the XAML, hooks Loaded/Unloaded and builds the two parameter
        /// objects. The native viewer is created when Loaded runs InitViewer. Members that use
        /// _nViewer without a null check require the control to have loaded first.
        /// </summary>
        public SViewControl()
        {
            this.InitializeComponent();

            //窗口默认以FBO显示
            RenderContextType = RenderContextType.FBO;
            //  Hook the events, so we know when the window has been unloaded (or loaded).
            this.Unloaded += new RoutedEventHandler(OpenGLControl_Unloaded);
            this.Loaded += new RoutedEventHandler(OpenGLControl_Loaded);

            // Each parameter object gets a back-reference to this control. GetParameters and
            // GetDesignerParameters assign the reference again on every call.
            _parameters = new SViewParameters(this);
            _designerParameters = new SViewDesignerParameters(this);
        }

        public VersionType VersionType
        {
            get { return _versionType; }
            set { _versionType = value; }
        }

        //MeasureChangeInTipMessage
        public delegate void MeasureChangedEventHandler(int tipType);
        public event MeasureChangedEventHandler MeasureChangedTipMessageType;
        /// <summary>
        /// This method and the forwarding methods below it pass data from command or native-side
        /// code to host UI through events. With no subscriber they do nothing, and the ones that
        /// return a string return null.
        /// </summary>
        public void MeasureTipType(int tipType)
        {
            if (MeasureChangedTipMessageType != null)
            {
                MeasureChangedTipMessageType(tipType);
            }
        }

        public delegate void MeasurePropertyStringEventHandler(string properString);
        public event MeasurePropertyStringEventHandler MeasurePropertyString;
        public void MeasurePropertyStr(string properString)
        {
            if (MeasurePropertyString != null)
            {
                MeasurePropertyString(properString);
            }
        }

        public delegate string MeasureTextNoteStringEventHandler();
        public event MeasureTextNoteStringEventHandler MeasureTextNoteString;
        /// <summary>
        /// Returns the first subscriber's result when one exists, or null. With several subscribers
        /// a multicast delegate returns only the last one's value.
        /// </summary>
        public string MeasureTextNoteStr()
        {
            if (MeasureTextNoteString != null)
            {
                return MeasureTextNoteString();
            }
            return null;
        }

        //测量添加语音批注
        public delegate string MeasureVoiceNoteStringEventHandler(string voiceType, string guId);
        public event MeasureVoiceNoteStringEventHandler MeasureVoiceNoteString;
        public string MeasureVoiceNoteStr(string voiceType, string guId)
        {
            if (MeasureVoiceNoteString != null)
            {
                return MeasureVoiceNoteString(voiceType,guId);
            }
            return null;
        }

        public delegate void ResetExplosiveControlHandler();
        /// <summary>
        /// Raised by CloseFile through Dispatcher.BeginInvoke, so handlers run on the UI thread
        /// after CloseFile has returned.
        /// </summary>
        public event ResetExplosiveControlHandler ResetExplosiveControlEvent;



        // GetTextNoteValueString
        public delegate void GetTextNoteXmlValueStringHandler(string xmlValue);
        public event GetTextNoteXmlValueStringHandler GetTextNoteValueString;
        public void GetNoteXmlValue(string xmlValue)
        {
            if (GetTextNoteValueString != null)
            {
                GetTextNoteValueString(xmlValue);
            }
        }


        // GetSequenceNoteValueString
        public event GetTextNoteXmlValueStringHandler GetSequenceNoteValueString;
        public delegate void GetSequenceNoteXmlValueStringHandler(string xmlSequenceValue);
        public void GetSequenceNoteXmlValue(string xmlSequenceValue)
        {
            if (GetSequenceNoteValueString != null)
            {
                GetSequenceNoteValueString(xmlSequenceValue);
            }
        }


        //DoGetMeasureDistanceValueString
        public delegate void GetMeasureDistanceXmlValueStringHandler(string xmlValue);
        public event GetMeasureDistanceXmlValueStringHandler GetMeasureDistanceValueString;
        public void GetMeasureDistanceXmlValue(string xmlValue)
        {
            if (GetMeasureDistanceValueString != null)
            {
                GetMeasureDistanceValueString(xmlValue);
            }
        }


        //DoGetMeasureAngleValueString
        public delegate void GetMeasureAngleXmlValueStringHandler(string xmlValue);
        public event GetMeasureAngleXmlValueStringHandler GetMeasureAngleValueString;
        public void GetMeasureAngleXmlValue(string xmlValue)
        {
            if (GetMeasureAngleValueString != null)
            {
                GetMeasureAngleValueString(xmlValue);
            }
        }

        //shotspot数据Show Delegate
        public delegate void ShotSpotShowHandler(int shapeID,float x,float y);
        public event ShotSpotShowHandler ShotSpotShowDelegate;
        /// <summary>
        /// Passes the shape id and the screen position straight through to the host.
        /// HideShowHotSpot is its counterpart.
        /// </summary>
        public void ShowHotSpotShowData(int shapeID,float x,float y)
        {
            if (this.ShotSpotShowDelegate != null)
            {
                this.ShotSpotShowDelegate(shapeID, x, y);
            }
        }

        public delegate void ShotSpotHideHandler();
        public event ShotSpotHideHandler ShotSpotHideDelegate;
        public void HideShowHotSpot()
        {
            if(this.ShotSpotHideDelegate != null)
            {
                this.ShotSpotHideDelegate();
            }
        }

        public delegate string GetMeetingNickNameHandler();
        public event GetMeetingNickNameHandler GetMeetingNickNameDelegate;
        /// <summary>
        /// Returns null when no host supplies a meeting nickname.
        /// </summary>
        public string GetMeetingName()
        {
            if (this.GetMeetingNickNameDelegate != null)
            {
                return this.GetMeetingNickNameDelegate();
            }
            return null;
        }

        public delegate void KeyBoardBindingHandler();
        public event KeyBoardBindingHandler KeyBoardBindingEvent;
        /// <summary>
        /// 绑定键盘
        /// </summary>
        public void KeyBoardBinding()
        {
            if(this.KeyBoardBindingEvent != null)
            {
                this.KeyBoardBindingEvent();
            }
        }

        private bool _isDesigner;
        /// <summary>
        /// Switches several behaviours. GetParameters copies the designer background settings,
        /// OpenFile creates default lights for an empty light list, and left mouse down may set the
        /// rotation center. The wheel skips the hover rotation point and can be blocked in mouse
        /// style 2.
        /// </summary>
        public bool IsDesigner
        {
            get { return _isDesigner; }
            set { _isDesigner = value; }
        }

        private bool m_isMouseWheeling;
        /// <summary>
        /// True only while the wheel handler is running its camera update. It is cleared before the
        /// handler returns on both of its paths.
        /// </summary>
        public bool IsMouseWheeling
        {
            get { return m_isMouseWheeling; }
            set { m_isMouseWheeling = value; }
        }
        
        //剪切、粘贴、拷贝
        private MIROVIA.SView.SViewExtension.Clipboard clipboard;
        /// <summary>
        /// The clipboard object is created on first access and is then reused for the life of the
        /// control.
        /// </summary>
        public MIROVIA.SView.SViewExtension.Clipboard Clipboard
        {
            get
            {
                if (clipboard == null)
                {
                    clipboard = new MIROVIA.SView.SViewExtension.Clipboard();
                }
                return clipboard;
            }
        }

        private PermissionType _permissionType;

        public PermissionType PermissionType
        {
            get { return _permissionType; }
            set { _permissionType = value; }
        }

        //模拟动画播放管理器
        private CCLISimulationAnimationManager m_pCLISAManager = null;
        /// <summary>
        /// Created once. AnimationAPI and CloseFile both use this same instance.
        /// </summary>
        public CCLISimulationAnimationManager SAManager
        {
            get
            {
                if (m_pCLISAManager == null)
                {
                    m_pCLISAManager = new CCLISimulationAnimationManager();
                }
                return m_pCLISAManager;
            }
        }

        //模拟播放动画Api
        private CCLIAnimationAPI m_pCLIAnimationAPI = null;
        public CCLIAnimationAPI AnimationAPI
        {
            get
            {
                if (m_pCLIAnimationAPI == null)
                {
                    m_pCLIAnimationAPI = new CCLIAnimationAPI();
                }
                // SetSAManager runs on every get, so the API is always linked to the current
                // SAManager, even on its first access.
                m_pCLIAnimationAPI.SetSAManager(this.SAManager);
                return m_pCLIAnimationAPI;
            }
        }

        /// <summary>
        /// Stores the type in the parameters, pushes it to the native walkthrough handler and
        /// requests a redraw. It returns true unconditionally.
        /// </summary>
        public bool SetDefaultViewPerpectiveType(int defaultViewType)
        {
            bool ret = true;
            GetParameters().DefaultViewType = defaultViewType;
            SWalkthroughHandler.SetDefaultViewType(_nViewer, defaultViewType);
            Refresh();
            return ret;
        }

        public bool SetDefaultModelDirection(int modelDirection)
        {
            bool ret = true;
            // The designer parameters get the direction before it is pushed to the native side.
            // RestoreView feeds GetParameters().DefaultModelDirection through here.
            SViewDesignerParameters parameters = GetDesignerParameters();
            if (parameters != null)
                parameters.DefaultModelDirection = modelDirection;

            SWalkthroughHandler.SetUpDirection(_nViewer, modelDirection);
            Refresh();
            return ret;
        }

        /// <summary>
        /// The native viewer. It is null until InitViewer runs Create, and null again after
        /// Dispose(bool).
        /// </summary>
        private Viewer _nViewer;

        private SViewParameters _parameters;
        private SViewDesignerParameters _designerParameters;

        /// <summary>
        /// The last pointer position that was forwarded. Move handlers compare against it with a
        /// 0.00001 tolerance to drop events that did not really move, and hover reporting uses it
        /// the same way.
        /// </summary>
        private Point _lastMousePosition;

        //动画播放
        private AnimationPlayer _animationPlayer;

        private AnimationManager _animationManager;

        private MouseHover _mouseHover;

        /// <summary>
        /// Runs once per control when Loaded fires. It creates the native viewer, hooks every input
        /// and size handler, loads parameters and builds the animation objects, then raises
        /// ControlLoadedEvent.
        /// </summary>
        private void InitViewer()
        {
            Log4N.LogHelper.WriteLog("InitViewer");
            lock (LockThis)
            {
                // Returning when a viewer already exists keeps a second Loaded event from hooking
                // the input handlers twice or creating a second viewer.
                if (null != _nViewer)
                {
                    return;
                }

                SViewParameters.InitSystemInfo();

                Create();



                simage = ModelManager.CreateImage();

                // The input handlers are hooked only after Create has built _nViewer, because they
                // call it without null checks.
                OpenGLInitialized += new OpenGLEventHandler(InitializeNativeView);
                this.OpenGLDraw += new OpenGLEventHandler(this.SViewBaseControlOpenGlDraw);
                //mouse
                this.MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.SViewBaseControlMouseDown);
                this.MouseMove += new System.Windows.Input.MouseEventHandler(this.SViewBaseControlMouseMove);
                this.MouseUp += new System.Windows.Input.MouseButtonEventHandler(this.SViewBaseControlMouseUp);
                this.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(this.SViewBaseControlMouseWheel);
                this.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(this.SViewBaseControlMouseDouble);

                //touch
                this.TouchDown += new EventHandler<System.Windows.Input.TouchEventArgs>(this.SViewBaseControlTouchDown);
                this.TouchMove += new EventHandler<System.Windows.Input.TouchEventArgs>(this.SViewBaseControlTouchMove);
                this.TouchUp += new EventHandler<System.Windows.Input.TouchEventArgs>(this.SViewBaseControlTouchUp);

                this.KeyDown += new KeyEventHandler(this.SViewBaseControlKeyDown);
                this.SizeChanged += new SizeChangedEventHandler(this.SViewBaseControlResize);
                // Pushes the current layout size to the renderer at once instead of waiting for
                // the first SizeChanged.
                Resize(ActualWidth, ActualHeight);

                // According to SelectShape's documentation, 4 picks last-level triangle faces and
                // 0 is point picking.
                PickShapeType = 4;
                PickGeoType = 0;

                // A 500 ms DispatcherTimer. SendMoving restarts it, and MouseWheel_Tick clears
                // _isMouseWheelStop when it fires.
                _mouseWheelTimer.Interval = TimeSpan.FromMilliseconds(500);
                _mouseWheelTimer.Tick += new EventHandler(MouseWheel_Tick);
                // _mouseState slots: 0 is a one-point (left-style) press, 1 is a two-point
                // (middle-style) press, 2 is a right press. Mouse up reads them to decide which
                // operation ended.
                _mouseState[0] = 0;
                _mouseState[1] = 0;
                _mouseState[2] = 0;

                // Load runs after Create, so the native viewer exists when the parameters apply
                // their values.
                GetParameters().Load();
                GetDesignerParameters().Load();

                //动画播放类
                _animationPlayer = new AnimationPlayer(this);
                _animationManager = new AnimationManager(this);
                // Keeping the delegate in a field is what stops the garbage collector from
                // reclaiming it while native code still holds the callback. GC.KeepAlive only
                // guarantees liveness up to this line.
                modelSelectedCB = new CLIModelSelectedCB(SelectShapeCB);
                GetNViewer().SetModelSelectedCB(modelSelectedCB);
                GC.KeepAlive(modelSelectedCB);
                FireBaseLoaded(this,null);
            }
        }

        #region callback code

        private SImage simage;
        private CLIModelSelectedCB modelSelectedCB;
        /// <summary>
        /// Native selection callback. The id is looked up in the shape cache. A found shape is
        /// added to the Selector; an id with no cached shape clears the whole selection.
        /// </summary>
        private void SelectShapeCB(int modelId, bool selected)
        {
            SShape modelSelectted = this.NativeShapeManager.GetShape((ulong)modelId);

            if (modelSelectted != null)
            {
                this.Selector.AddShape(modelSelectted);
            }
            else
            {
                this.Selector.Clear();
            }
        }
        #endregion



        /// <summary>
        /// Queries WMI for network adapter configurations and collects the MAC address string of
        /// each adapter whose ipEnabled flag is true. The collected list goes to the license
        /// manager only when at least one address was found.
        /// </summary>
        private void InitLicManager()
        {
            System.Collections.ArrayList macAddressList = new System.Collections.ArrayList(1);
            ManagementObjectSearcher mos = new ManagementObjectSearcher("select * from Win32_NetworkAdapterConfiguration");

            foreach (ManagementObject mo in mos.Get())
            {
                if (Convert.ToBoolean(mo["ipEnabled"]))
                {
                    string name = mo["MACAddress"].ToString();
                    macAddressList.Add(name);
                }
            }
            if (macAddressList.Count > 0)
            {
                M3DCLI.SLicenseManager.SetMacs((string[])macAddressList.ToArray(typeof(string)));
            }
        }

        #region change logic

        /// <summary>
        /// 把相机焦点设置为场景中心
        /// </summary>
        public void FocusScene()
        {
            // Moves the camera focus to the whole scene and requests a redraw. It does nothing
            // before the viewer exists.
            lock (LockThis)
            {
                if (null != _nViewer)
                {
                    // focus the scene
                    _nViewer.FocusScene();
                    Refresh();
                }
            }
        }

        private AsynReader _asynReader;
        /// <summary>
        /// Created on first access. CloseFile closes the reader and sets the field to null, so the
        /// next access after a close creates a fresh reader.
        /// </summary>
        public AsynReader AsynReader
        {
            get
            {
                if (_asynReader == null)
                {
                    _asynReader = new AsynReader(this);
                }
                return _asynReader;
            }
            set
            {
                _asynReader = value;
            }
        }
        /// <summary>
        /// Unlike OpenFile, this neither sets ReadFilePath nor hooks ModelLaodedEvent, so no
        /// load-end event follows from it here.
        /// </summary>
        public void AsynLoadFile(string filePath)
        {
            AsynReader.LoadFile(filePath);
        }

        #endregion

        #region Operations

        public void SViewBaseControlKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Shared scratch buffer of interleaved x,y pairs sent to OperaDown/OperaMove/OperaUp.
        /// Slots 0-1 hold the first point and 2-3 the second, and the point count argument tells
        /// the native side how many pairs to read.
        /// </summary>
        private readonly float[] _touchPnts = new float[10];
        /// <summary>
        /// The mode passed with one-point moves. It starts at 1, and SetOperaType replaces it.
        /// </summary>
        private int _operaType = 1;
        /// <summary>
        /// Set while a middle-style two-point drag is active. The wheel handler ignores input while
        /// it is true, and mouse up clears it.
        /// </summary>
        private bool _isWheelPressing;
        /// <summary>
        /// Defined here, but the move handlers compare positions against the literal 0.00001
        /// instead.
        /// </summary>
        private const float TOLERANCE = 1e-05f;
        private SShape _priShape;
        private int selectTime;

        /// <summary>
        /// Copies the positions of the first two entries in the dictionary's enumeration order into
        /// slots 0-3. With a single contact, only slots 0-1 change.
        /// </summary>
        private void GetTouchPoints()
        {
            bool isFirstPoint = true;
            var keys = _touchPoints.Keys;
            foreach (int key in keys)
            {
                if (isFirstPoint)
                {
                    _touchPnts[0] = (float)_touchPoints[key].Position.X;
                    _touchPnts[1] = (float)_touchPoints[key].Position.Y;
                    isFirstPoint = false;
                }
                else
                {
                    _touchPnts[2] = (float)_touchPoints[key].Position.X;
                    _touchPnts[3] = (float)_touchPoints[key].Position.Y;
                    return;
                }
            }
        }

        /// <summary>
        /// When true, every touch down moves the native rotation center to the touch point. Mouse
        /// down does this only when IsDesigner is also true.
        /// </summary>
        public bool IsDesignatedRotation = true;
        /// <summary>
        /// Current contacts keyed by touch device id. TouchDown and TouchMove overwrite an entry,
        /// and TouchUp removes it.
        /// </summary>
        private readonly Dictionary<int, TouchPoint> _touchPoints = new Dictionary<int, TouchPoint>();
        /// <summary>
        /// Records the contact, then starts a native gesture whose point count matches the number
        /// of tracked contacts.
        /// </summary>
        private void SViewBaseControlTouchDown(object sender, TouchEventArgs e)
        {
            lock (LockThis)
            {
                TouchPoint touchPoint = e.GetTouchPoint(this);
                _touchPoints[e.TouchDevice.Id] = touchPoint;

                _lastMousePosition = new Point(GetTouchControlX(e), GetTouchControlY(e));
                // Two or more contacts start a two-point gesture from the first two tracked
                // contacts and disarm the tap. A single contact starts a one-point gesture and
                // arms _singleClickFlag.
                if (_touchPoints.Count >= 2)
                {
                    GetTouchPoints();
                    _nViewer.OperaDown(_touchPnts, 2);

                    _touchDown = true;
                    _singleClickFlag = false;
                }
                else if (_touchPoints.Count == 1)
                {
                    _touchPnts[0] = GetTouchControlX(e);
                    _touchPnts[1] = GetTouchControlY(e);
                    _nViewer.OperaDown(_touchPnts, 1);

                    _touchDown = true;
                    _singleClickFlag = true;
                }
                if (IsDesignatedRotation)
                {
                    // The rotation center takes the Alt or lookaround state from IsFixHeadRotate.
                    _nViewer.SetRotationCenter(GetTouchControlX(e), GetTouchControlY(e), IsFixHeadRotate());
                }
            }
        }
        private void SViewBaseControlTouchMove(object sender, TouchEventArgs e)
        {
            lock (LockThis)
            {
                TouchPoint touchPoint = e.GetTouchPoint(this);
                _touchPoints[e.TouchDevice.Id] = touchPoint;
                if (_touchDown)
                {
                    // The comparison uses the position of the contact that raised this event. A
                    // repeat of the last position returns early and skips even the Refresh below.
                    if (Math.Abs(_lastMousePosition.X - GetTouchControlX(e)) < 0.00001 && Math.Abs(_lastMousePosition.Y - GetTouchControlY(e)) < 0.00001)
                    {
                        return;
                    }
                    if (_touchPoints.Count >= 2)
                    {
                        GetTouchPoints();
                        _nViewer.OperaMove(_touchPnts, 2, 0);
                    }
                    else if (_touchPoints.Count == 1)
                    {
                        _touchPnts[0] = GetTouchControlX(e);
                        _touchPnts[1] = GetTouchControlY(e);
                        // One-point moves pass the current _operaType. Two-point moves always pass
                        // 0.
                        _nViewer.OperaMove(_touchPnts, 1, _operaType);
                    }
                    _lastMousePosition = new Point(GetTouchControlX(e), GetTouchControlY(e));
                }
                Refresh();
            }
        }
        /// <summary>
        /// The lifted contact is stored and then removed, so the dictionary keeps only the fingers
        /// still down. A one-point OperaUp is sent with the lifted finger's position even when
        /// other contacts remain, and every lift runs a pick at that point.
        /// </summary>
        private void SViewBaseControlTouchUp(object sender, TouchEventArgs e)
        {
            lock (LockThis)
            {
                TouchPoint touchPoint = e.GetTouchPoint(this);
                _touchPoints[e.TouchDevice.Id] = touchPoint;

                _touchPoints.Remove(e.TouchDevice.Id);


                _touchPnts[0] = GetTouchControlX(e);
                _touchPnts[1] = GetTouchControlY(e);
                _nViewer.OperaUp(_touchPnts, 1);
                _touchDown = false;
                SelectShape(GetTouchControlX(e), GetTouchControlY(e), PickShapeType, PickGeoType);
                Refresh();
            }
        }

        private bool isSelectByColor;
        private bool isSelectByName;
        /// <summary>
        /// When both flags are set, color matching wins: SelectShape and FrameSelection test color
        /// before name.
        /// </summary>
        public bool IsSelectByColor
        {
            get { return isSelectByColor; }
            set { isSelectByColor = value; }
        }
        public bool IsSelectByName
        {
            get { return isSelectByName; }
            set { isSelectByName = value; }
        }


        /// <summary>
        /// Returns false while a measure command is active. Otherwise holding either Ctrl key
        /// enables frame selection even when the stored flag is false.
        /// </summary>
        public bool IsFrameSelect
        {
            get
            {
                //如果多步撤销的命令正在进行，则认为该状态不能选择
                if (GetMeasureCommandManager().GetCurrentCommand() != null)
                {
                    return false;
                }
                return _IsFrameSelect || Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);

            }
            set { _IsFrameSelect = value; }
        }

        /// <summary>
        /// When false, SelectShape and SelectSection clear the existing selection before adding a
        /// newly hit shape.
        /// </summary>
        public bool IsMultiSelect = false ;
        protected bool _IsFrameSelect;
        /// <summary>
        /// Returns 1 while either Alt key is held or look-around mode is on, and 0 otherwise. The
        /// result is passed as the third argument of SetRotationCenter.
        /// </summary>
        private int IsFixHeadRotate()
        {
            int fixHead = 0;
            if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt) || lookaround)
            {
                fixHead = 1;
            }
            return fixHead;
        }
        private bool _isPreSelect = true;
        /// <summary>
        /// Both the local switch and the PreSelect parameter must be true for hover pre-selection
        /// to run.
        /// </summary>
        public bool IsPreSelect
        {
            get { return _isPreSelect && GetParameters().PreSelect; }
            set { _isPreSelect = value; }
        }

        /// <summary>
        /// Picks at the point and passes the cached shape to AddPreSelect even when the pick
        /// missed. In that case the shape passed, and the value returned, is whatever GetShape
        /// gives for the returned id. The hover is recorded when a macro recorder is attached.
        /// </summary>
        public SShape PreSelectShape(float x, float y, int pickShapeType, int pickGeoType)
        {
            lock (LockThis)
            {
                if (null != _nViewer)
                {
                    ulong selectedModelId = 0;
                    selectedModelId = _nViewer.SelectShape(x, y, pickShapeType, pickGeoType);  //点选
                    SShape shape = NativeShapeManager.GetShape(selectedModelId);
                    Selector.AddPreSelect(shape);

                    if (MacroRecorder != null)
                    {
                        MacroRecorder.RecordPreSelectShape(this, shape);
                    }
                    return shape;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the hit shape's SVL path, or an empty string when nothing with a cached shape
        /// was hit. It does not change the selection.
        /// </summary>
        public string PickShape(float x, float y, int pickType)
        {
            lock (LockThis)
            {
                string selectedModelPath = "";
                ulong selectedModelId = 0;

                selectedModelId = _nViewer.SelectShape(x, y, pickType, 0);  //点选

                SShape shape = NativeShapeManager.GetShape(selectedModelId);

                if (shape != null)
                {
                    selectedModelPath = shape.GetSVLPath();
                }
                return selectedModelPath;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="pickShapeType">  -100 - 最小化的模型;
        ///                         0 - 最小的三角面片, 
        ///                         1 - 点（独立的点和裸构造点）
        ///                         2 - 线（独立的线和裸构造线）
        ///                         3 - 有效形状（非构造形状）
        ///                         4 - 末级三角面片</param>
        /// <param name="pickGeoType">0-点选[PICK_POINT], 1-框选[PICK_RECT],暂时不用</param>
        public void SelectShape(float x, float y, int pickShapeType, int pickGeoType)
        {
            // Full click selection: pick, look up the cached shape, then either select it (alone
            // or added to the others) or clear the selection on a miss. Each outcome is reported
            // to the macro recorder when one is set.
            lock (LockThis)
            {
                if (null != _nViewer)
                {
                    ulong selectedModelId = 0;
                    selectedModelId = _nViewer.SelectShape(x, y, pickShapeType, pickGeoType);  //点选
                    SShape shape = NativeShapeManager.GetShape(selectedModelId);
                    if (shape != null)
                    {
                        if (IsMultiSelect == false)
                        {
                            Selector.Clear();
                        }
                        // The click position is kept both in fields and on the Selector as an
                        // SMotionEvent with no underlying input event.
                        mouseDownLoactionX = x;
                        mouseDownLoactionY = y;
                        Selector.Coordiante = new SMotionEvent(null, x, y);

                        // Plain selection adds only the hit shape. Color or name mode widens it to
                        // every model in the tree with the same color or name.
                        if (!isSelectByColor && !isSelectByName)
                        {
                            Selector.AddShape(shape);
                        }
                        else if (isSelectByColor)
                        {
                            SelectShapeByColor(shape);
                        }
                        else if (isSelectByName)
                        {
                            SelectShapeByName(shape);
                        }

                        // Only model shapes have GetProperties called on them here.
                        SModel selectedModel = shape as SModel;

                        if (selectedModel != null)
                        {
                            selectedModel.GetProperties();
                        }
                        if (MacroRecorder != null)
                        {
                            MacroRecorder.RecordSelectShape(this, shape);
                        }
                    }
                    else
                    {
                        // A miss always clears the selection, even when IsMultiSelect is set.
                        Selector.Clear();
                        if (MacroRecorder != null)
                        {
                            MacroRecorder.RecordClearSelect(this);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Written only when SelectShape or SelectSection hits a shape.
        /// </summary>
        private float mouseDownLoactionX;
        private float mouseDownLoactionY;


        /// <summary>
        /// 根据shapes中的所有形状的颜色，把场景树上所有具有相同颜色的模型都选中。
        /// </summary>
        /// <param name="shapes"></param>
        private void SelectShapesByColor(SShape[] shapes)
        {
            // Null or empty input does nothing. The framed shapes are seeded into the result
            // first, and the tree walk skips nodes that are already sources, so each node appears
            // at most once before AddShapes.
            if (shapes == null || shapes.Length == 0)
            {
                return;
            }
            SModel topModel = GetTopModel();
            if (topModel == null)
            {
                return;
            }
            List<SShape> selectingShapes = new List<SShape>();
            selectingShapes.AddRange(shapes);
            List<SShape> sourceShapes = new List<SShape>(shapes);
            GetAllSelectingShapesByColor(topModel, ref sourceShapes, ref selectingShapes);
            Selector.AddShapes(selectingShapes.ToArray());
        }

        private void SelectShapesByName(SShape[] shapes)
        {
            // The same procedure as SelectShapesByColor, but nodes are matched on GetName instead
            // of GetSelfColor.
            if (shapes == null || shapes.Length == 0)
            {
                return;
            }
            SModel topModel = GetTopModel();
            if (topModel == null)
            {
                return;
            }
            List<SShape> selectingShapes = new List<SShape>();
            selectingShapes.AddRange(shapes);
            List<SShape> sourceShapes = new List<SShape>(shapes);
            GetAllSelectingShapesByName(topModel, ref sourceShapes, ref selectingShapes);
            Selector.AddShapes(selectingShapes.ToArray());

        }

        /// <summary>
        /// 获得场景树上所有具有sourceShapes中的颜色的模型。
        /// </summary>
        /// <param name="parentModel"></param>
        /// <param name="sourceShapes"></param>
        /// <param name="selectingShapes"></param>
        private void GetAllSelectingShapesByColor(SModel parentModel, ref List<SShape> sourceShapes, ref List<SShape> selectingShapes)
        {
            // Pre-order walk over the model tree. It stops on null input or when there are no
            // source shapes.
            if (parentModel == null || sourceShapes == null || 0 >= sourceShapes.Count || selectingShapes == null)
            {
                return;
            }
            // Source shapes are already in the result from the caller's seeding, so they are not
            // tested or added again.
            if (sourceShapes.IndexOf(parentModel) == -1)
            {

                foreach (SShape sourceShape in sourceShapes.ToArray())
                {
                    // Only sources whose runtime type is exactly M3DCLI.SModel count; derived
                    // model types and non-model shapes give no color to match. The break adds a
                    // node once even when several sources share its color.
                    if (sourceShape.GetType().ToString() == "M3DCLI.SModel" && ((SModel)sourceShape).GetSelfColor().Equals(parentModel.GetSelfColor()))
                    {
                        selectingShapes.Add(parentModel);
                        break;
                    }
                }
            }
            // Every child is cast to SModel, and the recursion goes as deep as the model tree.
            ArrayList model = parentModel.GetChildren();
            if (model == null)
            {
                return;
            }
            for (int i = 0; i < model.Count; i++)
            {
                SModel childModel = (SModel)model[i];
                GetAllSelectingShapesByColor(childModel, ref sourceShapes, ref selectingShapes);
            }
        }

        private void GetAllSelectingShapesByName(SModel parentModel, ref List<SShape> sourceShapes, ref List<SShape> selectingShapes)
        {
            // The name counterpart of GetAllSelectingShapesByColor, with the same guards, skip
            // rule, exact-type test and single add per node.
            if (parentModel == null || sourceShapes == null || 0 >= sourceShapes.Count || selectingShapes == null)
            {
                return;
            }
            if (sourceShapes.IndexOf(parentModel) == -1)
            {

                foreach (SShape sourceShape in sourceShapes.ToArray())
                {
                    if (sourceShape.GetType().ToString() == "M3DCLI.SModel" && ((SModel)sourceShape).GetName().Equals(parentModel.GetName()))
                    {
                        selectingShapes.Add(parentModel);
                        break;
                    }
                }
            }
            ArrayList model = parentModel.GetChildren();
            if (model == null)
            {
                return;
            }
            for (int i = 0; i < model.Count; i++)
            {
                SModel childModel = (SModel)model[i];
                GetAllSelectingShapesByName(childModel, ref sourceShapes, ref selectingShapes);
            }
        }


        private void SelectShapeByColor(SShape shape)
        {
            // A null shape does nothing. A shape whose runtime type is not exactly SModel is
            // selected on its own. A model instead selects every node in the tree whose own color
            // equals its color.
            if (shape == null)
            {
                return;
            }
            if (shape.GetType().ToString() != "M3DCLI.SModel")
            {
                Selector.AddShape(shape);
                return;
            }
            SModel topModel = GetTopModel();
            if (topModel == null)
            {
                return;
            }
            var modelList = new List<SShape>();
            SelectChildShapeByColor(topModel, (SModel)shape, ref modelList);
            Selector.AddShapes(modelList.ToArray());
        }

        private void SelectShapeByName(SShape shape)
        {
            // The same as SelectShapeByColor, except that model names are compared instead of self
            // colors.
            if (shape == null)
            {
                return;
            }
            if (shape.GetType().ToString() != "M3DCLI.SModel")
            {
                Selector.AddShape(shape);
                return;
            }
            SModel topModel = GetTopModel();
            if (topModel == null)
            {
                return;
            }
            var modelList = new List<SShape>();
            SelectChildShapesByName(topModel, (SModel)shape, ref modelList);
            Selector.AddShapes(modelList.ToArray());
        }

        public void SelectChildShapeByColor(SModel parentModel, SModel curModel, ref List<SShape> selectingShapes)
        {
            // Pre-order walk from parentModel. A node is added when its self color is non-null and
            // equals curModel's color, so curModel is included when it lies under the start node
            // and has a color.
            if (parentModel == null || curModel == null)
            {
                return;
            }
            if (parentModel.GetSelfColor() != null && parentModel.GetSelfColor().Equals(curModel.GetSelfColor()))
            {
                selectingShapes.Add(parentModel);
            }
            ArrayList model = parentModel.GetChildren();
            if (model == null)
            {
                return;
            }
            for (int i = 0; i < model.Count; i++)
            {
                SModel childModel = (SModel)model[i];
                SelectChildShapeByColor(childModel, curModel, ref selectingShapes);
            }
        }

        public void SelectChildShapesByName(SModel parentModel, SModel curModel, ref List<SShape> selectingShapes)
        {
            // A node is added when its name is non-null and equals curModel's name. The same
            // pre-order walk as the color version.
            if (parentModel == null || curModel == null)
            {
                return;
            }
            if (parentModel.GetName() != null && parentModel.GetName().Equals(curModel.GetName()))
            {
                selectingShapes.Add(parentModel);
            }
            ArrayList model = parentModel.GetChildren();
            if (model == null)
            {
                return;
            }
            for (int i = 0; i < model.Count; i++)
            {
                SModel childModel = (SModel)model[i];
                SelectChildShapesByName(childModel, curModel, ref selectingShapes);
            }
        }

        /// <summary>
        /// 抓取剖面
        /// </summary>
        /// <param name="x">屏幕X坐标</param>
        /// <param name="y">屏幕Y坐标</param>
        /// <param name="pickShapeType">选择形状的类型</param>
        /// <param name="pickGeoType">选择形状的几何类型：点选或者框选</param>
        public void SelectSection(float x, float y, int pickShapeType, int pickGeoType)
        {
            lock (LockThis)
            {
                if (null != _nViewer)
                {
                    ulong selectedModelId = 0;
                    selectedModelId = _nViewer.SelectShape(x, y, pickShapeType, pickGeoType);  //点选
                    SShape shape = NativeShapeManager.GetShape(selectedModelId);
                    // Only a section plane that is not already selected is taken. A miss, or a hit
                    // on any other shape, leaves the selection unchanged, where SelectShape would
                    // clear it on a miss.
                    if (shape != null && shape is SSectionPlane && !shape.IsSelected())
                    {
                        if (IsMultiSelect == false)
                        {
                            Selector.Clear();
                        }
                        mouseDownLoactionX = x;
                        mouseDownLoactionY = y;
                        Selector.Coordiante = new SMotionEvent(null, x, y);
                        {
                            Selector.AddShape(shape);
                        }

                        SModel selectedModel = shape as SModel;

                        if (selectedModel != null)
                        {
                            selectedModel.GetProperties();
                        }
                        if (MacroRecorder != null)
                        {
                            MacroRecorder.RecordSelectShape(this, shape);
                        }
                    }
                }
            }
        }
        #endregion
        public SViewParameters GetParameters()
        {
            // In designer mode, every call copies the designer's background image settings into
            // the viewer parameters before returning them.
            if (IsDesigner && _designerParameters != null)
            {
                _parameters.UseBackImage = this._designerParameters.UseBackImage;
                _parameters.BackgroundImage = this._designerParameters.BackgroundImage;
            }
            _parameters.SViewControl = this;
            return _parameters;
        }

        public SViewDesignerParameters GetDesignerParameters()
        {
            // The back-reference is set again on each call, in case the object was replaced or
            // created elsewhere.
            _designerParameters.SViewControl = this;
            return _designerParameters;
        }


        public MouseHover GetMouseHover()
        {
            // The hover helper is created on first use. The mouse move handler sends it positions
            // while no button is held.
            if (_mouseHover == null)
            {
                _mouseHover = new MouseHover(this);
            }

            return _mouseHover;
        }

        public void SetParameters(SViewParameters parameters)
        {
            // Replaces the parameter object. The designer background copy in GetParameters still
            // applies to the new one.
            _parameters = parameters;
        }

        public object LockThis
        {
            // Shared monitor for native viewer access from this control and its helpers. C#
            // monitors are re-entrant, so code already holding it, such as the mouse-up handler
            // calling SelectShape, can take it again.
            get { return _lockThis; }
        }

        private float GetControlX(System.Windows.Input.MouseEventArgs e)
        {
            // The position relative to this control in device-independent units, narrowed to float
            // for the native calls.
            return (float)e.GetPosition(this).X;
        }

        private float GetControlY(System.Windows.Input.MouseEventArgs e)
        {
            return (float)e.GetPosition(this).Y;
        }

        private float GetTouchControlX(System.Windows.Input.TouchEventArgs e)
        {
            // Reads the contact's position relative to this control. The Y counterpart below does
            // the same.
            return (float)e.GetTouchPoint(this).Position.X;
        }

        private float GetTouchControlY(System.Windows.Input.TouchEventArgs e)
        {
            return (float)e.GetTouchPoint(this).Position.Y;
        }

        /// <summary>
        /// Always 1 or -1. It flips the sign of the wheel zoom factor.
        /// </summary>
        private int wheelDirection = 1;

        public int GetWheelDirection()
        {
            return wheelDirection;
        }

        public void SetWheelDirection(int wheelDirection)
        {
            // Any non-negative value, 0 included, becomes 1, and any negative value becomes -1.
            if (wheelDirection >= 0)
            {
                this.wheelDirection = 1;

            }
            else
            {
                this.wheelDirection = -1;
            }
            Refresh();
        }
        private string strText = "";
        private System.Windows.Media.Brush[] brushes = new System.Windows.Media.Brush[] { Brushes.PeachPuff, Brushes.LightBlue, Brushes.SeaGreen, Brushes.Sienna };

        /// <summary>
        /// Turns one wheel notch into a synthetic two-finger pinch around the cursor. The current
        /// command gets the pinch first; otherwise the rotation center moves to the cursor and the
        /// camera state is recorded.
        /// </summary>
        private void SViewBaseControlMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // In designer mouse style 2, the wheel is ignored unless the last mouse up set _bZoom:
            // the middle button still down while a previously pressed left or right button was
            // released.
            if (IsDesigner && _designerParameters.strMouseStyle == 2 && _bZoom == false)
            {
                return;
            }

            lock (LockThis)
            {
                // Wheel input is dropped while a middle-style drag is in progress.
                if (_isWheelPressing)
                {
                    return;
                }

                IsMouseWheeling = true;

                // Example: Delta 120 with wheelDirection 1 gives factor 1 - 0.12 = 0.88. Delta
                // -120 gives 1.12. wheelDirection -1 swaps the two.
                float factor = 1.0f - e.Delta * 0.001f * wheelDirection;

                // The pinch spread is 10% of the control width. With Width 800 the offset is 80,
                // so the two points start 160 apart on each axis.
                float touchOffset = (float)this.Width * 0.1f;

                _touchPnts[0] = GetControlX(e) + touchOffset;
                _touchPnts[1] = GetControlY(e) + touchOffset;
                _touchPnts[2] = GetControlX(e) - touchOffset;
                _touchPnts[3] = GetControlY(e) - touchOffset;
                // Down at the full spread, then a move to the spread scaled by factor. With the
                // numbers above, the points go from ±80 to ±70.4, a 140.8 spread, so a positive
                // notch narrows the pinch.
                _nViewer.OperaDown(_touchPnts, 2);

                _touchPnts[0] = GetControlX(e) + touchOffset * factor;
                _touchPnts[1] = GetControlY(e) + touchOffset * factor;
                _touchPnts[2] = GetControlX(e) - touchOffset * factor;
                _touchPnts[3] = GetControlY(e) - touchOffset * factor;

                strText = strText + e.Delta.ToString() + "  ";
                _nViewer.OperaMove(_touchPnts, 2, 0);

                _nViewer.OperaMove(_touchPnts, 2, 0);

                // The pinch is also offered to the current command as a two-contact move event. If
                // the command consumes it, the rotation point update, redraw and macro recording
                // are skipped.
                SMotionEvent zoomEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                zoomEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_MOVE;
                zoomEvent.TouchCount = 2;
                if (OnCommandTouchHandle(this, zoomEvent))
                {
                    IsMouseWheeling = false;
                    return;
                }


                // Outside designer mode the rotation center follows the cursor, and the window
                // rotation point, when one exists, is shown at the picked surface position.
                if (!IsDesigner)
                {
                    _nViewer.SetRotationCenter(GetControlX(e), GetControlY(e), IsFixHeadRotate());
                    Vector3 pos = GetNViewer().GetPickPosition(new Vector2(GetControlX(e), GetControlY(e)), true);
                    if (pos != null)
                    {
                        _windowsRotationPoint?.SetVisible(true);
                        _windowsRotationPoint?.SetPoint(pos);
                    }
                }

                Refresh();

                IsMouseWheeling = false;
                Refresh();

                // Both the camera and the transform of the selected shapes are recorded, because a
                // pinch may have changed either.
                if (MacroRecorder != null)
                {
                    MacroRecorder.RecordCameraState(this);
                    MacroRecorder.RecordSelectShapeTransform(this, Selector);
                }
            }
            // Marking the event handled stops the wheel from also scrolling an enclosing
            // container.
            e.Handled = true;
        }

        public void FocusModel(SModel model)
        {
            lock (LockThis)
            {
                // A null model skips the focus but still refreshes the native viewer directly.
                if (null != _nViewer)
                {
                    if (null != model)
                    {
                        // focus the scene
                        _nViewer.FocusModel(model);
                    }
                    _nViewer.Refresh();
                }
            }
        }

        public void FocusModels(List<SShape> shapeList)
        {
            lock (LockThis)
            {
                if (null != _nViewer)
                {
                    if (null != shapeList)
                    {
                        // Entries that are not SModel become null in the array passed to the
                        // native call.
                        SModel[] models = new SModel[shapeList.Count];
                        for (int i = 0; i < shapeList.Count; i++)
                        {
                            models[i] = shapeList[i] as SModel;
                        }
                        // focus the scene
                        _nViewer.FocusModels(models);
                    }
                    _nViewer.Refresh();
                }
            }
        }

        /// <summary>
        /// Target of the native refresh callback registered in InitNativeCB. Like Refresh, it only
        /// re-arms the frame counter.
        /// </summary>
        private void Rrfresh(int refreshTime)
        {
            Refresh();
        }
        /// <summary>
        /// Does not draw. It sets the counter to 5. Tracing RenderFrame: the ticks entered at 5, 4,
        /// 3 and 2 also call the native Refresh. Rendering then continues without it until the tick
        /// entered at -25 (31 frames in all), after which frames stop until the next request.
        /// </summary>
        public void Refresh()
        {
            m_BufferCounter = FRAME_BUFFER_COUNT;
        }

        /// <summary>
        /// _rotationPoint marks the picked pivot during left drags, and _windowsRotationPoint marks
        /// the wheel pivot. Both are null until their Init methods run.
        /// </summary>
        private M3DCLI.SPoint _rotationPoint;
        private M3DCLI.SPoint _windowsRotationPoint;
        /// <summary>
        /// Rubber-band rectangle on the canvas. It is non-null only from the first frame-select
        /// move that leaves the start point until mouse up removes it.
        /// </summary>
        private System.Windows.Shapes.Rectangle rect;
        private Point _firstLocation;
        private Point _endLocation;
        /// <summary>
        /// Which buttons were down at the last mouse down. Mouse up uses them for the frame-select
        /// test and for setting _bZoom.
        /// </summary>
        private bool _bLeftBtnDown;
        private bool _bRightBtnDown;
        /// <summary>
        /// Allows the wheel in designer mouse style 2. It is reset at the start of every mouse up
        /// and set again only in the case described in the wheel handler.
        /// </summary>
        private bool _bZoom;
        /// <summary>
        /// Screen position of the last designer rotation center set on left press.
        /// </summary>
        private float rotationX;
        private float rotationY;
        /// <summary>
        /// Surface point under the cursor at left press. Moves show _rotationPoint there while
        /// dragging.
        /// </summary>
        private Vector3 rotationPointPosition;

        /// <summary>
        /// Maps the pressed buttons and designer mouse style to an operation kind, then starts it:
        /// frame select or one-point drag (1), two-point drag (0), or a right press. Middle presses
        /// within 500 ms also count as a middle double click.
        /// </summary>
        private void SViewBaseControlMouseDown(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // -1 means no camera operation, 1 a one-point (left-style) operation, 0 a two-point
            // (middle-style) operation.
            int mouseStyle = -1;

            int strMouseStyle = _designerParameters.strMouseStyle;
            bool bShift = false;
            bool bContrl = false;

            // ModifierKeys is compared for equality, so Shift counts only when it is the sole
            // modifier held; Shift+Ctrl sets neither flag.
            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift)
            {
                bShift = true;
            }

            if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
            {
                bContrl = true;
            }

            // Reset on every press so that mouse up sees only the buttons from this press.
            _bLeftBtnDown = false;
            _bRightBtnDown = false;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                mouseStyle = 1;
                _bLeftBtnDown = true;
                ((IInputElement)e.OriginalSource).CaptureMouse();
            }
            if (e.RightButton == MouseButtonState.Pressed)
            {
                _bRightBtnDown = true;
            }
            // Style 0: middle is two-point and is captured. Style 1: middle is two-point with
            // Shift, else one-point. Style 2: middle is always two-point. Style 3: middle is
            // two-point with Ctrl, else one-point. In styles 1 to 3, middle presses are not
            // captured.
            if (strMouseStyle == 0)
            {
                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    mouseStyle = 0;
                    ((IInputElement)e.OriginalSource).CaptureMouse();
                }
            }
            else if (strMouseStyle == 1)
            {
                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    if (bShift)
                        mouseStyle = 0;
                    else
                        mouseStyle = 1;
                }
            }
            else if (strMouseStyle == 2)
            {
                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    mouseStyle = 0;
                }
            }
            else if (strMouseStyle == 3)
            {
                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    if (bContrl)
                        mouseStyle = 0;
                    else
                        mouseStyle = 1;
                }
            }

            // A pending hover pre-selection is dropped at every press, before the lock is taken.
            this.Selector.RemovePreSelect();
            this.Focus();
            lock (LockThis)
            {
                _singleClickFlag = false;
                if (mouseStyle == 1)
                {
                    //框选
                    if (this.IsFrameSelect)
                    {
                        // The frame start is recorded, and any old rectangle reference is dropped.
                        // The move handler draws the rectangle only once the cursor leaves this
                        // point.
                        _firstLocation = new Point(GetControlX(e), GetControlY(e));
                        rect = null;
                    }

                    // The current command may consume the press. In that case no native drag
                    // starts and _mouseState[0] stays 0, so later moves and the release skip the
                    // camera path.
                    SMotionEvent touchEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                    touchEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_DOWN;
                    touchEvent.TouchCount = 1;
                    if (OnCommandTouchHandle(this, touchEvent))
                    {
                        return;
                    }

                    // A one-point native drag starts here. _singleClickFlag stays true only if no
                    // move arrives before release, and that turns the release into a pick.
                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));
                    _touchPnts[0] = GetControlX(e);
                    _touchPnts[1] = GetControlY(e);
                    _nViewer.OperaDown(_touchPnts, 1);
                    _singleClickFlag = true;
                    _mouseState[0] = 1;

                    // Picked now so that the move handler can place the rotation marker on the
                    // surface under the press.
                    rotationPointPosition = GetNViewer().GetPickPosition(new Vector2(GetControlX(e), GetControlY(e)), true);

                    //eware旋转的时候要指定旋转中心,按下鼠标左键设置旋转中心
                    if (this.IsDesignatedRotation && this.IsDesigner)
                    {
                        // In designer mode the rotation center follows each left press, and its
                        // screen position is stored.
                        _nViewer.SetRotationCenter(GetControlX(e), GetControlY(e), IsFixHeadRotate());
                        rotationX = GetControlX(e);
                        rotationY = GetControlY(e);
                    }

                }
                else if (mouseStyle == 0)
                {
                    // Blocks the wheel for the duration of this drag.
                    _isWheelPressing = true;
                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));

                    //按下鼠标滑轮缩放
                    var width = this.Width;
                    // The spread is 0.1% of the width: with Width 800 the points sit 0.8 either
                    // side of the cursor. They move together, so the native two-point operation
                    // sees a drag whose spread does not change.
                    float touchOffset = (float)width * 0.001f;
                    _touchPnts[0] = GetControlX(e) + touchOffset;
                    _touchPnts[1] = GetControlY(e) + touchOffset;
                    _touchPnts[2] = GetControlX(e) - touchOffset;
                    _touchPnts[3] = GetControlY(e) - touchOffset;
                    _mouseState[1] = 1;


                    _nViewer.OperaDown(_touchPnts, 2);

                }
                else if (e.RightButton == MouseButtonState.Pressed)
                {
                    // A right press only records state. The right-click event is raised on
                    // release.
                    _mouseState[2] = 1;

                }

                if (e.MiddleButton == MouseButtonState.Pressed)
                {
                    // Example: presses at 0 ms and 420 ms give 420 < 500 and raise the event. The
                    // timestamp is refreshed on every middle press, so a third press 300 ms later
                    // fires again.
                    TimeSpan timeSpan = DateTime.Now.Subtract(_previousMiddleButtonDownTime);
                    if (timeSpan.TotalMilliseconds < 500)
                    {
                        if (this.MiddleMouseDoubleClickEvent != null)
                        {
                            this.MiddleMouseDoubleClickEvent(this, GetControlX(e).ToString(), GetControlY(e).ToString());
                        }
                    }
                    _previousMiddleButtonDownTime = DateTime.Now;
                }
            }
        }
        /// <summary>
        /// Pre-selects under the cursor only when pre-selection is enabled and no button is held.
        /// Otherwise it returns null without picking.
        /// </summary>
        SShape PreSelectShape(System.Windows.Input.MouseEventArgs e)
        {
            //预先选择
            if (IsPreSelect && e.LeftButton == MouseButtonState.Released && e.MiddleButton == MouseButtonState.Released && e.RightButton == MouseButtonState.Released)
            {
                return PreSelectShape(GetControlX(e), GetControlY(e), PickShapeType, PickGeoType);
            }
            return null;
        }

        /// <summary>
        /// Dispatches moves: hover when no button is held, otherwise rubber band, one-point drag or
        /// two-point drag based on the same style mapping as mouse down, gated by the state mouse
        /// down recorded. Drags are then recorded to the macro recorder.
        /// </summary>
        private void SViewBaseControlMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            lock (LockThis)
            {
                // Hover goes to the current command first and falls back to pre-selection.
                if (e.LeftButton == MouseButtonState.Released && e.MiddleButton == MouseButtonState.Released && e.RightButton == MouseButtonState.Released)
                {
                    SMotionEvent touchEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                    touchEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_MOVE;
                    touchEvent.TouchCount = 1;
                    if (OnCommandTouchHandle(this, touchEvent))
                    {
                        return;
                    }
                    PreSelectShape(e);
                }

                // Any move disarms the tap, so a press that moved is not treated as a click on
                // release.
                _singleClickFlag = false;
                int mouseStyle = -1;

                int strMouseStyle = _designerParameters.strMouseStyle;
                bool bShift = false;
                bool bContrl = false;

                if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Shift)
                {
                    bShift = true;
                }

                if (System.Windows.Forms.Control.ModifierKeys == System.Windows.Forms.Keys.Control)
                {
                    bContrl = true;
                }

                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    mouseStyle = 1;
                }

                // Moves mostly repeat the press mapping, but style 0 restores one-point for a left
                // drag, and style 2 treats middle together with left or right as one-point.
                if (strMouseStyle == 0)
                {
                    if (e.MiddleButton == MouseButtonState.Pressed)
                    {
                        mouseStyle = 0;
                    }
                    else if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        mouseStyle = 1;
                    }
                }
                else if (strMouseStyle == 1)
                {
                    if (e.MiddleButton == MouseButtonState.Pressed)
                    {
                        if (bShift)
                            mouseStyle = 0;
                        else
                            mouseStyle = 1;
                    }
                }
                else if (strMouseStyle == 2)
                {
                    if (e.MiddleButton == MouseButtonState.Pressed)
                    {
                        if (e.LeftButton == MouseButtonState.Pressed || e.RightButton == MouseButtonState.Pressed)
                            mouseStyle = 1;
                        else
                            mouseStyle = 0;
                    }

                }
                else if (strMouseStyle == 3)
                {
                    if (e.MiddleButton == MouseButtonState.Pressed)
                    {
                        if (bContrl)
                            mouseStyle = 0;
                        else
                            mouseStyle = 1;
                    }
                }

                // A one-point move acts only when mouse down recorded a one-point press, so a drag
                // that began outside the control, or that a command took, does nothing here.
                if (mouseStyle == 1 && _mouseState[0] == 1)
                {
                    // While frame selecting, only the rubber band is updated. The camera does not
                    // move, and the macro recording at the end is skipped by the early return.
                    if (this.IsFrameSelect)
                    {
                        _endLocation = new Point(GetControlX(e), GetControlY(e));
                        DrawSelectRectangle();
                        return;
                    }

                    SMotionEvent touchEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                    touchEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_MOVE;
                    touchEvent.TouchCount = 1;
                    if (OnCommandTouchHandle(this, touchEvent))
                    {
                        return;
                    }

                    // Moves below the 0.00001 tolerance are dropped, so repeated events at one
                    // position do not send zero-length drags.
                    if (Math.Abs(this._lastMousePosition.X - GetControlX(e)) < 0.00001 && Math.Abs(this._lastMousePosition.Y - GetControlY(e)) < 0.00001)
                    {
                        return;
                    }

                    _touchPnts[0] = GetControlX(e);
                    _touchPnts[1] = GetControlY(e);
                    _nViewer.OperaMove(_touchPnts, 1, _operaType);
                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));

                    // The rotation marker is shown only when both the picked point and the marker
                    // exist.
                    if (rotationPointPosition != null && _rotationPoint != null)
                    {
                        _rotationPoint.SetPoint(rotationPointPosition);
                        _rotationPoint.SetVisible(true);
                    }

                    Refresh();
                }
                else if (mouseStyle == 0 && _mouseState[1] == 1)
                {
                    // Set again on each move so the wheel stays blocked while the middle-style
                    // drag continues.
                    _isWheelPressing = true;
                    if (Math.Abs(this._lastMousePosition.X - GetControlX(e)) < 0.00001 && Math.Abs(this._lastMousePosition.Y - GetControlY(e)) < 0.00001)
                    {
                        return;
                    }
                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));

                    // The same fixed 0.1%-of-width spread as on press, so the native side sees
                    // only translation.
                    var width = this.Width;
                    float touchOffset = (float)width * 0.001f;
                    _touchPnts[0] = GetControlX(e) + touchOffset;
                    _touchPnts[1] = GetControlY(e) + touchOffset;
                    _touchPnts[2] = GetControlX(e) - touchOffset;
                    _touchPnts[3] = GetControlY(e) - touchOffset;

                    _nViewer.OperaMove(_touchPnts, 2, _operaType);
                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));
                    Refresh();
                }
            }
            // Runs outside the lock: drags record the selection transform when anything is
            // selected, else the camera state, and request a redraw.
            if (e.LeftButton == MouseButtonState.Pressed || e.MiddleButton == MouseButtonState.Pressed)
            {
                if (this.Selector.GetShapes().Count > 0)
                {
                    if (MacroRecorder != null)
                    {
                        MacroRecorder.RecordSelectShapeTransform(this, this.Selector);
                    }
                }
                else
                {
                    if (MacroRecorder != null)
                    {
                        MacroRecorder.RecordCameraState(this);
                    }
                }
                Refresh();
            }
            else
            {
                // For hover, the mouse-hover helper receives only positions that actually changed.
                if ((e.LeftButton == MouseButtonState.Released) && (e.MiddleButton == MouseButtonState.Released))
                {
                    if (Math.Abs(this._lastMousePosition.X - GetControlX(e)) < 0.00001 && Math.Abs(this._lastMousePosition.Y - GetControlY(e)) < 0.00001)
                    {
                        return;
                    }
                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));
                    GetMouseHover().SendMousePosition(new System.Windows.Point(GetControlX(e), GetControlY(e)));
                }
            }
        }

        /// <summary>
        /// Ends whichever operation mouse down started: completes a frame selection or turns a
        /// still click into a pick, closes the native drag, raises the left or right click event,
        /// then resets all press state and releases capture.
        /// </summary>
        private void SViewBaseControlMouseUp(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // _bZoom is cleared on every release and set only when, in style 2, the middle button
            // is still down while a left or right button from the last press was released.
            _bZoom = false;
            int strMouseStyle = _designerParameters.strMouseStyle;
            if (e.MiddleButton == MouseButtonState.Pressed && strMouseStyle == 2)
            {
                if ((_bLeftBtnDown == true && e.LeftButton == MouseButtonState.Released) || (_bRightBtnDown == true && e.RightButton == MouseButtonState.Released))
                    _bZoom = true;
            }

            

            lock (LockThis)
            {
                this.Selector.RemovePreSelect();
                //鼠标释放，停止旋转操作
                _isWheelPressing = false;

                //判断动作类别
                //相当于点击操作！
                if (this.rect != null && this._bLeftBtnDown && (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Control) == System.Windows.Forms.Keys.Control && this.IsFrameSelect)
                {
                    // Example: a 15×14 rectangle gives 225 + 196 = 421 < 450 and counts as a
                    // click. A 20×20 one gives 800 and frames. The cut-off is a diagonal of about
                    // 21.2.
                    if (rect.Width * rect.Width + rect.Height * rect.Height < 450)//相当于点击操作
                    {
                        _singleClickFlag = true;
                    }
                    else
                    {
                        Rect section = new Rect(this._firstLocation, this._endLocation);
                        // Dragging down and to the right uses select type 1, and any other
                        // direction uses 2. The Rect constructor normalizes the two corners either
                        // way.
                        if (this._firstLocation.X < _endLocation.X && this._firstLocation.Y < _endLocation.Y)
                        {
                            FrameSelection(section, 1);
                        }
                        else
                        {
                            FrameSelection(section, 2);
                        }
                    }
                }
                // The rubber band is removed on every release, whether or not a selection was
                // made.
                if (this.rect != null)
                {
                    this.canvas.Children.Remove(rect);
                    rect = null;
                }

                // The command sees the release first. If it consumes it, capture is released and
                // the method returns before the native OperaUp and the pick.
                if (_mouseState[0] == 1)
                {
                    SMotionEvent touchEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                    touchEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_UP;
                    touchEvent.TouchCount = 1;
                    if (OnCommandTouchHandle(this, touchEvent))
                    {
                        ((IInputElement)e.OriginalSource).ReleaseMouseCapture();
                        return;
                    }

                    _mouseState[0] = 0;
                    _touchPnts[0] = GetControlX(e);
                    _touchPnts[1] = GetControlY(e);
                    _nViewer.OperaUp(_touchPnts, 1);
                    _touchDown = false;
                    // Picks only when no move happened after the press, or when a tiny frame
                    // selection was turned back into a click above.
                    if (_singleClickFlag)
                    {
                        SelectShape(GetControlX(e), GetControlY(e), PickShapeType, PickGeoType);
                    }

                    // Raised on every completed one-point release, pick or not, with string
                    // coordinates.
                    if (null != this.LeftMouseDownEvent)
                    {
                        //访客响应左键点击
                        this.LeftMouseDownEvent(this, GetControlX(e).ToString(), GetControlY(e).ToString());
                    }
                }
                else if (_mouseState[1] == 1)
                {
                    // For two-point releases the native OperaUp is sent before the command is
                    // asked, so the native drag always ends even when a command takes the event.
                    _mouseState[1] = 0;
                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));
                    var width = this.Width;
                    float touchOffset = (float)width * 0.001f;
                    _touchPnts[0] = GetControlX(e) + touchOffset;
                    _touchPnts[1] = GetControlY(e) + touchOffset;
                    _touchPnts[2] = GetControlX(e) - touchOffset;
                    _touchPnts[3] = GetControlY(e) - touchOffset;
                    _nViewer.OperaUp(_touchPnts, 2);

                    SMotionEvent touchEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                    touchEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_UP;
                    touchEvent.TouchCount = 2;
                    if (OnCommandTouchHandle(this, touchEvent))
                    {
                        _mouseState[0] = 0;
                        _mouseState[2] = 0;
                        _singleClickFlag = false;
                        ((IInputElement)e.OriginalSource).ReleaseMouseCapture();
                        return;
                    }
                    _touchDown = false;
                }
                else if (_mouseState[2] == 1)
                {
                    // The right-click event is raised on release, and only when mouse down
                    // recorded a right press.
                    _mouseState[2] = 0;

                    if (null != this.RightMouseDownEvent)
                    {
                        //访客响应右键点击
                        this.RightMouseDownEvent(this, GetControlX(e).ToString(), GetControlY(e).ToString());
                    }

                }
                Refresh();
            }
            // These resets happen outside the lock and also run after the branches above, which
            // covers presses that recorded no state.
            _mouseState[0] = 0;
            _mouseState[1] = 0;
            _mouseState[2] = 0;
            _singleClickFlag = false;

            // The drag pivot marker is hidden after every release.
            if (_rotationPoint != null)
            {
                _rotationPoint.SetVisible(false);
            }

            ((IInputElement)e.OriginalSource).ReleaseMouseCapture();
        }

        /// <summary>
        /// Left double clicks also focus the camera on the current selection after the host event.
        /// Right double clicks only raise their event.
        /// </summary>
        private void SViewBaseControlMouseDouble(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && null != LeftMouseDoubleClickEvent)
            {
                //访客响应左键双击
                LeftMouseDoubleClickEvent(this, GetControlX(e).ToString(), GetControlY(e).ToString());
            }
            else if (e.RightButton == MouseButtonState.Pressed && null != RightMouseDoubleClickEvent)
            {
                //访客响应右键双击
                RightMouseDoubleClickEvent(this, GetControlX(e).ToString(), GetControlY(e).ToString());
            }

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                //双击产生聚焦
                SetSelectedModelFocus();
            }

        }

        private void SetSelectedModelFocus()
        {
            // One selected model is focused unless it is an SImage. Several shapes are focused
            // together. An empty selection, or a single non-model shape, does nothing.
            List<SShape> shapes = this.Selector.GetShapes();
            if (shapes.Count == 1)
            {
                SModel model = shapes[0] as SModel;
                if (model != null)
                {
                    //不对图片进行聚焦
                    if (model is SImage)
                    {
                        return;
                    }
                    this.FocusModel(model);
                }
            }
            else if (shapes.Count > 1)
            {
                this.FocusModels(shapes);
            }
        }

        /// <summary>
        /// Delegates to the native viewer without a null check, so it needs a loaded control.
        /// </summary>
        public void RestoreDefaultRotateCenter()
        {
            _nViewer.RestoreDefaultRotateCenter();
        }

        /*
         * 框选部分
         */
        private void DrawSelectRectangle()
        {
            // The rectangle is created the first time the drag end differs from its start: a red
            // 2-px dashed outline (dash 2, gap 3) added to the canvas.
            if (_endLocation != _firstLocation && this.rect == null)
            {
                rect = new System.Windows.Shapes.Rectangle();
                this.rect.Width = this.Width;
                this.rect.Height = this.Height;

                this.rect.Stroke = System.Windows.Media.Brushes.Red;
                this.rect.StrokeThickness = 2;
                System.Windows.Media.DoubleCollection dc = new System.Windows.Media.DoubleCollection();
                dc.Add(2);
                dc.Add(3);
                this.rect.StrokeDashArray = dc;
                this.rect.StrokeDashCap = System.Windows.Media.PenLineCap.Triangle;
                this.rect.StrokeEndLineCap = System.Windows.Media.PenLineCap.Square;
                this.rect.StrokeStartLineCap = System.Windows.Media.PenLineCap.Round;

                this.canvas.Children.Add(rect);
            }
            // Sized from the corner difference and placed at the smaller corner. Example: start
            // (100,50), end (40,90) gives width 60, height 40, left 40, top 50.
            if (rect != null)
            {
                rect.Width = Math.Abs(_endLocation.X - _firstLocation.X);
                rect.Height = Math.Abs(_endLocation.Y - _firstLocation.Y);
                System.Windows.Controls.Canvas.SetLeft(rect, Math.Min(_endLocation.X, _firstLocation.X));
                System.Windows.Controls.Canvas.SetTop(rect, Math.Min(_endLocation.Y, _firstLocation.Y));
            }
        }

        /// <summary>
        /// Marks the wheel as moving and restarts the 500 ms timer. The flag is cleared once 500 ms
        /// pass without another call.
        /// </summary>
        private void SendMoving()
        {
            _isMouseWheelStop = true;
            if (_mouseWheelTimer != null)
            {
                _mouseWheelTimer.Stop();
                _mouseWheelTimer.Start();
            }
        }

        private bool _isMouseWheelStop = false;

        public bool GetMulFrameSelect()
        {
            return this.multipleFrameSelect;
        }

        public void SetMulFrameSelect(bool multipleFrameSelect)
        {
            this.multipleFrameSelect = multipleFrameSelect;
        }

        /// <summary>
        /// Stored and returned by GetMulFrameSelect/SetMulFrameSelect only.
        /// </summary>
        private bool multipleFrameSelect = false;
        /// <summary>
        /// 框选，根据左上角和右下角的点选择矩形区域内部的模型。
        /// </summary>
        /// <param name="section"></param>
        /// <param name="selectType"></param>
        public void FrameSelection(Rect section, int selectType)
        {
            // Frame selection asks the native viewer for every shape id inside the rectangle and
            // maps each id to its cached shape. The result is added to the current selection, or
            // widened by color or name, without clearing first.
            if (null != _nViewer)
            {
                //框选
                Point topLeftPoint = section.TopLeft;
                Point bottomRightPoint = section.BottomRight;
                ArrayList selectedShapeIds = _nViewer.FrameSelectShape((float)topLeftPoint.X, (float)topLeftPoint.Y, (float)bottomRightPoint.X, (float)bottomRightPoint.Y, 0, 0, selectType);
                SShape[] shapes = new SShape[selectedShapeIds.Count];
                int i = 0;
                // Ids with no cached shape leave null entries in the array.
                foreach (ulong selectedShapeId in selectedShapeIds)
                {
                    SShape shape = NativeShapeManager.GetShape(selectedShapeId);
                    shapes[i] = shape;
                    i++;
                }
                if (isSelectByColor == false && isSelectByName == false)
                {
                    this.Selector.AddShapes(shapes);
                }
                else if (isSelectByColor == true)
                {
                    SelectShapesByColor(shapes);
                }
                else if (isSelectByName == true)
                {
                    SelectShapesByName(shapes);
                }

            }
        }

        #region  OpenGL Event :
        private void InitializeNativeView(object sender, OpenGLEventArgs args)
        {
        }

        /// <summary>
        /// Handles the OpenGLDraw event of the openGLControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="OpenGLEventArgs"/> instance containing the event data.</param>
        private void SViewBaseControlOpenGlDraw(object sender, OpenGLEventArgs e)
        {
            // Called from RenderFrame through OpenGLDraw while gl is locked. The native Refresh
            // runs only while armed frames remain; Render runs on every call, with the context's
            // stereo type.
            lock (LockThis)
            {
                if (IsNeedRedraw())
                {
                    _nViewer.Refresh();
                }

                _nViewer.Render((int)e.OpenGL.StereoType);
                //显示FPS
                if (DrawFPS)
                {
                    FPS.Content = "FPS:" + _nViewer.GetFPS();
                }
            }
        }
        #endregion

        /// <summary>
        /// Initialise OpenGL.
        /// </summary>
        private void Create()
        {
            // Builds the native viewer, loads both parameter sets into it, initializes and sizes
            // the renderer, and registers the native callbacks. Called only from InitViewer, which
            // already holds this lock.
            lock (LockThis)
            {
                _nViewer = new Viewer();
                // load parameters
                GetParameters().LoadNativeparameters();
                GetDesignerParameters().LoadNativeparameters();
                _nViewer.RendererInit();
                _nViewer.RendererResize((int)this.Width, (int)this.Height);
                InitNativeCB();
            }
        }


        public void Destory()
        {
            lock (LockThis)
            {
                this.Dispose(true);
                this.Dispose();
            }
        }

        /// <summary>
        /// 控件尺寸变化函数
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        private void Resize(double width, double height)
        {
            // Stores the size on the control, then resizes the native renderer and requests a
            // redraw. Called from InitViewer and from the SizeChanged handler.
            lock (LockThis)
            {
                this.Width = width;
                this.Height = height;
                _nViewer.RendererResize((int)this.Width, (int)this.Height);
                Refresh();
            }
        }
        /// <summary>
        /// 强制更新视口大小。
        /// </summary>
        public void ForceUpdateViewSize()
        {
            // Resizes the native renderer to the current Width/Height. The SnapShot overload uses
            // it to swap sizes temporarily. It does nothing before load.
            lock (LockThis)
            {
                if (null != _nViewer)
                {
                    _nViewer.RendererResize((int)this.Width, (int)this.Height);
                    Refresh();
                }
            }
        }

        private void SViewBaseControlResize(object sender, System.Windows.SizeChangedEventArgs e)
        {
            lock (LockThis)
            {
                // Width and Height are assigned from the new size and then passed straight on to
                // Resize.
                this.Width = e.NewSize.Width;
                this.Height = e.NewSize.Height;
                Resize(Width, Height);
            }
        }

        /// <summary>
        /// Setting the path also updates the hotspot manager's file name when that manager already
        /// exists. The manager itself is created from this field on first access.
        /// </summary>
        public string ReadFilePath
        {
            get { return readFilePath; }
            set
            {
                readFilePath = value;
                if (this.hotspotManater != null)
                {
                    hotspotManater.SVLXFileName = value;
                }
            }
        }

        public string HTXDFilePath
        {
            get { return strHTXDFilePath; }
            set { strHTXDFilePath = value; }
        }

        private string readFilePath;
        private string strHTXDFilePath;

        /// <summary>
        /// Carries the text from FireLoadEndEvent to its deferred handler, which clears it after
        /// raising the event.
        /// </summary>
        private string loadEndEventInfo = "";
        private bool checkLicense()
        {
            return true;
        }



        /// <summary>
        /// Same one-shot 100 ms timer pattern as FireReadEndEvent; nothing is scheduled when no one
        /// is subscribed.
        /// </summary>
        public void FireLoadBeginEvent()
        {
            if (FileLoadBeginEvent != null)
            {
                System.Timers.Timer timer = new System.Timers.Timer();
                timer.Elapsed += new System.Timers.ElapsedEventHandler(FireLoadBeginEventTimerOut);
                timer.Interval = 100;
                timer.Enabled = true;
            }
        }

        private void FireLoadBeginEventTimerOut(object sender, System.Timers.ElapsedEventArgs e)
        {
            System.Timers.Timer timer = sender as System.Timers.Timer;
            timer.Stop();
            timer.Dispose();

            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
            {
                if (FileLoadBeginEvent != null)
                {
                    FileLoadBeginEvent(this, null);
                }
            }));
        }

        public void FireLoadEndEvent(string loadEndEventInfo)
        {
            // The info is stored in a field now and read when the deferred handler runs on the UI
            // thread.
            if (FileLoadEndEvent != null)
            {
                this.loadEndEventInfo = loadEndEventInfo;
                System.Timers.Timer timer = new System.Timers.Timer();
                timer.Elapsed += new System.Timers.ElapsedEventHandler(FireLoadEndEventTimerOut);
                timer.Interval = 100;
                timer.Enabled = true;
            }
        }

        public void FileLoadFinished(int viewID, string fileUri, string modelID)
        {
            if(FileLoadFinishedEvent != null)
            {
                System.Timers.Timer timer = new System.Timers.Timer();
                // The lambda captures the three values, so each timer raises the event with its
                // own arguments even when several loads finish close together.
                timer.Elapsed += (sender,e) => FileLoadFinishedEventTimerOut(sender, e, viewID, fileUri, modelID);
                timer.Interval = 100;
                timer.Enabled = true;
            }
        }

        private void FileLoadFinishedEventTimerOut(object sender, System.Timers.ElapsedEventArgs e,int viewID, string fileUri, string modelID)
        {
            System.Timers.Timer timer = sender as System.Timers.Timer;
            timer.Stop();
            timer.Dispose();

            // Marshalled to the UI thread, and re-checked for subscribers after the delay.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate ()
            {
                if(FileLoadFinishedEvent != null)
                {
                    FileLoadFinishedEvent(this, viewID, fileUri, modelID);
                }
            }));
        }

        private void FireLoadEndEventTimerOut(object sender, System.Timers.ElapsedEventArgs e)
        {
            System.Timers.Timer timer = sender as System.Timers.Timer;
            timer.Stop();
            timer.Dispose();

            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
            {
                // The stored info is cleared right after the event is raised.
                if (FileLoadEndEvent != null)
                {
                    FileLoadEndEvent(this, loadEndEventInfo);
                    loadEndEventInfo = "";
                }
            }));
        }

        /// <summary>
        /// Only stored and returned; OpenFile reads ReadFilePath, not this.
        /// </summary>
        private string _openFilePath;
        public string OpenFilePath
        {
            get { return _openFilePath; }
            set { _openFilePath = value; }
        }

        /// <summary>
        /// Dispatches on the read type. A single .svlx path (type 3) and a byte buffer (type 1)
        /// load asynchronously through AsynReader. Other inputs load synchronously, with the shape
        /// cache rebuilt and begin/end events raised around the load. The default views path is
        /// derived from ReadFilePath at the end in every case.
        /// </summary>
        public unsafe void OpenFile(ReadParameter readParameter)
        {
            // Cleared first, so a load that does not set it leaves views and temp paths disabled.
            ReadFilePath = "";
            if (checkLicense())
            {
                bool isAsynLoading = false;
                int readType = readParameter.GetReadType();
                if (readType == 3)   //异步读取
                {
                    ReadFilePath = readParameter.GetfilePath();
                    if (ReadFilePath.ToLower().EndsWith(".svlx"))
                    {

                        // Removing before adding keeps one subscription even when OpenFile runs
                        // repeatedly on the same reader.
                        AsynReader.ModelLaodedEvent -= new AsynReader.ModelLoadedHandler(AsynReader_ModelLaodedEvent);
                        AsynReader.ModelLaodedEvent += new AsynReader.ModelLoadedHandler(AsynReader_ModelLaodedEvent);
                        AsynReader.LoadFile(ReadFilePath);
                        isAsynLoading = true;
                    }
                }
                else if (readType == 1)
                {
                    AsynReader.LoadFile(readParameter);
                    isAsynLoading = true;
                }

                // The synchronous path starts with the 100 ms begin event, then clears the shape
                // cache before the native viewer loads, so stale ids cannot resolve to old shapes.
                if (!isAsynLoading)
                {
                    FireLoadBeginEvent();

                    NativeShapeManager.Clear();

                    int readType0 = readParameter.GetReadType();
                    switch (readType0)
                    {
                        case 1:
                            Byte[] forModel = readParameter.GetByteBuffer();
                            // fixed pins the managed buffer so its address stays valid while the
                            // native OpenFile reads it.
                            fixed(byte* p = &forModel[0])
                            {
                                _nViewer.OpenFile((sbyte*)p, forModel.Length);
                            }
                            break;
                        case 2:

                            _nViewer.OpenFiles(readParameter.GetfilePaths());
                            break;
                        case 3:
                            _nViewer.OpenFile(readParameter.GetfilePath());
                            ReadFilePath = readParameter.GetfilePath();
                            break;
                    }

                    // In designer mode a scene that has no lights gets the default set after
                    // loading.
                    if (IsDesigner && LightManager != null && LightManager.Lights.Count == 0)
                    {
                        LightManager.CreateDefaultLights();
                    }
                    // The whole tree under the new top model is cached, so that picks made after
                    // the load can map native ids to shapes.
                    NativeShapeManager.Cache(_nViewer.GetTopModel(),true);

                    FireLoadEndEvent("");

                    Refresh();
                }
            }
            // Example: "C:\\m\\a.svlx" gives "C:\\m\\a.svlx.views". An empty or null ReadFilePath
            // gives null.
            ModelViewManager.DefaultViewFilePath = string.IsNullOrEmpty(ReadFilePath) ? null : ReadFilePath + ".views";
        }

        /// <summary>
        /// Async loads raise the same deferred end event as synchronous ones, with empty info.
        /// </summary>
        private void AsynReader_ModelLaodedEvent(object sender, EventArgs arg)
        {
            FireLoadEndEvent("");
        }

        public float GetReadPercent()
        {
            return GetNViewer().GetReadPercent();
        }

        public SModel GetTopModel()
        {
            return _nViewer.GetTopModel();
        }
        public void SetTopModel(SModel topModel)
        {
            _nViewer.SetTopModel(topModel);
        }

        /// <summary>
        /// Returns null both when the model has no PMI list and when the list is empty, never an
        /// empty list.
        /// </summary>
        public List<SPMIData> GetPMIsData()
        {
            var pmiArrayList = GetTopModel().GetPMIList();
            if (pmiArrayList != null && pmiArrayList.Count > 0)
            {
                var pmiList = new List<SPMIData>((SPMIData[])pmiArrayList.ToArray(typeof(SPMIData)));
                if (pmiList != null && pmiList.Count > 0)
                {
                    return pmiList;
                }
            }
            return null;
        }
        /// <summary>
        /// Tears down the current scene under the lock. The indicator and async reader go first,
        /// then undo, animation, resources, measures, layers, hotspots, PMI, annotations, the shape
        /// cache, sections and the extension managers. Only after those is the native file closed
        /// and the model view reset.
        /// </summary>
        public void CloseFile()
        {
            lock (LockThis)
            {
                // The indicator is unregistered and set to null, so ShowIndicator builds a new one
                // for the next file.
                if (IndicatorPoint != null)
                {
                    GetGeometryModelManager().RemoveGeoData(IndicatorPoint);
                    IndicatorPoint = null;
                }
                if (null != _asynReader)
                {
                    _asynReader.Close();
                    _asynReader = null;
                }
                if (null != _nViewer)
                {
                    UnDoManager.Clear();
                    GetAnimationPlayerManager().CloseFile();
                    // The reset is posted to the UI thread, so explosion controls reset after
                    // CloseFile returns.
                    if (ResetExplosiveControlEvent != null)
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, ResetExplosiveControlEvent);
                    ResourceManager.Clear();

                    GetMeasureManager().Clear();
                    LayerManager.Clear();
                    if (SHotSpotManager != null)
                    {
                        SHotSpotManager.ClearData(readFilePath);
                    }
                    PMIManager.RemoveAllPMIs();
                    AnnotationManager.Clear();
                    NativeShapeManager.Clear();
                    SectionManager.Clear();

                    if (_animationManager != null)
                    {
                        _animationManager.ClearData();
                    }
                    SAManager.ClearData();
                    // The animation record event is posted after the data is cleared, so it
                    // observes the emptied manager.
                    Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)delegate()
                    {
                        AnimationAPI.FireRecordEvent();
                    });

                    SelectionManager.ClearSelectionArray();
                    PivotManager.ClearPivotArray();
                    ScreenUILayerManager.RemoveAllHuds();
                    LinkManager.ClearData();
                    StoryManager.ClearData();
                    LightManager.RemoveAllLights();
                    // The native file closes only after every manager that may hold native shapes
                    // has been cleared.
                    _nViewer.CloseFile();
                    ModelViewManager.ClearCurrentModelView();
                    // null clears the current model view and requests a redraw.
                    SetCurrentModelView(null);
                    CommucatorManager.CloseAllCommucator();
                    GC.Collect();
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Saves incrementally from the file that was read to the given path. It returns false when
        /// nothing was read from a file, for example after a byte-buffer load.
        /// </summary>
        public bool SaveFile(string path)
        {
            // save
            lock (LockThis)
            {
                bool success = false;
                if (!string.IsNullOrEmpty(ReadFilePath))
                {
                    SVLXWriter svlxWriter = new SVLXWriter(this);
                    success = svlxWriter.SaveToByIncrease(ReadFilePath, path);
                }
                return success;
            }
        }

        /// <summary>
        /// Set once Dispose(bool) has run, whether or not a viewer existed.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// 实现IDispose接口的Dispose()虚方法。
        /// 销毁非托管资源。
        /// </summary>
        private void Dispose(bool disposing)
        {
            lock (LockThis)
            {
                // Only the first call releases anything; later calls just set the flag again.
                if (!_disposed)
                {
                    if (null != _nViewer)
                    {
                        // Managed disposal runs the full CloseFile; the finalizer path closes only
                        // the native file, because it must not touch other managed objects.
                        if (disposing)
                            CloseFile();
                        else
                            _nViewer.CloseFile();
                        _nViewer.Dispose();
                        _nViewer = null;
                    }
                }
                _disposed = true;
            }
        }

        #region  video api

        public void RestoreView()
        {
            // Restores the view with animation.
            RestoreView(true);
        }

        public void RestoreView(bool useAni)
        {
            if (null != _nViewer)
            {
                // Clears the selection, re-applies the stored default view type and model
                // direction, lets the native viewer restore the camera, and raises
                // RestoreViewEvent about one second later.
                Selector.Clear();
                //设置视点类型
                SetDefaultViewPerpectiveType(GetParameters().DefaultViewType);
                SetDefaultModelDirection(GetParameters().DefaultModelDirection);
                Refresh();
                this._nViewer.RestoreView(useAni);

                FireRestoreViewEvent();
            }
        }


        public void RequestRestoreViewIfNeed()
        {
            if (null != _nViewer)
            {
                _nViewer.RequestRestoreViewIfNeed();
            }
        }



        /// <summary>
        /// Unlike the load events, the timer is created even when RestoreViewEvent has no
        /// subscriber; the check happens after the 1000 ms delay.
        /// </summary>
        private void FireRestoreViewEvent()
        {
            System.Timers.Timer timer = new System.Timers.Timer();
            timer.Elapsed += new System.Timers.ElapsedEventHandler(FireRestoreViewEventTimerOut);
            timer.Interval = 1000;
            timer.Enabled = true;
        }

        private void FireRestoreViewEventTimerOut(object sender, System.Timers.ElapsedEventArgs e)
        {
            System.Timers.Timer timer = sender as System.Timers.Timer;
            timer.Stop();
            timer.Dispose();

            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
            {
                if (RestoreViewEvent != null)
                {
                    RestoreViewEvent(this, null);
                }
            }));
        }

        public int GetDrawMode()
        {
            // Returns 0 when no viewer exists.
            int drawMode = 0;
            if (null != _nViewer)
            {
                drawMode = _nViewer.GetDrawMode();
            }
            return drawMode;
        }

        public void SetDrawMode(int renderMode)
        {
            if (null != _nViewer)
            {
                _nViewer.SetDrawMode(renderMode);
            }
            // Refresh runs even when there is no viewer.
            Refresh();
        }
        public void HighShowMode(bool isHighShow)
        {
            // Only requests a redraw.
            Refresh();
        }

        public void SetPerspective(int viewType)
        {
            lock (LockThis)
            {
                _nViewer.SetPerspective(viewType);
                Refresh();
            }
        }


        /// <summary>
        /// 设置相机类型
        /// </summary>
        /// <param name="projectionType">正交还是透视相机</param>
        public void SetCameraProjectionType(int projectionType)
        {
            // Projection changes are ignored before load.
            if (null != _nViewer)
            {
                _nViewer.SetCameraProjectionType(projectionType);
                Refresh();
            }
        }

        /// <summary>
        /// 获得相机类型
        /// </summary>
        public int GetCameraProjectionType()
        {
            int projectionType = 0;
            if (null != _nViewer)
            {
                projectionType = _nViewer.GetCameraProjectionType();
            }
            return projectionType;
        }

        #endregion

        /// <summary>
        /// MouseWheel Delay Time
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MouseWheel_Tick(object sender, EventArgs e)
        {
            // Fires 500 ms after the last SendMoving. It stops itself and clears the moving flag.
            if (_isMouseWheelStop)
            {
                _mouseWheelTimer.Stop();
                _isMouseWheelStop = false;
            }
        }

        /// <summary>
        /// version 1.1.2
        /// 大模型操作优化，减少的内存，设置剔除模式、剔除大小
        /// 数据一致性，UI上做的都是即时模式
        /// </summary>
        public const string ControlVersion = "1.1.2";

        /// <summary>
        /// The culling setting is global, through SParameters, not per viewer.
        /// </summary>
        public void SetRemoveMode(int removeMode)    //剔除开关  0:不开启剔除 1:开启优化剔除
        {
            //修改剔除为全局模式
            lock (LockThis)
            {
                SParameters.SetRemoveMode(removeMode);
            }
        }

        public void SetRemoveSize(int removeSize)    //剔除尺寸  剔除尺寸在(0,200)，数值越大剔除越多
        {
            lock (LockThis)
            {
                // Setting the size also fixes the never-visible pixel threshold at 10.
                SParameters.SetRemoveSize(removeSize);
                SParameters.SetNeverSeeScreenPixel(10);
            }
            Refresh();
        }

        //设置绘制数据的类型 0-Mesh;1-Display List 
        public void SetDrawDataBufferType(int type)
        {
            // Global setting; per the comment above, 0 is Mesh and 1 is Display List.
            SParameters.SetDrawDataBufferType(type);
        }

        /// <summary>
        /// 设置剖面
        /// </summary>
        /// <param name="direction">方向 0:X_POS,1:X_NEG,2:X_POSV,3:X_NEGV</param>
        /// <param name="position">位置</param>
        /// <param name="isShowClipPlane"></param>
        /// <param name="isShowCutPlane"></param>
        public void SetClipPlane(int direction, float position, bool isShowClipPlane, bool isShowCutPlane, bool isReverseClip)
        {
            lock (LockThis)
            {
                // ShowSection mirrors the cut plane's visibility so the parameters match what is
                // drawn. Refresh runs after the lock is released.
                _nViewer.SetClipPlane(direction, position, isShowClipPlane, isShowCutPlane, isReverseClip);
                _parameters.ShowSection = isShowCutPlane;
            }
            Refresh();
        }


        public void SetMultiClipPlane(int directionX, int directionY, int directionZ, float positionX, float positionY, float positionZ, bool isShowClipPlane, bool isShowCutPlane, bool isShowRestPlane)
        {
            lock (LockThis)
            {
                // Same bookkeeping as SetClipPlane, with three axes set in one native call.
                _nViewer.SetMultiClipPlane(directionX, directionY, directionZ, positionX, positionY, positionZ, isShowClipPlane, isShowCutPlane, isShowRestPlane);
                _parameters.ShowSection = isShowCutPlane;
            }
            Refresh();
        }

        /// <summary>
        /// 清除所有的剖面
        /// </summary>
        public void ClearClipPlane()
        {
            lock (LockThis)
            {
                _nViewer.ClearClipPlane();
            }
            Refresh();
        }

        /// <summary>
        /// 设置模型爆炸视图
        /// </summary>
        /// <param name="stype">爆炸方式</param>
        /// <param name="pos">爆炸度</param>
        public bool SetExplosiveViewOriVersion(int stype, int pos, bool useAnimation)
        {
            // The explosion calls only forward to the native viewer under the lock and return its
            // result; they do not request a redraw themselves.
            lock (LockThis)
            {
                return _nViewer.SetExplosiveViewOriVersion(stype, pos, useAnimation);
            }
        }

        public bool SetExplosiveView(int stype, int pos, bool useAnimation)
        {
            lock (LockThis)
            {
                return _nViewer.SetExplosiveView(stype, pos, useAnimation);
            }
        }

        public bool SetExplosiveViewFromSelector(int stype, int pos, bool useAnimation)
        {
            lock (LockThis)
            {
                // Only the models currently in the Selector take part.
                SModel[] selectModelList = Selector.GetModels().ToArray();
                return _nViewer.SetExplosiveView(stype, pos, useAnimation, selectModelList);
            }
        }


        public bool SetExplosiveViewWithDirection(int stype, int pos, Vector3 direction)
        {
            lock (LockThis)
            {
                SModel[] selectModelList = Selector.GetModels().ToArray(); 
                return _nViewer.SetExplosiveViewWithDirection(stype,pos, direction, selectModelList);
            }
        }

        /// <summary>
        /// 关闭爆炸视图
        /// </summary>
        public bool CloseExplisiveView()
        {
            lock (LockThis)
            {
                return _nViewer.CloseExplisiveView();
            }
        }

        public void SetWalkThrough(int stype)
        {
            lock (LockThis)
            {
                _nViewer.SetWalkThrough(stype);
            }
            Refresh();
        }

        /// <summary>
        /// A return value of 0 makes FixUpdate apply W/A/S/D/Q/E movement on each fixed step.
        /// </summary>
        public int GetWalkThrough()
        {
            lock (LockThis)
            {
                return _nViewer.GetWalkThrough();
            }
        }

        public int GetWalkThroughDirection()
        {
            lock (LockThis)
            {
                return _nViewer.GetModelUpDirection();
            }
        }

        /// <summary>
        /// Null before Loaded and after disposal.
        /// </summary>
        public Viewer GetNViewer()
        {
            return _nViewer;
        }
        public bool GetConstraintMode()
        {
            bool constraintMode = false;
            lock (LockThis)
            {
                // Requires a loaded viewer.
                constraintMode = _nViewer.GetConstraintMode();
            }
            return constraintMode;
        }
        /// <summary>
        /// 获取动画播放类
        /// </summary>
        /// <returns></returns>
        public AnimationPlayer GetAnimationPlayerManager()
        {
            // Null until InitViewer creates it.
            return _animationPlayer;
        }

        public AnimationManager GetAnimationManager()
        {
            return _animationManager;
        }

        public void SetOperaType(int operaType)
        {
            // Affects one-point moves from the mouse and from single touches.
            this._operaType = operaType;
            Refresh();
        }

        #region PickType
        /// <summary>
        /// InitViewer sets these to 4 and 0. Every click, touch lift and hover pick uses them.
        /// </summary>
        public int PickShapeType { get; set; }
        public int PickGeoType { get; set; }


        public bool ReadEdge
        {
            get
            {
                // Edge reading is a global SParameters flag, shared by every viewer.
                return SParameters.GetReadEdgeFlag();
            }
            set
            {
                SParameters.SetReadEdgeFlag(value);
            }
        }

        public void SetFirstPersionSpeed(float speed)
        {
            // Speed, FOV and movement go through the native walkthrough handler, and each call
            // asks for a redraw. HandleWalkThrough calls the movement methods with time-scaled
            // speeds.
            SWalkthroughHandler.SetFirstPersionSpeed(_nViewer, speed);
            Refresh();
        }

        /// <summary>
        /// 镜头的远近
        /// </summary>
        /// <param name="fov"></param>
        public void SetCameraFov(float fov)
        {
            SWalkthroughHandler.SetCameraFov(_nViewer, fov);
            Refresh();
        }

        public float GetCameraFov()
        {
            return SWalkthroughHandler.GetCameraFov(_nViewer);
        }

        public void MoveStraight(float speed)
        {
            SWalkthroughHandler.MoveStraight(_nViewer, speed);
            Refresh();
        }

        public void MoveSideways(float speed)
        {
            SWalkthroughHandler.MoveSideways(_nViewer, speed);
            Refresh();
        }

        public void MoveUpAndDown(float speed)
        {
            SWalkthroughHandler.MoveUpAndDown(_nViewer, speed);
            Refresh();
        }

        public void SetDraggerMode(int mode)
        {
            // Dragger mode and axis are forwarded to the native dragger handler for this viewer.
            SDraggerHandler.SetMode(_nViewer, mode);
            Refresh();
        }

        public void SetDraggerTransAxis(int axis)
        {
            SDraggerHandler.SetAxis(_nViewer, axis);
            Refresh();
        }
        #endregion


        public void AddSelectorModel(SModel model)
        {
            // These change the native viewer's selector list directly and do not touch the managed
            // Selector.
            _nViewer.AddSelectorModel(model);
            Refresh();
        }

        public void RemoveSelectorModel(SModel model)
        {
            _nViewer.RemoveSelectorModel(model);
            Refresh();
        }

        public void ClearSelectorModel()
        {
            _nViewer.ClearSelectorModel();
            Refresh();
        }

        /// <summary>
        /// The first get creates the Selector with this control and stores it in the same
        /// expression that returns it.
        /// </summary>
        public Selector Selector
        {
            get
            {
                if (null == selector)
                {
                    return selector = new Selector(this);
                }
                return selector;
            }
            private set { selector = value; }
        }
        private Selector selector;

        private SCommandManager _commandManage;

        public SCommandManager GetCommandManager()
        {
            // Created on first request with ??. The manager getters below follow the same pattern
            // and keep one instance for the life of the control.
            return _commandManage ?? (_commandManage = new SCommandManager(this));
        }

        private MIROVIA.SView.Base.MeasureCommand.MeasureCommandManager _measureCommandManager;
        public MIROVIA.SView.Base.MeasureCommand.MeasureCommandManager GetMeasureCommandManager()
        {
            return _measureCommandManager ?? (_measureCommandManager = new SView.Base.MeasureCommand.MeasureCommandManager(this));
        }

        private MIROVIA.SView.Base.NoteCommand.NoteCommandManager _noteCommandManager;
        public MIROVIA.SView.Base.NoteCommand.NoteCommandManager GetNoteCommandManager()
        {
            return _noteCommandManager ?? (_noteCommandManager = new SView.Base.NoteCommand.NoteCommandManager(this));
        }

        private MIROVIA.SView.Base.HotSpot.HotSpotCommandManager _hotSpotCommandManager;
        public MIROVIA.SView.Base.HotSpot.HotSpotCommandManager GetHotSpotCommandManager()
        {
            return _hotSpotCommandManager ?? (_hotSpotCommandManager = new SView.Base.HotSpot.HotSpotCommandManager(this));
        }
        /// <summary>
        /// Offers an input event to the current command. True means the command consumed it and the
        /// caller must skip its own camera or selection work.
        /// </summary>
        private bool OnCommandTouchHandle(object sender, SMotionEvent mouseEvent)
        {
            var commandManager = GetCommandManager();
            SCommand command = null;
            if (commandManager != null)
            {
                command = commandManager.GetCurCommand();
            }

            if ((command != null) && command.OnTouchHandle(sender, mouseEvent))
            {
                return true;
            }
            return false;
        }

        private NativeShapeManager _nativeShapeManager;

        public NativeShapeManager NativeShapeManager
        {
            // Maps native shape ids to managed shapes. OpenFile and CloseFile clear it, OpenFile
            // refills it from the top model, and AsynFillModel adds to it.
            get
            {
                if (_nativeShapeManager == null)
                {
                    _nativeShapeManager = new NativeShapeManager(this);
                }
                return _nativeShapeManager;
            }
            set
            {
                _nativeShapeManager = value;
            }
        }

        private MIROVIA.SView.Base.GeometryModel.GeometryModelManager _geoModelManager;
        public MIROVIA.SView.Base.GeometryModel.GeometryModelManager GetGeometryModelManager()
        {
            return _geoModelManager ?? (_geoModelManager = new MIROVIA.SView.Base.GeometryModel.GeometryModelManager(this));
        }

        private MeasureManager _measureManager;
        public MeasureManager GetMeasureManager()
        {
            return _measureManager ?? (_measureManager = new MeasureManager(this));
        }

        private MIROVIA.SView.Base.NoteCommand.NoteManager _noteManager;
        public MIROVIA.SView.Base.NoteCommand.NoteManager GetNoteManager()
        {
            return _noteManager ?? (_noteManager = new SView.Base.NoteCommand.NoteManager(this));
        }

        #region


        /// <summary>
        /// User-view persistence goes straight to the native viewer, using the given XML path.
        /// </summary>
        public bool LoadAllUserViews(string xmlPath)
        {
            return _nViewer.LoadAllUserViews(xmlPath);
        }

        public bool SaveAllUserViews(string xmlPath)
        {
            return _nViewer.SaveAllUserViews(xmlPath);
        }

        public void SetCurrentModelView(SModelView curModelView)
        {
            _nViewer.SetCurrentModelView(curModelView);
            Refresh();
        }

        public SModelView GetCurrentModelView()
        {
            return _nViewer.GetCurrentModelView();
        }

        public SModelView GetDefaultModelView()
        {
            return _nViewer.GetDefaultModelView();
        }

        public bool UpdateViewByCurrentScene(SModelView modelView)
        {
            return _nViewer.UpdateViewByCurrentScene(modelView);
        }

        public bool UpdateSpecialViewByCurrentScene(SModelView modelView)
        {
            return _nViewer.UpdateSpecialViewByCurrentScene(modelView);
        }

        /// <summary>
        /// Shows a stored model view, animated unless bAni is false, and asks for a redraw.
        /// </summary>
        public void ShowModelView(int viewId, bool bAni = true)
        {
            _nViewer.ShowModelView(viewId, bAni);
            Refresh();
        }

        public string GetNoteTextValue(int shapId)
        {
            return _nViewer.GetNoteTextValue(shapId);
        }

        /// <summary>
        /// SViewDesigner是对形状批注的一个操作接口，目前支持设置或获取批注的所有者切换、设置批注内容为富文本格式或是纯文本格式
        /// </summary>
        /// <param name="type">设置或获取：getAnnotationOwner、setAnnotationOwner、getAnnotationRichType、setAnnotationRichType</param>
        /// <param name="key">与跟踪形状相关：geoId、geoType; 与所带属性相关：Plane、UpDir、DrawStyle; 与富文本相关：isRichEditor</param>
        /// <param name="value"></param>
        /// <param name="noteId"></param>
        /// <returns>xml格式值</returns>
        public string SetNoteOperator(string type, string key, string value, int noteId)
        {
            return _nViewer.SetNoteOperator(type, key, value, noteId);
        }

        /// <summary>
        /// 设置左右眼的瞳距
        /// </summary>
        /// <param name="factor"></param>
        public void SetPupillaryDistanceFactor(float factor)
        {
            _nViewer.SetPupillaryDistanceFactor(factor);
            Refresh();
        }

        public string GetViewPropertyOperator(string type, int noteType, int id)
        {
            return _nViewer.GetViewPropertyOperator(type, noteType, id);
        }

        /// <summary>
        /// The background setters do nothing before load except ask for a redraw. The matching
        /// getters need a loaded viewer.
        /// </summary>
        public void SetBackgroundColor(Color topColor, Color bottomColor)
        {
            if (null != _nViewer)
            {
                _nViewer.SetBackgroundColor(topColor, bottomColor);
                Refresh();
            }
        }

        public void SetBackgroundImage(string path, int mappingStyle)
        {
            if (null != _nViewer)
            {
                _nViewer.SetBackgroundImage(path, mappingStyle);
                Refresh();
            }
        }

        public string GetBackgroundImage()
        {
            if (null != _nViewer)
            {
                return _nViewer.GetBackgroundImage();
            }
            return null;
        }

        public void SetBackgroundWaterMark(string path, int mappingStyle)
        {
            if (null != _nViewer)
            {
                _nViewer.SetBackgroundWaterMark(path, mappingStyle);
                Refresh();
            }
        }

        public Color GetTopBackgroundColor()
        {
            return _nViewer.GetTopBackgroundColor();
        }
        public Color GetBottomBackgroundColor()
        {
            return _nViewer.GetBottomBackgroundColor();
        }

        public void SetBackgroundUseImage(bool useImage)
        {
            if (null != _nViewer)
            {
                _nViewer.SetBackgroundUseImage(useImage);
                Refresh();
            }
        }

        public void SetBackgroundUseColor(bool useColor)
        {
            if (null != _nViewer)
            {
                _nViewer.SetBackgroundUseColor(useColor);
                Refresh();
            }
        }
        public void SetBackgroundUseSkybox(bool useSkybox)
        {
            if (null != _nViewer)
            {
                _nViewer.SetBackgroundUseSkybox(useSkybox);
                Refresh();
            }
        }
        public void SetSkybox(string path)
        {
            if (null != _nViewer)
            {
                _nViewer.SetSkybox(path);
                Refresh();
            }
        }

        public bool GetBackgroundUseSkybox()
        {
            return _nViewer.GetBackgroundUseSkybox();
        }

        public bool GetBackgroundUseImage()
        {
            return _nViewer.GetBackgroundUseImage();
        }

        public bool GetBackgroundUseColor()
        {
            return _nViewer.GetBackgroundUseColor();
        }

        public void SetBackgroundUseWaterMark(bool useWaterMark)
        {
            if (null != _nViewer)
            {
                _nViewer.SetBackgroundUseWaterMark(useWaterMark);
                Refresh();
            }
        }

        public bool GetBackgroundUseWaterMark()
        {
            return _nViewer.GetBackgroundUseWaterMark();
        }
        #endregion

        /// <summary>
        /// Renders one frame into a temporary off-screen target of the control's current size and
        /// captures it as a bitmap. The native UI target is rebound before and after, so normal
        /// rendering resumes on its own target. Returns null before load.
        /// </summary>
        public System.Drawing.Bitmap SnapShot()
        {
            Refresh();
            System.Drawing.Bitmap snapshotbitmap = null;
            if (null != _nViewer)
            {
                OffScreenRenderer offScreenRenderer = new OffScreenRenderer(OpenGL, (int)ActualWidth, (int)ActualHeight, 4);
                offScreenRenderer.Bind();
                // Rebinding makes the native renderer draw into the just-bound off-screen target.
                _nViewer.RebindUIRenderFBO();
                _nViewer.Refresh();
                _nViewer.Render(0);
                snapshotbitmap = offScreenRenderer.Capture();
                offScreenRenderer.UnBind();
                offScreenRenderer.Destroy();
                // Rebinding again after the off-screen target is destroyed returns the native
                // renderer to its normal target.
                _nViewer.RebindUIRenderFBO();
            }
            return snapshotbitmap;
        }

        /// <summary>
        /// The float parameters shadow the ActualWidth/ActualHeight properties, so this.ActualWidth
        /// is used to save the old size.
        /// </summary>
        public System.Drawing.Bitmap SnapShot(float ActualWidth, float ActualHeight, float CurrentDpiX, float CurrentDpiY)
        {
            Refresh();
            System.Drawing.Bitmap snapshotbitmap = null;
            if (null != _nViewer)
            {
                int oldWidth = (int)this.ActualWidth;
                int oldHeight = (int)this.ActualHeight;
                // The viewport temporarily takes the requested size so the capture has that
                // resolution. The saved size is restored, and the viewport resized again, before
                // the off-screen target is released.
                this.Width = ActualWidth;
                this.Height = ActualHeight;
                ForceUpdateViewSize();
                OffScreenRenderer offScreenRenderer = new OffScreenRenderer(OpenGL, (int)Width, (int)Height, 4);
                offScreenRenderer.Bind();
                _nViewer.RebindUIRenderFBO();
                _nViewer.Refresh();
                _nViewer.Render(0);
                // This capture uses the caller's DPI values instead of the overload without them.
                snapshotbitmap = offScreenRenderer.Capture(CurrentDpiX, CurrentDpiY);
                this.Width = oldWidth;
                this.Height = oldHeight;
                ForceUpdateViewSize();
                offScreenRenderer.UnBind();
                offScreenRenderer.Destroy();
                _nViewer.RebindUIRenderFBO();
            }
            return snapshotbitmap;
        }

        //漫游开启、关闭、设置初始速度、设置速度
        private WalkThroughManager walkThroughManager;
        public WalkThroughManager GetWalkThroughManager()
        {
            // Created once, and only after a viewer exists; returns null before load.
            if (null != _nViewer && walkThroughManager == null)
            {
                walkThroughManager = new WalkThroughManager(_nViewer);
            }
            return walkThroughManager;
        }


        //异步陆续读取模型

        /// <summary>
        /// 
        /// </summary>
        /// <returns>true/false: 成功/失败</returns>
        public bool AsynReadCloseFile()
        {
            if (null != _nViewer)
            {
                return _nViewer.AsynReadCloseFile();
            }
            Refresh();
            return false;
        }

        public bool AsynFillModel(SModel singleModel)
        {
            // A successfully filled model is added to the shape cache so its shapes can be picked.
            // A redraw is requested in every case.
            bool ret = false;
            if (null != _nViewer)
            {
                ret = _nViewer.AsynFillModel(singleModel);
                if (ret)
                {
                    this.NativeShapeManager.Cache(singleModel, false);
                }
            }
            Refresh();
            return ret;
        }

        /// <summary>
        /// 设置 授权码
        /// </summary>
        /// <param name="licenseCode"></param>
        /// <returns></returns>
        public bool SetLicenseCode(string licenseCode)
        {
            // Registers the code and the MAC address from GetMacAddress, then returns whether
            // authorization was obtained.
            SLicenseManager.SetLicense(licenseCode);
            SLicenseManager.SetMacs(new List<string> { GetMacAddress() }.ToArray());
            return SLicenseManager.GetObtainAuthorization();
        }

        private string GetMacAddress()
        {
            // Enumerates adapter configurations and keeps overwriting the value, so it returns the
            // MAC of the last adapter with IP enabled, or string.Empty when none has it.
            string value = string.Empty;
            ManagementClass managementClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
            foreach (ManagementObject managementObject in managementClass.GetInstances())
            {
                if ((bool)(managementObject["IPEnabled"]))
                {
                    value = (managementObject["MacAddress"]).ToString();
                }
            }
            return value;
        }

        public List<SShape> GetShapeByName(string name)
        {
            // Both name lookups use the fuzzy search.
            lock (LockThis)
            {
                return NativeShapeManager.GetShapeByNameFuzzy(name);
            }
        }

        //name 名称模糊匹配
        public List<SShape> GetShapeByNameFuzzys(string name)
        {
            lock (LockThis)
            {
                return NativeShapeManager.GetShapeByNameFuzzy(name);
            }
        }

        public SShape GetShapByPath(string svlPath)
        {
            lock (LockThis)
            {
                ulong shapId = 0;
                // With simple paths the path string is itself the numeric id. Example: "12345"
                // gives id 12345. A non-numeric string makes Convert.ToUInt64 throw
                // FormatException.
                if (!GetParameters().UseSimplePath)
                {
                    shapId = _nViewer.GetShapIdByPath(svlPath);
                }
                else
                {
                    shapId = System.Convert.ToUInt64(svlPath);
                }
                return NativeShapeManager.GetShape(shapId);
            }
        }

        public SModel GetModelByPath(string svlpath)
        {
            lock (LockThis)
            {
                // Re-entering LockThis from inside GetShapByPath is allowed because monitors are
                // re-entrant. The result is null when the shape is not a model.
                return GetShapByPath(svlpath) as SModel;
            }
        }


        public SModel GetModelBySVLPath(string svlpath)
        {
            lock (LockThis)
            {
                return GetShapBySVLPath(svlpath) as SModel;
            }
        }
        /// <summary>
        /// 从svl导入的dataview中读取svl节点对应的shape
        /// </summary>
        /// <param name="svlPath"></param>
        /// <returns></returns>
        public SShape GetShapBySVLPath(string svlPath)
        {
            lock (LockThis)
            {
                // Same resolution as GetShapByPath, but the native lookup uses the SVL node path
                // from the imported data view.
                ulong shapId = 0;
                if (!GetParameters().UseSimplePath)
                {
                    shapId = _nViewer.GetShapIdBySVLPath(svlPath);
                }
                else
                {
                    shapId = System.Convert.ToUInt64(svlPath);
                }
                return NativeShapeManager.GetShape(shapId);
            }
        }

        public void GetCameraStates(Vector3 position, Quaternion rotation, Vector3 zoom)
        {
            // With no viewer the objects passed in are left as they are.
            if (null != _nViewer)
            {
                _nViewer.GetCameraState(position, rotation, zoom);
            }
        }

        public void SetCameraState(Vector3 position, Quaternion rotation, Vector3 zoom, bool bPlayAnimation)
        {
            if (null != _nViewer)
            {
                _nViewer.SetCameraState(position, rotation, zoom, bPlayAnimation);
            }
            // A redraw is requested even without a viewer.
            Refresh();
        }

        public void SetCameraRotation(Quaternion rotation)
        {
            if (null != _nViewer)
            {
                _nViewer.SetCameraRotation(rotation);
            }
            Refresh();
        }

        /// <summary>
        /// 设置模型向上方向
        /// </summary>
        /// <param name="direction">0-Y Up, 1-Z Up</param>
        public void SetModelUpDirection(int direction)
        {

            if (null != _nViewer)
            {
                _nViewer.SetModelUpDirection(direction);
            }
            Refresh();
        }

        public void SetAllPMISVisible(bool isVisible)
        {
            if (null != _nViewer)
            {
                _nViewer.SetAllPMISVisible(isVisible);
            }
            Refresh();
        }

        public int GetMemoryStateLazzy()
        {
            if (null != _nViewer)
            {
                // Returns -1 when there is no viewer.
                return _nViewer.GetMemoryStateLazzy();
            }
            return -1;
        }

        /// <summary>
        /// 根据内存 判断 是否可以操作
        /// 根据最低缓存、低等状态，判断不可操作状态
        /// </summary>
        /// <returns></returns>
        public bool IsMemoryRich()
        {
            // States 2 and 3 mean memory is too low. Unknown (-1) counts as rich, so a control
            // without a viewer reports true.
            if (GetMemoryRealTimeState() == 2 || GetMemoryRealTimeState() == 3)
            {
                return false;
            }
            return true;
        }

        public static void LogMemoryState()
        {
            Viewer.LogMemoryState();
        }
        /// <summary>
        /// 实时的内存状态 目前用于大模型的操作
        /// 0：表示现呆着是正常的，没有任何事情要做
        /// 1：内存使用80~90%,建议采取一些行动，但是现在还可以暂时不管
        /// 2：内存使用90~95%,最低级，某些功能可能会错误
        /// 3：内存使用 > 95% , 非常低级，某些功能会错误,建议尽快关闭不用的模型
        /// 0：内存使用<80%
        /// -1：未知，不能判断
        /// </summary>
        /// <returns></returns>

        public int GetMemoryRealTimeState()
        {
            // The levels are listed above; -1 also covers the case where the viewer is not created
            // yet.
            if (null != _nViewer)
            {
                return _nViewer.GetMemoryRealTimeState();
            }
            return -1;
        }

        /// <summary>
        /// 是否满足大模型优化条件
        /// </summary>
        /// <returns></returns>
        public bool IsMemoryRichForOptimize()
        {
            if (null != _nViewer)
            {
                // Returns true when there is no viewer.
                return _nViewer.IsMemoryRichForOptimize();
            }
            return true;
        }


        #region ExtraInformation

        private MemoryDetector _memoryDetector;
        /// <summary>
        /// This and the following manager properties create their object on first access and then
        /// keep it for the life of the control.
        /// </summary>
        public MemoryDetector MemoryDetector
        {
            get
            {
                if (null == _memoryDetector)
                {
                    _memoryDetector = new MemoryDetector(this);
                }
                return _memoryDetector;
            }

        }

        private CommucatorManager _commucatorManager;
        public CommucatorManager CommucatorManager
        {
            get
            {
                if (null == _commucatorManager)
                {
                    _commucatorManager = new CommucatorManager(this);
                }
                return _commucatorManager;
            }
        }

        private SLayerManager _layerManager;
        public SLayerManager LayerManager
        {
            get
            {
                if (null == _layerManager)
                {
                    _layerManager = new SLayerManager(this);
                }
                return _layerManager;
            }
        }

        private SModelViewManager _modelViewManager;
        public SModelViewManager ModelViewManager
        {
            get
            {
                if (null == _modelViewManager)
                {
                    _modelViewManager = new SModelViewManager(this);
                }
                return _modelViewManager;
            }
        }

        private SceneLoader _sceneLoader;
        public SceneLoader SceneLoader
        {
            get
            {
                if (null == _sceneLoader)
                {
                    _sceneLoader = new SceneLoader(this);
                }
                return _sceneLoader;
            }
            set
            {
                _sceneLoader = value;
            }
        }

        //Macro
        private MIROVIA.SView.Base.Extern.MacroRecorder macroRecorder;
        /// <summary>
        /// Null unless a host assigns one. Every input and selection path checks it before
        /// recording.
        /// </summary>
        public MIROVIA.SView.Base.Extern.MacroRecorder MacroRecorder
        {
            get
            {
                return macroRecorder;
            }
            set
            {
                macroRecorder = value;
            }
        }

        #endregion

        #region Remote View


        public bool AddRemoteModel(SModel model)
        {
            return false;
        }

        public bool RemoveRemoteModel(SModel model)
        {
            return false;
        }

        public bool ClearRemoteModel()
        {
            return false;
        }

        #endregion

        #region Walkthroug

        public bool CloseWalkthrough()
        {
            return false;
        }

        public bool SetFoucusModelScaleFactor(float defaultFactor)
        {
            GetParameters().SetFoucusModelScaleFactor(defaultFactor);
            Refresh();
            Refresh();
            return true;
        }
        #endregion


        public bool CreateNewReader()
        {
            // Returns false when there is no viewer.
            lock (LockThis)
            {
                if (null != _nViewer)
                {
                    return _nViewer.CreateNewReader();
                }
            }
            return false;
        }

        public void CloseReader()
        {
            lock (LockThis)
            {
                if (null != _nViewer)
                {
                    _nViewer.CloseReader();
                }
            }
        }

        /// <summary>
        /// 获取svlx压缩包里指定某个文件数据
        /// </summary>
        /// <param name="fileName">文件名（不能包含路径）</param>
        /// <returns></returns>
        public byte[] GetSVLXFileItem(string fileName)
        {
            // A one-argument call binds to this overload, not the one with the optional flag,
            // under C# overload resolution.
            lock (LockThis)
            {
                if (null != _nViewer)
                {
                    return _nViewer.GetSVLXFileItem(fileName);
                }
            }
            return null;
        }

        public byte[] GetSVLXFileItem(string fileName, bool bByExt = true)
        {
            lock (LockThis)
            {
                if (null != _nViewer)
                {
                    return _nViewer.GetSVLXFileItem(fileName, bByExt);
                }
            }
            return null;
        }

        public int GetSVLXFileItemToFile(string fileName, string dstFileName)
        {
            // Returns -1 when there is no viewer.
            if (null != _nViewer)
            {
                return _nViewer.GetSVLXFileItemToFile(fileName, dstFileName);
            }

            return -1;
        }


        public Dictionary<UInt64, SShape> AllShapes()
        {
            lock (LockThis)
            {
                // Returns the shape manager's cache dictionary itself, read under the lock.
                return this.NativeShapeManager.NativeShapeCache;
            }
        }

        public void RestoreSelectedModle()
        {
            lock (LockThis)
            {
                if (null != _nViewer)
                {
                    _nViewer.RestoreSelectedModle();
                    Refresh();
                }
            }
        }

        public void InitBaseControl()
        {
        }

        /// <summary>
        /// Creates the red drag pivot marker, hidden and not selectable, and registers it. The move
        /// handler shows it at the pressed surface point and mouse up hides it.
        /// </summary>
        public void InitRotationCenter()
        {
            _rotationPoint = new SPoint();
            Color color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
            _rotationPoint.SetColor(color);
            _rotationPoint.SetVisible(false);
            _rotationPoint.SetStyle((SBaseGeoData.SPoint_Style.Point));
            _rotationPoint.SetName("RotationPoint");
            _rotationPoint.SetSetSelectable(false);
            GetGeometryModelManager().AddGeoData(_rotationPoint);
        }

        /// <summary>
        /// Same marker setup for the wheel pivot. Both markers carry the same name, so code that
        /// looks shapes up by name will find both.
        /// </summary>
        public void InitWindowsRotationCenter()
        {
            _windowsRotationPoint = new SPoint();
            Color color = new Color(1.0f, 0.0f, 0.0f, 1.0f);
            _windowsRotationPoint.SetColor(color);
            _windowsRotationPoint.SetVisible(false);
            _windowsRotationPoint.SetStyle((SBaseGeoData.SPoint_Style.Point));
            _windowsRotationPoint.SetName("RotationPoint");
            _windowsRotationPoint.SetSetSelectable(false);
            GetGeometryModelManager().AddGeoData(_windowsRotationPoint);
        }

        /// <summary>
        /// Unregisters both markers and sets the fields to null. The input handlers check them for
        /// null before use.
        /// </summary>
        public void RemoveRotationCenter()
        {
            GetGeometryModelManager().RemoveGeoData(_windowsRotationPoint);
            GetGeometryModelManager().RemoveGeoData(_rotationPoint);
            _rotationPoint = null;
            _windowsRotationPoint = null;
        }

        public void FillModelExternInfo()
        {
            lock (LockThis)
            {
                // Layers are built from the loaded model only when the UseLayer parameter is on.
                if (GetParameters().UseLayer)
                {
                    LayerManager.ConstructLayers();
                }
            }
        }

        public int SaveSVLToSVLX(string srcPath, string srcDesPath)
        {
            lock (LockThis)
            {
                if (null != _nViewer)
                {
                    // Returns -1 when there is no viewer.
                    return _nViewer.SaveSVLToSVLX(srcPath, srcDesPath);
                }
            }
            return -1;
        }

        #region FlyMode

        private bool _flyMode;

        /// <summary>
        /// Only a flag; OpenFlyMode and CloseFlyMode also switch the cursor.
        /// </summary>
        public bool FlyMode
        {
            get { return _flyMode; }
            set { _flyMode = value; }
        }

        private bool lookaround = false;
        public bool Lookaround
        {
            get { return lookaround; }
            // The new value is pushed to the native viewer at once. While it is on,
            // IsFixHeadRotate returns 1 even without Alt.
            set { lookaround = value; ViewNatives.SetLookRoundMode(_nViewer, lookaround); }
        }

        public void OpenFlyMode()
        {
            FlyMode = true;
            // The fly cursor image is loaded from data/pic/flymode.png under the application's
            // default work path, with its hotspot at 0,0.
            string desktop = SViewParameters.GetAppDefaultWorkPath();
            this.Cursor = MIROVIA.SView.Base.Utils.CursorHelper.CreateCursor(desktop + "/data/pic/flymode.png", 0, 0);
        }

        public void CloseFlyMode()
        {
            FlyMode = false;
            this.Cursor = System.Windows.Input.Cursors.Arrow;
        }

        #endregion
        #region undo

        public CLIUnDoRecorder GetUnDoRecorder()
        {
            return this.UnDoManager.GetCLIUnDoRecorder();
        }

        #endregion

        #region Designer addded code
        public string GlobalEffect
        {
            get { return _globalEffect; }
            // The effect is stored even without a viewer, but it is passed to the native viewer
            // only when one exists at the time of setting.
            set
            {
                _globalEffect = value;
                if (null != _nViewer)
                {
                    _nViewer.SetGlobalEffect(_globalEffect);

                }
            }
        }

        private string _globalEffect = "";

        private SModelManager modelManager;
        public SModelManager ModelManager
        {
            get
            {
                if (modelManager == null)
                {
                    modelManager = new SModelManager(this);
                }

                return modelManager;
            }
        }

        private ScreenUILayerManager screenUILayerManager;
        public ScreenUILayerManager ScreenUILayerManager
        {
            get
            {
                if (screenUILayerManager == null)
                {
                    screenUILayerManager = new ScreenUILayerManager(this);
                }

                return screenUILayerManager;
            }
        }

       

        private DraggerManager draggerManager;
        public DraggerManager DraggerManager
        {
            get
            {
                if (draggerManager == null)
                {
                    draggerManager = new DraggerManager(this);
                }

                return draggerManager;
            }
        }

        private SectionManager sectionManager;
        public SectionManager SectionManager
        {
            get
            {
                if (sectionManager == null)
                {
                    sectionManager = new SectionManager(this);
                }

                return sectionManager;
            }

        }

        private MIROVIA.SView.SViewExtension.HotSpot.SHotSpotManager  hotspotManater;
        public  MIROVIA.SView.SViewExtension.HotSpot.SHotSpotManager SHotSpotManager
        {
            get
            {
                if (hotspotManater == null)
                {
                    
                    // Created with the file path read so far. The ReadFilePath setter keeps its
                    // file name current after that.
                    hotspotManater = new MIROVIA.SView.SViewExtension.HotSpot.SHotSpotManager(readFilePath);
                }
                
                return hotspotManater;
            }
        }

        private SSelectionManager selectionManater;
        public SSelectionManager SelectionManager
        {

            get
            {
                if (selectionManater == null)
                {
                    selectionManater = new SSelectionManager();
                }

                return selectionManater;
            }

        }

        private SGroupManager groupManager;
        public SGroupManager GroupManager
        {
            get
            {
                if (groupManager == null)
                {
                    groupManager = new SGroupManager();
                }
                return groupManager;
            }
        }

        private SPivotManager pivotManater;
        public SPivotManager PivotManager
        {
            get
            {
                if (pivotManater == null)
                {
                    pivotManater = new SPivotManager();
                }

                return pivotManater;
            }

        }

        private SLinkManager linkManater;
        public SLinkManager LinkManager
        {
            get
            {
                if (linkManater == null)
                {
                    // The link and story managers share the control's single undo manager, so
                    // their changes go into one undo history.
                    linkManater = new SLinkManager(UnDoManager);
                }

                return linkManater;
            }

        }

        private SStoryManager storyManater;
        public SStoryManager StoryManager
        {
            get
            {
                if (storyManater == null)
                {
                    storyManater = new SStoryManager(UnDoManager);
                }

                return storyManater;
            }

        }

        private CLIUnDoManager unDoManager;
        public CLIUnDoManager UnDoManager
        {
            get
            {
                // Shared by the link and story managers and GetUnDoRecorder. CloseFile clears it.
                if (unDoManager == null)
                {
                    unDoManager = new CLIUnDoManager();
                }

                return unDoManager;
            }

        }

        private SLightManager lightManager;
        public SLightManager LightManager
        {
            get
            {

                if (lightManager == null)
                {
                    lightManager = new SLightManager(this);
                }

                return lightManager;
            }

            // Unlike most managers here, lights, cameras, PMI, resources, annotations and notes
            // can be replaced through a setter.
            set { lightManager = value; }
        }

        private SCameraManager cameraManager;
        public SCameraManager CameraManager
        {
            get
            {

                if (cameraManager == null)
                {
                    cameraManager = new SCameraManager(this);
                }

                return cameraManager;
            }

            set { cameraManager = value; }
        }

        private SPMIManager pmiManager;
        public SPMIManager PMIManager
        {
            get
            {

                if (pmiManager == null)
                {
                    pmiManager = new SPMIManager(this);
                }

                return pmiManager;
            }

            set { pmiManager = value; }
        }

        //加载SVL02滤芯用的
        private SResourceManager resourceManager;
        public SResourceManager ResourceManager
        {
            get
            {

                if (resourceManager == null)
                {
                    resourceManager = new SResourceManager(this);
                }

                return resourceManager;
            }

            set { resourceManager = value; }
        }

        private SAnnotationManager sannotationManager;
        public SAnnotationManager AnnotationManager
        {
            get
            {

                if (sannotationManager == null)
                {
                    sannotationManager = new SAnnotationManager(this);
                }

                return sannotationManager;
            }

            set { sannotationManager = value; }
        }

        private SNoteManager snoteManager;
        public SNoteManager NoteManager
        {
            get
            {

                if (snoteManager == null)
                {
                    snoteManager = new SNoteManager(this);
                }

                return snoteManager;
            }

            set { snoteManager = value; }
        }

        public delegate void GUICBDelegate(string msg);
        private CLIGUICB guiCB = null;
        public event GUICBDelegate GUIEvent = null;
        /// <summary>
        /// Native GUI message callback. The pointer is read as a null-terminated ANSI string and
        /// raised through GUIEvent, and it is not read at all when there is no subscriber.
        /// </summary>
        private void GUICBFunction(IntPtr pMSG, Int32 msgSize)
        {
            if (GUIEvent != null)
            {                
                string myMsg = Marshal.PtrToStringAnsi(pMSG);
                GUIEvent(myMsg);
            }
        }

        /// <summary>
        /// Execute the GUI cmd
        /// </summary>
        public bool ExecuteGUICmd(string cmd)
        {
            // Returns true whether or not a viewer existed to run the command.
            if (null != _nViewer)
            {
                _nViewer.ExecuteGUICmd(cmd);
            }
            return true;
        }

        /// <summary>
        /// Registers the GUI and refresh callbacks once each. The fields keep the delegates
        /// referenced for as long as native code may call them.
        /// </summary>
        private void InitNativeCB()
        {
            if (null == guiCB)
            {
                guiCB = new CLIGUICB(GUICBFunction);
                GC.KeepAlive(guiCB);
                GetNViewer().SetGuiCB(guiCB);
            }
            if (null == refreshCB)
            {
                refreshCB = new CLIRefreshCB(Rrfresh);
                _nViewer.SetRefreshCB(this._nViewer, refreshCB);
                GC.KeepAlive(refreshCB);
            }
        }

        private CLIRefreshCB refreshCB;

        private Object materialWindow;
        /// <summary>
        /// 为材质赋予面板重载模型树，统一使用该值为模型树赋值
        /// </summary>
        public Object MaterialWindow
        {
            // Plain holders for host-supplied objects; the control does not use them itself.
            get { return materialWindow; }
            set { materialWindow = value; }
        }
        private Object materiaLibrarylControl;

        public Object MateriaLibrarylControl
        {
            get { return materiaLibrarylControl; }
            set { materiaLibrarylControl = value; }
        }

        public void updateScreenBox()
        {
            _nViewer.updateScreenBox();
        }

        //在SViewDesigner 压缩文件的时候Temp的路径
        public string GetSViewDesignerTempPath()
        {
            // The path is built from the user's Documents folder, a fixed subfolder and the
            // current process id, and ends with the read file's name.
            string srcPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            srcPath = srcPath + "\\TalraTo\\SView Designer Temp\\" + System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
            // Returns an empty string when no file was read, so there is no temp folder without a
            // source file.
            if (this.ReadFilePath == null || readFilePath == "")
            {
                return "";
            }
            // Example: "C:\\m\\part.svlx" has its separator at 3 and its dot at 8, so Substring(4,
            // 4) gives "part", which is appended as the last folder.
            int separatorIndex = this.ReadFilePath.LastIndexOf("\\");            
            int extensionIndex = this.ReadFilePath.LastIndexOf(".");
            string fileName = this.ReadFilePath.Substring(separatorIndex + 1, extensionIndex - separatorIndex - 1);

            if (fileName != null && fileName != "")
            {
                srcPath = srcPath + "\\" + fileName;
            }
            return srcPath;
        }

        public UInt64 GetUUID()
        {
            return (UInt64)this._nViewer.GetUUID();
        }

        /// <summary>
        /// in order to add hmk decripted file, the real system temp folder 
        /// should be specified so that the model path could be specified
        /// could be called to unzip when decripting a hmk file
        /// </summary>
        /// <returns></returns>
        public string GetSViewTempPath()
        {
            // Same construction as the designer temp path but under a different subfolder; an
            // empty ReadFilePath gives an empty result.
            string srcPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            srcPath = srcPath + "\\TalraTo\\SView\\Temp\\" + System.Diagnostics.Process.GetCurrentProcess().Id.ToString();
            if (string.IsNullOrEmpty(this.ReadFilePath))
            {
                return "";
            }
            int separatorIndex = this.ReadFilePath.LastIndexOf("\\");
            int extensionIndex = this.ReadFilePath.LastIndexOf(".");
            string fileName = this.ReadFilePath.Substring(separatorIndex + 1, extensionIndex - separatorIndex - 1);

            if (fileName != null && fileName != "")
            {
                srcPath = srcPath + "\\" + fileName;
            }
            return srcPath;
        }

        /// <summary>
        ///  变更所有指定标签的标签类型（preNoteType=5:顺序标识设置成8）
        /// </summary>
        public void UpdateAnnotationTagType()
        {
            // Only annotations of the order type are updated; a null manager or null list leaves
            // the method doing nothing.
            List<SAnnotation> tempAnnos = null;
            if (this.AnnotationManager != null)
                tempAnnos = this.AnnotationManager.Annotations;
            if (tempAnnos != null)
            {
                foreach (SAnnotation anno in tempAnnos)
                {
                    if (anno != null && anno.GetAnnotationType() == SAnnotation.ANNOTATION_TYPE_ORDER)
                    {
                        anno.UpdateTagType();
                    }
                }
            }
        }

        #endregion

        
        //尝试检查授权码
        public bool isJewel()
        {
            bool flag = false;
            if (null != _nViewer)
            {
                // Returns false when there is no viewer.
                flag = _nViewer.IsJewel();
            }
         
            return flag;
        }

        public void InitCamera()
        {
            // Camera initialization is skipped when there is no viewer.
            if (null != _nViewer)
            {
                _nViewer.InitCamera();
            }
        }

        



        private System.Timers.Timer mouseHoverTimer = new System.Timers.Timer();
        /// <summary>
        /// Interval and Tick handler are set in InitViewer; SendMoving restarts it.
        /// </summary>
        private DispatcherTimer _mouseWheelTimer = new DispatcherTimer();

        public void SetStereo(int iMode)
        {
            // Any positive mode sets a 60-degree field of view and closes an existing
            // active-stereo form before the mode is applied.
            if (iMode > 0)
            {
                SetCameraFov(60.0f);

                if (frmActStereo != null)
                {
                    frmActStereo.M3dDrawEvent -= new OpenGLEventHandler(SViewBaseControlOpenGlDraw);
                    frmActStereo.Close();
                    frmActStereo = null;
                }

                // Only the active mode opens a separate form. It draws through the same OpenGLDraw
                // handler, is triggered manually, and starts at the control's size.
                if ((int)OpenGL.StereoTypeEM.ST_ACTIVE == iMode)
                {
                frmActStereo = new ActiveStereoFrm(_nViewer);
                frmActStereo.M3dDrawEvent += new OpenGLEventHandler(SViewBaseControlOpenGlDraw);
                frmActStereo.RenderTrigger = RenderTrigger.Manual;
                frmActStereo.Size = new System.Drawing.Size((int)this.Width,(int)this.Height);
                frmActStereo.Show();
                }
            }
            else if (iMode == (int)OpenGL.StereoTypeEM.ST_NONE)
            {
                // Turning stereo off closes the form and unhooks its draw handler, so
                // RenderActiveStereo stops rendering it.
                if (frmActStereo != null)
                {
                    frmActStereo.M3dDrawEvent -= new OpenGLEventHandler(SViewBaseControlOpenGlDraw);
                    frmActStereo.Close();
                    frmActStereo = null;
                }
            }

            // The mode is passed to the native viewer in every case, and a redraw is requested.
            _nViewer.IsUseStereoMode(iMode);
            Refresh();
        }

        #region wpf opengl改写

        private ActiveStereoFrm frmActStereo = null;
        /// <summary>
        /// Pressed-operation flags indexed 0 one-point, 1 two-point, 2 right. Mouse down sets them,
        /// mouse up reads and resets them.
        /// </summary>
        private readonly int[] _mouseState = new int[3];
        /// <summary>
        /// The object behind LockThis; it is readonly, so every caller locks the same instance.
        /// </summary>
        private readonly object _lockThis = new object();
        private bool isLoaded;
        /// <summary>
        /// True from OpenGLControl_Loaded until StopRender. RenderFrame returns at once while it is
        /// false.
        /// </summary>
        private bool renderEnabled = false;
        /// <summary>
        /// The render thread that draws using OpenGL.
        /// </summary>
        private Thread renderThread;
        /// <summary>
        /// The last ticks.
        /// </summary>
        private long lastTicks = 0;

        //当OpenGL环境创建失败，新建一个黑色的位图
        private bool glContextState = false;

        /// <summary>
        /// Reused pixel buffer and bitmap. UpdateOpenGLControl sets the buffer to null on resize,
        /// and FillImageSource then rebuilds both at the new size.
        /// </summary>
        private byte[] m_imageBuffer;
        private WriteableBitmap m_writeableBitmap;
        private Int32Rect m_imageRect;
        private int m_imageStride;
        /// <summary>
        /// When true, RenderFrame copies only one rendered frame in 20 to the screen.
        /// </summary>
        private bool _IsVRMode;

        /// <summary>
        /// Created in OnApplyTemplate and reused for every draw, resize and initialized event.
        /// </summary>
        private OpenGLEventArgs eventArgsFast;
        protected double frameTime;

        /// <summary>
        /// How many frames each Refresh arms. IsNeedDelaydraw keeps drawing until the counter goes
        /// below -5 × 5 = -25.
        /// </summary>
        private static long FRAME_BUFFER_COUNT = 5;
        private long m_BufferCounter = FRAME_BUFFER_COUNT;
        /// <summary>
        /// OnApplyTemplate sets m_dpiX to 0, which makes the first FillImageSource read the real
        /// DPI and pixel format from the bitmap.
        /// </summary>
        private double m_dpiX = 96;
        private double m_dpiY = 96;
        private PixelFormat m_format = PixelFormats.Bgra32;
        private int m_bytesPerPixel = 4;

        /// <summary>
        /// 是否已经启用VR
        /// </summary>
        public bool IsVRMode
        {
            // Only stored and read here; RenderFrame checks it to decide how often frames are
            // copied to the screen.
            get
            {
                return _IsVRMode;
            }
            set
            {
                _IsVRMode = value;
            }
        }

        #region Timing
        /// <summary>
        /// Counts rendered frames while VR mode is on; it resets to 0 on the frame that is copied.
        /// </summary>
        private long tickCnt = 0;


        /// <summary>
        /// The render thread.
        /// </summary>
        private void RenderThreadFunc()
        {
            // Loops until renderEnabled is false, running RenderFrame on the UI thread through
            // Dispatcher.Invoke and sleeping 1 ms between frames.
            while (renderEnabled)
            {
                this.Dispatcher.Invoke(new Action(() => RenderFrame()), new object[]
                {
                });

                System.Threading.Thread.Sleep(1);
            }
        }

        private void RenderFrame()
        {
            // StopRender may run between a queued tick and this call, so the flag is checked again
            // here.
            if (!renderEnabled)
            {
                return;
            }

            // Consumes one armed frame. When the counter has passed -25, nothing is drawn until
            // Refresh re-arms it.
            if (!IsNeedDelaydraw())
            {
                return;
            }

            // The gl lock keeps resizing and context creation from running in the middle of a
            // frame.
            lock (gl)
            {
                // A failed context creation leaves this false, and every frame is skipped.
                // OnApplyTemplate has already shown a message by then.
                if (!glContextState)
                {
                    return;
                }
                // The context is made current before each frame. With FBO, drawing targets the
                // off-screen framebuffer between BeginFrame and EndFrame.
                gl.MakeCurrent();
                if (gl.RenderContextProvider is FBORenderContextProvider)
                {
                    ((FBORenderContextProvider)gl.RenderContextProvider).BindFrameBuffer();
                    ((FBORenderContextProvider)gl.RenderContextProvider).BeginFrame();

                }
                // The handler is copied to a local so a concurrent unsubscribe cannot null it
                // between the check and the call. Without handlers the frame is only cleared.
                var eventHander = OpenGLDraw;
                if (null != eventHander)
                {
                    eventHander(this, eventArgsFast);
                }
                else
                {
                    gl.Clear(OpenGL.GL_COLOR_BUFFER_BIT);
                }
                if (gl.RenderContextProvider is FBORenderContextProvider)
                {
                    ((FBORenderContextProvider)gl.RenderContextProvider).EndFrame();
                }

                // Example: with VR on, frames 1 to 19 return here after rendering, and frame 20
                // resets the count and is copied to the screen.
                if (_IsVRMode)
                {
                    tickCnt++;
                    if (tickCnt < 20)
                    {
                        return;
                    }
                    tickCnt = 0;
                }

                // Blit moves the rendered frame into the provider's DIB section. Its pixels are
                // then copied into the WPF image.
                gl.Blit(System.IntPtr.Zero);
                if (gl.RenderContextProvider is FBORenderContextProvider)
                {
                    IntPtr hBitmap = ((FBORenderContextProvider)gl.RenderContextProvider).InternalDIBSection.HBitmap;
                    if (hBitmap != IntPtr.Zero)
                    {
                        FillImageSource(((FBORenderContextProvider)gl.RenderContextProvider).ImageDataPtr, hBitmap);
                    }
                }

                if (gl.RenderContextProvider is FBORenderContextProvider)
                {
                    ((FBORenderContextProvider)gl.RenderContextProvider).UnBindFrameBuffer();
                }
            }
        }

        /// <summary>
        /// ECC 渲染
        /// </summary>
        private void RenderActiveStereo()
        {
            // Each call re-adds the frame that RenderFrame consumed. The net change per tick is
            // then zero, so while the form exists the counter never falls past -25 and drawing
            // never pauses.
            if (null == frmActStereo)
            {
                return;
            }

            m_BufferCounter++;
            frmActStereo.DoRender();
        }

        #endregion

        /// <summary>
        /// Copies the rendered pixels into a reusable WriteableBitmap shown by the image element.
        /// The first call after OnApplyTemplate reads DPI and pixel format from the bitmap, and the
        /// first call after a resize allocates buffers of the new size.
        /// </summary>
        public void FillImageSource(IntPtr bits, IntPtr hBitmap)
        {
            // m_dpiX == 0 marks the first frame after the context is created.
            if (m_dpiX == 0)
            {
                BitmapSource bSource = BitmapConversion.HBitmapToBitmapSource(hBitmap);
                m_dpiX = bSource.DpiX;
                m_dpiY = bSource.DpiY;
                m_format = bSource.Format;
                // Bits per pixel over 8: a 32-bit context gives 4 bytes per pixel.
                m_bytesPerPixel = gl.RenderContextProvider.BitDepth >> 3;
                // FBO output is stored bottom-up, so the image is mirrored vertically about its
                // middle. Other context types are shown as they are.
                if (this.RenderContextType == RenderContextType.FBO)
                {
                    image.RenderTransform = new ScaleTransform(1, -1);
                    image.RenderTransformOrigin = new Point(0, 0.5);
                }
                else
                {
                    image.RenderTransform = Transform.Identity;
                    image.RenderTransformOrigin = new Point(0, 0);
                }
            }

            // Example: 800×600 at 4 bytes allocates 1,920,000 bytes with a stride of 3200.
            if (m_imageBuffer == null)
            {
                int width = gl.RenderContextProvider.Width;
                int height = gl.RenderContextProvider.Height;
                int size = width * height * m_bytesPerPixel;

                m_imageBuffer = new byte[size];
                m_writeableBitmap = new WriteableBitmap(width, height, m_dpiX, m_dpiY, m_format, null);
                m_imageRect = new Int32Rect(0, 0, width, height);
                m_imageStride = width * m_bytesPerPixel;
            }

            // Copies exactly one buffer length from the provider's image data. The buffer and the
            // provider share the size set in UpdateOpenGLControl.
            System.Runtime.InteropServices.Marshal.Copy(bits,
                m_imageBuffer, 0, m_imageBuffer.Length);

            // The whole rectangle is rewritten into the same bitmap each frame, so no new bitmap
            // object is created per frame.
            m_writeableBitmap.WritePixels(m_imageRect, m_imageBuffer, m_imageStride, 0);
            image.Source = m_writeableBitmap;
        }

        /// <summary>
        /// Converts an HBITMAP to a 24-bit RGB bitmap source.
        /// </summary>
        private static FormatConvertedBitmap GetFormatedBitmapSource(IntPtr hBitmap)
        {
            FormatConvertedBitmap formatedBitmap = new FormatConvertedBitmap();
            formatedBitmap.BeginInit();
            formatedBitmap.Source = BitmapConversion.HBitmapToBitmapSource(hBitmap);
            formatedBitmap.DestinationFormat = PixelFormats.Rgb24;
            formatedBitmap.EndInit();
            return formatedBitmap;
        }

        /// <summary>
        /// Pushes a nested dispatcher frame that ends once a Background-priority item runs, so
        /// pending work above that priority runs before the method returns.
        /// </summary>
        public void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(delegate(object f)
                {
                    ((DispatcherFrame)f).Continue = false;
                    return null;
                }), frame);
            Dispatcher.PushFrame(frame);
        }

        private bool IsNeedRedraw()
        {
            //判断条件
            if (m_BufferCounter < 1)
            {
                // Counter values below 1 mean no frames remain that need the native Refresh;
                // rendering may still continue.
                return false;
            }
            return true;
        }

        private bool IsNeedDelaydraw()
        {
            // Allows a frame while the counter is at or above -25 and decrements it. The frame
            // after the one entered at -25 is refused.
            if (m_BufferCounter < (-FRAME_BUFFER_COUNT * 5))
            {
                return false;
            }
            m_BufferCounter--;
            return true;
        }

        //设置帧速率
        private DispatcherTimer timer = new DispatcherTimer(DispatcherPriority.Send);
        /// <summary>
        /// Length of one fixed walkthrough step in milliseconds; dispatcherTimer_Tick and
        /// HandleWalkThrough both scale with it.
        /// </summary>
        private int fixUpdateInterval = 20;

        //鼠标触发动画播放
        private bool _singleClickFlag;
        //触摸事件功能类
        private bool _touchDown = false;
        private const int TOUCH_NORMAL = 0;
        private const int TOUCH_ROTATE = 1;
        private const int TOUCH_TRANSLATION = 2;
        private const int TOUCH_ZOOM = 3;
        private const int TOUCH_SELECT = 5;

        /// <summary>
        /// Creates the viewer, sizes the GL context to the rendered size, starts the render timer
        /// and enables rendering.
        /// </summary>
        private void OpenGLControl_Loaded(object sender, RoutedEventArgs routedEventArgs)
        {
            InitViewer();
            this.SizeChanged += OpenGLControl_SizeChanged;
            UpdateOpenGLControl((int)this.RenderSize.Width, (int)this.RenderSize.Height);
            //设置刷新帧速率
            timer.Interval = new TimeSpan(100000);
            // The interval is 100000 ticks of 100 ns, which is 10 ms, at Send priority. Removing
            // the handler before adding it keeps a repeated Loaded from attaching it twice.
            timer.Tick -= new EventHandler(dispatcherTimer_Tick);
            timer.Tick += new EventHandler(dispatcherTimer_Tick);
            timer.Start();

            renderEnabled = true;
        }

		/// <summary>
		/// 每隔10ms刷新帧图像
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // The first tick only records the time. Later ticks run a fixed update once more than
            // 20 ms have passed.
            if (0 == lastTicks)
            {
                lastTicks = DateTime.Now.Ticks;
            }
            else
            {
                long now = DateTime.Now.Ticks;
                long elapsedTicks = now - lastTicks;
                // 10000 ticks make 1 ms, so this is 200000 ticks for a 20 ms step.
                long interval = 10000 * fixUpdateInterval; //10000 ticks 为一毫秒


                // Example: 35 ms since the last step runs FixUpdate(35) and resets the reference
                // time. 15 ms does nothing, and the time keeps accumulating.
                if (elapsedTicks > interval)
                {
                    lastTicks = DateTime.Now.Ticks;
                    FixUpdate(elapsedTicks / 10000);
                }
            }

            // A frame is attempted on every tick, fixed update or not; armed-frame counting
            // decides whether it draws.
            RenderFrame();
            RenderActiveStereo();
        }

		/// <summary>
		/// 存在漫游时的固定更新
		/// </summary>
		/// <param name="timeElapsed"></param>
        private void FixUpdate(long timeElapsed)
        {
            // Movement keys apply only when GetWalkThrough reports 0.
            if (GetWalkThrough() == 0)
            {
                HandleWalkThrough(timeElapsed);
            }
        }

        //设置飞行速度
        private void HandleWalkThrough(long timeElapsed)
        {
            WalkThroughManager walkThroughManager = GetWalkThroughManager();
            // Speed is scaled by elapsed time over the 20 ms step: a 40 ms gap moves twice the
            // per-step distance, so movement does not depend on the tick rate.
            float walkThroughSpeed = walkThroughManager.GetWalkThroughSpeed() * timeElapsed / fixUpdateInterval;
            if (Keyboard.IsKeyDown(Key.W))
            {
                MoveStraight(walkThroughSpeed);
            }
            if (Keyboard.IsKeyDown(Key.S))
            {
                MoveStraight(-walkThroughSpeed);
            }
            if (Keyboard.IsKeyDown(Key.A))
            {
                MoveSideways(walkThroughSpeed);
            }
            if (Keyboard.IsKeyDown(Key.D))
            {
                MoveSideways(-walkThroughSpeed);
            }
            if (Keyboard.IsKeyDown(Key.Q))
            {
                MoveUpAndDown(walkThroughSpeed);
            }
            if (Keyboard.IsKeyDown(Key.E))
            {
                MoveUpAndDown(-walkThroughSpeed);
            }
        }

        //当窗口卸载的时候WPF通知我们，这样我们就可以停止定时器了
        private void OpenGLControl_Unloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            //截止定时器
            SizeChanged -= OpenGLControl_SizeChanged;
            // The size handler is detached and rendering stops. The viewer stays alive, so a later
            // Loaded runs InitViewer, which returns early, and starts the timer again.
            StopRender();
        }

		/// <summary>
		/// 停止渲染
		/// </summary>
        public void StopRender()
        {
            // Clearing the flag makes queued RenderFrame calls return. The timer is stopped so no
            // new ticks arrive.
            renderEnabled = false;
            //  Stop the timer.
            if (null != renderThread)
            {
                renderThread = null;
            }
            timer.Stop();
        }
        private void OpenGLControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Resizes the GL buffers and, when active stereo is on, the stereo form to the new
            // size.
            UpdateOpenGLControl((int)e.NewSize.Width, (int)e.NewSize.Height);
            if (frmActStereo != null)
            {
                frmActStereo.Size = new System.Drawing.Size((int)e.NewSize.Width, (int)e.NewSize.Height);
            }
        }

        /// <summary>
        /// 修改视口大小
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        private void UpdateOpenGLControl(int width, int height)
        {
            // Under the gl lock the context is resized and Resized is raised. The image buffer is
            // set to null so the next FillImageSource allocates one of the new size.
            lock (gl)
            {

                gl.Clear(OpenGL.GL_COLOR_BUFFER_BIT);
                gl.SetDimensions(width, height);
                var eventHandler = Resized;
                if (null != eventHandler)
                {
                    eventHandler(this, eventArgsFast);
                }

                m_imageBuffer = null;
            }
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            //  Create OpenGL.
            lock (gl)
            {
                // The context starts at 1×1 with 32 bits, because the real size arrives in
                // UpdateOpenGLControl. The success flag gates every later frame.
                glContextState = gl.Create(OpenGLVersion, RenderContextType, 1, 1, 32, null, OpenGL.StereoTypeEM.ST_NONE);
                // Setting the DPI to 0 makes the next FillImageSource read the bitmap's real DPI
                // and format.
                m_dpiX = 0;
                if (!glContextState)
                {
                    // On failure the hardware and GL information is shown later at Background
                    // priority, so template application is not blocked by a modal dialog.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(delegate()
                        {
                            MessageBox.Show("系统硬件如下:\n" + GLVersionHelper.GetGLInfo(gl) + "\n请您及时更新显卡驱动程序。", "退出SView");
                        }));
                }
            }

            // Default GL state is set once, after the shared event args exist and before
            // OpenGLInitialized subscribers run.
            eventArgsFast = new OpenGLEventArgs(gl);
            //  Setup OpenGL
            gl.ShadeModel(OpenGL.GL_SMOOTH);
            gl.ClearColor(0.0f, 0.0f, 0.0f, 0.0f);
            gl.ClearDepth(1.0f);
            gl.Enable(OpenGL.GL_DEPTH_TEST);
            gl.DepthFunc(OpenGL.GL_LEQUAL);
            gl.Hint(OpenGL.GL_PERSPECTIVE_CORRECTION_HINT, OpenGL.GL_NICEST);

            var eventHandler = OpenGLInitialized;
            if (null != eventHandler)
            {
                eventHandler(this, eventArgsFast);
            }
        }

        #endregion
    }

   
}
