/*
 * Stands in for the native engine's measures, notes and annotations and its model reduction and
 * merge processes (M3D.Measure, Note, Annotation, Reduction, MergeProcess, Envelope, GlueObj) as M3DCLI
 * calls them. Nothing is measured, reduced or merged and no measure or note is created: getters
 * return the value last set through their setter, or zero, false or null. An annotation its wrapper
 * makes itself (a reader filling one) keeps what is set on it; the view takes none.
 */
using System;

public static unsafe partial class M3D
{
    public unsafe struct Measure
    {
        public ulong m_createID;
        public sbyte* m_text;
        public Vector3 m_textPosition;
    }

    public struct Note { }

    public struct Annotation
    {
        public Shape m_shape;
        public bool m_bStub;
        public bool m_bEnvelope;
        public bool m_bLeaderLine;
        public bool m_bFixed;
        public float m_fWidth;
        public int m_iType;
        public ulong m_createID;
        public Color m_frameColor;
        public Color m_fillColor;
        public Vector3 m_annotationPos;
        public Vector3 m_centerPos;
        public Vector2 m_broadPos;
    }

    public struct Reduction { }
    public struct MergeProcess { }
    public struct Envelope { }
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
    public static bool Measure_Complete(M3D.Measure* self, float anchorX, float anchorY, M3D.Model* modelHandle) { return false; }
    public static void Measure_AddImageBoard(M3D.Measure* self, sbyte* text, ulong position)
    {
        NativeHeap.SetString(ref self->m_text, text);
        if (position != 0) { self->m_textPosition = *(M3D.Vector3*)position; }
    }
    public static sbyte* Measure_GetValue(M3D.Measure* self) { return self->m_text; }
    public static M3D.Vector3* Measure_GetTextPosition(M3D.Measure* self) { return &self->m_textPosition; }
    public static void Measure_AddLine(M3D.Measure* self, M3D.Line3D* line) { }
    public static void Measure_AddPoint(M3D.Measure* self, M3D.Point* point) { }

    // Note: no note is made (the engine builds them from its scene)
    public static M3D.Note* Note_CreateTextNote(M3D.Model* modelHandle, int shapeId, float anchorX, float anchorY, sbyte* text, bool ownCreate) { return null; }
    public static M3D.Note* Note_CreateSequenceNumberNote(M3D.Model* modelHandle, int shapeId, float anchorX, float anchorY, sbyte* text) { return null; }
    public static M3D.Note* Note_CreateVoiceNote(M3D.Model* modelHandle, float anchorX, float anchorY) { return null; }
    public static M3D.Note* Note_CreateGestureNote(M3D.Model* modelHandle, sbyte** points, ulong* colors, int* widths, int count) { return null; }
    public static M3D.Note* Note_CreateFromXML(M3D.Model* modelHandle, sbyte* xml, int noteType) { return null; }
    public static sbyte* Note_GetXmlValue(M3D.Note* self) { return null; }
    public static void Note_SetVoiceFile(M3D.Note* self, sbyte* voiceFile) { }

