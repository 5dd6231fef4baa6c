/*
 * Helpers that hand managed strings to native code and release them afterwards. marshal_context
 * collects helper objects in _clean_up_list and disposes each disposable one when it is itself
 * disposed. MarshalledUnicodeString copies a string into unmanaged UTF-16 memory, writes that
 * address to the caller's pointer and frees the memory on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr.interop
{
	internal class context_node_base
	{
		public context_node_base()
		{
		}

		public static bool _Needs_Context = true;
	}

	internal class marshal_context : IDisposable
	{
		internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

		public marshal_context()
		{
		}

		private void DisposeCleanupList()
		{
			foreach (object item in _clean_up_list)
			{
				// Entries that are not IDisposable are skipped silently.
				IDisposable disposable = item as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.DisposeCleanupList();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	internal class NativeBufferHandle : context_node_base, IDisposable
	{
		private unsafe sbyte* _ptr;

		private unsafe void FreeBuffer()
		{
			Module1.dxn((void*)_ptr);
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				Module1.dxn((void*)_ptr);
			}
			else
			{
				this.FreeBuffer();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

	internal class MarshalledUnicodeString : context_node_base, IDisposable
	{
		private IntPtr _ip;

		public unsafe MarshalledUnicodeString(char** _to_object, string _from_object)
		{
			// The native pointer is valid only until this object is disposed; a null string yields
			// IntPtr.Zero, which both Dispose paths check before freeing.
			_ip = Marshal.StringToHGlobalUni(_from_object);
			*_to_object = (char*)_ip.ToPointer();
		}

		private void FreeString()
		{
			if (_ip != IntPtr.Zero)
			{
				Marshal.FreeHGlobal(_ip);
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				if (_ip != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(_ip);
				}
			}
			else
			{
				this.FreeString();
			}
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
