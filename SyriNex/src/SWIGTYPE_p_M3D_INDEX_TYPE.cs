/*
 * Opaque holder for a native pointer with no Dispose or finalizer. getCPtr turns a null holder
 * into a zero handle.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_M3D_INDEX_TYPE {
  private HandleRef swigCPtr;

  /// <summary>
  /// The futureUse flag is never read, and only the pointer is stored.
  /// </summary>
  internal SWIGTYPE_p_M3D_INDEX_TYPE(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_M3D_INDEX_TYPE() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_M3D_INDEX_TYPE obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
