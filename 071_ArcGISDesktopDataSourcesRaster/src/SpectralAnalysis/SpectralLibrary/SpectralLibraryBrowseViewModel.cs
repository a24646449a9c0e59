using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralLibrary
{
  /// <summary>
  /// The spectral library browser's model: whether its library shows a type column and which
  /// colour its sample nodes show.
  /// </summary>
  internal class SpectralLibraryBrowseViewModel : DockPane
  {
    private bool _inputSpectralLibraryIsNotEsriOrEnvi;

    /// <summary>Whether the input library is of neither of the two known formats; the view shows the type column then.</summary>
    public bool InputSpectralLibraryIsNotEsriOrEnvi
    {
      get => _inputSpectralLibraryIsNotEsriOrEnvi;
      set => SetProperty(ref _inputSpectralLibraryIsNotEsriOrEnvi, value, () => InputSpectralLibraryIsNotEsriOrEnvi);
    }

    /// <summary>The sample nodes show the brush cached on them.</summary>
    internal void UseSampleTreeViewModelCachedColor()
    {
      SampleTreeInfoNodeViewModel.UseCachedBrush = true;
    }

    /// <summary>The sample nodes show their own brush again.</summary>
    internal void UseSampleTreeViewModelCalculatedColor()
    {
      SampleTreeInfoNodeViewModel.UseCachedBrush = false;
    }
  }
}
