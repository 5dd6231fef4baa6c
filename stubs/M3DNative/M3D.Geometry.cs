/*
 * Stands in for the native engine's math and geometry types (M3D.Vector2, Vector3, Quaternion,
 * Color, Matrix3x4, String, vertex and decal records, 2D shapes, points, lines, curves and the
 * scene's geometry group) and the geometry functions that M3DCLI calls. Layouts follow the
 * offsets the wrappers read; points, lines and curves (which begin with the shape's flags) keep
 * what is set on them, nothing is computed (a curve has no path, no pipe is built) and the group
 * holds nothing.
 */
using System;
using System.Runtime.InteropServices;

public static unsafe partial class M3D
{
    public struct Vector2 { public float m_x; public float m_y; }
    public struct Vector3 { public float m_x; public float m_y; public float m_z; }
    public struct Quaternion { public float m_w; public float m_x; public float m_y; public float m_z; }
    public struct Color { public float m_r; public float m_g; public float m_b; public float m_a; }
    public struct Matrix3x4 { public fixed float m_data[12]; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct String { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct VtxPnt { }
    public struct Decal { }
    public struct Shape2D { }
    public struct Point
    {
        public Shape m_shape;
        public ulong m_id;
        public Color m_color;
        public Vector3 m_point;
        public float m_fSize;
        public int m_iStyle;
        public int m_iDrawType;
    }

    public struct Line3D
    {
        public Shape m_shape;
        public ulong m_id;
        public Color m_color;
        public Vector3 m_start;
        public Vector3 m_end;
        public int m_iStyle;
        public float m_fWidth;
        public bool m_bShowPoint;
        public int m_iSelectIndex;
    }

    public struct CurveLine
    {
        public Shape m_shape;
        public ulong m_id;
        public int m_iCurveType;
        public Color m_color;
        public int m_iLineStyle;
        public float m_fWidth;
        public bool m_bShowPoint;
        public int m_iSelectIndex;
        public bool m_bEditControlPoint;
    }
    public struct GeometryGroup { }
}

public abstract unsafe partial class NativeModule
{
    // The matrix's twelve floats.
    public static float* Matrix3x4_Data(M3D.Matrix3x4* self) { return (float*)self; }

    // Point, Line3D, CurveLine: made by their wrappers on a block from NativeHeap.New (zero-filled)
    public static M3D.Point* Point_Construct(M3D.Point* self) { return self; }
    public static void Point_SetID(M3D.Point* self, ulong id) { self->m_id = id; }
    public static M3D.Vector3* Point_GetPoint(M3D.Point* self) { return &self->m_point; }
    public static void Point_SetPoint(M3D.Point* self, ulong point) { self->m_point = *(M3D.Vector3*)point; }
    public static float Point_GetSize(M3D.Point* self) { return self->m_fSize; }
    public static void Point_SetSize(M3D.Point* self, float size) { self->m_fSize = size; }
    public static int Point_GetStyle(M3D.Point* self) { return self->m_iStyle; }
    public static void Point_SetStyle(M3D.Point* self, int style) { self->m_iStyle = style; }
    public static int Point_GetDrawType(M3D.Point* self) { return self->m_iDrawType; }
    public static void Point_SetDrawType(M3D.Point* self, int drawType) { self->m_iDrawType = drawType; }
    public static M3D.Color* Point_GetColor(M3D.Point* self) { return &self->m_color; }
    public static void Point_SetColor(M3D.Point* self, ulong color) { self->m_color = *(M3D.Color*)color; }

    public static M3D.Line3D* Line3D_Construct(M3D.Line3D* self) { self->m_iSelectIndex = -1; return self; }
    public static void Line3D_SetID(M3D.Line3D* self, ulong id) { self->m_id = id; }
    public static M3D.Vector3* Line3D_GetStartPoint(M3D.Line3D* self) { return &self->m_start; }
    public static void Line3D_SetStartPoint(M3D.Line3D* self, ulong point) { self->m_start = *(M3D.Vector3*)point; }
    public static M3D.Vector3* Line3D_GetEndPoint(M3D.Line3D* self) { return &self->m_end; }
    public static void Line3D_SetEndPoint(M3D.Line3D* self, ulong point) { self->m_end = *(M3D.Vector3*)point; }
    public static int Line3D_GetStyle(M3D.Line3D* self) { return self->m_iStyle; }
    public static void Line3D_SetStyle(M3D.Line3D* self, int style) { self->m_iStyle = style; }
    public static float Line3D_GetWidth(M3D.Line3D* self) { return self->m_fWidth; }
    public static void Line3D_SetWidth(M3D.Line3D* self, float width) { self->m_fWidth = width; }
    public static void Line3D_SetShowPoint(M3D.Line3D* self, bool show) { self->m_bShowPoint = show; }
    public static M3D.Color* Line3D_GetColor(M3D.Line3D* self) { return &self->m_color; }
    public static void Line3D_SetColor(M3D.Line3D* self, ulong color) { self->m_color = *(M3D.Color*)color; }

