/*
 * Base of the light wrappers: a model wrapper over a native light model. The light kind codes
 * (AMBIENT_LIGHT ... HEISPHERE_LIGHT) are what CLILightManager.CreateLight takes and what the
 * light files store. Intensity, color, position, shadow and sign flags are read from and written
 * to the native light; with no native light the setters do nothing and the getters give 0, false
 * or null.
 */
using SyriNex;

namespace M3DCLI
{
	public partial class SLight : SModel
	{
		public const int AMBIENT_LIGHT = 0;
		public const int DIRECTION_LIGHT = 1;
		public const int POINT_LIGHT = 2;
		public const int SPOT_LIGHT = 3;
		public const int HEISPHERE_LIGHT = 4;

		public unsafe SLight(M3D.Model* nativeModel) : base(nativeModel) {

		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public unsafe float GetIntensity() {
			M3D.Model* native = GetModel();
			if (native != null) {
				return M3D.BaseLightgetIntensity((M3D.BaseLight*)native);
			}
			return 0;
		}

		public unsafe void SetIntensity(float intensity) {
			M3D.Model* native = GetModel();
			if (native != null) {
				M3D.BaseLightsetIntensity((M3D.BaseLight*)native, intensity);
			}
		}

		public unsafe Color GetLightColor() {
			M3D.Model* native = GetModel();
			if (native != null) {
				M3D.Color* c = M3D.BaseLightgetColor((M3D.BaseLight*)native);
				return new Color(c->m_r, c->m_g, c->m_b, c->m_a);
			}
			return null;
		}

		public unsafe void SetLightColor(Color color) {
			M3D.Model* native = GetModel();
			if (native != null && color != null) {
				M3D.BaseLightsetColor((M3D.BaseLight*)native, color.Address());
			}
		}

		public unsafe Vector3 GetWorldPosition() {
			M3D.Model* native = GetModel();
			if (native != null) {
				M3D.Vector3* v = M3D.BaseLightgetWorldPosition((M3D.BaseLight*)native);
				return new Vector3(v->m_x, v->m_y, v->m_z);
			}
			return null;
		}

		public unsafe void SetWorldPosition(Vector3 position) {
			M3D.Model* native = GetModel();
			if (native != null && position != null) {
				M3D.BaseLightsetWorldPosition((M3D.BaseLight*)native, position.Address());
			}
		}

		/// <summary>
		/// Whether the light casts shadows.
		/// </summary>
		public unsafe bool CastShadow() {
			M3D.Model* native = GetModel();
			if (native != null) {
				return M3D.BaseLightgetCastShadow((M3D.BaseLight*)native);
			}
			return false;
		}

		public unsafe void SetCastShadow(bool castShadow) {
			M3D.Model* native = GetModel();
			if (native != null) {
				M3D.BaseLightsetCastShadow((M3D.BaseLight*)native, castShadow);
			}
		}

		public unsafe bool GetShowAllSign() {
			M3D.Model* native = GetModel();
			if (native != null) {
				return M3D.BaseLightgetShowAllSign((M3D.BaseLight*)native);
			}
			return false;
		}

		public unsafe void SetShowAllSign(bool show) {
			M3D.Model* native = GetModel();
			if (native != null) {
				M3D.BaseLightsetShowAllSign((M3D.BaseLight*)native, show);
			}
		}

		public unsafe bool GetShowSimpleSign() {
			M3D.Model* native = GetModel();
			if (native != null) {
				return M3D.BaseLightgetShowSimpleSign((M3D.BaseLight*)native);
			}
			return false;
		}

		public unsafe void SetShowSimpleSign(bool show) {
			M3D.Model* native = GetModel();
			if (native != null) {
				M3D.BaseLightsetShowSimpleSign((M3D.BaseLight*)native, show);
			}
		}

		public void SetWorldPosition(float x, float y, float z) {
			SetWorldPosition(new Vector3(x, y, z));
		}

		/// <summary>
		/// Switches the light on or off.
		/// </summary>
		public unsafe void IsTurnOn(bool turnOn) {
			M3D.Model* native = GetModel();
			if (native != null) {
				M3D.BaseLightsetTurnOn((M3D.BaseLight*)native, turnOn);
			}
		}
	}
}
