/*
 * Wraps one native 3×3 rotation/scale matrix behind a HandleRef, forwarding each operation to a
 * matching M3DPINVOKE entry point with this matrix's handle first, as Matrix4 does. It is what
 * Matrix4, Matrix3x4 and Quaternion hand back for their rotation part; results that are matrices
 * or vectors come back as new wrappers owning fresh native pointers.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class Matrix3 : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal Matrix3(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(Matrix3 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Matrix3() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Matrix3(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Nine entries in parameter order v00 through v22; with float arguments only, no
  /// pending-error check follows.
  /// </summary>
  public Matrix3(float v00, float v01, float v02, float v10, float v11, float v12, float v20, float v21, float v22) : this(M3DPINVOKE.new_Matrix3__SWIG_2(v00, v01, v02, v10, v11, v12, v20, v21, v22), true) {
  }

  public Vector3 Multiply(Vector3 rhs) {
    Vector3 ret = new Vector3(M3DPINVOKE.Matrix3_Multiply__SWIG_0(swigCPtr, Vector3.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The matrix product this × rhs, as a new matrix.
  /// </summary>
  public Matrix3 Multiply(Matrix3 rhs) {
    Matrix3 ret = new Matrix3(M3DPINVOKE.Matrix3_Multiply__SWIG_1(swigCPtr, Matrix3.getCPtr(rhs)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Matrix3 Inverse() {
    Matrix3 ret = new Matrix3(M3DPINVOKE.Matrix3_Inverse(swigCPtr), true);
    return ret;
  }

}

}
