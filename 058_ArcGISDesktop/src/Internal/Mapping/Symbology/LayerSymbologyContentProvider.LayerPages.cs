using System;
using System.Diagnostics;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The pages of a layer beside its renderer: display filters (of a feature layer), layer effects and the symbol level
  /// drawing of a group layer. Each is kept once per renderer target and layer, and shown again
  /// when it is opened again.
  /// </summary>
  public partial class LayerSymbologyContentProvider
  {
    public Task ShowSymbologyDisplayFilters() =>
      ShowLayerPage<SymbolizerDisplayFilterViewModel>(SelectedLayer is BasicFeatureLayer, () => new SymbolizerDisplayFilterViewModel(SelectedLayer, SelectedRendererTarget));

    public Task ShowLayerEffects() =>
      ShowLayerPage<LayerFeatureEffectsViewModel>(SelectedLayer != null, () => new LayerFeatureEffectsViewModel(SelectedLayer, SelectedRendererTarget));

    public Task ShowGroupLayerSLD() =>
      ShowLayerPage<SymbolLevelDrawingViewModel>(SelectedLayer is GroupLayer, () => new SymbolLevelDrawingViewModel(SelectedLayer, SelectedRendererTarget));

    private async Task ShowLayerPage<T>(bool layerSupported, Func<T> createPage) where T : SymbolizerViewModelBase
    {
      try
      {
        if (!layerSupported)
          return;

        Loading = true;

        this.SymbolizerBase = this._pageNavigator.GetPageOfType<T>(this.SelectedRendererTarget, this.SelectedLayer);
        if (this.SymbolizerBase != null)
        {
          _pageNavigator.SetActivePage(this.SelectedRendererTarget, this.SymbolizerBase, true);
          await this.SymbolizerBase.InitializeAsync();
          return;
        }

        this.SymbolizerBase = createPage();
        this._pageNavigator.AddPage(this.SelectedRendererTarget, this.SymbolizerBase);
        InitSharkFinTabNavigationAndBurgerMenuItems(false);
        await SymbolizerBase.InitializeAsync();
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
      finally
      {
        Loading = false;
      }
    }
  }
}
