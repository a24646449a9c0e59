/*
 * Builds a map that holds a plain feature layer and a geodatabase error layer with three
 * sublayers, and checks that EditingModuleInternal finds the error layer and returns the sublayer
 * that matches a geometry's kind. Setting the error layer's connection status makes both lookups
 * reject it. The last test checks that an InspectorEmbeddableControl mirrors what its inspector
 * loads, raises PropertyChanged for Attributes, and lets its CanCommit follow whether the pending
 * edits are valid.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Editing.Attributes;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Xunit;
using Attribute = ArcGIS.Desktop.Editing.Attributes.Attribute;

namespace Tests.ArcGISDesktopEditing
{
  /// <summary>
  /// The xUnit collection keeps these tests from running in parallel with other test classes in the
  /// same "Framework model" collection.
  /// </summary>
  [Collection("Framework model")]
  public class VisualReviewErrorTests
  {
    // An error layer as the map holds it: its point, line and polygon error sublayers.
    private static (Map Map, GeodatabaseErrorLayer ErrorLayer, FeatureLayer Points, FeatureLayer Lines, FeatureLayer Polygons) MapWithErrorLayer()
    {
      // The sublayer's shape type is set directly through SyncProperty, so the lookup has only
      // that property to go by; the sublayers get 1, 3 and 4, and the test expects point, polyline
      // and polygon geometries to land on them in that order.
      FeatureLayer Sublayer(int shapeType)
      {
        var layer = new FeatureLayer();
        layer.SyncProperty(LayerProperty.ShapeType, shapeType);
        return layer;
      }
      var errorLayer = new GeodatabaseErrorLayer();
      var points = Sublayer(1);
      var lines = Sublayer(3);
      var polygons = Sublayer(4);
      errorLayer.InternalLayers.Add(points);
      errorLayer.InternalLayers.Add(lines);
      errorLayer.InternalLayers.Add(polygons);
      var map = new Map();
      // A plain feature layer comes before the error layer, so the lookups have to pass over a
      // layer that is not an error layer.
      map.InternalLayers.Add(new FeatureLayer());
      map.InternalLayers.Add(errorLayer);
      return (map, errorLayer, points, lines, polygons);
    }

    // Job: a visual review mark goes to the error layer's sublayer of its shape's kind.
    [Fact]
    public void AMarkGoesToTheErrorSublayerOfItsShapesKind()
    {
      var (map, _, points, lines, polygons) = MapWithErrorLayer();

      Assert.True(EditingModuleInternal.HasVisualReviewErrorLayer(map));
      // Assert.Same checks reference identity, so the lookup must return the very sublayer object
      // that was added, not an equal one.
      Assert.Same(points, EditingModuleInternal.FindVisualReviewErrorLayer(map, MapPointBuilderEx.CreateMapPoint(1, 2)));
      Assert.Same(lines, EditingModuleInternal.FindVisualReviewErrorLayer(map, PolylineBuilderEx.CreatePolyline(new[] { new Coordinate2D(0, 0), new Coordinate2D(3, 4) })));
      Assert.Same(polygons, EditingModuleInternal.FindVisualReviewErrorLayer(map, PolygonBuilderEx.CreatePolygon(new[] { new Coordinate2D(0, 0), new Coordinate2D(0, 4), new Coordinate2D(4, 0) })));
    }

    [Fact]
    public void ABrokenErrorLayerTakesNoMark()
    {
      var (map, errorLayer, _, _, _) = MapWithErrorLayer();
      // Only the error layer's connection status changes and its sublayers stay as they were, yet
      // this alone makes both lookups fail.
      errorLayer.SyncProperty(LayerProperty.ConnectionStatus, 1);

      Assert.False(EditingModuleInternal.HasVisualReviewErrorLayer(map));
      Assert.Null(EditingModuleInternal.FindVisualReviewErrorLayer(map, MapPointBuilderEx.CreateMapPoint(1, 2)));
      // An empty map has no error layer at all, so the check is false there too.
      Assert.False(EditingModuleInternal.HasVisualReviewErrorLayer(new Map()));
    }

    // Job: the attributes view of an inspector shows what the inspector loads, and commits only valid edits.
    [Fact]
    public void TheInspectorsAttributesViewFollowsItsLoadsAndEdits()
    {
      // With AllowEditing false, the control already reports read-only before anything is loaded.
      var inspector = new Inspector { AllowEditing = false };
      var control = new InspectorEmbeddableControl(inspector);
      var heard = new List<string>();
      ((INotifyPropertyChanged)control).PropertyChanged += (_, e) => heard.Add(e.PropertyName);
      Assert.Empty(control.Attributes);
      Assert.True(control.IsReadOnly);

      // This loads one object, id 7, with an OID field and a string field, in that order.
      inspector.Fill(new FeatureLayer(), new long[] { 7 }, new List<Attribute>
      {
        new Attribute("OBJECTID", "", FieldType.OID, false, false, null, new object[] { 7L }),
        new Attribute("NAME", "Road name", FieldType.String, true, false, null, new object[] { "Main" }),
      });
      Assert.Contains(nameof(InspectorEmbeddableControl.Attributes), heard);
      Assert.Equal(new[] { "OBJECTID", "NAME" }, control.Attributes.Select(attribute => attribute.FieldName));
      // Nothing has been edited yet, so there is nothing to commit.
      Assert.False(control.CanCommit);

      inspector["NAME"] = "High Street";
      Assert.True(control.CanCommit);
      // A valid NAME edit is still pending here, so this shows that a single invalid edit, a
      // change to the OID field, is enough to block the commit.
      inspector["OBJECTID"] = 8L;
      Assert.False(control.CanCommit);
    }
  }
}
