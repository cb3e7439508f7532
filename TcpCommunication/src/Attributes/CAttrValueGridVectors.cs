/*
 * Holds a grid as a list of vectors, each with flags, a reference that describes it and a
 * single-value list holding its values. The live constructor wraps each source vector and its
 * description in the local CAttrValueReference and CAttrValueSingleValueList types.
 * SerializeGridVectors writes the on/offline index, then the count, then each item's flags and its
 * two nested values through CAttributeValueBase.Serialize. DeserializeGridVectors reads the same
 * order back through CAttributeValueBase.Deserialize and casts each result. The getters return the
 * stored objects.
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
    public class CAttrValueGridVectors : CAttributeValueBase,
                 IAttrValueGridVectors
    {
        private UInt16 _itemCount;
        private eOnOfflineIdx _onOffline;
        private tListItemFlags[] _itemFlags;
        private IAttrValueReference[] _valueReferences;//references to sub-vectors
        private IAttrValueSingleValueList[] _valueLists;//vectors, containing labels

        /// <summary>
        /// Copies each item into local attribute objects; the driver and on/offline index also go
        /// to each nested list's constructor.
        /// </summary>
        public CAttrValueGridVectors(IAttrValueGridVectors gridVectors, IDeviceDriver deviceDriver, eOnOfflineIdx onOffline)
        {
            _itemCount = gridVectors.GetItemCount();
            _onOffline = onOffline;

            _itemFlags = new tListItemFlags[_itemCount];
            _valueReferences = new IAttrValueReference[_itemCount];
            _valueLists = new IAttrValueSingleValueList[_itemCount];

            for (UInt16 ItemNo = 0; ItemNo < _itemCount; ItemNo++)
            {
                _itemFlags[ItemNo] = gridVectors.GetItem_Flags(ItemNo, deviceDriver, onOffline);
                _valueReferences[ItemNo] = new CAttrValueReference(gridVectors.GetVectorDescription(ItemNo));
                _valueLists[ItemNo] = new CAttrValueSingleValueList(gridVectors.GetVector(ItemNo), deviceDriver, onOffline);
            }
        }

        /// <summary>
        /// Stores the arrays without copying them; itemFlags sets the count, so the two object
        /// arrays must be at least as long.
        /// </summary>
        public CAttrValueGridVectors(eOnOfflineIdx onOffline,
                                    tListItemFlags[] itemFlags,
                                    IAttrValueReference[] valueReferences,
                                    IAttrValueSingleValueList[] valueLists)
        {
            _onOffline = onOffline;
            _itemCount = (UInt16)itemFlags.Length;
            _itemFlags = itemFlags;
            _valueReferences = valueReferences;
            _valueLists = valueLists;
        }

        public Byte[] SerializeGridVectors(IDeviceDriver deviceDriver)
        {
            // Two header slots, then three slots per item for flags, reference and list: two items
            // need 2 + 2 * 3 = 8 slots.
            Byte[][] rawByteArray = new Byte[2 + _itemCount * 3][];
            Int32 pos = 0;

            rawByteArray[pos++] = BaseConverter.SerializeInt8((SByte)_onOffline);
            rawByteArray[pos++] = BaseConverter.SerializeUInt16(_itemCount);

            for (UInt16 ii = 0; ii < _itemCount; ii++)
            {
                // Flags are written with all 32 bits.
                rawByteArray[pos++] = BaseConverter.SerializeInt32((Int32)_itemFlags[ii]);    
                // Nested values are written with the grid's own on/offline index, passed down from
                // this object.
                rawByteArray[pos++] = CAttributeValueBase.Serialize(_valueReferences[ii], deviceDriver, _onOffline);
                rawByteArray[pos++] = CAttributeValueBase.Serialize(_valueLists[ii], deviceDriver, _onOffline);
            }
            return BaseConverter.MergeByteArrays(rawByteArray);
        }

        public static CAttrValueGridVectors
            DeserializeGridVectors(Byte[] raw, ref Int32 position)
        {
            eOnOfflineIdx onOffline = (eOnOfflineIdx)(BaseConverter.DeserializeInt8(raw, ref position));

            UInt16 itemCount = BaseConverter.DeserializeUInt16(raw, ref position);

            tListItemFlags[] itemFlags = new tListItemFlags[itemCount];
            // The arrays are created with concrete element types, so storing an object of another
            // type in them throws ArrayTypeMismatchException.
            IAttrValueReference[] valueReferences = new CAttrValueReference[itemCount];
            IAttrValueSingleValueList[] valueLists = new CAttrValueSingleValueList[itemCount];

            for (Int32 ii = 0; ii < itemCount; ii++)
            {
                itemFlags[ii] = (tListItemFlags)BaseConverter.DeserializeUInt32(raw, ref position);

                // A reference is expected here and a list next; each cast throws
                // InvalidCastException if the stream holds something else at that point.
                valueReferences[ii] = (IAttrValueReference)CAttributeValueBase.Deserialize(raw, ref position);
                valueLists[ii] = (IAttrValueSingleValueList)CAttributeValueBase.Deserialize(raw, ref position);
            }
            return new CAttrValueGridVectors(onOffline, itemFlags, valueReferences, valueLists); 
        }

        #region IAttrValueGridVectors Members

        public IAttrValueReference GetVectorDescription(UInt16 ItemNo)
        {
            return _valueReferences[ItemNo];
        }

        public IAttrValueSingleValueList GetVector(UInt16 ItemNo)
        {
            return _valueLists[ItemNo];
        }

        #endregion

        #region IAttrValueListValueBase Members

        public UInt16 GetItemCount()
        {
            return _itemCount;
        }

        public tListItemFlags GetItem_Flags(UInt16 ItemNo, IDeviceDriver me, eOnOfflineIdx Status)
        {
            // Returns the flags captured at construction for the driver and status given then.
            return _itemFlags[ItemNo];
        }

        #endregion
    }
}
