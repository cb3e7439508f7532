/*
 * Low-level helpers for a communication-support layer that work on native-layout structures
 * through raw pointers. They cover iterator and range routines for item, packet, string and entry
 * arrays, packet and thread-control initialisers, a packet-queue wait, and accessors for the comm
 * interface and command dispatcher. CDTMCommSupport keeps a transaction flag and a comm state
 * code, and closing a transaction signals an event on an object reached through a GC handle. The
 * aag, aaf, aae and aad wrappers hold managed objects as GC handles stored in an Int32 _gcHandle
 * field: allocate first, set or read the target next, free last, which also zeroes the field.
 */
using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DeviceDriver;
using SDKTYPELIBLib;

internal
partial class Module {
/// <summary>
/// Returns a default tag whose value carries no data; only its type matters, to whichever overload
/// it is passed.
/// </summary>
public
	static unsafe std._Scalar_ptr_iterator_tag inw(hCgroupItemDescriptor **__unnamed000, hCgroupItemDescriptor **__unnamed001) {
		std._Scalar_ptr_iterator_tag __unnamed002 = default(std._Scalar_ptr_iterator_tag);return __unnamed002;
	}

public
	static unsafe void ini(hCgroupItemDescriptor **_First, hCgroupItemDescriptor **_Last, std.pl *_Al, std._Scalar_ptr_iterator_tag __unnamed003) {
	}

/// <summary>
/// Like inw, this yields only a default tag value; the pointer arguments are never read.
/// </summary>
public
	static unsafe std._Nonscalar_ptr_iterator_tag inx(gridGroupDesc **__unnamed000, gridGroupDesc **__unnamed001) {
		std._Nonscalar_ptr_iterator_tag __unnamed002 = default(std._Nonscalar_ptr_iterator_tag);return __unnamed002;
	}

/// <summary>
/// Visits each element from _First up to, but not including, _Last and hands it to inz. Both
/// pointers are compared as int addresses, so an empty range (_First == _Last) does no work.
/// </summary>
public
	static unsafe void ink(gridGroupDesc *_First, gridGroupDesc *_Last, std.yx *_Al, std._Nonscalar_ptr_iterator_tag __unnamed003) {
		// The step is 48/sizeof(gridGroupDesc) elements per pass; _Last must be reachable by
		// repeated steps of that size or the loop will not end.
		while ((int )_First != (int )_Last) { inz(_Al, _First);_First = _First + 48/sizeof(gridGroupDesc); }
	}

/// <summary>
/// Ignores the container pointer and forwards only the element pointer to ioh.
/// </summary>
public
	static unsafe void iny(std.hp *__this, hCmessage *_Ptr) {
		ioh(_Ptr);
	}

public
	static unsafe void inz(std.yx *__this, gridGroupDesc *_Ptr) {
		ioi(_Ptr);
	}

public
	static unsafe std._Nonscalar_ptr_iterator_tag ioa(std.am.const_iterator *__unnamed000, hCitemBase ***__unnamed001) {
		std._Nonscalar_ptr_iterator_tag __unnamed002 = default(std._Nonscalar_ptr_iterator_tag);return __unnamed002;
	}

/// <summary>
/// Copies the pointer range [_First, _Last) to _Dest as one block and returns the address just past
/// the last copied slot.
/// </summary>
public
	static unsafe hCitemBase **ioc(hCitemBase **_First, hCitemBase **_Last, hCitemBase **_Dest, std.em *__unnamed003, std._Scalar_ptr_iterator_tag __unnamed004) {
		// Element count comes from the byte distance: with 4-byte pointers, a 12-byte gap gives 3.
		uint _Count = (uint)(((int )_Last - (int )_First)/sizeof(hCitemBase *));

		// memmove tolerates overlapping source and destination ranges, so this also works when
		// shifting items within one array.
		System.IntPtr iptr_return = (System.IntPtr)memmove((void*)_Dest, (void*)_First, (uint )_Count * (uint)sizeof(hCitemBase *));
		// Adds the byte size of the copied block to the address memmove returned (the
		// destination), giving the end position; for 3 pointers of 4 bytes that is _Dest plus 12
		// bytes.
		return (hCitemBase**)((int)iptr_return.ToPointer() + (int)(_Count * sizeof(hCitemBase *)));
	}

public
	static unsafe std._Nonscalar_ptr_iterator_tag iod(std.ey.const_iterator *__unnamed000, CValueVarient **__unnamed001) {
		std._Nonscalar_ptr_iterator_tag __unnamed002 = default(std._Nonscalar_ptr_iterator_tag);return __unnamed002;
	}

/// <summary>
/// Writes *_Val into _Count slots starting at _First, counting _Count down to zero; a zero count
/// writes nothing. iog does the same for hCVar pointers.
/// </summary>
public
	static unsafe void iof(hCitemBase **_First, uint _Count, hCitemBase **_Val) {
		while ((uint )0 < _Count) {
			{ _Count = _Count - 1;*_First = *_Val;_First = _First + 4/sizeof(hCitemBase *); }
		}
	}

public
	static unsafe void iog(hCVar **_First, uint _Count, hCVar **_Val) {
		while ((uint )0 < _Count) {
			{ _Count = _Count - 1;*_First = *_Val;_First = _First + 4/sizeof(hCVar *); }
		}
	}

/// <summary>
/// ioj and iok forward to ion (construct in place) and ioo (destroy), ignoring the allocator
/// argument.
/// </summary>
public
	static unsafe void ioj(std.em *__this, hCitemBase **_Ptr, hCitemBase **_Val) {
		ion(_Ptr, _Val);
	}

public
	static unsafe void iok(std.em *__this, hCitemBase **_Ptr) {
		ioo(_Ptr);
	}

public
	static unsafe std.am.const_iterator *iol(std.am.const_iterator *__this) {
		__this->_Ptr = __this->_Ptr + 4/sizeof(hCitemBase *);
		return __this;
	}

public
	static unsafe std.ey.const_iterator *iom(std.ey.const_iterator *__this) {
		__this->_Ptr = __this->_Ptr + 136/sizeof(CValueVarient);
		return __this;
	}

/// <summary>
/// Uses placement new of 4 bytes at _Ptr, then stores the pointer held in *_Val there; nothing is
/// written when placement returns null.
/// </summary>
public
	static unsafe void ion(hCitemBase **_Ptr, hCitemBase **_Val) {
		hCitemBase **placed = (hCitemBase **  )@new(4u, (void* )_Ptr);
		if (placed != null) {
			*placed = *_Val;
		}
	}

public
	static unsafe void ioo(hCitemBase **_Ptr) {
	}

/// <summary>
/// Delegates to ioq with the invariant culture, so the result does not vary with the current thread
/// culture, and returns the same object for chaining.
/// </summary>
public
	static unsafe CValueVarient *ior(CValueVarient *__this, string sValue, int varType)
	{
		ioq(__this, sValue, varType, System.Globalization.CultureInfo.InvariantCulture);
		return __this;
	}

/// <summary>
/// Runs ifj on the range list first, then frees its storage only when bit 0 of __flag is set.
/// </summary>
public
	static unsafe void* DeleteRangeList(hCRangeList *__this, uint __flag)
	{
		ifj(__this);
		// With __flag 0 the object is cleaned up but its memory is kept; with 1 (or any odd value)
		// it is also freed.
		if ((__flag & 1u) != 0) {
			delete((void*)__this);
		}
		// The original address is returned in both cases; after a freeing call it must not be
		// dereferenced.
		return (void*)__this;
	}

public
	static unsafe std.f *ema(std.f *__this) {
		return __this;
	}

public
	static unsafe std.random_access_iterator_tag *iou(std.random_access_iterator_tag *__this, std.ar.iterator *__unnamed000) {
		return __this;
	}

public
	static unsafe char *iow(std.ar.iterator *__this) {
		return ioz((std.ar.const_iterator*)__this);
	}

/// <summary>
/// Moves the char iterator forward by 2/sizeof(char) elements, which is one element because C# char
/// is 2 bytes.
/// </summary>
public
	static unsafe std.ar.iterator *iox(std.ar.iterator *__this) {
		__this->_Ptr = __this->_Ptr + 2/sizeof(char);
		return __this;
	}

/// <summary>
/// ioy is the negation of ipa, which compares the two raw char pointers.
/// </summary>
public
	static unsafe bool ioy(std.ar.const_iterator *__this, std.ar.const_iterator *_Right) {
		return !ipa(__this, _Right);
	}

public
	static unsafe char *ioz(std.ar.const_iterator *__this) {
		return __this->_Ptr;
	}

public
	static unsafe bool ipa(std.ar.const_iterator *__this, std.ar.const_iterator *_Right) {
		return __this->_Ptr == _Right->_Ptr;
	}

/// <summary>
/// Distance in chars between two iterators: two pointers 10 bytes apart give 5.
/// </summary>
public
	static unsafe int ipe(std.ar.const_iterator *__this, std.ar.const_iterator *_Right) {
		return ((int )__this->_Ptr - (int )_Right->_Ptr)/sizeof(char);
	}

/// <summary>
/// ipf and ipg build begin and end iterators over the entry array from its _First and _Last
/// pointers, writing into the caller's iterator and returning it.
/// </summary>
public
	static unsafe std.fa.iterator *ipf(std.fa *__this, std.fa.iterator *__unnamed000) {
		iph(__unnamed000, __this->_First);
		return __unnamed000;
	}

public
	static unsafe std.fa.iterator *ipg(std.fa *__this, std.fa.iterator *__unnamed000) {
		iph(__unnamed000, __this->_Last);
		return __unnamed000;
	}

/// <summary>
/// This overload resets the iterator to a null pointer via ipm; the two-argument overload sets it
/// to a given entry.
/// </summary>
public
	static unsafe std.fa.iterator *iph(std.fa.iterator *__this) {
		ipm((std.fa.const_iterator*)__this);
		return __this;
	}

public
	static unsafe aCentry *ipi(std.fa.iterator *__this) {
		return ipl(__this);
	}

/// <summary>
/// Ordering is by raw address, so both iterators must point into the same array for the result to
/// mean anything.
/// </summary>
public
	static unsafe bool ipk(std.fa.const_iterator *__this, std.fa.const_iterator *_Right) {
		return __this->_Ptr < _Right->_Ptr;
	}

public
	static unsafe std.fa.iterator *iph(std.fa.iterator *__this, aCentry* _Ptr) {
		ipm((std.fa.const_iterator*)__this, _Ptr);
		return __this;
	}

public
	static unsafe aCentry *ipl(std.fa.iterator *__this) {
		return ipn((std.fa.const_iterator*)__this);
	}

/// <summary>
/// Advances by 104/sizeof(aCentry) elements per call.
/// </summary>
public
	static unsafe std.fa.iterator *ipj(std.fa.iterator *__this) {
		__this->_Ptr = __this->_Ptr + 104/sizeof(aCentry);
		return __this;
	}

public
	static unsafe std.fa.const_iterator *ipm(std.fa.const_iterator *__this) {
		__this->_Ptr = null;
		return __this;
	}

public
	static unsafe std.fa.const_iterator *ipm(std.fa.const_iterator *__this, aCentry* _Ptr) {
		{ __this->_Ptr = _Ptr;
			return __this;
		}
	}

public
	static unsafe aCentry *ipn(std.fa.const_iterator *__this) {
		return __this->_Ptr;
	}

/// <summary>
/// Fills the caller-supplied descriptor from the variable's _Cmd field through drs and returns that
/// same buffer.
/// </summary>
public
	static unsafe hCcommandDescriptor *ipo(hCVar *__this, hCcommandDescriptor *__unnamed000) {
		drs(__unnamed000, &__this->_Cmd);
		return __unnamed000;
	}

public
	static unsafe uint ipp(hCrespCode *__this) {
		return __this->_type;
	}

/// <summary>
/// Builds the std.ar result in the caller's buffer from dyu applied to _respMsg with argument 0.
/// </summary>
public
	static unsafe std.ar *ipq(hCrespCode *__this, std.ar *__unnamed000) {
		jul(__unnamed000, dyu(&__this->_respMsg, 0u));
		return __unnamed000;
	}

public
	static unsafe uint ipr(hCrespCode *__this) {
		return __this->_fieldVar;
	}

/// <summary>
/// Maps a response code to 7 or 2. Codes 0–7, 9–13, 15, 16–23, 28, 29 and 32–95 give 7; the rest
/// (8, 14, 24–27, 30, 31 and 96–255) give 2. For example, 12 gives 7 and 8 gives 2.
/// </summary>
public
	static uint ipr(byte respCode) {
		uint retCode;
		// The 32–64 and 65–95 tests together cover 32–95 without a gap; the 0 <= test always holds
		// for a byte.
		if (((0 <= respCode) && (7 >= respCode)) || ((16 <= respCode) && (23 >= respCode)) || ((32 <= respCode) && (64 >= respCode)) || ((9 <= respCode) && (13 >= respCode)) || ((65 <= respCode) && (95 >= respCode)) || respCode == 15 || respCode == 28 || respCode == 29) {
			retCode = 7;
		}
		else
		{
			retCode = 2;
		}
		return retCode;
	}

/// <summary>
/// ips and ipt both store int 1 at offset 0 and int 0 at offset 4; ips also returns the pointer so
/// it can be used in constructor chains.
/// </summary>
public
	static unsafe hThreadCntl *ips(hThreadCntl *__this) {
		*(int*)__this = 1;
		*(int*)((byte*)__this + 4) = 0;
		return __this;
	}

public
	static unsafe void ipt(hThreadCntl *__this)
	{*(int*)__this = 1;
		*(int*)((byte*)__this + 4) = 0;
	}

/// <summary>
/// Resets a packet in place. It sets ints at offsets 0, 4 and 16 to -1, bytes 20, 21, 277 and 278
/// to 0, and the 8-byte value at offset 8 to 0, then reinitialises the embedded _appControl.
/// </summary>
public
	static unsafe void ipu(hPkt *__this)
	{*(int*)__this = -1;
		*(int*)((byte*)__this + 4) = -1;
		*(int*)((byte*)__this + 16) = -1;
		*((byte*)__this + 20) = 0;
		*((byte*)__this + 21) = 0;
		*((byte*)__this + 277) = 0;
		*((byte*)__this + 278) = 0;
		*(long*)((byte*)__this + 8) = 0L;
		// The thread control is re-set on every reset, so a reused packet does not carry over the
		// earlier control values.
		ipt(&__this->_appControl);
	}

/// <summary>
/// Initialises _appControl through ips and then runs the full reset, which sets _appControl again
/// through ipt.
/// </summary>
public
	static unsafe hPkt *ipv(hPkt *__this) {
		ips(&__this->_appControl);
		ipu(__this);
		return __this;
	}

/// <summary>
/// Returns a packet to its reset state; a null pItem is ignored. The queue pointer itself is not
/// used.
/// </summary>
public
	static unsafe void ipx(hCPktQueue *__this, hPkt *pItem) {
		if (pItem != null) {
			ipu(pItem);
		}
	}

/// <summary>
/// Treats the packet queue as its hh base and passes it to iua.
/// </summary>
public
	static unsafe void ipz(hCPktQueue *__this) {
		iua((hh*)__this);
	}

public
	static unsafe void iqc(hCcommInfc *__this, hCsvcRcvPkt *cpRcvSvc) {
		__this->_pRcvPktSvc = cpRcvSvc;
	}

public
	static unsafe hCsvcRcvPkt *iqd(hCcommInfc *__this) {
		return __this->_pRcvPktSvc;
	}

public
	static unsafe void iqe(hCcommInfc *__this, int skipNumber) {
		__this->recvSkipNum = skipNumber;
	}

public
	static unsafe int iqf(hCcommInfc *__this) {
		return __this->recvSkipNum;
	}

/// <summary>
/// Reports the pending-packet count by reading _Mysize of _PendPkt through irt, cast to int.
/// </summary>
public
	static unsafe int iqh(hCcmdDispatcher *__this) {
		return (int)irt(&__this->_PendPkt);
	}

/// <summary>
/// Sets the flag only if it is clear, so repeated opens are harmless and are not counted; one close
/// ends them all.
/// </summary>
public
	static unsafe void OpenTransaction(CDTMCommSupport *__this) {
		if (__this->_TransactionStarted == 0) {
			__this->_TransactionStarted = 1;
		}
	}

/// <summary>
/// Only a started transaction is closed; when the flag is already clear, nothing is signalled.
/// </summary>
public
	static unsafe void CloseTransaction(CDTMCommSupport *__this) {
		if (__this->_TransactionStarted != 0) {
			__this->_TransactionStarted = 0;

			// The async-status object is read through the aag GC handle; a null target skips the
			// signal.
			if (irw(&__this->_manualEvent) != null) {
				// irx reads the same handle target again. Any exception from setting
				// TransactionEvent is swallowed, so closing never throws here.
				try{
					(irx(&__this->_manualEvent)).TransactionEvent.Set();
				}
				catch(System.Exception)
				{
				}
			}
		}
	}

public
	static unsafe void iqn(CDTMCommSupport *__this, hCddbDevice *pOnlineDev) {
		__this->_OnlineDev = pOnlineDev;
	}

/// <summary>
/// Returns 0 and reads none of its arguments; pData, dataCnt and cmdStatus are left untouched.
/// </summary>
public
	static unsafe int iqs(CDTMCommSupport *__this, int cmdNum, byte *pData, byte *dataCnt, int timeout, cmdInfo_s *cmdStatus) {
		int rc = 0;
		return rc;
	}

