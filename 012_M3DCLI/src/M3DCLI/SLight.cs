/*
 * Base of the light wrappers: a model wrapper over a native light model.
 */
namespace M3DCLI
{
	public partial class SLight : SModel
	{
		public unsafe SLight(M3D.Model* nativeModel) : base(nativeModel) {

		}

		protected override void Dispose(bool a)
		{
			base.Dispose(a);
		}
	}
}
