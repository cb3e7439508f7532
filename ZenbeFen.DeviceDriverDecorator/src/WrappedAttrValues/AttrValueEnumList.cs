/*
 * Enum-list value that passes item queries to the wrapped list. For flag queries it uses the
 * driver it was built with in place of the driver the caller passes.
 */
using Types;
using DeviceDriverAccess;

namespace ZenbeFen.DeviceDriverDecorator.WrappedAttrValues
{
    public class AttrValueEnumList : WrappedAttrValue, IAttrValueEnumList
    {
        public AttrValueEnumList(IAttrValueEnumList reference, IDeviceDriver deviceDriver)
            :
            base(reference, deviceDriver)
        {
        }

        #region IAttrValueListValueBase

        /// <summary>
        /// Help, label, value and count queries are forwarded with their arguments unchanged.
        /// </summary>
        public int GetItem_Help(ushort ItemNo)
        {
            return ReferenceItem.GetItem_Help(ItemNo);
        }

        public int GetItem_Label(ushort ItemNo)
        {
            return ReferenceItem.GetItem_Label(ItemNo);
        }

        public ulong GetItem_Value(ushort ItemNo)
        {
            return ReferenceItem.GetItem_Value(ItemNo);
        }

        public ushort GetItemCount()
        {
            return ReferenceItem.GetItemCount();
        }

        #endregion

        #region IAttributeValueBase

        /// <summary>
        /// The me argument is ignored; the stored driver is passed on, together with the caller's
        /// item number and status.
        /// </summary>
        public tListItemFlags GetItem_Flags(ushort ItemNo, IDeviceDriver me, eOnOfflineIdx Status)
        {
            return ReferenceItem.GetItem_Flags(ItemNo, this.DeviceDriver, Status);
        }

        #endregion
    }
}
