/*
 * Ambient light wrapper that adds no behaviour of its own: construction goes to SLight, and
 * Dispose forwards the same disposing flag to it.
 */
namespace M3DCLI
{
    public class SAmbientLight : SLight
    {
        unsafe public SAmbientLight(M3D.Model* nativeModel)
            : base(nativeModel)
        {

        }
        
        override unsafe protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
