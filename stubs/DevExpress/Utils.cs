// Stand-in for the DevExpress WinForms suite (commercial, not in the repo): appearance, alignment and tooltip helpers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>A three-state flag: Default leaves the choice to the control.</summary>
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    /// <summary>Vertical placement of text.</summary>
    public enum VertAlignment
    {
        Default,
        Top,
        Center,
        Bottom
    }

    /// <summary>Horizontal placement of text.</summary>
    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far
    }

    /// <summary>
    /// Colours, font and text placement of a control. A value is applied only while its Use* option
    /// is set; setting a value sets its option, as the designer-written code expects.
    /// </summary>
    public class AppearanceObject
    {
        private Color _BackColor = Color.Empty;
        private Color _BackColor2 = Color.Empty;
        private Color _BorderColor = Color.Empty;
        private Color _ForeColor = Color.Empty;
        private Font _Font;

        public AppearanceObject()
        {
            Options = new AppearanceOptions(this);
            TextOptions = new TextOptions(this);
        }

        /// <summary>Raised when a value or an option changes.</summary>
        public event EventHandler Changed;

        public AppearanceOptions Options { get; private set; }

        public TextOptions TextOptions { get; private set; }

        public Color BackColor
        {
            get { return _BackColor; }
            set { _BackColor = value; Options.UseBackColor = true; }
        }

        /// <summary>Second colour of a gradient fill; the plain controls fill with BackColor only.</summary>
        public Color BackColor2
        {
            get { return _BackColor2; }
            set { _BackColor2 = value; OnChanged(); }
        }

        public Color BorderColor
        {
            get { return _BorderColor; }
            set { _BorderColor = value; Options.UseBorderColor = true; }
        }

        public Color ForeColor
        {
            get { return _ForeColor; }
            set { _ForeColor = value; Options.UseForeColor = true; }
        }

        /// <summary>The font; the default control font until one is set.</summary>
        public Font Font
        {
            get { return _Font ?? Control.DefaultFont; }
            set { _Font = value; Options.UseFont = true; }
        }

        internal void OnChanged()
        {
            EventHandler handler = Changed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Puts the used values on a control's own properties, and gives the others back to the
        /// ambient ones. A colour that is not opaque falls back to the parent's colour.
        /// </summary>
        internal void ApplyTo(Control control)
        {
            control.Font = Options.UseFont ? _Font : null;
            control.ForeColor = Options.UseForeColor ? _ForeColor : Color.Empty;
            control.BackColor = Options.UseBackColor && _BackColor.A == 255 ? _BackColor : Color.Empty;
        }

        /// <summary>Text flags for the text options, or for the given defaults while they are not used.</summary>
        internal TextFormatFlags GetTextFlags(HorzAlignment defaultH, VertAlignment defaultV)
        {
            HorzAlignment h = Options.UseTextOptions && TextOptions.HAlignment != HorzAlignment.Default ? TextOptions.HAlignment : defaultH;
            VertAlignment v = Options.UseTextOptions && TextOptions.VAlignment != VertAlignment.Default ? TextOptions.VAlignment : defaultV;
            TextFormatFlags flags = h == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter : h == HorzAlignment.Far ? TextFormatFlags.Right : TextFormatFlags.Left;
            flags |= v == VertAlignment.Center ? TextFormatFlags.VerticalCenter : v == VertAlignment.Bottom ? TextFormatFlags.Bottom : TextFormatFlags.Top;
            return flags;
        }
    }

    /// <summary>Which values of an appearance are applied.</summary>
    public class AppearanceOptions
    {
        private readonly AppearanceObject _Owner;
        private bool _UseBackColor;
        private bool _UseBorderColor;
        private bool _UseFont;
        private bool _UseForeColor;
        private bool _UseTextOptions;

        internal AppearanceOptions(AppearanceObject owner)
        {
            _Owner = owner;
        }

        public bool UseBackColor
        {
            get { return _UseBackColor; }
            set { _UseBackColor = value; _Owner.OnChanged(); }
        }

        public bool UseBorderColor
        {
            get { return _UseBorderColor; }
            set { _UseBorderColor = value; _Owner.OnChanged(); }
        }

        public bool UseFont
        {
            get { return _UseFont; }
            set { _UseFont = value; _Owner.OnChanged(); }
        }

        public bool UseForeColor
        {
            get { return _UseForeColor; }
            set { _UseForeColor = value; _Owner.OnChanged(); }
        }

        public bool UseTextOptions
        {
            get { return _UseTextOptions; }
            set { _UseTextOptions = value; _Owner.OnChanged(); }
        }
    }

    /// <summary>Placement of an appearance's text.</summary>
    public class TextOptions
    {
        private readonly AppearanceObject _Owner;
        private HorzAlignment _HAlignment;
        private VertAlignment _VAlignment;

        internal TextOptions(AppearanceObject owner)
        {
            _Owner = owner;
        }

        public HorzAlignment HAlignment
        {
            get { return _HAlignment; }
            set { _HAlignment = value; _Owner.OnChanged(); }
        }

        public VertAlignment VAlignment
        {
            get { return _VAlignment; }
            set { _VAlignment = value; _Owner.OnChanged(); }
        }
    }

    /// <summary>Shows the tooltips of the controls that it is assigned to.</summary>
    public class ToolTipController : Component
    {
        [ThreadStatic]
        private static ToolTipController _DefaultController;
        private readonly ToolTip _ToolTip = new ToolTip();

        /// <summary>The controller of controls that have none of their own (one per user interface thread).</summary>
        public static ToolTipController DefaultController
        {
            get { return _DefaultController ?? (_DefaultController = new ToolTipController()); }
        }

        /// <summary>Sets the text shown when the mouse rests on the control; empty shows none.</summary>
        public void SetToolTip(Control control, string text)
        {
            _ToolTip.SetToolTip(control, string.IsNullOrEmpty(text) ? null : text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _ToolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>What a row indicator shows: an image (-1 for none) and a text.</summary>
    public class IndicatorObjectInfoArgs
    {
        public int ImageIndex { get; set; }

        public string DisplayText { get; set; }
    }
}
