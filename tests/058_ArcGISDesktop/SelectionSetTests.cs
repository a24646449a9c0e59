using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class SelectionSetTests
  {
    // Job: the selection the engine hands over as a buffer becomes the selection set of the map's members.
    [Fact]
    public void SelectionBufferIsReadMemberByMember()
    {
      var map = new Map();
      var roads = new FeatureLayer { ID = 3, URI = "r" };
      var parcels = new FeatureLayer { ID = 7, URI = "p" };
      map.InternalLayers.Add(roads);
      map.InternalLayers.Add(parcels);

      // Member ID, count of its object IDs, the IDs; a member the map does not hold is passed over.
      var selection = SelectionSetInternal.FromBuffer(map, new long[] { 3, 2, 10, 11, 99, 1, 4, 7, 1, 5 }, "");

      Assert.Equal(new long[] { 10, 11 }, selection[roads].OrderBy(id => id));
      Assert.Equal(new long[] { 5 }, selection[parcels]);
      Assert.Equal(2, selection.MapMembers.Count());
      Assert.Same(map, selection.Map);
    }

    [Fact]
    public void IntersectKeepsTheIDsBothSetsHold()
    {
      var map = new Map();
      var roads = new FeatureLayer { ID = 3 };
      var parcels = new FeatureLayer { ID = 7 };
      map.InternalLayers.Add(roads);
      map.InternalLayers.Add(parcels);
      var a = SelectionSetInternal.FromBuffer(map, new long[] { 3, 3, 1, 2, 3, 7, 1, 5 }, "");
      var b = SelectionSetInternal.FromBuffer(map, new long[] { 3, 2, 2, 9, 7, 1, 6 }, "");

      var both = SelectionSetInternal.Intersect(a, b);
      Assert.Equal(new long[] { 2 }, both[roads]);
      Assert.False(both.Contains(parcels));
      Assert.True(SelectionSetInternal.IsNullOrEmpty(SelectionSetInternal.Intersect(a, null)));
    }
  }
}
