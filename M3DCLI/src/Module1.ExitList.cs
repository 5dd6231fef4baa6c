/*
 * Keeps a process-wide lock with a reference count, plus growable tables of exit callbacks for
 * this module. InitializeLock or AcquireLockCount must run first. They create the lock object when
 * HasLockObject reports none, and each call raises lockRefCount; ReleaseLockCount lowers it and
 * calls FreeLockHandle when it reaches zero. The _initatexit routines then allocate a 128-byte
 * table, store its start as an encoded pointer and set the capacity to 32 entries. _atexit_helper
 * later appends function pointers to such a table under the monitor, decoding and re-encoding the
 * begin and end pointers around each append and growing the block when it is full.
 */
using std;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Threading;
using SyriNex;
using Microsoft.VisualC;

internal partial class Module1
{
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static ValueType GetExitHandle()
	{
        // exitListHandle holds a GCHandle in IntPtr form; the handle is rebuilt from it and boxed,
        // and a null field yields null rather than an empty handle.
        if (Module1.exitListHandle != null)
		{
			return (ValueType)GCHandle.FromIntPtr(new IntPtr(Module1.exitListHandle));
		}
		return null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void SetExitHandle(object value)
	{
        Module1.exitListHandle = null;
		Module1.AllocateLockHandle(value);
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasLockObject()
	{
		return Module1.GetLockObject() != null;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void AcquireLockCount()
	{
		// When no lock object exists, a fresh one is created and the count restarts at 0, so the
		// increment below leaves it at 1 for the first caller.
		if (!Module1.HasLockObject())
		{
			Module1.SetExitHandle(new object());
			Module1.lockRefCount = 0;
		}
		Module1.lockRefCount++;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ReleaseLockCount()
	{
        // Each call must pair with an earlier AcquireLockCount; when the count returns to zero,
        // FreeLockHandle runs.
        Module1.lockRefCount--;
		if (Module1.lockRefCount == 0)
		{
			Module1.FreeLockHandle();
		}
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void EnterMonitor()
	{
		Monitor.Enter(Module1.GetLockObject());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static void ExitMonitor()
	{
		Monitor.Exit(Module1.GetLockObject());
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterMonitor()
	{
		bool result = false;
		// Entering is skipped and false returned when no lock object exists, so _atexit_helper can
		// give up instead of passing null to Monitor.Enter, which throws ArgumentNullException.
		if (Module1.HasLockObject())
		{
			Module1.EnterMonitor();
			result = true;
		}
		return result;
	}

	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	internal static bool TryExitMonitor()
	{
		bool result = false;
		// _atexit_helper calls this in its finally block, so the monitor is released on every exit
		// path after a successful enter.
		if (Module1.HasLockObject())
		{
			Module1.ExitMonitor();
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InitializeLock()
	{
		// Counts this caller as a lock user, then reports whether the lock object exists; both
		// _initatexit routines allocate their tables only when this is true.
		Module1.AcquireLockCount();
		return Module1.HasLockObject();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ReleaseLock()
	{
		Module1.ReleaseLockCount();
	}

	[SecurityCritical]
	internal unsafe static int _atexit_helper(delegate*<void> func, uint* __pexit_list_size, delegate*<void>** __ponexitend_e, delegate*<void>** __ponexitbegin_e)
	{
		// A null callback is rejected with -1 before any locking.
		if (func == null)
		{
			return -1;
		}
        // If the lock cannot be entered, nothing is appended and control falls through to -1.
        if (Module1.TryEnterMonitor())
		{
			try
			{
				try
				{
					// The stored begin and end pointers are kept encoded with EncodePointer, so
					// they are decoded before use and re-encoded after the append.
					delegate*<void>* tableBegin = (delegate*<void>*)Module1.DecodePointer(*(void**)__ponexitbegin_e);
					delegate*<void>* tableEnd = (delegate*<void>*)Module1.DecodePointer(*(void**)__ponexitend_e);
					// usedBytes is the byte span of used entries; each entry is counted as 4 bytes, so
					// usedBytes >> 2 is the entry count.
					int usedBytes = (int)((long)tableEnd - (long)tableBegin);
					// Growth happens when the used count exceeds size - 1, that is, when the table
					// is full. With size 32 and 32 entries stored (usedBytes 128), 31 < 32 triggers
					// growth; with 31 stored, 31 < 31 fails and the new entry takes the last slot.
					if (*__pexit_list_size - 1U < (uint)usedBytes >> 2)
					{
						try
						{
							// The new byte size adds min(size*4, 2048) to the current size*4, so
							// small tables double and large ones grow by 2048 bytes; size 32 gives
							// 128 + 128 = 256 bytes.
							uint currentBytes = *__pexit_list_size * 4U;
							uint addedBytes;
							if (currentBytes >= 2048U)
							{
								addedBytes = 2048U;
							}
							else
							{
								addedBytes = currentBytes;
							}
							IntPtr newSize = new IntPtr((int)(currentBytes + addedBytes));
							IntPtr oldBlock = new IntPtr((void*)tableBegin);
							IntPtr newBlock = Marshal.ReAllocHGlobal(oldBlock, newSize);
							// ReAllocHGlobal may move the block, so the end pointer is rebuilt
							// from the new base plus the old byte offset usedBytes.
							tableEnd = (delegate*<void>*)((byte*)newBlock.ToPointer() + usedBytes);
							tableBegin = (delegate*<void>*)newBlock.ToPointer();
							// Capacity grows by min(size, 512) entries, matching the bytes added
							// above: 32 becomes 64, and 1024 becomes 1536.
							uint capacity = *__pexit_list_size;
							uint addedEntries;
							if (512U < capacity)
							{
								addedEntries = 512U;
							}
							else
							{
								addedEntries = capacity;
							}
							*__pexit_list_size = capacity + addedEntries;
						}
						catch (OutOfMemoryException)
						{
							// If the larger reallocation throws OutOfMemoryException, a smaller
							// one is tried, and the end pointer is moved by the same distance as
							// the base.
							IntPtr fallbackSize = new IntPtr(*__pexit_list_size * 4U + 16U);
							IntPtr oldBlock = new IntPtr((void*)tableBegin);
							IntPtr newBlock = Marshal.ReAllocHGlobal(oldBlock, fallbackSize);
							tableEnd = (delegate*<void>*)((byte*)newBlock.ToPointer() - (byte*)tableBegin + (byte*)tableEnd);
							tableBegin = (delegate*<void>*)newBlock.ToPointer();
							*__pexit_list_size += 4U;
						}
					}
					*tableEnd = func;
					tableEnd = (delegate*<void>*)((byte*)tableEnd + 4);
					*__ponexitbegin_e = (delegate*<void>*)Module1.EncodePointer(tableBegin);
					*__ponexitend_e = (delegate*<void>*)Module1.EncodePointer(tableEnd);
					return 0;
				}
				catch (OutOfMemoryException)
				{
				}
			}
			finally
			{
                Module1.TryExitMonitor();
			}
		}
		// Reached when the lock is unavailable or the fallback reallocation also ran out of
		// memory; that exception is swallowed by the outer catch.
		return -1;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_m()
	{
		int result = 0;
		// Returns 1 only when the lock object exists after InitializeLock; otherwise no table is
		// allocated and 0 is returned.
		if (Module1.InitializeLock())
		{
			// 128 bytes hold 32 four-byte entries, matching the 32 stored in __exit_list_size_m.
			// __onexitend_m starts equal to __onexitbegin_m, the same start-equals-end pattern
			// _initatexit_app_domain uses for an empty table.
			IntPtr table = Marshal.AllocHGlobal(128);
            Module1.__onexitbegin_m = (delegate*<void>*)Module1.EncodePointer(table.ToPointer());
            Module1.__onexitend_m = Module1.__onexitbegin_m;
            Module1.__exit_list_size_m = 32U;
			result = 1;
		}
		return result;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		// Unlike _initatexit_m, this returns 1 even when the lock is missing and no table was
		// allocated.
		if (Module1.InitializeLock())
		{
			IntPtr table = Marshal.AllocHGlobal(128);
			Module1.__onexitbegin_app_domain = (delegate*<void>*)Module1.EncodePointer(table.ToPointer());
			Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
			Module1.__exit_list_size_app_domain = 32U;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(d.ThisModule).Module.ModuleHandle;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		ModuleHandle moduleHandle = Module1.GetThisModuleHandle();
		// The incoming pointer value is used as a metadata token in this module, resolved to a
		// method, and returned as that method's native entry point.
		RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
		IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}

	/// <summary>
	/// FixedAddressValueType keeps these static fields at one address, so pointers to them, such as
	/// those _atexit_helper takes, stay valid across garbage collections.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	[FixedAddressValueType]
    internal unsafe static void* exitListHandle;

	[FixedAddressValueType]
    internal static int lockRefCount;

	/// <summary>
	/// Every table pointer stored through EncodePointer must pass through DecodePointer before it
	/// is dereferenced.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	public unsafe static extern void* DecodePointer(void* Ptr);

	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* EncodePointer(void* Ptr);
}
