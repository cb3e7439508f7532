/*
 * Holds one immutable legend line: indent level, marker, term, description and three display
 * flags, with value-based equality so that row collections can be compared. The six-argument
 * constructor delegates to the full one with debugOnly false. GetHashCode and Equals both cover
 * all seven fields, so rows that are equal also hash alike.
 */
using System;
using ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls {

    public struct EddLegendRow {

        /// <summary>
        /// All fields take their defaults: indent 0, a default marker, null term and description,
        /// and every flag false.
        /// </summary>
        public static readonly EddLegendRow Empty = new EddLegendRow();

        private readonly int _Indent;
        private readonly EddLegendMarker _Marker;
        private readonly string _Term;
        private readonly string _Description;
        private readonly bool _BoldTerm;
        private readonly bool _MultilineDescription;
        private readonly bool _DebugOnly;

        #region Object construction

        /// <summary>
        /// Rows built through this constructor are never debug-only.
        /// </summary>
        public EddLegendRow(int indent, EddLegendMarker marker, string term, string description, bool boldTerm, bool multilineDescription) : this(indent, marker, term, description, boldTerm, multilineDescription, false) {
        }

        public EddLegendRow(int indent, EddLegendMarker marker, string term, string description, bool boldTerm, bool multilineDescription, bool debugOnly) {
            this._Indent = indent;
            this._Marker = marker;
            this._Term = term;
            this._Description = description;
            this._BoldTerm = boldTerm;
            this._MultilineDescription = multilineDescription;
            this._DebugOnly = debugOnly;
        }

        #endregion

        #region Public API

        public int Indent {
            get {
                return this._Indent;
            }
        }

        public EddLegendMarker Marker {
            get {
                return this._Marker;
            }
        }

        public string Term {
            get {
                return this._Term;
            }
        }

        public string Description {
            get {
                return this._Description;
            }
        }

        public bool BoldTerm {
            get {
                return this._BoldTerm;
            }
        }

        public bool MultilineDescription {
            get {
                return this._MultilineDescription;
            }
        }

        public bool DebugOnly {
            get {
                return this._DebugOnly;
            }
        }

        #endregion

        #region Object identity

        public override int GetHashCode() {
            // Each field is folded in as result * 29 + hash, starting from the indent. Null
            // strings add 0, which matches Equals, where two null strings compare equal.
            int result = this._Indent;
            result = result * 29 + this._Marker.GetHashCode();
            result = result * 29 + ((this._Term != null) ? this._Term.GetHashCode() : 0);
            result = result * 29 + ((this._Description != null) ? this._Description.GetHashCode() : 0);
            result = result * 29 + this._BoldTerm.GetHashCode();
            result = result * 29 + this._MultilineDescription.GetHashCode();
            result = result * 29 + this._DebugOnly.GetHashCode();
            return result;
        }

        public override bool Equals(object obj) {
            if (ReferenceEquals(this, obj)) return true;
            if (!(obj is EddLegendRow)) return false;
            EddLegendRow row = (EddLegendRow)obj;
            if (this._Indent != row._Indent) return false;
            // Marker equality includes the marker's line style, so rows that differ only in dash
            // style are unequal.
            if (!object.Equals(this._Marker, row._Marker)) return false;
            if (!object.Equals(this._Term, row._Term)) return false;
            // object.Equals treats two nulls as equal and otherwise uses string value equality.
            if (!object.Equals(this._Description, row._Description)) return false;
            if (!object.Equals(this._BoldTerm, row._BoldTerm)) return false;
            if (!object.Equals(this._MultilineDescription, row._MultilineDescription)) return false;
            if (!object.Equals(this._DebugOnly, row._DebugOnly)) return false;
            return true;
        }

        #endregion

    }

}
