/*
 * Holds a native pointer returned by Rect.IsInside. The flag passed to the constructor is ignored,
 * and no code here frees the pointer.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

public class SWIGTYPE_p_Intersection {
  private HandleRef swigCPtr;

  internal SWIGTYPE_p_Intersection(IntPtr cPtr, bool futureUse) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  protected SWIGTYPE_p_Intersection() {
    swigCPtr = new HandleRef(null, IntPtr.Zero);
  }

  internal static HandleRef getCPtr(SWIGTYPE_p_Intersection obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }
}

}
