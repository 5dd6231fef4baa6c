/*
 * Rotation-centre marker holding a native image model pointer and a managed SImage. Destroy clears
 * the image and drops the pointer, and the public Dispose hands off to Dispose(bool) with
 * finalization suppressed.
 */
using System;
using SyriNex;

namespace M3DCLI
{
    public partial class SRotationCenter : IDisposable
    {
        unsafe M3D.ImageModel* m_imageModel;
        SImage m_image;

        public SRotationCenter()
        {

        }

        /// <summary>
        /// The image is cleared but m_image keeps its reference, so GetImage still returns the
        /// cleared wrapper afterwards.
        /// </summary>
        public unsafe void Destroy()
        {
            SImage img = this.m_image;
            if (img != null)
                img.Clear();

            m_imageModel = null;
        }

        public SImage GetImage()
        {
            return m_image;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Destroy();
            }
        }

        #region IDisposable member
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
