/*
 * Wraps a two-component float vector that lives in unmanaged memory. Each instance holds only a
 * handle to that memory, and every constructor, arithmetic call, component access and constant
 * lookup goes through M3DPINVOKE. Each wrapper records whether it owns its unmanaged object.
 * Constructors and the Add, Sub, Multiply, Divide, Negative, Abs, Lerp and Normalized results own
 * theirs. The -ed variants, Data and the static constants wrap pointers that Dispose leaves alone.
 * Calls that take another vector rethrow any error left pending by the unmanaged side.
 */
using System;
using System.Runtime.InteropServices;

namespace SyriNex {

public class Vector2 : IDisposable {
  /// <summary>
  /// Handle to the unmanaged vector. Dispose sets it to a zero handle, and any member called
  /// afterwards passes that zero pointer on.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// When true, Dispose deletes the unmanaged vector. It is protected, so subclasses can read or
  /// change ownership.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing pointer without copying it. cMemoryOwn decides whether Dispose will delete
  /// it, so pass true only for memory no other holder frees.
  /// </summary>
  internal Vector2(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Hands this vector's handle to unmanaged calls. A null object maps to a zero handle instead of
  /// throwing, so Add(null) forwards a zero pointer.
  /// </summary>
  internal static HandleRef getCPtr(Vector2 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~Vector2() {
    Dispose();
  }

  /// <summary>
  /// The first call deletes owned memory and zeroes the handle. Later calls find a zero handle and
  /// only suppress finalization. Clearing swigCMemOwn before delete_Vector2 keeps any later pass
  /// from deleting again. The lock serializes concurrent callers.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Vector2(swigCPtr);
        }
        // The handle is zeroed for non-owning wrappers too, so a disposed wrapper never reaches
        // memory it merely borrowed.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public Vector2() : this(M3DPINVOKE.new_Vector2__SWIG_0(), true) {
  }

