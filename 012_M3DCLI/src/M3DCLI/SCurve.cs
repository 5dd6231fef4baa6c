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
		/// The points added to the curve (Vector3), in order.
		/// </summary>
		public ArrayList GetPointList()
		{
			return m_points;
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
				Module1.dym((M3D.Shape*)m_nativeCurve, selectable);
			}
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