    public static M3D.CurveLine* CurveLine_Construct(M3D.CurveLine* self, int curveType) { self->m_iCurveType = curveType; self->m_iSelectIndex = -1; return self; }
    public static void CurveLine_SetID(M3D.CurveLine* self, ulong id) { self->m_id = id; }
    public static void CurveLine_MakeCurve(M3D.CurveLine* self, float* points, int count) { }
    public static int CurveLine_GetPathPointCount(M3D.CurveLine* self) { return 0; }
    public static M3D.Vector3* CurveLine_GetPathPoint(M3D.CurveLine* self, int index) { return null; }
    public static int CurveLine_GetLineStyle(M3D.CurveLine* self) { return self->m_iLineStyle; }
    public static float CurveLine_GetWidth(M3D.CurveLine* self) { return self->m_fWidth; }
    public static void CurveLine_SetWidth(M3D.CurveLine* self, float width) { self->m_fWidth = width; }
    public static void CurveLine_SetShowPoint(M3D.CurveLine* self, bool show) { self->m_bShowPoint = show; }
    public static M3D.Color* CurveLine_GetColor(M3D.CurveLine* self) { return &self->m_color; }
    public static void CurveLine_SetColor(M3D.CurveLine* self, ulong color) { self->m_color = *(M3D.Color*)color; }
    public static void CurveLine_SetLineStyle(M3D.CurveLine* self, int style) { self->m_iLineStyle = style; }

    // The control point (curve) or end point (line, 0 start, 1 end) the engine's pick selected; -1 none.
    // The stand-in picks nothing, so the index stays as last set.
    public static int Line3D_GetSelectIndex(M3D.Line3D* self) { return self->m_iSelectIndex; }
    public static int CurveLine_GetSelectIndex(M3D.CurveLine* self) { return self->m_iSelectIndex; }
    public static void CurveLine_SetSelectIndex(M3D.CurveLine* self, int index) { self->m_iSelectIndex = index; }
    public static void CurveLine_SetEditControlPoint(M3D.CurveLine* self, bool edit) { self->m_bEditControlPoint = edit; }

    // Drawn in front of the models (no depth test); the stand-in draws nothing.
    public static void Shape_SetFrontAway(M3D.Shape* self, bool frontAway) { }
}

public static unsafe partial class M3DHelpMethod
{
    public static M3D.GeometryGroup* geometrygroup_GetManager(M3D.SceneManager* sceneManager) { return null; }
    public static void geometrygroup_addPoint(M3D.GeometryGroup* group, M3D.Point* point) { }
    public static M3D.Point* geometrygroup_findPoint(M3D.GeometryGroup* group, ulong id) { return null; }
    public static void geometrygroup_removePoint(M3D.GeometryGroup* group, M3D.Point* point) { }
    public static void geometrygroup_removeAllPoint(M3D.GeometryGroup* group) { }
    public static void geometrygroup_addLine(M3D.GeometryGroup* group, M3D.Line3D* line) { }
    public static M3D.Line3D* geometrygroup_findLine(M3D.GeometryGroup* group, ulong id) { return null; }
    public static void geometrygroup_removeLine(M3D.GeometryGroup* group, M3D.Line3D* line) { }
    public static void geometrygroup_removeAllLine(M3D.GeometryGroup* group) { }
    public static void geometrygroup_addCurveLine(M3D.GeometryGroup* group, M3D.CurveLine* curve) { }
    public static void geometrygroup_removeCurveLine(M3D.GeometryGroup* group, M3D.CurveLine* curve) { }
    public static void geometrygroup_removeAllCurveLine(M3D.GeometryGroup* group) { }
    public static void geometrygroup_addScanBody(M3D.GeometryGroup* group, M3D.Model* body) { }
    public static M3D.Model* geometrygroup_findScanBody(M3D.GeometryGroup* group, ulong id) { return null; }
    public static void geometrygroup_removeScanBody(M3D.GeometryGroup* group, M3D.Model* body) { }
    public static void geometrygroup_removeAllScanBody(M3D.GeometryGroup* group) { }
    public static void geometryGroup_removeAllData(M3D.GeometryGroup* group) { }

    // Scanned body: made by the geometry manager on a zero-filled model block; no pipe is built.
    public static M3D.Model* scanBody_Construct(M3D.Model* self) { return self; }
    public static void scanBody_makePipe(M3D.Model* body, float* points, int count, int pathType, float radius, double tolerance) { }
}
