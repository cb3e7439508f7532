namespace DeviceDriver
{
	public partial class CUnmanagedItemWrapper
	{
		/// <summary>
		/// The name of the menu entry's item; null without an item.
		/// </summary>
		private unsafe string GetItemName(hCmenuItem* pMenuItem, CDatasetBase pDataset)
		{
			string sItemName = null;
			if (pMenuItem != null && pMenuItem->pItem != null)
			{
				sItemName = new string(Module.GetStringChars(Module.GetItemName(pMenuItem->pItem)));
			}
			return sItemName;
		}

		/// <summary>
		/// The kind of the menu entry's item; NoIconAvailable without an item.
		/// </summary>
		private unsafe Types.eTLOKind GetItemKind(hCmenuItem* pMenuItem)
		{
			Types.eTLOKind eItemKind = Types.eTLOKind.NoIconAvailable;
			if (pMenuItem != null && pMenuItem->pItem != null)
			{
				eItemKind = CDataset.GetTLOKind(pMenuItem->pItem);
			}
			return eItemKind;
		}
	}
}
