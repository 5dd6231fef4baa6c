/*
 * Wraps one native 4×4 matrix behind a HandleRef, forwarding each operation to a matching
 * M3DPINVOKE entry point with this matrix's handle first. Results that are matrices, vectors or
 * quaternions come back as new wrappers owning fresh native pointers. Void methods such as Set,
 * Transposed, Ortho, LookAt and ToIdentity act on this matrix's own native memory. Calls with
 * object arguments rethrow any pending native error afterwards. A static BulkTranspose works on
 * raw float buffers, and ownership rules match those of Matrix3x4.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class Matrix4 : IDisposable {
  /// <summary>
  /// HandleRef keeps this wrapper alive while a native call holds the handle; the handle is zero
  /// after Dispose, and later calls pass that zero handle on.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Decides whether Dispose deletes the native matrix; false for the ZERO and IDENTITY wrappers.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts a native pointer; public constructors chain here with ownership true.
  /// </summary>
  internal Matrix4(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper becomes a zero handle, so the native side receives a null pointer instead of a
  /// managed exception being raised here.
  /// </summary>
  internal static HandleRef getCPtr(Matrix4 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Fallback release for wrappers never disposed; it does nothing more once the handle is zero.
  /// </summary>
  ~Matrix4() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock keeps concurrent Dispose calls from deleting the native matrix twice.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          // Cleared before the delete so a second Dispose cannot repeat it.
          swigCMemOwn = false;
          M3DPINVOKE.delete_Matrix4(swigCPtr);
        }
        // Zeroing the handle turns later Dispose calls into no-ops; non-owning wrappers lose their
        // pointer here without freeing it.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Suppresses the finalizer on every Dispose, including repeats.
      GC.SuppressFinalize(this);
    }
  }

  public Matrix4() : this(M3DPINVOKE.new_Matrix4__SWIG_0(), true) {
  }

  public Matrix4(Matrix4 matrix) : this(M3DPINVOKE.new_Matrix4__SWIG_1(Matrix4.getCPtr(matrix)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Builds from a 3×3 matrix; a null source is sent as a zero handle and any flagged native error
  /// is thrown after the wrapper exists.
  /// </summary>
  public Matrix4(Matrix3 matrix) : this(M3DPINVOKE.new_Matrix4__SWIG_2(Matrix3.getCPtr(matrix)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Uniform scale; the next overload takes a per-axis Vector3 scale.
  /// </summary>
  public Matrix4(Vector3 translation, Quaternion rotation, float scale) : this(M3DPINVOKE.new_Matrix4__SWIG_3(Vector3.getCPtr(translation), Quaternion.getCPtr(rotation), scale), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Matrix4(Vector3 translation, Quaternion rotation, Vector3 scale) : this(M3DPINVOKE.new_Matrix4__SWIG_4(Vector3.getCPtr(translation), Quaternion.getCPtr(rotation), Vector3.getCPtr(scale)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Sixteen entries in parameter order v00 through v33; with float arguments only, no
  /// pending-error check follows.
  /// </summary>
  public Matrix4(float v00, float v01, float v02, float v03, float v10, float v11, float v12, float v13, float v20, float v21, float v22, float v23, float v30, float v31, float v32, float v33) : this(M3DPINVOKE.new_Matrix4__SWIG_5(v00, v01, v02, v03, v10, v11, v12, v13, v20, v21, v22, v23, v30, v31, v32, v33), true) {
  }

  /// <summary>
  /// Reads from raw native memory; nothing here checks that the memory holds enough floats.
  /// </summary>
  public Matrix4(SWIGTYPE_p_float data) : this(M3DPINVOKE.new_Matrix4__SWIG_6(SWIGTYPE_p_float.getCPtr(data)), true) {
  }

  /// <summary>
  /// Same input as the raw-data constructor, but writes into this existing matrix instead of
  /// allocating one; no pending-error check follows.
  /// </summary>
  public void Set(SWIGTYPE_p_float data) {
    M3DPINVOKE.Matrix4_Set(swigCPtr, SWIGTYPE_p_float.getCPtr(data));
  }

  /// <summary>
  /// Returns a Vector3 for a Vector3 and a Vector4 for a Vector4, each a new owning wrapper the
  /// caller must release.
  /// </summary>
  public Vector3 Multiply(Vector3 rhs) {
    Vector3 ret = new Vector3(M3DPINVOKE.Matrix4_Multiply__SWIG_0(swigCPtr, Vector3.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector4 Multiply(Vector4 rhs) {
    Vector4 ret = new Vector4(M3DPINVOKE.Matrix4_Multiply__SWIG_1(swigCPtr, Vector4.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Matrix4 Add(Matrix4 rhs) {
    Matrix4 ret = new Matrix4(M3DPINVOKE.Matrix4_Add(swigCPtr, Matrix4.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Matrix4 Sub(Matrix4 rhs) {
    Matrix4 ret = new Matrix4(M3DPINVOKE.Matrix4_Sub(swigCPtr, Matrix4.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Matrix4 Multiply(float rhs) {
    Matrix4 ret = new Matrix4(M3DPINVOKE.Matrix4_Multiply__SWIG_2(swigCPtr, rhs), true);
    return ret;
  }

  public Matrix4 Multiply(Matrix4 rhs) {
    Matrix4 ret = new Matrix4(M3DPINVOKE.Matrix4_Multiply__SWIG_3(swigCPtr, Matrix4.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Multiplying by a Matrix3x4 or a Quaternion still yields a Matrix4.
  /// </summary>
  public Matrix4 Multiply(Matrix3x4 rhs) {
    Matrix4 ret = new Matrix4(M3DPINVOKE.Matrix4_Multiply__SWIG_4(swigCPtr, Matrix3x4.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Matrix4 Multiply(Quaternion rhs) {
    Matrix4 ret = new Matrix4(M3DPINVOKE.Matrix4_Multiply__SWIG_5(swigCPtr, Quaternion.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Setters pass only this handle and their argument, so the change lands in this matrix; the
  /// object-taking ones check for a pending error afterwards.
  /// </summary>
  public void SetTranslation(Vector3 translation) {
    M3DPINVOKE.Matrix4_SetTranslation(swigCPtr, Vector3.getCPtr(translation));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetRotation(Matrix3 rotation) {
    M3DPINVOKE.Matrix4_SetRotation(swigCPtr, Matrix3.getCPtr(rotation));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetScale(Vector3 scale) {
    M3DPINVOKE.Matrix4_SetScale__SWIG_0(swigCPtr, Vector3.getCPtr(scale));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void SetScale(float scale) {
    M3DPINVOKE.Matrix4_SetScale__SWIG_1(swigCPtr, scale);
  }

  public Matrix3 ToMatrix3() {
    Matrix3 ret = new Matrix3(M3DPINVOKE.Matrix4_ToMatrix3(swigCPtr), true);
    return ret;
  }

  public Matrix3 RotationMatrix() {
    Matrix3 ret = new Matrix3(M3DPINVOKE.Matrix4_RotationMatrix(swigCPtr), true);
    return ret;
  }

  public Vector3 Translation() {
    Vector3 ret = new Vector3(M3DPINVOKE.Matrix4_Translation(swigCPtr), true);
    return ret;
  }

  public void MultiTranslate(Vector3 mov) {
    M3DPINVOKE.Matrix4_MultiTranslate(swigCPtr, Vector3.getCPtr(mov));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void MultiRotatiton(Quaternion rotation) {
    M3DPINVOKE.Matrix4_MultiRotatiton(swigCPtr, Quaternion.getCPtr(rotation));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Only a uniform scale is offered here, unlike Matrix3x4, which also takes a Vector3.
  /// </summary>
  public void MultiScale(float scale) {
    M3DPINVOKE.Matrix4_MultiScale(swigCPtr, scale);
  }

  /// <summary>
  /// No arguments and no return value, so it can only reset this matrix's own native memory.
  /// </summary>
  public void ToIdentity() {
    M3DPINVOKE.Matrix4_ToIdentity(swigCPtr);
  }

  public Quaternion Rotation() {
    Quaternion ret = new Quaternion(M3DPINVOKE.Matrix4_Rotation(swigCPtr), true);
    return ret;
  }

  public Vector3 Scale() {
    Vector3 ret = new Vector3(M3DPINVOKE.Matrix4_Scale(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// Returns a new owning wrapper, while Transposed below returns nothing and so can only act on
  /// this matrix in place.
  /// </summary>
  public Matrix4 Transpose() {
    Matrix4 ret = new Matrix4(M3DPINVOKE.Matrix4_Transpose(swigCPtr), true);
    return ret;
  }

  public void Transposed() {
    M3DPINVOKE.Matrix4_Transposed(swigCPtr);
  }

  /// <summary>
  /// Void and float-only: writes the result into this matrix, with no pending-error check.
  /// </summary>
  public void Ortho(float left, float right, float bottom, float top, float nearPlane, float farPlane) {
    M3DPINVOKE.Matrix4_Ortho(swigCPtr, left, right, bottom, top, nearPlane, farPlane);
  }

  /// <summary>
  /// Takes eye, center and up as nine separate floats, unlike the Vector3-based GetLookAt on
  /// Matrix3x4; the result lands in this matrix.
  /// </summary>
  public void LookAt(float eyeX, float eyeY, float eyeZ, float centerX, float centerY, float centerZ, float upX, float upY, float upZ) {
    M3DPINVOKE.Matrix4_LookAt(swigCPtr, eyeX, eyeY, eyeZ, centerX, centerY, centerZ, upX, upY, upZ);
  }

  /// <summary>
  /// Native comparison; because it takes a Matrix4, a call typed as object uses the inherited
  /// Equals instead.
  /// </summary>
  public bool Equals(Matrix4 rhs) {
    bool ret = M3DPINVOKE.Matrix4_Equals(swigCPtr, Matrix4.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns nothing, so the caller supplies the three objects beforehand and reads the results
  /// from them after the call.
  /// </summary>
  public void Decompose(Vector3 translation, Quaternion rotation, Vector3 scale) {
    M3DPINVOKE.Matrix4_Decompose(swigCPtr, Vector3.getCPtr(translation), Quaternion.getCPtr(rotation), Vector3.getCPtr(scale));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Matrix4 Inverse() {
    Matrix4 ret = new Matrix4(M3DPINVOKE.Matrix4_Inverse(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// Non-owning wrapper over the native float pointer, or null for a zero pointer; disposing it
  /// frees nothing, and it keeps no reference to this matrix.
  /// </summary>
  public SWIGTYPE_p_float Data() {
    IntPtr cPtr = M3DPINVOKE.Matrix4_Data(swigCPtr);
    SWIGTYPE_p_float ret = (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_float(cPtr, false);
    return ret;
  }

  public string Tostring() {
    string ret = M3DPINVOKE.Matrix4_Tostring(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Returns the native location as a number, which FillByAddress accepts and passes on unchecked.
  /// </summary>
  public ulong Address() {
    ulong ret = M3DPINVOKE.Matrix4_Address(swigCPtr);
    return ret;
  }

  public void FillByAddress(ulong memoryAddress) {
    M3DPINVOKE.Matrix4_FillByAddress(swigCPtr, memoryAddress);
  }

  /// <summary>
  /// Every element get or set is a separate native call; reading all sixteen costs sixteen calls.
  /// </summary>
  public float m_m00 {
    set {
      M3DPINVOKE.Matrix4_m_m00_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m00_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m01 {
    set {
      M3DPINVOKE.Matrix4_m_m01_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m01_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m02 {
    set {
      M3DPINVOKE.Matrix4_m_m02_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m02_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m03 {
    set {
      M3DPINVOKE.Matrix4_m_m03_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m03_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m10 {
    set {
      M3DPINVOKE.Matrix4_m_m10_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m10_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m11 {
    set {
      M3DPINVOKE.Matrix4_m_m11_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m11_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m12 {
    set {
      M3DPINVOKE.Matrix4_m_m12_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m12_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m13 {
    set {
      M3DPINVOKE.Matrix4_m_m13_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m13_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m20 {
    set {
      M3DPINVOKE.Matrix4_m_m20_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m20_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m21 {
    set {
      M3DPINVOKE.Matrix4_m_m21_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m21_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m22 {
    set {
      M3DPINVOKE.Matrix4_m_m22_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m22_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m23 {
    set {
      M3DPINVOKE.Matrix4_m_m23_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m23_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m30 {
    set {
      M3DPINVOKE.Matrix4_m_m30_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m30_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m31 {
    set {
      M3DPINVOKE.Matrix4_m_m31_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m31_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m32 {
    set {
      M3DPINVOKE.Matrix4_m_m32_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m32_get(swigCPtr);
      return ret;
    } 
  }
  
  public float m_m33 {
    set {
      M3DPINVOKE.Matrix4_m_m33_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Matrix4_m_m33_get(swigCPtr);
      return ret;
    } 
  }
  
  /// <summary>
  /// Static: both buffers and count go straight to the native side, and nothing here checks that
  /// dest and src hold count matrices.
  /// </summary>
  public static void BulkTranspose(SWIGTYPE_p_float dest, SWIGTYPE_p_float src, uint count) {
    M3DPINVOKE.Matrix4_BulkTranspose(SWIGTYPE_p_float.getCPtr(dest), SWIGTYPE_p_float.getCPtr(src), count);
  }

  /// <summary>
  /// Each access wraps the native pointer anew without ownership, so Dispose never deletes it; a
  /// zero pointer yields null.
  /// </summary>
  public static Matrix4 ZERO {
    get {
      IntPtr cPtr = M3DPINVOKE.Matrix4_ZERO_get();
      Matrix4 ret = (cPtr == IntPtr.Zero) ? null : new Matrix4(cPtr, false);
      return ret;
    } 
  }
  
  /// <summary>
  /// Same as ZERO: non-owning, null on a zero pointer.
  /// </summary>
  public static Matrix4 IDENTITY {
    get {
      IntPtr cPtr = M3DPINVOKE.Matrix4_IDENTITY_get();
      Matrix4 ret = (cPtr == IntPtr.Zero) ? null : new Matrix4(cPtr, false);
      return ret;
    } 
  }

}

}
