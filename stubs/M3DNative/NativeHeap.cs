/*
 * Stands in for the native engine: the C++ heap (operator new / delete) that the wrappers use for
 * native objects. Blocks come zero-filled from the process heap, so a native struct starts with
 * every field zero or null.
 */
using System;
using System.Runtime.InteropServices;

public static unsafe class NativeHeap
{
    public static void* New(uint size)
    {
        IntPtr p = Marshal.AllocHGlobal((int)(size == 0 ? 1 : size));
        byte* b = (byte*)p.ToPointer();
        for (uint i = 0; i < size; i++)
        {
            b[i] = 0;
        }
        return b;
    }

    public static void Delete(void* p)
    {
        if (p != null)
        {
            Marshal.FreeHGlobal(new IntPtr(p));
        }
    }
}
