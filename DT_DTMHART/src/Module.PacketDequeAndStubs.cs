/*
 * Helpers that work on raw native memory by byte offset. One group runs a vector of 4-byte hPkt
 * pointer slots (ri), whose begin, end and capacity-end pointers sit at offsets 4, 8 and 12; it
 * covers sizing, reserving, popping, filling and copying through @new, memmove and plain store
 * loops. Iterators for ru and gv hold either a raw pointer or a container pointer and index pair,
 * and they move in 4-byte steps. Another group keeps managed objects in native structs as GCHandle
 * values stored as 32-bit ints. The rest runs a Modbus transaction and blocks on its event,
 * releases device and block directory fields through jum, and reads or writes record fields. Many
 * methods return fixed values or do nothing.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using DeviceDriver;
using std;

internal partial class Module
{
	public unsafe static void iug(hPkt** _Ptr)
	{
	}

	public unsafe static void iuj(ru* c)
	{
		isy(c);
	}

	/// <summary>
	/// Reads the int at offset 16 and returns it reinterpreted as unsigned, so a stored -1 comes
	/// back as 4294967295.
	/// </summary>
	public unsafe static uint iuk(ru* c)
	{
		int num = *(int*)((byte*)c + 16L);
		return (uint)num;
	}

	public unsafe static void iuq(ri* c)
	{
		isz(c);
	}

	/// <summary>
	/// Element count of an ri: (end - begin) &gt;&gt; 2, since each slot is 4 bytes. For begin
	/// 0x1000 and end 0x100C the result is 12 &gt;&gt; 2 = 3. A zero begin pointer yields 0 without
	/// reading end.
	/// </summary>
	public unsafe static uint iur(ri* c)
	{
		int num;
		if (*(int*)((byte*)c + 4L) == 0)
		{
			num = 0;
		}
		else
		{
			num = ((*(int*)((byte*)c + 8L) - *(int*)((byte*)c + 4L)) >> 2);
		}
		return (uint)num;
	}

	/// <summary>
	/// Removes the last element when the vector is not empty. itj is given the range [end - 4, end)
	/// first, and only then is end moved back one slot, so the range is computed from the old end.
	/// </summary>
	public unsafe static void iuu(ri* c)
	{
		if (!ivb(c))
		{
			itj(c, *(int*)((byte*)c + 8L) - 4, *(int*)((byte*)c + 8L));
			*(int*)((byte*)c + 8L) = *(int*)((byte*)c + 8L) - 4;
		}
	}

	/// <summary>
	/// Fills the caller's iterator e with the deque pointer c and the index read from c's offset 12
	/// (through ivr and ivw), then returns e.
	/// </summary>
	public unsafe static ru.iterator* iuv(ru* c, ru.iterator* e)
	{
		ivr(e, (uint)(*(int*)((byte*)c + 12L)), c);
		ru.iterator* result = e;
		return result;
	}

	[SpecialName]
	public unsafe static rt* gyq(rt* c)
	{
		return c;
	}

	/// <summary>
	/// Allocates room for _Count slots through iwd. The container pointer c is not used.
	/// </summary>
	public unsafe static hPkt** iuy(rt* c, uint _Count)
	{
		hPkt** result = iwd(_Count, null);
		return result;
	}

	/// <summary>
	/// Constructs one slot at _Ptr holding the value in _Val, using iwe.
	/// </summary>
	public unsafe static void iuz(rt* c, hPkt** _Ptr, hPkt** _Val)
	{
		iwe(_Ptr, _Val);
	}

	/// <summary>
	/// Capacity in slots: (capacity end - begin) &gt;&gt; 2, and 0 when begin is zero.
	/// </summary>
	public unsafe static uint iva(ri* c)
	{
		int num;
		if (*(int*)((byte*)c + 4L) == 0)
		{
			num = 0;
		}
		else
		{
			num = ((*(int*)((byte*)c + 12L) - *(int*)((byte*)c + 4L)) >> 2);
		}
		return (uint)num;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool ivb(ri* c)
	{
		// True whenever iur reports zero elements, which includes the case where nothing was ever
		// allocated.
		byte num = (byte)((iur(c) == 0) ? 1 : 0);
		return num != 0;
	}

	/// <summary>
	/// Sets begin, end and capacity end to zero before anything else, so every path starts from an
	/// empty vector. Pointers are stored as 32-bit ints, which matches a 32-bit address layout.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool ivd(ri* c, uint _Capacity)
	{
		*(int*)((byte*)c + 4L) = 0;
		*(int*)((byte*)c + 8L) = 0;
		*(int*)((byte*)c + 12L) = 0;
		int result;
		// A zero capacity returns false and leaves the vector empty with no allocation.
		if (_Capacity == 0)
		{
			result = 0;
		}
		else
		{
			// Capacities above ivm's 1073741823 go to ivo instead of allocating. Otherwise begin
			// and end both point at the new block and capacity end lies _Capacity * 4 bytes
			// further; for 5 slots at 0x2000 it becomes 0x2014.
			if (ivm(c) < _Capacity)
			{
				ivo(c);
			}
			else
			{
				*(int*)((byte*)c + 4L) = (int)iuy((rt*)c, _Capacity);
				*(int*)((byte*)c + 8L) = *(int*)((byte*)c + 4L);
				*(int*)((byte*)c + 12L) = *(int*)((byte*)c + 4L) + (int)_Capacity * 4;
			}
			result = 1;
		}
		return result != 0;
	}

	/// <summary>
	/// Writes *_Val into _Count slots starting at _Ptr, then returns the address just past the last
	/// one. With _Ptr 0x3000 and _Count 3 it returns 0x300C.
	/// </summary>
	public unsafe static hPkt** ive(ri* c, hPkt** _Ptr, uint _Count, hPkt** _Val)
	{
		iwf(_Ptr, _Count, _Val, (rt*)c);
		int num = (int)((byte*)_Ptr + _Count * 4);
		return (hPkt**)num;
	}

	[SpecialName]
	public unsafe static ry* ivf(ry* c, rt* _Al)
	{
		gyq((rt*)c, _Al);
		return c;
	}

	public unsafe static hPkt** ivh(ru.iterator* c)
	{
		hPkt** result = ivs((ru.const_iterator*)c);
		return result;
	}

	public unsafe static uint ivi(ru* c)
	{
		// Passes c + 1 as the allocator pointer, but ivt ignores its argument, so the result is
		// the same fixed maximum.
		uint result = ivt((rt*)((byte*)c + 1L));
		return result;
	}

	[SpecialName]
	public unsafe static si* ivk(si* c, rt* _Al)
	{
		iwg((sj*)c, _Al);
		return c;
	}

	public unsafe static hPkt*** ivl(sj* c, uint _Count)
	{
		hPkt*** result = iwh(_Count, null);
		return result;
	}

	public unsafe static uint ivm(ri* c)
	{
		uint result = ivt((rt*)c);
		return result;
	}

	/// <summary>
	/// Moves the iterator back _Off slots by calling ivu with the negated offset.
	/// </summary>
	public unsafe static ri.iterator* ivq(ri.iterator* c, int _Off)
	{
		ri.iterator* result = ivu(c, -_Off);
		return result;
	}

	[SpecialName]
	public unsafe static ru.iterator* ivr(ru.iterator* c, uint _Off, ru* _Pdeque)
	{
		ivw((ru.const_iterator*)c, _Off, _Pdeque);
		return c;
	}

	/// <summary>
	/// Returns 1073741823 whatever c is. The constant is positive, so the branch that returns 1 is
	/// never taken.
	/// </summary>
	public unsafe static uint ivt(rt* c)
	{
		uint num = 1073741823u;
		uint result;
		if (0u < num)
		{
			result = num;
		}
		else
		{
			result = 1u;
		}
		return result;
	}

	/// <summary>
	/// Adds _Off * 4 bytes to the stored pointer, so a negative _Off moves it backward.
	/// </summary>
	public unsafe static ri.iterator* ivu(ri.iterator* c, int _Off)
	{
		*(int*)((void*)c) = *(int*)((void*)c) + _Off * 4;
		ri.iterator* result = c;
		return result;
	}

	/// <summary>
	/// Distance in slots between two iterators. The arithmetic shift keeps the sign, so 0x1010 -
	/// 0x1004 = 12 gives 3 and the reverse order gives -3.
	/// </summary>
	public unsafe static int ivv(ri.const_iterator* c, ri.const_iterator* _Right)
	{
		int num = *(int*)((void*)c) - *(int*)((void*)_Right);
		int result = num >> 2;
		return result;
	}

	/// <summary>
	/// A ru iterator is a (deque pointer, index) pair: the deque goes at offset 0 and the index at
	/// offset 4.
	/// </summary>
	[SpecialName]
	public unsafe static ru.const_iterator* ivw(ru.const_iterator* c, uint _Off, ru* _Pdeque)
	{
		*(int*)((void*)c) = (int)_Pdeque;
		*(int*)((byte*)c + 4L) = (int)_Off;
		return c;
	}

	public unsafe static void ivx(uint* _First, uint _Count, uint* _Val, ej* __unnamed003, _Scalar_ptr_iterator_tag __unnamed004)
	{
		iwl(_First, _Count, _Val);
	}

	/// <summary>
	/// Backward copy that places [_First, _Last) so it ends at _Dest. With 3 elements and _Dest
	/// 0x4010, the bytes land at 0x4004 to 0x4010 and 0x4004 is returned. memmove tolerates
	/// overlapping ranges.
	/// </summary>
	public unsafe static uint* ivy(uint* _First, uint* _Last, uint* _Dest, _Scalar_ptr_iterator_tag __unnamed003)
	{
		int num = (int)((long)(byte*)_Last - (long)(byte*)_First >> 2);
		void* ptr = memmove((void*)((byte*)_Dest - num * 4), (void*)_First, (uint)(num * 4));
		return (uint*)ptr;
	}

	/// <summary>
	/// Returns a tag value that only selects the overload of the next call. Callers never read its
	/// contents.
	/// </summary>
	public unsafe static _Scalar_ptr_iterator_tag ivz(hPkt** __unnamed000, hPkt** __unnamed001)
	{
		_Scalar_ptr_iterator_tag _Scalar_ptr_iterator_tag;
		_Scalar_ptr_iterator_tag result = _Scalar_ptr_iterator_tag;
		return result;
	}

	public unsafe static void iuf(hPkt** _First, hPkt** _Last, rt* _Al, _Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	/// <summary>
	/// Forward copy of pointer-to-pointer slots through iwn. Returns the end of the written
	/// destination.
	/// </summary>
	public unsafe static hPkt*** iwa(hPkt*** _First, hPkt*** _Last, hPkt*** _Dest, sj* _Al)
	{
		_Scalar_ptr_iterator_tag _Scalar_ptr_iterator_tag = iwm(_First, _Dest);
		hPkt*** result = iwn(_First, _Last, _Dest, _Al, _Scalar_ptr_iterator_tag);
		return result;
	}

	public unsafe static void iwb(hPkt*** _First, uint _Count, hPkt*** _Val, sj* _Al)
	{
		_Scalar_ptr_iterator_tag _Scalar_ptr_iterator_tag = iwm(_First, _First);
		iwo(_First, _Count, _Val, _Al, _Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Forwards to the four-argument overload, whose body is empty, so the range is left untouched.
	/// </summary>
	public unsafe static void iwc(hPkt*** _First, hPkt*** _Last, sj* _Al)
	{
		_Scalar_ptr_iterator_tag _Scalar_ptr_iterator_tag = iwm(_First, _Last);
		iwc(_First, _Last, _Al, _Scalar_ptr_iterator_tag);
	}

	public unsafe static hPkt** iwd(uint _Count, hPkt** __unnamed001)
	{
		void* value = @new(_Count * 4u);
		return (hPkt**)value;
	}

	public unsafe static void iwe(hPkt** _Ptr, hPkt** _Val)
	{
		hPkt** ptr = (hPkt**)@new(4u, (void*)_Ptr);
		hPkt** result;
		if (ptr != null)
		{
			*(int*)ptr = *(int*)_Val;
			result = ptr;
		}
		else
		{
			result = null;
		}
	}

	public unsafe static void iwf(hPkt** _First, uint _Count, hPkt** _Val, rt* _Al)
	{
		_Scalar_ptr_iterator_tag _Scalar_ptr_iterator_tag = ivz(_First, _First);
		iwp(_First, _Count, _Val, _Al, _Scalar_ptr_iterator_tag);
	}

	[SpecialName]
	public unsafe static sj* iwg(sj* c, rt* __unnamed000)
	{
		return c;
	}

	public unsafe static hPkt*** iwh(uint _Count, hPkt*** __unnamed001)
	{
		void* value = @new(_Count * 4u);
		return (hPkt***)value;
	}

	public unsafe static hPkt** iwi(ri* c, hPkt** _First, hPkt** _Last, hPkt** _Ptr)
	{
		hPkt** result = iwq(_First, _Last, _Ptr, (rt*)c);
		return result;
	}

	/// <summary>
	/// Stores *_Val into every slot of [_First, _Last). An empty range writes nothing.
	/// </summary>
	public unsafe static void iwj(hPkt** _First, hPkt** _Last, hPkt** _Val)
	{
		while ((long)(byte*)_First != (long)(byte*)_Last)
		{
			*(int*)_First = *(int*)_Val;
			_First = (hPkt**)((byte*)_First + 4L);
		}
	}

	public unsafe static hPkt** iwk(hPkt** _First, hPkt** _Last, hPkt** _Dest)
	{
		_Scalar_ptr_iterator_tag _Scalar_ptr_iterator_tag = ivz(_First, _Dest);
		hPkt** result = iwr(_First, _Last, _Dest, _Scalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Writes *_Val into _Count consecutive uint slots. A zero count writes nothing.
	/// </summary>
	public unsafe static void iwl(uint* _First, uint _Count, uint* _Val)
	{
		while (0u < _Count)
		{
			*(int*)_First = *(int*)_Val;
			_Count -= 1u;
			_First = (uint*)((byte*)_First + 4L);
		}
	}

	public unsafe static _Scalar_ptr_iterator_tag iwm(hPkt*** __unnamed000, hPkt*** __unnamed001)
	{
		_Scalar_ptr_iterator_tag _Scalar_ptr_iterator_tag;
		_Scalar_ptr_iterator_tag result = _Scalar_ptr_iterator_tag;
		return result;
	}

	/// <summary>
	/// Slot count is the byte difference &gt;&gt; 2. After memmove copies the block forward, the
	/// return value is _Dest advanced by that many slots. For 2 slots copied to 0x5000 the result
	/// is 0x5008.
	/// </summary>
	public unsafe static hPkt*** iwn(hPkt*** _First, hPkt*** _Last, hPkt*** _Dest, sj* __unnamed003, _Scalar_ptr_iterator_tag __unnamed004)
	{
		uint num = (uint)((int)((long)(byte*)_Last - (long)(byte*)_First >> 2));
		int result = (int)memmove((void*)_Dest, (void*)_First, num * 4) + (int)(num * 4);
		return (hPkt***)result;
	}

	public unsafe static void iwo(hPkt*** _First, uint _Count, hPkt*** _Val, sj* __unnamed003, _Scalar_ptr_iterator_tag __unnamed004)
	{
		iws(_First, _Count, _Val);
	}

	public unsafe static void iwc(hPkt*** _First, hPkt*** _Last, sj* _Al, _Scalar_ptr_iterator_tag __unnamed003)
	{
	}

	public unsafe static void iwp(hPkt** _First, uint _Count, hPkt** _Val, rt* __unnamed003, _Scalar_ptr_iterator_tag __unnamed004)
	{
		iwt(_First, _Count, _Val);
	}

	public unsafe static hPkt** iwq(hPkt** _First, hPkt** _Last, hPkt** _Dest, rt* _Al)
	{
		_Scalar_ptr_iterator_tag _Scalar_ptr_iterator_tag = ivz(_First, _Dest);
		hPkt** result = iwu(_First, _Last, _Dest, _Al, _Scalar_ptr_iterator_tag);
		return result;
	}

	/// <summary>
	/// Same backward placement as ivy, for hPkt* slots: the block ends at _Dest and its start is
	/// returned.
	/// </summary>
	public unsafe static hPkt** iwr(hPkt** _First, hPkt** _Last, hPkt** _Dest, _Scalar_ptr_iterator_tag __unnamed003)
	{
		int num = (int)((long)(byte*)_Last - (long)(byte*)_First >> 2);
		void* ptr = memmove((void*)((byte*)_Dest - num * 4), (void*)_First, (uint)(num * 4));
		return (hPkt**)ptr;
	}

	public unsafe static void iws(hPkt*** _First, uint _Count, hPkt*** _Val)
	{
		while (0u < _Count)
		{
			*(int*)_First = *(int*)_Val;
			_Count -= 1u;
			_First = (hPkt***)((byte*)_First + 4L);
		}
	}

	public unsafe static void iwt(hPkt** _First, uint _Count, hPkt** _Val)
	{
		while (0u < _Count)
		{
			*(int*)_First = *(int*)_Val;
			_Count -= 1u;
			_First = (hPkt**)((byte*)_First + 4L);
		}
	}

	public unsafe static hPkt** iwu(hPkt** _First, hPkt** _Last, hPkt** _Dest, rt* __unnamed003, _Scalar_ptr_iterator_tag __unnamed004)
	{
		uint num = (uint)((int)((long)(byte*)_Last - (long)(byte*)_First >> 2));
		int result = (int)memmove((void*)_Dest, (void*)_First, num * 4) + (int)(num * 4);
		return (hPkt**)result;
	}

	public unsafe static uint iwv(hCtransaction* c)
	{
		// Reads the int at offset 12 of the transaction as unsigned.
		int num = *(int*)((byte*)c + 12L);
		return (uint)num;
	}

	/// <summary>
	/// Treats the object as its CDTMCommSupport base and runs iqk on it.
	/// </summary>
	public unsafe static void iwy(CDTMCommSupportTELRALOR* c)
	{
		iqk((CDTMCommSupport*)c);
	}

	/// <summary>
	/// Offset 0 already holds an allocated GCHandle as a 32-bit int. This keeps that same handle
	/// and only retargets it to t.
	/// </summary>
	[SpecialName]
	public unsafe static aag* ixd(aag* c, CSDKAsyncStatus t)
	{
		GCHandle target;
		IntPtr value = default(IntPtr);
		value = new IntPtr(*(int*)c);
		target = (GCHandle)value;
		target.Target = t;
		aag* result = c;
		return result;
	}

	/// <summary>
	/// Copy step: allocates a second GCHandle to the object that r's handle targets and stores it
	/// in c. The two structs then hold separate handles to one object, and each handle has to be
	/// freed on its own.
	/// </summary>
	[SpecialName]
	public unsafe static aaf* iry(aaf* c, aaf* r)
	{
		IntPtr target;
		GCHandle gCHandle;
		GCHandle gCHandle2;
		GCHandle gCHandle3;
		IntPtr value = default(IntPtr);
		value = new IntPtr(*(int*)r);
		gCHandle3 = (GCHandle)value;
		gCHandle2 = GCHandle.Alloc(gCHandle3.Target);
		gCHandle = gCHandle2;
		target = (IntPtr)gCHandle;
		IntPtr value2 = default(IntPtr);
		value2 = target;
		*(int*)c = value2.ToInt32();
		return c;
	}

	[SpecialName]
	public unsafe static aae* isd(aae* c, aae* r)
	{
		IntPtr target;
		GCHandle gCHandle;
		GCHandle gCHandle2;
		GCHandle gCHandle3;
		IntPtr value = default(IntPtr);
		value = new IntPtr(*(int*)r);
		gCHandle3 = (GCHandle)value;
		gCHandle2 = GCHandle.Alloc(gCHandle3.Target);
		gCHandle = gCHandle2;
		target = (IntPtr)gCHandle;
		IntPtr value2 = default(IntPtr);
		value2 = target;
		*(int*)c = value2.ToInt32();
		return c;
	}

	/// <summary>
	/// Resolves the stored handle to its object and casts it. The cast throws InvalidCastException
	/// if the target is not an ISDKCommServer.
	/// </summary>
	public unsafe static SDKTYPELIBLib.ISDKCommServer ixe(aae* c)
	{
		GCHandle target;
		IntPtr value = default(IntPtr);
		value = new IntPtr(*(int*)c);
		target = (GCHandle)value;
		object target2 = target.Target;
		return (SDKTYPELIBLib.ISDKCommServer)target2;
	}

	[SpecialName]
	public unsafe static aad* ish(aad* c, aad* r)
	{
		IntPtr target;
		GCHandle gCHandle;
		GCHandle gCHandle2;
		GCHandle gCHandle3;
		IntPtr value = default(IntPtr);
		value = new IntPtr(*(int*)r);
		gCHandle3 = (GCHandle)value;
		gCHandle2 = GCHandle.Alloc(gCHandle3.Target);
		gCHandle = gCHandle2;
		target = (IntPtr)gCHandle;
		IntPtr value2 = default(IntPtr);
		value2 = target;
		*(int*)c = value2.ToInt32();
		return c;
	}

	public unsafe static void ixh(CDTMCommSupportModbus* c)
	{
		iqk((CDTMCommSupport*)c);
	}

	/// <summary>
	/// Starts an asynchronous transaction on the comm server held at offset 208, passing the status
	/// object held at offset 188. It then blocks on that status object's TransactionEvent with no
	/// timeout, so it returns true only once the event is signalled.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool ixk(CDTMCommSupportModbus* c, CSDKMODBUSProtocol pTELRALORProtocol)
	{
		bool flag = false;
		ixe((aae*)((byte*)c + 208L)).AsynchronousTransaction((SDKTYPELIBLib.ISDKAsyncStatus)irw((aag*)((byte*)c + 188L)), pTELRALORProtocol);
		flag = irx((aag*)((byte*)c + 188L)).TransactionEvent.WaitOne();
		bool result = flag;
		return result;
	}

	/// <summary>
	/// Stores the offline device pointer at offset 204 as a 32-bit int.
	/// </summary>
	public unsafe static void ixo(CDTMCommSupportOffline* c, hCddbDevice* pOfflineDev)
	{
		*(int*)((byte*)c + 204L) = (int)pOfflineDev;
	}

	public unsafe static void iya(CDTMCommSupportOffline* c)
	{
	}

	public unsafe static void iyb(CDTMCommSupportOffline* c)
	{
	}

	/// <summary>
	/// Reports false without looking at c.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool iyc(CDTMCommSupportOffline* c)
	{
		bool result = false;
		return result;
	}

	/// <summary>
	/// Returns 1 without using its arguments, as do the five file-support methods after it.
	/// </summary>
	public unsafe static int iyh(CDTMFileSupport* c, j* __unnamed000, gx* __unnamed001)
	{
		int result = 1;
		return result;
	}

	public unsafe static int iyi(CDTMFileSupport* c, Identity_s* __unnamed000)
	{
		int result = 1;
		return result;
	}

	public unsafe static int iyj(CDTMFileSupport* c, Identity_s* __unnamed000, uint __unnamed001, [MarshalAs(UnmanagedType.U1)]bool __unnamed002)
	{
		int result = 1;
		return result;
	}

	public unsafe static int iyk(CDTMFileSupport* c)
	{
		int result = 1;
		return result;
	}

	public unsafe static int iyl(CDTMFileSupport* c, byte* __unnamed000, int* __unnamed001, uint __unnamed002)
	{
		int result = 1;
		return result;
	}

	public unsafe static int iym(CDTMFileSupport* c, byte* __unnamed000, int __unnamed001)
	{
		int result = 1;
		return result;
	}

	/// <summary>
	/// Wraps the Windows tick count: milliseconds since system start, which wraps to zero after
	/// about 49.7 days.
	/// </summary>
	public static uint ddbGetTickCount()
	{
		uint tickCount = GetTickCount();
		return tickCount;
	}

	/// <summary>
	/// Returns the id of the calling thread.
	/// </summary>
	public static uint getTHID()
	{
		uint currentThreadId = GetCurrentThreadId();
		return currentThreadId;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static bool openIni()
	{
		bool result = true;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static bool closeIni()
	{
		bool result = true;
		return result;
	}

	public static void systemFlush()
	{
	}

	/// <summary>
	/// Ignores channel, error number and text, and returns 0.
	/// </summary>
	public unsafe static int logoutV(int channel, int errNumber, sbyte* vL)
	{
		int result = 0;
		return result;
	}

	/// <summary>
	/// Cleans the shared FLAT_DEVICE_DIR part first, then passes the extra field at offset 84 to
	/// jum. Zeroing that field afterward means it no longer holds the released value.
	/// </summary>
	public unsafe static void ofc_cleanupFLAT_DEVICE_DIR_6(FLAT_DEVICE_DIR_6* device_dir, [MarshalAs(UnmanagedType.U1)]bool stringstoo)
	{
		ofc_cleanupFLAT_DEVICE_DIR((FLAT_DEVICE_DIR*)device_dir, stringstoo);
		jum(*(int*)((byte*)device_dir + 84L));
		*(int*)((byte*)device_dir + 84L) = 0;
	}

	public unsafe static void ofc_cleanupBIN_DEVICE_DIR(BIN_DEVICE_DIR* devdir)
	{
	}

	/// <summary>
	/// Releases nine fields at offsets 12 through 76 in steps of 8, zeroing each after it is passed
	/// to jum.
	/// </summary>
	public unsafe static void ofc_cleanupBIN_DEVICE_DIR_6(BIN_DEVICE_DIR_6* devdir)
	{
		jum(*(int*)((byte*)devdir + 12L));
		*(int*)((byte*)devdir + 12L) = 0;
		jum(*(int*)((byte*)devdir + 20L));
		*(int*)((byte*)devdir + 20L) = 0;
		jum(*(int*)((byte*)devdir + 28L));
		*(int*)((byte*)devdir + 28L) = 0;
		jum(*(int*)((byte*)devdir + 36L));
		*(int*)((byte*)devdir + 36L) = 0;
		jum(*(int*)((byte*)devdir + 44L));
		*(int*)((byte*)devdir + 44L) = 0;
		jum(*(int*)((byte*)devdir + 52L));
		*(int*)((byte*)devdir + 52L) = 0;
		jum(*(int*)((byte*)devdir + 60L));
		*(int*)((byte*)devdir + 60L) = 0;
		jum(*(int*)((byte*)devdir + 68L));
		*(int*)((byte*)devdir + 68L) = 0;
		jum(*(int*)((byte*)devdir + 76L));
		*(int*)((byte*)devdir + 76L) = 0;
	}

	/// <summary>
	/// Releases fourteen fields: offsets 12 to 68 and 84 to 124, in steps of 8. Offset 76 is not
	/// touched.
	/// </summary>
	public unsafe static void ofc_cleanupBIN_BLOCK_DIR_6(BIN_BLOCK_DIR_6* block)
	{
		jum(*(int*)((byte*)block + 12L));
		*(int*)((byte*)block + 12L) = 0;
		jum(*(int*)((byte*)block + 20L));
		*(int*)((byte*)block + 20L) = 0;
		jum(*(int*)((byte*)block + 28L));
		*(int*)((byte*)block + 28L) = 0;
		jum(*(int*)((byte*)block + 36L));
		*(int*)((byte*)block + 36L) = 0;
		jum(*(int*)((byte*)block + 44L));
		*(int*)((byte*)block + 44L) = 0;
		jum(*(int*)((byte*)block + 52L));
		*(int*)((byte*)block + 52L) = 0;
		jum(*(int*)((byte*)block + 60L));
		*(int*)((byte*)block + 60L) = 0;
		jum(*(int*)((byte*)block + 68L));
		*(int*)((byte*)block + 68L) = 0;
		jum(*(int*)((byte*)block + 84L));
		*(int*)((byte*)block + 84L) = 0;
		jum(*(int*)((byte*)block + 92L));
		*(int*)((byte*)block + 92L) = 0;
		jum(*(int*)((byte*)block + 100L));
		*(int*)((byte*)block + 100L) = 0;
		jum(*(int*)((byte*)block + 108L));
		*(int*)((byte*)block + 108L) = 0;
		jum(*(int*)((byte*)block + 116L));
		*(int*)((byte*)block + 116L) = 0;
		jum(*(int*)((byte*)block + 124L));
		*(int*)((byte*)block + 124L) = 0;
	}

	[SpecialName]
	public unsafe static Identity_s* iyo(Identity_s* c)
	{
		iyp(c);
		return c;
	}

	/// <summary>
	/// Clears the identity record field by field: shorts at 0, 2 and 18, bytes 4 to 10, the int at
	/// 12, and bytes 16, 17, 20 and 21. Byte 11 is left as it was.
	/// </summary>
	public unsafe static void iyp(Identity_s* c)
	{
		*(short*)((byte*)c + 18L) = 0;
		*(short*)((byte*)c + 2L) = 0;
		*(short*)c = 0;
		*(byte*)((byte*)c + 9L) = 0;
		*(byte*)((byte*)c + 4L) = 0;
		*(byte*)((byte*)c + 10L) = 0;
		*(byte*)((byte*)c + 8L) = 0;
		*(byte*)((byte*)c + 7L) = 0;
		*(byte*)((byte*)c + 6L) = 0;
		*(byte*)((byte*)c + 5L) = 0;
		*(int*)((byte*)c + 12L) = 0;
		*(byte*)((byte*)c + 20L) = 0;
		*(byte*)((byte*)c + 17L) = 0;
		*(byte*)((byte*)c + 16L) = 0;
		*(byte*)((byte*)c + 21L) = 0;
	}

	public unsafe static void iyr(hCddbDevice* c, int qw)
	{
		*(int*)((byte*)c + 844L) = qw;
	}

	public unsafe static void SetDeviceMode(hCddbDevice* c, int newMode)
	{
		*(int*)((byte*)c + 84L) = newMode;
	}

	/// <summary>
	/// Swaps in the new state and returns the previous one. If the state was 2 and dSt is 5, it
	/// stores 5 and returns 2.
	/// </summary>
	public unsafe static int SetDeviceState(hCddbDevice* c, int dSt)
	{
		int num = *(int*)((byte*)c + 1004L);
		*(int*)((byte*)c + 1004L) = dSt;
		int result = num;
		return result;
	}

	/// <summary>
	/// Hands the object pointer stored at offset 892 to kdz together with e and newP, then returns
	/// e.
	/// </summary>
	public unsafe static hSdispatchPolicy_t* iyu(hCddbDevice* c, hSdispatchPolicy_t* e, hSdispatchPolicy_t newP)
	{
		kdz(*(int*)((byte*)c + 892L), e, newP);
		hSdispatchPolicy_t* result = e;
		return result;
	}

	/// <summary>
	/// Runs jcq on the object, and frees its memory only when bit 0 of e is set. c is returned
	/// either way, so after a freeing call the pointer must not be used.
	/// </summary>
	public unsafe static void* iyv(CDTMMethodSupport* c, uint e)
	{
		jcq(c);
		if ((e & 1u) != 0u)
		{
			delete((void*)c);
		}
		CDTMMethodSupport* result = c;
		return (void*)result;
	}

	/// <summary>
	/// Allocates a new GCHandle for t and writes it to offset 0. Any handle already in that slot is
	/// overwritten here, not freed.
	/// </summary>
	[SpecialName]
	public unsafe static aaf* iry(aaf* c, CDeviceDriver t)
	{
		IntPtr target;
		GCHandle gCHandle;
		GCHandle gCHandle2;
		GCHandle gCHandle3 = GCHandle.Alloc(t);
		gCHandle2 = gCHandle3;
		gCHandle = gCHandle2;
		target = (IntPtr)gCHandle;
		IntPtr value = default(IntPtr);
		value = target;
		*(int*)c = value.ToInt32();
		return c;
	}

	[SpecialName]
	public unsafe static aae* isd(aae* c, SDKTYPELIBLib.ISDKCommServer t)
	{
		IntPtr target;
		GCHandle gCHandle;
		GCHandle gCHandle2;
		GCHandle gCHandle3 = GCHandle.Alloc(t);
		gCHandle2 = gCHandle3;
		gCHandle = gCHandle2;
		target = (IntPtr)gCHandle;
		IntPtr value = default(IntPtr);
		value = target;
		*(int*)c = value.ToInt32();
		return c;
	}

	[SpecialName]
	public unsafe static aad* ish(aad* c, CDTMConfiguration t)
	{
		IntPtr target;
		GCHandle gCHandle;
		GCHandle gCHandle2;
		GCHandle gCHandle3 = GCHandle.Alloc(t);
		gCHandle2 = gCHandle3;
		gCHandle = gCHandle2;
		target = (IntPtr)gCHandle;
		IntPtr value = default(IntPtr);
		value = target;
		*(int*)c = value.ToInt32();
		return c;
	}

	/// <summary>
	/// Copy constructor that copies nothing and returns c unchanged.
	/// </summary>
	[SpecialName]
	public unsafe static aau* iyw(aau* c, aau* __unnamed000)
	{
		return c;
	}

	public unsafe static uint iyx(CrefType* c)
	{
		int num = *(int*)c;
		return (uint)num;
	}

	/// <summary>
	/// Reads the reference type from the CrefType embedded at offset 12.
	/// </summary>
	public unsafe static int iyy(hCreference* c)
	{
		uint num = iyx((CrefType*)((byte*)c + 12L));
		return (int)num;
	}

	public unsafe static uint iyz(hCbitString* c)
	{
		int num = *(int*)((byte*)c + 12L);
		return (uint)num;
	}

	/// <summary>
	/// Returns the address of the bit string embedded at offset 332. It does not read a stored
	/// pointer.
	/// </summary>
	public unsafe static hCbitString* iza(hCmenuItem* c)
	{
		int num = (int)((byte*)c + 332L);
		return (hCbitString*)num;
	}

	/// <summary>
	/// Begin iterator built from the pointer at offset 4. izc below uses offset 8 for the end.
	/// </summary>
	public unsafe static gv.iterator* izb(gv* c, gv.iterator* e)
	{
		ize(e, (uint*)(*(int*)((byte*)c + 4L)));
		gv.iterator* result = e;
		return result;
	}

	public unsafe static gv.iterator* izc(gv* c, gv.iterator* e)
	{
		ize(e, (uint*)(*(int*)((byte*)c + 8L)));
		gv.iterator* result = e;
		return result;
	}

	/// <summary>
	/// Same slot-count rule as iur, applied to a gv of uint slots.
	/// </summary>
	public unsafe static uint izd(gv* c)
	{
		int num;
		if (*(int*)((byte*)c + 4L) == 0)
		{
			num = 0;
		}
		else
		{
			num = ((*(int*)((byte*)c + 8L) - *(int*)((byte*)c + 4L)) >> 2);
		}
		return (uint)num;
	}

	[SpecialName]
	public unsafe static gv.iterator* ize(gv.iterator* c)
	{
		izi((gv.const_iterator*)c);
		return c;
	}

	public unsafe static uint* izf(gv.iterator* c)
	{
		uint* result = izj((gv.const_iterator*)c);
		return result;
	}

	/// <summary>
	/// Advances the iterator by one 4-byte uint slot.
	/// </summary>
	public unsafe static gv.iterator* izg(gv.iterator* c)
	{
		*(int*)((void*)c) = *(int*)((void*)c) + 4;
		gv.iterator* result = c;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool izh(gv.const_iterator* c, gv.const_iterator* _Right)
	{
		// Compares the stored pointers as unsigned 32-bit values.
		byte num = (byte)(((uint)(*(int*)((void*)c)) < (uint)(*(int*)((void*)_Right))) ? 1 : 0);
		return num != 0;
	}

	[SpecialName]
	public unsafe static gv.iterator* ize(gv.iterator* c, uint* _Ptr)
	{
		izi((gv.const_iterator*)c, _Ptr);
		return c;
	}

	[SpecialName]
	public unsafe static gv.const_iterator* izi(gv.const_iterator* c)
	{
		*(int*)((void*)c) = 0;
		return c;
	}

	public unsafe static uint* izj(gv.const_iterator* c)
	{
		int num = *(int*)((void*)c);
		return (uint*)num;
	}

	[SpecialName]
	public unsafe static gv.const_iterator* izi(gv.const_iterator* c, uint* _Ptr)
	{
		*(int*)((void*)c) = (int)_Ptr;
		return c;
	}

	public unsafe static _Scalar_ptr_iterator_tag dqw(int* __unnamed000, int* __unnamed001)
	{
		_Scalar_ptr_iterator_tag _Scalar_ptr_iterator_tag;
		_Scalar_ptr_iterator_tag result = _Scalar_ptr_iterator_tag;
		return result;
	}

	[SpecialName]
	public unsafe static UI_DATA_TYPE_TEXT_MESSAGE* izk(UI_DATA_TYPE_TEXT_MESSAGE* c)
	{
		*(int*)((void*)c) = 0;
		*(int*)((byte*)c + 4L) = 0;
		return c;
	}

	public unsafe static void izl(UI_DATA_TYPE_TEXT_MESSAGE* c)
	{
	}

	/// <summary>
	/// Zeroes only the ints at offsets 0, 4, 12 and 144. The rest of the combo data is left as it
	/// was.
	/// </summary>
	[SpecialName]
	public unsafe static UI_DATA_TYPE_COMBO* izo(UI_DATA_TYPE_COMBO* c)
	{
		*(int*)((void*)c) = 0;
		*(int*)((byte*)c + 4L) = 0;
		*(int*)((byte*)c + 12L) = 0;
		*(int*)((byte*)c + 144L) = 0;
		return c;
	}

	public unsafe static void izp(UI_DATA_TYPE_COMBO* c)
	{
	}

	public unsafe static int izs(hCmethodParam* c)
	{
		int num = *(int*)((void*)c);
		return num;
	}

	/// <summary>
	/// Tests bit 0 of the flags at offset 4, and izu tests bit 1. Flags 3 make both true, while
	/// flags 2 make only izu true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool izt(hCmethodParam* c)
	{
		int num;
		if ((*(int*)((byte*)c + 4L) & 1) == 0)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		byte b = (byte)num;
		return b != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool izu(hCmethodParam* c)
	{
		int num;
		if ((*(int*)((byte*)c + 4L) & 2) == 0)
		{
			num = 0;
		}
		else
		{
			num = 1;
		}
		byte b = (byte)num;
		return b != 0;
	}

	/// <summary>
	/// Returns the address of the string embedded at offset 8.
	/// </summary>
	public unsafe static j* izv(hCmethodParam* c)
	{
		int num = (int)((byte*)c + 8L);
		return (j*)num;
	}

	/// <summary>
	/// Assignment: copies the two ints at offsets 0 and 4, then copies the string at offset 8
	/// through AssignString.
	/// </summary>
	[SpecialName]
	public unsafe static hCmethodParam* izw(hCmethodParam* c, hCmethodParam* mP)
	{
		*(int*)((void*)c) = *(int*)((void*)mP);
		*(int*)((byte*)c + 4L) = *(int*)((byte*)mP + 4L);
		AssignString((j*)((byte*)c + 8L), (j*)((byte*)mP + 8L));
		hCmethodParam* result = c;
		return result;
	}

	/// <summary>
	/// Stores the argument type at offset 12, which izz reads back. izy stores the subtype at
	/// offset 16.
	/// </summary>
	public unsafe static void izx(METHOD_ARG_INFO* c, int eType)
	{
		*(int*)((byte*)c + 12L) = eType;
	}

	public unsafe static void izy(METHOD_ARG_INFO* c, int eSubType)
	{
		*(int*)((byte*)c + 16L) = eSubType;
	}

	public unsafe static int izz(METHOD_ARG_INFO* c)
	{
		int num = *(int*)((byte*)c + 12L);
		return num;
	}
}
