/*
 * Holds a list of value ranges for one online/offline selector. Each item pairs the record ids of
 * a lower-limit TLO and an upper-limit TLO with its list-item flags. One constructor copies every
 * item from another IAttrValueRange through the device driver. The other constructor takes
 * ready-made arrays, which is how DeserializeRange builds its result. SerializeRange and
 * DeserializeRange use one flat layout: selector, count, then min id, max id and flags for each
 * item. The two methods must be changed together.
 */
using System;
using System.Collections.Generic;

using DeviceDriverAccess;
using Types;

namespace TcpCommunication.Attributes
{
    [Serializable]
    public class CAttrValueRange : CAttributeValueBase, IAttrValueRange
    {
        private UInt16 _itemCount;                // number of list items (length of lists)
        private eOnOfflineIdx _onOffline;       // Online/Offline/Editvalue selector
        private int[] _minimumAttributeId;     // List of TLO (record) ids of the TLOs that mark the lower limit
        private int[] _maximumAttributeId;     // List of TLO (record) ids of the TLOs that mark the upper limit
        private tListItemFlags[] _itemFlags;      // flags of those lists.

        public CAttrValueRange(IAttrValueRange range, IDeviceDriver deviceDriver, eOnOfflineIdx onOffline)
        {
            _onOffline = onOffline;
            _itemCount = range.GetItemCount();
            _minimumAttributeId = new int[_itemCount];
            _maximumAttributeId = new int[_itemCount];
            _itemFlags = new tListItemFlags[_itemCount];
            for (ushort i = 0; i < _itemCount; i++)
            {
                _minimumAttributeId[i] = range.GetMinimumAttributeId(i);
                _maximumAttributeId[i] = range.GetMaximumAttributeId(i);
                // Flags are read from the source through the driver for the given selector, so the
                // stored flags are a snapshot taken at construction.
                _itemFlags[i] = range.GetItem_Flags(i, deviceDriver, onOffline);
            }
        }

        /// <summary>
        /// Stores the arrays as given, without copying them. The count comes from
        /// minimumAttributeId, so maximumAttributeId and itemFlags must hold at least that many
        /// entries, because SerializeRange and the getters index all three.
        /// </summary>
        public CAttrValueRange(eOnOfflineIdx onOffline, int[] minimumAttributeId, int[] maximumAttributeId, tListItemFlags[] itemFlags)
        {
            _itemCount = (UInt16)minimumAttributeId.Length;
            _onOffline = onOffline;
            _minimumAttributeId = minimumAttributeId;
            _maximumAttributeId = maximumAttributeId;
            _itemFlags = itemFlags;
        }

        public byte[] SerializeRange()
        {
            // There is one slot for the selector, one for the count and three for each item. With
            // 2 items that is 2 + 6 = 8 slots, and pos ends at exactly 8.
            byte[][] raw = new byte[2 + (_itemCount * 3)][];

            int pos = 0;
            raw[pos++] = BaseConverter.SerializeInt8((sbyte)_onOffline);
            raw[pos++] = BaseConverter.SerializeUInt16(_itemCount);
            for (ushort idx = 0; idx < _itemCount; idx++)
            {
                raw[pos++] = BaseConverter.SerializeInt32(_minimumAttributeId[idx]);
                raw[pos++] = BaseConverter.SerializeInt32(_maximumAttributeId[idx]);
                // Flags are written as a full 32-bit field.
                raw[pos++] = BaseConverter.SerializeInt32((int)_itemFlags[idx]);
            }

            return BaseConverter.MergeByteArrays(raw);
        }

        /// <summary>
        /// Reads the fields in the order SerializeRange wrote them and moves position past the
        /// whole record, so the caller can go on reading the next data in the same buffer.
        /// </summary>
        public static CAttrValueRange DeserializeRange(byte[] raw, ref int position)
        {
            eOnOfflineIdx onOffline = (eOnOfflineIdx)BaseConverter.DeserializeInt8(raw, ref position);
            ushort itemCount = BaseConverter.DeserializeUInt16(raw, ref position);
            int[] minimumAttributeId = new int[itemCount];
            int[] maximumAttributeId = new int[itemCount];
            tListItemFlags[] itemFlags = new tListItemFlags[itemCount];
            for (int idx = 0; idx < itemCount; idx++)
            {
                minimumAttributeId[idx] = BaseConverter.DeserializeInt32(raw, ref position);
                maximumAttributeId[idx] = BaseConverter.DeserializeInt32(raw, ref position);
                // Reads the 32-bit flags field as unsigned, matching the bits written by SerializeRange.
                itemFlags[idx] = (tListItemFlags)BaseConverter.DeserializeUInt32(raw, ref position);
            }

            return new CAttrValueRange(onOffline, minimumAttributeId, maximumAttributeId, itemFlags);
        }

        public int GetMinimumAttributeId(ushort ItemNo)
        {
            return _minimumAttributeId[ItemNo];
        }

        public int GetMaximumAttributeId(ushort ItemNo)
        {
            return _maximumAttributeId[ItemNo];
        }

        public IAttrValueSingleValueBase GetItem_Value(ushort ItemNo)
        {
            return (null);
        }

        public ushort GetItemCount()
        {
            return _itemCount;
        }

        public tListItemFlags GetItem_Flags(ushort ItemNo, IDeviceDriver me, eOnOfflineIdx Status)
        {
            // Returns the flags captured when the object was built; the driver and status
            // arguments are not used.
            return _itemFlags[ItemNo];
        }
    }
}
