/*
 * Provides an OpenGL render context that draws into a device-independent bitmap in memory instead
 * of a window, with GDI drawing enabled. Create makes a memory device context compatible with the
 * screen, creates the DIB section in it, and then creates and activates a WGL context on that
 * device context. Blit copies the finished image to any target device context. SetDimensions
 * resizes the DIB along with the base context, and Destroy frees the DIB and the device context
 * before the base releases the render context.
 */
using System;
using MIROVIA.SView.Base.Version;
using SharpGL;

namespace  MIROVIA.SView.Base.RenderContextProviders
{
    public class DIBSectionRenderContextProvider : RenderContextProvider
    {
        public DIBSectionRenderContextProvider()
        {
            GDIDrawingEnabled = true;
        }
        public override bool Create(OpenGLVersion openGLVersion, OpenGL gl, int width, int height, int bitDepth, object parameter, bool bEnableStereo)
    {
        base.Create(openGLVersion, gl, width, height, bitDepth, parameter, bEnableStereo);


        // The screen DC serves only as a template for the compatible memory DC and is released
        // straight away.
        IntPtr deviceContext =  Win32.GetDC(IntPtr.Zero);
        deviceContextHandle = Win32.CreateCompatibleDC(deviceContext);
        Win32.ReleaseDC(IntPtr.Zero, deviceContext);
        

        //	Create the DIB.
        dibSection.Create(deviceContextHandle, width, height, bitDepth);

        //	Make current and get context versions.
        Win32.wglMakeCurrent(IntPtr.Zero, IntPtr.Zero);

        // The context is created on the memory DC once the DIB section exists in it, after any
        // previously current context has been released.
        renderContextHandle = Win32.wglCreateContext(deviceContextHandle);
        this.MakeCurrent();
        UpdateContextVersion(gl);

        return true;
    }


    /// <summary>
    /// Destroys the render context.
    /// </summary>
    public override void Destroy() 
    {
        //	Destroy the DIB.
        dibSection.Destroy();

        //	Cleanup.
        Win32.DeleteDC(deviceContextHandle);

        //	Let the base destroy the render context.
        base.Destroy();
    }
 
    protected DIBSection dibSection = new DIBSection();


    /// <summary>
    /// Gets the DIB section.
    /// This is not needed for off screen rendering, but the
    /// DIB could be created once for several contexts (multiple viewpoints
    /// for example) and the rendering bitmap merged into the DIBSection memory.
    /// </summary>
    /// <value>The DIB section.</value>
    public DIBSection DIBSection { get { return dibSection; } }

    /// <summary>
    /// Sets the dimensions of the render context.
    /// </summary>
    /// <param name="width">The width.</param>
    /// <param name="height">The height.</param>
    public override void SetDimensions(int width, int height)
    {
        //	Call the base.
        base.SetDimensions(width, height);

        //	Resize the DIB.
        dibSection.Resize(width, height, BitDepth);
    }


    /// <summary>
    /// Copies Width by Height pixels from the top-left corner of the memory DC to the top-left
    /// corner of the target DC.
    /// </summary>
    public override void Blit(IntPtr hdc)
    {
        //	Check we've got the dcs.
        if (deviceContextHandle == IntPtr.Zero)
            return;

        //	First, ensure drawing is finished.
        Win32.SwapBuffers(deviceContextHandle);

        //	Blit to the render context, with GDI immaterial of whether we own it or not.
        Win32.BitBlt(hdc, 0, 0, Width, Height,
        deviceContextHandle, 0, 0, Win32.SRCCOPY);
    }

    public override void MakeCurrent()
    {
        // Does nothing until Create has produced both handles, so calls made earlier are ignored
        // rather than failing.
        if (renderContextHandle == IntPtr.Zero || deviceContextHandle == IntPtr.Zero)
            return;

        Win32.wglMakeCurrent(deviceContextHandle, renderContextHandle);

    }

    }
}
