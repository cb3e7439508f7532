/*
 * Keeps a family of contiguous element arrays in raw memory. Each container stores three 32-bit
 * addresses at byte offsets 4, 8 and 12: the start of storage, the end of the used elements, and
 * the end of the reserved storage. Size and capacity divide byte distances by a fixed stride for
 * each element type. Allocate points all three fields into a fresh block, and tidy hands the used
 * range and the block to helper calls before zeroing the fields. Iterators hold one 32-bit address
 * that steps by the same stride, and the aliases let four separate destination containers name the
 * same element type.
 */
using FirstDest = hCexpressDest;
using SecondDest = hCexpressDest;
using GridMemberList = hCgridMemberList;
using ExpressList = hCexpressList;
using FourthDest = hCexpressDest;

internal partial class Module
{
    /// <summary>
    /// Reads the start-of-storage field at offset 4 and writes it into the caller's iterator
    /// through fsg. It returns that same iterator so the call can be chained. On a vector that
    /// holds no storage, the start is zero, so Begin and End give the same address.
    /// </summary>
    public static unsafe std.aq.const_iterator* GenericConditionalVectorBegin(std.aq* self, std.aq.const_iterator* iterator)
    {
        fsg(iterator, *(int*)((nint)self + 4));
        std.aq.const_iterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Uses the used-end field at offset 8 rather than the storage end at 12, so the range from
    /// Begin to End covers exactly the elements that Size counts and never the reserved but unused
    /// slots.
    /// </summary>
    public static unsafe std.aq.const_iterator* GenericConditionalVectorEnd(std.aq* self, std.aq.const_iterator* iterator)
    {
        fsg(iterator, *(int*)((nint)self + 8));
        std.aq.const_iterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Counts elements by dividing the byte distance between the used end and the start by the
    /// 72-byte stride. For example, a start of 0x1000 and a used end of 0x1090 are 144 bytes apart,
    /// which gives 2 elements.
    /// </summary>
    public static unsafe uint GenericConditionalVectorSize(std.aq* self)
    {
        int result;
        // A zero start means no block is held, so 0 is returned without using the other fields.
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)self + 8) - *(int*)((nint)self + 4)) / 72;
        }

        return (uint)result;
    }

    /// <summary>
    /// Reserves room for _Capacity elements of 72 bytes and leaves the vector empty. The three
    /// fields are zeroed first, so every branch starts from a consistent empty vector. Any block
    /// the fields pointed to before is overwritten rather than released, so the caller must tidy
    /// the vector first.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool GenericConditionalVectorAllocate(std.aq* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        int result;
        // A zero request reserves nothing and returns false, which lets callers tell it apart from
        // a real reservation.
        if (_Capacity == 0u)
        {
            result = 0;
        }
        else
        {
            // When _Capacity is larger than the value fsb returns for this vector, fsd is called
            // instead and the three fields stay zero. The code after fsd still sets result to 1.
            if (fsb(self) < _Capacity)
            {
                fsd(self);
            }
            else
            {
                *(int*)((nint)self + 4) = fsf((std.fe*)self, _Capacity);
                *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
                *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 72;
            }

            // After a successful reservation the start and used end are equal, so Size is 0 and
            // Capacity equals _Capacity. For example, _Capacity 3 places the storage end 216 bytes
            // past the start.
            result = 1;
        }

        return result != 0;
    }

    /// <summary>
    /// Passes the used range (start, used end) to fsc first. It then gives fse the start and the
    /// capacity count, so the block is handed back only after its elements are processed. The
    /// fields are zeroed afterwards even when nothing was held, which makes a second Tidy do
    /// nothing and makes Size report 0.
    /// </summary>
    public static unsafe void GenericConditionalVectorTidy(std.aq* self)
    {
        // Only a non-zero start refers to a block, so an empty vector skips both helper calls.
        if (*(int*)((nint)self + 4) != 0)
        {
            fsc(self, *(int*)((nint)self + 4), *(int*)((nint)self + 8));
            // The count passed to fse is the reserved capacity, not the size. For example, a
            // storage end 360 bytes past the start gives 360 / 72 = 5.
            fse((std.fe*)self, *(int*)((nint)self + 4), (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 72));
        }

        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Copies the allocator part from _Al into the front of self and returns self. The copy below
    /// writes nothing, so the object's bytes stay as they were.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.ks* GenericConditionalValueInit(std.ks* self, std.fe* _Al)
    {
        GenericConditionalAllocatorCopy((std.fe*)self, _Al);
        return self;
    }

    /// <summary>
    /// Returns self without reading or writing any bytes of either argument.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.fe* GenericConditionalAllocatorCopy(std.fe* self, std.fe* other)
    {
        return self;
    }

    /// <summary>
    /// Points the iterator at _Ptr through fsg, the same helper that Begin and End use, so all
    /// three produce iterators of the same form.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.aq.iterator* GenericConditionalIteratorInit(std.aq.iterator* self, aCgenericConditional* _Ptr)
    {
        fsg((std.aq.const_iterator*)self, _Ptr);
        return self;
    }

    /// <summary>
    /// Returns the element address through fsh. The caller must not dereference an iterator equal
    /// to End, because that slot holds no element.
    /// </summary>
    public static unsafe aCgenericConditional* GenericConditionalIteratorDeref(std.aq.iterator* self)
    {
        aCgenericConditional* result = fsh((std.aq.const_iterator*)self);
        return result;
    }

    /// <summary>
    /// Moves the stored address forward by one 72-byte element in place and returns the same
    /// iterator. No check against End is made, so loops must compare with End before each step.
    /// </summary>
    public static unsafe std.aq.iterator* GenericConditionalIteratorIncrement(std.aq.iterator* self)
    {
        *(int*)self = *(int*)self + 72;
        std.aq.iterator* result = self;
        return result;
    }

    /// <summary>
    /// Uses the same reservation scheme as the 72-byte vector, with 6-byte slots. For example,
    /// _Capacity 10 places the storage end 60 bytes past the start, and a zero request still
    /// returns false with all fields zero.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool SixByteVectorAllocate(std.fg* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        int result;
        if (_Capacity == 0u)
        {
            result = 0;
        }
        else
        {
            // When the request exceeds the value fsi returns, fsk runs and the fields stay zero.
            if (fsi(self) < _Capacity)
            {
                fsk(self);
            }
            else
            {
                *(int*)((nint)self + 4) = fsn((std.ff*)self, _Capacity);
                *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
                *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 6;
            }

            // Either non-zero path ends here with true.
            result = 1;
        }

        return result != 0;
    }

    /// <summary>
    /// Passes the used range to fsj, then passes the start and the reserved count to fsm, and
    /// finally zeroes the fields so a repeated call does nothing.
    /// </summary>
    public static unsafe void SixByteVectorTidy(std.fg* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            fsj(self, *(int*)((nint)self + 4), *(int*)((nint)self + 8));
            // For example, a storage end 48 bytes past the start gives 48 / 6 = 8 reserved slots.
            fsm((std.ff*)self, *(int*)((nint)self + 4), (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 6));
        }

        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Tidies a vector with 332-byte elements. The used range goes to fso before the block goes to
    /// fsq, so the elements are handled while their storage still exists.
    /// </summary>
    public static unsafe void EnumDescVectorTidy(std.at* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            fso(self, *(int*)((nint)self + 4), *(int*)((nint)self + 8));

            // For example, 664 reserved bytes give a count of 2.
            fsq((std.fh*)self, *(int*)((nint)self + 4), (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 332));
        }

        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Points the iterator at _Ptr through fsr.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.at.iterator* EnumDescIteratorInit(std.at.iterator* self, aCenumDesc* _Ptr)
    {
        fsr((std.at.const_iterator*)self, _Ptr);
        return self;
    }

    /// <summary>
    /// Returns the current element address through fss. This is valid only while the iterator lies
    /// before End.
    /// </summary>
    public static unsafe aCenumDesc* EnumDescIteratorDeref(std.at.iterator* self)
    {
        aCenumDesc* result = fss((std.at.const_iterator*)self);
        return result;
    }

    /// <summary>
    /// Steps by one 332-byte element and does not check against End.
    /// </summary>
    public static unsafe std.at.iterator* EnumDescIteratorIncrement(std.at.iterator* self)
    {
        *(int*)self = *(int*)self + 332;
        std.at.iterator* result = self;
        return result;
    }

    /// <summary>
    /// Capacity uses the storage-end field at offset 12 and the 328-byte stride. For example, 1312
    /// reserved bytes give 4 slots, and a zero start gives 0.
    /// </summary>
    public static unsafe uint MemberElementVectorCapacity(std.au* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 328;
        }

        return (uint)result;
    }

    /// <summary>
    /// Size uses the used-end field, so it stays at or below Capacity while the used end lies
    /// between the start and the storage end.
    /// </summary>
    public static unsafe uint MemberElementVectorSize(std.au* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)self + 8) - *(int*)((nint)self + 4)) / 328;
        }

        return (uint)result;
    }

    /// <summary>
    /// Reserves _Capacity slots of 328 bytes. It zeroes the fields first, returns false on a zero
    /// request, and otherwise returns true with an empty vector.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool MemberElementVectorAllocate(std.au* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        int result;
        if (_Capacity == 0u)
        {
            result = 0;
        }
        else
        {
            // A request larger than the value fst returns calls fsw, and the fields are left zero.
            if (fst(self) < _Capacity)
            {
                fsw(self);
            }
            else
            {
                *(int*)((nint)self + 4) = fsy((std.fi*)self, _Capacity);
                *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
                *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 328;
            }

            result = 1;
        }

        return result != 0;
    }

    /// <summary>
    /// Passes the used range to fsu, then the start and the reserved count to fsx, then zeroes the
    /// fields.
    /// </summary>
    public static unsafe void MemberElementVectorTidy(std.au* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            fsu(self, *(int*)((nint)self + 4), *(int*)((nint)self + 8));
            fsx((std.fi*)self, *(int*)((nint)self + 4), (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 328));
        }

        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Passes the start address, the count, the value and this vector's allocator part to gmp. It
    /// then returns the address one slot past the last of the _Count slots. For example, _Count 3
    /// returns _Ptr plus 984 bytes, and _Count 0 returns _Ptr unchanged.
    /// </summary>
    public static unsafe aCmemberElement* MemberElementVectorFill(std.au* self, aCmemberElement* _Ptr, uint _Count, aCmemberElement* _Val)
    {
        gmp(_Ptr, _Count, _Val, (std.fi*)self);
        nint result = (nint)_Ptr + (int)(_Count * 328u);
        return (aCmemberElement*)result;
    }

    /// <summary>
    /// Copies the allocator part from _Al into self, which writes nothing, and returns self.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.kv* MemberElementValueInit(std.kv* self, std.fi* _Al)
    {
        MemberElementAllocatorCopy((std.fi*)self, _Al);
        return self;
    }

    /// <summary>
    /// Returns self without touching either argument.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.fi* MemberElementAllocatorCopy(std.fi* self, std.fi* other)
    {
        return self;
    }

    /// <summary>
    /// Points the iterator at _Ptr through ftb.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.au.iterator* MemberElementIteratorInit(std.au.iterator* self, aCmemberElement* _Ptr)
    {
        ftb((std.au.const_iterator*)self, _Ptr);
        return self;
    }

    /// <summary>
    /// Reads the iterator's stored 32-bit address directly and turns it into an element pointer
    /// without a helper call. A zero address gives a null pointer.
    /// </summary>
    public static unsafe aCmemberElement* MemberElementIteratorPointer(std.au.const_iterator* self)
    {
        int result = *(int*)self;
        return (aCmemberElement*)result;
    }

    /// <summary>
    /// Compares only the stored addresses, so two iterators are equal exactly when they refer to
    /// the same slot. This makes the comparison usable as a loop stop against End.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool MemberElementIteratorEquals(std.au.const_iterator* self, std.au.const_iterator* _Right)
    {
        byte result = (byte)(*(int*)self == *(int*)_Right ? 1 : 0);
        return result != 0;
    }

    /// <summary>
    /// Tidies a vector with 80-byte elements in the usual order: ftc processes the used range, then
    /// fte receives the block with its reserved count. For example, 400 bytes give a count of 5.
    /// </summary>
    public static unsafe void MinMaxVectorTidy(std.av* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            ftc(self, *(int*)((nint)self + 4), *(int*)((nint)self + 8));
            fte((std.fj*)self, *(int*)((nint)self + 4), (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 80));
        }

        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Points the iterator at _Ptr through ftf.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.av.iterator* MinMaxIteratorInit(std.av.iterator* self, aCminmaxVal* _Ptr)
    {
        ftf((std.av.const_iterator*)self, _Ptr);
        return self;
    }

    /// <summary>
    /// Returns the element address through ftg. The caller must keep the iterator before End.
    /// </summary>
    public static unsafe aCminmaxVal* MinMaxIteratorDeref(std.av.iterator* self)
    {
        aCminmaxVal* result = ftg((std.av.const_iterator*)self);
        return result;
    }

    /// <summary>
    /// Steps by one 80-byte element in place.
    /// </summary>
    public static unsafe std.av.iterator* MinMaxIteratorIncrement(std.av.iterator* self)
    {
        *(int*)self = *(int*)self + 80;
        std.av.iterator* result = self;
        return result;
    }

    /// <summary>
    /// Tidies a vector with 84-byte elements. The used range goes to fth before the block goes to
    /// ftj.
    /// </summary>
    public static unsafe void GridMemberVectorTidy(std.aw* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            fth(self, *(int*)((nint)self + 4), *(int*)((nint)self + 8));

            // For example, a storage end 252 bytes past the start gives 3 reserved slots.
            ftj((std.fk*)self, *(int*)((nint)self + 4), (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 84));
        }

        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Points the iterator at _Ptr through ftk.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.aw.iterator* GridMemberIteratorInit(std.aw.iterator* self, aCgridMemberElement* _Ptr)
    {
        ftk((std.aw.const_iterator*)self, _Ptr);
        return self;
    }

    /// <summary>
    /// Returns the element address through ftl.
    /// </summary>
    public static unsafe aCgridMemberElement* GridMemberIteratorDeref(std.aw.iterator* self)
    {
        aCgridMemberElement* result = ftl((std.aw.const_iterator*)self);
        return result;
    }

    /// <summary>
    /// Steps by one 84-byte element without checking against End.
    /// </summary>
    public static unsafe std.aw.iterator* GridMemberIteratorIncrement(std.aw.iterator* self)
    {
        *(int*)self = *(int*)self + 84;
        std.aw.iterator* result = self;
        return result;
    }

    /// <summary>
    /// Tidies a vector with 128-byte elements. The used range goes to ftq, then the block and its
    /// reserved count go to fts.
    /// </summary>
    public static unsafe void RespCodeVectorTidy(std.az* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            ftq(self, *(int*)((nint)self + 4), *(int*)((nint)self + 8));
            // Shifting right by 7 divides by 128 for this non-negative byte distance. For example,
            // 384 bytes give 3.
            fts((std.fr*)self, *(int*)((nint)self + 4), (uint)(*(int*)((nint)self + 12) - *(int*)((nint)self + 4) >> 7));
        }

        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Points the iterator at _Ptr through ftt.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.az.iterator* RespCodeIteratorInit(std.az.iterator* self, aCrespCode* _Ptr)
    {
        ftt((std.az.const_iterator*)self, _Ptr);
        return self;
    }

    /// <summary>
    /// Returns the element address through ftu.
    /// </summary>
    public static unsafe aCrespCode* RespCodeIteratorDeref(std.az.iterator* self)
    {
        aCrespCode* result = ftu((std.az.const_iterator*)self);
        return result;
    }

    /// <summary>
    /// Steps by one 128-byte element in place.
    /// </summary>
    public static unsafe std.az.iterator* RespCodeIteratorIncrement(std.az.iterator* self)
    {
        *(int*)self = *(int*)self + 128;
        std.az.iterator* result = self;
        return result;
    }

    /// <summary>
    /// Reserved slots of 200 bytes each. For example, 1000 reserved bytes give 5, and a zero start
    /// gives 0.
    /// </summary>
    public static unsafe uint DataItemVectorCapacity(std.ba* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 200;
        }

        return (uint)result;
    }

    /// <summary>
    /// Counts the used 200-byte elements. For example, 400 bytes between the start and the used end
    /// give 2.
    /// </summary>
    public static unsafe uint DataItemVectorSize(std.ba* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)self + 8) - *(int*)((nint)self + 4)) / 200;
        }

        return (uint)result;
    }

    /// <summary>
    /// Reserves _Capacity slots of 200 bytes after zeroing the fields. A zero request returns
    /// false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool DataItemVectorAllocate(std.ba* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        int result;
        if (_Capacity == 0u)
        {
            result = 0;
        }
        else
        {
            // If the request is larger than the value ftv returns, fty runs and the fields stay
            // zero.
            if (ftv(self) < _Capacity)
            {
                fty(self);
            }
            else
            {
                *(int*)((nint)self + 4) = fua((std.fs*)self, _Capacity);
                *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
                *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 200;
            }

            result = 1;
        }

        return result != 0;
    }

    /// <summary>
    /// Passes the used range to ftw, then the block and its reserved count to ftz, then zeroes the
    /// fields so the vector reads as empty.
    /// </summary>
    public static unsafe void DataItemVectorTidy(std.ba* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            ftw(self, *(int*)((nint)self + 4), *(int*)((nint)self + 8));
            ftz((std.fs*)self, *(int*)((nint)self + 4), (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 200));
        }

        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Passes the range, the count and the value to gmq with the allocator part. It returns the
    /// address past the filled slots; for example, _Count 2 gives _Ptr plus 400 bytes.
    /// </summary>
    public static unsafe aCdataItem* DataItemVectorFill(std.ba* self, aCdataItem* _Ptr, uint _Count, aCdataItem* _Val)
    {
        gmq(_Ptr, _Count, _Val, (std.fs*)self);
        nint result = (nint)_Ptr + (int)(_Count * 200u);
        return (aCdataItem*)result;
    }

    /// <summary>
    /// Copies the allocator part, which writes nothing, and returns self.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.le* DataItemValueInit(std.le* self, std.fs* _Al)
    {
        DataItemAllocatorCopy((std.fs*)self, _Al);
        return self;
    }

    /// <summary>
    /// Returns self untouched.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.fs* DataItemAllocatorCopy(std.fs* self, std.fs* other)
    {
        return self;
    }

    /// <summary>
    /// Points the iterator at _Ptr through fud.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.ba.iterator* DataItemIteratorInit(std.ba.iterator* self, aCdataItem* _Ptr)
    {
        fud((std.ba.const_iterator*)self, _Ptr);
        return self;
    }

    /// <summary>
    /// Returns the raw stored address as an element pointer.
    /// </summary>
    public static unsafe aCdataItem* DataItemIteratorPointer(std.ba.const_iterator* self)
    {
        int result = *(int*)self;
        return (aCdataItem*)result;
    }

    /// <summary>
    /// Two iterators are equal only when their stored addresses match.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool DataItemIteratorEquals(std.ba.const_iterator* self, std.ba.const_iterator* _Right)
    {
        byte result = (byte)(*(int*)self == *(int*)_Right ? 1 : 0);
        return result != 0;
    }

    /// <summary>
    /// Shifting right by 9 divides the reserved byte distance by the 512-byte stride. For example,
    /// 1536 bytes give 3.
    /// </summary>
    public static unsafe uint ExpressElementVectorCapacity(std.fx* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = *(int*)((nint)self + 12) - *(int*)((nint)self + 4) >> 9;
        }

        return (uint)result;
    }

    /// <summary>
    /// Writes the used-end address into the caller's iterator through gbr and returns that
    /// iterator.
    /// </summary>
    public static unsafe std.fx.iterator* ExpressElementVectorEnd(std.fx* self, std.fx.iterator* iterator)
    {
        gbr(iterator, *(int*)((nint)self + 8));
        std.fx.iterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Counts the used 512-byte elements with the same shift. A zero start gives 0.
    /// </summary>
    public static unsafe uint ExpressElementVectorSize(std.fx* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = *(int*)((nint)self + 8) - *(int*)((nint)self + 4) >> 9;
        }

        return (uint)result;
    }

    /// <summary>
    /// Reserves _Capacity slots of 512 bytes. For example, 2 slots place the storage end 1024 bytes
    /// past the start.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool ExpressElementVectorAllocate(std.fx* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        int result;
        if (_Capacity == 0u)
        {
            result = 0;
        }
        else
        {
            // A request above the value fuh returns calls fuk, and the fields are left zero.
            if (fuh(self) < _Capacity)
            {
                fuk(self);
            }
            else
            {
                *(int*)((nint)self + 4) = fum((std.fw*)self, _Capacity);
                *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
                *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 512;
            }

            result = 1;
        }

        return result != 0;
    }

    /// <summary>
    /// Passes the used range to fui, then the block and its reserved count to ful, then zeroes the
    /// fields.
    /// </summary>
    public static unsafe void ExpressElementVectorTidy(std.fx* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            fui(self, *(int*)((nint)self + 4), *(int*)((nint)self + 8));

            ful((std.fw*)self, *(int*)((nint)self + 4), (uint)(*(int*)((nint)self + 12) - *(int*)((nint)self + 4) >> 9));
        }

        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Hands the slots to gmr and returns the address just past them. For example, _Count 4
    /// advances _Ptr by 2048 bytes.
    /// </summary>
    public static unsafe hCexpressElement* ExpressElementVectorFill(std.fx* self, hCexpressElement* _Ptr, uint _Count, hCexpressElement* _Val)
    {
        gmr(_Ptr, _Count, _Val, (std.fw*)self);
        nint result = (nint)_Ptr + (int)(_Count * 512u);
        return (hCexpressElement*)result;
    }

    /// <summary>
    /// Copies the allocator part, which writes nothing, and returns self.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.li* ExpressElementValueInit(std.li* self, std.fw* _Al)
    {
        ExpressElementAllocatorCopy((std.fw*)self, _Al);
        return self;
    }

    /// <summary>
    /// Returns self without reading other.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.fw* ExpressElementAllocatorCopy(std.fw* self, std.fw* other)
    {
        return self;
    }

    /// <summary>
    /// Forwards the element range and this vector's allocator part to gms.
    /// </summary>
    public static unsafe void ReferenceVectorDestroy(std.be* self, hCreference* _First, hCreference* _Last)
    {
        gms(_First, _Last, (std.fy*)self);
    }

    /// <summary>
    /// Tidies a vector with 320-byte elements through the Destroy and Deallocate methods in this
    /// file. The 32-bit fields are turned back into element pointers, and the range is processed
    /// before the block is released.
    /// </summary>
    public static unsafe void ReferenceVectorTidy(std.be* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            ReferenceVectorDestroy(self, (hCreference*)*(int*)((nint)self + 4), (hCreference*)*(int*)((nint)self + 8));

            // The count given is the reserved capacity. For example, 960 bytes give 3.
            ReferenceVectorDeallocate((std.fy*)self, (hCreference*)*(int*)((nint)self + 4), (uint)((*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 320));
        }

        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Releases the whole block with delete on its start address. The block is always freed as a
    /// single unit from its first slot.
    /// </summary>
    public static unsafe void ReferenceVectorDeallocate(std.fy* self, hCreference* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Points the iterator at _Ptr through fuo.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.be.iterator* ReferenceIteratorInit(std.be.iterator* self, hCreference* _Ptr)
    {
        fuo((std.be.const_iterator*)self, _Ptr);
        return self;
    }

    /// <summary>
    /// Returns the element address through fup.
    /// </summary>
    public static unsafe hCreference* ReferenceIteratorDeref(std.be.iterator* self)
    {
        hCreference* result = fup((std.be.const_iterator*)self);
        return result;
    }

    /// <summary>
    /// Steps by one 320-byte element without checking against End.
    /// </summary>
    public static unsafe std.be.iterator* ReferenceIteratorIncrement(std.be.iterator* self)
    {
        *(int*)self = *(int*)self + 320;
        std.be.iterator* result = self;
        return result;
    }

    /// <summary>
    /// Reserves 4-byte slots. For example, _Capacity 5 places the storage end 20 bytes past the
    /// start, and a zero request returns false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool PointerVectorAllocate(std.ga* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        int result;
        if (_Capacity == 0u)
        {
            result = 0;
        }
        else
        {
            // A request above the value fuq returns calls fus, and the fields stay zero.
            if (fuq(self) < _Capacity)
            {
                fus(self);
            }
            else
            {
                *(int*)((nint)self + 4) = fuu((std.fz*)self, _Capacity);
                *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
                *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 4;
            }

            result = 1;
        }

        return result != 0;
    }

    /// <summary>
    /// Passes the used slots to fur, then the block to fut, then zeroes the fields.
    /// </summary>
    public static unsafe void PointerVectorTidy(std.ga* self)
    {
        if (*(int*)((nint)self + 4) != 0)
        {
            fur(self, *(int*)((nint)self + 4), *(int*)((nint)self + 8));

            // Shifting right by 2 divides by 4. For example, 20 reserved bytes give 5.
            fut((std.fz*)self, *(int*)((nint)self + 4), (uint)(*(int*)((nint)self + 12) - *(int*)((nint)self + 4) >> 2));
        }

        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
    }

    /// <summary>
    /// Copies the allocator part, which writes nothing, and returns self.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.lk* PointerValueInit(std.lk* self, std.fz* _Al)
    {
        PointerAllocatorCopy((std.fz*)self, _Al);
        return self;
    }

    /// <summary>
    /// Returns self without touching other.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.fz* PointerAllocatorCopy(std.fz* self, std.fz* other)
    {
        return self;
    }

    /// <summary>
    /// Reserved slots of 60 bytes. For example, 300 bytes give 5.
    /// </summary>
    public static unsafe uint FirstDestVectorCapacity(std.gc* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 60;
        }

        return (uint)result;
    }

    /// <summary>
    /// Writes the start address into the iterator through gbu, the same helper End uses.
    /// </summary>
    public static unsafe std.gc.iterator* FirstDestVectorBegin(std.gc* self, std.gc.iterator* iterator)
    {
        gbu(iterator, *(int*)((nint)self + 4));
        std.gc.iterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Writes the used-end address, so Begin to End spans the Size elements.
    /// </summary>
    public static unsafe std.gc.iterator* FirstDestVectorEnd(std.gc* self, std.gc.iterator* iterator)
    {
        gbu(iterator, *(int*)((nint)self + 8));
        std.gc.iterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Counts the used 60-byte elements. For example, 120 bytes give 2.
    /// </summary>
    public static unsafe uint FirstDestVectorSize(std.gc* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)self + 8) - *(int*)((nint)self + 4)) / 60;
        }

        return (uint)result;
    }

    /// <summary>
    /// Delegates all its work to fuy with the whole container.
    /// </summary>
    public static unsafe void FirstDestVectorClear(std.gc* self)
    {
        fuy(self);
    }

    /// <summary>
    /// Reserves _Capacity slots of 60 bytes after zeroing the fields. A zero request returns false.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool FirstDestVectorAllocate(std.gc* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        int result;
        if (_Capacity == 0u)
        {
            result = 0;
        }
        else
        {
            // If the request exceeds the value fux returns, fuz runs and no block is attached.
            if (fux(self) < _Capacity)
            {
                fuz(self);
            }
            else
            {
                *(int*)((nint)self + 4) = fva((std.ll*)self, _Capacity);
                *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
                *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 60;
            }

            result = 1;
        }

        return result != 0;
    }

    /// <summary>
    /// Hands the element range and the allocator part to gmt.
    /// </summary>
    public static unsafe void FirstDestVectorDestroy(std.gc* self, FirstDest.hCexpressDest* _First, FirstDest.hCexpressDest* _Last)
    {
        gmt(_First, _Last, (std.ll*)self);
    }

    /// <summary>
    /// Frees the block from its start with delete.
    /// </summary>
    public static unsafe void FirstDestVectorDeallocate(std.ll* self, FirstDest.hCexpressDest* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Capacity for the second 60-byte destination vector, computed the same way as the first.
    /// </summary>
    public static unsafe uint SecondDestVectorCapacity(std.gd* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 60;
        }

        return (uint)result;
    }

    /// <summary>
    /// Writes the start address into the iterator through gbx.
    /// </summary>
    public static unsafe std.gd.iterator* SecondDestVectorBegin(std.gd* self, std.gd.iterator* iterator)
    {
        gbx(iterator, *(int*)((nint)self + 4));
        std.gd.iterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Writes the used-end address through gbx.
    /// </summary>
    public static unsafe std.gd.iterator* SecondDestVectorEnd(std.gd* self, std.gd.iterator* iterator)
    {
        gbx(iterator, *(int*)((nint)self + 8));
        std.gd.iterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Counts the used elements, giving 0 when the start is zero.
    /// </summary>
    public static unsafe uint SecondDestVectorSize(std.gd* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)self + 8) - *(int*)((nint)self + 4)) / 60;
        }

        return (uint)result;
    }

    /// <summary>
    /// Delegates to fve.
    /// </summary>
    public static unsafe void SecondDestVectorClear(std.gd* self)
    {
        fve(self);
    }

    /// <summary>
    /// Reserves 60-byte slots. For example, 4 slots place the storage end 240 bytes past the start.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool SecondDestVectorAllocate(std.gd* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        int result;
        if (_Capacity == 0u)
        {
            result = 0;
        }
        else
        {
            // A request above the value fvd returns calls fvf, and the fields stay zero.
            if (fvd(self) < _Capacity)
            {
                fvf(self);
            }
            else
            {
                *(int*)((nint)self + 4) = fvg((std.lm*)self, _Capacity);
                *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
                *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 60;
            }

            result = 1;
        }

        return result != 0;
    }

    /// <summary>
    /// Hands the element range to gmu with the allocator part.
    /// </summary>
    public static unsafe void SecondDestVectorDestroy(std.gd* self, SecondDest.hCexpressDest* _First, SecondDest.hCexpressDest* _Last)
    {
        gmu(_First, _Last, (std.lm*)self);
    }

    /// <summary>
    /// Frees the block from its start with delete.
    /// </summary>
    public static unsafe void SecondDestVectorDeallocate(std.lm* self, SecondDest.hCexpressDest* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Hands the expression list that sits 12 bytes into each grid member list to giz, along with
    /// replicate unchanged.
    /// </summary>
    public static unsafe void GridMemberListDuplicate(GridMemberList* self, GridMemberList* origCond, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool replicate)
    {
        GridMemberList* source;
        // A null origCond becomes a null source rather than null plus 12, which would be a
        // non-null address that points nowhere.
        if (origCond != null)
        {
            source = (GridMemberList*)((nint)origCond + 12);
        }
        else
        {
            source = null;
        }

        giz((ExpressList*)((nint)self + 12), (ExpressList*)source, replicate);
    }

    /// <summary>
    /// Capacity of the third 60-byte destination vector, computed from the storage end at offset
    /// 12.
    /// </summary>
    public static unsafe uint ExpressListDestVectorCapacity(std.ge* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 60;
        }

        return (uint)result;
    }

    /// <summary>
    /// Writes the start address into the iterator through gca.
    /// </summary>
    public static unsafe std.ge.iterator* ExpressListDestVectorBegin(std.ge* self, std.ge.iterator* iterator)
    {
        gca(iterator, *(int*)((nint)self + 4));
        std.ge.iterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Writes the used-end address through gca.
    /// </summary>
    public static unsafe std.ge.iterator* ExpressListDestVectorEnd(std.ge* self, std.ge.iterator* iterator)
    {
        gca(iterator, *(int*)((nint)self + 8));
        std.ge.iterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Counts the used elements. For example, 180 bytes give 3.
    /// </summary>
    public static unsafe uint ExpressListDestVectorSize(std.ge* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)self + 8) - *(int*)((nint)self + 4)) / 60;
        }

        return (uint)result;
    }

    /// <summary>
    /// Delegates to fvk.
    /// </summary>
    public static unsafe void ExpressListDestVectorClear(std.ge* self)
    {
        fvk(self);
    }

    /// <summary>
    /// Reserves 60-byte slots with the same zero-first and zero-request rules as the other vectors.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool ExpressListDestVectorAllocate(std.ge* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        int result;
        if (_Capacity == 0u)
        {
            result = 0;
        }
        else
        {
            // A request above the value fvj returns calls fvl, and no block is attached.
            if (fvj(self) < _Capacity)
            {
                fvl(self);
            }
            else
            {
                *(int*)((nint)self + 4) = fvm((std.ln*)self, _Capacity);
                *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
                *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 60;
            }

            result = 1;
        }

        return result != 0;
    }

    /// <summary>
    /// Hands the range to gmv.
    /// </summary>
    public static unsafe void ExpressListDestVectorDestroy(std.ge* self, ExpressList.hCexpressDest* _First, ExpressList.hCexpressDest* _Last)
    {
        gmv(_First, _Last, (std.ln*)self);
    }

    /// <summary>
    /// Frees the block from its start with delete.
    /// </summary>
    public static unsafe void ExpressListDestVectorDeallocate(std.ln* self, ExpressList.hCexpressDest* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Capacity of the fourth 60-byte destination vector.
    /// </summary>
    public static unsafe uint FourthDestVectorCapacity(std.gf* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 60;
        }

        return (uint)result;
    }

    /// <summary>
    /// Writes the start address into the iterator through gcd.
    /// </summary>
    public static unsafe std.gf.iterator* FourthDestVectorBegin(std.gf* self, std.gf.iterator* iterator)
    {
        gcd(iterator, *(int*)((nint)self + 4));
        std.gf.iterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Writes the used-end address through gcd.
    /// </summary>
    public static unsafe std.gf.iterator* FourthDestVectorEnd(std.gf* self, std.gf.iterator* iterator)
    {
        gcd(iterator, *(int*)((nint)self + 8));
        std.gf.iterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Counts the used elements, giving 0 for a zero start.
    /// </summary>
    public static unsafe uint FourthDestVectorSize(std.gf* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)self + 8) - *(int*)((nint)self + 4)) / 60;
        }

        return (uint)result;
    }

    /// <summary>
    /// Delegates to fvq.
    /// </summary>
    public static unsafe void FourthDestVectorClear(std.gf* self)
    {
        fvq(self);
    }

    /// <summary>
    /// Reserves 60-byte slots after zeroing the fields.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool FourthDestVectorAllocate(std.gf* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        int result;
        if (_Capacity == 0u)
        {
            result = 0;
        }
        else
        {
            // A request above the value fvp returns calls fvr, and the fields stay zero.
            if (fvp(self) < _Capacity)
            {
                fvr(self);
            }
            else
            {
                *(int*)((nint)self + 4) = fvs((std.lo*)self, _Capacity);
                *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
                *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 60;
            }

            result = 1;
        }

        return result != 0;
    }

    /// <summary>
    /// Hands the range to gmw.
    /// </summary>
    public static unsafe void FourthDestVectorDestroy(std.gf* self, FourthDest.hCexpressDest* _First, FourthDest.hCexpressDest* _Last)
    {
        gmw(_First, _Last, (std.lo*)self);
    }

    /// <summary>
    /// Frees the block from its start with delete.
    /// </summary>
    public static unsafe void FourthDestVectorDeallocate(std.lo* self, FourthDest.hCexpressDest* _Ptr, uint count)
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Delegates to fvu.
    /// </summary>
    public static unsafe void RecordVectorClear(std.gh* self)
    {
        fvu(self);
    }

    /// <summary>
    /// Reserved slots of 68 bytes. For example, 204 bytes give 3.
    /// </summary>
    public static unsafe uint RecordVectorCapacity(std.gh* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)self + 12) - *(int*)((nint)self + 4)) / 68;
        }

        return (uint)result;
    }

    /// <summary>
    /// Writes the start address into the iterator through gcg.
    /// </summary>
    public static unsafe std.gh.iterator* RecordVectorBegin(std.gh* self, std.gh.iterator* iterator)
    {
        gcg(iterator, *(int*)((nint)self + 4));
        std.gh.iterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Writes the used-end address through gcg.
    /// </summary>
    public static unsafe std.gh.iterator* RecordVectorEnd(std.gh* self, std.gh.iterator* iterator)
    {
        gcg(iterator, *(int*)((nint)self + 8));
        std.gh.iterator* result = iterator;
        return result;
    }

    /// <summary>
    /// Counts the used 68-byte elements. For example, 136 bytes give 2.
    /// </summary>
    public static unsafe uint RecordVectorSize(std.gh* self)
    {
        int result;
        if (*(int*)((nint)self + 4) == 0)
        {
            result = 0;
        }
        else
        {
            result = (*(int*)((nint)self + 8) - *(int*)((nint)self + 4)) / 68;
        }

        return (uint)result;
    }

    /// <summary>
    /// Calls the same fvu as Clear, so both methods have the same effect here.
    /// </summary>
    public static unsafe void RecordVectorRelease(std.gh* self)
    {
        fvu(self);
    }

    /// <summary>
    /// Reserves _Capacity slots of 68 bytes. For example, 3 slots place the storage end 204 bytes
    /// past the start. A request above the value fvt returns calls fvv instead.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool RecordVectorAllocate(std.gh* self, uint _Capacity)
    {
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        int result;
        if (_Capacity == 0u)
        {
            result = 0;
        }
        else
        {
            if (fvt(self) < _Capacity)
            {
                fvv(self);
            }
            else
            {
                *(int*)((nint)self + 4) = fvy((std.lp*)self, _Capacity);
                *(int*)((nint)self + 8) = *(int*)((nint)self + 4);
                *(int*)((nint)self + 12) = *(int*)((nint)self + 4) + (int)_Capacity * 68;
            }

            result = 1;
        }

        return result != 0;
    }
}
