/*
 * Supplies low-level helpers for a GUI that runs device methods and for the raw memory behind it.
 * There are allocate, copy, fill and destroy helpers for arrays of ints, METHOD_ARG_INFO,
 * INTER_VARIANT, MinMaxVal, nodes and event pointers. Forwarders read an implementation handle out
 * of a CDTMMethodSupportProxy. Setters log a value, look up a named GUI variable and write its
 * value attribute online. Every native object is read and written through fixed byte offsets, so
 * these helpers and the code that builds those objects must agree on the same layouts. Empty
 * iterator tags pick the overload, and scalar types get memmove or empty destructors.
 */
using System;
using System.Runtime.InteropServices;
using CoDIA.Infrastructure.Logging;

internal partial class Module
{
    /// <summary>
    /// Attribute index passed to GetTLOAttributeId by every fixed-variable setter below; only the
    /// SetLocalizedValue overloads let the caller choose the index.
    /// </summary>
    private const short ValueAttributeIndex = 7;

    public static unsafe std.za._Node* AllocateNodeArrayA(uint _Count, std.za._Node* __unnamed001)
    {
        return (std.za._Node*)@new(_Count * 12u);
    }

    public static unsafe void ConstructNodePointerA(std.za._Node** _Ptr, std.za._Node** _Val)
    {
        std.za._Node** slot = (std.za._Node**)@new(4u, _Ptr);
        if (slot != null)
        {
            *slot = *_Val;
        }
    }

    /// <summary>
    /// Empty body, so destroying a stored node pointer has no effect.
    /// </summary>
    public static unsafe void DestroyNodePointerA(std.za._Node** _Ptr)
    {
    }

    /// <summary>
    /// Passes on the tag returned by dqw; the four-argument int overload below takes a scalar tag
    /// and has an empty body, so ints are never destructed.
    /// </summary>
    public static unsafe void DestroyIntRange(int* _First, int* _Last, std.yv* _Al)
    {
        DestroyIntRange(_First, _Last, _Al, dqw(_First, _Last));
    }

    public static unsafe int* IntVectorUninitializedCopy(std.yw* c, int* _First, int* _Last, int* _Ptr)
    {
        // Reinterprets c as std.yv* so that the allocator-taking UninitializedCopyInts can be
        // used; the result is one past the last int written.
        return UninitializedCopyInts(_First, _Last, _Ptr, (std.yv*)c);
    }

    /// <summary>
    /// Assigns *_Val to each int in [_First, _Last); an empty range writes nothing.
    /// </summary>
    public static unsafe void FillInts(int* _First, int* _Last, int* _Val)
    {
        for (; _First != _Last; _First++)
        {
            *_First = *_Val;
        }
    }

    public static unsafe int* CopyIntsBackward(int* _First, int* _Last, int* _Dest)
    {
        // The tag from dqw routes this to CopyIntsBackwardScalar, which places the block so that
        // it ends at _Dest and returns its new start.
        return CopyIntsBackwardScalar(_First, _Last, _Dest, dqw(_First, _Dest));
    }

    public static unsafe METHOD_ARG_INFO* ArgInfoVectorUninitializedCopy(std.abg* c, METHOD_ARG_INFO* _First, METHOD_ARG_INFO* _Last, METHOD_ARG_INFO* _Ptr)
    {
        // Reinterprets c as std.abn*, the same type that ConstructArgInfoWithAllocator and
        // DestroyArgInfoWithAllocator take, before handing the range to jpk.
        return jpk(_First, _Last, _Ptr, (std.abn*)c);
    }

    public static unsafe void FillArgInfos(METHOD_ARG_INFO* _First, METHOD_ARG_INFO* _Last, METHOD_ARG_INFO* _Val)
    {
        for (; _First != _Last; _First++)
        {
            // Uses iet with the destination first and the source second, the same order
            // CopyArgInfosBackward uses for element assignment.
            iet(_First, _Val);
        }
    }

    public static unsafe INTER_VARIANT* InterVariantVectorUninitializedCopy(std.abh* c, INTER_VARIANT* _First, INTER_VARIANT* _Last, INTER_VARIANT* _Ptr)
    {
        // Reinterprets c as std.abo*, the type taken by the INTER_VARIANT construct and destroy
        // helpers, before passing the range to jpm.
        return jpm(_First, _Last, _Ptr, (std.abo*)c);
    }

    public static unsafe void FillInterVariants(INTER_VARIANT* _First, INTER_VARIANT* _Last, INTER_VARIANT* _Val)
    {
        for (; _First != _Last; _First++)
        {
            // Uses keu in the same destination-then-source order as CopyInterVariantsBackward.
            keu(_First, _Val);
        }
    }

    /// <summary>
    /// These allocator initialisers write nothing into c and only return it, so construction from
    /// another allocator copies no state.
    /// </summary>
    public static unsafe std.zi* InitAllocatorZi(std.zi* c, std.yo* __unnamed000)
    {
        return c;
    }

