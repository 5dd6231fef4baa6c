/*
 * Image model wrapper: a model wrapper over a native image model.
 */
namespace M3DCLI
{
	public partial class SImage : SModel
	{
		public unsafe SImage(M3D.Model* nativeModel) : base(nativeModel) {

		}

		protected override void Dispose(bool a)
		{
			base.Dispose(a);
		}
	}
}
