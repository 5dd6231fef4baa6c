/*
 * Reads and writes a native point light's decay and distance: each accessor takes the base model
 * pointer, casts it to the point-light type and calls the matching native function.
 */
using SyriNex;

namespace M3DCLI
{
	public class SPointLight : SLight
	{
		public unsafe SPointLight(M3D.Model* nativeModel) : base(nativeModel) {

		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}



		public unsafe float GetDecay(){
			M3D.Model* native = GetModel();
			if (native != null) {
	
				// The pointer cast is unchecked, so the constructor must receive a real point
				// light.
				return M3D.PointLightgetDecay((M3D.PointLight*)native);
			}
			// With no native model the getter returns 0, which looks the same as a stored zero.
			return 0;

		}

		public unsafe void SetDecay(float val) {
			M3D.Model* native = GetModel();
			if (native != null) {

				M3D.PointLightsetDecay((M3D.PointLight*)native,val);
				return ;
			}

		}


		public unsafe float GetDistance() {
			M3D.Model* native = GetModel();
			if (native != null) {

				return M3D.PointLightgetDistance((M3D.PointLight*)native);
			}
			return 0;

		}
		public unsafe void SetDistance(float val) {
			M3D.Model* native = GetModel();
			if (native != null) {

				M3D.PointLightsetDistance((M3D.PointLight*)native, val);
			}
			return ;

		}
	}
}
