/*
 * Hand-written container helpers that work on raw memory: vectors of Vector3 (12-byte stride),
 * VtxPnt (24-byte stride), strings, and 4-byte pointers to Decal, Model, Shape2D, Point and
 * Line3D, plus a linked list holding Model pointers. Vector objects are read as consecutive 32-bit
 * words at offsets 0, 4 and 8, holding the first element, one past the last element, and the end
 * of storage. Size and capacity are the byte differences between these words divided by the
 * element stride. Iterators are a single word holding an element or node address, so comparing,
 * incrementing and dereferencing act on that word alone. Pointer-element ranges are copied with
 * memmove, while Vector3 and VtxPnt ranges are copied one element at a time; the tag type that
 * PointerCategory returns selects which overload runs. A set of small methods also sets static
 * fields to the reciprocals of other fields.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static M3D;
using std;

using uint32_t = System.UInt32;
using real_mnt = System.Single;

internal unsafe partial class Module1
{
    /// <summary>
    /// Gets the element distance between two string iterators by dividing the byte difference of
    /// their stored addresses by the 12-byte stride. For example, addresses 0x124 and 0x100 give 36
    /// / 12 = 3. Integer division truncates toward zero, so a negative distance stays negative.
    /// </summary>
    internal static int StringVectorConstIteratorDifference(StringVectorConstIterator* self, StringVectorConstIterator* rhs)
    {
        return (*(int*)self - *(int*)rhs) / 12;
    }

    /// <summary>
    /// Two string iterators differ exactly when their stored addresses differ. Nothing checks that
    /// both come from the same vector.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StringVectorConstIteratorNotEqual(StringVectorConstIterator* self, StringVectorConstIterator* rhs)
    {
        return *(int*)self != *(int*)rhs;
    }

    /// <summary>
    /// Writes into result the address value elements past self, at 12 bytes each, and returns
    /// result so calls can chain. Self itself is not changed; for example, self at 0x200 with value
    /// 2 gives 0x218.
    /// </summary>
    internal static StringVectorIterator* StringVectorIteratorAdd(StringVectorIterator* self, StringVectorIterator* result, int value)
    {
        *(int*)result = value * 12 + *(int*)self;
        return result;
    }

    /// <summary>
    /// Only the element address is stored in the iterator's single word. No container link or
    /// bounds are kept.
    /// </summary>
    internal static StringVectorIterator* ConstructStringVectorIterator(StringVectorIterator* self, M3D.String* ptr)
    {
        *(int*)self = (int)ptr;
        return self;
    }

    /// <summary>
    /// Forwards to the tagged overload and always supplies the nonscalar tag, so Vector3 elements
    /// are handled one by one rather than as raw bytes.
    /// </summary>
    internal static Vector3* UninitializedCopyVector3(Vector3VectorIterator _First, Vector3VectorIterator _Last, Vector3* _Dest, Vector3Allocator* _Al)
    {
        return UninitializedCopyVector3(_First, _Last, _Dest, _Al, new _Nonscalar_ptr_iterator_tag());
    }

    /// <summary>
    /// Only the parameter types matter here; the argument values are never read. Vector3 ranges are
    /// tagged nonscalar.
    /// </summary>
    internal static _Nonscalar_ptr_iterator_tag PointerCategory(Vector3* first, Vector3* last)
    {
        return default(_Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Assigns each Vector3 in [_First, _Last) to consecutive destination slots, stepping both
    /// pointers by 12 bytes, and returns the destination just past the last written element. The
    /// destination must already hold constructed elements, because AssignVector3 is used rather
    /// than copy construction. An empty range returns _Dest unchanged. The loop stops only on exact
    /// equality, so _Last must be _First plus a multiple of 12.
    /// </summary>
    internal static Vector3* CopyVector3(Vector3* _First, Vector3* _Last, Vector3* _Dest, _Nonscalar_ptr_iterator_tag __unnamed003)
    {
        if (_First != _Last)
        {
            do
            {
                AssignVector3(_Dest, _First);
                _Dest = (Vector3*)((int)_Dest + 12);
                _First = (Vector3*)((int)_First + 12);
            }			while (_First != _Last);
        }
        return _Dest;
    }

    /// <summary>
    /// Pointer form of the iterator overload above; both forward to the tagged
    /// UninitializedCopyVector3 with the nonscalar tag.
    /// </summary>
    internal static Vector3* UninitializedCopyVector3(Vector3* _First, Vector3* _Last, Vector3* _Dest, Vector3Allocator* _Al)
    {
        return UninitializedCopyVector3(_First, _Last, _Dest, _Al, new _Nonscalar_ptr_iterator_tag());
    }

    internal static Vector3* clo(Vector3* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Copy-constructs *_Val into the raw slot at _Ptr. A null slot is skipped but still counts as
    /// constructed.
    /// </summary>
    internal static void Vector3AllocatorConstruct(Vector3Allocator* self, Vector3* _Ptr, Vector3* _Val)
    {
        Vector3* ptr = _Ptr;
        var constructed = false;
        try
        {
            if (_Ptr != null)
            {
                CopyConstructVector3(_Ptr, _Val);
            }
            constructed = true;
        }
        finally
        {
            // If CopyConstructVector3 throws, constructed stays false, so the slot is passed to
            // delete before the exception continues. On success nothing is released.
            if (!constructed)
            {
                delete(ptr, _Ptr);
            }
        }
    }

    internal static Vector3* clq(Vector3* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Same forwarding as for Vector3, but for 24-byte VtxPnt elements.
    /// </summary>
    internal static VtxPnt* UninitializedCopyVtxPnt(VtxPntVectorIterator _First, VtxPntVectorIterator _Last, VtxPnt* _Dest, global::std.VtxPntAllocator* _Al)
    {
        return UninitializedCopyVtxPnt(_First, _Last, _Dest, _Al, new _Nonscalar_ptr_iterator_tag());
    }

    internal static VtxPnt* cls(VtxPnt* _Arg)
    {
        return _Arg;
    }

    internal static VtxPnt* clu(VtxPnt* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Has no body, so destroying a Vector3 range runs no per-element code and leaves the memory as
    /// it is.
    /// </summary>
    internal static void DestroyVector3Range(Vector3* _First, Vector3* _Last, Vector3Allocator* _Al, _Nonscalar_ptr_iterator_tag __unnamed003)
    {
    }

    /// <summary>
    /// Gives the same result as CopyVector3, using a leading loop test instead of an if around a
    /// do-while. An empty range returns _Dest.
    /// </summary>
    internal static Vector3* ckx(Vector3* _First, Vector3* _Last, Vector3* _Dest, _Nonscalar_ptr_iterator_tag __unnamed003)
    {
        while (_First != _Last)
        {
            AssignVector3(_Dest, _First);
            _Dest = (Vector3*)((int)_Dest + 12);
            _First = (Vector3*)((int)_First + 12);
        }
        return _Dest;
    }

    /// <summary>
    /// Forwards with an extra 0 argument as well as the nonscalar tag, which selects a different
    /// tagged overload from the Vector3 path.
    /// </summary>
    internal static VtxPnt* UninitializedCopyVtxPnt(VtxPnt* _First, VtxPnt* _Last, VtxPnt* _Dest, global::std.VtxPntAllocator* _Al)
    {
        return UninitializedCopyVtxPnt(_First, _Last, _Dest, _Al, 0, new _Nonscalar_ptr_iterator_tag());
    }

    internal static _Nonscalar_ptr_iterator_tag PointerCategory(VtxPnt* first, VtxPnt* last)
    {
        return default(_Nonscalar_ptr_iterator_tag);
    }

    internal static void DestroyVtxPntRange(VtxPnt* _First, VtxPnt* _Last, global::std.VtxPntAllocator* _Al, _Nonscalar_ptr_iterator_tag __unnamed003)
    {
    }

    /// <summary>
    /// Same copy-construct-with-cleanup steps as Vector3AllocatorConstruct, but without an
    /// allocator argument. Value keeps the untyped slot address, so delete receives the same pair
    /// of arguments as in the allocator form.
    /// </summary>
    internal static void ConstructVector3(Vector3* _Ptr, Vector3* _Val)
    {
        Vector3* ptr;
        void* value = _Ptr;
        ptr = _Ptr;
        var constructed = false;
        try
        {
            if (_Ptr != null)
            {
                CopyConstructVector3(_Ptr, _Val);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(ptr, value);
            }
        }
    }

    /// <summary>
    /// Category for a range of Vector3 vector iterators, again nonscalar. Only the parameter types
    /// select it.
    /// </summary>
    internal static _Nonscalar_ptr_iterator_tag PointerCategory(Vector3VectorIterator* first, Vector3** last)
    {
        return default(_Nonscalar_ptr_iterator_tag);
    }

    internal static _Nonscalar_ptr_iterator_tag PointerCategory(VtxPntVectorIterator* first, VtxPnt** last)
    {
        return default(_Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Has no body, so destroying a single element leaves its memory untouched.
    /// </summary>
    internal static void DestroyVector3(Vector3Allocator* _Alval, Vector3* _Pdest)
    {
    }

    internal static Vector3* cmf(Vector3* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns null for every input; self is never read.
    /// </summary>
    internal static VtxPnt* cmg(VtxPnt* self)
    {
        return null;
    }

    internal static void DestroyVtxPnt(global::std.VtxPntAllocator* _Alval, VtxPnt* _Pdest)
    {
    }

    internal static void Vector3AllocatorDestroy(Vector3Allocator* self, Vector3* _Ptr)
    {
    }

    internal static void VtxPntAllocatorDestroy(global::std.VtxPntAllocator* self, VtxPnt* _Ptr)
    {
    }

    /// <summary>
    /// The iterator's only word is the element address, so dereferencing reinterprets that word as
    /// a Vector3 pointer without any range check.
    /// </summary>
    internal static Vector3* Vector3VectorIteratorDereference(Vector3VectorIterator* self)
    {
        return *(Vector3**)self;
    }

    /// <summary>
    /// Advances in place by one 12-byte Vector3 and returns the same iterator, as a prefix
    /// increment does.
    /// </summary>
    internal static Vector3VectorIterator* Vector3VectorIteratorIncrement(Vector3VectorIterator* self)
    {
        *(int*)self = *(int*)self + 12;
        return self;
    }

    internal static VtxPnt* VtxPntVectorIteratorDereference(VtxPntVectorIterator* self)
    {
        return *(VtxPnt**)self;
    }

    /// <summary>
    /// VtxPnt elements are 24 bytes, so the increment adds 24 (0x300 becomes 0x318).
    /// </summary>
    internal static VtxPntVectorIterator* VtxPntVectorIteratorIncrement(VtxPntVectorIterator* self)
    {
        *(int*)self = *(int*)self + 24;
        return self;
    }

    /// <summary>
    /// Equality and inequality compare only the stored addresses.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool VtxPntVectorIteratorNotEqual(VtxPntVectorIterator* self, VtxPntVectorIterator* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool VtxPntVectorIteratorEqual(VtxPntVectorIterator* self, VtxPntVectorIterator* _Right)
    {
        return *(int*)self == *(int*)_Right;
    }

    internal static void cmr(VtxPntVectorIterator* self, VtxPntVectorIterator* other)
    {
    }

    internal static void DestroyVector3(Vector3* _Ptr)
    {
    }

    internal static void DestroyVtxPnt(VtxPnt* _Ptr)
    {
    }

    internal static VtxPnt* cmv(VtxPnt* _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Sets agx to the reciprocal of agy, computed in double and narrowed to real_mnt
    /// (System.Single). If agy is 0, the double division gives infinity instead of throwing, and
    /// that value is stored. The other parameterless setters further down follow the same pattern
    /// for their own field pairs.
    /// </summary>
    internal static void cmx()
    {
        agx = (real_mnt)(1.0 / agy);
    }

    /// <summary>
    /// Runs the destructor first, then frees the object only when bit 0 of flags is set; with flags
    /// 0, the storage is left to the caller. Self is returned in both cases, including after
    /// delete.
    /// </summary>
    internal static void* ReductionDeletingDestructor(Reduction* self, uint flags)
    {
        ReductionDestructor(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }

    /// <summary>
    /// Makes self an empty three-word object and then lets cnh take over _Right's contents. The
    /// zeroing has to come first, because cnh releases whatever buffer self's first word names.
    /// </summary>
    internal static jq* fga(jq* self, jq* _Right)
    {
        *(int*)self = 0;
        *(int*)((int)self + 4) = 0;
        *(int*)((int)self + 8) = 0;
        cnh(self, _Right);
        return self;
    }

    /// <summary>
    /// All three words zero means no buffer, so size and capacity both read as 0 and Tidy skips the
    /// release.
    /// </summary>
    internal static DecalPointerVector* ConstructDecalPointerVector(DecalPointerVector* self)
    {
        *(int*)self = 0;
        *(int*)((int)self + 4) = 0;
        *(int*)((int)self + 8) = 0;
        return self;
    }

    /// <summary>
    /// Releases the buffer only when the first word is nonzero, calling dwc before delete. It then
    /// always zeroes first, last and end, so the vector reads as empty and a second call releases
    /// nothing.
    /// </summary>
    internal static void DecalPointerVectorTidy(DecalPointerVector* self)
    {
        if (*(int*)self != 0)
        {
            dwc((_Container_base0*)self);
            delete(*(int*)self);
        }
        *(int*)self = 0;
        *(int*)((int)self + 4) = 0;
        *(int*)((int)self + 8) = 0;
    }

    /// <summary>
    /// Size in elements is (last − first) shifted right by 2 for 4-byte pointers; in C#,
    /// subtraction binds tighter than the shift. For example, first 0x1000 and last 0x1010 give 16
    /// &gt;&gt; 2 = 4.
    /// </summary>
    internal static uint DecalPointerVectorSize(DecalPointerVector* self)
    {
        return (uint)(*(int*)((int)self + 4) - *(int*)self >> 2);
    }

    /// <summary>
    /// Returns the slot address first + 4·_Pos using unsigned arithmetic. The caller must keep _Pos
    /// below the size, because nothing checks it; _Pos equal to the size yields the last pointer.
    /// </summary>
    internal static Decal** DecalPointerVectorAt(DecalPointerVector* self, uint _Pos)
    {
        return (Decal**)((_Pos * 4) + (uint32_t)(*(int*)self));
    }

    /// <summary>
    /// Appends one Decal pointer. The first branch handles _Val pointing into the vector's own
    /// elements, tested with unsigned compares as first ≤ _Val &lt; last.
    /// </summary>
    internal static void DecalPointerVectorPushBack(DecalPointerVector* self, Decal** _Val)
    {
        void* value;
        Decal** ptr;
        uint last = (uint)(*(int*)((int)self + 4));
        bool valueInside = !((uint)_Val >= last) && !((uint)(*(int*)self) > (uint)_Val);
        Decal** ptr2;
        if (valueInside)
        {
            // Saves the position as an index before any reserve and rebuilds the source from the
            // current first word afterwards, so the value read stays correct even if reserve moves
            // the storage. For example, first 0x1000 and _Val 0x1008 give index 2, and the source
            // becomes the new first + 8.
            int index = ((int)_Val - *(int*)self) >> 2;
            // Reserve is called only when last, as read on entry, has reached the end of storage.
            if ((int)last == *(int*)((int)self + 8))
            {
                DecalPointerVectorReserve(self, 1);
            }
            Decal** slot;
            Decal** source = (Decal**)(index * 4 + *(int*)self);
            ptr = *(Decal***)((int)self + 4);
            slot = ptr;
            var copyConstructed = false;
            try
            {
                // A null slot skips the write; otherwise the 4-byte pointer value is copied into
                // the slot at last.
                if (ptr != null)
                {
                    *(int*)ptr = *(int*)source;
                }
                copyConstructed = true;
            }
            finally
            {
                // On a throw, the slot goes to delete and last is not moved. On success, last then
                // advances by 4 bytes, growing the size by one.
                if (!copyConstructed)
                {
                    delete(slot, ptr);
                }
            }
            *(int*)((int)self + 4) = *(int*)((int)self + 4) + 4;
            return;
        }
        // Here _Val lies outside the storage, so after the same reserve check it is read directly
        // instead of through an index.
        if ((int)last == *(int*)((int)self + 8))
        {
            DecalPointerVectorReserve(self, 1);
        }
        value = *(void**)((int)self + 4);
        ptr2 = (Decal**)value;
        var constructed = false;
        try
        {
            if (value != null)
            {
                *(int*)value = *(int*)_Val;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(ptr2, value);
            }
        }
        *(int*)((int)self + 4) = *(int*)((int)self + 4) + 4;
    }

    /// <summary>
    /// Moves _Right's contents into self. Self-assignment returns at once, so a buffer is never
    /// freed while still in use. Otherwise self's buffer is released (dwc, then delete) and its
    /// words are zeroed before Container_SwapAll runs. The three words are then copied from _Right,
    /// and _Right is zeroed, leaving it empty and self holding the buffer.
    /// </summary>
    internal static void cnh(jq* self, jq* _Right)
    {
        if ((int)self == (int)_Right)
        {
            return;
        }
        if (*(int*)self != 0)
        {
            dwc((_Container_base0*)self);
            delete(*(int*)self);
        }
        *(int*)self = 0;
        *(int*)((int)self + 4) = 0;
        *(int*)((int)self + 8) = 0;
        Container_SwapAll((_Container_base0*)self, (_Container_base0*)_Right);
        *(int*)self = *(int*)_Right;
        *(int*)((int)self + 4) = *(int*)((int)_Right + 4);
        *(int*)((int)self + 8) = *(int*)((int)_Right + 8);
        *(int*)_Right = 0;
        *(int*)((int)_Right + 4) = 0;
        *(int*)((int)_Right + 8) = 0;
    }

    /// <summary>
    /// The begin iterator takes the first word and the end iterator takes the last word; for an
    /// empty vector the two are equal.
    /// </summary>
    internal static DecalPointerVectorIterator* DecalPointerVectorBegin(DecalPointerVector* self, DecalPointerVectorIterator* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static DecalPointerVectorIterator* DecalPointerVectorEnd(DecalPointerVector* self, DecalPointerVectorIterator* result)
    {
        *(int*)result = *(int*)((int)self + 4);
        return result;
    }

    /// <summary>
    /// True exactly for addresses in [first, last), so an empty vector contains nothing. Unsigned
    /// compares keep high addresses from reading as negative.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DecalPointerVectorContains(DecalPointerVector* self, Decal** _Ptr)
    {
        return !((uint)_Ptr >= (uint)(*(int*)((int)self + 4))) && !((uint)(*(int*)self) > (uint32_t)_Ptr);
    }

    /// <summary>
    /// Same release-and-zero steps as DecalPointerVectorTidy.
    /// </summary>
    internal static void cnn(DecalPointerVector* self)
    {
        if (*(int*)self != 0)
        {
            dwc((_Container_base0*)self);
            delete(*(int*)self);
        }
        *(int*)self = 0;
        *(int*)((int)self + 4) = 0;
        *(int*)((int)self + 8) = 0;
    }

    internal static void cno(DecalPointerVector* self, Decal** first, Decal** last)
    {
    }

    /// <summary>
    /// Storage starts with all three words zero; the allocator argument is never read.
    /// </summary>
    internal static DecalPointerVectorStorage* ConstructDecalPointerVectorStorage(DecalPointerVectorStorage* self, DecalPointerAllocator* _Al)
    {
        *(int*)self = 0;
        *(int*)((int)self + 4) = 0;
        *(int*)((int)self + 8) = 0;
        return self;
    }

    internal static void DestroyDecalPointerVectorStorage(DecalPointerVectorStorage* self)
    {
    }

    internal static DecalPointerAllocator* ConstructDecalPointerAllocator(DecalPointerAllocator* self)
    {
        return self;
    }

    [SpecialName]
    internal static DecalPointerAllocator* ConstructDecalPointerAllocator(DecalPointerAllocator* self, DecalPointerAllocator* other)
    {
        return self;
    }

    /// <summary>
    /// Puts self's first word (cdq) or second word (cdr) into result and returns result.
    /// </summary>
    internal static ModelPointerVectorIterator* cdq(jq* self, ModelPointerVectorIterator* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    internal static ModelPointerVectorIterator* cdr(jq* self, ModelPointerVectorIterator* result)
    {
        *(int*)result = *(int*)((int)self + 4);
        return result;
    }

    internal static kb* cns(jq* self, kb* result)
    {
        return result;
    }

    /// <summary>
    /// Capacity in elements is (end − first) &gt;&gt; 2; for example, end 0x1020 and first 0x1000
    /// give 8.
    /// </summary>
    internal static uint DecalPointerVectorCapacity(DecalPointerVector* self)
    {
        return (uint)(*(int*)((int)self + 8) - *(int*)self >> 2);
    }

    /// <summary>
    /// A fixed element limit, the same value that DecalPointerAllocatorMaxSize returns and that
    /// GrowTo compares against.
    /// </summary>
    internal static uint DecalPointerVectorMaxSize(DecalPointerVector* self)
    {
        return (uint)1073741823;
    }

    internal static void cny(DecalPointerVector* self, Decal** _First, Decal** _Last)
    {
    }

    /// <summary>
    /// Picks a new capacity that holds at least _Count elements. Capacity grows by half of itself
    /// (10 becomes 10 + 5 = 15), and _Count wins when it is larger (capacity 10 asked for 20 gives
    /// 20). When adding the half would pass 1073741823, grown is set to 0, so the result falls back
    /// to _Count. From capacity 0 or 1 the half is 0, so any larger _Count is returned as it is.
    /// </summary>
    internal static uint DecalPointerVectorGrowTo(DecalPointerVector* self, uint _Count)
    {
        uint grown;
        uint capacity = (uint)(*(int*)((int)self + 8) - *(int*)self >> 2);
        uint halfCapacity = capacity >> 1;
        if (1073741823u - halfCapacity < capacity)
        {
            grown = 0;
        }
        else
        {
            grown = halfCapacity + capacity;
        }
        uint result = grown;
        if (grown < _Count)
        {
            result = _Count;
        }
        return result;
    }

    /// <summary>
    /// Frees through delete; the count argument is not read.
    /// </summary>
    internal static void DecalPointerAllocatorDeallocate(DecalPointerAllocator* self, Decal** _Ptr, uint __unnamed001)
    {
        delete(_Ptr);
    }

    /// <summary>
    /// Stores only the element address; _Pvector is not read, so the iterator keeps no link to its
    /// vector.
    /// </summary>
    internal static DecalPointerVectorIterator* ConstructDecalPointerVectorIterator(DecalPointerVectorIterator* self, Decal** _Parg, _Container_base0* _Pvector)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DecalPointerVectorConstIteratorNotEqual(DecalPointerVectorConstIterator* self, DecalPointerVectorConstIterator* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    /// <summary>
    /// A Model pointer iterator's word is the slot address. Increment adds 4 bytes, which is one
    /// pointer slot.
    /// </summary>
    internal static Model** ModelPointerVectorIteratorDereference(ModelPointerVectorIterator* self)
    {
        return *(Model***)self;
    }

    internal static ModelPointerVectorIterator* ModelPointerVectorIteratorIncrement(ModelPointerVectorIterator* self)
    {
        *(int*)self = *(int*)self + 4;
        return self;
    }

    /// <summary>
    /// Forwards the element count to AllocateDecalPointers, with a null Decal** as the second
    /// argument.
    /// </summary>
    internal static Decal** DecalPointerAllocatorAllocate(DecalPointerAllocator* self, uint _Count)
    {
        return AllocateDecalPointers(_Count, (Decal**)0);
    }

    internal static uint DecalPointerAllocatorMaxSize(DecalPointerAllocator* self)
    {
        return (uint)1073741823;
    }

    internal static DecalPointerVectorConstIterator* ConstructDecalPointerVectorConstIterator(DecalPointerVectorConstIterator* self, Decal** _Parg, _Container_base0* _Pvector)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool DecalPointerVectorConstIteratorEqual(DecalPointerVectorConstIterator* self, DecalPointerVectorConstIterator* _Right)
    {
        return *(int*)self == *(int*)_Right;
    }

    internal static ModelPointerVectorIterator* ConstructModelPointerVectorIterator(ModelPointerVectorIterator* self, Model** _Parg, _Container_base0* _Pvector)
    {
        *(int*)self = (int)_Parg;
        return self;
    }

    internal static void con(DecalPointerVectorConstIterator* self, DecalPointerVectorConstIterator* other)
    {
    }

    /// <summary>
    /// Compares a null-terminated string with a NativeStdString for equality. The loop finds the
    /// terminator: "abc" moves end three bytes for a length of 3, and an empty string skips the
    /// loop with length 0. StringCompare receives position 0, the count read at offset 16 of
    /// _Right, and the measured length; a result of 0 means equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StringEquals(sbyte* _Left, NativeStdString* _Right)
    {
        sbyte* end = _Left;
        if (*_Left != 0)
        {
            do
            {
                end = (sbyte*)((int)end + 1);
            }			while (*end != 0);
        }
        int length = (int)end - (int)_Left;
        return StringCompare(_Right, 0u, (uint)(*(int*)((int)_Right + 16)), _Left,
            (uint)length) == 0u;
    }

    internal static jq* coq(jq* _Arg)
    {
        return _Arg;
    }

    internal static Decal** cor(Decal** _Val)
    {
        return _Val;
    }

    /// <summary>
    /// Writes the 4-byte value of *_Src into the raw slot at _Pdest unless that slot is null. The
    /// slot goes to delete only if the write throws; the allocator argument is not used.
    /// </summary>
    internal static void cos(DecalPointerAllocator* _Alval, Decal** _Pdest, Decal** _Src)
    {
        Decal** ptr = _Pdest;
        var constructed = false;
        try
        {
            if (_Pdest != null)
            {
                *(int*)_Pdest = *(int*)_Src;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(ptr, _Pdest);
            }
        }
    }

    internal static void cot(DecalPointerAllocator* _Alval, Decal** _Pdest, Decal** _Src)
    {
        Decal** ptr;
        void* value = _Pdest;
        ptr = _Pdest;
        var constructed = false;
        try
        {
            if (_Pdest != null)
            {
                *(int*)_Pdest = *(int*)_Src;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(ptr, value);
            }
        }
    }

    /// <summary>
    /// Returns false for any arguments.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool cou(kb* _Left, kb* _Right)
    {
        return false;
    }

    /// <summary>
    /// Copies the pointer range with memmove, so overlapping ranges still copy correctly. The byte
    /// count ((last − first) &gt;&gt; 2) · 4 drops any remainder below 4; for example, 0x1000 to
    /// 0x100C gives 12 bytes. Returns _Dest plus that count, which is one past the last copied
    /// slot.
    /// </summary>
    internal static Decal** CopyDecalPointers(Decal** _First, Decal** _Last, Decal** _Dest)
    {
        uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
        memmove(_Dest, _First, num);
        return (Decal**)((int)num + (int)_Dest);
    }

    /// <summary>
    /// memmove returns its destination, so adding size gives the end of the moved block. Self is
    /// not read, and a byte copy serves as construction for 4-byte pointer elements.
    /// </summary>
    internal static Decal** DecalPointerVectorUninitializedMove(DecalPointerVector* self, Decal** _First, Decal** _Last, Decal** _Ptr)
    {
        uint size = (uint)((((int)_Last - (int)_First) >> 2) * 4);
        return (Decal**)((int)memmove(_Ptr, _First, size) + (int)size);
    }

    internal static void DestroyDecalPointerRange(Decal** _First, Decal** _Last, DecalPointerAllocator* _Al)
    {
    }

    /// <summary>
    /// Same byte-count rule and memmove as CopyDecalPointers, applied to Model pointers.
    /// </summary>
    internal static Model** CopyModelPointers(Model** _First, Model** _Last, Model** _Dest)
    {
        uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
        memmove(_Dest, _First, num);
        return (Model**)((int)num + (int)_Dest);
    }

    /// <summary>
    /// Measures the null-terminated _Ptr the same way StringEquals does and passes that length to
    /// the counted StringInsert overload, so the terminator itself is not inserted.
    /// </summary>
    internal static NativeStdString* StringInsert(NativeStdString* self, uint _Off, sbyte* _Ptr)
    {
        sbyte* end = _Ptr;
        if (*_Ptr != 0)
        {
            do
            {
                end = (sbyte*)((int)end + 1);
            }			while (*end != 0);
        }
        int length = (int)end - (int)_Ptr;
        return StringInsert(self, _Off, _Ptr, (uint)length);
    }

    /// <summary>
    /// Same guarded pointer-copy construction as cos, keeping the untyped slot address for delete.
    /// </summary>
    internal static void DecalPointerAllocatorConstruct(DecalPointerAllocator* self, Decal** _Ptr, Decal** _Val)
    {
        Decal** ptr;
        void* value = _Ptr;
        ptr = _Ptr;
        var constructed = false;
        try
        {
            if (_Ptr != null)
            {
                *(int*)_Ptr = *(int*)_Val;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(ptr, value);
            }
        }
    }

    internal static NativeStdString* cpc(NativeStdString* _Arg)
    {
        return _Arg;
    }

    internal static Decal** cpd(Decal** _Arg)
    {
        return _Arg;
    }

    internal static void cpe(DecalPointerAllocator* self, Decal** _Ptr, Decal** _Val)
    {
        Decal** ptr = _Ptr;
        var constructed = false;
        try
        {
            if (_Ptr != null)
            {
                *(int*)_Ptr = *(int*)_Val;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(ptr, _Ptr);
            }
        }
    }

    internal static Decal** cpf(Decal** _Arg)
    {
        return _Arg;
    }

    /// <summary>
    /// Returns true for any arguments.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool cpg(kb* left, kb* right)
    {
        return true;
    }

    /// <summary>
    /// Decal pointer ranges are tagged scalar, which selects the memmove overloads instead of
    /// per-element assignment.
    /// </summary>
    internal static _Scalar_ptr_iterator_tag PointerCategory(Decal** first, Decal** last)
    {
        return default(_Scalar_ptr_iterator_tag);
    }

    internal static Decal** CopyDecalPointers(Decal** _First, Decal** _Last, Decal** _Dest, _Scalar_ptr_iterator_tag __unnamed003)
    {
        uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
        memmove(_Dest, _First, num);
        return (Decal**)((int)num + (int)_Dest);
    }

    internal static Decal** UninitializedCopyDecalPointers(Decal** _First, Decal** _Last, Decal** _Dest, DecalPointerAllocator* _Al)
    {
        uint size = (uint)((((int)_Last - (int)_First) >> 2) * 4);
        return (Decal**)((int)memmove(_Dest, _First, size) + (int)size);
    }

    internal static void DestroyDecalPointerRange(Decal** _First, Decal** _Last, DecalPointerAllocator* _Al, _Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static Model** CopyModelPointers(Model** _First, Model** _Last, Model** _Dest, _Scalar_ptr_iterator_tag __unnamed003)
    {
        uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
        memmove(_Dest, _First, num);
        return (Model**)((int)num + (int)_Dest);
    }

    internal static void ConstructDecalPointer(Decal** _Ptr, Decal** _Val)
    {
        Decal** ptr;
        void* value = _Ptr;
        ptr = _Ptr;
        var constructed = false;
        try
        {
            if (_Ptr != null)
            {
                *(int*)_Ptr = *(int*)_Val;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(ptr, value);
            }
        }
    }

    internal static Decal** cpk(Decal** self)
    {
        return null;
    }

    /// <summary>
    /// In this scalar-tag overload, the allocator and the extra Decal** argument are not read. The
    /// range is copied with memmove and the end of the destination is returned.
    /// </summary>
    internal static Decal** UninitializedCopyDecalPointers(Decal** _First, Decal** _Last, Decal** _Dest, DecalPointerAllocator* __unnamed003, Decal** __unnamed004, _Scalar_ptr_iterator_tag __unnamed005)
    {
        uint num = (uint)((((int)_Last - (int)_First) >> 2) * 4);
        return (Decal**)((int)memmove(_Dest, _First, num) + (int)num);
    }

    internal static void cpn()
    {
        ahh = (real_mnt)(1.0 / ahi);
    }

    /// <summary>
    /// Shape2D pointer vectors use the same layout: size is (last − first) &gt;&gt; 2, and At
    /// returns first + 4·_Pos with no bounds check.
    /// </summary>
    internal static uint Shape2DPointerVectorSize(Shape2DPointerVector* self)
    {
        return (uint)(*(int*)((int)self + 4) - *(int*)self >> 2);
    }

    internal static Shape2D** Shape2DPointerVectorAt(Shape2DPointerVector* self, uint _Pos)
    {
        return (Shape2D**)((_Pos * 4) + (uint32_t)(*(int*)self));
    }

    /// <summary>
    /// Same measure-then-compare steps as StringEquals, with the string object on the left; returns
    /// true when StringCompare is nonzero.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StringNotEquals(NativeStdString* _Left, sbyte* _Right)
    {
        sbyte* end = _Right;
        if (*_Right != 0)
        {
            do
            {
                end = (sbyte*)((int)end + 1);
            }			while (*end != 0);
        }
        int length = (int)end - (int)_Right;
        return StringCompare(_Left, 0u, (uint)(*(int*)((int)_Left + 16)), _Right,
            (uint)length) != 0u;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool StringEquals(NativeStdString* _Left, sbyte* _Right)
    {
        sbyte* end = _Right;
        if (*_Right != 0)
        {
            do
            {
                end = (sbyte*)((int)end + 1);
            }			while (*end != 0);
        }
        int length = (int)end - (int)_Right;
        return StringCompare(_Left, 0u, (uint)(*(int*)((int)_Left + 16)), _Right,
            (uint)length) == 0u;
    }

    internal static void cps()
    {
        ahs = (real_mnt)(1.0 / aht);
    }

    /// <summary>
    /// Forwards to StringAssign and returns its result.
    /// </summary>
    internal static NativeStdString* ffr(NativeStdString* self, NativeStdString* _Right)
    {
        return StringAssign(self, _Right);
    }

    internal static void cpu()
    {
        aij = (real_mnt)(1.0 / aik);
    }

    internal static void cpw()
    {
        ait = (real_mnt)(1.0 / aiu);
    }

    internal static void cpy()
    {
        ajd = (real_mnt)(1.0 / aje);
    }

    internal static void cpz(_Bool_struct* self)
    {
    }

    internal static void cqb()
    {
        ajo = (real_mnt)(1.0 / ajp);
    }

    /// <summary>
    /// localtime and time forward to the 64-bit C runtime functions _localtime64 and _time64, so
    /// _Time must point to a 64-bit long.
    /// </summary>
    internal static tm* localtime(long* _Time)
    {
        return _localtime64(_Time);
    }

    internal static long time(long* _Time)
    {
        return _time64(_Time);
    }

    /// <summary>
    /// Point and Line3D pointer vectors use the same size and unchecked At arithmetic as the Decal
    /// pointer vector.
    /// </summary>
    internal static uint PointPointerVectorSize(PointPointerVector* self)
    {
        return (uint)(*(int*)((int)self + 4) - *(int*)self >> 2);
    }

    internal static Point** PointPointerVectorAt(PointPointerVector* self, uint _Pos)
    {
        return (Point**)((_Pos * 4) + (uint32_t)(*(int*)self));
    }

    internal static uint Line3DPointerVectorSize(Line3DPointerVector* self)
    {
        return (uint)(*(int*)((int)self + 4) - *(int*)self >> 2);
    }

    internal static Line3D** Line3DPointerVectorAt(Line3DPointerVector* self, uint _Pos)
    {
        return (Line3D**)((_Pos * 4) + (uint32_t)(*(int*)self));
    }

    internal static void cqp()
    {
        ajz = (real_mnt)(1.0 / aka);
    }

    internal static void cqr()
    {
        akk = (real_mnt)(1.0 / akl);
    }

    internal static void cqt()
    {
        alb = (real_mnt)(1.0 / alc);
    }

    /// <summary>
    /// Same destroy-then-optionally-free pattern as ReductionDeletingDestructor, with bit 0 of
    /// flags deciding the delete.
    /// </summary>
    internal static void* MergeProcessDeletingDestructor(MergeProcess* self, uint flags)
    {
        MergeProcessDestructor(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }

    /// <summary>
    /// A list begin iterator copies self's first word, which is a node address.
    /// </summary>
    internal static ModelListIterator* ModelListBegin(ModelList* self, ModelListIterator* result)
    {
        *(int*)result = *(int*)self;
        return result;
    }

    /// <summary>
    /// The Model pointer sits 8 bytes into a node, so dereferencing returns node + 8 without
    /// reading memory.
    /// </summary>
    internal static Model** ModelListIteratorDereference(ModelListIterator* self)
    {
        return (Model**)(*(int*)self + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ModelListConstIteratorNotEqual(ModelListConstIterator* self, ModelListConstIterator* _Right)
    {
        return *(int*)self != *(int*)_Right;
    }

    /// <summary>
    /// Reinterprets the node address as a pointer to its own first word, so reading through the
    /// result gives the link stored at offset 0 of the node.
    /// </summary>
    internal static mm._Node** ModelListNextNode(mm._Node* _Pnode)
    {
        return (mm._Node**)_Pnode;
    }

    internal static ModelListIterator* ConstructModelListIterator(ModelListIterator* self, mm._Node* _Pnode, ml* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    internal static Model** ModelListConstIteratorDereference(ModelListConstIterator* self)
    {
        return (Model**)(*(int*)self + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ModelListConstIteratorEqual(ModelListConstIterator* self, ModelListConstIterator* _Right)
    {
        return *(int*)self == *(int*)_Right;
    }

    internal static Model** ModelListNodeValue(mm._Node* _Pnode)
    {
        return (Model**)((int)_Pnode + 8);
    }

    internal static ModelListConstIterator* ConstructModelListConstIterator(ModelListConstIterator* self, mm._Node* _Pnode, ml* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    internal static mn* crh(mn* self, mm._Node* _Pnode, ml* _Plist)
    {
        *(int*)self = (int)_Pnode;
        return self;
    }

    internal static void crj()
    {
        alm = (real_mnt)(1.0 / aln);
    }

    /// <summary>
    /// Same 4-byte-element count formula, (second word − first word) &gt;&gt; 2.
    /// </summary>
    internal static uint crk(mo* self)
    {
        return (uint)(*(int*)((int)self + 4) - *(int*)self >> 2);
    }

    internal static uint crm(mp* self)
    {
        return (uint)(*(int*)((int)self + 4) - *(int*)self >> 2);
    }

    /// <summary>
    /// Computed through Math.Abs on double. Every float converts to double exactly, so narrowing
    /// back gives the float's absolute value, and NaN stays NaN.
    /// </summary>
    internal static float fabsf(float _X)
    {
        return (float)Math.Abs((double)_X);
    }

    internal static float abs(float _X)
    {
        return (float)Math.Abs((double)_X);
    }

    internal static void crr()
    {
        alw = (real_mnt)(1.0 / alx);
    }

    /// <summary>
    /// Same two-branch push-back as DecalPointerVectorPushBack, but with 12-byte Vector3 elements:
    /// the index is the byte offset divided by 12, and slots are filled with CopyConstructVector3.
    /// </summary>
    internal static void Vector3VectorPushBack(Vector3Vector* self, Vector3* _Val)
    {
        void* value;
        Vector3* ptr;
        uint last = (uint)(*(int*)((int)self + 4));
        bool valueInside = !((uint)_Val >= last) && !((uint)(*(int*)self) > (uint)_Val);
        Vector3* ptr2;
        if (valueInside)
        {
            // For example, first 0x2000 and _Val 0x2018 give index 2, which is found again after
            // the reserve at first + 24.
            int index = ((int)_Val - *(int*)self) / 12;
            if ((int)last == *(int*)((int)self + 8))
            {
                Vector3VectorReserve(self, 1);
            }
            Vector3* ptr3;
            Vector3* ptr4 = (Vector3*)(index * 12 + *(int*)self);
            ptr = *(Vector3**)((int)self + 4);
            ptr3 = ptr;
            var copyConstructed = false;
            try
            {
                if (ptr != null)
                {
                    CopyConstructVector3(ptr, ptr4);
                }
                copyConstructed = true;
            }
            finally
            {
                // If copy construction throws, the slot goes to delete and last stays where it
                // was. On success, last advances by 12.
                if (!copyConstructed)
                {
                    delete(ptr3, ptr);
                }
            }
            *(int*)((int)self + 4) = *(int*)((int)self + 4) + 12;
            return;
        }
        // Here _Val lies outside the storage, so it is copied directly after the reserve check.
        if ((int)last == *(int*)((int)self + 8))
        {
            Vector3VectorReserve(self, 1);
        }
        value = *(void**)((int)self + 4);
        ptr2 = (Vector3*)value;
        var constructed = false;
        try
        {
            if (value != null)
            {
                CopyConstructVector3((Vector3*)value, _Val);
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(ptr2, value);
            }
        }
        *(int*)((int)self + 4) = *(int*)((int)self + 4) + 12;
    }

    /// <summary>
    /// Zeroes only the first word of self.
    /// </summary>
    internal static fd* cki(fd* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Same half-open [first, last) test as DecalPointerVectorContains.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool Vector3VectorContains(Vector3Vector* self, Vector3* _Ptr)
    {
        return !((uint)_Ptr >= (uint)(*(int*)((int)self + 4))) && !((uint)(*(int*)self) > (uint32_t)_Ptr);
    }

    internal static void crx(Vector3Vector* self, Vector3* first, Vector3* last)
    {
    }

    internal static Vector3VectorIterator* ConstructVector3VectorIterator(Vector3VectorIterator* self)
    {
        *(int*)self = 0;
        return self;
    }

    /// <summary>
    /// Same 1.5× growth rule as DecalPointerVectorGrowTo, with capacity measured in 12-byte
    /// elements and 0x15555555 as the limit. For example, 96 bytes of storage gives capacity 8,
    /// half 4, grown 12; a request for 13 returns 13.
    /// </summary>
    internal static uint Vector3VectorGrowTo(Vector3Vector* self, uint _Count)
    {
        uint grown;
        uint capacity = (uint)((*(int*)((int)self + 8) - *(int*)self) / 12);
        uint halfCapacity = capacity >> 1;
        if (0x15555555 - halfCapacity < capacity)
        {
            grown = 0;
        }
        else
        {
            grown = halfCapacity + capacity;
        }
        uint result = grown;
        if (grown < _Count)
        {
            result = _Count;
        }
        return result;
    }
}
