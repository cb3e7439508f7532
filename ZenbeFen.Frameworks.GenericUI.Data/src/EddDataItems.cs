/*
 * Defines the small value objects of EDD data: ranges, entity references, enum items, line types,
 * waveform points, menu items and grid vectors. They share a base class that prints and compares
 * each item through a text key. Every subclass builds its key from its fields with Join, which
 * writes their invariant-culture texts separated by '|', and CompareTo orders two items of the
 * exact same runtime type by that key, using ordinal comparison. A nested item enters a key
 * through its ToString, which is its own key. Waveform points and vector items own the variables
 * they hold and dispose them in Release.
 */
using System;
using System.Collections;
using System.Globalization;

using ZenbeFen.Frameworks.GenericUI.EddDataTypes;
using ZenbeFen.Frameworks.GenericUI.EddEntities;

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
    /// <summary>
    /// Base of the small EDD values: two are equal (CompareTo 0) when their keys are.
    /// </summary>
    public abstract class EddDataItem : IComparable
    {
        public int CompareTo(object obj)
        {
            EddDataItem other = obj as EddDataItem;
            // An item of a different runtime type never compares 0, even with an equal key. For
            // example, an EddMember and an EddEntityRef with the same name and type give 1. Within
            // one type the result is the ordinal difference of the keys: negative, zero or
            // positive.
            return other == null || other.GetType() != GetType() ? 1 : string.CompareOrdinal(Key, other.Key);
        }

        public override string ToString()
        {
            return Key;
        }

        protected abstract string Key { get; }

        /// <summary>
        /// Each part is converted with Convert.ToString in the invariant culture, so 1.5 gives
        /// "1.5" in every locale. A null part becomes an empty string, so Join(null, 5) is "|5".
        /// </summary>
        protected static string Join(params object[] parts)
        {
            string[] texts = new string[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                texts[i] = Convert.ToString(parts[i], CultureInfo.InvariantCulture);
            }
            return string.Join("|", texts);
        }
    }

    /// <summary>A range [Min, Max]; Empty bounds nothing.</summary>
    public class EddRangeInterval : EddDataItem, IEddRangeInterval
    {
        /// <summary>
        /// Both bounds are null, so every overload of IsValueInRange accepts any value, and the key
        /// is "|".
        /// </summary>
        public static readonly EddRangeInterval Empty = new EddRangeInterval(null, null);

        public EddRangeInterval(object min, object max)
        {
            _Min = min;
            _Max = max;
        }

        public object Min { get { return _Min; } }
        public object Max { get { return _Max; } }

        /// <summary>Whether the value lies within the bounds (an absent bound does not limit).</summary>
        public bool IsValueInRange(object value)
        {
            // For each bound that is present, the value is first converted to that bound's own
            // type and then compared with Comparer.Default. For example, with Min 0 (an int) and
            // value 3.7, ChangeType rounds the value to 4 and compares it as an int. A value that
            // cannot be converted to the bound's type makes Convert.ChangeType throw.
            return (_Min == null || Comparer.Default.Compare(Convert.ChangeType(value, _Min.GetType()), _Min) >= 0)
                && (_Max == null || Comparer.Default.Compare(Convert.ChangeType(value, _Max.GetType()), _Max) <= 0);
        }

        /// <summary>Whether a text's length lies within the bounds; rangeProvided tells whether a bound limits it.</summary>
        public bool IsValueInRange(string value, out bool rangeProvided)
        {
            // rangeProvided reflects only Max, while the length is still checked against both
            // bounds. A null text counts as length 0. For example, with bounds 1 and 10, "abc"
            // passes (3 is within [1, 10]) and null fails.
            rangeProvided = _Max != null;
            return IsValueInRange((value ?? string.Empty).Length);
        }

        /// <summary>Whether a date lies within the bounds when they are dates (other bounds do not limit a date).</summary>
        public bool IsValueInRange(DateTime value)
        {
            // Any bound that is not a DateTime is skipped, so a numeric range never rejects a
            // date. Both ends are inclusive.
            return (!(_Min is DateTime) || value >= (DateTime)_Min) && (!(_Max is DateTime) || value <= (DateTime)_Max);
        }

        protected override string Key { get { return Join(_Min, _Max); } }

        private readonly object _Min;
        private readonly object _Max;
    }

    public class EddEntityRef : EddDataItem, IEddEntityRef
    {
        public EddEntityRef(string entityName, EddEntityType entityType)
        {
            _EntityName = entityName;
            _EntityType = entityType;
        }

        public string EntityName { get { return _EntityName; } }
        public EddEntityType EntityType { get { return _EntityType; } }

        /// <summary>
        /// The entity type enters the key as its number, not its name.
        /// </summary>
        protected override string Key { get { return Join(_EntityName, (int)_EntityType); } }

        private readonly string _EntityName;
        private readonly EddEntityType _EntityType;
    }

    public class EddEnumItem : EddDataItem, IEddEnumItem
    {
        public EddEnumItem(object value, string label, string help)
        {
            _Value = value;
            _Label = label;
            _Help = help;
        }

        public object Value { get { return _Value; } }
        public string Label { get { return _Label; } }
        public string Help { get { return _Help; } }

        /// <summary>
        /// Help is part of the key, so two items with the same value and label but different help
        /// texts do not compare equal.
        /// </summary>
        protected override string Key { get { return Join(_Value, _Label, _Help); } }

        private readonly object _Value;
        private readonly string _Label;
        private readonly string _Help;
    }

    public class EddEditDisplayItem : EddDataItem, IEddEditDisplayItem
    {
        public EddEditDisplayItem(IEddEntityRef entityRef, bool visible)
        {
            _EntityRef = entityRef;
            _Visible = visible;
        }

        public IEddEntityRef EntityRef { get { return _EntityRef; } }
        public bool Visible { get { return _Visible; } }

        /// <summary>
        /// The reference contributes its own key, and Visible is written as "True" or "False".
        /// </summary>
        protected override string Key { get { return Join(_EntityRef, _Visible); } }

        private readonly IEddEntityRef _EntityRef;
        private readonly bool _Visible;
    }

    public class EddMember : EddEntityRef, IEddMember
    {
        public EddMember(string entityName, EddEntityType entityType)
            : base(entityName, entityType)
        {
        }

        /// <summary>
        /// A member serves as its own entity reference, so EntityRef returns this object.
        /// </summary>
        public IEddEntityRef EntityRef { get { return this; } }
    }

    public class EddLineType : EddDataItem, IEddLineType
    {
        public static readonly EddLineType Default = new EddLineType(EddLineKind.None, 0);

        public EddLineType(EddLineKind lineKind, int dataLineTypeQualifier)
        {
            _LineKind = lineKind;
            _DataLineTypeQualifier = dataLineTypeQualifier;
        }

        public EddLineKind LineKind { get { return _LineKind; } }
        public int DataLineTypeQualifier { get { return _DataLineTypeQualifier; } }

        protected override string Key { get { return Join((int)_LineKind, _DataLineTypeQualifier); } }

        private readonly EddLineKind _LineKind;
        private readonly int _DataLineTypeQualifier;
    }

    /// <summary>A point of a waveform; a coordinate given by a variable keeps that variable.</summary>
    public class EddWaveFormPoint : EddDataItem, IEddWaveFormPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
        public IEddVariable VariableX { get; set; }
        public IEddVariable VariableY { get; set; }

        /// <summary>Disposes the variables that give the coordinates.</summary>
        public void Release()
        {
            // Disposes and then clears both variables, so a second Release does nothing. X and Y
            // keep their numbers.
            if (VariableX != null) VariableX.Dispose();
            if (VariableY != null) VariableY.Dispose();
            VariableX = null;
            VariableY = null;
        }

        protected override string Key
        {
            // The key uses the names of the coordinate variables, not their values, so it stays
            // the same when those variables change.
            get { return Join(X, Y, VariableX == null ? null : VariableX.EntityName, VariableY == null ? null : VariableY.EntityName); }
        }
    }

    /// <summary>A menu item without an entity (separator, breaks, static text).</summary>
    public class EddMenuItem : EddDataItem, IEddMenuItem
    {
        /// <summary>
        /// The constructor is protected, so every menu item comes from a subclass that fixes its
        /// MenuItemType.
        /// </summary>
        protected EddMenuItem(EddMenuItemType menuItemType)
        {
            _MenuItemType = menuItemType;
        }

        public EddMenuItemType MenuItemType { get { return _MenuItemType; } }

        protected override string Key { get { return Join((int)_MenuItemType); } }

        private readonly EddMenuItemType _MenuItemType;
    }

    public class EddSeparatorMenuItem : EddMenuItem
    {
        public EddSeparatorMenuItem() : base(EddMenuItemType.Separator) { }
    }

    public class EddRowBreakMenuItem : EddMenuItem
    {
        public EddRowBreakMenuItem() : base(EddMenuItemType.RowBreak) { }
    }

    public class EddColumnBreakMenuItem : EddMenuItem
    {
        public EddColumnBreakMenuItem() : base(EddMenuItemType.ColumnBreak) { }
    }

    public class EddStaticTextMenuItem : EddMenuItem
    {
        public EddStaticTextMenuItem(string text)
            : base(EddMenuItemType.StaticText)
        {
            _Text = text;
        }

        public string Text { get { return _Text; } }

        /// <summary>
        /// The key is the menu type number followed by the text, for example "&lt;type&gt;|Hello".
        /// </summary>
        protected override string Key { get { return Join(base.Key, _Text); } }

        private readonly string _Text;
    }

    /// <summary>A menu item that shows an entity (variable, menu, method, …).</summary>
    public class EddEntityMenuItem : EddMenuItem, IEddEntityMenuItem
    {
        /// <summary>
        /// The menu item type is derived from the entity type in the base call. entityRef must
        /// therefore not be null, since its EntityType is read before any field is set.
        /// </summary>
        public EddEntityMenuItem(IEddEntityRef entityRef, EddMenuItemQualifiers menuQualifiers)
            : base(ToMenuItemType(entityRef.EntityType))
        {
            _EntityRef = entityRef;
            _MenuQualifiers = menuQualifiers;
        }

        public IEddEntityRef EntityRef { get { return _EntityRef; } }
        public EddMenuItemQualifiers MenuQualifiers { get { return _MenuQualifiers; } }

        protected override string Key { get { return Join(base.Key, _EntityRef, (int)_MenuQualifiers); } }

        /// <summary>
        /// Any entity type without a menu counterpart maps to Unknown instead of throwing.
        /// </summary>
        private static EddMenuItemType ToMenuItemType(EddEntityType entityType)
        {
            switch (entityType)
            {
                case EddEntityType.EddTypeVar: return EddMenuItemType.Variable;
                case EddEntityType.EddTypeMenu: return EddMenuItemType.Menu;
                case EddEntityType.EddTypeMethod: return EddMenuItemType.Method;
                case EddEntityType.EddTypeEditDisplay: return EddMenuItemType.EditDisplay;
                case EddEntityType.Image: return EddMenuItemType.Image;
                case EddEntityType.EddChart: return EddMenuItemType.Chart;
                case EddEntityType.Graph: return EddMenuItemType.Graph;
                case EddEntityType.Grid: return EddMenuItemType.Grid;
                default: return EddMenuItemType.Unknown;
            }
        }

        private readonly IEddEntityRef _EntityRef;
        private readonly EddMenuItemQualifiers _MenuQualifiers;
    }
}

