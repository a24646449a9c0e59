using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralLibrary
{
  /// <summary>The spectral library browser's pane (esri_datasourcesraster_spectralLibraryBrowseDockPane).</summary>
  internal class SpectralLibraryBrowseDockPaneViewModel : SpectralLibraryBrowseViewModel
  {
  }
}
