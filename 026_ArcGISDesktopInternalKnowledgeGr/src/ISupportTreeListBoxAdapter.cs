using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths.Preview;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A preview tree adapter that sorts the paths it hands on by its sort descriptions and is told
  /// the paths shown once a sort is done.
  /// </summary>
  public interface ISupportTreeListBoxAdapter
  {
    List<SortDescription> SortDescriptions { get; set; }

    void OnSortingCompleted(List<PathInfo> currentPaths);
  }

  /// <summary>
  /// A preview tree adapter or filter that keeps the paths matching its filter term and is told
  /// the paths shown once a filter is done.
  /// </summary>
  public interface ISupportTreeListBoxFilter
  {
    string FilterTerm { get; set; }

    void OnFilteringCompleted(List<PathInfo> currentPaths);
  }
}
