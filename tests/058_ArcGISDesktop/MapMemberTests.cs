/*
 * PropertySet is a list-backed ILayerPropertySet that tests use to build map members as Initialize
 * receives them. The member tests check that properties are read from it, that SyncProperty
 * applies single changes and raises PropertyChanged, and that the creating flag controls those
 * notices. Further tests cover finding layers and tables in nested map contents and converting
 * CameraInfo to its CIM camera and back.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  /// <summary>The engine's property set of one map member, as the engine hands it over.</summary>
  internal sealed class PropertySet : ILayerPropertySet
  {
    /// <summary>
    /// A list keeps insertion order, so GetKeyValue indexes pairs by position; duplicate keys are
    /// allowed and GetValue returns the first match.
    /// </summary>
    private readonly List<KeyValuePair<LayerProperty, object>> _values;
    internal PropertySet(params (LayerProperty key, object value)[] values) =>
      _values = values.Select(v => new KeyValuePair<LayerProperty, object>(v.key, v.value)).ToList();
    /// <summary>
    /// The new keyword hides object.GetType, so calls through ILayerPropertySet always get
    /// MapMemberType.Layer, whatever the member built from it.
    /// </summary>
    public new MapMemberType GetType() => MapMemberType.Layer;
    public int Count() => _values.Count;
    public void GetKeyValue(int p, out LayerProperty key, out object value) { key = _values[p].Key; value = _values[p].Value; }
    /// <summary>
    /// For a missing key FirstOrDefault yields a default pair whose Value is null, so an absent
    /// property reads as null and does not throw.
    /// </summary>
    public object GetValue(LayerProperty key) => _values.FirstOrDefault(v => v.Key == key).Value;
    public bool ContainsKey(LayerProperty key) => _values.Any(v => v.Key == key);
    /// <summary>
    /// Every child collection reads as null and every setter discards its input, so a member built
    /// from this set gets no sublayers, tables, videos, label classes, link charts or timelines
    /// from it.
    /// </summary>
    public ILayerPropertySet[] GetSublayers() => null;
    public void SetSublayers(ILayerPropertySet[] sublayers) { }
    public ILayerPropertySet[] GetTables() => null;
    public void SetTables(ILayerPropertySet[] tables) { }
    public ILayerPropertySet[] GetVideos() => null;
    public void SetVideos(ILayerPropertySet[] videos) { }
    public ILabelClassPropertySet[] GetLabelClasses() => null;
    public void SetLabelClasses(ILabelClassPropertySet[] labelClasses) { }
    public ILinkChartPropertySet[] GetLinkCharts() => null;
    public void SetLinkCharts(ILinkChartPropertySet[] linkCharts) { }
    public ITimelinePropertySet[] GetTimelines() => null;
    public void SetTimelines(ITimelinePropertySet[] timelines) { }
  }

  public class MapMemberTests
  {
    // Job: a layer is built from the engine's property set, then follows the engine's changes.
    [Fact]
    public void FeatureLayerTakesItsPropertiesFromTheEngineAndFollowsItsChanges()
    {
      // Values are given in the types the layer reads: bools, a double transparency, and enum
      // values passed as ints.
      var properties = new PropertySet(
        (LayerProperty.URI, "CIMPATH=map/roads.json"), (LayerProperty.Name, "Roads"),
        (LayerProperty.Visibility, false), (LayerProperty.Editability, false),
        (LayerProperty.Transparency, 25.0), (LayerProperty.ShapeType, (int)mitaDorType.mitaDorPolyline),
        (LayerProperty.ConnectionStatus, 1), (LayerProperty.MapLayerType, (int)MapLayerType.BasemapBackground),
        (LayerProperty.DefinitionQuery, "CLASS = 2"));
      var layer = new FeatureLayer();
      layer.Initialize(properties, new ManagedLayerProperties(properties));

      Assert.Equal("Roads", layer.Name);
      Assert.Equal("CIMPATH=map/roads.json", layer.URI);
      Assert.False(layer.IsVisible);
      Assert.False(layer.IsEditable);
      Assert.Equal(25.0, layer.Transparency);
      Assert.Equal(mitaDorType.mitaDorPolyline, layer.ShapeType);
      // The integer 1 given for ConnectionStatus is read as Broken.
      Assert.Equal(ConnectionStatus.Broken, layer.ConnectionStatus);
      Assert.Equal(MapLayerType.BasemapBackground, layer.MapLayerType);
      Assert.Equal("CLASS = 2", layer.DefinitionQuery);

      var changed = new List<string>();
      ((INotifyPropertyChanged)layer).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
      layer.SyncProperty(LayerProperty.Visibility, true);
      layer.SyncProperty(LayerProperty.Name, "Main roads");
      Assert.True(layer.IsVisible);
      Assert.Equal("Main roads", layer.GetProperty(LayerProperty.Name));
      Assert.Equal(new[] { nameof(Layer.IsVisible), nameof(MapMember.Name) }, changed);
    }

    // The layer's label and pop-up switches are read as the engine reports them.
    [Fact]
    public void FeatureLayerReadsItsLabelAndPopupSwitchesFromTheEngine()
    {
      var layer = new FeatureLayer();
      // Null managed properties are accepted; ShowPopups is absent from the set and reads as
      // false.
      layer.Initialize(new PropertySet((LayerProperty.LabelVisibility, true)), null);
      Assert.True(layer.IsLabelVisible);
      Assert.False(layer.ShowPopups);
      layer.SyncProperty(LayerProperty.ShowPopups, true);
      layer.SyncProperty(LayerProperty.LabelVisibility, false);
      Assert.True(layer.ShowPopups);
      Assert.False(layer.IsLabelVisible);
    }

    // Bringing an existing layer up to date announces each change; creating it announces none.
    [Fact]
    public void OnlyAnUpdateAnnouncesTheChangedProperties()
    {
      var layer = new FeatureLayer();
      var changed = new List<string>();
      ((INotifyPropertyChanged)layer).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
      // The set with creating true raises nothing; the update with creating false flips visibility
      // to true and raises IsVisible once.
      layer.Initialize(new PropertySet((LayerProperty.Visibility, false)), null, creating: true);
      Assert.Empty(changed);
      layer.Initialize(new PropertySet((LayerProperty.Visibility, true)), null, creating: false);
      Assert.Equal(new[] { nameof(Layer.IsVisible) }, changed);
      // A value of another type than the property's is not taken.
      layer.Initialize(new PropertySet((LayerProperty.Name, 42)), null, creating: false);
      // Name was never set before, and the int 42 is not taken, so it stays null.
      Assert.Null(layer.Name);
    }

    [Fact]
    public void DataConnectionComesFromTheManagedPropertiesFirst()
    {
      var connection = new CIMStandardDataConnection { Dataset = "Parcels" };
      var managed = new ManagedLayerProperties();
      // The connection is only in the managed properties, and the engine set is empty, so Same
      // shows that this instance is returned.
      managed.Properties[LayerProperty.DataConnection] = connection;
      var table = new StandaloneTable();
      table.Initialize(new PropertySet(), managed);
      Assert.Same(connection, table.GetDataConnection());
    }
  }

  public class MapContentsTests
  {
    /// <summary>
    /// Returns the member so it can be named and built in one expression.
    /// </summary>
    private static T Named<T>(T member, string name, string uri) where T : MapMember
    {
      member.Name = name;
      member.URI = uri;
      return member;
    }

    // Job: finding a map's layers and tables, nested ones included.
    [Fact]
    public void LayersAndTablesAreFoundAtAnyDepth()
    {
      var map = new Map();
      var group = Named(new GroupLayer(), "Transport", "g");
      var roads = Named(new FeatureLayer(), "Roads", "r");
      var rails = Named(new FeatureLayer(), "Rails", "t");
      var stops = Named(new StandaloneTable(), "Stops", "s");
      // Roads and Stops sit inside the group; Rails sits at the top level, after the group.
      group.InternalLayers.Add(roads);
      group.InternalStandaloneTables.Add(stops);
      map.InternalLayers.Add(group);
      map.InternalLayers.Add(rails);

      // The flattened list is depth-first: the group comes before its child, then the next
      // top-level layer.
      Assert.Equal(new Layer[] { group, roads, rails }, map.GetLayersAsFlattenedList());
      Assert.Same(roads, map.FindLayer("r"));
      // A non-recursive search sees only top-level layers, so the nested Roads is not found, and a
      // null URI yields null rather than an exception.
      Assert.Null(map.FindLayer("r", recursive: false));
      Assert.Null(map.FindLayer(null));
      Assert.Equal(new Layer[] { roads }, map.FindLayers("Roads"));
      Assert.Empty(map.FindLayers("Roads", recursive: false));
      Assert.Same(stops, map.FindStandaloneTable("s"));
      // Stops belongs to the group, so the map's own table list is empty, and Layers counts only
      // the two top-level layers.
      Assert.Empty(map.StandaloneTables);
      Assert.Equal(2, map.Layers.Count);
    }
  }

  public class CameraInfoTests
  {
    [Fact]
    public void CameraGoesToItsCimFormAndBack()
    {
      var camera = new CameraInfo { EyeXYZ = new WKSPointZ { X = 1, Y = 2, Z = 3 }, Heading = 45, Pitch = -10, Scale = 5000 };
      var back = new CameraInfo(camera.AsCIMViewCamera());
      // After the round trip only Z, Heading and Scale are compared; Pitch is not checked.
      Assert.Equal(camera.EyeXYZ.Z, back.EyeXYZ.Z);
      Assert.Equal(45, back.Heading);
      Assert.Equal(5000, back.Scale);
      Assert.False(back.IsEmpty);
      // Both the default value and a camera built from a null CIM camera count as empty.
      Assert.True(default(CameraInfo).IsEmpty);
      Assert.True(new CameraInfo((CIMViewCamera)null).IsEmpty);
    }
  }
}
