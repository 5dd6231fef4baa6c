/*
 * Wraps a three-component float vector held in unmanaged memory, using the same ownership and
 * disposal scheme as Vector2. It adds construction from a Vector2, cross product, angle, zero
 * tests and in-place resets. Constructors and the Add, Sub, Multiply, Divide, CrossProduct, Abs,
 * Lerp, Negative, Nagative and Normalized results own new memory. The -ed variants, Data and the
 * static constants wrap pointers that Dispose leaves alone. Methods that accept another vector
 * check for a pending unmanaged error and rethrow it as a managed exception.
 */
using System;
using System.Runtime.InteropServices;

namespace SyriNex {

public class Vector3 : IDisposable {
  /// <summary>
  /// Handle to the unmanaged vector. After Dispose it is a zero handle, and members still pass it
  /// on unchanged.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose deletes the memory. It is false for wrappers returned by the -ed
  /// methods, Data and the constants.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Takes the pointer as given with no copy. Passing true makes this wrapper responsible for the
  /// single delete.
  /// </summary>
  internal Vector3(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Maps null to a zero handle, so methods taking a Vector3 forward a zero pointer instead of
  /// throwing a NullReferenceException.
  /// </summary>
  internal static HandleRef getCPtr(Vector3 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Only reached when Dispose was skipped, since Dispose suppresses finalization.
  /// </summary>
  ~Vector3() {
    Dispose();
  }

  /// <summary>
  /// Safe to call repeatedly. Once the handle is zero nothing is deleted. Clearing swigCMemOwn
  /// before delete_Vector3 keeps a racing or repeated call from deleting twice, and the lock
  /// serializes those callers.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Vector3(swigCPtr);
        }
        // Zeroed even when the memory was not owned, so the wrapper stops reaching borrowed
        // memory.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public Vector3() : this(M3DPINVOKE.new_Vector3__SWIG_0(), true) {
  }

