/*
 * Wraps a native plane object behind a HandleRef so managed code can build, redefine, transform
 * and query planes, while all the math runs in the native library through M3DPINVOKE. Each
 * instance records whether it owns its native memory. Objects from the public constructors or from
 * Transformed own it and free it on Dispose or finalization. Wrappers from the field getters and
 * UP only borrow it. Calls that pass wrapper arguments then check for an exception the native side
 * recorded and rethrow it in managed code.
 */
namespace SyriNex {
	
using System;
using System.Runtime.InteropServices;

public class Plane : IDisposable {
	/// <summary>
	/// Holds the native pointer together with this wrapper, which keeps the wrapper reachable while
	/// a native call uses the handle. It becomes IntPtr.Zero after Dispose, and later calls then
	/// pass a zero pointer.
	/// </summary>
	private HandleRef swigCPtr;
	/// <summary>
	/// True only when this wrapper must delete the native object. Dispose clears it before
	/// deleting, so a second pass cannot free the same memory twice.
	/// </summary>
	protected bool swigCMemOwn;

	/// <summary>
	/// Passing false makes a borrowed view whose Dispose frees nothing. The field getters and UP
	/// use it that way.
	/// </summary>
	internal Plane(IntPtr cPtr, bool cMemoryOwn) {
		swigCMemOwn = cMemoryOwn;
		swigCPtr = new HandleRef(this, cPtr);
	}

	/// <summary>
	/// A null Plane becomes a zero handle, so a null argument is handed to native code instead of
	/// failing here.
	/// </summary>
	internal static HandleRef getCPtr(Plane obj) {
		return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	}

	/// <summary>
	/// Runs only if Dispose was never called, because Dispose suppresses finalization.
	/// </summary>
	~Plane() {
		Dispose();
	}

	/// <summary>
	/// After the first call the handle is zero, so later calls skip the branch and do nothing.
	/// Example: for a Plane read from UP, swigCMemOwn is false, so Dispose only drops the handle
	/// and the native UP object stays.
	/// </summary>
	public virtual void Dispose() {
		// Serializes concurrent Dispose calls on the same instance, so only one of them can reach
		// delete_Plane.
		lock(this) {
			if(swigCPtr.Handle != IntPtr.Zero) {
				if (swigCMemOwn) {
					swigCMemOwn = false;
					M3DPINVOKE.delete_Plane(swigCPtr);
				}
				swigCPtr = new HandleRef(null, IntPtr.Zero);
			}
			GC.SuppressFinalize(this);
		}
	}

  public Plane() : this(M3DPINVOKE.new_Plane__SWIG_0(), true) {
  }

