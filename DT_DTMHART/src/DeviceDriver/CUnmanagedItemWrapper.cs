/*
 * Wraps a native menu item. The constructor copies the item's name, kind and display qualifiers
 * into managed fields, so the getters never touch native memory again. Only the raw item pointer
 * is kept for later use through GetItem.
 */
using DeviceDriverAccess;

namespace DeviceDriver
{
	public partial class CUnmanagedItemWrapper
	{
		private unsafe hCitemBase* m_pItem;

		private string m_sItemName;

		private Types.eTLOKind m_eItemKind;

		private Types.eMenuItemQualifier m_eItemQualifier;

		public string GetItemName()
		{
			return m_sItemName;
		}

		public Types.eTLOKind GetItemKind()
		{
			return m_eItemKind;
		}

		public Types.eMenuItemQualifier GetItemQualifier()
		{
			return m_eItemQualifier;
		}

		/// <summary>
		/// Translates the native qualifier bit mask into eMenuItemQualifier flags. Bits 1, 2, 4, 8
		/// and 0x20 each add their flag. Bit 0x10 works the other way round: when it is absent,
		/// No_Summary is added. Example: 0x03 gives Display, Edit and No_Summary. A null menu item
		/// or null inner item gives 0.
		/// </summary>
		private unsafe Types.eMenuItemQualifier GetItemQualifier(hCmenuItem* pMenuItem)
		{
			Types.eMenuItemQualifier eMenuItemQualifier = 0;
			if (pMenuItem != null && pMenuItem->pItem != null)
			{
				uint attrScope = pMenuItem->GetQualifier()->GetValue();
				if ((attrScope & 1) != 0)
				{
					eMenuItemQualifier |= Types.eMenuItemQualifier.MENU_ITEM_Display;
				}
				if ((attrScope & 2) != 0)
				{
					eMenuItemQualifier |= Types.eMenuItemQualifier.MENU_ITEM_Edit;
				}
				if ((attrScope & 8) != 0)
				{
					eMenuItemQualifier |= Types.eMenuItemQualifier.MENU_ITEM_Graph_Axis;
				}
				if ((attrScope & 0x20) != 0)
				{
					eMenuItemQualifier |= Types.eMenuItemQualifier.MENU_ITEM_ReadOnly;
				}
				if ((attrScope & 0x4) != 0)
				{
					eMenuItemQualifier |= Types.eMenuItemQualifier.MENU_ITEM_Auto_Display;
				}
				if ((attrScope & 0x10) == 0)
				{
					eMenuItemQualifier |= Types.eMenuItemQualifier.MENU_ITEM_No_Summary;
				}
			}
			return eMenuItemQualifier;
		}

		public unsafe CUnmanagedItemWrapper(hCmenuItem* pMenuItem, CDatasetBase pDataset)
		{
			// m_pItem stays null when pMenuItem is null. The helper calls below still receive that
			// null pointer.
			m_pItem = null;
			if (pMenuItem != null)
			{
				m_pItem = pMenuItem->pItem;
			}
			m_sItemName = GetItemName(pMenuItem, pDataset);
			m_eItemKind = GetItemKind(pMenuItem);
			m_eItemQualifier = GetItemQualifier(pMenuItem);
		}

		public unsafe hCitemBase* GetItem()
		{
			return m_pItem;
		}
	}
}