    public static unsafe std.zk* InitAllocatorZk(std.zk* c, std.yr* __unnamed000)
    {
        return c;
    }

    public static unsafe METHOD_ARG_INFO* AllocateArgInfos(uint _Count, METHOD_ARG_INFO* __unnamed001)
    {
        // Each METHOD_ARG_INFO takes 32 bytes here; for example, 4 elements request 128 bytes of
        // uninitialised storage.
        return (METHOD_ARG_INFO*)@new(_Count * 32u);
    }

    public static unsafe INTER_VARIANT* AllocateInterVariants(uint _Count, INTER_VARIANT* __unnamed001)
    {
        // Each INTER_VARIANT takes 40 bytes; for example, 3 elements request 120 bytes, and
        // elements must still be constructed before use.
        return (INTER_VARIANT*)@new(_Count * 40u);
    }

    public static unsafe std.zh* InitAllocatorZh(std.zh* c, std.yo* __unnamed000)
    {
        return c;
    }

    public static unsafe std.zf._Node* AllocateNodeArrayF(uint _Count, std.zf._Node* __unnamed001)
    {
        // Each node of this kind takes 48 bytes; for example, 2 nodes request 96 bytes.
        return (std.zf._Node*)@new(_Count * 48u);
    }

    public static unsafe void DestroyNodeF(std.zf._Node* _Ptr)
    {
        // Passes flag 0 to DeleteNodeF, so the node's value is destructed but its memory is not
        // released.
        DeleteNodeF(_Ptr, 0u);
    }

    public static unsafe void ConstructNodePointerF(std.zf._Node** _Ptr, std.zf._Node** _Val)
    {
        // Same placement step as ConstructNodePointerA, for the other node type.
        std.zf._Node** slot = (std.zf._Node**)@new(4u, _Ptr);
        if (slot != null)
        {
            *slot = *_Val;
        }
    }

    public static unsafe std.zm._Node* AllocateNodeArrayM(uint _Count, std.zm._Node* __unnamed001)
    {
        // Each node of this kind takes 80 bytes; for example, 3 nodes request 240 bytes.
        return (std.zm._Node*)@new(_Count * 80u);
    }

    /// <summary>
    /// Bit 0 of e decides whether memory is released after destruction. With e = 1, DestructNodeF
    /// runs and then delete; with e = 0, only DestructNodeF runs. Other bits are ignored, and c is
    /// returned in both cases.
    /// </summary>
    public static unsafe void* DeleteNodeF(std.zf._Node* c, uint e)
    {
        DestructNodeF(c);
        if ((e & 1u) != 0u)
        {
            delete(c);
        }
        return c;
    }

    public static unsafe void DestructNodeF(std.zf._Node* c)
    {
        // The node's value lies 12 bytes past its start, so only that part is torn down.
        DestructNodeValue((std.zu*)((byte*)c + 12));
    }

    public static unsafe void DestructNodeValue(std.zu* c)
    {
        jvv((std.j*)c);
    }

    /// <summary>
    /// The returned value holds no data. Only its type matters: it selects overloads that take
    /// _Nonscalar_ptr_iterator_tag, such as DestroyMinMaxRange, which work element by element.
    /// </summary>
    public static unsafe std._Nonscalar_ptr_iterator_tag GetMinMaxIteratorCategory(MinMaxVal** __unnamed000, MinMaxVal** __unnamed001)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Visits each element in [_First, _Last) once; because DestroyMinMax has an empty body, the
    /// loop has no visible effect.
    /// </summary>
    public static unsafe void DestroyMinMaxRange(MinMaxVal* _First, MinMaxVal* _Last, std.eu* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        for (; _First != _Last; _First++)
        {
            DestroyMinMaxWithAllocator(_Al, _First);
        }
    }

    public static unsafe void FillIntsCount(int* _First, uint _Count, int* _Val, std.yv* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004)
    {
        // The allocator and the tag are not used; the fill goes through FillIntsScalar, which
        // writes exactly _Count ints.
        FillIntsScalar(_First, _Count, _Val);
    }

