/*
 * Holds a waveform as an initial X value, an X increment and a list of Y values. Serialization
 * writes the two X values with the shared CAttributeValueBase.Serialize and then the Y list.
 * Deserialization reads them back from one buffer in the same order.
 */
using System;
using System.Collections.Generic;

using DeviceDriverAccess;
using Types;

namespace TcpCommunication.Attributes
{
    [Serializable]
    public class CAttrValueWaveFormYTData : CAttributeValueBase, IAttrValueWaveFormYTData
    {
        IAttributeValueBase _XInitial;
        IAttributeValueBase _XIncrement;
        CAttrValueSingleValueList _valuesY;  // List of single values

        public CAttrValueWaveFormYTData(IAttrValueWaveFormYTData value, IDeviceDriver deviceDriver, eOnOfflineIdx onOffline)
        {
            // Both X values are wrapped in new CAttrValueSingleValueBase objects built from what
            // the source returns.
            _XInitial = new CAttrValueSingleValueBase(value.GetXInitial());
            _XIncrement = new CAttrValueSingleValueBase(value.GetXIncrement());
            _valuesY = new CAttrValueSingleValueList(value.GetYValues(), deviceDriver, onOffline);
        }

        public CAttrValueWaveFormYTData(IAttributeValueBase xInitial, IAttributeValueBase xIncrement, CAttrValueSingleValueList yValues)
        {
            _XInitial = xInitial;
            _XIncrement = xIncrement;
            _valuesY = yValues;
        }

        /// <summary>
        /// The driver and selector passed here apply only to the two X values; the Y list uses the
        /// selector it stored when it was built.
        /// </summary>
        public byte[] SerializeWaveFormYTData(IDeviceDriver deviceDriver, eOnOfflineIdx onOffline)
        {
            byte[][] raw = new byte[3][];

            raw[0] = CAttributeValueBase.Serialize(_XInitial, deviceDriver, onOffline);
            raw[1] = CAttributeValueBase.Serialize(_XIncrement, deviceDriver, onOffline);
            raw[2] = _valuesY.SerializeSingleValueList(deviceDriver);

            return BaseConverter.MergeByteArrays(raw);
        }

        public static CAttrValueWaveFormYTData DeserializeWaveFormYTData(byte[] raw, ref int position)
        {
            // Each Deserialize call moves position past its value, so the Y list starts where the
            // increment ends.
            IAttributeValueBase xInitial = CAttributeValueBase.Deserialize(raw, ref position);
            IAttributeValueBase xIncrement = CAttributeValueBase.Deserialize(raw, ref position);
            CAttrValueSingleValueList yValues = CAttrValueSingleValueList.DeserializeSingleValueList(raw, ref position);

            return new CAttrValueWaveFormYTData(xInitial, xIncrement, yValues);
        }
        #region IAttrValueWaveFormYTData Members

        public int GetNumberOfPoints()
        {
            // The point count is the number of Y values.
            return _valuesY.GetItemCount();
        }

        public IAttributeValueBase GetXInitial()
        {
            return _XInitial;
        }

        public IAttributeValueBase GetXIncrement()
        {
            return _XIncrement;
        }

        public IAttrValueSingleValueList GetYValues()
        {
            return (IAttrValueSingleValueList)_valuesY;
        }
        #endregion
    }
}
