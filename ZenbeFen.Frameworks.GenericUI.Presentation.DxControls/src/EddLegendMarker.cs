using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls {

    /// <summary>
    /// Immutable marker description: fill colour, marker shape and the dash style of the line.
    /// </summary>
    public struct EddLegendMarker {

        public static readonly EddLegendMarker Empty = new EddLegendMarker();

        private readonly Color _Color;
        private readonly GuiMarkerStyle _Style;
        private readonly DashStyle _LineStyle;

        #region Object construction

        public EddLegendMarker(Color color, GuiMarkerStyle style, DashStyle lineStyle) {
            this._Color = color;
            this._Style = style;
            this._LineStyle = lineStyle;
        }

        #endregion

        #region Public API

        public Color Color {
            get {
                return this._Color;
            }
        }

        public GuiMarkerStyle Style {
            get {
                return this._Style;
            }
        }

        public DashStyle LineStyle {
            get {
                return this._LineStyle;
            }
        }

        #endregion

        #region Object identity

        public override int GetHashCode() {
            // LineStyle is left out of the hash, which still agrees with Equals, as markers
            // that compare equal always share colour and shape.
            return this._Color.GetHashCode() + 29 * this._Style.GetHashCode();
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(this, obj)) return true;
            if (!(obj is EddLegendMarker)) return false;
            EddLegendMarker marker = (EddLegendMarker)obj;
            // Markers differing only in LineStyle compare unequal, so a dash change alone does
            // make two legends differ by value.
            if (!object.Equals(this._Color, marker._Color)) return false;
            if (!object.Equals(this._Style, marker._Style)) return false;
            if (this._LineStyle != marker._LineStyle) return false;
            return true;
        }

        #endregion

    }

}
