/*
 * A template for a bridge: the subclass supplies each service through the abstract Create methods.
 * InitializeSequence builds them in a fixed order on the user interface's thread, then runs the
 * Initialize hook and raises Initialized. The getters stay null until that sequence has run,
 * except GuiControlFactory, which is created from the configuration on first read. Dispose marks
 * the bridge as disposing, may dispose the user interface, then disposes the services that
 * implement IDisposable, and finally raises Disposed.
 */
using System;
using System.ComponentModel;

using ZenbeFen.Frameworks.GenericUI.Commands;
using ZenbeFen.Frameworks.GenericUI.Configuration;
using ZenbeFen.Frameworks.GenericUI.Core;
using ZenbeFen.Frameworks.GenericUI.DtmDataTypes;
using ZenbeFen.Frameworks.GenericUI.GenericInterfaces.Common;
using ZenbeFen.Frameworks.GenericUI.Observers;
using ZenbeFen.Frameworks.GenericUI.Presentation;

using CoDIA.Infrastructure.DesignByContract;
using CoDIA.Infrastructure.Localization;

namespace ZenbeFen.Frameworks.GenericUI.DtmBridge
{
    /// <summary>
    /// The bridge between a DTM user interface and its data source. InitializeSequence creates, on
    /// the user interface's thread, the configuration, the resource manager, the two command
    /// factories, the observer manager and the DTM info through the subclass's factories, then
    /// runs Initialize and raises Initialized.
    /// </summary>
    public abstract class DtmBridgeBase : IDtmBridge, IDisposedProperty
    {
        protected DtmBridgeBase(IDtmUserInterface dtmUserInterface)
        {
            DbC.RequireParameterNotNull(this, dtmUserInterface);
            _DtmUserInterface = dtmUserInterface;
        }

        public event EventHandler Initialized;
        public event EventHandler Disposed;

        public IDtmUserInterface DtmUserInterface { get { return _DtmUserInterface; } }
        public IGuiConfiguration GuiConfiguration { get { return _GuiConfiguration; } }
        public IResourceManager ResourceManager { get { return _ResourceManager; } }
        public IDtmInfo DtmInfo { get { return _DtmInfo; } }
        public IObserverManager ObserverManager { get { return _ObserverManager; } }
        public IEddCommandFactory EddCommandFactory { get { return _EddCommandFactory; } }
        public IDtmCommandFactory DtmCommandFactory { get { return _DtmCommandFactory; } }

        /// <summary>
        /// The control factory that the presentation settings name (created on first use); null
        /// when they name none.
        /// </summary>
        public IGuiControlFactory GuiControlFactory
        {
            get
            {
                // Before InitializeSequence the configuration is null, so the getter returns null
                // without caching anything, and a later read can still create the factory.
                if (_GuiControlFactory == null && _GuiConfiguration != null)
                {
                    string typeName = _GuiConfiguration.PresentationSettings.GuiControlFactoryReference.TypeName;
                    if (!GuiHelper.IsNullOrEmptyString(typeName))
                    {
                        // Type.GetType with true throws when the name cannot be resolved.
                        // Activator needs a parameterless constructor, and the cast throws when
                        // the type is not a control factory. Nothing is cached after any of these
                        // failures.
                        _GuiControlFactory = (IGuiControlFactory)Activator.CreateInstance(Type.GetType(typeName, true));
                    }
                }
                return _GuiControlFactory;
            }
        }

        public bool IsInitialized { get { return _IsInitialized; } }
        public bool IsDisposed { get { return _IsDisposed; } }

        /// <summary>Whether the bridge is being disposed (set by SetDisposing).</summary>
        public bool Disposing { get { return _IsDisposing; } }

        /// <summary>Whether disposing the bridge also disposes its user interface.</summary>
        public virtual bool ShouldDisposeDtmUserInterface { get { return false; } }

        /// <summary>Starts the bridge with the given settings (subclasses run InitializeSequence).</summary>
        public abstract void Initialize(IDtmBridgeInitSettings settings);

