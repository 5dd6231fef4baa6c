/*
 * Wraps native 3D measurement, mesh-reduction and model-merge objects for managed callers.
 * SMeasure holds a native measure pointer together with anchor, type, author, GUID and
 * creation-date data. The angle, diameter and distance subclasses first build a temporary native
 * measure from shape ids in CreateTempMeasure. CompleteMeasure then finishes it at the anchor and
 * calls Create, and Delete removes it from the viewer by id. SReduction and SMerge each build one
 * native process on first use and reuse it across calls. Each reports progress through a step
 * getter and frees its process in Clear or Dispose.
 */
using System;
using System.Collections;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using SyriNex;

namespace M3DCLI
{
	public partial class SMeasure : SViewShape, SShape, IDisposable
	{
		/// <summary>
		/// Native measure behind this wrapper, null until CreateMeasure, a CreateTempMeasure or
		/// SetNativeMeasureObj sets it. The ID, visibility, selection and create-ID calls check it
		/// and fall back to 0 or false when it is null.
		/// </summary>
		protected unsafe M3D.Measure* m_nativeMeasure;
		/// <summary>
		/// Only stored by SetNativeNoteObj and returned by GetNoteObj; nothing else in this class
		/// touches it.
		/// </summary>
		protected unsafe M3D.Note* m_nativeNote;
		/// <summary>
		/// Anchor coordinates that CompleteMeasure passes to Measure_Complete together with the
		/// model handle.
		/// </summary>
		private float m_anchorX;
		private float m_anchorY;
		/// <summary>
		/// Measure code, comparable with the MEASURE_TYPE_* values, that CreateMeasure and each
		/// subclass CreateTempMeasure pass to the native create call.
		/// </summary>
		private int m_measureType;
		private string m_guid;
		/// <summary>
		/// Creation stamp text, null until SetCreateDate runs; the base Create calls it, but the
		/// SMeasureDiametre override does not.
		/// </summary>
		private string m_dateString;
		private string m_author;
		
		/// <summary>
		/// These codes are static fields filled by the static constructor rather than const values,
		/// so they can be reassigned at run time and cannot appear in switch case labels.
		/// </summary>
		public static int MEASURE_TYPE_BASE;

		public static int MEASURE_TYPE_ERROR;

		public static int MEASURE_TYPE_PNT_PNT_DISTANCE;

		public static int MEASURE_TYPE_PNT_LINE_DISTANCE;

		public static int MEASURE_TYPE_PNT_FACE_DISTANCE;

		public static int MEASURE_TYPE_LINE_LINE_DISTANCE;

		public static int MEASURE_TYPE_LINE_FACE_DISTANCE;

		public static int MEASURE_TYPE_FACE_FACE_DISTANCE;

		public static int MEASURE_TYPE_POINT_MULTIPOINT_DISTANCE;

		public static int MEASURE_TYPE_SUM_DISTANCE;

		public static int MEASURE_TYPE_SHAFT_SHAFT_DISTANCE;

		public static int MEASURE_TYPE_CENTER_CENTER_DISTANCE;

		public static int MEASURE_TYPE_ANNOTATION;

		public static int MEASURE_TYPE_LINE_LINE_ANGLE;

		public static int MEASURE_TYPE_FACE_FACE_ANGLE;

		public static int MEASURE_TYPE_LINE_FACE_ANGLE;

		public static int MEASURE_TYPE_DIAMETRE;

		public static int MEASURE_TYPE_RADIUS;

		public static int MEASURE_TYPE_PNT_COORD;

		public static int MEASURE_TYPE_LENGTH;

		public static int MEASURE_TYPE_ARC;

		public static int MEASURE_TYPE_CIRCLE;

		public static int MEASURE_TYPE_HOLE;

		public static int MEASURE_TYPE_MODEL;

        public static int MEASURE_TYPE_SCENEBOX;

		public static int MEASURE_TEXT_NOTE;

		public static int MEASURE_CT_TEXT_NOTE;
		public static int MEASURE_VOICE_NOTE;
		public static int MEASURE_SEQUENCE_NUMBER_NOTE;
		public static int MEASURE_THREED_GESTURE_NOTE;
		/// <summary>
		/// Shape-slot codes: first shape is 1 to 3 and second shape is 4 to 6, each group ordered
		/// point, line, face. The single-shape codes run from 7 to 12.
		/// </summary>
		public static int MEASURE_FRIST_SHAPE_PNT;
		public static int MEASURE_FRIST_SHAPE_LINE;
		public static int MEASURE_FRIST_SHAPE_FACE;

		public static int MEASURE_SECOND_SHAPE_PNT;
		public static int MEASURE_SECOND_SHAPE_LINE;
		public static int MEASURE_SECOND_SHAPE_FACE;

		public static int MEASURE_SHAPE_PNT;
		public static int MEASURE_SHAPE_LINE;
		public static int MEASURE_SHAPE_FACE;

		public static int MEASURE_SHAPE_ARC;
        public static int MEASURE_SHAPE_HOLE;
        public static int MEASURE_SHAPE_MODEL;

        /// <summary>
        /// Tip and result codes 32, 33, 500 and 501 sit apart from the measure-type and shape-slot
        /// ranges.
        /// </summary>
        public static int WALKTHROUGH_TIPS;
		public static int PUTBOX_TIPS;
		public static int MEASURE_TIPS_CANCLE;
		public static int MEASURE_SHOW_RESULT;
		
		/// <summary>
		/// Releases nothing, so Dispose leaves m_nativeMeasure and m_nativeNote untouched; the
		/// Delete overrides are where the wrapper drops its measure pointer.
		/// </summary>
		private void ReleaseResources()
		{
		}

