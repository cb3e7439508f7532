using System;
using ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    /// <summary>
    /// Keeps the root menu of a display: set by name and access type, the menu is entered; a
    /// menu it replaces, and the last one on Dispose, is left.
    /// </summary>
    public class EddMenuManager : IEddMenuManager, IDisposable
    {
        private IDtmBridge _DtmBridge;
        private EddManagedMenuItem _RootMenuItem;

        public EddMenuManager()
        {
            CanRenderButtonsOnDisplayArea = true;
        }

        public void Initialize(IDtmBridge dtmBridge)
        {
            DbC.RequireParameterNotNull(this, dtmBridge);
            _DtmBridge = dtmBridge;
        }

        /// <summary>Whether the menus' buttons are shown on the display area (else by the host, e.g. a method dialog).</summary>
        public bool CanRenderButtonsOnDisplayArea { get; set; }

        public EddManagedMenuItem RootMenuItem { get { return _RootMenuItem; } }

        public void SetRootMenuByName(string menuName, EddAccessType accessType)
        {
            DbC.RequireMemberNotNull(this, _DtmBridge);
            ReleaseRootMenu();
            _RootMenuItem = new EddManagedMenuItem(new EddEntityMenuItem(new EddEntityRef(menuName, EddEntityType.Menu), EddMenuItemQualifiers.None), null);
            _RootMenuItem.DtmBridge = _DtmBridge;
            _RootMenuItem.Manager = this;
            _RootMenuItem.Entity.Access = accessType;
            _RootMenuItem.Entity.Enter();
        }

        public void Dispose()
        {
            ReleaseRootMenu();
        }

        private void ReleaseRootMenu()
        {
            if (_RootMenuItem != null)
            {
                _RootMenuItem.Entity.Leave();
                _RootMenuItem.Dispose();
                _RootMenuItem = null;
            }
        }
    }
}