  /// <summary>
  /// Copies into new owned memory. If an error is pending it is thrown after this wrapper was built
  /// with ownership of its pointer.
  /// </summary>
  public Vector3(Vector3 vector) : this(M3DPINVOKE.new_Vector3__SWIG_1(Vector3.getCPtr(vector)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Reads the Vector2 through Vector2.getCPtr, so a null or disposed Vector2 arrives as a zero
  /// pointer. z is passed separately.
  /// </summary>
  public Vector3(Vector2 vector, float z) : this(M3DPINVOKE.new_Vector3__SWIG_2(Vector2.getCPtr(vector), z), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// No z is passed. The value z takes is decided on the unmanaged side.
  /// </summary>
  public Vector3(Vector2 vector) : this(M3DPINVOKE.new_Vector3__SWIG_3(Vector2.getCPtr(vector)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Vector3(float x, float y, float z) : this(M3DPINVOKE.new_Vector3__SWIG_4(x, y, z), true) {
  }

  /// <summary>
  /// Differs from the three-float constructor only in omitting z. The resulting z comes from the
  /// unmanaged side.
  /// </summary>
  public Vector3(float x, float y) : this(M3DPINVOKE.new_Vector3__SWIG_5(x, y), true) {
  }

  /// <summary>
  /// Hands the float pointer's handle to the unmanaged constructor. No length or null check happens
  /// here.
  /// </summary>
  public Vector3(SWIGTYPE_p_float data) : this(M3DPINVOKE.new_Vector3__SWIG_6(SWIGTYPE_p_float.getCPtr(data)), true) {
  }

  /// <summary>
  /// Returns a new owning vector that the caller should Dispose, then rethrows any error recorded
  /// for the call.
  /// </summary>
  public Vector3 Add(Vector3 rhs) {
    Vector3 ret = new Vector3(M3DPINVOKE.Vector3_Add(swigCPtr, Vector3.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector3 Negative() {
    return new Vector3(M3DPINVOKE.Vector3_Negative(swigCPtr), true);
  }

  public Vector3 Sub(Vector3 rhs) {
    Vector3 ret = new Vector3(M3DPINVOKE.Vector3_Sub(swigCPtr, Vector3.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector3 Multiply(float rhs) {
    return new Vector3(M3DPINVOKE.Vector3_Multiply__SWIG_0(swigCPtr, rhs), true);
  }

  public Vector3 Multiply(Vector3 rhs) {
    Vector3 ret = new Vector3(M3DPINVOKE.Vector3_Multiply__SWIG_1(swigCPtr, Vector3.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector3 Divide(float rhs) {
    return new Vector3(M3DPINVOKE.Vector3_Divide__SWIG_0(swigCPtr, rhs), true);
  }

  public Vector3 Divide(Vector3 rhs) {
    Vector3 ret = new Vector3(M3DPINVOKE.Vector3_Divide__SWIG_1(swigCPtr, Vector3.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike Add, the result wraps its pointer with ownership false, so disposing it frees nothing.
  /// </summary>
  public Vector3 Added(Vector3 rhs) {
    Vector3 ret = new Vector3(M3DPINVOKE.Vector3_Added(swigCPtr, Vector3.getCPtr(rhs)), false);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector3 Subed(Vector3 rhs) {
    Vector3 ret = new Vector3(M3DPINVOKE.Vector3_Subed(swigCPtr, Vector3.getCPtr(rhs)), false);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Has no pending-error check, like the other overloads that take a float rather than a vector.
  /// </summary>
  public Vector3 Multiplyed(float rhs) {
    return new Vector3(M3DPINVOKE.Vector3_Multiplyed__SWIG_0(swigCPtr, rhs), false);
  }

  public Vector3 Multiplyed(Vector3 rhs) {
    Vector3 ret = new Vector3(M3DPINVOKE.Vector3_Multiplyed__SWIG_1(swigCPtr, Vector3.getCPtr(rhs)), false);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector3 Divided(float rhs) {
    return new Vector3(M3DPINVOKE.Vector3_Divided__SWIG_0(swigCPtr, rhs), false);
  }

  public Vector3 Divided(Vector3 rhs) {
    Vector3 ret = new Vector3(M3DPINVOKE.Vector3_Divided__SWIG_1(swigCPtr, Vector3.getCPtr(rhs)), false);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Changes this vector in place. Normalized returns a new owned vector instead.
  /// </summary>
  public void Normalize() {
    M3DPINVOKE.Vector3_Normalize(swigCPtr);
  }

  public float Length() {
    return M3DPINVOKE.Vector3_Length(swigCPtr);
  }

  public float LengthSquared() {
    return M3DPINVOKE.Vector3_LengthSquared(swigCPtr);
  }

  public float DotProduct(Vector3 rhs) {
    float ret = M3DPINVOKE.Vector3_DotProduct(swigCPtr, Vector3.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public float AbsDotProduct(Vector3 rhs) {
    float ret = M3DPINVOKE.Vector3_AbsDotProduct(swigCPtr, Vector3.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a new owning vector, with the same pending-error check as the other binary calls.
  /// </summary>
  public Vector3 CrossProduct(Vector3 rhs) {
    Vector3 ret = new Vector3(M3DPINVOKE.Vector3_CrossProduct(swigCPtr, Vector3.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector3 Abs() {
    return new Vector3(M3DPINVOKE.Vector3_Abs(swigCPtr), true);
  }

  public Vector3 Lerp(Vector3 rhs, float t) {
    Vector3 ret = new Vector3(M3DPINVOKE.Vector3_Lerp(swigCPtr, Vector3.getCPtr(rhs), t), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool Equals(Vector3 rhs) {
    bool ret = M3DPINVOKE.Vector3_Equals(swigCPtr, Vector3.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the unmanaged result as is. No unit conversion or clamping happens here.
  /// </summary>
  public float Angle(Vector3 rhs) {
    float ret = M3DPINVOKE.Vector3_Angle(swigCPtr, Vector3.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool IsNaN() {
    return M3DPINVOKE.Vector3_IsNaN(swigCPtr);
  }

  public bool IsZero() {
    return M3DPINVOKE.Vector3_IsZero(swigCPtr);
  }

  /// <summary>
  /// A separate unmanaged entry point from Negative. Both return owning wrappers.
  /// </summary>
  public Vector3 Nagative() {
    return new Vector3(M3DPINVOKE.Vector3_Nagative(swigCPtr), true);
  }

  /// <summary>
  /// ToZero and ToOne overwrite this vector in place and return nothing.
  /// </summary>
  public void ToZero() {
    M3DPINVOKE.Vector3_ToZero(swigCPtr);
  }

  public void ToOne() {
    M3DPINVOKE.Vector3_ToOne(swigCPtr);
  }

  public Vector3 Normalized() {
    return new Vector3(M3DPINVOKE.Vector3_Normalized(swigCPtr), true);
  }

  public ulong Address() {
    return M3DPINVOKE.Vector3_Address(swigCPtr);
  }

  /// <summary>
  /// Takes a ulong of the kind Address returns. Its meaning and validity are left to the unmanaged
  /// side.
  /// </summary>
  public void FillByAddress(ulong memoryAddress) {
    M3DPINVOKE.Vector3_FillByAddress(swigCPtr, memoryAddress);
  }

  /// <summary>
  /// Returns a non-owning float pointer wrapper, or null when the unmanaged call yields zero.
  /// </summary>
  public SWIGTYPE_p_float Data() {
    IntPtr cPtr = M3DPINVOKE.Vector3_Data(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_float(cPtr, false);
  }

  public string Tostring() {
    return M3DPINVOKE.Vector3_Tostring(swigCPtr);
  }

  /// <summary>
  /// Each get and set goes straight to unmanaged memory, so there is no managed copy to fall out of
  /// sync.
  /// </summary>
  public float m_x {
    set {
      M3DPINVOKE.Vector3_m_x_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Vector3_m_x_get(swigCPtr);
    } 
  }

  public float m_y {
    set {
      M3DPINVOKE.Vector3_m_y_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Vector3_m_y_get(swigCPtr);
    } 
  }

  public float m_z {
    set {
      M3DPINVOKE.Vector3_m_z_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Vector3_m_z_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Each read allocates a new non-owning wrapper, so disposing it leaves the constant intact. It
  /// returns null if the getter yields zero.
  /// </summary>
  public static Vector3 ZERO {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector3_ZERO_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

  public static Vector3 LEFT {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector3_LEFT_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

  public static Vector3 RIGHT {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector3_RIGHT_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

  public static Vector3 UP {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector3_UP_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

  public static Vector3 DOWN {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector3_DOWN_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

  public static Vector3 FORWARD {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector3_FORWARD_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

  public static Vector3 BACK {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector3_BACK_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

  public static Vector3 ONE {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector3_ONE_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

  public static Vector3 MINIMUM {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector3_MINIMUM_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

  /// <summary>
  /// Like every constant here, each read is a fresh wrapper. Comparing two reads with == compares
  /// references, so use Equals for value comparison.
  /// </summary>
  public static Vector3 MAXMUN {
    get {
      IntPtr cPtr = M3DPINVOKE.Vector3_MAXMUN_get();
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

}

}
