using SyriNex;

namespace M3DCLI
{
	public class STexture2D : STexture
	{
		public unsafe STexture2D(M3D.Texture* native) : base(native) {
			
		}
	
	}
}
