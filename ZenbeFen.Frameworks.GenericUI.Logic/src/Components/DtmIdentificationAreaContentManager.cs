/*
 * Builds the content of the identification area from two strings, shown as lines of static text
 * inside one menu panel. Both Initialize overloads must run before
 * CreateDefaultTELRALORContentItems, which only checks that the references are set. The content
 * item creates a new presentation component on every CreatePresentation call. That component must
 * be initialized with a bridge; it then creates one static text component per string, initializes
 * each with the same bridge, and owns and disposes them.
 */
using System;
using System.Collections.Generic;
using ZenbeFen.Frameworks.GenericUI.DtmBridge;
using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.Presentation;
using ZenbeFen.Frameworks.GenericUI.Presentation.Components;
using ZenbeFen.Frameworks.GenericUI.Presentation.Controls;
using CoDIA.Infrastructure.DesignByContract;

namespace ZenbeFen.Frameworks.GenericUI.Logic.Components
{
    /// <summary>
    /// Makes the content of a user interface's identification area: for a TELRALOR device, its
    /// name and vendor, each a line of static text. The content names this manager as its own.
    /// </summary>
    public class DtmIdentificationAreaContentManager : IEddMenuManager
    {
        /// <summary>
        /// Set by the Initialize overloads and cleared by Dispose. The manager uses these two
        /// fields only in the preconditions of CreateDefaultTELRALORContentItems.
        /// </summary>
        private IDtmUserInterface _DtmUserInterface;
        private IDtmBridge _DtmBridge;

        public void Initialize(IDtmUserInterface dtmUserInterface)
        {
            DbC.RequireParameterNotNull(this, dtmUserInterface);
            _DtmUserInterface = dtmUserInterface;
        }

        public void Initialize(IDtmBridge dtmBridge)
        {
            DbC.RequireParameterNotNull(this, dtmBridge);
            _DtmBridge = dtmBridge;
        }

        /// <summary>
        /// Example: a device name and a vendor string give content with two texts, the name first
        /// and the vendor second. The strings themselves are not checked, so null values pass
        /// through to the static texts.
        /// </summary>
        public IEddManagedMenuItem CreateDefaultTELRALORContentItems(string deviceName, string deviceVendor)
        {
            DbC.RequireMemberNotNull(this, _DtmUserInterface);
            DbC.RequireMemberNotNull(this, _DtmBridge);
            return new Content(this, new string[] { deviceName, deviceVendor });
        }

        /// <summary>
        /// Only the two references are dropped. Content items and presentations made earlier are
        /// not disposed here.
        /// </summary>
        public void Dispose()
        {
            _DtmUserInterface = null;
            _DtmBridge = null;
        }

        /// <summary>The identification content: lines of static text.</summary>
        private sealed class Content : IEddManagedMenuItem
        {
            private readonly IEddMenuManager _Manager;
            private readonly string[] _Texts;

            public Content(IEddMenuManager manager, string[] texts)
            {
                _Manager = manager;
                _Texts = texts;
            }

            public IEddMenuManager Manager { get { return _Manager; } }

            /// <summary>
            /// No menu item stands behind this content, so MenuItem is always null.
            /// </summary>
            public IEddMenuItem MenuItem { get { return null; } }

            /// <summary>
            /// Each call returns a new component. The caller must initialize it with a bridge and
            /// must dispose it.
            /// </summary>
            public IEddPresentationComponent CreatePresentation()
            {
                return new ContentPresentationComponent(_Texts);
            }

            /// <summary>
            /// The content owns nothing, because every presentation it creates belongs to its
            /// caller.
            /// </summary>
            public void Dispose()
            {
            }
        }

        /// <summary>A menu panel of the content's static texts.</summary>
        private sealed class ContentPresentationComponent : EddEntityPresentationComponentBase, IEddMenuPresentationComponent
        {
            private readonly string[] _Texts;
            private readonly List<IEddPresentationComponent> _Items = new List<IEddPresentationComponent>();
            private IEddMenuControl _MenuControl;

            /// <summary>
            /// The parameterless base constructor is used, so ManagedItem stays null for this
            /// component.
            /// </summary>
            public ContentPresentationComponent(string[] texts)
            {
                _Texts = texts;
                // Marks the component as a panel that renders its element presentations, as
                // EddMenuPresentationComponent does for a root menu.
                CanRenredPresentationElements = true;
            }

            public event EventHandler LayoutControllerChanged;

            public IEddMenuControl MenuControl { get { return _MenuControl; } }

            public IGuiControl PagesNavigator { get { return null; } }

            public bool CanRenredPresentationElements { get; set; }

            /// <summary>
            /// A new array is returned on each call, so callers cannot change the internal list.
            /// </summary>
            public IEddPresentationComponent[] ItemPresentations { get { return _Items.ToArray(); } }

            /// <summary>
            /// Needs the bridge from Initialize. The panel is refreshed only after every text
            /// component is initialized and added, so it reads the complete list.
            /// LayoutControllerChanged is raised last, once MenuControl is set.
            /// </summary>
            protected override void InitializeComponent()
            {
                _MenuControl = DtmBridge.GuiControlFactory.CreateEddMenuPanel();
                foreach (string text in _Texts)
                {
                    StaticTextPresentationComponent item = new StaticTextPresentationComponent(text);
                    item.Initialize(DtmBridge);
                    _Items.Add(item);
                }
                _MenuControl.UpdatePresentation(this);
                if (LayoutControllerChanged != null)
                {
                    LayoutControllerChanged(this, EventArgs.Empty);
                }
            }

            protected override void Dispose(bool disposing)
            {
                // The base Dispose sets IsDisposed, so a second call skips this block.
                // _MenuControl is still null if the component was never initialized.
                if (disposing && !IsDisposed && _MenuControl != null)
                {
                    IEddPresentationComponent[] items = _Items.ToArray();
                    // The list is cleared and the panel refreshed before the items are disposed,
                    // so the panel lets go of them while they are still alive.
                    _Items.Clear();
                    _MenuControl.UpdatePresentation(this);
                    foreach (IEddPresentationComponent item in items)
                    {
                        item.Dispose();
                    }
                    ((IDisposable)_MenuControl).Dispose();
                }
                base.Dispose(disposing);
            }
        }

        /// <summary>One line of static text.</summary>
        private sealed class StaticTextPresentationComponent : EddEntityPresentationComponentBase, IEddStaticTextPresentationComponent
        {
            private readonly string _Text;
            private IEddStaticText _StaticText;

            public StaticTextPresentationComponent(string text)
            {
                _Text = text;
            }

            public IEddStaticText StaticText { get { return _StaticText; } }

            /// <summary>
            /// The minimum width comes from the presentation settings and is set before the text.
            /// </summary>
            protected override void InitializeComponent()
            {
                _StaticText = DtmBridge.GuiControlFactory.CreateEddStaticText();
                _StaticText.PreferredMinWidth = DtmBridge.GuiConfiguration.PresentationSettings.StaticTextMinimumWidth;
                _StaticText.Text = _Text;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing && _StaticText != null)
                {
                    ((IDisposable)_StaticText).Dispose();
                }
                base.Dispose(disposing);
            }
        }
    }
}
