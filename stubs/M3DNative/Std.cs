/*
 * Stands in for the native engine's C++ standard library types (32-bit layout) that the
 * decompiled wrappers in M3DCLI use: vectors and their iterators, lists, std::string, and the
 * iterator tags. Those whose element type cannot be seen keep their short mangled names. Sizes
 * follow the offsets the wrappers read (a vector is three pointers, an iterator one, a string 16
 * bytes of text plus size and capacity). They hold no data of their own.
 */
using System.Runtime.InteropServices;

namespace std
{
    public struct _Container_base0 { }
    public struct _Scalar_ptr_iterator_tag { }
    public struct _Nonscalar_ptr_iterator_tag { }
    public struct _Bool_struct { }

    // std::string / std::wstring
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct NativeStdString { }
    [StructLayout(LayoutKind.Sequential, Size = 24)] public struct NativeStdWString { }

    // vectors (first, last, end)
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct jq { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct DecalPointerVector { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct DecalPointerVectorStorage { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct Vector3Vector { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct Shape2DPointerVector { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct PointPointerVector { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct Line3DPointerVector { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct mo { }
    [StructLayout(LayoutKind.Sequential, Size = 12)] public struct mp { }

    // allocators
    public struct Vector3Allocator { }
    public struct VtxPntAllocator { }
    public struct DecalPointerAllocator { }

    // iterators (one pointer)
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct Vector3VectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct fd { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct kb { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct VtxPntVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct StringVectorConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct StringVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct DecalPointerVectorConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct DecalPointerVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ModelPointerVectorIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ModelListIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct ModelListConstIterator { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] public struct mn { }

    // std::list of models (head node and size) and its node
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ModelList { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] public struct ml { }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    public struct mm
    {
        // next, prev, value
        [StructLayout(LayoutKind.Sequential, Size = 12)] public struct _Node { }
    }
}
