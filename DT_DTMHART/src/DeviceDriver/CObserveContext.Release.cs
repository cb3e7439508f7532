namespace DeviceDriver
{
	public partial class CObserveContext
	{
		/// <summary>
		/// Stops the observation of this context.
		/// </summary>
		private bool Release(bool bDisposing)
		{
			_pDeviceDriver.StopObserve(_iTLOAttrId, _enOnOffline, _pObserverCallback);
			return true;
		}
	}
}
