/*
 * Holds a waveform as two single-value lists, X and Y, and serializes them one after the other.
 * The serializer writes X then Y, and the deserializer reads X then Y. Each list consumes its own
 * header and items, so the order must be the same on both sides.
 */
using System;
using System.Collections.Generic;

using DeviceDriverAccess;
using Types;

namespace TcpCommunication.Attributes
{
    [Serializable]
    public class CAttrValueWaveFormXYData : CAttributeValueBase, IAttrValueWaveFormXYData
    {
        CAttrValueSingleValueList _valuesX;  // List of single values
        CAttrValueSingleValueList _valuesY;  // List of single values

        public CAttrValueWaveFormXYData(IAttrValueWaveFormXYData value, IDeviceDriver deviceDriver, eOnOfflineIdx onOffline)
        {
            _valuesX = new CAttrValueSingleValueList(value.GetXValues(), deviceDriver, onOffline);
            _valuesY = new CAttrValueSingleValueList(value.GetYValues(), deviceDriver, onOffline);
        }

        public CAttrValueWaveFormXYData(CAttrValueSingleValueList xValues, CAttrValueSingleValueList yValues)
        {
            _valuesX = xValues;
            _valuesY = yValues;
        }

        public byte[] SerializeWaveFormXYData(IDeviceDriver deviceDriver)
        {
            byte[][] raw = new byte[2][];

            // Each list carries its own selector and count, so no separator is needed between the
            // two halves: the reader finds the start of Y where the bytes of X end.
            raw[0] = _valuesX.SerializeSingleValueList(deviceDriver);
            raw[1] = _valuesY.SerializeSingleValueList(deviceDriver);

            return BaseConverter.MergeByteArrays(raw);
        }

        public static CAttrValueWaveFormXYData DeserializeWaveFormXYData(byte[] raw, ref int position)
        {
            CAttrValueSingleValueList xValues = CAttrValueSingleValueList.DeserializeSingleValueList(raw, ref position);
            CAttrValueSingleValueList yValues = CAttrValueSingleValueList.DeserializeSingleValueList(raw, ref position);

            return new CAttrValueWaveFormXYData(xValues, yValues);
        }
        #region IAttrValueWaveFormXYData Members

        public int GetNumberOfPoints()
        {
            // The point count comes from the X list only; the Y list's count is available through
            // GetYValues.
            return _valuesX.GetItemCount();
        }

        public IAttrValueSingleValueList GetXValues()
        {
            return (IAttrValueSingleValueList)_valuesX;
        }

        public IAttrValueSingleValueList GetYValues()
        {
            return (IAttrValueSingleValueList)_valuesY;
        }
        #endregion
    }
}
