using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Raster.Symbology
{
  /// <summary>
  /// The symbology pane's page beside the RGB page that picks the red, green and blue bands by their
  /// wavelengths.
  /// </summary>
  internal class RGBColorizerWavelengthSelectorViewModel : SymbolizerViewModelBase
  {
    public RGBColorizerWavelengthSelectorViewModel(BasicRasterLayer layer)
      : base(layer, RendererTarget.Default)
    {
    }

    /// <summary>Whether the bands of the layer's raster carry wavelengths.</summary>
    public static Task<bool> SupportsWavelengthSelection(BasicRasterLayer layer)
    {
      if (layer?.Map == null)
        return Task.FromResult(false);

      return QueuedTask.Run(() =>
      {
        var wavelengths = MappingModule.Current.RasterLayerService.QueryRasterBandWavelengths(layer.ProjectID, layer.Map.URI, layer.URI);
        return wavelengths != null && wavelengths.Any(wavelength => !string.IsNullOrEmpty(wavelength));
      });
    }
  }
}
