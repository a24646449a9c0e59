/*
 * Gives the anomaly detection wizard's pane an awaitable activation that activates at once and
 * returns an already completed task.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
  /// <summary>The anomaly detection wizard's pane (esri_datasourcesraster_anomalyDetectionWizard).</summary>
  internal class AnomalyDetectionWizardDockPaneViewModel : RasterDockPaneBase
  {
    internal Task ActivateAsync()
    {
      Activate();
      return Task.CompletedTask;
    }
  }
}
