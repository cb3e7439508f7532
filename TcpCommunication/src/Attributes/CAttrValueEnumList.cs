/*
 * Copies an enumeration list item by item into parallel arrays and moves it through a flat byte
 * format. The first constructor reads each item's label, help, value and flags from a live
 * IAttrValueEnumList. SerializeEnumList writes the on/offline index, then the count, then each
 * item's fields. DeserializeEnumList reads them back in the same order, advancing a shared
 * position, and hands the arrays to the second constructor. After that, the getters answer from
 * the stored arrays alone.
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
    public class CAttrValueEnumList : CAttributeValueBase,
                 IAttrValueEnumList
    {
        /// <summary>
        /// Number of items; every per-item array is indexed from 0 up to this value minus one.
        /// </summary>
        private UInt16 _itemCount;
        private eOnOfflineIdx _onOffline;
        private Int32[] _label = null;
        private Int32[] _help = null;
        private UInt64[] _value = null;
        private tListItemFlags[] _itemFlags;

        /// <summary>
        /// Asks the source for each item once, so later reads need neither the source nor the
        /// driver.
        /// </summary>
        public CAttrValueEnumList(IAttrValueEnumList enumList, IDeviceDriver deviceDriver, eOnOfflineIdx onOffline)
        {
            _onOffline = onOffline;
            _itemCount = enumList.GetItemCount();

            _label = new Int32[_itemCount];
            _help = new Int32[_itemCount];
            _value = new UInt64[_itemCount];
            _itemFlags = new tListItemFlags[_itemCount];

            for (UInt16 ItemNo = 0; ItemNo < _itemCount; ItemNo++)
            {
                _label[ItemNo] = enumList.GetItem_Label(ItemNo);    
                _help[ItemNo] = enumList.GetItem_Help(ItemNo);
                _value[ItemNo] = enumList.GetItem_Value(ItemNo);
                // Flags depend on the driver and the on/offline index, which is why both are
                // passed on here.
                _itemFlags[ItemNo] = enumList.GetItem_Flags(ItemNo, deviceDriver, onOffline);
            }
        }

        /// <summary>
        /// Takes the arrays as given, without copying them; the item count comes from labels, so
        /// all four arrays must be at least that long.
        /// </summary>
        public CAttrValueEnumList(eOnOfflineIdx onOffline,
                                    Int32[] labels,
                                    Int32[] helps,
                                    UInt64[] values,
                                    tListItemFlags[] listItemFlags)
        {
                // The cast to UInt16 keeps only the low 16 bits, so a list of 65536 labels would
                // count as zero items.
                _itemCount = (UInt16)labels.Length;
                _onOffline = onOffline;

                _label = labels;
                _help = helps;
                _value = values;
                _itemFlags = listItemFlags;
        }

        public Byte[] SerializeEnumList()
        {
            // Two header slots plus four per item: three items need 2 + 3 * 4 = 14 slots, which
            // pos fills exactly.
            Byte[][] rawByteArray = new Byte[2 + _itemCount * 4][];
            Int32 pos = 0;

            rawByteArray[pos++] = BaseConverter.SerializeInt8((SByte)_onOffline);
            rawByteArray[pos++] = BaseConverter.SerializeUInt16(_itemCount);

            for (UInt16 ii = 0; ii < _itemCount; ii++)
            {
                rawByteArray[pos++] = BaseConverter.SerializeInt32(_label[ii]);    
                rawByteArray[pos++] = BaseConverter.SerializeInt32(_help[ii]);

                rawByteArray[pos++] = BaseConverter.SerializeUInt64(_value[ii]);

                rawByteArray[pos++] = BaseConverter.SerializeInt32((SByte)_itemFlags[ii]);
            }
            return BaseConverter.MergeByteArrays(rawByteArray);
        }

        /// <summary>
        /// Reads from position onward and leaves position just past the list, so the caller can go
        /// on with the next field.
        /// </summary>
        public static CAttrValueEnumList
            DeserializeEnumList(Byte[] raw, ref Int32 position)
        {
            eOnOfflineIdx onOffline = (eOnOfflineIdx)(BaseConverter.DeserializeInt8(raw, ref position));

            UInt16 itemCount = BaseConverter.DeserializeUInt16(raw, ref position);

            Int32[] labels = new Int32[itemCount];
            Int32[] helps = new Int32[itemCount];
            UInt64[] values = new UInt64[itemCount];
            tListItemFlags[] itemFlags = new tListItemFlags[itemCount];

            // The field order per item must match SerializeEnumList: label, help, value, flags.
            for (Int32 ii = 0; ii < itemCount; ii++)
            {
                labels[ii] = BaseConverter.DeserializeInt32(raw, ref position);
                helps[ii] = BaseConverter.DeserializeInt32(raw, ref position);

                values[ii] = BaseConverter.DeserializeUInt64(raw, ref position);

                itemFlags[ii] = (tListItemFlags)BaseConverter.DeserializeUInt32(raw, ref position);
            }
            return new CAttrValueEnumList(onOffline, labels, helps, values, itemFlags);
        }

        #region IAttrValueEnumList Members

        public UInt16 GetItemCount() 
        {
            return _itemCount;
        }

        public tListItemFlags GetItem_Flags(UInt16 ItemNo, IDeviceDriver me, eOnOfflineIdx Status)
        {
            // Returns the flags captured at construction for the driver and status given then.
            return _itemFlags[ItemNo];
        }

        public Int32 GetItem_Help(UInt16 ItemNo)
        {
            return _help[ItemNo];
        }

        public UInt64 GetItem_Value(UInt16 ItemNo)
        {
            return _value[ItemNo];
        }

        public Int32 GetItem_Label(UInt16 ItemNo)
        {
            return _label[ItemNo];
        }

        #endregion
    }
}
