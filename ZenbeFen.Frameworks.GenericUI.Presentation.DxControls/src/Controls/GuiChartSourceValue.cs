using System;
using System.Drawing;

namespace ZenbeFen.Frameworks.GenericUI.Presentation.DxControls.Controls
{
  /// <summary>
  /// Represents the source of a value in the chart.
  /// </summary>
  public struct GuiChartSourceValue
  {
    /// <summary>
    /// Value of a field.
    /// </summary>
    private readonly string _Value;

    /// <summary>
    /// Unit of a field.
    /// </summary>
    private readonly string _Unit;

    /// <summary>
    /// Color of a chart curve.
    /// </summary>
    private readonly Color _Color;

    /// <summary>
    /// Source value structure constructor.
    /// </summary>
    /// <param name="value"></param>
    /// <param name="unit"></param>
    /// <param name="color"></param>
    public GuiChartSourceValue(string value, string unit, Color color)
    {
      _Value = value;
      _Unit = unit;
      _Color = color;
    }

    /// <summary>
    /// Gets the value of the value.
    /// </summary>
    public string Value
    {
      get { return _Value; }
    }

    /// <summary>
    /// Gets the unit of the value.
    /// </summary>
    public string Unit
    {
      get { return _Unit; }
    }

    /// <summary>
    /// Gets the color of a chart curve.
    /// </summary>
    public Color Color
    {
      get { return _Color; }
    }

    /// <summary>
    /// Gets the emptiness of the structure.
    /// </summary>
    public bool IsEmpty
    {
      get
      {
        // Only the field name decides emptiness, so default(GuiChartSourceValue) is empty whatever
        // its unit or color.
        if (String.IsNullOrEmpty(_Value))
          return true;
        return false;
      }
    }

    /// <summary>
    /// Gets hash code of the value.
    /// </summary>
    public override int GetHashCode()
    {
      // Null fields hash as 0, matching Object.Equals treating two nulls as equal; any field added
      // to Equals must be added here too.
      int hash = _Value != null ? _Value.GetHashCode() : 0;
      hash = 29 * hash + (_Unit != null ? _Unit.GetHashCode() : 0);
      hash = 29 * hash + _Color.GetHashCode();
      return hash;
    }

    /// <summary>
    /// Compares this object instance to another object.
    /// </summary>
    /// <param name="obj">The object instance to compare with this instance.</param>
    /// <returns></returns>
    public override Boolean Equals(Object obj)
    {
      // If not instance of the struct, return false. The obj param is also 
      // null in this case.
      if (!(obj is GuiChartSourceValue))
        return false;
      return Equals((GuiChartSourceValue)obj);
    }

    /// <summary>
    /// Compares this object instance to another GuiChartSourceValue object.
    /// </summary>
    /// <returns></returns>
    public Boolean Equals(GuiChartSourceValue value)
    {
      // Compare fields
      if (!Object.Equals(_Value, value._Value))
        return false;
      // A null unit and an empty unit are unequal, although IsEmpty treats null and empty alike.
      if (!Object.Equals(_Unit, value._Unit))
        return false;
      // Color equality compares the stored name and known-color state as well as ARGB, so
      // Color.Red and Color.FromArgb(255, 0, 0) count as different curves.
      if (!Object.Equals(_Color, value._Color))
        return false;

      // Value, unit and color are equal
      return true;
    }
  }
}
