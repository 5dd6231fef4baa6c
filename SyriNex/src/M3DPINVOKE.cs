/*
 * Binds the SyriNex math, geometry, color and viewport types to functions exported by the native
 * M3D library, one static extern per native function. It also wires three callback channels so
 * native code can report errors and build managed strings. Type initialization of M3DPINVOKE
 * creates one instance of each helper class, and each helper's static constructor passes its
 * delegates to a native registration entry. Native code later calls those delegates, and the
 * exception callbacks park a .NET exception in a per-thread slot of SWIGPendingException for a
 * caller to check with Pending and take with Retrieve once the native call returns. Object methods
 * take the target as a HandleRef and give native results back as raw IntPtr, bool, numeric or
 * string values.
 */
namespace SyriNex {

using System;
using System.Runtime.InteropServices;

internal partial class M3DPINVOKE {

  /// <summary>
  /// Holds one managed callback per .NET exception type and gives all of them to the native library
  /// when the class initializes. Each callback turns a native error report (a message, plus a
  /// parameter name for argument errors) into a pending exception on the calling thread. It stores
  /// the exception rather than throwing it, so nothing is thrown from inside the callback unless
  /// Set finds the slot already full.
  /// </summary>
  protected class SWIGExceptionHelper {

    /// <summary>
    /// Shape of the eleven plain callbacks. Native code passes a character pointer, and the default
    /// delegate marshaler turns it into a managed string before the method body runs. No other
    /// arguments cross.
    /// </summary>
    public delegate void SWIGExceptionDelegate(string message);
    /// <summary>
    /// Shape of the three argument-error callbacks. Marshaling is positional, so native code must
    /// pass the message first and the parameter name second, matching the SetPendingArgument
    /// methods below.
    /// </summary>
    public delegate void SWIGExceptionArgumentDelegate(string message, string paramName);

    /// <summary>
    /// The delegates live in static fields so they stay reachable for the life of the application
    /// domain. Native code keeps only raw function pointers, which do not keep a delegate alive. If
    /// a delegate were collected, a later callback from native code would jump into freed memory.
    /// </summary>
    static SWIGExceptionDelegate applicationDelegate = new SWIGExceptionDelegate(SetPendingApplicationException);
    static SWIGExceptionDelegate arithmeticDelegate = new SWIGExceptionDelegate(SetPendingArithmeticException);
    static SWIGExceptionDelegate divideByZeroDelegate = new SWIGExceptionDelegate(SetPendingDivideByZeroException);
    static SWIGExceptionDelegate indexOutOfRangeDelegate = new SWIGExceptionDelegate(SetPendingIndexOutOfRangeException);
    static SWIGExceptionDelegate invalidCastDelegate = new SWIGExceptionDelegate(SetPendingInvalidCastException);
    static SWIGExceptionDelegate invalidOperationDelegate = new SWIGExceptionDelegate(SetPendingInvalidOperationException);
    static SWIGExceptionDelegate ioDelegate = new SWIGExceptionDelegate(SetPendingIOException);
    static SWIGExceptionDelegate nullReferenceDelegate = new SWIGExceptionDelegate(SetPendingNullReferenceException);
    static SWIGExceptionDelegate outOfMemoryDelegate = new SWIGExceptionDelegate(SetPendingOutOfMemoryException);
    static SWIGExceptionDelegate overflowDelegate = new SWIGExceptionDelegate(SetPendingOverflowException);
    static SWIGExceptionDelegate systemDelegate = new SWIGExceptionDelegate(SetPendingSystemException);

    /// <summary>
    /// These three use the two-string delegate type and are registered through a separate native
    /// entry, because their signature differs from the eleven above.
    /// </summary>
    static SWIGExceptionArgumentDelegate argumentDelegate = new SWIGExceptionArgumentDelegate(SetPendingArgumentException);
    static SWIGExceptionArgumentDelegate argumentNullDelegate = new SWIGExceptionArgumentDelegate(SetPendingArgumentNullException);
    static SWIGExceptionArgumentDelegate argumentOutOfRangeDelegate = new SWIGExceptionArgumentDelegate(SetPendingArgumentOutOfRangeException);

    /// <summary>
    /// Takes eleven delegates, and the native side binds them by position only. The order of this
    /// parameter list, of the call in the static constructor and of the native function's
    /// parameters must all match, or an error would be raised as the wrong exception type. The
    /// delegates use the platform's default unmanaged calling convention.
    /// </summary>
    [DllImport("M3D", EntryPoint="CSharp_SyriNex_SWIGRegisterExceptionCallbacks_")]
    public static extern void SWIGRegisterExceptionCallbacks_SyriNex(SWIGExceptionDelegate applicationDelegate,
      SWIGExceptionDelegate arithmeticDelegate, SWIGExceptionDelegate divideByZeroDelegate, 
      SWIGExceptionDelegate indexOutOfRangeDelegate, SWIGExceptionDelegate invalidCastDelegate, 
      SWIGExceptionDelegate invalidOperationDelegate, SWIGExceptionDelegate ioDelegate, 
      SWIGExceptionDelegate nullReferenceDelegate, SWIGExceptionDelegate outOfMemoryDelegate, 
      SWIGExceptionDelegate overflowDelegate, SWIGExceptionDelegate systemExceptionDelegate);

    /// <summary>
    /// Registers the three argument-error callbacks, bound by position in the order general, null
    /// and out-of-range.
    /// </summary>
    [DllImport("M3D", EntryPoint="CSharp_SyriNex_SWIGRegisterExceptionArgumentCallbacks_")]
    public static extern void SWIGRegisterExceptionCallbacksArgument_SyriNex(SWIGExceptionArgumentDelegate argumentDelegate, 
      SWIGExceptionArgumentDelegate argumentNullDelegate, SWIGExceptionArgumentDelegate argumentOutOfRangeDelegate);

