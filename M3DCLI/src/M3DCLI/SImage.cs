/*
 * Image model wrapper: a model wrapper over a native image model (a picture placed in the scene:
 * hotspots, images read from the document). Its picture, placement and display flags are read
 * from and written to the native image; without one the setters do nothing and the getters give
 * null.
 */
using SyriNex;

namespace M3DCLI
{
	public partial class SImage : SModel
	{
		public unsafe SImage(M3D.Model* nativeModel) : base(nativeModel) {

		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public unsafe string GetImagePath() {
			M3D.Model* native = GetModel();
			if (native != null) {
				return NativeText.ToManaged(Module1.ImageModel_GetImagePath((M3D.ImageModel*)native));
			}
			return null;
		}

		public unsafe void SetImagePath(string imagePath) {
			M3D.Model* native = GetModel();
			if (native != null) {
				using (NativeText nativeImagePath = new NativeText(imagePath)) {
					Module1.ImageModel_SetImagePath((M3D.ImageModel*)native, nativeImagePath.Ptr);
				}
			}
		}

		/// <summary>
		/// Places the image at the position with the given size (width, height).
		/// </summary>
		public unsafe void SetImageSize(Vector3 position, Vector2 size) {
			M3D.Model* native = GetModel();
			if (native != null) {
				Module1.ImageModel_SetImageSize((M3D.ImageModel*)native, position != null ? position.Address() : 0uL,
					size != null ? size.Address() : 0uL);
			}
		}

		public unsafe Vector2 GetImageSize() {
			M3D.Model* native = GetModel();
			if (native != null) {
				M3D.Vector2* v = Module1.ImageModel_GetImageSize((M3D.ImageModel*)native);
				return new Vector2(v->m_x, v->m_y);
			}
			return null;
		}

		public unsafe void SetImagePosition(Vector3 position) {
			M3D.Model* native = GetModel();
			if (native != null && position != null) {
				Module1.ImageModel_SetImagePosition((M3D.ImageModel*)native, position.Address());
			}
		}

		public unsafe Vector3 GetImagePosition() {
			M3D.Model* native = GetModel();
			if (native != null) {
				M3D.Vector3* v = Module1.ImageModel_GetImagePosition((M3D.ImageModel*)native);
				return new Vector3(v->m_x, v->m_y, v->m_z);
			}
			return null;
		}

		public unsafe void SetAllowRotate(bool allow) {
			M3D.Model* native = GetModel();
			if (native != null) {
				Module1.ImageModel_SetAllowRotate((M3D.ImageModel*)native, allow);
			}
		}

		public unsafe void SetAllowScall(bool allow) {
			M3D.Model* native = GetModel();
			if (native != null) {
				Module1.ImageModel_SetAllowScale((M3D.ImageModel*)native, allow);
			}
		}

		/// <summary>
		/// Keeps the image at a fixed place on the screen instead of in the scene.
		/// </summary>
		public unsafe void SetFixShowInScreen(bool fix) {
			M3D.Model* native = GetModel();
			if (native != null) {
				Module1.ImageModel_SetFixShowInScreen((M3D.ImageModel*)native, fix);
			}
		}

		/// <summary>
		/// Draws the image over everything else.
		/// </summary>
		public unsafe void SetInTopShow(bool inTop) {
			M3D.Model* native = GetModel();
			if (native != null) {
				Module1.ImageModel_SetInTopShow((M3D.ImageModel*)native, inTop);
			}
		}

		public unsafe void SetSVLId(int svlId) {
			M3D.Model* native = GetModel();
			if (native != null) {
				Module1.Model_SetSVLId(native, svlId);
			}
		}
	}
}
