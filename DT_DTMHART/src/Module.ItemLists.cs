/*
 * Helpers that work directly on raw native memory for several list and item structures, using
 * fixed byte offsets and 4-byte pointers stored as ints. They copy and construct 60-byte
 * hCexpressDest records, read and write fields of item, variable, menu, group and axis objects,
 * and build begin/end iterators and element counts for vector-like lists. In most of these lists
 * word 1 is the start, word 2 the end of used elements and word 3 the end of storage, so counts
 * are byte distances divided by the element size. The item-list group (AssignItemList,
 * BuyItemList, TidyItemList, DestroyItemRange, DeallocateItems) shares those three words and must
 * keep them consistent: either all three are zero, or start ≤ end ≤ storage end.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module
{
	/// <summary>
	/// Copies the records in [_First, _Last) forward into _Dest, one 60-byte record at a time
	/// through hwp, and returns the position just past the last record written. For two records,
	/// _Last is _First + 120, and the result is _Dest + 120. The tag argument is not read; only its
	/// type picks this overload. If _First equals _Last, nothing is copied and _Dest comes back
	/// unchanged.
	/// </summary>
	public static unsafe hw.hCexpressDest* CopyHwExpressDests(hw.hCexpressDest* _First, hw.hCexpressDest* _Last, hw.hCexpressDest* _Dest, std._Nonscalar_ptr_iterator_tag __unnamed003)
	{
		while ((nint)_First != (nint)_Last)
		{
			Module.hwp(_Dest, _First);
			// Both pointers step by the 60-byte record size, so _Last must lie a whole number of
			// records past _First or the loop never reaches it.
			_Dest = (hw.hCexpressDest*)((nint)_Dest + 60);
			_First = (hw.hCexpressDest*)((nint)_First + 60);
		}
		hw.hCexpressDest* result = _Dest;
		return result;
	}

	/// <summary>
	/// Same forward copy as CopyHwExpressDests, for ih records, with hwq doing each record's copy;
	/// the result is _Dest plus 60 times the record count.
	/// </summary>
	public static unsafe ih.hCexpressDest* CopyIhExpressDests(ih.hCexpressDest* _First, ih.hCexpressDest* _Last, ih.hCexpressDest* _Dest, std._Nonscalar_ptr_iterator_tag __unnamed003)
	{
		while ((nint)_First != (nint)_Last)
		{
			Module.hwq(_Dest, _First);
			_Dest = (ih.hCexpressDest*)((nint)_Dest + 60);
			_First = (ih.hCexpressDest*)((nint)_First + 60);
		}
		ih.hCexpressDest* result = _Dest;
		return result;
	}

	/// <summary>
	/// Copies [_First, _Last) into the space that ends at _Dest, starting with the last record and
	/// moving toward the first. Walking from the back lets a destination that overlaps the source
	/// at a higher address be filled without overwriting records not yet read. The result points at
	/// the lowest record written; for three records it is _Dest - 180.
	/// </summary>
	public static unsafe gi.hCexpressDest* CopyBackwardGiExpressDests(gi.hCexpressDest* _First, gi.hCexpressDest* _Last, gi.hCexpressDest* _Dest, std._Nonscalar_ptr_iterator_tag __unnamed003)
	{
		while ((nint)_First != (nint)_Last)
		{
			// Both pointers are moved down one record before the copy, so _Last and _Dest are
			// exclusive ends and the record at _Last itself is never touched.
			_Last = (gi.hCexpressDest*)((nint)_Last - 60);
			_Dest = (gi.hCexpressDest*)((nint)_Dest - 60);
			Module.hwn(_Dest, _Last);
		}
		gi.hCexpressDest* result = _Dest;
		return result;
	}

	/// <summary>
	/// Backward copy of hg records, stepping 60 bytes and copying each through hwo; the result is
	/// the start of the filled destination range.
	/// </summary>
	public static unsafe hg.hCexpressDest* CopyBackwardHgExpressDests(hg.hCexpressDest* _First, hg.hCexpressDest* _Last, hg.hCexpressDest* _Dest, std._Nonscalar_ptr_iterator_tag __unnamed003)
	{
		while ((nint)_First != (nint)_Last)
		{
			_Last = (hg.hCexpressDest*)((nint)_Last - 60);
			_Dest = (hg.hCexpressDest*)((nint)_Dest - 60);
			Module.hwo(_Dest, _Last);
		}
		hg.hCexpressDest* result = _Dest;
		return result;
	}

	/// <summary>
	/// Backward copy of hw records through hwp, with the same order and return value as
	/// CopyBackwardGiExpressDests.
	/// </summary>
	public static unsafe hw.hCexpressDest* CopyBackwardHwExpressDests(hw.hCexpressDest* _First, hw.hCexpressDest* _Last, hw.hCexpressDest* _Dest, std._Nonscalar_ptr_iterator_tag __unnamed003)
	{
		while ((nint)_First != (nint)_Last)
		{
			_Last = (hw.hCexpressDest*)((nint)_Last - 60);
			_Dest = (hw.hCexpressDest*)((nint)_Dest - 60);
			Module.hwp(_Dest, _Last);
		}
		hw.hCexpressDest* result = _Dest;
		return result;
	}

	/// <summary>
	/// Backward copy of ih records through hwq; an empty range returns _Dest unchanged.
	/// </summary>
	public static unsafe ih.hCexpressDest* CopyBackwardIhExpressDests(ih.hCexpressDest* _First, ih.hCexpressDest* _Last, ih.hCexpressDest* _Dest, std._Nonscalar_ptr_iterator_tag __unnamed003)
	{
		while ((nint)_First != (nint)_Last)
		{
			_Last = (ih.hCexpressDest*)((nint)_Last - 60);
			_Dest = (ih.hCexpressDest*)((nint)_Dest - 60);
			Module.hwq(_Dest, _Last);
		}
		ih.hCexpressDest* result = _Dest;
		return result;
	}

	/// <summary>
	/// Builds a copy of _Val in the uninitialized slot _Ptr through ide; the allocator pointer
	/// __this is not read. The overloads that follow do the same for other record types, each with
	/// its own helper.
	/// </summary>
	public static unsafe void ConstructExpressDest(std.sb* __this, gi.hCexpressDest* _Ptr, gi.hCexpressDest* _Val)
	{
		Module.ide(_Ptr, _Val);
	}

	public static unsafe void ConstructExpressDest(std.sc* __this, qh.hCexpressDest* _Ptr, qh.hCexpressDest* _Val)
	{
		Module.idf(_Ptr, _Val);
	}

	public static unsafe void ConstructExpressDest(std.sd* __this, qi.hCexpressDest* _Ptr, qi.hCexpressDest* _Val)
	{
		Module.idg(_Ptr, _Val);
	}

	public static unsafe void ConstructExpressDest(std.se* __this, hg.hCexpressDest* _Ptr, hg.hCexpressDest* _Val)
	{
		Module.idh(_Ptr, _Val);
	}

	public static unsafe void ConstructExpressDest(std.sf* __this, hw.hCexpressDest* _Ptr, hw.hCexpressDest* _Val)
	{
		Module.idi(_Ptr, _Val);
	}

	public static unsafe void ConstructExpressDest(std.sg* __this, ih.hCexpressDest* _Ptr, ih.hCexpressDest* _Val)
	{
		Module.idj(_Ptr, _Val);
	}

	public static unsafe void ConstructExpressDest(std.sh* __this, qt.hCexpressDest* _Ptr, qt.hCexpressDest* _Val)
	{
		Module.idk(_Ptr, _Val);
	}

	/// <summary>
	/// Advances the iterator by one 60-byte record by adding to the address held in its first four
	/// bytes, then returns the same iterator so the call can be chained. The overloads below do the
	/// same for other iterator types.
	/// </summary>
	public static unsafe std.rl.const_iterator* IncrementExpressDestIterator(std.rl.const_iterator* _this)
	{
		*(int*)_this = *(int*)_this + 60;
		std.rl.const_iterator* result = _this;
		return result;
	}

	public static unsafe std.rm.const_iterator* IncrementExpressDestIterator(std.rm.const_iterator* _this)
	{
		*(int*)_this = *(int*)_this + 60;
		std.rm.const_iterator* result = _this;
		return result;
	}

	public static unsafe std.rn.const_iterator* IncrementExpressDestIterator(std.rn.const_iterator* _this)
	{
		*(int*)_this = *(int*)_this + 60;
		std.rn.const_iterator* result = _this;
		return result;
	}

	public static unsafe std.ro.const_iterator* IncrementExpressDestIterator(std.ro.const_iterator* _this)
	{
		*(int*)_this = *(int*)_this + 60;
		std.ro.const_iterator* result = _this;
		return result;
	}

	public static unsafe std.rp.const_iterator* IncrementExpressDestIterator(std.rp.const_iterator* _this)
	{
		*(int*)_this = *(int*)_this + 60;
		std.rp.const_iterator* result = _this;
		return result;
	}

	public static unsafe std.rq.const_iterator* IncrementExpressDestIterator(std.rq.const_iterator* _this)
	{
		*(int*)_this = *(int*)_this + 60;
		std.rq.const_iterator* result = _this;
		return result;
	}

	public static unsafe std.rs.const_iterator* IncrementExpressDestIterator(std.rs.const_iterator* _this)
	{
		*(int*)_this = *(int*)_this + 60;
		std.rs.const_iterator* result = _this;
		return result;
	}

	/// <summary>
	/// Fills __retval with an iterator built by ggy from word 1 of the list, its first element, and
	/// returns __retval.
	/// </summary>
	public static unsafe std.gf.const_iterator* BeginExpressDests(std.gf* __this, std.gf.const_iterator* __retval)
	{
		Module.ggy(__retval, ((int*)__this)[1]);
		std.gf.const_iterator* result = __retval;
		return result;
	}

	/// <summary>
	/// Like BeginExpressDests but from word 2, so the iterator sits one past the last used element.
	/// </summary>
	public static unsafe std.gf.const_iterator* EndExpressDests(std.gf* __this, std.gf.const_iterator* __retval)
	{
		Module.ggy(__retval, ((int*)__this)[2]);
		std.gf.const_iterator* result = __retval;
		return result;
	}

	/// <summary>
	/// Returns a default-constructed _Nonscalar_ptr_iterator_tag; the argument values are never
	/// read, only their types choose which tag comes back, and the tag then chooses the copy
	/// overloads above.
	/// </summary>
	public static unsafe std._Nonscalar_ptr_iterator_tag GetExpressDestIteratorCategory(std.rl.iterator* __unnamed000, gi.hCexpressDest** __unnamed001)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	public static unsafe std._Nonscalar_ptr_iterator_tag GetExpressDestIteratorCategory(std.ro.iterator* __unnamed000, hg.hCexpressDest** __unnamed001)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	public static unsafe std._Nonscalar_ptr_iterator_tag GetExpressDestIteratorCategory(std.rp.iterator* __unnamed000, hw.hCexpressDest** __unnamed001)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	public static unsafe std._Nonscalar_ptr_iterator_tag GetExpressDestIteratorCategory(std.rq.iterator* __unnamed000, ih.hCexpressDest** __unnamed001)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Hands the const_iterator range and the target storage to idm, passing the list as a std.lo*
	/// allocator, and returns whatever idm returns.
	/// </summary>
	public static unsafe bz.hCexpressDest* UninitializedCopyExpressDests(std.gf* __this, std.gf.const_iterator _First, std.gf.const_iterator _Last, bz.hCexpressDest* _Ptr)
	{
		bz.hCexpressDest* result = Module.idm(_First, _Last, _Ptr, (std.lo*)__this);
		return result;
	}

	/// <summary>
	/// Builds a copy of the status value _Val in slot _Ptr through idn; the allocator is not read.
	/// </summary>
	public static unsafe void ConstructStatus(std.ff* __this, oStatus_s* _Ptr, oStatus_s* _Val)
	{
		Module.idn(_Ptr, _Val);
	}

	public static unsafe std._Nonscalar_ptr_iterator_tag GetExpressDestIteratorCategory(std.gf.const_iterator* __unnamed000, bz.hCexpressDest** __unnamed001)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Advances a std.gf const_iterator by one 60-byte record and returns it.
	/// </summary>
	public static unsafe std.gf.const_iterator* IncrementExpressDestIterator(std.gf.const_iterator* _this)
	{
		*(int*)_this = *(int*)_this + 60;
		std.gf.const_iterator* result = _this;
		return result;
	}

	/// <summary>
	/// Returns a default _Scalar_ptr_iterator_tag for uint pointer pairs; the pointers themselves
	/// are not read.
	/// </summary>
	public static unsafe std._Scalar_ptr_iterator_tag GetScalarIteratorCategory(uint* __unnamed000, uint* __unnamed001)
	{
		std._Scalar_ptr_iterator_tag result = default(std._Scalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Stores initVal unchanged in the first four bytes of the CitemType and returns the same
	/// pointer, so a fresh CitemType holds exactly the given value.
	/// </summary>
	[SpecialName]
	public static unsafe CitemType* InitItemType(CitemType* __this, uint initVal)
	{
		*(int*)__this = (int)initVal;
		return __this;
	}

	public static unsafe uint GetReferenceValue(hCreference* __this)
	{
		// Reads the 32-bit value at byte offset 152 and returns it as unsigned, so a negative
		// stored int comes back as a large uint.
		int num = ((int*)__this)[38];
		return (uint)num;
	}

	public static unsafe uint GetItemKind(hCitemBase* __this)
	{
		// The kind is a 16-bit field at byte offset 24 and is widened to uint on return, so values
		// range from 0 to 65535.
		ushort num = ((ushort*)__this)[12];
		return num;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool IsDdlStringEmpty(hCddlString* __this)
	{
		int result;
		// The string counts as empty only when the 64-bit word at byte offset 48 and the ints at
		// offsets 56, 60 and 64 are all zero; a nonzero value in any one of them makes the result
		// false.
		if (((long*)__this)[6] == 0L && ((int*)__this)[14] == 0 && ((int*)__this)[15] == 0 && ((int*)__this)[16] == 0)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		byte b = (byte)result;
		return b != 0;
	}

	/// <summary>
	/// Sets the flag byte at offset 325 to 1; nothing in this group resets it to 0.
	/// </summary>
	public static unsafe void SetVarPending(hCVar* __this)
	{
		((sbyte*)__this)[325] = 1;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool HasVarIndex(hCVar* __this)
	{
		int result;
		// The index word at byte offset 216 counts as present when it is zero or more; any
		// negative value, for example -1, means no index.
		if (((int*)__this)[54] >= 0)
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	public static unsafe int GetVarFirstAttribute(hCVar* __this)
	{
		// First attribute is the int at byte offset 200; the second, read below, sits right after
		// it at offset 204.
		int num = ((int*)__this)[50];
		return num;
	}

	public static unsafe int GetVarSecondAttribute(hCVar* __this)
	{
		int num = ((int*)__this)[51];
		return num;
	}

	/// <summary>
	/// Adds 1000 to the int at byte offset 176, so a stored 250 becomes 1250; repeated calls keep
	/// adding 1000 each time.
	/// </summary>
	public static unsafe void BumpVarCounter(hCVar* __this)
	{
		((int*)__this)[44] += 1000;
	}

	/// <summary>
	/// The status lives at byte offset 212 and is shared by SetVarStatus and GetVarStatus, so a
	/// value set here is read back as it was stored.
	/// </summary>
	public static unsafe void SetVarStatus(hCVar* __this, int newStatus)
	{
		((int*)__this)[53] = newStatus;
	}

	public static unsafe int GetVarStatus(hCVar* __this)
	{
		int num = ((int*)__this)[53];
		return num;
	}

	/// <summary>
	/// Passes the unit-relation list embedded at byte offset 348 of the variable to kdh and returns
	/// its result.
	/// </summary>
	public static unsafe uint GetVarUnitRelation(hCVar* __this)
	{
		uint result = Module.kdh((hCunitRelList*)((nint)__this + 348));
		return result;
	}

	/// <summary>
	/// Resets an enum descriptor field by field: the int at offset 16 and the int at offset 552 are
	/// zeroed, the two hCddlString members at offsets 24 and 120 go through dyv, the bit string at
	/// 216 through dze, the reference at 232 through jvw, and the list at 556 through epl.
	/// </summary>
	public static unsafe void ClearEnumDesc(hCenumDesc* __this)
	{
		((int*)__this)[4] = 0;
		Module.dyv((hCddlString*)((nint)__this + 24));
		Module.dyv((hCddlString*)((nint)__this + 120));
		Module.dze((hCbitString*)((nint)__this + 216));
		Module.jvw((hCreference*)((nint)__this + 232));
		((int*)__this)[138] = 0;
		Module.epl((std.fg*)((nint)__this + 556));
	}

	/// <summary>
	/// Copy-constructs a METHOD_ARG_INFO from methodArguments and returns __this. Plain fields
	/// (words 3, 4, 6, 7 and byte 20) are copied as they are, while the two name strings get their
	/// own fresh buffers through the setters. A source name pointer of zero leaves the copy's
	/// pointer at zero.
	/// </summary>
	[SpecialName]
	public static unsafe METHOD_ARG_INFO* CopyMethodArgInfo(METHOD_ARG_INFO* __this, METHOD_ARG_INFO* methodArguments)
	{
		((int*)__this)[3] = ((int*)methodArguments)[3];
		((int*)__this)[4] = ((int*)methodArguments)[4];
		((int*)__this)[1] = 0;
		((int*)__this)[2] = 0;
		// The name pointers were zeroed just above because each setter frees any nonzero pointer
		// it finds; without that, whatever happened to be in the fresh object's memory would be
		// passed to jum.
		if (((int*)methodArguments)[2] != 0)
		{
			Module.SetCallerArgName(__this, (sbyte*)((int*)methodArguments)[2]);
		}
		if (((int*)methodArguments)[1] != 0)
		{
			Module.SetCalledArgName(__this, (sbyte*)((int*)methodArguments)[1]);
		}
		((byte*)__this)[20] = ((byte*)methodArguments)[20];
		((int*)__this)[6] = ((int*)methodArguments)[6];
		((int*)__this)[7] = ((int*)methodArguments)[7];
		METHOD_ARG_INFO* result = __this;
		return result;
	}

	/// <summary>
	/// Replaces the called-argument name held in word 1 with a private copy of pCalledArgName. Any
	/// earlier buffer is released through jum first, then a buffer of strlen + 1 bytes comes from
	/// jwl, is zero-filled and receives the text, so "abc" takes 4 bytes including its terminator.
	/// pCalledArgName must point to a null-terminated string, because strlen is called on it.
	/// </summary>
	public static unsafe void SetCalledArgName(METHOD_ARG_INFO* __this, sbyte* pCalledArgName)
	{
		if (((int*)__this)[1] != 0)
		{
			Module.jum(((int*)__this)[1]);
			((int*)__this)[1] = 0;
		}
		// The allocation size is taken from the new name, and its address is stored as a 32-bit
		// int in word 1.
		int num = Module.jwl(strlen(pCalledArgName) + 1u);
		((int*)__this)[1] = num;
		memset(((int*)__this)[1], 0, strlen(pCalledArgName) + 1u);
		strcpy(((int*)__this)[1], pCalledArgName);
	}

	/// <summary>
	/// Same steps as SetCalledArgName, but for the caller-argument name kept in word 2; the two
	/// names have separate buffers, so setting one leaves the other as it was.
	/// </summary>
	public static unsafe void SetCallerArgName(METHOD_ARG_INFO* __this, sbyte* pCallerArgName)
	{
		if (((int*)__this)[2] != 0)
		{
			Module.jum(((int*)__this)[2]);
			((int*)__this)[2] = 0;
		}
		int num = Module.jwl(strlen(pCallerArgName) + 1u);
		((int*)__this)[2] = num;
		memset(((int*)__this)[2], 0, strlen(pCallerArgName) + 1u);
		strcpy(((int*)__this)[2], pCallerArgName);
	}

	/// <summary>
	/// Returns the address of the hCreference embedded at byte offset 12 of the menu item, not a
	/// copy of it, so changes made through it affect the item.
	/// </summary>
	public static unsafe hCreference* GetMenuItemReference(hCmenuItem* __this)
	{
		hCreference* result = (hCreference*)((nint)__this + 12);
		return result;
	}

	/// <summary>
	/// The qualifier is the int at byte offset 348 of the menu item.
	/// </summary>
	public static unsafe int GetMenuItemQualifier(hCmenuItem* __this)
	{
		int num = ((int*)__this)[87];
		return num;
	}

	/// <summary>
	/// The index is the int at byte offset 16, returned as unsigned.
	/// </summary>
	public static unsafe uint GetGroupItemIndex(hCgroupItemDescriptor* __this)
	{
		int num = ((int*)__this)[4];
		return (uint)num;
	}

	/// <summary>
	/// The reference is embedded at byte offset 20 and the std.j list at byte offset 340; both
	/// return addresses inside the descriptor.
	/// </summary>
	public static unsafe hCreference* GetGroupItemReference(hCgroupItemDescriptor* __this)
	{
		hCreference* result = (hCreference*)((nint)__this + 20);
		return result;
	}

	public static unsafe std.j* GetGroupItemList(hCgroupItemDescriptor* __this)
	{
		std.j* result = (std.j*)((nint)__this + 340);
		return result;
	}

	/// <summary>
	/// Same unit-relation lookup as GetVarUnitRelation, but the hCunitRelList sits at byte offset
	/// 260 of the axis.
	/// </summary>
	public static unsafe uint GetAxisUnitRelation(hCaxis* __this)
	{
		uint result = Module.kdh((hCunitRelList*)((nint)__this + 260));
		return result;
	}

	/// <summary>
	/// Clears the range list by handing it to edu as a std.cb*.
	/// </summary>
	public static unsafe void ClearRangeList(hCRangeList* __this)
	{
		Module.edu((std.cb*)__this);
	}

	/// <summary>
	/// Builds iterators over the uint list from word 1 (start) and word 2 (end) through ijy.
	/// </summary>
	public static unsafe std.ek.iterator* BeginUIntList(std.ek* __this, std.ek.iterator* __retval)
	{
		Module.ijy(__retval, ((int*)__this)[1]);
		std.ek.iterator* result = __retval;
		return result;
	}

	public static unsafe std.ek.iterator* EndUIntList(std.ek* __this, std.ek.iterator* __retval)
	{
		Module.ijy(__retval, ((int*)__this)[2]);
		std.ek.iterator* result = __retval;
		return result;
	}

	/// <summary>
	/// Destroying and clearing both go through TidyItemList, so a cleared list also gives back its
	/// storage and reports capacity 0 afterwards.
	/// </summary>
	public static unsafe void DestroyItemList(std.am* __this)
	{
		Module.TidyItemList(__this);
	}

	/// <summary>
	/// Makes __this hold the same item pointers as _Right and returns __this. The steps depend on
	/// how _Right's size compares with __this's size and capacity: reuse the used slots, reuse
	/// spare capacity, or throw away the old block and buy a new one.
	/// </summary>
	[SpecialName]
	public static unsafe std.am* AssignItemList(std.am* __this, std.am* _Right)
	{
		// Assigning a list to itself does nothing.
		if ((nint)__this != (nint)_Right)
		{
			// An empty source goes through ClearItemList, which also frees storage, so the list
			// ends with all three words zero.
			if (Module.GetItemListSize(_Right) == 0u)
			{
				Module.ClearItemList(__this);
			}
			else
			{
				// Case one: the source fits in the used part. For example, with 3 source items and
				// 5 current ones, the 3 are written over the first slots and the 2 leftovers are
				// destroyed.
				if (Module.GetItemListSize(_Right) <= Module.GetItemListSize(__this))
				{
					// imv takes _Right's whole range and __this's start; its result is used as the
					// first slot not overwritten, from which the old tail is destroyed.
					hCitemBase** ptr2 = Module.imv(((int*)_Right)[1], ((int*)_Right)[2], ((int*)__this)[1]);
					Module.DestroyItemRange(__this, ptr2, (hCitemBase**)((int*)__this)[2]);
					((int*)__this)[2] = ((int*)__this)[1] + (int)Module.GetItemListSize(_Right) * 4;
				}
				else
				{
					if (Module.GetItemListSize(_Right) <= Module.GetItemListCapacity(__this))
					{
						// Case two: the source is bigger than the current contents but fits in
						// capacity. ptr3 marks the part of _Right that matches the existing slots,
						// so with 2 used slots and 4 source items, ptr3 is _Right's start + 8.
						hCitemBase** ptr3 = (hCitemBase**)(((int*)_Right)[1] + (int)(Module.GetItemListSize(__this) * 4u));
						// The first part goes over live slots through imv; the rest is passed to
						// imw at the old end, and imw's result becomes the new end.
						Module.imv(((int*)_Right)[1], ptr3, ((int*)__this)[1]);
						((int*)__this)[2] = (int)Module.imw(__this, ptr3, ((int*)_Right)[2], ((int*)__this)[2]);
					}
					else
					{
						// Case three: the source exceeds capacity, so the old elements are
						// destroyed and the block released before a new one is bought; a list that
						// never had storage skips the release.
						if (((int*)__this)[1] != 0)
						{
							Module.DestroyItemRange(__this, (hCitemBase**)((int*)__this)[1], (hCitemBase**)((int*)__this)[2]);
							// The count given to DeallocateItems is the capacity in slots,
							// (storage end - start) / 4, though DeallocateItems itself ignores it.
							Module.DeallocateItems((std.em*)__this, (hCitemBase**)((int*)__this)[1], (uint)(((int*)__this)[3] - ((int*)__this)[1] >> 2));
						}
						// BuyItemList sets start = end, so imw writes _Right's items from the new
						// start and its result becomes the end; if BuyItemList returns false the
						// three words stay zero.
						if (Module.BuyItemList(__this, Module.GetItemListSize(_Right)))
						{
							((int*)__this)[2] = (int)Module.imw(__this, ((int*)_Right)[1], ((int*)_Right)[2], ((int*)__this)[1]);
						}
					}
				}
			}
		}
		std.am* result = __this;
		return result;
	}

	/// <summary>
	/// Returns the number of used slots, or 0 when no storage exists; each slot is a 4-byte
	/// pointer, so a start of 0x1000 and an end of 0x100C give 3.
	/// </summary>
	public static unsafe uint GetItemListSize(std.am* __this)
	{
		int result;
		if (((int*)__this)[1] == 0)
		{
			result = 0;
		}
		else
		{
			result = ((int*)__this)[2] - ((int*)__this)[1] >> 2;
		}
		return (uint)result;
	}

	/// <summary>
	/// Clearing frees the storage as well as the elements; a later add must allocate again.
	/// </summary>
	public static unsafe void ClearItemList(std.am* __this)
	{
		Module.TidyItemList(__this);
	}

	/// <summary>
	/// Iterators over the variable list come from words 1 and 2 through ije.
	/// </summary>
	public static unsafe std.eo.iterator* BeginVarList(std.eo* __this, std.eo.iterator* __retval)
	{
		Module.ije(__retval, ((int*)__this)[1]);
		std.eo.iterator* result = __retval;
		return result;
	}

	public static unsafe std.eo.iterator* EndVarList(std.eo* __this, std.eo.iterator* __retval)
	{
		Module.ije(__retval, ((int*)__this)[2]);
		std.eo.iterator* result = __retval;
		return result;
	}

	/// <summary>
	/// Iterators over the value list come from words 1 and 2 through ijr; the const_iterator
	/// overloads further down use ilv instead.
	/// </summary>
	public static unsafe std.ey.iterator* BeginValueList(std.ey* __this, std.ey.iterator* __retval)
	{
		Module.ijr(__retval, ((int*)__this)[1]);
		std.ey.iterator* result = __retval;
		return result;
	}

	public static unsafe std.ey.iterator* EndValueList(std.ey* __this, std.ey.iterator* __retval)
	{
		Module.ijr(__retval, ((int*)__this)[2]);
		std.ey.iterator* result = __retval;
		return result;
	}

	/// <summary>
	/// Destroys the gv list by handing it to iir.
	/// </summary>
	public static unsafe void DestroyGvList(std.gv* __this)
	{
		Module.iir(__this);
	}

	[SpecialName]
	public static unsafe std.cs.iterator* ConstructCsIterator(std.cs.iterator* __this)
	{
		Module.fyd((std.cs.const_iterator*)__this);
		return __this;
	}

	/// <summary>
	/// True when iiu reports the two iterators as not equal; this simply inverts iiu.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool CsIteratorsDiffer(std.cs.const_iterator* __this, std.cs.const_iterator* _Right)
	{
		byte b = (!Module.iiu(__this, _Right)) ? ((byte)1) : ((byte)0);
		return b != 0;
	}

	/// <summary>
	/// Destroying and clearing the message list both call iiw.
	/// </summary>
	public static unsafe void DestroyMessageList(std.hq* __this)
	{
		Module.iiw(__this);
	}

	public static unsafe std.hq.iterator* BeginMessageList(std.hq* __this, std.hq.iterator* __retval)
	{
		Module.ihx(__retval, ((int*)__this)[1]);
		std.hq.iterator* result = __retval;
		return result;
	}

	public static unsafe std.hq.iterator* EndMessageList(std.hq* __this, std.hq.iterator* __retval)
	{
		Module.ihx(__retval, ((int*)__this)[2]);
		std.hq.iterator* result = __retval;
		return result;
	}

	/// <summary>
	/// Message elements are 16 bytes, hence the shift by 4; a 48-byte used span gives 3 messages.
	/// </summary>
	public static unsafe uint GetMessageListSize(std.hq* __this)
	{
		int result;
		if (((int*)__this)[1] == 0)
		{
			result = 0;
		}
		else
		{
			result = ((int*)__this)[2] - ((int*)__this)[1] >> 4;
		}
		return (uint)result;
	}

	public static unsafe void ClearMessageList(std.hq* __this)
	{
		Module.iiw(__this);
	}

	/// <summary>
	/// Destroys the group-item list through iiz; the Begin and End helpers below build iterators
	/// from words 1 and 2 through ijh.
	/// </summary>
	public static unsafe void DestroyGroupItemList(std.cz* __this)
	{
		Module.iiz(__this);
	}

	public static unsafe std.cz.iterator* BeginGroupItemList(std.cz* __this, std.cz.iterator* __retval)
	{
		Module.ijh(__retval, ((int*)__this)[1]);
		std.cz.iterator* result = __retval;
		return result;
	}

	public static unsafe std.cz.iterator* EndGroupItemList(std.cz* __this, std.cz.iterator* __retval)
	{
		Module.ijh(__retval, ((int*)__this)[2]);
		std.cz.iterator* result = __retval;
		return result;
	}

	/// <summary>
	/// Initializes the iterator through fzj, passing it as a const_iterator.
	/// </summary>
	[SpecialName]
	public static unsafe std.am.iterator* ConstructItemListIterator(std.am.iterator* __this)
	{
		Module.fzj((std.am.const_iterator*)__this);
		return __this;
	}

	/// <summary>
	/// Iterators over the frame list come from words 1 and 2 through ijv.
	/// </summary>
	public static unsafe std.hz.iterator* BeginFrameList(std.hz* __this, std.hz.iterator* __retval)
	{
		Module.ijv(__retval, ((int*)__this)[1]);
		std.hz.iterator* result = __retval;
		return result;
	}

	public static unsafe std.hz.iterator* EndFrameList(std.hz* __this, std.hz.iterator* __retval)
	{
		Module.ijv(__retval, ((int*)__this)[2]);
		std.hz.iterator* result = __retval;
		return result;
	}

	/// <summary>
	/// Counts 4-byte slots between word 1 and word 2, returning 0 when word 1 is zero.
	/// </summary>
	public static unsafe uint GetYfListSize(std.yf* __this)
	{
		int result;
		if (((int*)__this)[1] == 0)
		{
			result = 0;
		}
		else
		{
			result = ((int*)__this)[2] - ((int*)__this)[1] >> 2;
		}
		return (uint)result;
	}

	/// <summary>
	/// Iterators over the menu list come from words 1 and 2 through ikg.
	/// </summary>
	public static unsafe std.mv.iterator* BeginMenuList(std.mv* __this, std.mv.iterator* __retval)
	{
		Module.ikg(__retval, ((int*)__this)[1]);
		std.mv.iterator* result = __retval;
		return result;
	}

	public static unsafe std.mv.iterator* EndMenuList(std.mv* __this, std.mv.iterator* __retval)
	{
		Module.ikg(__retval, ((int*)__this)[2]);
		std.mv.iterator* result = __retval;
		return result;
	}

	/// <summary>
	/// Unlike the other lists, the start here is read through the pointer returned by ijd and the
	/// end comes from word 1, so this list has a different layout.
	/// </summary>
	public static unsafe std.yl.iterator* BeginZwList(std.yl* __this, std.yl.iterator* __retval)
	{
		Module.ika(__retval, *(int*)Module.ijd(__this));
		std.yl.iterator* result = __retval;
		return result;
	}

	public static unsafe std.yl.iterator* EndZwList(std.yl* __this, std.yl.iterator* __retval)
	{
		Module.ika(__retval, ((int*)__this)[1]);
		std.yl.iterator* result = __retval;
		return result;
	}

	/// <summary>
	/// Returns the slot the iterator points at, found by ijf, so writes through it change the list.
	/// </summary>
	public static unsafe hCVar** DereferenceVarIterator(std.eo.iterator* __this)
	{
		hCVar** ptr = Module.ijf((std.eo.const_iterator*)__this);
		return ptr;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool VarIteratorLess(std.eo.const_iterator* __this, std.eo.const_iterator* _Right)
	{
		// Stored addresses are compared as unsigned, so addresses above 0x7FFFFFFF still order
		// correctly.
		byte b = (((uint)*(int*)__this < (uint)*(int*)_Right) ? ((byte)1) : ((byte)0));
		return b != 0;
	}

	/// <summary>
	/// Initializes the gl iterator through ghb; DereferenceGlIterator returns the std.qo element it
	/// points to through ijg.
	/// </summary>
	[SpecialName]
	public static unsafe std.gl.iterator* ConstructGlIterator(std.gl.iterator* __this)
	{
		Module.ghb((std.gl.const_iterator*)__this);
		return __this;
	}

	public static unsafe std.qo* DereferenceGlIterator(std.gl.iterator* __this)
	{
		std.qo* ptr = Module.ijg(__this);
		return ptr;
	}

	/// <summary>
	/// Returns the descriptor slot through iji; the Differ helper below inverts ijj.
	/// </summary>
	public static unsafe hCgroupItemDescriptor** DereferenceGroupItemIterator(std.cz.iterator* __this)
	{
		hCgroupItemDescriptor** ptr = Module.iji((std.cz.const_iterator*)__this);
		return ptr;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool GroupItemIteratorsDiffer(std.cz.const_iterator* __this, std.cz.const_iterator* _Right)
	{
		byte b = (!Module.ijj(__this, _Right)) ? ((byte)1) : ((byte)0);
		return b != 0;
	}

	/// <summary>
	/// Destroys the grid-group list through ijl; the Begin and End helpers build iterators from
	/// words 1 and 2 through ijo.
	/// </summary>
	public static unsafe void DestroyGridGroupList(std.ye* __this)
	{
		Module.ijl(__this);
	}

	public static unsafe std.ye.iterator* BeginGridGroupList(std.ye* __this, std.ye.iterator* __retval)
	{
		Module.ijo(__retval, ((int*)__this)[1]);
		std.ye.iterator* result = __retval;
		return result;
	}

	public static unsafe std.ye.iterator* EndGridGroupList(std.ye* __this, std.ye.iterator* __retval)
	{
		Module.ijo(__retval, ((int*)__this)[2]);
		std.ye.iterator* result = __retval;
		return result;
	}

	public static unsafe uint GetGridGroupListSize(std.ye* __this)
	{
		int result;
		if (((int*)__this)[1] == 0)
		{
			result = 0;
		}
		else
		{
			// Grid-group elements are 48 bytes, so a used span of 96 bytes gives 2; as in the
			// other counts, a zero start word means 0.
			result = (((int*)__this)[2] - ((int*)__this)[1]) / 48;
		}
		return (uint)result;
	}

	/// <summary>
	/// Returns the element through ijp; the Differ helper below inverts ijq.
	/// </summary>
	public static unsafe gridGroupDesc* DereferenceGridGroupIterator(std.ye.iterator* __this)
	{
		gridGroupDesc* ptr = Module.ijp((std.ye.const_iterator*)__this);
		return ptr;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool GridGroupIteratorsDiffer(std.ye.const_iterator* __this, std.ye.const_iterator* _Right)
	{
		byte b = (!Module.ijq(__this, _Right)) ? ((byte)1) : ((byte)0);
		return b != 0;
	}

	/// <summary>
	/// Returns the CValueVarient element through ijt; ValueIteratorsDiffer inverts iju.
	/// </summary>
	public static unsafe CValueVarient* DereferenceValueIterator(std.ey.iterator* __this)
	{
		CValueVarient* ptr = Module.ijt((std.ey.const_iterator*)__this);
		return ptr;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool ValueIteratorsDiffer(std.ey.const_iterator* __this, std.ey.const_iterator* _Right)
	{
		byte b = (!Module.iju(__this, _Right)) ? ((byte)1) : ((byte)0);
		return b != 0;
	}

	/// <summary>
	/// Returns the frame slot through ijw; frames are stored as 4-byte pointers, which is why the
	/// increment below adds 4.
	/// </summary>
	public static unsafe hCframe** DereferenceFrameIterator(std.hz.iterator* __this)
	{
		hCframe** ptr = Module.ijw((std.hz.const_iterator*)__this);
		return ptr;
	}

	/// <summary>
	/// Moves to the next frame slot and returns the same iterator.
	/// </summary>
	public static unsafe std.hz.iterator* IncrementFrameIterator(std.hz.iterator* _this)
	{
		*(int*)_this = *(int*)_this + 4;
		std.hz.iterator* result = _this;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool FrameIteratorsDiffer(std.hz.const_iterator* __this, std.hz.const_iterator* _Right)
	{
		byte b = (!Module.ijx(__this, _Right)) ? ((byte)1) : ((byte)0);
		return b != 0;
	}

	/// <summary>
	/// Returns the uint element through ijz; the less-than helper below compares addresses as
	/// unsigned, like VarIteratorLess.
	/// </summary>
	public static unsafe uint* DereferenceUIntIterator(std.ek.iterator* __this)
	{
		uint* ptr = Module.ijz((std.ek.const_iterator*)__this);
		return ptr;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool UIntIteratorLess(std.ek.const_iterator* __this, std.ek.const_iterator* _Right)
	{
		byte b = (((uint)*(int*)__this < (uint)*(int*)_Right) ? ((byte)1) : ((byte)0));
		return b != 0;
	}

	/// <summary>
	/// Returns the element through ikb; ZwIteratorsDiffer inverts ikc.
	/// </summary>
	public static unsafe std.zw* DereferenceZwIterator(std.yl.iterator* __this)
	{
		std.zw* ptr = Module.ikb(__this);
		return ptr;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool ZwIteratorsDiffer(std.yl.const_iterator* __this, std.yl.const_iterator* _Right)
	{
		byte b = (!Module.ikc(__this, _Right)) ? ((byte)1) : ((byte)0);
		return b != 0;
	}

	/// <summary>
	/// Initializes the message iterator through ike; DereferenceMessageIterator uses ikd.
	/// </summary>
	[SpecialName]
	public static unsafe std.hq.iterator* ConstructMessageIterator(std.hq.iterator* __this)
	{
		Module.ike((std.hq.const_iterator*)__this);
		return __this;
	}

	public static unsafe hCmessage* DereferenceMessageIterator(std.hq.iterator* __this)
	{
		hCmessage* ptr = Module.ikd(__this);
		return ptr;
	}

	/// <summary>
	/// Moves by one 16-bit-aligned message of 16 bytes, matching the element size used by
	/// GetMessageListSize.
	/// </summary>
	public static unsafe std.hq.iterator* IncrementMessageIterator(std.hq.iterator* __this)
	{
		*(int*)__this = *(int*)__this + 16;
		std.hq.iterator* result = __this;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool MessageIteratorsDiffer(std.hq.const_iterator* __this, std.hq.const_iterator* _Right)
	{
		byte b = (!Module.ikf(__this, _Right)) ? ((byte)1) : ((byte)0);
		return b != 0;
	}

	/// <summary>
	/// Returns the menu slot through ikh; MenuIteratorLess compares the stored addresses as
	/// unsigned.
	/// </summary>
	public static unsafe hCmenu** DereferenceMenuIterator(std.mv.iterator* __this)
	{
		hCmenu** ptr = Module.ikh((std.mv.const_iterator*)__this);
		return ptr;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool MenuIteratorLess(std.mv.const_iterator* __this, std.mv.const_iterator* _Right)
	{
		byte b = (((uint)*(int*)__this < (uint)*(int*)_Right) ? ((byte)1) : ((byte)0));
		return b != 0;
	}

	/// <summary>
	/// Capacity in slots is (storage end - start) / 4, which is 0 when no storage exists;
	/// AssignItemList uses it to decide whether it can reuse the block.
	/// </summary>
	public static unsafe uint GetItemListCapacity(std.am* __this)
	{
		int result;
		if (((int*)__this)[1] == 0)
		{
			result = 0;
		}
		else
		{
			result = ((int*)__this)[3] - ((int*)__this)[1] >> 2;
		}
		return (uint)result;
	}

	/// <summary>
	/// Const iterators over the item list are built by fzj from word 1 and word 2.
	/// </summary>
	public static unsafe std.am.const_iterator* BeginItemList(std.am* __this, std.am.const_iterator* __retval)
	{
		Module.fzj(__retval, ((int*)__this)[1]);
		std.am.const_iterator* result = __retval;
		return result;
	}

	public static unsafe std.am.const_iterator* EndItemList(std.am* __this, std.am.const_iterator* __retval)
	{
		Module.fzj(__retval, ((int*)__this)[2]);
		std.am.const_iterator* result = __retval;
		return result;
	}

	/// <summary>
	/// Gives the list fresh storage for _Capacity pointers and returns whether it did. The three
	/// words are zeroed first, so on any path that does not allocate, the list reads as empty.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool BuyItemList(std.am* __this, uint _Capacity)
	{
		((int*)__this)[1] = 0;
		((int*)__this)[2] = 0;
		((int*)__this)[3] = 0;
		int result;
		// A request for zero slots returns false and allocates nothing.
		if (_Capacity == 0u)
		{
			result = 0;
		}
		else
		{
			// When ikk reports less than _Capacity, ikm is called instead of allocating and the
			// words stay zero; otherwise ikn supplies the block. For _Capacity 5 and a block at
			// 0x2000, start = end = 0x2000 and storage end = 0x2014.
			if (Module.ikk(__this) < _Capacity)
			{
				Module.ikm(__this);
			}
			else
			{
				((int*)__this)[1] = (int)Module.ikn((std.em*)__this, _Capacity);
				((int*)__this)[2] = ((int*)__this)[1];
				((int*)__this)[3] = ((int*)__this)[1] + (int)_Capacity * 4;
			}
			result = 1;
		}
		return result != 0;
	}

	/// <summary>
	/// Destroys the pointers in [_First, _Last) through imy without freeing the block.
	/// </summary>
	public static unsafe void DestroyItemRange(std.am* __this, hCitemBase** _First, hCitemBase** _Last)
	{
		Module.imy(_First, _Last, (std.em*)__this);
	}

	/// <summary>
	/// Destroys every element, frees the block, and zeroes all three words, so a later size or
	/// capacity query returns 0 and a second call does nothing more.
	/// </summary>
	public static unsafe void TidyItemList(std.am* __this)
	{
		if (((int*)__this)[1] != 0)
		{
			Module.DestroyItemRange(__this, (hCitemBase**)((int*)__this)[1], (hCitemBase**)((int*)__this)[2]);
			// The slot count passed here is the capacity, not the used size, so the whole
			// allocated block is given back.
			Module.DeallocateItems((std.em*)__this, (hCitemBase**)((int*)__this)[1], (uint)(((int*)__this)[3] - ((int*)__this)[1] >> 2));
		}
		((int*)__this)[1] = 0;
		((int*)__this)[2] = 0;
		((int*)__this)[3] = 0;
	}

	/// <summary>
	/// Writes _Count copies of the value at _Val starting at _Ptr through imz and returns the slot
	/// just past them; for _Count 3 that is _Ptr + 12.
	/// </summary>
	public static unsafe hCitemBase** FillItemList(std.am* __this, hCitemBase** _Ptr, uint _Count, hCitemBase** _Val)
	{
		Module.imz(_Ptr, _Count, _Val, (std.em*)__this);
		hCitemBase** result = (hCitemBase**)((nint)_Ptr + (int)(_Count * 4u));
		return result;
	}

	/// <summary>
	/// Builds the list value by passing its allocator part and _Al to fqd.
	/// </summary>
	[SpecialName]
	public static unsafe std.ki* ConstructItemListValue(std.ki* __this, std.em* _Al)
	{
		Module.fqd((std.em*)__this, _Al);
		return __this;
	}

	/// <summary>
	/// The allocator has no state, so construction returns it untouched.
	/// </summary>
	[SpecialName]
	public static unsafe std.em* ConstructItemAllocator(std.em* __this)
	{
		return __this;
	}

	/// <summary>
	/// Frees the block with delete; the slot count is not used.
	/// </summary>
	public static unsafe void DeallocateItems(std.em* __this, hCitemBase** _Ptr, uint __unnamed001)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// Same fill as FillItemList for hCVar pointers, through ina; the result is _Ptr + _Count * 4.
	/// </summary>
	public static unsafe hCVar** FillVarList(std.eo* __this, hCVar** _Ptr, uint _Count, hCVar** _Val)
	{
		Module.ina(_Ptr, _Count, _Val, (std.en*)__this);
		hCVar** result = (hCVar**)((nint)_Ptr + (int)(_Count * 4u));
		return result;
	}

	/// <summary>
	/// Const iterators over the value list, built from words 1 and 2 through ilv.
	/// </summary>
	public static unsafe std.ey.const_iterator* BeginValueList(std.ey* __this, std.ey.const_iterator* __retval)
	{
		Module.ilv(__retval, ((int*)__this)[1]);
		std.ey.const_iterator* result = __retval;
		return result;
	}

	public static unsafe std.ey.const_iterator* EndValueList(std.ey* __this, std.ey.const_iterator* __retval)
	{
		Module.ilv(__retval, ((int*)__this)[2]);
		std.ey.const_iterator* result = __retval;
		return result;
	}

	/// <summary>
	/// Builds the status list value through fsl; the status allocator, like the item allocator, has
	/// no state.
	/// </summary>
	[SpecialName]
	public static unsafe std.kt* ConstructStatusListValue(std.kt* __this, std.ff* _Al)
	{
		Module.fsl((std.ff*)__this, _Al);
		return __this;
	}

	[SpecialName]
	public static unsafe std.ff* ConstructStatusAllocator(std.ff* __this)
	{
		return __this;
	}

	/// <summary>
	/// Same steps as BuyItemList for the gv list: zero the words, return false for a zero request,
	/// call iks when ikq reports less than _Capacity, otherwise take a block from iku and set start
	/// = end with storage end at start + _Capacity * 4.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool BuyGvList(std.gv* __this, uint _Capacity)
	{
		((int*)__this)[1] = 0;
		((int*)__this)[2] = 0;
		((int*)__this)[3] = 0;
		int result;
		if (_Capacity == 0u)
		{
			result = 0;
		}
		else
		{
			if (Module.ikq(__this) < _Capacity)
			{
				Module.iks(__this);
			}
			else
			{
				((int*)__this)[1] = (int)Module.iku((std.pi*)__this, _Capacity);
				((int*)__this)[2] = ((int*)__this)[1];
				((int*)__this)[3] = ((int*)__this)[1] + (int)_Capacity * 4;
			}
			result = 1;
		}
		return result != 0;
	}
}
