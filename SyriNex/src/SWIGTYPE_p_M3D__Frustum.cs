/*
 * Opaque, non-disposing holder for a native pointer. getCPtr hands the stored handle to native
 * calls, or a zero handle for null.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_M3D__Frustum {
  private HandleRef swigCPtr;

  /// <summary>
  /// The boolean is ignored, so this holder never frees the pointer.
  /// </summary>
  internal SWIGTYPE_p_M3D__Frustum(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_M3D__Frustum() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_M3D__Frustum obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
