/*
 * Holds a waveform type enum, boxed in the base single-value storage. GetValue casts it back,
 * which requires the stored value to be an eWaveFormType.
 */
using System;

using Types;


namespace TcpCommunication.Attributes
{
    [Serializable]
    public class CAttrValueWaveFormType : CAttrValueSingleValueBase, IAttrValueWaveFormType
    {
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="value"></param>
        public CAttrValueWaveFormType(IAttrValueWaveFormType value)
            : base(value.GetValue())
        {
        }

        public CAttrValueWaveFormType(eWaveFormType value)
            : base(value)
        {
        }
        #region IAttrValueWaveFormType Members

        public eWaveFormType GetValue()
        {
            return (eWaveFormType)_value;
        }
        #endregion
    }
}
