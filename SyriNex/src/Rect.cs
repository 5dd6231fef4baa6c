/*
 * Wraps a native rectangle object in a managed class, and every member passes this wrapper's
 * handle to M3DPINVOKE. Calls that take object arguments check afterwards whether the native side
 * left an exception pending, and throw it in managed code. Rects built by the public constructors
 * own their native object and delete it once, on Dispose or finalization. Wrappers from the static
 * FULL, POSITIVE and ZERO properties and from the m_min and m_max getters are created non-owning.
 * A null Rect, Vector2 or Vector4 argument reaches native code as a zero handle.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class Rect : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the native object; Dispose clears the flag before the delete call,
  /// so the object is deleted at most once.
  /// </summary>
  protected bool swigCMemOwn;

  internal Rect(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // A HandleRef that refers to this wrapper keeps it from being collected while a native call
    // that uses the pointer is still running.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Rect obj) {
    // A null wrapper maps to a zero handle instead of throwing, so the native call decides what a
    // null argument means.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Rect() {
    Dispose();
  }

  /// <summary>
  /// The lock and the zero-handle check make repeated calls harmless: after the first call the
  /// handle is zero, so a later Dispose or the finalizer skips the delete.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Rect(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs even when the handle was already zero, so an explicitly disposed Rect is not
      // finalized again.
      GC.SuppressFinalize(this);
    }
  }

  public Rect() : this(M3DPINVOKE.new_Rect__SWIG_0(), true) {
  }

  public Rect(Vector2 min, Vector2 max) : this(M3DPINVOKE.new_Rect__SWIG_1(Vector2.getCPtr(min), Vector2.getCPtr(max)), true) {
    // Any error the native constructor recorded surfaces here as a managed exception, after the
    // wrapper has already been constructed.
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Rect(float left, float top, float right, float bottom) : this(M3DPINVOKE.new_Rect__SWIG_2(left, top, right, bottom), true) {
  }

  public Rect(Vector4 vector) : this(M3DPINVOKE.new_Rect__SWIG_3(Vector4.getCPtr(vector)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Rect(SWIGTYPE_p_float data) : this(M3DPINVOKE.new_Rect__SWIG_4(SWIGTYPE_p_float.getCPtr(data)), true) {
  }

  public Rect(Rect rect) : this(M3DPINVOKE.new_Rect__SWIG_5(Rect.getCPtr(rect)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Rect rect) {
    M3DPINVOKE.Rect_Define__SWIG_0(swigCPtr, Rect.getCPtr(rect));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Vector2 min, Vector2 max) {
    M3DPINVOKE.Rect_Define__SWIG_1(swigCPtr, Vector2.getCPtr(min), Vector2.getCPtr(max));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Vector2 point) {
    M3DPINVOKE.Rect_Define__SWIG_2(swigCPtr, Vector2.getCPtr(point));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(Vector2 point) {
    M3DPINVOKE.Rect_Merge__SWIG_0(swigCPtr, Vector2.getCPtr(point));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(Rect rect) {
    M3DPINVOKE.Rect_Merge__SWIG_1(swigCPtr, Rect.getCPtr(rect));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Clear() {
    M3DPINVOKE.Rect_Clear(swigCPtr);
  }

  public void Clip(Rect rect) {
    M3DPINVOKE.Rect_Clip(swigCPtr, Rect.getCPtr(rect));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Vector2 Center() {
    // The result is wrapped with ownership, so each call creates a native Vector2 that is freed
    // when that Vector2 is disposed or finalized.
    Vector2 ret = new Vector2(M3DPINVOKE.Rect_Center(swigCPtr), true);
    return ret;
  }

  public Vector2 Size() {
    Vector2 ret = new Vector2(M3DPINVOKE.Rect_Size(swigCPtr), true);
    return ret;
  }

  public Vector2 HalSize() {
    Vector2 ret = new Vector2(M3DPINVOKE.Rect_HalSize(swigCPtr), true);
    return ret;
  }

  public bool Equals(Rect rhs) {
    bool ret = M3DPINVOKE.Rect_Equals(swigCPtr, Rect.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInside(Vector2 point) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.Rect_IsInside(swigCPtr, Vector2.getCPtr(point)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_void Data() {
    IntPtr cPtr = M3DPINVOKE.Rect_Data(swigCPtr);
    // A zero pointer becomes null; otherwise the wrapper does not own the pointer.
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_void(cPtr, false);
  }

  public Vector4 ToVector4() {
    Vector4 ret = new Vector4(M3DPINVOKE.Rect_ToVector4(swigCPtr), true);
    return ret;
  }

  public string Tostring() {
    string ret = M3DPINVOKE.Rect_Tostring(swigCPtr);
    return ret;
  }

  public Vector2 m_min {
    set {
      // The value's handle is passed as it is, so assigning null sends a zero handle to the native
      // setter.
      M3DPINVOKE.Rect_m_min_set(swigCPtr, Vector2.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Rect_m_min_get(swigCPtr);
      // The Vector2 is created with cMemoryOwn false, so disposing it never deletes anything
      // through this pointer.
      return (cPtr == IntPtr.Zero) ? null : new Vector2(cPtr, false);
    } 
  }

  public Vector2 m_max {
    set {
      M3DPINVOKE.Rect_m_max_set(swigCPtr, Vector2.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Rect_m_max_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new Vector2(cPtr, false);
    } 
  }

  public bool m_defined {
    set {
      M3DPINVOKE.Rect_m_defined_set(swigCPtr, value);
    } 
    get {
      bool ret = M3DPINVOKE.Rect_m_defined_get(swigCPtr);
      return ret;
    } 
  }

  public static Rect FULL {
    get {
      // Each read creates a new non-owning wrapper, so disposing one leaves the shared native
      // rectangle in place for later reads.
      IntPtr cPtr = M3DPINVOKE.Rect_FULL_get();
      return (cPtr == IntPtr.Zero) ? null : new Rect(cPtr, false);
    } 
  }

  public static Rect POSITIVE {
    get {
      IntPtr cPtr = M3DPINVOKE.Rect_POSITIVE_get();
      return (cPtr == IntPtr.Zero) ? null : new Rect(cPtr, false);
    } 
  }

  public static Rect ZERO {
    get {
      IntPtr cPtr = M3DPINVOKE.Rect_ZERO_get();
      return (cPtr == IntPtr.Zero) ? null : new Rect(cPtr, false);
    } 
  }

}

}