	/// <summary>
	/// Returns the fixed value 2 regardless of state.
	/// </summary>
	public static unsafe int iqu(CDTMCommSupport *__this)
	{
		int wDateBits = 2;

		return wDateBits;
	}

	/// <summary>
	/// Marks communication state 1 and reports success; iqw later sets state 4, logging before and
	/// after.
	/// </summary>
	public static unsafe int iqv(CDTMCommSupport *__this) {
		int rc = 0;
		
		__this->_commState = 1;
		return rc;
	}

	public static unsafe int iqw(CDTMCommSupport *__this) {
        CoDIA.Infrastructure.Logging.Log.Debug("CDTMCommSupport", "shutdownComm called.");
		int rc = 0;

		__this->_commState = 4;
        CoDIA.Infrastructure.Logging.Log.Debug("CDTMCommSupport", "shutdownComm done.");
		return rc;
	}


	/// <summary>
	/// iqx, iqy and irg return 0 without filling retIdentity or newPollAddr; irc returns true and
	/// ire returns 0 unconditionally.
	/// </summary>
	public static unsafe int iqx(CDTMCommSupport *__this, Identity_s *retIdentity, byte pollAddr) {
		int res = 0;
		
		return res;
	}

	public static unsafe int iqy(CDTMCommSupport *__this) {
		int rc = 0;
		return rc;
	}

