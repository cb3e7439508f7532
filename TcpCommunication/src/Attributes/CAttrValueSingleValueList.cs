/*
 * Holds a list of attribute values of any type, each with its list-item flags, together with an
 * online/offline selector. Each item is encoded by the shared CAttributeValueBase.Serialize and
 * decoded by CAttributeValueBase.Deserialize, so the list can contain any value type, including
 * other lists. The waveform classes use this list for their X and Y data.
 */
using System;
using System.Collections.Generic;

using DeviceDriverAccess;
using Types;

namespace TcpCommunication.Attributes
{
    [Serializable]
    public class CAttrValueSingleValueList : CAttributeValueBase, IAttrValueSingleValueList
    {
        private UInt16 _itemCount;
        private eOnOfflineIdx _onOffline;       // Online/Offline/Editvalue selector
        private IAttributeValueBase[] _values;  // List of single values
        private tListItemFlags[] _itemFlags;      // flags of those list


        public CAttrValueSingleValueList(IAttrValueSingleValueList valueList, IDeviceDriver deviceDriver, eOnOfflineIdx onOffline)
        {
            _onOffline = onOffline;
            _itemCount = valueList.GetItemCount();
            _values = new IAttributeValueBase[_itemCount];
            _itemFlags = new tListItemFlags[_itemCount];
            for (ushort i = 0; i < _itemCount; i++)
            {
                // Keeps whatever object the source returns for the item, and reads that item's
                // flags through the driver.
                _values[i] = valueList.GetItem(i);
                _itemFlags[i] = valueList.GetItem_Flags(i, deviceDriver, onOffline);
            }
        }

        public CAttrValueSingleValueList(eOnOfflineIdx onOffline, IAttributeValueBase[] values, tListItemFlags[] itemFlags)
        {
            _onOffline = onOffline;
            _itemCount = (UInt16)values.Length;
            _values = values;
            _itemFlags = itemFlags;
        }


        public byte[] SerializeSingleValueList(IDeviceDriver deviceDriver)
        {
            // Two header slots plus one value slot and one flags slot per item.
            byte[][] raw = new byte[2 + (_itemCount * 2)][];

            int pos = 0;
            raw[pos++] = BaseConverter.SerializeInt8((sbyte)_onOffline);
            raw[pos++] = BaseConverter.SerializeUInt16(_itemCount);
            for (ushort idx = 0; idx < _itemCount; idx++)
            {
                // The list's own selector is passed to every nested value, so all items are
                // serialized for the same online/offline view.
                raw[pos++] = CAttributeValueBase.Serialize(_values[idx], deviceDriver, _onOffline);
                // All 32 bits of the flags are kept.
                raw[pos++] = BaseConverter.SerializeInt32((Int32)_itemFlags[idx]);
            }

            return BaseConverter.MergeByteArrays(raw);
        }

        public static CAttrValueSingleValueList DeserializeSingleValueList(byte[] raw, ref int position)
        {
            eOnOfflineIdx onOffline = (eOnOfflineIdx)BaseConverter.DeserializeInt8(raw, ref position);
            ushort itemCount = BaseConverter.DeserializeUInt16(raw, ref position);
            // The array's runtime element type is CAttributeValueBase, so Deserialize must return
            // a CAttributeValueBase instance. Storing any other IAttributeValueBase in it throws
            // ArrayTypeMismatchException.
            IAttributeValueBase[] values = new CAttributeValueBase[itemCount];
            tListItemFlags[] itemFlags = new tListItemFlags[itemCount];
            for (int idx = 0; idx < itemCount; idx++)
            {
                // Deserialize must consume exactly the bytes that Serialize wrote for this item;
                // otherwise the flags read next come from the wrong offset.
                values[idx] = CAttributeValueBase.Deserialize(raw, ref position);
                itemFlags[idx] = (tListItemFlags)BaseConverter.DeserializeUInt32(raw, ref position);
            }

            return new CAttrValueSingleValueList(onOffline, values, itemFlags);
        }
        #region IAttrValueSingleValueList Members

        public IAttributeValueBase GetItem(ushort ItemNo)
        {
            return _values[ItemNo];
        }
        #endregion

        #region IAttrValueListValueBase Members

        public ushort GetItemCount()
        {
            return _itemCount;
        }

        public tListItemFlags GetItem_Flags(ushort ItemNo, IDeviceDriver me, eOnOfflineIdx Status)
        {
            return _itemFlags[ItemNo];
        }

        #endregion
    }
}