  public Plane(Plane plane) : this(M3DPINVOKE.new_Plane__SWIG_1(Plane.getCPtr(plane)), true) {
    // Rethrows an exception the native copy recorded. By this point the owning native object
    // already exists, so if this throws, that object is left for the finalizer to free.
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Plane(Vector3 v0, Vector3 v1, Vector3 v2) : this(M3DPINVOKE.new_Plane__SWIG_2(Vector3.getCPtr(v0), Vector3.getCPtr(v1), Vector3.getCPtr(v2)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Plane(Vector3 normal, Vector3 point) : this(M3DPINVOKE.new_Plane__SWIG_3(Vector3.getCPtr(normal), Vector3.getCPtr(point)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Plane(Vector3 normal, float D) : this(M3DPINVOKE.new_Plane__SWIG_4(Vector3.getCPtr(normal), D), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Plane(Vector4 plane) : this(M3DPINVOKE.new_Plane__SWIG_5(Vector4.getCPtr(plane)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Vector3 v0, Vector3 v1, Vector3 v2) {
    M3DPINVOKE.Plane_Define__SWIG_0(swigCPtr, Vector3.getCPtr(v0), Vector3.getCPtr(v1), Vector3.getCPtr(v2));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Vector3 normal, Vector3 point) {
    M3DPINVOKE.Plane_Define__SWIG_1(swigCPtr, Vector3.getCPtr(normal), Vector3.getCPtr(point));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Vector4 plane) {
    M3DPINVOKE.Plane_Define__SWIG_2(swigCPtr, Vector4.getCPtr(plane));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Transform(Matrix3 transform) {
    M3DPINVOKE.Plane_Transform__SWIG_0(swigCPtr, Matrix3.getCPtr(transform));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Transform(Matrix3x4 transform) {
    M3DPINVOKE.Plane_Transform__SWIG_1(swigCPtr, Matrix3x4.getCPtr(transform));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Transform(Matrix4 transform) {
    M3DPINVOKE.Plane_Transform__SWIG_2(swigCPtr, Matrix4.getCPtr(transform));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The returned Vector3 is created with ownership, so the caller is responsible for disposing it.
  /// The same holds for Reflect, ReflectionMatrix and ToVector4.
  /// </summary>
  public Vector3 Project(Vector3 point) {
    Vector3 ret = new Vector3(M3DPINVOKE.Plane_Project(swigCPtr, Vector3.getCPtr(point)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public float Distance(Vector3 point) {
    float ret = M3DPINVOKE.Plane_Distance(swigCPtr, Vector3.getCPtr(point));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector3 Reflect(Vector3 direction) {
    Vector3 ret = new Vector3(M3DPINVOKE.Plane_Reflect(swigCPtr, Vector3.getCPtr(direction)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Matrix3x4 ReflectionMatrix() {
    return new Matrix3x4(M3DPINVOKE.Plane_ReflectionMatrix(swigCPtr), true);
  }

  /// <summary>
  /// Returns a new owning Plane built from the native result. The Transform overloads return
  /// nothing and work on this plane's own native object instead.
  /// </summary>
  public Plane Transformed(Matrix3 transform) {
    Plane ret = new Plane(M3DPINVOKE.Plane_Transformed__SWIG_0(swigCPtr, Matrix3.getCPtr(transform)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Plane Transformed(Matrix3x4 transform) {
    Plane ret = new Plane(M3DPINVOKE.Plane_Transformed__SWIG_1(swigCPtr, Matrix3x4.getCPtr(transform)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Plane Transformed(Matrix4 transform) {
    Plane ret = new Plane(M3DPINVOKE.Plane_Transformed__SWIG_2(swigCPtr, Matrix4.getCPtr(transform)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Vector4 ToVector4() {
    return new Vector4(M3DPINVOKE.Plane_ToVector4(swigCPtr), true);
  }

  /// <summary>
  /// Address reports a ulong from the native side, and FillByAddress hands a ulong to it for this
  /// object. Neither is followed by a pending-exception check.
  /// </summary>
  public ulong Address() {
    return M3DPINVOKE.Plane_Address(swigCPtr);
  }

  public void FillByAddress(ulong memoryAddress) {
    M3DPINVOKE.Plane_FillByAddress(swigCPtr, memoryAddress);
  }

  /// <summary>
  /// intersectPnt is passed by its handle, so the native call can write into that caller-owned
  /// Vector3. The bool is whatever the native call returns.
  /// </summary>
  public bool GetInsectPnt(Ray ray, Vector3 intersectPnt) {
    bool ret = M3DPINVOKE.Plane_GetInsectPnt(swigCPtr, Ray.getCPtr(ray), Vector3.getCPtr(intersectPnt));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The getter wraps the native pointer without ownership and returns null when native returns
  /// zero. The setter passes the value's handle, so a null value arrives as a zero handle.
  /// </summary>
  public Vector3 m_normal {
    set {
      M3DPINVOKE.Plane_m_normal_set(swigCPtr, Vector3.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Plane_m_normal_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

  public Vector3 m_absNormal {
    set {
      M3DPINVOKE.Plane_m_absNormal_set(swigCPtr, Vector3.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Plane_m_absNormal_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

  /// <summary>
  /// Each read and write goes straight to the native object; nothing is cached in the wrapper.
  /// </summary>
  public float m_d {
    set {
      M3DPINVOKE.Plane_m_d_set(swigCPtr, value);
    } 
    get {
      return M3DPINVOKE.Plane_m_d_get(swigCPtr);
    } 
  }

  /// <summary>
  /// Each read makes a new non-owning wrapper, so disposing it leaves the native UP object in
  /// place.
  /// </summary>
  public static Plane UP {
    get {
      IntPtr cPtr = M3DPINVOKE.Plane_UP_get();
      return (cPtr == IntPtr.Zero) ? null : new Plane(cPtr, false);
    } 
  }

}

}
