/*
 * Copies a menu item list into ten parallel per-item arrays and moves it through a flat byte
 * format. The live constructor asks the source IAttrValueMenuItems for every attribute of every
 * item. SerializeMenuItems writes the on/offline index, then the count, then each item's ten
 * fields. DeserializeMenuItems reads them back in that order, advancing a shared position, and
 * passes the arrays to the array constructor. Every getter returns the stored entry at ItemNo, so
 * the copy answers without needing the source or a driver.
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
    public class CAttrValueMenuItems : CAttributeValueBase, 
                 IAttrValueMenuItems
    {
        /// <summary>
        /// Item count; each of the ten arrays must hold at least this many entries, since every
        /// getter and the serializer index them up to it.
        /// </summary>
        private UInt16 _menuItemCount;
        private eOnOfflineIdx _onOffline;
        private Int32[] _type = null;
        private Int32[] _label = null;
        private Int32[] _help = null;
        private Int32[] _value = null;
        private Int32[] _unit = null;
        private eMenuItemQualifier[] _qualifier = null;
        private Int16[] _tloId = null;
        private string[] _name = null;
        private eTLOKind[] _kind = null;
        /// <summary>
        /// Flags as the source returned them for the driver and on/offline index given at
        /// construction.
        /// </summary>
        private tListItemFlags[] _itemFlags;

        /// <summary>
        /// Reads all attributes once per item; the driver is needed only to fetch each item's
        /// flags, while the on/offline index is also stored for serialization.
        /// </summary>
        public CAttrValueMenuItems(IAttrValueMenuItems menuItems, IDeviceDriver deviceDriver, eOnOfflineIdx onOffline)
        {
            _onOffline = onOffline;
            _menuItemCount = menuItems.GetItemCount();

            _type = new Int32[_menuItemCount];
            _label = new Int32[_menuItemCount];
            _help = new Int32[_menuItemCount];
            _value = new Int32[_menuItemCount];
            _unit = new Int32[_menuItemCount];
            _qualifier = new eMenuItemQualifier[_menuItemCount];
            _tloId = new Int16[_menuItemCount];
            _name = new string[_menuItemCount];
            _kind = new eTLOKind[_menuItemCount];
            _itemFlags = new tListItemFlags[_menuItemCount];

            for (UInt16 ItemNo = 0; ItemNo < _menuItemCount; ItemNo++)
            {
                _type[ItemNo] = menuItems.GetItemAttribute_Type(ItemNo);
                _label[ItemNo] = menuItems.GetItemAttribute_Label(ItemNo);
                _help[ItemNo] = menuItems.GetItemAttribute_Help(ItemNo);      
                _value[ItemNo] = menuItems.GetItemAttribute_Value(ItemNo);
                _unit[ItemNo] = menuItems.GetItemAttribute_Unit(ItemNo);              
                _qualifier[ItemNo] = menuItems.GetItemAttribute_Qualifier(ItemNo);
                _tloId[ItemNo] = menuItems.GetItemAttribute_TLOId(ItemNo);
                _name[ItemNo] = menuItems.GetItemAttribute_Name(ItemNo);
                _kind[ItemNo] = menuItems.GetItemAttribute_Kind(ItemNo);
                _itemFlags[ItemNo] = menuItems.GetItem_Flags(ItemNo, deviceDriver, onOffline);
            }
        }

        /// <summary>
        /// Stores the arrays as given, without copying, so later changes the caller makes to them
        /// show through here; types.Length sets the count.
        /// </summary>
        public CAttrValueMenuItems(eOnOfflineIdx onOffline, 
                                    Int32[] types, 
                                    Int32[] labels, 
                                    Int32[] helps, 
                                    Int32[] values, 
                                    Int32[] units,
                                    eMenuItemQualifier[] menuItemQualifiers,
                                    Int16[] tloIds,
                                    string[] names,
                                    eTLOKind[] tloKinds,
                                    tListItemFlags[] listItemFlags)
        {
                // The cast keeps only the low 16 bits, so 70000 types would count as 70000 - 65536
                // = 4464 items.
                _menuItemCount = (UInt16)types.Length;
                _onOffline = onOffline;

                _type = types;
                _label = labels;
                _help = helps;
                _value = values;
                _unit = units;
                _qualifier = menuItemQualifiers;
                _tloId = tloIds;
                _name = names;
                _kind = tloKinds;
                _itemFlags = listItemFlags;
        }

        public Byte[] SerializeMenuItems()
        {
            // Two header slots, then ten slots per item: five items need 2 + 5 * 10 = 52 slots,
            // which the loop fills exactly.
            Byte[][] rawByteArray = new Byte[2 + _menuItemCount * 10][];
            Int32 pos = 0;

            rawByteArray[pos++] = BaseConverter.SerializeInt8((SByte)_onOffline);
            rawByteArray[pos++] = BaseConverter.SerializeUInt16(_menuItemCount);

            for (UInt16 ii = 0; ii < _menuItemCount; ii++)
            {
                rawByteArray[pos++] = BaseConverter.SerializeInt32(_type[ii]);
                rawByteArray[pos++] = BaseConverter.SerializeInt32(_label[ii]);    
                rawByteArray[pos++] = BaseConverter.SerializeInt32(_help[ii]);
                rawByteArray[pos++] = BaseConverter.SerializeInt32(_value[ii]);
                rawByteArray[pos++] = BaseConverter.SerializeInt32(_unit[ii]);
                // The qualifier goes out as two bytes and is read back with DeserializeUInt16.
                rawByteArray[pos++] = BaseConverter.SerializeUInt16((UInt16)_qualifier[ii]);
                rawByteArray[pos++] = BaseConverter.SerializeInt16(_tloId[ii]);
                rawByteArray[pos++] = BaseConverter.SerializeString(_name[ii]);
                // The kind goes out as a single byte, cast through SByte, and is read back with
                // DeserializeUInt8.
                rawByteArray[pos++] = BaseConverter.SerializeInt8((SByte)_kind[ii]);
                // Flags are written with all 32 bits.
                rawByteArray[pos++] = BaseConverter.SerializeInt32((Int32)_itemFlags[ii]);
            }
            return BaseConverter.MergeByteArrays(rawByteArray);
        }

        /// <summary>
        /// Consumes one serialized menu list from raw at position and leaves position after its
        /// last field, ready for whatever the caller reads next.
        /// </summary>
        public static CAttrValueMenuItems
            DeserializeMenuItems(Byte[] raw, ref Int32 position)
        {
            eOnOfflineIdx onOffline = (eOnOfflineIdx)(BaseConverter.DeserializeInt8(raw, ref position));

            UInt16 itemCount = BaseConverter.DeserializeUInt16(raw, ref position);

            Int32[] types = new Int32[itemCount];
            Int32[] labels = new Int32[itemCount];
            Int32[] helps = new Int32[itemCount];
            Int32[] values = new Int32[itemCount];
            Int32[] units = new Int32[itemCount];
            eMenuItemQualifier[] qualifiers = new eMenuItemQualifier[itemCount];
            Int16[] tloIds = new Int16[itemCount];
            string[] names = new string[itemCount];
            eTLOKind[] tloKinds = new eTLOKind[itemCount];
            tListItemFlags[] itemFlags = new tListItemFlags[itemCount];

            // The field order must match SerializeMenuItems exactly; reading any one field with a
            // different width shifts every field after it.
            for (Int32 ii = 0; ii < itemCount; ii++)
            {
                types[ii] = BaseConverter.DeserializeInt32(raw, ref position);
                labels[ii] = BaseConverter.DeserializeInt32(raw, ref position);
                helps[ii] = BaseConverter.DeserializeInt32(raw, ref position);
                values[ii] = BaseConverter.DeserializeInt32(raw, ref position);
                units[ii] = BaseConverter.DeserializeInt32(raw, ref position);
                qualifiers[ii] = (eMenuItemQualifier)BaseConverter.DeserializeUInt16(raw, ref position);
                tloIds[ii] = BaseConverter.DeserializeInt16(raw, ref position);
                names[ii] = BaseConverter.DeserializeString(raw, ref position);
                tloKinds[ii] = (eTLOKind)BaseConverter.DeserializeUInt8(raw, ref position);
                itemFlags[ii] = (tListItemFlags)BaseConverter.DeserializeUInt32(raw, ref position);
            }
            return new CAttrValueMenuItems(onOffline, 
                                           types, 
                                           labels, 
                                           helps, 
                                           values, 
                                           units, 
                                           qualifiers,
                                           tloIds,
                                           names,
                                           tloKinds,
                                           itemFlags); 
        }

        #region IAttrValueMenuItems Members

        /// <summary>
        /// Each getter indexes its array directly, so an ItemNo at or past the count throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int GetItemAttribute_Type(ushort ItemNo)
        {
            return _type[ItemNo];
        }

        public int GetItemAttribute_Help(ushort ItemNo)
        {
            return _help[ItemNo];
        }

        public eMenuItemQualifier GetItemAttribute_Qualifier(ushort ItemNo)
        {
            return _qualifier[ItemNo];
        }

        public int GetItemAttribute_Value(ushort ItemNo)
        {
            return _value[ItemNo];
        }

        public int GetItemAttribute_Label(ushort ItemNo)
        {
            return _label[ItemNo];
        }

        public int GetItemAttribute_Unit(ushort ItemNo)
        {
            return _unit[ItemNo];
        }

        #endregion

        #region IAttrValueReferenceList Members

        public eTLOKind GetItemAttribute_Kind(ushort ItemNo)
        {
            return _kind[ItemNo];
        }

        public string GetItemAttribute_Name(ushort ItemNo)
        {
            return _name[ItemNo];
        }

        public short GetItemAttribute_TLOId(ushort ItemNo)
        {
            return _tloId[ItemNo];
        }

        #endregion

        #region IAttrValueListValueBase Members

        public UInt16 GetItemCount()
        {
            return _menuItemCount;
        }

        /// <summary>
        /// Returns the flags captured at construction for the driver and status given then, not a
        /// fresh query.
        /// </summary>
        public tListItemFlags GetItem_Flags(ushort ItemNo, IDeviceDriver me, eOnOfflineIdx Status)
        {
            return _itemFlags[ItemNo];
        }

        #endregion
    }
}
