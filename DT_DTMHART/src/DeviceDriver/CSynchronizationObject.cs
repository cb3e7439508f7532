/*
 * Counts nested entries into a critical section. The section counts as entered while the count is
 * positive.
 */
namespace DeviceDriver
{
	public class CSynchronizationObject
	{
		private int _iCriticalSectionEntered;

		public CSynchronizationObject()
		{
			_iCriticalSectionEntered = 0;
		}

		public bool IsCriticalSectionEntered()
		{
			byte b = (byte)((_iCriticalSectionEntered > 0) ? 1 : 0);
			return b != 0;
		}

		public void EnterCriticalSection()
		{
			_iCriticalSectionEntered++;
		}

		public void ExitCriticalSection()
		{
			// An exit at zero leaves the count at zero, so extra exits never make it negative.
			_iCriticalSectionEntered = ((_iCriticalSectionEntered <= 0) ? 0 : (_iCriticalSectionEntered - 1));
		}
	}
}