    public static unsafe std._Nonscalar_ptr_iterator_tag GetArgInfoIteratorCategory(METHOD_ARG_INFO** __unnamed000, METHOD_ARG_INFO** __unnamed001)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    public static unsafe std._Nonscalar_ptr_iterator_tag GetInterVariantIteratorCategory(INTER_VARIANT** __unnamed000, INTER_VARIANT** __unnamed001)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    /// <summary>
    /// Empty: an int range needs no per-element teardown.
    /// </summary>
    public static unsafe void DestroyIntRange(int* _First, int* _Last, std.yv* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    public static unsafe int* UninitializedCopyInts(int* _First, int* _Last, int* _Dest, std.yv* _Al)
    {
        // The tag from dqw selects UninitializedCopyIntsScalar, which copies with a single
        // memmove.
        return UninitializedCopyIntsScalar(_First, _Last, _Dest, _Al, dqw(_First, _Dest));
    }

    public static unsafe int* CopyIntsBackwardScalar(int* _First, int* _Last, int* _Dest, std._Scalar_ptr_iterator_tag __unnamed003)
    {
        // The block is moved so that it ends at _Dest. For example, 3 ints copied to _Dest = p
        // become memmove(p - 3, _First, 12), and p - 3 is returned. memmove lets the source and
        // destination overlap.
        int count = (int)(_Last - _First);
        return (int*)memmove(_Dest - count, _First, (uint)(count * 4));
    }

    public static unsafe METHOD_ARG_INFO* CopyArgInfosBackward(METHOD_ARG_INFO* _First, METHOD_ARG_INFO* _Last, METHOD_ARG_INFO* _Dest, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        // Copies from the back, one element per step using iet, and returns the new start of the
        // destination. Going backwards keeps an overlapping source intact when the destination
        // lies further right.
        while (_First != _Last)
        {
            _Last--;
            _Dest--;
            iet(_Dest, _Last);
        }
        return _Dest;
    }

    public static unsafe INTER_VARIANT* CopyInterVariantsBackward(INTER_VARIANT* _First, INTER_VARIANT* _Last, INTER_VARIANT* _Dest, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        // Same backward walk for INTER_VARIANT, using keu; for example, two elements end up at
        // _Dest - 2 and _Dest - 1, and _Dest - 2 is returned.
        while (_First != _Last)
        {
            _Last--;
            _Dest--;
            keu(_Dest, _Last);
        }
        return _Dest;
    }

    public static unsafe void DestroyArgInfoRange(METHOD_ARG_INFO* _First, METHOD_ARG_INFO* _Last, std.abn* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        // Destroys each element in order through DestroyArgInfoWithAllocator, which passes it to
        // jqc; the allocator is not consulted.
        for (; _First != _Last; _First++)
        {
            DestroyArgInfoWithAllocator(_Al, _First);
        }
    }

    public static unsafe void DestroyInterVariantRange(INTER_VARIANT* _First, INTER_VARIANT* _Last, std.abo* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        // Each element goes to DestroyInterVariant, which destructs it without freeing memory, so
        // the buffer itself is still owned by the caller.
        for (; _First != _Last; _First++)
        {
            DestroyInterVariantWithAllocator(_Al, _First);
        }
    }

    public static unsafe void DestroyMinMaxWithAllocator(std.eu* c, MinMaxVal* _Ptr)
    {
        // The allocator argument is not read; DestroyMinMax has an empty body.
        DestroyMinMax(_Ptr);
    }

    public static unsafe void ConstructArgInfoWithAllocator(std.abn* c, METHOD_ARG_INFO* _Ptr, METHOD_ARG_INFO* _Val)
    {
        // The allocator argument is not read; construction goes straight to jqb.
        jqb(_Ptr, _Val);
    }

    public static unsafe void DestroyArgInfoWithAllocator(std.abn* c, METHOD_ARG_INFO* _Ptr)
    {
        jqc(_Ptr);
    }

    public static unsafe void ConstructInterVariantWithAllocator(std.abo* c, INTER_VARIANT* _Ptr, INTER_VARIANT* _Val)
    {
        // The allocator argument is not read; construction goes straight to jqd.
        jqd(_Ptr, _Val);
    }

    public static unsafe void DestroyInterVariantWithAllocator(std.abo* c, INTER_VARIANT* _Ptr)
    {
        DestroyInterVariant(_Ptr);
    }

    public static unsafe std._Nonscalar_ptr_iterator_tag GetMinMaxConstIteratorCategory(std.ew.const_iterator* __unnamed000, MinMaxVal** __unnamed001)
    {
        // Same nonscalar selection as GetMinMaxIteratorCategory, for the const_iterator source
        // type.
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    public static unsafe void FillIntsScalar(int* _First, uint _Count, int* _Val)
    {
        // The test comes before the decrement, so _Count 0 writes nothing and the unsigned count
        // never wraps.
        while (0u < _Count)
        {
            *_First = *_Val;
            _Count--;
            _First++;
        }
    }

    public static unsafe int* UninitializedCopyIntsScalar(int* _First, int* _Last, int* _Dest, std.yv* __unnamed003, std._Scalar_ptr_iterator_tag __unnamed004)
    {
        uint count = (uint)(_Last - _First);
        // memmove returns its destination, so adding count gives the end of the written block; for
        // example, 5 ints copy 20 bytes and return _Dest + 5.
        return (int*)memmove(_Dest, _First, count * 4u) + count;
    }

    public static unsafe void DestroyMinMax(MinMaxVal* _Ptr)
    {
    }

    public static unsafe void DestroyInterVariant(INTER_VARIANT* _Ptr)
    {
        // Flag 0 means the variant is destructed through kfn and its memory stays allocated.
        DeleteInterVariant(_Ptr, 0u);
    }

    /// <summary>
    /// Runs kfn first and then, only when bit 0 of e is set, delete; for example, e = 1 both
    /// destructs and frees, while e = 2 only destructs.
    /// </summary>
    public static unsafe void* DeleteInterVariant(INTER_VARIANT* c, uint e)
    {
        kfn(c);
        if ((e & 1u) != 0u)
        {
            delete(c);
        }
        return c;
    }

    public static unsafe void ConstructMinMaxWithAllocator(std.eu* c, MinMaxVal* _Ptr, MinMaxVal* _Val)
    {
        jqk(_Ptr, _Val);
    }

    /// <summary>
    /// The iterator's first field holds a MinMaxVal*, and incrementing it moves by one MinMaxVal.
    /// Returning c gives prefix-increment behaviour.
    /// </summary>
    public static unsafe std.ew.const_iterator* AdvanceMinMaxIterator(std.ew.const_iterator* c)
    {
        (*(MinMaxVal**)c)++;
        return c;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool MinMaxIteratorNotEquals(std.ew.const_iterator* c, std.ew.const_iterator* _Right)
    {
        return !MinMaxIteratorEquals(c, _Right);
    }

    /// <summary>
    /// Two iterators are equal exactly when their stored element pointers match. The U1 marshalling
    /// returns the result as a single byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool MinMaxIteratorEquals(std.ew.const_iterator* c, std.ew.const_iterator* _Right)
    {
        return *(MinMaxVal**)c == *(MinMaxVal**)_Right;
    }

    /// <summary>
    /// Stores the device at byte offset 4 of the proxy. Offset 8 holds the implementation handle
    /// and offset 12 holds the active flag, both read below.
    /// </summary>
    public static unsafe void SetDevice(DeviceDriver.CDTMMethodSupportProxy* c, hCddbDevice* pDev)
    {
        *(hCddbDevice**)((byte*)c + 4) = pDev;
    }

    /// <summary>
    /// Every forwarding method below passes this int from offset 8 to its target function, so the
    /// proxy must be filled in before any of them is called.
    /// </summary>
    private static unsafe int GetImplementation(DeviceDriver.CDTMMethodSupportProxy* c)
    {
        return *(int*)((byte*)c + 8);
    }

    private static unsafe bool IsImplementationActive(DeviceDriver.CDTMMethodSupportProxy* c)
    {
        // Only the exact value 1 counts as active; 0, 2 or any other value counts as inactive.
        return *(int*)((byte*)c + 12) == 1;
    }

    public static unsafe void NotifyImplementation(DeviceDriver.CDTMMethodSupportProxy* c)
    {
        jcr(GetImplementation(c));
    }

    public static unsafe void ReleaseImplementation(DeviceDriver.CDTMMethodSupportProxy* c)
    {
        jcs(GetImplementation(c));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool QueryImplementationState(DeviceDriver.CDTMMethodSupportProxy* c)
    {
        return jcu(GetImplementation(c));
    }

    public static unsafe int GetImplementationValue(DeviceDriver.CDTMMethodSupportProxy* c)
    {
        return jda(GetImplementation(c));
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool ReadByIndex(DeviceDriver.CDTMMethodSupportProxy* c, int __unnamed000, uint* __unnamed001, uint* __unnamed002, [MarshalAs(UnmanagedType.U1)] bool __unnamed003)
    {
        return jdb(GetImplementation(c), __unnamed000, __unnamed001, __unnamed002, __unnamed003);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool ReadByName(DeviceDriver.CDTMMethodSupportProxy* c, std.j* __unnamed000, uint* __unnamed001, uint* __unnamed002, [MarshalAs(UnmanagedType.U1)] bool __unnamed003)
    {
        return jdc(GetImplementation(c), __unnamed000, __unnamed001, __unnamed002, __unnamed003);
    }

    public static unsafe void NotifyImplementationIfActive(DeviceDriver.CDTMMethodSupportProxy* c)
    {
        // When the flag at offset 12 is not 1, jdd is not called and the method returns without
        // effect.
        if (IsImplementationActive(c))
        {
            jdd(GetImplementation(c));
        }
    }

    public static unsafe void ReleaseImplementationIfActive(DeviceDriver.CDTMMethodSupportProxy* c)
    {
        // Same guard as NotifyImplementationIfActive; jde runs only when the flag equals 1.
        if (IsImplementationActive(c))
        {
            jde(GetImplementation(c));
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool GetImplementationFlag(DeviceDriver.CDTMMethodSupportProxy* c)
    {
        return jdt(GetImplementation(c));
    }

    public static unsafe void SetImplementationFlag(DeviceDriver.CDTMMethodSupportProxy* c, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        jdu(GetImplementation(c), value);
    }

    public static unsafe void ForwardToGUIOperationBase(DeviceDriver.CMethodGUIOperation* c)
    {
        irz((aaf*)c);
    }

    /// <summary>
    /// All fixed-variable setters follow one pattern: log, find the variable's id by name, then
    /// write the online value of attribute ValueAttributeIndex. An id of 0 skips the write, leaving
    /// only the log entry.
    /// </summary>
    public static unsafe void SetVisibleItems(DeviceDriver.CMethodGUIOperation* c, int enItems)
    {
        Log.Info("CMethodGUIOperation", string.Format("CMethodGUIOperation::SetVisibleItems({0})", enItems));
        var gui = isc((aaf*)c);
        short tloId = gui.GetTLOId(DeviceDriver.CMethodGUIConsts._cstrVarName_MethodGUI_VisibleDialogElements);
        if (tloId != 0)
        {
            int attributeId = gui.GetTLOAttributeId(tloId, ValueAttributeIndex);
            gui.ValueMenuItemSetValue(attributeId, Types.eOnOfflineIdx.Online, enItems, null);
        }
    }

    public static unsafe void SetPromptMessage(DeviceDriver.CMethodGUIOperation* c, char* strMessage)
    {
        // Unlike the other setters, logging happens after localisation, so the log shows the
        // localised text that is written to the variable.
        var gui = isc((aaf*)c);
        string message = gui.Localize(strMessage);
        Log.Info("CMethodGUIOperation", string.Format("CMethodGUIOperation::SetPromptMessage(\"{0}\")", message));
        short tloId = gui.GetTLOId(DeviceDriver.CMethodGUIConsts._cstrVarName_MethodGUI_PromptMessage);
        if (tloId != 0)
        {
            int attributeId = gui.GetTLOAttributeId(tloId, ValueAttributeIndex);
            gui.ValueMenuItemSetValue(attributeId, Types.eOnOfflineIdx.Online, message, null);
        }
    }

    /// <summary>
    /// The caption is written to the variable named by _cstrVarName_MethodGUI_PDTAG; the string is
    /// passed on as given, without localisation.
    /// </summary>
    public static unsafe void SetCaption(DeviceDriver.CMethodGUIOperation* c, string strCaption)
    {
        Log.Info("CMethodGUIOperation", string.Format("CMethodGUIOperation::SetCaption(\"{0}\")", strCaption));
        var gui = isc((aaf*)c);
        short tloId = gui.GetTLOId(DeviceDriver.CMethodGUIConsts._cstrVarName_MethodGUI_PDTAG);
        if (tloId != 0)
        {
            int attributeId = gui.GetTLOAttributeId(tloId, ValueAttributeIndex);
            gui.ValueMenuItemSetValue(attributeId, Types.eOnOfflineIdx.Online, strCaption, null);
        }
    }

    public static unsafe void SetMethodName(DeviceDriver.CMethodGUIOperation* c, string strMethodName)
    {
        Log.Info("CMethodGUIOperation", string.Format("CMethodGUIOperation::SetMethodName(\"{0}\")", strMethodName));
        var gui = isc((aaf*)c);
        short tloId = gui.GetTLOId(DeviceDriver.CMethodGUIConsts._cstrVarName_MethodGUI_MethodName);
        if (tloId != 0)
        {
            int attributeId = gui.GetTLOAttributeId(tloId, ValueAttributeIndex);
            gui.ValueMenuItemSetValue(attributeId, Types.eOnOfflineIdx.Online, strMethodName, null);
        }
    }

    /// <summary>
    /// eStatus is written as a plain int; no check is made against a set of known states.
    /// </summary>
    public static unsafe void SetStatus(DeviceDriver.CMethodGUIOperation* c, int eStatus)
    {
        Log.Info("CMethodGUIOperation", string.Format("CMethodGUIOperation::SetStatus({0})", eStatus));
        var gui = isc((aaf*)c);
        short tloId = gui.GetTLOId(DeviceDriver.CMethodGUIConsts._cstrVarName_MethodGUI_MethodStatus);
        if (tloId != 0)
        {
            int attributeId = gui.GetTLOAttributeId(tloId, ValueAttributeIndex);
            gui.ValueMenuItemSetValue(attributeId, Types.eOnOfflineIdx.Online, eStatus, null);
        }
    }

    public static unsafe void SetIcon(DeviceDriver.CMethodGUIOperation* c, int eIcon)
    {
        Log.Info("CMethodGUIOperation", string.Format("CMethodGUIOperation::SetIcon({0})", eIcon));
        var gui = isc((aaf*)c);
        short tloId = gui.GetTLOId(DeviceDriver.CMethodGUIConsts._cstrVarName_MethodGUI_Icon);
        if (tloId != 0)
        {
            int attributeId = gui.GetTLOAttributeId(tloId, ValueAttributeIndex);
            gui.ValueMenuItemSetValue(attributeId, Types.eOnOfflineIdx.Online, eIcon, null);
        }
    }

    public static unsafe void SetChoices(DeviceDriver.CMethodGUIOperation* c, string strChoices)
    {
        Log.Info("CMethodGUIOperation", string.Format("CMethodGUIOperation::SetChoices(\"{0}\")", strChoices));
        var gui = isc((aaf*)c);
        short tloId = gui.GetTLOId(DeviceDriver.CMethodGUIConsts._cstrVarName_MethodGUI_Choices);
        if (tloId != 0)
        {
            int attributeId = gui.GetTLOAttributeId(tloId, ValueAttributeIndex);
            gui.ValueMenuItemSetValue(attributeId, Types.eOnOfflineIdx.Online, strChoices, null);
        }
    }

    public static unsafe void SetChoicesResult(DeviceDriver.CMethodGUIOperation* c, int iChoices)
    {
        Log.Info("CMethodGUIOperation", string.Format("CMethodGUIOperation::SetChoicesResult({0})", iChoices));
        var gui = isc((aaf*)c);
        short tloId = gui.GetTLOId(DeviceDriver.CMethodGUIConsts._cstrVarName_MethodGUI_ChoicesResult);
        if (tloId != 0)
        {
            int attributeId = gui.GetTLOAttributeId(tloId, ValueAttributeIndex);
            gui.ValueMenuItemSetValue(attributeId, Types.eOnOfflineIdx.Online, iChoices, null);
        }
    }

    public static unsafe void SetMultiChoices(DeviceDriver.CMethodGUIOperation* c, string strChoices)
    {
        Log.Info("CMethodGUIOperation", string.Format("CMethodGUIOperation::SetMultiChoices(\"{0}\")", strChoices));
        var gui = isc((aaf*)c);
        short tloId = gui.GetTLOId(DeviceDriver.CMethodGUIConsts._cstrVarName_MethodGUI_MultiChoices);
        if (tloId != 0)
        {
            int attributeId = gui.GetTLOAttributeId(tloId, ValueAttributeIndex);
            gui.ValueMenuItemSetValue(attributeId, Types.eOnOfflineIdx.Online, strChoices, null);
        }
    }

    /// <summary>
    /// The full 64-bit value is passed on unchanged, so the write keeps all 64 bits.
    /// </summary>
    public static unsafe void SetMultiChoicesResult(DeviceDriver.CMethodGUIOperation* c, ulong iMultiChoices)
    {
        Log.Info("CMethodGUIOperation", string.Format("CMethodGUIOperation::SetMultiChoicesResult({0})", iMultiChoices));
        var gui = isc((aaf*)c);
        short tloId = gui.GetTLOId(DeviceDriver.CMethodGUIConsts._cstrVarName_MethodGUI_MultiChoicesResult);
        if (tloId != 0)
        {
            int attributeId = gui.GetTLOAttributeId(tloId, ValueAttributeIndex);
            gui.ValueMenuItemSetValue(attributeId, Types.eOnOfflineIdx.Online, iMultiChoices, null);
        }
    }

    /// <summary>
    /// Unlike the fixed setters, the caller chooses the variable and the attribute index; the text
    /// is passed as object so that jrq receives it in that form.
    /// </summary>
    public static unsafe void SetLocalizedValue(DeviceDriver.CMethodGUIOperation* c, string strVarName, short idxAttr, char* oValue, [MarshalAs(UnmanagedType.U1)] bool localize)
    {
        // With localize false the variable gets oValue as it is.
        string text = localize ? isc((aaf*)c).Localize(oValue) : new string(oValue);
        jrq(c, strVarName, idxAttr, (object)text);
    }

    public static unsafe void SetLocalizedValue(DeviceDriver.CMethodGUIOperation* c, string strVarName, short idxAttr, std.ar* oValue, [MarshalAs(UnmanagedType.U1)] bool localize)
    {
        // Same as the char* overload, except that the raw characters come from GetWideStringChars
        // when localisation is off.
        string text = localize ? isc((aaf*)c).Localize(oValue) : new string(GetWideStringChars(oValue));
        jrq(c, strVarName, idxAttr, (object)text);
    }

    /// <summary>
    /// The OK button status goes to the variable named _cstrVarName_MethodGUI_DialogButton1.
    /// </summary>
    public static unsafe void SetOKButtonStatus(DeviceDriver.CMethodGUIOperation* c, int enButtonStatus)
    {
        Log.Info("CMethodGUIOperation", string.Format("CMethodGUIOperation::SetOKButtonStatus({0})", enButtonStatus));
        var gui = isc((aaf*)c);
        short tloId = gui.GetTLOId(DeviceDriver.CMethodGUIConsts._cstrVarName_MethodGUI_DialogButton1);
        if (tloId != 0)
        {
            int attributeId = gui.GetTLOAttributeId(tloId, ValueAttributeIndex);
            gui.ValueMenuItemSetValue(attributeId, Types.eOnOfflineIdx.Online, enButtonStatus, null);
        }
    }

    public static unsafe void SetAccessType(DeviceDriver.CMethodGUIOperation* c, int byAccessType)
    {
        Log.Info("CMethodGUIOperation", string.Format("CMethodGUIOperation::SetAccessType({0})", byAccessType));
        var gui = isc((aaf*)c);
        short tloId = gui.GetTLOId(DeviceDriver.CMethodGUIConsts._cstrVarName_MethodGUI_MethodAccessMode);
        if (tloId != 0)
        {
            int attributeId = gui.GetTLOAttributeId(tloId, ValueAttributeIndex);
            gui.ValueMenuItemSetValue(attributeId, Types.eOnOfflineIdx.Online, byAccessType, null);
        }
    }

    /// <summary>
    /// The abort status goes to the variable named _cstrVarName_MethodGUI_ButtonBarAbort, following
    /// the same id-0 skip as the other setters.
    /// </summary>
    public static unsafe void SetAbortButtonStatus(DeviceDriver.CMethodGUIOperation* c, int enButtonStatus)
    {
        Log.Info("CMethodGUIOperation", string.Format("CMethodGUIOperation::SetAbortButtonStatus({0})", enButtonStatus));
        var gui = isc((aaf*)c);
        short tloId = gui.GetTLOId(DeviceDriver.CMethodGUIConsts._cstrVarName_MethodGUI_ButtonBarAbort);
        if (tloId != 0)
        {
            int attributeId = gui.GetTLOAttributeId(tloId, ValueAttributeIndex);
            gui.ValueMenuItemSetValue(attributeId, Types.eOnOfflineIdx.Online, enButtonStatus, null);
        }
    }

    public static unsafe DeviceDriver.WorkerThread GetWorkerThread(abi* c)
    {
        // The first int of c holds a GCHandle as an IntPtr. GCHandle.FromIntPtr throws
        // InvalidOperationException for a zero handle, and the cast throws InvalidCastException if
        // the target is not a WorkerThread.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)c));
        return (DeviceDriver.WorkerThread)handle.Target;
    }

    public static unsafe DeviceDriver.WorkerThread GetWorkerThreadConst(abi* c)
    {
        // Body identical to GetWorkerThread; the same handle rules apply.
        GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(int*)c));
        return (DeviceDriver.WorkerThread)handle.Target;
    }

    public static unsafe int LockCountingMutex(hCcountingMutex* c, uint ultimeout)
    {
        // Enters the synchronisation object whose id is at offset 20. The count at offset 24 goes
        // up only after Enter returns, so it counts held entries; the method returns 0.
        DeviceDriver.CSynchronizationSupport.Enter(*(int*)((byte*)c + 20));
        (*(int*)((byte*)c + 24))++;
        return 0;
    }

    public static unsafe int UnlockCountingMutex(hCcountingMutex* c)
    {
        (*(int*)((byte*)c + 24))--;
        DeviceDriver.CSynchronizationSupport.Exit(*(int*)((byte*)c + 20));
        return 0;
    }

    public static unsafe void DestroyEventPointerVector(std.abs* c)
    {
        // Destruction is just TidyEventPointerVector, which frees any buffer and leaves all three
        // pointers null.
        TidyEventPointerVector(c);
    }

    public static unsafe void DestroyEventQueue(std.abt* c)
    {
        jsr(c);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool BuyEventPointerVector(std.abs* c, uint _Capacity)
    {
        // The vector's first, last and end pointers sit at offsets 4, 8 and 12. They are set to
        // null first, so a capacity of 0, which returns false, leaves an empty vector.
        hCevent*** myFirst = (hCevent***)((byte*)c + 4);
        hCevent*** myLast = (hCevent***)((byte*)c + 8);
        hCevent*** myEnd = (hCevent***)((byte*)c + 12);
        *myFirst = null;
        *myLast = null;
        *myEnd = null;
        if (_Capacity == 0u)
        {
            return false;
        }
        // A capacity above GetEventVectorMaxSize goes to jsv instead of allocating.
        if (GetEventVectorMaxSize(c) < _Capacity)
        {
            jsv(c);
        }
        else
        {
            *myFirst = AllocateEventPointersFor((std.abr*)c, _Capacity);
            *myLast = *myFirst;
            *myEnd = *myFirst + _Capacity;
        }
        return true;
    }

    public static unsafe void TidyEventPointerVector(std.abs* c)
    {
        hCevent*** myFirst = (hCevent***)((byte*)c + 4);
        hCevent*** myLast = (hCevent***)((byte*)c + 8);
        hCevent*** myEnd = (hCevent***)((byte*)c + 12);
        // Elements in [first, last) are destroyed before the buffer of end - first slots is freed.
        // Because the pointers are set to null afterwards, a second call skips this block.
        if (*myFirst != null)
        {
            DestroyEventPointers(c, *myFirst, *myLast);
            DeallocateEventPointers((std.abr*)c, *myFirst, (uint)(*myEnd - *myFirst));
        }
        *myFirst = null;
        *myLast = null;
        *myEnd = null;
    }

    public static unsafe std.abu* InitEventVectorValue(std.abu* c, std.abr* _Al)
    {
        // Reinterprets c as its allocator and initialises that allocator, which writes nothing, so
        // the value part gets no state from _Al.
        InitEventAllocator((std.abr*)c, _Al);
        return c;
    }

    public static unsafe std.abr* InitEventAllocator(std.abr* c)
    {
        return c;
    }

    [return: MarshalAs(UnmanagedType.U4)]
    public static unsafe uint GetEventVectorMaxSize(std.abs* c)
    {
        // The vector's limit is the allocator's fixed limit from GetEventAllocatorMaxSize.
        return GetEventAllocatorMaxSize((std.abr*)c);
    }

    public static unsafe void DestroyEventPointers(std.abs* c, hCevent** _First, hCevent** _Last)
    {
        // Passes c as its allocator to the range destroyer, where the scalar tag leads to jtf.
        DestroyEventPointerRange(_First, _Last, (std.abr*)c);
    }

    public static unsafe std.abr* InitEventAllocator(std.abr* c, std.abr* __unnamed000)
    {
        return c;
    }

    public static unsafe void DeallocateEventPointers(std.abr* c, hCevent** _Ptr, uint __unnamed001)
    {
        // The slot count is not read; delete releases the whole buffer from AllocateEventPointers.
        delete(_Ptr);
    }

    public static unsafe hCevent** AllocateEventPointersFor(std.abr* c, uint _Count)
    {
        // Calls AllocateEventPointers with a null typed pointer that only selects the overload, so
        // the result is raw, uninitialised storage.
        return AllocateEventPointers(_Count, null);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool IsEventQueueEmpty(std.abt* c)
    {
        // The queue counts as empty when the int at offset 16 is 0; any other value, including a
        // negative one, counts as non-empty.
        return *(int*)((byte*)c + 16) == 0;
    }

    public static unsafe std.abw* InitEventQueueAllocator(std.abw* c, std.abr* _Al)
    {
        // Reinterprets c as its block allocator; initialising it from _Al writes nothing, as
        // InitEventBlockAllocator only returns c.
        InitEventBlockAllocator((std.abx*)c, _Al);
        return c;
    }

    public static unsafe void DeallocateEventPointerBlocks(std.abx* c, hCevent*** _Ptr, uint __unnamed001)
    {
        // The block count is not read; delete releases the block array in one step.
        delete(_Ptr);
    }

    public static unsafe void DestroyEventPointerBlock(std.abx* c, hCevent*** _Ptr)
    {
        DestroyEventPointerBlockValue(_Ptr);
    }

    public static unsafe void DestroyEventPointer(std.abr* c, hCevent** _Ptr)
    {
        DestroyEventPointerValue(_Ptr);
    }

    [return: MarshalAs(UnmanagedType.U4)]
    public static unsafe uint GetEventAllocatorMaxSize(std.abr* c)
    {
        // count is a positive constant, so the conditional always returns it. At that count,
        // AllocateEventPointers requests 1073741823 * 4 = 4294967292 bytes, which still fits in a
        // uint.
        uint count = 1073741823u;
        return 0u < count ? count : 1u;
    }

    public static unsafe void DestroyEventPointerRange(hCevent** _First, hCevent** _Last, std.abr* _Al)
    {
        // GetEventPointerIteratorCategory returns a scalar tag, which selects the overload of jtf
        // that takes it.
        jtf(_First, _Last, _Al, GetEventPointerIteratorCategory(_First, _Last));
    }

    public static unsafe hCevent** AllocateEventPointers(uint _Count, hCevent** __unnamed001)
    {
        // 4 bytes per event pointer; for example, _Count 10 requests 40 bytes.
        return (hCevent**)@new(_Count * 4u);
    }

    public static unsafe std.abx* InitEventBlockAllocator(std.abx* c, std.abr* __unnamed000)
    {
        return c;
    }

    /// <summary>
    /// Empty, as with DestroyEventPointerValue: the stored pointers are not followed or freed.
    /// </summary>
    public static unsafe void DestroyEventPointerBlockValue(hCevent*** _Ptr)
    {
    }

    public static unsafe void DestroyEventPointerValue(hCevent** _Ptr)
    {
    }

    public static unsafe std._Scalar_ptr_iterator_tag GetEventPointerIteratorCategory(hCevent** __unnamed000, hCevent** __unnamed001)
    {
        // The scalar tag marks event pointers as plain values, so range helpers that take it need
        // no per-element work.
        return default(std._Scalar_ptr_iterator_tag);
    }
}