		public float GetAnchorX()
		{
			return m_anchorX;
		}

		public void SetAnchorX(float anchorX)
		{
			m_anchorX = anchorX;
		}

		public float GetAnchorY()
		{
			return m_anchorY;
		}

		public void SetAnchorY(float anchorY)
		{
			m_anchorY = anchorY;
		}

		public int GetMeasureType()
		{
			return m_measureType;
		}

		public void SetMeasureType(int measureType)
		{
			m_measureType = measureType;
		}

		/// <summary>
		/// Base defaults: an empty name, null property, color, SVL path and children, and setters
		/// that do nothing.
		/// </summary>
		public virtual string GetName()
		{
			return "";
		}

		public virtual void SetName(string name)
		{
		}

		public virtual string GetPropertyByKey(string key)
		{
			return null;
		}

		public virtual SyriNex.Color GetColor()
		{
			return null;
		}

		public virtual void SetColor(SyriNex.Color color)
		{
		}

		public virtual void SetAlpha(float alpha)
		{
		}

		public virtual void ResetAlpha()
		{
		}

		public virtual void RestoreColor()
		{
		}

		public virtual void RestoreAlpha()
		{
		}

		public virtual void Restore()
		{
		}

		/// <summary>
		/// Base Clear reports success with nothing to do; the shown subclasses override it to
		/// return false.
		/// </summary>
		public virtual bool Clear()
		{
			return true;
		}

		/// <summary>
		/// The angle, diameter and distance constructors call Init without overriding it, so they
		/// keep this base tag. SMeasureProperty overrides Init to set its own type.
		/// </summary>
		protected virtual void Init()
		{
			SetType(ShapeType.SHAPE_MEASURE_BASE);
		}

		/// <summary>
		/// Casts the measure to M3D.Shape to read the engine id, and gives 0 when there is none.
		/// The Delete overrides act only when the id is above 0.
		/// </summary>
		public virtual unsafe ulong GetID()
		{
			if (m_nativeMeasure != null)
			{
				return Module1.Shape_GetID((M3D.Shape*)m_nativeMeasure);
			}
			return 0uL;
		}

		/// <summary>
		/// U1 marshalling makes the bool cross the native boundary as a single byte.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual unsafe bool Visible()
		{
			if (m_nativeMeasure != null)
			{
				return Module1.Shape_IsVisible((M3D.Shape*)m_nativeMeasure);
			}
			return false;
		}

