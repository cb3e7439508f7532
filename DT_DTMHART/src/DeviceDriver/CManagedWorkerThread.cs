/*
 * Starts a named background thread as soon as it is constructed and runs the given action on it.
 * The constructor returns only once the new thread has stored its id, so ThreadId is valid from
 * the start. The other members pass through to the underlying Thread.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

namespace DeviceDriver
{
	public class CManagedWorkerThread
	{
		private int _ThreadId;

		private Thread _Thread;

		private ThreadStart _ThreadAction;

		private ManualResetEvent _ThreadStartedEvent;

		public string Name
		{
			get
			{
				return _Thread.Name;
			}
		}

		public int ThreadId
		{
			get
			{
				return _ThreadId;
			}
		}

		public System.Threading.ThreadState ThreadState
		{
			get
			{
				return _Thread.ThreadState;
			}
		}

		public CManagedWorkerThread(string name, ThreadStart action)
		{
			CAssertion.Assert(name != null && name != string.Empty, "CManagedWorkerThread - the 'name' argument is an empty string.");
			if (action == null)
			{
				throw new ArgumentNullException("action");
			}
			_ThreadId = 0;
			_ThreadAction = action;
			_ThreadStartedEvent = new ManualResetEvent(false);
			_Thread = new Thread(ThreadInitializer);
			_Thread.Name = name;
			_Thread.IsBackground = true;
			_Thread.Start();
			// Blocks until ThreadInitializer has set _ThreadId. The event is needed only for this
			// one handshake, so it is closed and dropped right after.
			_ThreadStartedEvent.WaitOne();
			_ThreadStartedEvent.Close();
			_ThreadStartedEvent = null;
		}

		public void Interrupt()
		{
			_Thread.Interrupt();
		}

		public bool Join(int waitTime)
		{
			return _Thread.Join(waitTime);
		}

		public void Join()
		{
			_Thread.Join();
		}

		public void Abort()
		{
			_Thread.Abort();
		}

		private void ThreadInitializer()
		{
			// This is the operating system's thread id, not the managed thread id. It is stored
			// before the event is set so the waiting constructor reads the final value.
			int currentThreadId = AppDomain.GetCurrentThreadId();
			_ThreadId = currentThreadId;
			_ThreadStartedEvent.Set();
			_ThreadAction();
		}
	}
}
