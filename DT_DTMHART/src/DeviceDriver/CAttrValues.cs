/*
 * Wraps device-description attribute and parameter values in objects that implement the Types
 * value interfaces, so callers read every kind through the same getters. Most classes take one
 * value in their constructor and return it three ways: boxed as a ValueType by GetValueAnyType, as
 * text by GetValueString, and in its own type by GetValue. The list classes are filled by AddItem
 * calls or by a constructor array and are read back by zero-based item number, with GetItemCount
 * giving the count. All of these list classes report every item as visible. A few classes read
 * from unmanaged hCmenuItem, hCVar or hCRangeList pointers, or call the dataset and driver, to get
 * names, TLO ids and label attribute ids.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceDriver {
	// Value object for AttributeState = menuItem
	public class CAttrValueMenuItems : Types.IAttrValueMenuItems {
		/// <summary>
		/// Items are stored in a Hashtable keyed by the decimal string of their insertion position.
		/// The first AddItem is stored under "0" and the second under "1", and every getter turns
		/// its UInt16 index into a key with ToString. m_nCount serves both as the next key and as
		/// the item count.
		/// </summary>
		public CAttrValueMenuItems() {
			m_nCount = 0;
			m_htItems = new System.Collections.Hashtable();
		}

		/// <summary>
		/// Each call wraps the unmanaged menu item together with the dataset and stores the wrapper
		/// under the next position key. Keys do not repeat because m_nCount only grows, so
		/// Hashtable.Add never meets a duplicate here.
		/// </summary>
		public unsafe void AddItem(hCmenuItem* pMI, CDatasetBase pDatasetBase) {
			CUnmanagedItemWrapper	pUMIW = null;
			// The as cast gives null when the argument is not a CDataset. A null here makes every
			// TLO id lookup return 0 until a later AddItem stores a real CDataset.
			m_pDataset = pDatasetBase as CDataset;
			pUMIW = new CUnmanagedItemWrapper(pMI, pDatasetBase);
			m_htItems.Add(this.m_nCount.ToString(), pUMIW);
			m_nCount++;
		}

		public virtual System.UInt16 GetItemCount() {
			// Reports the number of AddItem calls so far, so valid indices run from 0 to this
			// count minus one.
			System.UInt16	nCount = (System.UInt16)m_nCount;
			return nCount;
		}

		/// <summary>
		/// Every item is reported visible, and neither the index, the driver nor the access mode is
		/// read.
		/// </summary>
		public virtual Types.tListItemFlags GetItem_Flags(System.UInt16 uIndex,
													DeviceDriverAccess.IDeviceDriver pDeiveDriver, 
													Types.eOnOfflineIdx eAccess) {
			Types.tListItemFlags	nRet = Types.tListItemFlags.cVisible;
			return nRet;
		}

		/// <summary>
		/// The type, label, help, value and unit attribute ids are 0 for any index, including
		/// indices that were never added.
		/// </summary>
		public virtual System.Int32 GetItemAttribute_Type(System.UInt16 uIndex) {
			int	nType = 0;
			return nType;
		}

		public virtual System.Int32 GetItemAttribute_Label(System.UInt16 uIndex) {
			int	nLabel = 0;
			return nLabel;
		}

		public virtual System.Int32 GetItemAttribute_Help(System.UInt16 uIndex) {
			int	nHelp = 0;
			return nHelp;
		}

		public virtual System.Int32 GetItemAttribute_Value(System.UInt16 uIndex) {
			int	nValue = 0;
			return nValue;
		}

		public virtual System.Int32 GetItemAttribute_Unit(System.UInt16 uIndex) {
			int	nUnit = 0;
			return nUnit;
		}

		/// <summary>
		/// Asks the stored wrapper for the qualifier; an index that was never added gives Unknown.
		/// </summary>
		public virtual Types.eMenuItemQualifier GetItemAttribute_Qualifier(System.UInt16 uIndex) {
			Types.eMenuItemQualifier	eMenuItemQualifier = Types.eMenuItemQualifier.Unknown;
			CUnmanagedItemWrapper		pUMIW = null;

			if(m_htItems.Contains(uIndex.ToString())) {
				pUMIW = m_htItems[uIndex.ToString()] as CUnmanagedItemWrapper;
				eMenuItemQualifier = pUMIW.GetItemQualifier();
			}
			return eMenuItemQualifier;
		}

		public virtual System.Int16 GetItemAttribute_TLOId(System.UInt16 uIndex) {
			int							nTLOId = 0;
			CUnmanagedItemWrapper		pUMIW = null;

			// An index that is not present, or a missing dataset, gives 0. The id comes from the
			// dataset stored by the most recent AddItem, looked up by item name, and is truncated to
			// Int16.
			if(m_htItems.Contains(uIndex.ToString()) && null != m_pDataset) {
				pUMIW = m_htItems[uIndex.ToString()] as CUnmanagedItemWrapper;
				nTLOId = m_pDataset.GetTLOId(pUMIW.GetItemName());
			}
			return (System.Int16)nTLOId;
		}

		/// <summary>
		/// The name comes from the unmanaged item through its wrapper. A missing index returns
		/// null, so callers must check the result before using it.
		/// </summary>
		public virtual System.String GetItemAttribute_Name(System.UInt16 uIndex) {
			System.String				sName = null;
			CUnmanagedItemWrapper		pUMIW = null;

			// anti compiler warning:
			sName = null;

			if(m_htItems.Contains(uIndex.ToString())) {
				pUMIW = m_htItems[uIndex.ToString()] as CUnmanagedItemWrapper;
				sName = pUMIW.GetItemName();
			}
			return sName;
		}

		/// <summary>
		/// A missing index gives NoIconAvailable rather than a kind read from a wrapper.
		/// </summary>
		public virtual Types.eTLOKind GetItemAttribute_Kind(System.UInt16 uIndex) {
			Types.eTLOKind				eTLOKind = Types.eTLOKind.NoIconAvailable; // special
			CUnmanagedItemWrapper		pUMIW = null;

			if(m_htItems.Contains(uIndex.ToString())) {
				pUMIW = m_htItems[uIndex.ToString()] as CUnmanagedItemWrapper;
				eTLOKind = pUMIW.GetItemKind();
			}
			return eTLOKind;
		}

		/// <summary>
		/// Maps position strings to CUnmanagedItemWrapper objects; only AddItem writes to it.
		/// </summary>
		private System.Collections.Hashtable	m_htItems;
		/// <summary>
		/// Next free position, which is also the number of items added.
		/// </summary>
		private System.Int16					m_nCount;
		/// <summary>
		/// Dataset that GetItemAttribute_TLOId resolves item names against.
		/// </summary>
		private CDataset						m_pDataset;
	}

	// Value object for AttributeState = menuItem. This class can be used instead of CAttrValueMenuItems, when we want some user specified
	// fixed items, when some SDC datatype do not support any propval table.
	public class CAttrValueMenuItemsExtension : Types.IAttrValueMenuItems {
		/// <summary>
		/// Names and kinds are kept in two Hashtables that share the same position-string keys, so
		/// item n's name and kind are both stored under n.ToString(). AddItem is the only writer
		/// and always adds to both tables, which keeps them the same size.
		/// </summary>
		public CAttrValueMenuItemsExtension() {
			m_nCount = 0;
			m_htNames = new System.Collections.Hashtable();
			m_htKinds = new System.Collections.Hashtable();
		}

		/// <summary>
		/// Adds the pair under the next position. A null name is stored as given and comes back as
		/// null from GetItemAttribute_Name.
		/// </summary>
		public void AddItem(System.String strName, Types.eTLOKind eKind) {
			m_htNames.Add(this.m_nCount.ToString(), strName);
			m_htKinds.Add(this.m_nCount.ToString(), eKind);
			m_nCount++;
		}

		public virtual System.UInt16 GetItemCount() {
			System.UInt16	nCount = (System.UInt16)m_nCount;
			return nCount;
		}

		/// <summary>
		/// Every item is reported visible, whatever the arguments.
		/// </summary>
		public virtual Types.tListItemFlags GetItem_Flags(System.UInt16 uIndex,
													DeviceDriverAccess.IDeviceDriver pDeiveDriver, 
													Types.eOnOfflineIdx eAccess) {
			Types.tListItemFlags	nRet = Types.tListItemFlags.cVisible;
			return nRet;
		}

		/// <summary>
		/// The type, label, help, value and unit ids are 0 for every index.
		/// </summary>
		public virtual System.Int32 GetItemAttribute_Type(System.UInt16 uIndex) {
			int	nType = 0;
			return nType;
		}

		public virtual System.Int32 GetItemAttribute_Label(System.UInt16 uIndex) {
			int	nLabel = 0;
			return nLabel;
		}

		public virtual System.Int32 GetItemAttribute_Help(System.UInt16 uIndex) {
			int	nHelp = 0;
			return nHelp;
		}

		public virtual System.Int32 GetItemAttribute_Value(System.UInt16 uIndex) {
			int	nValue = 0;
			return nValue;
		}

		public virtual System.Int32 GetItemAttribute_Unit(System.UInt16 uIndex) {
			int	nUnit = 0;
			return nUnit;
		}

		/// <summary>
		/// There is no per-item source for the qualifier or the TLO id, so these return Unknown and
		/// 0 for every index.
		/// </summary>
		public virtual Types.eMenuItemQualifier GetItemAttribute_Qualifier(System.UInt16 uIndex) {
			Types.eMenuItemQualifier	eMenuItemQualifier = Types.eMenuItemQualifier.Unknown;
			return eMenuItemQualifier;
		}

		public virtual System.Int16 GetItemAttribute_TLOId(System.UInt16 uIndex) {
			int							nTLOId = 0;
			return (System.Int16)nTLOId;
		}

		public virtual System.String GetItemAttribute_Name(System.UInt16 uIndex) {
			System.String				sName = null;

			// anti compiler warning:
			sName = null;

			// The as cast returns the stored string; an index that was never added leaves the
			// result null.
			if(m_htNames.Contains(uIndex.ToString()))
				sName = m_htNames[uIndex.ToString()] as System.String; 
	
			return sName;
		}

		public virtual Types.eTLOKind GetItemAttribute_Kind(System.UInt16 uIndex) {
			Types.eTLOKind	eTLOKind = Types.eTLOKind.NoIconAvailable; // special
			
			// AddItem stored a boxed eTLOKind, so this unboxing cast matches the stored type. A
			// missing index gives NoIconAvailable.
			if(m_htKinds.Contains(uIndex.ToString()))
				eTLOKind = (Types.eTLOKind)m_htKinds[uIndex.ToString()]; 
			
			return eTLOKind;
		}

		private System.Collections.Hashtable	m_htNames;
		private System.Collections.Hashtable	m_htKinds;
		private System.Int16					m_nCount;
	}

	// Value object for AttributeState = value double
	public class CAttrValueDoubleValue : Types.IAttrValueReal8 {
		/// <summary>
		/// The numeric and text forms are both supplied by the caller and stored side by side.
		/// Nothing checks that the text matches the number, and GetValueString returns the text
		/// exactly as passed.
		/// </summary>
		public CAttrValueDoubleValue(System.Double dblValue, System.String strValue) {
			_dblValue = dblValue;
			_strValue = strValue;
		}

		/// <summary>
		/// Boxes the double, so callers can read any of these value objects through one call that
		/// returns a ValueType.
		/// </summary>
		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = _dblValue;
			return val;
		}

		public virtual System.String GetValueString() {
			System.String  val = _strValue;
			return val;
		}

		public virtual System.Double GetValue() {
			System.Double val = _dblValue;
			return val;
		}

		private System.String _strValue;
		private System.Double _dblValue;
	}

	// Value object for AttributeState = value float
	public class CAttrValueFloatValue : Types.IAttrValueReal4 {
		/// <summary>
		/// Like the double variant, stores the number and the caller's text independently of each
		/// other.
		/// </summary>
		public CAttrValueFloatValue(System.Single flValue, System.String strValue) {
			_flValue = flValue;
			_strValue = strValue;
		}

		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = _flValue;
			return val;
		}

		public virtual System.String GetValueString() {
			System.String  val = _strValue;
			return val;
		}

		public virtual System.Single GetValue() {
			System.Single val = _flValue;
			return val;
		}

		private System.String _strValue;
		private System.Single _flValue;
	}

	// Value object for AttributeState = UnsignedInt4
	public class CAttrValueUnsignedInt4Value : Types.IAttrValueUnsignedInteger4 {
		/// <summary>
		/// Stores the unsigned number and the caller's text side by side; GetValueString returns
		/// the text unchanged.
		/// </summary>
		public CAttrValueUnsignedInt4Value(System.UInt32 dwValue, System.String strValue) {
			_dwValue = dwValue;
			_strValue = strValue;
		}
			
		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = _dwValue;
			return val;
		}

		public virtual System.String GetValueString() {
			System.String  val = _strValue;
			return val;
		}

		public virtual System.UInt32 GetValue() {
			System.UInt32 val = _dwValue;
			return val;
		}

		private System.String _strValue;
		private System.UInt32 _dwValue;
	}

	// Value object for AttributeState = SignedInt4
	public class CAttrValueSignedInt4Value : Types.IAttrValueSignedInteger4 {
		/// <summary>
		/// Stores the signed number and the caller's text side by side; GetValueString returns the
		/// text unchanged.
		/// </summary>
		public CAttrValueSignedInt4Value(System.Int32 dwValue, System.String strValue) {
			_dwValue = dwValue;
			_strValue = strValue;
		}
			
		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = _dwValue;
			return val;
		}

		public virtual System.String GetValueString() {
			System.String  val = _strValue;
			return val;
		}

		public virtual System.Int32 GetValue() {
			System.Int32 val = _dwValue;
			return val;
		}

		private System.String _strValue;
		private System.Int32 _dwValue;
	}

	// Value object for AttributeState = Enum4
	public class CAttrValueEnum4Value : Types.IAttrValueEnum4 {
		public CAttrValueEnum4Value(System.UInt32 dwValue, System.String strValue) {
			_dwValue = dwValue;
			_strValue = strValue;
		}
			
		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = _dwValue;
			return val;
		}

		/// <summary>
		/// The text is formatted from the number itself, so 7 becomes "7" and the string passed to
		/// the constructor never reaches callers.
		/// </summary>
		public virtual System.String GetValueString() {
			System.String  val = _dwValue.ToString();
			return val;
		}

		public virtual System.UInt32 GetValue() {
			System.UInt32 val = _dwValue;
			return val;
		}

		private System.String _strValue;
		private System.UInt32 _dwValue;
	}

	// Value object for AttributeState = BitEnum4
	public class CAttrValueBitEnum4Value : Types.IAttrValueBitEnum4 {
		public CAttrValueBitEnum4Value(System.UInt32 dwValue, System.String strValue) {
			_dwValue = dwValue;
			_strValue = strValue;
		}

		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = _dwValue;
			return val;
		}

		/// <summary>
		/// Formats the whole bit mask as a decimal number, so a mask with bits 0 and 2 set gives
		/// "5". The constructor's text is not used here.
		/// </summary>
		public virtual System.String GetValueString() {
			System.String  val = _dwValue.ToString();
			return val;
		}

		public virtual System.UInt32 GetValue() {
			System.UInt32 val = _dwValue;
			return val;
		}

		private System.String _strValue;
		private System.UInt32 _dwValue;
	}

	// Only a helper
	public class EnumDesc {

		public EnumDesc(UInt32 Index, UInt32 Value, System.String strValue) {
			_Index = Index;
			_Value = Value;
			_StrValue = strValue;
		}

		/// <summary>
		/// Without a text argument, _StrValue stays null, so GetStringValue and anything built on
		/// it receive null.
		/// </summary>
		public EnumDesc(UInt32 Index, UInt32 Value) {
			_Index = Index;
			_Value = Value;
		}

		public UInt32 GetValue() {
			UInt32 val = _Value;
			return val;
		}
		public UInt32 GetIndex() {
			UInt32 val = _Index;
			return val;
		}
		public System.String GetStringValue() {
			System.String val = _StrValue;
			return val;
		}

		private UInt32					_Value;
		private UInt32					_Index;
		private System.String			_StrValue;
	}

	// Helper for CAttrValueBitEnumList and CAttrValueEnumList
	public class CAttrValueEnumList : Types.IAttrValueEnumList {
		/// <summary>
		/// The array is stored by reference, not copied, so later changes the caller makes to its
		/// elements show through every getter. ItemNo indexes the array directly, and an item
		/// number at or above its length throws IndexOutOfRangeException.
		/// </summary>
		public CAttrValueEnumList(EnumDesc[] enumDesc, System.Int16 shTloID, CDeviceDriver pDeviceDriver) {
			_EnumDesc = enumDesc;
			_shTloID = shTloID;
			_DeviceDriver = pDeviceDriver;
		}

		/// <summary>
		/// Returns null for items built with the two-argument EnumDesc constructor.
		/// </summary>
		public System.String GetItem_StringValue(System.UInt16 ItemNo) {
			System.String	val = _EnumDesc[ItemNo].GetStringValue();
			return val;
		}

		// IAttrValueEnumList:

		public virtual UInt64 GetItem_Value(System.UInt16 ItemNo) {
			// Widens the 32-bit value to UInt64 without changing it.
			UInt64	nRet = _EnumDesc[ItemNo].GetValue();
			return nRet;
		}
		public virtual System.UInt16 GetItemCount() {
			// The array length is the item count.
			System.UInt16 nRet = (System.UInt16)_EnumDesc.Length;
			return nRet;
		}

		/// <summary>
		/// Every item is reported visible, whatever the arguments.
		/// </summary>
		public virtual Types.tListItemFlags GetItem_Flags(System.UInt16 ItemNo, DeviceDriverAccess.IDeviceDriver me, Types.eOnOfflineIdx Status) {
			Types.tListItemFlags rslt = Types.tListItemFlags.cVisible;
			return rslt;
		}

		/// <summary>
		/// The item's text is published as a static text TLO; its label attribute id is returned.
		/// </summary>
		public virtual System.Int32 GetItem_Label(System.UInt16 ItemNo) {
			// Nothing is cached: the dataset is asked for a static text reference for the item's
			// text on every call.
			CStaticTextReference pStaticText = _DeviceDriver.GetDataset().AddStaticTextReference(_EnumDesc[ItemNo].GetStringValue());
			// The attrLabel enum value is narrowed to Int16 because GetTLOAttributeId takes the
			// attribute number in that type.
			System.Int32 iLabel = _DeviceDriver.GetTLOAttributeId(pStaticText.GetTLOID(), (System.Int16)Types.eTLOAttributes.attrLabel);
			return iLabel;
		}

		public virtual System.Int32 GetItem_Help(System.UInt16 ItemNo) {
			// Items carry no help attribute, so 0 is returned for every index.
			System.Int32 iHelp = 0;
			return iHelp;
		}

		private bool				_bIndexAttributeInterpretation;
		private short				_shTloID;
		private EnumDesc[]			_EnumDesc;
		private CDeviceDriver		_DeviceDriver;
	}


	// Value object for AttributeState = StringId
	public class CAttrValueStringIdValue : Types.IAttrValueStringId {
		public CAttrValueStringIdValue(System.String strValue) {
			_strValue = strValue;
		}

		public virtual System.ValueType GetValueAnyType() {
			// Returns the boxed Int32 hash code of the text. Equal strings give equal values, but
			// different strings can collide, and a null text throws NullReferenceException here.
			System.ValueType  val = GetValueString().GetHashCode();
			return val;
		}
	
		public virtual System.String GetValueString() {
			System.String val = _strValue;
			return val;
		}

		public virtual System.String GetValue() {
			System.String val = _strValue;
			return val;
		}

		private System.String _strValue;
	}

	// Value object for AttributeState = Index
	public class CAttrValueIndex4Value : Types.IAttrValueIndex4 {
		public CAttrValueIndex4Value(System.UInt32 dwValue, System.String strValue) {
			_dwValue = dwValue;
			_strValue = strValue;
		}

		/// <summary>
		/// Boxes the unsigned index value. GetValueString returns the caller's text, not this
		/// number formatted.
		/// </summary>
		public virtual System.ValueType GetValueAnyType() {
			System.ValueType  val = _dwValue;
			return val;
		}

		public virtual System.String GetValueString() {
			System.String val = _strValue;
			return val;
		}

		public virtual System.UInt32 GetValue() {
			System.UInt32 val = _dwValue;
			return val;
		}

		private System.String _strValue;
		private UInt32			_dwValue;
	}

	// Value object for ParamState = stringAscii
	public class CAttrValueStringAsciiValue : Types.IParamValueStringAscii {
		public CAttrValueStringAsciiValue(System.String strValue) {
			_strValue = strValue;
		}

		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = GetValueString().GetHashCode();
			return val;
		}

		public virtual System.String GetValueString() {
			System.String val = _strValue;
			return val;
		}

		/// <summary>
		/// Converts the text with the system ANSI code page into an unmanaged block that ends in a
		/// zero byte, then scans for that byte to find the length. It copies the bytes into a
		/// managed array and frees the block. A '\0' character ends the scan early, and characters
		/// that take more than one ANSI byte make the array longer than GetLength reports.
		/// </summary>
		public virtual unsafe System.Byte[] GetValue() {
			byte* pStrAnsi = (byte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(_strValue).ToPointer();
			int iLen;

			// Counts the bytes before the terminating zero; the terminator itself is not copied.
			for(iLen=0; pStrAnsi[iLen]!=0; iLen++) { }
			
			System.Byte[] arr = new System.Byte[iLen];
			arr.Initialize();

			for(int i=0; i<iLen; i++) {
				arr[i] = pStrAnsi[i];
			}
			
			System.IntPtr t1;
			t1 = new System.IntPtr(pStrAnsi);
			// Releases the block that StringToHGlobalAnsi allocated. This must come after the copy
			// loop, which reads from that block.
			System.Runtime.InteropServices.Marshal.FreeHGlobal(t1);

			return arr;
		}

		/// <summary>
		/// Counts UTF-16 characters of the text, not the ANSI bytes that GetValue returns.
		/// </summary>
		public virtual System.Int32 GetLength() {
			System.Int32	nLength = _strValue.Length;
			return nLength;
		}

		private System.String  _strValue;
	}

	// Value object for ParamState = stringPackedAscii
	public class CAttrValueStringPackedAsciiValue : Types.IParamValueStringPackedAscii {
		public CAttrValueStringPackedAsciiValue(System.String strValue) {
			_strValue = strValue;
		}

		/// <summary>
		/// Same hash-code value as the other string value objects: equal text gives an equal value.
		/// </summary>
		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = GetValueString().GetHashCode();
			return val;
		}

		public virtual System.String GetValueString() {
			System.String val = _strValue;
			return val;
		}

		/// <summary>
		/// Produces the same unpacked ANSI bytes as CAttrValueStringAsciiValue.GetValue; this class
		/// does no packing of its own.
		/// </summary>
		public virtual unsafe System.Byte[] GetValue() {
			byte* pStrAnsi = (byte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(_strValue).ToPointer();
			int iLen;

			for(iLen=0; pStrAnsi[iLen]!=0; iLen++) { }
			
			System.Byte[] arr = new System.Byte[iLen];
			arr.Initialize();

			for(int i=0; i<iLen; i++) {
				arr[i] = pStrAnsi[i];
			}
			
			System.IntPtr t1;
			t1 = new System.IntPtr(pStrAnsi);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(t1);

			return arr;
		}

		/// <summary>
		/// Character count of the text, not the byte count of GetValue.
		/// </summary>
		public virtual System.Int32 GetLength() {
			System.Int32	nLength = _strValue.Length;
			return nLength;
		}

		private System.String  _strValue;
	}

	// Value object for ParamState = stringPasswort
	public class CAttrValueStringPasswordValue : Types.IParamValueStringPassword {
		public CAttrValueStringPasswordValue(System.String strValue) {
			_strValue = strValue;
		}

		/// <summary>
		/// The password text itself is hashed, and GetValueString returns it in full.
		/// </summary>
		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = GetValueString().GetHashCode();
			return val;
		}

		public virtual System.String GetValueString() {
			System.String val = _strValue;
			return val;
		}

		/// <summary>
		/// Same ANSI conversion, scan, copy and free as CAttrValueStringAsciiValue.GetValue.
		/// </summary>
		public virtual unsafe System.Byte[] GetValue() {

			byte* pStrAnsi = (byte*)System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(_strValue).ToPointer();
			int iLen;

			for(iLen=0; pStrAnsi[iLen]!=0; iLen++) { }
			
			System.Byte[] arr = new System.Byte[iLen];
			arr.Initialize();

			for(int i=0; i<iLen; i++) {
				arr[i] = pStrAnsi[i];
			}
	
			System.IntPtr t1;
			t1 = new System.IntPtr(pStrAnsi);
			System.Runtime.InteropServices.Marshal.FreeHGlobal(t1);

			return arr;

		}

		public virtual System.Int32 GetLength() {
			System.Int32	nLength = _strValue.Length;
			return nLength;
		}

		private System.String  _strValue;
	}

	// Value object for ParamState = Date
	public class CAttrValueDateValue : Types.IParamValueDate {
		/// <summary>
		/// The packed value holds the year offset from 1900 in bits 0 to 7, the month in bits 8 to
		/// 15 and the day in bits 16 to 23. GetValueString shows this packed number in decimal, and
		/// the constructor's text is never returned.
		/// </summary>
		public CAttrValueDateValue(System.UInt32 uiValue, System.String strValue) {
			_uiValue = uiValue;
			_strValue = strValue;
		}

		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = (System.ValueType)_uiValue;
			return val;
		}

		public virtual System.String GetValueString() {
			System.String val = _uiValue.ToString();
			return val;
		}

		public virtual System.DateTime GetDateValue() {
			// Each part is one masked byte of the packed value, shifted down to bit 0.
			System.Int32 iYear = (System.Int32)(_uiValue & 0xFF);			
			System.Int32 iMonth = (System.Int32)((_uiValue >> 8) & 0xFF);  
			System.Int32 iDay = (System.Int32)((_uiValue >> 16) & 0xFF);	
			System.DateTime dtReturn;

			// A year byte from 0 to 255 maps to years 1900 to 2155.
			iYear += 1900;
			// The DateTime constructor throws ArgumentOutOfRangeException when the month or day
			// byte is 0 or too large. For example, a packed value of 0 gives month 0 and throws.
			dtReturn = new System.DateTime(
				iYear,			//	Int32 year, 
				iMonth,			//	Int32 month, 
				iDay			//	Int32 day
				);

			return dtReturn;
		}
		
		/// <summary>
		/// The bytes come out in the order day, month, year offset, which is the reverse of the
		/// packed layout where the year sits in the lowest byte. The value goes through
		/// GetDateValue, so an invalid packed value throws here as well.
		/// </summary>
		public virtual System.Byte[] GetValueBytes() {
			System.Byte[]  arrRet = null;
			System.Byte[]  arrTemporary = new System.Byte[3];
			
			arrTemporary.Initialize();

			arrRet = arrTemporary;

			System.DateTime date = GetDateValue();

			arrRet[0] = (System.Byte)date.Day;
			arrRet[1] = (System.Byte)date.Month;
			arrRet[2] = (System.Byte)(date.Year - 1900);

			return arrRet;
		}

		/// <summary>
		/// Rebuilds the packed value as day &lt;&lt; 16 | month &lt;&lt; 8 | year offset, which is
		/// the same layout that GetDateValue reads.
		/// </summary>
		public virtual void SetValueParts(System.Byte byDayOfMonth, System.Byte byMonth, System.Byte byYearSince1900) {
			System.Int32 iTempMonth = byMonth;
			System.Int32 iTempDay = byDayOfMonth;

			iTempMonth <<= 8;
			iTempDay <<= 16;

			// The byte operand is promoted to Int32 before the OR, and the result fits in 24 bits,
			// so the UInt32 cast keeps it unchanged. GetValueString formats _uiValue, so it
			// reflects the new parts at once.
			_uiValue = (System.UInt32)(byYearSince1900 | iTempMonth | iTempDay);
		}

		private System.UInt32  _uiValue;
		private System.String _strValue;
	}

	// Value object for ParamState = TimeValue
	public class CAttrValueTimeValueValue : Types.IParamValueTimeValue {
		public CAttrValueTimeValueValue(System.Object oValue) {
			// An EddTimeValue object is immutable
			_timeValue = new ZenbeFen.EddDataTypes.EddTimeValue(oValue);
		}

		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = (System.ValueType)_timeValue.Value;
			return val;
		}

		public virtual System.String GetValueString() {
			System.String val = _timeValue.ToString();
			return val;
		}

		public virtual System.TimeSpan GetTimeSpanValue() {
			CAssertion.Fail("DeviceDriver::CAttrValueTimeValueValue::GetTimeSpanValue() not implemented.");
			System.TimeSpan timerValueAsDateTimeSpan = new System.TimeSpan();
			timerValueAsDateTimeSpan = new System.TimeSpan(0);
			return timerValueAsDateTimeSpan;
		}

		public virtual System.Byte[] GetValueBytes() {
			// requires special encoding, if used. (see SDC spec.)
			CAssertion.Fail("DeviceDriver::CAttrValueTimeValueValue::GetValueBytes() not implemented.");
			return null;
		}

		public virtual void GetValueParts(ref System.Int64 NumberOfMillisecondsDiv32) {
			// requires special encoding, if used. (see SDC spec.)
			CAssertion.Fail("DeviceDriver::CAttrValueTimeValueValue::GetValueBytes() not implemented.");
		}

		public virtual void SetValueParts(System.Int64 NumberOfMillisecondsDiv32) {
			// requires special encoding, if used. (see SDC spec.)
			CAssertion.Fail("DeviceDriver::CAttrValueTimeValueValue::GetValueBytes() not implemented.");
		}

		public System.Byte[] GetValue() {
			System.Byte[] arrRet = null;
			return arrRet;
		}

		/// <summary>
		/// Measures the wrapped time value's ToString text in characters.
		/// </summary>
		public System.Int32 GetLength() {
			System.Int32 nLength = GetValueString().Length;
			return nLength;
		}
				
		private ZenbeFen.EddDataTypes.EddTimeValue _timeValue;
	}

	// Value object for qualifier, qualifier type
	public partial class CAttrVariableType : Types.IAttrVariableType {
		/// <summary>
		/// Takes the byte size, parameter base type and .NET type directly from the caller.
		/// </summary>
		public CAttrVariableType(System.Int32 iByteSize, Types.tParamType entParamType, System.Type pVariableType) {
			_iByteSize = iByteSize;
			_entParamType = entParamType;
			_pVariableType = pVariableType;
		}

		/// <summary>
		/// This constructor assigns none of the three fields the getters read. They keep their
		/// defaults of 0, the enum's zero value and null unless EvaluateSDCType sets them. The
		/// pointer is stored first so that EvaluateSDCType can reach it through _pSDCVariable.
		/// </summary>
		public unsafe CAttrVariableType(hCVar* pVar) {
			CAssertion.Assert(null != pVar ? true : false);

			_pSDCVariable = pVar;
			this.EvaluateSDCType();
		}

		public virtual System.Int32 GetByteSize() {
			System.Int32 nRet = _iByteSize;
			return nRet;
		}

		public virtual Types.tParamType GetBaseType() {
			Types.tParamType eRet = _entParamType;
			return eRet;
		}

		/// <summary>
		/// new hides Object.GetType. Calls through a CAttrVariableType reference get the stored
		/// type, while a call on a variable typed as object gets this class's runtime type instead.
		/// </summary>
		public new virtual System.Type GetType() {
			System.Type pRet = _pVariableType;
			return pRet;
		}

		public virtual System.ValueType GetValueAnyType() {
			// GetType here binds to the hiding method, so the value is the hash code of the stored
			// Type, and a null stored Type throws NullReferenceException.
			System.ValueType val = GetType().GetHashCode();
			return val;
		}

		public virtual System.String GetValueString() {
			// Type.ToString gives the namespace-qualified name, for example "System.Int32".
			System.String val = GetType().ToString();
			return val;
		}

		private unsafe hCVar*		_pSDCVariable;
		private System.Int32		_iByteSize;
		private Types.tParamType	_entParamType;
		private System.Type			_pVariableType;
	}

	// Value object for AttributeState = handling
	public class CAttrValueHandling : Types.IAttrValueHandling {
		/// <summary>
		/// Maps the two flags to one of four values. Both set gives ReadWrite, only writable gives
		/// Write, only readable gives Read, and neither gives Noaccess. The U1 marshaling lets
		/// native callers pass one-byte booleans.
		/// </summary>
		public CAttrValueHandling(
			[MarshalAs(UnmanagedType.U1)] bool bReadable, 
			[MarshalAs(UnmanagedType.U1)] bool bWritable) {
				if(bWritable) {
					if(bReadable) {
						_Handling = Types.eHandling.ReadWrite;
					} else {
						_Handling = Types.eHandling.Write;
					}
				} else {
					if(bReadable) {
						_Handling = Types.eHandling.Read;
					} else {
						_Handling = Types.eHandling.Noaccess;
					}
				}
		}

		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = (System.ValueType)_Handling;
			return val;
		}

		/// <summary>
		/// Gives the enum member name, for example "ReadWrite".
		/// </summary>
		public virtual System.String GetValueString() {
			System.String  val = _Handling.ToString();
			return val;
		}

		public virtual Types.eHandling GetValue() {
			Types.eHandling	val = _Handling;
			return val;
		}

		private Types.eHandling _Handling;
	}

	// Value object for AttributeState = boolean
	public class CAttrValueBoolean : Types.IAttrValueBoolean {
		public CAttrValueBoolean([MarshalAs(UnmanagedType.U1)] bool bValidity) {
			_bValidity = bValidity;
		}

		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = (System.ValueType)_bValidity;
			return val;
		}

		/// <summary>
		/// The return value is marshaled as a one-byte bool to match the U1 parameter of the
		/// constructor.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool GetValue() {
			bool val = _bValidity;
			return val;
		}

		public virtual System.String GetValueString() {
			// Boolean.ToString gives "True" or "False".
			System.String val = _bValidity.ToString();
			return val;
		}

		private bool _bValidity; 
	}

	// Value object for AttributeState = range
	public class CAttrValueRange : Types.IAttrValueRange {
		/// <summary>
		/// Builds one item with _bLimits left at its default of false, so both attribute-id getters
		/// return 0.
		/// </summary>
		public CAttrValueRange(System.UInt32 stringSize, System.Int16 shTloID) {
			_shTloID = shTloID;
			_nSize = 1;
		}

		/// <summary>
		/// The pointer must be non-null because it is dereferenced at once. Only this constructor
		/// turns the limit attributes on.
		/// </summary>
		public unsafe CAttrValueRange(hCRangeList* rangeList, System.Int16 shTloID) {
			_shTloID = shTloID;
			// The item count is taken from the unmanaged list's GetRangeCount() result, truncated to Int32.
			_nSize = (System.Int32)rangeList->GetRangeCount();
			_bLimits = true;
		}

		// Hack, create an empty range list as I do not understand how to properly fetch TELRALOR.float ranges from TELRALOR_dev.
		public CAttrValueRange(System.Int16 shTloID) {
			_shTloID = shTloID;
			_nSize = 0;
		}

		public virtual Types.tListItemFlags GetItem_Flags(System.UInt16 ItemNo, DeviceDriverAccess.IDeviceDriver me, Types.eOnOfflineIdx Status) {
			Types.tListItemFlags rslt = Types.tListItemFlags.cVisible;
			return rslt;
		}

		/// <summary>
		/// The stored size is cast to UInt16 for the count.
		/// </summary>
		public virtual System.UInt16 GetItemCount() {
			System.UInt16 uType = (System.UInt16)_nSize;
			return uType;
		}

		/// <summary>
		/// The limits of a numeric range are the attributes 15 (minimum) and 16 (maximum) of the
		/// variable's TLO; 0 means none (a string length).
		/// </summary>
		public virtual System.Int32 GetMinimumAttributeId(System.UInt16 ItemNo) {
			// The TLO id goes in the upper 16 bits and the attribute number in the lower 16. TLO
			// id 3 gives 3 × 65536 + 15 = 196623. A negative id is sign-extended, so -1 gives
			// -65536 | 15 = -65521. ItemNo is not read, so every item gets the same id.
			System.Int32 iAttributeId = _bLimits ? ((_shTloID << 16) | 15) : 0;
			return iAttributeId;
		}

		public virtual System.Int32 GetMaximumAttributeId(System.UInt16 ItemNo) {
			// Same layout as the minimum, so TLO id 3 gives 196624.
			System.Int32 iAttributeId = _bLimits ? ((_shTloID << 16) | 16) : 0;
			return iAttributeId;
		}

		private System.Int16	_shTloID;
		private System.Int32	_nSize;
		/// <summary>
		/// True only when the range-list constructor was used.
		/// </summary>
		private System.Boolean	_bLimits;
	}

	// Value object for AttributeState = reference_list
	public class CAttrValueReferenceListItems : Types.IAttrValueReferenceList {
		/// <summary>
		/// References are kept in insertion order in an ArrayList that ItemNo indexes directly. An
		/// item number at or above the count throws ArgumentOutOfRangeException.
		/// </summary>
		public CAttrValueReferenceListItems() {
			_References = new System.Collections.ArrayList();
		}

		public virtual System.String GetItemAttribute_Name(System.UInt16 ItemNo) {
			CAttrValueReference pItem = null;
			pItem = _References[ItemNo] as CAttrValueReference;
			System.String sName = pItem.GetName();
			return sName;
		}

		public virtual System.Int16 GetItemAttribute_TLOId(System.UInt16 ItemNo) {
			CAttrValueReference pItem = null;
			pItem = _References[ItemNo] as CAttrValueReference;
			System.Int16 shTloId = pItem.GetTLOId();
			return shTloId;
		}

		public virtual Types.tListItemFlags GetItem_Flags(System.UInt16 ItemNo, DeviceDriverAccess.IDeviceDriver me, Types.eOnOfflineIdx Status) {
			Types.tListItemFlags rslt = Types.tListItemFlags.cVisible;
			return rslt;
		}

		public virtual Types.eTLOKind GetItemAttribute_Kind(System.UInt16 ItemNo) {
			CAttrValueReference pItem = null;
			pItem = _References[ItemNo] as CAttrValueReference;
			Types.eTLOKind eKind = pItem.GetKind();
			return eKind;
		}
		public virtual System.UInt16 GetItemCount() {
			// The ArrayList count is cast to UInt16.
			System.UInt16 nCount = (System.UInt16)_References.Count;
			return nCount;
		}

		/// <summary>
		/// Protected, so only derived classes such as CAttrValueNamedMembers can fill the list; a
		/// plain instance always reports a count of 0.
		/// </summary>
		protected void AddItem(CAttrValueReference item) {
			_References.Add(item);
		}

		private System.Collections.ArrayList _References;
	}

	// Value object for AttributeState = reference
	public class CAttrValueReference : Types.IAttrValueReference {
		/// <summary>
		/// The TLO id, name and kind are captured here and returned unchanged, with no lookup.
		/// </summary>
		public CAttrValueReference(System.Int16 tloID, System.String tloName, Types.eTLOKind tloKind) {
			m_TLOid = tloID;
			m_TLOName = tloName;
			m_TLOKind = tloKind;
		}

		public virtual System.Int16 GetTLOId() {
			System.Int16 nRet = m_TLOid;
			return nRet;
		}

		public virtual System.String GetName() {
			System.String sRet = m_TLOName;
			return sRet;
		}

		public virtual Types.eTLOKind GetKind() {
			Types.eTLOKind eRet = m_TLOKind;
			return eRet;
		}

		private System.Int16			m_TLOid;
		private System.String			m_TLOName;
		private Types.eTLOKind			m_TLOKind;
	}


	// Value object for AttributeState = rel_list_mem_info
	public class CAttrValueRelationInfo : Types.IAttrValueRelationInfo {
		/// <summary>
		/// Both parameter lists start as null and stay null until their setters run, so the getters
		/// can return null. Each setter replaces the list rather than merging into it.
		/// </summary>
		public CAttrValueRelationInfo(Types.eRelationType relationType) {
			_RelationType = relationType;
			_CauseParameterList = null;
			_AffectedParameterList = null;
		}

		public void SetCauseParameterList(Types.IAttrValueReferenceList causeParameters) {
			_CauseParameterList = causeParameters;
		}

		public void SetAffectedParameterList(Types.IAttrValueReferenceList affectedParameters) {
			_AffectedParameterList = affectedParameters;
		}

		public virtual Types.eRelationType GetRelationType() {
			Types.eRelationType nRet = _RelationType;
			return nRet;
		}

		public virtual Types.IAttrValueReferenceList GetCauseParameterList() {
			Types.IAttrValueReferenceList pRet = _CauseParameterList;
			return pRet;
		}

		public virtual Types.IAttrValueReferenceList GetAffectedParameterList() {
			Types.IAttrValueReferenceList pRet = _AffectedParameterList;
			return pRet;
		}

		/// <summary>
		/// Boxes the relation type enum; GetValueString gives its member name.
		/// </summary>
		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = (System.ValueType)_RelationType;
			return val;
		}

		public virtual System.String GetValueString() {
			System.String  val = _RelationType.ToString();
			return val;
		}

		private Types.eRelationType								_RelationType;
		private Types.IAttrValueReferenceList					_CauseParameterList;
		private Types.IAttrValueReferenceList					_AffectedParameterList;
	}

	// Value object for ImageData
	public class CAttrValueImageData : Types.IAttrValueImageData {
		/// <summary>
		/// The array is stored by reference, so changes the caller makes after construction show in
		/// GetValueString and GetLength. GetValue hands out a copy, so callers cannot change the
		/// stored bytes through it.
		/// </summary>
		public CAttrValueImageData(System.Byte[] rawImageData) {
			_arrRawData = rawImageData;
		}

		public virtual System.ValueType GetValueAnyType() {
			// Hashes the Base64 text, so equal image bytes give equal values.
			System.ValueType val = GetValueString().GetHashCode();
			return val;
		}

		/// <summary>
		/// Null data gives String.Empty. Otherwise the bytes are Base64-encoded, with every three
		/// bytes becoming four characters.
		/// </summary>
		public virtual System.String GetValueString() {
			System.String  val = null;

			val = String.Empty;

			if(null != _arrRawData) {
				val = System.Convert.ToBase64String(_arrRawData);
			}
			return val;
		}

		public virtual System.Byte[] GetValue() {
			System.Byte[]  val = null;

			val = null;

			if(null != _arrRawData) {
				val = _arrRawData.Clone() as System.Byte[];
			}
			return val;
		}
		
		/// <summary>
		/// Null data counts as length 0.
		/// </summary>
		public virtual System.Int32 GetLength() {
			System.Int32 val = 0;

			if(null != _arrRawData) {
				val = _arrRawData.Length;
			}
			return val;
		}

		private System.Byte[] _arrRawData;
	}

	// Value object for AttributeState = chart_type
	public class CAttrValueChartType : Types.IAttrValueChartType {
		public CAttrValueChartType(Types.eChartType chartType) {
			_ChartType = chartType;
		}

		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = (System.ValueType)_ChartType;
			return val;
		}

		public virtual System.String GetValueString() {
			System.String  val = _ChartType.ToString();
			return val;
		}

		public virtual Types.eChartType GetValue() {
			Types.eChartType	val = _ChartType;
			return val;
		}

		private Types.eChartType _ChartType;
	}

	// Value object for AttributeState = grid_vectors
	public class CAttrValueGridVectors : Types.IAttrValueGridVectors {
		/// <summary>
		/// The two ArrayLists grow in step through AddItem, so description n belongs to vector n.
		/// The count is taken from the vector list.
		/// </summary>
		public CAttrValueGridVectors() {
			_Vectors = new System.Collections.ArrayList();
			_VectorDescriptions = new System.Collections.ArrayList();
		}

		public void AddItem(Types.IAttrValueReference vectorDescr, Types.IAttrValueSingleValueList vectorItems) {
			_VectorDescriptions.Add(vectorDescr);
			_Vectors.Add(vectorItems);
		}

		/// <summary>
		/// ItemNo indexes the list directly, and an item number at or above the count throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public virtual Types.IAttrValueReference GetVectorDescription(System.UInt16 ItemNo) {
			Types.IAttrValueReference pRef = null;
			pRef = _VectorDescriptions[ItemNo] as Types.IAttrValueReference;
			Types.IAttrValueReference pRet = pRef;
			return pRet;
		}

		public virtual Types.IAttrValueSingleValueList GetVector(System.UInt16 ItemNo) {
			Types.IAttrValueSingleValueList pSVL= null;
			pSVL = _Vectors[ItemNo] as Types.IAttrValueSingleValueList;
			Types.IAttrValueSingleValueList pRet = pSVL;
			return pRet;
		}

		/// <summary>
		/// Every vector is reported visible, whatever the arguments.
		/// </summary>
		public virtual Types.tListItemFlags GetItem_Flags(System.UInt16 ItemNo,	DeviceDriverAccess.IDeviceDriver me, Types.eOnOfflineIdx Status) {
			Types.tListItemFlags	rslt = Types.tListItemFlags.cVisible;
			return rslt;
		}

		public virtual System.UInt16 GetItemCount() {
			System.UInt16 nCount = (System.UInt16)_Vectors.Count;
			return nCount;
		}

		private System.Collections.ArrayList _VectorDescriptions;
		private System.Collections.ArrayList _Vectors;
	}

	// Value object for AttributeState = line_type
	public class CAttrValueLineType : Types.IAttrValueLineType {
		/// <summary>
		/// No constructor sets the fields, so each instance reports the zero value of eLineType and
		/// a data line type qualifier of 0.
		/// </summary>
		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = (System.ValueType)_LineType;
			return val;
		}

		public virtual System.String GetValueString() {
			System.String  val = _LineType.ToString();
			return val;
		}

		public virtual Types.eLineType GetValue() {
			Types.eLineType	val = _LineType;
			return val;
		}

		public virtual System.Int32 GetDataLineTypeQualifier() {
			System.Int32 val = _DataLineTypeQualifier;
			return val;
		}

		private Types.eLineType _LineType;
		private System.Int32	_DataLineTypeQualifier;
	}

	// Value object for AttributeState = named_members
	public class CAttrValueNamedMembers : CAttrValueReferenceListItems
											, Types.IAttrValueNamedMembers {
		/// <summary>
		/// The base constructor runs first and creates the reference list. The identifiers are kept
		/// in a parallel list.
		/// </summary>
		public CAttrValueNamedMembers() {
			_Identifiers = new System.Collections.ArrayList();
		}

		/// <summary>
		/// The identifier is appended before the reference, so both lists grow by one per call and
		/// index n pairs identifier n with reference n. The one-argument call binds to the
		/// protected base AddItem.
		/// </summary>
		public void AddItem(System.String identifier, CAttrValueReference item) {
			_Identifiers.Add(identifier);
			AddItem(item);

		}

		/// <summary>
		/// Forwards to GetItemAttribute_Identifier, so both methods return the same string.
		/// </summary>
		[Obsolete("This function is obsolete, please use the 'GetItemAttribute_Identifier' function instead.")]
		public virtual System.String GetItemAttribute_Qualifier(System.UInt16 ItemNo) {
			System.String sDepInfo = GetItemAttribute_Identifier(ItemNo);
			return sDepInfo;
		}

		public virtual System.String GetItemAttribute_Identifier(System.UInt16 ItemNo) {
			System.String pRef = null;
			pRef = _Identifiers[ItemNo] as System.String;
			System.String pRet = pRef;
			return pRet;
		}

		/// <summary>
		/// Members carry no label or help attribute; both getters return 0 for any index.
		/// </summary>
		public virtual System.Int32 GetItemAttribute_Label(System.UInt16 ItemNo) {
			System.Int32 iLabel = 0;
			return iLabel;
		}

		public virtual System.Int32 GetItemAttribute_Help(System.UInt16 ItemNo) {
			System.Int32 iHelp = 0;
			return iHelp;
		}

		private System.Collections.ArrayList _Identifiers;
	}

	// Value object for AttributeState = named_size
	public class CAttrValueNamedSize : Types.IAttrValueNamedSize {
		/// <summary>
		/// No constructor sets _NamedSize, so each instance reports the zero value of eNamedSize.
		/// </summary>
		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = (System.ValueType)_NamedSize;
			return val;
		}

		public virtual System.String GetValueString() {
			System.String  val = _NamedSize.ToString();
			return val;
		}

		public virtual Types.eNamedSize GetValue() {
			Types.eNamedSize	val = _NamedSize;
			return val;
		}

		private Types.eNamedSize _NamedSize;
	}

	// Value object for AttributeState = orientation
	public class CAttrValueOrientation : Types.IAttrValueOrientation {
		/// <summary>
		/// Stores the orientation unchanged; the getters box it, name it or return it as is.
		/// </summary>
		public CAttrValueOrientation(Types.eOrientation orientation) {
			_Orientation = orientation;
		}

		public virtual System.ValueType GetValueAnyType() {
			System.ValueType val = (System.ValueType)_Orientation;
			return val;
		}

		public virtual System.String GetValueString() {
			System.String  val = _Orientation.ToString();
			return val;
		}

		public virtual Types.eOrientation GetValue() {
			Types.eOrientation	val = _Orientation;
			return val;
		}

		private Types.eOrientation _Orientation;
	}
} // namespace DeviceDriver
