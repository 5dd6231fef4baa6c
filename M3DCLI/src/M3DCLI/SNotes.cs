/*
 * The notes a user leaves in the scene, all kept by the measure manager as measures: text notes
 * and sequence-number notes pinned to a shape, voice notes holding a recorded file, and 3D gesture
 * notes drawn as strokes. Create has the engine make the native note from what was set (anchor,
 * shape, text); CreateFromXML rebuilds one from the XML the engine stored with a model view. Both
 * give nothing (false or null) when the engine makes no note.
 */
using System;
using System.Collections;
using SyriNex;

namespace M3DCLI
{
	/// <summary>
	/// What every note shares: its native object is kept as a note, not a measure.
	/// </summary>
	public abstract class SNote : SMeasure
	{
		/// <summary>
		/// Id of the native note.
		/// </summary>
		public override unsafe ulong GetID()
		{
			if (m_nativeNote != null)
			{
				return Module1.Shape_GetID((M3D.Shape*)m_nativeNote);
			}
			return 0uL;
		}

		/// <summary>
		/// The XML the engine keeps for the native note (what CreateFromXML reads back).
		/// </summary>
		public unsafe string GetNoteXmlValue()
		{
			if (m_nativeNote != null)
			{
				return NativeText.ToManaged(Module1.Note_GetXmlValue(m_nativeNote));
			}
			return null;
		}

		/// <summary>
		/// The note of type T rebuilt from the XML; null when the engine makes none.
		/// </summary>
		protected static unsafe T NoteFromXML<T>(string xml, Viewer viewer, ShapeType noteType) where T : SNote, new()
		{
			if (viewer == null || viewer.GetView() == null)
			{
				return null;
			}
			M3D.Note* note;
			using (NativeText nativeXml = new NativeText(xml))
			{
				note = Module1.Note_CreateFromXML(Module1.View_GetModelHandle(viewer.GetView()), nativeXml.Ptr, (int)noteType);
			}
			if (note == null)
			{
				return null;
			}
			T result = new T();
			result.SetView(viewer);
			result.SetNativeNoteObj(note);
			return result;
		}

		/// <summary>
		/// Removes the native note from the view and drops it.
		/// </summary>
		public override unsafe bool Delete()
		{
			int id = (int)GetID();
			if (id > 0 && m_viewer != null)
			{
				m_viewer.RemoveShape((uint)id);
			}
			m_nativeNote = null;
			return true;
		}
	}

	public partial class STextNote : SNote
	{
		private uint m_firstShape;
		private string m_text;
		private bool m_isOwnCreate;

		public STextNote()
		{
			Init();
		}

		protected override void Init()
		{
			SetType(ShapeType.SHAPE_TEXT_NOTE);
		}

		public static STextNote CreateFromXML(string xml, Viewer viewer)
		{
			return NoteFromXML<STextNote>(xml, viewer, ShapeType.SHAPE_TEXT_NOTE);
		}

		public uint GetFirstShape()
		{
			return m_firstShape;
		}

		public void SetFirstShape(uint firstShape)
		{
			m_firstShape = firstShape;
		}

		public void SetText(string text)
		{
			m_text = text;
		}

		/// <summary>
		/// Whether this user made the note (rather than it coming from a file or a meeting).
		/// </summary>
		public void SetIsOwnCreate(bool isOwnCreate)
		{
			m_isOwnCreate = isOwnCreate;
		}

		public override unsafe bool Create()
		{
			if (m_viewer == null || m_viewer.GetView() == null)
			{
				return false;
			}
			using (NativeText nativeText = new NativeText(m_text))
			{
				M3D.Note* note = Module1.Note_CreateTextNote(Module1.View_GetModelHandle(m_viewer.GetView()), (int)m_firstShape,
					GetAnchorX(), GetAnchorY(), nativeText.Ptr, m_isOwnCreate);
				if (note == null)
				{
					return false;
				}
				SetNativeNoteObj(note);
			}
			return base.Create();
		}

	}

	public partial class SSequenceNumberNote : SNote
	{
		private uint m_firstShape;
		private string m_text;

		public SSequenceNumberNote()
		{
			Init();
		}

		protected override void Init()
		{
			SetType(ShapeType.SHAPE_SEQUENCE_NUMBER_NOTE);
		}

		public static SSequenceNumberNote CreateFromXML(string xml, Viewer viewer)
		{
			return NoteFromXML<SSequenceNumberNote>(xml, viewer, ShapeType.SHAPE_SEQUENCE_NUMBER_NOTE);
		}

		public uint GetFirstShape()
		{
			return m_firstShape;
		}

		public void SetFirstShape(uint firstShape)
		{
			m_firstShape = firstShape;
		}

		/// <summary>
		/// The number (or label) the note shows.
		/// </summary>
		public void SetText(string text)
		{
			m_text = text;
		}

