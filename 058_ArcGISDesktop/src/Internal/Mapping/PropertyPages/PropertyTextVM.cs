using System;
using System.Globalization;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>
  /// The text box of one locator property (a number or a text) on a locator page: its value, the bounds the
  /// definition gives it, and the property element it is written back as. A change tells the page, which
  /// then counts as modified.
  /// </summary>
  public class PropertyTextVM<T> : ControlVMBase
  {
    private T _value;

    public PropertyTextVM(IControlParent parent, string propName) : base(parent, propName)
    {
    }

    /// <summary>The property's name in the locator definition.</summary>
    public string PropName => _propName;

    public T Value
    {
      get { return _value; }
      set
      {
        if (SetProperty(ref _value, value, () => Value))
          _parent?.NotifyChanged(_propName, true);
      }
    }

    public double? MaxInclusive { get; set; }
    public double? MinInclusive { get; set; }
    public double? MaxExclusive { get; set; }
    public double? MinExclusive { get; set; }

    /// <summary>The error of the value against its bounds (an empty text, a number out of them); null when it is valid.</summary>
    public string ValidateProperty()
    {
      if (_value == null || (_value is string text && text.Length == 0))
        return typeof(T) == typeof(string) ? MapFindRes.EmptyStringError : null;
      if (!(_value is IConvertible))
        return null;
      double number;
      try
      {
        number = Convert.ToDouble(_value, CultureInfo.InvariantCulture);
      }
      catch (FormatException)
      {
        return null;
      }
      if ((MaxInclusive.HasValue && number > MaxInclusive.Value) || (MinInclusive.HasValue && number < MinInclusive.Value) ||
          (MaxExclusive.HasValue && number >= MaxExclusive.Value) || (MinExclusive.HasValue && number <= MinExclusive.Value))
        return MapFindRes.OutOfRangeError;
      return null;
    }

    /// <summary>The property element of the value in a definition's section; empty while there is no value.</summary>
    public string ToXml()
    {
      if (_value == null)
        return string.Empty;
      string text = Convert.ToString(_value, CultureInfo.InvariantCulture);
      return string.Format("<property ref=\"{0}\" value=\"{1}\" />", _propName, System.Security.SecurityElement.Escape(text));
    }
  }
}
