using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Raster.Symbology
{
  /// <summary>
  /// The base of the symbology pane's colorizer pages of a raster layer.
  /// </summary>
  public abstract partial class ColorizerViewModelBase : SymbolizerViewModelBase
  {
    protected ColorizerViewModelBase(BasicRasterLayer layer)
      : base(layer, RendererTarget.Default)
    {
    }

    /// <summary>The field a page's values come from was changed in its field picker: the page applies it.</summary>
    internal static void OnValueFieldSelectionChanged(ColorizerViewModelBase colorizer) =>
      Models.Utilities.Util.NonAwaitCall(() => colorizer.ValueFieldSelectionChanged());

    /// <summary>Applies a changed value field; a page without a field picker has none to apply.</summary>
    internal virtual Task ValueFieldSelectionChanged() => Task.CompletedTask;

    /// <summary>The page of a colorizer type for a raster layer; null for a type that has no page.</summary>
    public static ColorizerViewModelBase Create(RasterColorizerType colorizerType, BasicRasterLayer layer)
    {
      switch (colorizerType)
      {
        case RasterColorizerType.RGBColorizer:
          return new RGBColorizerViewModel(layer);
        case RasterColorizerType.ClassifyColorizer:
          return new ClassifyColorizerViewModel(layer);
        case RasterColorizerType.UniqueValueColorizer:
          return new UniqueValueColorizerViewModel(layer);
        default:
          return null;
      }
    }
  }
}
