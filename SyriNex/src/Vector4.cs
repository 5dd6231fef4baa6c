/*
 * Wraps a native four-component float vector: each instance holds a handle to a native object and
 * forwards every constructor, arithmetic call and component access through M3DPINVOKE. Each result
 * comes back as a new wrapper. Some results own their native object and delete it in Dispose,
 * while others only refer to one and never free it. Calls that take another wrapper check whether
 * the native side recorded an exception and rethrow it once the call returns.
 */
using System;
using System.Runtime.InteropServices;

namespace SyriNex {

public class Vector4 : IDisposable {
  /// <summary>
  /// This instance is stored as the handle's managed owner, which keeps the wrapper reachable while
  /// a native call using the handle runs. It becomes the zero handle after Dispose.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native object. Wrappers built with false only refer to
  /// memory held elsewhere.
  /// </summary>
  protected bool swigCMemOwn;

  internal Vector4(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle, so a null argument reaches the native side as a null
  /// pointer instead of throwing here.
  /// </summary>
  internal static HandleRef getCPtr(Vector4 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs Dispose if the program never did, so an owned native object is still freed when the
  /// wrapper is collected.
  /// </summary>
  ~Vector4() {
    Dispose();
  }

  /// <summary>
  /// The ownership flag is cleared before the delete and the handle zeroed afterwards, so a second
  /// call does nothing, whether it comes from code or from the finalizer. After Dispose, any call
  /// on this instance passes a zero handle.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Vector4(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public Vector4() : this(M3DPINVOKE.new_Vector4__SWIG_0(), true) {
  }

  /// <summary>
  /// The pending-exception check rethrows any error the native side recorded while copying, after
  /// the new owning wrapper has already been built.
  /// </summary>
  public Vector4(Vector4 vector) : this(M3DPINVOKE.new_Vector4__SWIG_1(Vector4.getCPtr(vector)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Vector4(Vector3 vector, float w) : this(M3DPINVOKE.new_Vector4__SWIG_2(Vector3.getCPtr(vector), w), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Vector4(float x, float y, float z, float w) : this(M3DPINVOKE.new_Vector4__SWIG_3(x, y, z, w), true) {
  }

  public Vector4(SWIGTYPE_p_float data) : this(M3DPINVOKE.new_Vector4__SWIG_4(SWIGTYPE_p_float.getCPtr(data)), true) {
  }

  public Vector3 GetVector3() {
    // The returned Vector3 owns its native object and frees it when disposed.
    return new Vector3(M3DPINVOKE.Vector4_GetVector3(swigCPtr), true);
  }

  public Vector4 Add(Vector4 rhs) {
    Vector4 ret = new Vector4(M3DPINVOKE.Vector4_Add(swigCPtr, Vector4.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector4 Negative() {
    return new Vector4(M3DPINVOKE.Vector4_Negative(swigCPtr), true);
  }

  public Vector4 Sub(Vector4 rhs) {
    Vector4 ret = new Vector4(M3DPINVOKE.Vector4_Sub(swigCPtr, Vector4.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector4 Multiply(float rhs) {
    // Overloads that take only floats skip the pending-exception check, so nothing the native side
    // records during them is rethrown here.
    return new Vector4(M3DPINVOKE.Vector4_Multiply__SWIG_0(swigCPtr, rhs), true);
  }

  public Vector4 Multiply(Vector4 rhs) {
    Vector4 ret = new Vector4(M3DPINVOKE.Vector4_Multiply__SWIG_1(swigCPtr, Vector4.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector4 Divede(float rhs) {
    return new Vector4(M3DPINVOKE.Vector4_Divede__SWIG_0(swigCPtr, rhs), true);
  }

  public Vector4 Divede(Vector4 rhs) {
    Vector4 ret = new Vector4(M3DPINVOKE.Vector4_Divede__SWIG_1(swigCPtr, Vector4.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike Add, the result is wrapped with ownership false, so disposing the returned vector never
  /// frees its native memory. Subed, Multiplyed and Divided work the same way.
  /// </summary>
  public Vector4 Added(Vector4 rhs) {
    Vector4 ret = new Vector4(M3DPINVOKE.Vector4_Added(swigCPtr, Vector4.getCPtr(rhs)), false);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector4 Subed(Vector4 rhs) {
    Vector4 ret = new Vector4(M3DPINVOKE.Vector4_Subed(swigCPtr, Vector4.getCPtr(rhs)), false);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector4 Multiplyed(float rhs) {
    return new Vector4(M3DPINVOKE.Vector4_Multiplyed__SWIG_0(swigCPtr, rhs), false);
  }

  public Vector4 Multiplyed(Vector4 rhs) {
    Vector4 ret = new Vector4(M3DPINVOKE.Vector4_Multiplyed__SWIG_1(swigCPtr, Vector4.getCPtr(rhs)), false);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector4 Divided(float rhs) {
    return new Vector4(M3DPINVOKE.Vector4_Divided__SWIG_0(swigCPtr, rhs), false);
  }

  public Vector4 Divided(Vector4 rhs) {
    Vector4 ret = new Vector4(M3DPINVOKE.Vector4_Divided__SWIG_1(swigCPtr, Vector4.getCPtr(rhs)), false);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public float DotProduct(Vector4 rhs) {
    float ret = M3DPINVOKE.Vector4_DotProduct(swigCPtr, Vector4.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public float AbsDotProduct(Vector4 rhs) {
    float ret = M3DPINVOKE.Vector4_AbsDotProduct(swigCPtr, Vector4.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector4 Abs() {
    return new Vector4(M3DPINVOKE.Vector4_Abs(swigCPtr), true);
  }

  public Vector4 Lerp(Vector4 rhs, float t) {
    Vector4 ret = new Vector4(M3DPINVOKE.Vector4_Lerp(swigCPtr, Vector4.getCPtr(rhs), t), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This overloads Equals for Vector4 only and does not override object.Equals or GetHashCode.
  /// Calls through Equals(object), and hashing, still use reference equality.
  /// </summary>
  public bool Equals(Vector4 rhs) {
    bool ret = M3DPINVOKE.Vector4_Equals(swigCPtr, Vector4.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool IsNaN() {
    return M3DPINVOKE.Vector4_IsNaN(swigCPtr);
  }

  /// <summary>
  /// A zero pointer gives null. Otherwise the float pointer is wrapped without ownership, so
  /// disposing it frees nothing.
  /// </summary>
  public SWIGTYPE_p_float Data() {
    IntPtr cPtr = M3DPINVOKE.Vector4_Data(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_float(cPtr, false);
  }

  public ulong Address() {
    return M3DPINVOKE.Vector4_Address(swigCPtr);
  }

  public void FillByAddress(ulong memoryAddress) {
    M3DPINVOKE.Vector4_FillByAddress(swigCPtr, memoryAddress);
  }

  public string Tostring() {
    return M3DPINVOKE.Vector4_Tostring(swigCPtr);
  }

  /// <summary>
  /// Each get or set of a component is a separate native call on the wrapped object, so reading all
  /// four components costs four calls.
  /// </summary>
  public float m_x {
    set {
      M3DPINVOKE.Vector4_m_x_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Vector4_m_x_get(swigCPtr);
    } 
  }

  public float m_y {
    set {
      M3DPINVOKE.Vector4_m_y_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Vector4_m_y_get(swigCPtr);
    } 
  }

  public float m_z {
    set {
      M3DPINVOKE.Vector4_m_z_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Vector4_m_z_get(swigCPtr);
    } 
  }

  public float m_w {
    set {
      M3DPINVOKE.Vector4_m_w_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Vector4_m_w_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Each read builds a new non-owning wrapper around the pointer the native side returns, or null
  /// if that pointer is zero. Disposing the result never frees the native value.
  /// </summary>
  public static Vector4 ZERO {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector4_ZERO_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector4(cPtr, false);
    } 
  }

  public static Vector4 ONE {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector4_ONE_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector4(cPtr, false);
    } 
  }

}

}
