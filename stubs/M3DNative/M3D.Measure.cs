/*
 * Stands in for the native engine's measures, notes and annotations and its model reduction and
 * merge processes (M3D.Measure, Note, Annotation, Reduction, MergeProcess, GlueObj) as 012_M3DCLI
 * calls them. Nothing is measured, reduced or merged and no measure is created: getters return the
 * value last set through their setter, or zero, false or null.
 */
using System;

public static unsafe partial class M3D
{
    public struct Measure
    {
        public ulong m_createID;
    }

    public struct Note { }

    public struct Annotation
    {
        public bool m_bStub;
        public bool m_bEnvelope;
        public bool m_bLeaderLine;
        public bool m_bFixed;
        public float m_fWidth;
        public int m_iType;
        public ulong m_createID;
        public Color m_frameColor;
    }

    public struct Reduction { }
    public struct MergeProcess { }
    public struct GlueObj { }
}

public abstract unsafe partial class NativeModule
{
    // Measure
    public static M3D.Measure* Measure_CreateMeasure3D(int measureType, M3D.Model* modelHandle) { return null; }
    public static M3D.Measure* Measure_CreateMeasureAngle(int firstShape, int secondShape, int firstAnchorShape, int secondAnchorShape, int measureType, M3D.Model* modelHandle) { return null; }
    public static M3D.Measure* Measure_CreateMeasureDiameter(int shape, int measureType, M3D.Model* modelHandle) { return null; }
    public static M3D.Measure* Measure_CreateMeasureDistance(int firstShape, int secondShape, int measureType, M3D.Model* modelHandle) { return null; }
    public static M3D.Measure* Measure_CreateMeasureDistanceEx(M3D.Model* modelHandle, int firstShape, int secondShape, int firstAnchorShape, int secondAnchorShape, int measureType) { return null; }
    public static ulong Measure_GetCreateID(M3D.Measure* self) { return self->m_createID; }
    public static void Measure_SetCreateID(M3D.Measure* self, ulong createID) { self->m_createID = createID; }

    // Annotation
    public static bool dza(M3D.Annotation* self) { return self->m_bStub; }
    public static void dzb(M3D.Annotation* self, bool value) { self->m_bStub = value; }
    public static bool dzc(M3D.Annotation* self) { return self->m_bEnvelope; }
    public static void dzd(M3D.Annotation* self, bool value) { self->m_bEnvelope = value; }
    public static bool dze(M3D.Annotation* self) { return self->m_bLeaderLine; }
    public static void dzf(M3D.Annotation* self, bool value) { self->m_bLeaderLine = value; }
    public static bool dzg(M3D.Annotation* self) { return self->m_bFixed; }
    public static void dzh(M3D.Annotation* self, bool value) { self->m_bFixed = value; }
    public static float dyq(M3D.Annotation* self, float gap, M3D.SceneManager* sceneManager) { return 0; }
    public static void dzi(M3D.Annotation* self, float width) { self->m_fWidth = width; }
    public static M3D.Color* dzl(M3D.Annotation* self) { return &self->m_frameColor; }
    public static ulong dzm(M3D.Annotation* self) { return self->m_createID; }
    public static void dzn(M3D.Annotation* self, ulong createID) { self->m_createID = createID; }
    public static void dzo(M3D.Annotation* self, int type) { self->m_iType = type; }
    public static int dyr(M3D.Vector2* pos, int shapeId, M3D.SceneManager* sceneManager) { return 0; }

    // Reduction, MergeProcess
    public static void Reduction_Clear(M3D.Reduction* self) { }
    public static int Reduction_GetReductionStep(M3D.Reduction* self) { return 0; }
    public static void edh(M3D.Reduction* self) { }
    public static M3D.MergeProcess* MergeProcess_Construct(M3D.MergeProcess* self) { return self; }
    public static void MergeProcess_EndMerge(M3D.MergeProcess* self) { }
    public static int MergeProcess_GetMergeStep(M3D.MergeProcess* self) { return 0; }
    public static void eft(M3D.MergeProcess* self) { }
}
