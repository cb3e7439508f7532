/*
 * Holds a list of TLO references for one online/offline selector; each item has an id, a name, a
 * kind and list-item flags. The first constructor copies each item from another list through the
 * device driver. The second takes four parallel arrays, which is how the deserializer builds its
 * result. SerializeValueReferenceList and DeserializeValueReferenceList share a layout of
 * selector, count, then id, name, kind and flags per item, and must be kept in step.
 */
using System;

using DeviceDriverAccess;
using Types;

namespace TcpCommunication.Attributes
{
    [Serializable]
    public class CAttrValueReferenceList : CAttributeValueBase, IAttrValueReferenceList
    {
        private UInt16 _itemCount;
        private eOnOfflineIdx _onOffline;
        private tListItemFlags[] _itemFlags;
        private short[] _TLOid;      // offline unique TLO identifier
        private string[] _TLOName;
        private eTLOKind[] _TLOKind;

        public CAttrValueReferenceList(IAttrValueReferenceList valueList, IDeviceDriver deviceDriver, eOnOfflineIdx onOffline)
        {
            _itemCount = valueList.GetItemCount();
            _onOffline = onOffline;
            _TLOid = new short[_itemCount];
            _TLOName = new string[_itemCount];
            _TLOKind = new eTLOKind[_itemCount];
            _itemFlags = new tListItemFlags[_itemCount];
            // The four arrays are parallel: index i in each of them describes the same list item.
            for (ushort i = 0; i < _itemCount; i++)
            {
                _itemFlags[i] = valueList.GetItem_Flags(i, deviceDriver, onOffline);
                _TLOid[i] = valueList.GetItemAttribute_TLOId(i);
                _TLOName[i] = valueList.GetItemAttribute_Name(i);
                _TLOKind[i] = valueList.GetItemAttribute_Kind(i);
            }
        }

        /// <summary>
        /// The arrays are stored, not copied. The count is taken from tloIds, so names, tloKinds
        /// and listItemFlags need at least as many entries.
        /// </summary>
        public CAttrValueReferenceList(eOnOfflineIdx onOffline, short[] tloIds, string[] names, eTLOKind[] tloKinds, tListItemFlags[] listItemFlags)
        {
            _itemCount = (UInt16)tloIds.Length;
            _onOffline = onOffline;
            _TLOid = tloIds;
            _TLOName = names;
            _TLOKind = tloKinds;
            _itemFlags = listItemFlags;
        }


        public byte[] SerializeValueReferenceList()
        {
            // Two header slots plus four slots per item: three items give 2 + 12 = 14 slots.
            byte[][] raw = new byte[2 + (_itemCount * 4)][];

            int pos = 0;
            raw[pos++] = BaseConverter.SerializeInt8((sbyte)_onOffline);
            raw[pos++] = BaseConverter.SerializeUInt16(_itemCount);
            for (ushort idx = 0; idx < _itemCount; idx++)
            {
                raw[pos++] = BaseConverter.SerializeInt16(_TLOid[idx]);
                raw[pos++] = BaseConverter.SerializeString(_TLOName[idx]);
                // The kind is written as a signed byte and read back through DeserializeUInt8, so
                // the same eight bits are cast to eTLOKind on both sides.
                raw[pos++] = BaseConverter.SerializeInt8((sbyte)_TLOKind[idx]);
                // Flags are written as 32 bits.
                raw[pos++] = BaseConverter.SerializeInt32((int)_itemFlags[idx]);
            }

            return BaseConverter.MergeByteArrays(raw);
        }

        /// <summary>
        /// Moves position past the whole list, so any data that follows in the buffer can be read
        /// next.
        /// </summary>
        public static CAttrValueReferenceList DeserializeValueReferenceList(byte[] raw, ref int position)
        {
            eOnOfflineIdx onOffline = (eOnOfflineIdx)BaseConverter.DeserializeInt8(raw, ref position);
            ushort itemCount = BaseConverter.DeserializeUInt16(raw, ref position);
            short[] tloIds = new short[itemCount];
            string[] names = new string[itemCount];
            eTLOKind[] tloKinds = new eTLOKind[itemCount];
            tListItemFlags[] itemFlags = new tListItemFlags[itemCount];
            for (int idx = 0; idx < itemCount; idx++)
            {
                tloIds[idx] = BaseConverter.DeserializeInt16(raw, ref position);
                names[idx] = BaseConverter.DeserializeString(raw, ref position);
                tloKinds[idx] = (eTLOKind)BaseConverter.DeserializeUInt8(raw, ref position);
                // Flags are read back as the 32 bits that were written.
                itemFlags[idx] = (tListItemFlags)BaseConverter.DeserializeUInt32(raw, ref position);
            }

            return new CAttrValueReferenceList(onOffline, tloIds, names, tloKinds, itemFlags);
        }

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

        public ushort GetItemCount()
        {
            return _itemCount;
        }

        public tListItemFlags GetItem_Flags(ushort ItemNo, IDeviceDriver me, eOnOfflineIdx Status)
        {
            // Returns the flags stored at construction; the driver and status arguments are not
            // used.
            return _itemFlags[ItemNo];
        }

        #endregion
    }
}
