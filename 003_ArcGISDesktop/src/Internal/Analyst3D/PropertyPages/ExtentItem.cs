/*
 * Holds one coordinate axis of a dataset extent as a bindable row: a name, a minimum, a maximum
 * and a range, each with change notification. The string properties format the numbers each time
 * they are read. When Unit is set, the format comes from the matching display unit of the current
 * display-unit environment. Otherwise a shared format with fifteen decimals and digit grouping is
 * used.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  public class ExtentItem : ViewModelBase
  {
    private static readonly NumberFormat<CIMNumericFormat> LongFormat = new NumberFormat<CIMNumericFormat> (new CIMNumericFormat{ RoundingOption = esriRoundingOptionEnum.esriRoundNumberOfDecimals, RoundingValue = 15, UseSeparator = true}) ;

    private string _coordinateName;
    public string CoordinateName
    {
      get => _coordinateName;
      set => SetProperty(ref _coordinateName, value, () => CoordinateName);
    }

    private double _minValue;
    public double MinValue
    {
      get => _minValue;
      set => SetProperty(ref _minValue, value, () => MinValue);
    }
    public string MinValueString => ValueToString(MinValue);

    private double _maxValue;
    public double MaxValue
    {
      get => _maxValue;
      set => SetProperty(ref _maxValue, value, () => MaxValue);
    }
    public string MaxValueString => ValueToString(MaxValue);

    private double _range;
    public double Range
    {
      get => _range;
      set => SetProperty(ref _range, value, () => Range);
    }
    public string RangeString => ValueToString(Range);

    public LinearUnit Unit { get; set; }

    /// <summary>
    /// Finds the environment's map linear unit whose PECode equals Unit.FactoryCode, or the default
    /// map linear unit when none matches. It then builds a new formatter from that unit's numeric
    /// format on every call.
    /// </summary>
    private string ValueToString(double value)
    {
      DisplayUnitEnvironment environment = DisplayUnitEnvironment.GetEnvironment;
      if (Unit != null)
      {
        var du = environment.MapLinearUnits.FirstOrDefault(du => du.PECode == Unit.FactoryCode) ?? environment.DefaultMapLinearUnit;
        return new NumberFormat<CIMNumericFormat>(du.NumericFormat).FormatNumber(value);
      }
      return LongFormat.FormatNumber(value);
    }

  }
}
