/*
 * Mirrors the DTM user interface's GUI lock level in an observer: it starts at 0, subscribes to
 * the level-change event, and routes both the current level and each later change through SetValue
 * into the manager's update queue.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Presentation;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge.Observers
{
    // Class_Comment_Old: Observer for Gui lock level.
    public sealed class RealDtmGuiLockLevelObserver : ObserverBase
    {
        internal RealDtmGuiLockLevelObserver(ObserverManagerBase manager, IDtmUserInterface dtmUserInterface)
            : base(manager, 0)
        {
            _DtmUserInterface = dtmUserInterface;

            // The as-cast leaves the provider null when the interface does not implement
            // ISynchronizeInvoke.
            AssignSynchronizeInvokeProvider(_DtmUserInterface as System.ComponentModel.ISynchronizeInvoke);

            _DtmUserInterface.GuiLockLevelChanged += OnDtmUserInterfaceGuiLockLevelChanged;

            // initial value
            SetValue(_DtmUserInterface.GuiLockLevel);
        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing only on explicit disposal keeps the finalizer path from touching
            // another object's event.
            if (disposing)
            {
                _DtmUserInterface.GuiLockLevelChanged -= OnDtmUserInterfaceGuiLockLevelChanged;
            }

            _DtmUserInterface = null;

            base.Dispose(disposing);
        }

        protected override string Summary
        {
            get
            {
                return "_DtmUserInterface " + ((_DtmUserInterface == null) ? "== null" : " != null");
            }
        }

        private void OnDtmUserInterfaceGuiLockLevelChanged(object sender, System.EventArgs e)
        {
            SetValue(_DtmUserInterface.GuiLockLevel);
        }

        private IDtmUserInterface _DtmUserInterface;
    }
}
