/*
 * Scanned body wrapper: a model wrapper whose native model is handed to the geometry group.
 */
namespace M3DCLI
{
	public partial class ScanBody : SModel
	{
		public unsafe ScanBody(M3D.Model* nativeModel) : base(nativeModel) {

		}

		public unsafe M3D.Model* GetNativeModel()
		{
			return GetModel();
		}

		protected override void Dispose(bool a)
		{
			base.Dispose(a);
		}
	}
}
