/*
 * Wraps a native hemisphere light model; besides the shared light base it has the ground color
 * (the sky color is the light color).
 */
using SyriNex;

namespace M3DCLI
{
	public class SHeimisphereLight : SLight
	{
		public unsafe SHeimisphereLight(M3D.Model* nativeModel) : base(nativeModel) {

		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public unsafe Color GetGroundColor() {
			M3D.Model* native = GetModel();
			if (native != null) {
				M3D.Color* c = M3D.HemisphereLightgetGroundColor((M3D.HemisphereLight*)native);
				return new Color(c->m_r, c->m_g, c->m_b, c->m_a);
			}
			return null;
		}

		public unsafe void SetGroundColor(Color color) {
			M3D.Model* native = GetModel();
			if (native != null && color != null) {
				M3D.HemisphereLightsetGroundColor((M3D.HemisphereLight*)native, color.Address());
			}
		}
	}
}
