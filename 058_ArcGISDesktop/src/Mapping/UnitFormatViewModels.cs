using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The format dialog of a geographic location unit (909003 to 909005): decimal places, labels and
  /// which of latitude and longitude comes first.
  /// </summary>
  internal class LocationUnitFormatViewModel : ViewModelBase
  {
    private bool? _dialogResult;
    public bool? DialogResult { get { return _dialogResult; } set { SetProperty(ref _dialogResult, value, () => DialogResult); } }
    public int PECode { get; set; }
    public int DecimalPlaces { get; set; }
    public bool ShowLabels { get; set; }
    public bool IsLatLon { get; set; }
    public bool IsLonLat { get; set; }
  }

  /// <summary>
  /// The format dialog of the MGRS and USNG location units (909000, 909001): the accuracy, shown as
  /// a distance, and labels. The precision is the digits given for each axis, 0 (100 km) to 5 (1 m).
  /// </summary>
  internal class MGRSFormatViewModel : ViewModelBase
  {
    /// <summary>The accuracies by precision.</summary>
    internal static readonly string[] Accuracies = { "100 km", "10 km", "1 km", "100 m", "10 m", "1 m" };

    private bool? _dialogResult;
    public bool? DialogResult { get { return _dialogResult; } set { SetProperty(ref _dialogResult, value, () => DialogResult); } }
    public int Precision { get; set; }
    public string AccuracyVal { get; set; }
    public bool ShowLabels { get; set; }

    /// <summary>The accuracy of a precision; one above 5 gives 1 m, one below 0 gives 100 km.</summary>
    public string SetAccuracyValFromAccuracy(int precision)
    {
      return Accuracies[Math.Clamp(precision, 0, Accuracies.Length - 1)];
    }

    /// <summary>The precision of an accuracy; an accuracy not in the list gives 5 (1 m).</summary>
    public int SetAccuracyFromAccuracyVal(string accuracyVal)
    {
      int index = Array.IndexOf(Accuracies, accuracyVal);
      return index < 0 ? Accuracies.Length - 1 : index;
    }
  }

  /// <summary>The numeric format dialog of a linear location unit; it edits the format it is given.</summary>
  internal class NumericFormatViewModel : ViewModelBase
  {
    private bool? _dialogResult;

    public NumericFormatViewModel(CIMNumericFormat numericFormat)
    {
      NumericFormat = numericFormat;
    }

    public bool? DialogResult { get { return _dialogResult; } set { SetProperty(ref _dialogResult, value, () => DialogResult); } }
    public CIMNumericFormat NumericFormat { get; set; }
  }

  /// <summary>The format dialog of a direction unit; it edits the format it is given.</summary>
  internal class DirectionFormatViewModel : ViewModelBase
  {
    private bool? _dialogResult;

    public DirectionFormatViewModel(CIMDirectionFormat directionFormat)
    {
      NumericFormat = directionFormat;
    }

    public bool? DialogResult { get { return _dialogResult; } set { SetProperty(ref _dialogResult, value, () => DialogResult); } }
    public CIMDirectionFormat NumericFormat { get; set; }
  }
}
