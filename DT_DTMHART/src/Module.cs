/*
 * Static helpers that work on native objects through raw pointers and fixed byte offsets:
 * copy-assignments, resets, member accessors, type tests and dynamic-array assignments. Copy
 * helpers write the destination field by field, hand embedded members to matching helpers, and
 * return the destination so calls can chain. The array assignments (emk, emq, emv, emz) all use
 * one layout: first element at offset 4, end of used elements at 8 and end of storage at 12, with
 * element sizes of 4, 4, 16 and 24 bytes. The size helpers (emr, ena) compute (used end minus
 * first) divided by the element size and return 0 when the first-element pointer is 0.
 */
using System;
using System.Runtime.InteropServices;

  internal partial class Module 
  {

	/// <summary>
	/// Copies two CValueVarient members, one at offset 0 and one at offset 136, through jvt and
	/// returns c so the call can chain.
	/// </summary>
	public static unsafe hCRangeItem* eds(hCRangeItem* c, hCRangeItem* s)
	{
	  jvt((CValueVarient*)c, (CValueVarient*)s);
	  jvt((CValueVarient*)((nint)c + 136), (CValueVarient*)((nint)s + 136));
	  hCRangeItem* p;
	  unsafe { return p = c; }
	}
	
	/// <summary>
	/// Clears the list by treating it as a std.gl and handing it to esq.
	/// </summary>
	public static unsafe void edu(std.cb* c)
	{
	  esq((std.gl*)c);
	}
	
		/// <summary>
		/// Hands the whole copy down to edw and then esr, so hCRangeList adds no fields of its own
		/// to copy.
		/// </summary>
		public static unsafe hCRangeList* edv(hCRangeList* c, hCRangeList* e)
		{
		  edw((std.cb*)c, (std.cb*)e);
		  hCRangeList* h;
	    unsafe { return h = c; }
		}
	
		public static unsafe std.cb* edw(std.cb* c, std.cb* e)
		{
		  esr((std.gl*)c, (std.gl*)e);
		  std.cb* h;
      unsafe { return h = c; }
		}
		
   /// <summary>
   /// Copies nothing and only returns c; egi calls it for the payload base before it copies its own
   /// member at offset 12.
   /// </summary>
   public static unsafe hCpayload* edz(hCpayload* c, hCpayload* e)
			{
			  hCpayload* h;
     unsafe { return h = c; }
			}
			
    		/// <summary>
    		/// Returns the count that esn reports for the member at offset 24; eef below does the
    		/// same for the post-edit attribute.
    		/// </summary>
    		public static unsafe int eeb(hCattrEdDispPreEditAct* c)
    		{
    			int s = esn((ca*)((nint)c + 24));
    			return s;
    		}
    		
    	public static unsafe int eef(hCattrEdDispPostEditAct* c)
    	{
    		int s = esn((ca*)((nint)c + 24));
    		return s;
    	}
    	
	/// <summary>
	/// dze first runs on the bit string at 132, then giu resolves the conditional at 36 into it.
	/// The result is the address of that bit string only when giu returns 0, and null otherwise.
	/// </summary>
	public static unsafe void* eel(hCattrMethodClass* c)
	{
	  dze((hCbitString*)((nint)((hCattrBase*)c) + 132));
	  void* g;
	  unsafe { g = (0 == giu((br*)((nint)((hCattrBase*)c) + 36), (hCbitString*)((nint)((hCattrBase*)c) + 132), false)) ? (void*)((nint)c + 132) : null; }
	  return g;
	}
	
	/// <summary>
	/// Same resolve pattern as eel, with the value member at offset 104.
	/// </summary>
	public static unsafe void* eeq(hCattrMethodScope* c)
	{
	  dze((hCbitString*)((nint)((hCattrBase*)c) + 104));
	  void* g;
    unsafe { return g = (giu((br*)((nint)((hCattrBase*)c) + 36), (hCbitString*)((nint)((hCattrBase*)c) + 104), false) == 0) ? (void*)((nint)c + 104) : null; }
	}
	
  /// <summary>
  /// Deletes the block whose handle is stored at 24, then zeroes both 24 and 28 so nothing later
  /// sees the freed handle. It always returns 0.
  /// </summary>
  public static unsafe int eet(hCattrMethodDef* c)
  {
    delete(*(int*)((nint)((hCattrBase*)c) + 24));
    *(int*)((nint)((hCattrBase*)c) + 24) = 0;
    *(int*)((nint)((hCattrBase*)c) + 28) = 0;
    int e;
    unsafe { return e = 0; }
  }
  
	/// <summary>
	/// Copies the two leading ints directly; the string at offset 8 goes through jvf so it gets its
	/// own copy.
	/// </summary>
	public static unsafe hCmethodParam* eew(hCmethodParam* c, hCmethodParam* mp)
	{
	  *(int*)c = *(int*)mp;
	  *(int*)((nint)c + 4) = *(int*)((nint)mp + 4);
	  jvf((std.j*)((nint)c + 8), (std.j*)((nint)mp + 8));
	  return c;
	}
	
	/// <summary>
	/// Clears the parameter by calling jvu on the string at offset 8, from position 0, with the
	/// count stored at dqr. It always returns 0.
	/// </summary>
	public static unsafe int eex(hCmethodParam* c)
	{
	  jvu((std.j*)((nint)c + 8), 0, (uint)(*(int*)dqr));
	  int e;
	  unsafe { return e = 0; }
	}
	
	/// <summary>
	/// Clears the method parameter embedded at offset 24 and passes on eex's result, which is
	/// always 0.
	/// </summary>
	public static unsafe int efa(hCattrMethodType* c)
	{
	  int e = eex((hCmethodParam*)((nint)((hCattrBase*)c) + 24));
	  return e;
	}
	
	/// <summary>
	/// Returns the address of the embedded parameter, not a copy, so the pointer stays valid only
	/// while c does.
	/// </summary>
	public static unsafe void* efb(hCattrMethodType* c)
	{
	  hCmethodParam* g;
	  unsafe { g = (hCmethodParam*)((nint)((hCattrBase*)c) + 24); }
	  return g;
	}
	
	public static unsafe void efd(hCmethodParam* c)
	{
	  jvv((std.j*)((nint)c + 8));
	}
  
	/// <summary>
	/// Returns the embedded parameter at offset 24, the same offset efb uses for method types.
	/// </summary>
	public static unsafe void* efh(hCattrMethodParams* c)
	{
    hCmethodParam* g; 
	  unsafe { g = (hCmethodParam*)((nint)((hCattrBase*)c) + 24); }
	  return g;
	}
	
    /// <summary>
    /// Same resolve pattern as eel, using giy and the long value member at offset 104. The result
    /// is null unless giy returns 0.
    /// </summary>
    public static unsafe void* efl(hCattrGrafixSize* c)
	{
	  dzi((hCddlLong*)((nint)((hCattrBase*)c) + 104));
	  void* g;
    unsafe { return g = (giy((bv*)((nint)((hCattrBase*)c) + 36), (hCddlLong*)((nint)((hCattrBase*)c) + 104), false) == 0) ? (void*)((nint)c + 104) : null; }
	}

	/// <summary>
	/// Always returns null; c is not read.
	/// </summary>
	public static unsafe void* efy(hCattrDebug* c)
	{
	  int s = 0;
    unsafe { return (void*)s; }
	}
	
  /// <summary>
  /// Clears the list at offset 16 through emu, which forwards to ezb.
  /// </summary>
  public static unsafe void egb(hCcommandDescriptor* c)
  {
    emu((std.y*)((nint)((hCattrBase*)c) + 16));
  }
  
  /// <summary>
  /// Copies the leading int, then the string at offset 4 through jvf.
  /// </summary>
  public static unsafe itemIdentity_s* egc(itemIdentity_s* c, itemIdentity_s* e)
  {
    *(int*)c = *(int*)e;
    jvf((std.j*)((nint)c + 4), (std.j*)((nint)e + 4));
    return c;
  }
  
	/// <summary>
	/// True only when ldType is 4. The checks for the other lists below follow the same pattern
	/// with 6, 7, 5, 8 and 14.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool egh(hCenumList* c, int ldType)
	{
		byte e = (byte)((ldType == 4) ? 1 : 0);
		return (e != 0);
	}
	
  /// <summary>
  /// Both the member at offset 12 and the source member are computed with null checks. A null src
  /// passes a null pointer to etg instead of the address 12.
  /// </summary>
  public static unsafe hCenumList* egi(hCenumList* c, hCenumList* src)
  {
    int h = 12;
    edz((hCpayload*)c, (hCpayload*)src);
    nint c2;
    unsafe { c2 = (src != null) ? (nint)src + h : 0; }
    nint r;
    unsafe { r = (c != null) ? (nint)c + h : 0; }
    etg((std.co*)r, (std.co*)c2);
    hCenumList* r2;
    unsafe { return r2 = c; }
  }
  
  /// <summary>
  /// Copies the int key, then the two wide strings at offsets 4 and 32 through AssignWideString.
  /// </summary>
  public static unsafe EnumTriad_s* egk(EnumTriad_s* c, EnumTriad_s* s)
  {
    *(int*)c = *(int*)s;
    AssignWideString((std.ar*)((nint)c + 4), (std.ar*)((nint)s + 4));
    AssignWideString((std.ar*)((nint)c + 32), (std.ar*)((nint)s + 32));
    EnumTriad_s* e = c;
    return e;
  }
  
  public static unsafe enumStr* egn(enumStr* c, enumStr* s)
  {
    egn(c, s);
    enumStr* e = c;
    return e;
  }
  
  /// <summary>
  /// The one-argument form sets defaults through egp; the two-argument form copies through egq.
  /// </summary>
  public static unsafe menuHist_s* ego(menuHist_s* c)
  {
    egp(c);
    return c;
  }
  
  public static unsafe menuHist_s* ego(menuHist_s* c, menuHist_s* src)
  {
    egq(c, src);
    return c;
  }
  
  /// <summary>
  /// Zeroes the six flag bytes at offsets 0 to 5 and sets the int at offset 8 to 22. Bytes 6 and 7
  /// are left as they are.
  /// </summary>
  public static unsafe void egp(menuHist_s* c)
  {
    *(sbyte*)((nint)c + 5) = 0;
    *(sbyte*)((nint)c + 2) = 0;
    *(sbyte*)((nint)c + 4) = 0;
    *(sbyte*)((nint)c + 3) = 0;
    *(sbyte*)((nint)c + 1) = 0;
    *(sbyte*)c = 0;
    *(int*)((nint)c + 8) = 22;
  }
  
  /// <summary>
  /// Mirrors egp's layout: copies the six flag bytes and the int at offset 8. Bytes 6 and 7 are not
  /// copied.
  /// </summary>
  public static unsafe menuHist_s* egq(menuHist_s* c, menuHist_s* src)
  {
    *(byte*)c = *(byte*)src;
    *(byte*)((nint)c + 1) = *(byte*)((nint)src + 1);
    *(byte*)((nint)c + 2) = *(byte*)((nint)src + 2);
    *(byte*)((nint)c + 3) = *(byte*)((nint)src + 3);
    *(byte*)((nint)c + 4) = *(byte*)((nint)src + 4);
    *(byte*)((nint)c + 5) = *(byte*)((nint)src + 5);
    *(int*)((nint)c + 8) = *(int*)((nint)src + 8);
    menuHist_s* e = c;
    return e;
  }
  
  /// <summary>
  /// Passes c and h to jux for the hCobject base and returns c.
  /// </summary>
  public static unsafe hCmenuBase* eha(hCmenuBase* c, int h)
  {
    jux((hCobject*)c, h);
    return c;
  }
  
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool ehe(hCmenuList* c,  int ldType)
	{
	  byte h = (byte)((ldType == 6) ? 1 :0);
		return (h != 0);
	}

	/// <summary>
	/// Copies the ints at offsets 16 and 20 and the two ddl strings at 24 and 120. The first 16
	/// bytes of c are not written.
	/// </summary>
	public static unsafe hCrespCode* ehj(hCrespCode* c, hCrespCode* src)
	{
	  *(int*)((nint)c + 16) = *(int*)((nint)src + 16);
	  *(int*)((nint)c + 20) = *(int*)((nint)src + 20);
	  dyq((hCddlString*)((nint)c + 24), (hCddlString*)((nint)src + 24));
	  dyq((hCddlString*)((nint)c + 120), (hCddlString*)((nint)src + 120));
	  hCrespCode* h = c;
	  return h;
	}

	/// <summary>
	/// Resets the same four members that ehj copies: both ints become 0 and dyv runs on each
	/// string.
	/// </summary>
	public static unsafe void ehk(hCrespCode* c)
	{
	  *(int*)((nint)c + 20) = 0;
	  *(int*)((nint)c + 16) = 0;
	  dyv((hCddlString*)((nint)c + 24));
	  dyv((hCddlString*)((nint)c + 120));
	}
	
	/// <summary>
	/// Clears the collection at offset 4 through eup and always returns 0.
	/// </summary>
	public static unsafe int ehp(hCRespCodeList* c)
	{
	  eup((std.ct*)((nint)c + 4));
	  int e;
    unsafe { return e = 0; }
	}
	
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool ehq(hCRespCodeList* c, int ldType)
	{
	  byte h = (byte)((ldType == 7) ? 1 : 0);
    return (h != 0);
	}

/// <summary>
/// Delegates to ehy: first the conditional base through eaj, then the collection at offset 12
/// through eux. ejo, ejt and ekt below follow the same base-then-offset-12 order.
/// </summary>
public static unsafe hCRespCodeBase* ehv(hCRespCodeBase* c,  hCRespCodeBase* e)
{
   ehy((cu*)c, (cu*)e);
   hCRespCodeBase *h;
   unsafe { return h = c; }
}
			
public static unsafe cu* ehy(cu* c,  cu* e)
{
    eaj((baseCondDest*)c, (baseCondDest*)e);
    eux((std.he*)((nint)c + 12), (std.he*)((nint)e + 12));
    cu *h;
    unsafe { return h = c; }
}

/// <summary>
/// Cleanup through eut; eit and eiw both route their response-code lists here.
/// </summary>
public static unsafe void ehw(hCRespCodeBase* c)
{
   eut((cu*)c);
}
    
  /// <summary>
  /// Scalars are copied one by one, and every container member is copied by its own assignment
  /// helper: emv for offset 68, eid for 84, eva for 128 and 112, emq for 144 and 160, and eve for
  /// 176. Bytes between the listed fields are not copied.
  /// </summary>
  public static unsafe hMsgCycle_s* eib(hMsgCycle_s* c, hMsgCycle_s* src)
  {
    *(int*)((nint)c + 8) = *(int*)((nint)src + 8);
    *(int*)((nint)c + 32) = *(int*)((nint)src + 32);
    *(int*)((nint)c + 12) = *(int*)((nint)src + 12);
    *(byte*)((nint)c + 24) = *(byte*)((nint)src + 24);
    *(byte*)((nint)c + 20) = *(byte*)((nint)src + 20);
    *(int*)((nint)c + 28) = *(int*)((nint)src + 28);
    *(int*)((nint)c + 60) = *(int*)((nint)src + 60);
    *(int*)((nint)c + 64) = *(int*)((nint)src + 64);
    emv((std.y*)((nint)c + 68), (std.y*)((nint)src + 68));
    eid((hCRespCodeList*)((nint)c + 84), (hCRespCodeList*)((nint)src + 84));
    eva((std.hj*)((nint)c + 128), (std.hj*)((nint)src + 128));
    eva((std.hj*)((nint)c + 112), (std.hj*)((nint)src + 112));
    *(int*)((nint)c + 16) = *(int*)((nint)src + 16);
    *(byte*)((nint)c + 21) = *(byte*)((nint)src + 21);
    *(byte*)((nint)c + 22) = *(byte*)((nint)src + 22);
    emq((std.eo*)((nint)c + 144), (std.eo*)((nint)src + 144));
    emq((std.eo*)((nint)c + 160), (std.eo*)((nint)src + 160));
    eve((std.hl*)((nint)c + 176), (std.hl*)((nint)src + 176));
    *(int*)((nint)c + 200) = *(int*)((nint)src + 200);
    hMsgCycle_s* e = c;
    return e;
  }

  /// <summary>
  /// Returns c unchanged when c is null. Otherwise jvx runs on c first, and then the ints, the flag
  /// byte, the float at 24 and the reference at 28 are copied. Only c is checked, so src must point
  /// to a valid item.
  /// </summary>
  public static unsafe hCdataItem* eii(hCdataItem* c, hCdataItem* src)
  {  
		nint h;
		unsafe { h = (0 == (nint)c) ? 0 : (nint)c ; }

    if(h == 0)
      return c;

    jvx(c);
    *(int*)((nint)c + 4) = *(int*)((nint)src + 4);
    *(int*)((nint)c + 8) = *(int*)((nint)src + 8);
    *(byte*)((nint)c + 12) = *(byte*)((nint)src + 12);
    *(int*)((nint)c + 16) = *(int*)((nint)src + 16);
    *(int*)((nint)c + 20) = *(int*)((nint)src + 20);
    *(float*)((nint)c + 24) = *(float*)((nint)src + 24);
    juy((hCreference*)((nint)((hCdataItem*)c) + 28), (hCreference*)((nint)((hCdataItem*)src) + 28));
    return c;
  }
  
[return: MarshalAs(UnmanagedType.U1)]
public static unsafe bool eil(hCdataitemList* c, int ldType)
{
    byte h = (byte)((ldType == 5 ? 1 : 0));
    return h != 0 ? true : false;
}
    
public static unsafe void eit(hCtransRespCodes* c)
{
   ehw((hCRespCodeBase*)c);
}

public static unsafe void eiw(hCcmdRespCodes* c)
{
   ehw((hCRespCodeBase*)c);
}
    
	/// <summary>
	/// Copies the int at 16, the reference at 20, the two ddl strings at 368 and 464, and the
	/// string at 340, which is rebuilt from src's characters.
	/// </summary>
	public static unsafe hCgroupItemDescriptor* eja(hCgroupItemDescriptor* c, hCgroupItemDescriptor* giD)
	{
	  *(int*)((nint)c + 16) = *(int*)((nint)giD + 16);
	  juy((hCreference*)((nint)((hCgroupItemDescriptor*)c) + 20), (hCreference*)((nint)((hCgroupItemDescriptor*)giD) + 20));
	  dyq((hCddlString*)((nint)c + 368), (hCddlString*)((nint)giD + 368));
	  dyq((hCddlString*)((nint)c + 464), (hCddlString*)((nint)giD + 464));
	  AssignString((std.j*)((nint)c + 340), GetStringChars((std.j*)((nint)giD + 340)));
	  hCgroupItemDescriptor* h = c;
	  return h;
	}

/// <summary>
/// Returns the address of the ddl string at offset 368, the same member eja copies first.
/// </summary>
public static unsafe hCddlString* ejb(hCgroupItemDescriptor* c)
{
  nint e = (nint)c + 368;
  return (hCddlString*)e;
}

/// <summary>
/// Returns the address of the ddl string at offset 464.
/// </summary>
public static unsafe hCddlString* ejc(hCgroupItemDescriptor* c)
{
  nint e = (nint)c + 464;
  return (hCddlString*)e;
}

/// <summary>
/// Resolves the reference at offset 20 into *pItem through jwr, with its flags false and 0, and
/// returns jwr's status.
/// </summary>
public static unsafe int ejd(hCgroupItemDescriptor* c, hCitemBase** pItem)
{
  int e = jwr((hCreference*)((nint)c + 20), pItem, false, false, 0, false);
  return e;
}

[return: MarshalAs(UnmanagedType.U1)]
public static unsafe bool eji(hCgroupItemList* c, int ldType)
{
  byte h = (byte)((ldType == 8) ? 1 : 0);
  return h != 0;

}

public static unsafe da* ejo(da* c, da* e)
{
  eaj((baseCondDest*)c, (baseCondDest*)e);
  evv((std.hv*)((nint)c + 12), (std.hv*)((nint)e + 12));
  da* h;
  unsafe { return h = c; }
}

		/// <summary>
		/// When c is null, e is null and gjh receives null; otherwise gjh gets the member at offset
		/// 12.
		/// </summary>
		public static unsafe void ejs(df* c)
		{
		  df* e;
		  unsafe { e = (c != null) ? (df*)((nint)c + 12) : null; }
		  gjh((dg*)e);
		}
		
		/// <summary>
		/// Copies the conditional base first, then the member at offset 12. The source member
		/// address becomes 0 when e is null.
		/// </summary>
		public static unsafe df* ejt(df* c, df* e)
		{
			eaj((baseCondDest*)c, (baseCondDest*)e);
			nint m;
			unsafe { m = (e != null) ? (nint)e + 12 : 0; }
			ejv((dg*)((nint)c + 12), (dg*)m);
			df* r;
			unsafe { return r = c; }
		}

		/// <summary>
		/// Copies the string at offset 4, then the ints at offsets 32, 40 and 36.
		/// </summary>
		public static unsafe hCframe* ejx(hCframe* c, hCframe* s)
		{
		  AssignString((std.j*)((nint)c + 4), (std.j*)((nint)s + 4));
      *(int*)((nint)c + 32) = *(int*)((nint)s + 32);
      *(int*)((nint)c + 40) = *(int*)((nint)s + 40);
      *(int*)((nint)c + 36) = *(int*)((nint)s + 36);
      hCframe* h = c;
		  return h;
		}

		/// <summary>
		/// Copies the int key, then the variant at offset 8 through jur.
		/// </summary>
		public static unsafe dataPoint_s* ekb(dataPoint_s* c, dataPoint_s* s)
		{
		  *(int*)c = *(int*)s;
		  jur((CValueVarient*)((nint)c + 8), (CValueVarient*)((nint)s + 8));
		  return c;
    }		
    
		public static unsafe dataStruct_s* ekc(dataStruct_s* c, dataStruct_s* s)
		{
		  *(int*)c = *(int*)s;
		  ewd((std.ic*)((nint)c + 4), (std.ic*)((nint)s + 4));
		  return c;
		}

		/// <summary>
		/// Copies the wide string at offset 4 and the container at 32; ekf resets the same two
		/// members.
		/// </summary>
		public static unsafe gridGroupDesc* eke(gridGroupDesc* c, gridGroupDesc* s)
		{
		  AssignWideString((std.ar*)((nint)c + 4), (std.ar*)((nint)s + 4));
      eno((std.ey*)((nint)c + 32), (std.ey*)((nint)s + 32));
      gridGroupDesc* e = c;
		  return e;
		}
		
		public static unsafe void ekf(gridGroupDesc* c)
		{
		  juu((std.ar*)((nint)c + 4), 0, (uint)(*(int*)dqs));
      enq((std.ey*)((nint)c + 32));
		}

[return: MarshalAs(UnmanagedType.U1)]
public static unsafe bool ekn(hCGridGroupList* c,  int ldType)
{
  byte h = (byte)((ldType == 14) ? 1 : 0);
  return h != 0;
}    

		/// <summary>
		/// Returns what ewy reports for the member at offset 24.
		/// </summary>
		public static unsafe int ekr(hCattrGridItems* c)
		{
		  int e = ewy((dl*)((nint)c + 24));
		  return e;
		}

		public static unsafe dl* ekt(dl* c, dl* e)
		{
		  eaj((baseCondDest*)c, (baseCondDest*)e);
		  ewz((std.ig*)((nint)c + 12), (std.ig*)((nint)e + 12));
		  dl* h;
		  unsafe { return h = c; }
		}
		
/// <summary>
/// Zeroes the short at 0 and the int at 4, so these fields hold known values before jwe copies r
/// into c.
/// </summary>
public static unsafe ddpREF* ekv(ddpREF* c, ddpREF* r)
{ 
  *(short*)c = 0;
  *(int*)((nint)c + 4) = 0;
  jwe(c, r);
  return c;
}
    
public static unsafe void ekw(ddpREF* c)
{
  jzq(c);
}
    
/// <summary>
/// Sets the int at offset 0 to 0 and the int at offset 4 to -1.
/// </summary>
public static unsafe ddbENUM_REF* ekz(ddbENUM_REF* c)
      {
	      *(int*)c = 0;
	      *(int*)c = 0;
	      *(int*)((nint)c + 4) = -1;
	      return c;
      }
      
/// <summary>
/// The strings at 8 and 48 are copied first, then the three ushorts at offsets 0, 2 and 4.
/// </summary>
public static unsafe RESPONSE_CODE* elh(RESPONSE_CODE* c, RESPONSE_CODE* s)
{
  jwg((ddpSTRING*)((nint)c + 8), (ddpSTRING*)((nint)s + 8));
  jwg((ddpSTRING*)((nint)c + 48), (ddpSTRING*)((nint)s + 48));
  *(ushort*)c = *(ushort*)s;
  *(ushort*)((nint)c + 2) = *(ushort*)((nint)s + 2);
  *(ushort*)((nint)c + 4) = *(ushort*)((nint)s + 4);
  RESPONSE_CODE* e = c;
  return e;
}

/// <summary>
/// Zeroes the three ints so c starts out empty, then copies from s through ell.
/// </summary>
public static unsafe METHOD_PARAM* elk(METHOD_PARAM* c, METHOD_PARAM* s)
{
  *(int*)c = 0;
  *(int*)((nint)c + 4) = 0;
  *(int*)((nint)c + 8) = 0;
  ell(c, s);
  return c;
}
      
/// <summary>
/// Deep-copies the text handle at offset 8. With "abc", strlen is 3, so jwl gets 4 and strncpy
/// copies 4 bytes, terminator included. A zero source handle leaves 0 in c.
/// </summary>
public static unsafe METHOD_PARAM* ell(METHOD_PARAM* c, METHOD_PARAM* s)
{
  *(int*)c = *(int*)s;
  *(int*)((nint)c + 4) = *(int*)((nint)s + 4);
  if (*(int*)((nint)s + 8) != 0)
  {
    int length = jwl(strlen(*(int*)((nint)s + 8)) + 1u);
    *(int*)((nint)c + 8) = length;
    strncpy(*(int*)((nint)c + 8), *(int*)((nint)s + 8), strlen(*(int*)((nint)s + 8)) + 1u);
  }
  else
  {
    *(int*)((nint)c + 8) = 0;
  }
  METHOD_PARAM* e = c;
  return e;
}

/// <summary>
/// Zeroes the shorts at 4 and 6, the long at 8 and the int at 0, then copies di into c through jwm.
/// </summary>
public static unsafe DATA_ITEM* elp(DATA_ITEM* c, DATA_ITEM* di)
{
  *(short*)((nint)c + 4) = 0;
  *(short*)((nint)c + 6) = 0;
  *(long*)((nint)c + 8) = 0;
  *(int*)c = 0;
  jwm(c, di);
  return c;
}
      
public static unsafe void elq(DATA_ITEM* c)
{
  jzr(c);
}
      
/// <summary>
/// Copies the int, the two item lists at offsets 4 and 20, and the containers at 36 and 52, each
/// through its own helper.
/// </summary>
public static unsafe TRANSACTION* elu(TRANSACTION* c, TRANSACTION* s)
{
  *(int*)c = *(int*)s;
  jwn((DATA_ITEM_LIST*)((nint)c + 4), (DATA_ITEM_LIST*)((nint)s + 4));
  jwn((DATA_ITEM_LIST*)((nint)c + 20), (DATA_ITEM_LIST*)((nint)s + 20));
  exq((std.jp*)((nint)c + 36), (std.jp*)((nint)s + 36));
  exh((std.jj*)((nint)c + 52), (std.jj*)((nint)s + 52));
  TRANSACTION* e = c;
  return e; 
}

/// <summary>
/// Zeroes the int at 0, the byte at 4 and the int at 8, then copies s into c through jwp.
/// </summary>
public static unsafe MIN_MAX* elv(MIN_MAX* c, MIN_MAX* s)
{
  *(int*)c = 0;
  *(sbyte*)((nint)c + 4) = 0;
  *(int*)((nint)c + 8) = 0;
  jwp(c, s);
  return c;
}

/// <summary>
/// Zeroes the tag byte and the long at offset 8 before jwq copies cconst into c.
/// </summary>
public static unsafe Element* elw(Element* c, Element* cconst)
{
  *(sbyte*)c = 0;
  *(long*)((nint)c + 8) = 0;
  jwq(c, cconst);
  return c;
}
      
public static unsafe void elx(Element* c)
{
  jzp(c);
}

/// <summary>
/// Copies the int, rebuilds the string at 4 from ed's characters, and copies the array at 32
/// through emk.
/// </summary>
public static unsafe elemDescriptor_s* elz(elemDescriptor_s* c, elemDescriptor_s* ed)
{
  *(int*)c = *(int*)ed;
  AssignString((std.j*)((nint)c + 4), GetStringChars((std.j*)((nint)ed + 4)));
  emk((std.ek*)((nint)c + 32), (std.ek*)((nint)ed + 32));
  elemDescriptor_s *e;
  unsafe { return e = c; }
} 

/// <summary>
/// Returns c without reading the second argument; emb does the same.
/// </summary>
public static unsafe std.f* ema(std.f* c, std.f* __unnamed000)
{ return c; }

public static unsafe std.i* emb(std.i* c,  std.i* __unnamed000)
{ return c; }


  /// <summary>
  /// Returns true when the byte at offset 4 is nonzero; emg reads the same flag.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public static unsafe bool emd(std.v.sentry* c)
  {
    byte b =  *((byte*)((nint)c + 4));
    return b != 0 ? true :false;
  }

  
	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool emg(std.w.sentry* c)
  {
    byte b = *((byte*)((nint)c + 4));
    return b != 0 ? true : false;
  }

	public static unsafe void emj(std.ek *c) 
  {
		eym(c); 
  }		
  
  /// <summary>
  /// Does nothing when c and _Right are the same object. An empty source clears c. Otherwise one of
  /// three paths is taken: the source fits within c's current size, within c's storage, or needs
  /// new storage.
  /// </summary>
  public static unsafe std.ek* emk(std.ek* c, std.ek* _Right)
  { 
      if((nint)c != (nint)_Right)
      {
        if(eyj(_Right) == 0)
          {eml(c);} 
        else if(eyj(_Right) <= eyj(c))
        {
          // Copies over c's first elements, trims the rest through eyl, and sets the used end to
          // first + 4 * source size.
          uint* b = gjn(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
          eyl(c, b, *(int*)((nint)c + 8));
          *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + (int)eyj(_Right) * 4;
        }
        else if(eyj(_Right) <= eyi(c))
        {
          // m is the source address just past c's current count. For example, with dest size 2 and
          // source size 4, m = source first + 8: two elements are assigned in place and gjo
          // appends the other two.
          uint* m = (uint*)(*(int*)((nint)_Right + 4) + (int)(eyj(c) * 4u));
          gjn(*(int*)((nint)_Right + 4), m, *(int*)((nint)c + 4));
          *(int*)((nint)c + 8) = gjo(c, m, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
        }
        else 
        {	
          // Releases the old storage before eyk asks for room for the source size. If eyk returns
          // false, the used end is not written.
          if(*(int*)((nint)c + 4) != 0)
          {
            eyl(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
  		      eyp((std.ej*)c, *(int*)((nint)c + 4), (uint)((*(int*)((nint)c + 12)-*(int*)((nint)c + 4))/4));
          }
          if(eyk(c, eyj(_Right)))
          { 
            *(int*)((nint)c + 8) = gjo(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
          }
        }
      }
  	std.ek* p;
  	unsafe { return p = c; }
  	}
  	
	public static unsafe void eml (std.ek *c)
	{
		eym(c);
	} 
	
  /// <summary>
  /// Builds the iterator from the first-element pointer at offset 4; emn uses the used end at
  /// offset 8.
  /// </summary>
  public static unsafe std.am.iterator* emm(std.am* c,  std.am.iterator* e)
  {
    flh(e, *(int*)((nint)c + 4));
    std.am.iterator* h = e;
    return h;
  }

public static unsafe std.am.iterator* emn(std.am* c,  std.am.iterator* e)
{
  flh(e,*(int*)((nint)c + 8));
  std.am.iterator* h = e;
  return h;
} 
  
	public static unsafe void emp (std.eo *c) 
  {
		eyt(c); 
  }

    /// <summary>
    /// Same three-path assignment as emk, for 4-byte hCVar* elements.
    /// </summary>
    public static unsafe std.eo* emq(std.eo* c, std.eo* _Right)
		{ 
  		if((nint)c != (nint)_Right)
    	{
    		if(emr(_Right) == 0)
  		   	{ ems(c); } 
  		  else if(emr(_Right) <= emr(c))
  		    {
  		      hCVar** m = gjp(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                      eys(c, m, *(int*)((nint)c + 8)); 
  		      *(int*)((nint)c + 8) = 4 * (int)emr(_Right) + *(int*)((nint)c + 4);
  		    }
  		  else if(emr(_Right) <= eyq(c))
  		    {
  		      hCVar** h = (hCVar**)(*(int*)((nint)_Right + 4) + (int)(emr(c) * 4u));
  		      gjp(*(int*)((nint)_Right + 4), h, *(int*)((nint)c + 4));
  		      *(int*)((nint)c + 8) = gjq(c, h, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
  		    }
  		  else 
  		    {	
  		    	if(*(int*)((nint)c + 4) != 0)
  		    	{
  			      eys(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
                eyw((std.en*)c, *(int*)((nint)c + 4), (uint)((*(int*)((nint)c + 12)-*(int*)((nint)c + 4))/4));
            }
  			    if(eyr(c, emr(_Right)))
  			     *(int*)((nint)c + 8) = gjq(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
  			  }
    	}
  		std.eo* p; unsafe { return p = c; }
		}
    
  /// <summary>
  /// Element count is (used end minus first) shifted right by 2. For example, first 100 and end 112
  /// give 3; a zero first pointer gives 0.
  /// </summary>
  public static unsafe uint emr(std.eo* c)
  {
    int a;
    unsafe { a = (*(int*)((nint)c + 4) == 0) ? 0 : ((*(int*)((nint)c + 8)-*(int*)((nint)c + 4)) >> 2); }
    return (uint)a;
  }


	public static unsafe void ems (std.eo *c)
	{
		eyt(c);
	}
	
	public static unsafe void emu (std.y *c)
	{
		ezb(c);
	}
	
		/// <summary>
		/// Same three-path assignment with 16-byte hIndexUse_s elements, so counts are multiplied
		/// by 16 and byte spans are shifted right by 4.
		/// </summary>
		public static unsafe std.y* emv(std.y* c,  std.y* _Right)
		{	
  		if((nint)c != (nint)_Right)
    	{
    		if(eyy(_Right) == 0)
  		   	{ emw(c); } 
  		  else if(eyy(_Right) <= eyy(c))
  		    {
  		      hIndexUse_s* m = gjr(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                eza(c, m, *(int*)((nint)c + 8)); 
  		      *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + 16 * (int)eyy(_Right);
  		    }
  		  else if(eyy(_Right) <= eyx(c))
  		    {
  		      // Points into the source just past c's current count, so that elements before h are
  		      // assigned in place and the rest are appended through gjs.
  		      hIndexUse_s* h = (hIndexUse_s*)(*(int*)((nint)_Right + 4) + (int)(eyy(c) * 16u));
  		      gjr(*(int*)((nint)_Right + 4), h, *(int*)((nint)c + 4));
  		      *(int*)((nint)c + 8) = gjs(c, h, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
  		    }
  		  else 
  		    {	
  		    	if(*(int*)((nint)c + 4) != 0)
  		    	{
  			      eza(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
                eze((std.ep*)c, *(int*)((nint)c + 4), (uint)((*(int*)((nint)c + 12)-*(int*)((nint)c + 4))>>4));
  		    	}
  			    if(eyz(c, eyy(_Right)))
  			     *(int*)((nint)c + 8) = gjs(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
    		}
    	}
  		std.y* p; unsafe {return p = c;}
    }

	public static unsafe void emw (std.y *c)
	{
		ezb(c);
	}

	public static unsafe void emy (std.z *c)
	{
		ezi(c);
	}
	
		/// <summary>
		/// Same assignment pattern with 24-byte hCIndexValueAndVariables elements; counts are
		/// computed with division and multiplication by 24.
		/// </summary>
		public static unsafe std.z* emz(std.z* c,  std.z* _Right)
		{	
  		if((nint)c != (nint)_Right)
    	{
    		if(ena(_Right) == 0)
  		   	{ enb(c); } 
  		  else if(ena(_Right) <= ena(c)) // size
  		    {
  		      hCIndexValueAndVariables* m = gjt(*(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4));
                ezh(c, m, *(int*)((nint)c + 8));
  		      *(int*)((nint)c + 8) = *(int*)((nint)c + 4) + 24 * (int)ena(_Right);
  		    }
  		  else if(ena(_Right) <= ezf(c))
  		    {
  		      hCIndexValueAndVariables* h = (hCIndexValueAndVariables*)(*(int*)((nint)_Right + 4) + (int)(ena(c) * 24u));
  		      gjt(*(int*)((nint)_Right + 4), h, *(int*)((nint)c + 4));
  		      *(int*)((nint)c + 8) = gju(c, h, *(int*)((nint)_Right + 8), *(int*)((nint)c + 8));
  		    }
  		  else 
  		    {	
  		      if(*(int*)((nint)c + 4) != 0)
  			    {
  			      ezh(c, *(int*)((nint)c + 4), *(int*)((nint)c + 8));
  			      // The element count passed for the release is the storage span divided by 24,
  			      // which is the capacity and not the used size.
  			      ezl((std.eq*)c, *(int*)((nint)c + 4), (uint)((*(int*)((nint)c + 12) - *(int*)((nint)c + 4))/24));
  			    }
  			    if(ezg(c, ena(_Right)))
  			    {
  			      *(int*)((nint)c + 8) = gju(c, *(int*)((nint)_Right + 4), *(int*)((nint)_Right + 8), *(int*)((nint)c + 4)); 
  			    }
  			  }
    	}
  		std.z* p; unsafe {return p = c;}
      }

      	/// <summary>
      	/// For example, first 200 and used end 272 give 3 elements; a zero first pointer gives 0.
      	/// </summary>
      	public static unsafe uint ena (std.z *c)
		{
  			unsafe{
          return (*(int*)((nint)c + 4) == 0) ? 0 : (uint)((*(int*)((nint)c + 8)-*(int*)((nint)c + 4))/24);
        }
		}

	public static unsafe void enb (std.z *c)
	{
		ezi(c);
	}
   
	public static unsafe void end (std.ab *c)
	{
		ezw(c);
	}
	
	/// <summary>
	/// Builds the iterator from the value read through ezt(c); eng uses the pointer at offset 4
	/// instead.
	/// </summary>
	public static unsafe std.ab.iterator* enf(std.ab* c,  std.ab.iterator* e)
	{
  	ezy(e, *(int*)ezt(c));
    	std.ab.iterator* h; 
    	unsafe { return h = e; }
  }

	public static unsafe std.ab.iterator* eng(std.ab* c,  std.ab.iterator* e)
	{
  	ezy(e, *(int*)((nint)c + 4));
  	std.ab.iterator* h; unsafe { return h = e;}
	} 
	
	/// <summary>
	/// Returns the int stored at offset 8, read as unsigned.
	/// </summary>
	public static unsafe uint enh(std.ab *c)
	{
		int result; unsafe { result = *(int*)((nint)c + 8); }
		return (uint)result;
	}
  }
