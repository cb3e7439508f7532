using System;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    /// <summary>
    /// The logic of a control fed by the bridge: initialized with the bridge, it completes its
    /// initialization (OnInitialized, Initialized) once the bridge is initialized; initialized with
    /// the interaction manager, it registers the control (InteractionClient) there and sends its
    /// messages through it. Messages the control receives are handed to OnReceiveMessage.
    /// </summary>
    public abstract class GuiInteractiveDataComponent : GuiComponent
    {
        private IDtmBridge _DtmBridge;
        private IGuiInteractionManager _InteractionManager;
        private bool _IsInitialized;

        public IDtmBridge DtmBridge { get { return _DtmBridge; } }

        public bool IsInitialized { get { return _IsInitialized; } }

        public event EventHandler Initialized;

        public void Initialize(IDtmBridge dtmBridge)
        {
            DbC.RequireParameterNotNull(this, dtmBridge);
            DbC.Assert(this, _DtmBridge == null, "The component is already initialized with a DTM bridge.");
            _DtmBridge = dtmBridge;
            if (dtmBridge.IsInitialized)
            {
                OnInitialized();
            }
            else
            {
                dtmBridge.Initialized += OnDtmBridgeInitialized;
            }
        }

        public void Initialize(IGuiInteractionManager manager)
        {
            DbC.RequireParameterNotNull(this, manager);
            _InteractionManager = manager;
            _InteractionManager.RegisterClient(InteractionClient);
        }

        public void SendMessage(IGuiMessage message)
        {
            DbC.RequireMemberNotNull(this, _InteractionManager);
            _InteractionManager.SendMessage(message);
        }

        public void ReceiveMessage(IGuiMessage message)
        {
            OnReceiveMessage(message);
        }

        /// <summary>The client that the interaction manager delivers to (the control).</summary>
        protected abstract IGuiInteractionClient InteractionClient { get; }

        protected virtual void OnReceiveMessage(IGuiMessage message)
        {
        }

        protected virtual void OnInitialized()
        {
            _IsInitialized = true;
            EventHandler handler = Initialized;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_DtmBridge != null)
                {
                    _DtmBridge.Initialized -= OnDtmBridgeInitialized;
                }
                if (_InteractionManager != null)
                {
                    _InteractionManager.UnregisterClient(InteractionClient);
                    _InteractionManager = null;
                }
            }
            base.Dispose(disposing);
        }

        private void OnDtmBridgeInitialized(object sender, EventArgs e)
        {
            _DtmBridge.Initialized -= OnDtmBridgeInitialized;
            OnInitialized();
        }
    }
}
