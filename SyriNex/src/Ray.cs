/*
 * Wraps a native ray built from an origin and a direction and answers spatial queries with it. It
 * projects or measures a point, finds the closest point to another ray, and computes hit distances
 * against planes, boxes, frustums, spheres, single triangles and vertex or indexed meshes. Each
 * method forwards swigCPtr and its arguments' handles to M3DPINVOKE and returns floats, bools, or
 * new Vector3 and Ray wrappers. The mesh overloads take raw native buffers described by sizes,
 * starts and counts, and no pending-exception check follows them.
 */
namespace SyriNex {
	
using System;
using System.Runtime.InteropServices;

public class Ray : IDisposable {
	private HandleRef swigCPtr;
	/// <summary>
	/// True only when this wrapper must delete the native ray; borrowed wrappers hold false.
	/// </summary>
	protected bool swigCMemOwn;

	internal Ray(IntPtr cPtr, bool cMemoryOwn) {
		swigCMemOwn = cMemoryOwn;
		swigCPtr = new HandleRef(this, cPtr);
	}

	internal static HandleRef getCPtr(Ray obj) {
		return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
	}

	~Ray() {
		Dispose();
	}

	/// <summary>
	/// Deletes only when owned, clears the flag first, then zeroes the handle, so repeated calls do
	/// nothing. GC.SuppressFinalize keeps the finalizer from running this again.
	/// </summary>
	public virtual void Dispose() {
		lock(this) {
			if(swigCPtr.Handle != IntPtr.Zero) {
				if (swigCMemOwn) {
					swigCMemOwn = false;
					M3DPINVOKE.delete_Ray(swigCPtr);
				}
				swigCPtr = new HandleRef(null, IntPtr.Zero);
			}
			GC.SuppressFinalize(this);
		}
	}

  public Ray() : this(M3DPINVOKE.new_Ray__SWIG_0(), true) {
  }

