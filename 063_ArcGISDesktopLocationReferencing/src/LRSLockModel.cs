using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// One row of the locks table: a lock the engine reports (the route or line locked, by whom, in
  /// which version, on which network or event) with the row's selected and highlighted states.
  /// </summary>
  internal class LRSLockModel : PropertyChangedBase
  {
    private bool _isSelected;
    private bool _isHighlighted;

    internal LRSLockModel(DetailedLockInfo info)
    {
      Info = info;
    }

    internal DetailedLockInfo Info { get; }

    public int ServiceLayerId => Info.ServiceLayerId;
    public int NetworkId => Info.NetworkId;
    public string NetworkName => Info.NetworkName;
    public string RouteOrLineId => Info.RouteId;
    public string RouteOrLineName => Info.RouteName;
    public bool IsLine => Info.IsLineId;
    public string LockUser => Info.LockUser;
    public string LockVersion => Info.LockVersion;
    public string EventFeatureClassName => Info.EventFeatureClassName;
    public ReleasableStatus LockReleasableStatus => Info.LockReleasableStatus;

    /// <summary>The lock's time, which the engine gives as an OLE automation date.</summary>
    public DateTime LockDateTime => DateTime.FromOADate(Info.LockDateTime);

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value, () => IsSelected);
    }

    public bool IsHighlighted
    {
      get => _isHighlighted;
      set => SetProperty(ref _isHighlighted, value, () => IsHighlighted);
    }
  }
}
