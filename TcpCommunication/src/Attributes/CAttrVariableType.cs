/*
 * Describes a variable type by keeping its base parameter type in the shared single value and a
 * System.Type in _type. GetBaseType casts the stored value back to tParamType, and GetType returns
 * _type.
 */
using System;

using Types;

namespace TcpCommunication.Attributes
{
    [Serializable]
    public class CAttrVariableType : CAttrValueSingleValueBase, IAttrVariableType
    {
        /// <summary>
        /// Unknown is 0 and each later member takes the next number in declaration order, so
        /// inserting or reordering members changes their values.
        /// </summary>
        enum DeviceDriverAccessType
        {
            Unknown = 0,
            IParamValueStringAscii,
            IParamValueStringPackedAscii,
            IAttrValueBitEnum1,
            IAttrValueBitEnum2,
            IAttrValueBitEnum3,
            IAttrValueBitEnum4,
            IAttrValueEnum1,
            IAttrValueEnum2,
            IAttrValueEnum3,
            IAttrValueEnum4,
            IAttrValueUnsignedInteger1,
            IAttrValueUnsignedInteger2,
            IAttrValueUnsignedInteger3,
            IAttrValueUnsignedInteger4,
            IAttrValueSignedInteger1,
            IAttrValueSignedInteger2,
            IAttrValueSignedInteger3,
            IAttrValueSignedInteger4,
            IParamValueDateTime,
            IParamValueDate,
            IParamValueDuration,
            IParamValueTime,
            IParamValueTimeValue
        }
        private Type _type;

        public CAttrVariableType(IAttrVariableType variableType)
                : base(variableType.GetBaseType())
        {
            _type = variableType.GetType();
        }

        public CAttrVariableType(Type type, tParamType baseType)
            : base(baseType)
        {

            _type = type;
        }

        #region IAttrVariableType Members

        public Int16 GetEnumerators()
        {
            return 0;
        }

        public tParamType GetBaseType()
        {
            return (tParamType)_value;
        }

        public int GetByteSize()
        {
            return 0;
        }

        public Int16 GetRanges()
        {
            return 0;
        }


        // Attention: This is another GetType as in the COM interface definition!! 
        // Name Conflict could not be solved!!
        public new Type GetType()
        {
            // Because this method uses new, it hides object.GetType rather than overriding it.
            // Only calls made through a CAttrVariableType-typed reference reach it; calls through
            // object or a base class still get the runtime type.
            return _type;
        }
        #endregion
    }
}
