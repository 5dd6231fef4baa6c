/*
 * Wraps a native integer 2D vector, which IntRect returns for its sizes and centres and takes as
 * the point for IsInside. Ownership follows the same rule as the other wrappers: constructors own
 * and delete their native object, while Data and ZERO borrow it. Length and LengthSquared come
 * back from native code as float.
 */
namespace SyriNex {
using System;
using System.Runtime.InteropServices;

public class IntVector2 : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal IntVector2(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IntVector2 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IntVector2() {
    Dispose();
  }

  /// <summary>
  /// Ownership is dropped before delete_IntVector2 and the handle is zeroed, so repeated calls do
  /// nothing.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_IntVector2(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public IntVector2() : this(M3DPINVOKE.new_IntVector2__SWIG_0(), true) {
  }

  public IntVector2(int x, int y) : this(M3DPINVOKE.new_IntVector2__SWIG_1(x, y), true) {
  }

  public IntVector2(SWIGTYPE_p_int data) : this(M3DPINVOKE.new_IntVector2__SWIG_2(SWIGTYPE_p_int.getCPtr(data)), true) {
  }

  /// <summary>
  /// Copy constructor; the pending-exception check rethrows any native error from the copy before
  /// the new object is returned.
  /// </summary>
  public IntVector2(IntVector2 rhs) : this(M3DPINVOKE.new_IntVector2__SWIG_3(IntVector2.getCPtr(rhs)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The pointer wrapper does not own its memory; null when native code returns a zero pointer.
  /// </summary>
  public SWIGTYPE_p_int Data() {
    IntPtr cPtr = M3DPINVOKE.IntVector2_Data(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_int(cPtr, false);
  }

  /// <summary>
  /// Does not override object.ToString.
  /// </summary>
  public string Tostring() {
    string ret = M3DPINVOKE.IntVector2_Tostring(swigCPtr);
    return ret;
  }

  public float Length() {
    float ret = M3DPINVOKE.IntVector2_Length(swigCPtr);
    return ret;
  }

  public float LengthSquared() {
    float ret = M3DPINVOKE.IntVector2_LengthSquared(swigCPtr);
    return ret;
  }

  public int m_x {
    set {
      M3DPINVOKE.IntVector2_m_x_set(swigCPtr, value);
    } 
    get {
      int ret = M3DPINVOKE.IntVector2_m_x_get(swigCPtr);
      return ret;
    } 
  }

  public int m_y {
    set {
      M3DPINVOKE.IntVector2_m_y_set(swigCPtr, value);
    } 
    get {
      int ret = M3DPINVOKE.IntVector2_m_y_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Each read wraps the native ZERO vector without ownership, so setting m_x or m_y through it
  /// writes to that native memory.
  /// </summary>
  public static IntVector2 ZERO {
    get {
      IntPtr cPtr = M3DPINVOKE.IntVector2_ZERO_get();
      return (cPtr == IntPtr.Zero) ? null : new IntVector2(cPtr, false);
    } 
  }

}

}
