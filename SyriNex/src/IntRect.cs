/*
 * Wraps a native integer rectangle with the same ownership pattern as Color. Wrappers built by the
 * public constructors, Size, Center and IsInside own their native memory and delete it on Dispose
 * or finalization, while ZERO and Data only borrow it. The edges live in native memory and are
 * read or written on every m_left, m_top, m_right and m_bottom access.
 */
namespace SyriNex {
using System;
using System.Runtime.InteropServices;

public class IntRect : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True only for wrappers whose native object Dispose must delete.
  /// </summary>
  protected bool swigCMemOwn;

  internal IntRect(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IntRect obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IntRect() {
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before delete_IntRect and the handle is zeroed, so a second call, or the
  /// finalizer after an explicit call, frees nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_IntRect(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public IntRect() : this(M3DPINVOKE.new_IntRect__SWIG_0(), true) {
  }

  public IntRect(int left, int top, int right, int bottom) : this(M3DPINVOKE.new_IntRect__SWIG_1(left, top, right, bottom), true) {
  }

  public IntRect(SWIGTYPE_p_int data) : this(M3DPINVOKE.new_IntRect__SWIG_2(SWIGTYPE_p_int.getCPtr(data)), true) {
  }

  /// <summary>
  /// Size and Center each return a new owned IntVector2, which the caller should dispose.
  /// </summary>
  public IntVector2 Size() {
    IntVector2 ret = new IntVector2(M3DPINVOKE.IntRect_Size(swigCPtr), true);
    return ret;
  }

  public IntVector2 Center() {
    IntVector2 ret = new IntVector2(M3DPINVOKE.IntRect_Center(swigCPtr), true);
    return ret;
  }

  public int Width() {
    int ret = M3DPINVOKE.IntRect_Width(swigCPtr);
    return ret;
  }

  public int Height() {
    int ret = M3DPINVOKE.IntRect_Height(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The result wrapper owns the native Intersection it is given. A null point becomes a zero
  /// handle, and a native error is rethrown after ret is created, leaving ret to the finalizer.
  /// </summary>
  public SWIGTYPE_p_Intersection IsInside(IntVector2 point) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.IntRect_IsInside(swigCPtr, IntVector2.getCPtr(point)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Non-owning wrapper over the rectangle's native int data; null when native code returns a zero
  /// pointer.
  /// </summary>
  public SWIGTYPE_p_int Data() {
    IntPtr cPtr = M3DPINVOKE.IntRect_Data(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_int(cPtr, false);
  }

  /// <summary>
  /// Does not override object.ToString.
  /// </summary>
  public string Tostring() {
    string ret = M3DPINVOKE.IntRect_Tostring(swigCPtr);
    return ret;
  }

  public int m_left {
    set {
      M3DPINVOKE.IntRect_m_left_set(swigCPtr, value);
    } 
    get {
      int ret = M3DPINVOKE.IntRect_m_left_get(swigCPtr);
      return ret;
    } 
  }

  public int m_top {
    set {
      M3DPINVOKE.IntRect_m_top_set(swigCPtr, value);
    } 
    get {
      int ret = M3DPINVOKE.IntRect_m_top_get(swigCPtr);
      return ret;
    } 
  }

  public int m_right {
    set {
      M3DPINVOKE.IntRect_m_right_set(swigCPtr, value);
    } 
    get {
      int ret = M3DPINVOKE.IntRect_m_right_get(swigCPtr);
      return ret;
    } 
  }

  public int m_bottom {
    set {
      M3DPINVOKE.IntRect_m_bottom_set(swigCPtr, value);
    } 
    get {
      int ret = M3DPINVOKE.IntRect_m_bottom_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Creates a new non-owning wrapper on each read; disposing it never frees the native ZERO
  /// rectangle.
  /// </summary>
  public static IntRect ZERO {
    get {
      IntPtr cPtr = M3DPINVOKE.IntRect_ZERO_get();
      return (cPtr == IntPtr.Zero) ? null : new IntRect(cPtr, false);
    } 
  }

}

}
