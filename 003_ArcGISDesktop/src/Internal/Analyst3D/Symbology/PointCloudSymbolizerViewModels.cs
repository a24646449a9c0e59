using System;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Analyst3D.Symbology.PointCloudStretchItems;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
  // The symbology pages of a point cloud layer's renderer, by the kind of renderer (PointCloudLayerUtils picks them by the
  // layer's renderer type): each is a page of the layer's one renderer, with the base page's legend, symbol picking and refresh.

  /// <summary>The page of a point cloud stretch renderer: its value range (and the percents of the points it spans) and color ramp.</summary>
  internal class PointCloudStretchSymbolizerViewModel : SymbolizerViewModelBase
  {
    public PointCloudStretchSymbolizerViewModel(PointCloudLayer selectedLayer) : base(selectedLayer, RendererTarget.Undefined)
    {
      StretchSourceInputItem = new StretchItem(this);
    }

    public StretchItem StretchSourceInputItem { get; }

    /// <summary>Shows the layer's stretch range, then the page is ready.</summary>
    public override async Task InitializeAsync(string identifier = null)
    {
      if (await QueryStretchRenderer() is CIMPointCloudStretchRenderer renderer)
        await StretchSourceInputItem.SetMinMax(false, renderer.RangeMin, renderer.RangeMax);
      await base.InitializeAsync(identifier);
    }

    public bool CanUpdateSymbolizer() => ViewModelInitialized;

    /// <summary>Puts the page's range and color ramp on the layer's stretch renderer (an undoable step of the pane when it shows the layer).</summary>
    public async Task UpdateSymbolizer()
    {
      var layer = SelectedLayer as PointCloudLayer;
      if (!(await QueryStretchRenderer() is CIMPointCloudStretchRenderer oldRenderer))
        return;
      var renderer = CIMPointCloudStretchRenderer.FromXml(oldRenderer.ToXml());
      renderer.RangeMin = StretchSourceInputItem.MinValue;
      renderer.RangeMax = StretchSourceInputItem.MaxValue;
      if (StretchSourceInputItem.CurrentColorRamp?.ColorRamp != null)
        renderer.ColorRamp = StretchSourceInputItem.CurrentColorRamp.ColorRamp;
      var contentProvider = PointCloudLayerRendererUtils.GetLayerSymbologyContentProvider(layer);
      if (contentProvider != null)
        await PointCloudLayerUtils.UpdateLayerRenderer(contentProvider, layer, oldRenderer, renderer);
      else
        await layer.UpdateRenderer(renderer);
    }

    /// <summary>The percents of the points below the minimum and below the maximum of the range, on the renderer's field.</summary>
    public async Task<Tuple<int, int>> QueryPercentMinMax(double minValue, double maxValue)
    {
      var renderer = await QueryStretchRenderer();
      var percents = await Analyst3DModule.InternalQueryPointCloudPercentileFromMinMax(Project.Current.GetID(), SelectedLayer.URI, renderer?.Field, minValue, maxValue);
      return Tuple.Create((int)Math.Round(percents.Item1), (int)Math.Round(percents.Item2));
    }

    /// <summary>The values of the renderer's field at the percents of the points.</summary>
    public async Task<Tuple<double, double>> QueryMinMax(int minPercent, int maxPercent)
    {
      var renderer = await QueryStretchRenderer();
      return await Analyst3DModule.InternalQueryPointCloudMinMaxFromPercentile(Project.Current.GetID(), SelectedLayer.URI, renderer?.Field, minPercent, maxPercent);
    }

    private async Task<CIMPointCloudRenderer> QueryStretchRenderer() =>
      SelectedLayer is PointCloudLayer layer ? await layer.QueryRenderer() as CIMPointCloudStretchRenderer : null;
  }

  /// <summary>The page of a point cloud class breaks renderer.</summary>
  internal class PointCloudClassBreaksSymbolizerViewModel : SymbolizerViewModelBase
  {
    public PointCloudClassBreaksSymbolizerViewModel(PointCloudLayer selectedLayer) : base(selectedLayer, RendererTarget.Undefined) { }
  }

  /// <summary>The page of a point cloud unique value renderer.</summary>
  internal class PointCloudUniqueValueSymbolizerViewModel : SymbolizerViewModelBase
  {
    public PointCloudUniqueValueSymbolizerViewModel(PointCloudLayer selectedLayer) : base(selectedLayer, RendererTarget.Undefined) { }
  }

  /// <summary>The page of a point cloud RGB renderer.</summary>
  internal class PointCloudRGBSymbolizerViewModel : SymbolizerViewModelBase
  {
    public PointCloudRGBSymbolizerViewModel(PointCloudLayer selectedLayer) : base(selectedLayer, RendererTarget.Undefined) { }
  }
}
