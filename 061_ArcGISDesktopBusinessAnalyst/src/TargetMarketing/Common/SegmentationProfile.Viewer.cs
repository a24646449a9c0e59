using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common
{
  /// <summary>
  /// A profile read for viewing: its document, and the segments of the data source's segmentation
  /// system in the order of the profile's counts.
  /// </summary>
  internal partial class SegmentationProfile
  {
    private readonly List<(string Id, string Name)> _segments = new List<(string Id, string Name)>();

    public CIMSegmentationProfileDocument Document { get; private set; }

    /// <summary>The segmentation system the profile was made with.</summary>
    public string SegmentationSystem => Document?.Profile?.SegmentationSystem;

    /// <summary>
    /// Reads the profile file and the data source's segments (by name where the analyst's option
    /// asks for names).
    /// </summary>
    public static async Task<SegmentationProfile> Create(string path, DataSourceInfo dsInfo)
    {
      bool useSegmentNames = await TargetMarketingWizardModel.GetUseSegmentNamesAsync();
      return await QueuedTask.Run(() =>
      {
        var profile = new SegmentationProfile { Document = LoadDocumentFromFile(path) };
        var clusters = BAServicesManager.Instance.DataSourceService?.GetSegmentationClustersInfo(dsInfo, useSegmentNames);
        for (long i = 0; i < (clusters?.Count ?? 0); i++)
        {
          var cluster = clusters.GetClusterInfo(i);
          profile._segments.Add((cluster.Id, cluster.Name));
        }
        return profile;
      });
    }

    /// <summary>
    /// Whether the data source has the segmentation system that the profile was made with.
    /// </summary>
    public static Task<bool> IsSegmentationAvailable(SegmentationProfile profile, DataSourceInfo dsInfo)
    {
      return QueuedTask.Run(() =>
      {
        string system = BAServicesManager.Instance.DataSourceService?.GetSegmentationSystem(dsInfo);
        return !string.IsNullOrEmpty(system) && string.Equals(system, profile.SegmentationSystem, StringComparison.OrdinalIgnoreCase);
      });
    }

    /// <summary>The number of the data source's segments read.</summary>
    public int ClusterCount => _segments.Count;

    /// <summary>The ID of the index'th segment; throws where the data source has fewer segments.</summary>
    public string GetSegmentID(int index) => _segments[index].Id;

    /// <summary>The name of the index'th segment; throws where the data source has fewer segments.</summary>
    public string GetSegmentName(int index) => _segments[index].Name;
  }
}
