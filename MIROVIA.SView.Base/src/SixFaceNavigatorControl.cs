/*
 * Shows a small OpenGL view of a navigator model inside a WPF control. A native Viewer renders
 * into an offscreen context, which is FBO by default. On each DispatcherTimer tick the pixels are
 * copied into a WriteableBitmap that the image element displays. Rendering is on demand: Refresh
 * resets a shared countdown that the tick and the draw handler count down, so drawing stops
 * shortly after the last input. Mouse and touch input becomes OperaDown/OperaMove/OperaUp point
 * lists for the viewer, a click picks a shape whose SVL id chooses a perspective index, and the
 * rotate buttons step the camera; these camera and perspective changes are mirrored to an optional
 * linked SViewControl. Viewer access is serialized with LockThis and GL work with a lock on gl,
 * and ticks do nothing until OnApplyTemplate has created the context successfully.
 */
using MIROVIA.SView.Base.RenderContextProviders;
using MIROVIA.SView.Base.Utils;
using MIROVIA.SView.Base.Version;
using SharpGL;
using SharpGL.WPF;
using Log4N;
using M3DCLI;
using SyriNex;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using OpenGL = MIROVIA.SView.Base.OpenGL;
using Color = SyriNex.Color;

namespace MIROVIA.SView.Base
{
    public partial class SixFaceNavigatorControl : UserControl, IDisposable
    {
        /// <summary>
        /// Start value that Refresh writes into m_BufferCounter; its negative times five (-25) is
        /// the floor at which ticks stop drawing. It is static and not readonly, so a change would
        /// affect every instance.
        /// </summary>
        private static long FRAME_BUFFER_COUNT = 5;

        /// <summary>
        /// True only after gl.Create succeeded in OnApplyTemplate; timer_Tick skips all GL work
        /// while it is false.
        /// </summary>
        private bool glContextState;

        /// <summary>
        /// The default of 100 frames per second gives a timer interval of (int)(1000.0 / 100) = 10
        /// ms; later changes restart the timer through OnFrameRateChanged.
        /// </summary>
        private static readonly DependencyProperty FrameRateProperty
           = DependencyProperty.Register("FrameRate", typeof(double), typeof(SixFaceNavigatorControl),
              new PropertyMetadata(100.0, OnFrameRateChanged));

        /// <summary>
        /// The registered default is DIBSection, but the constructor sets FBO; the value is read
        /// only when OnApplyTemplate creates the context and when FillImageSource first picks the
        /// image transform.
        /// </summary>
        private static readonly DependencyProperty RenderContextTypeProperty
           = DependencyProperty.Register("RenderContextType", typeof(RenderContextType), typeof(SixFaceNavigatorControl),
              new PropertyMetadata(RenderContextType.DIBSection, OnRenderContextTypeChanged));

        // Use WPF interop to blit
        private byte[] m_imageBuffer;
        /// <summary>
        /// Bitmap shown by the image element; it is reallocated together with m_imageBuffer
        /// whenever a resize nulls that buffer.
        /// </summary>
        private WriteableBitmap m_writeableBitmap;
        private Int32Rect m_imageRect;
        private int m_imageStride;

        /// <summary>
        /// m_dpiX doubles as a flag: OnApplyTemplate sets it to 0, which makes the next
        /// FillImageSource read DPI, pixel format and bytes per pixel from the first rendered
        /// HBitmap.
        /// </summary>
        private double m_dpiX = 96.0;
        private double m_dpiY = 96.0;
        private PixelFormat m_format = PixelFormats.Bgra32;
        private int m_bytesPerPixel = 4;

        /// <summary>
        /// Also serves as the lock object for context creation, resizing and the per-tick draw and
        /// blit.
        /// </summary>
        private OpenGL gl = new OpenGL();
        
        /// <summary>
        /// One args instance is reused for every Resized, OpenGLInitialized and OpenGLDraw call; it
        /// is created in OnApplyTemplate, so it is null until the template is applied.
        /// </summary>
        private OpenGLEventArgs eventArgsFast;

        /// <summary>
        /// Drives all rendering; it is started in the Loaded handler and stopped on Unloaded and in
        /// Dispose.
        /// </summary>
        private DispatcherTimer timer;

        protected Stopwatch stopwatch = new Stopwatch();
        protected double frameTime = 0.0;

        public SixFaceNavigatorControl()
        {
            this.InitializeComponent();

            timer = new DispatcherTimer();
            // Set before the template is applied, so gl.Create in OnApplyTemplate builds an FBO
            // context instead of the registered DIBSection default.
            this.RenderContextType = RenderContextType.FBO;

            // The tick and resize handlers are attached in Loaded and detached in Unloaded, so the
            // control stops rendering while it is out of the visual tree.
            this.Unloaded += OpenGLControl_Unloaded;
            this.Loaded += OpenGLControl_Loaded;
        }

        #region Init
        /// <summary>
        /// Runs on every Loaded. InitViewer returns early once the viewer exists, but the tick and
        /// SizeChanged handlers are added again each time to balance their removal in Unloaded.
        /// </summary>
        private void OpenGLControl_Loaded(object sender, RoutedEventArgs routedEventArgs)
        {
            InitViewer();

            this.SizeChanged += new SizeChangedEventHandler(OpenGLControl_SizeChanged);
            timer.Tick += timer_Tick;
            timer.Start();
        }

        private void OpenGLControl_Unloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            this.SizeChanged -= new SizeChangedEventHandler(OpenGLControl_SizeChanged);
            timer.Stop();
            timer.Tick -= timer_Tick;
        }

