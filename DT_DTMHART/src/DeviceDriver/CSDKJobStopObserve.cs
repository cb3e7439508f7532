using Types;

namespace DeviceDriver
{
   /// <summary>
    /// CSDKJobStopObserve
    /// </summary>
    public class CSDKJobStopObserve : CSDKJobBase
    {
        #region Members
        /// <summary>
        /// The id of the observed attribute.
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
        #endregion


        #region Public Methods
        /// <summary>
        /// Constructor
        /// </summary>
        public CSDKJobStopObserve(int iAttributeId, eOnOfflineIdx enOnOffline, tObserverCallBack pObserverCallback)
        {
            _iAttributeId = iAttributeId;
            _enOnOffline = enOnOffline;
            _pObserverCallback = pObserverCallback;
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
      #endregion // Public Methods      
   }    
}
