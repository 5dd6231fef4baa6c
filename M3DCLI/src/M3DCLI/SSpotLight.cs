/*
 * Reads and writes a native spot light's decay, distance, angle and penumbra. Every accessor
 * fetches the model pointer from the base, casts it to the spot-light type and forwards to the
 * native getter or setter of the same name. When the wrapper has no native model, setters are
 * silently skipped and getters return 0.
 */
using SyriNex;

namespace M3DCLI
{
	public class SSpotLight : SLight
	{
		public unsafe SSpotLight(M3D.Model* nativeModel) : base(nativeModel) {

		}

		/// <summary>
		/// The unchecked cast requires the model given to the constructor to be a spot light.
		/// </summary>
		public unsafe float GetDecay() {
			M3D.Model* native = GetModel();
			if (native != null) {

				return M3D.SpotLightgetDecay((M3D.SpotLight*)native);
			}
			return 0;

		}

		public unsafe void SetDecay(float val) {
			M3D.Model* native = GetModel();
			if (native != null) {

				M3D.SpotLightsetDecay((M3D.SpotLight*)native, val);
				return;
			}

		}


		public unsafe float GetDistance() {
			M3D.Model* native = GetModel();
			if (native != null) {

				return M3D.SpotLightgetDistance((M3D.SpotLight*)native);
			}
			return 0;

		}
		public unsafe void SetDistance(float val) {
			M3D.Model* native = GetModel();
			if (native != null) {

				M3D.SpotLightsetDistance((M3D.SpotLight*)native, val);
			}
			return;

		}



		/// <summary>
		/// Angle and penumbra pass through as raw floats, and no range or unit is checked here.
		/// </summary>
		public unsafe float GetAngle() {
			M3D.Model* native = GetModel();
			if (native != null) {

				return M3D.SpotLightgetAngle((M3D.SpotLight*)native);
			}
			return 0;

		}
		public unsafe void SetAngle(float val) {
			M3D.Model* native = GetModel();
			if (native != null) {

				M3D.SpotLightsetAngle((M3D.SpotLight*)native, val);
			}
			return;

		}



		public unsafe float GetPenumbra() {
			M3D.Model* native = GetModel();
			if (native != null) {

				return M3D.SpotLightgetPenumbra((M3D.SpotLight*)native);
			}
			return 0;

		}
		public unsafe void SetPenumbra(float val) {
			M3D.Model* native = GetModel();
			if (native != null) {

				M3D.SpotLightsetPenumbra((M3D.SpotLight*)native, val);
			}
			return;

		}



		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
