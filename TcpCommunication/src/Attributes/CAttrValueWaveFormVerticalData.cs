/*
 * Wraps the X values of a waveform in a single-value list. Its byte form is exactly that list's
 * serialization, and the point count is the list's item count.
 */
using System;
using System.Collections.Generic;

using DeviceDriverAccess;
using Types;


namespace TcpCommunication.Attributes
{
    [Serializable]
    public class CAttrValueWaveFormVerticalData : CAttributeValueBase, IAttrValueWaveFormVerticalData
    {
        CAttrValueSingleValueList _valuesX;  // List of single values

        public CAttrValueWaveFormVerticalData(IAttrValueWaveFormVerticalData value, IDeviceDriver deviceDriver, eOnOfflineIdx onOffline)
        {
            // The new list takes a snapshot of the source's X values and their flags through the
            // driver, for the given selector.
            _valuesX = new CAttrValueSingleValueList(value.GetXValues(), deviceDriver, onOffline);
        }

        public CAttrValueWaveFormVerticalData(CAttrValueSingleValueList xValues)
        {
            _valuesX = xValues;
        }

        public byte[] SerializeWaveFormVerticalData(IDeviceDriver deviceDriver)
        {
            // No header is added, so the bytes match a plain single-value list and the reader must
            // already know the data is vertical waveform data.
            return _valuesX.SerializeSingleValueList(deviceDriver);
        }

        public static CAttrValueWaveFormVerticalData DeserializeWaveFormVerticalData(byte[] raw, ref int position)
        {
            CAttrValueSingleValueList xValues = CAttrValueSingleValueList.DeserializeSingleValueList(raw, ref position);

            return new CAttrValueWaveFormVerticalData(xValues);
        }
        #region IAttrValueWaveFormVerticalData Members

        public int GetNumberOfPoints()
        {
            return _valuesX.GetItemCount();
        }

        public IAttrValueSingleValueList GetXValues()
        {
            return (IAttrValueSingleValueList)_valuesX;
        }
        #endregion
    }
}
