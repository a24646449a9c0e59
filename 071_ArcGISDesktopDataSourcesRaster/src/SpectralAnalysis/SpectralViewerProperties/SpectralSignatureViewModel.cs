using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralViewerProperties
{
  /// <summary>
  /// The spectral signature pane's model over a spectral viewer: its data view shows the viewer's library, its axes
  /// view the chart's axes; the viewer tells it when either changes.
  /// </summary>
  internal class SpectralSignatureViewModel : PropertyChangedBase
  {
    public void OnSpectralLibraryUpdated() => NotifyPropertyChanged("SpectralLibrary");

    public void OnChartMetaDataChanged() => NotifyPropertyChanged("ChartMetaData");
  }
}
