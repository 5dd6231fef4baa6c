/*
 * Geometry curve wrapper over a native curve line of the viewer's geometry group.
 */
namespace M3DCLI
{
	public partial class SCurve
	{
		protected unsafe M3D.CurveLine* m_nativeCurve;

		public unsafe M3D.CurveLine* GetCurve()
		{
			return m_nativeCurve;
		}
	}
}
