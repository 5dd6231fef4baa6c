namespace SyriNex {

using System;
using System.Runtime.InteropServices;

/// <summary>
/// Wraps a native string hash object, and each member forwards its handle through M3DPINVOKE.
/// Instances can be built empty, copied from another StringHash, from a raw uint, or from a string.
/// Value, ToHash and Tostring read the hash back from the instance. The static Calculate returns a
/// hash for a string without creating any object. Instances built by the public constructors own
/// their native object and delete it once, on Dispose or finalization.
/// </summary>
public class StringHash : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Cleared before the delete in Dispose, so the native object is deleted at most once.
  /// </summary>
  protected bool swigCMemOwn;

  internal StringHash(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(StringHash obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~StringHash() {
    Dispose();
  }

  /// <summary>
  /// A zero handle after the first call makes repeated Dispose calls and the finalizer skip the
  /// delete.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_StringHash(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public StringHash() : this(M3DPINVOKE.new_StringHash__SWIG_0(), true) {
  }

  public StringHash(StringHash rhs) : this(M3DPINVOKE.new_StringHash__SWIG_1(StringHash.getCPtr(rhs)), true) {
    // A null rhs is sent as a zero handle, and any exception the native side records is rethrown
    // here.
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public StringHash(uint value) : this(M3DPINVOKE.new_StringHash__SWIG_2(value), true) {
  }

  public StringHash(string str) : this(M3DPINVOKE.new_StringHash__SWIG_3(str), true) {
  }

  public uint Value() {
    uint ret = M3DPINVOKE.StringHash_Value(swigCPtr);
    return ret;
  }

  public string Tostring() {
    string ret = M3DPINVOKE.StringHash_Tostring(swigCPtr);
    return ret;
  }

  public uint ToHash() {
    uint ret = M3DPINVOKE.StringHash_ToHash(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Takes no instance, so nothing needs disposing afterwards.
  /// </summary>
  public static uint Calculate(string str) {
    uint ret = M3DPINVOKE.StringHash_Calculate(str);
    return ret;
  }

  public static StringHash ZERO {
    get {
      IntPtr cPtr = M3DPINVOKE.StringHash_ZERO_get();
      // Each read returns a new non-owning wrapper, so disposing it leaves the shared native value
      // intact.
      return (cPtr == IntPtr.Zero) ? null : new StringHash(cPtr, false);
    } 
  }

}

}
