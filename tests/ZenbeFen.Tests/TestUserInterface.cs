/*
 * Runs every marshalled call on one background thread that drains a blocking queue, and offers
 * that thread through ISynchronizeInvoke. BeginInvoke queues a call and returns no handle. Invoke
 * queues a call and blocks until it has run. Dispose stops new calls, and the thread ends once the
 * queue is drained. The IDtmUserInterface members do nothing, accept any handler, and return null
 * or zero.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;

namespace ZenbeFen.Tests
{
    /// <summary>
    /// The DTM user interface as a host hands it to the EDD bridge: its calls run on its own
    /// (consumer) thread, which it offers as ISynchronizeInvoke.
    /// </summary>
    internal sealed class TestUserInterface : IDtmUserInterface, ISynchronizeInvoke
    {
        private readonly BlockingCollection<Action> _calls = new BlockingCollection<Action>();
        private readonly Thread _thread;

        public TestUserInterface()
        {
            // The consumer loop ends when adding is completed and the queue is empty. As a
            // background thread, it does not keep the process alive.
            _thread = new Thread(() => { foreach (Action call in _calls.GetConsumingEnumerable()) call(); }) { IsBackground = true };
            _thread.Start();
        }

        public Thread Thread { get { return _thread; } }

        /// <summary>
        /// Invoke must not be called from the consumer thread, since it would wait on a call queued
        /// behind itself.
        /// </summary>
        public bool InvokeRequired { get { return Thread.CurrentThread != _thread; } }

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            _calls.Add(() => method.DynamicInvoke(args));
            return null;
        }

        public object Invoke(Delegate method, object[] args)
        {
            object result = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                // Setting done in finally releases the waiting caller even when the delegate
                // throws.
                _calls.Add(() => { try { result = method.DynamicInvoke(args); } finally { done.Set(); } });
                done.Wait();
            }
            return result;
        }

        public object EndInvoke(IAsyncResult result) { return null; }

        /// <summary>
        /// After CompleteAdding, any further BeginInvoke or Invoke throws InvalidOperationException
        /// from the queue.
        /// </summary>
        public void Dispose() { _calls.CompleteAdding(); IsDisposed = true; }

        public bool IsDisposed { get; private set; }
        public int GuiLockLevel { get { return 0; } }
        public event EventHandler GuiLockLevelChanged { add { } remove { } }
        public event EventHandler UserInterfaceInitialized { add { } remove { } }
        public event EventHandler Click { add { } remove { } }
        public event EventHandler EnabledChanged { add { } remove { } }
        public event EventHandler VisibleChanged { add { } remove { } }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
        public bool IsHandleCreated { get { return true; } }
        public void BeginGuiLock() { }
        public void EndGuiLock() { }
        public Image GetContentForOnlineProtector() { return null; }
        public void InitializeUserInterface() { }
        public IDtmUserInterfaceBuilder CreateDtmUserInterfaceBuilder() { return null; }
        public IEddMenuManager DtmRootMenuManager { get { return null; } }
        public void AddControl(IGuiControl control) { }
        public void RegisterClient(IGuiInteractionClient client) { }
        public void UnregisterClient(IGuiInteractionClient client) { }
        public void SendMessage(IGuiMessage message) { }
    }
}
