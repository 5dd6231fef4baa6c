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

    // Keeps a copy of a NUL-terminated char (or wchar_t) string in a native field, freeing the
    // copy it held before; a null string leaves the field null.
    public static void SetString(ref sbyte* field, sbyte* text)
    {
        Delete(field);
        field = null;
        if (text != null)
        {
            uint length = 0;
            while (text[length] != 0)
            {
                length++;
            }
            field = (sbyte*)New(length + 1);
            Buffer.MemoryCopy(text, field, length + 1, length);
        }
    }

    public static void SetString(ref char* field, char* text)
    {
        Delete(field);
        field = null;
        if (text != null)
        {
            uint length = 0;
            while (text[length] != 0)
            {
                length++;
            }
            field = (char*)New((length + 1) * 2);
            Buffer.MemoryCopy(text, field, (length + 1) * 2, length * 2);
        }
    }
}
