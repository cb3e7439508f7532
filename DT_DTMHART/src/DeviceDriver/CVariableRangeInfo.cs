using CoDIA.Infrastructure.DesignByContract;

namespace DeviceDriver
{
    /// <summary>
    /// The tool use this variable range info to get detail info of the relative variable.
    /// the variable range info is store in this class.
    /// </summary>
    public class CVariableRangeInfo
    {
        /// <summary>
        /// Constructor.
        /// </summary>        
        public unsafe CVariableRangeInfo( hCRangeList* rangeList, double scalingFactor )
        {
            _StringLength = 0;
            _NumericRanges = rangeList;
            _scalingFactor = scalingFactor;
            _validScaling = true;
        }
        /// <summary>
        /// Numeric range without scaling: the factor is 1.0 and IsScaled is false.
        /// </summary>
        public unsafe CVariableRangeInfo( hCRangeList* rangeList)
        {
            _StringLength = 0;
            _NumericRanges = rangeList;
            _scalingFactor = 1.0;
            _validScaling = false;
        }
        /// <summary>
        /// String variable: a size of 0 makes IsString false.
        /// </summary>
        public unsafe CVariableRangeInfo( uint size )
        {
            _StringLength = size;
            _NumericRanges = null;
            _scalingFactor = 1.0;
            _validScaling = false;
        }
        public unsafe CVariableRangeInfo()
        {
            _StringLength = 0;
            _NumericRanges = null;
            _scalingFactor = 1.0;
            _validScaling = false;
        }

        /// <summary>
        /// Release the VariableRangeInfo object.
        /// </summary>
        public unsafe void Release()
        {
            if (_NumericRanges != null)
            {
                hCRangeList* range = _NumericRanges;
                if (range != null)
                {
                    Module.DeleteRangeList(range, 1u);
                }
                _NumericRanges = null;
            }
        }

        /// <summary>
        /// Get number of the string length.
        /// </summary>
        public uint StringLength
        {
            get { return _StringLength; }
        }

        /// <summary>
        /// Get relative numeric range.
        /// </summary>
        public unsafe hCRangeList* NumericRanges
        {
            get { return _NumericRanges; }
        }

        /// <summary>
        /// Get whether the variable is a string.
        /// </summary>
        public bool IsString
        {
            // A string variable is detected only by a length greater than zero.
            get { return (_StringLength > 0) ? true : false; }
        }

        /// <summary>
        /// Get whether the variable is a numeric.
        /// </summary>
        public unsafe bool IsNumeric
        {
            // A numeric variable is detected only by a non-null range list, so it becomes false
            // after Release.
            get { return (_NumericRanges != null) ? true : false; }
        }

        /// <summary>
        /// Get whether the variable have any scale info.
        /// </summary>
        public bool IsScaled
        {
            get { return _validScaling; }
        }

        /// <summary>
        /// Get the scale info.
        /// </summary>
        public double scalingFactor
        {
            get { return _scalingFactor; }
        }

        private uint _StringLength;
        private unsafe hCRangeList* _NumericRanges;
        private double _scalingFactor;
        private bool _validScaling;
    }
}
