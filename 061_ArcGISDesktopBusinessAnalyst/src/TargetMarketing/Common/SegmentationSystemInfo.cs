using System.Collections.Generic;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common
{
  /// <summary>
  /// The segmentation system of a data source: its name and its segments (clusters) in the
  /// service's order.
  /// </summary>
  internal class SegmentationSystemInfo
  {
    public string SegmentationSystemName { get; private set; }

    public List<SegmentationClusterInfo> ClustersList { get; } = new List<SegmentationClusterInfo>();

    /// <summary>
    /// Reads the data source's segmentation system (call it on the queued task); fails where the
    /// source has none or no segments.
    /// </summary>
    public static (bool, SegmentationSystemInfo) TryCreateQT(IDataSourceService service, DataSourceInfo dsInfo, bool useSegmentNames)
    {
      var info = new SegmentationSystemInfo { SegmentationSystemName = service?.GetSegmentationSystem(dsInfo) };
      ISegmentationClusters clusters = service?.GetSegmentationClustersInfo(dsInfo, useSegmentNames);
      for (long i = 0; i < (clusters?.Count ?? 0); i++)
      {
        // the service's cluster info is the territory part's struct of the same name and fields
        var cluster = clusters.GetClusterInfo(i);
        info.ClustersList.Add(new SegmentationClusterInfo { Id = cluster.Id, Name = cluster.Name, Alias = cluster.Alias, LongDescription = cluster.LongDescription });
      }
      return (!string.IsNullOrEmpty(info.SegmentationSystemName) && info.ClustersList.Count > 0, info);
    }
  }
}
