using ArcGIS.Desktop.DataSourcesRaster.SAR;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  public sealed partial class DataSourcesRasterModule
  {
    /// <summary>Opens the SAR feature detection wizard's pane (the SAR tools gallery's item).</summary>
    internal static async void LaunchSARFeatureDetectionWizard()
    {
      if (FrameworkApplication.DockPaneManager.Find("esri_datasourcesraster_sarFeatureDetectionWizard") is not FeatureDetectionWizardDockPaneViewModel dockPane)
        return;
      await dockPane.ActivateAsync();
    }
  }
}
