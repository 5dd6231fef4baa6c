/*
 * Wraps a native directional light model, adding nothing to the shared light base.
 */
using SyriNex;

namespace M3DCLI
{
	public class SDirectionalLight : SLight
	{
		public unsafe SDirectionalLight(M3D.Model* nativeModel) : base(nativeModel) {

		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
