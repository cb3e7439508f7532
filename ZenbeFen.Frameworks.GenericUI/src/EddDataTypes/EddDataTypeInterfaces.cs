/*
 * Declares the read-only values EDD observers hand to the user interface, and the enum of entity
 * kinds. The values are entity references, range intervals, enumeration items, edit-display and
 * menu items, sizes, grid vectors, waveform points and variable types. Every value type is
 * IComparable, so two values of the same kind can be compared, for example a new observed value
 * against the one shown.
 */
using System;
using System.Drawing;

namespace ZenbeFen.Frameworks.GenericUI.EddDataTypes
{
    // Values that EDD observers deliver; the classes are in ZenbeFen.Frameworks.GenericUI.Data.EddDataTypes.

    /// <summary>The kinds of EDD entities; EddTypeVar, EddVariable and Variable name a variable.</summary>
    public enum EddEntityType
    {
        /// <summary>
        /// An alias takes the value of the member it names, and the next plain member counts on
        /// from there: Unknown is 0, EddTypeVar, EddVariable and Variable are all 1, EddTypeMenu
        /// and Menu are 2, and EddTypeEditDisplay is 3.
        /// </summary>
        Unknown, EddTypeVar, EddVariable = EddTypeVar, Variable = EddTypeVar,
        EddTypeMenu, Menu = EddTypeMenu, EddTypeEditDisplay, EddTypeMethod, EddTypeParameter, EddTypeParameterList,
        EddTypeBlock, EddTypeResponseCodes, EddTypeUpdateItem, EddTypeUpdateItemArray, EddTypeUpdateTable, EddChart,
        Array, Bit, BitEnumeration, Collection, Enumeration, ItemArray, Record, Image, Graph, Grid
    }

    public interface IEddEntityRef : IComparable
    {
        string EntityName { get; }
        EddEntityType EntityType { get; }
    }

    public interface IEddRangeInterval : IComparable
    {
        object Min { get; }
        object Max { get; }
        bool IsValueInRange(object value);
        bool IsValueInRange(string value, out bool rangeProvided);
        bool IsValueInRange(DateTime value);
    }

    public interface IEddEnumItem : IComparable
    {
        object Value { get; }
        string Label { get; }
        string Help { get; }
    }

    public interface IEddEditDisplayItem : IComparable
    {
        IEddEntityRef EntityRef { get; }
        bool Visible { get; }
    }

    public interface IEddMember : IComparable
    {
        IEddEntityRef EntityRef { get; }
    }

    public interface IEddMenuItem : IComparable
    {
        EddMenuItemType MenuItemType { get; }
    }

    public interface IEddLineType : IComparable
    {
        EddLineKind LineKind { get; }
    }

    public interface IEddSize : IComparable
    {
        EddSizeType Width { get; }
        EddSizeType Height { get; }
        Size ToSize();
    }

    public interface IEddVectorItem : IComparable
    {
        object Value { get; }
    }

    public interface IEddVector : IComparable
    {
        string Label { get; }
        IEddVectorItem[] Items { get; }
    }

    public interface IEddWaveFormPoint : IComparable
    {
        double X { get; }
        double Y { get; }
    }

    public interface IEddVariableType : IComparable
    {
        EddVariableTypeCode TypeCode { get; }
        IEddRangeInterval TypeRange { get; }
        double ScalingFactor { get; }
        bool ScalingFactorEnabled { get; }
        string NativeTypeCode { get; }
    }
}

namespace ZenbeFen.Frameworks.GenericUI.EddDataTypes
{
    /// <summary>A menu item that shows an entity.</summary>
    public interface IEddEntityMenuItem : IEddMenuItem
    {
        /// <summary>
        /// Only entity menu items carry a reference and qualifiers; a caller holding a plain
        /// IEddMenuItem has to test for this interface to reach them.
        /// </summary>
        IEddEntityRef EntityRef { get; }
        EddMenuItemQualifiers MenuQualifiers { get; }
    }
}