	public static unsafe void iqz(CDTMCommSupport *__this) {
	}

	public static unsafe void ira(CDTMCommSupport *__this) {
	}

	public static unsafe void irb(CDTMCommSupport *__this) {
	}

	public static unsafe bool irc(CDTMCommSupport *__this) {
		return true;
	}

	public static unsafe int ire(CDTMCommSupport *__this) {
		return 0;
	}

	public static unsafe void irf(CDTMCommSupport *__this, byte ha) {
	}

	public static unsafe int irg(CDTMCommSupport *__this, Identity_s *retIdentity, byte *newPollAddr) {
		int res = 0;

		return res;
	}

	public static unsafe void irh(CDTMCommSupport *__this, int isTimerExpired) {
	}

	/// <summary>
	/// Localisation goes through the CDeviceDriver held in the _driver handle, so that handle must
	/// already have a target.
	/// </summary>
	public static unsafe string irl(CDTMCommSupport *__this, std.ar *value) {
		return isc(&__this->_driver).Localize(value);
	}

	public static unsafe string irl(CDTMCommSupport *__this, char *value) {
		return isc(&__this->_driver).Localize(value);
	}

	public static unsafe string irm(CDTMCommSupport *__this, string key) {
		return isc(&__this->_driver).Dict(key);
	}