		public override unsafe bool Create()
		{
			if (m_viewer == null || m_viewer.GetView() == null)
			{
				return false;
			}
			using (NativeText nativeText = new NativeText(m_text))
			{
				M3D.Note* note = Module1.Note_CreateSequenceNumberNote(Module1.View_GetModelHandle(m_viewer.GetView()), (int)m_firstShape,
					GetAnchorX(), GetAnchorY(), nativeText.Ptr);
				if (note == null)
				{
					return false;
				}
				SetNativeNoteObj(note);
			}
			return base.Create();
		}

	}

	public partial class SVoiceNote : SNote
	{
		private string m_voiceSavePath;

		public SVoiceNote()
		{
			Init();
		}

		protected override void Init()
		{
			SetType(ShapeType.SHAPE_VOICE_NOTE);
		}

		public static SVoiceNote CreateFromXML(string xml, Viewer viewer)
		{
			return NoteFromXML<SVoiceNote>(xml, viewer, ShapeType.SHAPE_VOICE_NOTE);
		}

		public override unsafe bool Create()
		{
			if (m_viewer == null || m_viewer.GetView() == null)
			{
				return false;
			}
			M3D.Note* note = Module1.Note_CreateVoiceNote(Module1.View_GetModelHandle(m_viewer.GetView()), GetAnchorX(), GetAnchorY());
			if (note == null)
			{
				return false;
			}
			SetNativeNoteObj(note);
			return base.Create();
		}


		/// <summary>
		/// Where the recording is saved while it is made.
		/// </summary>
		public void SetVoiceSavePath(string voiceSavePath)
		{
			m_voiceSavePath = voiceSavePath;
		}

		/// <summary>
		/// The recorded file the note plays.
		/// </summary>
		public unsafe void SetVoicefile(string voiceFile)
		{
			if (m_nativeNote != null)
			{
				using (NativeText nativeVoiceFile = new NativeText(voiceFile))
				{
					Module1.Note_SetVoiceFile(m_nativeNote, nativeVoiceFile.Ptr);
				}
			}
		}
	}

	public partial class SThreeDGestureNote : SNote
	{
		private ArrayList m_points = new ArrayList();
		private ArrayList m_colors = new ArrayList();
		private ArrayList m_widths = new ArrayList();

		public SThreeDGestureNote()
		{
			Init();
		}

		protected override void Init()
		{
			SetType(ShapeType.SHAPE_THREED_GESTURE_NOTE);
		}

		public static SThreeDGestureNote CreateFromXML(string xml, Viewer viewer)
		{
			return NoteFromXML<SThreeDGestureNote>(xml, viewer, ShapeType.SHAPE_THREED_GESTURE_NOTE);
		}

		/// <summary>
		/// Has the engine draw the note's strokes: each stroke's points (as text), color and width.
		/// The strokes are kept for GetPointArry, GetNoteColor and GetNoteWidth.
		/// </summary>
		public unsafe bool Create3DGestureNoteWithArray(string[] points, Color[] colors, int[] widths, Viewer viewer)
		{
			SetView(viewer);
			if (points == null || colors == null || widths == null || viewer == null || viewer.GetView() == null)
			{
				return false;
			}
			int count = Math.Min(points.Length, Math.Min(colors.Length, widths.Length));
			NativeText[] texts = new NativeText[count];
			sbyte** nativePoints = stackalloc sbyte*[count + 1];
			ulong* nativeColors = stackalloc ulong[count + 1];
			int* nativeWidths = stackalloc int[count + 1];
			M3D.Note* note;
			try
			{
				for (int i = 0; i < count; i++)
				{
					texts[i] = new NativeText(points[i]);
					nativePoints[i] = texts[i].Ptr;
					nativeColors[i] = colors[i] != null ? colors[i].Address() : 0uL;
					nativeWidths[i] = widths[i];
				}
				note = Module1.Note_CreateGestureNote(Module1.View_GetModelHandle(viewer.GetView()), nativePoints, nativeColors, nativeWidths, count);
			}
			finally
			{
				foreach (NativeText text in texts)
				{
					if (text != null)
					{
						text.Dispose();
					}
				}
			}
			if (note == null)
			{
				return false;
			}
			SetNativeNoteObj(note);
			m_points.Clear();
			m_colors.Clear();
			m_widths.Clear();
			for (int i = 0; i < count; i++)
			{
				m_points.Add(points[i]);
				m_colors.Add(colors[i]);
				m_widths.Add(widths[i]);
			}
			return base.Create();
		}

		/// <summary>
		/// The strokes' points (string), colors (Color) and widths (int), in stroke order.
		/// </summary>
		public ArrayList GetPointArry()
		{
			return m_points;
		}

		public ArrayList GetNoteColor()
		{
			return m_colors;
		}

		public ArrayList GetNoteWidth()
		{
			return m_widths;
		}

	}
}
