using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Makes layers in a map or group layer: the engine adds the data of the creation parameters
  /// and reports the new members to their map, where they are then found by URI.
  /// </summary>
  public sealed partial class LayerFactory
  {
    public static LayerFactory Instance { get; } = new LayerFactory();

    private LayerFactory() { }

    /// <summary>Whether the active map can take the item's data.</summary>
    public bool CanCreateLayerFrom(Item item) => item is IItemInternal internalItem && MappingModule.Current.CanAddItemInfo(internalItem.ItemInfoValue);

    /// <summary>
    /// Makes the layer of the parameters at their position in the container; throws when the
    /// parameters hold no source or the container cannot take such a layer. Null when nothing of
    /// type <typeparamref name="T"/> was made.
    /// </summary>
    public T CreateLayer<T>(LayerCreationParams layerParams, ILayerContainerEdit container) where T : Layer
    {
      if (layerParams is GroupLayerCreationParams)
        return CreateGroupLayer(container, ContainerInfo.GetContainerIndex(container, layerParams.MapMemberPosition, layerParams.MapMemberIndex), layerParams.Name) as T;
      if (layerParams == null || !layerParams.HasValidData)
        throw new InvalidOperationException("The layer creation parameters hold no data source.");
      var (canAdd, reason) = layerParams.CanAddToContainer(container, typeof(T));
      if (!canAdd)
        throw new InvalidOperationException(reason);
      int index = ContainerInfo.GetContainerIndex(container, layerParams.MapMemberPosition, layerParams.MapMemberIndex);
      var layers = layerParams.CreateLayersFromDataConnections(container, index, layerParams.Name)
        ?? layerParams.CreateLayersFromItems(container, index, layerParams.Name)
        ?? layerParams.CreateLayersFromURIs(container, index, layerParams.Name);
      var layer = layers?.FirstOrDefault() as T;
      if (layerParams is CatalogLayerCreationParams { DefinitionQuery: not null } catalogParams && layer is global::ArcGIS.Desktop.Internal.Mapping.CatalogLayer catalogLayer)
        catalogLayer.InsertDefinitionQuery(catalogParams.DefinitionQuery, true);
      if (layerParams is RasterLayerCreationParams { ColorizerDefinition: not null } rasterParams && layer is BasicRasterLayer rasterLayer
          && MappingModule.Current.InternalCreateColorizer(rasterLayer.ProjectID, rasterLayer.Map?.URI, rasterLayer.URI, rasterParams.ColorizerDefinition.GetProperties()) is { } colorizer)
        rasterLayer.SetColorizer(colorizer);
      if (!layerParams.IsVisible)
        layer?.SetVisibility(false);
      return layer;
    }

    /// <summary>Makes the layer of the data at the URI (a dataset, a layer file) at the index of the container.</summary>
    public Layer CreateLayer(Uri dataUri, ILayerContainerEdit container, int index = 0, string layerName = "") =>
      new LayerCreationParams(dataUri).CreateLayersFromURIs(container, index, layerName)?.FirstOrDefault();

    /// <summary>Makes an empty group layer in the map and moves it to the index of the container.</summary>
    public GroupLayer CreateGroupLayer(ILayerContainerEdit container, int index, string layerName = "")
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      var containerInfo = new ContainerInfo(container);
      var service = MappingModule.Current.MapAuthoringService;
      string uri = service.CreateGroupLayer(Project.Current.GetID(), containerInfo.Map.URI, layerName ?? "");
      if (string.IsNullOrEmpty(uri))
        return null;
      service.MoveLayers(Project.Current.GetID(), containerInfo.Map.URI, new[] { uri }, containerInfo.GroupLayerURI, new[] { index });
      return containerInfo.Map.FindLayer(uri, true) as GroupLayer;
    }
  }

  /// <summary>Makes standalone tables in a map or group layer, as the layer factory makes layers.</summary>
  public sealed partial class StandaloneTableFactory
  {
    public static StandaloneTableFactory Instance { get; } = new StandaloneTableFactory();

    private StandaloneTableFactory() { }

    /// <summary>Makes the table of the parameters at their position in the container; throws when the container cannot take it.</summary>
    public StandaloneTable CreateStandaloneTable(StandaloneTableCreationParams tableParams, IStandaloneTableContainerEdit container)
    {
      if (tableParams == null || !tableParams.HasValidData)
        throw new InvalidOperationException("The table creation parameters hold no data source.");
      var (canAdd, reason) = tableParams.CanAddToContainer(container);
      if (!canAdd)
        throw new InvalidOperationException(reason);
      int index = ContainerInfo.GetContainerIndex(container, tableParams.MapMemberPosition, tableParams.MapMemberIndex);
      var tables = tableParams.CreateStandaloneTablesFromDataConnections(container, index, tableParams.Name)
        ?? tableParams.CreateStandaloneTablesFromItems(container, index, tableParams.Name)
        ?? tableParams.CreateStandaloneTablesFromURIs(container, index, tableParams.Name);
      return tables?.FirstOrDefault();
    }
  }

  /// <summary>Makes new maps in the project.</summary>
  public sealed class MapFactory
  {
    public static MapFactory Instance { get; } = new MapFactory();

    private MapFactory() { }

    /// <summary>Makes a map in the project; the engine reports the new map to the mapping module, which holds it.</summary>
    public Map CreateMap(string name, MapType mapType = MapType.Map, MapViewingMode defaultViewingMode = MapViewingMode.Map, Basemap basemap = Basemap.ProjectDefault)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      var module = MappingModule.Current;
      var existing = module.Maps;
      module.MapAuthoringService.CreateNewMap(Project.Current.GetID(), name ?? string.Empty, defaultViewingMode, mapType, basemap);
      return module.Maps.Except(existing).FirstOrDefault();
    }
  }
}
