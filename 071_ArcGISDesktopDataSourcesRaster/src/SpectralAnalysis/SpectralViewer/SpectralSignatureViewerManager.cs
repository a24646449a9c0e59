using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralViewer
{
  /// <summary>Opens spectral signature viewers: each one a pane of its own (esri_datasourcesraster_spectralSignatureViewerPane).</summary>
  internal class SpectralSignatureViewerManager
  {
    internal const string c_PaneID = "esri_datasourcesraster_spectralSignatureViewerPane";

    internal static SpectralSignatureViewerManager Instance { get; } = new SpectralSignatureViewerManager();

    /// <summary>A new viewer pane; content (null: none) is handed to it. Null where the pane can't be made.</summary>
    internal Pane CreateSpectralSignatureViewer(object content) =>
      content == null ? FrameworkApplication.Panes.Create(c_PaneID) : FrameworkApplication.Panes.Create(c_PaneID, content);
  }
}