	/// <summary>
	/// Nonzero _TransactionStarted means OpenTransaction was called without a matching CloseTransaction.
	/// </summary>
	public static unsafe bool irn(CDTMCommSupport *__this) {
		return (__this->_TransactionStarted != 0);
	}

	public static unsafe uint irt(std.ho *__this) {
		return __this->_Mysize;
	}

	/// <summary>
	/// Allocates a GC handle with no target and stores its address as an Int32 in _gcHandle; iry,
	/// isd and ish do the same for the other wrapper types.
	/// </summary>
	public static unsafe aag *iru(aag *__this) {
		System.Runtime.InteropServices.GCHandle gc;
		// A null target is allowed here; the object is attached later by the setter, so getters
		// called before that return null.
		gc = System.Runtime.InteropServices.GCHandle.Alloc(null);
		IntPtr myhandle =System.Runtime.InteropServices.GCHandle.ToIntPtr(gc);

		__this->_gcHandle = myhandle.ToInt32();
		return __this;
	}

	/// <summary>
	/// Frees the handle and zeroes _gcHandle; after this, neither the getters nor the setters may
	/// be used until the handle is allocated again.
	/// </summary>
	public static unsafe void irv(aag *__this) {
		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle dtmCommGC = (System.Runtime.InteropServices.GCHandle)pHt;
		dtmCommGC.Free();

		__this->_gcHandle = 0;
	}

