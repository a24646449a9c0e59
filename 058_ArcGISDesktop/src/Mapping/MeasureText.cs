using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A line of measurement text shown in columns (the segment and the path); the columns of the lines
  /// are as wide as the widest text measured in them (MaxDesiredWidthConverter widens them).
  /// </summary>
  internal class MeasureText : PropertyChangedBase
  {
    private double _segmentColumnWidth;
    private double _pathColumnWidth;

    public double SegmentColumnWidth
    {
      get => _segmentColumnWidth;
      set => SetProperty(ref _segmentColumnWidth, value, () => SegmentColumnWidth);
    }

    public double PathColumnWidth
    {
      get => _pathColumnWidth;
      set => SetProperty(ref _pathColumnWidth, value, () => PathColumnWidth);
    }
  }
}
