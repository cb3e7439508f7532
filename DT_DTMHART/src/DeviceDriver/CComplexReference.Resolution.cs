namespace DeviceDriver
{
    public partial class CComplexReference
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="strTLOName">The reference string, e.g. line1[1].bmax</param>
        /// <param name="pDataset">The dataset hosting this reference</param>
        public CComplexReference(string strTLOName, CDataset pDataset) : base(strTLOName, pDataset)
        {
        }

        /// <summary>
        /// Resolves the reference string to the final item of both devices. A plain item name
        /// resolves; members and elements do not (the descriptions have no arrays, and a member of
        /// a collection is looked up as the item it refers to, see CDataset.GetTLOId).
        /// </summary>
        /// <returns>True if the reference resolves</returns>
        public unsafe bool Recalculate()
        {
            string strRemaining = _strFullString;
            string strItemName = null;
            uint uiItemIndex = 0;

            GetNextToken(ref strRemaining, ref strItemName, &uiItemIndex);
            _pFinalObjectOnline = null;
            _pFinalObjectOffline = null;
            if ((strRemaining.Length == 0) && (uiItemIndex == 0))
            {
                _strCurrentNavigation = strItemName;
                _pFinalObjectOnline = _pOnlineDev->GetItemByName(strItemName);
                _pFinalObjectOffline = _pOfflineDev->GetItemByName(strItemName);
                AddObjectToObservedList(_pFinalObjectOffline);
            }
            return (_pFinalObjectOnline != null);
        }
    }
}
