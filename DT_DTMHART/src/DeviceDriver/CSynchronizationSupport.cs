/*
 * Keeps two process-wide registries, one of CSynchronizationObject instances and one of
 * AutoResetEvents, and hands out integer indices into them for callers to use as handles. Both
 * creation methods take one shared lock, reuse the first null slot if there is one, and otherwise
 * append.
 */
using System.Collections;
using System.Threading;

namespace DeviceDriver
{
	public class CSynchronizationSupport
	{
		private static object _poSynchronizedAccessToCollection = new object();

		private static ArrayList _aSynchronizationObjects = new ArrayList();

		private static ArrayList _aAutoResetEvents = new ArrayList();

		public static int CreateNewSynchronizationObject()
		{
			int slot;
			int index = -1;
			// The object is built before the lock is taken, so the lock covers only the slot
			// search and insert.
			CSynchronizationObject value = new CSynchronizationObject();
			System.Threading.Monitor.Enter(_poSynchronizedAccessToCollection);
            try
            {
                // A null entry is a free slot and is reused. Example: [A, null, B] gives index 1,
                // while [A, B] appends and gives index 2.
                for (slot = 0; slot < _aSynchronizationObjects.Count; slot++)
                {
                    if (_aSynchronizationObjects[slot] == null)
                    {
                        _aSynchronizationObjects[slot] = value;
                        index = slot;
                        break;
                    }
                }
                if (index == -1)
                {
                    // ArrayList.Add returns the index at which the new element was placed.
                    index = _aSynchronizationObjects.Add(value);
                }
            }
            finally
            {
                // The finally block releases the lock even if the search or Add throws.
                System.Threading.Monitor.Exit(_poSynchronizedAccessToCollection);
            }
			return index;
		}

		public static int CreateNewAutoResetEvent()
		{
			int slot;
			int index = -1;
			// Created unsignaled, so the first WaitOne on it blocks until Set is called.
			AutoResetEvent value = new AutoResetEvent(false);
			System.Threading.Monitor.Enter(_poSynchronizedAccessToCollection);
            try
            {
                // Same first-free-slot reuse as the synchronization-object list, but on the event
                // list.
                for (slot = 0; slot < _aAutoResetEvents.Count; slot++)
                {
                    if (_aAutoResetEvents[slot] == null)
                    {
                        _aAutoResetEvents[slot] = value;
                        index = slot;
                        break;
                    }
                }
                if (index == -1)
                {
                    index = _aAutoResetEvents.Add(value);
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(_poSynchronizedAccessToCollection);
            }
			return index;
		}
	}
}
