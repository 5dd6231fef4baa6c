/*
 * Declares integer enumerations for shape kinds, model view kinds, view usage categories, face
 * types and geometric attribute types. Members are listed out of numeric order, so each member is
 * identified by its explicit value, not by its position.
 */
using System.Diagnostics.CodeAnalysis;

using System.Security.Permissions;
using SyriNex;

namespace M3DCLI
{
    /// <summary>
    /// Values fall into bands. Measurements sit at 50 to 54, notes at 200 to 205, handles at 300 to
    /// 303, and virtual groups and scan data at 501 and 502. Coordinate kinds take negative values.
    /// </summary>
    public enum ShapeType
    {
        SHAPE_SCANNINGBODY = 502,       //扫面数据
        VIRTUAL_GROUP = 501,            //虚拟节点
        SHAPE_ANNOTATION = 205,     //注释
        SHAPE_MEASURE_DIAMETRE = 54,       //测量直径      
        SHAPE_NOTCONTAIN_IMAGEMODEL = 404,
        SHAPE_THREED_GESTURE_NOTE = 204,  //三维批注手势
        SHAPE_SEQUENCE_NUMBER_NOTE = 203, //序号笔记
        SHAPE_VOICE_NOTE = 201, //语音笔记
        SHAPE_TEXT_NOTE = 202, //文本笔记
        SHAPE_NOTE_BASE = 200, //笔记
        SHAPE_POINT_HANDLE = 301,
        SHAPE_PLANE_HANDLE = 302,
        SHAPE_MEASURE_PROPERTY = 53, //形状特征测量
        SHAPE_MEASURE_ANGLE = 52,
        SHAPE_MEASURE_DISTANCE = 51, //点点距离测量
        SHAPE_MEASURE_BASE = 50,

        SHAPE_HANDLE = 300,
        SHAPE_NOTE = 5,
        SHAPE_MODEL = 4,    //图元
        SHAPE_FACE = 2,     //线框面
        SHAPE_EDGE = 1,     //线框边
        SHAPE_BODY = 3,     //线框体
        SHAPE_POINT = 0,     //点

        SHAPE_FEATURE_COORDINATE = -2,
        SHAPE_COORDINATE = -1,

        SHAPE_BASE = 1000,


        SHAPE_AXIS_HANDLE = 303,
        SHAPE_GEOMETRY = 14,
        /// <summary>
        /// Curve kinds occupy 6 to 12, between the basic topology values 0 to 5 and SHAPE_GEOMETRY
        /// at 14.
        /// </summary>
        CURVE_UNKNOWN = 6,
        CURVE_POLYLINE = 7,
        CURVE_PARABOLA = 12,
        CURVE_NURBSCURVE = 10,
        CURVE_LINE = 9,
        CURVE_HYPERBOLA = 11,
        CURVE_ELLIPSE = 8,

    }

    public enum SModelViewType
    {
        UserView = 2,
        OrignalView = 1,
        DefaultView = 0,
        Undefine = -1,
    }

    public enum FaceTypeEnum
    {

        M3D_FACE_TYPE_REVOLUTION_CYLINDER_CONICAL = 7,
        M3D_FACE_TYPE_TOROIDAL = 6,
        M3D_FACE_TYPE_SPHERE = 5,
        M3D_FACE_TYPE_CONICAL = 4,
        M3D_FACE_TYPE_CYLINDER = 3,
        M3D_FACE_TYPE_REVOLUTION = 2,
        M3D_FACE_TYPE_PLANE = 1,
        M3D_FACE_TYPE_UNKNOWN = 0
    }

    public enum SModelViewSvlUseType
    {
        VIEW_USAGE_USER_CLIPPLANE = 9,    //用户创建的剖切平面
        VIEW_USAGE_DEFAULT_VIEW = 8,    //默认视图
        VIEW_USAGE_PROE_USER_VIEW = 7,    //proe中的用户视图
        VIEW_USAGE_PROE_BASE_VIEW = 6,    //proe中的视图（标准视图）
        VIEW_USAGE_SV_OTHER_VIEW = 5,    //other视图
        VIEW_USAGE_SV_USER_CLIPVIEW = 4,    //用户剖视图
        VIEW_USAGE_SV_USER_VIEW = 3,    //用户视图
        VIEW_USAGE_SV_BASE_VIEW = 2,    //基准视图
        VIEW_USAGE_GENERAL_VIEW = 1,    //一般视图
        VIEW_USAGE_UNKNOWN = 0     //未知
    }

    /// <summary>
    /// GeoType matches FaceTypeEnum for values 1 to 6 but differs above that. Here 7 is a line,
    /// while in FaceTypeEnum 7 is a revolution-cylinder-conical face.
    /// </summary>
    public enum GeoType
    {
        M3D_GEOATTR_TYPE_REVOLUTIONFACE_CYLINDERFACE_CONICALFACE = 9,

        M3D_GEOATTR_TYPE_ELLIPSE = 8,
        M3D_GEOATTR_TYPE_LINE = 7,
        M3D_GEOATTR_TYPE_TOROIDALFACE = 6,
        M3D_GEOATTR_TYPE_SPHEREFACE = 5,

        M3D_GEOATTR_TYPE_CONICALFACE = 4,
        M3D_GEOATTR_TYPE_CYLINDERFACE = 3,
        M3D_GEOATTR_TYPE_REVOLUTIONFACE = 2,
        M3D_GEOATTR_TYPE_PLANEFACE = 1,
        M3D_GEOATTR_TYPE_UNKNOWN = 0
    }
}