        private void OpenGLControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateOpenGLControl((int)e.NewSize.Width, (int)e.NewSize.Height);
        }

        /// <summary>
        /// Under the gl lock, clears the colour buffer, resizes the context and raises Resized; it
        /// then drops the pixel buffer so the next FillImageSource allocates one that matches the
        /// new width and height.
        /// </summary>
        private void UpdateOpenGLControl(int width, int height)
        {
            // Lock GL and call resized event
            lock (gl)
            {
                gl.Clear(0x00004000/*GL.GL_COLOR_BUFFER_BIT*/);
                gl.SetDimensions(width, height);
                if (Resized != null)
                    Resized(this, eventArgsFast);

                m_imageBuffer = null; // Is always recreated by FillImageSource()
            }
        }

        /// <summary>
        /// Called when the template is being applied to the control.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Create OpenGL
            lock (gl)
            {
                // The context starts at 1x1 with 32 bits per pixel; its real size comes later from
                // SetDimensions on resize and on every tick.
                glContextState = gl.Create(OpenGLVersion, RenderContextType, 1, 1, 32, null, MIROVIA.SView.Base.OpenGL.StereoTypeEM.ST_NONE);

                // Makes FillImageSource re-read format and DPI from the new context on its next
                // call.
                m_dpiX = 0.0;

                // check return value from gl.Create and flag to user if it failed
                if (!glContextState)
                {
                    // Queued at Background priority instead of being shown inline; the message
                    // includes the text returned by GLVersionHelper.GetGLInfo(gl).
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Background,
                        (Action)(() => MessageBox.Show("系统硬件如下:\n" + GLVersionHelper.GetGLInfo(gl) + "\n请您及时更新显卡驱动程序。", "退出SView")));
                }
            }

            // Create args to reuse
            eventArgsFast = new OpenGLEventArgs(gl);

            // Set some good default state
            gl.ShadeModel(0x1D01/*GL.GL_SMOOTH*/);
            gl.ClearColor(0.0f, 0.0f, 0.0f, 0.0f);
            gl.ClearDepth(1.0);
            gl.Enable(0x0B71/*GL.GL_DEPTH_TEST*/);
            // LEQUAL lets fragments at the same depth as the stored value pass, as well as nearer
            // ones.
            gl.DepthFunc(0x0203/*GL.GL_LEQUAL*/);
            gl.Hint(0x0C50/*GL.GL_PERSPECTIVE_CORRECTION_HINT*/, 0x1102/*GL.GL_NICEST*/);

            // Send event
            if (OpenGLInitialized != null)
                OpenGLInitialized(this, eventArgsFast);

            // Get interval
            timer.Interval = new TimeSpan(0, 0, 0, 0, (int)(1000.0 / FrameRate));
        }
        #endregion

        // Here we do all our backing buffer to front buffer blitting
        public void FillImageSource(IntPtr bits, IntPtr hBitmap)
        {
            // First call after the context was created: DPI and pixel format come from the DIB
            // section bitmap, and bytes per pixel come from the provider's bit depth, e.g. 32 >> 3
            // = 4.
            if (m_dpiX == 0.0)
            {
                var bitmapSource = BitmapConversion.HBitmapToBitmapSource(hBitmap);
                m_dpiX = bitmapSource.DpiX;
                m_dpiY = bitmapSource.DpiY;
                m_format = bitmapSource.Format;
                m_bytesPerPixel = gl.RenderContextProvider.BitDepth >> 3;

                // The FBO path mirrors the image vertically (scale -1 on Y about the vertical
                // centre) to put OpenGL's bottom-up row order the right way up; other context
                // types are shown as they are.
                if (this.RenderContextType == RenderContextType.FBO)
                {
                    image.RenderTransform = new ScaleTransform(1, -1);
                    image.RenderTransformOrigin = new Point(0.0, 0.5);
                }
                else
                {
                    image.RenderTransform = Transform.Identity;
                    image.RenderTransformOrigin = new Point(0.0, 0.0);
                }
            }

            // Reallocated after each resize. For example, a 200x150 context at 4 bytes per pixel
            // gives a buffer of 200*150*4 = 120000 bytes with a stride of 800.
            if (m_imageBuffer == null)
            {
                var iw = gl.RenderContextProvider.Width;
                var ih = gl.RenderContextProvider.Height;
                var length = iw * ih * m_bytesPerPixel;
                m_imageBuffer = new byte[length];
                m_writeableBitmap = new WriteableBitmap(iw, ih, m_dpiX, m_dpiY, m_format, null);
                m_imageRect = new Int32Rect(0, 0, iw, ih);
                m_imageStride = iw * m_bytesPerPixel;
            }

            // Copies exactly the buffer's length from the native pointer, so the provider's image
            // must hold at least width*height*bytesPerPixel bytes.
            Marshal.Copy(bits, m_imageBuffer, 0, m_imageBuffer.Length);
            m_writeableBitmap.WritePixels(m_imageRect, m_imageBuffer, m_imageStride, 0);

            // Reassigned on every frame; the same bitmap object is reused until the next resize.
            image.Source = m_writeableBitmap;

        }

        /// <summary>
        /// Frame countdown shared by the tick and the draw handler. Refresh sets it to 5 and each
        /// drawing tick decrements it first, so the values 4 down to -26 give 31 drawn ticks (about
        /// 310 ms at the default 10 ms interval). After that, ticks do nothing until the next
        /// Refresh.
        /// </summary>
        private long m_BufferCounter = FRAME_BUFFER_COUNT;
        /// <summary>
        /// True while the countdown is 1 or more. After a Refresh, the first 4 drawn ticks see 4,
        /// 3, 2 and 1 and ask the viewer to refresh; the remaining 27 only render.
        /// </summary>
        private bool IsNeedRedraw()
        {
            if (m_BufferCounter < 1)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Stops drawing once the counter is below -25; otherwise it decrements and allows the
        /// tick. At -25 it still decrements to -26 and returns true, and the next tick sees -26 and
        /// returns false without changing the counter.
        /// </summary>
        private bool IsNeedDelaydraw()
        {
            if (m_BufferCounter < -FRAME_BUFFER_COUNT*5)
            {
                return false;
            }
            m_BufferCounter--;
            return true;
        }

        /// <summary>
        /// Each tick ends early once the countdown has run out. Otherwise, under the gl lock, it
        /// makes the context current, sizes it to the control, draws between the FBO frame
        /// brackets, blits, and copies the FBO's DIB pixels into the WPF image.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (!IsNeedDelaydraw())
            {
                return;
            }
            // Done drawing to back buffer, so now render it to screen
            // If the control is resized while rendering, that is OK, but don't allow a OpenGl resize to happend while drawing.
            // We still do a full lock here, I do this because once the first resize event comes through we can null the pixel buffer.
            // to make sure this doesn't happen during the drawing event too, we do a full lock (to protect our pixel buffer/writablebitmap
            // while resizing occurs.
            lock (gl)
            {
                // Ticks that come before a successful context creation return here, after the
                // countdown has already been decremented.
                if (!glContextState)
                {
                    return;
                }
                // Make current
                gl.MakeCurrent();

                // These args are contant (well, specific to this control), so we can reuse them rather than creating them each tick
                gl.SetDimensions((int)this.Width, (int)this.Height);

                (gl.RenderContextProvider as FBORenderContextProvider)?.BeginFrame();

                // Call our derived functions (and the event if attached)
                if (OpenGLDraw != null)
                {
                    // With the handler that InitViewer attaches, this renders the native viewer;
                    // with no handler attached, the frame is only cleared.
                    OpenGLDraw(this, eventArgsFast);
                }
                else
                {
                    gl.Clear(0x00004000/*GL.GL_COLOR_BUFFER_BIT*/);
                }

                (gl.RenderContextProvider as FBORenderContextProvider)?.EndFrame();

                // If we're FBO then blit now
                gl.Blit(IntPtr.Zero);

                // If the rendering context architecture matches the blitting architecture, do it this way.
                // Otherwise, receive a full-sized RGB image, which is ready to be blitted.
                if (gl.RenderContextProvider is FBORenderContextProvider foProvider)
                {
                    // A zero HBitmap means no DIB section exists yet, and the image keeps whatever
                    // it showed before.
                    var hBitmap = foProvider.InternalDIBSection.HBitmap;
                    if (hBitmap != IntPtr.Zero)
                    {
                        FillImageSource(foProvider.ImageDataPtr, hBitmap);
                    }
                }
            }

        }

        /// <summary>
        /// Grab the normal HBitmap, used for instance when you want to use the control to draw static images to the screen
        /// </summary>
        /// <returns>The bitmap</returns>
        private static FormatConvertedBitmap GetFormatedBitmapSource(IntPtr hBitmap)
        {
            // BeginInit/EndInit bracket the Source and DestinationFormat settings, so the
            // conversion to 24-bit RGB is set up once both are in place.
            FormatConvertedBitmap src = new FormatConvertedBitmap();

            src.BeginInit();
            src.Source = BitmapConversion.HBitmapToBitmapSource(hBitmap);
            src.DestinationFormat = PixelFormats.Rgb24;
            src.EndInit();

            return src;
        }

        // Property event handlers
        private static void OnFrameRateChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
            // The timer is stopped and restarted to apply the new interval, which is truncated to
            // whole milliseconds; for example, 60 fps gives (int)(1000/60) = 16 ms. The null check
            // covers a FrameRate set from XAML during InitializeComponent, before the constructor
            // creates the timer.
            SixFaceNavigatorControl gl = o as SixFaceNavigatorControl;
            if (gl.timer != null)
            {
                gl.timer.Stop();
                gl.timer.Interval = new TimeSpan(0, 0, 0, 0, (int)(1000.0 / gl.FrameRate));
                gl.timer.Start();
            }
        }

        #region OpenGL-style methods and events

        /// <summary>
        /// Called when OpenGL has been initialized.
        /// </summary>
        [Description("Called when OpenGL has been initialized."), Category("SharpGL")]
        public event OpenGLEventHandler OpenGLInitialized;

        /// <summary>
        /// Called whenever OpenGL drawing can should occur.
        /// </summary>
        [Description("Called whenever OpenGL drawing can should occur."), Category("SharpGL")]
        public event OpenGLEventHandler OpenGLDraw;

        /// <summary>
        /// Called when the control is resized - you can use this to do custom viewport projections.
        /// </summary>
        [Description("Called when the control is resized - you can use this to do custom viewport projections."), Category("SharpGL")]
        public event OpenGLEventHandler Resized;

        public double FrameRate
        {
            get { return (double)this.GetValue(FrameRateProperty); }
            set { this.SetValue(FrameRateProperty, value); }
        }

        public RenderContextType RenderContextType
        {
            get { return (RenderContextType)this.GetValue(RenderContextTypeProperty); }
            set { this.SetValue(RenderContextTypeProperty, value); }
        }

        /// <summary>
        /// Changing the value has no effect on a context that already exists; only gl.Create in
        /// OnApplyTemplate and FillImageSource's first-call setup read it.
        /// </summary>
        private static void OnRenderContextTypeChanged(DependencyObject o, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Pass WPF DoEvents down to WPM
        /// </summary>
        public void DoEvents()
        {
            // Runs a nested dispatcher loop until the Background-priority item queued here ends
            // it, so pending work at higher priorities is processed before the method returns.
            DispatcherFrame frame = new DispatcherFrame();

            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback((f) =>
                {
                    ((DispatcherFrame)f).Continue = false;
                    return null;
                }), frame);

            Dispatcher.PushFrame(frame);
        }

        public void Dispose()
        {
            // Ticks stop first, then Dispose(true) closes the file and disposes the viewer once,
            // and the GL render context provider is released last.
            timer.Stop();
            Dispose(true);
            GC.SuppressFinalize(this);
            gl.RenderContextProvider.Dispose();
        }

        public OpenGLVersion OpenGLVersion
        {
            get { return (OpenGLVersion)this.GetValue(OpenGLVersionProperty); }
            set { this.SetValue(OpenGLVersionProperty, value); }
        }

        /// <summary>
        /// Defaults to OpenGL 2.1 and is read only when OnApplyTemplate creates the context.
        /// </summary>
        private static readonly DependencyProperty OpenGLVersionProperty
           = DependencyProperty.Register("OpenGLVersion",
           typeof(OpenGLVersion),
           typeof(SixFaceNavigatorControl),
           new PropertyMetadata(SView.Base.Version.OpenGLVersion.OpenGL2_1));

        public OpenGL OpenGL
        {
            get { return gl; }
        }

        /// <summary>
        /// Gives callers the canvas element from the control's XAML.
        /// </summary>
        public Canvas GetCanvas()
        {
            return canvas;
        }

        #endregion


        #region  View rotate control event

        /// <summary>
        /// Each rotate button turns the camera by a fixed 45 about one axis. The Z pair uses the
        /// opposite sign from the X and Y pairs: btn_Rot_Z passes -45 and btn_Rot_Z1 passes +45.
        /// </summary>
        private void btn_Rot_Y_Click(object sender, RoutedEventArgs e)
        {
            float angle = 45;
            Vector3 axis = new Vector3(0, 1, 0);
            CameraRotate(angle, axis);
        }

        private void btn_Rot_Y1_Click(object sender, RoutedEventArgs e)
        {
            float angle = -45;
            Vector3 axis = new Vector3(0, 1, 0);
            CameraRotate(angle, axis);
        }

        private void btn_Rot_X_Click(object sender, RoutedEventArgs e)
        {
            float angle = 45;
            Vector3 axis = new Vector3(1, 0, 0);
            CameraRotate(angle, axis);
        }

        private void btn_Rot_X1_Click(object sender, RoutedEventArgs e)
        {
            float angle = -45;
            Vector3 axis = new Vector3(1, 0, 0);
            CameraRotate(angle, axis);
        }

        private void btn_Rot_Z_Click(object sender, RoutedEventArgs e)
        {
            float angle = -45;
            Vector3 axis = new Vector3(0, 0, 1);
            CameraRotate(angle, axis);
        }


        private void btn_Rot_Z1_Click(object sender, RoutedEventArgs e)
        {
            float angle = 45;
            Vector3 axis = new Vector3(0, 0, 1);
            CameraRotate(angle, axis);
        }

        /// <summary>
        /// Applies a turn of fAngle about dir to the current camera. The current rotation is read
        /// from the viewer, and the product of its inverse's matrix with the step's matrix,
        /// converted back into rot, becomes the new rotation. That rotation is set on this viewer
        /// and on the linked control, and each is refreshed.
        /// </summary>
        private void CameraRotate(float fAngle, Vector3 dir)
        {
            Vector3 position = new Vector3();
            Quaternion rotation = new Quaternion();
            Vector3 zoom = new Vector3();
            // The viewer fills these objects in place; with no viewer they keep their
            // default-constructed values.
            this.GetCameraStates(position, rotation, zoom);

            Quaternion rot = new Quaternion(fAngle, dir);

            rotation.Inverse();

            rot.FromRotationMatrix(rotation.RotationMatrix().Multiply(rot.RotationMatrix()));
            _nViewer.SetCameraRotation(rot);
            Refresh();
            if (_sViewControl != null)
            {
                _sViewControl.SetCameraRotation(rot);
                _sViewControl.Refresh();
            }
        }

        /// <summary>
        /// Home puts both this view and the linked control on perspective index 0, the same index
        /// SelectShape uses for ids it does not list.
        /// </summary>
        private void btn_Rot_Home_Click(object sender, RoutedEventArgs e)
        {
            _nViewer.SetPerspective(0);
            this.Refresh();
            if (_sViewControl != null)
            {
                _sViewControl.SetPerspective(0);
                _sViewControl.Refresh();
            }
        }


        #endregion

        /// <summary>
        /// The seven navigation buttons are visible only while the pointer is over the control.
        /// </summary>
        private void UserControl_MouseEnter(object sender, RoutedEventArgs e)
        {
            this.btn_Rot_Home.Visibility = System.Windows.Visibility.Visible;
            this.btn_Rot_X.Visibility = System.Windows.Visibility.Visible;
            this.btn_Rot_X1.Visibility = System.Windows.Visibility.Visible;
            this.btn_Rot_Y.Visibility = System.Windows.Visibility.Visible;
            this.btn_Rot_Y1.Visibility = System.Windows.Visibility.Visible;
            this.btn_Rot_Z.Visibility = System.Windows.Visibility.Visible;
            this.btn_Rot_Z1.Visibility = System.Windows.Visibility.Visible;
        }
        private void UserControl_MouseLeave(object sender, RoutedEventArgs e)
        {
            this.btn_Rot_Home.Visibility = System.Windows.Visibility.Collapsed;
            this.btn_Rot_X.Visibility = System.Windows.Visibility.Collapsed;
            this.btn_Rot_X1.Visibility = System.Windows.Visibility.Collapsed;
            this.btn_Rot_Y.Visibility = System.Windows.Visibility.Collapsed;
            this.btn_Rot_Y1.Visibility = System.Windows.Visibility.Collapsed;
            this.btn_Rot_Z.Visibility = System.Windows.Visibility.Collapsed;
            this.btn_Rot_Z1.Visibility = System.Windows.Visibility.Collapsed;
        }

        #region Viewer
        /// <summary>
        /// Runs only if finalization was not suppressed by Dispose(). It closes the file and then
        /// releases the viewer through Dispose(false).
        /// </summary>
        ~SixFaceNavigatorControl()
        {
            CloseFile(); //attention if no CloseFile before Dispose, data will be not released in dll!!
            Dispose(false);
        }

        #region Viewer接口

        /// <summary>
        /// Optional second view that mirrors this navigator's rotations, perspective changes and
        /// Home; when it is null, nothing is mirrored.
        /// </summary>
        public SView.Base.SViewControl ViewControl
        {
            get { return _sViewControl; }
            set { _sViewControl = value; }
        }

        private SView.Base.SViewControl _sViewControl;

        private CLILightManager cliLightManager;//c# - > c++ RemoteEvent

        #endregion

        #region Viewer初始化

        /// <summary>
        /// Kept in a field so the delegate handed to native code stays reachable as long as the
        /// control does; GC.KeepAlive on its own only protects it up to that call.
        /// </summary>
        private CLIModelSelectedCB modelSelectedCB;

        // use _touchPnts to hold touch points when operate model
        // limited to 2 touch points
        private readonly float[] _touchPnts = new float[10];

        private const float TOLERANCE = 0.00001f; // 检测浮点数相等的阈值
        /// <summary>
        /// Id of the shape currently highlighted under the pointer; 0 means none.
        /// </summary>
        private ulong _preSelectShape = 0;

        /// <summary>
        /// Native viewer: Create sets it and Dispose(bool) sets it back to null, which is why many
        /// methods check it for null before use.
        /// </summary>
        private Viewer _nViewer;
        private Point _lastMousePosition;
        /// <summary>
        /// Press position used for click detection: moving more than 5 DIPs from it in X or Y
        /// clears _singleClickFlag.
        /// </summary>
        private Point _leftButtonDownMousePosition;
        private bool _disposed;
        /// <summary>
        /// Set on a single-point press; if it is still set when the press is released, the release
        /// runs SelectShape.
        /// </summary>
        private bool _singleClickFlag;
        /// <summary>
        /// True between a touch press and its release; TouchMove forwards moves to the viewer only
        /// while it is set.
        /// </summary>
        private bool _touchDown;

        /// <summary>
        /// Sets up the native side once. It creates the viewer, attaches the draw, input and resize
        /// handlers, and sizes the renderer and GL context. It then registers the selection
        /// callback and light manager, opens the navigator model, and adds two hidden lights placed
        /// from the model's bounding box.
        /// </summary>
        private void InitViewer()
        {
            LogHelper.WriteLog("InitViewer");
            lock (LockThis)
            {
                // Guards against a repeated Loaded creating a second viewer or attaching the input
                // handlers twice.
                if (_nViewer != null)
                    return;

                SViewParameters.InitSystemInfo();

                // Create Renderer
                Create();

                // When openGL initand paint
                OpenGLInitialized += InitializeNativeView;
                OpenGLDraw += SViewBaseControlOpenGlDraw;

                this.MouseDown += SViewBaseControlMouseDown;
                this.MouseMove += SViewBaseControlMouseMove;
                this.MouseUp += SViewBaseControlMouseUp;

                this.TouchDown += SViewBaseControlTouchDown;
                this.TouchMove += SViewBaseControlTouchMove;
                this.TouchUp += SViewBaseControlTouchUp;

                this.SizeChanged += SViewBaseControlResize;

                // 初始化界面大小
                Resize(this.ActualWidth, this.ActualHeight);
                // Resize above fixes Width and Height to the actual size; the GL context is then
                // sized to the render size and its pixel buffer is dropped.
                this.UpdateOpenGLControl((int)this.RenderSize.Width, (int)this.RenderSize.Height);

                PickShapeType = 2;//选择类型，选择所有视图
                PickGeoType = 0;

                _mouseState[0] = 0;//0:单级左键，中键，右键未操作
                _mouseState[1] = 0;
                _mouseState[2] = 0;

                modelSelectedCB = new CLIModelSelectedCB(SelectShapeCB);
                 
                GetNViewer().SetModelSelectedCB( modelSelectedCB);
                GC.KeepAlive(modelSelectedCB);

               

                cliLightManager = new CLILightManager(this._nViewer);
               

                // Loads the fixed navigator model; the bounding box below comes from its top
                // model.
                OpenFile();


                BoundingBox bbox = _nViewer.GetTopModel().GetWorldBoudingBox();

                // With no bounding box, no lights are created and the method returns without its
                // final Refresh.
                if (bbox == null)
                    return;
                
                Vector3 center = bbox.Center();
                // Light
                SDirectionalLight directionLight = cliLightManager.CreateLight(SLight.DIRECTION_LIGHT) as SDirectionalLight;

                if (directionLight != null)
                {
                    directionLight.SetLightColor(new Color(1, 1, 1));
                    directionLight.SetIntensity(0.4f);
                    // Normalizing divides by sqrt(1 + 0.16 + 0.49) ≈ 1.285, giving about (-0.778,
                    // 0.311, 0.545).
                    Vector3 direction = new Vector3(-1, 0.4f, 0.7f);
                    direction.Normalize();
                    // Rotation that turns +Z onto the light direction.
                    Quaternion rot = new Quaternion(new Vector3(0, 0, 1), direction);
                    // Placed half the box length from the centre along the direction; for example,
                    // a box of length 10 puts the light 5 units from the centre.
                    Vector3 position = center.Add(direction.Multiply(bbox.Length() * 0.5f));
                    directionLight.SetWorldRotation(rot);
                    directionLight.SetWorldPosition(position);
                    directionLight.SetShowAllSign(true);
                    directionLight.SetShowSimpleSign(true);
                    directionLight.SetName("directionalLight");
                    // Added hidden, with its sign flags already set for when it is shown.
                    directionLight.SetVisible(false);
                    cliLightManager.AddLight(directionLight);
                }

                SHeimisphereLight heimisphereLight = cliLightManager.CreateLight(SLight.HEISPHERE_LIGHT) as SHeimisphereLight;
                if (heimisphereLight != null)
                {
                    heimisphereLight.SetIntensity(0.5f);
                    // Placed on +Y with white sky and ground colours at intensity 0.5, and added
                    // hidden like the directional light.
                    heimisphereLight.SetWorldPosition(new Vector3(0, 1, 0));
                    heimisphereLight.SetLightColor(new Color(0xFFFFFF));
                    heimisphereLight.SetGroundColor(new Color(0xFFFFFF));
                    heimisphereLight.SetName("heimisphreLight");
                    heimisphereLight.SetShowAllSign(false);
                    heimisphereLight.SetVisible(false);
                    cliLightManager.AddLight(heimisphereLight);
                }
                this.Refresh();
            }
        }
        #endregion

        #region Viewer接口实现
        /// <summary>
        /// Active touch points keyed by device id; the count decides between one-point and
        /// two-point viewer operations.
        /// </summary>
        private readonly Dictionary<int, TouchPoint> _touchPoints = new Dictionary<int, TouchPoint>();

        /// <summary>
        /// Press flags per button (index 0 left, 1 middle, 2 right), set on press and cleared on
        /// release; a drag is forwarded only if its press was recorded here.
        /// </summary>
        private readonly int[] _mouseState = new int[3];
        /// <summary>
        /// Registered as the native model-selected callback in InitViewer.
        /// </summary>
        private void SelectShapeCB(int modelId, bool selected)
        {

        }

        /// <summary>
        /// Writes the first two touch points the dictionary enumerates into _touchPnts as x0, y0,
        /// x1, y1 and then stops. With fewer than two points, slots 2 and 3 keep earlier values, so
        /// callers use it only when at least two are present.
        /// </summary>
        private void GetTouchPoints()
        {
            bool first = true;
            foreach(int i in _touchPoints.Keys)
            {
                if (first)
                {
                    this._touchPnts[0] = (float)_touchPoints[i].Position.X;
                    this._touchPnts[1] = (float)_touchPoints[i].Position.Y;
                    first = false;
                }
                else
                {
                    this._touchPnts[2] = (float)_touchPoints[i].Position.X;
                    this._touchPnts[3] = (float)_touchPoints[i].Position.Y;
                    return;
                }
            }
        }

        private void SViewBaseControlTouchDown(object sender, TouchEventArgs e)
        {
            lock (LockThis)
            {
                TouchPoint point = e.GetTouchPoint(this);
                _touchPoints[e.TouchDevice.Id] = point;

                _lastMousePosition = new Point(GetTouchControlX(e), GetTouchControlY(e));

                // Two or more fingers start a two-point operation and rule out a click; exactly
                // one finger starts a single-point operation that may become a tap.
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
                    _leftButtonDownMousePosition = _lastMousePosition;
                    _singleClickFlag = true;
                }
            }
        }

        private void SViewBaseControlTouchMove(object sender, TouchEventArgs e)
        {
            lock (LockThis)
            {
                TouchPoint point = e.GetTouchPoint(this);
                _touchPoints[e.TouchDevice.Id] = point;

                if (_touchDown)
                {
                    // The tap is cancelled once the finger moves more than 5 DIPs from where it
                    // went down.
                    if (Math.Abs(GetTouchControlX(e) - _leftButtonDownMousePosition.X) > 5 || Math.Abs(GetTouchControlY(e) - _leftButtonDownMousePosition.Y) > 5)
                        _singleClickFlag = false;
                    // With no real movement the method returns without forwarding the move or
                    // refreshing.
                    if (Math.Abs(_lastMousePosition.X - GetTouchControlX(e)) < TOLERANCE && Math.Abs(_lastMousePosition.Y - GetTouchControlY(e)) < TOLERANCE)
                        return;
                    // Multi-touch moves pass mode 0; single-finger moves pass the current
                    // _operaType, which is TOUCH_ROTATE by default.
                    if (_touchPoints.Count >= 2)
                    {
                        GetTouchPoints();
                        _nViewer.OperaMove(_touchPnts, 2, 0);
                    }
                    else if (_touchPoints.Count == 1)
                    {
                        _touchPnts[0] = GetTouchControlX(e);
                        _touchPnts[1] = GetTouchControlY(e);
                        _nViewer.OperaMove(_touchPnts, 1, _operaType);
                    }
                    _lastMousePosition = new Point(GetTouchControlX(e), GetTouchControlY(e));
                }
                Refresh();
            }

        }

        /// <summary>
        /// Passed with single-point moves from touch and from the left mouse button; SetOperaType
        /// changes it.
        /// </summary>
        private int _operaType = TOUCH_ROTATE;
        private const int TOUCH_NORMAL = 0;
        private const int TOUCH_ROTATE = 1;
        private const int TOUCH_TRANSLATION = 2;
        private const int TOUCH_ZOOM = 3;
        private const int TOUCH_SELECT = 5;

        private void SViewBaseControlTouchUp(object sender, TouchEventArgs e)
        {
            lock (LockThis)
            {
                TouchPoint point = e.GetTouchPoint(this);
                _touchPoints[e.TouchDevice.Id] = point;

                // Storing and then removing the point leaves the lifted finger out of the
                // dictionary.
                _touchPoints.Remove(e.TouchDevice.Id);

                _touchPnts[0] = GetTouchControlX(e);
                _touchPnts[1] = GetTouchControlY(e);
                // The release is always reported to the viewer as a one-point up at the lifted
                // finger, however many fingers were down.
                _nViewer.OperaUp(_touchPnts, 1);
                _touchDown = false;
                // A touch that went down alone and stayed within 5 DIPs counts as a tap and picks
                // at the lift position.
                if (_singleClickFlag)
                {
                    SelectShape(GetTouchControlX(e), GetTouchControlY(e), PickShapeType, PickGeoType);
                }
                _singleClickFlag = false;
                Refresh();
            }
        }

        /// <summary>
        /// Hover highlighting. It picks under (x, y) and, only when the id differs from the stored
        /// one, clears the old highlight, sets the new one and refreshes; for example, moving from
        /// shape 7 to empty space calls PreSelect(7, false) and stores 0. It always returns null.
        /// </summary>
        public SShape PreSelectShape(float x, float y, int pickShapeType, int pickGeoType)
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    ulong id = _nViewer.SelectShape(x, y, pickShapeType, pickGeoType);
                    if (_preSelectShape != id)
                    {
                        if (_preSelectShape > 0)
                        {
                            _nViewer.PreSelect((uint)_preSelectShape, false);
                        }
                        if (id > 0)
                        {
                            _nViewer.PreSelect((uint)id, true);
                        }
                        Refresh();
                        _preSelectShape = id;
                    }
                }
                return null;
            }
        }

        public void SelectShape(float x, float y, int pickShapeType, int pickGeoType)
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    ulong selectedId = _nViewer.SelectShape(x, y, pickShapeType, pickGeoType);
                    // An id of 0 means the pick hit nothing, and the perspective is left as it is.
                    if (selectedId <= 0)
                    {
                        return;
                    }
                    // The picked shape's SVL id chooses the perspective index, and several ids
                    // share one index: 1007 and 1359 both give 0, and 1016 and 1630 both give 1.
                    // Ids that are not listed keep the default of 0.
                    uint JtViewVehicleSvlType = (uint)_nViewer.GetShapSVLIdById((uint)selectedId);
                    int viewIndex = 0;
                    switch (JtViewVehicleSvlType)
                    {
                        case 1007:
                            {
                                viewIndex = 0;
                            }
                            break;
                        case 1359:
                            {
                                viewIndex = 0;
                            }
                            break;
                        case 1245:
                            {
                                viewIndex = 0;
                            }
                            break;
                        case 1315:
                            {
                                viewIndex = 0;
                            }
                            break;
                        case 1316:
                            {
                                viewIndex = 0;
                            }
                            break;
                        case 1397:
                            {
                                viewIndex = 0;
                            }
                            break;
                        case 1384:
                            {
                                viewIndex = 0;
                            }
                            break;
                        case 1016:
                            {
                                viewIndex = 1;
                            }
                            break;
                        case 1630:
                            {
                                viewIndex = 1;
                            }
                            break;
                        case 1670:
                            {
                                viewIndex = 1;
                            }
                            break;
                        case 1589:
                            {
                                viewIndex = 1;
                            }
                            break;
                        case 1047:
                            {
                                viewIndex = 2;
                            }
                            break;
                        case 1478:
                            {
                                viewIndex = 2;
                            }
                            break;
                        case 1398:
                            {
                                viewIndex = 2;
                            }
                            break;
                        case 1167:
                            {
                                viewIndex = 3;
                            }
                            break;
                        case 1588:
                            {
                                viewIndex = 3;
                            }
                            break;
                        case 1124:
                            {
                                viewIndex = 4;
                            }
                            break;
                        case 1710:
                            {
                                viewIndex = 4;
                            }
                            break;
                        case 1146:
                            {
                                viewIndex = 5;
                            }
                            break;
                        case 1515:
                            {
                                viewIndex = 5;
                            }
                            break;
                        case 1216:
                            {
                                viewIndex = 6;
                            }
                            break;
                        case 1208:
                            {
                                viewIndex = 8;
                            }
                            break;
                        case 1200:
                            {
                                viewIndex = 10;
                            }
                            break;
                        case 1224:
                            {
                                viewIndex = 11;
                            }
                            break;
                        case 1204:
                            {
                                viewIndex = 12;
                            }
                            break;
                        case 1220:
                            {
                                viewIndex = 13;
                            }
                            break;
                        case 1212:
                            {
                                viewIndex = 14;
                            }
                            break;
                        case 1228:
                            {
                                viewIndex = 15;
                            }
                            break;
                        case 1235:
                            {
                                viewIndex = 16;
                            }
                            break;
                        case 1236:
                            {
                                viewIndex = 17;
                            }
                            break;
                        case 1243:
                            {
                                viewIndex = 18;
                            }
                            break;
                        case 1237:
                            {
                                viewIndex = 19;
                            }
                            break;
                        case 1239:
                            {
                                viewIndex = 20;
                            }
                            break;
                        case 1240:
                            {
                                viewIndex = 21;
                            }
                            break;
                        case 1241:
                            {
                                viewIndex = 22;
                            }
                            break;
                        case 1238:
                            {
                                viewIndex = 23;
                            }
                            break;
                        case 1242:
                            {
                                viewIndex = 24;
                            }
                            break;
                        case 1234:
                            {
                                viewIndex = 25;
                            }
                            break;
                        case 1244:
                            {
                                viewIndex = 26;
                            }
                            break;
                        case 1232:
                            {
                                viewIndex = 27;
                            }
                            break;
                        default:
                            break;

                    }
                    // Applied to this view and mirrored to the linked control; the input handlers
                    // that call this refresh afterwards.
                    _nViewer.SetPerspective(viewIndex);
                    if (_sViewControl != null)
                    {
                        _sViewControl.SetPerspective(viewIndex);
                    }
                }
            }

        }

        /// <summary>
        /// Shared monitor that serializes viewer access between the input handlers, the draw
        /// handler, resizing and disposal; LockThis exposes it so other code can take the same
        /// lock.
        /// </summary>
        private readonly object _lockThis = new object();

        public object LockThis { get { return _lockThis; } }

        /// <summary>
        /// Pointer position relative to this control in device-independent units, as a float for
        /// the viewer's point arrays.
        /// </summary>
        private float GetControlX(MouseEventArgs e)
        {
            return (float)e.GetPosition(this).X;
        }

        private float GetControlY(MouseEventArgs e)
        {
            return (float)e.GetPosition(this).Y;
        }

        /// <summary>
        /// Touch position relative to this control, read again from the event args on each call.
        /// </summary>
        private float GetTouchControlX(TouchEventArgs e)
        {
            return (float)e.GetTouchPoint(this).Position.X;
        }

        private float GetTouchControlY(TouchEventArgs e)
        {
            return (float)e.GetTouchPoint(this).Position.Y;
        }

        /// <summary>
        /// A null model skips the focus step, but the viewer is still refreshed.
        /// </summary>
        public void FocusModel(SModel model)
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    if (model != null)
                    {
                        _nViewer.FocusModel(model);
                    }

                    _nViewer.Refresh();
                }
            }
        }

        /// <summary>
        /// Each shape is cast with 'as', so entries that are not SModel become null in the array
        /// passed to the viewer.
        /// </summary>
        public void FocusModels(List<SShape> shapeList)
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    if (shapeList != null)
                    {
                        var models = new SModel[shapeList.Count];
                        for (int i = 0; i < shapeList.Count; i++)
                        {
                            models[i] = shapeList[i] as SModel;
                        }
                        _nViewer.FocusModels(models);
                    }

                    _nViewer.Refresh();
                }
            }
        }

        /// <summary>
        /// Target of the native refresh callback; the requested time is not used, and the call only
        /// restarts the countdown.
        /// </summary>
        private void Rrfresh(int refreshTime)
        {
            this.Refresh();
        }

        /// <summary>
        /// Does not draw anything itself. It restarts the countdown so the next 31 ticks render,
        /// the first 4 also asking the viewer to refresh; repeated calls just reset the counter to
        /// 5.
        /// </summary>
        public void Refresh()
        {
            m_BufferCounter = FRAME_BUFFER_COUNT;
        }

        private void SViewBaseControlMouseDown(object sender, MouseEventArgs e)
        {
            // Any hover highlight is cleared before a press starts an operation.
            if (_preSelectShape > 0)
            {
                _nViewer.PreSelect((uint)_preSelectShape, false);
                _preSelectShape = 0;
                Refresh();
            }
            // Takes keyboard focus on any button press.
            this.Focus();
            lock (LockThis)
            {
                _singleClickFlag = false;
                if (e.LeftButton == MouseButtonState.Pressed)//左键按下，旋转操作
                {
                    SMotionEvent motionEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                    motionEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_DOWN;
                    motionEvent.TouchCount = 1;
                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));
                    _leftButtonDownMousePosition = _lastMousePosition;
                    _touchPnts[0] = GetControlX(e);
                    _touchPnts[1] = GetControlY(e);

                    _nViewer.OperaDown(_touchPnts, 1);
                    _singleClickFlag = true;
                    _mouseState[0] = 1;
                }
                else if (e.MiddleButton == MouseButtonState.Pressed)//中键按下，平移操作
                {
                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));
                    // A middle drag is sent as a two-point gesture with points offset diagonally
                    // by 0.1% of the width around the cursor. For example, width 200 gives an
                    // offset of 0.2, so (x+0.2, y+0.2) and (x-0.2, y-0.2); move and up use the
                    // same offsets.
                    float touchOffset = (float)this.Width * 0.001f;

                    _touchPnts[0] = GetControlX(e) + touchOffset;
                    _touchPnts[1] = GetControlY(e) + touchOffset;
                    _touchPnts[2] = GetControlX(e) - touchOffset;
                    _touchPnts[3] = GetControlY(e) - touchOffset;
                    _mouseState[1] = 1;
                    _nViewer.OperaDown(_touchPnts, 2);
                }
                else if (e.RightButton == MouseButtonState.Pressed)//右键按下，实现拾取
                {
                    // The right button only records its state; no viewer operation starts.
                    _mouseState[2] = 1;
                }

            }
        }

        /// <summary>
        /// Hover picking runs only while no mouse button is held.
        /// </summary>
        private SShape PreSelectShape(MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed && e.MiddleButton != MouseButtonState.Pressed && e.RightButton != MouseButtonState.Pressed)
            {
                return PreSelectShape(GetControlX(e), GetControlY(e), PickShapeType, PickGeoType);
            }
            return null;
        }

        private void SViewBaseControlMouseMove(object sender, MouseEventArgs e)
        {
            lock (LockThis)
            {
                if (e.LeftButton != MouseButtonState.Pressed && e.MiddleButton != MouseButtonState.Pressed && e.RightButton != MouseButtonState.Pressed)
                {
                    SMotionEvent motionEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                    motionEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_MOVE;
                    motionEvent.TouchCount = 1;

                    PreSelectShape(e);
                }
                #region 双击取消

                Point curPos = new Point(GetControlX(e), GetControlY(e));
                // Any move more than 5 DIPs from the last left-press position cancels the pending
                // click.
                if (Math.Abs(curPos.X - _leftButtonDownMousePosition.X) > 5 || (Math.Abs(curPos.Y - _leftButtonDownMousePosition.Y) > 5))
                {
                    _singleClickFlag = false;
                }

                #endregion

                // Drags are forwarded only when their press was recorded in _mouseState, so a
                // button pressed outside the control neither rotates nor pans.
                if (e.LeftButton == MouseButtonState.Pressed && _mouseState[0] == 1)//移动时左键按下，旋转操作
                {
                    SMotionEvent motionEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                    motionEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_MOVE;
                    motionEvent.TouchCount = 1;

                    // An unchanged position returns early, which also skips the Refresh at the end
                    // of the method.
                    if (Math.Abs(_lastMousePosition.X - GetControlX(e)) < TOLERANCE && Math.Abs(_lastMousePosition.Y - GetControlY(e)) < TOLERANCE)
                        return;

                    _touchPnts[0] = GetControlX(e);
                    _touchPnts[1] = GetControlY(e);

                    _nViewer.OperaMove(_touchPnts, 1, _operaType);
                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));
                    Refresh();
                }
                else if (e.MiddleButton == MouseButtonState.Pressed && _mouseState[1] == 1)//移动时中键按下，平移操作
                {
                    float touchOffset = (float)this.Width * 0.001f;
                    _touchPnts[0] = GetControlX(e) + touchOffset;
                    _touchPnts[1] = GetControlY(e) + touchOffset;
                    _touchPnts[2] = GetControlX(e) - touchOffset;
                    _touchPnts[3] = GetControlY(e) - touchOffset;
                    _nViewer.OperaMove(_touchPnts, 2, 0);
                    _lastMousePosition = new Point(GetControlX(e), GetControlY(e));
                    Refresh();
                }

            }

            // Extra Refresh outside the lock while a left or middle button is held.
            if (e.LeftButton == MouseButtonState.Pressed || e.MiddleButton == MouseButtonState.Pressed)
            {
                Refresh();
            }
        }

        private void SViewBaseControlMouseUp(object sender, MouseEventArgs e)
        {
            lock (LockThis)
            {
                if (_preSelectShape > 0)
                {
                    _nViewer.PreSelect((uint)_preSelectShape, false);
                    _preSelectShape = 0;
                    Refresh();
                }
                // A left release ends the single-point operation and, if the press stayed within 5
                // DIPs, picks a shape at the release point.
                if (_mouseState[0] == 1)
                {
                    SMotionEvent motionEvent = new SMotionEvent(e, GetControlX(e), GetControlY(e));
                    motionEvent.EventType = SMotionEvent.TOUCH_MASK.TOUCH_UP;
                    motionEvent.TouchCount = 1;
                    _mouseState[0] = 0;
                    _touchPnts[0] = GetControlX(e);
                    _touchPnts[1] = GetControlY(e);
                    _nViewer.OperaUp(_touchPnts, 1);
                    _touchDown = false;

                    if (_singleClickFlag)
                    {
                        SelectShape(GetControlX(e), GetControlY(e), PickShapeType, PickGeoType);
                    }
                }
                // A middle release ends the two-point gesture with the same diagonal offsets used
                // on press and move.
                if (_mouseState[1] == 1)
                {
                    float touchOffset = (float)this.Width * 0.001f;
                    _touchPnts[0] = GetControlX(e) + touchOffset;
                    _touchPnts[1] = GetControlY(e) + touchOffset;
                    _touchPnts[2] = GetControlX(e) - touchOffset;
                    _touchPnts[3] = GetControlY(e) - touchOffset;
                    _nViewer.OperaUp(_touchPnts, 2);
                    _mouseState[1] = 0;
                }
                Refresh();
            }
            // All button flags and the click flag are cleared after every release, whichever
            // button it was.
            _mouseState[0] = 0;
            _mouseState[1] = 0;
            _mouseState[2] = 0;

            _singleClickFlag = false;
        }

        #endregion

        #region OpenGL绘图接口实现
        private void InitializeNativeView(object sender, OpenGLEventArgs args)
        {
        }

        /// <summary>
        /// Runs inside timer_Tick under the gl lock. While the countdown is 1 or more the viewer is
        /// asked to refresh, and every drawn tick renders.
        /// </summary>
        private void SViewBaseControlOpenGlDraw(object sender, OpenGLEventArgs e)
        {
            lock (LockThis)
            {
                if(IsNeedRedraw())
                    _nViewer.Refresh();
                _nViewer.Render(0);
            }
        }

        #endregion

        #region Engine操作接口实现

        /// <summary>
        /// Creates the native viewer, initializes its renderer and sizes it to the current Width
        /// and Height. It then registers the GUI and refresh callbacks and sets both background
        /// colours to white with zero alpha.
        /// </summary>
        private void Create()
        {
            lock (LockThis)
            {
                _nViewer = new Viewer();
                _nViewer.RendererInit();
                _nViewer.RendererResize((int)this.Width, (int)this.Height);
                InitNativeCB();
                Color bgcolor = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                _nViewer.SetBackgroundColor(bgcolor,bgcolor);
            }
        }

        /// <summary>
        /// Dispose(false) releases the viewer and marks the control disposed. The following
        /// Dispose() finds _disposed set, so its Dispose(true) does nothing, but it still stops the
        /// timer and releases the GL provider.
        /// </summary>
        public void Destory()
        {
            lock (LockThis)
            {
                Dispose(false);
                Dispose();
            }
        }

        /// <summary>
        /// Sets Width and Height explicitly, which fixes the control's layout size to these values,
        /// then resizes the renderer and requests a redraw.
        /// </summary>
        private void Resize(double width, double height)
        {
            lock (LockThis)
            {
                this.Width = width;
                this.Height = height;
                _nViewer.RendererResize((int)this.Width, (int)this.Height);
                Refresh();
            }
        }

        /// <summary>
        /// Applies the current Width and Height to the renderer again without changing them.
        /// </summary>
        public void ForceUpdateViewSize()
        {
            lock (LockThis)
            {
                _nViewer.RendererResize((int)this.Width, (int)this.Height);
                Refresh();
            }
        }


        /// <summary>
        /// Writes the new size and passes it to Resize, which writes it again and resizes the
        /// renderer.
        /// </summary>
        private void SViewBaseControlResize(object sender, SizeChangedEventArgs e)
        {
            lock (LockThis)
            {
                this.Width = e.NewSize.Width;
                this.Height = e.NewSize.Height;
                Resize(this.Width, this.Height);
            }
        }
        #endregion

        private string readFilePath;

        public string ReadFilePath
        {
            get { return readFilePath; }
            set { readFilePath = value; }
        }

        /// <summary>
        /// True only while AsynFillTopModel runs its fill-and-close sequence.
        /// </summary>
        private bool isLoadlFile;

        /// <summary>
        /// Opens the navigator model from a fixed path under the application base directory,
        /// data\handler\SixFaceNavigator.svlx, and then fills its models.
        /// </summary>
        private void OpenFile()
        {
            ReadFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\data\\handler\\SixFaceNavigator.svlx";

            _nViewer.OpenFile(ReadFilePath);
            AsynFillTopModel(_nViewer.GetTopModel());
        }

        /// <summary>
        /// Depth-first walk that adds every model whose LoadComplete is false. Children are visited
        /// whether or not their parent was added, and a null model or null child list ends that
        /// branch.
        /// </summary>
        private void GetAllSumModel(List<SModel> allModels, SModel model)
        {
            if (model != null)
            {
                if (!model.LoadComplete())
                    allModels.Add(model);
                if (model.GetChildren() != null)
                {
                    foreach (SModel child in model.GetChildren())
                        GetAllSumModel(allModels, child);
                }
            }
        }

        /// <summary>
        /// Requests an asynchronous fill for each model still loading. It then finishes the read
        /// and sets the starting zoom.
        /// </summary>
        private void AsynFillTopModel(object topModel)
        {
            isLoadlFile = true;
            SModel model = topModel as SModel;
            List<SModel> models = new List<SModel>();
            GetAllSumModel(models, model);
            foreach (SModel item in models)
                AsynFillModel(item);

            // Runs after every fill has been requested: it closes the asynchronous read, restores
            // a saved view if the viewer needs one, closes the reader and clears the linked
            // control's resources.
            if (isLoadlFile)
            {
                _nViewer.AsynReadCloseFile();
                _nViewer.RequestRestoreViewIfNeed();
                _nViewer.CloseReader();
                this.ViewControl?.ResourceManager.Clear();
                isLoadlFile = false;
            }

            Vector3 position = new Vector3();
            Quaternion rotation = new Quaternion();
            Vector3 zoom = new Vector3();
            this.GetCameraStates(position, rotation, zoom);

            // Keeps the loaded camera position and rotation but sets zoom to 1.5 on every axis,
            // applied without animation.
            zoom.m_x = 1.5f;
            zoom.m_y = 1.5f;
            zoom.m_z = 1.5f;

            this.SetCameraState(position, rotation, zoom, false);
            
            this.Refresh();

        }

        /// <summary>
        /// Returns false when no viewer exists; otherwise it returns the viewer's own result.
        /// </summary>
        public bool AsynFillModel(SModel singleModel)
        {
            bool pass = false;
            if (_nViewer != null)
            {
                pass = _nViewer.AsynFillModel(singleModel);
            }
            return pass;
        }

        /// <summary>
        /// Closes the viewer's file if a viewer exists, forces a garbage collection and requests a
        /// redraw.
        /// </summary>
        private void CloseFile()
        {
            lock (LockThis)
            {
                if (_nViewer != null)
                {
                    _nViewer.CloseFile();
                }
                GC.Collect();
                Refresh();
            }
        }

        /// <summary>
        /// Idempotent: the first call closes the file and disposes and nulls the viewer, and later
        /// calls only set _disposed again. Both values of disposing take the same path.
        /// </summary>
        private void Dispose(bool disposing)
        {
            lock (LockThis)
            {
                if (!_disposed)
                {
                    if (_nViewer != null)
                    {
                        CloseFile();
                        _nViewer.Dispose();
                        _nViewer = null;
                    }
                }
                _disposed = true;
            }
        }

        /// <summary>
        /// Writes to the static SParameters under the viewer lock, so the setting is not tied to
        /// this control alone.
        /// </summary>
        public void SetRemoveMode(int removeMode)
        {
            lock (LockThis)
            {
                SParameters.SetRemoveMode(removeMode);
            }
        }

        /// <summary>
        /// Also sets the never-see screen pixel value to 10 on every call, then requests a redraw
        /// outside the lock.
        /// </summary>
        public void SetRemoveSize(int removeSize)
        {
            lock (LockThis)
            {
                SParameters.SetRemoveSize(removeSize);
                SParameters.SetNeverSeeScreenPixel(10);
            }
            Refresh();
        }

        public Viewer GetNViewer()
        {
            return _nViewer;
        }

        /// <summary>
        /// Changes how single-point drags are interpreted, TOUCH_ROTATE by default; multi-point
        /// moves always pass 0.
        /// </summary>
        public void SetOperaType(int operaType)
        {
            _operaType = operaType;
            Refresh();
        }

        /// <summary>
        /// Pick filters passed to every hover and click pick; InitViewer sets them to 2 and 0.
        /// </summary>
        public int PickShapeType { get; set; }
        public int PickGeoType { get; set; }

        /// <summary>
        /// The viewer fills the caller's objects in place; with no viewer they are left unchanged.
        /// </summary>
        public void GetCameraStates(Vector3 position, Quaternion rotation, Vector3 zoom)
        {
            if (_nViewer != null)
                _nViewer.GetCameraState(position, rotation, zoom);
        }

        /// <summary>
        /// Refresh runs even when there is no viewer.
        /// </summary>
        public void SetCameraState(Vector3 position, Quaternion rotation, Vector3 zoom, bool bPlayAnimation)
        {
            if (_nViewer != null)
                _nViewer.SetCameraState(position, rotation, zoom, bPlayAnimation);
            Refresh();
        }

        public delegate void GUICBDelegate(string msg);
        public event GUICBDelegate GUIEvent;

        /// <summary>
        /// Converts the native message pointer with PtrToStringAnsi, which reads up to the first
        /// null byte; msgSize is not used. Nothing is converted when no GUIEvent handler is
        /// attached.
        /// </summary>
        private void GUICBFunction(IntPtr pMSG, int msgSize)
        {
            if (GUIEvent != null)
            {
                string msg = Marshal.PtrToStringAnsi(pMSG);
                GUIEvent(msg);
            }
        }

        /// <summary>
        /// Returns true whether or not a viewer exists to run the command.
        /// </summary>
        public bool ExecuteGUICmd(string cmd)
        {
            if (_nViewer != null)
                _nViewer.ExecuteGUICmd(cmd);
            return true;
        }

        /// <summary>
        /// Callback delegates held in fields as long as the control lives, since native code keeps
        /// pointers to them.
        /// </summary>
        private CLIGUICB guiCB;
        private CLIRefreshCB refreshCB;
        /// <summary>
        /// Registers each callback at most once; on repeated calls the existing delegates are kept.
        /// </summary>
        private void InitNativeCB()
        {
            if (guiCB == null)
            {
                guiCB = new CLIGUICB(GUICBFunction);
                GC.KeepAlive(guiCB);
                GetNViewer().SetGuiCB(guiCB);
            }
            if (refreshCB == null)
            {
                refreshCB = new CLIRefreshCB(Rrfresh);
                _nViewer.SetRefreshCB(_nViewer, refreshCB);
                GC.KeepAlive(refreshCB);
            }
        }
        #endregion
    }
}
