/*
 * Module1 holds this module's global functions. The native engine functions among them, which the
 * wrappers call as Module1.xxx, come from the engine stand-in's NativeModule. The exit-list table
 * and the process lock object that Module1.ExitList.cs uses are kept here.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal unsafe partial class Module1 : NativeModule
{
	// Capacity, begin and end of the module's exit list (set up by _initatexit_m).
	[FixedAddressValueType]
	internal static uint __exit_list_size_m;

	[FixedAddressValueType]
	internal static delegate*<void>* __onexitbegin_m;

	[FixedAddressValueType]
	internal static delegate*<void>* __onexitend_m;

	// Keeps the lock object alive through a GCHandle whose IntPtr form is stored in
	// exitListHandle.
	internal static void AllocateLockHandle(object value)
	{
		Module1.exitListHandle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
	}

	internal static object GetLockObject()
	{
		object value = Module1.GetExitHandle();
		if (value == null)
		{
			return null;
		}
		return ((GCHandle)value).Target;
	}

	internal static void FreeLockHandle()
	{
		if (Module1.exitListHandle != null)
		{
			GCHandle.FromIntPtr(new IntPtr(Module1.exitListHandle)).Free();
			Module1.exitListHandle = null;
		}
	}
}

internal static class d
{
	// Marks this module for GetThisModuleHandle.
	internal class ThisModule
	{
	}
}
