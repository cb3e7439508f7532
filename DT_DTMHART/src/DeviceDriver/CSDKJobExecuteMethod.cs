using Types;

namespace DeviceDriver
{
   /// <summary>
    /// CSDKJobExecuteMethod
    /// </summary>
    public class CSDKJobExecuteMethod : CSDKJobBase
    {
        #region Members
        /// <summary>
        /// The method id of the method to start.
        /// </summary>
        private short _shMethodId;

        /// <summary>
        /// the method itself
        /// </summary>
        private unsafe hCmethod* _pMethod;

        /// <summary>
        /// The executed method callback.
        /// </summary>
        private tMethodExecCallBack _pMethodCallback;

        /// <summary>
        /// The TLO hierarchy the method belongs to
        /// </summary>
        private eOnOfflineIdx _enOnOffline;

        #endregion


        #region Public Methods
        /// <summary>
        /// Constructor
        /// </summary>
        public unsafe CSDKJobExecuteMethod(short shMethodId, hCmethod* pMethod, tMethodExecCallBack pMethodCallback, eOnOfflineIdx enOnOffline)
        {
            _shMethodId = shMethodId;
            _pMethod = pMethod;
            _pMethodCallback = pMethodCallback;
            _enOnOffline = enOnOffline;
        }

        /// <summary>
        /// Returns the method id
        /// </summary>
        public short GetMethodId()
         { return( _shMethodId ); }     
        /// <summary>
        /// Returns the method
        /// </summary>
        public unsafe hCmethod* GetMethod()
         { return( _pMethod ); }
        /// <summary>
        /// Returns the executed method callback
        /// </summary>
        public tMethodExecCallBack GetMethodCallback()
         { return( _pMethodCallback ); }    
        /// <summary>
        /// Returns the TLO hierarchy
        /// </summary>
        public eOnOfflineIdx GetOnOffline()
         { return( _enOnOffline ); }

        #endregion // Public Methods      
   }    
}
