/*
 * Holds a line type in the single-value base plus an integer qualifier kept in a field of its own.
 * Both are taken from another IAttrValueLineType or given directly, and the two getters return
 * them unchanged.
 */
using System;
using Types;
using DeviceDriverAccess;
using SDKTYPELIBLib;
#region Use namepsaces












#endregion
namespace TcpCommunication.Attributes
{
    [Serializable()]
    public class CAttrValueLineType : CAttrValueSingleValueBase,
                 IAttrValueLineType
    {
        /// <summary>
        /// Kept apart from the base's single value; both constructors overwrite the initial 0.
        /// </summary>
        protected Int32 _DataLineTypeQualifier = 0;
        public CAttrValueLineType(IAttrValueLineType value)
            :
            base(value.GetValue())
        {
            _DataLineTypeQualifier = value.GetDataLineTypeQualifier();
        }

        public CAttrValueLineType(eLineType lineType, Int32 dataLineQualifier)
            :
            base(lineType)
        {
            _DataLineTypeQualifier = dataLineQualifier;
        }

        #region IAttrValueLineType Members

        public eLineType GetValue()
        {
            return (eLineType)_value;
        }

        public Int32 GetDataLineTypeQualifier()
        {
            return _DataLineTypeQualifier;
        }

        #endregion
    }
}
