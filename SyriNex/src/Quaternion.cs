/*
 * Wraps a native quaternion so rotations can be built from angles, axes, vector pairs, axis frames
 * and matrices. They can then be normalized, inverted, compared, turned into Euler angles or a
 * Matrix3, and interpolated. Every operation runs in the native library through M3DPINVOKE against
 * the pointer in swigCPtr. The wrapper keeps no numbers of its own, and m_w to m_z read and write
 * the native fields on each access. Methods returning a new Quaternion, Vector3 or Matrix3 hand
 * the caller an owning wrapper, while Data and IDENTITY return borrowed ones.
 */
namespace SyriNex {
	
using System;
using System.Runtime.InteropServices;


public class Quaternion : IDisposable {
	private HandleRef swigCPtr;
	/// <summary>
	/// True only when this wrapper must delete the native quaternion. Borrowed wrappers, such as
	/// those from IDENTITY, hold false.
	/// </summary>
	protected bool swigCMemOwn;

	internal Quaternion(IntPtr cPtr, bool cMemoryOwn) {
		swigCMemOwn = cMemoryOwn;
		swigCPtr = new HandleRef(this, cPtr);
	}

	/// <summary>
	/// A null Quaternion becomes a zero handle, so methods such as DotProduct or Slerp pass it on
	/// to native code rather than throwing here.
	/// </summary>
	internal static HandleRef getCPtr(Quaternion obj) {
		return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	}

	~Quaternion() {
		Dispose();
	}

	/// <summary>
	/// Deletes the native quaternion only when owned, then zeroes the handle, so a second call
	/// finds IntPtr.Zero and skips everything. Suppressing finalization stops the finalizer from
	/// repeating the work.
	/// </summary>
	public virtual void Dispose() {
		lock(this) {
			if(swigCPtr.Handle != IntPtr.Zero) {
				if (swigCMemOwn) {
					swigCMemOwn = false;
					M3DPINVOKE.delete_Quaternion(swigCPtr);
				}
				swigCPtr = new HandleRef(null, IntPtr.Zero);
			}
			GC.SuppressFinalize(this);
		}
	}

  public Quaternion() : this(M3DPINVOKE.new_Quaternion__SWIG_0(), true) {
  }

