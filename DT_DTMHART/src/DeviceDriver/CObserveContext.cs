/*
 * Holds the state of one attribute observation: the attribute and its index and kind, the online
 * or offline side, references to the driver, browse module and data storage, the observer
 * callback, sub-nodes, and the last stored attribute value with its parameter flags. Dispose runs
 * Release at most once. IsIdenticalWithStoredOne compares a new value with the stored one. Only
 * menu-item lists are compared by content.
 */
using System;
using System.Globalization;
using System.Threading;

using System.Collections;
namespace DeviceDriver
{
	public partial class CObserveContext
	{
		private int _iExecutedDispose;

		private int _iTLOAttrId;

		private short _shTLOAttributeIdx;

		private Types.eTLOKind _enTLOKind;

		private Types.eOnOfflineIdx _enOnOffline;

		private CDeviceDriver _pDeviceDriver;

		private CBrowseModule _pBrowseModule;

		private CDataStorage _pDataStorage;

		private Types.tObserverCallBack _pObserverCallback;

		private ArrayList _alSubNodes;

		private Types.IAttributeValueBase _pAttributeValueBase;

		private Types.tParamFlags _enParamFlags;

		public void Dispose()
		{
            // CompareExchange lets only the first Dispose call, even among concurrent callers,
            // reach Release. Finalization is suppressed only when Release(true) returns true.
            if (Interlocked.CompareExchange(ref _iExecutedDispose, 1, 0) == 0 && Release(true))
			{
				GC.SuppressFinalize(this);
			}
		}

		public int GetTLOAttrId()
		{
			return _iTLOAttrId;
		}

		public Types.tObserverCallBack GetObserverCallback()
		{
			return _pObserverCallback;
		}

		public ArrayList GetSubNodeList()
		{
			return _alSubNodes;
		}

		public CDataStorage GetDataStorage()
		{
			return _pDataStorage;
		}

		public Types.IAttributeValueBase GetAttributeValueBase()
		{
			return _pAttributeValueBase;
		}

		public void SetAttributeValueBase(Types.IAttributeValueBase pAttributeValueBase, Types.tParamFlags enParamFlags)
		{
			_pAttributeValueBase = pAttributeValueBase;
			_enParamFlags = enParamFlags;
		}

		/// <summary>
		/// Two nulls are identical, and one null is different. A menu-item list against a non-menu
		/// value is different. Two non-null values that are both not menu-item lists count as
		/// identical without their content being checked. Example: stored items "Temp","Unit"
		/// against new items "TEMP","Unit" with equal kinds and qualifiers gives true.
		/// </summary>
		public bool IsIdenticalWithStoredOne(Types.IAttributeValueBase pAttributeValueBase)
		{
			bool flag = true;
			if (_pAttributeValueBase == null && pAttributeValueBase == null)
			{
				return flag;
			}
			if ((_pAttributeValueBase != null && pAttributeValueBase == null) || (_pAttributeValueBase == null && pAttributeValueBase != null))
			{
				flag = false;
				return flag;
			}
			// True when exactly one side is a menu-item list.
			if ((_pAttributeValueBase is Types.IAttrValueMenuItems && !(pAttributeValueBase is Types.IAttrValueMenuItems)) || (!(_pAttributeValueBase is Types.IAttrValueMenuItems) && pAttributeValueBase is Types.IAttrValueMenuItems))
			{
				flag = false;
			}
			else if (_pAttributeValueBase is Types.IAttrValueMenuItems || pAttributeValueBase is Types.IAttrValueMenuItems)
			{
				// Here both sides are menu-item lists, so neither cast yields null.
				Types.IAttrValueMenuItems attrValueMenuItems = _pAttributeValueBase as Types.IAttrValueMenuItems;
				Types.IAttrValueMenuItems attrValueMenuItems2 = pAttributeValueBase as Types.IAttrValueMenuItems;
				if (attrValueMenuItems.GetItemCount() != attrValueMenuItems2.GetItemCount())
				{
					flag = false;
				}
				else
				{
					// Items are compared in order. The names are compared case-insensitively with
					// invariant culture, and the loop stops at the first mismatch.
					for (int i = 0; i < attrValueMenuItems.GetItemCount(); i++)
					{
						if (string.Compare(attrValueMenuItems.GetItemAttribute_Name((ushort)i), attrValueMenuItems2.GetItemAttribute_Name((ushort)i), true, CultureInfo.InvariantCulture) != 0)
						{
							flag = false;
							break;
						}
						if (attrValueMenuItems.GetItemAttribute_Kind((ushort)i) != attrValueMenuItems2.GetItemAttribute_Kind((ushort)i))
						{
							flag = false;
							break;
						}
						if (attrValueMenuItems.GetItemAttribute_Qualifier((ushort)i) != attrValueMenuItems2.GetItemAttribute_Qualifier((ushort)i))
						{
							flag = false;
							break;
						}
					}
				}
			}
			return flag;
		}

		public Types.tParamFlags GetParamFlags()
		{
			return _enParamFlags;
		}

		public Types.eTLOKind GetTLOKind()
		{
			return _enTLOKind;
		}

		public short GetTLOAttributeIdx()
		{
			return _shTLOAttributeIdx;
		}
	}
}
