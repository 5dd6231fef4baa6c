/*
 * The window of active (quad-buffered) stereo display. SViewControl opens it over the view when
 * stereo mode 2 is chosen and draws the viewer into it through M3dDrawEvent, whose OpenGL object
 * carries the ST_ACTIVE stereo type that the viewer renders both eyes with. The window has its own
 * OpenGL context on its handle; DoRender makes it current, raises the event and swaps the buffers,
 * either when the owner calls it (RenderTrigger.Manual) or on a 10 ms timer (TimerBased). Resizing
 * the window resizes the context and the viewer.
 */
using System;
using System.Windows.Forms;
using M3DCLI;
using MIROVIA.SView.Base.Version;
using SharpGL;

namespace MIROVIA.SView.Base
{
    /// <summary>
    /// 渲染触发方式
    /// </summary>
    public enum RenderTrigger
    {
        /// <summary>
        /// 定时渲染
        /// </summary>
        TimerBased,
        /// <summary>
        /// 由调用者调用 DoRender
        /// </summary>
        Manual
    }

    public class ActiveStereoFrm : Form
    {
        private readonly Viewer _viewer;
        private readonly OpenGL _gl = new OpenGL();
        private readonly Timer _timer = new Timer();
        private RenderTrigger _renderTrigger = RenderTrigger.TimerBased;
        private bool _glCreated;

        public event OpenGLEventHandler M3dDrawEvent;

        public ActiveStereoFrm(Viewer viewer)
        {
            _viewer = viewer;
            FormBorderStyle = FormBorderStyle.None;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.Opaque, true);
            _timer.Interval = 10;
            _timer.Tick += delegate { DoRender(); };
        }

        public RenderTrigger RenderTrigger
        {
            get { return _renderTrigger; }
            set
            {
                _renderTrigger = value;
                _timer.Enabled = _glCreated && _renderTrigger == RenderTrigger.TimerBased;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            _glCreated = _gl.Create(OpenGLVersion.OpenGL2_1, RenderContextType.NativeWindow, ClientSize.Width, ClientSize.Height, 32, Handle, OpenGL.StereoTypeEM.ST_ACTIVE);
            _timer.Enabled = _glCreated && _renderTrigger == RenderTrigger.TimerBased;
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            if (_glCreated)
            {
                _gl.SetDimensions(ClientSize.Width, ClientSize.Height);
                _viewer.RendererResize(ClientSize.Width, ClientSize.Height);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            DoRender();
        }

        /// <summary>
        /// 绘制一帧
        /// </summary>
        public void DoRender()
        {
            if (!_glCreated)
            {
                return;
            }
            _gl.MakeCurrent();
            OpenGLEventHandler handler = M3dDrawEvent;
            if (handler != null)
            {
                handler(this, new OpenGLEventArgs(_gl));
            }
            _gl.Blit(IntPtr.Zero);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _timer.Stop();
            if (_gl.RenderContextProvider != null)
            {
                _gl.RenderContextProvider.Destroy();
            }
            _glCreated = false;
            base.OnFormClosed(e);
        }
    }
}