    // Annotation
    public static bool Annotation_GetHaveStub(M3D.Annotation* self) { return self->m_bStub; }
    public static void Annotation_SetHaveStub(M3D.Annotation* self, bool value) { self->m_bStub = value; }
    public static bool Annotation_GetHaveEnvelope(M3D.Annotation* self) { return self->m_bEnvelope; }
    public static void Annotation_SetHaveEnvelope(M3D.Annotation* self, bool value) { self->m_bEnvelope = value; }
    public static bool Annotation_GetHaveLeaderLine(M3D.Annotation* self) { return self->m_bLeaderLine; }
    public static void Annotation_SetHaveLeaderLine(M3D.Annotation* self, bool value) { self->m_bLeaderLine = value; }
    public static bool Annotation_GetFixed(M3D.Annotation* self) { return self->m_bFixed; }
    public static void Annotation_SetFixed(M3D.Annotation* self, bool value) { self->m_bFixed = value; }
    public static float dyq(M3D.Annotation* self, float gap, M3D.SceneManager* sceneManager) { return 0; }
    public static void Annotation_SetWidth(M3D.Annotation* self, float width) { self->m_fWidth = width; }
    public static M3D.Color* Annotation_GetFrameColor(M3D.Annotation* self) { return &self->m_frameColor; }
    public static ulong Annotation_GetCreateID(M3D.Annotation* self) { return self->m_createID; }
    public static void Annotation_SetCreateID(M3D.Annotation* self, ulong createID) { self->m_createID = createID; }
    public static void Annotation_SetType(M3D.Annotation* self, int type) { self->m_iType = type; }
    public static int dyr(M3D.Vector2* pos, int shapeId, M3D.SceneManager* sceneManager) { return 0; }
    // Annotation_Create builds none; Annotation_Construct readies one its wrapper made on a
    // zero-filled block, which keeps what is set on it. The view takes no annotation.
    public static M3D.Annotation* Annotation_Create(M3D.Model* modelHandle, int shapeId, float firstX, float firstY, float secondX, float secondY, float thirdX, float thirdY, sbyte* text, int type) { return null; }
    public static M3D.Annotation* Annotation_Construct(M3D.Annotation* self) { return self; }
    public static bool Viewer_ModifyAnnotation(SVIEW.View* view, M3D.Annotation* annotation, sbyte* text) { return false; }
    public static bool Viewer_ModifyAnnotationInfo(SVIEW.View* view, M3D.Annotation* annotation, sbyte* text) { return false; }
    public static void Annotation_SetFrameColor(M3D.Annotation* self, ulong color) { self->m_frameColor = *(M3D.Color*)color; }
    public static M3D.Color* Annotation_GetFillColor(M3D.Annotation* self) { return &self->m_fillColor; }
    public static void Annotation_SetFillColor(M3D.Annotation* self, ulong color) { self->m_fillColor = *(M3D.Color*)color; }
    public static M3D.Vector3* Annotation_GetAnnotationPos(M3D.Annotation* self) { return &self->m_annotationPos; }
    public static void Annotation_SetAnnotationPos(M3D.Annotation* self, ulong pos) { self->m_annotationPos = *(M3D.Vector3*)pos; }
    public static M3D.Vector3* Annotation_GetCenterPos(M3D.Annotation* self) { return &self->m_centerPos; }
    public static void Annotation_SetCenterPos(M3D.Annotation* self, ulong pos) { self->m_centerPos = *(M3D.Vector3*)pos; }
    public static M3D.Vector2* Annotation_GetBroadPos(M3D.Annotation* self) { return &self->m_broadPos; }
    public static void Annotation_SetBroadPos(M3D.Annotation* self, ulong pos) { self->m_broadPos = *(M3D.Vector2*)pos; }

    // Reduction, MergeProcess
    public static void Reduction_Clear(M3D.Reduction* self) { }
    public static int Reduction_GetReductionStep(M3D.Reduction* self) { return 0; }
    public static void ReductionDestructor(M3D.Reduction* self) { }
    public static M3D.MergeProcess* MergeProcess_Construct(M3D.MergeProcess* self) { return self; }
    public static void MergeProcess_EndMerge(M3D.MergeProcess* self) { }
    public static int MergeProcess_GetMergeStep(M3D.MergeProcess* self) { return 0; }
    public static void MergeProcessDestructor(M3D.MergeProcess* self) { }
    public static M3D.Reduction* Reduction_Construct(M3D.Reduction* self) { return self; }
    public static bool Reduction_ReductionByMesh(M3D.Reduction* self, M3D.Model** models, int count, float resolution) { return false; }
    public static M3D.Model* MergeProcess_MergeModels(M3D.MergeProcess* self, SVIEW.View* view, M3D.Model** models, int count, int mergeType, int eliminateType, sbyte* name, bool option) { return null; }
    public static int MergeProcess_MergeModelsByAssembly(M3D.MergeProcess* self, SVIEW.View* view, M3D.Model** models, int count, int mergeType, int eliminateType) { return 0; }
    public static int MergeProcess_SeparateModels(M3D.MergeProcess* self, SVIEW.View* view, M3D.Model** models, int count) { return 0; }
    public static M3D.Model* MergeProcess_GetResultModel(M3D.MergeProcess* self, int index) { return null; }
    public static bool MergeProcess_MergeFaces(M3D.MergeProcess* self, SVIEW.View* view, M3D.Model** models, int count, int eliminateType) { return false; }

    // Envelope (wraps a model's outside into one shell model)
    public static M3D.Envelope* Envelope_Construct(M3D.Envelope* self) { return self; }
    public static bool Envelope_MakeEnvelope(M3D.Envelope* self, SVIEW.View* view, M3D.Model* model, bool rmvInner, bool rmvLittle, float percent) { return false; }
    public static int Envelope_GetStep(M3D.Envelope* self) { return 0; }
    public static void Envelope_Clear(M3D.Envelope* self) { }
}
