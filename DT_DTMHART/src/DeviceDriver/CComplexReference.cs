using System;
using System.Collections;
using DeviceDriverAccess;
using System.Runtime.InteropServices;
using CoDIA.Infrastructure.DesignByContract;

namespace DeviceDriver
{
    #region CComplexReference

    /// <summary>
    /// describes a real complex reference
    /// </summary>
    public partial class CComplexReference : CDataStorageReferenceBase
    {
        /// <summary>
        /// Reference to the online device
        /// </summary>
        private unsafe hCddbDevice* _pOnlineDev;
        /// <summary>
        /// Reference to the offline device
        /// </summary>
        private unsafe hCddbDevice* _pOfflineDev;
        /// <summary>
        /// Final item to determine the type of and to access the attribute
        /// </summary>
        private unsafe hCitemBase* _pFinalObjectOnline;
        /// <summary>
        /// Final item to determine the type of and to access the attribute
        /// </summary>
        private unsafe hCitemBase* _pFinalObjectOffline;
        /// <summary>
        /// Final item to determine the type of and to access the attribute
        /// </summary>
        private unsafe hCgroupItemDescriptor* _pFinalGroupObject;
        /// <summary>
        /// The entire sting to identify the TLO e.g. line1[1].bmax
        /// </summary>
        private string _strFullString;
        /// <summary>
        /// The current position while navigating through the CComplexReference string
        /// </summary>
        private string _strCurrentNavigation;
        /// <summary>
        /// Holds the single bit mask for CComplexReference objects which describe a referenced bit.
        /// </summary>
        private uint _SingleBitMask;
        /// <summary>
        /// Holds all storage objects that this CComplexReference instance refers to.
        /// </summary>
        private ArrayList _alComplexReferences;
        /// <summary>
        /// To avoid double calling the dispose function
        /// </summary>
        private int _iExecutedDispose;
        /// <summary>
        /// Initializes the CComplexReference instance with the necessary data.
        /// </summary>
        /// <param name="pOnlineDev">Device of the online mode</param>
        /// <param name="pOfflineDev">Device of the offline mode</param>
        /// <param name="strTLOName">TLoname to identify the TLO inside of the devices</param>
        /// <returns>Indicates wether the initialization could be done successfully</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Initialize(hCddbDevice* pOnlineDev, hCddbDevice* pOfflineDev, string strTLOName)
        {
            // Both device pointers are stored before Recalculate runs, since resolution needs
            // them.
            this._pOnlineDev = pOnlineDev;
            this._pOfflineDev = pOfflineDev;

            this._strFullString = strTLOName;
            // The result of resolving _strFullString becomes the return value of Initialize.
            bool bSuccess = Recalculate();

            return bSuccess;
        }

        /// <summary>
        /// Gets the item reference that this object has obtained for the given mode.
        /// </summary>
        /// <returns></returns>
        public unsafe hCitemBase* GetFinalObject(Types.eOnOfflineIdx enOnOffline)
        {
            hCitemBase* pItem;
            // Every value other than enOnline selects the offline item.
            if (enOnOffline == Types.eOnOfflineIdx.enOnline)
                pItem = _pFinalObjectOnline;
            else
                pItem = _pFinalObjectOffline;
            return pItem;
        }

        /// <summary>
        /// Returns if the storage object holds a complex reference.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool IsComplex()
        {
            return true;
        }

        /// <summary>
        /// Returns if this complex reference describes a single bit.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool IsSingleBitReference()
        {
            // A mask of 0 means this reference addresses the whole value rather than a single bit.
            return _SingleBitMask != 0 ? true : false;
        }
        /// <summary>
        /// Returns the bit mask of the single bit if the object describes a single bit.
        /// </summary>
        public virtual uint GetSingleBitMask()
        {
            return _SingleBitMask;
        }

        /// <summary>
        /// Extracts of the next token to navigate through a complex item path.<BR/>
        /// The method searches for a point and cuts the string up to it. If none could be
        /// found the whole string is taken.<BR/>
        /// It also checks for the position of a [], the item index, and extracts it.
        /// </summary>
        /// <param name="strFullString"></param>
        /// <param name="strItemName"></param>
        /// <param name="uiItemIndex"></param>
        private unsafe void GetNextToken(ref string strFullString, ref string strItemName, uint* uiItemIndex)
        {
            int iIndexOfToken = 0;
            string strDelimiter = null;

            // Example: "line1[1].bmax" gives item "line1", index 1, and leaves "bmax" for the next
            // call.
            iIndexOfToken = strFullString.IndexOf(".");
            if (iIndexOfToken != -1)
            {
                strItemName = strFullString.Substring(0, iIndexOfToken);
                // A trailing dot such as "a." leaves an empty remainder, so navigation ends.
                if (strFullString.Length > (iIndexOfToken + 1))
                {
                    // Only take what is left of the full user string
                    strFullString = strFullString.Substring(iIndexOfToken + 1);
                }
                else
                {
                    // No more tokens
                    strFullString = string.Empty;
                }
            }
            else
            {
                // Without a dot this is the last token, and the remainder is cleared.
                strItemName = strFullString;
                strFullString = string.Empty;
            }
            // Does the item have an item index
            *uiItemIndex = 0;
            iIndexOfToken = strItemName.IndexOf("[");
            if (iIndexOfToken != -1)
            {
                // Cut the index from the item name
                strDelimiter = strItemName.Substring(iIndexOfToken + 1);
                // The index text runs from the "[" to the first "]".
                strDelimiter = strDelimiter.Substring(0, strDelimiter.IndexOf("]"));
                strItemName = strItemName.Substring(0, iIndexOfToken);
                // Snort the item index
                try
                {
                    *uiItemIndex = Convert.ToUInt32(strDelimiter);
                }
                catch (Exception)
                {
                    // Fail is an empty hook, so a non-numeric index leaves the index at 0 and
                    // parsing continues.
                    CAssertion.Fail("Faild to parse item index of a ComplexReference.");
                }
            }
        }
    }
    #endregion
}
