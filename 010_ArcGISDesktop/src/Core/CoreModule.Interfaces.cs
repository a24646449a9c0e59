using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Models.Utilities;
using DialogManager = ArcGIS.Desktop.Internal.Framework.DialogManager;
using Resources = ArcGIS.Desktop.Internal.Core.Properties.Resources;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// The core module's members that the backstage, the start page, the framework and the other
  /// modules call through its interfaces: portal projects and templates, portal item files
  /// (.pitemx) of projects, the options sheet, the history pane, imports and favorites.
  /// </summary>
  public sealed partial class CoreModule
  {
    private const string OptionsPropertySheetID = "esri_core_optionsPropertySheet";
    private const string ProjectHistoryDockPaneID = "esri_core_projectHistoryDockPane";

    /// <summary>Raised when a metadata option of the backstage changes.</summary>
    internal event EventHandler MetadataBackstageOptionChanged;

    /// <summary>Raised (for tests) after a project closed, with its path.</summary>
    internal static event Action<string> ProjectClosedForTests;

    internal static void OnProjectClosedForTests(string projectPath) => ProjectClosedForTests?.Invoke(projectPath);

    /// <summary>Creates a portal project (as the SDK's Project.CreateAsync does).</summary>
    internal static Task<Project> InternalCreatePortalProjectAsync(CreatePortalProjectSettings settings, bool isFromSDKCall) =>
      Current.InternalCreateNewProjectForPortalItemAsync(settings, isFromSDKCall);

    /// <summary>
    /// Whether the project or package can be opened by this version: the project service's check,
    /// with the kind of package (its extension without the dot) and the document's version levels.
    /// </summary>
    internal static bool CanOpen(string projectOrPackageUri, out string docVersion, out string errorHint, out int versionLevel,
      out int minorVersionLevel, out string packageType, out bool isUnlicensedProject)
    {
      packageType = Path.GetExtension(projectOrPackageUri ?? string.Empty).TrimStart('.').ToLowerInvariant();
      // The engine's open check does not report a licence state; an unlicensed project is refused
      // when it is opened.
      isUnlicensedProject = false;
      try
      {
        return ProjectService.GetCanOpen(projectOrPackageUri, out docVersion, out _, out versionLevel, out minorVersionLevel, out errorHint, out _);
      }
      catch (COMException e)
      {
        throw TranslateException(e);
      }
    }

    /// <summary>Tags of items are shown only for portals that report a version that supports portal projects.</summary>
    internal static bool IsPortalOld() => !Util.PortalSupportsPortalProjects();

    #region Portal item files (.pitemx)

    /// <summary>The portal item a .pitemx file names (its type id, title and item URL); null when it can't be read.</summary>
    private static ESRI.ArcGIS.ItemIndex.ItemInfoValue? ReadPitemx(string pitemxPath)
    {
      if (string.IsNullOrEmpty(pitemxPath) || !pitemxPath.EndsWith(".pitemx", StringComparison.OrdinalIgnoreCase))
        return null;
      try
      {
        return ItemInfoHelper.GetItemInfoValue(pitemxPath);
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>Whether the .pitemx file names a project package on the portal.</summary>
    internal static bool GetIsPitemxProject(string path) => ReadPitemx(path)?.typeID == "portal_ppkx";

    /// <summary>Whether the .pitemx file names a portal project.</summary>
    internal static bool GetIsPitemxPortalProject(string path) => ReadPitemx(path)?.typeID == "portal_pro_project";

    /// <summary>Opens the project package that the .pitemx file names.</summary>
    internal Task<Project> InternalOpenPitemxProjectAsync(string pitemxPath)
    {
      var iiv = ReadPitemx(pitemxPath).Value;
      return ((IBackStageProjectController)this).OpenProject(new OnlineProject(iiv.title, iiv.url, Util.GetPortalProjectName(iiv.url), null, "Project Package"));
    }

    /// <summary>Opens the portal project that the .pitemx file names.</summary>
    internal Task<Project> InternalOpenPitemxPortalProjectAsync(string pitemxPath)
    {
      var iiv = ReadPitemx(pitemxPath).Value;
      return OpenProProjectAsync(iiv.url, iiv.title);
    }

    #endregion

    #region IBackStageProjectController

    /// <summary>
    /// A project package on the portal is unpacked into the unpacking folder, in a folder named
    /// after it, and opened; a portal project is opened from its local copy.
    /// </summary>
    async Task<Project> IBackStageProjectController.OpenProject(OnlineProject onlineProject)
    {
      if (onlineProject == null || string.IsNullOrEmpty(onlineProject.Path))
        return null;
      try
      {
        if (onlineProject.Type != "Project Package")
          return await OpenProProjectAsync(onlineProject.Path, onlineProject.Name);
        string unpackingLocation = null;
        if (!LocationOptionsManager.GetUnpackingPPKXLocation(ref unpackingLocation, convertToFull: true, createIfNotExist: true))
          return null;
        Directory.CreateDirectory(unpackingLocation);
        string path = await InternalUnpackProjectPackageAsync(onlineProject.Path, unpackingLocation, unpackingLocation,
          Path.GetFileNameWithoutExtension(onlineProject.Name), Progressor.None);
        return await OpenProjectAsync(path);
      }
      catch (Exception e)
      {
        DialogManager.ShowMessageBox(string.Format(Resources.ProjectErrorOnOpenFMT, onlineProject.Name) + " " + e.Message,
          Resources.ProjectOpenCaption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        return null;
      }
    }

    /// <summary>A project template on the portal makes a new project through the new project dialog.</summary>
    Task<Project> IBackStageProjectController.OpenProject(OnlineTemplate onlineTemplate)
    {
      if (onlineTemplate == null || string.IsNullOrEmpty(onlineTemplate.Path))
        return Task.FromResult<Project>(null);
      var template = new ProjectTemplate(onlineTemplate.Name, Resources.Template, onlineTemplate.Path, templateType: ProjectTemplate.TemplateType.File);
      return CreateProjectWithDialogAsync(template, onlineTemplate.ForceOpenInNewFolder);
    }

    void IBackStageProjectController.OpenTemplateDialog(ProjectTemplate projectTemplate, bool forceOpenInNewFolder) =>
      Util.NonAwaitCall(() => CreateProjectWithDialogAsync(projectTemplate, forceOpenInNewFolder));

    /// <summary>
    /// Asks for the new project's name and place in the new project dialog (filled from the
    /// create project options) and creates the project of the template there; null when cancelled.
    /// </summary>
    private static async Task<Project> CreateProjectWithDialogAsync(ProjectTemplate template, bool forceOpenInNewFolder)
    {
      if (template == null)
        return null;
      var viewModel = new EditProjectViewModel(true) { ForceOpenInNewFolder = forceOpenInNewFolder };
      await viewModel.InitializeAsync();
      if (forceOpenInNewFolder && !viewModel.CreateNewFolderIsLocked)
        viewModel.CreateProjectFolder = true;
      DialogManager.ShowDialog(viewModel);
      viewModel.UnsubscribeFromSignOnPropertyChanged();
      if (viewModel.DialogResult != true)
        return null;
      return await viewModel.CreateProjectAsync(template);
    }

    /// <summary>Lets the user browse for a project template (on this computer, the portal or both) and makes a new project of it.</summary>
    internal async Task<Project> OpenProjectTemplateAsyncVM(BrowseTarget browseTarget, bool forceOpenInNewFolder)
    {
      string filterID = (System.Windows.Application.Current as ProBasedApp)?.GetBrowseDialogFilterID(true, browseTarget);
      var environment = new BrowseEnvironment(filterID ?? string.Empty) { Title = Resources.Template };
      if (BrowseDialog.ShowDialog(environment) != true)
        return null;
      var item = environment.SelectedItems?.FirstOrDefault();
      string path = item?.Path ?? environment.SelectedText;
      if (string.IsNullOrEmpty(path))
        return null;
      var template = new ProjectTemplate(item?.Name ?? Path.GetFileName(path), Resources.Template, path, templateType: ProjectTemplate.TemplateType.File);
      return await CreateProjectWithDialogAsync(template, forceOpenInNewFolder);
    }

    #endregion

    #region IInternalCoreModule

    void IInternalCoreModule.ShowOptionsSheet(string defaultPageID) => PropertySheet.ShowDialog(OptionsPropertySheetID, defaultPageID);

    /// <summary>The page reads the properties from the data handed to the sheet.</summary>
    void IInternalCoreModule.ShowOptionsSheetWithProperties(string defaultPageID, Dictionary<string, object> properties) =>
      PropertySheet.ShowDialog(OptionsPropertySheetID, defaultPageID, properties);

    void IInternalCoreModule.OnMetadataBackstageOptionChanged(EventArgs metadataEventArgs) =>
      MetadataBackstageOptionChanged?.Invoke(this, metadataEventArgs);

    /// <summary>Opens the project history pane on the history control of the id.</summary>
    void IInternalCoreModule.ShowHistory(string controlID)
    {
      var pane = FrameworkApplication.DockPaneManager.Find(ProjectHistoryDockPaneID) as ProjectHistoryDockPaneViewModel;
      if (pane == null)
        return;
      pane.Activate();
      pane.ShowHistoryControl(controlID);
    }

    IProjectHistoryHost IInternalCoreModule.GetHistory() =>
      (FrameworkApplication.DockPaneManager.Find(ProjectHistoryDockPaneID) as ProjectHistoryDockPaneViewModel)?.Host;

    /// <summary>Sorts the items of the project pane's containers with the comparer.</summary>
    void IInternalCoreModule.ReSortProjectView(IComparer<Item> comparer)
    {
      if (FrameworkApplication.DockPaneManager.Find("esri_core_projectDockPane") is not ProjectDockPaneVM projectPane || projectPane.ContentVM == null)
        return;
      projectPane.ContentVM.ReSortChildren(comparer);
      foreach (var container in projectPane.ContentVM.Children.OfType<ItemBaseVM>().ToList())
        container.ReSortChildren(comparer);
    }

    /// <summary>Lets the user browse for documents (with the filter, or the browse environment given) and imports those chosen.</summary>
    async Task IInternalCoreModule.ImportDocument(string filter, BrowseEnvironment env)
    {
      env ??= new BrowseEnvironment(filter ?? string.Empty);
      if (BrowseDialog.ShowDialog(env) != true)
        return;
      await ((IInternalCoreModule)this).ImportDocument(env.SelectedItems, ImportParameters.Default());
    }

    /// <summary>Imports the items (maps, layouts, reports, ...) into the current project.</summary>
    Task IInternalCoreModule.ImportDocument(IEnumerable<Item> items, ImportParameters importParams)
    {
      var toImport = items?.Where(item => item != null).ToList() ?? new List<Item>();
      if (toImport.Count == 0 || Project.Current == null)
        return Task.CompletedTask;
      return QueuedTask.Run(() =>
      {
        foreach (var item in toImport)
        {
          if (item is IProjectMultiItemEx multiItemEx)
            multiItemEx.Import(importParams ?? ImportParameters.Default());
          else if (item is IProjectMultiItem multiItem)
            multiItem.Import();
        }
      });
    }

    #endregion

    /// <summary>Asks where to save a file; the path chosen, or an empty string when cancelled.</summary>
    string ICoreModuleFileHandler.SaveFile(string title, string defaultFileName, string filter, string defaultExtension, string initialFolder)
    {
      var dialog = new Microsoft.Win32.SaveFileDialog
      {
        Title = title,
        FileName = defaultFileName ?? string.Empty,
        Filter = filter ?? string.Empty,
        DefaultExt = defaultExtension ?? string.Empty,
        InitialDirectory = initialFolder ?? string.Empty,
        OverwritePrompt = true
      };
      return dialog.ShowDialog(System.Windows.Application.Current?.MainWindow) == true ? dialog.FileName : string.Empty;
    }

    /// <summary>Adds the items on the clipboard to the current project.</summary>
    internal void AddProjectItem(List<ClipboardItem> clipboardItems)
    {
      if (clipboardItems == null || Project.Current == null)
        return;
      var items = clipboardItems.Select(cbItem => ItemCacheFactory.Current.CreateCachedProjectItem(cbItem.ItemInfoValue, false)).OfType<IProjectItem>().ToList();
      QueuedTask.Run(() =>
      {
        foreach (var item in items)
          Project.Current.AddItem(item);
      });
    }

    /// <summary>Adds the items selected in the active catalog window to the end of the favorites.</summary>
    internal void AddFavorite(bool addToAllNewProjects) => AddFavorite(Project.GetActiveCatalogWindow()?.SelectedItems, addToAllNewProjects, -1);

    /// <summary>Adds the items to the favorites, at the index (each in turn) or at the end when it is negative.</summary>
    internal void AddFavorite(IEnumerable<Item> items, bool addToAllNewProjects, int index)
    {
      var favoritesManager = FavoritesManager.Current;
      if (items == null || favoritesManager == null)
        return;
      foreach (var item in items)
      {
        if (index < 0)
          favoritesManager.AddFavorite(item, addToAllNewProjects);
        else
          favoritesManager.InsertFavorite(item, index, addToAllNewProjects);
      }
    }
  }
}