	/// <summary>
	/// Casts the handle target. A null target gives null, which CloseTransaction checks before it uses the
	/// result.
	/// </summary>
	public static unsafe CSDKAsyncStatus irw(aag *__this) {
		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle dtmCommGC = (System.Runtime.InteropServices.GCHandle)pHt;
		object myInstance = dtmCommGC.Target;

		CSDKAsyncStatus IDTMComm = (CSDKAsyncStatus)myInstance;

		return IDTMComm;
	}

	/// <summary>
	/// Same as irw: it rebuilds the GCHandle from the stored integer and casts its target, giving
	/// null if no target was set.
	/// </summary>
	public static unsafe CSDKAsyncStatus irx(aag *__this) {
		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle dtmCommGC = (System.Runtime.InteropServices.GCHandle)pHt;
		object myInstance = dtmCommGC.Target;

		CSDKAsyncStatus IDTMComm = (CSDKAsyncStatus)myInstance;

		return IDTMComm;
	}

	public static unsafe aaf *iry(aaf *__this) {
		System.Runtime.InteropServices.GCHandle gc;
		gc = System.Runtime.InteropServices.GCHandle.Alloc(null);
		IntPtr myhandle =
			                   System.Runtime.InteropServices.GCHandle.ToIntPtr(gc);

		__this->_gcHandle = myhandle.ToInt32();
		return __this;
	}

