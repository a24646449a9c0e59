namespace ArcGIS.Desktop.Internal.Framework.Ribbon
{
  /// <summary>The main window's handling of its ribbon tabs: the user's choice to keep the tab shown when another pane becomes active.</summary>
  public sealed class TabManager
  {
    /// <summary>The ribbon keeps the tab the user chose when another pane becomes active (the user's setting).</summary>
    public bool TabKeptActive
    {
      get => ArcGIS.Desktop.Framework.Properties.Settings.Default.KeepTabActive;
      set => ArcGIS.Desktop.Framework.Properties.Settings.Default.KeepTabActive = value;
    }
  }
}