  public Quaternion(Quaternion quat) : this(M3DPINVOKE.new_Quaternion__SWIG_1(Quaternion.getCPtr(quat)), true) {
    // Rethrows an exception recorded natively while copying quat. The new owning object already
    // exists, so if this throws, only the finalizer frees it.
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Constructors that take only floats are not followed by a pending-exception check.
  /// </summary>
  public Quaternion(float w, float x, float y, float z) : this(M3DPINVOKE.new_Quaternion__SWIG_2(w, x, y, z), true) {
  }

  /// <summary>
  /// data is an opaque pointer wrapper whose pointer is handed over as is. A null wrapper becomes a
  /// zero pointer, and no exception check follows.
  /// </summary>
  public Quaternion(SWIGTYPE_p_float data) : this(M3DPINVOKE.new_Quaternion__SWIG_3(SWIGTYPE_p_float.getCPtr(data)), true) {
  }

  public Quaternion(float angle, Vector3 axis) : this(M3DPINVOKE.new_Quaternion__SWIG_4(angle, Vector3.getCPtr(axis)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Quaternion(float angle) : this(M3DPINVOKE.new_Quaternion__SWIG_5(angle), true) {
  }

  public Quaternion(float x, float y, float z) : this(M3DPINVOKE.new_Quaternion__SWIG_6(x, y, z), true) {
  }

  public Quaternion(Vector3 start, Vector3 end) : this(M3DPINVOKE.new_Quaternion__SWIG_7(Vector3.getCPtr(start), Vector3.getCPtr(end)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Quaternion(Vector3 xAxis, Vector3 yAxis, Vector3 zAxis) : this(M3DPINVOKE.new_Quaternion__SWIG_8(Vector3.getCPtr(xAxis), Vector3.getCPtr(yAxis), Vector3.getCPtr(zAxis)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Quaternion(Matrix3 matrix) : this(M3DPINVOKE.new_Quaternion__SWIG_9(Matrix3.getCPtr(matrix)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// IsZero and ToZero act on this native quaternion and return straight from the native call.
  /// </summary>
  public bool IsZero() {
    return M3DPINVOKE.Quaternion_IsZero(swigCPtr);
  }

  public ulong Address() {
    return M3DPINVOKE.Quaternion_Address(swigCPtr);
  }

  public void FillByAddress(ulong memoryAddress) {
    M3DPINVOKE.Quaternion_FillByAddress(swigCPtr, memoryAddress);
  }

  /// <summary>
  /// The From methods work on this instance's native object rather than returning a new one. Their
  /// constructor counterparts create a new owning quaternion instead.
  /// </summary>
  public void FromAngleAxis(float angle, Vector3 axis) {
    M3DPINVOKE.Quaternion_FromAngleAxis(swigCPtr, angle, Vector3.getCPtr(axis));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void FromEulerAngles(float x, float y, float z) {
    M3DPINVOKE.Quaternion_FromEulerAngles(swigCPtr, x, y, z);
  }

  public void FromRotationTo(Vector3 start, Vector3 end) {
    M3DPINVOKE.Quaternion_FromRotationTo(swigCPtr, Vector3.getCPtr(start), Vector3.getCPtr(end));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void FromAxes(Vector3 xAxis, Vector3 yAxis, Vector3 zAxis) {
    M3DPINVOKE.Quaternion_FromAxes(swigCPtr, Vector3.getCPtr(xAxis), Vector3.getCPtr(yAxis), Vector3.getCPtr(zAxis));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void FromRotationMatrix(Matrix3 matrix) {
    M3DPINVOKE.Quaternion_FromRotationMatrix(swigCPtr, Matrix3.getCPtr(matrix));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the native call's bool. The one-argument overload below calls a separate native entry
  /// point that receives no up vector.
  /// </summary>
  public bool FromLookRotation(Vector3 direction, Vector3 up) {
    bool ret = M3DPINVOKE.Quaternion_FromLookRotation__SWIG_0(swigCPtr, Vector3.getCPtr(direction), Vector3.getCPtr(up));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool FromLookRotation(Vector3 direction) {
    bool ret = M3DPINVOKE.Quaternion_FromLookRotation__SWIG_1(swigCPtr, Vector3.getCPtr(direction));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void Normalize() {
    M3DPINVOKE.Quaternion_Normalize(swigCPtr);
  }

  public void ToZero() {
    M3DPINVOKE.Quaternion_ToZero(swigCPtr);
  }

  /// <summary>
  /// Returns a new owning Quaternion. Normalize, by contrast, returns nothing and works on this
  /// object.
  /// </summary>
  public Quaternion Normalized() {
    return new Quaternion(M3DPINVOKE.Quaternion_Normalized(swigCPtr), true);
  }

  public Quaternion Inverse() {
    return new Quaternion(M3DPINVOKE.Quaternion_Inverse(swigCPtr), true);
  }

  public float LengthSquared() {
    return M3DPINVOKE.Quaternion_LengthSquared(swigCPtr);
  }

  public float DotProduct(Quaternion rhs) {
    float ret = M3DPINVOKE.Quaternion_DotProduct(swigCPtr, Quaternion.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This is an overload, not an override of object.Equals(object). The == operator and collections
  /// that use default equality still compare wrapper references, not native values.
  /// </summary>
  public bool Equals(Quaternion rhs) {
    bool ret = M3DPINVOKE.Quaternion_Equals(swigCPtr, Quaternion.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool IsNaN() {
    return M3DPINVOKE.Quaternion_IsNaN(swigCPtr);
  }

  public Quaternion Conjugate() {
    return new Quaternion(M3DPINVOKE.Quaternion_Conjugate(swigCPtr), true);
  }

  /// <summary>
  /// The returned Vector3 owns its native memory, as do the results of RotationMatrix, Conjugate
  /// and Inverse, so the caller should dispose them.
  /// </summary>
  public Vector3 EulerAngles() {
    return new Vector3(M3DPINVOKE.Quaternion_EulerAngles(swigCPtr), true);
  }

  public float YawAngle() {
    return M3DPINVOKE.Quaternion_YawAngle(swigCPtr);
  }

  public float PitchAngle() {
    return M3DPINVOKE.Quaternion_PitchAngle(swigCPtr);
  }

  public float RollAngle() {
    return M3DPINVOKE.Quaternion_RollAngle(swigCPtr);
  }

  public Matrix3 RotationMatrix() {
    return new Matrix3(M3DPINVOKE.Quaternion_RotationMatrix(swigCPtr), true);
  }

  /// <summary>
  /// t is passed to native code unchanged; no range check is made here. The result is a new owning
  /// Quaternion.
  /// </summary>
  public Quaternion Slerp(Quaternion rhs, float t) {
    Quaternion ret = new Quaternion(M3DPINVOKE.Quaternion_Slerp(swigCPtr, Quaternion.getCPtr(rhs), t), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Quaternion Nlerp(Quaternion rhs, float t, bool shortestPath) {
    Quaternion ret = new Quaternion(M3DPINVOKE.Quaternion_Nlerp__SWIG_0(swigCPtr, Quaternion.getCPtr(rhs), t, shortestPath), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Calls a separate native entry point that takes no shortestPath flag, so path choice for this
  /// overload is made natively.
  /// </summary>
  public Quaternion Nlerp(Quaternion rhs, float t) {
    Quaternion ret = new Quaternion(M3DPINVOKE.Quaternion_Nlerp__SWIG_1(swigCPtr, Quaternion.getCPtr(rhs), t), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a borrowed pointer wrapper, or null when native returns zero. Disposing it does not
  /// free the quaternion's memory.
  /// </summary>
  public SWIGTYPE_p_float Data() {
    IntPtr cPtr = M3DPINVOKE.Quaternion_Data(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_float(cPtr, false);
  }

  /// <summary>
  /// Lowercase s: this is not an override of object.ToString, so string formatting and debuggers
  /// still use the default text.
  /// </summary>
  public string Tostring() {
    return M3DPINVOKE.Quaternion_Tostring(swigCPtr);
  }

  /// <summary>
  /// axis and fAngle are passed by handle, so the native call can write into caller-owned objects.
  /// GetAixsValue and GetAngleValue return the parts separately as new values.
  /// </summary>
  public void GetValue(Vector3 axis, SWIGTYPE_p_float fAngle) {
    M3DPINVOKE.Quaternion_GetValue(swigCPtr, Vector3.getCPtr(axis), SWIGTYPE_p_float.getCPtr(fAngle));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Vector3 GetAixsValue() {
    return new Vector3(M3DPINVOKE.Quaternion_GetAixsValue(swigCPtr), true);
  }

  public float GetAngleValue() {
    return M3DPINVOKE.Quaternion_GetAngleValue(swigCPtr);
  }

  /// <summary>
  /// Each component access is a separate native call, so reading all four costs four calls.
  /// </summary>
  public float m_w {
    set {
      M3DPINVOKE.Quaternion_m_w_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Quaternion_m_w_get(swigCPtr);
    } 
  }

  public float m_x {
    set {
      M3DPINVOKE.Quaternion_m_x_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Quaternion_m_x_get(swigCPtr);
    } 
  }

  public float m_y {
    set {
      M3DPINVOKE.Quaternion_m_y_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Quaternion_m_y_get(swigCPtr);
    } 
  }

  public float m_z {
    set {
      M3DPINVOKE.Quaternion_m_z_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Quaternion_m_z_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Each read makes a fresh non-owning wrapper, so disposing it leaves the native IDENTITY object
  /// in place.
  /// </summary>
  public static Quaternion IDENTITY {
    get {
      IntPtr cPtr = M3DPINVOKE.Quaternion_IDENTITY_get();
      return (cPtr == IntPtr.Zero) ? null : new Quaternion(cPtr, false);
    } 
  }

}

}
