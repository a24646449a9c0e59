using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>The source of a new layer (a data connection, an item or a URI), its name and its place.</summary>
  public class LayerCreationParams : BaseCreationParams
  {
    public LayerCreationParams(Uri uri) => InitializeSource(uri: uri);

    public LayerCreationParams(Item item) => InitializeSource(item: item);

    public LayerCreationParams(CIMDataConnection dataConnection) => InitializeSource(dataConnection);

    /// <summary>The new layer's name; empty lets the engine name it.</summary>
    public string Name { get; set; } = "";

    /// <summary>Whether the new layer draws; a layer made hidden is turned off once it is in its container.</summary>
    public bool IsVisible { get; set; } = true;
  }

  /// <summary>A new feature layer of a feature class (made on the worker thread, which gives the class's data connection).</summary>
  public class FeatureLayerCreationParams : LayerCreationParams
  {
    public FeatureLayerCreationParams(FeatureClass featureClass) : base(MappingModule.Current.GetDataConnectionForDataset(featureClass)) { }

    /// <summary>A new feature layer of the feature class at the URI.</summary>
    public FeatureLayerCreationParams(Uri uri) : base(uri) { }
  }

  /// <summary>A new empty group layer: its name and place only.</summary>
  public class GroupLayerCreationParams : LayerCreationParams
  {
    public GroupLayerCreationParams() : base((Uri)null) { }
  }

  /// <summary>The sources of several new layers at once.</summary>
  public class BulkLayerCreationParams : BaseCreationParams
  {
    public BulkLayerCreationParams(IEnumerable<Uri> uris) => InitializeBulkSource(uris: uris?.ToList());
  }

  /// <summary>A new standalone table of a table (made on the worker thread, which gives the table's data connection).</summary>
  public class StandaloneTableCreationParams : BaseCreationParams
  {
    public StandaloneTableCreationParams(Table table) => InitializeSource(MappingModule.Current.GetDataConnectionForDataset(table));

    public StandaloneTableCreationParams(Uri uri) => InitializeSource(uri: uri);

    /// <summary>The new table's name; empty lets the engine name it.</summary>
    public string Name { get; set; } = "";
  }
}
