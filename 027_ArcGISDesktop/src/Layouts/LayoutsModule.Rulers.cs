namespace ArcGIS.Desktop.Layouts
{
  public sealed partial class LayoutsModule
  {
    /// <summary>Syncs the views' rulers again (the ruler properties dialog changed their units or origin).</summary>
    internal static void RefreshRulers() => ArcGIS.Desktop.Internal.Layouts.Control.RulerControlVM.SyncAll();
  }
}
