/*
 * Async status used by the trigger messages: a plain holder for result, error text and owner data
 * whose Status setter notifies OnStatusChanged.
 */
namespace SDKTYPELIBLib.Extension.TriggerUpDownload
{
	internal class TriggerUDLAsyncStatus : ISDKAsyncStatus
	{

		public TriggerUDLAsyncStatus()
		{

		}

		public delegate void StatusChangedEventHandler(TriggerUDLAsyncStatus sender);

		public object Result
		{
			get { return this._Result; }
			set { this._Result = value; }
		}

		public enumSDKAsyncStatus Status
		{
			get { return this._Status; }
			// The new value is stored before the handlers run, so they read it from sender.Status.
			// OnStatusChanged is a public delegate field, and handlers may remove themselves from
			// it.
			set
			{
				this._Status = value;

				if (null != OnStatusChanged)
					this.OnStatusChanged(this);
			}

		}

		public string ErrorInformation
		{
			get { return this._ErrorInformation; }
			set { this._ErrorInformation = value; }
		}

		public object OwnerData
		{
			get { return this._OwnerData; }
			set { this._OwnerData = value; }
		}

		/// <summary>
		/// Both accessors always throw.
		/// </summary>
		public object WorkerData
		{
			get { throw new System.NotImplementedException("WorkerData is not used"); }
			set { throw new System.NotImplementedException("WorkerData is not used"); }
		}

		private object _Result;
		private enumSDKAsyncStatus _Status;
		private string _ErrorInformation;
		private object _OwnerData;

		public TriggerUDLAsyncStatus.StatusChangedEventHandler OnStatusChanged;
	}
}
