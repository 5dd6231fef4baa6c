/*
 * Wraps a native bounding box behind a HandleRef and forwards every operation to M3DPINVOKE entry
 * points, passing this object's handle plus the handles of any argument wrappers. Constructors,
 * Center, Size, HalfSize, Transformed, Projected and IsInside take ownership of what the native
 * side returns, so disposing those wrappers deletes it, while most field and static getters wrap
 * pointers without ownership. After many native calls the code checks
 * M3DPINVOKE.SWIGPendingException and rethrows a pending native error as a managed exception.
 * Dispose zeroes the handle that every other member passes on, so it should be the last call on an
 * instance.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class BoundingBox : IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper; HandleRef keeps the wrapper reachable while an
  /// interop call that receives it is running, and Dispose replaces it with a zero handle.
  /// </summary>
  private global::System.Runtime.InteropServices.HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native box in Dispose; it is cleared before the delete
  /// so the delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// cMemoryOwn decides ownership: the public constructors and Transformed or Projected results
  /// pass true, while field and static getters pass false, so disposing those wrappers never
  /// deletes memory they did not create.
  /// </summary>
  internal BoundingBox(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  /// <summary>
  /// Turns a possibly null wrapper into the handle sent to native calls; a null argument becomes a
  /// zero handle instead of failing in managed code.
  /// </summary>
  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(BoundingBox obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only when Dispose was never called, because Dispose suppresses finalization; an owned
  /// native box is then freed when the wrapper is collected.
  /// </summary>
  ~BoundingBox() {
    Dispose();
  }

  public virtual void Dispose() {
    // Locking the instance stops two Dispose calls, such as an explicit call and the finalizer,
    // from both seeing a non-zero handle and deleting twice.
    lock(this) {
      // A zero handle means the wrapper was already disposed, so repeat calls skip the delete.
      if(swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwn) {
          // Cleared before the delete so that, even if delete_BoundingBox throws, a later Dispose
          // does not try to delete again.
          swigCMemOwn = false;
          M3DPINVOKE.delete_BoundingBox(swigCPtr);
        }
        // Non-owning wrappers also reach this line: they drop the pointer without deleting the
        // native object.
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      // Once Dispose has run, the finalizer has nothing left to do, so it is skipped.
      global::System.GC.SuppressFinalize(this);
    }
  }

  public BoundingBox() : this(M3DPINVOKE.new_BoundingBox__SWIG_0(), true) {
  }

  /// <summary>
  /// The wrapper holds and owns the pointer returned for it, not box's pointer, so disposing this
  /// wrapper deletes only the returned object and leaves box's handle untouched.
  /// </summary>
  public BoundingBox(BoundingBox box) : this(M3DPINVOKE.new_BoundingBox__SWIG_1(BoundingBox.getCPtr(box)), true) {
    // A native failure shows up as a pending exception rather than a thrown one; checking it here
    // turns it into a managed exception, even though the base constructor has already stored the
    // handle.
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public BoundingBox(SWIGTYPE_p_Rect rect) : this(M3DPINVOKE.new_BoundingBox__SWIG_2(SWIGTYPE_p_Rect.getCPtr(rect)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public BoundingBox(Vector3 min, Vector3 max) : this(M3DPINVOKE.new_BoundingBox__SWIG_3(Vector3.getCPtr(min), Vector3.getCPtr(max)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Only value arguments are passed here, so no handle conversion is needed.
  /// </summary>
  public BoundingBox(float min, float max) : this(M3DPINVOKE.new_BoundingBox__SWIG_4(min, max), true) {
  }

  /// <summary>
  /// count is handed to the native side together with the handle of vertices and is not checked in
  /// managed code.
  /// </summary>
  public BoundingBox(Vector3 vertices, uint count) : this(M3DPINVOKE.new_BoundingBox__SWIG_5(Vector3.getCPtr(vertices), count), true) {
  }

  public BoundingBox(SWIGTYPE_p_M3D__Frustum frustum) : this(M3DPINVOKE.new_BoundingBox__SWIG_6(SWIGTYPE_p_M3D__Frustum.getCPtr(frustum)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public BoundingBox(SWIGTYPE_p_M3D__Polyhedron poly) : this(M3DPINVOKE.new_BoundingBox__SWIG_7(SWIGTYPE_p_M3D__Polyhedron.getCPtr(poly)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public BoundingBox(SWIGTYPE_p_M3D__Sphere sphere) : this(M3DPINVOKE.new_BoundingBox__SWIG_8(SWIGTYPE_p_M3D__Sphere.getCPtr(sphere)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Define and Merge return nothing; any change they make is read back through m_min, m_max,
  /// Center, Size or Defined.
  /// </summary>
  public void Define(BoundingBox box) {
    M3DPINVOKE.BoundingBox_Define__SWIG_0(swigCPtr, BoundingBox.getCPtr(box));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(SWIGTYPE_p_Rect rect) {
    M3DPINVOKE.BoundingBox_Define__SWIG_1(swigCPtr, SWIGTYPE_p_Rect.getCPtr(rect));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(Vector3 min, Vector3 max) {
    M3DPINVOKE.BoundingBox_Define__SWIG_2(swigCPtr, Vector3.getCPtr(min), Vector3.getCPtr(max));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(float min, float max) {
    M3DPINVOKE.BoundingBox_Define__SWIG_3(swigCPtr, min, max);
  }

  public void Define(Vector3 point) {
    M3DPINVOKE.BoundingBox_Define__SWIG_4(swigCPtr, Vector3.getCPtr(point));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A null point reaches the native side as a zero handle through Vector3.getCPtr.
  /// </summary>
  public void Merge(Vector3 point) {
    M3DPINVOKE.BoundingBox_Merge__SWIG_0(swigCPtr, Vector3.getCPtr(point));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(BoundingBox box) {
    M3DPINVOKE.BoundingBox_Merge__SWIG_1(swigCPtr, BoundingBox.getCPtr(box));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// As with the constructor of the same shape, count travels with the single handle of vertices
  /// and is not checked here.
  /// </summary>
  public void Define(Vector3 vertices, uint count) {
    M3DPINVOKE.BoundingBox_Define__SWIG_5(swigCPtr, Vector3.getCPtr(vertices), count);
  }

  public void Define(SWIGTYPE_p_M3D__Frustum frustum) {
    M3DPINVOKE.BoundingBox_Define__SWIG_6(swigCPtr, SWIGTYPE_p_M3D__Frustum.getCPtr(frustum));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(SWIGTYPE_p_M3D__Polyhedron poly) {
    M3DPINVOKE.BoundingBox_Define__SWIG_7(swigCPtr, SWIGTYPE_p_M3D__Polyhedron.getCPtr(poly));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Define(SWIGTYPE_p_M3D__Sphere sphere) {
    M3DPINVOKE.BoundingBox_Define__SWIG_8(swigCPtr, SWIGTYPE_p_M3D__Sphere.getCPtr(sphere));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(Vector3 vertices, uint count) {
    M3DPINVOKE.BoundingBox_Merge__SWIG_2(swigCPtr, Vector3.getCPtr(vertices), count);
  }

  public void Merge(SWIGTYPE_p_M3D__Frustum frustum) {
    M3DPINVOKE.BoundingBox_Merge__SWIG_3(swigCPtr, SWIGTYPE_p_M3D__Frustum.getCPtr(frustum));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Merge(SWIGTYPE_p_M3D__Sphere sphere) {
    M3DPINVOKE.BoundingBox_Merge__SWIG_4(swigCPtr, SWIGTYPE_p_M3D__Sphere.getCPtr(sphere));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// box goes through getCPtr, so a null box reaches the native side as a zero pointer.
  /// </summary>
  public void Clip(BoundingBox box) {
    M3DPINVOKE.BoundingBox_Clip(swigCPtr, BoundingBox.getCPtr(box));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Transform passes this box's own handle and returns nothing, whereas Transformed returns a
  /// separate owned BoundingBox.
  /// </summary>
  public void Transform(Matrix3 transform) {
    M3DPINVOKE.BoundingBox_Transform__SWIG_0(swigCPtr, Matrix3.getCPtr(transform));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Transform(Matrix3x4 transform) {
    M3DPINVOKE.BoundingBox_Transform__SWIG_1(swigCPtr, Matrix3x4.getCPtr(transform));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public void Clear() {
    M3DPINVOKE.BoundingBox_Clear(swigCPtr);
  }

  /// <summary>
  /// Each call wraps the returned pointer with ownership, so every result is a fresh Vector3 that
  /// should be disposed by its caller.
  /// </summary>
  public Vector3 Center() {
    return new Vector3(M3DPINVOKE.BoundingBox_Center(swigCPtr), true);
  }

  public Vector3 Size() {
    return new Vector3(M3DPINVOKE.BoundingBox_Size(swigCPtr), true);
  }

  public Vector3 HalfSize() {
    return new Vector3(M3DPINVOKE.BoundingBox_HalfSize(swigCPtr), true);
  }

  /// <summary>
  /// Length and the per-axis lengths return plain floats straight from the native side with no
  /// wrapper to dispose.
  /// </summary>
  public float Length() {
    return M3DPINVOKE.BoundingBox_Length(swigCPtr);
  }

  public float GetXLength() {
    return M3DPINVOKE.BoundingBox_GetXLength(swigCPtr);
  }

  public float GetYLength() {
    return M3DPINVOKE.BoundingBox_GetYLength(swigCPtr);
  }

  public float GetZLength() {
    return M3DPINVOKE.BoundingBox_GetZLength(swigCPtr);
  }

  public BoundingBox Transformed(Matrix3 transform) {
    // ret owns its native box and is built before the pending check, so if a native error is
    // pending, the throw leaves ret unreachable and its finalizer deletes the box.
    BoundingBox ret = new BoundingBox(M3DPINVOKE.BoundingBox_Transformed__SWIG_0(swigCPtr, Matrix3.getCPtr(transform)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public BoundingBox Transformed(Matrix3x4 transform) {
    BoundingBox ret = new BoundingBox(M3DPINVOKE.BoundingBox_Transformed__SWIG_1(swigCPtr, Matrix3x4.getCPtr(transform)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The Matrix4 overload returns a rect wrapper that owns its native result, while the Plane
  /// overload returns an owned BoundingBox.
  /// </summary>
  public SWIGTYPE_p_Rect Projected(Matrix4 projection) {
    SWIGTYPE_p_Rect ret = new SWIGTYPE_p_Rect(M3DPINVOKE.BoundingBox_Projected__SWIG_0(swigCPtr, Matrix4.getCPtr(projection)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public BoundingBox Projected(Plane plane) {
    BoundingBox ret = new BoundingBox(M3DPINVOKE.BoundingBox_Projected__SWIG_1(swigCPtr, Plane.getCPtr(plane)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The intersection result comes back as an opaque native object wrapped with ownership, so each
  /// call creates one owned wrapper.
  /// </summary>
  public SWIGTYPE_p_Intersection IsInside(Vector3 point) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.BoundingBox_IsInside__SWIG_0(swigCPtr, Vector3.getCPtr(point)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInside(Vector3 start, Vector3 end) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.BoundingBox_IsInside__SWIG_1(swigCPtr, Vector3.getCPtr(start), Vector3.getCPtr(end)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInside(BoundingBox box) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.BoundingBox_IsInside__SWIG_2(swigCPtr, BoundingBox.getCPtr(box)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInsideFast(BoundingBox box) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.BoundingBox_IsInsideFast__SWIG_0(swigCPtr, BoundingBox.getCPtr(box)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInside(SWIGTYPE_p_M3D__Sphere sphere) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.BoundingBox_IsInside__SWIG_3(swigCPtr, SWIGTYPE_p_M3D__Sphere.getCPtr(sphere)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_Intersection IsInsideFast(SWIGTYPE_p_M3D__Sphere sphere) {
    SWIGTYPE_p_Intersection ret = new SWIGTYPE_p_Intersection(M3DPINVOKE.BoundingBox_IsInsideFast__SWIG_1(swigCPtr, SWIGTYPE_p_M3D__Sphere.getCPtr(sphere)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// outPoints is passed by handle, and the wrapper object itself is never replaced; the bool is
  /// the native result passed through unchanged.
  /// </summary>
  public bool GetTriangleArray(SWIGTYPE_p_vectorT_float_t outPoints) {
    bool ret = M3DPINVOKE.BoundingBox_GetTriangleArray(swigCPtr, SWIGTYPE_p_vectorT_float_t.getCPtr(outPoints));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool GetVertexs(SWIGTYPE_p_vectorT_float_t outPoints) {
    bool ret = M3DPINVOKE.BoundingBox_GetVertexs(swigCPtr, SWIGTYPE_p_vectorT_float_t.getCPtr(outPoints));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Defined is a native method call, separate from the m_defined field property below.
  /// </summary>
  public bool Defined() {
    return M3DPINVOKE.BoundingBox_Defined(swigCPtr);
  }

  /// <summary>
  /// The name differs in case from ToString, so this does not override object.ToString, and string
  /// formatting never calls it.
  /// </summary>
  public string Tostring() {
    return M3DPINVOKE.BoundingBox_Tostring(swigCPtr);
  }

  public void ScaleBox(float scale) {
    M3DPINVOKE.BoundingBox_ScaleBox(swigCPtr, scale);
  }

  /// <summary>
  /// Address and FillByAddress exchange a raw ulong with the native side, and managed code performs
  /// no check on that value.
  /// </summary>
  public ulong Address() {
    return M3DPINVOKE.BoundingBox_Address(swigCPtr);
  }

  public void FillByAddress(ulong memoryAddress) {
    M3DPINVOKE.BoundingBox_FillByAddress(swigCPtr, memoryAddress);
  }

  /// <summary>
  /// Static properties reach class-level native data shared by every instance; getters return null
  /// for a zero pointer and otherwise a non-owning wrapper, and setters send the value's handle.
  /// </summary>
  public static SWIGTYPE_p_M3D_INDEX_TYPE boxIndexs {
    set {
      M3DPINVOKE.BoundingBox_boxIndexs_set(SWIGTYPE_p_M3D_INDEX_TYPE.getCPtr(value));
    } 
    get {
      global::System.IntPtr cPtr = M3DPINVOKE.BoundingBox_boxIndexs_get();
      SWIGTYPE_p_M3D_INDEX_TYPE ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_M3D_INDEX_TYPE(cPtr, false);
      return ret;
    } 
  }

  public static SWIGTYPE_p_M3D_INDEX_TYPE chicunIndexs {
    set {
      M3DPINVOKE.BoundingBox_chicunIndexs_set(SWIGTYPE_p_M3D_INDEX_TYPE.getCPtr(value));
    } 
    get {
      global::System.IntPtr cPtr = M3DPINVOKE.BoundingBox_chicunIndexs_get();
      SWIGTYPE_p_M3D_INDEX_TYPE ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_M3D_INDEX_TYPE(cPtr, false);
      return ret;
    } 
  }

  /// <summary>
  /// Each read of triIndex builds a new non-owning wrapper over the returned pointer.
  /// </summary>
  public static SWIGTYPE_p_a_3__int triIndex {
    set {
      M3DPINVOKE.BoundingBox_triIndex_set(SWIGTYPE_p_a_3__int.getCPtr(value));
    } 
    get {
      global::System.IntPtr cPtr = M3DPINVOKE.BoundingBox_triIndex_get();
      SWIGTYPE_p_a_3__int ret = (cPtr == global::System.IntPtr.Zero) ? null : new SWIGTYPE_p_a_3__int(cPtr, false);
      return ret;
    } 
  }

  /// <summary>
  /// Only a getter exists; each read makes a new non-owning wrapper, so disposing it leaves the
  /// shared native box intact.
  /// </summary>
  public static BoundingBox MAX_BOX {
    get {
      global::System.IntPtr cPtr = M3DPINVOKE.BoundingBox_MAX_BOX_get();
      BoundingBox ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoundingBox(cPtr, false);
      return ret;
    } 
  }

  public static BoundingBox NO_BOX {
    set {
      // A null value goes through getCPtr and reaches the native setter as a zero pointer.
      M3DPINVOKE.BoundingBox_NO_BOX_set(BoundingBox.getCPtr(value));
    } 
    get {
      global::System.IntPtr cPtr = M3DPINVOKE.BoundingBox_NO_BOX_get();
      BoundingBox ret = (cPtr == global::System.IntPtr.Zero) ? null : new BoundingBox(cPtr, false);
      return ret;
    } 
  }

  public static SWIGTYPE_p_vectorT_float_t m_points {
    set {
      M3DPINVOKE.BoundingBox_m_points_set(SWIGTYPE_p_vectorT_float_t.getCPtr(value));
      if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // Unlike the other static getters, this one wraps with ownership, so each read yields a
      // wrapper that deletes its own native vector on Dispose.
      SWIGTYPE_p_vectorT_float_t ret = new SWIGTYPE_p_vectorT_float_t(M3DPINVOKE.BoundingBox_m_points_get(), true);
      if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public static SWIGTYPE_p_vectorT_float_t m_pointsArray {
    set {
      M3DPINVOKE.BoundingBox_m_pointsArray_set(SWIGTYPE_p_vectorT_float_t.getCPtr(value));
      if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    } 
    get {
      // Same ownership as m_points: every read returns a separately owned wrapper that should be
      // disposed.
      SWIGTYPE_p_vectorT_float_t ret = new SWIGTYPE_p_vectorT_float_t(M3DPINVOKE.BoundingBox_m_pointsArray_get(), true);
      if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
      return ret;
    } 
  }

  public Vector3 m_min {
    set {
      M3DPINVOKE.BoundingBox_m_min_set(swigCPtr, Vector3.getCPtr(value));
    } 
    get {
      // The returned Vector3 does not own its pointer, so disposing it only clears that wrapper's
      // handle; a zero pointer yields null.
      global::System.IntPtr cPtr = M3DPINVOKE.BoundingBox_m_min_get(swigCPtr);
      Vector3 ret = (cPtr == global::System.IntPtr.Zero) ? null : new Vector3(cPtr, false);
      return ret;
    } 
  }

  public Vector3 m_max {
    set {
      // The setter sends value's handle without a pending-exception check, so a null value reaches
      // the native side as a zero pointer.
      M3DPINVOKE.BoundingBox_m_max_set(swigCPtr, Vector3.getCPtr(value));
    } 
    get {
      global::System.IntPtr cPtr = M3DPINVOKE.BoundingBox_m_max_get(swigCPtr);
      Vector3 ret = (cPtr == global::System.IntPtr.Zero) ? null : new Vector3(cPtr, false);
      return ret;
    } 
  }

  public bool m_defined {
    set {
      // Writes the native flag field directly, without going through Define, Clear or Defined().
      M3DPINVOKE.BoundingBox_m_defined_set(swigCPtr, value);
    } 
    get {
      bool ret = M3DPINVOKE.BoundingBox_m_defined_get(swigCPtr);
      return ret;
    } 
  }

}

}