    /// <summary>
    /// Retrieve runs as a constructor argument before Set, so any exception already pending on this
    /// thread is taken out of the slot and becomes InnerException of the new one. Because the slot
    /// is empty again, Set never hits its already-pending check from here. For example, an index
    /// error reported and then an overflow reported on the same thread leaves a single pending
    /// OverflowException whose InnerException is the IndexOutOfRangeException.
    /// </summary>
    static void SetPendingApplicationException(string message) {
      SWIGPendingException.Set(new System.ApplicationException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingArithmeticException(string message) {
      SWIGPendingException.Set(new System.ArithmeticException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// Same chaining as the other single-message callbacks; only the exception type differs.
    /// </summary>
    static void SetPendingDivideByZeroException(string message) {
      SWIGPendingException.Set(new System.DivideByZeroException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingIndexOutOfRangeException(string message) {
      SWIGPendingException.Set(new System.IndexOutOfRangeException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingInvalidCastException(string message) {
      SWIGPendingException.Set(new System.InvalidCastException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingInvalidOperationException(string message) {
      SWIGPendingException.Set(new System.InvalidOperationException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// Fully qualified because only System and System.Runtime.InteropServices are imported, and
    /// IOException lives in System.IO.
    /// </summary>
    static void SetPendingIOException(string message) {
      SWIGPendingException.Set(new System.IO.IOException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingNullReferenceException(string message) {
      SWIGPendingException.Set(new System.NullReferenceException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingOutOfMemoryException(string message) {
      SWIGPendingException.Set(new System.OutOfMemoryException(message, SWIGPendingException.Retrieve()));
    }
    static void SetPendingOverflowException(string message) {
      SWIGPendingException.Set(new System.OverflowException(message, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// The broadest type in this set. It follows the same retrieve-then-wrap order, so earlier
    /// pending errors are kept as its InnerException.
    /// </summary>
    static void SetPendingSystemException(string message) {
      SWIGPendingException.Set(new System.SystemException(message, SWIGPendingException.Retrieve()));
    }

    /// <summary>
    /// Uses the ArgumentException overload that takes the message first, then the parameter name,
    /// then the inner exception, so the earlier pending exception stays attached as an object.
    /// </summary>
    static void SetPendingArgumentException(string message, string paramName) {
      SWIGPendingException.Set(new System.ArgumentException(message, paramName, SWIGPendingException.Retrieve()));
    }
    /// <summary>
    /// ArgumentNullException takes the parameter name first and the message second, and it has no
    /// overload that also takes an inner exception. So an earlier pending exception is folded into
    /// the text and its type and stack trace are lost. For example, message "value is null" with a
    /// pending "disk full" gives the message "value is null Inner Exception: disk full". The
    /// earlier exception has still been removed from the slot, so Set will not throw.
    /// </summary>
    static void SetPendingArgumentNullException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      SWIGPendingException.Set(new System.ArgumentNullException(paramName, message));
    }
    /// <summary>
    /// Same folding as the null-argument callback: ArgumentOutOfRangeException is built from
    /// parameter name then message, so an earlier pending error survives only as text appended
    /// after " Inner Exception: ".
    /// </summary>
    static void SetPendingArgumentOutOfRangeException(string message, string paramName) {
      Exception e = SWIGPendingException.Retrieve();
      if (e != null) message = message + " Inner Exception: " + e.Message;
      SWIGPendingException.Set(new System.ArgumentOutOfRangeException(paramName, message));
    }

    /// <summary>
    /// A static constructor body runs after all static field initializers of the class, so all
    /// fourteen delegates are non-null when they are passed. It runs at most once per application
    /// domain. If the M3D library or an entry point cannot be found, the load exception surfaces
    /// wrapped in a TypeInitializationException, and later uses of the class fail the same way.
    /// </summary>
    static SWIGExceptionHelper() {
      SWIGRegisterExceptionCallbacks_SyriNex(applicationDelegate, arithmeticDelegate, divideByZeroDelegate, 
        indexOutOfRangeDelegate, invalidCastDelegate, invalidOperationDelegate, ioDelegate, 
        nullReferenceDelegate, outOfMemoryDelegate, overflowDelegate, systemDelegate);

      // Runs only if the first registration returned normally. If that call throws, the argument
      // callbacks are never registered.
      SWIGRegisterExceptionCallbacksArgument_SyriNex(argumentDelegate, argumentNullDelegate, argumentOutOfRangeDelegate);
    }
  }

  /// <summary>
  /// Creating this instance forces the helper's static constructor to run, which performs the
  /// registration. The instance itself carries no state. Within this part of the class, static
  /// initializers run in textual order, so exception callbacks are registered before the two string
  /// callbacks.
  /// </summary>
  protected static SWIGExceptionHelper swigExceptionHelper = new SWIGExceptionHelper();

  /// <summary>
  /// A per-thread slot that holds at most one exception raised by native code, plus a process-wide
  /// count of filled slots.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// Each thread gets its own copy of the field. The "= null" initializer runs only on the thread
    /// that runs type initialization, but null is also the default value, so every thread starts
    /// with an empty slot.
    /// </summary>
    [ThreadStatic]
    private static Exception pendingException = null;
    /// <summary>
    /// Shared by all threads and changed only under the lock. Given the callbacks above, which
    /// always pass a newly built exception, it equals the number of threads whose slot is currently
    /// filled.
    /// </summary>
    private static int numExceptionsPending = 0;

    /// <summary>
    /// True when the current thread's slot holds an exception. It reads only that thread's slot,
    /// takes no lock and does not clear anything, so it can be checked any number of times before
    /// Retrieve.
    /// </summary>
    public static bool Pending {
      get {
        bool pending = (pendingException != null);
        return pending;
      }
    }

    /// <summary>
    /// Fills the current thread's slot. If the slot is already filled, it throws a plain Exception
    /// before writing, so the earlier exception stays pending and the new one is dropped.
    /// </summary>
    public static void Set(Exception e) {
      if (pendingException != null)
        throw new Exception("FATAL: An earlier pending exception from unmanaged code was missed and thread was terminated.");
      pendingException = e;
      // ++ on a static int is a read-modify-write. Without the lock, two threads setting at once
      // could lose one increment, and the count would drift from the number of filled slots.
      lock(typeof(M3DPINVOKE)) {
        numExceptionsPending++;
      }
    }

    /// <summary>
    /// Takes the pending exception off the current thread and empties the slot. When nothing is
    /// pending it returns null and leaves the counter alone, so a second Retrieve in a row returns
    /// null and does not double-decrement.
    /// </summary>
    public static Exception Retrieve() {
      Exception e = null;
      if (pendingException != null) {
        e = pendingException;
        pendingException = null;
        lock(typeof(M3DPINVOKE)) {
          numExceptionsPending--;
        }
      }
      return e;
    }
  }

  /// <summary>
  /// Gives native code a way to turn a C string into a managed string by calling back into .NET. It
  /// registers its one callback the first time the class initializes.
  /// </summary>
  protected class SWIGStringHelper {

    /// <summary>
    /// Native code passes a raw pointer to zero-terminated bytes and gets a managed string back
    /// through the default delegate marshaler.
    /// </summary>
    public delegate string SWIGStringDelegate(IntPtr message);
    /// <summary>
    /// Kept in a static field for the same reason as the exception delegates: native code holds
    /// only a function pointer, and that does not keep the delegate reachable.
    /// </summary>
    static SWIGStringDelegate stringDelegate = new SWIGStringDelegate(CreateString);

    [DllImport("M3D", EntryPoint="CSharp_SyriNex_SWIGRegisterStringCallback_")]
    public static extern void SWIGRegisterStringCallback_SyriNex(SWIGStringDelegate stringDelegate);

    /// <summary>
    /// Copies bytes up to the first zero byte into a new managed string. The decoding uses the
    /// system ANSI code page on Windows and UTF-8 on Unix-like systems under .NET Core. IntPtr.Zero
    /// yields null. For example, the bytes 'a', 'b', 0 give "ab".
    /// </summary>
    static string CreateString(IntPtr cString) {
      return System.Runtime.InteropServices.Marshal.PtrToStringAnsi(cString);
    }

    /// <summary>
    /// Registers the string callback once per application domain, when the class is first
    /// initialized.
    /// </summary>
    static SWIGStringHelper() {
      SWIGRegisterStringCallback_SyriNex(stringDelegate);
    }
  }

  /// <summary>
  /// Forces SWIGStringHelper's static constructor, and so the string callback registration, during
  /// M3DPINVOKE's type initialization.
  /// </summary>
  protected static SWIGStringHelper swigStringHelper = new SWIGStringHelper();


  /// <summary>
  /// Same arrangement as SWIGStringHelper, for strings made of 16-bit units.
  /// </summary>
  protected class SWIGWStringHelper {

    public delegate string SWIGWStringDelegate(IntPtr message);
    static SWIGWStringDelegate wstringDelegate = new SWIGWStringDelegate(CreateWString);

    [DllImport("M3D", EntryPoint="CSharp_SyriNex_SWIGRegisterWStringCallback_")]
    public static extern void SWIGRegisterWStringCallback_SyriNex(SWIGWStringDelegate wstringDelegate);

    /// <summary>
    /// Reads 16-bit UTF-16 units until a 16-bit zero. IntPtr.Zero yields null. For example, the
    /// bytes 41 00 42 00 00 00 give "AB".
    /// </summary>
    static string CreateWString(IntPtr cString) {
      return System.Runtime.InteropServices.Marshal.PtrToStringUni(cString);
    }

    /// <summary>
    /// Registers the wide-string callback once, when the class is first initialized.
    /// </summary>
    static SWIGWStringHelper() {
      SWIGRegisterWStringCallback_SyriNex(wstringDelegate);
    }
  }

  /// <summary>
  /// Triggers the wide-string registration during M3DPINVOKE's type initialization, after the other
  /// two helpers in this part of the class.
  /// </summary>
  protected static SWIGWStringHelper swigWStringHelper = new SWIGWStringHelper();


  /// <summary>
  /// Each extern binds to the native function named by EntryPoint, not by its C# name, so a C# name
  /// can change but the EntryPoint text must match the native export exactly. The library and entry
  /// are resolved on the first call, and a missing one throws DllNotFoundException or
  /// EntryPointNotFoundException from that call. These five floatp entries form a group that, by
  /// their names, creates, copies into, frees, writes and reads a single native float.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_floatp")]
  public static extern IntPtr new_floatp();

  /// <summary>
  /// Takes a float by value and returns a raw address. Nothing here wraps that address or records
  /// who must free it.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_copy_floatp")]
  public static extern IntPtr copy_floatp(float jarg1);

  /// <summary>
  /// HandleRef pairs the native pointer with its managed owner and keeps that owner reachable until
  /// the call returns. Without it, the wrapper could be collected, and its native object released,
  /// while native code is still using the pointer.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_floatp")]
  public static extern void delete_floatp(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_floatp_assign")]
  public static extern void floatp_assign(HandleRef jarg1, float jarg2);

  /// <summary>
  /// A plain float return comes back by value, so no handle or ownership is involved.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_floatp_value")]
  public static extern float floatp_value(HandleRef jarg1);

  /// <summary>
  /// Takes no arguments and returns a 32-bit int read from the native side.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex__SILENCE_STDEXT_HASH_DEPRECATION_WARNINGS_get")]
  public static extern int _SILENCE_STDEXT_HASH_DEPRECATION_WARNINGS_get();

  /// <summary>
  /// The __SWIG_n suffix gives each native overload a distinct export name. C# then picks among the
  /// wrappers by parameter types: none here, a handle in _1, a uint in _2 and a string in _3.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_StringHash__SWIG_0")]
  public static extern IntPtr new_StringHash__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_StringHash__SWIG_1")]
  public static extern IntPtr new_StringHash__SWIG_1(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_StringHash__SWIG_2")]
  public static extern IntPtr new_StringHash__SWIG_2(uint jarg1);

  /// <summary>
  /// The string is converted to a zero-terminated byte string that lasts only for the call, and
  /// null is passed as a null pointer. Native code must not keep the pointer after returning.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_StringHash__SWIG_3")]
  public static extern IntPtr new_StringHash__SWIG_3(string jarg1);

  /// <summary>
  /// Value and ToHash both take only the handle and return a 32-bit unsigned value; their
  /// signatures do not tell them apart.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_StringHash_Value")]
  public static extern uint StringHash_Value(HandleRef jarg1);

  /// <summary>
  /// For a string return, the marshaler copies the native char pointer into a managed string and
  /// then frees the native buffer with the COM task allocator. The native function must therefore
  /// return memory the runtime may free this way. The same rule applies to every Tostring and
  /// ToString entry below.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_StringHash_Tostring")]
  public static extern string StringHash_Tostring(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_StringHash_ToHash")]
  public static extern uint StringHash_ToHash(HandleRef jarg1);

  /// <summary>
  /// Takes no object handle, only the string, so it works without any StringHash instance.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_StringHash_Calculate")]
  public static extern uint StringHash_Calculate(string jarg1);

  /// <summary>
  /// No-argument getters like this one read class-level native values rather than a field of some
  /// object. The result is a raw address, not a managed copy.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_StringHash_ZERO_get")]
  public static extern IntPtr StringHash_ZERO_get();

  /// <summary>
  /// By its name, the release entry for native StringHash objects. A HandleRef must not be passed
  /// to any entry after this.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_StringHash")]
  public static extern void delete_StringHash(HandleRef jarg1);

  /// <summary>
  /// Four Vector2 constructors. _1 and _3 both take a single HandleRef, so C# types cannot tell
  /// them apart; the suffix alone decides which native overload runs, and passing the wrong kind of
  /// object to one would still compile.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector2__SWIG_0")]
  public static extern IntPtr new_Vector2__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector2__SWIG_1")]
  public static extern IntPtr new_Vector2__SWIG_1(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector2__SWIG_2")]
  public static extern IntPtr new_Vector2__SWIG_2(float jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector2__SWIG_3")]
  public static extern IntPtr new_Vector2__SWIG_3(HandleRef jarg1);

  /// <summary>
  /// Binary operations take two handles and return a raw IntPtr result. This class attaches no
  /// owner to that pointer.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Add")]
  public static extern IntPtr Vector2_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Negative")]
  public static extern IntPtr Vector2_Negative(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Sub")]
  public static extern IntPtr Vector2_Sub(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// _0 takes a float scalar as the second operand and _1 takes a second Vector2 handle. Divide,
  /// Multiplyed and Divided use the same split.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Multiply__SWIG_0")]
  public static extern IntPtr Vector2_Multiply__SWIG_0(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Multiply__SWIG_1")]
  public static extern IntPtr Vector2_Multiply__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Divide__SWIG_0")]
  public static extern IntPtr Vector2_Divide__SWIG_0(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Divide__SWIG_1")]
  public static extern IntPtr Vector2_Divide__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Added and Subed have exactly the same parameter and return types as Add and Sub, so only the
  /// entry name decides which native function runs.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Added")]
  public static extern IntPtr Vector2_Added(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Subed")]
  public static extern IntPtr Vector2_Subed(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Multiplyed__SWIG_0")]
  public static extern IntPtr Vector2_Multiplyed__SWIG_0(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Multiplyed__SWIG_1")]
  public static extern IntPtr Vector2_Multiplyed__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Divided__SWIG_0")]
  public static extern IntPtr Vector2_Divided__SWIG_0(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Divided__SWIG_1")]
  public static extern IntPtr Vector2_Divided__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Normalize returns nothing, so any effect can only show through the object behind the handle.
  /// Normalized returns a separate address.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Normalize")]
  public static extern void Vector2_Normalize(HandleRef jarg1);

  /// <summary>
  /// Length and LengthSquared both return float by value and take only the handle.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Length")]
  public static extern float Vector2_Length(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_LengthSquared")]
  public static extern float Vector2_LengthSquared(HandleRef jarg1);

  /// <summary>
  /// Both take two handles and return a float; AbsDotProduct differs only by entry name.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_DotProduct")]
  public static extern float Vector2_DotProduct(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_AbsDotProduct")]
  public static extern float Vector2_AbsDotProduct(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Abs")]
  public static extern IntPtr Vector2_Abs(HandleRef jarg1);

  /// <summary>
  /// Two vector handles plus a float blend factor. Nothing on this side checks the factor's range.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Lerp")]
  public static extern IntPtr Vector2_Lerp(HandleRef jarg1, HandleRef jarg2, float jarg3);

  /// <summary>
  /// A bool return uses default marshaling, which reads a 4-byte value and treats any nonzero value
  /// as true. The same applies to every bool return and bool argument below.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Equals")]
  public static extern bool Vector2_Equals(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_IsNaN")]
  public static extern bool Vector2_IsNaN(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Normalized")]
  public static extern IntPtr Vector2_Normalized(HandleRef jarg1);

  /// <summary>
  /// A raw address with no length attached. Reading through it with Marshal needs the element count
  /// and type from elsewhere.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Data")]
  public static extern IntPtr Vector2_Data(HandleRef jarg1);

  /// <summary>
  /// The address travels as a 64-bit unsigned value, wide enough for a pointer in both 32- and
  /// 64-bit processes. FillByAddress takes the same type as its second argument.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Address")]
  public static extern ulong Vector2_Address(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_FillByAddress")]
  public static extern void Vector2_FillByAddress(HandleRef jarg1, ulong jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_Tostring")]
  public static extern string Vector2_Tostring(HandleRef jarg1);

  /// <summary>
  /// Each field get or set is a separate native call. Changing both components takes two calls,
  /// with no atomic step across them.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_m_x_set")]
  public static extern void Vector2_m_x_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_m_x_get")]
  public static extern float Vector2_m_x_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_m_y_set")]
  public static extern void Vector2_m_y_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_m_y_get")]
  public static extern float Vector2_m_y_get(HandleRef jarg1);

  /// <summary>
  /// Six no-argument getters for shared Vector2 values, each returning a raw address.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_ZERO_get")]
  public static extern IntPtr Vector2_ZERO_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_LEFT_get")]
  public static extern IntPtr Vector2_LEFT_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_RIGHT_get")]
  public static extern IntPtr Vector2_RIGHT_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_UP_get")]
  public static extern IntPtr Vector2_UP_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_DOWN_get")]
  public static extern IntPtr Vector2_DOWN_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector2_ONE_get")]
  public static extern IntPtr Vector2_ONE_get();

  /// <summary>
  /// Release entry for native Vector2 objects, by its name.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_Vector2")]
  public static extern void delete_Vector2(HandleRef jarg1);

  /// <summary>
  /// IntVector2 constructors: _1 takes two 32-bit ints, and _2 and _3 each take a single handle, so
  /// only the suffix separates those two.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_IntVector2__SWIG_0")]
  public static extern IntPtr new_IntVector2__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_IntVector2__SWIG_1")]
  public static extern IntPtr new_IntVector2__SWIG_1(int jarg1, int jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_IntVector2__SWIG_2")]
  public static extern IntPtr new_IntVector2__SWIG_2(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_IntVector2__SWIG_3")]
  public static extern IntPtr new_IntVector2__SWIG_3(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntVector2_Data")]
  public static extern IntPtr IntVector2_Data(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntVector2_Tostring")]
  public static extern string IntVector2_Tostring(HandleRef jarg1);

  /// <summary>
  /// Length and LengthSquared return float even though the components are int.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntVector2_Length")]
  public static extern float IntVector2_Length(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntVector2_LengthSquared")]
  public static extern float IntVector2_LengthSquared(HandleRef jarg1);

  /// <summary>
  /// Component accessors carry 32-bit signed ints by value.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntVector2_m_x_set")]
  public static extern void IntVector2_m_x_set(HandleRef jarg1, int jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntVector2_m_x_get")]
  public static extern int IntVector2_m_x_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntVector2_m_y_set")]
  public static extern void IntVector2_m_y_set(HandleRef jarg1, int jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntVector2_m_y_get")]
  public static extern int IntVector2_m_y_get(HandleRef jarg1);

  /// <summary>
  /// Only one shared IntVector2 value is exposed.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntVector2_ZERO_get")]
  public static extern IntPtr IntVector2_ZERO_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_IntVector2")]
  public static extern void delete_IntVector2(HandleRef jarg1);

  /// <summary>
  /// Seven Vector3 constructors: _4 takes three floats, _5 two floats, _2 a handle plus a float,
  /// and _1, _3 and _6 a single handle each. Those three cannot be told apart by C# type.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector3__SWIG_0")]
  public static extern IntPtr new_Vector3__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector3__SWIG_1")]
  public static extern IntPtr new_Vector3__SWIG_1(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector3__SWIG_2")]
  public static extern IntPtr new_Vector3__SWIG_2(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector3__SWIG_3")]
  public static extern IntPtr new_Vector3__SWIG_3(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector3__SWIG_4")]
  public static extern IntPtr new_Vector3__SWIG_4(float jarg1, float jarg2, float jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector3__SWIG_5")]
  public static extern IntPtr new_Vector3__SWIG_5(float jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector3__SWIG_6")]
  public static extern IntPtr new_Vector3__SWIG_6(HandleRef jarg1);

  /// <summary>
  /// Same operation set as Vector2, applied to three-component objects, with the same
  /// scalar-or-handle split for Multiply and Divide.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Add")]
  public static extern IntPtr Vector3_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Negative")]
  public static extern IntPtr Vector3_Negative(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Sub")]
  public static extern IntPtr Vector3_Sub(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Multiply__SWIG_0")]
  public static extern IntPtr Vector3_Multiply__SWIG_0(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Multiply__SWIG_1")]
  public static extern IntPtr Vector3_Multiply__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Divide__SWIG_0")]
  public static extern IntPtr Vector3_Divide__SWIG_0(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Divide__SWIG_1")]
  public static extern IntPtr Vector3_Divide__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Added")]
  public static extern IntPtr Vector3_Added(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Subed")]
  public static extern IntPtr Vector3_Subed(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Multiplyed__SWIG_0")]
  public static extern IntPtr Vector3_Multiplyed__SWIG_0(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Multiplyed__SWIG_1")]
  public static extern IntPtr Vector3_Multiplyed__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Divided__SWIG_0")]
  public static extern IntPtr Vector3_Divided__SWIG_0(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Divided__SWIG_1")]
  public static extern IntPtr Vector3_Divided__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Normalize")]
  public static extern void Vector3_Normalize(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Length")]
  public static extern float Vector3_Length(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_LengthSquared")]
  public static extern float Vector3_LengthSquared(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_DotProduct")]
  public static extern float Vector3_DotProduct(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_AbsDotProduct")]
  public static extern float Vector3_AbsDotProduct(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Cross product exists only for the three-component type among the float vectors. It returns a
  /// raw IntPtr like the other binary operations.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_CrossProduct")]
  public static extern IntPtr Vector3_CrossProduct(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Abs")]
  public static extern IntPtr Vector3_Abs(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Lerp")]
  public static extern IntPtr Vector3_Lerp(HandleRef jarg1, HandleRef jarg2, float jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Equals")]
  public static extern bool Vector3_Equals(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Takes two vector handles and returns a float.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Angle")]
  public static extern float Vector3_Angle(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_IsNaN")]
  public static extern bool Vector3_IsNaN(HandleRef jarg1);

  /// <summary>
  /// IsZero and IsNaN both return bool under the default 4-byte rule.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_IsZero")]
  public static extern bool Vector3_IsZero(HandleRef jarg1);

  /// <summary>
  /// Nagative is its own export, separate from Negative, though both take one handle and return an
  /// IntPtr.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Nagative")]
  public static extern IntPtr Vector3_Nagative(HandleRef jarg1);

  /// <summary>
  /// ToZero and ToOne return nothing and take only the handle, so they can act only on the object
  /// behind it.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_ToZero")]
  public static extern void Vector3_ToZero(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_ToOne")]
  public static extern void Vector3_ToOne(HandleRef jarg1);

  /// <summary>
  /// Normalized returns a separate address, while Normalize returns nothing.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Normalized")]
  public static extern IntPtr Vector3_Normalized(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Address")]
  public static extern ulong Vector3_Address(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_FillByAddress")]
  public static extern void Vector3_FillByAddress(HandleRef jarg1, ulong jarg2);

  /// <summary>
  /// Raw address with no length, as with Vector2_Data.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Data")]
  public static extern IntPtr Vector3_Data(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_Tostring")]
  public static extern string Vector3_Tostring(HandleRef jarg1);

  /// <summary>
  /// Three component accessor pairs, one native call each.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_m_x_set")]
  public static extern void Vector3_m_x_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_m_x_get")]
  public static extern float Vector3_m_x_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_m_y_set")]
  public static extern void Vector3_m_y_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_m_y_get")]
  public static extern float Vector3_m_y_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_m_z_set")]
  public static extern void Vector3_m_z_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_m_z_get")]
  public static extern float Vector3_m_z_get(HandleRef jarg1);

  /// <summary>
  /// Ten no-argument getters for shared Vector3 values, including MINIMUM and MAXMUN.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_ZERO_get")]
  public static extern IntPtr Vector3_ZERO_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_LEFT_get")]
  public static extern IntPtr Vector3_LEFT_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_RIGHT_get")]
  public static extern IntPtr Vector3_RIGHT_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_UP_get")]
  public static extern IntPtr Vector3_UP_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_DOWN_get")]
  public static extern IntPtr Vector3_DOWN_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_FORWARD_get")]
  public static extern IntPtr Vector3_FORWARD_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_BACK_get")]
  public static extern IntPtr Vector3_BACK_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_ONE_get")]
  public static extern IntPtr Vector3_ONE_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_MINIMUM_get")]
  public static extern IntPtr Vector3_MINIMUM_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector3_MAXMUN_get")]
  public static extern IntPtr Vector3_MAXMUN_get();

  /// <summary>
  /// Release entry for native Vector3 objects, by its name.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_Vector3")]
  public static extern void delete_Vector3(HandleRef jarg1);

  /// <summary>
  /// Vector4 constructors: _3 takes four floats, _2 a handle plus a float, and _1 and _4 a single
  /// handle each.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector4__SWIG_0")]
  public static extern IntPtr new_Vector4__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector4__SWIG_1")]
  public static extern IntPtr new_Vector4__SWIG_1(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector4__SWIG_2")]
  public static extern IntPtr new_Vector4__SWIG_2(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector4__SWIG_3")]
  public static extern IntPtr new_Vector4__SWIG_3(float jarg1, float jarg2, float jarg3, float jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Vector4__SWIG_4")]
  public static extern IntPtr new_Vector4__SWIG_4(HandleRef jarg1);

  /// <summary>
  /// Returns the three-component result as a raw address.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_GetVector3")]
  public static extern IntPtr Vector4_GetVector3(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Add")]
  public static extern IntPtr Vector4_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Negative")]
  public static extern IntPtr Vector4_Negative(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Sub")]
  public static extern IntPtr Vector4_Sub(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Multiply__SWIG_0")]
  public static extern IntPtr Vector4_Multiply__SWIG_0(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Multiply__SWIG_1")]
  public static extern IntPtr Vector4_Multiply__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The divide pair is exported as Divede, and this binding uses that spelling. _0 takes a scalar
  /// and _1 a second handle.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Divede__SWIG_0")]
  public static extern IntPtr Vector4_Divede__SWIG_0(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Divede__SWIG_1")]
  public static extern IntPtr Vector4_Divede__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Added")]
  public static extern IntPtr Vector4_Added(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Subed")]
  public static extern IntPtr Vector4_Subed(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Multiplyed__SWIG_0")]
  public static extern IntPtr Vector4_Multiplyed__SWIG_0(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Multiplyed__SWIG_1")]
  public static extern IntPtr Vector4_Multiplyed__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Divided__SWIG_0")]
  public static extern IntPtr Vector4_Divided__SWIG_0(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Divided__SWIG_1")]
  public static extern IntPtr Vector4_Divided__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Both return a float from two handles; only the entry name differs.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_DotProduct")]
  public static extern float Vector4_DotProduct(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_AbsDotProduct")]
  public static extern float Vector4_AbsDotProduct(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Abs")]
  public static extern IntPtr Vector4_Abs(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Lerp")]
  public static extern IntPtr Vector4_Lerp(HandleRef jarg1, HandleRef jarg2, float jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Equals")]
  public static extern bool Vector4_Equals(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_IsNaN")]
  public static extern bool Vector4_IsNaN(HandleRef jarg1);

  /// <summary>
  /// Data, Address and FillByAddress follow the same raw-address rules as the Vector2 ones.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Data")]
  public static extern IntPtr Vector4_Data(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Address")]
  public static extern ulong Vector4_Address(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_FillByAddress")]
  public static extern void Vector4_FillByAddress(HandleRef jarg1, ulong jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_Tostring")]
  public static extern string Vector4_Tostring(HandleRef jarg1);

  /// <summary>
  /// Four component accessor pairs: x, y, z and w.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_m_x_set")]
  public static extern void Vector4_m_x_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_m_x_get")]
  public static extern float Vector4_m_x_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_m_y_set")]
  public static extern void Vector4_m_y_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_m_y_get")]
  public static extern float Vector4_m_y_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_m_z_set")]
  public static extern void Vector4_m_z_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_m_z_get")]
  public static extern float Vector4_m_z_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_m_w_set")]
  public static extern void Vector4_m_w_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_m_w_get")]
  public static extern float Vector4_m_w_get(HandleRef jarg1);

  /// <summary>
  /// Only ZERO and ONE are exposed as shared Vector4 values.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_ZERO_get")]
  public static extern IntPtr Vector4_ZERO_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Vector4_ONE_get")]
  public static extern IntPtr Vector4_ONE_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_Vector4")]
  public static extern void delete_Vector4(HandleRef jarg1);

  /// <summary>
  /// SbVec3d is the only vector type here whose components cross as 8-byte doubles rather than
  /// 4-byte floats. _2 takes three doubles.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_SbVec3d__SWIG_0")]
  public static extern IntPtr new_SbVec3d__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_SbVec3d__SWIG_1")]
  public static extern IntPtr new_SbVec3d__SWIG_1(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_SbVec3d__SWIG_2")]
  public static extern IntPtr new_SbVec3d__SWIG_2(double jarg1, double jarg2, double jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_SbVec3d__SWIG_3")]
  public static extern IntPtr new_SbVec3d__SWIG_3(HandleRef jarg1);

  /// <summary>
  /// Each setValue form returns an IntPtr rather than nothing. _1 takes three doubles, _2 five
  /// handles and _0 and _3 one extra handle each.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_SbVec3d_setValue__SWIG_0")]
  public static extern IntPtr SbVec3d_setValue__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_SbVec3d_setValue__SWIG_1")]
  public static extern IntPtr SbVec3d_setValue__SWIG_1(HandleRef jarg1, double jarg2, double jarg3, double jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_SbVec3d_setValue__SWIG_2")]
  public static extern IntPtr SbVec3d_setValue__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_SbVec3d_setValue__SWIG_3")]
  public static extern IntPtr SbVec3d_setValue__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// _0 returns an address. _1 returns nothing and takes three more handles, so its results can
  /// only show through the objects behind them.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_SbVec3d_getValue__SWIG_0")]
  public static extern IntPtr SbVec3d_getValue__SWIG_0(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_SbVec3d_getValue__SWIG_1")]
  public static extern void SbVec3d_getValue__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_SbVec3d_cross")]
  public static extern IntPtr SbVec3d_cross(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// dot returns a double by value. equals takes a double as a third argument alongside the two
  /// handles.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_SbVec3d_dot")]
  public static extern double SbVec3d_dot(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_SbVec3d_equals")]
  public static extern bool SbVec3d_equals(HandleRef jarg1, HandleRef jarg2, double jarg3);

  /// <summary>
  /// Returns a raw address from the handle alone.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_SbVec3d_getClosestAxis")]
  public static extern IntPtr SbVec3d_getClosestAxis(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_SbVec3d_length")]
  public static extern double SbVec3d_length(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_SbVec3d_sqrLength")]
  public static extern double SbVec3d_sqrLength(HandleRef jarg1);

  /// <summary>
  /// negate returns nothing, while normalize returns a double.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_SbVec3d_negate")]
  public static extern void SbVec3d_negate(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_SbVec3d_normalize")]
  public static extern double SbVec3d_normalize(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_SbVec3d")]
  public static extern void delete_SbVec3d(HandleRef jarg1);

  /// <summary>
  /// Seven Color constructors: _3 takes three floats, _4 four floats, _2 a handle plus a float, _5
  /// one 32-bit unsigned value, and _1 and _6 a single handle each.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Color__SWIG_0")]
  public static extern IntPtr new_Color__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Color__SWIG_1")]
  public static extern IntPtr new_Color__SWIG_1(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Color__SWIG_2")]
  public static extern IntPtr new_Color__SWIG_2(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Color__SWIG_3")]
  public static extern IntPtr new_Color__SWIG_3(float jarg1, float jarg2, float jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Color__SWIG_4")]
  public static extern IntPtr new_Color__SWIG_4(float jarg1, float jarg2, float jarg3, float jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Color__SWIG_5")]
  public static extern IntPtr new_Color__SWIG_5(uint jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Color__SWIG_6")]
  public static extern IntPtr new_Color__SWIG_6(HandleRef jarg1);

  /// <summary>
  /// _0 takes four floats and _1 three; they differ only by that trailing float.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_SetColor__SWIG_0")]
  public static extern void Color_SetColor__SWIG_0(HandleRef jarg1, float jarg2, float jarg3, float jarg4, float jarg5);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_SetColor__SWIG_1")]
  public static extern void Color_SetColor__SWIG_1(HandleRef jarg1, float jarg2, float jarg3, float jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Data")]
  public static extern IntPtr Color_Data(HandleRef jarg1);

  /// <summary>
  /// Returns one 32-bit unsigned value, the same width as the argument of new_Color__SWIG_5.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_ToUInt")]
  public static extern uint Color_ToUInt(HandleRef jarg1);

  /// <summary>
  /// ToHSL and ToHSV return raw addresses, while FromHSL and FromHSV return nothing and act through
  /// the handle.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_ToHSL")]
  public static extern IntPtr Color_ToHSL(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_ToHSV")]
  public static extern IntPtr Color_ToHSV(HandleRef jarg1);

  /// <summary>
  /// Each From form comes in a four-float and a three-float variant, split the same way as
  /// SetColor.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_FromHSL__SWIG_0")]
  public static extern void Color_FromHSL__SWIG_0(HandleRef jarg1, float jarg2, float jarg3, float jarg4, float jarg5);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_FromHSL__SWIG_1")]
  public static extern void Color_FromHSL__SWIG_1(HandleRef jarg1, float jarg2, float jarg3, float jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_FromHSV__SWIG_0")]
  public static extern void Color_FromHSV__SWIG_0(HandleRef jarg1, float jarg2, float jarg3, float jarg4, float jarg5);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_FromHSV__SWIG_1")]
  public static extern void Color_FromHSV__SWIG_1(HandleRef jarg1, float jarg2, float jarg3, float jarg4);

  /// <summary>
  /// Returns the color as a raw address to a vector object.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_ToVector3")]
  public static extern IntPtr Color_ToVector3(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_ToVector4")]
  public static extern IntPtr Color_ToVector4(HandleRef jarg1);

  /// <summary>
  /// Scalar color queries: each takes only the handle and returns a float by value.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_SumRGB")]
  public static extern float Color_SumRGB(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Average")]
  public static extern float Color_Average(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Luma")]
  public static extern float Color_Luma(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Chroma")]
  public static extern float Color_Chroma(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Hue")]
  public static extern float Color_Hue(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_SaturationHSL")]
  public static extern float Color_SaturationHSL(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_SaturationHSV")]
  public static extern float Color_SaturationHSV(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Value")]
  public static extern float Color_Value(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Lightness")]
  public static extern float Color_Lightness(HandleRef jarg1);

  /// <summary>
  /// Takes two extra handles and a bool; _1 omits the bool.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Bounds__SWIG_0")]
  public static extern void Color_Bounds__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, bool jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Bounds__SWIG_1")]
  public static extern void Color_Bounds__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// MaxRGB, MinRGB and Range return floats; IsTransparent returns a bool under the default 4-byte
  /// rule.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_MaxRGB")]
  public static extern float Color_MaxRGB(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_MinRGB")]
  public static extern float Color_MinRGB(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Range")]
  public static extern float Color_Range(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_IsTransparent")]
  public static extern bool Color_IsTransparent(HandleRef jarg1);

  /// <summary>
  /// Clip and Invert each come with and without a bool flag; the flagless forms take only the
  /// handle.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Clip__SWIG_0")]
  public static extern void Color_Clip__SWIG_0(HandleRef jarg1, bool jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Clip__SWIG_1")]
  public static extern void Color_Clip__SWIG_1(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Invert__SWIG_0")]
  public static extern void Color_Invert__SWIG_0(HandleRef jarg1, bool jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Invert__SWIG_1")]
  public static extern void Color_Invert__SWIG_1(HandleRef jarg1);

  /// <summary>
  /// Same lerp shape as the vectors: two handles and a float factor, returning an address.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Lerp")]
  public static extern IntPtr Color_Lerp(HandleRef jarg1, HandleRef jarg2, float jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Abs")]
  public static extern IntPtr Color_Abs(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Equals")]
  public static extern bool Color_Equals(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Address and FillByAddress use the same 64-bit value as the vector types.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Address")]
  public static extern ulong Color_Address(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_FillByAddress")]
  public static extern void Color_FillByAddress(HandleRef jarg1, ulong jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Tostring")]
  public static extern string Color_Tostring(HandleRef jarg1);

  /// <summary>
  /// Four channel accessor pairs: r, g, b and a.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_m_r_set")]
  public static extern void Color_m_r_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_m_r_get")]
  public static extern float Color_m_r_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_m_g_set")]
  public static extern void Color_m_g_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_m_g_get")]
  public static extern float Color_m_g_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_m_b_set")]
  public static extern void Color_m_b_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_m_b_get")]
  public static extern float Color_m_b_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_m_a_set")]
  public static extern void Color_m_a_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_m_a_get")]
  public static extern float Color_m_a_get(HandleRef jarg1);

  /// <summary>
  /// No-argument getters for shared named colors, each returning a raw address.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_WHITE_get")]
  public static extern IntPtr Color_WHITE_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_GRAY_get")]
  public static extern IntPtr Color_GRAY_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_BLACK_get")]
  public static extern IntPtr Color_BLACK_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_RED_get")]
  public static extern IntPtr Color_RED_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_GREEN_get")]
  public static extern IntPtr Color_GREEN_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_BLUE_get")]
  public static extern IntPtr Color_BLUE_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_CYAN_get")]
  public static extern IntPtr Color_CYAN_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_MAGENTA_get")]
  public static extern IntPtr Color_MAGENTA_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_YELLOW_get")]
  public static extern IntPtr Color_YELLOW_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_TRANSPARENT_get")]
  public static extern IntPtr Color_TRANSPARENT_get();

  /// <summary>
  /// This setter takes only the new value and no target handle, so it changes a class-level native
  /// value that every later Color_Default_get call in the process reads. The same holds for the
  /// SelectColor, SelectorShelter, Face and Edge setters below.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Default_set")]
  public static extern void Color_Default_set(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_Default_get")]
  public static extern IntPtr Color_Default_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_SelectColor_set")]
  public static extern void Color_SelectColor_set(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_SelectColor_get")]
  public static extern IntPtr Color_SelectColor_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_SelectorShelter_set")]
  public static extern void Color_SelectorShelter_set(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_SelectorShelter_get")]
  public static extern IntPtr Color_SelectorShelter_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_FaceDefaultColor_set")]
  public static extern void Color_FaceDefaultColor_set(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_FaceDefaultColor_get")]
  public static extern IntPtr Color_FaceDefaultColor_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_FaceSelectColor_set")]
  public static extern void Color_FaceSelectColor_set(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_FaceSelectColor_get")]
  public static extern IntPtr Color_FaceSelectColor_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_EdgeDefaultColor_set")]
  public static extern void Color_EdgeDefaultColor_set(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_EdgeDefaultColor_get")]
  public static extern IntPtr Color_EdgeDefaultColor_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_EdgeSelectColor_set")]
  public static extern void Color_EdgeSelectColor_set(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Color_EdgeSelectColor_get")]
  public static extern IntPtr Color_EdgeSelectColor_get();

  /// <summary>
  /// Release entry for native Color objects, by its name.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_Color")]
  public static extern void delete_Color(HandleRef jarg1);

  /// <summary>
  /// Matrix3 constructors: _2 takes nine floats, one per element of a 3x3 matrix, and _1 and _3 a
  /// single handle each.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix3__SWIG_0")]
  public static extern IntPtr new_Matrix3__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix3__SWIG_1")]
  public static extern IntPtr new_Matrix3__SWIG_1(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix3__SWIG_2")]
  public static extern IntPtr new_Matrix3__SWIG_2(float jarg1, float jarg2, float jarg3, float jarg4, float jarg5, float jarg6, float jarg7, float jarg8, float jarg9);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix3__SWIG_3")]
  public static extern IntPtr new_Matrix3__SWIG_3(HandleRef jarg1);

  /// <summary>
  /// Multiply forms with two handles differ only by entry. The form with a float takes a scalar.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_Multiply__SWIG_0")]
  public static extern IntPtr Matrix3_Multiply__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_Multiply__SWIG_1")]
  public static extern IntPtr Matrix3_Multiply__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_Add")]
  public static extern IntPtr Matrix3_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_Sub")]
  public static extern IntPtr Matrix3_Sub(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_Multiply__SWIG_1")]
  public static extern IntPtr Matrix3_Multiply__SWIG_1(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_Multiply__SWIG_2")]
  public static extern IntPtr Matrix3_Multiply__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// SetScale takes either a handle or a single float, and returns nothing.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_SetScale__SWIG_0")]
  public static extern void Matrix3_SetScale__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_SetScale__SWIG_1")]
  public static extern void Matrix3_SetScale__SWIG_1(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_Scale")]
  public static extern IntPtr Matrix3_Scale(HandleRef jarg1);

  /// <summary>
  /// Transpose and Inverse return separate raw addresses.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_Transpose")]
  public static extern IntPtr Matrix3_Transpose(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_Scaled")]
  public static extern IntPtr Matrix3_Scaled(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_Equals")]
  public static extern bool Matrix3_Equals(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_Inverse")]
  public static extern IntPtr Matrix3_Inverse(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_Data")]
  public static extern IntPtr Matrix3_Data(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_Tostring")]
  public static extern string Matrix3_Tostring(HandleRef jarg1);

  /// <summary>
  /// Takes two handles and a 32-bit unsigned count. A negative C# int cast to uint wraps: (uint)-1
  /// becomes 4294967295.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_BulkTranspose")]
  public static extern void Matrix3_BulkTranspose(HandleRef jarg1, HandleRef jarg2, uint jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_Address")]
  public static extern ulong Matrix3_Address(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_FillByAddress")]
  public static extern void Matrix3_FillByAddress(HandleRef jarg1, ulong jarg2);

  /// <summary>
  /// Nine accessor pairs, one per element, each a separate native call.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m00_set")]
  public static extern void Matrix3_m_m00_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m00_get")]
  public static extern float Matrix3_m_m00_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m01_set")]
  public static extern void Matrix3_m_m01_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m01_get")]
  public static extern float Matrix3_m_m01_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m02_set")]
  public static extern void Matrix3_m_m02_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m02_get")]
  public static extern float Matrix3_m_m02_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m10_set")]
  public static extern void Matrix3_m_m10_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m10_get")]
  public static extern float Matrix3_m_m10_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m11_set")]
  public static extern void Matrix3_m_m11_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m11_get")]
  public static extern float Matrix3_m_m11_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m12_set")]
  public static extern void Matrix3_m_m12_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m12_get")]
  public static extern float Matrix3_m_m12_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m20_set")]
  public static extern void Matrix3_m_m20_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m20_get")]
  public static extern float Matrix3_m_m20_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m21_set")]
  public static extern void Matrix3_m_m21_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m21_get")]
  public static extern float Matrix3_m_m21_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m22_set")]
  public static extern void Matrix3_m_m22_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_m_m22_get")]
  public static extern float Matrix3_m_m22_get(HandleRef jarg1);

  /// <summary>
  /// ZERO and IDENTITY are shared, no-argument getters.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_ZERO_get")]
  public static extern IntPtr Matrix3_ZERO_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3_IDENTITY_get")]
  public static extern IntPtr Matrix3_IDENTITY_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_Matrix3")]
  public static extern void delete_Matrix3(HandleRef jarg1);

  /// <summary>
  /// Ten Quaternion constructors: _2 takes four floats, _6 three floats, _5 one float, _4 a float
  /// plus a handle, _7 two handles, _8 three handles, and _1, _3 and _9 a single handle each.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Quaternion__SWIG_0")]
  public static extern IntPtr new_Quaternion__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Quaternion__SWIG_1")]
  public static extern IntPtr new_Quaternion__SWIG_1(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Quaternion__SWIG_2")]
  public static extern IntPtr new_Quaternion__SWIG_2(float jarg1, float jarg2, float jarg3, float jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Quaternion__SWIG_3")]
  public static extern IntPtr new_Quaternion__SWIG_3(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Quaternion__SWIG_4")]
  public static extern IntPtr new_Quaternion__SWIG_4(float jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Quaternion__SWIG_5")]
  public static extern IntPtr new_Quaternion__SWIG_5(float jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Quaternion__SWIG_6")]
  public static extern IntPtr new_Quaternion__SWIG_6(float jarg1, float jarg2, float jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Quaternion__SWIG_7")]
  public static extern IntPtr new_Quaternion__SWIG_7(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Quaternion__SWIG_8")]
  public static extern IntPtr new_Quaternion__SWIG_8(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Quaternion__SWIG_9")]
  public static extern IntPtr new_Quaternion__SWIG_9(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_IsZero")]
  public static extern bool Quaternion_IsZero(HandleRef jarg1);

  /// <summary>
  /// Same 64-bit Address and FillByAddress pair as the other types.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_Address")]
  public static extern ulong Quaternion_Address(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_FillByAddress")]
  public static extern void Quaternion_FillByAddress(HandleRef jarg1, ulong jarg2);

  /// <summary>
  /// FromAngleAxis takes a float then a handle. FromEulerAngles takes three floats. Both return
  /// nothing and act through the target handle.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_FromAngleAxis")]
  public static extern void Quaternion_FromAngleAxis(HandleRef jarg1, float jarg2, HandleRef jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_FromEulerAngles")]
  public static extern void Quaternion_FromEulerAngles(HandleRef jarg1, float jarg2, float jarg3, float jarg4);

  /// <summary>
  /// FromRotationTo takes two handles, FromAxes three and FromRotationMatrix one; none returns a
  /// value.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_FromRotationTo")]
  public static extern void Quaternion_FromRotationTo(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_FromAxes")]
  public static extern void Quaternion_FromAxes(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_FromRotationMatrix")]
  public static extern void Quaternion_FromRotationMatrix(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The only From entries that return a value. The bool is their only report, so a caller checks
  /// it after the call; the void From forms report nothing.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_FromLookRotation__SWIG_0")]
  public static extern bool Quaternion_FromLookRotation__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_FromLookRotation__SWIG_1")]
  public static extern bool Quaternion_FromLookRotation__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Normalize and ToZero return nothing. Normalized and Inverse return separate addresses.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_Normalize")]
  public static extern void Quaternion_Normalize(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_ToZero")]
  public static extern void Quaternion_ToZero(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_Normalized")]
  public static extern IntPtr Quaternion_Normalized(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_Inverse")]
  public static extern IntPtr Quaternion_Inverse(HandleRef jarg1);

  /// <summary>
  /// LengthSquared and DotProduct return floats by value.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_LengthSquared")]
  public static extern float Quaternion_LengthSquared(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_DotProduct")]
  public static extern float Quaternion_DotProduct(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_Equals")]
  public static extern bool Quaternion_Equals(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_IsNaN")]
  public static extern bool Quaternion_IsNaN(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_Conjugate")]
  public static extern IntPtr Quaternion_Conjugate(HandleRef jarg1);

  /// <summary>
  /// EulerAngles returns an address. YawAngle, PitchAngle and RollAngle each return a single float.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_EulerAngles")]
  public static extern IntPtr Quaternion_EulerAngles(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_YawAngle")]
  public static extern float Quaternion_YawAngle(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_PitchAngle")]
  public static extern float Quaternion_PitchAngle(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_RollAngle")]
  public static extern float Quaternion_RollAngle(HandleRef jarg1);

  /// <summary>
  /// Returns the rotation as a raw address to a matrix object.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_RotationMatrix")]
  public static extern IntPtr Quaternion_RotationMatrix(HandleRef jarg1);

  /// <summary>
  /// Slerp takes two handles and a float. Nlerp has a form with an extra bool and one without.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_Slerp")]
  public static extern IntPtr Quaternion_Slerp(HandleRef jarg1, HandleRef jarg2, float jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_Nlerp__SWIG_0")]
  public static extern IntPtr Quaternion_Nlerp__SWIG_0(HandleRef jarg1, HandleRef jarg2, float jarg3, bool jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_Nlerp__SWIG_1")]
  public static extern IntPtr Quaternion_Nlerp__SWIG_1(HandleRef jarg1, HandleRef jarg2, float jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_Data")]
  public static extern IntPtr Quaternion_Data(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_Tostring")]
  public static extern string Quaternion_Tostring(HandleRef jarg1);

  /// <summary>
  /// Returns nothing and takes two extra handles, so results can only show through those objects.
  /// GetAixsValue returns an address and GetAngleValue a float.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_GetValue")]
  public static extern void Quaternion_GetValue(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_GetAixsValue")]
  public static extern IntPtr Quaternion_GetAixsValue(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_GetAngleValue")]
  public static extern float Quaternion_GetAngleValue(HandleRef jarg1);

  /// <summary>
  /// Four component accessor pairs, listed here as w, x, y, z.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_m_w_set")]
  public static extern void Quaternion_m_w_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_m_w_get")]
  public static extern float Quaternion_m_w_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_m_x_set")]
  public static extern void Quaternion_m_x_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_m_x_get")]
  public static extern float Quaternion_m_x_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_m_y_set")]
  public static extern void Quaternion_m_y_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_m_y_get")]
  public static extern float Quaternion_m_y_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_m_z_set")]
  public static extern void Quaternion_m_z_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_m_z_get")]
  public static extern float Quaternion_m_z_get(HandleRef jarg1);

  /// <summary>
  /// IDENTITY is the only shared Quaternion value exposed.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Quaternion_IDENTITY_get")]
  public static extern IntPtr Quaternion_IDENTITY_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_Quaternion")]
  public static extern void delete_Quaternion(HandleRef jarg1);

  /// <summary>
  /// Eight Matrix3x4 constructors: _4 takes twelve floats, one per element of a 3x4 matrix, _6 two
  /// handles and a float, _7 three handles, and the rest a single handle each.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix3x4__SWIG_0")]
  public static extern IntPtr new_Matrix3x4__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix3x4__SWIG_1")]
  public static extern IntPtr new_Matrix3x4__SWIG_1(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix3x4__SWIG_2")]
  public static extern IntPtr new_Matrix3x4__SWIG_2(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix3x4__SWIG_3")]
  public static extern IntPtr new_Matrix3x4__SWIG_3(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix3x4__SWIG_4")]
  public static extern IntPtr new_Matrix3x4__SWIG_4(float jarg1, float jarg2, float jarg3, float jarg4, float jarg5, float jarg6, float jarg7, float jarg8, float jarg9, float jarg10, float jarg11, float jarg12);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix3x4__SWIG_5")]
  public static extern IntPtr new_Matrix3x4__SWIG_5(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix3x4__SWIG_6")]
  public static extern IntPtr new_Matrix3x4__SWIG_6(HandleRef jarg1, HandleRef jarg2, float jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix3x4__SWIG_7")]
  public static extern IntPtr new_Matrix3x4__SWIG_7(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// Five Multiply forms. _2 takes a float scalar; the others take a second handle and differ only
  /// by entry.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_Multiply__SWIG_0")]
  public static extern IntPtr Matrix3x4_Multiply__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_Multiply__SWIG_1")]
  public static extern IntPtr Matrix3x4_Multiply__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_Add")]
  public static extern IntPtr Matrix3x4_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_Sub")]
  public static extern IntPtr Matrix3x4_Sub(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_Multiply__SWIG_2")]
  public static extern IntPtr Matrix3x4_Multiply__SWIG_2(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_Multiply__SWIG_3")]
  public static extern IntPtr Matrix3x4_Multiply__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_Multiply__SWIG_4")]
  public static extern IntPtr Matrix3x4_Multiply__SWIG_4(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// SetTranslation, SetRotation and SetScale return nothing and act through the target handle.
  /// SetScale has a handle form and a float form.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_SetTranslation")]
  public static extern void Matrix3x4_SetTranslation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_SetRotation")]
  public static extern void Matrix3x4_SetRotation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_SetScale__SWIG_0")]
  public static extern void Matrix3x4_SetScale__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_SetScale__SWIG_1")]
  public static extern void Matrix3x4_SetScale__SWIG_1(HandleRef jarg1, float jarg2);

  /// <summary>
  /// Conversions to the 3x3 and 4x4 types return raw addresses.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_ToMatrix3")]
  public static extern IntPtr Matrix3x4_ToMatrix3(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_ToMatrix4")]
  public static extern IntPtr Matrix3x4_ToMatrix4(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_RotationMatrix")]
  public static extern IntPtr Matrix3x4_RotationMatrix(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_Translation")]
  public static extern IntPtr Matrix3x4_Translation(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_Rotation")]
  public static extern IntPtr Matrix3x4_Rotation(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_Scale")]
  public static extern IntPtr Matrix3x4_Scale(HandleRef jarg1);

  /// <summary>
  /// Multi and LeftMulti forms have identical parameter shapes, so only the entry name decides
  /// which runs. The rotation entries are spelled Rotatiton, and this binding must keep that
  /// spelling.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_MultiTranslate")]
  public static extern void Matrix3x4_MultiTranslate(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_MultiRotatiton")]
  public static extern void Matrix3x4_MultiRotatiton(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_MultiScale__SWIG_0")]
  public static extern void Matrix3x4_MultiScale__SWIG_0(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_MultiScale__SWIG_1")]
  public static extern void Matrix3x4_MultiScale__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_LeftMultiTranslate")]
  public static extern void Matrix3x4_LeftMultiTranslate(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_LeftMultiRotatiton")]
  public static extern void Matrix3x4_LeftMultiRotatiton(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_LeftMultiScale__SWIG_0")]
  public static extern void Matrix3x4_LeftMultiScale__SWIG_0(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_LeftMultiScale__SWIG_1")]
  public static extern void Matrix3x4_LeftMultiScale__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Equals returns bool under the default 4-byte rule.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_Equals")]
  public static extern bool Matrix3x4_Equals(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Takes three extra handles plus a float and returns nothing. _1 omits the float.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_GetLookAt__SWIG_0")]
  public static extern void Matrix3x4_GetLookAt__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, float jarg5);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_GetLookAt__SWIG_1")]
  public static extern void Matrix3x4_GetLookAt__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  /// <summary>
  /// Returns nothing, so the three extra handles are the only way results can come back.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_Decompose")]
  public static extern void Matrix3x4_Decompose(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_Inverse")]
  public static extern IntPtr Matrix3x4_Inverse(HandleRef jarg1);

  /// <summary>
  /// Address, FillByAddress and Data follow the same raw rules as the other matrix types.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_Address")]
  public static extern ulong Matrix3x4_Address(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_FillByAddress")]
  public static extern void Matrix3x4_FillByAddress(HandleRef jarg1, ulong jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_Data")]
  public static extern IntPtr Matrix3x4_Data(HandleRef jarg1);

  /// <summary>
  /// Named ToString, not Tostring, but the same string-return rule applies.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_ToString")]
  public static extern string Matrix3x4_ToString(HandleRef jarg1);

  /// <summary>
  /// Twelve element accessor pairs, each a separate native call.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m00_set")]
  public static extern void Matrix3x4_m_m00_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m00_get")]
  public static extern float Matrix3x4_m_m00_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m01_set")]
  public static extern void Matrix3x4_m_m01_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m01_get")]
  public static extern float Matrix3x4_m_m01_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m02_set")]
  public static extern void Matrix3x4_m_m02_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m02_get")]
  public static extern float Matrix3x4_m_m02_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m03_set")]
  public static extern void Matrix3x4_m_m03_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m03_get")]
  public static extern float Matrix3x4_m_m03_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m10_set")]
  public static extern void Matrix3x4_m_m10_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m10_get")]
  public static extern float Matrix3x4_m_m10_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m11_set")]
  public static extern void Matrix3x4_m_m11_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m11_get")]
  public static extern float Matrix3x4_m_m11_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m12_set")]
  public static extern void Matrix3x4_m_m12_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m12_get")]
  public static extern float Matrix3x4_m_m12_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m13_set")]
  public static extern void Matrix3x4_m_m13_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m13_get")]
  public static extern float Matrix3x4_m_m13_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m20_set")]
  public static extern void Matrix3x4_m_m20_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m20_get")]
  public static extern float Matrix3x4_m_m20_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m21_set")]
  public static extern void Matrix3x4_m_m21_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m21_get")]
  public static extern float Matrix3x4_m_m21_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m22_set")]
  public static extern void Matrix3x4_m_m22_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m22_get")]
  public static extern float Matrix3x4_m_m22_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m23_set")]
  public static extern void Matrix3x4_m_m23_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_m_m23_get")]
  public static extern float Matrix3x4_m_m23_get(HandleRef jarg1);

  /// <summary>
  /// ZERO and IDENTITY are shared, no-argument getters.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_ZERO_get")]
  public static extern IntPtr Matrix3x4_ZERO_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix3x4_IDENTITY_get")]
  public static extern IntPtr Matrix3x4_IDENTITY_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_Matrix3x4")]
  public static extern void delete_Matrix3x4(HandleRef jarg1);

  /// <summary>
  /// Seven Matrix4 constructors: _5 takes sixteen floats, one per element of a 4x4 matrix, _3 two
  /// handles and a float, _4 three handles, and the rest a single handle each.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix4__SWIG_0")]
  public static extern IntPtr new_Matrix4__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix4__SWIG_1")]
  public static extern IntPtr new_Matrix4__SWIG_1(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix4__SWIG_2")]
  public static extern IntPtr new_Matrix4__SWIG_2(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix4__SWIG_3")]
  public static extern IntPtr new_Matrix4__SWIG_3(HandleRef jarg1, HandleRef jarg2, float jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix4__SWIG_4")]
  public static extern IntPtr new_Matrix4__SWIG_4(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix4__SWIG_5")]
  public static extern IntPtr new_Matrix4__SWIG_5(float jarg1, float jarg2, float jarg3, float jarg4, float jarg5, float jarg6, float jarg7, float jarg8, float jarg9, float jarg10, float jarg11, float jarg12, float jarg13, float jarg14, float jarg15, float jarg16);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Matrix4__SWIG_6")]
  public static extern IntPtr new_Matrix4__SWIG_6(HandleRef jarg1);

  /// <summary>
  /// Takes two handles and returns nothing.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Set")]
  public static extern void Matrix4_Set(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Six Multiply forms. _2 takes a float scalar; the rest take a second handle and differ only by
  /// entry.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Multiply__SWIG_0")]
  public static extern IntPtr Matrix4_Multiply__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Multiply__SWIG_1")]
  public static extern IntPtr Matrix4_Multiply__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Add")]
  public static extern IntPtr Matrix4_Add(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Sub")]
  public static extern IntPtr Matrix4_Sub(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Multiply__SWIG_2")]
  public static extern IntPtr Matrix4_Multiply__SWIG_2(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Multiply__SWIG_3")]
  public static extern IntPtr Matrix4_Multiply__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Multiply__SWIG_4")]
  public static extern IntPtr Matrix4_Multiply__SWIG_4(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Multiply__SWIG_5")]
  public static extern IntPtr Matrix4_Multiply__SWIG_5(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_SetTranslation")]
  public static extern void Matrix4_SetTranslation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_SetRotation")]
  public static extern void Matrix4_SetRotation(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_SetScale__SWIG_0")]
  public static extern void Matrix4_SetScale__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_SetScale__SWIG_1")]
  public static extern void Matrix4_SetScale__SWIG_1(HandleRef jarg1, float jarg2);

  /// <summary>
  /// Returns the 3x3 part as a separate raw address.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_ToMatrix3")]
  public static extern IntPtr Matrix4_ToMatrix3(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_RotationMatrix")]
  public static extern IntPtr Matrix4_RotationMatrix(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Translation")]
  public static extern IntPtr Matrix4_Translation(HandleRef jarg1);

  /// <summary>
  /// MultiTranslate, MultiRotatiton and MultiScale return nothing; MultiScale takes a single float.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_MultiTranslate")]
  public static extern void Matrix4_MultiTranslate(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_MultiRotatiton")]
  public static extern void Matrix4_MultiRotatiton(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_MultiScale")]
  public static extern void Matrix4_MultiScale(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_ToIdentity")]
  public static extern void Matrix4_ToIdentity(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Rotation")]
  public static extern IntPtr Matrix4_Rotation(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Scale")]
  public static extern IntPtr Matrix4_Scale(HandleRef jarg1);

  /// <summary>
  /// Transpose returns an address and Transposed returns nothing. This is the reverse of the
  /// Normalize and Normalized pairing, so the -ed suffix says nothing about whether a result is
  /// returned.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Transpose")]
  public static extern IntPtr Matrix4_Transpose(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Transposed")]
  public static extern void Matrix4_Transposed(HandleRef jarg1);

  /// <summary>
  /// Ortho takes the target plus six floats. LookAt takes the target plus nine floats. Both return
  /// nothing.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Ortho")]
  public static extern void Matrix4_Ortho(HandleRef jarg1, float jarg2, float jarg3, float jarg4, float jarg5, float jarg6, float jarg7);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_LookAt")]
  public static extern void Matrix4_LookAt(HandleRef jarg1, float jarg2, float jarg3, float jarg4, float jarg5, float jarg6, float jarg7, float jarg8, float jarg9, float jarg10);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Equals")]
  public static extern bool Matrix4_Equals(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Results come back only through the three extra handles.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Decompose")]
  public static extern void Matrix4_Decompose(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Inverse")]
  public static extern IntPtr Matrix4_Inverse(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Data")]
  public static extern IntPtr Matrix4_Data(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Tostring")]
  public static extern string Matrix4_Tostring(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_Address")]
  public static extern ulong Matrix4_Address(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_FillByAddress")]
  public static extern void Matrix4_FillByAddress(HandleRef jarg1, ulong jarg2);

  /// <summary>
  /// Sixteen element accessor pairs, each a separate native call.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m00_set")]
  public static extern void Matrix4_m_m00_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m00_get")]
  public static extern float Matrix4_m_m00_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m01_set")]
  public static extern void Matrix4_m_m01_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m01_get")]
  public static extern float Matrix4_m_m01_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m02_set")]
  public static extern void Matrix4_m_m02_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m02_get")]
  public static extern float Matrix4_m_m02_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m03_set")]
  public static extern void Matrix4_m_m03_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m03_get")]
  public static extern float Matrix4_m_m03_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m10_set")]
  public static extern void Matrix4_m_m10_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m10_get")]
  public static extern float Matrix4_m_m10_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m11_set")]
  public static extern void Matrix4_m_m11_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m11_get")]
  public static extern float Matrix4_m_m11_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m12_set")]
  public static extern void Matrix4_m_m12_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m12_get")]
  public static extern float Matrix4_m_m12_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m13_set")]
  public static extern void Matrix4_m_m13_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m13_get")]
  public static extern float Matrix4_m_m13_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m20_set")]
  public static extern void Matrix4_m_m20_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m20_get")]
  public static extern float Matrix4_m_m20_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m21_set")]
  public static extern void Matrix4_m_m21_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m21_get")]
  public static extern float Matrix4_m_m21_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m22_set")]
  public static extern void Matrix4_m_m22_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m22_get")]
  public static extern float Matrix4_m_m22_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m23_set")]
  public static extern void Matrix4_m_m23_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m23_get")]
  public static extern float Matrix4_m_m23_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m30_set")]
  public static extern void Matrix4_m_m30_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m30_get")]
  public static extern float Matrix4_m_m30_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m31_set")]
  public static extern void Matrix4_m_m31_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m31_get")]
  public static extern float Matrix4_m_m31_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m32_set")]
  public static extern void Matrix4_m_m32_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m32_get")]
  public static extern float Matrix4_m_m32_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m33_set")]
  public static extern void Matrix4_m_m33_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_m_m33_get")]
  public static extern float Matrix4_m_m33_get(HandleRef jarg1);

  /// <summary>
  /// Two handles plus a 32-bit unsigned count, with the same wrap rule for negative casts as
  /// Matrix3_BulkTranspose.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_BulkTranspose")]
  public static extern void Matrix4_BulkTranspose(HandleRef jarg1, HandleRef jarg2, uint jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_ZERO_get")]
  public static extern IntPtr Matrix4_ZERO_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Matrix4_IDENTITY_get")]
  public static extern IntPtr Matrix4_IDENTITY_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_Matrix4")]
  public static extern void delete_Matrix4(HandleRef jarg1);

  /// <summary>
  /// Nine BoundingBox constructors: _4 takes two floats, _5 a handle and a 32-bit unsigned value,
  /// _3 two handles, and the rest a single handle each.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_BoundingBox__SWIG_0")]
  public static extern IntPtr new_BoundingBox__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_BoundingBox__SWIG_1")]
  public static extern IntPtr new_BoundingBox__SWIG_1(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_BoundingBox__SWIG_2")]
  public static extern IntPtr new_BoundingBox__SWIG_2(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_BoundingBox__SWIG_3")]
  public static extern IntPtr new_BoundingBox__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_BoundingBox__SWIG_4")]
  public static extern IntPtr new_BoundingBox__SWIG_4(float jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_BoundingBox__SWIG_5")]
  public static extern IntPtr new_BoundingBox__SWIG_5(HandleRef jarg1, uint jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_BoundingBox__SWIG_6")]
  public static extern IntPtr new_BoundingBox__SWIG_6(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_BoundingBox__SWIG_7")]
  public static extern IntPtr new_BoundingBox__SWIG_7(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_BoundingBox__SWIG_8")]
  public static extern IntPtr new_BoundingBox__SWIG_8(HandleRef jarg1);

  /// <summary>
  /// Define and Merge overloads are split by suffix across this block. _5 of each takes a handle
  /// plus a uint, matching the shape of constructor _5.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Define__SWIG_0")]
  public static extern void BoundingBox_Define__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Define__SWIG_1")]
  public static extern void BoundingBox_Define__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Define__SWIG_2")]
  public static extern void BoundingBox_Define__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Define__SWIG_3")]
  public static extern void BoundingBox_Define__SWIG_3(HandleRef jarg1, float jarg2, float jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Define__SWIG_4")]
  public static extern void BoundingBox_Define__SWIG_4(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Merge__SWIG_0")]
  public static extern void BoundingBox_Merge__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Merge__SWIG_1")]
  public static extern void BoundingBox_Merge__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Define__SWIG_5")]
  public static extern void BoundingBox_Define__SWIG_5(HandleRef jarg1, HandleRef jarg2, uint jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Define__SWIG_6")]
  public static extern void BoundingBox_Define__SWIG_6(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Define__SWIG_7")]
  public static extern void BoundingBox_Define__SWIG_7(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Define__SWIG_8")]
  public static extern void BoundingBox_Define__SWIG_8(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Merge__SWIG_2")]
  public static extern void BoundingBox_Merge__SWIG_2(HandleRef jarg1, HandleRef jarg2, uint jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Merge__SWIG_3")]
  public static extern void BoundingBox_Merge__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Merge__SWIG_4")]
  public static extern void BoundingBox_Merge__SWIG_4(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Clip, Transform and Clear return nothing and act through the target handle.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Clip")]
  public static extern void BoundingBox_Clip(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Transform__SWIG_0")]
  public static extern void BoundingBox_Transform__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Transform__SWIG_1")]
  public static extern void BoundingBox_Transform__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Clear")]
  public static extern void BoundingBox_Clear(HandleRef jarg1);

  /// <summary>
  /// Center, Size and HalfSize return addresses; the length queries return floats.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Center")]
  public static extern IntPtr BoundingBox_Center(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Size")]
  public static extern IntPtr BoundingBox_Size(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_HalfSize")]
  public static extern IntPtr BoundingBox_HalfSize(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Length")]
  public static extern float BoundingBox_Length(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_GetXLength")]
  public static extern float BoundingBox_GetXLength(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_GetYLength")]
  public static extern float BoundingBox_GetYLength(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_GetZLength")]
  public static extern float BoundingBox_GetZLength(HandleRef jarg1);

  /// <summary>
  /// Transformed and Projected return separate addresses, unlike the void Transform forms.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Transformed__SWIG_0")]
  public static extern IntPtr BoundingBox_Transformed__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Transformed__SWIG_1")]
  public static extern IntPtr BoundingBox_Transformed__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Projected__SWIG_0")]
  public static extern IntPtr BoundingBox_Projected__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Projected__SWIG_1")]
  public static extern IntPtr BoundingBox_Projected__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// The IsInside and IsInsideFast forms return an IntPtr, not a bool, so the result cannot be used
  /// as a truth value directly.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_IsInside__SWIG_0")]
  public static extern IntPtr BoundingBox_IsInside__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_IsInside__SWIG_1")]
  public static extern IntPtr BoundingBox_IsInside__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_IsInside__SWIG_2")]
  public static extern IntPtr BoundingBox_IsInside__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_IsInsideFast__SWIG_0")]
  public static extern IntPtr BoundingBox_IsInsideFast__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_IsInside__SWIG_3")]
  public static extern IntPtr BoundingBox_IsInside__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_IsInsideFast__SWIG_1")]
  public static extern IntPtr BoundingBox_IsInsideFast__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// These return bool and take one extra handle, which is their only way to hand back data.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_GetTriangleArray")]
  public static extern bool BoundingBox_GetTriangleArray(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_GetVertexs")]
  public static extern bool BoundingBox_GetVertexs(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Defined and m_defined_get both return bool under the default 4-byte rule.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Defined")]
  public static extern bool BoundingBox_Defined(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Tostring")]
  public static extern string BoundingBox_Tostring(HandleRef jarg1);

  /// <summary>
  /// Takes a single float and returns nothing.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_ScaleBox")]
  public static extern void BoundingBox_ScaleBox(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_Address")]
  public static extern ulong BoundingBox_Address(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_FillByAddress")]
  public static extern void BoundingBox_FillByAddress(HandleRef jarg1, ulong jarg2);

  /// <summary>
  /// Despite the member names, the boxIndexs, chicunIndexs, triIndex, m_points and m_pointsArray
  /// setters take no target box, only the new value. They act on class-level data shared by the
  /// whole process, unlike m_min and m_max, which take the box handle.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_boxIndexs_set")]
  public static extern void BoundingBox_boxIndexs_set(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_boxIndexs_get")]
  public static extern IntPtr BoundingBox_boxIndexs_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_chicunIndexs_set")]
  public static extern void BoundingBox_chicunIndexs_set(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_chicunIndexs_get")]
  public static extern IntPtr BoundingBox_chicunIndexs_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_triIndex_set")]
  public static extern void BoundingBox_triIndex_set(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_triIndex_get")]
  public static extern IntPtr BoundingBox_triIndex_get();

  /// <summary>
  /// MAX_BOX has only a getter, while NO_BOX also has a setter that replaces the shared value.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_MAX_BOX_get")]
  public static extern IntPtr BoundingBox_MAX_BOX_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_NO_BOX_set")]
  public static extern void BoundingBox_NO_BOX_set(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_NO_BOX_get")]
  public static extern IntPtr BoundingBox_NO_BOX_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_m_points_set")]
  public static extern void BoundingBox_m_points_set(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_m_points_get")]
  public static extern IntPtr BoundingBox_m_points_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_m_pointsArray_set")]
  public static extern void BoundingBox_m_pointsArray_set(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_m_pointsArray_get")]
  public static extern IntPtr BoundingBox_m_pointsArray_get();

  /// <summary>
  /// m_min and m_max setters take the box handle and the new value's handle; the getters return raw
  /// addresses.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_m_min_set")]
  public static extern void BoundingBox_m_min_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_m_min_get")]
  public static extern IntPtr BoundingBox_m_min_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_m_max_set")]
  public static extern void BoundingBox_m_max_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_m_max_get")]
  public static extern IntPtr BoundingBox_m_max_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_m_defined_set")]
  public static extern void BoundingBox_m_defined_set(HandleRef jarg1, bool jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_BoundingBox_m_defined_get")]
  public static extern bool BoundingBox_m_defined_get(HandleRef jarg1);

  /// <summary>
  /// Release entry for native BoundingBox objects, by its name.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_BoundingBox")]
  public static extern void delete_BoundingBox(HandleRef jarg1);

  /// <summary>
  /// Six Plane constructors: _2 takes three handles, _3 two handles, _4 a handle and a float, and
  /// _1 and _5 a single handle each.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Plane__SWIG_0")]
  public static extern IntPtr new_Plane__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Plane__SWIG_1")]
  public static extern IntPtr new_Plane__SWIG_1(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Plane__SWIG_2")]
  public static extern IntPtr new_Plane__SWIG_2(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Plane__SWIG_3")]
  public static extern IntPtr new_Plane__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Plane__SWIG_4")]
  public static extern IntPtr new_Plane__SWIG_4(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Plane__SWIG_5")]
  public static extern IntPtr new_Plane__SWIG_5(HandleRef jarg1);

  /// <summary>
  /// Define takes three, two or one extra handles and returns nothing.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_Define__SWIG_0")]
  public static extern void Plane_Define__SWIG_0(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_Define__SWIG_1")]
  public static extern void Plane_Define__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_Define__SWIG_2")]
  public static extern void Plane_Define__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Three Transform forms with the same parameter shape, so only the suffix selects the native
  /// overload.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_Transform__SWIG_0")]
  public static extern void Plane_Transform__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_Transform__SWIG_1")]
  public static extern void Plane_Transform__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_Transform__SWIG_2")]
  public static extern void Plane_Transform__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Project and Reflect return addresses, Distance returns a float, and ReflectionMatrix returns
  /// an address from the handle alone.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_Project")]
  public static extern IntPtr Plane_Project(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_Distance")]
  public static extern float Plane_Distance(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_Reflect")]
  public static extern IntPtr Plane_Reflect(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_ReflectionMatrix")]
  public static extern IntPtr Plane_ReflectionMatrix(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_Transformed__SWIG_0")]
  public static extern IntPtr Plane_Transformed__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_Transformed__SWIG_1")]
  public static extern IntPtr Plane_Transformed__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_Transformed__SWIG_2")]
  public static extern IntPtr Plane_Transformed__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Returns the plane as a raw address to a four-component vector object.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_ToVector4")]
  public static extern IntPtr Plane_ToVector4(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_Address")]
  public static extern ulong Plane_Address(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_FillByAddress")]
  public static extern void Plane_FillByAddress(HandleRef jarg1, ulong jarg2);

  /// <summary>
  /// Returns bool and takes two extra handles, which carry any point data back.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_GetInsectPnt")]
  public static extern bool Plane_GetInsectPnt(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  /// <summary>
  /// m_normal and m_absNormal each have their own accessor pair; m_d is the only scalar field.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_m_normal_set")]
  public static extern void Plane_m_normal_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_m_normal_get")]
  public static extern IntPtr Plane_m_normal_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_m_absNormal_set")]
  public static extern void Plane_m_absNormal_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_m_absNormal_get")]
  public static extern IntPtr Plane_m_absNormal_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_m_d_set")]
  public static extern void Plane_m_d_set(HandleRef jarg1, float jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_m_d_get")]
  public static extern float Plane_m_d_get(HandleRef jarg1);

  /// <summary>
  /// UP is the only shared Plane value exposed.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Plane_UP_get")]
  public static extern IntPtr Plane_UP_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_Plane")]
  public static extern void delete_Plane(HandleRef jarg1);

  /// <summary>
  /// Three Ray constructors: none, two handles, or one handle.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Ray__SWIG_0")]
  public static extern IntPtr new_Ray__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Ray__SWIG_1")]
  public static extern IntPtr new_Ray__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Ray__SWIG_2")]
  public static extern IntPtr new_Ray__SWIG_2(HandleRef jarg1);

  /// <summary>
  /// Takes two handles after the target and returns nothing.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_Define")]
  public static extern void Ray_Define(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_Project")]
  public static extern IntPtr Ray_Project(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_Distance")]
  public static extern float Ray_Distance(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_ClosestPoint")]
  public static extern IntPtr Ray_ClosestPoint(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// HitDistance forms all return a float. _2 adds a bool. _5 and _6 take three and four extra
  /// handles. _7 to _10 mix handles with 32-bit unsigned values, where a negative int cast to uint
  /// wraps, such as (uint)-1 to 4294967295.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_HitDistance__SWIG_0")]
  public static extern float Ray_HitDistance__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_HitDistance__SWIG_1")]
  public static extern float Ray_HitDistance__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_HitDistance__SWIG_2")]
  public static extern float Ray_HitDistance__SWIG_2(HandleRef jarg1, HandleRef jarg2, bool jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_HitDistance__SWIG_3")]
  public static extern float Ray_HitDistance__SWIG_3(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_HitDistance__SWIG_4")]
  public static extern float Ray_HitDistance__SWIG_4(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_HitDistance__SWIG_5")]
  public static extern float Ray_HitDistance__SWIG_5(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_HitDistance__SWIG_6")]
  public static extern float Ray_HitDistance__SWIG_6(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3, HandleRef jarg4, HandleRef jarg5);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_HitDistance__SWIG_7")]
  public static extern float Ray_HitDistance__SWIG_7(HandleRef jarg1, HandleRef jarg2, uint jarg3, uint jarg4, uint jarg5, HandleRef jarg6);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_HitDistance__SWIG_8")]
  public static extern float Ray_HitDistance__SWIG_8(HandleRef jarg1, HandleRef jarg2, uint jarg3, uint jarg4, uint jarg5);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_HitDistance__SWIG_9")]
  public static extern float Ray_HitDistance__SWIG_9(HandleRef jarg1, HandleRef jarg2, uint jarg3, HandleRef jarg4, uint jarg5, uint jarg6, uint jarg7, HandleRef jarg8);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_HitDistance__SWIG_10")]
  public static extern float Ray_HitDistance__SWIG_10(HandleRef jarg1, HandleRef jarg2, uint jarg3, HandleRef jarg4, uint jarg5, uint jarg6, uint jarg7);

  /// <summary>
  /// Same parameter shapes as HitDistance _8 and _10, but they return bool.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_InsideGeometry__SWIG_0")]
  public static extern bool Ray_InsideGeometry__SWIG_0(HandleRef jarg1, HandleRef jarg2, uint jarg3, uint jarg4, uint jarg5);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_InsideGeometry__SWIG_1")]
  public static extern bool Ray_InsideGeometry__SWIG_1(HandleRef jarg1, HandleRef jarg2, uint jarg3, HandleRef jarg4, uint jarg5, uint jarg6, uint jarg7);

  /// <summary>
  /// Transformed, GetDirection and GetOrigin each return a raw address.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_Transformed")]
  public static extern IntPtr Ray_Transformed(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_GetDirection")]
  public static extern IntPtr Ray_GetDirection(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_GetOrigin")]
  public static extern IntPtr Ray_GetOrigin(HandleRef jarg1);

  /// <summary>
  /// Same 64-bit Address and FillByAddress pair as the other types.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_Address")]
  public static extern ulong Ray_Address(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_FillByAddress")]
  public static extern void Ray_FillByAddress(HandleRef jarg1, ulong jarg2);

  /// <summary>
  /// Four separate field accessor pairs: m_origin, m_direction, m_dOrigin and m_dDirection.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_m_origin_set")]
  public static extern void Ray_m_origin_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_m_origin_get")]
  public static extern IntPtr Ray_m_origin_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_m_direction_set")]
  public static extern void Ray_m_direction_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_m_direction_get")]
  public static extern IntPtr Ray_m_direction_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_m_dOrigin_set")]
  public static extern void Ray_m_dOrigin_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_m_dOrigin_get")]
  public static extern IntPtr Ray_m_dOrigin_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_m_dDirection_set")]
  public static extern void Ray_m_dDirection_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Ray_m_dDirection_get")]
  public static extern IntPtr Ray_m_dDirection_get(HandleRef jarg1);

  /// <summary>
  /// Release entry for native Ray objects, by its name.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_Ray")]
  public static extern void delete_Ray(HandleRef jarg1);

  /// <summary>
  /// Six Rect constructors: _2 takes four floats, _1 two handles, and _3 to _5 a single handle
  /// each.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Rect__SWIG_0")]
  public static extern IntPtr new_Rect__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Rect__SWIG_1")]
  public static extern IntPtr new_Rect__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Rect__SWIG_2")]
  public static extern IntPtr new_Rect__SWIG_2(float jarg1, float jarg2, float jarg3, float jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Rect__SWIG_3")]
  public static extern IntPtr new_Rect__SWIG_3(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Rect__SWIG_4")]
  public static extern IntPtr new_Rect__SWIG_4(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Rect__SWIG_5")]
  public static extern IntPtr new_Rect__SWIG_5(HandleRef jarg1);

  /// <summary>
  /// Define and Merge forms take one or two extra handles. Clear and Clip return nothing.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_Define__SWIG_0")]
  public static extern void Rect_Define__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_Define__SWIG_1")]
  public static extern void Rect_Define__SWIG_1(HandleRef jarg1, HandleRef jarg2, HandleRef jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_Define__SWIG_2")]
  public static extern void Rect_Define__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_Merge__SWIG_0")]
  public static extern void Rect_Merge__SWIG_0(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_Merge__SWIG_1")]
  public static extern void Rect_Merge__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_Clear")]
  public static extern void Rect_Clear(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_Clip")]
  public static extern void Rect_Clip(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Center, Size and HalSize return raw addresses.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_Center")]
  public static extern IntPtr Rect_Center(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_Size")]
  public static extern IntPtr Rect_Size(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_HalSize")]
  public static extern IntPtr Rect_HalSize(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_Equals")]
  public static extern bool Rect_Equals(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// IsInside returns an IntPtr, not a bool, as with the BoundingBox checks.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_IsInside")]
  public static extern IntPtr Rect_IsInside(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_Data")]
  public static extern IntPtr Rect_Data(HandleRef jarg1);

  /// <summary>
  /// Data and ToVector4 return raw addresses.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_ToVector4")]
  public static extern IntPtr Rect_ToVector4(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_Tostring")]
  public static extern string Rect_Tostring(HandleRef jarg1);

  /// <summary>
  /// m_min and m_max accessors pass handles; m_defined passes a bool.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_m_min_set")]
  public static extern void Rect_m_min_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_m_min_get")]
  public static extern IntPtr Rect_m_min_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_m_max_set")]
  public static extern void Rect_m_max_set(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_m_max_get")]
  public static extern IntPtr Rect_m_max_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_m_defined_set")]
  public static extern void Rect_m_defined_set(HandleRef jarg1, bool jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_m_defined_get")]
  public static extern bool Rect_m_defined_get(HandleRef jarg1);

  /// <summary>
  /// FULL, POSITIVE and ZERO are shared, no-argument getters.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_FULL_get")]
  public static extern IntPtr Rect_FULL_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_POSITIVE_get")]
  public static extern IntPtr Rect_POSITIVE_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Rect_ZERO_get")]
  public static extern IntPtr Rect_ZERO_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_Rect")]
  public static extern void delete_Rect(HandleRef jarg1);

  /// <summary>
  /// IntRect constructors: _1 takes four 32-bit ints and _2 a single handle.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_IntRect__SWIG_0")]
  public static extern IntPtr new_IntRect__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_IntRect__SWIG_1")]
  public static extern IntPtr new_IntRect__SWIG_1(int jarg1, int jarg2, int jarg3, int jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_IntRect__SWIG_2")]
  public static extern IntPtr new_IntRect__SWIG_2(HandleRef jarg1);

  /// <summary>
  /// Size and Center return addresses, while Width and Height return ints by value.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_Size")]
  public static extern IntPtr IntRect_Size(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_Center")]
  public static extern IntPtr IntRect_Center(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_Width")]
  public static extern int IntRect_Width(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_Height")]
  public static extern int IntRect_Height(HandleRef jarg1);

  /// <summary>
  /// Returns an IntPtr rather than a bool, like Rect_IsInside.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_IsInside")]
  public static extern IntPtr IntRect_IsInside(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_Data")]
  public static extern IntPtr IntRect_Data(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_Tostring")]
  public static extern string IntRect_Tostring(HandleRef jarg1);

  /// <summary>
  /// Four int accessor pairs: left, top, right and bottom.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_m_left_set")]
  public static extern void IntRect_m_left_set(HandleRef jarg1, int jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_m_left_get")]
  public static extern int IntRect_m_left_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_m_top_set")]
  public static extern void IntRect_m_top_set(HandleRef jarg1, int jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_m_top_get")]
  public static extern int IntRect_m_top_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_m_right_set")]
  public static extern void IntRect_m_right_set(HandleRef jarg1, int jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_m_right_get")]
  public static extern int IntRect_m_right_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_m_bottom_set")]
  public static extern void IntRect_m_bottom_set(HandleRef jarg1, int jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_m_bottom_get")]
  public static extern int IntRect_m_bottom_get(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_IntRect_ZERO_get")]
  public static extern IntPtr IntRect_ZERO_get();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_IntRect")]
  public static extern void delete_IntRect(HandleRef jarg1);

  /// <summary>
  /// Viewport constructors: none, or two handles.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Viewport__SWIG_0")]
  public static extern IntPtr new_Viewport__SWIG_0();

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_new_Viewport__SWIG_1")]
  public static extern IntPtr new_Viewport__SWIG_1(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_delete_Viewport")]
  public static extern void delete_Viewport(HandleRef jarg1);

  /// <summary>
  /// SetCamera and SetRect take a handle and return nothing. GetCamera and GetRect return raw
  /// addresses.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Viewport_SetCamera")]
  public static extern void Viewport_SetCamera(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Viewport_SetRect")]
  public static extern void Viewport_SetRect(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Viewport_GetCamera")]
  public static extern IntPtr Viewport_GetCamera(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Viewport_GetRect")]
  public static extern IntPtr Viewport_GetRect(HandleRef jarg1);

  /// <summary>
  /// Takes two 32-bit ints after the target and returns a raw address.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Viewport_GetScreenRay")]
  public static extern IntPtr Viewport_GetScreenRay(HandleRef jarg1, int jarg2, int jarg3);

  /// <summary>
  /// Both take one extra handle and return an address.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Viewport_WorldToScreenPoint")]
  public static extern IntPtr Viewport_WorldToScreenPoint(HandleRef jarg1, HandleRef jarg2);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Viewport_ScreenPointToNormalize")]
  public static extern IntPtr Viewport_ScreenPointToNormalize(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// _0 takes two ints and a float, _1 a handle and a float, and _2 only a handle; each returns an
  /// address.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Viewport_ScreenToWorldPoint__SWIG_0")]
  public static extern IntPtr Viewport_ScreenToWorldPoint__SWIG_0(HandleRef jarg1, int jarg2, int jarg3, float jarg4);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Viewport_ScreenToWorldPoint__SWIG_1")]
  public static extern IntPtr Viewport_ScreenToWorldPoint__SWIG_1(HandleRef jarg1, HandleRef jarg2, float jarg3);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Viewport_ScreenToWorldPoint__SWIG_2")]
  public static extern IntPtr Viewport_ScreenToWorldPoint__SWIG_2(HandleRef jarg1, HandleRef jarg2);

  /// <summary>
  /// Same 64-bit Address and FillByAddress pair as the math types.
  /// </summary>
  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Viewport_Address")]
  public static extern ulong Viewport_Address(HandleRef jarg1);

  [DllImport("M3D", EntryPoint="CSharp_SyriNex_Viewport_FillByAddress")]
  public static extern void Viewport_FillByAddress(HandleRef jarg1, ulong jarg2);
}

}
