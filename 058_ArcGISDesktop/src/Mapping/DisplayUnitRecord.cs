using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// One entry of a unit list of the unit settings: the unit's projection engine code and whether it is
  /// its list's default. The location and direction records add their formats.
  /// </summary>
  internal class DisplayUnitRecord : PropertyChangedBase
  {
    /// <summary>The settings whose list holds this record; they are marked modified when it changes.</summary>
    protected UnitSettingsViewModel _parent;
    private int _peCode = -1;
    private bool _isDefault;

    public DisplayUnitRecord(UnitSettingsViewModel parent)
    {
      _parent = parent;
    }

    /// <summary>The unit's projection engine code; -1 for a unit not defined.</summary>
    public int PECode
    {
      get { return _peCode; }
      set { SetProperty(ref _peCode, value, () => PECode); }
    }

    /// <summary>True while the record is its list's default unit; the list's DefaultUnit sets it.</summary>
    public bool IsDefault
    {
      get { return _isDefault; }
      set { SetProperty(ref _isDefault, value, () => IsDefault); }
    }

    /// <summary>The geodesy service that formats the records' sample locations.</summary>
    protected static IGeodesyService GeodesyService => GeodesyUtilities.GeodesyService;
  }
}
