/*
 * Holds unmanaged memory created during string marshaling and frees it on Dispose. marshal_context
 * keeps objects in _clean_up_list, and when disposed it calls Dispose on each entry that
 * implements IDisposable, in list order, skipping the rest. HGlobalStringMarshaler allocates a
 * UTF-16 copy of a string with Marshal.StringToHGlobalUni and writes its address into the caller's
 * char* slot. It frees that copy on Dispose, so the address is only valid until then.
 * NativePointerHolder hands its pointer to NativeHeap.Delete when disposed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace msclr.interop
{
    internal class context_node_base
    {
        public static bool _Needs_Context = true;
    }

    internal class marshal_context : IDisposable
    {
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        private void ReleaseNodes()
        {
            // Entries stay in the list after disposal, so the list is not emptied here.
            foreach (object node in _clean_up_list)
            {
                IDisposable disposable = node as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseNodes();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe class NativePointerHolder : context_node_base, IDisposable
    {
        private sbyte* _ptr;

        private void ReleasePointer()
        {
            NativeHeap.Delete(_ptr);
        }

        protected virtual void Dispose(bool disposing)
        {
            ReleasePointer();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal unsafe class HGlobalStringMarshaler : context_node_base, IDisposable
    {
        private IntPtr _ip;

        public HGlobalStringMarshaler(char** toObject, string fromObject)
        {
            // A null string gives IntPtr.Zero, which ReleaseHandle skips when freeing.
            _ip = Marshal.StringToHGlobalUni(fromObject);
            *toObject = (char*)_ip.ToPointer();
        }

        private void ReleaseHandle()
        {
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            ReleaseHandle();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