		/// <summary>
		/// Like SetSelected, this does nothing when no native measure exists yet, so the flag is
		/// not remembered for a later measure.
		/// </summary>
		public virtual unsafe void SetVisible([MarshalAs(UnmanagedType.U1)] bool visible)
		{
			if (m_nativeMeasure != null)
			{
				Module1.Shape_SetVisible((M3D.Shape*)m_nativeMeasure, visible);
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual unsafe bool IsSelected()
		{
			if (m_nativeMeasure != null)
			{
				return Module1.Shape_IsSelected((M3D.Shape*)m_nativeMeasure);
			}
			return false;
		}

		public virtual unsafe void SetSelected([MarshalAs(UnmanagedType.U1)] bool selected)
		{
			if (m_nativeMeasure != null)
			{
				Module1.Shape_SetSelected((M3D.Shape*)m_nativeMeasure, selected);
			}
		}

		/// <summary>
		/// Turns the temporary measure (CreateTempMeasure) into a finished one placed at the
		/// anchor (the subclass's Create); false when there is no temporary measure or the engine refuses it.
		/// </summary>
		public unsafe bool CompleteMeasure()
		{
			M3D.Measure* measure = m_nativeMeasure;
			// Both the native measure and the viewer are needed, because the model handle comes
			// from m_viewer's view.
			if (measure != null && m_viewer != null)
			{
				if (Module1.Measure_Complete(measure, GetAnchorX(), GetAnchorY(), Module1.View_GetModelHandle(m_viewer.GetView())))
				{
					// Create is virtual. The base version stamps the creation date and returns
					// true, while SMeasureDiametre returns true without stamping.
					return Create();
				}
			}
			return false;
		}

		/// <summary>
		/// Replaces the pointer without freeing or checking the previous one, so the caller keeps
		/// charge of the native object's lifetime.
		/// </summary>
		public unsafe void SetNativeMeasureObj(M3D.Measure* measure)
		{
			m_nativeMeasure = measure;
		}

		public unsafe void SetNativeNoteObj(M3D.Note* note)
		{
			m_nativeNote = note;
		}

		public virtual string GetSVLPath()
		{
			return null;
		}

		public virtual ArrayList GetChildren()
		{
			return null;
		}

		public string GetCreateDate()
		{
			return m_dateString;
		}

		public void SetCreateDate()
		{
			// Local time in a fixed 24-hour, zero-padded pattern. In a custom .NET format the ':'
			// stands for the current culture's time separator, so the exact text can vary with
			// culture.
			m_dateString = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
		}

		public void SetGUID(string guid)
		{
			m_guid = guid;
		}

		public string GetGUID()
		{
			return m_guid;
		}

		public void SetAuthor(string author)
		{
			m_author = author;
		}

		public string GetAuthor()
		{
			return m_author;
		}

		/// <summary>
		/// Stamps the date each time it runs, so a second call overwrites the earlier stamp.
		/// </summary>
		public virtual bool Create()
		{
			SetCreateDate();
			return true;
		}

		/// <summary>
		/// Base Delete does nothing and reports true; the shown subclasses instead remove the
		/// measure from the viewer and return false.
		/// </summary>
		public virtual bool Delete()
		{
			return true;
		}

		/// <summary>
		/// Forwards this measure and its new image position to the viewer; the call is dropped when
		/// no viewer is set.
		/// </summary>
		public virtual void UpdateImagePos(float x, float y)
		{
			if (m_viewer != null)
			{
				m_viewer.UpdateMeasureImagePos(this, x, y);
			}
		}

		public unsafe M3D.Measure* GetMeasureObj()
		{
			return m_nativeMeasure;
		}

		/// <summary>
		/// Boxes the pointer as an IntPtr for callers that cannot take pointers; IntPtr.Zero means
		/// there is no native measure.
		/// </summary>
		public unsafe ValueType GetMeasurePtr()
		{
			return (IntPtr)(void*)m_nativeMeasure;
		}

		public unsafe M3D.Note* GetNoteObj()
		{
			return m_nativeNote;
		}

		/// <summary>
		/// Base value -1 marks a measure with no SVL id.
		/// </summary>
		public virtual int GetSVLId()
		{
			return -1;
		}

		/// <summary>
		/// Builds a generic 3D measure from m_measureType. If the engine returns null, the previous
		/// pointer stays and the result is false. m_viewer must be set first, because it is
		/// dereferenced without a check.
		/// </summary>
		public virtual unsafe bool CreateMeasure()
		{
			M3D.Measure* measure = null;
			bool result = false;
			measure = Module1.Measure_CreateMeasure3D(m_measureType, Module1.View_GetModelHandle(m_viewer.GetView()));
			if (measure != null)
			{
				m_nativeMeasure = measure;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// The create id lives on the native measure. Without one the getter gives 0 and
		/// SetCreateID is a no-op, so set the id only after a measure exists.
		/// </summary>
		public unsafe ulong GetCreateID()
		{
			if (m_nativeMeasure != null)
			{
				return Module1.Measure_GetCreateID(m_nativeMeasure);
			}
			return 0uL;
		}

		public unsafe void SetCreateID(ulong createID)
		{
			if (m_nativeMeasure != null)
			{
				Module1.Measure_SetCreateID(m_nativeMeasure, createID);
			}
		}
		
		/// <summary>
		/// Only the disposing path does any work here; Dispose(false) has no effect in this class.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				ReleaseResources();
			}
		}
		
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary>
		/// Runs once, before the first use of SMeasure or its statics. Distance types are 1 to 10,
		/// angles 50 to 52, diameter and radius 60 and 61, and single-shape measures 100 to 105.
		/// The scene box is 130, notes are 150 to 154, and the error code is 200.
		/// </summary>
		static SMeasure()
		{
			MEASURE_SHOW_RESULT = 501;
			MEASURE_TIPS_CANCLE = 500;
			PUTBOX_TIPS = 33;
			WALKTHROUGH_TIPS = 32;
			MEASURE_SHAPE_MODEL = 12;
			MEASURE_SHAPE_HOLE = 11;
			MEASURE_SHAPE_ARC = 10;
			MEASURE_SHAPE_FACE = 9;
			MEASURE_SHAPE_LINE = 8;
			MEASURE_SHAPE_PNT = 7;
			MEASURE_SECOND_SHAPE_FACE = 6;
			MEASURE_SECOND_SHAPE_LINE = 5;
			MEASURE_SECOND_SHAPE_PNT = 4;
			MEASURE_FRIST_SHAPE_FACE = 3;
			MEASURE_FRIST_SHAPE_LINE = 2;
			MEASURE_FRIST_SHAPE_PNT = 1;
			MEASURE_THREED_GESTURE_NOTE = 154;
			MEASURE_SEQUENCE_NUMBER_NOTE = 153;
			MEASURE_VOICE_NOTE = 151;
			MEASURE_CT_TEXT_NOTE = 152;
			MEASURE_TEXT_NOTE = 150;
            MEASURE_TYPE_SCENEBOX = 130;
            MEASURE_TYPE_MODEL = 105;
			MEASURE_TYPE_HOLE = 104;
			MEASURE_TYPE_CIRCLE = 103;
			MEASURE_TYPE_ARC = 102;
			MEASURE_TYPE_LENGTH = 101;
			MEASURE_TYPE_PNT_COORD = 100;
			MEASURE_TYPE_RADIUS = 61;
			MEASURE_TYPE_DIAMETRE = 60;
			MEASURE_TYPE_LINE_FACE_ANGLE = 52;
			MEASURE_TYPE_FACE_FACE_ANGLE = 51;
			MEASURE_TYPE_LINE_LINE_ANGLE = 50;
			MEASURE_TYPE_ANNOTATION = 40;
			MEASURE_TYPE_CENTER_CENTER_DISTANCE = 10;
			MEASURE_TYPE_SHAFT_SHAFT_DISTANCE = 9;
			MEASURE_TYPE_SUM_DISTANCE = 8;
			MEASURE_TYPE_POINT_MULTIPOINT_DISTANCE = 7;
			MEASURE_TYPE_FACE_FACE_DISTANCE = 6;
			MEASURE_TYPE_LINE_FACE_DISTANCE = 5;
			MEASURE_TYPE_LINE_LINE_DISTANCE = 4;
			MEASURE_TYPE_PNT_FACE_DISTANCE = 3;
			MEASURE_TYPE_PNT_LINE_DISTANCE = 2;
			MEASURE_TYPE_PNT_PNT_DISTANCE = 1;
			MEASURE_TYPE_ERROR = 200;
			MEASURE_TYPE_BASE = 0;
		}
	}
	/// <summary>
	/// Keeps two native callback delegates and a native glue object for measure images;
	/// ReleaseResources frees the glue object and any allocated handles.
	/// </summary>
	public class MeasureImageHelper : IDisposable
	{
		/// <summary>
		/// A delegate pinned by a GCHandle stays reachable while native code may still call it.
		/// Free is called only when IsAllocated is true, and Free clears the field's handle, so a
		/// second release skips it.
		/// </summary>
		private GCHandle delegateHandle;
		private EventDelegate nativeCallBack;
		private GCHandle delegateMeasureTextHandle;
		private MeasureTextDelegate nativeMeasureTextCallBack;
		private unsafe M3D.GlueObj* m_obj;
		private Viewer m_viewer;
		
		private unsafe void ReleaseResources()
		{
			// m_obj is set to null after deletion, so a repeated ReleaseResources does not delete
			// it twice.
			if (m_obj != null)
			{
				Module1.delete(m_obj);
				m_obj = null;
			}
			if (delegateHandle.IsAllocated)
			{
				delegateHandle.Free();
			}
			if (delegateMeasureTextHandle.IsAllocated)
			{
				delegateMeasureTextHandle.Free();
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		private unsafe bool MeasureText(sbyte* measureText, float fontSize, sbyte* fontName, float* o_rect1Start, float* o_rect1End)
		{
			MIROVIA.SView.MeasureImage.Model2D.Rect2D rect = MIROVIA.SView.MeasureImage.DrawingUtility.Measure2DText(new string(measureText), fontSize, new string(fontName));
			*o_rect1Start = rect.getStart().x;
			o_rect1Start[1] = rect.getStart().y;
			*o_rect1End = rect.getEnd().x;
			o_rect1End[1] = rect.getEnd().y;
			return true;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				ReleaseResources();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
	public class SReduction : IDisposable
	{
		/// <summary>
		/// Native reduction, built by ReductionByMesh on first use and kept so GetReductionStep can
		/// read progress between calls; Clear and Dispose free it and reset the field to null.
		/// </summary>
		private unsafe M3D.Reduction* m_reduction;

		public unsafe SReduction()
		{
			m_reduction = null;
		}

		private unsafe void ReleaseResources()
		{
			M3D.Reduction* reduction = m_reduction;
			if (reduction != null)
			{
				Module1.Reduction_Clear(reduction);
				Module1.delete(reduction);
			}
			m_reduction = null;
		}

		/// <summary>
		/// Reduces the meshes of the models (and their children) to the resolution; GetReductionStep
		/// tells how many parts are done meanwhile.
		/// </summary>
		public unsafe bool ReductionByMesh(ArrayList models, float resolution)
		{
			// A null or empty list returns false before any native object is made.
			if (models == null || models.Count == 0)
			{
				return false;
			}
			if (m_reduction == null)
			{
				// Raw memory sized to the native struct is constructed in place. If the allocation
				// gives null, the field stays null and the check below makes the method return
				// false.
				M3D.Reduction* reduction = (M3D.Reduction*)Module1.@new((uint)sizeof(M3D.Reduction));
				if (reduction != null)
				{
					reduction = Module1.Reduction_Construct(reduction);
				}
				m_reduction = reduction;
			}
			// The array has one more slot than there are models, but only the first Count are
			// written and only Count is passed on. Entries that are not SModel become null
			// pointers.
			M3D.Model** natives = stackalloc M3D.Model*[models.Count + 1];
			for (int i = 0; i < models.Count; i++)
			{
				SModel model = models[i] as SModel;
				natives[i] = model != null ? model.GetModel() : null;
			}
			// The short-circuit keeps the native call from running on a null reduction.
			return m_reduction != null && Module1.Reduction_ReductionByMesh(m_reduction, natives, models.Count, resolution);
		}

		public unsafe int GetReductionStep()
		{
			// Reads 0 when no reduction exists, for example before the first ReductionByMesh or
			// after Clear.
			int result = 0;
			M3D.Reduction* reduction = m_reduction;
			if (reduction != null)
			{
				result = Module1.Reduction_GetReductionStep(reduction);
			}
			return result;
		}

		/// <summary>
		/// Same teardown as ReleaseResources. Because the field is nulled, a second Clear does
		/// nothing and the next ReductionByMesh builds a fresh reduction.
		/// </summary>
		public unsafe void Clear()
		{
			M3D.Reduction* reduction = m_reduction;
			if (reduction != null)
			{
				Module1.Reduction_Clear(reduction);
				Module1.delete(reduction);
			}
			m_reduction = null;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				ReleaseResources();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
	public class SMeasureProperty : SMeasure
	{
		/// <summary>
		/// New instances start at UI_SHOW (1); SetShowType accepts any uint.
		/// </summary>
		public static uint GL_SHOW = 0u;

		public static uint UI_SHOW = 1u;
		
		private uint m_propertyShape;
		private uint m_showType;
		private string m_measureProperties;
		
		public SMeasureProperty()
		{
			// If Init throws, constructed stays false and the finally block runs
			// base.Dispose(true) before the exception leaves the constructor.
			bool constructed = false;
			try
			{
				m_propertyShape = 0u;
				m_showType = UI_SHOW;
				m_measureProperties = null;
				Init();
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					base.Dispose(true);
				}
			}
		}

		private void ReleaseResources()
		{
		}

		/// <summary>
		/// Unlike the angle, diameter and distance kinds, this keeps m_nativeMeasure and only asks
		/// the viewer to delete by id, narrowed to int. It returns false on every path.
		/// </summary>
		public override unsafe bool Delete()
		{
			if (GetID() > 0uL)
			{
				Module1.Viewer_DeleteMeasureSpatial(m_viewer.GetView(), (int)GetID());
			}
			return false;
		}

		public override bool Clear()
		{
			return false;
		}

		public uint GetPropertyShape()
		{
			return m_propertyShape;
		}

		public void SetPropertyShape(uint propertyShape)
		{
			m_propertyShape = propertyShape;
		}

		public uint GetShowType()
		{
			return m_showType;
		}

		public void SetShowType(uint showType)
		{
			m_showType = showType;
		}

		public void SetMeasureProperties(string measureProperties)
		{
			m_measureProperties = measureProperties;
		}

		public string GetMeasureProperties()
		{
			return m_measureProperties;
		}

		protected override void Init()
		{
			SetType(ShapeType.SHAPE_MEASURE_PROPERTY);
		}

		/// <summary>
		/// ReleaseResources is empty here. The finally block makes base.Dispose(true) run even if
		/// it throws, and the non-disposing path goes straight to the base.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					ReleaseResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
	public class SMeasureAngle : SMeasure
	{
		/// <summary>
		/// Shape ids handed to Measure_CreateMeasureAngle by CreateTempMeasure.
		/// </summary>
		private uint m_firstShape;
		private uint m_secondShape;
		/// <summary>
		/// Anchor shapes are stored as int but set and read as uint; the unchecked casts keep the
		/// bit pattern, so any uint value round-trips unchanged.
		/// </summary>
		private int m_fristAnChorShape;
		private int m_secondAnChorShape;

		public override unsafe bool Delete()
		{
			if (GetID() > 0uL)
			{
				// The id is captured first, because GetID returns 0 once m_nativeMeasure is
				// nulled. The pointer is dropped only when the native use count is 1 or less, and
				// the viewer then deletes the measure by that id.
				int id = (int)GetID();
				M3D.Measure* measure;
				if ((measure = m_nativeMeasure) != null && Module1.Object_Use((M3D.Object*)measure) <= 1)
				{
					m_nativeMeasure = null;
				}
				Module1.Viewer_DeleteMeasureSpatial(m_viewer.GetView(), id);
			}
			return false;
		}

		public override bool Clear()
		{
			return false;
		}

		public SMeasureAngle()
		{
			// Same construction guard as SMeasureProperty: a throwing Init leads to
			// base.Dispose(true) in the finally block.
			bool constructed = false;
			try
			{
				m_firstShape = 0u;
				m_secondShape = 0u;
				Init();
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					base.Dispose(true);
				}
			}
		}

		private void ReleaseResources()
		{
		}

		public uint GetFirstShape()
		{
			return m_firstShape;
		}

		public void SetFirstShape(uint firstShape)
		{
			m_firstShape = firstShape;
		}

		public uint GetSecondShape()
		{
			return m_secondShape;
		}

		public void SetSecondShape(uint secondShape)
		{
			m_secondShape = secondShape;
		}

		public uint GetFristAnChorShape()
		{
			return (uint)m_fristAnChorShape;
		}

		public void SetFristAnChorShape(uint fristAnChorShape)
		{
			m_fristAnChorShape = (int)fristAnChorShape;
		}

		public uint GetSecondAnChorShape()
		{
			return (uint)m_secondAnChorShape;
		}

		public void SetSecondAnChorShape(uint secondAnChorShape)
		{
			m_secondAnChorShape = (int)secondAnChorShape;
		}

		public string GetMeasureAngleXmlValue()
		{
			string result = null;
			ulong id = GetID();
			if (id > 0uL)
			{
				// Fetches this measure's XML from the viewer by id through its
				// GetMeasureDistanceXmlValue call; the result is null while the measure has no id.
				result = m_viewer.GetMeasureDistanceXmlValue((int)id);
			}
			return result;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool CreateTempMeasure()
		{
			M3D.Measure* measure = null;
			bool result = false;
			int measureType = GetMeasureType();
			uint firstShape = m_firstShape;
			int secondShape = (int)m_secondShape;
			int fristAnChorShape = m_fristAnChorShape;
			int secondAnChorShape = m_secondAnChorShape;
			// Builds the temporary angle measure from both shape ids, both anchor shapes and the
			// type against the viewer's model. On success it replaces m_nativeMeasure without
			// releasing an earlier one, and CompleteMeasure is the step that finishes it.
			measure = Module1.Measure_CreateMeasureAngle((int)firstShape, secondShape, fristAnChorShape, secondAnChorShape, measureType, Module1.View_GetModelHandle(m_viewer.GetView()));
			if (measure != null)
			{
				m_nativeMeasure = measure;
				result = true;
			}
			return result;
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					ReleaseResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
	public class SMeasureDiametre : SMeasure
	{
		private uint m_Shape;
		
		/// <summary>
		/// Skips the base date stamp, so GetCreateDate stays null unless SetCreateDate is called
		/// directly.
		/// </summary>
		public override bool Create()
		{
			return true;
		}

		/// <summary>
		/// Same teardown as SMeasureAngle.Delete: the id is captured before the pointer is possibly
		/// cleared, then the viewer deletes by id.
		/// </summary>
		public override unsafe bool Delete()
		{
			if (GetID() > 0uL)
			{
				int id = (int)GetID();
				M3D.Measure* measure;
				if ((measure = m_nativeMeasure) != null && Module1.Object_Use((M3D.Object*)measure) <= 1)
				{
					m_nativeMeasure = null;
				}
				Module1.Viewer_DeleteMeasureSpatial(m_viewer.GetView(), id);
			}
			return false;
		}

		public override bool Clear()
		{
			return false;
		}

		public SMeasureDiametre()
		{
			bool constructed = false;
			try
			{
				m_Shape = 0u;
				Init();
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					base.Dispose(true);
				}
			}
		}

		private void ReleaseResources()
		{
		}

		public uint GetShape()
		{
			return m_Shape;
		}

		public void SetShape(uint firstShape)
		{
			m_Shape = firstShape;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool CreateTempMeasure()
		{
			M3D.Measure* measure = null;
			bool result = false;
			int measureType = GetMeasureType();
			// Only one shape id is needed here; m_Shape, set through SetShape, is narrowed to int.
			measure = Module1.Measure_CreateMeasureDiameter((int)m_Shape, measureType, Module1.View_GetModelHandle(m_viewer.GetView()));
			if (measure != null)
			{
				m_nativeMeasure = measure;
				result = true;
			}
			return result;
		}
		
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					ReleaseResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
	public class SMeasureDistance : SMeasure
	{
		/// <summary>
		/// Anchor shapes are stored as int and exposed as uint, as in SMeasureAngle; only the Ex
		/// branch of CreateTempMeasure reads them.
		/// </summary>
		private int m_fristAnChorShape;
		private int m_secondAnChorShape;
		private uint m_firstShape;
		private uint m_secondShape;
		private ShapeType m_firstShapeType;
		private ShapeType m_secondShapeType;
		private unsafe M3D.Vector3* m_firstPnt;
		private unsafe M3D.Vector3* m_secondPnt;
		
		public override unsafe bool Delete()
		{
			if (GetID() > 0uL)
			{
				int id = (int)GetID();
				M3D.Measure* measure;
				if ((measure = m_nativeMeasure) != null && Module1.Object_Use((M3D.Object*)measure) <= 1)
				{
					m_nativeMeasure = null;
				}
				Module1.Viewer_DeleteMeasureSpatial(m_viewer.GetView(), id);
			}
			return false;
		}

		public override bool Clear()
		{
			return false;
		}

		public SMeasureDistance()
		{
			bool constructed = false;
			try
			{
				m_fristAnChorShape = 0;
				m_secondAnChorShape = 0;
				m_firstShape = 0u;
				m_secondShape = 0u;
				Init();
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					base.Dispose(true);
				}
			}
		}

		private void ReleaseResources()
		{
		}

		public uint GetFirstShape()
		{
			return m_firstShape;
		}

		public string GetMeasureDistanceXmlValue()
		{
			string result = null;
			// The id is narrowed to int before the positive check, and null is returned while no
			// measure id exists.
			int id = (int)GetID();
			if (id > 0)
			{
				result = m_viewer.GetMeasureDistanceXmlValue(id);
			}
			return result;
		}

		public void SetFirstShape(uint firstShape)
		{
			m_firstShape = firstShape;
		}

		public uint GetSecondShape()
		{
			return m_secondShape;
		}

		public void SetSecondShape(uint secondShape)
		{
			m_secondShape = secondShape;
		}

		public uint GetFristAnChorShape()
		{
			return (uint)m_fristAnChorShape;
		}

		public void SetFristAnChorShape(uint fristAnChorShape)
		{
			m_fristAnChorShape = (int)fristAnChorShape;
		}

		public uint GetSecondAnChorShape()
		{
			return (uint)m_secondAnChorShape;
		}

		public void SetSecondAnChorShape(uint secondAnChorShape)
		{
			m_secondAnChorShape = (int)secondAnChorShape;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool CreateTempMeasure()
		{
			int measureType = GetMeasureType();
			bool result = false;
			M3D.Measure* measure;
			int firstShape;
			int secondShape;
			// By the static codes, 3, 5 and 6 are point-face, line-face and face-face distance.
			// Only these use the Ex call, which also takes both anchor shapes and receives the
			// model handle first. For example, type 1, point-point, goes to
			// Measure_CreateMeasureDistance with just the two shape ids.
			if (measureType == 3 || measureType == 5 || measureType == 6)
			{
				int fristAnChorShape = m_fristAnChorShape;
				int secondAnChorShape = m_secondAnChorShape;
				firstShape = (int)m_firstShape;
				secondShape = (int)m_secondShape;
				measure = Module1.Measure_CreateMeasureDistanceEx(Module1.View_GetModelHandle(m_viewer.GetView()), firstShape, secondShape, fristAnChorShape, secondAnChorShape, measureType);
			}
			else
			{
				firstShape = (int)m_firstShape;
				secondShape = (int)m_secondShape;
				measure = Module1.Measure_CreateMeasureDistance(firstShape, secondShape, measureType, Module1.View_GetModelHandle(m_viewer.GetView()));
			}
			// On a null result m_nativeMeasure keeps its old value and false is returned.
			if (measure != null)
			{
				m_nativeMeasure = measure;
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Declared without override, so it hides the non-virtual base method with identical
		/// behavior; which one runs depends on the reference's static type.
		/// </summary>
		public unsafe ulong GetCreateID()
		{
			if (m_nativeMeasure != null)
			{
				return Module1.Measure_GetCreateID(m_nativeMeasure);
			}
			return 0uL;
		}

		public unsafe void SetCreateID(ulong createID)
		{
			if (m_nativeMeasure != null)
			{
				Module1.Measure_SetCreateID(m_nativeMeasure, createID);
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					ReleaseResources();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}

	public class SMerge : IDisposable
	{
		public static int PARTMERGE_BODY;
		public static int PARTMERGE_FACE;
		public static int PARTMERGE_LINES;
		public static int PARTMERGE_REFLINES;
		public static int PARTMERGE_LINESET;
		public static int ELIMINATEDATA_SUBLINE;
		public static int ELIMINATEDATA_LINESET;
		public static int ELIMINATEDATA_EDGE;
		/// <summary>
		/// Part switches feed GetMergeType and the exception switches feed GetEliminateType. Body,
		/// face and line merging and all three exclusions start on, while reference-line and
		/// line-set merging keep the bool default of off.
		/// </summary>
		private bool m_bMergeBody;
		private bool m_bMergeFace;
		private bool m_bMergeLine;
		private bool m_bMergeRefLine;
		private bool m_bMergeLineset;
		private bool m_bExceptRefLine;
		private bool m_bExceptLineSet;
		private bool m_bExceptBorder;
		private string m_name;
		private Viewer m_viewer;
		/// <summary>
		/// Written by MergeModels; it stays 0 until then, and also when the first model has no
		/// parent.
		/// </summary>
		private int m_parentId;
		/// <summary>
		/// Single native process shared by every merge call until Clear ends it; GetMergeStep reads
		/// its progress.
		/// </summary>
		private unsafe M3D.MergeProcess* m_process;
		
		public unsafe SMerge()
		{
			m_bMergeBody = true;
			m_bMergeFace = true;
			m_bMergeLine = true;
			m_bExceptRefLine = true;
			m_bExceptLineSet = true;
			m_bExceptBorder = true;
			m_process = null;
		}

		public void SetMergeBody([MarshalAs(UnmanagedType.U1)] bool value)
		{
			m_bMergeBody = value;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetMergeBody()
		{
			return m_bMergeBody;
		}

		public void SetMergeFace([MarshalAs(UnmanagedType.U1)] bool value)
		{
			m_bMergeFace = value;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetMergeFace()
		{
			return m_bMergeFace;
		}

		public void SetMergeLine([MarshalAs(UnmanagedType.U1)] bool value)
		{
			m_bMergeLine = value;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetMergeLine()
		{
			return m_bMergeLine;
		}

		public void SetExceptRefLine([MarshalAs(UnmanagedType.U1)] bool value)
		{
			m_bExceptRefLine = value;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetExceptRefLine()
		{
			return m_bExceptRefLine;
		}

		public void SetExceptLineSet([MarshalAs(UnmanagedType.U1)] bool value)
		{
			m_bExceptLineSet = value;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetExceptLineSet()
		{
			return m_bExceptLineSet;
		}

		public void SetExceptBorder([MarshalAs(UnmanagedType.U1)] bool value)
		{
			m_bExceptBorder = value;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetExceptBorder()
		{
			return m_bExceptBorder;
		}

		public void SetMergeRefLine([MarshalAs(UnmanagedType.U1)] bool value)
		{
			m_bMergeRefLine = value;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetMergeRefLine()
		{
			return m_bMergeRefLine;
		}

		public void SetMergeLineset([MarshalAs(UnmanagedType.U1)] bool value)
		{
			m_bMergeLineset = value;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetMergeLineset()
		{
			return m_bMergeLineset;
		}

		public void SetModelName(string value)
		{
			m_name = value;
		}

		public string GetModelName()
		{
			return m_name;
		}

		public unsafe void MergeLines(SModel topModel)
		{
			// Only makes sure m_process exists when topModel wraps a native model; it makes no
			// engine call on the model itself.
			if (topModel != null && topModel.GetModel() != null)
			{
				if (m_process == null)
				{
					M3D.MergeProcess* mergeProcess = (M3D.MergeProcess*)Module1.@new(16u);
					// constructed lets the finally block delete the raw block if
					// MergeProcess_Construct throws. A null allocation also counts as constructed,
					// so nothing is deleted in that case.
					bool constructed = false;
					try
					{
						if (mergeProcess != null)
						{
							mergeProcess = Module1.MergeProcess_Construct(mergeProcess);
							constructed = true;
						}
						else
						{
							mergeProcess = null;
							constructed = true;
						}
					}
					finally
					{
						if (!constructed)
						{
							Module1.delete(mergeProcess);
						}
					}
					m_process = mergeProcess;
				}
			}
		}

		/// <summary>
		/// Merges the models (each with its children) into one model named by SetModelName, keeping
		/// the parts the Set* switches choose; option is passed on to the engine. Gives the merged
		/// model, or null when the engine made none. GetParentModelID then gives the id of the first
		/// model's parent, under which the result belongs.
		/// </summary>
		public unsafe SModel MergeModels(ArrayList models, [MarshalAs(UnmanagedType.U1)] bool option)
		{
			// BeginProcess returns null when there is no viewer or the list is null or empty, so
			// models[0] below always exists.
			M3D.MergeProcess* process = BeginProcess(models);
			if (process == null)
			{
				return null;
			}
			SModel first = models[0] as SModel;
			SModel parent = first != null ? first.GetParent() : null;
			// The parent id is read before merging and narrowed to int. It is 0 when the first
			// entry is not an SModel or has no parent.
			m_parentId = parent != null ? (int)parent.GetID() : 0;
			M3D.Model** natives = stackalloc M3D.Model*[models.Count + 1];
			FillNatives(models, natives);
			using (NativeText name = new NativeText(m_name))
			{
				// Both masks come from the switches; with the constructor defaults each mask is
				// 1|2|4 = 7. The name is converted inside the using block, so it is disposed as
				// soon as the engine returns.
				M3D.Model* result = Module1.MergeProcess_MergeModels(process, m_viewer.GetView(), natives, models.Count, GetMergeType(), GetEliminateType(), name.Ptr, option);
				return result != null ? new SModel(result) : null;
			}
		}

		/// <summary>
		/// Merges the parts of each assembly among the models into one model per assembly; gives the
		/// merged models.
		/// </summary>
		public unsafe ArrayList MergeModelsByAssembly(ArrayList models)
		{
			ArrayList results = new ArrayList();
			M3D.MergeProcess* process = BeginProcess(models);
			if (process != null)
			{
				M3D.Model** natives = stackalloc M3D.Model*[models.Count + 1];
				FillNatives(models, natives);
				// The engine reports how many result models it made, and AddResults reads exactly
				// that many from the process.
				int count = Module1.MergeProcess_MergeModelsByAssembly(process, m_viewer.GetView(), natives, models.Count, GetMergeType(), GetEliminateType());
				AddResults(process, count, results);
			}
			return results;
		}

		/// <summary>
		/// Splits each of the models into separate models (one per body); gives the new models.
		/// </summary>
		public unsafe ArrayList SeparateModels(ArrayList models)
		{
			ArrayList results = new ArrayList();
			M3D.MergeProcess* process = BeginProcess(models);
			if (process != null)
			{
				M3D.Model** natives = stackalloc M3D.Model*[models.Count + 1];
				FillNatives(models, natives);
				// Neither mask is passed here, so the Set* switches have no effect on separation.
				int count = Module1.MergeProcess_SeparateModels(process, m_viewer.GetView(), natives, models.Count);
				AddResults(process, count, results);
			}
			return results;
		}

		/// <summary>
		/// Merges the faces of each of the models in place.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool MergeFaces(ArrayList models)
		{
			M3D.MergeProcess* process = BeginProcess(models);
			if (process == null)
			{
				return false;
			}
			M3D.Model** natives = stackalloc M3D.Model*[models.Count + 1];
			FillNatives(models, natives);
			// Only the exclusion mask is passed; the part switches do not affect face merging.
			return Module1.MergeProcess_MergeFaces(process, m_viewer.GetView(), natives, models.Count, GetEliminateType());
		}

		private int GetMergeType()
		{
			// Each enabled switch ORs in its own bit. For example, body and line on with the rest
			// off gives 1|4 = 5.
			int type = 0;
			if (m_bMergeBody) type |= PARTMERGE_BODY;
			if (m_bMergeFace) type |= PARTMERGE_FACE;
			if (m_bMergeLine) type |= PARTMERGE_LINES;
			if (m_bMergeRefLine) type |= PARTMERGE_REFLINES;
			if (m_bMergeLineset) type |= PARTMERGE_LINESET;
			return type;
		}

		private int GetEliminateType()
		{
			// For example, excluding line sets and borders but not reference lines gives 2|4 = 6.
			int type = 0;
			if (m_bExceptRefLine) type |= ELIMINATEDATA_SUBLINE;
			if (m_bExceptLineSet) type |= ELIMINATEDATA_LINESET;
			if (m_bExceptBorder) type |= ELIMINATEDATA_EDGE;
			return type;
		}

		/// <summary>
		/// The native process for a run over the models (made on first use); null without a viewer or models.
		/// </summary>
		private unsafe M3D.MergeProcess* BeginProcess(ArrayList models)
		{
			if (m_viewer == null || models == null || models.Count == 0)
			{
				return null;
			}
			if (m_process == null)
			{
				// Same lazy construction as MergeLines. A null allocation leaves m_process null,
				// so every public caller returns null, an empty list or false.
				M3D.MergeProcess* mergeProcess = (M3D.MergeProcess*)Module1.@new(16u);
				if (mergeProcess != null)
				{
					mergeProcess = Module1.MergeProcess_Construct(mergeProcess);
				}
				m_process = mergeProcess;
			}
			return m_process;
		}

		private static unsafe void FillNatives(ArrayList models, M3D.Model** natives)
		{
			// Writes one pointer per entry, null for entries that are not SModel; the caller must
			// size natives to at least Count.
			for (int i = 0; i < models.Count; i++)
			{
				SModel model = models[i] as SModel;
				natives[i] = model != null ? model.GetModel() : null;
			}
		}

		private static unsafe void AddResults(M3D.MergeProcess* process, int count, ArrayList results)
		{
			// Reads results 0 to count-1 and wraps each non-null one, so the list can be shorter
			// than count and stays empty when count is zero or negative.
			for (int i = 0; i < count; i++)
			{
				M3D.Model* native = Module1.MergeProcess_GetResultModel(process, i);
				if (native != null)
				{
					results.Add(new SModel(native));
				}
			}
		}

		public Viewer GetView()
		{
			return m_viewer;
		}

		public void SetView(Viewer viewer)
		{
			m_viewer = viewer;
		}

		public int GetParentModelID()
		{
			return m_parentId;
		}

		public unsafe void Clear()
		{
			// EndMerge runs before the memory is deleted. Nulling the field makes a second Clear a
			// no-op, makes GetMergeStep return 0, and makes the next merge call build a fresh
			// process.
			M3D.MergeProcess* process = m_process;
			if (process != null)
			{
				Module1.MergeProcess_EndMerge(process);
				Module1.delete(process);
			}
			m_process = null;
		}

		public unsafe int GetMergeStep()
		{
			int result = 0;
			M3D.MergeProcess* process = m_process;
			if (process != null)
			{
				result = Module1.MergeProcess_GetMergeStep(process);
			}
			return result;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				// Disposing goes through Clear, so a disposed SMerge has no native process left.
				Clear();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		static SMerge()
		{
			// Within each mask the values are distinct powers of two (parts 1 to 16, exclusions 1
			// to 4), so OR-ing switches never mixes two options.
			ELIMINATEDATA_EDGE = 4;
			ELIMINATEDATA_LINESET = 2;
			ELIMINATEDATA_SUBLINE = 1;
			PARTMERGE_LINESET = 16;
			PARTMERGE_REFLINES = 8;
			PARTMERGE_LINES = 4;
			PARTMERGE_FACE = 2;
			PARTMERGE_BODY = 1;
		}
	}
}
