/*
 * Geometry line wrapper over a native 3D line of the viewer's geometry group. The parameterless
 * and the (name, start, end, color) constructors make the native line themselves; end points,
 * style, width, color and the flags are read from and written to it.
 */
using SyriNex;

namespace M3DCLI
{
	public partial class SLine : SBaseGeoData
	{
		protected unsafe M3D.Line3D* m_nativeLine;

		public unsafe SLine(M3D.Line3D* nativeLine)
		{
			m_nativeLine = nativeLine;
			m_type = ShapeType.CURVE_LINE;
		}

		public unsafe SLine() : this(NewNative())
		{
		}

		/// <summary>
		/// A named line between two points in the given color (measure lines).
		/// </summary>
		public unsafe SLine(string name, Vector3 startPoint, Vector3 endPoint, Color color) : this(NewNative())
		{
			SetName(name);
			SetStartPoint(startPoint);
			SetEndPoint(endPoint);
			SetColor(color);
		}

		private static unsafe M3D.Line3D* NewNative()
		{
			M3D.Line3D* native = (M3D.Line3D*)Module1.@new((uint)sizeof(M3D.Line3D));
			if (native != null)
			{
				native = Module1.Line3D_Construct(native);
			}
			return native;
		}

		public unsafe M3D.Line3D* GetLine()
		{
			return m_nativeLine;
		}

		public override unsafe void SetID(ulong id)
		{
			base.SetID(id);
			if (m_nativeLine != null)
			{
				Module1.Line3D_SetID(m_nativeLine, id);
			}
		}

		public unsafe Vector3 GetStartPoint()
		{
			if (m_nativeLine != null)
			{
				M3D.Vector3* v = Module1.Line3D_GetStartPoint(m_nativeLine);
				return new Vector3(v->m_x, v->m_y, v->m_z);
			}
			return null;
		}

		public unsafe void SetStartPoint(Vector3 point)
		{
			if (m_nativeLine != null && point != null)
			{
				Module1.Line3D_SetStartPoint(m_nativeLine, point.Address());
			}
		}

		public unsafe Vector3 GetEndPoint()
		{
			if (m_nativeLine != null)
			{
				M3D.Vector3* v = Module1.Line3D_GetEndPoint(m_nativeLine);
				return new Vector3(v->m_x, v->m_y, v->m_z);
			}
			return null;
		}

		public unsafe void SetEndPoint(Vector3 point)
		{
			if (m_nativeLine != null && point != null)
			{
				Module1.Line3D_SetEndPoint(m_nativeLine, point.Address());
			}
		}

		public unsafe int GetStyle()
		{
			if (m_nativeLine != null)
			{
				return Module1.Line3D_GetStyle(m_nativeLine);
			}
			return 0;
		}

		public unsafe void SetStyle(int style)
		{
			if (m_nativeLine != null)
			{
				Module1.Line3D_SetStyle(m_nativeLine, style);
			}
		}

		public unsafe float GetWidth()
		{
			if (m_nativeLine != null)
			{
				return Module1.Line3D_GetWidth(m_nativeLine);
			}
			return 0;
		}

		public unsafe void SetWidth(float width)
		{
			if (m_nativeLine != null)
			{
				Module1.Line3D_SetWidth(m_nativeLine, width);
			}
		}

		public unsafe void SetShowPoint(bool show)
		{
			if (m_nativeLine != null)
			{
				Module1.Line3D_SetShowPoint(m_nativeLine, show);
			}
		}

		public unsafe void SetSetSelectable(bool selectable)
		{
			if (m_nativeLine != null)
			{
				Module1.Shape_SetSelectable((M3D.Shape*)m_nativeLine, selectable);
			}
		}

		/// <summary>
		/// Drawn in front of the models.
		/// </summary>
		public unsafe void SetFrontAway(bool frontAway)
		{
			if (m_nativeLine != null)
			{
				Module1.Shape_SetFrontAway((M3D.Shape*)m_nativeLine, frontAway);
			}
		}

		/// <summary>
		/// Moves the end point the engine's pick selected (0 start, 1 end) to the position (a drag).
		/// </summary>
		public unsafe void UpdateSelectPoint(Vector3 point)
		{
			if (m_nativeLine != null && point != null)
			{
				int index = Module1.Line3D_GetSelectIndex(m_nativeLine);
				if (index == 0)
				{
					SetStartPoint(point);
				}
				else if (index == 1)
				{
					SetEndPoint(point);
				}
			}
		}

		public override unsafe Color GetColor()
		{
			if (m_nativeLine != null)
			{
				M3D.Color* c = Module1.Line3D_GetColor(m_nativeLine);
				return new Color(c->m_r, c->m_g, c->m_b, c->m_a);
			}
			return null;
		}

		public override unsafe void SetColor(Color color)
		{
			if (m_nativeLine != null && color != null)
			{
				Module1.Line3D_SetColor(m_nativeLine, color.Address());
			}
		}

		public override unsafe bool Visible()
		{
			if (m_nativeLine != null)
			{
				return Module1.Shape_IsVisible((M3D.Shape*)m_nativeLine);
			}
			return false;
		}

		public override unsafe void SetVisible(bool visible)
		{
			if (m_nativeLine != null)
			{
				Module1.Shape_SetVisible((M3D.Shape*)m_nativeLine, visible);
			}
		}

		public override unsafe bool IsSelected()
		{
			if (m_nativeLine != null)
			{
				return Module1.Shape_IsSelected((M3D.Shape*)m_nativeLine);
			}
			return false;
		}

		public override unsafe void SetSelected(bool selected)
		{
			if (m_nativeLine != null)
			{
				Module1.Shape_SetSelected((M3D.Shape*)m_nativeLine, selected);
			}
		}
	}
}
