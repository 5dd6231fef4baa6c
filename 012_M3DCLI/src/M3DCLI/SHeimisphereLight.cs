/*
 * Wraps a native hemisphere light model, adding nothing to the shared light base.
 */
using SyriNex;

namespace M3DCLI
{
	public class SHeimisphereLight : SLight
	{
		public unsafe SHeimisphereLight(M3D.Model* nativeModel) : base(nativeModel) {

		}

		protected override void Dispose(bool a)
		{
			base.Dispose(a);
		}
	}
}
