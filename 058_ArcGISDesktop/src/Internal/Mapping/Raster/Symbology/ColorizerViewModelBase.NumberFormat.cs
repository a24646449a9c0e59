using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Raster.Symbology
{
  public abstract partial class ColorizerViewModelBase
  {
    /// <summary>True when the page's raster layer holds a classify colorizer, the one colorizer whose class labels take a number format.</summary>
    internal static bool SupportsNumberFormatting(ColorizerViewModelBase colorizer) =>
      (colorizer?.SelectedLayer as IInternalBasicRasterLayer)?.Colorizer is CIMRasterClassifyColorizer;

    /// <summary>The number format picked in the format labels page: the layer's classify colorizer takes it and goes to the engine.</summary>
    internal static async Task UpdateNumberFormatAsync(ColorizerViewModelBase colorizer, CIMNumberFormat numberFormat)
    {
      if (colorizer?.SelectedLayer is not IInternalBasicRasterLayer layer)
        return;
      if (await layer.GetColorizerAsync(false) is not CIMRasterClassifyColorizer classify)
        return;
      classify.NumberFormat = numberFormat;
      await layer.SetColorizerAsync();
    }
  }
}
