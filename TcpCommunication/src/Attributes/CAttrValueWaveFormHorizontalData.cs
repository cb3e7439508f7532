/*
 * Wraps the Y values of a waveform in a single-value list and serializes it as exactly that list's
 * bytes, with no extra header. The point count is the list's item count, and deserialization
 * rebuilds the list and wraps it again.
 */
using System;
using System.Collections.Generic;

using DeviceDriverAccess;
using Types;

namespace TcpCommunication.Attributes
{
    [Serializable]
    public class CAttrValueWaveFormHorizontalData : CAttributeValueBase, IAttrValueWaveFormHorizontalData
    {
        CAttrValueSingleValueList _valuesY;  // List of single values

        public CAttrValueWaveFormHorizontalData(IAttrValueWaveFormHorizontalData value, IDeviceDriver deviceDriver, eOnOfflineIdx onOffline)
        {
            _valuesY = new CAttrValueSingleValueList(value.GetYValues(), deviceDriver, onOffline);
        }

        public CAttrValueWaveFormHorizontalData(CAttrValueSingleValueList yValues)
        {
            _valuesY = yValues;
        }

        public byte[] SerializeWaveFormHorizontalData(IDeviceDriver deviceDriver)
        {
            // The bytes are identical to those of a plain single-value list, so the reader must
            // already know this is horizontal waveform data.
            return _valuesY.SerializeSingleValueList(deviceDriver);
        }

        public static CAttrValueWaveFormHorizontalData DeserializeWaveFormHorizontalData(byte[] raw, ref int position)
        {
            CAttrValueSingleValueList yValues = CAttrValueSingleValueList.DeserializeSingleValueList(raw, ref position);

            return new CAttrValueWaveFormHorizontalData(yValues);
        }
        #region IAttrValueWaveFormHorizontalData Members

        public int GetNumberOfPoints()
        {
            return _valuesY.GetItemCount();
        }

        public IAttrValueSingleValueList GetYValues()
        {
            return (IAttrValueSingleValueList)_valuesY;
        }

        #endregion
    }
}
