/*
 * Wraps a native three-component double vector, and each member forwards its handle through
 * M3DPINVOKE. Vectors from the public constructors own their native object and delete it once, on
 * Dispose or finalization. The setValue overloads return a new non-owning wrapper around the
 * pointer the native call returns. cross and getClosestAxis return owning results that must be
 * disposed or left to the finalizer. Calls that take SbVec3d or Vector3 arguments rethrow any
 * exception the native side left pending.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class SbVec3d : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Dispose clears this flag before it deletes the native object, so a second Dispose or the
  /// finalizer cannot delete it again.
  /// </summary>
  protected bool swigCMemOwn;

  internal SbVec3d(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    // Referencing this wrapper in the HandleRef keeps it alive while a native call is using the
    // pointer.
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(SbVec3d obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~SbVec3d() {
    Dispose();
  }

  /// <summary>
  /// After the first call the handle is zero, so later calls skip the delete. The lock stops two
  /// threads from deleting the same object.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_SbVec3d(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      // Stops the finalizer from running Dispose again on a vector that was disposed explicitly.
      GC.SuppressFinalize(this);
    }
  }

  public SbVec3d() : this(M3DPINVOKE.new_SbVec3d__SWIG_0(), true) {
  }

  /// <summary>
  /// The double pointer is passed unchecked, and a null holder arrives as a zero handle.
  /// </summary>
  public SbVec3d(SWIGTYPE_p_double v) : this(M3DPINVOKE.new_SbVec3d__SWIG_1(SWIGTYPE_p_double.getCPtr(v)), true) {
  }

  public SbVec3d(double x, double y, double z) : this(M3DPINVOKE.new_SbVec3d__SWIG_2(x, y, z), true) {
  }

  public SbVec3d(Vector3 v) : this(M3DPINVOKE.new_SbVec3d__SWIG_3(Vector3.getCPtr(v)), true) {
    // A native error recorded during construction is thrown after this wrapper already exists.
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public SbVec3d setValue(SWIGTYPE_p_double v) {
    // The result is created with cMemoryOwn false, so disposing it never deletes the native object
    // it points to.
    SbVec3d ret = new SbVec3d(M3DPINVOKE.SbVec3d_setValue__SWIG_0(swigCPtr, SWIGTYPE_p_double.getCPtr(v)), false);
    return ret;
  }

  public SbVec3d setValue(double x, double y, double z) {
    SbVec3d ret = new SbVec3d(M3DPINVOKE.SbVec3d_setValue__SWIG_1(swigCPtr, x, y, z), false);
    return ret;
  }

  public SbVec3d setValue(SbVec3d barycentric, SbVec3d v0, SbVec3d v1, SbVec3d v2) {
    // All four vectors go in as handles, and a null one reaches native code as a zero handle
    // before the pending-exception check.
    SbVec3d ret = new SbVec3d(M3DPINVOKE.SbVec3d_setValue__SWIG_2(swigCPtr, SbVec3d.getCPtr(barycentric), SbVec3d.getCPtr(v0), SbVec3d.getCPtr(v1), SbVec3d.getCPtr(v2)), false);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SbVec3d setValue(Vector3 v) {
    SbVec3d ret = new SbVec3d(M3DPINVOKE.SbVec3d_setValue__SWIG_3(swigCPtr, Vector3.getCPtr(v)), false);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SWIGTYPE_p_double getValue() {
    IntPtr cPtr = M3DPINVOKE.SbVec3d_getValue__SWIG_0(swigCPtr);
    // A zero pointer comes back as null; otherwise the holder does not own the memory.
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_double(cPtr, false);
  }

  public void getValue(SWIGTYPE_p_double x, SWIGTYPE_p_double y, SWIGTYPE_p_double z) {
    // x, y and z are passed as raw pointer handles.
    M3DPINVOKE.SbVec3d_getValue__SWIG_1(swigCPtr, SWIGTYPE_p_double.getCPtr(x), SWIGTYPE_p_double.getCPtr(y), SWIGTYPE_p_double.getCPtr(z));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public SbVec3d cross(SbVec3d v) {
    // The result owns its native object, so every call creates one more native vector to dispose.
    SbVec3d ret = new SbVec3d(M3DPINVOKE.SbVec3d_cross(swigCPtr, SbVec3d.getCPtr(v)), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public double dot(SbVec3d v) {
    double ret = M3DPINVOKE.SbVec3d_dot(swigCPtr, SbVec3d.getCPtr(v));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool equals(SbVec3d v, double tolerance) {
    bool ret = M3DPINVOKE.SbVec3d_equals(swigCPtr, SbVec3d.getCPtr(v), tolerance);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public SbVec3d getClosestAxis() {
    // Owning result, like the one cross returns.
    SbVec3d ret = new SbVec3d(M3DPINVOKE.SbVec3d_getClosestAxis(swigCPtr), true);
    return ret;
  }

  public double length() {
    double ret = M3DPINVOKE.SbVec3d_length(swigCPtr);
    return ret;
  }

  public double sqrLength() {
    double ret = M3DPINVOKE.SbVec3d_sqrLength(swigCPtr);
    return ret;
  }

  public void negate() {
    M3DPINVOKE.SbVec3d_negate(swigCPtr);
  }

  public double normalize() {
    double ret = M3DPINVOKE.SbVec3d_normalize(swigCPtr);
    return ret;
  }

}

}
