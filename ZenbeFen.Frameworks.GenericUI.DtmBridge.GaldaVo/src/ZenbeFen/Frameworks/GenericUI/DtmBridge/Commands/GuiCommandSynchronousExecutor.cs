using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using ZenbeFen.Frameworks.GenericUI.Commands;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Commands
{
	/// <summary>
	/// A simple guarantee to get results from asynchronous interactions with DTMs.
	/// </summary>
	public class GuiCommandSynchronousExecutor
	{
		private readonly ISynchronizeInvoke _SynchronizeInvokeProvider;

		private IGuiCommand _ExecutingCommand;
		private GuiCommandFinishedEventArgs _ExecutingCommandResult;
		private ManualResetEvent _ExecutingCommandFinishedEvent;

		/// <summary>
		/// Enable or disable the synchronous execution..
		/// </summary>
		private volatile bool _Enabled;

		#region Construcion
		public GuiCommandSynchronousExecutor()
			: this(null)
		{
		}

		public GuiCommandSynchronousExecutor(ISynchronizeInvoke synchronizeInvokeProvider)
		{
			_SynchronizeInvokeProvider = synchronizeInvokeProvider;

			_ExecutingCommand = null;
			_ExecutingCommandResult = null;
			_ExecutingCommandFinishedEvent = null;
			_Enabled = true;
		} 
		#endregion

		public bool Enabled
		{
			get { return _Enabled; }
			set { _Enabled = value; }
		} 

		public GuiCommandFinishedEventArgs Execute(IGuiCommand command)
		{
			DbC.RequireParameterNotNull(this, command);

			GuiCommandFinishedEventArgs result = null;
			if (!Enabled)
			{
				// When disabled the command runs without waiting and the method returns null.
				command.Execute();
			}
			else
			{
				// The lock serialises callers, so only one command at a time owns the shared
				// fields and the wait event below.
				lock (this)
				{
					// A call made while messages are pumped on this thread re-enters the lock, so
					// the state of the enclosing call is kept and put back afterwards.
					IGuiCommand previousCommand = _ExecutingCommand;
					GuiCommandFinishedEventArgs previousResult = _ExecutingCommandResult;
					ManualResetEvent previousFinishedEvent = _ExecutingCommandFinishedEvent;

					_ExecutingCommand = command;
					// Subscribe before Execute so that a command finishing synchronously inside
					// Execute still delivers its result.
					_ExecutingCommand.Finished += OnExecutingCommandFinished;
					_ExecutingCommandResult = null;
					_ExecutingCommandFinishedEvent = new ManualResetEvent(false);

					_ExecutingCommand.Execute();
					// Blocks until the Finished handler stores a result; a command that never
					// finishes blocks this call forever.
					WaitExecutingCommandFinishedEvent();

					result = _ExecutingCommandResult;
					DbC.Ensure(this, result != null, "Command result cannot be null.");

					// Unsubscribe and restore the enclosing call's state (none at the outermost level)
					// so the next Execute starts with a fresh event and no stale result.
					_ExecutingCommand.Finished -= OnExecutingCommandFinished;
					_ExecutingCommand = previousCommand;
					_ExecutingCommandResult = previousResult;
					_ExecutingCommandFinishedEvent.Close();
					_ExecutingCommandFinishedEvent = previousFinishedEvent;
				}
			}

			return result;
		}

		private void OnExecutingCommandFinished(object sender, GuiCommandFinishedEventArgs e)
		{
			_ExecutingCommandResult = e;
			SetExecutingCommandFinishedEvent();
		}

		private void SetExecutingCommandFinishedEvent()
		{
			// The Finished handler relies on Execute having created the event before the command
			// was started.
			DbC.RequireMemberNotNull(this, _ExecutingCommandFinishedEvent);

			_ExecutingCommandFinishedEvent.Set();
		}

		private void WaitExecutingCommandFinishedEvent()
		{
			DbC.RequireMemberNotNull(this, _ExecutingCommandFinishedEvent);

			// Pumping messages is only possible when called on the thread owning the provider;
			// without a provider, or off that thread, it waits without pumping.
			bool withApplication = (_SynchronizeInvokeProvider != null) && (_SynchronizeInvokeProvider.InvokeRequired == false);
			if (withApplication)
			{
				// Polls every 100 ms and pumps Windows messages in between, so a result delivered
				// through the UI thread can arrive while this thread waits.
				while (!_ExecutingCommandFinishedEvent.WaitOne(100, false))
				{
					Application.DoEvents();
				}
			}
			else
			{
				_ExecutingCommandFinishedEvent.WaitOne();
			}
		}
	}  // eof class
} // eof namespace
