/*
 * What a measure shows: its value text board at a position, and the lines and points it draws.
 * The lines and points added here are kept in order on the managed side and handed to the native
 * measure; the value text and its position are read back from the native measure.
 */
using System.Collections.Generic;
using SyriNex;

namespace M3DCLI
{
	public partial class SMeasure
	{
		private List<SLine> m_lines = new List<SLine>();
		private List<SPoint> m_points = new List<SPoint>();

		/// <summary>
		/// Sets the value text the measure shows and where its board sits.
		/// </summary>
		public unsafe void AddImageBoard(string text, Vector3 position)
		{
			if (m_nativeMeasure != null)
			{
				using (NativeText nativeText = new NativeText(text))
				{
					Module1.Measure_AddImageBoard(m_nativeMeasure, nativeText.Ptr, position != null ? position.Address() : 0uL);
				}
			}
		}

		public unsafe string GetMeasureValue()
		{
			if (m_nativeMeasure != null)
			{
				return NativeText.ToManaged(Module1.Measure_GetValue(m_nativeMeasure));
			}
			return null;
		}

		public unsafe Vector3 GetTextPosition()
		{
			if (m_nativeMeasure != null)
			{
				M3D.Vector3* v = Module1.Measure_GetTextPosition(m_nativeMeasure);
				return new Vector3(v->m_x, v->m_y, v->m_z);
			}
			return null;
		}

		public unsafe void AddLines(SLine line)
		{
			if (line != null)
			{
				m_lines.Add(line);
				if (m_nativeMeasure != null)
				{
					Module1.Measure_AddLine(m_nativeMeasure, line.GetLine());
				}
			}
		}

		public unsafe void AddPoints(SPoint point)
		{
			if (point != null)
			{
				m_points.Add(point);
				if (m_nativeMeasure != null)
				{
					Module1.Measure_AddPoint(m_nativeMeasure, point.GetNativePoint());
				}
			}
		}

		public List<SLine> GetLines()
		{
			return m_lines;
		}

		public List<SPoint> GetPoints()
		{
			return m_points;
		}
	}
}
