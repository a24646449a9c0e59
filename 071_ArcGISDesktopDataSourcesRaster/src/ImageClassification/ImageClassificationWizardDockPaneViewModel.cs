/*
 * The wizard's dock pane offers ActivateAsync so callers can await activation, though Activate
 * runs synchronously first.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
  /// <summary>The image classification wizard's pane (esri_datasourcesraster_imageClassificationWizard).</summary>
  internal class ImageClassificationWizardDockPaneViewModel : RasterDockPaneBase
  {
    internal Task ActivateAsync()
    {
      Activate();
      // Already complete, because Activate has run by now.
      return Task.CompletedTask;
    }
  }
}
