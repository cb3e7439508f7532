using Types;

namespace DeviceDriver
{
   /// <summary>
    /// CSDKJobStartObserve
    /// </summary>
    public class CSDKJobStartObserve : CSDKJobBase
    {
        #region Members
        /// <summary>
        /// The id of the attribute to observe.
        /// </summary>
        private int _iAttributeId;

        /// <summary>
        /// The TLO hierarchy to test the attribute from
        /// </summary>
        private eOnOfflineIdx _enOnOffline;

        /// <summary>
        /// The observe callback.
        /// </summary>
        private tObserverCallBack _pObserverCallback;

        /// <summary>
        /// Additional parameters.
        /// </summary>
        private tParamFlags _enParamFlags;
        #endregion


        #region Public Methods
        /// <summary>
        /// Constructor; the job keeps its own copy of the flags.
        /// </summary>
        public CSDKJobStartObserve(int iAttributeId, eOnOfflineIdx enOnOffline, tObserverCallBack pObserverCallback, ref tParamFlags enParamFlags)
        {
            _iAttributeId = iAttributeId;
            _enOnOffline = enOnOffline;
            _pObserverCallback = pObserverCallback;
            _enParamFlags = enParamFlags;
        }

        /// <summary>
        /// Returns the attribute id
        /// </summary>
        public int GetAttributeId()
         { return( _iAttributeId ); }    
        /// <summary>
        /// Returns the TLO hierarchy
        /// </summary>
        public eOnOfflineIdx GetOnOffline()
         { return( _enOnOffline ); }     
        /// <summary>
        /// Returns the observe callback
        /// </summary>
        public tObserverCallBack GetObserverCallback()
         { return( _pObserverCallback );}
        /// <summary>
        /// Returns the additional parameters
        /// </summary>
        public tParamFlags GetParamFlags()
         { return( _enParamFlags ); }

        #endregion // Public Methods
    }    
}
