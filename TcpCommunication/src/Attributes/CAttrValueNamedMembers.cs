/*
 * Copies a list of named members into parallel arrays and moves them through a flat byte format.
 * Each member has a referenced object's id, name and kind, its flags, and its own identifier,
 * label and help. The live constructor reads every item from a source IAttrValueNamedMembers.
 * SerializeValueNamedMembers writes the on/offline index, then the count, then seven fields per
 * item. DeserializeValueNamedMembers reads the same order back, advancing a shared position, and
 * hands the arrays to the array constructor. The getters return stored entries, and the qualifier
 * getter and the identifier getter read the same array.
 */
using System;
using Types;
using DeviceDriverAccess;
using SDKTYPELIBLib;
#region Use namepsaces












#endregion
namespace TcpCommunication.Attributes
{
    [Serializable]
    public class CAttrValueNamedMembers : CAttributeValueBase, 
                 IAttrValueNamedMembers
    {
        /// <summary>
        /// Item count; all seven per-item arrays are read up to this bound.
        /// </summary>
        private UInt16 _itemCount;
        private eOnOfflineIdx _onOffline;
        private tListItemFlags[] _itemFlags;
        private Int16[] _TLOid = null;
        private string[] _TLOName = null;
        private eTLOKind[] _TLOKind = null;
        private string[] _ItemAttributeIdentifier = null;
        private Int32[] _ItemAttributeLabel = null;
        private Int32[] _ItemAttributeHelp = null;

        /// <summary>
        /// The driver and on/offline index are needed only for each item's flags; everything else
        /// comes straight from the source.
        /// </summary>
        public CAttrValueNamedMembers(IAttrValueNamedMembers valueList, IDeviceDriver deviceDriver, eOnOfflineIdx onOffline)
        {
            _itemCount = valueList.GetItemCount();
            _onOffline = onOffline;
            _TLOid = new Int16[_itemCount];
            _TLOName = new string[_itemCount];
            _TLOKind = new eTLOKind[_itemCount];
            _itemFlags = new tListItemFlags[_itemCount];

            _ItemAttributeIdentifier = new string[_itemCount];
            _ItemAttributeLabel = new Int32[_itemCount];
            _ItemAttributeHelp = new Int32[_itemCount];

            for (UInt16 ItemNo = 0; ItemNo < _itemCount; ItemNo++)
            {
                _itemFlags[ItemNo] = valueList.GetItem_Flags(ItemNo, deviceDriver, onOffline);

                _TLOid[ItemNo] = valueList.GetItemAttribute_TLOId(ItemNo);
                _TLOName[ItemNo] = valueList.GetItemAttribute_Name(ItemNo);
                _TLOKind[ItemNo] = valueList.GetItemAttribute_Kind(ItemNo);

                _ItemAttributeIdentifier[ItemNo] = valueList.GetItemAttribute_Identifier(ItemNo);
                _ItemAttributeLabel[ItemNo] = valueList.GetItemAttribute_Label(ItemNo);
                _ItemAttributeHelp[ItemNo] = valueList.GetItemAttribute_Help(ItemNo);
            }
        }

        /// <summary>
        /// The arrays are kept, not copied; tloIds.Length sets the count, so the other six arrays
        /// must be at least as long.
        /// </summary>
        public CAttrValueNamedMembers(eOnOfflineIdx onOffline,
                                    Int16[] tloIds,
                                    string[] names,
                                    eTLOKind[] tloKinds,
                                    tListItemFlags[] listItemFlags,
                                    string[] memberIds,
                                    Int32[] memberLabels,
                                    Int32[] memberHelps)
        {
                // Only the low 16 bits survive the cast, so 65536 ids would give a count of 0.
                _itemCount = (UInt16)tloIds.Length;
                _onOffline = onOffline;
                _TLOid = tloIds;
                _TLOName = names;
                _TLOKind = tloKinds;
                _itemFlags = listItemFlags;

                _ItemAttributeIdentifier = memberIds;
                _ItemAttributeLabel = memberLabels;
                _ItemAttributeHelp = memberHelps;
        }

        public Byte[] SerializeValueNamedMembers()
        {
            // Two header slots, then seven slots per item: four items need 2 + 4 * 7 = 30 slots.
            Byte[][] rawByteArray = new Byte[2 + _itemCount * 7][];
            Int32 pos = 0;

            rawByteArray[pos++] = BaseConverter.SerializeInt8((SByte)_onOffline);
            rawByteArray[pos++] = BaseConverter.SerializeUInt16(_itemCount);

            for (UInt16 ii = 0; ii < _itemCount; ii++)
            {
                rawByteArray[pos++] = BaseConverter.SerializeInt16(_TLOid[ii]);
                // Names go through SerializeString here and come back through DeserializeString at
                // the same point in the item.
                rawByteArray[pos++] = BaseConverter.SerializeString(_TLOName[ii]);    
                rawByteArray[pos++] = BaseConverter.SerializeInt8((SByte)_TLOKind[ii]);
                // Flags are written as their full four-byte value.
                rawByteArray[pos++] = BaseConverter.SerializeInt32((Int32)_itemFlags[ii]);

                rawByteArray[pos++] = BaseConverter.SerializeString(_ItemAttributeIdentifier[ii]);
                rawByteArray[pos++] = BaseConverter.SerializeInt32(_ItemAttributeLabel[ii]);    
                rawByteArray[pos++] = BaseConverter.SerializeInt32(_ItemAttributeHelp[ii]);
            }
            return BaseConverter.MergeByteArrays(rawByteArray);
        }

        /// <summary>
        /// Reads one list starting at position and leaves position just past it, so reads of
        /// consecutive values can share the same counter.
        /// </summary>
        public static CAttrValueNamedMembers
            DeserializeValueNamedMembers(Byte[] raw, ref Int32 position)
        {
            eOnOfflineIdx onOffline = (eOnOfflineIdx)(BaseConverter.DeserializeInt8(raw, ref position));

            UInt16 itemCount = BaseConverter.DeserializeUInt16(raw, ref position);

            Int16[] tloIds = new Int16[itemCount];
            string[] names = new string[itemCount];
            eTLOKind[] tloKinds = new eTLOKind[itemCount];
            tListItemFlags[] itemFlags = new tListItemFlags[itemCount];

            string[] memberIds = new string[itemCount];
            Int32[] memberLabels = new Int32[itemCount];
            Int32[] memberHelps = new Int32[itemCount];

            // The order per item must mirror SerializeValueNamedMembers: id, name, kind, flags,
            // identifier, label, help.
            for (Int32 ii = 0; ii < itemCount; ii++)
            {
                tloIds[ii] = BaseConverter.DeserializeInt16(raw, ref position);
                names[ii] = BaseConverter.DeserializeString(raw, ref position);
                tloKinds[ii] = (eTLOKind)BaseConverter.DeserializeUInt8(raw, ref position);
                itemFlags[ii] = (tListItemFlags)BaseConverter.DeserializeUInt32(raw, ref position);

                memberIds[ii] = BaseConverter.DeserializeString(raw, ref position);
                // The UInt32 read is cast to Int32 without overflow checking by default, so
                // 4294967295 comes back as -1.
                memberLabels[ii] = (Int32)BaseConverter.DeserializeUInt32(raw, ref position);
                memberHelps[ii] = (Int32)BaseConverter.DeserializeUInt32(raw, ref position);
            }
            return new CAttrValueNamedMembers(onOffline, 
                                                tloIds, 
                                                names, 
                                                tloKinds, 
                                                itemFlags,
                                                memberIds,
                                                memberLabels,
                                                memberHelps);
        }

        #region IAttrValueNamedMembers Members

        /// <summary>
        /// Returns the same identifier array entry as GetItemAttribute_Identifier.
        /// </summary>
        [Obsolete("This methodis obsolete and will be removed from future Versions. Use 'GetItemAttribute_Identifier' method instead.")]
        public string GetItemAttribute_Qualifier(ushort ItemNo)
        {
            return _ItemAttributeIdentifier[ItemNo];
        }

        public string GetItemAttribute_Identifier(ushort ItemNo)
        {
            return _ItemAttributeIdentifier[ItemNo];
        }

        public int GetItemAttribute_Label(ushort ItemNo)
        {
            return _ItemAttributeLabel[ItemNo];
        }

        public int GetItemAttribute_Help(ushort ItemNo)
        {
            return _ItemAttributeHelp[ItemNo];
        }

        #endregion

        #region IAttrValueReferenceList Members

        public short GetItemAttribute_TLOId(ushort ItemNo)
        {
            return _TLOid[ItemNo];
        }

        public string GetItemAttribute_Name(ushort ItemNo)
        {
            return _TLOName[ItemNo];
        }

        public eTLOKind GetItemAttribute_Kind(ushort ItemNo)
        {
            return _TLOKind[ItemNo];
        }

        #endregion

        #region IAttrValueListValueBase Members

        public UInt16 GetItemCount()
        {
            return _itemCount;
        }

        /// <summary>
        /// Returns the flags captured at construction for the driver and status given then.
        /// </summary>
        public tListItemFlags GetItem_Flags(ushort ItemNo, IDeviceDriver me, eOnOfflineIdx Status)
        {
            return _itemFlags[ItemNo];
        }

        #endregion
    }
}
