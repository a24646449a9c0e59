using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Xunit;

namespace Tests.ArcGISDesktopMapping
{
  public class MapMemberIDSetTests
  {
    // Job: sets of selected object IDs are combined member by member (union and difference),
    // leaving the sets they were made from as they were.
    [Fact]
    public void UnionAndDifferenceCombineTheIDsOfEachMember()
    {
      var roads = new FeatureLayer();
      var parcels = new FeatureLayer();
      var left = MapMemberIDSetInternal.FromDictionary(new Dictionary<MapMember, List<long>> { { roads, new List<long> { 1, 2 } }, { parcels, new List<long> { 5 } } });
      var right = MapMemberIDSetInternal.FromDictionary(new Dictionary<MapMember, List<long>> { { roads, new List<long> { 2, 3 } } });

      var union = MapMemberIDSetInternal.Union(left, right);
      Assert.Equal(new long[] { 1, 2, 3 }, union[roads].OrderBy(id => id));
      Assert.Equal(new long[] { 5 }, union[parcels]);

      var difference = MapMemberIDSetInternal.Difference(right, left);
      Assert.Equal(new long[] { 3 }, difference[roads]);
      Assert.False(difference.Contains(parcels));
      // A member left with no IDs is dropped, so nothing minus a superset is empty.
      Assert.True(MapMemberIDSetInternal.Difference(MapMemberIDSetInternal.FromDictionary(new Dictionary<MapMember, List<long>> { { roads, new List<long> { 1 } } }), left).IsEmpty);

      Assert.Equal(3, left.TotalCount());
      Assert.Equal(2, right.TotalCount());
    }

    // Job: two selections are the same only when they hold the same members and IDs, and equal ones hash alike.
    [Fact]
    public void EqualSetsHashAlikeAndAMissingMemberMakesThemDiffer()
    {
      var roads = new FeatureLayer();
      var parcels = new FeatureLayer();
      var a = MapMemberIDSetInternal.FromDictionary(new Dictionary<MapMember, List<long>> { { roads, new List<long> { 1, 2 } } });
      var b = MapMemberIDSetInternal.FromDictionary(new Dictionary<MapMember, List<long>> { { roads, new List<long> { 2, 1 } } });
      Assert.Equal(a, b);
      Assert.Equal(a.GetHashCode(), b.GetHashCode());

      var noIDs = MapMemberIDSetInternal.FromDictionary(new Dictionary<MapMember, List<long>> { { roads, new List<long>() } });
      var other = MapMemberIDSetInternal.FromDictionary(new Dictionary<MapMember, List<long>> { { parcels, new List<long> { 7 } } });
      Assert.NotEqual(noIDs, other);
    }

    // Job: no selection equals null, not even an empty one, and comparing with null does not fail.
    [Fact]
    public void NoSelectionEqualsNull()
    {
      var empty = MapMemberIDSetInternal.FromDictionary(new Dictionary<MapMember, List<long>>());
      Assert.False(empty.Equals((object)null));
      var publicSet = empty.ToPublicMapMemberIDSet();
      Assert.False(publicSet.Equals((object)null));
      Assert.False(publicSet.Equals((MapMemberIDSet)null));
    }

    [Fact]
    public void NegativeObjectIDsAreRefused()
    {
      var layer = new FeatureLayer();
      Assert.Throws<ArgumentException>(() => SelectionSet.FromDictionary(new Dictionary<FeatureLayer, long[]> { { layer, new long[] { 4, -1 } } }));
    }
  }
}
