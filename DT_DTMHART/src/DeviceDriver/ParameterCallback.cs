/*
 * Lets a method thread wait for the dialog's OK or Abort button. Wait observes the two button
 * attributes and blocks on _DialogEvent until SetWaitResult stores a result. That result comes
 * from a button update, the delay timer, Interrupt or a suspension. Execute reads both buttons
 * once without blocking. For suspension, PrepareToStartNextThread arms a flag.
 * SuspendPreviousThread then pushes a resume event and forces Suspend. DoSuspend blocks the
 * suspended thread on that event until ResumePreviousThread pops and sets it. _WaitResult is
 * shared by all of these. Its writes in SetWaitResult and TimerElapsed take _WaitResultLock.
 */
using DeviceDriverAccess;
using System.Collections;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace DeviceDriver
{
	public class ParameterCallback
	{
		private CDeviceDriver _DeviceDriver;

		private AutoResetEvent _DialogEvent;

		/// <summary>
		/// Volatile so that reads outside the lock, in Wait, DoSuspend and SuspendPreviousThread,
		/// see the latest result.
		/// </summary>
		private volatile MethodDialogResult _WaitResult;

		private System.Timers.Timer _Timer;

		private int _iAttributeButtonOK;

		private int _iAttributeButtonAbort;

		private volatile bool _CanSuspendPrevThread;

		/// <summary>
		/// Synchronized stack of resume events, one per suspension. The top belongs to the most
		/// recently suspended thread.
		/// </summary>
		private Stack _SuspendEventStack;

		private AutoResetEvent _SyncSuspendEvent;

		private readonly object _WaitResultLock = new object();

		/// <summary>
		/// Stops the timer, stores the result and releases the waiter under one lock, so a late
		/// timer tick cannot replace a result that is already set. The lock is re-entrant, so the
		/// nested call from TimerElapsed does not block.
		/// </summary>
		private void SetWaitResult(MethodDialogResult waitResult)
		{
			lock (_WaitResultLock)
			{
				_Timer.Enabled = false;
				_WaitResult = waitResult;
				_DialogEvent.Set();
			}
		}

		/// <summary>
		/// Resolves and caches the Abort and first dialog button value attribute ids. 0 means not
		/// found, and the lookup is retried on every call until both are nonzero. A false result
		/// makes Wait and Execute return Terminated.
		/// </summary>
		private bool EnsureButtonAttributesAvailable()
		{
			bool result = true;
			if (_iAttributeButtonAbort == 0 || _iAttributeButtonOK == 0)
			{
				short tloId = _DeviceDriver.GetTLOId(CMethodGUIConsts._cstrVarName_MethodGUI_ButtonBarAbort);
				if (tloId != 0)
				{
					_iAttributeButtonAbort = _DeviceDriver.GetTLOAttributeId(tloId, (short)Types.eTLOAttributes.attrValue);
				}
				tloId = _DeviceDriver.GetTLOId(CMethodGUIConsts._cstrVarName_MethodGUI_DialogButton1);
				if (tloId != 0)
				{
					_iAttributeButtonOK = _DeviceDriver.GetTLOAttributeId(tloId, (short)Types.eTLOAttributes.attrValue);
				}
				result = (_iAttributeButtonAbort != 0 && _iAttributeButtonOK != 0);
			}
			return result;
		}

		public ParameterCallback(CDeviceDriver pDeviceDriver)
		{
			_DeviceDriver = pDeviceDriver;
			_DialogEvent = new AutoResetEvent(false);
			_SyncSuspendEvent = new AutoResetEvent(false);
			_SuspendEventStack = Stack.Synchronized(new Stack());
			_Timer = new System.Timers.Timer();
			_Timer.Enabled = false;
			_Timer.AutoReset = false;
			_Timer.Elapsed += new ElapsedEventHandler(TimerElapsed);
			_WaitResult = MethodDialogResult.Aborted;
			_CanSuspendPrevThread = false;
			_iAttributeButtonAbort = 0;
			_iAttributeButtonOK = 0;
		}

		/// <summary>
		/// The delay is in milliseconds, and 0 disables automatic confirmation. Example: iDelay
		/// 3000 with no button update lets TimerElapsed set Confirmed after about three seconds.
		/// </summary>
		public unsafe MethodDialogResult Wait(CMethodGUIOperation* pMethodGuiOperation, uint iDelay)
		{
			_WaitResult = MethodDialogResult.Terminated;
			if (EnsureButtonAttributesAvailable())
			{
				Types.tAttributeFlags tAttributeFlags = 0;
				Types.tParamFlags tParamFlags = 0;
				_WaitResult = MethodDialogResult.Wait;
				_DeviceDriver.StartObserve(_iAttributeButtonAbort, Types.eOnOfflineIdx.DS_ONLINE_IDX, OnAttributeUpdateAbort, out tAttributeFlags, out tParamFlags);
				_DeviceDriver.StartObserve(_iAttributeButtonOK, Types.eOnOfflineIdx.DS_ONLINE_IDX, OnAttributeUpdateOK, out tAttributeFlags, out tParamFlags);
				if (iDelay > 0)
				{
					_Timer.Interval = iDelay;
					_Timer.Enabled = true;
				}
				if (pMethodGuiOperation != null)
				{
					CMethodGUIOperation.State_Set(pMethodGuiOperation, 4);
				}
				// Tells SuspendPreviousThread that this thread has reached its blocking point.
				_SyncSuspendEvent.Set();
				_DialogEvent.WaitOne();
				// Observers are removed in the reverse order of registration once a result has
				// arrived.
				_Timer.Enabled = false;
				_DeviceDriver.StopObserve(_iAttributeButtonOK, Types.eOnOfflineIdx.DS_ONLINE_IDX, OnAttributeUpdateOK);
				_DeviceDriver.StopObserve(_iAttributeButtonAbort, Types.eOnOfflineIdx.DS_ONLINE_IDX, OnAttributeUpdateAbort);
			}
			return _WaitResult;
		}

		/// <summary>
		/// Polls the current button values once. Abort is checked first, so it wins when both hold
		/// 2. The result stays Wait when neither holds 2.
		/// </summary>
		public MethodDialogResult Execute()
		{
			CAttrValueEnum1Value cAttrValueEnum1Value = null;
			Types.IAttributeValueBase iAttributeValueBase = null;
			cAttrValueEnum1Value = null;
			MethodDialogResult result = MethodDialogResult.Terminated;
			if (EnsureButtonAttributesAvailable())
			{
				Types.tAttributeFlags tAttributeFlags = 0;
				Types.tParamFlags tParamFlags = 0;
				iAttributeValueBase = null;
				cAttrValueEnum1Value = null;
				result = MethodDialogResult.Wait;
				iAttributeValueBase = _DeviceDriver.TriggerObserve(_iAttributeButtonAbort, Types.eOnOfflineIdx.DS_ONLINE_IDX, out tAttributeFlags, out tParamFlags);
				cAttrValueEnum1Value = (iAttributeValueBase as CAttrValueEnum1Value);
				if (cAttrValueEnum1Value != null && cAttrValueEnum1Value.GetValue() == 2)
				{
					result = MethodDialogResult.Aborted;
				}
				else
				{
					iAttributeValueBase = _DeviceDriver.TriggerObserve(_iAttributeButtonOK, Types.eOnOfflineIdx.DS_ONLINE_IDX, out tAttributeFlags, out tParamFlags);
					cAttrValueEnum1Value = (iAttributeValueBase as CAttrValueEnum1Value);
					if (cAttrValueEnum1Value != null && cAttrValueEnum1Value.GetValue() == 2)
					{
						result = MethodDialogResult.Confirmed;
					}
				}
			}
			return result;
		}

		public void Interrupt()
		{
			SetWaitResult(MethodDialogResult.Terminated);
		}

		/// <summary>
		/// PrepareToStartNextThread sets this flag and SuspendPreviousThread clears it, so each
		/// prepared start allows one suspension.
		/// </summary>
		public bool CanSuspendPrevThread
		{
			get
			{
				return _CanSuspendPrevThread;
			}
			set
			{
				_CanSuspendPrevThread = value;
			}
		}

		public AutoResetEvent SyncSuspendEvent
		{
			get
			{
				return _SyncSuspendEvent;
			}
		}

		/// <summary>
		/// Does nothing on an empty stack. Otherwise the last pushed event is popped, so nested
		/// suspensions resume newest first. The active worker thread is asked to stop before the
		/// suspended thread is released.
		/// </summary>
		public void ResumePreviousThread()
		{
			AutoResetEvent autoResetEvent = null;
			if (_SuspendEventStack.Count > 0)
			{
				autoResetEvent = (AutoResetEvent)_SuspendEventStack.Pop();
				_DeviceDriver.GetWorkerThread().RequestStopActiveWorkerThread();
				autoResetEvent.Set();
			}
		}

		/// <summary>
		/// First waits for the previous thread to signal that it is waiting, then pushes that
		/// thread's resume event and forces Suspend. If that thread was inside Wait, this one waits
		/// again until DoSuspend signals. Otherwise the earlier result is put back.
		/// </summary>
		public void SuspendPreviousThread()
		{
			if (_CanSuspendPrevThread)
			{
				_CanSuspendPrevThread = false;
				_SyncSuspendEvent.WaitOne();
				_SuspendEventStack.Push(new AutoResetEvent(false));
				MethodDialogResult waitResult = _WaitResult;
				SetWaitResult(MethodDialogResult.Suspend);
				if (waitResult == MethodDialogResult.Wait)
				{
					_SyncSuspendEvent.WaitOne();
				}
				else
				{
					_WaitResult = waitResult;
				}
			}
		}

		public void PrepareToStartNextThread()
		{
			CanSuspendPrevThread = true;
			// Clears any old signal so SuspendPreviousThread waits for a fresh one.
			_SyncSuspendEvent.Reset();
		}

		/// <summary>
		/// Uses Peek, not Pop, because ResumePreviousThread removes the event. It signals
		/// SuspendPreviousThread's second wait, blocks until resumed, then closes the event and
		/// records Resume.
		/// </summary>
		public void DoSuspend()
		{
			AutoResetEvent autoResetEvent = null;
			if (_WaitResult == MethodDialogResult.Suspend)
			{
				autoResetEvent = (AutoResetEvent)_SuspendEventStack.Peek();
				_SyncSuspendEvent.Set();
				autoResetEvent.WaitOne();
				autoResetEvent.Close();
				_WaitResult = MethodDialogResult.Resume;
			}
		}

		/// <summary>
		/// Confirms only a result that is still Wait. If a button or Interrupt has already set a
		/// result, the tick changes nothing.
		/// </summary>
		public void TimerElapsed(object sender, ElapsedEventArgs e)
		{
			lock (_WaitResultLock)
			{
				if (_WaitResult == MethodDialogResult.Wait)
				{
					SetWaitResult(MethodDialogResult.Confirmed);
				}
			}
		}

		/// <summary>
		/// Ignores updates that do not carry a value. A value of 2 ends the wait as Aborted, and
		/// other values are ignored.
		/// </summary>
		public void OnAttributeUpdateAbort(Types.IAttributeValueBase newValue, Types.tAttributeFlags byFlags, Types.tParamFlags enFlags, int shAttributeId, Types.eOnOfflineIdx byOnline)
		{
			if (0 != (byFlags & Types.tAttributeFlags.UPDFLAG_VALUE))
			{
				int value = (newValue as Types.IAttrValueEnum1).GetValue();
				if (value == 2)
				{
					SetWaitResult(MethodDialogResult.Aborted);
				}
			}
		}

		/// <summary>
		/// Same as the Abort handler, but a value of 2 ends the wait as Confirmed.
		/// </summary>
		public void OnAttributeUpdateOK(Types.IAttributeValueBase newValue, Types.tAttributeFlags byFlags, Types.tParamFlags enFlags, int shAttributeId, Types.eOnOfflineIdx byOnline)
		{
			if (0 != (byFlags & Types.tAttributeFlags.UPDFLAG_VALUE))
			{
				int value = (newValue as Types.IAttrValueEnum1).GetValue();
				if (value == 2)
				{
					SetWaitResult(MethodDialogResult.Confirmed);
				}
			}
		}
	}
}
