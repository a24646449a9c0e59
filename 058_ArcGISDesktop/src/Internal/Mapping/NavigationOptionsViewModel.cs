using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Properties;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The navigation options of the map views. Its values are the user's settings: a view reads
  /// them when it is made (whether identify shows crosshairs).
  /// </summary>
  internal class NavigationOptionsViewModel : PropertyChangedBase
  {
    /// <summary>Whether identifying a feature shows crosshairs at the point.</summary>
    public bool PopupShowCrosshairs
    {
      get => Settings.Default.PopupShowCrosshairs;
      set
      {
        if (Settings.Default.PopupShowCrosshairs == value)
          return;
        Settings.Default.PopupShowCrosshairs = value;
        Settings.Default.Save();
        NotifyPropertyChanged();
      }
    }
  }
}