  /// <summary>
  /// If the native call recorded an exception, it is rethrown here. The owning native ray already
  /// exists by then and is left for the finalizer.
  /// </summary>
  public Ray(Vector3 origin, Vector3 direction) : this(M3DPINVOKE.new_Ray__SWIG_1(Vector3.getCPtr(origin), Vector3.getCPtr(direction)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Ray(Ray ray) : this(M3DPINVOKE.new_Ray__SWIG_2(Ray.getCPtr(ray)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Define resets this native ray through its handle, while the constructors create a new one.
  /// </summary>
  public void Define(Vector3 origin, Vector3 direction) {
    M3DPINVOKE.Ray_Define(swigCPtr, Vector3.getCPtr(origin), Vector3.getCPtr(direction));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Vector3 Project(Vector3 point) {
    Vector3 ret = new Vector3(M3DPINVOKE.Ray_Project(swigCPtr, Vector3.getCPtr(point)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public float Distance(Vector3 point) {
    float ret = M3DPINVOKE.Ray_Distance(swigCPtr, Vector3.getCPtr(point));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a new owning Vector3 that the caller must dispose.
  /// </summary>
  public Vector3 ClosestPoint(Ray ray) {
    Vector3 ret = new Vector3(M3DPINVOKE.Ray_ClosestPoint(swigCPtr, Ray.getCPtr(ray)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The native entry point is chosen at compile time from the argument's static type. Because the
  /// single-argument overloads take different reference types, a literal null is ambiguous and will
  /// not compile without a cast.
  /// </summary>
  public float HitDistance(Plane plane) {
    float ret = M3DPINVOKE.Ray_HitDistance__SWIG_0(swigCPtr, Plane.getCPtr(plane));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public float HitDistance(BoundingBox box) {
    float ret = M3DPINVOKE.Ray_HitDistance__SWIG_1(swigCPtr, BoundingBox.getCPtr(box));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// solidInside is passed straight through. The one-argument overload below calls a different
  /// native entry point that takes no flag.
  /// </summary>
  public float HitDistance(SWIGTYPE_p_M3D__Frustum frustum, bool solidInside) {
    float ret = M3DPINVOKE.Ray_HitDistance__SWIG_2(swigCPtr, SWIGTYPE_p_M3D__Frustum.getCPtr(frustum), solidInside);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public float HitDistance(SWIGTYPE_p_M3D__Frustum frustum) {
    float ret = M3DPINVOKE.Ray_HitDistance__SWIG_3(swigCPtr, SWIGTYPE_p_M3D__Frustum.getCPtr(frustum));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public float HitDistance(SWIGTYPE_p_M3D__Sphere sphere) {
    float ret = M3DPINVOKE.Ray_HitDistance__SWIG_4(swigCPtr, SWIGTYPE_p_M3D__Sphere.getCPtr(sphere));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public float HitDistance(Vector3 v0, Vector3 v1, Vector3 v2) {
    float ret = M3DPINVOKE.Ray_HitDistance__SWIG_5(swigCPtr, Vector3.getCPtr(v0), Vector3.getCPtr(v1), Vector3.getCPtr(v2));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// outNormal is passed by its handle, so the native call can write into that caller-owned
  /// Vector3.
  /// </summary>
  public float HitDistance(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 outNormal) {
    float ret = M3DPINVOKE.Ray_HitDistance__SWIG_6(swigCPtr, Vector3.getCPtr(v0), Vector3.getCPtr(v1), Vector3.getCPtr(v2), Vector3.getCPtr(outNormal));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// vertexData is an opaque pointer, and verteSize, vertexStart and vertexCount go to native code
  /// unchanged with no checks here.
  /// </summary>
  public float HitDistance(SWIGTYPE_p_void vertexData, uint verteSize, uint vertexStart, uint vertexCount, Vector3 outNormal) {
    return M3DPINVOKE.Ray_HitDistance__SWIG_7(swigCPtr, SWIGTYPE_p_void.getCPtr(vertexData), verteSize, vertexStart, vertexCount, Vector3.getCPtr(outNormal));
  }

  public float HitDistance(SWIGTYPE_p_void vertexData, uint verteSize, uint vertexStart, uint vertexCount) {
    return M3DPINVOKE.Ray_HitDistance__SWIG_8(swigCPtr, SWIGTYPE_p_void.getCPtr(vertexData), verteSize, vertexStart, vertexCount);
  }

  /// <summary>
  /// Indexed form: indexData with indeSize, indexStart and indexCount is forwarded unchanged
  /// alongside the vertex buffer and its size.
  /// </summary>
  public float HitDistance(SWIGTYPE_p_void vertexData, uint verteSize, SWIGTYPE_p_void indexData, uint indeSize, uint indexStart, uint indexCount, Vector3 outNormal) {
    return M3DPINVOKE.Ray_HitDistance__SWIG_9(swigCPtr, SWIGTYPE_p_void.getCPtr(vertexData), verteSize, SWIGTYPE_p_void.getCPtr(indexData), indeSize, indexStart, indexCount, Vector3.getCPtr(outNormal));
  }

  public float HitDistance(SWIGTYPE_p_void vertexData, uint verteSize, SWIGTYPE_p_void indexData, uint indeSize, uint indexStart, uint indexCount) {
    return M3DPINVOKE.Ray_HitDistance__SWIG_10(swigCPtr, SWIGTYPE_p_void.getCPtr(vertexData), verteSize, SWIGTYPE_p_void.getCPtr(indexData), indeSize, indexStart, indexCount);
  }

  /// <summary>
  /// Takes the same buffer parameters as the mesh HitDistance overloads and returns the native
  /// bool.
  /// </summary>
  public bool InsideGeometry(SWIGTYPE_p_void vertexData, uint verteSize, uint vertexStart, uint vertexCount) {
    return M3DPINVOKE.Ray_InsideGeometry__SWIG_0(swigCPtr, SWIGTYPE_p_void.getCPtr(vertexData), verteSize, vertexStart, vertexCount);
  }

  public bool InsideGeometry(SWIGTYPE_p_void vertexData, uint verteSize, SWIGTYPE_p_void indexData, uint indeSize, uint indexStart, uint indexCount) {
    return M3DPINVOKE.Ray_InsideGeometry__SWIG_1(swigCPtr, SWIGTYPE_p_void.getCPtr(vertexData), verteSize, SWIGTYPE_p_void.getCPtr(indexData), indeSize, indexStart, indexCount);
  }

  /// <summary>
  /// Returns a new owning Ray built from the native result.
  /// </summary>
  public Ray Transformed(Matrix3x4 transform) {
    Ray ret = new Ray(M3DPINVOKE.Ray_Transformed(swigCPtr, Matrix3x4.getCPtr(transform)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Wraps the result with ownership false and no zero check. A zero pointer therefore yields a
  /// wrapper rather than null, unlike the m_direction getter.
  /// </summary>
  public Vector3 GetDirection() {
    return new Vector3(M3DPINVOKE.Ray_GetDirection(swigCPtr), false);
  }

  public Vector3 GetOrigin() {
    return new Vector3(M3DPINVOKE.Ray_GetOrigin(swigCPtr), false);
  }

  /// <summary>
  /// Address and FillByAddress exchange a ulong with the native side for this ray.
  /// </summary>
  public ulong Address() {
    return M3DPINVOKE.Ray_Address(swigCPtr);
  }

  public void FillByAddress(ulong memoryAddress) {
    M3DPINVOKE.Ray_FillByAddress(swigCPtr, memoryAddress);
  }

  /// <summary>
  /// The getter returns a non-owning wrapper, or null when native returns zero. The setter passes
  /// the value's handle, and a null value becomes a zero handle.
  /// </summary>
  public Vector3 m_origin {
    set {
      M3DPINVOKE.Ray_m_origin_set(swigCPtr, Vector3.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Ray_m_origin_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

  public Vector3 m_direction {
    set {
      M3DPINVOKE.Ray_m_direction_set(swigCPtr, Vector3.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Ray_m_direction_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new Vector3(cPtr, false);
    } 
  }

  /// <summary>
  /// These SbVec3d properties use their own native accessors, separate from those behind m_origin
  /// and m_direction.
  /// </summary>
  public SbVec3d m_dOrigin {
    set {
      M3DPINVOKE.Ray_m_dOrigin_set(swigCPtr, SbVec3d.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Ray_m_dOrigin_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new SbVec3d(cPtr, false);
    } 
  }

  public SbVec3d m_dDirection {
    set {
      M3DPINVOKE.Ray_m_dDirection_set(swigCPtr, SbVec3d.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Ray_m_dDirection_get(swigCPtr);
      return (cPtr == IntPtr.Zero) ? null : new SbVec3d(cPtr, false);
    } 
  }

}

}
