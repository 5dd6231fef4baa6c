/*
 * Geometry point wrapper over a native point of the viewer's geometry group.
 */
namespace M3DCLI
{
	public partial class SPoint
	{
		protected unsafe M3D.Point* m_nativePoint;

		public unsafe SPoint(M3D.Point* nativePoint)
		{
			m_nativePoint = nativePoint;
		}

		public unsafe M3D.Point* GetNativePoint()
		{
			return m_nativePoint;
		}
	}
}
