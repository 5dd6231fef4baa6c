/*
 * Plain data types for scene items: annotations, hotspots (views), and the geometry primitives
 * point, line, polyline and curve. Constructors fill in defaults, and the geometry subclasses
 * share Size, Name, Style and Color from a common base. The list members Camera and Points start
 * as null. They are created on the first call to the matching add method, so readers must handle
 * null when nothing was added. Both lists are untyped ArrayLists, so callers cast each element
 * when reading.
 */
using System.Collections;
using SyriNex;

namespace MIROVIA.SViewDesigner.Frame
{
    /// <summary>
    /// 场景批注（模型）基类
    /// </summary>
    public class SActionAnnotation
    {
        /// <summary>
        /// 批注（模型）类型 - (0:普通批注；1：装配柱状图；2:构件柱状图；3：饼状图；4：折线图)
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 批注内容
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// 是否有引导线
        /// </summary>
        public bool LeaderLine { get; set; }

        /// <summary>
        /// 是否包络
        /// </summary>
        public bool Envelope { get; set; }

        /// <summary>
        /// 是否有桩位
        /// </summary>
        public bool Stub { get; set; }

        /// <summary>
        /// 是否固定
        /// </summary>
        public bool Fixed { get; set; }

        /// <summary>
        /// 框线颜色
        /// </summary>
        public Color FrameColor { get; set; }

        /// <summary>
        /// 填充颜色
        /// </summary>
        public Color FillColor { get; set; }

        /// <summary>
        /// 批注位置
        /// </summary>
        public Vector3 AnnotationPos { get; set; }

        /// <summary>
        /// 中心调节点位置
        /// </summary>
        public Vector3 CenterPos { get; set; }

        /// <summary>
        /// 牌示板大小
        /// </summary>
        public Vector2 BroadPos { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public SActionAnnotation()
        {
            // Type 0 selects the plain annotation among the kinds listed for Type. Text starts as
            // an empty string rather than null.
            Type = 0;
            Text = "";

            // All four display switches default to on, so a new annotation has a leader line, an
            // envelope and a stub, and is fixed until a caller turns these off.
            LeaderLine = true;
            Envelope = true;
            Stub = true;
            Fixed = true;

            // The frame defaults to opaque black (red, green and blue 0, alpha 1), and the fill
            // below to opaque white. Channels are on a 0 to 1 scale.
            FrameColor = new Color();
            FrameColor.m_r = 0.0f;
            FrameColor.m_g = 0.0f;
            FrameColor.m_b = 0.0f;
            FrameColor.m_a = 1.0f;

            FillColor = new Color();
            FillColor.m_r = 1.0f;
            FillColor.m_g = 1.0f;
            FillColor.m_b = 1.0f;
            FillColor.m_a = 1.0f;

            // Each annotation gets its own new vector instances for its positions and board size,
            // so no two annotations share a position object.
            AnnotationPos = new Vector3();
            AnnotationPos.m_x = 0.0f;
            AnnotationPos.m_y = 0.0f;
            AnnotationPos.m_z = 0.0f;

            CenterPos = new Vector3();
            CenterPos.m_x = 0.0f;
            CenterPos.m_x = 0.0f;
            CenterPos.m_x = 0.0f;

            BroadPos = new Vector2();
            BroadPos.m_x = 0.0f;
            BroadPos.m_y = 0.0f;
        }
    }

    /// <summary>
    /// 场景热点（视图）基类
    /// </summary>
    public class SActionHotspot
    {
        /// <summary>
        /// 视图名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// 视图描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// ID
        /// </summary>
        public int ModelViewID { get; set; }

        /// <summary>
        /// 动画过程ID
        /// </summary>
        public int AnimationProcessID { get; set; }

        /// <summary>
        /// 动画步骤ID
        /// </summary>
        public int AnimationStepID { get; set; }

        /// <summary>
        /// The constructor sets this to an empty string, so a new hotspot starts with no sound file
        /// name rather than null.
        /// </summary>
        public string VoiceFileName { get; set; }

