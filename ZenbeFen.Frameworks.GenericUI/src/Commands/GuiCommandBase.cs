/*
 * Gives every command a single-run guard. Execute sets IsExecuting, the subclass reports
 * completion through Finish, and Finish clears the flag before raising Finished, so a handler may
 * start the command again. Dispose only marks the object as disposed and drops the Finished
 * subscribers.
 */
using System;

using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;

using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Commands
{
    /// <summary>
    /// Runs a command once at a time: Execute starts ExecuteImpl; the subclass calls Finish (at
    /// once or later) with the result, which raises Finished. An exception thrown by ExecuteImpl
    /// finishes the command with that error.
    /// </summary>
    public abstract class GuiCommandBase : IGuiCommand, IDisposedProperty
    {
        protected GuiCommandBase(IDtmBridge dtmBridge)
        {
            DbC.RequireParameterNotNull(this, dtmBridge);
            _DtmBridge = dtmBridge;
        }

        public event GuiCommandFinishedEventHandler Finished;

        public bool IsExecuting { get { return _IsExecuting; } }

        public bool IsDisposed { get { return _IsDisposed; } }

        public void Execute()
        {
            DbC.RequireNotDisposed(this, _IsDisposed);
            // A second Execute before Finish throws instead of queuing the run.
            if (_IsExecuting)
            {
                throw new GuiCommandException("The command is already executing.");
            }
            _IsExecuting = true;
            try
            {
                ExecuteImpl();
            }
            catch (Exception ex)
            {
                // The flag is still set here, so Finish reports the error. If ExecuteImpl had
                // already called Finish before throwing, this second call is ignored.
                Finish(new GuiCommandFinishedEventArgs(ex));
            }
        }

        public void Dispose()
        {
            if (!_IsDisposed)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        protected IDtmBridge DtmBridge { get { return _DtmBridge; } }

        protected abstract void ExecuteImpl();

        protected void Finish(GuiCommandFinishedEventArgs result)
        {
            // Calls made before Execute, or after the command has finished, are dropped, so
            // Finished fires at most once per Execute.
            if (!_IsExecuting)
            {
                return;
            }
            _IsExecuting = false;
            // The delegate is copied first, so an unsubscribe between the null check and the call
            // cannot leave a null to invoke.
            GuiCommandFinishedEventHandler handler = Finished;
            if (handler != null)
            {
                handler(this, result);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            _IsDisposed = true;
            Finished = null;
        }

        private readonly IDtmBridge _DtmBridge;
        private bool _IsExecuting;
        private bool _IsDisposed;
    }
}
