/*
 * Geometry curve wrapper over a native curve line of the viewer's geometry group: a polyline or a
 * NURBS curve through the points added to it. The constructor makes the native curve of the given
 * kind; MakeCurveLine hands it the points, and the engine then gives the path it draws.
 */
using System.Collections;
using SyriNex;

namespace M3DCLI
{
	public partial class SCurve : SBaseGeoData
	{
		protected unsafe M3D.CurveLine* m_nativeCurve;

		private ArrayList m_points = new ArrayList();

		public unsafe SCurve(ShapeType curveType)
		{
			m_type = curveType;
			M3D.CurveLine* native = (M3D.CurveLine*)Module1.@new((uint)sizeof(M3D.CurveLine));
			if (native != null)
			{
				native = Module1.CurveLine_Construct(native, (int)curveType);
			}
			m_nativeCurve = native;
		}

		public unsafe M3D.CurveLine* GetCurve()
		{
			return m_nativeCurve;
		}

		public override unsafe void SetID(ulong id)
		{
			base.SetID(id);
			if (m_nativeCurve != null)
			{
				Module1.CurveLine_SetID(m_nativeCurve, id);
			}
		}

		public void AddPoint(Vector3 point)
		{
			if (point != null)
			{
				m_points.Add(point);
			}
		}

		/// <summary>
		/// Copies of the points added to the curve (Vector3), in order; changing them leaves the curve as it is.
		/// </summary>
		public ArrayList GetPointList()
		{
			ArrayList points = new ArrayList();
			foreach (Vector3 point in m_points)
			{
				points.Add(new Vector3(point.m_x, point.m_y, point.m_z));
			}
			return points;
		}

		/// <summary>
		/// Hands the added points to the native curve, which builds the line through them.
		/// </summary>
		public unsafe void MakeCurveLine()
		{
			if (m_nativeCurve != null)
			{
				float* coordinates = stackalloc float[m_points.Count * 3 + 1];
				for (int i = 0; i < m_points.Count; i++)
				{
					Vector3 point = (Vector3)m_points[i];
					coordinates[i * 3] = point.m_x;
					coordinates[i * 3 + 1] = point.m_y;
					coordinates[i * 3 + 2] = point.m_z;
				}
				Module1.CurveLine_MakeCurve(m_nativeCurve, coordinates, m_points.Count);
			}
		}

		/// <summary>
		/// The points of the path the native curve draws (Vector3).
		/// </summary>
		public unsafe ArrayList GetPathPointList()
		{
			ArrayList pathPoints = new ArrayList();
			if (m_nativeCurve != null)
			{
				int count = Module1.CurveLine_GetPathPointCount(m_nativeCurve);
				for (int i = 0; i < count; i++)
				{
					M3D.Vector3* v = Module1.CurveLine_GetPathPoint(m_nativeCurve, i);
					if (v != null)
					{
						pathPoints.Add(new Vector3(v->m_x, v->m_y, v->m_z));
					}
				}
			}
			return pathPoints;
		}

		public unsafe int GetLineStyle()
		{
			if (m_nativeCurve != null)
			{
				return Module1.CurveLine_GetLineStyle(m_nativeCurve);
			}
			return 0;
		}

		public unsafe float GetWidth()
		{
			if (m_nativeCurve != null)
			{
				return Module1.CurveLine_GetWidth(m_nativeCurve);
			}
			return 0;
		}

		public unsafe void SetWidth(float width)
		{
			if (m_nativeCurve != null)
			{
				Module1.CurveLine_SetWidth(m_nativeCurve, width);
			}
		}

		public unsafe void SetShowPoint(bool show)
		{
			if (m_nativeCurve != null)
			{
				Module1.CurveLine_SetShowPoint(m_nativeCurve, show);
			}
		}

		public unsafe void SetSetSelectable(bool selectable)
		{
			if (m_nativeCurve != null)
			{
				Module1.Shape_SetSelectable((M3D.Shape*)m_nativeCurve, selectable);
			}
		}

