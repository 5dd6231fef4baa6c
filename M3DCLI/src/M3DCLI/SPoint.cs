/*
 * Geometry point wrapper over a native point of the viewer's geometry group. The parameterless
 * and position constructors make the native point themselves; position, size, style, color and
 * the flags are read from and written to it.
 */
using SyriNex;

namespace M3DCLI
{
	public partial class SPoint : SBaseGeoData
	{
		protected unsafe M3D.Point* m_nativePoint;

		public unsafe SPoint(M3D.Point* nativePoint)
		{
			m_nativePoint = nativePoint;
			m_type = ShapeType.SHAPE_POINT;
		}

		public unsafe SPoint() : this(NewNative())
		{
		}

		/// <summary>
		/// A point at the position, drawn as the given draw type and size (measure points).
		/// </summary>
		public unsafe SPoint(Vector3 position, int drawType, float size) : this(NewNative())
		{
			SetPoint(position);
			Module1.Point_SetDrawType(m_nativePoint, drawType);
			SetSize(size);
		}

		private static unsafe M3D.Point* NewNative()
		{
			M3D.Point* native = (M3D.Point*)Module1.@new((uint)sizeof(M3D.Point));
			if (native != null)
			{
				native = Module1.Point_Construct(native);
			}
			return native;
		}

		public unsafe M3D.Point* GetNativePoint()
		{
			return m_nativePoint;
		}

		public override unsafe void SetID(ulong id)
		{
			base.SetID(id);
			if (m_nativePoint != null)
			{
				Module1.Point_SetID(m_nativePoint, id);
			}
		}

		public unsafe Vector3 GetPoint()
		{
			if (m_nativePoint != null)
			{
				M3D.Vector3* v = Module1.Point_GetPoint(m_nativePoint);
				return new Vector3(v->m_x, v->m_y, v->m_z);
			}
			return null;
		}

		public unsafe void SetPoint(Vector3 position)
		{
			if (m_nativePoint != null && position != null)
			{
				Module1.Point_SetPoint(m_nativePoint, position.Address());
			}
		}

		public unsafe float GetSize()
		{
			if (m_nativePoint != null)
			{
				return Module1.Point_GetSize(m_nativePoint);
			}
			return 0;
		}

		public unsafe void SetSize(float size)
		{
			if (m_nativePoint != null)
			{
				Module1.Point_SetSize(m_nativePoint, size);
			}
		}

		public unsafe int GetStyle()
		{
			if (m_nativePoint != null)
			{
				return Module1.Point_GetStyle(m_nativePoint);
			}
			return 0;
		}

		public unsafe void SetStyle(int style)
		{
			if (m_nativePoint != null)
			{
				Module1.Point_SetStyle(m_nativePoint, style);
			}
		}

		public void SetStyle(SPoint_Style style)
		{
			SetStyle((int)style);
		}

		public unsafe int GetDrawType()
		{
			if (m_nativePoint != null)
			{
				return Module1.Point_GetDrawType(m_nativePoint);
			}
			return 0;
		}

		public unsafe void SetSetSelectable(bool selectable)
		{
			if (m_nativePoint != null)
			{
				Module1.Shape_SetSelectable((M3D.Shape*)m_nativePoint, selectable);
			}
		}

		public override unsafe Color GetColor()
		{
			if (m_nativePoint != null)
			{
				M3D.Color* c = Module1.Point_GetColor(m_nativePoint);
				return new Color(c->m_r, c->m_g, c->m_b, c->m_a);
			}
			return null;
		}

		public override unsafe void SetColor(Color color)
		{
			if (m_nativePoint != null && color != null)
			{
				Module1.Point_SetColor(m_nativePoint, color.Address());
			}
		}

		public override unsafe bool Visible()
		{
			if (m_nativePoint != null)
			{
				return Module1.Shape_IsVisible((M3D.Shape*)m_nativePoint);
			}
			return false;
		}

		public override unsafe void SetVisible(bool visible)
		{
			if (m_nativePoint != null)
			{
				Module1.Shape_SetVisible((M3D.Shape*)m_nativePoint, visible);
			}
		}

		public override unsafe bool IsSelected()
		{
			if (m_nativePoint != null)
			{
				return Module1.Shape_IsSelected((M3D.Shape*)m_nativePoint);
			}
			return false;
		}

		public override unsafe void SetSelected(bool selected)
		{
			if (m_nativePoint != null)
			{
				Module1.Shape_SetSelected((M3D.Shape*)m_nativePoint, selected);
			}
		}
	}
}
