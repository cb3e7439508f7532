/*
 * Provides low-level helpers over native containers, reached by fixed byte offsets: a balanced
 * tree and many contiguous element vectors. In each vector, offset 4 holds the first-element
 * pointer and offset 8 the one-past-last pointer, and assignment also reads the end-of-capacity
 * pointer at offset 12. Size, begin, end and iterator stepping come from these pointers and each
 * element type's byte stride. Assignment compares source size with target size and capacity to
 * choose one of four paths: clear, overwrite and trim, overwrite and extend, or free and
 * reallocate. Destruct and Clear both call the vector's Tidy, and the conditional-owner helpers
 * forward to a conditional stored 12 bytes into the owner.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module
{
	/// <summary>
	/// Empties the tree in two phases. First every node reachable from the current root is erased.
	/// Then the root, leftmost and rightmost links are all pointed back at the node pointer stored
	/// at offset 4, and the element count at offset 8 is set to 0. Having all three links share
	/// that one pointer is the empty-tree state.
	/// </summary>
	public static unsafe void TreeClear(std.Tree* tree)
	{
		// Erasing has to read the old root before the next line overwrites it; with the steps
		// reversed, the erase would start from the reset pointer and the old nodes would never be
		// visited.
		TreeErase(tree, *(void**)TreeRoot(tree));
		*(void**)TreeRoot(tree) = *(void**)((byte*)tree + 4);
		*(int*)((byte*)tree + 8) = 0;
		*(void**)TreeLeftmost(tree) = *(void**)((byte*)tree + 4);
		*(void**)TreeRightmost(tree) = *(void**)((byte*)tree + 4);
	}

	/// <summary>
	/// Steps by treating the mutable iterator as a const iterator and reusing const stepping, so
	/// both iterator kinds must begin with the same node pointer. The same iterator is returned so
	/// calls can be chained like a prefix increment.
	/// </summary>
	public static unsafe std.Tree.iterator* TreeIteratorIncrement(std.Tree.iterator* iterator)
	{
		TreeConstIteratorIncrement((std.Tree.const_iterator*)iterator);
		return iterator;
	}

	/// <summary>
	/// Two iterators are equal when their first pointer-sized field, the current node, is the same
	/// address; nothing else in the iterator is compared.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool TreeIteratorEquals(std.Tree.const_iterator* iterator, std.Tree.const_iterator* _Right)
	{
		return *(void**)iterator == *(void**)_Right;
	}

	/// <summary>
	/// Defined as the negation of the equality test, so the two can never disagree.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool TreeIteratorNotEquals(std.Tree.const_iterator* iterator, std.Tree.const_iterator* _Right)
	{
		return !TreeIteratorEquals(iterator, _Right);
	}

	/// <summary>
	/// Destruction is just Tidy, the same call Clear makes, so a destroyed vector and a cleared one
	/// end in whatever state Tidy leaves.
	/// </summary>
	public static unsafe void ValueVariantVectorDestruct(std.ValueVariantVector* vector)
	{
		ValueVariantVectorTidy(vector);
	}

	/// <summary>
	/// Copy-assigns one vector of 136-byte elements into another and returns the target for
	/// chaining. Existing target elements are reused by assignment where possible, and new ones are
	/// constructed only past the current last element. Example with target size 3 and capacity 5: a
	/// source of size 2 overwrites 2 and destroys 1; a source of size 4 overwrites 3 and constructs
	/// 1; a source of size 7 frees the buffer and allocates for 7.
	/// </summary>
	[SpecialName]
	public static unsafe std.ValueVariantVector* ValueVariantVectorAssign(std.ValueVariantVector* target, std.ValueVariantVector* _Right)
	{
		// Self-assignment is skipped, because the clear and reallocate paths would destroy the
		// source elements before copying them.
		if (target != _Right)
		{
			// These are pointers to the target's own first, last and end fields, so writing
			// through them updates the target in place.
			CValueVarient** targetFirst = (CValueVarient**)((byte*)target + 4);
			CValueVarient** targetLast = (CValueVarient**)((byte*)target + 8);
			CValueVarient** targetEnd = (CValueVarient**)((byte*)target + 12);
			// Only the source's first and last pointers are read; its capacity does not matter,
			// because only live elements are copied.
			CValueVarient* sourceFirst = *(CValueVarient**)((byte*)_Right + 4);
			CValueVarient* sourceLast = *(CValueVarient**)((byte*)_Right + 8);
			// An empty source clears the target through Tidy rather than destroying the elements
			// one range at a time.
			if (ValueVariantVectorSize(_Right) == 0u)
			{
				ValueVariantVectorClear(target);
			}
			else if (ValueVariantVectorSize(_Right) <= ValueVariantVectorSize(target))
			{
				// The source fits inside the target's live elements. Copy-assign returns the
				// position after the last written element, and everything from there up to the old
				// last is destroyed. Example: with 3 live elements and a 2-element source, copyEnd
				// is first + 272 bytes and the third element is destroyed.
				CValueVarient* copyEnd = ValueVariantCopy(sourceFirst, sourceLast, *targetFirst);
				ValueVariantVectorDestroyRange(target, copyEnd, *targetLast);
				*targetLast = (CValueVarient*)((byte*)*targetFirst + (int)ValueVariantVectorSize(_Right) * 136);
			}
			else if (ValueVariantVectorSize(_Right) <= ValueVariantVectorCapacity(target))
			{
				// Capacity is enough but the target has fewer live elements than the source.
				// sourceMiddle splits the source at the target's current size: with target size 3
				// it is sourceFirst + 408 bytes. The first part is assigned over live elements,
				// and the rest is constructed into raw space starting at the old last.
				CValueVarient* sourceMiddle = (CValueVarient*)((byte*)sourceFirst + (int)(ValueVariantVectorSize(target) * 136u));
				ValueVariantCopy(sourceFirst, sourceMiddle, *targetFirst);
				*targetLast = ValueVariantVectorCopyConstruct(target, sourceMiddle, sourceLast, *targetLast);
			}
			else
			{
				// Capacity is too small. A target that never allocated (null first) has nothing to
				// destroy or free, so that work is skipped.
				if (*targetFirst != null)
				{
					ValueVariantVectorDestroyRange(target, *targetFirst, *targetLast);
					// The element count passed to deallocate is the capacity, not the size: (end -
					// first) / 136. For example, 680 bytes of storage releases 5 slots.
					ValueVariantVectorDeallocate((std.ValueVariantVectorStorage*)target, *targetFirst, (uint)(((byte*)*targetEnd - (byte*)*targetFirst) / 136));
				}
				// Last is set only when allocation succeeds; on success the whole source is
				// copy-constructed from the new first pointer.
				if (ValueVariantVectorAllocate(target, ValueVariantVectorSize(_Right)))
				{
					*targetLast = ValueVariantVectorCopyConstruct(target, sourceFirst, sourceLast, *targetFirst);
				}
			}
		}
		return target;
	}

	/// <summary>
	/// Derives the element count from the pointer span instead of keeping a stored count.
	/// </summary>
	public static unsafe uint ValueVariantVectorSize(std.ValueVariantVector* vector)
	{
		byte* first = *(byte**)((byte*)vector + 4);
		// A null first pointer means no storage was ever allocated, so the size is 0 without
		// reading last.
		if (first == null)
		{
			return 0u;
		}
		// The byte distance is divided by the 136-byte stride; for example, a 408-byte span gives
		// 3 elements.
		return (uint)((*(byte**)((byte*)vector + 8) - first) / 136);
	}

	/// <summary>
	/// Clearing is done by Tidy, the same call used for destruction.
	/// </summary>
	public static unsafe void ValueVariantVectorClear(std.ValueVariantVector* vector)
	{
		ValueVariantVectorTidy(vector);
	}

	/// <summary>
	/// Destruction delegates to Tidy, shared with EntryVectorClear.
	/// </summary>
	public static unsafe void EntryVectorDestruct(std.EntryVector* vector)
	{
		EntryVectorTidy(vector);
	}

	/// <summary>
	/// Same four-way assignment as the variant vector, using 104-byte entries. Example: assigning 2
	/// entries into a target holding 4 overwrites 2, destroys 2, and sets last to first + 208
	/// bytes.
	/// </summary>
	[SpecialName]
	public static unsafe std.EntryVector* EntryVectorAssign(std.EntryVector* target, std.EntryVector* _Right)
	{
		if (target != _Right)
		{
			aCentry** targetFirst = (aCentry**)((byte*)target + 4);
			aCentry** targetLast = (aCentry**)((byte*)target + 8);
			aCentry** targetEnd = (aCentry**)((byte*)target + 12);
			aCentry* sourceFirst = *(aCentry**)((byte*)_Right + 4);
			aCentry* sourceLast = *(aCentry**)((byte*)_Right + 8);
			if (EntryVectorSize(_Right) == 0u)
			{
				EntryVectorClear(target);
			}
			else if (EntryVectorSize(_Right) <= EntryVectorSize(target))
			{
				// copyEnd marks the end of the overwritten entries, and the surplus old entries
				// after it are destroyed.
				aCentry* copyEnd = EntryCopy(sourceFirst, sourceLast, *targetFirst);
				EntryVectorDestroyRange(target, copyEnd, *targetLast);
				*targetLast = (aCentry*)((byte*)*targetFirst + (int)EntryVectorSize(_Right) * 104);
			}
			else if (EntryVectorSize(_Right) <= EntryVectorCapacity(target))
			{
				// With target size 3, the source is split 312 bytes in; the first three entries
				// are assigned and the remainder is constructed past the old last.
				aCentry* sourceMiddle = (aCentry*)((byte*)sourceFirst + (int)(EntryVectorSize(target) * 104u));
				EntryCopy(sourceFirst, sourceMiddle, *targetFirst);
				*targetLast = EntryVectorCopyConstruct(target, sourceMiddle, sourceLast, *targetLast);
			}
			else
			{
				if (*targetFirst != null)
				{
					EntryVectorDestroyRange(target, *targetFirst, *targetLast);
					// Frees the full capacity, (end - first) / 104 entries, before allocating the
					// larger buffer.
					EntryVectorDeallocate((std.EntryVectorStorage*)target, *targetFirst, (uint)(((byte*)*targetEnd - (byte*)*targetFirst) / 104));
				}
				// Allocation is sized to the source's count, so after this path the capacity
				// equals the new size.
				if (EntryVectorAllocate(target, EntryVectorSize(_Right)))
				{
					*targetLast = EntryVectorCopyConstruct(target, sourceFirst, sourceLast, *targetFirst);
				}
			}
		}
		return target;
	}

	/// <summary>
	/// Clearing shares Tidy with destruction.
	/// </summary>
	public static unsafe void EntryVectorClear(std.EntryVector* vector)
	{
		EntryVectorTidy(vector);
	}

	/// <summary>
	/// Destruction delegates to Tidy, shared with ReferenceVectorClear.
	/// </summary>
	public static unsafe void ReferenceVectorDestruct(std.ReferenceVector* vector)
	{
		ReferenceVectorTidy(vector);
	}

	/// <summary>
	/// Same four-way assignment with 176-byte elements. Example: target size 1, capacity 4, source
	/// size 3: one element is assigned, two are constructed, and last ends up at first + 528 bytes.
	/// </summary>
	[SpecialName]
	public static unsafe std.ReferenceVector* ReferenceVectorAssign(std.ReferenceVector* target, std.ReferenceVector* _Right)
	{
		if (target != _Right)
		{
			aCreference** targetFirst = (aCreference**)((byte*)target + 4);
			aCreference** targetLast = (aCreference**)((byte*)target + 8);
			aCreference** targetEnd = (aCreference**)((byte*)target + 12);
			aCreference* sourceFirst = *(aCreference**)((byte*)_Right + 4);
			aCreference* sourceLast = *(aCreference**)((byte*)_Right + 8);
			if (ReferenceVectorSize(_Right) == 0u)
			{
				ReferenceVectorClear(target);
			}
			else if (ReferenceVectorSize(_Right) <= ReferenceVectorSize(target))
			{
				// Overwrites the leading elements, then destroys the old ones that the shorter
				// source no longer covers.
				aCreference* copyEnd = ReferenceCopy(sourceFirst, sourceLast, *targetFirst);
				ReferenceVectorDestroyRange(target, copyEnd, *targetLast);
				*targetLast = (aCreference*)((byte*)*targetFirst + (int)ReferenceVectorSize(_Right) * 176);
			}
			else if (ReferenceVectorSize(_Right) <= ReferenceVectorCapacity(target))
			{
				// sourceMiddle is the source element whose index equals the target's current size;
				// target size 2 puts it 352 bytes in.
				aCreference* sourceMiddle = (aCreference*)((byte*)sourceFirst + (int)(ReferenceVectorSize(target) * 176u));
				ReferenceCopy(sourceFirst, sourceMiddle, *targetFirst);
				*targetLast = ReferenceVectorCopyConstruct(target, sourceMiddle, sourceLast, *targetLast);
			}
			else
			{
				if (*targetFirst != null)
				{
					ReferenceVectorDestroyRange(target, *targetFirst, *targetLast);
					// Capacity in elements is (end - first) / 176; all of it is released before
					// reallocation.
					ReferenceVectorDeallocate((std.ReferenceVectorStorage*)target, *targetFirst, (uint)(((byte*)*targetEnd - (byte*)*targetFirst) / 176));
				}
				if (ReferenceVectorAllocate(target, ReferenceVectorSize(_Right)))
				{
					*targetLast = ReferenceVectorCopyConstruct(target, sourceFirst, sourceLast, *targetFirst);
				}
			}
		}
		return target;
	}

	/// <summary>
	/// Builds a mutable iterator at the first element (offset 4). It fills the caller-supplied
	/// result and returns it.
	/// </summary>
	public static unsafe std.ReferenceVector.iterator* ReferenceVectorBegin(std.ReferenceVector* vector, std.ReferenceVector.iterator* result)
	{
		ReferenceIteratorInit(result, *(aCreference**)((byte*)vector + 4));
		return result;
	}

	/// <summary>
	/// Const overload of begin. It reads the same offset-4 pointer but initialises a const
	/// iterator.
	/// </summary>
	public static unsafe std.ReferenceVector.const_iterator* ReferenceVectorBegin(std.ReferenceVector* vector, std.ReferenceVector.const_iterator* result)
	{
		ReferenceConstIteratorInit(result, *(aCreference**)((byte*)vector + 4));
		return result;
	}

	/// <summary>
	/// Builds the end iterator from the one-past-last pointer at offset 8, so it must never be
	/// dereferenced.
	/// </summary>
	public static unsafe std.ReferenceVector.iterator* ReferenceVectorEnd(std.ReferenceVector* vector, std.ReferenceVector.iterator* result)
	{
		ReferenceIteratorInit(result, *(aCreference**)((byte*)vector + 8));
		return result;
	}

	/// <summary>
	/// Const overload of end, again from offset 8.
	/// </summary>
	public static unsafe std.ReferenceVector.const_iterator* ReferenceVectorEnd(std.ReferenceVector* vector, std.ReferenceVector.const_iterator* result)
	{
		ReferenceConstIteratorInit(result, *(aCreference**)((byte*)vector + 8));
		return result;
	}

	/// <summary>
	/// Clearing shares Tidy with destruction.
	/// </summary>
	public static unsafe void ReferenceVectorClear(std.ReferenceVector* vector)
	{
		ReferenceVectorTidy(vector);
	}

	/// <summary>
	/// Returns the element address held in the iterator as is, without bounds checking.
	/// </summary>
	public static unsafe aCreference* ReferenceConstIteratorDeref(std.ReferenceVector.const_iterator* iterator)
	{
		return *(aCreference**)iterator;
	}

	/// <summary>
	/// Advances by the 176-byte element stride, so the iterator must point into a buffer of these
	/// elements.
	/// </summary>
	public static unsafe std.ReferenceVector.const_iterator* ReferenceConstIteratorIncrement(std.ReferenceVector.const_iterator* iterator)
	{
		*(byte**)iterator = *(byte**)iterator + 176;
		return iterator;
	}

	/// <summary>
	/// Orders iterators by raw address, which is meaningful only when both point into the same
	/// vector's buffer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool ReferenceConstIteratorLess(std.ReferenceVector.const_iterator* iterator, std.ReferenceVector.const_iterator* _Right)
	{
		return *(byte**)iterator < *(byte**)_Right;
	}

	/// <summary>
	/// The mutable dereference gets the element through the iterator's target accessor rather than
	/// reading the field directly as the const version does.
	/// </summary>
	public static unsafe aCreference* ReferenceIteratorDeref(std.ReferenceVector.iterator* iterator)
	{
		return ReferenceIteratorTarget(iterator);
	}

	/// <summary>
	/// Destruction delegates to Tidy, shared with ExpressElementVectorClear.
	/// </summary>
	public static unsafe void ExpressElementVectorDestruct(std.ExpressElementVector* vector)
	{
		ExpressElementVectorTidy(vector);
	}

	/// <summary>
	/// Same four-way assignment with 344-byte elements. Example: target size 2, capacity 2, source
	/// size 3: capacity is too small, so 2 slots (688 bytes) are freed and 3 are allocated.
	/// </summary>
	[SpecialName]
	public static unsafe std.ExpressElementVector* ExpressElementVectorAssign(std.ExpressElementVector* target, std.ExpressElementVector* _Right)
	{
		if (target != _Right)
		{
			aCexpressElement** targetFirst = (aCexpressElement**)((byte*)target + 4);
			aCexpressElement** targetLast = (aCexpressElement**)((byte*)target + 8);
			aCexpressElement** targetEnd = (aCexpressElement**)((byte*)target + 12);
			aCexpressElement* sourceFirst = *(aCexpressElement**)((byte*)_Right + 4);
			aCexpressElement* sourceLast = *(aCexpressElement**)((byte*)_Right + 8);
			if (ExpressElementVectorSize(_Right) == 0u)
			{
				ExpressElementVectorClear(target);
			}
			else if (ExpressElementVectorSize(_Right) <= ExpressElementVectorSize(target))
			{
				aCexpressElement* copyEnd = ExpressElementCopy(sourceFirst, sourceLast, *targetFirst);
				ExpressElementVectorDestroyRange(target, copyEnd, *targetLast);
				*targetLast = (aCexpressElement*)((byte*)*targetFirst + (int)ExpressElementVectorSize(_Right) * 344);
			}
			else if (ExpressElementVectorSize(_Right) <= ExpressElementVectorCapacity(target))
			{
				// Target size 1 splits the source 344 bytes in: one element is assigned and the
				// rest are constructed past the old last.
				aCexpressElement* sourceMiddle = (aCexpressElement*)((byte*)sourceFirst + (int)(ExpressElementVectorSize(target) * 344u));
				ExpressElementCopy(sourceFirst, sourceMiddle, *targetFirst);
				*targetLast = ExpressElementVectorCopyConstruct(target, sourceMiddle, sourceLast, *targetLast);
			}
			else
			{
				if (*targetFirst != null)
				{
					ExpressElementVectorDestroyRange(target, *targetFirst, *targetLast);
					// Releases (end - first) / 344 slots, the whole capacity, before allocating
					// for the source size.
					ExpressElementVectorDeallocate((std.ExpressElementVectorStorage*)target, *targetFirst, (uint)(((byte*)*targetEnd - (byte*)*targetFirst) / 344));
				}
				if (ExpressElementVectorAllocate(target, ExpressElementVectorSize(_Right)))
				{
					*targetLast = ExpressElementVectorCopyConstruct(target, sourceFirst, sourceLast, *targetFirst);
				}
			}
		}
		return target;
	}

	/// <summary>
	/// Begin and end both build iterators through the same initialiser, from offsets 4 and 8
	/// respectively.
	/// </summary>
	public static unsafe std.ExpressElementVector.iterator* ExpressElementVectorBegin(std.ExpressElementVector* vector, std.ExpressElementVector.iterator* result)
	{
		ExpressElementIteratorInit(result, *(aCexpressElement**)((byte*)vector + 4));
		return result;
	}

	public static unsafe std.ExpressElementVector.iterator* ExpressElementVectorEnd(std.ExpressElementVector* vector, std.ExpressElementVector.iterator* result)
	{
		ExpressElementIteratorInit(result, *(aCexpressElement**)((byte*)vector + 8));
		return result;
	}

	/// <summary>
	/// Clearing shares Tidy with destruction.
	/// </summary>
	public static unsafe void ExpressElementVectorClear(std.ExpressElementVector* vector)
	{
		ExpressElementVectorTidy(vector);
	}

	/// <summary>
	/// Mutable dereference reinterprets the iterator as a const iterator and reuses its
	/// dereference, so the two layouts must match.
	/// </summary>
	public static unsafe aCexpressElement* ExpressElementIteratorDeref(std.ExpressElementVector.iterator* iterator)
	{
		return ExpressElementConstIteratorDeref((std.ExpressElementVector.const_iterator*)iterator);
	}

	/// <summary>
	/// Arrow access yields the same element pointer as dereference.
	/// </summary>
	public static unsafe aCexpressElement* ExpressElementIteratorArrow(std.ExpressElementVector.iterator* iterator)
	{
		return ExpressElementIteratorDeref(iterator);
	}

	/// <summary>
	/// Steps one 344-byte element forward; there is no check against end.
	/// </summary>
	public static unsafe std.ExpressElementVector.iterator* ExpressElementIteratorIncrement(std.ExpressElementVector.iterator* iterator)
	{
		*(byte**)iterator = *(byte**)iterator + 344;
		return iterator;
	}

	/// <summary>
	/// Inequality is the negation of the const-iterator equality test.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool ExpressElementConstIteratorNotEquals(std.ExpressElementVector.const_iterator* iterator, std.ExpressElementVector.const_iterator* _Right)
	{
		return !ExpressElementConstIteratorEquals(iterator, _Right);
	}

	/// <summary>
	/// Raw address comparison, valid only within one buffer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool ExpressElementConstIteratorLess(std.ExpressElementVector.const_iterator* iterator, std.ExpressElementVector.const_iterator* _Right)
	{
		return *(byte**)iterator < *(byte**)_Right;
	}

	public static unsafe void ExpressDestVectorDestruct(std.ExpressDestVector* vector)
	{
		ExpressDestVectorTidy(vector);
	}

	/// <summary>
	/// Same four-way assignment with 32-byte elements. Example: target size 4, source size 1: one
	/// element is assigned, three are destroyed, and last becomes first + 32 bytes.
	/// </summary>
	[SpecialName]
	public static unsafe std.ExpressDestVector* ExpressDestVectorAssign(std.ExpressDestVector* target, std.ExpressDestVector* _Right)
	{
		if (target != _Right)
		{
			aCgenericConditional.aCexpressDest** targetFirst = (aCgenericConditional.aCexpressDest**)((byte*)target + 4);
			aCgenericConditional.aCexpressDest** targetLast = (aCgenericConditional.aCexpressDest**)((byte*)target + 8);
			aCgenericConditional.aCexpressDest** targetEnd = (aCgenericConditional.aCexpressDest**)((byte*)target + 12);
			aCgenericConditional.aCexpressDest* sourceFirst = *(aCgenericConditional.aCexpressDest**)((byte*)_Right + 4);
			aCgenericConditional.aCexpressDest* sourceLast = *(aCgenericConditional.aCexpressDest**)((byte*)_Right + 8);
			if (ExpressDestVectorSize(_Right) == 0u)
			{
				ExpressDestVectorClear(target);
			}
			else if (ExpressDestVectorSize(_Right) <= ExpressDestVectorSize(target))
			{
				aCgenericConditional.aCexpressDest* copyEnd = ExpressDestCopy(sourceFirst, sourceLast, *targetFirst);
				ExpressDestVectorDestroyRange(target, copyEnd, *targetLast);
				*targetLast = (aCgenericConditional.aCexpressDest*)((byte*)*targetFirst + (int)ExpressDestVectorSize(_Right) * 32);
			}
			else if (ExpressDestVectorSize(_Right) <= ExpressDestVectorCapacity(target))
			{
				// With target size 2, the source is split 64 bytes in.
				aCgenericConditional.aCexpressDest* sourceMiddle = (aCgenericConditional.aCexpressDest*)((byte*)sourceFirst + (int)(ExpressDestVectorSize(target) * 32u));
				ExpressDestCopy(sourceFirst, sourceMiddle, *targetFirst);
				*targetLast = ExpressDestVectorCopyConstruct(target, sourceMiddle, sourceLast, *targetLast);
			}
			else
			{
				if (*targetFirst != null)
				{
					ExpressDestVectorDestroyRange(target, *targetFirst, *targetLast);
					// Because the stride is 32, shifting the byte span right by 5 gives the
					// capacity in elements; 160 bytes gives 5.
					ExpressDestVectorDeallocate((std.ExpressDestVectorStorage*)target, *targetFirst, (uint)(((byte*)*targetEnd - (byte*)*targetFirst) >> 5));
				}
				if (ExpressDestVectorAllocate(target, ExpressDestVectorSize(_Right)))
				{
					*targetLast = ExpressDestVectorCopyConstruct(target, sourceFirst, sourceLast, *targetFirst);
				}
			}
		}
		return target;
	}

	/// <summary>
	/// Begin from offset 4 and end from offset 8, both built by the shared iterator initialiser.
	/// </summary>
	public static unsafe std.ExpressDestVector.iterator* ExpressDestVectorBegin(std.ExpressDestVector* vector, std.ExpressDestVector.iterator* result)
	{
		ExpressDestIteratorInit(result, *(aCgenericConditional.aCexpressDest**)((byte*)vector + 4));
		return result;
	}

	public static unsafe std.ExpressDestVector.iterator* ExpressDestVectorEnd(std.ExpressDestVector* vector, std.ExpressDestVector.iterator* result)
	{
		ExpressDestIteratorInit(result, *(aCgenericConditional.aCexpressDest**)((byte*)vector + 8));
		return result;
	}

	/// <summary>
	/// Clearing shares Tidy with destruction.
	/// </summary>
	public static unsafe void ExpressDestVectorClear(std.ExpressDestVector* vector)
	{
		ExpressDestVectorTidy(vector);
	}

	/// <summary>
	/// Dereference goes through the iterator's target accessor.
	/// </summary>
	public static unsafe aCgenericConditional.aCexpressDest* ExpressDestIteratorDeref(std.ExpressDestVector.iterator* iterator)
	{
		return ExpressDestIteratorTarget(iterator);
	}

	/// <summary>
	/// Address order, comparable only within one vector's buffer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool ExpressDestConstIteratorLess(std.ExpressDestVector.const_iterator* iterator, std.ExpressDestVector.const_iterator* _Right)
	{
		return *(byte**)iterator < *(byte**)_Right;
	}

	/// <summary>
	/// Destruction delegates to Tidy, shared with GenericConditionalVectorClear.
	/// </summary>
	public static unsafe void GenericConditionalVectorDestruct(std.GenericConditionalVector* vector)
	{
		GenericConditionalVectorTidy(vector);
	}

	/// <summary>
	/// Begin reads the first pointer at offset 4; the matching end reads offset 8.
	/// </summary>
	public static unsafe std.GenericConditionalVector.iterator* GenericConditionalVectorBegin(std.GenericConditionalVector* vector, std.GenericConditionalVector.iterator* result)
	{
		GenericConditionalIteratorInit(result, *(aCgenericConditional**)((byte*)vector + 4));
		return result;
	}

	public static unsafe std.GenericConditionalVector.iterator* GenericConditionalVectorEnd(std.GenericConditionalVector* vector, std.GenericConditionalVector.iterator* result)
	{
		GenericConditionalIteratorInit(result, *(aCgenericConditional**)((byte*)vector + 8));
		return result;
	}

	/// <summary>
	/// Clearing shares Tidy with destruction.
	/// </summary>
	public static unsafe void GenericConditionalVectorClear(std.GenericConditionalVector* vector)
	{
		GenericConditionalVectorTidy(vector);
	}

	/// <summary>
	/// Dereference goes through the iterator's target accessor.
	/// </summary>
	public static unsafe aCgenericConditional* GenericConditionalIteratorDeref(std.GenericConditionalVector.iterator* iterator)
	{
		return GenericConditionalIteratorTarget(iterator);
	}

	/// <summary>
	/// Address order, comparable only within one buffer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool GenericConditionalConstIteratorLess(std.GenericConditionalVector.const_iterator* iterator, std.GenericConditionalVector.const_iterator* _Right)
	{
		return *(byte**)iterator < *(byte**)_Right;
	}

	/// <summary>
	/// Destruct and Clear for this vector both call Tidy, so they have identical effect.
	/// </summary>
	public static unsafe void AuxiliaryVectorADestruct(std.AuxiliaryVectorA* vector)
	{
		AuxiliaryVectorATidy(vector);
	}

	public static unsafe void AuxiliaryVectorAClear(std.AuxiliaryVectorA* vector)
	{
		AuxiliaryVectorATidy(vector);
	}

	/// <summary>
	/// Destruction delegates to Tidy, shared with EnumDescVectorClear.
	/// </summary>
	public static unsafe void EnumDescVectorDestruct(std.EnumDescVector* vector)
	{
		EnumDescVectorTidy(vector);
	}

	/// <summary>
	/// Begin from offset 4 and end from offset 8, through the shared initialiser.
	/// </summary>
	public static unsafe std.EnumDescVector.iterator* EnumDescVectorBegin(std.EnumDescVector* vector, std.EnumDescVector.iterator* result)
	{
		EnumDescIteratorInit(result, *(aCenumDesc**)((byte*)vector + 4));
		return result;
	}

	public static unsafe std.EnumDescVector.iterator* EnumDescVectorEnd(std.EnumDescVector* vector, std.EnumDescVector.iterator* result)
	{
		EnumDescIteratorInit(result, *(aCenumDesc**)((byte*)vector + 8));
		return result;
	}

	public static unsafe void EnumDescVectorClear(std.EnumDescVector* vector)
	{
		EnumDescVectorTidy(vector);
	}

	/// <summary>
	/// Dereference goes through the iterator's target accessor.
	/// </summary>
	public static unsafe aCenumDesc* EnumDescIteratorDeref(std.EnumDescVector.iterator* iterator)
	{
		return EnumDescIteratorTarget(iterator);
	}

	/// <summary>
	/// Address order, comparable only within one buffer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool EnumDescConstIteratorLess(std.EnumDescVector.const_iterator* iterator, std.EnumDescVector.const_iterator* _Right)
	{
		return *(byte**)iterator < *(byte**)_Right;
	}

	/// <summary>
	/// Destruction delegates to Tidy, shared with MemberElementVectorClear.
	/// </summary>
	public static unsafe void MemberElementVectorDestruct(std.MemberElementVector* vector)
	{
		MemberElementVectorTidy(vector);
	}

	/// <summary>
	/// Begin from offset 4 and end from offset 8.
	/// </summary>
	public static unsafe std.MemberElementVector.iterator* MemberElementVectorBegin(std.MemberElementVector* vector, std.MemberElementVector.iterator* result)
	{
		MemberElementIteratorInit(result, *(aCmemberElement**)((byte*)vector + 4));
		return result;
	}

	public static unsafe std.MemberElementVector.iterator* MemberElementVectorEnd(std.MemberElementVector* vector, std.MemberElementVector.iterator* result)
	{
		MemberElementIteratorInit(result, *(aCmemberElement**)((byte*)vector + 8));
		return result;
	}

	public static unsafe void MemberElementVectorClear(std.MemberElementVector* vector)
	{
		MemberElementVectorTidy(vector);
	}

	/// <summary>
	/// Reuses the const dereference by reinterpreting the iterator, which depends on the two
	/// iterator layouts matching.
	/// </summary>
	public static unsafe aCmemberElement* MemberElementIteratorDeref(std.MemberElementVector.iterator* iterator)
	{
		return MemberElementConstIteratorDeref((std.MemberElementVector.const_iterator*)iterator);
	}

	/// <summary>
	/// Arrow access returns the same pointer as dereference.
	/// </summary>
	public static unsafe aCmemberElement* MemberElementIteratorArrow(std.MemberElementVector.iterator* iterator)
	{
		return MemberElementIteratorDeref(iterator);
	}

	/// <summary>
	/// Steps one 328-byte element forward with no end check.
	/// </summary>
	public static unsafe std.MemberElementVector.iterator* MemberElementIteratorIncrement(std.MemberElementVector.iterator* iterator)
	{
		*(byte**)iterator = *(byte**)iterator + 328;
		return iterator;
	}

	/// <summary>
	/// Negation of the const-iterator equality test.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool MemberElementConstIteratorNotEquals(std.MemberElementVector.const_iterator* iterator, std.MemberElementVector.const_iterator* _Right)
	{
		return !MemberElementConstIteratorEquals(iterator, _Right);
	}

	/// <summary>
	/// Address order, comparable only within one buffer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool MemberElementConstIteratorLess(std.MemberElementVector.const_iterator* iterator, std.MemberElementVector.const_iterator* _Right)
	{
		return *(byte**)iterator < *(byte**)_Right;
	}

	/// <summary>
	/// Destruction delegates to Tidy; this vector has no separate Clear helper here.
	/// </summary>
	public static unsafe void MinMaxValVectorDestruct(std.MinMaxValVector* vector)
	{
		MinMaxValVectorTidy(vector);
	}

	/// <summary>
	/// Begin from offset 4 and end from offset 8.
	/// </summary>
	public static unsafe std.MinMaxValVector.iterator* MinMaxValVectorBegin(std.MinMaxValVector* vector, std.MinMaxValVector.iterator* result)
	{
		MinMaxValIteratorInit(result, *(aCminmaxVal**)((byte*)vector + 4));
		return result;
	}

	public static unsafe std.MinMaxValVector.iterator* MinMaxValVectorEnd(std.MinMaxValVector* vector, std.MinMaxValVector.iterator* result)
	{
		MinMaxValIteratorInit(result, *(aCminmaxVal**)((byte*)vector + 8));
		return result;
	}

	/// <summary>
	/// Dereference goes through the iterator's target accessor.
	/// </summary>
	public static unsafe aCminmaxVal* MinMaxValIteratorDeref(std.MinMaxValVector.iterator* iterator)
	{
		return MinMaxValIteratorTarget(iterator);
	}

	/// <summary>
	/// Address order, comparable only within one buffer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool MinMaxValConstIteratorLess(std.MinMaxValVector.const_iterator* iterator, std.MinMaxValVector.const_iterator* _Right)
	{
		return *(byte**)iterator < *(byte**)_Right;
	}

	/// <summary>
	/// Destruction delegates to Tidy, shared with GridMemberElementVectorClear.
	/// </summary>
	public static unsafe void GridMemberElementVectorDestruct(std.GridMemberElementVector* vector)
	{
		GridMemberElementVectorTidy(vector);
	}

	/// <summary>
	/// Begin from offset 4 and end from offset 8.
	/// </summary>
	public static unsafe std.GridMemberElementVector.iterator* GridMemberElementVectorBegin(std.GridMemberElementVector* vector, std.GridMemberElementVector.iterator* result)
	{
		GridMemberElementIteratorInit(result, *(aCgridMemberElement**)((byte*)vector + 4));
		return result;
	}

	public static unsafe std.GridMemberElementVector.iterator* GridMemberElementVectorEnd(std.GridMemberElementVector* vector, std.GridMemberElementVector.iterator* result)
	{
		GridMemberElementIteratorInit(result, *(aCgridMemberElement**)((byte*)vector + 8));
		return result;
	}

	public static unsafe void GridMemberElementVectorClear(std.GridMemberElementVector* vector)
	{
		GridMemberElementVectorTidy(vector);
	}

	/// <summary>
	/// Dereference goes through the iterator's target accessor.
	/// </summary>
	public static unsafe aCgridMemberElement* GridMemberElementIteratorDeref(std.GridMemberElementVector.iterator* iterator)
	{
		return GridMemberElementIteratorTarget(iterator);
	}

	/// <summary>
	/// Address order, comparable only within one buffer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool GridMemberElementConstIteratorLess(std.GridMemberElementVector.const_iterator* iterator, std.GridMemberElementVector.const_iterator* _Right)
	{
		return *(byte**)iterator < *(byte**)_Right;
	}

	/// <summary>
	/// Destruction delegates to Tidy, shared with RespCodeVectorClear.
	/// </summary>
	public static unsafe void RespCodeVectorDestruct(std.RespCodeVector* vector)
	{
		RespCodeVectorTidy(vector);
	}

	/// <summary>
	/// Begin from offset 4 and end from offset 8.
	/// </summary>
	public static unsafe std.RespCodeVector.iterator* RespCodeVectorBegin(std.RespCodeVector* vector, std.RespCodeVector.iterator* result)
	{
		RespCodeIteratorInit(result, *(aCrespCode**)((byte*)vector + 4));
		return result;
	}

	public static unsafe std.RespCodeVector.iterator* RespCodeVectorEnd(std.RespCodeVector* vector, std.RespCodeVector.iterator* result)
	{
		RespCodeIteratorInit(result, *(aCrespCode**)((byte*)vector + 8));
		return result;
	}

	public static unsafe void RespCodeVectorClear(std.RespCodeVector* vector)
	{
		RespCodeVectorTidy(vector);
	}

	/// <summary>
	/// Dereference goes through the iterator's target accessor.
	/// </summary>
	public static unsafe aCrespCode* RespCodeIteratorDeref(std.RespCodeVector.iterator* iterator)
	{
		return RespCodeIteratorTarget(iterator);
	}

	/// <summary>
	/// Address order, comparable only within one buffer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool RespCodeConstIteratorLess(std.RespCodeVector.const_iterator* iterator, std.RespCodeVector.const_iterator* _Right)
	{
		return *(byte**)iterator < *(byte**)_Right;
	}

	/// <summary>
	/// Destruction delegates to Tidy, shared with DataItemVectorClear.
	/// </summary>
	public static unsafe void DataItemVectorDestruct(std.DataItemVector* vector)
	{
		DataItemVectorTidy(vector);
	}

	/// <summary>
	/// Begin from offset 4 and end from offset 8.
	/// </summary>
	public static unsafe std.DataItemVector.iterator* DataItemVectorBegin(std.DataItemVector* vector, std.DataItemVector.iterator* result)
	{
		DataItemIteratorInit(result, *(aCdataItem**)((byte*)vector + 4));
		return result;
	}

	public static unsafe std.DataItemVector.iterator* DataItemVectorEnd(std.DataItemVector* vector, std.DataItemVector.iterator* result)
	{
		DataItemIteratorInit(result, *(aCdataItem**)((byte*)vector + 8));
		return result;
	}

	public static unsafe void DataItemVectorClear(std.DataItemVector* vector)
	{
		DataItemVectorTidy(vector);
	}

	/// <summary>
	/// Reuses the const dereference by reinterpreting the iterator.
	/// </summary>
	public static unsafe aCdataItem* DataItemIteratorDeref(std.DataItemVector.iterator* iterator)
	{
		return DataItemConstIteratorDeref((std.DataItemVector.const_iterator*)iterator);
	}

	/// <summary>
	/// Arrow access returns the same pointer as dereference.
	/// </summary>
	public static unsafe aCdataItem* DataItemIteratorArrow(std.DataItemVector.iterator* iterator)
	{
		return DataItemIteratorDeref(iterator);
	}

	/// <summary>
	/// Steps one 200-byte element forward with no end check.
	/// </summary>
	public static unsafe std.DataItemVector.iterator* DataItemIteratorIncrement(std.DataItemVector.iterator* iterator)
	{
		*(byte**)iterator = *(byte**)iterator + 200;
		return iterator;
	}

	/// <summary>
	/// Negation of the const-iterator equality test.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool DataItemConstIteratorNotEquals(std.DataItemVector.const_iterator* iterator, std.DataItemVector.const_iterator* _Right)
	{
		return !DataItemConstIteratorEquals(iterator, _Right);
	}

	/// <summary>
	/// Address order, comparable only within one buffer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool DataItemConstIteratorLess(std.DataItemVector.const_iterator* iterator, std.DataItemVector.const_iterator* _Right)
	{
		return *(byte**)iterator < *(byte**)_Right;
	}

	/// <summary>
	/// Destruct and Clear both call Tidy, so they have identical effect.
	/// </summary>
	public static unsafe void AuxiliaryVectorBDestruct(std.AuxiliaryVectorB* vector)
	{
		AuxiliaryVectorBTidy(vector);
	}

	public static unsafe void AuxiliaryVectorBClear(std.AuxiliaryVectorB* vector)
	{
		AuxiliaryVectorBTidy(vector);
	}

	/// <summary>
	/// Destruction delegates to Tidy.
	/// </summary>
	public static unsafe void HReferenceVectorDestruct(std.HReferenceVector* vector)
	{
		HReferenceVectorTidy(vector);
	}

	/// <summary>
	/// Begin from offset 4 and end from offset 8.
	/// </summary>
	public static unsafe std.HReferenceVector.iterator* HReferenceVectorBegin(std.HReferenceVector* vector, std.HReferenceVector.iterator* result)
	{
		HReferenceIteratorInit(result, *(hCreference**)((byte*)vector + 4));
		return result;
	}

	public static unsafe std.HReferenceVector.iterator* HReferenceVectorEnd(std.HReferenceVector* vector, std.HReferenceVector.iterator* result)
	{
		HReferenceIteratorInit(result, *(hCreference**)((byte*)vector + 8));
		return result;
	}

	/// <summary>
	/// Dereference goes through the iterator's target accessor.
	/// </summary>
	public static unsafe hCreference* HReferenceIteratorDeref(std.HReferenceVector.iterator* iterator)
	{
		return HReferenceIteratorTarget(iterator);
	}

	/// <summary>
	/// Address order, comparable only within one buffer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool HReferenceConstIteratorLess(std.HReferenceVector.const_iterator* iterator, std.HReferenceVector.const_iterator* _Right)
	{
		return *(byte**)iterator < *(byte**)_Right;
	}

	/// <summary>
	/// Destruction delegates to Tidy.
	/// </summary>
	public static unsafe void AuxiliaryVectorCDestruct(std.AuxiliaryVectorC* vector)
	{
		AuxiliaryVectorCTidy(vector);
	}

	/// <summary>
	/// The owner holds its conditional 12 bytes in; destruction is forwarded there and the
	/// conditional's result is returned unchanged.
	/// </summary>
	public static unsafe int ConditionalOwnerADestroy(ConditionalOwnerA* owner)
	{
		return ConditionalADestroy((ConditionalA*)((byte*)owner + 12));
	}

	/// <summary>
	/// Copies a source conditional into the conditional embedded at owner offset 12. The source
	/// pointer is first moved 4 bytes in to reach the part passed on as the generic conditional.
	/// </summary>
	public static unsafe void ConditionalOwnerASetEqual(ConditionalOwnerA* owner, void* pSrcCnd)
	{
		void* source;
		// A null source is passed on as null instead of becoming the address 4, so the callee can
		// still tell it has no source.
		if (pSrcCnd != null)
		{
			source = (byte*)pSrcCnd + 4;
		}
		else
		{
			source = null;
		}
		ConditionalASetEqual((ConditionalA*)((byte*)owner + 12), (aCgenericConditional*)source);
	}

	/// <summary>
	/// Same four-way assignment with 60-byte elements. Example: target size 2, capacity 3, source
	/// size 3: two elements are assigned (sourceMiddle is 120 bytes in) and one is constructed past
	/// the old last.
	/// </summary>
	[SpecialName]
	public static unsafe std.ConditionalADestVector* ConditionalADestVectorAssign(std.ConditionalADestVector* target, std.ConditionalADestVector* _Right)
	{
		if (target != _Right)
		{
			ConditionalA.hCexpressDest** targetFirst = (ConditionalA.hCexpressDest**)((byte*)target + 4);
			ConditionalA.hCexpressDest** targetLast = (ConditionalA.hCexpressDest**)((byte*)target + 8);
			ConditionalA.hCexpressDest** targetEnd = (ConditionalA.hCexpressDest**)((byte*)target + 12);
			ConditionalA.hCexpressDest* sourceFirst = *(ConditionalA.hCexpressDest**)((byte*)_Right + 4);
			ConditionalA.hCexpressDest* sourceLast = *(ConditionalA.hCexpressDest**)((byte*)_Right + 8);
			if (ConditionalADestVectorSize(_Right) == 0u)
			{
				ConditionalADestVectorClear(target);
			}
			else if (ConditionalADestVectorSize(_Right) <= ConditionalADestVectorSize(target))
			{
				// Overwrites the leading elements, then destroys the old ones after copyEnd.
				ConditionalA.hCexpressDest* copyEnd = ConditionalADestCopy(sourceFirst, sourceLast, *targetFirst);
				ConditionalADestVectorDestroyRange(target, copyEnd, *targetLast);
				*targetLast = (ConditionalA.hCexpressDest*)((byte*)*targetFirst + (int)ConditionalADestVectorSize(_Right) * 60);
			}
			else if (ConditionalADestVectorSize(_Right) <= ConditionalADestVectorCapacity(target))
			{
				ConditionalA.hCexpressDest* sourceMiddle = (ConditionalA.hCexpressDest*)((byte*)sourceFirst + (int)(ConditionalADestVectorSize(target) * 60u));
				ConditionalADestCopy(sourceFirst, sourceMiddle, *targetFirst);
				*targetLast = ConditionalADestVectorCopyConstruct(target, sourceMiddle, sourceLast, *targetLast);
			}
			else
			{
				if (*targetFirst != null)
				{
					ConditionalADestVectorDestroyRange(target, *targetFirst, *targetLast);
					// Capacity is (end - first) / 60; with a 60-byte stride, 300 bytes means 5
					// slots are released.
					ConditionalADestVectorDeallocate((std.ConditionalADestVectorStorage*)target, *targetFirst, (uint)(((byte*)*targetEnd - (byte*)*targetFirst) / 60));
				}
				if (ConditionalADestVectorAllocate(target, ConditionalADestVectorSize(_Right)))
				{
					*targetLast = ConditionalADestVectorCopyConstruct(target, sourceFirst, sourceLast, *targetFirst);
				}
			}
		}
		return target;
	}

	/// <summary>
	/// Forwards destruction to the conditional at owner offset 12 and returns its result.
	/// </summary>
	public static unsafe int ConditionalOwnerBDestroy(ConditionalOwnerB* owner)
	{
		return ConditionalBDestroy((ConditionalB*)((byte*)owner + 12));
	}

	/// <summary>
	/// Same null-preserving 4-byte adjustment of the source as the A owner, applied to the B
	/// conditional.
	/// </summary>
	public static unsafe void ConditionalOwnerBSetEqual(ConditionalOwnerB* owner, void* pSrcCnd)
	{
		void* source;
		if (pSrcCnd != null)
		{
			source = (byte*)pSrcCnd + 4;
		}
		else
		{
			source = null;
		}
		ConditionalBSetEqual((ConditionalB*)((byte*)owner + 12), (aCgenericConditional*)source);
	}

	/// <summary>
	/// Same four-way assignment with 60-byte elements. Example: target size 5, source size 2: two
	/// elements are assigned, three are destroyed, and last becomes first + 120 bytes.
	/// </summary>
	[SpecialName]
	public static unsafe std.ConditionalBDestVector* ConditionalBDestVectorAssign(std.ConditionalBDestVector* target, std.ConditionalBDestVector* _Right)
	{
		if (target != _Right)
		{
			ConditionalB.hCexpressDest** targetFirst = (ConditionalB.hCexpressDest**)((byte*)target + 4);
			ConditionalB.hCexpressDest** targetLast = (ConditionalB.hCexpressDest**)((byte*)target + 8);
			ConditionalB.hCexpressDest** targetEnd = (ConditionalB.hCexpressDest**)((byte*)target + 12);
			ConditionalB.hCexpressDest* sourceFirst = *(ConditionalB.hCexpressDest**)((byte*)_Right + 4);
			ConditionalB.hCexpressDest* sourceLast = *(ConditionalB.hCexpressDest**)((byte*)_Right + 8);
			if (ConditionalBDestVectorSize(_Right) == 0u)
			{
				ConditionalBDestVectorClear(target);
			}
			else if (ConditionalBDestVectorSize(_Right) <= ConditionalBDestVectorSize(target))
			{
				ConditionalB.hCexpressDest* copyEnd = ConditionalBDestCopy(sourceFirst, sourceLast, *targetFirst);
				ConditionalBDestVectorDestroyRange(target, copyEnd, *targetLast);
				*targetLast = (ConditionalB.hCexpressDest*)((byte*)*targetFirst + (int)ConditionalBDestVectorSize(_Right) * 60);
			}
			else if (ConditionalBDestVectorSize(_Right) <= ConditionalBDestVectorCapacity(target))
			{
				// sourceMiddle sits at the target's current size times 60 bytes into the source.
				ConditionalB.hCexpressDest* sourceMiddle = (ConditionalB.hCexpressDest*)((byte*)sourceFirst + (int)(ConditionalBDestVectorSize(target) * 60u));
				ConditionalBDestCopy(sourceFirst, sourceMiddle, *targetFirst);
				*targetLast = ConditionalBDestVectorCopyConstruct(target, sourceMiddle, sourceLast, *targetLast);
			}
			else
			{
				if (*targetFirst != null)
				{
					ConditionalBDestVectorDestroyRange(target, *targetFirst, *targetLast);
					// Releases the whole capacity, (end - first) / 60 slots, before reallocating.
					ConditionalBDestVectorDeallocate((std.ConditionalBDestVectorStorage*)target, *targetFirst, (uint)(((byte*)*targetEnd - (byte*)*targetFirst) / 60));
				}
				if (ConditionalBDestVectorAllocate(target, ConditionalBDestVectorSize(_Right)))
				{
					*targetLast = ConditionalBDestVectorCopyConstruct(target, sourceFirst, sourceLast, *targetFirst);
				}
			}
		}
		return target;
	}

	/// <summary>
	/// Forwards destruction to the conditional at owner offset 12 and returns its result.
	/// </summary>
	public static unsafe int ConditionalOwnerCDestroy(ConditionalOwnerC* owner)
	{
		return ConditionalCDestroy((ConditionalC*)((byte*)owner + 12));
	}

	/// <summary>
	/// Null stays null; otherwise the source is moved 4 bytes in before it is copied into the C
	/// conditional.
	/// </summary>
	public static unsafe void ConditionalOwnerCSetEqual(ConditionalOwnerC* owner, void* pSrcCnd)
	{
		void* source;
		if (pSrcCnd != null)
		{
			source = (byte*)pSrcCnd + 4;
		}
		else
		{
			source = null;
		}
		ConditionalCSetEqual((ConditionalC*)((byte*)owner + 12), (aCgenericConditional*)source);
	}

	/// <summary>
	/// Same four-way assignment with 60-byte elements. An empty source takes the clear path
	/// whatever the target holds.
	/// </summary>
	[SpecialName]
	public static unsafe std.ConditionalCDestVector* ConditionalCDestVectorAssign(std.ConditionalCDestVector* target, std.ConditionalCDestVector* _Right)
	{
		if (target != _Right)
		{
			ConditionalC.hCexpressDest** targetFirst = (ConditionalC.hCexpressDest**)((byte*)target + 4);
			ConditionalC.hCexpressDest** targetLast = (ConditionalC.hCexpressDest**)((byte*)target + 8);
			ConditionalC.hCexpressDest** targetEnd = (ConditionalC.hCexpressDest**)((byte*)target + 12);
			ConditionalC.hCexpressDest* sourceFirst = *(ConditionalC.hCexpressDest**)((byte*)_Right + 4);
			ConditionalC.hCexpressDest* sourceLast = *(ConditionalC.hCexpressDest**)((byte*)_Right + 8);
			if (ConditionalCDestVectorSize(_Right) == 0u)
			{
				ConditionalCDestVectorClear(target);
			}
			else if (ConditionalCDestVectorSize(_Right) <= ConditionalCDestVectorSize(target))
			{
				ConditionalC.hCexpressDest* copyEnd = ConditionalCDestCopy(sourceFirst, sourceLast, *targetFirst);
				ConditionalCDestVectorDestroyRange(target, copyEnd, *targetLast);
				*targetLast = (ConditionalC.hCexpressDest*)((byte*)*targetFirst + (int)ConditionalCDestVectorSize(_Right) * 60);
			}
			else if (ConditionalCDestVectorSize(_Right) <= ConditionalCDestVectorCapacity(target))
			{
				// With target size 1, the source is split 60 bytes in.
				ConditionalC.hCexpressDest* sourceMiddle = (ConditionalC.hCexpressDest*)((byte*)sourceFirst + (int)(ConditionalCDestVectorSize(target) * 60u));
				ConditionalCDestCopy(sourceFirst, sourceMiddle, *targetFirst);
				*targetLast = ConditionalCDestVectorCopyConstruct(target, sourceMiddle, sourceLast, *targetLast);
			}
			else
			{
				if (*targetFirst != null)
				{
					ConditionalCDestVectorDestroyRange(target, *targetFirst, *targetLast);
					// Releases (end - first) / 60 slots before reallocating.
					ConditionalCDestVectorDeallocate((std.ConditionalCDestVectorStorage*)target, *targetFirst, (uint)(((byte*)*targetEnd - (byte*)*targetFirst) / 60));
				}
				if (ConditionalCDestVectorAllocate(target, ConditionalCDestVectorSize(_Right)))
				{
					*targetLast = ConditionalCDestVectorCopyConstruct(target, sourceFirst, sourceLast, *targetFirst);
				}
			}
		}
		return target;
	}

	/// <summary>
	/// Forwards destruction to the conditional at owner offset 12 and returns its result.
	/// </summary>
	public static unsafe int ConditionalOwnerDDestroy(ConditionalOwnerD* owner)
	{
		return ConditionalDDestroy((ConditionalD*)((byte*)owner + 12));
	}

	/// <summary>
	/// Null stays null; otherwise the source is moved 4 bytes in before it is copied into the D
	/// conditional.
	/// </summary>
	public static unsafe void ConditionalOwnerDSetEqual(ConditionalOwnerD* owner, void* pSrcCnd)
	{
		void* source;
		if (pSrcCnd != null)
		{
			source = (byte*)pSrcCnd + 4;
		}
		else
		{
			source = null;
		}
		ConditionalDSetEqual((ConditionalD*)((byte*)owner + 12), (aCgenericConditional*)source);
	}
}
