/*
 * Wraps a native viewport that pairs a camera node with an integer rectangle and converts points
 * between screen and world space, forwarding each call through M3DPINVOKE. An owned handle is
 * deleted only once, in Dispose. The camera and rectangle wrappers returned by the getters do not
 * own their native objects.
 */
using System;
using System.Runtime.InteropServices;

namespace SyriNex {

public class Viewport : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Set by the constructors. Only an owning wrapper deletes its native viewport in Dispose.
  /// </summary>
  protected bool swigCMemOwn;

  internal Viewport(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Viewport obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Viewport() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native viewport only if this wrapper owns it, then zeroes the handle, so repeated
  /// calls and the finalizer have no further effect.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Viewport(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public Viewport() : this(M3DPINVOKE.new_Viewport__SWIG_0(), true) {
  }

  public Viewport(SWIGTYPE_p_M3D__CameraNode camera, IntRect rect) : this(M3DPINVOKE.new_Viewport__SWIG_1(SWIGTYPE_p_M3D__CameraNode.getCPtr(camera), IntRect.getCPtr(rect)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null camera reaches the native side as a zero pointer. Unlike SetRect, no pending exception
  /// is checked afterwards.
  /// </summary>
  public void SetCamera(SWIGTYPE_p_M3D__CameraNode camera) {
    M3DPINVOKE.Viewport_SetCamera(swigCPtr, SWIGTYPE_p_M3D__CameraNode.getCPtr(camera));
  }

  public void SetRect(IntRect rect) {
    M3DPINVOKE.Viewport_SetRect(swigCPtr, IntRect.getCPtr(rect));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public SWIGTYPE_p_M3D__CameraNode GetCamera() {
    IntPtr cPtr = M3DPINVOKE.Viewport_GetCamera(swigCPtr);
    // A zero pointer gives null. Otherwise the camera wrapper does not own its native object.
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_M3D__CameraNode(cPtr, false);
  }

  public IntRect GetRect() {
    // The rectangle wrapper is created without ownership, so disposing it never frees the
    // viewport's native rectangle.
    return new IntRect(M3DPINVOKE.Viewport_GetRect(swigCPtr), false);
  }

  public Ray GetScreenRay(int x, int y) {
    // The ray, screen-point and world-point results returned by these methods own their native
    // objects and free them when disposed.
    return new Ray(M3DPINVOKE.Viewport_GetScreenRay(swigCPtr, x, y), true);
  }

  public IntVector2 WorldToScreenPoint(Vector3 worldPos) {
    IntVector2 ret = new IntVector2(M3DPINVOKE.Viewport_WorldToScreenPoint(swigCPtr, Vector3.getCPtr(worldPos)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector2 ScreenPointToNormalize(IntVector2 inScreen) {
    Vector2 ret = new Vector2(M3DPINVOKE.Viewport_ScreenPointToNormalize(swigCPtr, IntVector2.getCPtr(inScreen)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// There are three overloads: pixel coordinates plus a depth, a Vector2 plus a depth, or a
  /// Vector2 alone. Only the Vector2 overloads check for a pending native exception.
  /// </summary>
  public Vector3 ScreenToWorldPoint(int x, int y, float depth) {
    return new Vector3(M3DPINVOKE.Viewport_ScreenToWorldPoint__SWIG_0(swigCPtr, x, y, depth), true);
  }

  public Vector3 ScreenToWorldPoint(Vector2 scrPnt, float depth) {
    Vector3 ret = new Vector3(M3DPINVOKE.Viewport_ScreenToWorldPoint__SWIG_1(swigCPtr, Vector2.getCPtr(scrPnt), depth), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector3 ScreenToWorldPoint(Vector2 scrPnt) {
    Vector3 ret = new Vector3(M3DPINVOKE.Viewport_ScreenToWorldPoint__SWIG_2(swigCPtr, Vector2.getCPtr(scrPnt)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ulong Address() {
    return M3DPINVOKE.Viewport_Address(swigCPtr);
  }

  public void FillByAddress(ulong memoryAddress) {
    M3DPINVOKE.Viewport_FillByAddress(swigCPtr, memoryAddress);
  }

}

}