	public static unsafe void irz(aaf *__this) {
		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle driverGC = (System.Runtime.InteropServices.GCHandle)pHt;
		driverGC.Free();

		__this->_gcHandle = 0;
	}

	/// <summary>
	/// Replaces the handle's target with t; the handle itself is not reallocated.
	/// </summary>
	public static unsafe aaf *isa(aaf *__this, CDeviceDriver t) {
		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle driverGC = (System.Runtime.InteropServices.GCHandle)pHt;
		driverGC.Target = t;

		return __this;
	}

	/// <summary>
	/// Copies the target of r into this wrapper's own handle, so both handles then refer to the
	/// same driver object while remaining separate handles to free.
	/// </summary>
	public static unsafe aaf *isa(aaf *__this, aaf *r) {
		CDeviceDriver t = null;
		t = isb(r);

		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle driverGC = (System.Runtime.InteropServices.GCHandle)pHt;
		driverGC.Target = t;

		return __this;
	}

/// <summary>
/// isb and isc are identical reads of the driver target; the cast throws if the target is some
/// other type.
/// </summary>
public
	static unsafe CDeviceDriver isb(aaf *__this) {
		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle driverGC = (System.Runtime.InteropServices.GCHandle)pHt;
		object myInstance = driverGC.Target;

		CDeviceDriver CDD = (CDeviceDriver)myInstance;
		return CDD;
	}

	public static unsafe CDeviceDriver isc(aaf *__this) {
		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle driverGC = (System.Runtime.InteropServices.GCHandle)pHt;
		object myInstance = driverGC.Target;

		CDeviceDriver CDD = (CDeviceDriver)myInstance;
		return CDD;
	}

	public static unsafe aae *isd(aae *__this) {
		System.Runtime.InteropServices.GCHandle gc;
		gc = System.Runtime.InteropServices.GCHandle.Alloc(null);
		IntPtr myhandle = System.Runtime.InteropServices.GCHandle.ToIntPtr(gc);

		__this->_gcHandle = myhandle.ToInt32();
		return __this;
	}

	public static unsafe void ise(aae *__this) {
		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle driverGC = (System.Runtime.InteropServices.GCHandle)pHt;
		driverGC.Free();

		__this->_gcHandle = 0;
	}

	/// <summary>
	/// isf stores a comm server into the aae handle; the overload below copies the target from
	/// another aae.
	/// </summary>
	public static unsafe aae *isf(aae *__this, ISDKCommServer t) {
		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle driverGC = (System.Runtime.InteropServices.GCHandle)pHt;
		driverGC.Target = t;
		return __this;
	}

	public static unsafe aae *isf(aae *__this, aae *r) {
		ISDKCommServer t = null;
		t = isg(r);

		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle driverGC = (System.Runtime.InteropServices.GCHandle)pHt;
		driverGC.Target = t;
		return __this;
	}

public
	static unsafe ISDKCommServer isg(aae *__this) {
		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle driverGC = (System.Runtime.InteropServices.GCHandle)pHt;
		object myInstance = driverGC.Target;

		ISDKCommServer CDD = (ISDKCommServer)myInstance;
		return CDD;
	}

	public static unsafe aad *ish(aad *__this) {
		System.Runtime.InteropServices.GCHandle gc;
		gc = System.Runtime.InteropServices.GCHandle.Alloc(null);
		IntPtr myhandle = System.Runtime.InteropServices.GCHandle.ToIntPtr(gc);

		__this->_gcHandle = myhandle.ToInt32();
		return __this;
	}

	public static unsafe void isi(aad *__this) {
		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle driverGC = (System.Runtime.InteropServices.GCHandle)pHt;
		driverGC.Free();

		__this->_gcHandle = 0;
	}

	/// <summary>
	/// Copies the configuration target of r into this handle, reading it with ist; isk and ist
	/// return the same target.
	/// </summary>
	public static unsafe aad *isj(aad *__this, aad *r) {
		CDTMConfiguration t = null;
		t = ist(r);
		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle driverGC = (System.Runtime.InteropServices.GCHandle)pHt;
		driverGC.Target = t;
		return __this;
	}

public
	static unsafe CDTMConfiguration isk(aad *__this) {
		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle driverGC = (System.Runtime.InteropServices.GCHandle)pHt;
		object myInstance = driverGC.Target;

		CDTMConfiguration CDD = (CDTMConfiguration)myInstance;
		return CDD;
	}

	/// <summary>
	/// Resets the iterator to null through the const-iterator form.
	/// </summary>
	public static unsafe std.ek.iterator *ijy(std.ek.iterator *ar) {
		ilx((std.ek.const_iterator*)ar);
		return ar;
	}

