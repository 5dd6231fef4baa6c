/*
 * Static helpers that allocate, set, read and free a single native float, for float-pointer
 * parameters such as those of Color.Bounds.
 */
namespace SyriNex {
using System;

public class M3D {
  /// <summary>
  /// The wrapper is non-owning, so the native float is released only by delete_floatp.
  /// </summary>
  public static SWIGTYPE_p_float new_floatp() {
    IntPtr cPtr = M3DPINVOKE.new_floatp();
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_float(cPtr, false);
  }

  public static SWIGTYPE_p_float copy_floatp(float value) {
    IntPtr cPtr = M3DPINVOKE.copy_floatp(value);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_float(cPtr, false);
  }

  /// <summary>
  /// obj still holds the same pointer afterwards, so it must not be passed to floatp_value or
  /// floatp_assign again.
  /// </summary>
  public static void delete_floatp(SWIGTYPE_p_float obj) {
    M3DPINVOKE.delete_floatp(SWIGTYPE_p_float.getCPtr(obj));
  }

  public static void floatp_assign(SWIGTYPE_p_float obj, float value) {
    M3DPINVOKE.floatp_assign(SWIGTYPE_p_float.getCPtr(obj), value);
  }

  public static float floatp_value(SWIGTYPE_p_float obj) {
    float ret = M3DPINVOKE.floatp_value(SWIGTYPE_p_float.getCPtr(obj));
    return ret;
  }

  /// <summary>
  /// Read once from native code when M3D is first used.
  /// </summary>
  public static readonly int _SILENCE_STDEXT_HASH_DEPRECATION_WARNINGS = M3DPINVOKE._SILENCE_STDEXT_HASH_DEPRECATION_WARNINGS_get();
}

}