        public IDtmPluginConnector CreatePluginConnector(string pluginName, object plugin, string initString)
        {
            return CreatePluginConnectorInternal(pluginName, plugin, initString);
        }

        public void Dispose()
        {
            if (!_IsDisposed)
            {
                // Disposing becomes true before Dispose(true) runs, so anything called during the
                // teardown already reads it as true.
                SetDisposing();
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        protected void InitializeSequence()
        {
            ISynchronizeInvoke synchronizingObject = _DtmUserInterface as ISynchronizeInvoke;
            // When called from another thread, the whole sequence is run again synchronously on
            // the user interface's thread, and the caller waits until it ends.
            if (synchronizingObject != null && synchronizingObject.InvokeRequired)
            {
                synchronizingObject.Invoke(new GuiMethodInvoker(InitializeSequence), null);
                return;
            }
            // A second run is refused. The check comes after the thread switch, so it reads the
            // flag on the thread that sets it.
            DbC.Require(this, !_IsInitialized, "The bridge is already initialized.");
            // The order matters to subclasses: each Create method can read the properties of the
            // services made before it, so CreateDtmInfo sees all five others.
            _GuiConfiguration = CreateGuiConfiguration();
            _ResourceManager = CreateResourceManager();
            _EddCommandFactory = CreateEddCommandFactory();
            _DtmCommandFactory = CreateDtmCommandFactory();
            _ObserverManager = CreateObserverManager();
            _DtmInfo = CreateDtmInfo();
            Initialize();
            // IsInitialized becomes true only after the Initialize hook returns. If the hook
            // throws, the services stay set, but the bridge is not marked initialized and
            // Initialized does not fire.
            _IsInitialized = true;
            if (Initialized != null)
            {
                Initialized(this, EventArgs.Empty);
            }
        }

        /// <summary>Runs after the factories, before Initialized.</summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>Marks the bridge as being disposed; disposal itself follows.</summary>
        protected void SetDisposing()
        {
            _IsDisposing = true;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The user interface goes first: leaving its menus still takes the command factories.
                if (ShouldDisposeDtmUserInterface)
                {
                    DisposeAll(_DtmUserInterface);
                }
                // Each service is disposed only if it implements IDisposable. Null entries, as
                // before initialization, are skipped by the as-cast.
                DisposeAll(_DtmInfo, _ObserverManager, _EddCommandFactory, _DtmCommandFactory);
            }
            // The flag is set even when disposing is false, but Disposed fires only on the
            // explicit path.
            _IsDisposed = true;
            if (disposing && Disposed != null)
            {
                Disposed(this, EventArgs.Empty);
            }
        }

        protected virtual bool GetPrivateDialogsAllowed()
        {
            return true;
        }

        protected abstract IGuiConfiguration CreateGuiConfiguration();
        protected abstract IResourceManager CreateResourceManager();
        protected abstract IEddCommandFactory CreateEddCommandFactory();
        protected abstract IDtmCommandFactory CreateDtmCommandFactory();
        protected abstract IObserverManager CreateObserverManager();
        protected abstract IDtmInfo CreateDtmInfo();
        protected abstract IDtmPluginConnector CreatePluginConnectorInternal(string pluginName, object plugin, string initString);
        protected abstract IDtmFunction CreateDtmFunction(string name);

        private static void DisposeAll(params object[] items)
        {
            foreach (object item in items)
            {
                IDisposable disposable = item as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Set in the constructor and never null, because the constructor requires it.
        /// </summary>
        private readonly IDtmUserInterface _DtmUserInterface;
        private IGuiConfiguration _GuiConfiguration;
        private IResourceManager _ResourceManager;
        private IDtmInfo _DtmInfo;
        private IObserverManager _ObserverManager;
        private IEddCommandFactory _EddCommandFactory;
        private IDtmCommandFactory _DtmCommandFactory;
        /// <summary>
        /// Filled lazily by the GuiControlFactory getter, not by InitializeSequence.
        /// </summary>
        private IGuiControlFactory _GuiControlFactory;
        private bool _IsInitialized;
        private bool _IsDisposing;
        private bool _IsDisposed;
    }
}
