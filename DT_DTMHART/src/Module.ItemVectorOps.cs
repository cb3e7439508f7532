internal partial class Module {
    /// <summary>
    /// Copy-assigns the contents of _Right into c and returns c. Each container holds three
    /// pointers: offset 4 is the first element, offset 8 is one past the last element, and offset
    /// 12 is one past the reserved storage. Elements here are 60 bytes apart. When c and _Right are
    /// the same object, nothing is done. An empty source is handled by ffq instead of any copying.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.gf* esk(std.gf* c, std.gf* _Right) {
        if ((nint)c != (nint)_Right) {
            if (ffp(_Right) == 0u) {
                ffq(c);
            } else {
                // mid marks where, in _Right's elements, overwriting c's existing slots stops and
                // building into spare room starts; only the middle branch sets it.
                bz.hCexpressDest* mid;
                // If the source is no longer than c, gkm copies the source over c's leading slots
                // and returns where the copies end. ffs then gets the surplus tail, from there to
                // c's old end. Example: c holds 5 and _Right holds 2, so 2 slots are overwritten,
                // 3 go to ffs, and the end becomes first + 2 * 60 = first + 120.
                if (ffp(_Right) <= ffp(c)) {
                    bz.hCexpressDest* newLast = gkm(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    // The old end is read from offset 8 as an argument here, before the next line
                    // overwrites it, so ffs still gets the full surplus range.
                    ffs(c, newLast, *(int*)((nint)c + 8));
                    *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + (int)ffp(_Right) * 60;
                } else if (ffp(_Right) <= ffm(c)) {
                    // The offset multiplies ffp(c), c's count, not _Right's. That way mid splits
                    // the source exactly at the number of slots c already holds.
                    mid = (bz.hCexpressDest*)(*(int*)((nint)_Right + 4) + (int)(ffp(c) * 60u));
                    gkm(*(int*)((nint)_Right + 4), mid, *(int*)((nint)c + 4));
                    *(int*)((nint)c + 8) = gkn(c, mid, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
                } else {
                    // Otherwise the old elements go through ffs, and fft gets the block with its
                    // reserved element count, (offset 12 − offset 4) / 60. A zero first pointer
                    // means there is no block, so both calls are skipped.
                    if (*(int*)((nint)c + 4) != 0) {
                        ffs(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
                        fft((std.lo*)c, *(int*)((nint)c + 4), (uint)((*(int*)((nint)c + 12) - *(int*)((nint)c + 4)) / 60));
                    }
                    // ffr gets the source count. Only when it returns true are the source elements
                    // built starting at the first pointer, and the returned position becomes the
                    // end. On false the end pointer is not written.
                    if (ffr(c, ffp(_Right))) {
                        *(int*)((nint)c + 8) = gkn(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    }
                }
            }
        }
        // Returning c itself lets assignments be chained.
        std.gf* result = c;
        return result;
    }
    /// <summary>
    /// Same copy-assignment as esk, for 68-byte elements. ffz gives counts, ffw is the reuse bound,
    /// gkq overwrites, gkr builds into spare room and fgb is the gate before the rebuild. Example:
    /// copying 3 elements over 5 leaves the end at first + 204.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.gh* eso(std.gh* c, std.gh* _Right) {
        if ((nint)c != (nint)_Right) {
            if (ffz(_Right) == 0u) {
                fga(c);
            } else {
                gi* mid;
                if (ffz(_Right) <= ffz(c)) {
                    gi* newLast = gkq(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    fgc(c, newLast, *(int*)((nint)c + 8));
                    *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + (int)ffz(_Right) * 68;
                } else if (ffz(_Right) <= ffw(c)) {
                    // With c holding 2 elements, mid falls 2 * 68 = 136 bytes into the source.
                    mid = (gi*)(*(int*)((nint)_Right + 4) + (int)(ffz(c) * 68u));
                    gkq(*(int*)((nint)_Right + 4), mid, *(int*)((nint)c + 4));
                    *(int*)((nint)c + 8) = gkr(c, mid, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
                } else {
                    if (*(int*)((nint)c + 4) != 0) {
                        fgc(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
                        // The reserved count is the byte span divided by 68; a 680-byte span gives
                        // 10.
                        fgd((std.lp*)c, *(int*)((nint)c + 4), (uint)((*(int*)((nint)c + 12) - *(int*)((nint)c + 4)) / 68));
                    }
                    if (fgb(c, ffz(_Right))) {
                        *(int*)((nint)c + 8) = gkr(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    }
                }
            }
        }
        std.gh* result = c;
        return result;
    }
    /// <summary>
    /// Forwards to fgn with no other work.
    /// </summary>
    public static unsafe void esq(std.gl* c) {
        fgn(c);
    }
    /// <summary>
    /// fgj gets the value in the fgm slot before the next line replaces it with the value at offset
    /// 4; reversing the order would hand fgj the new value. Offset 8 is then zeroed, and the fgk
    /// and fgl slots are set to the same value at offset 4.
    /// </summary>
    public static unsafe void ess(std.gl* c) {
        fgj(c, *(int*)fgm(c));
        *(int*)fgm(c) = *(int*)((nint)c + 4);
        *(int*)((nint)c + 8) = 0;
        *(int*)fgk(c) = *(int*)((nint)c + 4);
        *(int*)fgl(c) = *(int*)((nint)c + 4);
    }
    /// <summary>
    /// Same call as esx: both forward to fgr.
    /// </summary>
    public static unsafe void esu(std.ci* c) {
        fgr(c);
    }
    /// <summary>
    /// Sets the caller-supplied iterator e, through fgu, to c's first element and returns e. esw
    /// does the same with the end pointer, so the pair forms a half-open range.
    /// </summary>
    public static unsafe std.ci.iterator* esv(std.ci* c, std.ci.iterator* e) {
        fgu(e, *(int*)((nint)c + 4));
        std.ci.iterator* result = e;
        return result;
    }
    public static unsafe std.ci.iterator* esw(std.ci* c, std.ci.iterator* e) {
        fgu(e, *(int*)((nint)c + 8));
        std.ci.iterator* result = e;
        return result;
    }
    public static unsafe void esx(std.ci* c) {
        fgr(c);
    }
    /// <summary>
    /// Yields the element that iterator c refers to, through fgv.
    /// </summary>
    public static unsafe hCmethodParam* esy(std.ci.iterator* c) {
        hCmethodParam* result = fgv(c);
        return result;
    }
    /// <summary>
    /// Orders two iterators by their stored element addresses, compared as unsigned 32-bit values
    /// so addresses with the high bit set still order correctly. The byte is returned as a one-byte
    /// boolean for interop callers.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool eta(std.ci.const_iterator* c, std.ci.const_iterator* _Right) {
        byte result = (byte)((uint)(*(int*)c) < (uint)(*(int*)_Right) ? 1 : 0);
        return result != 0;
    }
    /// <summary>
    /// Forwards to fha.
    /// </summary>
    public static unsafe void etc(std.gq* c) {
        fha(c);
    }
    /// <summary>
    /// Same call as etj: both forward to fho.
    /// </summary>
    public static unsafe void etf(std.co* c) {
        fho(c);
    }
    /// <summary>
    /// Copy-assignment for 576-byte elements. fhl gives counts, fhk is the reuse bound, gkv
    /// overwrites, gkw builds into spare room, and fhm is the gate before the rebuild. An empty
    /// source goes to etj.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.co* etg(std.co* c, std.co* _Right) {
        if ((nint)c != (nint)_Right) {
            if (fhl(_Right) == 0u) {
                etj(c);
            } else {
                hCenumDesc* mid;
                if (fhl(_Right) <= fhl(c)) {
                    hCenumDesc* newLast = gkv(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    fhn(c, newLast, *(int*)((nint)c + 8));
                    *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + (int)fhl(_Right) * 576;
                } else if (fhl(_Right) <= fhk(c)) {
                    // With c holding 3 elements, mid = source first + 3 * 576 = source first +
                    // 1728.
                    mid = (hCenumDesc*)(*(int*)((nint)_Right + 4) + (int)(fhl(c) * 576u));
                    gkv(*(int*)((nint)_Right + 4), mid, *(int*)((nint)c + 4));
                    *(int*)((nint)c + 8) = gkw(c, mid, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
                } else {
                    if (*(int*)((nint)c + 4) != 0) {
                        fhn(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
                        // The reserved count is (offset 12 − offset 4) / 576; a span of 5760 bytes
                        // gives 10.
                        fhr((std.gs*)c, *(int*)((nint)c + 4), (uint)((*(int*)((nint)c + 12) - *(int*)((nint)c + 4)) / 576));
                    }
                    if (fhm(c, fhl(_Right))) {
                        *(int*)((nint)c + 8) = gkw(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    }
                }
            }
        }
        std.co* result = c;
        return result;
    }
    /// <summary>
    /// Begin iterator through fhs; eti gives the end iterator from offset 8.
    /// </summary>
    public static unsafe std.co.iterator* eth(std.co* c, std.co.iterator* e) {
        fhs(e, *(int*)((nint)c + 4));
        std.co.iterator* result = e;
        return result;
    }
    public static unsafe std.co.iterator* eti(std.co* c, std.co.iterator* e) {
        fhs(e, *(int*)((nint)c + 8));
        std.co.iterator* result = e;
        return result;
    }
    public static unsafe void etj(std.co* c) {
        fho(c);
    }
    /// <summary>
    /// Yields the referenced element through fht.
    /// </summary>
    public static unsafe hCenumDesc* etk(std.co.iterator* c) {
        hCenumDesc* result = fht(c);
        return result;
    }
    /// <summary>
    /// Same unsigned address comparison as eta, for this container's iterators.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool etm(std.co.const_iterator* c, std.co.const_iterator* _Right) {
        byte result = (byte)((uint)(*(int*)c) < (uint)(*(int*)_Right) ? 1 : 0);
        return result != 0;
    }
    /// <summary>
    /// eto and etq both forward to fia.
    /// </summary>
    public static unsafe void eto(std.gx* c) {
        fia(c);
    }
    public static unsafe void etq(std.gx* c) {
        fia(c);
    }
    /// <summary>
    /// Same call as etw: both forward to fii.
    /// </summary>
    public static unsafe void ets(std.cs* c) {
        fii(c);
    }
    /// <summary>
    /// Copy-assignment for 368-byte elements. fif gives counts, fie is the reuse bound, gky
    /// overwrites, gkz builds, and fig is the gate before the rebuild. An empty source goes to etw.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.cs* ett(std.cs* c, std.cs* _Right) {
        if ((nint)c != (nint)_Right) {
            if (fif(_Right) == 0u) {
                etw(c);
            } else {
                hCmenuItem* mid;
                if (fif(_Right) <= fif(c)) {
                    hCmenuItem* newLast = gky(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    fih(c, newLast, *(int*)((nint)c + 8));
                    *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + (int)fif(_Right) * 368;
                } else if (fif(_Right) <= fie(c)) {
                    // With c holding 4 elements, mid = source first + 4 * 368 = source first +
                    // 1472.
                    mid = (hCmenuItem*)(*(int*)((nint)_Right + 4) + (int)(fif(c) * 368u));
                    gky(*(int*)((nint)_Right + 4), mid, *(int*)((nint)c + 4));
                    *(int*)((nint)c + 8) = gkz(c, mid, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
                } else {
                    if (*(int*)((nint)c + 4) != 0) {
                        fih(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
                        // The reserved count is the byte span divided by 368.
                        fil((std.gy*)c, *(int*)((nint)c + 4), (uint)((*(int*)((nint)c + 12) - *(int*)((nint)c + 4)) / 368));
                    }
                    if (fig(c, fif(_Right))) {
                        *(int*)((nint)c + 8) = gkz(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    }
                }
            }
        }
        std.cs* result = c;
        return result;
    }
    /// <summary>
    /// Begin and end iterators through fiw, from offsets 4 and 8.
    /// </summary>
    public static unsafe std.cs.iterator* etu(std.cs* c, std.cs.iterator* e) {
        fiw(e, *(int*)((nint)c + 4));
        std.cs.iterator* result = e;
        return result;
    }
    public static unsafe std.cs.iterator* etv(std.cs* c, std.cs.iterator* e) {
        fiw(e, *(int*)((nint)c + 8));
        std.cs.iterator* result = e;
        return result;
    }
    public static unsafe void etw(std.cs* c) {
        fii(c);
    }
    /// <summary>
    /// Same call as eud: both forward to fip.
    /// </summary>
    public static unsafe void ety(std.cq* c) {
        fip(c);
    }
    /// <summary>
    /// Begin and end iterators through fit, from offsets 4 and 8.
    /// </summary>
    public static unsafe std.cq.iterator* etz(std.cq* c, std.cq.iterator* e) {
        fit(e, *(int*)((nint)c + 4));
        std.cq.iterator* result = e;
        return result;
    }
    public static unsafe std.cq.iterator* eua(std.cq* c, std.cq.iterator* e) {
        fit(e, *(int*)((nint)c + 8));
        std.cq.iterator* result = e;
        return result;
    }
    /// <summary>
    /// Counts elements as (end − first) &gt;&gt; 2, so slots are 4 bytes apart. A zero first
    /// pointer gives 0 without subtracting. Example: first 4096 and end 4112 give 16 &gt;&gt; 2 =
    /// 4.
    /// </summary>
    public static unsafe uint eub(std.cq* c) {
        int count;
        if (*(int*)((nint)c + 4) == 0) {
            count = 0;
        } else {
            count = *(int*)((nint)c + 8) - *(int*)((nint)c + 4) >> 2;
        }
        return (uint)count;
    }
    public static unsafe void eud(std.cq* c) {
        fip(c);
    }
    /// <summary>
    /// Reads the referenced slot through fiu, with the iterator viewed as its const form.
    /// </summary>
    public static unsafe hCmenuTree** eue(std.cq.iterator* c) {
        hCmenuTree** result = fiu((std.cq.const_iterator*)c);
        return result;
    }
    /// <summary>
    /// Moves the iterator forward one 4-byte slot in place and returns it. The end is not checked.
    /// </summary>
    public static unsafe std.cq.iterator* euf(std.cq.iterator* c) {
        *(int*)c = *(int*)c + 4;
        std.cq.iterator* result = c;
        return result;
    }
    /// <summary>
    /// Inequality test: the negation of fiv for the two iterators.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool eug(std.cq.const_iterator* c, std.cq.const_iterator* _Right) {
        byte result = (byte)(!fiv(c, _Right) ? 1 : 0);
        return result != 0;
    }
    /// <summary>
    /// Yields the referenced element through fix.
    /// </summary>
    public static unsafe hCmenuItem* euh(std.cs.iterator* c) {
        hCmenuItem* result = fix(c);
        return result;
    }
    /// <summary>
    /// Unsigned address order for iterators over the 368-byte elements.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool euj(std.cs.const_iterator* c, std.cs.const_iterator* _Right) {
        byte result = (byte)((uint)(*(int*)c) < (uint)(*(int*)_Right) ? 1 : 0);
        return result != 0;
    }
    /// <summary>
    /// Same call as eup: both forward to fjc.
    /// </summary>
    public static unsafe void eul(std.ct* c) {
        fjc(c);
    }
    /// <summary>
    /// Copy-assignment for 248-byte elements. fiz gives counts, fiy is the reuse bound, glb
    /// overwrites, glc builds, and fja is the gate before the rebuild. An empty source goes to eup.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.ct* eum(std.ct* c, std.ct* _Right) {
        if ((nint)c != (nint)_Right) {
            if (fiz(_Right) == 0u) {
                eup(c);
            } else {
                hCrespCode* mid;
                if (fiz(_Right) <= fiz(c)) {
                    hCrespCode* newLast = glb(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    fjb(c, newLast, *(int*)((nint)c + 8));
                    *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + (int)fiz(_Right) * 248;
                } else if (fiz(_Right) <= fiy(c)) {
                    // With c holding 2 elements, mid = source first + 496.
                    mid = (hCrespCode*)(*(int*)((nint)_Right + 4) + (int)(fiz(c) * 248u));
                    glb(*(int*)((nint)_Right + 4), mid, *(int*)((nint)c + 4));
                    *(int*)((nint)c + 8) = glc(c, mid, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
                } else {
                    if (*(int*)((nint)c + 4) != 0) {
                        fjb(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
                        // The reserved count is the byte span divided by 248.
                        fjf((std.hd*)c, *(int*)((nint)c + 4), (uint)((*(int*)((nint)c + 12) - *(int*)((nint)c + 4)) / 248));
                    }
                    if (fja(c, fiz(_Right))) {
                        *(int*)((nint)c + 8) = glc(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    }
                }
            }
        }
        std.ct* result = c;
        return result;
    }
    /// <summary>
    /// Begin and end iterators through fjg.
    /// </summary>
    public static unsafe std.ct.iterator* eun(std.ct* c, std.ct.iterator* e) {
        fjg(e, *(int*)((nint)c + 4));
        std.ct.iterator* result = e;
        return result;
    }
    public static unsafe std.ct.iterator* euo(std.ct* c, std.ct.iterator* e) {
        fjg(e, *(int*)((nint)c + 8));
        std.ct.iterator* result = e;
        return result;
    }
    public static unsafe void eup(std.ct* c) {
        fjc(c);
    }
    /// <summary>
    /// Yields the referenced element through fjh.
    /// </summary>
    public static unsafe hCrespCode* euq(std.ct.iterator* c) {
        hCrespCode* result = fjh(c);
        return result;
    }
    /// <summary>
    /// Unsigned address order for these iterators.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool eus(std.ct.const_iterator* c, std.ct.const_iterator* _Right) {
        byte result = (byte)((uint)(*(int*)c) < (uint)(*(int*)_Right) ? 1 : 0);
        return result != 0;
    }
    /// <summary>
    /// Forwards to fjp.
    /// </summary>
    public static unsafe void euw(std.he* c) {
        fjp(c);
    }
    /// <summary>
    /// Copy-assignment for 68-byte elements. fjl gives counts, fji is the reuse bound, glg
    /// overwrites, glh builds, and fjn is the gate before the rebuild. An empty source goes to fjm.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.he* eux(std.he* c, std.he* _Right) {
        if ((nint)c != (nint)_Right) {
            if (fjl(_Right) == 0u) {
                fjm(c);
            } else {
                hg* mid;
                if (fjl(_Right) <= fjl(c)) {
                    hg* newLast = glg(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    fjo(c, newLast, *(int*)((nint)c + 8));
                    *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + (int)fjl(_Right) * 68;
                } else if (fjl(_Right) <= fji(c)) {
                    mid = (hg*)(*(int*)((nint)_Right + 4) + (int)(fjl(c) * 68u));
                    glg(*(int*)((nint)_Right + 4), mid, *(int*)((nint)c + 4));
                    *(int*)((nint)c + 8) = glh(c, mid, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
                } else {
                    if (*(int*)((nint)c + 4) != 0) {
                        fjo(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
                        fjs((std.hf*)c, *(int*)((nint)c + 4), (uint)((*(int*)((nint)c + 12) - *(int*)((nint)c + 4)) / 68));
                    }
                    if (fjn(c, fjl(_Right))) {
                        *(int*)((nint)c + 8) = glh(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    }
                }
            }
        }
        std.he* result = c;
        return result;
    }
    /// <summary>
    /// Same call as evb: both forward to fjx.
    /// </summary>
    public static unsafe void euz(std.hj* c) {
        fjx(c);
    }
    /// <summary>
    /// Copy-assignment for 40-byte elements. fju gives counts, fjt is the reuse bound, gli
    /// overwrites, glj builds, and fjv is the gate before the rebuild. An empty source goes to evb.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.hj* eva(std.hj* c, std.hj* _Right) {
        if ((nint)c != (nint)_Right) {
            if (fju(_Right) == 0u) {
                evb(c);
            } else {
                hCmethodCall* mid;
                if (fju(_Right) <= fju(c)) {
                    hCmethodCall* newLast = gli(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    fjw(c, newLast, *(int*)((nint)c + 8));
                    *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + (int)fju(_Right) * 40;
                } else if (fju(_Right) <= fjt(c)) {
                    // With c holding 3 elements, mid = source first + 120.
                    mid = (hCmethodCall*)(*(int*)((nint)_Right + 4) + (int)(fju(c) * 40u));
                    gli(*(int*)((nint)_Right + 4), mid, *(int*)((nint)c + 4));
                    *(int*)((nint)c + 8) = glj(c, mid, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
                } else {
                    if (*(int*)((nint)c + 4) != 0) {
                        fjw(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
                        fka((std.hi*)c, *(int*)((nint)c + 4), (uint)((*(int*)((nint)c + 12) - *(int*)((nint)c + 4)) / 40));
                    }
                    if (fjv(c, fju(_Right))) {
                        *(int*)((nint)c + 8) = glj(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    }
                }
            }
        }
        std.hj* result = c;
        return result;
    }
    public static unsafe void evb(std.hj* c) {
        fjx(c);
    }
    /// <summary>
    /// Same call as evf: both forward to fkf.
    /// </summary>
    public static unsafe void evd(std.hl* c) {
        fkf(c);
    }
    /// <summary>
    /// Copy-assignment where each element is one byte, so counts serve directly as byte offsets
    /// with no multiply. fkc gives counts, fkb is the reuse bound, and fkd is the gate before the
    /// rebuild.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.hl* eve(std.hl* c, std.hl* _Right) {
        if ((nint)c != (nint)_Right) {
            if (fkc(_Right) == 0u) {
                evf(c);
            } else {
                byte* mid;
                if (fkc(_Right) <= fkc(c)) {
                    byte* newLast = glk(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    fke(c, newLast, *(int*)((nint)c + 8));
                    *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + (int)fkc(_Right);
                } else if (fkc(_Right) <= fkb(c)) {
                    // With c holding 12 bytes, mid = source first + 12.
                    mid = (byte*)(*(int*)((nint)_Right + 4) + (int)fkc(c));
                    glk(*(int*)((nint)_Right + 4), mid, *(int*)((nint)c + 4));
                    *(int*)((nint)c + 8) = gll(c, mid, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
                } else {
                    if (*(int*)((nint)c + 4) != 0) {
                        fke(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
                        // The reserved count is the raw byte span, since no division is needed at
                        // one byte each.
                        fki((std.hk*)c, *(int*)((nint)c + 4), (uint)(*(int*)((nint)c + 12) - *(int*)((nint)c + 4)));
                    }
                    if (fkd(c, fkc(_Right))) {
                        *(int*)((nint)c + 8) = gll(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    }
                }
            }
        }
        std.hl* result = c;
        return result;
    }
    public static unsafe void evf(std.hl* c) {
        fkf(c);
    }
    /// <summary>
    /// Forwards to fkk.
    /// </summary>
    public static unsafe void evh(std.hs* c) {
        fkk(c);
    }
    /// <summary>
    /// Same call as evo: both forward to fkq.
    /// </summary>
    public static unsafe void evj(std.cw* c) {
        fkq(c);
    }
    /// <summary>
    /// Copy-assignment for 560-byte elements, with counts from evn below. fkn is the reuse bound,
    /// glm overwrites, gln builds, and fko is the gate before the rebuild.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.cw* evk(std.cw* c, std.cw* _Right) {
        if ((nint)c != (nint)_Right) {
            if (evn(_Right) == 0u) {
                evo(c);
            } else {
                hCgroupItemDescriptor* mid;
                if (evn(_Right) <= evn(c)) {
                    hCgroupItemDescriptor* newLast = glm(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    fkp(c, newLast, *(int*)((nint)c + 8));
                    *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + (int)evn(_Right) * 560;
                } else if (evn(_Right) <= fkn(c)) {
                    mid = (hCgroupItemDescriptor*)(*(int*)((nint)_Right + 4) + (int)(evn(c) * 560u));
                    glm(*(int*)((nint)_Right + 4), mid, *(int*)((nint)c + 4));
                    *(int*)((nint)c + 8) = gln(c, mid, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
                } else {
                    if (*(int*)((nint)c + 4) != 0) {
                        fkp(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
                        fkt((std.hu*)c, *(int*)((nint)c + 4), (uint)((*(int*)((nint)c + 12) - *(int*)((nint)c + 4)) / 560));
                    }
                    if (fko(c, evn(_Right))) {
                        *(int*)((nint)c + 8) = gln(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    }
                }
            }
        }
        std.cw* result = c;
        return result;
    }
    /// <summary>
    /// Begin and end iterators through fku.
    /// </summary>
    public static unsafe std.cw.iterator* evl(std.cw* c, std.cw.iterator* e) {
        fku(e, *(int*)((nint)c + 4));
        std.cw.iterator* result = e;
        return result;
    }
    public static unsafe std.cw.iterator* evm(std.cw* c, std.cw.iterator* e) {
        fku(e, *(int*)((nint)c + 8));
        std.cw.iterator* result = e;
        return result;
    }
    /// <summary>
    /// Counts elements as (end − first) / 560. A zero first pointer gives 0 without subtracting.
    /// Example: a 1680-byte span gives 3.
    /// </summary>
    public static unsafe uint evn(std.cw* c) {
        int count;
        if (*(int*)((nint)c + 4) == 0) {
            count = 0;
        } else {
            count = (*(int*)((nint)c + 8) - *(int*)((nint)c + 4)) / 560;
        }
        return (uint)count;
    }
    public static unsafe void evo(std.cw* c) {
        fkq(c);
    }
    /// <summary>
    /// Reads the referenced element through fkv, with the iterator viewed as its const form.
    /// </summary>
    public static unsafe hCgroupItemDescriptor* evp(std.cw.iterator* c) {
        hCgroupItemDescriptor* result = fkv((std.cw.const_iterator*)c);
        return result;
    }
    /// <summary>
    /// Moves the iterator forward one 560-byte element in place and returns it. The end is not
    /// checked.
    /// </summary>
    public static unsafe std.cw.iterator* evq(std.cw.iterator* c) {
        *(int*)c = *(int*)c + 560;
        std.cw.iterator* result = c;
        return result;
    }
    /// <summary>
    /// Inequality test: the negation of fkw.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool evr(std.cw.const_iterator* c, std.cw.const_iterator* _Right) {
        byte result = (byte)(!fkw(c, _Right) ? 1 : 0);
        return result != 0;
    }
    /// <summary>
    /// Copy-assignment for 68-byte elements. flc gives counts, fkz is the reuse bound, glq
    /// overwrites, glr builds, and fle is the gate before the rebuild. An empty source goes to fld.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.hv* evv(std.hv* c, std.hv* _Right) {
        if ((nint)c != (nint)_Right) {
            if (flc(_Right) == 0u) {
                fld(c);
            } else {
                hw* mid;
                if (flc(_Right) <= flc(c)) {
                    hw* newLast = glq(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    flf(c, newLast, *(int*)((nint)c + 8));
                    *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + (int)flc(_Right) * 68;
                } else if (flc(_Right) <= fkz(c)) {
                    mid = (hw*)(*(int*)((nint)_Right + 4) + (int)(flc(c) * 68u));
                    glq(*(int*)((nint)_Right + 4), mid, *(int*)((nint)c + 4));
                    *(int*)((nint)c + 8) = glr(c, mid, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
                } else {
                    if (*(int*)((nint)c + 4) != 0) {
                        flf(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
                        flg((std.mk*)c, *(int*)((nint)c + 4), (uint)((*(int*)((nint)c + 12) - *(int*)((nint)c + 4)) / 68));
                    }
                    if (fle(c, flc(_Right))) {
                        *(int*)((nint)c + 8) = glr(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    }
                }
            }
        }
        std.hv* result = c;
        return result;
    }
    /// <summary>
    /// Reads the 4-byte slot through fli, with the iterator viewed as its const form.
    /// </summary>
    public static unsafe hCitemBase** evw(std.am.iterator* c) {
        hCitemBase** result = fli((std.am.const_iterator*)c);
        return result;
    }
    /// <summary>
    /// Moves the iterator forward one 4-byte slot in place. The end is not checked.
    /// </summary>
    public static unsafe std.am.iterator* evx(std.am.iterator* c) {
        *(int*)c = *(int*)c + 4;
        std.am.iterator* result = c;
        return result;
    }
    /// <summary>
    /// Inequality test: the negation of flj.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool evy(std.am.const_iterator* c, std.am.const_iterator* _Right) {
        byte result = (byte)(!flj(c, _Right) ? 1 : 0);
        return result != 0;
    }
    /// <summary>
    /// Result comes from gji applied to the member at offset 12 of c.
    /// </summary>
    public static unsafe int ewa(df* c) {
        int result = gji((dg*)((nint)c + 12));
        return result;
    }
    /// <summary>
    /// Passes gjj the member at offset 12 of c and a pointer 4 bytes into pSrcCnd. The null check
    /// keeps null as null; adding 4 first would turn it into a non-null address.
    /// </summary>
    public static unsafe void ewb(df* c, void* pSrcCnd) {
        void* conditional;
        if (pSrcCnd != null) {
            conditional = (void*)((nint)pSrcCnd + 4);
        } else {
            conditional = null;
        }
        gjj((dg*)((nint)c + 12), (aCgenericConditional*)conditional);
    }
    /// <summary>
    /// Copy-assignment for 60-byte elements. flm gives counts, fll is the reuse bound, gls
    /// overwrites, glt builds, and flo is the gate before the rebuild. An empty source goes to fln.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.hx* ewc(std.hx* c, std.hx* _Right) {
        if ((nint)c != (nint)_Right) {
            if (flm(_Right) == 0u) {
                fln(c);
            } else {
                dg.hCexpressDest* mid;
                if (flm(_Right) <= flm(c)) {
                    dg.hCexpressDest* newLast = gls(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    flp(c, newLast, *(int*)((nint)c + 8));
                    *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + (int)flm(_Right) * 60;
                } else if (flm(_Right) <= fll(c)) {
                    mid = (dg.hCexpressDest*)(*(int*)((nint)_Right + 4) + (int)(flm(c) * 60u));
                    gls(*(int*)((nint)_Right + 4), mid, *(int*)((nint)c + 4));
                    *(int*)((nint)c + 8) = glt(c, mid, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
                } else {
                    if (*(int*)((nint)c + 4) != 0) {
                        flp(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
                        flq((std.ml*)c, *(int*)((nint)c + 4), (uint)((*(int*)((nint)c + 12) - *(int*)((nint)c + 4)) / 60));
                    }
                    if (flo(c, flm(_Right))) {
                        *(int*)((nint)c + 8) = glt(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    }
                }
            }
        }
        std.hx* result = c;
        return result;
    }
    /// <summary>
    /// Forwards to flw.
    /// </summary>
    public static unsafe void ewe(std.ic* c) {
        flw(c);
    }
    /// <summary>
    /// Always returns 0; c is not read.
    /// </summary>
    public static unsafe int ewk(dj* c) {
        int result = 0;
        return result;
    }
    /// <summary>
    /// Does nothing when pAclass is null. Otherwise giz gets the member at offset 40 of c and the
    /// pointer chosen below.
    /// </summary>
    public static unsafe void ewl(dj* c, void* pAclass) {
        if (pAclass != null) {
            void* conditional;
            if ((nint)pAclass + 8 != 0) {
                conditional = (void*)((nint)pAclass + 12);
            } else {
                conditional = null;
            }
            giz((bv*)((nint)c + 40), (aCgenericConditional*)conditional);
        }
    }
    /// <summary>
    /// ffb gets the offset-28 members of c and of pPayLd, plus the replicate flag. A null payload
    /// makes this a no-op.
    /// </summary>
    public static unsafe void ewm(dj* c, hCpayload* pPayLd, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool replicate) {
        if (pPayLd != null) {
            ffb((bu*)((nint)c + 28), (bu*)((nint)pPayLd + 28), replicate);
        }
    }
    /// <summary>
    /// True only when ldType is 2; c is not read.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool ewn(dj* c, int ldType) {
        int result;
        if (ldType != 2) {
            result = 0;
        } else {
            result = 1;
        }
        return result != 0;
    }
    /// <summary>
    /// Same call as ews: both forward to fmb.
    /// </summary>
    public static unsafe void ewp(std.dk* c) {
        fmb(c);
    }
    /// <summary>
    /// Begin and end iterators through fme, from offsets 4 and 8.
    /// </summary>
    public static unsafe std.dk.iterator* ewq(std.dk* c, std.dk.iterator* e) {
        fme(e, *(int*)((nint)c + 4));
        std.dk.iterator* result = e;
        return result;
    }
    public static unsafe std.dk.iterator* ewr(std.dk* c, std.dk.iterator* e) {
        fme(e, *(int*)((nint)c + 8));
        std.dk.iterator* result = e;
        return result;
    }
    public static unsafe void ews(std.dk* c) {
        fmb(c);
    }
    /// <summary>
    /// Yields the referenced element through fmf.
    /// </summary>
    public static unsafe hCgridGroup* ewt(std.dk.iterator* c) {
        hCgridGroup* result = fmf(c);
        return result;
    }
    /// <summary>
    /// Unsigned address order for these iterators.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static unsafe bool ewv(std.dk.const_iterator* c, std.dk.const_iterator* _Right) {
        byte result = (byte)((uint)(*(int*)c) < (uint)(*(int*)_Right) ? 1 : 0);
        return result != 0;
    }
    /// <summary>
    /// Copy-assignment for 68-byte elements. fml gives counts, fmi is the reuse bound, glx
    /// overwrites, gly builds, and fmn is the gate before the rebuild. An empty source goes to fmm.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.ig* ewz(std.ig* c, std.ig* _Right) {
        if ((nint)c != (nint)_Right) {
            if (fml(_Right) == 0u) {
                fmm(c);
            } else {
                ih* mid;
                if (fml(_Right) <= fml(c)) {
                    ih* newLast = glx(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    fmo(c, newLast, *(int*)((nint)c + 8));
                    *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + (int)fml(_Right) * 68;
                } else if (fml(_Right) <= fmi(c)) {
                    mid = (ih*)(*(int*)((nint)_Right + 4) + (int)(fml(c) * 68u));
                    glx(*(int*)((nint)_Right + 4), mid, *(int*)((nint)c + 4));
                    *(int*)((nint)c + 8) = gly(c, mid, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
                } else {
                    if (*(int*)((nint)c + 4) != 0) {
                        fmo(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
                        fmp((std.mq*)c, *(int*)((nint)c + 4), (uint)((*(int*)((nint)c + 12) - *(int*)((nint)c + 4)) / 68));
                    }
                    if (fmn(c, fml(_Right))) {
                        *(int*)((nint)c + 8) = gly(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                    }
                }
            }
        }
        std.ig* result = c;
        return result;
    }
    /// <summary>
    /// Forwards to fmr.
    /// </summary>
    public static unsafe void exb(std.jf* c) {
        fmr(c);
    }
    /// <summary>
    /// exd and exe both forward to fmv.
    /// </summary>
    public static unsafe void exd(std.jh* c) {
        fmv(c);
    }
    public static unsafe void exe(std.jh* c) {
        fmv(c);
    }
    /// <summary>
    /// Forwards to fnd.
    /// </summary>
    public static unsafe void exg(std.jj* c) {
        fnd(c);
    }
}
