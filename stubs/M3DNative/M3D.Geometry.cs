/*
 * Stands in for the native engine's math and geometry types (M3D.Vector2, Vector3, Color,
 * Matrix3x4, String, vertex and decal records, 2D shapes, points, lines, curves and the scene's
 * geometry group) and the geometry group functions that 012_M3DCLI calls. Layouts follow the
 * offsets the wrappers read; nothing is computed and the group holds nothing.
 */
using System;
using System.Runtime.InteropServices;

public static unsafe partial class M3D
{
    public struct Vector2 { public float m_x; public float m_y; }
    public struct Vector3 { public float m_x; public float m_y; public float m_z; }
    public struct Color { public float m_r; public float m_g; public float m_b; public float m_a; }
    public struct Matrix3x4 { public fixed float m_data[12]; }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct String { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct VtxPnt { }
    public struct Decal { }
    public struct Shape2D { }
    public struct Point { }
    public struct Line3D { }
    public struct CurveLine { }
    public struct GeometryGroup { }
}

public abstract unsafe partial class NativeModule
{
    // The matrix's twelve floats.
    public static float* eis(M3D.Matrix3x4* self) { return (float*)self; }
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
}
