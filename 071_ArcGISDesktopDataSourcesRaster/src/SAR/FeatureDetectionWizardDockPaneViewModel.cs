using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.SAR
{
  /// <summary>The SAR feature detection wizard's pane (esri_datasourcesraster_sarFeatureDetectionWizard); its pages' view models: no file holds them.</summary>
  internal class FeatureDetectionWizardDockPaneViewModel : RasterDockPaneBase
  {
    internal Task ActivateAsync()
    {
      Activate();
      return Task.CompletedTask;
    }
  }
}
