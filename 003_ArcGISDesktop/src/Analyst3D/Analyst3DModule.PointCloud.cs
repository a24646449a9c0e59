using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Analyst3D
{
  public partial class Analyst3DModule
  {
    private static Internal.DesktopService.IPointCloudLayerService PointCloudLayerService => MappingModule.Current.PointCloudLayerService;

    /// <summary>The values of a point field of the point cloud layer (class codes, flags) with their labels (valueLabel: the value leads the label).</summary>
    internal static Task<Tuple<int[], string[]>> InternalQueryPointCloudAttributeLabels(int projectID, string layerPath, string field, bool valueLabel, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        PointCloudLayerService.QueryPointCloudAttributeLabels(projectID, layerPath, field, valueLabel, out int[] values, out string[] labels);
        return Tuple.Create(values, labels);
      }, progressor);
    }

    /// <summary>The class codes that the point cloud layer's points hold.</summary>
    internal static Task<int[]> InternalQueryPointCloudClassCodes(int projectID, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        PointCloudLayerService.QueryPointCloudClassCodes(projectID, layerPath, out int[] classCodes);
        return classCodes;
      }, progressor);
    }

    /// <summary>The classification flags that the point cloud layer's points hold.</summary>
    internal static Task<int[]> InternalQueryPointCloudFlags(int projectID, string layerPath, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        PointCloudLayerService.QueryPointCloudFlags(projectID, layerPath, out int[] flags);
        return flags;
      }, progressor);
    }

    /// <summary>Writes the point cloud layer's changed definition (CIM XML) back to the engine.</summary>
    internal static Task InternalUpdatePointCloudLayerDefinition(int projectID, string mapPath, string layerPath, string layerDefXml, Progressor progressor)
    {
      return QueuedTask.Run(() => PointCloudLayerService.UpdatePointCloudLayerDefinition(projectID, mapPath, layerPath, layerDefXml), progressor);
    }

    /// <summary>The percents of the point cloud layer's points whose field is below the minimum and below the maximum.</summary>
    internal static Task<Tuple<double, double>> InternalQueryPointCloudPercentileFromMinMax(int projectID, string layerPath, string field, double minValue, double maxValue)
    {
      return QueuedTask.Run(() =>
      {
        PointCloudLayerService.QueryPercentileFromMinMax(projectID, layerPath, field, minValue, maxValue, out double minPercentile, out double maxPercentile);
        return Tuple.Create(minPercentile, maxPercentile);
      });
    }

    /// <summary>The values of the point cloud layer's field at the percents of its points.</summary>
    internal static Task<Tuple<double, double>> InternalQueryPointCloudMinMaxFromPercentile(int projectID, string layerPath, string field, double minPercentile, double maxPercentile)
    {
      return QueuedTask.Run(() =>
      {
        PointCloudLayerService.QueryMinMaxFromPercentile(projectID, layerPath, field, minPercentile, maxPercentile, out double minValue, out double maxValue);
        return Tuple.Create(minValue, maxValue);
      });
    }

    /// <summary>A new renderer of the type on the field (with its transform) that the engine makes for the point cloud layer.</summary>
    internal static Task<ArcGIS.Core.Internal.CIM.CIMPointCloudRenderer> InternalCreatePointCloudRendererAsync(int projectID, string mapPath, string layerPath,
      PointCloudRendererType rendererType, string field, ArcGIS.Core.CIM.PointCloudFieldTransformType fieldTransformType, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        string xml = PointCloudLayerService.CreatePointCloudRenderer(projectID, mapPath, layerPath, rendererType, field, fieldTransformType)?.GetXMLString();
        return string.IsNullOrEmpty(xml) ? null : PointCloudLayer.ReadRenderer(xml);
      }, progressor);
    }

    /// <summary>Writes the point cloud layer's renderer (CIM XML) to the engine.</summary>
    internal static Task UpdatePointCloudRendererAsync(int projectID, string mapPath, string layerPath, string rendererXml, Progressor progressor)
    {
      return QueuedTask.Run(() => PointCloudLayerService.UpdatePointCloudRenderer(projectID, mapPath, layerPath, MappingModule.MakePayloads(new[] { rendererXml })[0]), progressor);
    }

    /// <summary>The fields of the point cloud layer that a renderer of the type can draw by; null when it has none.</summary>
    internal static Task<string[]> InternalQueryPointCloudRendererFields(int projectID, string layerPath, PointCloudRendererType rendererType, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        PointCloudLayerService.QueryPointCloudRendererFields(projectID, layerPath, rendererType, out string[] fieldNames);
        return fieldNames;
      }, progressor);
    }

    /// <summary>Shows a new renderer of the type on the field for the selected point cloud layer in its symbology pane.</summary>
    internal static Task CreatePointCloudContentInSymbologyDockPane(PointCloudRendererType rendererType, string field, ArcGIS.Core.CIM.PointCloudFieldTransformType fieldTransformType)
    {
      var layer = MappingInternal.ActiveTOC.MostRecentlySelectedLayer as PointCloudLayer;
      var contentProvider = layer == null ? null : Internal.Analyst3D.Symbology.PointCloudLayerRendererUtils.GetLayerSymbologyContentProvider(layer);
      if (contentProvider == null)
        return Task.CompletedTask;
      return contentProvider.CreatePointCloudRendererInSymbologyPane(layer, rendererType, field, fieldTransformType);
    }

    /// <summary>
    /// Shows the selected point cloud layer's symbology in the symbology pane (the layer's contents the pane keeps, or new
    /// ones) and brings the pane up.
    /// </summary>
    internal static async Task OnClick_ShowAnalyst3DLayerSymbologyDockPane()
    {
      var pane = FrameworkApplication.DockPaneManager.Find("esri_mapping_symbologyDockPane") as SymbologyDockPaneContentProvider;
      var layer = MappingInternal.ActiveTOC.MostRecentlySelectedLayer as PointCloudLayer;
      if (pane == null || layer == null)
        return;
      var identifier = new LayerContentIdentifier(layer);
      if (pane.GetLayerContent(identifier) is not Internal.Analyst3D.Symbology.PointCloudLayerSymbologyContentProvider contentProvider)
      {
        contentProvider = new Internal.Analyst3D.Symbology.PointCloudLayerSymbologyContentProvider(layer);
        await contentProvider.SetRendererItemsVisibility();
      }
      pane.ShowLayerContent(identifier, contentProvider);
      pane.Activate();
      if (!contentProvider.Initialized)
        await contentProvider.Initialize();
    }
  }
}
