using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  /// <summary>The new ortho / reality workspace wizard's pane (esri_datasourcesraster_orthoMappingWorkspaceWizard).</summary>
  internal class OrthoWorkspaceWizardDockPaneViewModel : RasterDockPaneBase
  {
    /// <summary>The kind of workspace the wizard makes now.</summary>
    internal esriImgWksCreationMode CreationMode { get; private set; }

    internal Task ActivateAsync(esriImgWksCreationMode mode)
    {
      CreationMode = mode;
      Activate();
      return Task.CompletedTask;
    }
  }
}
