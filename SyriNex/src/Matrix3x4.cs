/*
 * Wraps one native 3×4 matrix behind a HandleRef and forwards every operation to a matching
 * M3DPINVOKE entry point, always passing this matrix's handle first. Operations that yield a
 * matrix, vector or quaternion wrap the returned native pointer in a new wrapper that owns it.
 * In-place operations such as SetTranslation or MultiScale return nothing and act through this
 * matrix's own handle. After a call that takes object arguments, a pending native error is
 * rethrown as a managed exception. Native memory is released once, by Dispose or the finalizer,
 * and only when this wrapper owns it.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class Matrix3x4 : IDisposable {
  /// <summary>
  /// Pairs the native pointer with this wrapper; HandleRef keeps the wrapper from being finalized
  /// while a native call that received the handle is still running. It becomes a zero handle after
  /// Dispose, and any later call passes that zero handle on.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native matrix. Public constructors and returned results
  /// set it; ZERO and IDENTITY leave it false, so Dispose never deletes memory those wrappers do
  /// not own.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts a native pointer; every public constructor chains here with ownership true, after the
  /// native allocation in the chained call has already run.
  /// </summary>
  internal Matrix3x4(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Unwraps a wrapper for a native call; null becomes a zero handle rather than an exception, so a
  /// null argument reaches the native side as a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(Matrix3x4 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Fallback for wrappers never disposed; it runs the same release path, which does nothing more
  /// if Dispose already ran because the handle is then zero.
  /// </summary>
  ~Matrix3x4() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock keeps two threads calling Dispose at once from both deleting the native matrix.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Ownership is cleared before the delete, so a repeated Dispose cannot delete the same
          // memory twice.
          swigCMemOwn = false;
          M3DPINVOKE.delete_Matrix3x4(swigCPtr);
        }
        // Zeroing the handle makes later Dispose calls skip the release; non-owning wrappers reach
        // this too and drop their pointer without freeing it.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Runs on every Dispose, repeat ones included, so the finalizer does not run again after an
      // explicit release.
      GC.SuppressFinalize(this);
    }
  }

  public Matrix3x4() : this(M3DPINVOKE.new_Matrix3x4__SWIG_0(), true) {
  }

  /// <summary>
  /// Copies from another wrapper; a null source passes a zero handle, and any error the native side
  /// flags is thrown once the new wrapper exists.
  /// </summary>
  public Matrix3x4(Matrix3x4 matrix) : this(M3DPINVOKE.new_Matrix3x4__SWIG_1(Matrix3x4.getCPtr(matrix)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Matrix3x4(Matrix3 matrix) : this(M3DPINVOKE.new_Matrix3x4__SWIG_2(Matrix3.getCPtr(matrix)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Matrix3x4(Matrix4 matrix) : this(M3DPINVOKE.new_Matrix3x4__SWIG_3(Matrix4.getCPtr(matrix)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes the twelve entries in parameter order v00 through v23. Calls with only float arguments,
  /// like this one, never check for a pending native error.
  /// </summary>
  public Matrix3x4(float v00, float v01, float v02, float v03, float v10, float v11, float v12, float v13, float v20, float v21, float v22, float v23) : this(M3DPINVOKE.new_Matrix3x4__SWIG_4(v00, v01, v02, v03, v10, v11, v12, v13, v20, v21, v22, v23), true) {
  }

  /// <summary>
  /// Reads the entries from the raw native memory behind data; nothing on this side checks how many
  /// floats that memory holds.
  /// </summary>
  public Matrix3x4(SWIGTYPE_p_float data) : this(M3DPINVOKE.new_Matrix3x4__SWIG_5(SWIGTYPE_p_float.getCPtr(data)), true) {
  }

  /// <summary>
  /// Uniform scale; the next overload takes a Vector3 so each axis gets its own factor.
  /// </summary>
  public Matrix3x4(Vector3 translation, Quaternion rotation, float scale) : this(M3DPINVOKE.new_Matrix3x4__SWIG_6(Vector3.getCPtr(translation), Quaternion.getCPtr(rotation), scale), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Matrix3x4(Vector3 translation, Quaternion rotation, Vector3 scale) : this(M3DPINVOKE.new_Matrix3x4__SWIG_7(Vector3.getCPtr(translation), Quaternion.getCPtr(rotation), Vector3.getCPtr(scale)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each result wraps a fresh native pointer with ownership, so the caller must release it; in a
  /// chain such as a.Multiply(b).Multiply(c) the unnamed intermediate is freed only by its
  /// finalizer.
  /// </summary>
  public Vector3 Multiply(Vector3 rhs) {
    Vector3 ret = new Vector3(M3DPINVOKE.Matrix3x4_Multiply__SWIG_0(swigCPtr, Vector3.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes a four-component vector but returns a three-component one, unlike the Matrix4 overload,
  /// which returns a Vector4.
  /// </summary>
  public Vector3 Multiply(Vector4 rhs) {
    Vector3 ret = new Vector3(M3DPINVOKE.Matrix3x4_Multiply__SWIG_1(swigCPtr, Vector4.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Matrix3x4 Add(Matrix3x4 rhs) {
    Matrix3x4 ret = new Matrix3x4(M3DPINVOKE.Matrix3x4_Add(swigCPtr, Matrix3x4.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Matrix3x4 Sub(Matrix3x4 rhs) {
    Matrix3x4 ret = new Matrix3x4(M3DPINVOKE.Matrix3x4_Sub(swigCPtr, Matrix3x4.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Scalar overload: no object argument, so no pending-error check follows.
  /// </summary>
  public Matrix3x4 Multiply(float rhs) {
    Matrix3x4 ret = new Matrix3x4(M3DPINVOKE.Matrix3x4_Multiply__SWIG_2(swigCPtr, rhs), true);
    return ret;
  }

  public Matrix3x4 Multiply(Matrix3x4 rhs) {
    Matrix3x4 ret = new Matrix3x4(M3DPINVOKE.Matrix3x4_Multiply__SWIG_3(swigCPtr, Matrix3x4.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Multiplying by a Matrix4 yields a Matrix4, not a Matrix3x4.
  /// </summary>
  public Matrix4 Multiply(Matrix4 rhs) {
    Matrix4 ret = new Matrix4(M3DPINVOKE.Matrix3x4_Multiply__SWIG_4(swigCPtr, Matrix4.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The Set*, Multi* and LeftMulti* methods return nothing and pass only this handle plus their
  /// arguments, so any change lands in this matrix's own native memory rather than in a new object.
  /// </summary>
  public void SetTranslation(Vector3 translation) {
    M3DPINVOKE.Matrix3x4_SetTranslation(swigCPtr, Vector3.getCPtr(translation));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetRotation(Matrix3 rotation) {
    M3DPINVOKE.Matrix3x4_SetRotation(swigCPtr, Matrix3.getCPtr(rotation));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetScale(Vector3 scale) {
    M3DPINVOKE.Matrix3x4_SetScale__SWIG_0(swigCPtr, Vector3.getCPtr(scale));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetScale(float scale) {
    M3DPINVOKE.Matrix3x4_SetScale__SWIG_1(swigCPtr, scale);
  }

  /// <summary>
  /// The getters from here down pass only this handle, so none checks for a pending native error;
  /// each returns a new owning wrapper.
  /// </summary>
  public Matrix3 ToMatrix3() {
    Matrix3 ret = new Matrix3(M3DPINVOKE.Matrix3x4_ToMatrix3(swigCPtr), true);
    return ret;
  }

  public Matrix4 ToMatrix4() {
    Matrix4 ret = new Matrix4(M3DPINVOKE.Matrix3x4_ToMatrix4(swigCPtr), true);
    return ret;
  }

  public Matrix3 RotationMatrix() {
    Matrix3 ret = new Matrix3(M3DPINVOKE.Matrix3x4_RotationMatrix(swigCPtr), true);
    return ret;
  }

  public Vector3 Translation() {
    Vector3 ret = new Vector3(M3DPINVOKE.Matrix3x4_Translation(swigCPtr), true);
    return ret;
  }

  public Quaternion Rotation() {
    Quaternion ret = new Quaternion(M3DPINVOKE.Matrix3x4_Rotation(swigCPtr), true);
    return ret;
  }

  public Vector3 Scale() {
    Vector3 ret = new Vector3(M3DPINVOKE.Matrix3x4_Scale(swigCPtr), true);
    return ret;
  }

  public void MultiTranslate(Vector3 mov) {
    M3DPINVOKE.Matrix3x4_MultiTranslate(swigCPtr, Vector3.getCPtr(mov));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void MultiRotatiton(Quaternion rotation) {
    M3DPINVOKE.Matrix3x4_MultiRotatiton(swigCPtr, Quaternion.getCPtr(rotation));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void MultiScale(float scale) {
    M3DPINVOKE.Matrix3x4_MultiScale__SWIG_0(swigCPtr, scale);
  }

  public void MultiScale(Vector3 scale) {
    M3DPINVOKE.Matrix3x4_MultiScale__SWIG_1(swigCPtr, Vector3.getCPtr(scale));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each LeftMulti* method reaches a native entry point separate from its Multi* counterpart; the
  /// side it multiplies on is decided there.
  /// </summary>
  public void LeftMultiTranslate(Vector3 mov) {
    M3DPINVOKE.Matrix3x4_LeftMultiTranslate(swigCPtr, Vector3.getCPtr(mov));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void LeftMultiRotatiton(Quaternion rotation) {
    M3DPINVOKE.Matrix3x4_LeftMultiRotatiton(swigCPtr, Quaternion.getCPtr(rotation));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void LeftMultiScale(float scale) {
    M3DPINVOKE.Matrix3x4_LeftMultiScale__SWIG_0(swigCPtr, scale);
  }

  public void LeftMultiScale(Vector3 scale) {
    M3DPINVOKE.Matrix3x4_LeftMultiScale__SWIG_1(swigCPtr, Vector3.getCPtr(scale));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Comparison happens on the native side, and a null rhs is sent as a zero handle. Because this
  /// overload takes a Matrix3x4, a call typed as object goes to the inherited Equals instead.
  /// </summary>
  public bool Equals(Matrix3x4 rhs) {
    bool ret = M3DPINVOKE.Matrix3x4_Equals(swigCPtr, Matrix3x4.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns nothing, so any result can only come back through this matrix or the objects passed;
  /// the next overload omits lookDistance.
  /// </summary>
  public void GetLookAt(Vector3 eye, Vector3 center, Vector3 up, float lookDistance) {
    M3DPINVOKE.Matrix3x4_GetLookAt__SWIG_0(swigCPtr, Vector3.getCPtr(eye), Vector3.getCPtr(center), Vector3.getCPtr(up), lookDistance);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void GetLookAt(Vector3 eye, Vector3 center, Vector3 up) {
    M3DPINVOKE.Matrix3x4_GetLookAt__SWIG_1(swigCPtr, Vector3.getCPtr(eye), Vector3.getCPtr(center), Vector3.getCPtr(up));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns nothing, so results can only come back through the three objects passed; the caller
  /// creates them before the call and reads them after it.
  /// </summary>
  public void Decompose(Vector3 translation, Quaternion rotation, Vector3 scale) {
    M3DPINVOKE.Matrix3x4_Decompose(swigCPtr, Vector3.getCPtr(translation), Quaternion.getCPtr(rotation), Vector3.getCPtr(scale));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns a new owning wrapper; no pending-error check follows this call.
  /// </summary>
  public Matrix3x4 Inverse() {
    Matrix3x4 ret = new Matrix3x4(M3DPINVOKE.Matrix3x4_Inverse(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// Returns the native matrix location as a number; FillByAddress takes such a number and passes
  /// it to the native side with no checking here.
  /// </summary>
  public ulong Address() {
    ulong ret = M3DPINVOKE.Matrix3x4_Address(swigCPtr);
    return ret;
  }

  public void FillByAddress(ulong memoryAddress) {
    M3DPINVOKE.Matrix3x4_FillByAddress(swigCPtr, memoryAddress);
  }

  /// <summary>
  /// Wraps the native float pointer without ownership, so disposing the result frees nothing; a
  /// zero pointer gives null. The result keeps no reference to this matrix.
  /// </summary>
  public SWIGTYPE_p_float Data() {
    IntPtr cPtr = M3DPINVOKE.Matrix3x4_Data(swigCPtr);
    SWIGTYPE_p_float ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_float(cPtr, false);
    return ret;
  }

  public string ToString() {
    string ret = M3DPINVOKE.Matrix3x4_ToString(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Each element get or set is its own native call, so reading all twelve entries costs twelve
  /// calls through the interop layer.
  /// </summary>
  public float m_m00 {
    set {
      M3DPINVOKE.Matrix3x4_m_m00_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix3x4_m_m00_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m01 {
    set {
      M3DPINVOKE.Matrix3x4_m_m01_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix3x4_m_m01_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m02 {
    set {
      M3DPINVOKE.Matrix3x4_m_m02_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix3x4_m_m02_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m03 {
    set {
      M3DPINVOKE.Matrix3x4_m_m03_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix3x4_m_m03_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m10 {
    set {
      M3DPINVOKE.Matrix3x4_m_m10_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix3x4_m_m10_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m11 {
    set {
      M3DPINVOKE.Matrix3x4_m_m11_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix3x4_m_m11_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m12 {
    set {
      M3DPINVOKE.Matrix3x4_m_m12_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix3x4_m_m12_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m13 {
    set {
      M3DPINVOKE.Matrix3x4_m_m13_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix3x4_m_m13_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m20 {
    set {
      M3DPINVOKE.Matrix3x4_m_m20_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix3x4_m_m20_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m21 {
    set {
      M3DPINVOKE.Matrix3x4_m_m21_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix3x4_m_m21_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m22 {
    set {
      M3DPINVOKE.Matrix3x4_m_m22_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix3x4_m_m22_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m23 {
    set {
      M3DPINVOKE.Matrix3x4_m_m23_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix3x4_m_m23_get(swigCPtr);
      return ret;
    } 
  }
  
  /// <summary>
  /// Each access makes a new non-owning wrapper around the pointer the native side returns, so
  /// disposing it never deletes that memory; a zero pointer yields null.
  /// </summary>
  public static Matrix3x4 ZERO {
    get {
      IntPtr cPtr = M3DPINVOKE.Matrix3x4_ZERO_get();
      Matrix3x4 ret = (cPtr == IntPtr.Zero) ? null : new Matrix3x4(cPtr, false);
      return ret;
    } 
  }
  
  /// <summary>
  /// Same pattern as ZERO: a new non-owning wrapper on each access, or null on a zero pointer.
  /// </summary>
  public static Matrix3x4 IDENTITY {
    get {
      IntPtr cPtr = M3DPINVOKE.Matrix3x4_IDENTITY_get();
      Matrix3x4 ret = (cPtr == IntPtr.Zero) ? null : new Matrix3x4(cPtr, false);
      return ret;
    } 
  }

}

}