  /// <summary>
  /// Copies into new owned memory. A null or disposed argument arrives as a zero pointer. A pending
  /// error is thrown after this wrapper already exists and owns its pointer.
  /// </summary>
  public Vector2(Vector2 vector) : this(M3DPINVOKE.new_Vector2__SWIG_1(Vector2.getCPtr(vector)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Vector2(float x, float y) : this(M3DPINVOKE.new_Vector2__SWIG_2(x, y), true) {
  }

  public Vector2(SWIGTYPE_p_float data) : this(M3DPINVOKE.new_Vector2__SWIG_3(SWIGTYPE_p_float.getCPtr(data)), true) {
  }

  /// <summary>
  /// Returns a new owning vector, which the caller should Dispose. The pending check turns an error
  /// recorded by the unmanaged side into a managed exception.
  /// </summary>
  public Vector2 Add(Vector2 rhs) {
    Vector2 ret = new Vector2(M3DPINVOKE.Vector2_Add(swigCPtr, Vector2.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector2 Negative() {
    return new Vector2(M3DPINVOKE.Vector2_Negative(swigCPtr), true);
  }

  public Vector2 Sub(Vector2 rhs) {
    Vector2 ret = new Vector2(M3DPINVOKE.Vector2_Sub(swigCPtr, Vector2.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector2 Multiply(float rhs) {
    return new Vector2(M3DPINVOKE.Vector2_Multiply__SWIG_0(swigCPtr, rhs), true);
  }

  public Vector2 Multiply(Vector2 rhs) {
    Vector2 ret = new Vector2(M3DPINVOKE.Vector2_Multiply__SWIG_1(swigCPtr, Vector2.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector2 Divide(float rhs) {
    return new Vector2(M3DPINVOKE.Vector2_Divide__SWIG_0(swigCPtr, rhs), true);
  }

  public Vector2 Divide(Vector2 rhs) {
    Vector2 ret = new Vector2(M3DPINVOKE.Vector2_Divide__SWIG_1(swigCPtr, Vector2.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike Add, the result is wrapped with ownership false, so disposing it never frees the
  /// underlying memory.
  /// </summary>
  public Vector2 Added(Vector2 rhs) {
    Vector2 ret = new Vector2(M3DPINVOKE.Vector2_Added(swigCPtr, Vector2.getCPtr(rhs)), false);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector2 Subed(Vector2 rhs) {
    Vector2 ret = new Vector2(M3DPINVOKE.Vector2_Subed(swigCPtr, Vector2.getCPtr(rhs)), false);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector2 Multiplyed(float rhs) {
    return new Vector2(M3DPINVOKE.Vector2_Multiplyed__SWIG_0(swigCPtr, rhs), false);
  }

  public Vector2 Multiplyed(Vector2 rhs) {
    Vector2 ret = new Vector2(M3DPINVOKE.Vector2_Multiplyed__SWIG_1(swigCPtr, Vector2.getCPtr(rhs)), false);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector2 Divided(float rhs) {
    return new Vector2(M3DPINVOKE.Vector2_Divided__SWIG_0(swigCPtr, rhs), false);
  }

  public Vector2 Divided(Vector2 rhs) {
    Vector2 ret = new Vector2(M3DPINVOKE.Vector2_Divided__SWIG_1(swigCPtr, Vector2.getCPtr(rhs)), false);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Changes this vector in place. Normalized instead returns a new owned vector.
  /// </summary>
  public void Normalize() {
    M3DPINVOKE.Vector2_Normalize(swigCPtr);
  }

  public float Length() {
    return M3DPINVOKE.Vector2_Length(swigCPtr);
  }

  public float LengthSquared() {
    return M3DPINVOKE.Vector2_LengthSquared(swigCPtr);
  }

  public float DotProduct(Vector2 rhs) {
    float ret = M3DPINVOKE.Vector2_DotProduct(swigCPtr, Vector2.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public float AbsDotProduct(Vector2 rhs) {
    float ret = M3DPINVOKE.Vector2_AbsDotProduct(swigCPtr, Vector2.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector2 Abs() {
    return new Vector2(M3DPINVOKE.Vector2_Abs(swigCPtr), true);
  }

  public Vector2 Lerp(Vector2 rhs, float t) {
    Vector2 ret = new Vector2(M3DPINVOKE.Vector2_Lerp(swigCPtr, Vector2.getCPtr(rhs), t), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Compares through the unmanaged side. This overload takes a Vector2, so == on two wrappers
  /// still compares references.
  /// </summary>
  public bool Equals(Vector2 rhs) {
    bool ret = M3DPINVOKE.Vector2_Equals(swigCPtr, Vector2.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool IsNaN() {
    return M3DPINVOKE.Vector2_IsNaN(swigCPtr);
  }

  public Vector2 Normalized() {
    return new Vector2(M3DPINVOKE.Vector2_Normalized(swigCPtr), true);
  }

  /// <summary>
  /// Returns a non-owning wrapper over the component storage, or null when the unmanaged call
  /// yields a zero pointer.
  /// </summary>
  public SWIGTYPE_p_float Data() {
    IntPtr cPtr = M3DPINVOKE.Vector2_Data(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_float(cPtr, false);
  }

  /// <summary>
  /// Returns a ulong, the same type FillByAddress accepts. Neither method checks the value here.
  /// </summary>
  public ulong Address() {
    return M3DPINVOKE.Vector2_Address(swigCPtr);
  }

  public void FillByAddress(ulong memoryAddress) {
    M3DPINVOKE.Vector2_FillByAddress(swigCPtr, memoryAddress);
  }

  public string Tostring() {
    return M3DPINVOKE.Vector2_Tostring(swigCPtr);
  }

  /// <summary>
  /// Every get and set crosses to unmanaged memory with nothing cached, so reads see changes made
  /// through any other wrapper of the same pointer.
  /// </summary>
  public float m_x {
    set {
      M3DPINVOKE.Vector2_m_x_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Vector2_m_x_get(swigCPtr);
    } 
  }

  public float m_y {
    set {
      M3DPINVOKE.Vector2_m_y_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Vector2_m_y_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Each read builds a new non-owning wrapper, so disposing it never frees the constant. It
  /// returns null if the unmanaged getter yields zero.
  /// </summary>
  public static Vector2 ZERO {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector2_ZERO_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector2(cPtr, false);
    } 
  }

  public static Vector2 LEFT {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector2_LEFT_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector2(cPtr, false);
    } 
  }

  public static Vector2 RIGHT {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector2_RIGHT_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector2(cPtr, false);
    } 
  }

  public static Vector2 UP {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector2_UP_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector2(cPtr, false);
    } 
  }

  public static Vector2 DOWN {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector2_DOWN_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector2(cPtr, false);
    } 
  }

  /// <summary>
  /// Follows the ZERO pattern. Two reads are distinct wrapper objects, so compare them with Equals
  /// rather than ==.
  /// </summary>
  public static Vector2 ONE {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector2_ONE_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector2(cPtr, false);
    } 
  }

}

}
