/*
 * Wraps a native colour object and forwards every constructor, conversion, measurement and
 * component accessor to M3DPINVOKE. Constructors, and methods that return fresh native values
 * (Lerp, Abs, ToHSL, ToHSV, ToVector3, ToVector4), mark their wrapper as owning, so Dispose or the
 * finalizer deletes the native object. Preset getters and Data only borrow native memory and never
 * free it. Calls that pass another wrapper's pointer check M3DPINVOKE's pending-exception slot
 * straight after the call and rethrow what is there as a managed exception. Components are not
 * cached: every m_r, m_g, m_b and m_a read or write goes to native memory.
 */
namespace SyriNex {
using System;
using System.Runtime.InteropServices;

public class Color : IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper. HandleRef keeps the wrapper reachable until each
  /// P/Invoke call returns, so the finalizer cannot delete the memory mid-call. It is reset to a
  /// zero handle after disposal.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when Dispose must delete the native object, false for borrowed pointers such as the
  /// static presets and colours built from them.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// All wrapping goes through here, and the caller chooses ownership: public constructors and Lerp
  /// pass true, the static presets pass false.
  /// </summary>
  internal Color(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Unwraps a wrapper for native calls; a null wrapper becomes a zero handle instead of causing a
  /// NullReferenceException here.
  /// </summary>
  internal static HandleRef getCPtr(Color obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~Color() {
    Dispose();
  }

  /// <summary>
  /// Can be called repeatedly. The first call deletes owned memory and zeroes the handle, and later
  /// calls see the zero handle and do nothing. Ownership is cleared before delete_Color, so the
  /// same pointer is never deleted twice. SuppressFinalize runs on every call, so after an explicit
  /// Dispose the finalizer no longer runs.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if(swigCMemOwn) {
          swigCMemOwn = false;
          M3DPINVOKE.delete_Color(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public Color() : this(M3DPINVOKE.new_Color__SWIG_0(), true) {
  }

  /// <summary>
  /// Copies another colour into new owned native memory. The pending-exception check turns an error
  /// raised by the native copy into a managed exception before the constructor returns.
  /// </summary>
  public Color(Color color) : this(M3DPINVOKE.new_Color__SWIG_1(Color.getCPtr(color)), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Color(Color color, float a) : this(M3DPINVOKE.new_Color__SWIG_2(Color.getCPtr(color), a), true) {
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
  }

  public Color(float r, float g, float b) : this(M3DPINVOKE.new_Color__SWIG_3(r, g, b), true) {
  }

  public Color(float r, float g, float b, float a) : this(M3DPINVOKE.new_Color__SWIG_4(r, g, b, a), true) {
  }

  public Color(uint hex) : this(M3DPINVOKE.new_Color__SWIG_5(hex), true) {
  }

  /// <summary>
  /// Builds the colour from a native float pointer, for example one returned by another colour's
  /// Data(); data must point to valid memory for the duration of the call.
  /// </summary>
  public Color(SWIGTYPE_p_float data) : this(M3DPINVOKE.new_Color__SWIG_6(SWIGTYPE_p_float.getCPtr(data)), true) {
  }

  public void SetColor(float r, float g, float b, float a) {
    M3DPINVOKE.Color_SetColor__SWIG_0(swigCPtr, r, g, b, a);
  }

  public void SetColor(float r, float g, float b) {
    M3DPINVOKE.Color_SetColor__SWIG_1(swigCPtr, r, g, b);
  }

  /// <summary>
  /// The returned wrapper is created with ownership false, so disposing it never frees memory; a
  /// zero pointer from native code yields null.
  /// </summary>
  public SWIGTYPE_p_float Data() {
    IntPtr cPtr = M3DPINVOKE.Color_Data(swigCPtr);
    return (cPtr == IntPtr.Zero) ? null : new SWIGTYPE_p_float(cPtr, false);
  }

  public uint ToUInt() {
    uint ret = M3DPINVOKE.Color_ToUInt(swigCPtr);
    return ret;
  }

  /// <summary>
  /// The result is an owned Vector3: dispose it when done, otherwise its native memory waits for
  /// the finalizer. ToHSV, ToVector3 and ToVector4 follow the same rule.
  /// </summary>
  public Vector3 ToHSL() {
    Vector3 ret = new Vector3(M3DPINVOKE.Color_ToHSL(swigCPtr), true);
    return ret;
  }

  public Vector3 ToHSV() {
    Vector3 ret = new Vector3(M3DPINVOKE.Color_ToHSV(swigCPtr), true);
    return ret;
  }

  public void FromHSL(float h, float s, float l, float a) {
    M3DPINVOKE.Color_FromHSL__SWIG_0(swigCPtr, h, s, l, a);
  }

  public void FromHSL(float h, float s, float l) {
    M3DPINVOKE.Color_FromHSL__SWIG_1(swigCPtr, h, s, l);
  }

  public void FromHSV(float h, float s, float v, float a) {
    M3DPINVOKE.Color_FromHSV__SWIG_0(swigCPtr, h, s, v, a);
  }

  public void FromHSV(float h, float s, float v) {
    M3DPINVOKE.Color_FromHSV__SWIG_1(swigCPtr, h, s, v);
  }

  public Vector3 ToVector3() {
    Vector3 ret = new Vector3(M3DPINVOKE.Color_ToVector3(swigCPtr), true);
    return ret;
  }

  public Vector4 ToVector4() {
    Vector4 ret = new Vector4(M3DPINVOKE.Color_ToVector4(swigCPtr), true);
    return ret;
  }

  public float SumRGB() {
    float ret = M3DPINVOKE.Color_SumRGB(swigCPtr);
    return ret;
  }

  public float Average() {
    float ret = M3DPINVOKE.Color_Average(swigCPtr);
    return ret;
  }

  public float Luma() {
    float ret = M3DPINVOKE.Color_Luma(swigCPtr);
    return ret;
  }

  public float Chroma() {
    float ret = M3DPINVOKE.Color_Chroma(swigCPtr);
    return ret;
  }

  public float Hue() {
    float ret = M3DPINVOKE.Color_Hue(swigCPtr);
    return ret;
  }

  public float SaturationHSL() {
    float ret = M3DPINVOKE.Color_SaturationHSL(swigCPtr);
    return ret;
  }

  public float SaturationHSV() {
    float ret = M3DPINVOKE.Color_SaturationHSV(swigCPtr);
    return ret;
  }

  public float Value() {
    float ret = M3DPINVOKE.Color_Value(swigCPtr);
    return ret;
  }

  public float Lightness() {
    float ret = M3DPINVOKE.Color_Lightness(swigCPtr);
    return ret;
  }

  /// <summary>
  /// min and max are native float pointers, which can be made with M3D.new_floatp and read back
  /// with M3D.floatp_value; the overload without clipped calls a separate native entry point.
  /// </summary>
  public void Bounds(SWIGTYPE_p_float min, SWIGTYPE_p_float max, bool clipped) {
    M3DPINVOKE.Color_Bounds__SWIG_0(swigCPtr, SWIGTYPE_p_float.getCPtr(min), SWIGTYPE_p_float.getCPtr(max), clipped);
  }

  public void Bounds(SWIGTYPE_p_float min, SWIGTYPE_p_float max) {
    M3DPINVOKE.Color_Bounds__SWIG_1(swigCPtr, SWIGTYPE_p_float.getCPtr(min), SWIGTYPE_p_float.getCPtr(max));
  }

  public float MaxRGB() {
    float ret = M3DPINVOKE.Color_MaxRGB(swigCPtr);
    return ret;
  }

  public float MinRGB() {
    float ret = M3DPINVOKE.Color_MinRGB(swigCPtr);
    return ret;
  }

  public float Range() {
    float ret = M3DPINVOKE.Color_Range(swigCPtr);
    return ret;
  }

  public bool IsTransparent() {
    bool ret = M3DPINVOKE.Color_IsTransparent(swigCPtr);
    return ret;
  }

  public void Clip(bool clipAlpha) {
    M3DPINVOKE.Color_Clip__SWIG_0(swigCPtr, clipAlpha);
  }

  public void Clip() {
    M3DPINVOKE.Color_Clip__SWIG_1(swigCPtr);
  }

  public void Invert(bool invertAlpha) {
    M3DPINVOKE.Color_Invert__SWIG_0(swigCPtr, invertAlpha);
  }

  public void Invert() {
    M3DPINVOKE.Color_Invert__SWIG_1(swigCPtr);
  }

  /// <summary>
  /// Returns a new owned Color, and a null rhs is passed as a zero handle. If the pending-exception
  /// check throws, ret has already been allocated and is left to the finalizer.
  /// </summary>
  public Color Lerp(Color rhs, float t) {
    Color ret = new Color(M3DPINVOKE.Color_Lerp(swigCPtr, Color.getCPtr(rhs), t), true);
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Color Abs() {
    Color ret = new Color(M3DPINVOKE.Color_Abs(swigCPtr), true);
    return ret;
  }

  /// <summary>
  /// This overload takes a Color and does not override object.Equals, so == and hash-based
  /// collections keep using reference equality.
  /// </summary>
  public bool Equals(Color rhs) {
    bool ret = M3DPINVOKE.Color_Equals(swigCPtr, Color.getCPtr(rhs));
    if (M3DPINVOKE.SWIGPendingException.Pending) throw M3DPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ulong Address() {
    ulong ret = M3DPINVOKE.Color_Address(swigCPtr);
    return ret;
  }

  public void FillByAddress(ulong memoryAddress) {
    M3DPINVOKE.Color_FillByAddress(swigCPtr, memoryAddress);
  }

  /// <summary>
  /// Named Tostring, not ToString, so it does not override object.ToString, and string formatting
  /// of a Color still uses the default.
  /// </summary>
  public string Tostring() {
    string ret = M3DPINVOKE.Color_Tostring(swigCPtr);
    return ret;
  }

  /// <summary>
  /// Each get and set crosses into native code. A value written through any wrapper that holds the
  /// same native pointer is seen by the next read.
  /// </summary>
  public float m_r {
    set {
      M3DPINVOKE.Color_m_r_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Color_m_r_get(swigCPtr);
      return ret;
    } 
  }

  public float m_g {
    set {
      M3DPINVOKE.Color_m_g_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Color_m_g_get(swigCPtr);
      return ret;
    } 
  }

  public float m_b {
    set {
      M3DPINVOKE.Color_m_b_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Color_m_b_get(swigCPtr);
      return ret;
    } 
  }

  public float m_a {
    set {
      M3DPINVOKE.Color_m_a_set(swigCPtr, value);
    } 
    get {
      float ret = M3DPINVOKE.Color_m_a_get(swigCPtr);
      return ret;
    } 
  }

  /// <summary>
  /// Each read creates a fresh non-owning wrapper around the pointer native code returns. Disposing
  /// that wrapper never frees the preset, and setting its components writes into that native
  /// memory. The other presets behave the same way.
  /// </summary>
  public static Color WHITE {
    get {
      IntPtr cPtr = M3DPINVOKE.Color_WHITE_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  public static Color GRAY {
    get {
      IntPtr cPtr = M3DPINVOKE.Color_GRAY_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  public static Color BLACK {
    get {
      IntPtr cPtr = M3DPINVOKE.Color_BLACK_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  public static Color RED {
    get {
      IntPtr cPtr = M3DPINVOKE.Color_RED_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  public static Color GREEN {
    get {
      IntPtr cPtr = M3DPINVOKE.Color_GREEN_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  public static Color BLUE {
    get {
      IntPtr cPtr = M3DPINVOKE.Color_BLUE_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  public static Color CYAN {
    get {
      IntPtr cPtr = M3DPINVOKE.Color_CYAN_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  public static Color MAGENTA {
    get {
      IntPtr cPtr = M3DPINVOKE.Color_MAGENTA_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  public static Color YELLOW {
    get {
      IntPtr cPtr = M3DPINVOKE.Color_YELLOW_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  public static Color TRANSPARENT {
    get {
      IntPtr cPtr = M3DPINVOKE.Color_TRANSPARENT_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  /// <summary>
  /// The setter passes the value's native pointer, or a zero handle for null. The getter returns a
  /// new wrapper on every read, so two reads compared with == are different objects and the
  /// comparison is false. The other settable presets behave the same way.
  /// </summary>
  public static Color Default {
    set {
      M3DPINVOKE.Color_Default_set(Color.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Color_Default_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  public static Color SelectColor {
    set {
      M3DPINVOKE.Color_SelectColor_set(Color.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Color_SelectColor_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  public static Color SelectorShelter {
    set {
      M3DPINVOKE.Color_SelectorShelter_set(Color.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Color_SelectorShelter_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  public static Color FaceDefaultColor {
    set {
      M3DPINVOKE.Color_FaceDefaultColor_set(Color.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Color_FaceDefaultColor_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  public static Color FaceSelectColor {
    set {
      M3DPINVOKE.Color_FaceSelectColor_set(Color.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Color_FaceSelectColor_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  public static Color EdgeDefaultColor {
    set {
      M3DPINVOKE.Color_EdgeDefaultColor_set(Color.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Color_EdgeDefaultColor_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

  public static Color EdgeSelectColor {
    set {
      M3DPINVOKE.Color_EdgeSelectColor_set(Color.getCPtr(value));
    } 
    get {
      IntPtr cPtr = M3DPINVOKE.Color_EdgeSelectColor_get();
      return (cPtr == IntPtr.Zero) ? null : new Color(cPtr, false);
    } 
  }

}

}
