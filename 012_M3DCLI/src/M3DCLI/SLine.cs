/*
 * Geometry line wrapper over a native 3D line of the viewer's geometry group.
 */
namespace M3DCLI
{
	public partial class SLine
	{
		protected unsafe M3D.Line3D* m_nativeLine;

		public unsafe SLine(M3D.Line3D* nativeLine)
		{
			m_nativeLine = nativeLine;
		}

		public unsafe M3D.Line3D* GetLine()
		{
			return m_nativeLine;
		}
	}
}
