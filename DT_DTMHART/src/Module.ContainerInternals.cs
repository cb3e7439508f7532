/*
 * Manages raw unmanaged buffers and the pointer-based iterators that walk them, using fixed byte
 * offsets rather than declared fields. Buffer-backed containers keep three 32-bit pointers at
 * offsets 4, 8 and 12 of self. BuyStorage sets all three to one fresh block with offset 8 equal to
 * offset 4 and offset 12 at the end of capacity. Tidy destroys the range between offsets 4 and 8,
 * frees the block and zeroes all three. Iterators are one stored pointer that Increment and
 * Advance step by the element size. TreeIncrement walks linked nodes in order using the parent,
 * right, value and flag offsets read by the small node helpers.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module
{
        /// <summary>
        /// Releases the buffer and leaves the container empty: it destroys the elements between
        /// offsets 4 and 8, frees the block at offset 4, then zeroes all three pointers.
        /// </summary>
        public static unsafe void Tidy(std.gv* self)
        {
            // A zero pointer at offset 4 means nothing was ever allocated, so destroying and
            // freeing are skipped and only the zeroing runs.
            if (*(int*)((byte*)self + 4) != 0)
            {
                // Passes the range from offset 4 up to offset 8, so spare capacity between offsets
                // 8 and 12 is never touched.
                DestroyRange(self, *(uint**)((byte*)self + 4), *(uint**)((byte*)self + 8));
                // The element count is the capacity span in bytes divided by the 4-byte element
                // size: a span of 40 bytes gives 40 >> 2 = 10. The Deallocate overload called here
                // ignores this count and frees the whole block with delete.
                Deallocate((std.pi*)self, *(uint**)((byte*)self + 4), unchecked((uint)(*(int*)((byte*)self + 12) - *(int*)((byte*)self + 4)) >> 2));
            }
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
            *(int*)((byte*)self + 12) = 0;
        }

        /// <summary>
        /// Routes through the two-argument ConstructAllocator, which only returns self, so self
        /// gains no allocator state from _Al.
        /// </summary>
        public static unsafe std.yy* ConstructFromAllocator(std.yy* self, std.pi* _Al)
        {
            // The cast reuses self's own address as the allocator object; nothing is written
            // there.
            ConstructAllocator((std.pi*)self, _Al);
            return self;
        }

        /// <summary>
        /// Has no body beyond returning self; the allocator holds no state in this layout.
        /// </summary>
        public static unsafe std.pi* ConstructAllocator(std.pi* self)
        {
            return self;
        }

        /// <summary>
        /// Builds a null iterator by storing 0 as its pointer; it compares equal only to another
        /// null iterator.
        /// </summary>
        public static unsafe std.cs.const_iterator* InitIterator(std.cs.const_iterator* self)
        {
            *(int*)self = 0;
            return self;
        }

        /// <summary>
        /// Two iterators are equal exactly when their stored 32-bit pointer values match. The
        /// comparison yields a byte of 1 or 0, which is then turned into a bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IteratorEquals(std.cs.const_iterator* self, std.cs.const_iterator* _Right)
        {
            byte result = unchecked((byte)(*(int*)self == *(int*)_Right ? 1 : 0));
            return result != 0;
        }

        /// <summary>
        /// Gives the container a fresh, empty buffer of _Capacity 16-byte hCmessage slots. It
        /// returns false only when _Capacity is 0, and true otherwise.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool BuyStorage(std.hq* self, uint _Capacity)
        {
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
            *(int*)((byte*)self + 12) = 0;
            // All three pointers were cleared above, so on the zero-capacity branch and on the ikx
            // branch the container stays empty rather than keeping stale addresses.
            int result;
            // A zero request allocates nothing and reports false, leaving the container with three
            // null pointers.
            if (_Capacity == 0u)
            {
                result = 0;
            }
            else
            {
                // The limit check runs before Allocate because AllocateRaw computes the byte size
                // as _Capacity * 16 unchecked. At the MaxSize of 268435455, the product 4294967280
                // still fits in a uint.
                if (MaxSize(self) < _Capacity)
                {
                    // Over-limit requests go to ikx instead of allocating; the pointers stay zero.
                    ikx(self);
                }
                else
                {
                    *(hCmessage**)((byte*)self + 4) = Allocate((std.hp*)self, _Capacity);
                    *(int*)((byte*)self + 8) = *(int*)((byte*)self + 4);
                    *(int*)((byte*)self + 12) = *(int*)((byte*)self + 4) + (int)_Capacity * 16;
                }
                // Any nonzero request reaches this line, whether or not the ikx branch ran.
                result = 1;
            }
            // Worked case: _Capacity 5 with a block at 0x1000 gives offset 8 = 0x1000 (empty) and
            // offset 12 = 0x1000 + 5 * 16 = 0x1050, then true.
            return result != 0;
        }

        /// <summary>
        /// Same teardown as the uint buffer, but for 16-byte hCmessage elements, whose destruction
        /// runs per element through ing.
        /// </summary>
        public static unsafe void Tidy(std.hq* self)
        {
            // A null first pointer means no block exists, so only the zeroing below runs.
            if (*(int*)((byte*)self + 4) != 0)
            {
                // Only the constructed range from offset 4 up to offset 8 is destroyed.
                DestroyRange(self, *(hCmessage**)((byte*)self + 4), *(hCmessage**)((byte*)self + 8));
                // The count is derived as the byte span >> 4, for 16-byte elements, so a span of
                // 160 bytes gives 10. Deallocate ignores the count.
                Deallocate((std.hp*)self, *(hCmessage**)((byte*)self + 4), unchecked((uint)(*(int*)((byte*)self + 12) - *(int*)((byte*)self + 4)) >> 4));
            }
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
            *(int*)((byte*)self + 12) = 0;
        }

        /// <summary>
        /// Passes self, cast to the allocator view, and _Al to fyt, then returns self.
        /// </summary>
        public static unsafe std.mg* ConstructFromAllocator(std.mg* self, std.hp* _Al)
        {
            fyt((std.hp*)self, _Al);
            return self;
        }

        /// <summary>
        /// Stateless allocator construction that only returns self.
        /// </summary>
        public static unsafe std.hp* ConstructAllocator(std.hp* self)
        {
            return self;
        }

        /// <summary>
        /// Gives the container a fresh, empty buffer of _Capacity 4-byte hCgroupItemDescriptor*
        /// slots. It returns false only for a zero request.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool BuyStorage(std.cz* self, uint _Capacity)
        {
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
            *(int*)((byte*)self + 12) = 0;
            // The three pointers were zeroed first, so the zero and ilc paths both leave an empty
            // container.
            int result;
            // A zero capacity allocates nothing.
            if (_Capacity == 0u)
            {
                result = 0;
            }
            else
            {
                // MaxSize here is 1073741823, and 1073741823 * 4 = 4294967292 still fits in the
                // uint size AllocateRaw computes.
                if (MaxSize(self) < _Capacity)
                {
                    // Requests above the limit call ilc and skip allocation.
                    ilc(self);
                }
                else
                {
                    *(hCgroupItemDescriptor***)((byte*)self + 4) = Allocate((std.pl*)self, _Capacity);
                    *(int*)((byte*)self + 8) = *(int*)((byte*)self + 4);
                    *(int*)((byte*)self + 12) = *(int*)((byte*)self + 4) + (int)_Capacity * 4;
                }
                // Reported for every nonzero request, including the ilc branch.
                result = 1;
            }
            // Converts the int flag to the bool result.
            return result != 0;
        }

        /// <summary>
        /// Teardown for the pointer-element buffer. Destroy routes through inw and ini, and the
        /// block is then freed with delete.
        /// </summary>
        public static unsafe void Tidy(std.cz* self)
        {
            // Skip destroying and freeing when no block was allocated.
            if (*(int*)((byte*)self + 4) != 0)
            {
                // Destroys only the constructed range from offset 4 up to offset 8.
                DestroyRange(self, *(hCgroupItemDescriptor***)((byte*)self + 4), *(hCgroupItemDescriptor***)((byte*)self + 8));
                // The count is the byte span >> 2, for 4-byte pointer slots, so a span of 32 bytes
                // gives 8. Deallocate does not use it.
                Deallocate((std.pl*)self, *(hCgroupItemDescriptor***)((byte*)self + 4), unchecked((uint)(*(int*)((byte*)self + 12) - *(int*)((byte*)self + 4)) >> 2));
            }
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
            *(int*)((byte*)self + 12) = 0;
        }

        /// <summary>
        /// Allocator construction reduces to the stateless two-argument ConstructAllocator, which
        /// returns self.
        /// </summary>
        public static unsafe std.yz* ConstructFromAllocator(std.yz* self, std.pl* _Al)
        {
            ConstructAllocator((std.pl*)self, _Al);
            return self;
        }

        /// <summary>
        /// Returns self unchanged.
        /// </summary>
        public static unsafe std.pl* ConstructAllocator(std.pl* self)
        {
            return self;
        }

        /// <summary>
        /// Null iterator: the stored pointer is set to 0.
        /// </summary>
        public static unsafe std.am.const_iterator* InitIterator(std.am.const_iterator* self)
        {
            *(int*)self = 0;
            return self;
        }

        /// <summary>
        /// Builds an iterator whose pointer is read from offset 4 of self. That is the slot
        /// BuyStorage and Tidy use as the first element for the buffers in this file.
        /// </summary>
        public static unsafe std.yf.iterator* Begin(std.yf* self, std.yf.iterator* iterator)
        {
            // Selects the InitIterator overload for the iterator type, which forwards to the
            // overload that stores the pointer.
            InitIterator(iterator, *(hCimage***)((byte*)self + 4));
            return iterator;
        }

        /// <summary>
        /// Reads the node pointer stored at offset 4 of self and returns the address of that node's
        /// link at offset 0. Writing through the result changes that node's left link in place.
        /// </summary>
        public static unsafe std.ze._Node** LeftmostRef(std.yl* self)
        {
            // LeftOf is a plain cast, because the left link sits at offset 0 of a node.
            std.ze._Node** result = LeftOf(*(std.ze._Node**)((byte*)self + 4));
            return result;
        }

        /// <summary>
        /// The mutable iterator shares the const iterator's one-pointer layout, so construction is
        /// delegated to it with a cast.
        /// </summary>
        public static unsafe std.eo.iterator* InitIterator(std.eo.iterator* self, hCVar** _Ptr)
        {
            // Stores _Ptr as the iterator's only field.
            InitIterator((std.eo.const_iterator*)self, _Ptr);
            return self;
        }

        /// <summary>
        /// Steps forward one 4-byte pointer slot; the address is handled as a 32-bit int.
        /// </summary>
        public static unsafe std.eo.iterator* Increment(std.eo.iterator* self)
        {
            *(int*)self = *(int*)self + 4;
            return self;
        }

        /// <summary>
        /// Returns the stored pointer, which is the address of the current element slot, not the
        /// hCVar* held in it.
        /// </summary>
        public static unsafe hCVar** Dereference(std.eo.const_iterator* self)
        {
            return *(hCVar***)self;
        }

        /// <summary>
        /// Delegates to the const overload, which looks up the element through ger from the stored
        /// int.
        /// </summary>
        public static unsafe std.qo* Dereference(std.gl.iterator* self)
        {
            std.qo* result = Dereference((std.gl.const_iterator*)self);
            return result;
        }

        /// <summary>
        /// Null iterator: the stored pointer is set to 0.
        /// </summary>
        public static unsafe std.gl.const_iterator* InitIterator(std.gl.const_iterator* self)
        {
            *(int*)self = 0;
            return self;
        }

        /// <summary>
        /// Shares the const iterator layout and forwards the pointer through a cast.
        /// </summary>
        public static unsafe std.cz.iterator* InitIterator(std.cz.iterator* self, hCgroupItemDescriptor** _Ptr)
        {
            InitIterator((std.cz.const_iterator*)self, _Ptr);
            return self;
        }

        /// <summary>
        /// Moves one 4-byte slot forward, matching the element size used by BuyStorage for this
        /// buffer.
        /// </summary>
        public static unsafe std.cz.iterator* Increment(std.cz.iterator* self)
        {
            *(int*)self = *(int*)self + 4;
            return self;
        }

        /// <summary>
        /// Yields the slot address held by the iterator.
        /// </summary>
        public static unsafe hCgroupItemDescriptor** Dereference(std.cz.const_iterator* self)
        {
            return *(hCgroupItemDescriptor***)self;
        }

        /// <summary>
        /// Equality compares the raw stored pointers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IteratorEquals(std.cz.const_iterator* self, std.cz.const_iterator* _Right)
        {
            byte result = unchecked((byte)(*(int*)self == *(int*)_Right ? 1 : 0));
            return result != 0;
        }

        /// <summary>
        /// Gives the container a fresh, empty buffer of _Capacity 48-byte gridGroupDesc elements.
        /// It returns false only for a zero request.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool BuyStorage(std.ye* self, uint _Capacity)
        {
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
            *(int*)((byte*)self + 12) = 0;
            // All three pointers are cleared first, so the zero and ilq paths leave the container
            // empty.
            int result;
            // A zero request allocates nothing and returns false.
            if (_Capacity == 0u)
            {
                result = 0;
            }
            else
            {
                // MaxSize is 89478485, and 89478485 * 48 = 4294967280 still fits in the uint size
                // AllocateRaw computes unchecked.
                if (MaxSize(self) < _Capacity)
                {
                    // Above the limit, ilq is called and no block is taken.
                    ilq(self);
                }
                else
                {
                    *(gridGroupDesc**)((byte*)self + 4) = Allocate((std.yx*)self, _Capacity);
                    *(int*)((byte*)self + 8) = *(int*)((byte*)self + 4);
                    *(int*)((byte*)self + 12) = *(int*)((byte*)self + 4) + (int)_Capacity * 48;
                }
                // Nonzero requests report true on both branches.
                result = 1;
            }
            // Example: _Capacity 2 at block 0x2000 sets offset 8 to 0x2000 and offset 12 to 0x2000
            // + 96 = 0x2060.
            return result != 0;
        }

        /// <summary>
        /// Teardown for the 48-byte element buffer: ink destroys each constructed element, then the
        /// block is deleted and the pointers are zeroed.
        /// </summary>
        public static unsafe void Tidy(std.ye* self)
        {
            // No block means nothing to destroy or free.
            if (*(int*)((byte*)self + 4) != 0)
            {
                // Passes the constructed range from offset 4 up to offset 8 to the per-element
                // destroy.
                DestroyRange(self, *(gridGroupDesc**)((byte*)self + 4), *(gridGroupDesc**)((byte*)self + 8));
                // The element size is not a power of two, so the count uses a true division: a
                // 480-byte span gives 480 / 48 = 10. Deallocate ignores it.
                Deallocate((std.yx*)self, *(gridGroupDesc**)((byte*)self + 4), (uint)((*(int*)((byte*)self + 12) - *(int*)((byte*)self + 4)) / 48));
            }
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
            *(int*)((byte*)self + 12) = 0;
        }

        /// <summary>
        /// Allocator construction is a no-op that returns self.
        /// </summary>
        public static unsafe std.zd* ConstructFromAllocator(std.zd* self, std.yx* _Al)
        {
            ConstructAllocator((std.yx*)self, _Al);
            return self;
        }

        /// <summary>
        /// Returns self unchanged.
        /// </summary>
        public static unsafe std.yx* ConstructAllocator(std.yx* self)
        {
            return self;
        }

        /// <summary>
        /// Forwards the raw element pointer to the const iterator overload, which stores it.
        /// </summary>
        public static unsafe std.ye.iterator* InitIterator(std.ye.iterator* self, gridGroupDesc* _Ptr)
        {
            InitIterator((std.ye.const_iterator*)self, _Ptr);
            return self;
        }

        /// <summary>
        /// Steps one whole 48-byte gridGroupDesc element, so the iterator stays on element
        /// boundaries.
        /// </summary>
        public static unsafe std.ye.iterator* Increment(std.ye.iterator* self)
        {
            *(int*)self = *(int*)self + 48;
            return self;
        }

        /// <summary>
        /// Returns the current element's address.
        /// </summary>
        public static unsafe gridGroupDesc* Dereference(std.ye.const_iterator* self)
        {
            return *(gridGroupDesc**)self;
        }

        /// <summary>
        /// Equal when both stored pointers are the same value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IteratorEquals(std.ye.const_iterator* self, std.ye.const_iterator* _Right)
        {
            byte result = unchecked((byte)(*(int*)self == *(int*)_Right ? 1 : 0));
            return result != 0;
        }

        /// <summary>
        /// The mutable iterator stores _Ptr via the const overload.
        /// </summary>
        public static unsafe std.ey.iterator* InitIterator(std.ey.iterator* self, CValueVarient* _Ptr)
        {
            InitIterator((std.ey.const_iterator*)self, _Ptr);
            return self;
        }

        /// <summary>
        /// Each CValueVarient occupies 136 bytes, so stepping from 0x3000 lands on 0x3088.
        /// </summary>
        public static unsafe std.ey.iterator* Increment(std.ey.iterator* self)
        {
            *(int*)self = *(int*)self + 136;
            return self;
        }

        /// <summary>
        /// Returns the address of the current 136-byte element.
        /// </summary>
        public static unsafe CValueVarient* Dereference(std.ey.const_iterator* self)
        {
            return *(CValueVarient**)self;
        }

        /// <summary>
        /// Compares the stored pointer values.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IteratorEquals(std.ey.const_iterator* self, std.ey.const_iterator* _Right)
        {
            byte result = unchecked((byte)(*(int*)self == *(int*)_Right ? 1 : 0));
            return result != 0;
        }

        /// <summary>
        /// Delegates pointer storage to the const iterator overload.
        /// </summary>
        public static unsafe std.hz.iterator* InitIterator(std.hz.iterator* self, hCframe** _Ptr)
        {
            InitIterator((std.hz.const_iterator*)self, _Ptr);
            return self;
        }

        /// <summary>
        /// Returns the slot address, not the hCframe* stored in it.
        /// </summary>
        public static unsafe hCframe** Dereference(std.hz.const_iterator* self)
        {
            return *(hCframe***)self;
        }

        /// <summary>
        /// Equal when the stored slot addresses match.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IteratorEquals(std.hz.const_iterator* self, std.hz.const_iterator* _Right)
        {
            byte result = unchecked((byte)(*(int*)self == *(int*)_Right ? 1 : 0));
            return result != 0;
        }

        /// <summary>
        /// Stores _Ptr through the const overload.
        /// </summary>
        public static unsafe std.ek.iterator* InitIterator(std.ek.iterator* self, uint* _Ptr)
        {
            InitIterator((std.ek.const_iterator*)self, _Ptr);
            return self;
        }

        /// <summary>
        /// Advances one 4-byte uint.
        /// </summary>
        public static unsafe std.ek.iterator* Increment(std.ek.iterator* self)
        {
            *(int*)self = *(int*)self + 4;
            return self;
        }

        /// <summary>
        /// Returns the current uint's address.
        /// </summary>
        public static unsafe uint* Dereference(std.ek.const_iterator* self)
        {
            return *(uint**)self;
        }

        /// <summary>
        /// The tree iterator holds a single node pointer, set through the const overload.
        /// </summary>
        public static unsafe std.yl.iterator* InitIterator(std.yl.iterator* self, std.ze._Node* _Pnode)
        {
            InitIterator((std.yl.const_iterator*)self, _Pnode);
            return self;
        }

        /// <summary>
        /// Forwards to the const overload, which returns the address 12 bytes into the current
        /// node.
        /// </summary>
        public static unsafe std.zw* Dereference(std.yl.iterator* self)
        {
            std.zw* result = Dereference((std.yl.const_iterator*)self);
            return result;
        }

        /// <summary>
        /// Delegates to TreeIncrement through the const overload, so both iterator kinds share one
        /// traversal.
        /// </summary>
        public static unsafe std.yl.iterator* Increment(std.yl.iterator* self)
        {
            Increment((std.yl.const_iterator*)self);
            return self;
        }

        /// <summary>
        /// Tree iterators are equal when they point at the same node.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IteratorEquals(std.yl.const_iterator* self, std.yl.const_iterator* _Right)
        {
            byte result = unchecked((byte)(*(int*)self == *(int*)_Right ? 1 : 0));
            return result != 0;
        }

        /// <summary>
        /// Stores the element pointer via the const overload.
        /// </summary>
        public static unsafe std.hq.iterator* InitIterator(std.hq.iterator* self, hCmessage* _Ptr)
        {
            InitIterator((std.hq.const_iterator*)self, _Ptr);
            return self;
        }

        /// <summary>
        /// Delegates to the const overload, which returns the stored element address.
        /// </summary>
        public static unsafe hCmessage* Dereference(std.hq.iterator* self)
        {
            hCmessage* result = Dereference((std.hq.const_iterator*)self);
            return result;
        }

        /// <summary>
        /// Null iterator with a stored pointer of 0.
        /// </summary>
        public static unsafe std.hq.const_iterator* InitIterator(std.hq.const_iterator* self)
        {
            *(int*)self = 0;
            return self;
        }

        /// <summary>
        /// Compares stored element addresses.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IteratorEquals(std.hq.const_iterator* self, std.hq.const_iterator* _Right)
        {
            byte result = unchecked((byte)(*(int*)self == *(int*)_Right ? 1 : 0));
            return result != 0;
        }

        /// <summary>
        /// Stores _Ptr via the const overload.
        /// </summary>
        public static unsafe std.mv.iterator* InitIterator(std.mv.iterator* self, hCmenu** _Ptr)
        {
            InitIterator((std.mv.const_iterator*)self, _Ptr);
            return self;
        }

        /// <summary>
        /// Moves to the next 4-byte hCmenu* slot.
        /// </summary>
        public static unsafe std.mv.iterator* Increment(std.mv.iterator* self)
        {
            *(int*)self = *(int*)self + 4;
            return self;
        }

        /// <summary>
        /// Yields the current slot address.
        /// </summary>
        public static unsafe hCmenu** Dereference(std.mv.const_iterator* self)
        {
            return *(hCmenu***)self;
        }

        /// <summary>
        /// Delegates to the const overload's plain pointer read.
        /// </summary>
        public static unsafe hCimage** Dereference(std.yf.iterator* self)
        {
            hCimage** result = Dereference((std.yf.const_iterator*)self);
            return result;
        }

        /// <summary>
        /// Reuses the limit of the allocator view reached by casting self, which is 1073741823.
        /// </summary>
        public static unsafe uint MaxSize(std.am* self)
        {
            return MaxSize((std.em*)self);
        }

        /// <summary>
        /// The typed null argument only selects the AllocateRaw overload; its value is never read.
        /// </summary>
        public static unsafe hCitemBase** Allocate(std.em* self, uint _Count)
        {
            return AllocateRaw(_Count, (hCitemBase**)null);
        }

        /// <summary>
        /// Allocator copy construction that copies nothing and returns self.
        /// </summary>
        public static unsafe std.yv* ConstructAllocator(std.yv* self, std.yv* __unnamed000)
        {
            return self;
        }

        /// <summary>
        /// Moves _Off elements of 576 bytes each; a negative _Off moves backward. For example, _Off
        /// 3 adds 1728 bytes.
        /// </summary>
        public static unsafe std.co.iterator* Advance(std.co.iterator* self, int _Off)
        {
            *(int*)self = *(int*)self + _Off * 576;
            return self;
        }

        /// <summary>
        /// Forwards to the limit of 1073741823.
        /// </summary>
        public static unsafe uint MaxSize(std.gv* self)
        {
            return MaxSize((std.pi*)self);
        }

        /// <summary>
        /// Forwards to Destroy, whose tag overload has an empty body for uint elements.
        /// </summary>
        public static unsafe void DestroyRange(std.gv* self, uint* _First, uint* _Last)
        {
            Destroy(_First, _Last, (std.pi*)self);
        }

        /// <summary>
        /// Returns self; there is no allocator state to copy.
        /// </summary>
        public static unsafe std.pi* ConstructAllocator(std.pi* self, std.pi* __unnamed000)
        {
            return self;
        }

        /// <summary>
        /// Frees the block with delete; the element count parameter is unused.
        /// </summary>
        public static unsafe void Deallocate(std.pi* self, uint* _Ptr, uint __unnamed001)
        {
            delete((void*)_Ptr);
        }

        /// <summary>
        /// Computes the byte count inside AllocateRaw as _Count * 4, without overflow checking.
        /// </summary>
        public static unsafe uint* Allocate(std.pi* self, uint _Count)
        {
            return AllocateRaw(_Count, (uint*)null);
        }

        /// <summary>
        /// Forwards to the 16-byte element limit.
        /// </summary>
        public static unsafe uint MaxSize(std.hq* self)
        {
            return MaxSize((std.hp*)self);
        }

        /// <summary>
        /// Passes each range to ing, with self cast to the allocator view.
        /// </summary>
        public static unsafe void DestroyRange(std.hq* self, hCmessage* _First, hCmessage* _Last)
        {
            ing(_First, _Last, (std.hp*)self);
        }

        /// <summary>
        /// The block is released with delete regardless of the count.
        /// </summary>
        public static unsafe void Deallocate(std.hp* self, hCmessage* _Ptr, uint __unnamed001)
        {
            delete((void*)_Ptr);
        }

        /// <summary>
        /// Size is _Count * 16 bytes, computed unchecked in AllocateRaw.
        /// </summary>
        public static unsafe hCmessage* Allocate(std.hp* self, uint _Count)
        {
            return AllocateRaw(_Count, (hCmessage*)null);
        }

        /// <summary>
        /// Forwards to the limit of 1073741823.
        /// </summary>
        public static unsafe uint MaxSize(std.cz* self)
        {
            return MaxSize((std.pl*)self);
        }

        /// <summary>
        /// Destroys the range through the Destroy overload that uses inw and ini.
        /// </summary>
        public static unsafe void DestroyRange(std.cz* self, hCgroupItemDescriptor** _First, hCgroupItemDescriptor** _Last)
        {
            Destroy(_First, _Last, (std.pl*)self);
        }

        /// <summary>
        /// Returns self unchanged.
        /// </summary>
        public static unsafe std.pl* ConstructAllocator(std.pl* self, std.pl* __unnamed000)
        {
            return self;
        }

        /// <summary>
        /// Frees with delete; the count is ignored.
        /// </summary>
        public static unsafe void Deallocate(std.pl* self, hCgroupItemDescriptor** _Ptr, uint __unnamed001)
        {
            delete((void*)_Ptr);
        }

        /// <summary>
        /// Byte size is _Count * 4, unchecked.
        /// </summary>
        public static unsafe hCgroupItemDescriptor** Allocate(std.pl* self, uint _Count)
        {
            return AllocateRaw(_Count, (hCgroupItemDescriptor**)null);
        }

        /// <summary>
        /// Returns self without reading the source allocator.
        /// </summary>
        public static unsafe std.yo* ConstructAllocator(std.yo* self, std.yo* __unnamed000)
        {
            return self;
        }

        /// <summary>
        /// Returns self without reading the source allocator.
        /// </summary>
        public static unsafe std.yr* ConstructAllocator(std.yr* self, std.yr* __unnamed000)
        {
            return self;
        }

        /// <summary>
        /// Returns self without reading the source allocator.
        /// </summary>
        public static unsafe std.yt* ConstructAllocator(std.yt* self, std.yt* __unnamed000)
        {
            return self;
        }

        /// <summary>
        /// The left link is a node's first field, so its address is the node address itself.
        /// </summary>
        public static unsafe std.ze._Node** LeftOf(std.ze._Node* _Pnode)
        {
            return (std.ze._Node**)_Pnode;
        }

        /// <summary>
        /// The iterator's only field is the element pointer, written here.
        /// </summary>
        public static unsafe std.eo.const_iterator* InitIterator(std.eo.const_iterator* self, hCVar** _Ptr)
        {
            *(hCVar***)self = _Ptr;
            return self;
        }

        /// <summary>
        /// Looks up the element by passing the stored value as an int to ger.
        /// </summary>
        public static unsafe std.qo* Dereference(std.gl.const_iterator* self)
        {
            std.qo* result = ger(*(int*)self);
            return result;
        }

        /// <summary>
        /// Writes the element pointer as the iterator's only field.
        /// </summary>
        public static unsafe std.cz.const_iterator* InitIterator(std.cz.const_iterator* self, hCgroupItemDescriptor** _Ptr)
        {
            *(hCgroupItemDescriptor***)self = _Ptr;
            return self;
        }

        /// <summary>
        /// Forwards to the 48-byte element limit.
        /// </summary>
        public static unsafe uint MaxSize(std.ye* self)
        {
            return MaxSize((std.yx*)self);
        }

        /// <summary>
        /// Per-element destruction goes through ink.
        /// </summary>
        public static unsafe void DestroyRange(std.ye* self, gridGroupDesc* _First, gridGroupDesc* _Last)
        {
            ink(_First, _Last, (std.yx*)self);
        }

        /// <summary>
        /// Returns self unchanged.
        /// </summary>
        public static unsafe std.yx* ConstructAllocator(std.yx* self, std.yx* __unnamed000)
        {
            return self;
        }

        /// <summary>
        /// Frees with delete; the count is unused.
        /// </summary>
        public static unsafe void Deallocate(std.yx* self, gridGroupDesc* _Ptr, uint __unnamed001)
        {
            delete((void*)_Ptr);
        }

        /// <summary>
        /// Byte size is _Count * 48, computed unchecked.
        /// </summary>
        public static unsafe gridGroupDesc* Allocate(std.yx* self, uint _Count)
        {
            return AllocateRaw(_Count, (gridGroupDesc*)null);
        }

        /// <summary>
        /// Stores the element pointer in the iterator.
        /// </summary>
        public static unsafe std.ye.const_iterator* InitIterator(std.ye.const_iterator* self, gridGroupDesc* _Ptr)
        {
            *(gridGroupDesc**)self = _Ptr;
            return self;
        }

        /// <summary>
        /// Moves _Off whole 136-byte elements; _Off -1 moves back 136 bytes.
        /// </summary>
        public static unsafe std.ey.iterator* Advance(std.ey.iterator* self, int _Off)
        {
            *(int*)self = *(int*)self + _Off * 136;
            return self;
        }

        /// <summary>
        /// Stores the element pointer in the iterator.
        /// </summary>
        public static unsafe std.ey.const_iterator* InitIterator(std.ey.const_iterator* self, CValueVarient* _Ptr)
        {
            *(CValueVarient**)self = _Ptr;
            return self;
        }

        /// <summary>
        /// Stores the slot pointer in the iterator.
        /// </summary>
        public static unsafe std.hz.const_iterator* InitIterator(std.hz.const_iterator* self, hCframe** _Ptr)
        {
            *(hCframe***)self = _Ptr;
            return self;
        }

        /// <summary>
        /// Stores the uint pointer in the iterator.
        /// </summary>
        public static unsafe std.ek.const_iterator* InitIterator(std.ek.const_iterator* self, uint* _Ptr)
        {
            *(uint**)self = _Ptr;
            return self;
        }

        /// <summary>
        /// Stores the node pointer in the iterator.
        /// </summary>
        public static unsafe std.yl.const_iterator* InitIterator(std.yl.const_iterator* self, std.ze._Node* _Pnode)
        {
            *(std.ze._Node**)self = _Pnode;
            return self;
        }

        /// <summary>
        /// Resolves the current node to the address of its value at offset 12.
        /// </summary>
        public static unsafe std.zw* Dereference(std.yl.const_iterator* self)
        {
            std.zw* result = NodeValue(*(std.ze._Node**)self);
            return result;
        }

        /// <summary>
        /// Moves to the in-order successor node.
        /// </summary>
        public static unsafe std.yl.const_iterator* Increment(std.yl.const_iterator* self)
        {
            TreeIncrement(self);
            return self;
        }

        /// <summary>
        /// Stores the element pointer in the iterator.
        /// </summary>
        public static unsafe std.hq.const_iterator* InitIterator(std.hq.const_iterator* self, hCmessage* _Ptr)
        {
            *(hCmessage**)self = _Ptr;
            return self;
        }

        /// <summary>
        /// Returns the stored hCmessage address.
        /// </summary>
        public static unsafe hCmessage* Dereference(std.hq.const_iterator* self)
        {
            return *(hCmessage**)self;
        }

        /// <summary>
        /// Stores the slot pointer in the iterator.
        /// </summary>
        public static unsafe std.mv.const_iterator* InitIterator(std.mv.const_iterator* self, hCmenu** _Ptr)
        {
            *(hCmenu***)self = _Ptr;
            return self;
        }

        /// <summary>
        /// Forwards to the const overload, which stores _Ptr.
        /// </summary>
        public static unsafe std.yf.iterator* InitIterator(std.yf.iterator* self, hCimage** _Ptr)
        {
            InitIterator((std.yf.const_iterator*)self, _Ptr);
            return self;
        }

        /// <summary>
        /// Moves _Off 4-byte slots; for example, _Off 5 adds 20 bytes.
        /// </summary>
        public static unsafe std.yf.iterator* Advance(std.yf.iterator* self, int _Off)
        {
            *(int*)self = *(int*)self + _Off * 4;
            return self;
        }

        /// <summary>
        /// Returns the stored slot address.
        /// </summary>
        public static unsafe hCimage** Dereference(std.yf.const_iterator* self)
        {
            return *(hCimage***)self;
        }

        /// <summary>
        /// The count is a positive constant, so the fallback to 1 never runs and the result is
        /// always 1073741823.
        /// </summary>
        public static unsafe uint MaxSize(std.em* self)
        {
            uint count = 1073741823u;
            uint result;
            if (0u < count)
            {
                result = count;
            }
            else
            {
                result = 1u;
            }
            return result;
        }

        /// <summary>
        /// Always returns 1073741823, because the positive constant skips the fallback.
        /// </summary>
        public static unsafe uint MaxSize(std.pi* self)
        {
            uint count = 1073741823u;
            uint result;
            if (0u < count)
            {
                result = count;
            }
            else
            {
                result = 1u;
            }
            return result;
        }

        /// <summary>
        /// Always returns 268435455, the limit used for 16-byte elements.
        /// </summary>
        public static unsafe uint MaxSize(std.hp* self)
        {
            uint count = 268435455u;
            uint result;
            if (0u < count)
            {
                result = count;
            }
            else
            {
                result = 1u;
            }
            return result;
        }

        /// <summary>
        /// Always returns 1073741823.
        /// </summary>
        public static unsafe uint MaxSize(std.pl* self)
        {
            uint count = 1073741823u;
            uint result;
            if (0u < count)
            {
                result = count;
            }
            else
            {
                result = 1u;
            }
            return result;
        }

        /// <summary>
        /// Moves _Off 4-byte slots forward or back.
        /// </summary>
        public static unsafe std.am.iterator* Advance(std.am.iterator* self, int _Off)
        {
            *(int*)self = *(int*)self + _Off * 4;
            return self;
        }

        /// <summary>
        /// The result is in elements, not bytes: the byte difference is shifted right by 2. For
        /// example, 0x1010 - 0x1000 = 16 gives 4. The arithmetic shift keeps negative distances
        /// negative, so -16 gives -4.
        /// </summary>
        public static unsafe int Distance(std.am.const_iterator* self, std.am.const_iterator* _Right)
        {
            int result = unchecked(*(int*)self - *(int*)_Right >> 2);
            return result;
        }

        /// <summary>
        /// A node's value starts 12 bytes in, after the left, parent and right links at offsets 0,
        /// 4 and 8.
        /// </summary>
        public static unsafe std.zw* NodeValue(std.ze._Node* _Pnode)
        {
            nint result = unchecked((nint)_Pnode + 12);
            return (std.zw*)result;
        }

        /// <summary>
        /// Always returns 89478485, the limit used for 48-byte elements.
        /// </summary>
        public static unsafe uint MaxSize(std.yx* self)
        {
            uint count = 89478485u;
            uint result;
            if (0u < count)
            {
                result = count;
            }
            else
            {
                result = 1u;
            }
            return result;
        }

        /// <summary>
        /// Advances a node iterator to its in-order successor. If the node has a right subtree, it
        /// moves to the leftmost node of that subtree. Otherwise it climbs until it leaves a left
        /// child.
        /// </summary>
        public static unsafe void TreeIncrement(std.yl.const_iterator* self)
        {
            // A node whose flag byte is nonzero is a nil node, and the iterator stays on it.
            if (*IsNilFlag(*(std.ze._Node**)self) != 0)
            {
                return;
            }
            // When the right child is a real node, the successor is the smallest node beneath it.
            if (*IsNilFlag(*RightOf(*(std.ze._Node**)self)) == 0)
            {
                *(std.ze._Node**)self = MinNode(*RightOf(*(std.ze._Node**)self));
            }
            else
            {
                // Climbing: while the current node is its parent's right child, that parent was
                // already visited, so the walk moves up again.
                std.ze._Node* parent;
                while (true)
                {
                    parent = *ParentOf(*(std.ze._Node**)self);
                    // The walk stops at a nil parent or once the current node is a left child;
                    // either way the parent becomes the result.
                    if (*IsNilFlag(parent) != 0 || *(std.ze._Node**)self != *RightOf(parent))
                    {
                        break;
                    }
                    *(std.ze._Node**)self = parent;
                }
                *(std.ze._Node**)self = parent;
            }
        }

        /// <summary>
        /// Stores the slot pointer in the iterator.
        /// </summary>
        public static unsafe std.yf.const_iterator* InitIterator(std.yf.const_iterator* self, hCimage** _Ptr)
        {
            *(hCimage***)self = _Ptr;
            return self;
        }

        /// <summary>
        /// The nil marker is a signed byte at offset 21; any nonzero value marks a nil node.
        /// </summary>
        public static unsafe sbyte* IsNilFlag(std.ze._Node* _Pnode)
        {
            nint result = unchecked((nint)_Pnode + 21);
            return (sbyte*)result;
        }

        /// <summary>
        /// The parent link is at offset 4.
        /// </summary>
        public static unsafe std.ze._Node** ParentOf(std.ze._Node* _Pnode)
        {
            nint result = unchecked((nint)_Pnode + 4);
            return (std.ze._Node**)result;
        }

        /// <summary>
        /// The right link is at offset 8.
        /// </summary>
        public static unsafe std.ze._Node** RightOf(std.ze._Node* _Pnode)
        {
            nint result = unchecked((nint)_Pnode + 8);
            return (std.ze._Node**)result;
        }

        /// <summary>
        /// Follows left links until the next left child is nil, returning the last real node. The
        /// starting node must itself be a real node.
        /// </summary>
        public static unsafe std.ze._Node* MinNode(std.ze._Node* _Pnode)
        {
            while (*IsNilFlag(*LeftOf(_Pnode)) == 0)
            {
                _Pnode = *LeftOf(_Pnode);
            }
            std.ze._Node* result = _Pnode;
            return result;
        }

        /// <summary>
        /// Passes the source range, destination and allocator view on to inm and returns the
        /// position it gives.
        /// </summary>
        public static unsafe hCitemBase** UninitializedCopy(std.am* self, std.am.const_iterator _First, std.am.const_iterator _Last, hCitemBase** _Ptr)
        {
            hCitemBase** result = inm(_First, _Last, _Ptr, (std.em*)self);
            return result;
        }

        /// <summary>
        /// The tag carries no data and only selects the memmove-based CopyScalar overload.
        /// </summary>
        public static unsafe hCitemBase** Copy(hCitemBase** _First, hCitemBase** _Last, hCitemBase** _Dest)
        {
            std._Scalar_ptr_iterator_tag tag = IteratorCategory(_First, _Dest);
            hCitemBase** result = CopyScalar(_First, _Last, _Dest, tag);
            return result;
        }

        /// <summary>
        /// Forwards raw pointers to the overload that dispatches on the iterator tag.
        /// </summary>
        public static unsafe hCitemBase** UninitializedCopy(std.am* self, hCitemBase** _First, hCitemBase** _Last, hCitemBase** _Ptr)
        {
            hCitemBase** result = UninitializedCopy(_First, _Last, _Ptr, (std.em*)self);
            return result;
        }

        /// <summary>
        /// Hands the 136-byte element range to inq.
        /// </summary>
        public static unsafe CValueVarient* UninitializedCopy(std.ey* self, std.ey.const_iterator _First, std.ey.const_iterator _Last, CValueVarient* _Ptr)
        {
            CValueVarient* result = inq(_First, _Last, _Ptr, (std.ex*)self);
            return result;
        }

        /// <summary>
        /// Picks the scalar tag so the empty Destroy overload is chosen: pointer elements need no
        /// teardown.
        /// </summary>
        public static unsafe void Destroy(hCitemBase** _First, hCitemBase** _Last, std.em* _Al)
        {
            std._Scalar_ptr_iterator_tag tag = IteratorCategory(_First, _Last);
            Destroy(_First, _Last, _Al, tag);
        }

        /// <summary>
        /// Dispatches on the scalar tag to the overload that calls iof.
        /// </summary>
        public static unsafe void FillN(hCitemBase** _First, uint _Count, hCitemBase** _Val, std.em* _Al)
        {
            std._Scalar_ptr_iterator_tag tag = IteratorCategory(_First, _First);
            FillN(_First, _Count, _Val, _Al, tag);
        }

        /// <summary>
        /// The tag comes from hed, and the fill itself runs through iog.
        /// </summary>
        public static unsafe void FillN(hCVar** _First, uint _Count, hCVar** _Val, std.en* _Al)
        {
            std._Scalar_ptr_iterator_tag tag = hed(_First, _First);
            FillN(_First, _Count, _Val, _Al, tag);
        }

        /// <summary>
        /// Writes *_Val into every slot from _First up to _Last, rereading _Val on each pass. An
        /// empty range writes nothing.
        /// </summary>
        public static unsafe void Fill(hCitemBase** _First, hCitemBase** _Last, hCitemBase** _Val)
        {
            while (_First != _Last)
            {
                *_First = *_Val;
                _First = (hCitemBase**)((byte*)_First + 4);
            }
        }

        /// <summary>
        /// The tag routes to CopyBackwardScalar, which copies with memmove.
        /// </summary>
        public static unsafe hCitemBase** CopyBackward(hCitemBase** _First, hCitemBase** _Last, hCitemBase** _Dest)
        {
            std._Scalar_ptr_iterator_tag tag = IteratorCategory(_First, _Dest);
            hCitemBase** result = CopyBackwardScalar(_First, _Last, _Dest, tag);
            return result;
        }

        /// <summary>
        /// The byte count _Count * 4 is computed unchecked before calling new.
        /// </summary>
        public static unsafe hCitemBase** AllocateRaw(uint _Count, hCitemBase** __unnamed001)
        {
            void* result = @new(unchecked(_Count * 4u));
            return (hCitemBase**)result;
        }

        /// <summary>
        /// The tag comes from kgo and selects the empty Destroy overload for uint.
        /// </summary>
        public static unsafe void Destroy(uint* _First, uint* _Last, std.pi* _Al)
        {
            std._Scalar_ptr_iterator_tag tag = kgo(_First, _Last);
            Destroy(_First, _Last, _Al, tag);
        }

        /// <summary>
        /// Allocates _Count * 4 bytes; the typed null only picks this overload.
        /// </summary>
        public static unsafe uint* AllocateRaw(uint _Count, uint* __unnamed001)
        {
            void* result = @new(unchecked(_Count * 4u));
            return (uint*)result;
        }

        /// <summary>
        /// Allocates _Count * 16 bytes for hCmessage elements.
        /// </summary>
        public static unsafe hCmessage* AllocateRaw(uint _Count, hCmessage* __unnamed001)
        {
            void* result = @new(unchecked(_Count * 16u));
            return (hCmessage*)result;
        }

        /// <summary>
        /// The tag comes from inw, and destruction is carried out by ini.
        /// </summary>
        public static unsafe void Destroy(hCgroupItemDescriptor** _First, hCgroupItemDescriptor** _Last, std.pl* _Al)
        {
            std._Scalar_ptr_iterator_tag tag = inw(_First, _Last);
            ini(_First, _Last, _Al, tag);
        }

        /// <summary>
        /// Allocates _Count * 4 bytes for pointer slots.
        /// </summary>
        public static unsafe hCgroupItemDescriptor** AllocateRaw(uint _Count, hCgroupItemDescriptor** __unnamed001)
        {
            void* result = @new(unchecked(_Count * 4u));
            return (hCgroupItemDescriptor**)result;
        }

        /// <summary>
        /// Allocates _Count * 48 bytes for gridGroupDesc elements.
        /// </summary>
        public static unsafe gridGroupDesc* AllocateRaw(uint _Count, gridGroupDesc* __unnamed001)
        {
            void* result = @new(unchecked(_Count * 48u));
            return (gridGroupDesc*)result;
        }

        /// <summary>
        /// Returns an empty tag used only for overload selection.
        /// </summary>
        public static unsafe std._Scalar_ptr_iterator_tag IteratorCategory(hCitemBase** __unnamed000, hCitemBase** __unnamed001)
        {
            return default(std._Scalar_ptr_iterator_tag);
        }

        /// <summary>
        /// Copies the elements between _First and _Last in one memmove, so overlapping ranges are
        /// handled. It returns the slot just past the last one written: with 3 elements it moves 12
        /// bytes and returns _Dest + 3.
        /// </summary>
        public static unsafe hCitemBase** CopyScalar(hCitemBase** _First, hCitemBase** _Last, hCitemBase** _Dest, std._Scalar_ptr_iterator_tag __unnamed003)
        {
            // The element count is the byte span shifted right by 2 for 4-byte slots.
            int count = unchecked((int)((byte*)_Last - (byte*)_First >> 2));
            // memmove returns its destination, so adding count * 4 bytes gives the end of the
            // written range.
            nint result = unchecked((nint)memmove((void*)_Dest, (void*)_First, (uint)(count * 4)) + count * 4);
            return (hCitemBase**)result;
        }

        /// <summary>
        /// Chooses the scalar tag and hands the copy to ioc.
        /// </summary>
        public static unsafe hCitemBase** UninitializedCopy(hCitemBase** _First, hCitemBase** _Last, hCitemBase** _Dest, std.em* _Al)
        {
            std._Scalar_ptr_iterator_tag tag = IteratorCategory(_First, _Dest);
            hCitemBase** result = ioc(_First, _Last, _Dest, _Al, tag);
            return result;
        }

        /// <summary>
        /// Has an empty body: the scalar tag marks pointer elements that need no per-element
        /// teardown.
        /// </summary>
        public static unsafe void Destroy(hCitemBase** _First, hCitemBase** _Last, std.em* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
        {
        }

        /// <summary>
        /// Forwards to iof; the allocator and tag parameters only chose this overload.
        /// </summary>
        public static unsafe void FillN(hCitemBase** _First, uint _Count, hCitemBase** _Val, std.em* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004)
        {
            iof(_First, _Count, _Val);
        }

        /// <summary>
        /// Forwards to iog; the allocator and tag are not used.
        /// </summary>
        public static unsafe void FillN(hCVar** _First, uint _Count, hCVar** _Val, std.en* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004)
        {
            iog(_First, _Count, _Val);
        }

        /// <summary>
        /// _Dest is the end of the target range. The block is written into the count slots just
        /// before it, and its start is returned: 2 elements with _Dest at 0x1010 land at 0x1008.
        /// </summary>
        public static unsafe hCitemBase** CopyBackwardScalar(hCitemBase** _First, hCitemBase** _Last, hCitemBase** _Dest, std._Scalar_ptr_iterator_tag __unnamed003)
        {
            // The element count is the byte span >> 2.
            int count = unchecked((int)((byte*)_Last - (byte*)_First >> 2));
            // memmove returns the destination address, which is the start of the copied block.
            void* result = memmove((void*)((byte*)_Dest - count * 4), (void*)_First, (uint)(count * 4));
            return (hCitemBase**)result;
        }

        /// <summary>
        /// Has an empty body: plain uint elements need no teardown.
        /// </summary>
        public static unsafe void Destroy(uint* _First, uint* _Last, std.pi* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
        {
        }

        /// <summary>
        /// Returns the non-scalar tag, which selects per-element destruction.
        /// </summary>
        public static unsafe std._Nonscalar_ptr_iterator_tag IteratorCategory(hCmessage** __unnamed000, hCmessage** __unnamed001)
        {
            return default(std._Nonscalar_ptr_iterator_tag);
        }

        /// <summary>
        /// Calls iny on every 16-byte element from _First up to _Last; an empty range does nothing.
        /// </summary>
        public static unsafe void Destroy(hCmessage* _First, hCmessage* _Last, std.hp* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
        {
            while (_First != _Last)
            {
                // Each element is handed to iny together with the allocator view.
                iny(_Al, _First);
                // Steps exactly one 16-byte hCmessage, so the loop reaches _Last only when the
                // range length is a multiple of 16.
                _First = (hCmessage*)((byte*)_First + 16);
            }
        }
}
