using System.Collections.Generic;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview;
using QuaneniaSoftware.Windows.Data.Filtering;
using Xunit;

namespace Tests.ArcGISDesktopKnowledgeGraph
{
  public class PreviewTreeFilterTests
  {
    private static PathInfo SubPath(string destination, string relationship)
    {
      var subPath = new PathInfo { DestinationEntity = new PathEntityInfo { DisplayName = destination } };
      subPath.RelationshipGroups.Add(new PathRelationshipGroup { TypeName = relationship });
      return subPath;
    }

    // Job: filtering the path preview by relationship: a root path stays with its sub-paths when one of
    // them has a matching relationship type (case-insensitive), and goes with them otherwise; sub-paths
    // are never tested on their own.
    [Fact]
    public void RootPathsAreKeptOrDroppedWithTheirSubPathsByRelationshipType()
    {
      var root = new PathInfo
      {
        IsRoot = true,
        OriginEntity = new PathEntityInfo { DisplayName = "Alice" },
        DestinationEntity = new PathEntityInfo { DisplayName = "Bank" },
        SubPaths = new List<PathInfo> { SubPath("Bob", "Knows"), SubPath("Bank", "Owns") },
      };
      var filter = new PreviewTreeListViewFilter { FilterType = FilteredFindPathsPreviewFilterType.ByRelationship, Value = "own" };

      Assert.Equal(DataFilterResult.Included, filter.Filter(root, null));
      filter.Value = "alice";
      Assert.Equal(DataFilterResult.ExcludedWithDescendants, filter.Filter(root, null));
      Assert.Equal(DataFilterResult.Included, filter.Filter(root.SubPaths[0], null));
      filter.FilterType = FilteredFindPathsPreviewFilterType.ByEntity;
      Assert.Equal(DataFilterResult.Included, filter.Filter(root, null));
    }

    // Job: filtering by entity a root path that has only its destination entity set: it is kept when
    // that entity matches and dropped otherwise, instead of failing on the missing origin.
    [Fact]
    public void ARootPathWithOneEndEntityIsFilteredOnThatEntity()
    {
      var root = new PathInfo
      {
        IsRoot = true,
        DestinationEntity = new PathEntityInfo { DisplayName = "Bank" },
        SubPaths = new List<PathInfo> { SubPath("Bob", "Knows") },
      };
      var filter = new PreviewTreeListViewFilter { FilterType = FilteredFindPathsPreviewFilterType.ByEntity, Value = "bank" };

      Assert.Equal(DataFilterResult.Included, filter.Filter(root, null));
      filter.Value = "carol";
      Assert.Equal(DataFilterResult.ExcludedWithDescendants, filter.Filter(root, null));
    }
  }
}
