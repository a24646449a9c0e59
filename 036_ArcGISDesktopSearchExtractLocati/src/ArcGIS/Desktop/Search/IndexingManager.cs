using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ESRI.ArcGIS.ItemIndex;
using IndexingServiceContract;

namespace ArcGIS.Desktop.Search
{
  /// <summary>
  /// The search module's side of the indexing engine: where the resources, project and temporary
  /// project indexes stand, whether a target is paused, ignored or already indexed, and the builds
  /// and copies of indexes. Builds and copies run in order on the indexing tasks queue, through the
  /// engine's indexing service; the state is read from its configuration service. Without the
  /// engine nothing is indexed and no target counts as indexed.
  /// </summary>
  internal static class IndexingManager
  {
    /// <summary>Containers whose items only the program knows (no file on disk to crawl).</summary>
    private static readonly string[] _managedSideOnlyContainers = { "Map", "Layout", "Report", "Task" };

    private static IIndexingService _indexingService;
    private static IndexingTasksQueue _tasksQueue;

    internal static string ResourcesIndexPath { get; private set; } = string.Empty;

    internal static string ProjectIndexPath { get; private set; } = string.Empty;

    internal static string TempProjectIndexPath { get; private set; } = string.Empty;

    /// <summary>Set once a search has looked into the current project.</summary>
    internal static bool ProjectHasBeenAccessedBySearcher { get; set; }

    internal static IIndexingService IndexingService => _indexingService ?? (_indexingService = ServiceManager.Find<IIndexingService>());

    private static IndexingTasksQueue TasksQueue => _tasksQueue ?? (_tasksQueue = new IndexingTasksQueue());

    /// <summary>Reads the default index folders of the project from the configuration and hands them to the indexer.</summary>
    internal static void GetDefaultIndexingSettings(Project project)
    {
      IIndexingConfigurationService configService = LocalSearch.IndexingConfigurationService;
      if (configService == null || project == null)
        return;

      ResourcesIndexPath = configService.GetDefaultResourceIndexFolder();
      ProjectIndexPath = configService.GetDefaultProjectIndexFolder(project.PhysicalPath, false);
      TempProjectIndexPath = configService.GetDefaultTempProjectIndexFolder(project.PhysicalPath, true, false);
      IndexingService?.SetIndexPaths(ResourcesIndexPath, ProjectIndexPath, TempProjectIndexPath);
    }

    /// <summary>Whether indexing is on in the configuration.</summary>
    internal static bool IsIndexingEnabled(bool showOptions)
    {
      IIndexingConfigurationService configService = LocalSearch.IndexingConfigurationService;
      return configService != null && configService.GetIsIndexingEnabled();
    }

    /// <summary>An index exists when its folder holds files.</summary>
    internal static bool IndexExists(string indexPath)
    {
      return !string.IsNullOrEmpty(indexPath) && Directory.Exists(indexPath) && Directory.EnumerateFileSystemEntries(indexPath).Any();
    }

    /// <summary>A target (a path, or LOCAL, UNC and SDE for all targets of that kind) that the user paused.</summary>
    internal static bool IsPaused(string targetPath)
    {
      IIndexingConfigurationService configService = LocalSearch.IndexingConfigurationService;
      if (configService == null || string.IsNullOrEmpty(targetPath) || !configService.GetIndexingTargetExists(targetPath))
        return false;
      return configService.GetIndexingTargetByPath(targetPath).IsPaused;
    }

    /// <summary>A folder that the configuration marks as ignored, or whose target can be ignored.</summary>
    internal static bool IsIgnoredFolder(Project project, string folderPath)
    {
      IIndexingConfigurationService configService = LocalSearch.IndexingConfigurationService;
      if (project == null || configService == null || string.IsNullOrEmpty(folderPath))
        return false;
      if (configService.GetIsIndexingTargetIgnorable(folderPath))
        return true;
      return configService.GetIndexingTargetExists(folderPath) && configService.GetIndexingTargetByPath(folderPath).IsIgnored;
    }

    /// <summary>A target whose last indexing was done, in full or in part.</summary>
    internal static bool HasBeenIndexed(string targetPath)
    {
      IIndexingConfigurationService configService = LocalSearch.IndexingConfigurationService;
      if (configService == null || string.IsNullOrEmpty(targetPath) || !configService.GetIndexingTargetExists(targetPath))
        return false;
      configService.GetIndexingStatus(targetPath, esriIndexingType.esriIndexingTypeIncremental, out esriIndexingStatus status);
      return status == esriIndexingStatus.esriIndexingStatusDone || status == esriIndexingStatus.esriIndexingStatusPartialDone;
    }

    /// <summary>The number of items that the index holds under the path.</summary>
    internal static int ChildrenCount(string indexPath, string targetPath)
    {
      int count = 0;
      var searcher = new ItemIndexSearcher
      {
        LocalIndexesFolders = new[] { indexPath },
        Callback = result => count = result.TotalCount,
      };
      var parameters = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("catalogpath", targetPath) };
      searcher.SearchAsync(string.Empty, false, true, 0, 1, parameters, new List<KeyValuePair<string, string>>(),
                           new List<KeyValuePair<string, string>>(), false, targetPath).Wait();
      return count;
    }

    /// <summary>
    /// Queues a build of the targets ('|'-separated entries of target, owner and index folder). A
    /// project build goes into the temporary project index, whose final place is the project index.
    /// </summary>
    internal static void BuildIndex(string targetPaths, string currentProjectPath, bool replaceIndex, bool isProject, bool calledFromSearcher)
    {
      IIndexingService indexingService = IndexingService;
      if (indexingService == null || string.IsNullOrEmpty(targetPaths))
        return;

      string indexPath = isProject ? TempProjectIndexPath : ProjectIndexPath;
      string finalProjectIndexPath = ProjectIndexPath;
      TasksQueue.QueueAction(() => indexingService.BuildIndex(indexPath, finalProjectIndexPath, targetPaths, currentProjectPath, replaceIndex));
    }

    /// <summary>Queues the copy of an index folder, after the builds queued before it.</summary>
    internal static void CopyIndex(string fromIndexFolderPath, string toIndexFolderPath)
    {
      IIndexingService indexingService = IndexingService;
      if (indexingService == null)
        return;
      TasksQueue.QueueAction(() => indexingService.CopyIndex(fromIndexFolderPath, toIndexFolderPath));
    }

    /// <summary>
    /// The items of the project's maps, layouts, reports and tasks stand in no file that the indexer
    /// crawls: their item infos are queued into the temporary project index.
    /// </summary>
    internal static void IndexManagedSideOnlyProjectContainers(Project project)
    {
      IIndexingService indexingService = IndexingService;
      if (indexingService == null || !(project is IInternalProject internalProject))
        return;

      var itemInfos = new List<ItemInfoValue>();
      foreach (string containerType in _managedSideOnlyContainers)
      {
        if (!internalProject.ExistsProjectItemContainer(containerType))
          continue;
        foreach (Item item in internalProject.GetProjectItemContainer(containerType))
          itemInfos.Add(((IItemInternal)item).ItemInfoValue);
      }
      if (itemInfos.Count == 0)
        return;

      string indexPath = TempProjectIndexPath;
      ItemInfoValue[] values = itemInfos.ToArray();
      TasksQueue.QueueAction(() => indexingService.AddItemInfos(indexPath, 0, values, values.Length));
    }

    /// <summary>Stops the indexing tasks queue (the search module's uninitialize).</summary>
    internal static void Shutdown()
    {
      _tasksQueue?.Dispose();
      _tasksQueue = null;
    }
  }
}
