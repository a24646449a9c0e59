using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Symbology;

namespace ArcGIS.Desktop.Internal.Mapping.Raster.Symbology
{
  public abstract partial class ColorizerViewModelBase
  {
    /// <summary>Reads the raster layer's colorizer anew (from the engine) into the page.</summary>
    public override async Task Refresh(bool background = false)
    {
      if (SelectedLayer is not IInternalBasicRasterLayer layer)
        return;
      await RefreshAsync(layer, await layer.GetColorizerAsync(true), background);
    }

    /// <summary>Shows the layer's colorizer on the page; a page that shows none of it has nothing to read.</summary>
    protected virtual Task RefreshAsync(IInternalBasicRasterLayer layer, CIMRasterColorizer colorizer, bool background = false) => Task.CompletedTask;
  }
}
