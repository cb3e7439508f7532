/*
 * Maps TLO and attribute ids between the device driver and custom TLOs that are registered by
 * name. Custom TLO ids are handed out downward from Int16.MaxValue, so every driver id must stay
 * below the current counter, and any id above it is custom. Attribute ids pass through unchanged,
 * but those that belong to custom TLOs are recorded in a set. Initialize must supply the driver
 * before any lookup that queries it.
 */
using System;
using System.Collections;
using ZenbeFen.DeviceDriverDecorator.Interface;
using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Logging;
using ZenbeFen.DeviceDriverDecorator.Exceptions;
using DeviceDriverAccess;
using Types;

namespace ZenbeFen.DeviceDriverDecorator
{
    public class Router : IRouter
    {
        private IDeviceDriver _DeviceDriver;

        private Hashtable _CustomTlo_Name_TO_TloId; // Name of custom tlo mapped to Id
        private object _Lock;
        /// <summary>
        /// Next custom TLO id to hand out; every id strictly above it has already been assigned to
        /// a custom TLO.
        /// </summary>
        private Int16 _CustomTloIdDownCount;

        /// <summary>
        /// Used as a set: keys are attribute ids and values are always null.
        /// </summary>
        private Hashtable _CustomTlo_TloAttribList; // all TLOAttributeIds that refer to a custom TLO

        public Router()
        {
            _Lock = new Object();
            _CustomTloIdDownCount = Int16.MaxValue;
            _CustomTlo_Name_TO_TloId = new Hashtable();
            _CustomTlo_TloAttribList = new Hashtable();
        }

        #region IRouter Members

        /// <summary>
        /// Repeated names return their existing id without using up a new one. For example, the
        /// first name gets 32767 and the counter drops to 32766, and adding the same name again
        /// returns 32767.
        /// </summary>
        public Int16 AddCustomTLO(string name)
        {

            DbC.Assert(this, name != null && name != String.Empty, "Cannot add custom TLO. No valid name.");
            Int16 ret = 0;
            bool error = false;
            lock (_Lock)
            {
                if (_CustomTlo_Name_TO_TloId.ContainsKey(name))
                {
                    ret = (Int16)_CustomTlo_Name_TO_TloId[name];
                }
                else
                {
                    // Once the counter reaches Int16.MinValue no further ids are assigned, so the
                    // last id handed out is -32767.
                    if (_CustomTloIdDownCount > Int16.MinValue)
                    {
                        ret = _CustomTloIdDownCount;
                        _CustomTlo_Name_TO_TloId.Add(name, _CustomTloIdDownCount);
                        _CustomTloIdDownCount--;
                    }
                    else
                    {
                        error = true;
                    }
                }
            }
            if(error)
            {
                // Thrown after the lock is released, so the mapping stays usable for names already
                // registered.
                throw new AddressRangeExceededException("Cannot add custom TLO " + name + " to mapping table. Address range exceeded.");
            }

            return ret;
        }

        public void Initialize(IDeviceDriver deviceDriver)
        {
            DbC.Assert(this, !(deviceDriver == null), "Initialitaion of Router failed. DeviceDriver is null");
            _DeviceDriver = deviceDriver;
        }


        /// <summary>
        /// Custom names take precedence over driver names. A driver id at or above the counter
        /// would overlap custom ids: after one custom TLO the counter is 32766, so a driver id of
        /// 32766 throws.
        /// </summary>
        public short GetModifiedTLOId(string name)
        {
            DbC.Assert(this, name != null && name != String.Empty, "Cannot reference TLO. No valid name.");
            Int16 ret = 0;
            bool error = false;

            lock (_Lock)
            {
                if (_CustomTlo_Name_TO_TloId.ContainsKey(name))
                {
                    ret = (Int16)_CustomTlo_Name_TO_TloId[name];
                }
                else
                {
                    ret = _DeviceDriver.GetTLOId(name);

                    if (ret >= _CustomTloIdDownCount)
                    {
                        error = true;
                    }
                }
            }
            if (error)
            {
                throw new AddressRangeExceededException("Address range of mapping is in conflict with DeviceDriver address range.");
            }
            return ret;
        }

        /// <summary>
        /// Returns the id unchanged when both driver lookups succeed; an exception from either one
        /// means the id is unknown and a plain Exception is thrown.
        /// </summary>
        public short GetModifiedTLOId(short originalTLOId)
        {
            bool throwEx = true;
            try
            {
                _DeviceDriver.GetTLOKind(originalTLOId);
                _DeviceDriver.GetTLOName(originalTLOId);
            }
            catch
            {
                throwEx = false;
            }
            if (throwEx)
            {
                return originalTLOId;
            }
            else
            {
                throw new Exception("Original TLO Id does not exist.");
            }
        }

        /// <summary>
        /// Ids above the counter belong to custom TLOs and have no driver counterpart, so they
        /// throw; all others map to themselves.
        /// </summary>
        public short GetOriginalTLOId(short modifiedTLOId)
        {
            if (modifiedTLOId > _CustomTloIdDownCount)
            {
                throw new AddressRangeExceededException("Address range of mapping is in conflict with DeviceDriver address range.");
            }
            else
            {
                return modifiedTLOId;
            }
        }

        public int GetModifiedTLOAttribteId(short TLOId, short attributeId)
        {
            int ret = _DeviceDriver.GetTLOAttributeId(TLOId, attributeId);
            // The combined id is recorded only when the TLO id lies in the custom range.
            if ((TLOId > _CustomTloIdDownCount) && (!_CustomTlo_TloAttribList.ContainsKey(ret)))
            {
                _CustomTlo_TloAttribList.Add(ret, null);
            }
            return ret;
        }

        public bool IsCustomTLOAttributeId(int TLOAttributeId)
        {
            bool ret = false;
            if (_CustomTlo_TloAttribList.ContainsKey(TLOAttributeId))
                ret = true;
            return ret;
        }

        /// <summary>
        /// Records the driver's combined id as custom whatever the TLO id is, and returns it.
        /// </summary>
        public int MarkAsCustomTLOAttribute(short TLOId, short attributeId)
        {
            int ret = _DeviceDriver.GetTLOAttributeId(TLOId, attributeId);
            if (!_CustomTlo_TloAttribList.ContainsKey(ret))
            {
                _CustomTlo_TloAttribList.Add(ret, null);
            }
            return ret;
        }

        /// <summary>
        /// Attribute ids are the same in both spaces, so both directions return their argument.
        /// </summary>
        public int GetModifiedTLOAttributeId(int originalTLOAttributeId)
        {
            return originalTLOAttributeId;
        }

        public int GetOriginalTLOAttributeId(int modifiedTLOAttributeId)
        {
            return modifiedTLOAttributeId;
        }

        #endregion
    }
}
