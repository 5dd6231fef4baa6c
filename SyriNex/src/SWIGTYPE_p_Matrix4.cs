/*
 * Holds a native pointer opaquely and never frees it. getCPtr converts a null holder into a zero
 * handle for native calls.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_Matrix4 {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_Matrix4(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_Matrix4() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_Matrix4 obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
