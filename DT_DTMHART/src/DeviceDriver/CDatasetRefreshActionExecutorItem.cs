/*
 * Tracks one item for periodic dataset refresh. It holds the native item pointer, a refresh period
 * in a settable property, a counter the caller may use freely, and the online/offline index. It
 * also keeps a running flag that SetRunning raises and Callback clears.
 */
namespace DeviceDriver
{
    public partial class CDatasetRefreshActionExecutorItem
    {
		#region Members

		// member declaration
		private int _refreshTime;
		private int _customCounter;
		private unsafe hCitemBase* _entity;
		/// <summary>
		/// Volatile, so a write from SetRunning or Callback is seen by a thread reading IsRunning.
		/// </summary>
		private volatile bool _isRunning;
        private Types.eOnOfflineIdx _enOnOffline;
		#endregion
		#region Constructors And Destructors

		public unsafe CDatasetRefreshActionExecutorItem(hCitemBase* entity, Types.eOnOfflineIdx enOnOffline)
        {
            _entity = entity;
			_refreshTime = EnitiyCycleTime;
			_customCounter = 0;
			_isRunning = false;
            _enOnOffline = enOnOffline;
        }

        #endregion

        #region Public Methods

        public int refreshTime
        {
            get { return this._refreshTime; }
            set { this._refreshTime = value; }
        }

        public int customCounter
        {
            get { return this._customCounter; }
            set { this._customCounter = value; }
        }

        public unsafe hCitemBase* Entity
        {
            get { return this._entity; }
        }

        public bool IsRunning
        {
            get { return _isRunning; }
        }

        public bool IsOnline
        {
            // Any index other than Online counts as offline here.
            get { return (_enOnOffline == Types.eOnOfflineIdx.Online ? true : false); }
        }

        /// <summary>
        /// Clears the running flag whatever result is passed; the result itself is not kept.
        /// </summary>
        public void Callback(Types.eChangeScopeStatus result)
        {
            _isRunning = false;
        }

        public void SetRunning()
        {
            _isRunning = true;
        }
        #endregion
    }
}  