        /// <summary>
        /// 视图位置
        /// </summary>
        public Vector3 Position { get; set; }

        /// <summary>
        /// 摄像机参数
        /// </summary>
        public ArrayList Camera;

        /// <summary>
        /// 摄像机投影类型
        /// </summary>
        public int CameraProjectType { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public SActionHotspot()
        {
            Name = "Default";
            Visible = true;
            Description = "";

            // The IDs start at -1 rather than 0, so an unset ID can be told apart from a real ID
            // of 0.
            ModelViewID = -1;
            AnimationProcessID = -1;
            AnimationStepID = -1;

            VoiceFileName = "";

            // Position starts null, and Camera is not set here, so both stay null until assigned.
            // Readers must null-check them.
            Position = null;
            CameraProjectType = 0;
        }

        /// <summary>
        /// 增加单个摄像机参数
        /// </summary>
        /// <param name="cameraEle"></param>
        public void AddCameraElement(float cameraEle)
        {
            // The list is created only on the first call, and each call appends one boxed float in
            // call order. For example, calls with 1, 2 and 3 give [1f, 2f, 3f], so callers must
            // add camera parameters in the order readers expect.
            if (null == Camera)
            {
                Camera = new ArrayList();
            }
            Camera.Add(cameraEle);
        }
    }

    /// <summary>
    /// 场景图元（几何）基类
    /// </summary>
    public class SActionGeometryData
    {
        /// <summary>
        /// 尺寸
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 样式
        /// </summary>
        public int Style { get; set; }

        /// <summary>
        /// 颜色
        /// </summary>
        public Color Color { get; set; }

        /// <summary>
        /// These defaults apply to every subclass. Name is "DefaultPoint" even for lines, polylines
        /// and curves, because none of them override it. Size is 5, Style is 0, and Color is null
        /// until a caller sets it.
        /// </summary>
        public SActionGeometryData()
        {
            Name = "DefaultPoint";
            Style = 0;
            Size = 5;
            Color = null;
        }
    }

    /// <summary>
    /// 点（图元）类
    /// </summary>
    public class SActionPoint : SActionGeometryData
    {
        public Vector3 Position { get; set; }  //当前场景图元点位置

        public SActionPoint()
        {
            // Position is null until set, so a new point has no location.
            Position = null;
        }
    }

    /// <summary>
    /// 线（图元）类
    /// </summary>
    public class SActionLine : SActionGeometryData
    {
        public Vector3 StartPos { get; set; }  //场景图元单一线段图元起始位置

        public Vector3 EndPos { get; set; }    //场景图元单一线段图元终止位置

        public SActionLine()
        {
            // Both endpoints start null, and the segment is usable only once both are assigned.
            StartPos = null;
            EndPos = null;
        }
    }

    /// <summary>
    /// 多段线（图元）类
    /// </summary>
    public class SActionPolyline : SActionGeometryData
    {
        public ArrayList Points { get; set; }  //场景多段线图元多个点集合

        public SActionPolyline()
        {
            Points = null;
        }

        /// <summary>
        /// The list is created on the first call, and vertices keep the order of the calls. Points
        /// stays null if nothing was ever added.
        /// </summary>
        public void AddPoint(Vector3 point)
        {
            if (null == Points)
            {
                Points = new ArrayList();
            }
            Points.Add(point);
        }
    }

    /// <summary>
    /// 曲线（图元）类
    /// </summary>
    public class SActionCurve : SActionGeometryData
    {
        public ArrayList Points { get; set; }  //场景曲线图元多个点集合

        public SActionCurve()
        {
            Points = null;
        }

        /// <summary>
        /// Points are stored exactly as in the polyline class. Only the class type tells a curve's
        /// point set from a polyline's.
        /// </summary>
        public void AddPoint(Vector3 point)
        {
            if (null == Points)
            {
                Points = new ArrayList();
            }
            Points.Add(point);
        }
    }
}
