/*
 * Gives managed code access to native interpreter objects and native containers by reading and
 * writing fields at fixed byte offsets, with addresses stored as 32-bit ints. The vector helpers
 * share one layout: first element at +4, end of used elements at +8 and end of storage at +12, so
 * size and capacity are byte differences divided by the element size. Lists keep a sentinel head
 * pointer at +4 and a count at +8, and their nodes hold the next link at +0 and the previous link
 * at +4. Strings, callbacks and worker threads are reached from native memory through GCHandles
 * whose int value sits in the first four bytes, so a handle is created before it is set or read.
 * The CDTMMethodSupport methods route GUI waits and thread suspension through the callback handle
 * at offset 12.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CoDIA.Infrastructure.Logging;
using DeviceDriver;

internal partial class Module {
    /// <summary>
    /// Reads the argument type kept as an int at byte offset 16 of the argument record.
    /// </summary>
    public static unsafe int GetArgType(METHOD_ARG_INFO* c) {
        int num;
        num = *(int*)((nint)c + 16);
        return num;
    }
    /// <summary>
    /// The name field at offset 8 holds a 32-bit address that is turned into a pointer; no
    /// characters are copied, so the result points into the record's own storage.
    /// </summary>
    public static unsafe sbyte* GetArgName(METHOD_ARG_INFO* c) {
        int num;
        num = *(int*)((nint)c + 8);
        return (sbyte*)num;
    }
    /// <summary>
    /// Returns the type tag at offset 8 of the variant without touching its payload.
    /// </summary>
    public static unsafe int GetVariantType(INTER_VARIANT* c) {
        int num;
        num = *(int*)((nint)c + 8);
        return num;
    }
    /// <summary>
    /// Stores the device, interpreter and method addresses at offsets 4, 8 and 12 and returns true;
    /// if any of the three is null it returns false and writes nothing, so callers check the result
    /// before relying on those fields.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool InitializeBuiltins(CTelralor_Builtins* c, hCddbDevice* pDevice, CInterpreter* pInterpreter, OneMeth* pMeth) {
        int num;
        if (pDevice == null || pInterpreter == null || pMeth == null) {
            num = 0;
        }
        else {
            *(int*)((nint)c + 4) = (int)pDevice;
            *(int*)((nint)c + 8) = (int)pInterpreter;
            *(int*)((nint)c + 12) = (int)pMeth;
            num = 1;
        }
        return num != 0;
    }
    /// <summary>
    /// Overload for an item id instead of a method: only device and interpreter are required, the
    /// id goes to offset 32, and offset 12 is left as it was. Returns false without writing when
    /// either pointer is null.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool InitializeBuiltins(CTelralor_Builtins* c, hCddbDevice* pDevice, CInterpreter* pInterpreter, int lItemId) {
        int num;
        if (pDevice == null || pInterpreter == null) {
            num = 0;
        }
        else {
            *(int*)((nint)c + 4) = (int)pDevice;
            *(int*)((nint)c + 8) = (int)pInterpreter;
            *(int*)((nint)c + 32) = lItemId;
            num = 1;
        }
        return num != 0;
    }
    /// <summary>
    /// The map header is handed to the tree teardown, reinterpreted as the tree it wraps.
    /// </summary>
    public static unsafe void DestroyMap(std.xq* c) {
        DestroyTree((std.yq*)c);
    }
    /// <summary>
    /// Calls ken on the object first, then frees the block only when bit 0 of e is set: e = 1 means
    /// run ken and free, e = 0 means run ken only. The returned address is the original one even
    /// when the block has been freed.
    /// </summary>
    public static unsafe void* DeleteInterpreter(CInterpreter* c, uint e) {
        ken(c);
        if ((e & 1) != 0) {
            delete((void*)c);
        }
        return c;
    }
    /// <summary>
    /// Same pattern as DeleteInterpreter: jae runs first, and bit 0 of e decides whether the block
    /// is freed.
    /// </summary>
    public static unsafe void* DeleteBuiltins(CTelralor_Builtins* c, uint e) {
        jae(c);
        if ((e & 1) != 0) {
            delete((void*)c);
        }
        return c;
    }
    /// <summary>
    /// The reference count is an int at offset 8; the incremented value is written back and
    /// returned. The update is a plain read-modify-write, not an interlocked one.
    /// </summary>
    public static unsafe uint AddRef(MEE* c) {
        int num;
        num = *(int*)((nint)c + 8) + 1;
        *(int*)((nint)c + 8) = num;
        return (uint)num;
    }
    /// <summary>
    /// Decrements the same counter and returns the new value; nothing is freed here when it reaches
    /// zero, so disposal is left to the caller.
    /// </summary>
    public static unsafe uint Release(MEE* c) {
        int num;
        num = *(int*)((nint)c + 8) - 1;
        *(int*)((nint)c + 8) = num;
        return (uint)num;
    }
    public static unsafe uint GetRefCount(MEE* c) {
        int num;
        num = *(int*)((nint)c + 8);
        return (uint)num;
    }
    public static unsafe void DestroyDotOpAttr(DOT_OP_ATTR* c) {
        jvv((std.j*)c);
    }
    /// <summary>
    /// The method's list lives at offset 24; clearing is skipped when it is already empty, and the
    /// result is 0 on both paths.
    /// </summary>
    public static unsafe int ClearMethodList(OneMeth* c) {
        if (!ListEmpty((std.ys*)((nint)c + 24))) {
            ListClear((std.ys*)((nint)c + 24));
        }
        return 0;
    }
    /// <summary>
    /// The flag is the byte at offset 40; any non-zero byte counts as set.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GetStateFlag(OneMeth* c) {
        return *(byte*)((nint)c + 40) != 0;
    }
    /// <summary>
    /// Calls jey on the list at offset 24 and returns 0 when the list has entries; an empty list is
    /// left alone and 1 is returned.
    /// </summary>
    public static unsafe int PopListEntry(OneMeth* c) {
        if (ListSize((std.ys*)((nint)c + 24)) != 0) {
            jey((std.ys*)((nint)c + 24));
            return 0;
        }
        return 1;
    }
    /// <summary>
    /// The interpreter pointer sits at offset 0 and the builtins pointer at offset 4. Each is
    /// deleted with e = 1 and its slot zeroed afterwards, so a second call finds both slots 0 and
    /// does nothing.
    /// </summary>
    public static unsafe void ReleaseInterpreterAndBuiltins(OneMeth* c) {
        if (*(int*)c != 0) {
            CInterpreter* ptr = (CInterpreter*)*(int*)c;
            if (ptr != null) {
                DeleteInterpreter(ptr, 1u);
            }
            *(int*)c = 0;
        }
        if (*(int*)((nint)c + 4) != 0) {
            CTelralor_Builtins* value = (CTelralor_Builtins*)*(int*)((nint)c + 4);
            if (value != null) {
                DeleteBuiltins(value, 1u);
            }
            *(int*)((nint)c + 4) = 0;
        }
    }
    /// <summary>
    /// Passes the ints at offsets 176 and 8 of the method object, together with the refresh method
    /// id, to jbj and returns its result.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool CallRefreshMethod(OneMeth* c, int lRfrshMethID) {
        return jbj(*(int*)((nint)c + 176), *(int*)((nint)c + 8), lRfrshMethID);
    }
    /// <summary>
    /// Same delete pattern: jaj runs first and bit 0 of e selects whether the block is freed.
    /// </summary>
    public static unsafe void* DeleteOneMeth(OneMeth* c, uint e) {
        jaj(c);
        if ((e & 1) != 0) {
            delete((void*)c);
        }
        return c;
    }
    /// <summary>
    /// Copy assignment: the string part is assigned through AssignString, then the two ints at
    /// offsets 28 and 32 are copied; returning c allows chained assignment.
    /// </summary>
    [SpecialName]
    public static unsafe DOT_OP_ATTR* AssignDotOpAttr(DOT_OP_ATTR* c, DOT_OP_ATTR* e) {
        AssignString((std.j*)c, (std.j*)e);
        *(int*)((nint)c + 28) = *(int*)((nint)e + 28);
        *(int*)((nint)c + 32) = *(int*)((nint)e + 32);
        return c;
    }
    /// <summary>
    /// Forwards to jbt with 0 inserted as the fifth argument, keeping the other arguments in order.
    /// </summary>
    public static unsafe int ResolveAttribute(MEE* c, hCitemBase* pIB, sbyte* pAttrName, CValueVarient* pvar, hCitemBase** rpIB) {
        return jbt(c, pIB, pAttrName, pvar, 0, rpIB);
    }
    /// <summary>
    /// Advances past tabs, spaces and newlines (bytes 9, 32 and 10) and returns the first other
    /// character; carriage returns are not skipped. A null input comes back unchanged, and an
    /// all-whitespace string yields its terminating zero. Example: a tab, two spaces, then x
    /// returns a pointer three bytes in, at x.
    /// </summary>
    public static unsafe sbyte* skipWhite(sbyte* src) {
        if (src != null) {
            while ((*src == 9 || *src == 32 || *src == 10) && *src != 0) {
                src += 1;
            }
        }
        return src;
    }
    /// <summary>
    /// Delegates to ResolveAttribute, so it also ends in jbt with 0 as the fifth argument.
    /// </summary>
    public static unsafe int ResolveDeviceAttribute(MEE* c, hCitemBase* pLeftItem, sbyte* attributeName, CValueVarient* pValue, hCitemBase** rpDevObjVar) {
        return ResolveAttribute(c, pLeftItem, attributeName, pValue, rpDevObjVar);
    }
    /// <summary>
    /// PreExecute and PostExecute only write a log line; neither reads nor changes the support
    /// object.
    /// </summary>
    public static unsafe void PreExecute(CDTMMethodSupport* c) {
        Log.Info("CDTMMethodSupport", "CDTMMethodSupport::PreExecute");
    }
    public static unsafe void PostExecute(CDTMMethodSupport* c) {
        Log.Info("CDTMMethodSupport", "CDTMMethodSupport::PostExecute");
    }
    /// <summary>
    /// Reports support without reading the object.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsSupported(CDTMMethodSupport* c) {
        return true;
    }
    /// <summary>
    /// Waits through the callback handle at offset 12. A Suspend result makes it call DoSuspend on
    /// the same callback and then report Resume, so callers never receive Suspend; every other
    /// result is returned as Wait gave it, and the initial Terminated is always overwritten.
    /// </summary>
    public static unsafe MethodDialogResult WaitForGuiOperation(CDTMMethodSupport* c, CMethodGUIOperation* pMethodGuiOperation, uint uiDelay) {
        MethodDialogResult methodDialogResult = MethodDialogResult.Terminated;
        methodDialogResult = GetCallback((abk*)((nint)c + 12)).Wait(pMethodGuiOperation, uiDelay);
        if (methodDialogResult == MethodDialogResult.Suspend) {
            GetCallback((abk*)((nint)c + 12)).DoSuspend();
            methodDialogResult = MethodDialogResult.Resume;
        }
        return methodDialogResult;
    }
    /// <summary>
    /// When the worker thread reached through the handle at offset 8 has a stop request pending,
    /// the callback is not asked to suspend the previous thread; otherwise it is.
    /// </summary>
    public static unsafe void SuspendPreviousThread(CDTMMethodSupport* c) {
        if (!isc((aaf*)((nint)c + 8)).GetWorkerThread().IsStopRequested()) {
            GetCallback((abk*)((nint)c + 12)).SuspendPreviousThread();
        }
    }
    /// <summary>
    /// Resumes without the stop-request check that SuspendPreviousThread makes.
    /// </summary>
    public static unsafe void ResumePreviousThread(CDTMMethodSupport* c) {
        GetCallback((abk*)((nint)c + 12)).ResumePreviousThread();
    }
    /// <summary>
    /// Logs and reports 0 regardless of the object's state.
    /// </summary>
    public static unsafe int NumberMethodsRunning(CDTMMethodSupport* c) {
        Log.Info("CDTMMethodSupport", "CDTMMethodSupport::numberMethodsRunning");
        return 0;
    }
    /// <summary>
    /// UIImageSize and UIStringSize log and return true without writing through the output
    /// pointers, so callers see whatever those locations already held.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool UIImageSize(CDTMMethodSupport* c, int _param0, uint* _param1, uint* _param2, [MarshalAs(UnmanagedType.U1)] bool _param3) {
        Log.Info("CDTMMethodSupport", "CDTMMethodSupport::UIimageSize");
        return true;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool UIStringSize(CDTMMethodSupport* c, std.j* _param0, uint* _param1, uint* _param2, [MarshalAs(UnmanagedType.U1)] bool _param3) {
        Log.Info("CDTMMethodSupport", "CDTMMethodSupport::UIstringSize");
        return true;
    }
    /// <summary>
    /// StartCommunication and StopCommunication only log.
    /// </summary>
    public static unsafe void StartCommunication(CDTMMethodSupport* c) {
        Log.Info("CDTMMethodSupport", "CDTMMethodSupport::StartCommunication");
    }
    public static unsafe void StopCommunication(CDTMMethodSupport* c) {
        Log.Info("CDTMMethodSupport", "CDTMMethodSupport::StopCommunication");
    }
    /// <summary>
    /// Member-wise copy of an edit box: the int at 0, the variant at 8 via jvt, the int at 144, the
    /// min/max vector at 148 and the wide string at 164. Bytes lying between these fields are not
    /// copied.
    /// </summary>
    [SpecialName]
    public static unsafe UI_DATA_EDIT_BOX* AssignDataEditBox(UI_DATA_EDIT_BOX* c, UI_DATA_EDIT_BOX* e) {
        *(int*)c = *(int*)e;
        jvt((CValueVarient*)((nint)c + 8), (CValueVarient*)((nint)e + 8));
        *(int*)((nint)c + 144) = *(int*)((nint)e + 144);
        AssignMinMaxVector((std.ew*)((nint)c + 148), (std.ew*)((nint)e + 148));
        AssignWideString((std.ar*)((nint)c + 164), (std.ar*)((nint)e + 164));
        return c;
    }
    /// <summary>
    /// The execution flag is the single byte at offset 24; SetExecutionFlag writes it and any
    /// non-zero value reads as true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GetExecutionFlag(CDTMMethodSupport* c) {
        return *(byte*)((nint)c + 24) != 0;
    }
    public static unsafe void SetExecutionFlag(CDTMMethodSupport* c, [MarshalAs(UnmanagedType.U1)] bool value) {
        *(bool*)((nint)c + 24) = value;
    }
    /// <summary>
    /// Releases elements and storage and zeroes all three pointers through MinMaxVectorTidy.
    /// </summary>
    public static unsafe void DestroyMinMaxVector(std.ew* c) {
        MinMaxVectorTidy(c);
    }
    /// <summary>
    /// Vector copy assignment that picks one of three paths by comparing the source size with the
    /// target's size and capacity. Self-assignment does nothing, and an empty source just clears
    /// the target, which also releases its storage.
    /// </summary>
    [SpecialName]
    public static unsafe std.ew* AssignMinMaxVector(std.ew* c, std.ew* _Right) {
        if (c != _Right) {
            if (MinMaxVectorSize(_Right) == 0) {
                MinMaxVectorClear(c);
            }
            else {
                // Source fits within the current elements: jnn is applied to the source range and
                // target begin, the leftover target tail from the returned pointer to the old end
                // is destroyed, and end becomes begin + size * 16. Example: target of 5, source of
                // 3 leaves 3 and destroys 2.
                if (MinMaxVectorSize(_Right) <= MinMaxVectorSize(c)) {
                    MinMaxVal* value = jnn((MinMaxVal*)*(int*)((nint)_Right + 4), (MinMaxVal*)*(int*)((nint)_Right + 8), (MinMaxVal*)*(int*)((nint)c + 4));
                    MinMaxVectorDestroy(c, value, (MinMaxVal*)*(int*)((nint)c + 8));
                    *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + (int)MinMaxVectorSize(_Right) * 16;
                }
                else if (MinMaxVectorSize(_Right) <= MinMaxVectorCapacity(c)) {
                    // Source larger than the current elements but within capacity: the split point
                    // is 16 * size(c) bytes into the source, the first part goes to jnn over the
                    // existing elements, the rest goes to jno starting at the old end, and end
                    // becomes jno's result. Example: target of 2 with capacity 8 and source of 5
                    // splits 2 and 3.
                    MinMaxVal* val = (MinMaxVal*)(*(int*)((nint)_Right + 4) + (int)(MinMaxVectorSize(c) * 16));
                    jnn((MinMaxVal*)*(int*)((nint)_Right + 4), val, (MinMaxVal*)*(int*)((nint)c + 4));
                    *(int*)((nint)c + 8) = (int)jno(c, val, (MinMaxVal*)*(int*)((nint)_Right + 8), (MinMaxVal*)*(int*)((nint)c + 8));
                }
                else {
                    // Source exceeds capacity: existing elements are destroyed and the block freed
                    // (its element count is (storage end - begin) / 16), then MinMaxVectorBuy
                    // allocates exactly the source size and jno fills from the start of the new
                    // block.
                    if (*(int*)((nint)c + 4) != 0) {
                        MinMaxVectorDestroy(c, (MinMaxVal*)*(int*)((nint)c + 4), (MinMaxVal*)*(int*)((nint)c + 8));
                        DeallocateMinMax((std.eu*)c, (MinMaxVal*)*(int*)((nint)c + 4), (uint)(*(int*)((nint)c + 12) - *(int*)((nint)c + 4) >> 4));
                    }
                    // MinMaxVectorBuy zeroes the three pointers before allocating, so the vector
                    // stays empty if it reports false.
                    if (MinMaxVectorBuy(c, MinMaxVectorSize(_Right))) {
                        *(int*)((nint)c + 8) = (int)jno(c, (MinMaxVal*)*(int*)((nint)_Right + 4), (MinMaxVal*)*(int*)((nint)_Right + 8), (MinMaxVal*)*(int*)((nint)c + 4));
                    }
                }
            }
        }
        return c;
    }
    /// <summary>
    /// Elements are 16 bytes, so the count is (end - begin) &gt;&gt; 4; a null begin means no
    /// storage and gives 0. Example: begin 0x1000, end 0x1030 gives 3.
    /// </summary>
    public static unsafe uint MinMaxVectorSize(std.ew* c) {
        int num;
        if (*(int*)((nint)c + 4) == 0) {
            num = 0;
        }
        else {
            num = *(int*)((nint)c + 8) - *(int*)((nint)c + 4) >> 4;
        }
        return (uint)num;
    }
    /// <summary>
    /// Allocates a GCHandle with no target and stores its int value in the first four bytes, so
    /// SetString can attach a string later without another allocation; the handle stays allocated
    /// until FreeStringHandle.
    /// </summary>
    [SpecialName]
    public static unsafe abj* CreateStringHandle(abj* c) {
        GCHandle gCHandle = GCHandle.Alloc(null);
        IntPtr intPtr = (IntPtr)gCHandle;
        *(int*)c = intPtr.ToInt32();
        return c;
    }
    /// <summary>
    /// Frees the handle and zeroes the slot so it no longer holds the freed handle's value.
    /// </summary>
    public static unsafe void FreeStringHandle(abj* c) {
        GCHandle gCHandle = (GCHandle)new nint(*(int*)c);
        gCHandle.Free();
        *(int*)c = 0;
    }
    /// <summary>
    /// Replaces the handle's target in place; the int stored in native memory does not change, so
    /// every holder of that int sees the new string.
    /// </summary>
    [SpecialName]
    public static unsafe abj* SetString(abj* c, string t) {
        GCHandle gCHandle = (GCHandle)new nint(*(int*)c);
        gCHandle.Target = t;
        return c;
    }
    /// <summary>
    /// Returns the current target cast to string, which is null until SetString has been called.
    /// </summary>
    public static unsafe string GetString(abj* c) {
        GCHandle gCHandle = (GCHandle)new nint(*(int*)c);
        object target = gCHandle.Target;
        return (string)target;
    }
    /// <summary>
    /// Callback handles follow the string-handle scheme: an empty GCHandle made up front, the
    /// target attached by SetCallback and read by GetCallback, which the CDTMMethodSupport methods
    /// reach at offset 12.
    /// </summary>
    [SpecialName]
    public static unsafe abk* CreateCallbackHandle(abk* c) {
        GCHandle gCHandle = GCHandle.Alloc(null);
        IntPtr intPtr = (IntPtr)gCHandle;
        *(int*)c = intPtr.ToInt32();
        return c;
    }
    public static unsafe void FreeCallbackHandle(abk* c) {
        GCHandle gCHandle = (GCHandle)new nint(*(int*)c);
        gCHandle.Free();
        *(int*)c = 0;
    }
    [SpecialName]
    public static unsafe abk* SetCallback(abk* c, ParameterCallback t) {
        GCHandle gCHandle = (GCHandle)new nint(*(int*)c);
        gCHandle.Target = t;
        return c;
    }
    /// <summary>
    /// Casts the target to ParameterCallback; it is null when no callback was set, and calling Wait
    /// or the thread methods on it would then throw NullReferenceException.
    /// </summary>
    public static unsafe ParameterCallback GetCallback(abk* c) {
        GCHandle gCHandle = (GCHandle)new nint(*(int*)c);
        object target = gCHandle.Target;
        return (ParameterCallback)target;
    }
    /// <summary>
    /// DestroyMap funnels here; the work itself is done by jgu.
    /// </summary>
    public static unsafe void DestroyTree(std.yq* c) {
        jgu(c);
    }
    /// <summary>
    /// A fresh tree iterator holds a null node pointer, written by the const-iterator initializer.
    /// </summary>
    [SpecialName]
    public static unsafe std.yq.iterator* InitTreeIterator(std.yq.iterator* c) {
        InitTreeConstIterator((std.yq.const_iterator*)c);
        return c;
    }
    /// <summary>
    /// ListTidy clears the nodes and then also releases the sentinel head.
    /// </summary>
    public static unsafe void DestroyList(std.ys* c) {
        ListTidy(c);
    }
    /// <summary>
    /// begin is the node after the sentinel head; in an empty list the head links to itself, so
    /// begin equals end.
    /// </summary>
    public static unsafe std.ys.iterator* ListBegin(std.ys* c, std.ys.iterator* e) {
        InitListIterator(e, *NextNodePtr((std.za._Node*)*(int*)((nint)c + 4)));
        return e;
    }
    /// <summary>
    /// end is the sentinel head stored at offset 4 of the list.
    /// </summary>
    public static unsafe std.ys.iterator* ListEnd(std.ys* c, std.ys.iterator* e) {
        InitListIterator(e, (std.za._Node*)*(int*)((nint)c + 4));
        return e;
    }
    /// <summary>
    /// The element count is kept as an int at offset 8, so size is read without walking the nodes.
    /// </summary>
    public static unsafe uint ListSize(std.ys* c) {
        int num;
        num = *(int*)((nint)c + 8);
        return (uint)num;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool ListEmpty(std.ys* c) {
        return (sbyte)((*(int*)((nint)c + 8) == 0) ? 1 : 0) != 0;
    }
    /// <summary>
    /// The head is relinked to itself and the count zeroed before any node is freed, so the list is
    /// already a valid empty list during the loop. Each node's next link is saved before the node
    /// is destroyed and deallocated, because its memory is gone afterwards. The sentinel head
    /// itself is kept.
    /// </summary>
    public static unsafe void ListClear(std.ys* c) {
        std.za._Node* head = (std.za._Node*)*(int*)((nint)c + 4);
        std.za._Node* node = *NextNodePtr(head);
        *NextNodePtr(head) = head;
        *PrevNodePtr(head) = head;
        *(int*)((nint)c + 8) = 0;
        while (node != head) {
            std.za._Node* next = *NextNodePtr(node);
            DestroyListNode((std.zk*)c, node);
            DeallocateListNode((std.zk*)c, node, 1u);
            node = next;
        }
    }
    /// <summary>
    /// A default list iterator holds a null node pointer.
    /// </summary>
    [SpecialName]
    public static unsafe std.ys.iterator* InitListIterator(std.ys.iterator* c) {
        InitListConstIterator((std.ys.const_iterator*)c);
        return c;
    }
    /// <summary>
    /// Dereferencing goes through the const iterator and yields a pointer to the int held by the
    /// node.
    /// </summary>
    public static unsafe int* DerefListIterator(std.ys.iterator* c) {
        int* result;
        result = DerefListConstIterator((std.ys.const_iterator*)c);
        return result;
    }
    /// <summary>
    /// True exactly when ListConstIteratorEqual is false, that is when the node pointers differ.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool ListIteratorNotEqual(std.ys.const_iterator* c, std.ys.const_iterator* _Right) {
        return (sbyte)(ListConstIteratorEqual(c, _Right) ? 0 : 1) != 0;
    }
    public static unsafe std.yu.iterator* NameMapBegin(std.yu* c, std.yu.iterator* e) {
        // The first entry is the leftmost node, held in the left link (offset 0) of the sentinel
        // head; in an empty map that link points back at the head, so begin equals end.
        InitNameMapIterator(e, *(std.zm._Node**)*(int*)((nint)c + 4));
        return e;
    }
    [SpecialName]
    public static unsafe std.yu.iterator* InitNameMapIterator(std.yu.iterator* c) {
        InitNameMapConstIterator((std.yu.const_iterator*)c);
        return c;
    }
    /// <summary>
    /// Arrow access on a name map iterator is the same as dereferencing it.
    /// </summary>
    public static unsafe std.zv* NameMapIteratorArrow(std.yu.iterator* c) {
        std.zv* result;
        result = DerefNameMapIterator(c);
        return result;
    }
    /// <summary>
    /// Iterators are equal exactly when their first four bytes, the node pointers, match.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool NameMapIteratorEqual(std.yu.const_iterator* c, std.yu.const_iterator* _Right) {
        return (sbyte)((*(int*)c == *(int*)_Right) ? 1 : 0) != 0;
    }
    /// <summary>
    /// begin and end wrap the raw pointers at offsets 4 and 8 of the int vector.
    /// </summary>
    public static unsafe std.yw.iterator* IntVectorBegin(std.yw* c, std.yw.iterator* e) {
        InitIntVectorIterator(e, (int*)*(int*)((nint)c + 4));
        return e;
    }
    public static unsafe std.yw.iterator* IntVectorEnd(std.yw* c, std.yw.iterator* e) {
        InitIntVectorIterator(e, (int*)*(int*)((nint)c + 8));
        return e;
    }
    /// <summary>
    /// Ints are 4 bytes, so size is (end - begin) &gt;&gt; 2; example: 0x2000 to 0x2010 gives 4. A
    /// null begin gives 0.
    /// </summary>
    public static unsafe uint IntVectorSize(std.yw* c) {
        int num;
        if (*(int*)((nint)c + 4) == 0) {
            num = 0;
        }
        else {
            num = *(int*)((nint)c + 8) - *(int*)((nint)c + 4) >> 2;
        }
        return (uint)num;
    }
    [SpecialName]
    public static unsafe std.yw.iterator* InitIntVectorIterator(std.yw.iterator* c) {
        jhr((std.yw.const_iterator*)c);
        return c;
    }
    public static unsafe int* DerefIntVectorIterator(std.yw.iterator* c) {
        int* result;
        result = jhs((std.yw.const_iterator*)c);
        return result;
    }
    /// <summary>
    /// Advances the stored raw pointer by 4 bytes, one int; the caller stops by comparing with
    /// IntVectorEnd.
    /// </summary>
    public static unsafe std.yw.iterator* IncrementIntVectorIterator(std.yw.iterator* c) {
        *(int*)c += 4;
        return c;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IntVectorIteratorEqual(std.yw.const_iterator* c, std.yw.const_iterator* _Right) {
        return (sbyte)((*(int*)c == *(int*)_Right) ? 1 : 0) != 0;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IntVectorIteratorNotEqual(std.yw.const_iterator* c, std.yw.const_iterator* _Right) {
        return (sbyte)(IntVectorIteratorEqual(c, _Right) ? 0 : 1) != 0;
    }
    /// <summary>
    /// Same size rule for 32-byte elements, using a shift by 5; example: 96 bytes gives 3.
    /// </summary>
    public static unsafe uint Vector32Size(std.abg* c) {
        int num;
        if (*(int*)((nint)c + 4) == 0) {
            num = 0;
        }
        else {
            num = *(int*)((nint)c + 8) - *(int*)((nint)c + 4) >> 5;
        }
        return (uint)num;
    }
    /// <summary>
    /// 40 is not a power of two, so the byte difference is divided by 40 instead of shifted; 120
    /// bytes gives 3.
    /// </summary>
    public static unsafe uint Vector40Size(std.abh* c) {
        int num;
        if (*(int*)((nint)c + 4) == 0) {
            num = 0;
        }
        else {
            num = (*(int*)((nint)c + 8) - *(int*)((nint)c + 4)) / 40;
        }
        return (uint)num;
    }
    /// <summary>
    /// Unlike string and callback handles, the worker-thread handle is created with its target
    /// already set.
    /// </summary>
    [SpecialName]
    public static unsafe abi* CreateWorkerThreadHandle(abi* c, WorkerThread t) {
        GCHandle gCHandle = GCHandle.Alloc(t);
        IntPtr intPtr = (IntPtr)gCHandle;
        *(int*)c = intPtr.ToInt32();
        return c;
    }
    /// <summary>
    /// Copy construction allocates a second GCHandle to the same WorkerThread, so source and copy
    /// hold separate handles, each released with its own FreeWorkerThreadHandle call.
    /// </summary>
    [SpecialName]
    public static unsafe abi* CreateWorkerThreadHandle(abi* c, abi* r) {
        GCHandle gCHandle = (GCHandle)new nint(*(int*)r);
        GCHandle gCHandle2 = GCHandle.Alloc(gCHandle.Target);
        IntPtr intPtr = (IntPtr)gCHandle2;
        *(int*)c = intPtr.ToInt32();
        return c;
    }
    public static unsafe void FreeWorkerThreadHandle(abi* c) {
        GCHandle gCHandle = (GCHandle)new nint(*(int*)c);
        gCHandle.Free();
        *(int*)c = 0;
    }
    /// <summary>
    /// Capacity uses the storage end at offset 12 instead of the used end at offset 8; a null begin
    /// gives 0.
    /// </summary>
    public static unsafe uint MinMaxVectorCapacity(std.ew* c) {
        int num;
        if (*(int*)((nint)c + 4) == 0) {
            num = 0;
        }
        else {
            num = *(int*)((nint)c + 12) - *(int*)((nint)c + 4) >> 4;
        }
        return (uint)num;
    }
    /// <summary>
    /// Both begin overloads wrap the raw begin pointer at offset 4, through jkk for the mutable
    /// iterator and jki for the const one.
    /// </summary>
    public static unsafe std.ew.iterator* MinMaxVectorBegin(std.ew* c, std.ew.iterator* e) {
        jkk(e, *(int*)((nint)c + 4));
        return e;
    }
    public static unsafe std.ew.const_iterator* MinMaxVectorBegin(std.ew* c, std.ew.const_iterator* e) {
        jki(e, *(int*)((nint)c + 4));
        return e;
    }
    public static unsafe std.ew.const_iterator* MinMaxVectorEnd(std.ew* c, std.ew.const_iterator* e) {
        jki(e, *(int*)((nint)c + 8));
        return e;
    }
    /// <summary>
    /// Clearing also releases the storage, so capacity drops to 0 as well.
    /// </summary>
    public static unsafe void MinMaxVectorClear(std.ew* c) {
        MinMaxVectorTidy(c);
    }
    /// <summary>
    /// Zeroes the three pointers first. A request of 0 returns false with nothing allocated. When
    /// jik(c) is below the request, jil is called and the pointers stay zero; otherwise jim
    /// supplies the block, end equals begin and storage end is begin + capacity * 16. Both non-zero
    /// paths return true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool MinMaxVectorBuy(std.ew* c, uint _Capacity) {
        *(int*)((nint)c + 4) = 0;
        *(int*)((nint)c + 8) = 0;
        *(int*)((nint)c + 12) = 0;
        int num;
        if (_Capacity == 0) {
            num = 0;
        }
        else {
            if (jik(c) < _Capacity) {
                jil(c);
            }
            else {
                *(int*)((nint)c + 4) = (int)jim((std.eu*)c, _Capacity);
                *(int*)((nint)c + 8) = *(int*)((nint)c + 4);
                *(int*)((nint)c + 12) = *(int*)((nint)c + 4) + (int)_Capacity * 16;
            }
            num = 1;
        }
        return num != 0;
    }
    /// <summary>
    /// Passes the range and the vector, viewed as its allocator, to jnp.
    /// </summary>
    public static unsafe void MinMaxVectorDestroy(std.ew* c, MinMaxVal* _First, MinMaxVal* _Last) {
        jnp(_First, _Last, (std.eu*)c);
    }
    /// <summary>
    /// When storage exists, the used elements are destroyed and the block freed with a count of
    /// (storage end - begin) &gt;&gt; 4. The pointers are zeroed on every path, so a second tidy
    /// finds begin 0 and only rewrites zeros.
    /// </summary>
    public static unsafe void MinMaxVectorTidy(std.ew* c) {
        if (*(int*)((nint)c + 4) != 0) {
            MinMaxVectorDestroy(c, (MinMaxVal*)*(int*)((nint)c + 4), (MinMaxVal*)*(int*)((nint)c + 8));
            DeallocateMinMax((std.eu*)c, (MinMaxVal*)*(int*)((nint)c + 4), (uint)(*(int*)((nint)c + 12) - *(int*)((nint)c + 4) >> 4));
        }
        *(int*)((nint)c + 4) = 0;
        *(int*)((nint)c + 8) = 0;
        *(int*)((nint)c + 12) = 0;
    }
    /// <summary>
    /// Copies allocator state from _Al through frc.
    /// </summary>
    [SpecialName]
    public static unsafe std.km* CopyAllocator(std.km* c, std.eu* _Al) {
        frc((std.eu*)c, _Al);
        return c;
    }
    /// <summary>
    /// The allocator needs no setup, so construction returns it as is; the comparer and list-base
    /// initializers below follow the same rule.
    /// </summary>
    [SpecialName]
    public static unsafe std.eu* InitAllocator(std.eu* c) {
        return c;
    }
    public static unsafe void DeallocateMinMax(std.eu* c, MinMaxVal* _Ptr, uint _param1) {
        delete((void*)_Ptr);
    }
    public static unsafe int* GetNodeValue(std.lq._Node* _Pnode) {
        int* result;
        result = jip(ger(_Pnode));
        return result;
    }
    public static unsafe std.gl.iterator* IntSetLowerBound(std.gl* c, std.gl.iterator* e, int* _Keyval) {
        gci(e, jio(c, _Keyval));
        return e;
    }
    /// <summary>
    /// Strict less-than on the pointed-to ints, so equal keys compare false in both directions.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool LessInt(std.gk* c, int* _Left, int* _Right) {
        return (sbyte)((*_Left < *_Right) ? 1 : 0) != 0;
    }
    [SpecialName]
    public static unsafe std.go* InitIntComparer(std.go* c) {
        return c;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool LessString(std.yp* c, std.j* _Left, std.j* _Right) {
        return kfq(_Left, _Right);
    }
    [SpecialName]
    public static unsafe std.yo* InitStringComparer(std.yo* c) {
        return c;
    }
    /// <summary>
    /// The iterator starts with a null node pointer in its first four bytes.
    /// </summary>
    [SpecialName]
    public static unsafe std.yq.const_iterator* InitTreeConstIterator(std.yq.const_iterator* c) {
        *(int*)c = 0;
        return c;
    }
    /// <summary>
    /// Return the addresses of a node's next (offset 0) and previous (offset 4) links, so callers
    /// can read or overwrite them in place.
    /// </summary>
    public static unsafe std.za._Node** NextNodePtr(std.za._Node* _Pnode) {
        return (std.za._Node**)_Pnode;
    }
    public static unsafe std.za._Node** PrevNodePtr(std.za._Node* _Pnode) {
        return (std.za._Node**)((nint)_Pnode + 4);
    }
    /// <summary>
    /// Empties the list, hands both links of the sentinel head to jji at the list address plus one,
    /// frees the head, and zeroes the head slot.
    /// </summary>
    public static unsafe void ListTidy(std.ys* c) {
        ListClear(c);
        std.za._Node* head = (std.za._Node*)*(int*)((nint)c + 4);
        jji((std.zl*)((nint)c + 1), NextNodePtr(head));
        jji((std.zl*)((nint)c + 1), PrevNodePtr(head));
        DeallocateListNode((std.zk*)c, head, 1u);
        *(int*)((nint)c + 4) = 0;
    }
    [SpecialName]
    public static unsafe std.yr* InitListBase(std.yr* c) {
        return c;
    }
    /// <summary>
    /// Frees a node with delete; ListClear calls DestroyListNode, which runs jnq, on the node
    /// before this.
    /// </summary>
    public static unsafe void DeallocateListNode(std.zk* c, std.za._Node* _Ptr, uint _param1) {
        delete((void*)_Ptr);
    }
    public static unsafe void DestroyListNode(std.zk* c, std.za._Node* _Ptr) {
        jnq(_Ptr);
    }
    [SpecialName]
    public static unsafe std.ys.iterator* InitListIterator(std.ys.iterator* c, std.za._Node* _Pnode) {
        jhe((std.ys.const_iterator*)c, _Pnode);
        return c;
    }
    /// <summary>
    /// Advancing is delegated to jjj on the const view of the iterator.
    /// </summary>
    public static unsafe std.ys.iterator* IncrementListIterator(std.ys.iterator* c) {
        jjj((std.ys.const_iterator*)c);
        return c;
    }
    [SpecialName]
    public static unsafe std.ys.const_iterator* InitListConstIterator(std.ys.const_iterator* c) {
        *(int*)c = 0;
        return c;
    }
    /// <summary>
    /// The node pointer held in the iterator is handed to jjd, whose result is the element address.
    /// </summary>
    public static unsafe int* DerefListConstIterator(std.ys.const_iterator* c) {
        int* result;
        result = jjd(*(int*)c);
        return result;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool ListConstIteratorEqual(std.ys.const_iterator* c, std.ys.const_iterator* _Right) {
        return (sbyte)((*(int*)c == *(int*)_Right) ? 1 : 0) != 0;
    }
    /// <summary>
    /// Exposes the raw node pointer held by the iterator.
    /// </summary>
    public static unsafe std.za._Node* GetListNode(std.ys.const_iterator* c) {
        int num;
        num = *(int*)c;
        return (std.za._Node*)num;
    }
    /// <summary>
    /// The key address is obtained by passing the node through jjo and then jju.
    /// </summary>
    public static unsafe std.j* GetNameMapKey(std.zm._Node* _Pnode) {
        std.j* result;
        result = jju(jjo(_Pnode));
        return result;
    }
    /// <summary>
    /// The search is done by jjs on the map and key; the node it returns is stored in the caller's
    /// iterator e, which is also returned.
    /// </summary>
    public static unsafe std.yu.iterator* NameMapLowerBound(std.yu* c, std.yu.iterator* e, std.j* _Keyval) {
        InitNameMapIterator(e, jjs(c, _Keyval));
        return e;
    }
    [SpecialName]
    public static unsafe std.yu.iterator* InitNameMapIterator(std.yu.iterator* c, std.zm._Node* _Pnode) {
        jhm((std.yu.const_iterator*)c, _Pnode);
        return c;
    }
    public static unsafe std.zv* DerefNameMapIterator(std.yu.iterator* c) {
        std.zv* result;
        result = jjy((std.yu.const_iterator*)c);
        return result;
    }
    [SpecialName]
    public static unsafe std.yu.const_iterator* InitNameMapConstIterator(std.yu.const_iterator* c) {
        *(int*)c = 0;
        return c;
    }
    public static unsafe std.zm._Node* GetNameMapNode(std.yu.const_iterator* c) {
        int num;
        num = *(int*)c;
        return (std.zm._Node*)num;
    }
    /// <summary>
    /// Capacity in ints is (storage end - begin) &gt;&gt; 2, or 0 when begin is null.
    /// </summary>
    public static unsafe uint IntVectorCapacity(std.yw* c) {
        int num;
        if (*(int*)((nint)c + 4) == 0) {
            num = 0;
        }
        else {
            num = *(int*)((nint)c + 12) - *(int*)((nint)c + 4) >> 2;
        }
        return (uint)num;
    }
    /// <summary>
    /// After jnr receives the start, count, value and vector, the returned pointer is _Ptr advanced
    /// by _Count ints; example: 3 from 0x3000 gives 0x300C.
    /// </summary>
    public static unsafe int* IntVectorFill(std.yw* c, int* _Ptr, uint _Count, int* _Val) {
        jnr(_Ptr, _Count, _Val, (std.yv*)c);
        return (int*)((nint)_Ptr + (int)(_Count * 4));
    }
    /// <summary>
    /// Wraps a raw int pointer in an iterator through jhr.
    /// </summary>
    [SpecialName]
    public static unsafe std.yw.iterator* InitIntVectorIterator(std.yw.iterator* c, int* _Ptr) {
        jhr((std.yw.const_iterator*)c, _Ptr);
        return c;
    }
}
