/*
 * The viewer's material and texture resources. Materials and textures are got or created by key
 * through the native resource manager of the view and wrapped by their type (Phong, physics,
 * MatCap or base material; 2D or other texture). Wrappers are kept by key, so the same key gives
 * the same wrapper while its native material stays the same; Clear and RemoveMaterial drop them.
 */
using System.Collections.Generic;

namespace M3DCLI
{
	public partial class CLIResourceManager
	{
		private Viewer m_viewer;

		private Dictionary<string, SMaterial> m_materials = new Dictionary<string, SMaterial>();

		public CLIResourceManager(Viewer viewer)
		{
			m_viewer = viewer;
		}

		private unsafe SVIEW.View* GetNativeView()
		{
			return m_viewer != null ? m_viewer.GetView() : null;
		}

		/// <summary>
		/// Gives the kept wrapper of the key when it wraps this native material, else a new wrapper
		/// of the material's type, which is then kept.
		/// </summary>
		private unsafe SMaterial Wrap(string key, M3D.BaseMaterial* native)
		{
			if (native == null)
			{
				return null;
			}
			SMaterial material;
			if (key != null && m_materials.TryGetValue(key, out material) && material.GetNatvie() == native)
			{
				return material;
			}
			int type = Module1.BaseMaterial_GetMaterialType(native);
			if (type == SMaterial.MaterialType_Phong)
			{
				material = new SPhongMaterial(native);
			}
			else if (type == SMaterial.MaterialType_Pbr)
			{
				material = new SPhysicsMaterial(native);
			}
			else if (type == SMaterial.MaterialType_MatCap)
			{
				material = new SMatCapMaterial(native);
			}
			else
			{
				material = new SMaterial(native);
			}
			material.SetCLIResourceManager(this);
			if (key != null)
			{
				m_materials[key] = material;
			}
			return material;
		}

		public unsafe SMaterial GetOrCreateMaterial(string key, int type)
		{
			SVIEW.View* view = GetNativeView();
			if (view != null)
			{
				using (NativeText nativeKey = new NativeText(key))
				{
					return Wrap(key, Module1.ResourceManager_GetOrCreateMaterial(view, nativeKey.Ptr, type));
				}
			}
			return null;
		}

		public unsafe STexture GetOrCreateTexture(string key, int type)
		{
			SVIEW.View* view = GetNativeView();
			if (view != null)
			{
				using (NativeText nativeKey = new NativeText(key))
				{
					M3D.Texture* native = Module1.ResourceManager_GetOrCreateTexture(view, nativeKey.Ptr, type);
					if (native != null)
					{
						STexture texture = type == STexture.TEXTURE_2D ? new STexture2D(native) : new STexture(native);
						texture.SetCLIResourceManager(this);
						return texture;
					}
				}
			}
			return null;
		}

		public unsafe SMaterial GetMaterial(string key)
		{
			SVIEW.View* view = GetNativeView();
			if (view != null)
			{
				using (NativeText nativeKey = new NativeText(key))
				{
					return Wrap(key, Module1.ResourceManager_GetMaterial(view, nativeKey.Ptr));
				}
			}
			return null;
		}

		/// <summary>
		/// The material the model draws with, kept under its name.
		/// </summary>
		public unsafe SMaterial GetMaterial(SModel model)
		{
			SVIEW.View* view = GetNativeView();
			if (view != null && model != null && model.GetModel() != null)
			{
				M3D.BaseMaterial* native = Module1.ResourceManager_GetModelMaterial(view, model.GetModel());
				if (native != null)
				{
					SMaterial material = Wrap(null, native);
					string key = material.GetName();
					return key != null ? Wrap(key, native) : material;
				}
			}
			return null;
		}

		/// <summary>
		/// Every material the engine holds, by name.
		/// </summary>
		public unsafe Dictionary<string, SMaterial> GetAllMaterials()
		{
			Dictionary<string, SMaterial> materials = new Dictionary<string, SMaterial>();
			SVIEW.View* view = GetNativeView();
			if (view != null)
			{
				int count = Module1.ResourceManager_GetMaterialCount(view);
				for (int i = 0; i < count; i++)
				{
					M3D.BaseMaterial* native = Module1.ResourceManager_GetMaterialByIndex(view, i);
					if (native != null)
					{
						string key = new SMaterial(native).GetName();
						if (key != null)
						{
							materials[key] = Wrap(key, native);
						}
					}
				}
			}
			return materials;
		}

		public unsafe bool RemoveMaterial(string key)
		{
			m_materials.Remove(key ?? "");
			SVIEW.View* view = GetNativeView();
			if (view != null)
			{
				using (NativeText nativeKey = new NativeText(key))
				{
					return Module1.ResourceManager_RemoveMaterial(view, nativeKey.Ptr);
				}
			}
			return false;
		}

		public unsafe void Clear()
		{
			m_materials.Clear();
			SVIEW.View* view = GetNativeView();
			if (view != null)
			{
				Module1.ResourceManager_Clear(view);
			}
		}
	}
}
