using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ElraVo;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.AnalysisRibbon;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common
{
  /// <summary>
  /// The target marketing commands: profiles made by their tools, profiles and target groups added
  /// from files, target groups made and edited in the target marketing dock pane.
  /// </summary>
  internal static class TargetMarketingUtilities
  {
    internal const string TargetMarketingDockPaneId = "esri_businessAnalyst_targetMarketing_TargetMarketingDockPane";
    internal const string SegmentationProfileFilter = "esri_browseDialogFilters_composite_segmentationprofile";
    internal const string TargetGroupFilter = "esri_browseDialogFilters_composite_targetgroup";

    /// <summary>
    /// How the dataset's segments are sorted (by the target marketing service); numbers then text where there is no service.
    /// </summary>
    public static Task<ClustersSortType> GetClustersSortType(string datasetID)
    {
      return QueuedTask.Run(() => BAServicesManager.Instance.TargetMarketingService?.GetClustersSortType(datasetID) ?? ClustersSortType.NumPlusString);
    }

    public static Task CreateCustomerProfile()
    {
      Geoprocessing.OpenToolDialog(Constants.GPToolPaths.GenerateCustomerProfile, (IEnumerable<string>)null);
      return Task.CompletedTask;
    }

    public static Task CreateAreaProfile()
    {
      Geoprocessing.OpenToolDialog(Constants.GPToolPaths.GenerateMarketAreaSegmentationProfile, (IEnumerable<string>)null);
      return Task.CompletedTask;
    }

    public static Task AddSegmentationProfile()
    {
      return ProjectItemTools.BrowseAndAddToProjectAsync(SegmentationProfileFilter, AnalysisRibbonRes.AddSegmentationProfile);
    }

    public static Task AddSegmentationTargetGroup()
    {
      return ProjectItemTools.BrowseAndAddToProjectAsync(TargetGroupFilter, AnalysisRibbonRes.AddTargetGroup);
    }

    /// <summary>
    /// Target groups are made in the target marketing dock pane.
    /// </summary>
    public static Task CreateTargetGroup()
    {
      FrameworkApplication.DockPaneManager.Find(TargetMarketingDockPaneId).Activate();
      return Task.CompletedTask;
    }

    /// <summary>
    /// The target group is edited in the target marketing dock pane.
    /// </summary>
    public static Task EditTargetGroupAsync(SegmentationTargetGroupProjectItem item)
    {
      FrameworkApplication.DockPaneManager.Find(TargetMarketingDockPaneId).Activate();
      return Task.CompletedTask;
    }
  }
}
