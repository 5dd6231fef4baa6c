/*
 * Stands in for the native engine's global functions that the decompiled wrappers in M3DCLI
 * call through their module class (Module1.xxx; those whose use does not show their meaning keep
 * short mangled names). Module1 derives from this class, so each call reaches the static function
 * of this class. This file holds the heap, C runtime and standard library functions and the
 * engine's global constants; each M3D.*.cs file holds those of its own area. Bodies are plain:
 * nothing, zero, null, or the value last set.
 */
using System;
using std;

// C runtime broken-down time (struct tm).
public struct tm
{
    public int tm_sec, tm_min, tm_hour, tm_mday, tm_mon, tm_year, tm_wday, tm_yday, tm_isdst;
}

public abstract unsafe partial class NativeModule
{
    // operator new / delete (delete also takes the 32-bit address as an int, and the two-argument
    // form is the placement delete, which frees nothing)
    public static void* @new(uint size) { return NativeHeap.New(size); }
    public static void delete(void* p) { NativeHeap.Delete(p); }
    public static void delete(int p) { NativeHeap.Delete((void*)p); }
    public static void delete(void* p, void* place) { }
    public static void dxn(void* p) { NativeHeap.Delete(p); }

    // C runtime
    public static void* memmove(void* dest, void* src, uint count)
    {
        Buffer.MemoryCopy(src, dest, count, count);
        return dest;
    }
    public static long _time64(long* time) { return 0; }
    public static tm* _localtime64(long* time) { return null; }

    // Standard library internals: vector growth and copy, container bookkeeping, string compare
    public static M3D.Vector3* AssignVector3(M3D.Vector3* self, M3D.Vector3* other) { *self = *other; return self; }
    public static void CopyConstructVector3(M3D.Vector3* ptr, M3D.Vector3* val) { *ptr = *val; }
    public static M3D.Vector3* UninitializedCopyVector3(Vector3VectorIterator first, Vector3VectorIterator last, M3D.Vector3* dest, Vector3Allocator* al, _Nonscalar_ptr_iterator_tag tag) { return dest; }
    public static M3D.Vector3* UninitializedCopyVector3(M3D.Vector3* first, M3D.Vector3* last, M3D.Vector3* dest, Vector3Allocator* al, _Nonscalar_ptr_iterator_tag tag) { return dest; }
    public static M3D.VtxPnt* UninitializedCopyVtxPnt(VtxPntVectorIterator first, VtxPntVectorIterator last, M3D.VtxPnt* dest, VtxPntAllocator* al, _Nonscalar_ptr_iterator_tag tag) { return dest; }
    public static M3D.VtxPnt* UninitializedCopyVtxPnt(M3D.VtxPnt* first, M3D.VtxPnt* last, M3D.VtxPnt* dest, VtxPntAllocator* al, int unused, _Nonscalar_ptr_iterator_tag tag) { return dest; }
    public static void DecalPointerVectorReserve(DecalPointerVector* self, uint count) { }
    public static void Vector3VectorReserve(Vector3Vector* self, uint count) { }
    public static M3D.Decal** AllocateDecalPointers(uint count, M3D.Decal** unused) { return null; }
    public static void dwc(_Container_base0* self) { }
    public static void Container_OrphanAll(_Container_base0* self) { }
    public static void Container_SwapAll(_Container_base0* self, _Container_base0* right) { }
    public static void CopyVector(void* target, void* source) { }
    public static int StringCompare(NativeStdString* self, uint off, uint n0, sbyte* ptr, uint count) { return 0; }
    public static NativeStdString* StringAssign(NativeStdString* self, NativeStdString* right) { return self; }
    public static NativeStdString* StringInsert(NativeStdString* self, uint off, sbyte* ptr, uint count) { return self; }

    // Engine constants whose reciprocals the module's initialisers compute
    public static float agx, agy, ahh, ahi, ahs, aht, aij, aik, ait, aiu, ajd, aje;
    public static float ajo, ajp, ajz, aka, akk, akl, alb, alc, alm, aln, alw, alx;
}
