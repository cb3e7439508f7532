using System.Collections;
using System.Threading;

namespace DeviceDriver
{
	public class CSynchronizationSupport
	{
		private static object _poSynchronizedAccessToCollection = new object();

		private static ArrayList _aSynchronizationObjects = new ArrayList();

		private static ArrayList _aAutoResetEvents = new ArrayList();

		/// <summary>
		/// Returns the index of the new object, reusing the first null slot so indexes stay stable
		/// for existing entries.
		/// </summary>
		public static int CreateNewSynchronizationObject()
		{
			int num;
			int num2 = -1;
			CSynchronizationObject value = new CSynchronizationObject();
			// One lock guards both lists, so a creation in either list waits for the other.
			System.Threading.Monitor.Enter(_poSynchronizedAccessToCollection);
            try
            {
                for (num = 0; num < _aSynchronizationObjects.Count; num++)
                {
                    if (_aSynchronizationObjects[num] == null)
                    {
                        _aSynchronizationObjects[num] = value;
                        num2 = num;
                        break;
                    }
                }
                if (num2 == -1)
                {
                    num2 = _aSynchronizationObjects.Add(value);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(_poSynchronizedAccessToCollection);
            }
			return num2;
		}

		/// <summary>
		/// Same slot reuse as for synchronization objects; the index, not the event, is the handle
		/// callers keep.
		/// </summary>
		public static int CreateNewAutoResetEvent()
		{
			int num;
			int num2 = -1;
			AutoResetEvent value = new AutoResetEvent(false);
			System.Threading.Monitor.Enter(_poSynchronizedAccessToCollection);
            try
            {
                for (num = 0; num < _aAutoResetEvents.Count; num++)
                {
                    if (_aAutoResetEvents[num] == null)
                    {
                        _aAutoResetEvents[num] = value;
                        num2 = num;
                        break;
                    }
                }
                if (num2 == -1)
                {
                    num2 = _aAutoResetEvents.Add(value);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(_poSynchronizedAccessToCollection);
            }
			return num2;
		}
	}
}