	public static unsafe bool isl(std.ek.const_iterator *ar, std.ek.const_iterator *_Right) {
		return ar->_Ptr == _Right->_Ptr;
	}

	public static unsafe bool ism(std.ek.const_iterator *ar, std.ek.const_iterator *_Right) {
		return !isl(ar, _Right);
	}

	/// <summary>
	/// Fills _Count slots from _Ptr with *_Val through iub and returns the position just past them.
	/// </summary>
	public static unsafe uint *iso(std.ek *__this, uint *_Ptr, uint _Count, uint *_Val) {
		iub(_Ptr, _Count, _Val, (std.ej*)__this);
		return _Ptr + _Count;
	}

	public static unsafe void isp(std.ru *__this) {
		isy(__this);
	}

	public static unsafe std.ri.iterator *isq(std.ri *__this, std.ri.iterator *__unnamed000) {
		itc(__unnamed000, __this->_First);
		return __unnamed000;
	}

	public static unsafe std.ri.iterator *isr(std.ri *__this, std.ri.iterator *__unnamed000) {
		itc(__unnamed000, __this->_Last);
		return __unnamed000;
	}

public
	static unsafe void iss(std.ri *__this)
	{
		isz(__this);
	}

public
	static unsafe CDTMConfiguration ist(aad *__this) {
		Int32 intptrHandle = __this->_gcHandle;
		System.IntPtr pHt = new System.IntPtr(intptrHandle);
		System.Runtime.InteropServices.GCHandle driverGC = (System.Runtime.InteropServices.GCHandle)pHt;
		object myInstance = driverGC.Target;

		CDTMConfiguration CDD = (CDTMConfiguration)myInstance;

		return CDD;
	}

	public static unsafe std.ek.const_iterator *ilx(std.ek.const_iterator *__this) {
		__this->_Ptr = null;
		return __this;
	}

	public static unsafe hPkt **isu(std.ri.iterator *__this) {
		return itd((std.ri.const_iterator*)__this);
	}

	public static unsafe bool isw(std.ri.const_iterator *__this, std.ri.const_iterator *_Right) {
		return __this->_Ptr < _Right->_Ptr;
	}

public
	static unsafe void isz(std.ri *__this)
	{if (__this->_First != null) {
			// Elements are destroyed before the storage is released, so itj must see the range
			// while it is still allocated.
			itj(__this, __this->_First, __this->_Last);
			// Capacity is passed as the element count between _First and _End; itg ignores it and
			// deletes the block.
			itg((std.rt*)__this, __this->_First, (uint)(__this->_End - __this->_First));
		}
		// All three pointers are cleared even when nothing was allocated, so a second call finds
		// _First null and frees nothing.
		__this->_First = null;
		__this->_Last = null;
		__this->_End = null;
	}

public
	static unsafe std.ri.iterator *itc(std.ri.iterator *__this, hPkt **_Ptr) {
		itm((std.ri.const_iterator*)__this, _Ptr);
		return __this;
	}

