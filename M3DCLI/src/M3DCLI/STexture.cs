/*
 * Holds a native texture pointer and lets managed code copy out its image bytes, ask the engine to
 * refresh that image, and test it against another native texture with the engine's comparison.
 * Nothing here frees the pointer, and an optional resource manager is only stored and handed back.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using SyriNex;
using System.Runtime.CompilerServices;
using System.Security;
namespace M3DCLI
{
	public class STexture
	{
		public static int TEXTURE_BASE = 0;
		public static int TEXTURE_2D = 1;
		public static int TEXTURE_3D = 2;
		public static int TEXTURE_CUBE = 3;
		public static int TEXTURE_GEO = 4;
		protected unsafe M3D.Texture* m_native;
		protected CLIResourceManager m_cliResourceManager;
		public unsafe STexture(M3D.Texture* native) {
			m_native = native;
			m_cliResourceManager = null;
		}
		public unsafe M3D.Texture* GetNative() {
			return m_native;
		}
		public void SetCLIResourceManager(CLIResourceManager cliResourceManager)
		{
			m_cliResourceManager = cliResourceManager;
		}

		public CLIResourceManager GetCLIResourceManager() {
			return m_cliResourceManager;
		}

		public unsafe byte[] GetImageData() {
			if (m_native != null)
			{
				M3D.Image* image = M3D.TextureGetImageCLI(m_native);
				if (image == null)
				{
					return null;
				}
				// The byte count is read from the sixth 32-bit word of the native image, and the
				// data address from the eighth.
				int length = *((int*)image + 5);
				byte[] managedArray = new byte[length];
				// The array is allocated first, but an empty image still yields null rather than
				// an empty array.
				if (0 == length)
				{
					return null;
				}
				System.IntPtr unmanagedPointer = new System.IntPtr(*((int*)image + 7));
				System.Runtime.InteropServices.Marshal.Copy(unmanagedPointer, managedArray, 0, managedArray.Length);
				return managedArray;
			}
			else
				return null;
		}

		
		public unsafe bool UpdateImageData()
		{
			bool updateSucc = false;
			if (m_native != null)
			{
				M3D.Image* image = M3D.TextureGetImageCLI(m_native);
				if (image != null)
				{
					M3D.TextureUpdateImageData(image);
					updateSucc = true;
				}
			}
			return updateSucc;
		}

		public  unsafe bool Equals(M3D.Texture* native)
		{
			// With no native texture this reports equal to any argument, including null.
			bool ret = true;
			if (m_native != null) {
				ret = M3D.TextureEquals(m_native, native);
			}
			return ret;
		}

		/// <summary>
		/// The key (file path) the resource manager made the texture with; "" when it has none.
		/// </summary>
		public unsafe string GetTextureKey() {
			if (m_native != null)
			{
				sbyte* key = M3D.TextureGetKey(m_native);
				if (key != null)
				{
					return new string(key);
				}
			}
			return "";
		}

		public unsafe void SetImageData(byte[] data) {
			if (m_native != null && data != null)
			{
				fixed (byte* bytes = data)
				{
					M3D.TextureSetImageData(m_native, bytes, data.Length);
				}
			}
		}

		public  unsafe bool HasTexture() {
			return (m_native == (void*)null) ? false : true;
		}

	}
}
