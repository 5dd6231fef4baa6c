/*
 * Hands a managed string to the native engine as a char* (ANSI) for the length of one call, and
 * reads a char* the engine returns back into a managed string.
 */
using System;
using System.Runtime.InteropServices;

namespace M3DCLI
{
    internal unsafe sealed class NativeText : IDisposable
    {
        private IntPtr m_text;

        public NativeText(string text)
        {
            m_text = text == null ? IntPtr.Zero : Marshal.StringToHGlobalAnsi(text);
        }

        public sbyte* Ptr
        {
            get { return (sbyte*)m_text.ToPointer(); }
        }

        public static string ToManaged(sbyte* text)
        {
            return text == null ? null : new string(text);
        }

        public void Dispose()
        {
            if (m_text != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(m_text);
                m_text = IntPtr.Zero;
            }
        }
    }
}
