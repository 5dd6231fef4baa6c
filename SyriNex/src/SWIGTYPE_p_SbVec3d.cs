/*
 * Opaque native pointer holder that is separate from the disposable SbVec3d class. No code here
 * frees the pointer.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_SbVec3d {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_SbVec3d(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_SbVec3d() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  /// <summary>
  /// A null holder yields a zero handle.
  /// </summary>
  internal static HandleRef getCPtr(SWIGTYPE_p_SbVec3d obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