		public unsafe void SetLineStyle(int style)
		{
			if (m_nativeCurve != null)
			{
				Module1.CurveLine_SetLineStyle(m_nativeCurve, style);
			}
		}

		/// <summary>
		/// Drawn in front of the models.
		/// </summary>
		public unsafe void SetFrontAway(bool frontAway)
		{
			if (m_nativeCurve != null)
			{
				Module1.Shape_SetFrontAway((M3D.Shape*)m_nativeCurve, frontAway);
			}
		}

		public void ClearPoints()
		{
			m_points.Clear();
		}

		/// <summary>
		/// Index of the control point the engine's pick selected; -1 when none is.
		/// </summary>
		public unsafe int GetSelectIndex()
		{
			if (m_nativeCurve != null)
			{
				return Module1.CurveLine_GetSelectIndex(m_nativeCurve);
			}
			return -1;
		}

		/// <summary>
		/// Enters control point editing: the points are shown and the engine's pick selects one of them.
		/// </summary>
		public unsafe void EditControlPoint()
		{
			if (m_nativeCurve != null)
			{
				Module1.CurveLine_SetShowPoint(m_nativeCurve, true);
				Module1.CurveLine_SetEditControlPoint(m_nativeCurve, true);
			}
		}

		/// <summary>
		/// Moves the selected control point to the position (a drag); MakeCurveLine then rebuilds the line.
		/// </summary>
		public void UpdateSelectPoint(Vector3 point)
		{
			int index = GetSelectIndex();
			if (point != null && index >= 0 && index < m_points.Count)
			{
				m_points[index] = point;
			}
		}

		/// <summary>
		/// Removes the selected control point and rebuilds the line; nothing is selected afterwards.
		/// </summary>
		public unsafe void RemoveControlPoint()
		{
			int index = GetSelectIndex();
			if (index >= 0 && index < m_points.Count)
			{
				m_points.RemoveAt(index);
				Module1.CurveLine_SetSelectIndex(m_nativeCurve, -1);
				MakeCurveLine();
			}
		}

		/// <summary>
		/// Inserts a control point halfway between the selected point and the next one (the previous
		/// one for the last point; the last two points when none is selected) and rebuilds the line.
		/// </summary>
		public void InsertControlPoint()
		{
			if (m_points.Count < 2)
			{
				return;
			}
			int index = GetSelectIndex();
			if (index < 0 || index >= m_points.Count - 1)
			{
				index = m_points.Count - 2;
			}
			Vector3 first = (Vector3)m_points[index];
			Vector3 second = (Vector3)m_points[index + 1];
			m_points.Insert(index + 1, new Vector3((first.m_x + second.m_x) / 2, (first.m_y + second.m_y) / 2, (first.m_z + second.m_z) / 2));
			MakeCurveLine();
		}

		public override unsafe Color GetColor()
		{
			if (m_nativeCurve != null)
			{
				M3D.Color* c = Module1.CurveLine_GetColor(m_nativeCurve);
				return new Color(c->m_r, c->m_g, c->m_b, c->m_a);
			}
			return null;
		}

		public override unsafe void SetColor(Color color)
		{
			if (m_nativeCurve != null && color != null)
			{
				Module1.CurveLine_SetColor(m_nativeCurve, color.Address());
			}
		}

		public override unsafe bool Visible()
		{
			if (m_nativeCurve != null)
			{
				return Module1.Shape_IsVisible((M3D.Shape*)m_nativeCurve);
			}
			return false;
		}

		public override unsafe void SetVisible(bool visible)
		{
			if (m_nativeCurve != null)
			{
				Module1.Shape_SetVisible((M3D.Shape*)m_nativeCurve, visible);
			}
		}

		public override unsafe bool IsSelected()
		{
			if (m_nativeCurve != null)
			{
				return Module1.Shape_IsSelected((M3D.Shape*)m_nativeCurve);
			}
			return false;
		}

		public override unsafe void SetSelected(bool selected)
		{
			if (m_nativeCurve != null)
			{
				Module1.Shape_SetSelected((M3D.Shape*)m_nativeCurve, selected);
			}
		}
	}
}
