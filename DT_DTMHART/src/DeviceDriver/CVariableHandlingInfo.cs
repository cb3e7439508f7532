using CoDIA.Infrastructure.DesignByContract;

namespace DeviceDriver
{
    /// <summary>
    /// The tool use this variable handling info to tell the device driver that whether the parameter
    /// is read only or write only.
    /// </summary>
    public class CVariableHandlingInfo
    {
        /// <summary>
        /// Both flags can be set at the same time; the constructor does not check them against each
        /// other.
        /// </summary>
        public CVariableHandlingInfo( bool bReadOnly, bool bWriteOnly )
        {
            _ReadOnly = bReadOnly;
            _WriteOnly = bWriteOnly;
        }
        public CVariableHandlingInfo()
        {
            _ReadOnly = false;
            _WriteOnly = false;
        }

        /// <summary>
        /// Get whether the variable is read only.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _ReadOnly; }
        }

        /// <summary>
        /// Get whether the variable is write only.
        /// </summary>
        public bool IsWriteOnly
        {
            get { return _WriteOnly; }
        }

        private bool _ReadOnly;
        private bool _WriteOnly;
    }
}
