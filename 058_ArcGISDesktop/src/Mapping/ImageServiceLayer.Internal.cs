using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The image service layer as the other parts see it through IInternalImageServiceLayer: the
  /// service's state the engine reports, its info, mosaic rule and compression, its cache, and its
  /// catalog (the table of the service's rasters) with the catalog's selection.
  /// </summary>
  public partial class ImageServiceLayer : IInternalImageServiceLayer
  {
    /// <summary>Whether the service's rasters can be selected, as the engine reports it; whether the layer supports selection when unreported.</summary>
    bool IInternalImageServiceLayer.Selectable => GetProperty(LayerProperty.Selectability) is { } selectable ? Convert.ToBoolean(selectable) : SupportsSelection;

    bool IInternalImageServiceLayer.SourceServiceHasCache => GetProperty(LayerProperty.SourceServiceHasCache) is { } hasCache && Convert.ToBoolean(hasCache);

    bool IInternalImageServiceLayer.SourceServiceIsTilesOnly => GetProperty(LayerProperty.SourceServiceIsTilesOnly) is { } tilesOnly && Convert.ToBoolean(tilesOnly);

    bool IInternalImageServiceLayer.IsRenderingRuleApplied => GetProperty(LayerProperty.IsRenderingRuleApplied) is { } applied && Convert.ToBoolean(applied);

    /// <summary>Whether the service's data can be downloaded: the engine's export permission for image services.</summary>
    bool IInternalImageServiceLayer.DownloadEnabled => ((IInternalMapMember)this).CanExportData;

    /// <summary>The service's info (its keys as the service names them); on the worker thread.</summary>
    INativePropertySet IInternalImageServiceLayer.GetServiceInfo()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      return MappingModule.Current.RasterLayerService.QueryImageServiceInfo(ProjectID, Map?.URI, URI);
    }

    Task<INativePropertySet> IInternalImageServiceLayer.GetImageServiceInfoAsync() => QueuedTask.Run(() => ((IInternalImageServiceLayer)this).GetServiceInfo());

    Task<CIMMosaicRule> IInternalImageServiceLayer.GetMosaicRuleAsync() => QueuedTask.Run(() => GetMosaicRule());

    Task IInternalImageServiceLayer.SetMosaicRuleAsync(CIMMosaicRule mosaicRule) =>
      QueuedTask.Run(() => MappingModule.Current.RasterLayerService.UpdateLayerMosaicRule(ProjectID, Map?.URI, URI,
        mosaicRule == null ? null : XmlUtil.SerializeCartoXObject(mosaicRule)));

    /// <summary>The compression and its quality, from the layer's definition; null when it has none.</summary>
    Task<Tuple<string, int>> IInternalImageServiceLayer.GetCompressionInfoAsync() =>
      QueuedTask.Run(() => GetDefinition() is CIMImageServiceLayer definition ? Tuple.Create(definition.Compression, definition.CompressionQuality) : null);

    Task IInternalImageServiceLayer.SetCompressionAsync(string compression, int quality) =>
      QueuedTask.Run(() => MappingModule.Current.RasterLayerService.UpdateLayerCompression(ProjectID, Map?.URI, URI, compression, quality));

    /// <summary>Draws the layer from the service's cache or not.</summary>
    Task IInternalImageServiceLayer.UseServiceCacheAsync(bool yes) =>
      QueuedTask.Run(() => MappingModule.Current.RasterLayerService.EnableImageServiceCacheViewMode(ProjectID, Map?.URI, URI, yes));

    /// <summary>The object IDs of the catalog's selected rasters (empty when none is selected).</summary>
    Task<long[]> IInternalImageServiceLayer.GetCatalogSelectionAsync() => GetSelectedIDsAsync();

    Task IInternalImageServiceLayer.SetCatalogSelectionAsync(long[] oids) => SetSelectedIDsAsync(oids);

    /// <summary>How the layer shows each field of its catalog.</summary>
    Task<FieldDescription[]> IInternalImageServiceLayer.GetCatalogFieldInfosAsync() => QueuedTask.Run(() => GetFieldDescriptionsFromEngine(false).ToArray());

    /// <summary>The catalog the engine opened for the layer; null when the service has none.</summary>
    Task<Table> IInternalImageServiceLayer.GetCatalogAsync() => QueuedTask.Run(() => GetTableFromEngine());
  }
}
