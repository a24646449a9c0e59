using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// What a number format picker offers and what was picked: the kinds of format it lists (dates and times, or
  /// numbers), the format chosen, and the sample value shown with it.
  /// </summary>
  public class NumberFormatPickerProperties : PropertyChangedBase
  {
    private CIMNumberFormat _currentNumberFormat;
    private List<SupportedNumberFormat> _supportedNumberFormats;
    private double _numericSample;
    private string _stringSample;

    /// <summary>Without a list of formats, the picker offers every kind of number format.</summary>
    public NumberFormatPickerProperties(bool isForDate, bool showDateFormats = false, bool showTimeFormats = false, bool showNumericFormats = true,
      bool showCustomFormat = true, IEnumerable<SupportedNumberFormat> supportedNumberFormats = null)
    {
      IsForDate = isForDate;
      ShowDateFormats = showDateFormats;
      ShowTimeFormats = showTimeFormats;
      ShowNumericFormats = showNumericFormats;
      ShowCustomFormat = showCustomFormat;
      _supportedNumberFormats = supportedNumberFormats?.ToList() ?? new List<SupportedNumberFormat>() { SupportedNumberFormat.All };
    }

    public bool IsForDate { get; }
    public bool ShowDateFormats { get; }
    public bool ShowTimeFormats { get; }
    public bool ShowNumericFormats { get; }
    public bool ShowCustomFormat { get; }

    public CIMNumberFormat CurrentNumberFormat
    {
      get => _currentNumberFormat;
      set => SetProperty(ref _currentNumberFormat, value);
    }

    public List<SupportedNumberFormat> SupportedNumberFormats
    {
      get => _supportedNumberFormats;
      set => SetProperty(ref _supportedNumberFormats, value);
    }

    /// <summary>The value formatted as the sample.</summary>
    public double NumericSample
    {
      get => _numericSample;
      set => SetProperty(ref _numericSample, value);
    }

    /// <summary>The sample value as the current format writes it.</summary>
    public string StringSample
    {
      get => _stringSample;
      set => SetProperty(ref _stringSample, value);
    }
  }
}
