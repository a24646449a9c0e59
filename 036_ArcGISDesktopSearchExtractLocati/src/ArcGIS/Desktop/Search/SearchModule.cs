using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Search.Utilities;
using ESRI.ArcGIS.ItemIndex;
using IndexingServiceContract;

namespace ArcGIS.Desktop.Search
{
  /// <summary>
  /// The search module (esri_search_module), which the catalog, the project and the extensions find
  /// to search the project's content and the indexed folders: searches run through the local search,
  /// indexing through the indexing manager and the engine's indexing services.
  /// </summary>
  internal sealed class SearchModule : Module, IArcGISSearch
  {
    private readonly ArcGISSearch _search = new ArcGISSearch();
    private bool _isPreDragDropEvent;

    internal static ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule MappingInternal =>
      ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_mapping") as ArcGIS.Desktop.Internal.Mapping.IInternalMappingModule;

    protected override void Uninitialize()
    {
      base.Uninitialize();
      _search.Dispose();
      IndexingManager.Shutdown();
    }

    public Task SearchAsync(string searchText, ISearchOptions searchOptions) => _search.SearchAsync(searchText, searchOptions);

    public Task SearchMoreAsync(ISearchOptions searchOptions) => _search.SearchMoreAsync(searchOptions);

    public ISearchOptions CreateSearchOptions() => new SearchOptions();

    /// <summary>The maps' drawing is not indexed; their items are indexed with the project.</summary>
    public void OnDrawingCompletedOrViewChanged(string mapUri, int viewerID)
    {
    }

    /// <summary>Queues the items of one of the project's containers for indexing.</summary>
    public void RefreshProjectContainer(string containerName)
    {
      if (!(Project.Current is IInternalProject project) || !project.ExistsProjectItemContainer(containerName))
        return;
      string targets = string.Join("|", project.GetProjectItemContainer(containerName)
        .Where(item => !item.IsInvalid && !string.IsNullOrEmpty(item.Path))
        .Select(item => SearchUtils.GetPotentialEntry(item.Path, Project.Current.PhysicalPath, GetIndexPath(item.Path))));
      IndexingManager.BuildIndex(targets, Project.Current.PhysicalPath, false, false, false);
    }

    public void UpdateSDEConnectionIndex(string sdeConnFilePath)
    {
      IndexingManager.IndexingService?.UpdateSDEIndexAndConfiguration(GetIndexPath(sdeConnFilePath), Project.Current?.PhysicalPath ?? string.Empty, sdeConnFilePath);
    }

    public void RefreshAfterRenameOrConnectionPropertiesChanged(ItemInfoValue orgIIV, ItemInfoValue newIIV)
    {
      IndexingManager.IndexingService?.OnRename(Project.Current?.PhysicalPath ?? string.Empty, GetIndexPath(orgIIV.catalogPath), ref orgIIV, ref newIIV);
    }

    /// <summary>Queues the path for indexing; with onlyNotIndexed, only when it has not been indexed yet.</summary>
    public void BuildIndex(string catalogPath, bool onlyNotIndexed)
    {
      if (string.IsNullOrEmpty(catalogPath) || (onlyNotIndexed && IndexingManager.HasBeenIndexed(catalogPath)))
        return;
      string projectPath = Project.Current?.PhysicalPath ?? string.Empty;
      IndexingManager.BuildIndex(SearchUtils.GetPotentialEntry(catalogPath, projectPath, GetIndexPath(catalogPath)), projectPath, !onlyNotIndexed, false, false);
    }

    public void SetIsPreDragDropEvent(bool isPreDragDropEvent)
    {
      _isPreDragDropEvent = isPreDragDropEvent;
    }

    /// <summary>The index folder configured for the path, else the resources index.</summary>
    public string GetIndexPath(string catalogPath)
    {
      string indexPath = LocalSearch.IndexingConfigurationService?.GetIndexPath(catalogPath);
      return string.IsNullOrEmpty(indexPath) ? IndexingManager.ResourcesIndexPath : indexPath;
    }

    public string GetDefaultTempProjectIndexFolder()
    {
      if (Project.Current == null)
        return string.Empty;
      return LocalSearch.IndexingConfigurationService?.GetDefaultTempProjectIndexFolder(Project.Current.PhysicalPath, false, false) ?? string.Empty;
    }

    public void RefreshIndex(string containerCatalogPath)
    {
      if (!string.IsNullOrEmpty(containerCatalogPath))
        IndexingManager.IndexingService?.RebuildIndex(containerCatalogPath, Project.Current?.PhysicalPath ?? string.Empty);
    }

    /// <summary>Whether the indexer is at work: on the current project's home folder, or on anything.</summary>
    public bool IsIndexing(bool checkingProject)
    {
      IIndexingConfigurationService configService = LocalSearch.IndexingConfigurationService;
      if (configService == null)
        return false;
      if (checkingProject)
        return Project.Current != null && configService.GetIsBeingIndexed(Project.Current.HomeFolderPath);
      return configService.GetIsIndexingGoingOn();
    }

    public bool IsIndexingEnabled() => IndexingManager.IsIndexingEnabled(false);

    /// <summary>Every global index folder that the settings or the administrator name can be read.</summary>
    public bool HaveAccessToGlobaIndex()
    {
      string indexFolders = Properties.Settings.Default.PresetIndexFolders;
      if (string.IsNullOrEmpty(indexFolders))
        indexFolders = LocalSearch.IndexingConfigurationService?.GetGlobalIndexes();
      if (string.IsNullOrEmpty(indexFolders))
        return false;
      return indexFolders.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).All(Directory.Exists);
    }

    /// <summary>Whether the drive of the resources index has less free space than the configuration's minimum (MB).</summary>
    public bool IsMinimumFreeSpaceReached()
    {
      IIndexingConfigurationService configService = LocalSearch.IndexingConfigurationService;
      if (configService == null || string.IsNullOrEmpty(IndexingManager.ResourcesIndexPath))
        return false;
      string root = Path.GetPathRoot(Path.GetFullPath(IndexingManager.ResourcesIndexPath));
      long freeMB = new DriveInfo(root).AvailableFreeSpace / (1024 * 1024);
      return freeMB < configService.GetMinimumFreeDiskSpace();
    }

    /// <summary>Once a new project is made, its index folders are read for the searches that follow.</summary>
    public void OnCreatingProject(bool bStarted)
    {
      if (bStarted)
        return;
      IndexingManager.ProjectHasBeenAccessedBySearcher = false;
      IndexingManager.GetDefaultIndexingSettings(Project.Current);
    }
  }
}
