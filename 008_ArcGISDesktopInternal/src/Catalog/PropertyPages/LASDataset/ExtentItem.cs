using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.LASDataset
{
  /// <summary>
  /// One row of the LAS dataset's extent: a coordinate's minimum, maximum and range.
  /// </summary>
  public class ExtentItem : ViewModelBase
  {
    private string _coordinateName;
    public string CoordinateName
    {
      get { return _coordinateName; }
      set { SetProperty(ref _coordinateName, value, () => CoordinateName); }
    }

    private double _minValue;
    public double MinValue
    {
      get { return _minValue; }
      set { SetProperty(ref _minValue, value, () => MinValue); }
    }

    private double _maxValue;
    public double MaxValue
    {
      get { return _maxValue; }
      set { SetProperty(ref _maxValue, value, () => MaxValue); }
    }

    private double _range;
    public double Range
    {
      get { return _range; }
      set { SetProperty(ref _range, value, () => Range); }
    }
  }
}
