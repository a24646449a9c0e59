using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;

namespace ArcGIS.Desktop.Mapping
{
  using Geoprocessing = ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing;

  /// <summary>The add data gallery's commands, each handed on to what does the work: the browse and add of the
  /// contents, the layer factory, the elevation surfaces and the geoprocessing tools that make the layers.</summary>
  internal sealed partial class MappingModule
  {
    /// <summary>Browses for data and adds it at the top of the active map.</summary>
    internal void AddData() => _ = AddDataToGroupLayer(0);

    /// <summary>Asks for a path or web address and adds its layer at the top of the active map.</summary>
    internal async void AddDataFromPath()
    {
      var map = ActiveMapView?.Map;
      if (map == null)
        return;
      var view = new AddDataFromPathView { Title = AddDataRes.AddDataFromPathTitle, Owner = System.Windows.Application.Current?.MainWindow };
      view.ShowDialog();
      var path = view.PathTextBox.Text?.Trim();
      if (string.IsNullOrEmpty(path))
        return;
      try
      {
        await QueuedTask.Run(() => LayerFactory.Instance.CreateLayer(new Uri(path, UriKind.RelativeOrAbsolute), map));
      }
      catch (Exception ex)
      {
        ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show($"{MapFindRes.AddDataFromPathFailure}{Environment.NewLine}{ex.Message}", AddDataRes.AddDataFromPathTitle);
      }
    }

    /// <summary>Opens the tool that makes a query layer (the active map takes its output).</summary>
    internal void MakeQueryLayer(Map map) => Geoprocessing.OpenToolDialog("MakeQueryLayer_management", new string[1]);

    /// <summary>Opens the tool that geocodes a table of addresses into an address layer.</summary>
    internal void GeocodeTable() => Geoprocessing.OpenToolDialog("GeocodeAddresses_geocoding", new string[1]);

    /// <summary>Opens the tool that makes a voxel layer of the multidimensional data at the path (empty: chosen in the tool).</summary>
    internal void MakeVoxelLayer(Map map, string path) => Geoprocessing.OpenToolDialog("MakeMultidimensionalVoxelLayer_md", new[] { path });

    /// <summary>Browses for feature classes and adds each as a subtype group layer at the top of the map.</summary>
    internal async void AddSubtypeGroupLayer(Map map)
    {
      var browse = new BrowseEnvironment(ItemFilters.FeatureClasses_All) { Title = AddDataRes.SubtypeGroupLayer, IsMultipleSelect = true, SaveLocation = true };
      if (map == null || BrowseDialog.ShowDialog(browse) != true)
        return;
      var items = browse.SelectedItems.ToList();
      await QueuedTask.Run(() => items.ForEach(item => LayerFactory.Instance.CreateLayer<SubtypeGroupLayer>(new LayerCreationParams(item), map)));
    }

    /// <summary>
    /// Browses for elevation sources and adds them to the active map's ground surface (toGround) or else to the
    /// surfaces whose layers are selected in the contents.
    /// </summary>
    internal async void AddElevationSource(bool toGround)
    {
      var mapView = ActiveMapView;
      var map = mapView?.Map;
      if (map == null)
        return;
      var browse = new BrowseEnvironment(ItemFilters.Composite_ElevationSource) { Title = MapPropertyManagerRes.ElevationAddSource, IsMultipleSelect = true, SaveLocation = true };
      if (BrowseDialog.ShowDialog(browse) != true)
        return;
      var connections = new List<string>();
      foreach (var item in browse.SelectedItems.OfType<IItemInternal>())
        if (await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(item.ItemInfoValue) is { Length: > 0 } connection)
          connections.Add(connection);
      var selected = mapView.GetSelectedLayers().OfType<ElevationSurfaceLayer>().Select(l => l.Name).ToList();
      var surfaces = toGround ? map.InternalElevationSurfaces.Take(1).ToList() : map.InternalElevationSurfaces.Where(s => selected.Contains(s.Name)).ToList();
      if (surfaces.Count > 0 && connections.Count > 0)
        await surfaces[0].InsertElevationSources(surfaces, connections);
    }
  }
}