namespace ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes
{
    /// <summary>An item of a grid vector: a value, or the variable that gives it (its value as text).</summary>
    public class EddVectorItem : EddDataItem, IEddVectorItem
    {
        public object Value
        {
            // When a variable with a value is attached, the getter returns that value as text,
            // through the conversion the variable's value provides. Only otherwise does it return
            // the stored value. Setting Value does not change what a variable-backed item returns.
            get { return Variable != null && Variable.VariableValue != null ? Variable.VariableValue.Convert.ToString() : _Value; }
            set { _Value = value; }
        }

        private object _Value;
        public IEddVariable Variable { get; set; }

        /// <summary>Disposes the variable that gives the value.</summary>
        public void Release()
        {
            if (Variable != null) Variable.Dispose();
            Variable = null;
        }

        protected override string Key
        {
            // The key uses the stored value and the variable's name, not the value read through
            // the variable, so it does not follow that variable's changes.
            get { return Join(_Value, Variable == null ? null : Variable.EntityName); }
        }
    }

    /// <summary>A vector of a grid: its label (which a label observer may set later) and items.</summary>
    public class EddVector : EddDataItem, IEddVector
    {
        /// <summary>
        /// The array itself is stored, not a copy, so later changes the caller makes to its
        /// elements show up in Items and in the key.
        /// </summary>
        public EddVector(string label, IEddVectorItem[] items)
        {
            _Label = label;
            _Items = items;
        }

        public string Label { get { return _Label; } }
        public IEddVectorItem[] Items { get { return _Items; } }

        /// <summary>The name of the variable whose label this vector shows.</summary>
        public string LabelObserverName { get; set; }

        /// <summary>
        /// Changing the label also changes the key, so ToString and CompareTo give different
        /// results afterwards.
        /// </summary>
        public void SetLabel(string label)
        {
            _Label = label;
        }

        protected override string Key
        {
            get
            {
                // Building the key needs _Items to be non-null. Each item contributes its own key;
                // these are joined with ',' and then placed after the label with '|'. For example,
                // label "L" with vector items whose values are 1 and 2 and which have no variables
                // gives "L|1|,2|".
                string[] items = new string[_Items.Length];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = _Items[i].ToString();
                }
                return Join(_Label, string.Join(",", items));
            }
        }

        private string _Label;
        private readonly IEddVectorItem[] _Items;
    }
}
