using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Media;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.SpectralLibrary
{
  /// <summary>A sample of the spectral library browser's tree, with the brush its signature is drawn with.</summary>
  internal class SampleTreeInfoNodeViewModel : PropertyChangedBase
  {
    /// <summary>Whether the nodes show their cached brush (while the browser restores a selection) rather than their own.</summary>
    internal static bool UseCachedBrush;

    private Brush _sampleBrush;

    /// <summary>The brush kept for the node while its selection is restored.</summary>
    public Brush CachedBrush { get; set; }

    /// <summary>The brush the node's signature is drawn with.</summary>
    public Brush SampleBrush
    {
      get => UseCachedBrush && CachedBrush != null ? CachedBrush : _sampleBrush;
      set => SetProperty(ref _sampleBrush, value, () => SampleBrush);
    }
  }
}
