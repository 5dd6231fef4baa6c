/*
 * Stands in for the native engine's C++ standard library types (32-bit layout) that the
 * decompiled wrappers in M3DCLI name by their short mangled names: vectors and their
 * iterators, lists, std::string, and the iterator tags. Sizes follow the offsets the wrappers read
 * (a vector is three pointers, an iterator one, a string 16 bytes of text plus size and capacity).
 * They hold no data of their own.
 */
using System.Runtime.InteropServices;

namespace std
{
    public struct _Container_base0 { }
    public struct _Scalar_ptr_iterator_tag { }
    public struct _Nonscalar_ptr_iterator_tag { }
    public struct _Bool_struct { }

    // std::string / std::wstring
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct cb { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct cl { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct NativeStdString { }

    // vectors (first, last, end)
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct jq { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct ls { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct lw { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct dv { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct mc { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct md { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct me { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct mo { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct mp { }

    // allocators
    public struct fv { }
    public struct lg { }
    public struct lt { }

    // iterators (one pointer)
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct au { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct fd { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct kb { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct kx { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ky { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct lk { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct lr { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct lv { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct lx { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct mi { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct mj { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct mn { }

    // std::list of models (head node and size) and its node
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct mh { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ml { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct mm
    {
        // next, prev, value
        [StructLayout(LayoutKind.Sequential, Size = 12)] public struct _Node { }
    }
}