	public static unsafe std.ri.iterator *isv(std.ri.iterator *__this) {
		__this->_Ptr = __this->_Ptr + 4/sizeof(hPkt *);
		return __this;
	}

public
	static unsafe hPkt** itd(std.ri.const_iterator *__this)
	{return __this->_Ptr;
	}

public
	static unsafe bool ite(std.ru *__this) {
		return __this->_Mysize == 0;
	}

/// <summary>
/// Deletes the block at _Ptr; the count argument is not used. ith does the same for arrays of
/// packet pointers.
/// </summary>
public
	static unsafe void itg(std.rt *__unnamed000, hPkt **_Ptr, uint __unnamed001) {
		delete((void*)_Ptr);
	}

public
	static unsafe void ith(std.sj *__unnamed000, hPkt ***_Ptr, uint __unnamed001) {
		delete((void*)_Ptr);
	}

public
	static unsafe void iti(std.sj *__this, hPkt ***_Ptr)
	{iue(_Ptr);
	}

public
	static unsafe void itj(std.ri *__this, hPkt **_First, hPkt **_Last)
	{iuf(_First, _Last, (std.rt*)__this);
	}

/// <summary>
/// Moves by _Off whole uint elements; a negative offset moves backwards.
/// </summary>
public
	static unsafe std.ek.iterator *itk(std.ek.iterator *__this, int _Off) {
		__this->_Ptr = __this->_Ptr + _Off;
		return __this;
	}

/// <summary>
/// Distance in uint elements: addresses 12 bytes apart give 3.
/// </summary>
public
	static unsafe int itl(std.ek.const_iterator *__this, std.ek.const_iterator *_Right) {
		return ((int )__this->_Ptr - (int )_Right->_Ptr)/sizeof(uint);
	}

public
	static unsafe std.ri.const_iterator *itm(std.ri.const_iterator *__this, hPkt **_Ptr) {
		{ __this->_Ptr = _Ptr; return __this; }
	}

public
	static unsafe void itn(std.rt *__this, hPkt **_Ptr)
	{iug(_Ptr);
	}

/// <summary>
/// Clears 296 bytes starting at pItem; the queue argument is not read.
/// </summary>
public
	static unsafe void itp(hh *__this, hPkt *pItem) {
		memset((void*)pItem, 0, 296u);
	}

/// <summary>
/// Waits for a packet to become available and returns the number of packets in _allPkts, or 0.
/// </summary>
public
	static unsafe int itw(hh *__this, uint timeout) {
		// A token of 0 means no packet, either because the queue handles are missing or because
		// the wait ended with the list still empty.
		int token = 0;
		int WaitResult = 0;
		
		// Validate this hh
		if (__this->_Incom == 0 || __this->_Outcom == 0) {
			// If either handle is 0, it returns at once without locking or waiting.
			return 0;
		}

		// Atomically check fifo count
		// and conditionally wait.
		// Lock the queue
		jue(__this->_Outcom, dow);

		// if pkt available, return
		if (iuk(&__this->_allPkts) > 0) {
			// With packets already queued, the count is taken while the _Outcom lock is held, so
			// no wait happens.
			token = (int)iuk(&__this->_allPkts);
		}
		else {
			// Can't do a wait with the mutex locked - unlock mutex
			juf(__this->_Outcom);

			// queue is empty - wait for a pkt to be available
			WaitResult = jtr(__this->_Incom, timeout);

			// Lock the queue
			jue(__this->_Outcom, dow);

			// Count Pkts in the qOut Queue.
			if (WaitResult != 0 && iuk(&__this->_allPkts) == 0) {
				// The list is counted again after relocking, because its count may have changed
				// while unlocked; a nonzero wait result with an empty list gives 0.
				token = 0;
			}
			else {
				// Otherwise the current count is returned, even if the wait reported a nonzero
				// result.
				token = (int)iuk(&__this->_allPkts);
			}
		}

		// release mutex unconditionaly
		juf(__this->_Outcom);

		// The lock is released on every path after the early return, just before this line.
		return token;
	}

/// <summary>
/// Gets a tag from dqw and passes it to ivx, which then fills _Count slots with *_Val.
/// </summary>
public
	static unsafe void iub(uint *_First, uint _Count, uint *_Val, std.ej *_Al) {
		std._Scalar_ptr_iterator_tag __unnamed3=default(std._Scalar_ptr_iterator_tag);{
			std._Scalar_ptr_iterator_tag __unnamed2 = dqw(_First, _First);__unnamed3 = __unnamed2;
		}ivx(_First, _Count, _Val, _Al, __unnamed3);
	}

/// <summary>
/// Assigns *_Val to each slot from _First up to _Last, comparing the two as int addresses; an equal
/// pair writes nothing.
/// </summary>
public
	static unsafe void iuc(uint *_First, uint *_Last, uint *_Val) {
		while ((int )_First != (int )_Last){*_First = *_Val;_First = _First + 4/sizeof(uint);
		}
	}

/// <summary>
/// Copies [_First, _Last) to _Dest through ivy, using a tag from dqw, and returns the position ivy
/// reports.
/// </summary>
public
	static unsafe uint *iud(uint *_First, uint *_Last, uint *_Dest) {
		std._Scalar_ptr_iterator_tag __unnamed2=default(std._Scalar_ptr_iterator_tag);{
			std._Scalar_ptr_iterator_tag __unnamed3 = dqw(_First, _Dest);__unnamed2 = __unnamed3;
		}uint *__retvalue = ivy(_First, _Last, _Dest, __unnamed2);
		return __retvalue;
	}

	public static unsafe void iue(hPkt*** _Ptr)
	{
	}

/// <summary>
/// Picks a tag from the range through ivz and passes it to the four-argument iuf overload, which
/// destroys the packet pointers.
/// </summary>
public
	static unsafe void iuf(hPkt **_First, hPkt **_Last, std.rt *_Al) {
		std._Scalar_ptr_iterator_tag __unnamed2=default(std._Scalar_ptr_iterator_tag);{
			std._Scalar_ptr_iterator_tag __unnamed3 = ivz(_First, _Last);__unnamed2 = __unnamed3;
		}iuf(_First, _Last, _Al, __unnamed2);
	}
}
