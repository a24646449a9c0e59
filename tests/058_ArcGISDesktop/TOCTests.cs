using System.Linq;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  // The contents tree's nodes themselves hold WPF values (expander and connector visibility), so
  // they can't be loaded on Linux; these tests take the layer lists the tree is built from.
  public class TOCTests
  {
    private static T Named<T>(T member, string name, int id) where T : MapMember
    {
      member.Name = name;
      member.URI = "CIMPATH=map/" + name + ".json";
      member.Initialize(new PropertySet((LayerProperty.ID, id)), null);
      return member;
    }

    // Job: a group layer holds its sublayers as the map holds its layers: the ones put in get the
    // group as their parent, show in its list and in the map's flattened list, and are found by
    // their engine id at any depth.
    [Fact]
    public void AGroupLayerHoldsItsSublayersAsTheMapHoldsItsLayers()
    {
      var map = new Map();
      var group = Named(new GroupLayer(), "Boundaries", 1);
      var counties = Named(new FeatureLayer(), "Counties", 2);
      var states = Named(new FeatureLayer(), "States", 3);
      ((ILayerContainerInternal)map).Add(group);
      ((ILayerContainerInternal)group).Add(states);
      ((ILayerContainerInternal)group).Insert(0, counties);

      Assert.Equal(new[] { counties, states }, group.Layers);
      Assert.Same(group, counties.Parent);
      Assert.Equal(new Layer[] { group, counties, states }, map.GetLayersAsFlattenedList());
      Assert.Same(states, ((ILayerContainerInternal)map).FindLayer(3));
      Assert.Null(((ILayerContainerInternal)map).FindLayer(3, false));

      ((ILayerContainerInternal)group).Remove(new[] { counties });
      Assert.Equal(new[] { states }, group.Layers.ToList());
    }

    // A layer's node dims out of the layer's scale range: a scale denominator above the minimum
    // scale or below the maximum scale is out, and a limit of 0 is none.
    [Fact]
    public void ALayerDrawsOnlyWithinItsScaleRange()
    {
      var layer = new FeatureLayer();
      layer.Initialize(new PropertySet((LayerProperty.MinScale, 100000.0), (LayerProperty.MaxScale, 5000.0)), null);
      var unlimited = new FeatureLayer();
      unlimited.Initialize(new PropertySet((LayerProperty.MinScale, 0.0), (LayerProperty.MaxScale, 0.0)), null);

      Assert.True(TOCUtils.IsInScaleRange(layer, 24000));
      Assert.False(TOCUtils.IsInScaleRange(layer, 250000));
      Assert.False(TOCUtils.IsInScaleRange(layer, 1000));
      Assert.True(TOCUtils.IsInScaleRange(unlimited, 1e9));
    }
  }
}
