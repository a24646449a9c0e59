/*
 * Holds one shared set of latitude and longitude display options, with change notification:
 * whether to show cardinal direction and which degree format to use. A static read-only property
 * exposes the single instance, so every reader sees the same values.
 */
using ArcGIS.Desktop.Core.Utilities;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class LatLongControlSettings : PropertyChangedBase
  {
    /// <summary>
    /// Cardinal directions show by default; DisplayType starts at its enum's default value.
    /// </summary>
    private bool _showCardinalDirection = true;
    public bool ShowCardinalDirection
    {
      get { return _showCardinalDirection; }
      set { SetProperty(ref _showCardinalDirection, value, () => ShowCardinalDirection); }
    }

    private DegreeDisplayType _displayType;
    public DegreeDisplayType DisplayType
    {
      get { return _displayType; }
      set { SetProperty(ref _displayType, value, () => DisplayType); }
    }
  }


  internal static class LatLongControlEnvironment
  {
    private static LatLongControlSettings _latLonControlSettings = new LatLongControlSettings();
    public static LatLongControlSettings Settings
    {
      get { return _latLonControlSettings; }
    }
  }
}
