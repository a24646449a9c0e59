/*
 * Gives the wizard's dock pane an awaitable activation that calls Activate synchronously.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
  /// <summary>The change detection wizard's pane (esri_datasourcesraster_changeDetectionWizard).</summary>
  internal class ChangeDetectionWizardDockPaneViewModel : RasterDockPaneBase
  {
    internal Task ActivateAsync()
    {
      Activate();
      // The task is already complete, so awaiting callers continue once Activate has returned.
      return Task.CompletedTask;
    }
  }
}
