/*
 * Contract for translating TLO and TLO attribute ids between the device driver and a modified id
 * space that also holds custom TLOs registered by name. Initialize supplies the driver that the
 * lookups use.
 */
using System;
using DeviceDriverAccess;

namespace ZenbeFen.DeviceDriverDecorator.Interface
{
    public interface IRouter
    {
        void Initialize(IDeviceDriver deviceDriver);

        Int16 GetModifiedTLOId(String name);
        Int16 GetModifiedTLOId(Int16 originalTLOId);
        Int16 GetOriginalTLOId(Int16 modifiedTLOId);

        int GetModifiedTLOAttribteId(Int16 TLOId, Int16 attributeId);
        int GetModifiedTLOAttributeId(int originalTLOAttributeId);
        int GetOriginalTLOAttributeId(int modifiedTLOAttributeId);

        bool IsCustomTLOAttributeId(int TLOAttributeId);


        /// <summary>
        /// Returns the id given to the custom TLO of that name.
        /// </summary>
        Int16 AddCustomTLO(String name);
        /// <summary>
        /// Returns modifiedTLOAttribute Id
        /// </summary>
        int MarkAsCustomTLOAttribute(Int16 TLOId, Int16 attributeId);
    }
}
