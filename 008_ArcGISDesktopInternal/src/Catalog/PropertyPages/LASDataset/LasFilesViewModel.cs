/*
 * Drives a property page that shows the contents of a LAS dataset as several lists: files,
 * folders, spatial references, missing files, files without a spatial reference, and outdated
 * files. A filter string picks which list the page works on, and data grid selections are copied
 * into matching selection lists. Commands add files or folders, remove entries, or recompute
 * statistics through Analyst3DDatasetHelper. After a change reports the dataset as dirty,
 * CalculateProperties rebuilds every list from a fresh property set and the page is marked
 * modified. Each collection is registered for WPF cross-thread synchronization with its own lock,
 * and all later changes take that same lock. InitializeAsync must pick the project item and fill
 * the filter list before the first reload.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Data;
using System.Diagnostics;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Win32;

using ESRI.ArcGIS.ItemIndex;

using ArcGIS.Core;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;


using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;

using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Catalog.Analyst3DDataset;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.LASDataset
{
  /// <summary>
  /// The page's PageContent points back at this object whenever the all-files view is active, so
  /// the view binds to these same properties.
  /// </summary>
  internal class LasFilesViewModel : ProjectItemPropertyPage
  {
    #region Members
    /// <summary>
    /// Set once in InitializeAsync from the first selected project item. UpdateFilesStats reads it,
    /// while the other commands go through the base class ProjectItem.
    /// </summary>
    private Item _projectItem = null;

    /// <summary>
    /// Holds localized labels, not keys. FileFilter is compared with these same resource strings by
    /// plain equality to choose a branch, so the labels must match exactly.
    /// </summary>
    private ObservableCollection<string> _fileFiltersCollection = new ObservableCollection<string>();
    /// <summary>
    /// CalculateProperties clears and refills every list from scratch on each reload. The Selected
    /// lists mirror the data grid selection for the current filter, so they are cleared along with
    /// their source lists.
    /// </summary>
    private ObservableCollection<StatsFileItem> _filesCollection = new ObservableCollection<StatsFileItem>();
    private ObservableCollection<StatsFileItem> _selectedFilesCollection = new ObservableCollection<StatsFileItem>();
    private ObservableCollection<StatsNameFileCountItem> _foldersCollection = new ObservableCollection<StatsNameFileCountItem>();
    private ObservableCollection<StatsNameFileCountItem> _selectedFoldersCollection = new ObservableCollection<StatsNameFileCountItem>();
    private ObservableCollection<StatsNameFileCountItem> _spatialReferencesCollection = new ObservableCollection<StatsNameFileCountItem>();
    private ObservableCollection<StatsNameFileCountItem> _missingFilesCollection = new ObservableCollection<StatsNameFileCountItem>();
    private ObservableCollection<StatsNameFileCountItem> _filesWithoutSpatialRefCollection = new ObservableCollection<StatsNameFileCountItem>();
    private ObservableCollection<StatsNameFileCountItem> _selectedMissingFilesCollection = new ObservableCollection<StatsNameFileCountItem>();
    private ObservableCollection<StatsNameFileIndexItem> _outdatedFilesCollection = new ObservableCollection<StatsNameFileIndexItem>();
    private ObservableCollection<StatsNameFileIndexItem> _selectedOutdatedFilesCollection = new ObservableCollection<StatsNameFileIndexItem>();

    /// <summary>
    /// Holds the label of the active filter. It starts as null until InitFileFilters sets it to the
    /// Files label.
    /// </summary>
    private string _fileFilter = null;
    private bool _showFullFilePath = false;
    /// <summary>
    /// Controls whether the full-path toggle is shown at all. The FileFilter setter turns it on
    /// only for the Files filter.
    /// </summary>
    private bool _showShowFullFilePath = true;

    /// <summary>
    /// Starts in the all-files view. Moving to a single file is done by setting LasFilesViewType to
    /// SingleFile.
    /// </summary>
    private LasFilesViewType _lasFilesViewType = LasFilesViewType.AllFiles;
    private string _viewTitle = LocalResources.LASPropertyPagesRes.Files;
    private bool _showFileNavigationButton;
    private bool _showAddFileFolders = true;
    private bool _showRemoveFiles = true;

    private ViewModelBase _pageContent;
    // Sync for multi thread access
    private object _fileFiltersCollectionLock = new object();
    /// <summary>
    /// Each lock guards exactly one collection. It must be the same object passed to
    /// EnableCollectionSynchronization, or WPF and this class would guard the collection with
    /// different locks.
    /// </summary>
    private object _filesCollectionLock = new object();
    private object _selectedFilesCollectionLock = new object();
    private object _foldersCollectionLock = new object();
    private object _selectedFoldersCollectionLock = new object();
    private object _spatialReferencesCollectionLock = new object();
    private object _missingFilesCollectionLock = new object();
    private object _filesWithoutSpatialRefCollectionLock = new object();
    private object _selectedMissingFilesCollectionLock = new object();
    private object _outdatedFilesCollectionLock = new object();
    private object _selectedOutdatedFilesCollectionLock = new object();

    /// <summary>
    /// Defaults to true, but InitializeAsync replaces it with the result of the framework state
    /// check.
    /// </summary>
    private bool _enableAddFileFolders = true;
    private bool _enableRemoveFiles;

    private bool _enablePrevNextButtons = true;

    /// <summary>
    /// These status texts are null when there is nothing to report. CalculateProperties nulls them
    /// before each reload and sets them only for non-empty lists.
    /// </summary>
    private string _missingFilesStatus;
    private string _filesWithoutSpatialRefStatus;
    private string _outdatedFilesStatus;
    private bool _enableUpdateDatasetStats;
    private bool _enableUpdateFilesStats;
    private bool _showUpdateStats;

    /// <summary>
    /// All commands are created in the constructor and disconnected in Uninitialize.
    /// </summary>
    private RelayCommand _dataGridSelectedItemsCmd;
    private RelayCommand _fileDetailsBackCmd;
    private RelayCommand _prevFileCmd;
    private RelayCommand _nextFileCmd;
    private RelayCommand _addFilesCmd;
    private RelayCommand _addFoldersCmd;
    private RelayCommand _removeFilesCmd;
    private RelayCommand _updateDatasetStatsCmd;
    private RelayCommand _updateFilesStatsCmd;

    #endregion // Members

    #region Constructor
    /// <summary>
    /// Registers the collections for synchronization before any binding can observe them, then
    /// creates the commands.
    /// </summary>
    public LasFilesViewModel()
    {
      // With synchronization enabled, a collection may change off the UI thread as long as the
      // caller holds the registered lock. Every Clear and Add in this class does so.
      BindingOperations.EnableCollectionSynchronization(FileFiltersCollection, _fileFiltersCollectionLock);
      BindingOperations.EnableCollectionSynchronization(FilesCollection, _filesCollectionLock);
      BindingOperations.EnableCollectionSynchronization(SelectedFilesCollection, _selectedFilesCollectionLock);
      BindingOperations.EnableCollectionSynchronization(FoldersCollection, _foldersCollectionLock);
      BindingOperations.EnableCollectionSynchronization(SelectedFoldersCollection, _selectedFoldersCollectionLock);
      BindingOperations.EnableCollectionSynchronization(SpatialReferencesCollection, _spatialReferencesCollectionLock);
      BindingOperations.EnableCollectionSynchronization(MissingFilesCollection, _missingFilesCollectionLock);
      BindingOperations.EnableCollectionSynchronization(_filesWithoutSpatialRefCollection, _filesWithoutSpatialRefCollectionLock);
      BindingOperations.EnableCollectionSynchronization(SelectedMissingFilesCollection, _selectedMissingFilesCollectionLock);
      BindingOperations.EnableCollectionSynchronization(OutdatedFilesCollection, _outdatedFilesCollectionLock);
      BindingOperations.EnableCollectionSynchronization(SelectedOutdatedFilesCollection, _selectedOutdatedFilesCollectionLock);

      // Every command's can-execute check returns true. Buttons are enabled or disabled through
      // the Enable properties instead.
      _dataGridSelectedItemsCmd = new RelayCommand((sender) => DataGridSelectedItemsChanged(sender), () => { return true; }, true, true);
      _fileDetailsBackCmd = new RelayCommand((sender) => FileDetailsBack(sender), () => { return true; }, true, true);
      _prevFileCmd = new RelayCommand((sender) => PrevFile(sender), () => { return true; }, true, true);
      _nextFileCmd = new RelayCommand((sender) => NextFile(sender), () => { return true; }, true, true);
      // The async commands await their task inside the lambda, so each command's own try/catch
      // handles any failure.
      _addFilesCmd = new RelayCommand(async () => await AddFiles(), () => { return true; }, true, true);
      _addFoldersCmd = new RelayCommand(async () => await AddFolders(), () => { return true; }, true, true);
      _removeFilesCmd = new RelayCommand(async () => await RemoveFiles(), () => { return true; }, true, true);
      _updateDatasetStatsCmd = new RelayCommand(async () => await UpdateDatasetStats(), () => { return true; }, true, true);
      _updateFilesStatsCmd = new RelayCommand(async () => await UpdateFilesStats(), () => { return true; }, true, true);
    }

    ~LasFilesViewModel()
    {
    }
    #endregion Constructor

    #region "Public Properties"
    /// <summary>
    /// In the all-files view this is set to this object itself.
    /// </summary>
    public ViewModelBase PageContent
    {
      get { return _pageContent; }
      set { SetProperty(ref _pageContent, value, () => PageContent); }
    }

    public ObservableCollection<string> FileFiltersCollection
    {
      get { return _fileFiltersCollection; }
      set { SetProperty(ref _fileFiltersCollection, value, () => FileFiltersCollection); }
    }

    public ObservableCollection<StatsFileItem> FilesCollection
    {
      get { return _filesCollection; }
      set { SetProperty(ref _filesCollection, value, () => FilesCollection); }
    }

    public ObservableCollection<StatsFileItem> SelectedFilesCollection
    {
      get { return _selectedFilesCollection; }
      set { SetProperty(ref _selectedFilesCollection, value, () => SelectedFilesCollection); }
    }

    public ObservableCollection<StatsNameFileCountItem> FoldersCollection
    {
      get { return _foldersCollection; }
      set { SetProperty(ref _foldersCollection, value, () => FoldersCollection); }
    }

    public ObservableCollection<StatsNameFileCountItem> SelectedFoldersCollection
    {
      get { return _selectedFoldersCollection; }
      set { SetProperty(ref _selectedFoldersCollection, value, () => SelectedFoldersCollection); }
    }

    public ObservableCollection<StatsNameFileCountItem> SpatialReferencesCollection
    {
      get { return _spatialReferencesCollection; }
      set { SetProperty(ref _spatialReferencesCollection, value, () => SpatialReferencesCollection); }
    }

    public ObservableCollection<StatsNameFileCountItem> MissingFilesCollection
    {
      get { return _missingFilesCollection; }
      set { SetProperty(ref _missingFilesCollection, value, () => MissingFilesCollection); }
    }

    public ObservableCollection<StatsNameFileCountItem> FilesWithoutSpatialRefCollection
    {
      get { return _filesWithoutSpatialRefCollection; }
      set { SetProperty(ref _filesWithoutSpatialRefCollection, value, () => FilesWithoutSpatialRefCollection); }
    }

    public ObservableCollection<StatsNameFileCountItem> SelectedMissingFilesCollection
    {
      get { return _selectedMissingFilesCollection; }
      set { SetProperty(ref _selectedMissingFilesCollection, value, () => SelectedMissingFilesCollection); }
    }

    public ObservableCollection<StatsNameFileIndexItem> OutdatedFilesCollection
    {
      get { return _outdatedFilesCollection; }
      set { SetProperty(ref _outdatedFilesCollection, value, () => OutdatedFilesCollection); }
    }

    public ObservableCollection<StatsNameFileIndexItem> SelectedOutdatedFilesCollection
    {
      get { return _selectedOutdatedFilesCollection; }
      set { SetProperty(ref _selectedOutdatedFilesCollection, value, () => SelectedOutdatedFilesCollection); }
    }

    /// <summary>
    /// Changing the filter also recomputes which buttons are visible. For example, choosing the
    /// Folders label gives ShowShowFullFilePath false, ShowAddFileFolders true, ShowRemoveFiles
    /// true and ShowUpdateStats false.
    /// </summary>
    public string FileFilter
    {
      get { return _fileFilter; }
      set
      {
        SetProperty(ref _fileFilter, value, () => FileFilter);

        // The full-path toggle only makes sense for the Files list, because that is the only list
        // built from file rows that have a full path.
        ShowShowFullFilePath = FileFilter == LocalResources.LASPropertyPagesRes.Files ? true : false;
        ShowAddFileFolders = FileFilter == LocalResources.LASPropertyPagesRes.Files || FileFilter == LocalResources.LASPropertyPagesRes.Folders;
        // Removal is offered only for the three filters that RemoveFiles has a branch for: Files,
        // Folders and MissingFiles.
        ShowRemoveFiles = FileFilter == LocalResources.LASPropertyPagesRes.Files || FileFilter == LocalResources.LASPropertyPagesRes.Folders || FileFilter == LocalResources.LASPropertyPagesRes.MissingFiles;
        // The update-statistics button appears only on the OutdatedFiles filter, where
        // SelectedOutdatedFilesCollection supplies the file indices.
        ShowUpdateStats = FileFilter == LocalResources.LASPropertyPagesRes.OutdatedFiles ? true : false;
        // A selection made under the previous filter belongs to a different list, so removal is
        // disabled until the grid reports a new selection.
        EnableRemoveFiles = false;
      }
    }

    public bool ShowShowFullFilePath
    {
      get { return _showShowFullFilePath; }
      set { SetProperty(ref _showShowFullFilePath, value, () => ShowShowFullFilePath); }
    }

    /// <summary>
    /// The helper takes this flag as an argument when it builds the file list, so a change triggers
    /// a full reload. The equality check keeps a rebind from reloading with the same value. The
    /// task returned by CalculateProperties is not awaited here, so the setter returns before the
    /// reload ends.
    /// </summary>
    public bool ShowFullFilePath
    {
      get { return _showFullFilePath; }
      set
      {
        if (_showFullFilePath != value)
        {
          SetProperty(ref _showFullFilePath, value, () => ShowFullFilePath);
          CalculateProperties();
        }
      }
    }

    /// <summary>
    /// AllFiles restores the title, points PageContent back at this object and hides navigation.
    /// SingleFile only shows the previous and next buttons and leaves the title and content as they
    /// are.
    /// </summary>
    public LasFilesViewType LasFilesViewType
    {
      get { return _lasFilesViewType; }
      set
      {
        SetProperty(ref _lasFilesViewType, value, () => LasFilesViewType);

        if (_lasFilesViewType == LasFilesViewType.AllFiles)
        {
          ViewTitle = LocalResources.LASPropertyPagesRes.Files;
          PageContent = this;
          ShowFileNavigationButton = false;
        }
        else if (_lasFilesViewType == LasFilesViewType.SingleFile)
        {
          ShowFileNavigationButton = true;
        }
      }
    }

    public string ViewTitle
    {
      get { return _viewTitle; }
      set { SetProperty(ref _viewTitle, value, () => ViewTitle); }
    }

    public bool ShowFileNavigationButton
    {
      get { return _showFileNavigationButton; }
      set { SetProperty(ref _showFileNavigationButton, value, () => ShowFileNavigationButton); }
    }

    /// <summary>
    /// Position in FilesCollection of the file whose details are shown. PrevFile and NextFile move
    /// it with wrap-around.
    /// </summary>
    public int FilesCollectionIndex { get; set; }

    public string MissingFilesStatus
    {
      get { return _missingFilesStatus; }
      set { SetProperty(ref _missingFilesStatus, value, () => MissingFilesStatus); }
    }

    public string FilesWithoutSpatialRefStatus
    {
      get { return _filesWithoutSpatialRefStatus; }
      set { SetProperty(ref _filesWithoutSpatialRefStatus, value, () => FilesWithoutSpatialRefStatus); }
    }

    public string OutdatedFilesStatus
    {
      get { return _outdatedFilesStatus; }
      set { SetProperty(ref _outdatedFilesStatus, value, () => OutdatedFilesStatus); }
    }

    public bool EnableUpdateDatasetStats
    {
      get { return _enableUpdateDatasetStats; }
      set { SetProperty(ref _enableUpdateDatasetStats, value, () => EnableUpdateDatasetStats); }
    }

    public bool EnableUpdateFilesStats
    {
      get { return _enableUpdateFilesStats; }
      set { SetProperty(ref _enableUpdateFilesStats, value, () => EnableUpdateFilesStats); }
    }

    public bool ShowAddFileFolders
    {
      get { return _showAddFileFolders; }
      set { SetProperty(ref _showAddFileFolders, value, () => ShowAddFileFolders); }
    }

    public bool ShowRemoveFiles
    {
      get { return _showRemoveFiles; }
      set { SetProperty(ref _showRemoveFiles, value, () => ShowRemoveFiles); }
    }

    public bool EnableAddFileFolders
    {
      get { return _enableAddFileFolders; }
      set { SetProperty(ref _enableAddFileFolders, value, () => EnableAddFileFolders); }
    }

    public bool EnableRemoveFiles
    {
      get { return _enableRemoveFiles; }
      set { SetProperty(ref _enableRemoveFiles, value, () => EnableRemoveFiles); }
    }

    public bool ShowUpdateStats
    {
      get { return _showUpdateStats; }
      set { SetProperty(ref _showUpdateStats, value, () => ShowUpdateStats); }
    }

    public bool EnablePrevNextButtons
    {
      get { return _enablePrevNextButtons; }
      set { SetProperty(ref _enablePrevNextButtons, value, () => EnablePrevNextButtons); }
    }
    #endregion // Public Properties

    #region Overrides
    /// <summary> 
    /// Initialize this class
    /// It gets the selected item and parse the properties
    /// for this LAS files and present them in viewable format
    /// </summary>
    /// <returns></returns>
    protected async override Task InitializeAsync()
    {
      // The guards below return early without raising an error, except for the missing connection,
      // which pushes an error message.
      try
      {
        await base.InitializeAsync();

        // CanShowProperties comes from the base class. If it is false, the page is left without
        // content.
        if (!CanShowProperties)
          return;

        if (DataConnection == null)
        {
          // This message should never be seen - just added for completeness
          PushErrorMessage(Resources.Error_CannotConnectToDatabase, true, false);
          return;   // Could not connect to database would not get this far, just added for completeness
        }

        // This page handles exactly one item. A multi-selection stops here before ProjectItems is
        // indexed.
        if ((ProjectItemManager == null) || (IsSingleProjectItem == false))
        {
          Trace.WriteLine("--------> LasFilesViewModel : Initialize failed, select one item only");
          return;
        }

        if ((ProjectItemManager.ProjectItems == null) || (IsProjectItemSelected == false))
        {
          Trace.WriteLine("--------> LasFilesViewModel : Initialize failed, nothing is selected");
          return;
        }

        // Index 0 is safe here because the previous guard confirmed that an item is selected.
        _projectItem = ProjectItemManager.ProjectItems[0];
        if (_projectItem == null)
        {
          Trace.WriteLine("--------> LasFilesViewModel : Initialize failed, selected item is null");
          return;
        }

        var session = Analyst3DDatasetUtils.PropertySessionManager.Instance;
        // The session manager is a shared singleton. Initialize, commit, cancel and uninitialize
        // are each forwarded to it when it exists.
        session?.OnInitialize();

        // PageContent must be set before the first reload so the bound view has a content target.
        PageContent = this;

        // Filling the filters sets FileFilter to Files, which also sets the initial button
        // visibility.
        InitFileFilters();

        // Both flags follow the same framework state condition, esri_project_lasDatasetSelected.
        EnableAddFileFolders = FrameworkApplication.State.Contains("esri_project_lasDatasetSelected");
        EnablePrevNextButtons = FrameworkApplication.State.Contains("esri_project_lasDatasetSelected");

        // The first load fills every list. If it finds an unsupported type, it sets ShowView to
        // false itself, but the next line then sets ShowView to true again.
        await CalculateProperties();

        ShowView = true;

      }
      catch (Exception ex)
      {
        // Any exception during setup hides the view and shows a generic retrieval error. The
        // exception message goes only to the trace output.
        ShowView = false;
        PushErrorMessage(Resources.Exception_RetrievingProperties, true, false);
        Trace.WriteLine("--------> LasFilesViewModel : Initialize failed, exception while retrieving LAS dataset properties: \n");
        Trace.WriteLine("--- LasFilesViewModel : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- LasFilesViewModel : end ---");
      }
      // This line runs only after the try finishes or after the catch. The early returns above
      // leave the method before reaching it.
      IsEnabled = true;
    }

    /// <summary> 
    /// Uninit called when the form is closing
    /// </summary>
    protected async override void Uninitialize()
    {
      // The base class is torn down first. The session is then told to uninitialize, and the
      // commands are disconnected after that.
      base.Uninitialize();

      var session = Analyst3DDatasetUtils.PropertySessionManager.Instance;
      if (session != null)
        await session.OnUninitialize();

      _dataGridSelectedItemsCmd.Disconnect();
      _fileDetailsBackCmd.Disconnect();
      _prevFileCmd.Disconnect();
      _nextFileCmd.Disconnect();
      _addFilesCmd.Disconnect();
      _addFoldersCmd.Disconnect();
      _removeFilesCmd.Disconnect();
      _updateDatasetStatsCmd.Disconnect();
      _updateFilesStatsCmd.Disconnect();

      // Resetting the dataset is the last step, after the session and commands have been released.
      await Analyst3DDatasetHelper.ResetDatasetAsync();
    }

    /// <summary> 
    /// Called after Edited. 
    /// </summary>
    /// <returns></returns>
    protected async override Task CommitAsync()
    {
      // The session receives the page's modified state and the item. Whether edits are saved is
      // decided there, not in this class.
      var session = Analyst3DDatasetUtils.PropertySessionManager.Instance;
      if (session != null)
        await session.OnCommit(IsModified, ProjectItem);
    }

    /// <summary> 
    /// Called when changes are cancelled.  
    /// </summary>
    /// <returns></returns>
    protected async override Task CancelAsync()
    {
      // The session is told whether anything changed, so it can decide what to roll back.
      var session = Analyst3DDatasetUtils.PropertySessionManager.Instance;
      if (session != null)
        await session.OnCancel(IsModified);
    }
    #endregion Overrides

    #region Commands

    public ICommand DataGridSelectedItemsCmd
    {
      get { return _dataGridSelectedItemsCmd; }
    }

    /// <summary>
    /// The sender is expected to be the grid's selected items list. Anything else, including null,
    /// is ignored. The current filter decides which selection list is rebuilt; rows of another type
    /// and null rows are skipped. The SpatialReferences and FilesWithoutSpatialRef filters have no
    /// branch, so a selection there changes nothing.
    /// </summary>
    internal void DataGridSelectedItemsChanged(object sender)
    {
      if (sender == null) return;
      var list = sender as IList;
      if (list == null) return;

      if (FileFilter == LocalResources.LASPropertyPagesRes.Files)
      {
        // Clearing and refilling happen under one lock, so a bound view never sees a half-built
        // selection.
        lock (_selectedFilesCollectionLock)
        {
          SelectedFilesCollection.Clear();
          for (int i = 0; i < list.Count; i++)
          {
            if (list[i] == null) continue;
            var item = list[i] as StatsFileItem;
            if (item != null)
            {
              SelectedFilesCollection.Add(item);
            }
          }
        }
        // The count is read after the lock is released. Any non-empty selection enables removal.
        EnableRemoveFiles = (SelectedFilesCollection.Count > 0);
      }
      else if (FileFilter == LocalResources.LASPropertyPagesRes.Folders)
      {
        lock (_selectedFoldersCollectionLock)
        {
          SelectedFoldersCollection.Clear();
          for (int i = 0; i < list.Count; i++)
          {
            if (list[i] == null) continue;
            var item = list[i] as StatsNameFileCountItem;
            if (item != null)
            {
              SelectedFoldersCollection.Add(item);
            }
          }
        }
        EnableRemoveFiles = (SelectedFoldersCollection.Count > 0);
      }
      else if (FileFilter == LocalResources.LASPropertyPagesRes.MissingFiles)
      {
        lock (_selectedMissingFilesCollectionLock)
        {
          SelectedMissingFilesCollection.Clear();
          for (int i = 0; i < list.Count; i++)
          {
            if (list[i] == null) continue;
            var item = list[i] as StatsNameFileCountItem;
            if (item != null)
            {
              SelectedMissingFilesCollection.Add(item);
            }
          }
        }
        EnableRemoveFiles = (SelectedMissingFilesCollection.Count > 0);
      }
      else if (FileFilter == LocalResources.LASPropertyPagesRes.OutdatedFiles)
      {
        lock (_selectedOutdatedFilesCollectionLock)
        {
          SelectedOutdatedFilesCollection.Clear();
          for (int i = 0; i < list.Count; i++)
          {
            if (list[i] == null) continue;
            var item = list[i] as StatsNameFileIndexItem;
            if (item != null)
            {
              SelectedOutdatedFilesCollection.Add(item);
            }
          }
        }
        // For outdated files, a selection enables the per-file statistics update instead of
        // removal.
        EnableUpdateFilesStats = (SelectedOutdatedFilesCollection.Count > 0);
      }
    }

    public ICommand FileDetailsBackCmd
    {
      get { return _fileDetailsBackCmd; }
    }

    internal void FileDetailsBack(object sender)
    {
      // Returning to the list goes through the property setter, which restores the title, the
      // content and the navigation state.
      LasFilesViewType = LasFilesViewType.AllFiles;
    }

    public ICommand PrevFileCmd
    {
      get { return _prevFileCmd; }
    }

    /// <summary>
    /// Steps back one file and wraps from the first to the last. For example, index 0 in a list of
    /// 5 gives index 4. The detail view is then refreshed for that file.
    /// </summary>
    internal void PrevFile(object sender)
    {
      int index = FilesCollectionIndex - 1;
      if (index < 0)
      {
        index = FilesCollection.Count - 1;
      }
      FilesCollectionIndex = index;

      var statsFileItem = FilesCollection[index];
      statsFileItem.ShowFileDetails();
    }

    public ICommand NextFileCmd
    {
      get { return _nextFileCmd; }
    }

    /// <summary>
    /// Steps forward one file and wraps from the last to the first. For example, index 4 in a list
    /// of 5 gives index 0.
    /// </summary>
    internal void NextFile(object sender)
    {
      int index = FilesCollectionIndex + 1;
      if (index >= FilesCollection.Count)
      {
        index = 0;
      }
      FilesCollectionIndex = index;

      var statsFileItem = FilesCollection[index];
      statsFileItem.ShowFileDetails();
    }

    public ICommand AddFilesCmd
    {
      get { return _addFilesCmd; }
    }

    /// <summary>
    /// The dialog opens in the project's folder, found by cutting the project URI at its last
    /// backslash. For example, C:\Proj\Site.aprx gives C:\Proj. With no open project, or no
    /// backslash in the URI, the directory is empty and the user's Personal folder is used instead.
    /// </summary>
    internal async Task AddFiles()
    {
      string currPath = Project.Current == null ? "" : Project.Current.URI;
      int lastIndex = currPath.LastIndexOf('\\');
      string lasDirectory = lastIndex < 0 ? "" : currPath.Substring(0, lastIndex);
      if (String.IsNullOrEmpty(lasDirectory))
        lasDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

      Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
      fileDialog.Multiselect = true;
      fileDialog.Filter = LocalResources.LASPropertyPagesRes.LasFileFilter;
      fileDialog.InitialDirectory = lasDirectory;

      try
      {
        // ShowDialog returns a nullable bool, so only an explicit true continues. Cancelling or
        // closing the dialog does nothing.
        if (fileDialog.ShowDialog() == true)
        {
          if (fileDialog.FileNames.GetLength(0) > 0)
          {
            // The progress dialog is handed to the helper through cps.Progressor, so the helper
            // reports progress to it.
            var cps = new CancelableProgressorSource(new ProgressDialog(LocalResources.LASPropertyPagesRes.AddFiles, LocalResources.LASPropertyPagesRes.CancelCalculation, false));
            if (cps == null)
              throw new Exception("unable to create progress dialog");

            // The helper returns a property set of flags rather than throwing for add failures. A
            // null result means there is nothing to act on.
            var propertySet = await Analyst3DDatasetHelper.AddFilesToLasDatasetAsync(ProjectItem.ItemInfoValue, fileDialog.FileNames, cps.Progressor);
            if (propertySet != null)
            {
              bool bError = false;
              bool bDirty = false;
              // Both flags are optional. A missing key counts as false.
              if (propertySet.ContainsKey("ADD_ERROR"))
              {
                bError = System.Convert.ToBoolean(propertySet.GetValue("ADD_ERROR"));
              }
              if (propertySet.ContainsKey("DATASET_DIRTY"))
              {
                bDirty = System.Convert.ToBoolean(propertySet.GetValue("DATASET_DIRTY"));
              }
              // The lists are reloaded and the page marked modified only when the helper reports
              // that the dataset changed. A failed add that changed nothing leaves the lists as
              // they were.
              if (bDirty)
              {
                await CalculateProperties();
                SetIsModified(true);
              }
              // The warning is shown after any reload, so the lists already show whatever the
              // helper did add.
              if (bError)
              {
                Internal.Framework.DialogManager.ShowMessageBox(LocalResources.LASPropertyPagesRes.AddFilesError, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Failures here are only written to the trace output. The user sees no message.
        Trace.WriteLine("--------> LasFilesViewModel : Failed when adding files: \n" + ex);
      }
    }

    public ICommand AddFoldersCmd
    {
      get { return _addFoldersCmd; }
    }

    internal async Task AddFolders()
    {
      // Opens the framework browse dialog with the esri_browseDialogFilters_folders filter and
      // multiple selection turned on.
      var env = new BrowseEnvironment("esri_browseDialogFilters_folders");
      env.IsMultipleSelect = true;
      var result = BrowseDialog.ShowDialog(env);
      // Both a null result and false mean the dialog was cancelled.
      if (!result.HasValue || (result.HasValue && !result.Value))
        return;
      var paths = new List<string>();
      foreach (var item in env.SelectedItems)
      {
        paths.Add(item.Path);
      }
      // An empty selection returns before any progress dialog is created.
      if (paths.Count == 0)
        return;

      try
      {
        var cps = new CancelableProgressorSource(new ProgressDialog(LocalResources.LASPropertyPagesRes.AddFolders, LocalResources.LASPropertyPagesRes.CancelCalculation, false));
        if (cps == null)
          throw new Exception("unable to create progress dialog");

        // Folders use the same flag handling as AddFiles: reload on DATASET_DIRTY, and a warning
        // on ADD_ERROR.
        var propertySet = await Analyst3DDatasetHelper.AddFoldersToLasDatasetAsync(ProjectItem.ItemInfoValue, paths.ToArray(), cps.Progressor);
        if (propertySet != null)
        {
          bool bError = false;
          bool bDirty = false;
          if (propertySet.ContainsKey("ADD_ERROR"))
          {
            bError = System.Convert.ToBoolean(propertySet.GetValue("ADD_ERROR"));
          }
          if (propertySet.ContainsKey("DATASET_DIRTY"))
          {
            bDirty = System.Convert.ToBoolean(propertySet.GetValue("DATASET_DIRTY"));
          }
          if (bDirty)
          {
            await CalculateProperties();
            SetIsModified(true);
          }
          if (bError)
          {
            Internal.Framework.DialogManager.ShowMessageBox(LocalResources.LASPropertyPagesRes.AddFilesError, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
          }
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--------> LasFilesViewModel : Failed when adding folders: \n" + ex);
      }
    }

    public ICommand RemoveFilesCmd
    {
      get { return _removeFilesCmd; }
    }

    /// <summary>
    /// Builds the list of entries to remove from the selection for the current filter. Files are
    /// identified by full path, while folders and missing files are identified by Name. Any other
    /// filter, or an empty selection, returns without calling the helper.
    /// </summary>
    internal async Task RemoveFiles()
    {
      List<string> toRemove = new List<string>();

      if (FileFilter == LocalResources.LASPropertyPagesRes.Files)
      {
        if (SelectedFilesCollection.Count == 0)
          return;
        foreach (var item in SelectedFilesCollection)
        {
          // FullPath is turned into a string with ToString, while the other branches already hold
          // Name as a string.
          toRemove.Add(item.FullPath.ToString());
        }
      }
      else if (FileFilter == LocalResources.LASPropertyPagesRes.Folders)
      {
        if (SelectedFoldersCollection.Count == 0)
          return;
        foreach (var item in SelectedFoldersCollection)
        {
          toRemove.Add(item.Name);
        }
      }
      else if (FileFilter == LocalResources.LASPropertyPagesRes.MissingFiles)
      {
        if (SelectedMissingFilesCollection.Count == 0)
          return;
        foreach (var item in SelectedMissingFilesCollection)
        {
          toRemove.Add(item.Name);
        }
      }
      else
      {
        return;     // nothing to remove
      }

      try
      {
        var cps = new CancelableProgressorSource(new ProgressDialog(LocalResources.LASPropertyPagesRes.RemoveFiles, LocalResources.LASPropertyPagesRes.CancelCalculation, false));
        if (cps == null)
          throw new Exception("unable to create progress dialog");

        // Removal reports only DATASET_DIRTY. There is no error flag, so no warning is shown here.
        var propertySet = await Analyst3DDatasetHelper.RemoveFilesFromLasDatasetAsync(ProjectItem.ItemInfoValue, toRemove.ToArray(), cps.Progressor);
        if (propertySet != null)
        {
          bool bDirty = false;
          if (propertySet.ContainsKey("DATASET_DIRTY"))
          {
            bDirty = System.Convert.ToBoolean(propertySet.GetValue("DATASET_DIRTY"));
          }
          if (bDirty)
          {
            await CalculateProperties();
            SetIsModified(true);
          }
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--------> LasFilesViewModel : Failed when removing files: \n" + ex);
      }
    }

    public ICommand UpdateDatasetStatsCmd
    {
      get { return _updateDatasetStatsCmd; }
    }

    /// <summary>
    /// Recomputes statistics for the whole dataset and reads three optional flags from the result.
    /// The message priority is error, then cancelled, then bad files. For example, NUM_BAD_FILES
    /// equal to 3 with no error or cancel formats NumberOfBadFiles with 3. Any message stops the
    /// method before the reload.
    /// </summary>
    internal async Task UpdateDatasetStats()
    {
      try
      {
        var cps = new CancelableProgressorSource(new ProgressDialog(LocalResources.LASPropertyPagesRes.CalculateStatistics, LocalResources.LASPropertyPagesRes.CancelCalculation, false));
        if (cps == null)
          throw new Exception("unable to create progress dialog");

        // The second argument is passed as true.
        var propertySet = await Analyst3DDatasetHelper.CalculateLasStatisticsAsync(ProjectItem.ItemInfoValue, true, cps.Progressor);
        if (propertySet != null)
        {
          // handle returned propertyset
          bool bError = false;
          bool bCancelled = false;
          long num_bad = 0;
          if (propertySet.ContainsKey("IS_ERROR"))
          {
            bError = System.Convert.ToBoolean(propertySet.GetValue("IS_ERROR"));
          }
          if (propertySet.ContainsKey("IS_CANCELLED"))
          {
            bCancelled = System.Convert.ToBoolean(propertySet.GetValue("IS_CANCELLED"));
          }
          if (propertySet.ContainsKey("NUM_BAD_FILES"))
          {
            // The count is read as a long, and only a value above zero produces a message.
            num_bad = System.Convert.ToInt64(propertySet.GetValue("NUM_BAD_FILES"));
          }

          string errorMessage = string.Empty;
          if (bError)
          {
            errorMessage = LocalResources.LASPropertyPagesRes.ErrorStats;
          }
          else if (bCancelled)
          {
            errorMessage = LocalResources.LASPropertyPagesRes.ProcessCancelled;
          }
          else if (num_bad > 0)
          {
            errorMessage = string.Format(LocalResources.LASPropertyPagesRes.NumberOfBadFiles, num_bad);
          }

          if (!string.IsNullOrEmpty(errorMessage))
          {
            Internal.Framework.DialogManager.ShowMessageBox(errorMessage, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

            // Returning here skips both the reload and the modified flag, so a failed or cancelled
            // run leaves the page unchanged.
            return;
          }
          // Only a clean run refreshes the lists, which also recomputes the outdated list and
          // EnableUpdateDatasetStats.
          await CalculateProperties();
          SetIsModified(true);
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--------> LasFilesViewModel : Failed when updating dataset statistics: \n" + ex);
      }
    }

    public ICommand UpdateFilesStatsCmd
    {
      get { return _updateFilesStatsCmd; }
    }

    /// <summary>
    /// Recomputes statistics only for the outdated files selected in the grid, using their file
    /// indices. Unlike the dataset-wide update, it reloads and marks the page modified first, and
    /// then reports per-file errors.
    /// </summary>
    internal async Task UpdateFilesStats()
    {
      try
      {
        var cps = new CancelableProgressorSource(new ProgressDialog(LocalResources.LASPropertyPagesRes.CalculateStatistics, LocalResources.LASPropertyPagesRes.CancelCalculation, false));
        if (cps == null)
          throw new Exception("unable to create progress dialog");

        // The progress source is already created at this point. An empty selection still returns
        // without calling the helper.
        if (SelectedOutdatedFilesCollection.Count == 0)
          return;

        var lFiles = new List<long>();
        foreach (var outdatedFile in SelectedOutdatedFilesCollection)
        {
          lFiles.Add(outdatedFile.FileIndex);
        }
        // This call uses _projectItem from InitializeAsync, rather than the base class ProjectItem
        // used by the other commands.
        var propertySet = await Analyst3DDatasetHelper.CalculateLasFilesDetailsStatisticsAsync(_projectItem.ItemInfoValue, lFiles.ToArray(), true, cps.Progressor);
        if (propertySet != null)
        {
          // handle returned propertyset
          await CalculateProperties();
          SetIsModified(true);

          // ERROR_FILES is read as any enumerable, and each element is converted to a long file
          // index for the message.
          if (propertySet.ContainsKey("ERROR_FILES"))
          {
            var error_files = (IEnumerable)propertySet.GetValue("ERROR_FILES");
            var arrlist = error_files.Cast<Object>().ToArray();
            if (arrlist != null && arrlist.GetLength(0) > 0)
            {
              var errorMessage = LocalResources.LASPropertyPagesRes.ErrorStatsFileIndices;
              // The list is cut off after index 51. For example, with 60 failed files, indices at
              // positions 0 to 51 are written (52 values, each followed by a comma). Then "... "
              // and the too-many-files text are added and the loop breaks.
              for (int i = 0; i < arrlist.GetLength(0); i++)
              {
                errorMessage += System.Convert.ToInt64(arrlist[i]);
                if (i < arrlist.GetLength(0) - 1)
                  errorMessage += ", ";
                if (i > 50) // too many, stop here
                {
                  errorMessage += "... ";
                  errorMessage += LocalResources.LASPropertyPagesRes.ErrorStatsTooManyFiles;
                  break;
                }
              }
              Internal.Framework.DialogManager.ShowMessageBox(errorMessage, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);

            }
          }
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--------> LasFilesViewModel : Failed when updating files statistics: \n" + ex);
      }
    }

    #endregion // Commands

    #region Helpers
    /// <summary> 
    /// Helper function to parse the returned property set and assign it to different collections
    /// </summary>
    internal async Task CalculateProperties()
    {
      // Fetches a fresh property set and rebuilds every list from it. If the fetch throws, the
      // method returns and leaves the old lists and statuses untouched. A null set means an
      // unsupported data type, which hides the view. Otherwise every list and status is cleared
      // first, and each optional key then fills its own list.
      INativePropertySet propertiesSet;
      try
      {
        // ShowFullFilePath is passed through, so the file names in the FILES rows depend on the
        // toggle. The fetch runs without a progress dialog.
        propertiesSet = await Analyst3DDatasetHelper.GetLasFilesStatsFromItemInfoAsync(ProjectItem.ItemInfoValue, ShowFullFilePath, Progressor.None);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--------> LasFilesViewModel : Initialize failed, exception while retrieving LAS files properties: \n" + ex);
        return;
      }
      if (propertiesSet == null)  // Not a supported data type
      {
        ShowView = false;
        PushErrorMessage(Properties.Resources.Error_UnsupportedDataType, true, false);
        return;
      }

      // Each clear takes only its own collection's lock. The selection lists are cleared too,
      // because the rows they referenced are being replaced.
      lock (_filesCollectionLock)
      {
        FilesCollection.Clear();
      }
      lock (_selectedFilesCollectionLock)
      {
        SelectedFilesCollection.Clear();
      }
      lock (_foldersCollectionLock)
      {
        FoldersCollection.Clear();
      }
      lock (_selectedFoldersCollectionLock)
      {
        SelectedFoldersCollection.Clear();
      }
      lock (_spatialReferencesCollectionLock)
      {
        SpatialReferencesCollection.Clear();
      }
      lock (_missingFilesCollectionLock)
      {
        MissingFilesCollection.Clear();
      }
      lock (_filesWithoutSpatialRefCollectionLock)
      {
        FilesWithoutSpatialRefCollection.Clear();
      }
      lock (_selectedMissingFilesCollectionLock)
      {
        SelectedMissingFilesCollection.Clear();
      }
      lock (_outdatedFilesCollectionLock)
      {
        OutdatedFilesCollection.Clear();
      }
      lock (_selectedOutdatedFilesCollectionLock)
      {
        SelectedOutdatedFilesCollection.Clear();
      }
      // The statuses are reset so that a list that is now empty, or missing from the result, shows
      // no stale text.
      MissingFilesStatus = null;
      FilesWithoutSpatialRefStatus = null;
      OutdatedFilesStatus = null;

      if (propertiesSet.ContainsKey("FILES"))
      {
        // FILES is a two-dimensional array with one row per file and one column per property.
        // SetPropsFromIndex maps each column number to a field. Null cells are skipped, so that
        // field keeps its default.
        object[,] files = propertiesSet.GetValue("FILES") as object[,];
        if (files != null)
        {
          lock (_filesCollectionLock)
          {
            string tmp = null;
            for (int i = 0; i < files.GetLength(0); i++)
            {
              // Each file row receives this view model in its constructor.
              StatsFileItem item = new StatsFileItem(this);
              for (int j = 0; j < files.GetLength(1); j++)
              {
                if (files[i, j] != null)
                {
                  tmp = Convert.ToString(files[i, j]);
                  item.SetPropsFromIndex(j, tmp);
                }
              }
              FilesCollection.Add(item);
            }
          }
        }
      }
      if (propertiesSet.ContainsKey("FOLDERS"))
      {
        object[,] folders = propertiesSet.GetValue("FOLDERS") as object[,];
        if (folders != null)
        {
          lock (_foldersCollectionLock)
          {
            string tmp = null;
            for (int i = 0; i < folders.GetLength(0); i++)
            {
              StatsNameFileCountItem item = new StatsNameFileCountItem();
              for (int j = 0; j < folders.GetLength(1); j++)
              {
                if (folders[i, j] != null)
                {
                  tmp = Convert.ToString(folders[i, j]);
                  item.SetPropsFromIndex(j, tmp);
                }
              }
              FoldersCollection.Add(item);
            }
          }
        }
      }
      if (propertiesSet.ContainsKey("SPATIAL_REF"))
      {
        object[,] spatial_refs = propertiesSet.GetValue("SPATIAL_REF") as object[,];
        if (spatial_refs != null)
        {
          lock (_spatialReferencesCollectionLock)
          {
            string tmp = null;
            for (int i = 0; i < spatial_refs.GetLength(0); i++)
            {
              StatsNameFileCountItem item = new StatsNameFileCountItem();
              for (int j = 0; j < spatial_refs.GetLength(1); j++)
              {
                if (spatial_refs[i, j] != null)
                {
                  tmp = Convert.ToString(spatial_refs[i, j]);
                  // A null cell is skipped entirely, but an empty string is shown as the localized
                  // None label.
                  if (string.IsNullOrEmpty(tmp))
                    tmp = LocalResources.LASPropertyPagesRes.None;
                  item.SetPropsFromIndex(j, tmp);
                }
              }
              SpatialReferencesCollection.Add(item);
            }
          }
        }
      }
      if (propertiesSet.ContainsKey("MISSING_FILES"))
      {
        // MISSING_FILES is a flat string array. Each entry becomes an item with only Name set.
        string[] missing_files = propertiesSet.GetValue("MISSING_FILES") as string[];
        lock (_missingFilesCollectionLock)
        {
          foreach (string missing_file in missing_files)
          {
            StatsNameFileCountItem item = new StatsNameFileCountItem();
            item.Name = missing_file;
            MissingFilesCollection.Add(item);
          }
        }

        if (MissingFilesCollection.Count > 0)
        {
          // For example, 4 missing files format MissingFilesStatus with 4. With 0, the status
          // stays null from the reset above.
          MissingFilesStatus = string.Format(LocalResources.LASPropertyPagesRes.MissingFilesStatus, MissingFilesCollection.Count);
        }
      }
      if (propertiesSet.ContainsKey("FILES_WITHOUT_SPATIAL_REF"))
      {
        // FILES_WITHOUT_SPATIAL_REF follows the same pattern as MISSING_FILES: names only, and a
        // status only when the count is above zero.
        string[] invalid_spatial_ref = propertiesSet.GetValue("FILES_WITHOUT_SPATIAL_REF") as string[];
        lock (_filesWithoutSpatialRefCollectionLock)
        {
          foreach (string invalid in invalid_spatial_ref)
          {
            StatsNameFileCountItem item = new StatsNameFileCountItem();
            item.Name = invalid;
            FilesWithoutSpatialRefCollection.Add(item);
          }
        }
        if (FilesWithoutSpatialRefCollection.Count > 0)
        {
          FilesWithoutSpatialRefStatus = string.Format(LocalResources.LASPropertyPagesRes.FilesWithoutSpatialRefStatus, FilesWithoutSpatialRefCollection.Count);
        }
      }
      if (propertiesSet.ContainsKey("OUTDATED_FILES"))
      {
        // Outdated rows are built the same way as files. Their FileIndex column is what
        // UpdateFilesStats later sends back.
        object[,] outDatedFiles = propertiesSet.GetValue("OUTDATED_FILES") as object[,];
        if (outDatedFiles != null)
        {
          lock (_outdatedFilesCollectionLock)
          {
            string tmp = null;
            for (int i = 0; i < outDatedFiles.GetLength(0); i++)
            {
              StatsNameFileIndexItem item = new StatsNameFileIndexItem();
              for (int j = 0; j < outDatedFiles.GetLength(1); j++)
              {
                if (outDatedFiles[i, j] != null)
                {
                  tmp = Convert.ToString(outDatedFiles[i, j]);
                  item.SetPropsFromIndex(j, tmp);
                }
              }
              OutdatedFilesCollection.Add(item);
            }
          }
        }
        // EnableUpdateDatasetStats is set only inside this key's branch. It is not reset with the
        // lists above, so if OUTDATED_FILES is absent it keeps its previous value.
        if (OutdatedFilesCollection.Count > 0)
        {
          EnableUpdateDatasetStats = true;
          OutdatedFilesStatus = string.Format(LocalResources.LASPropertyPagesRes.StatsNotes, OutdatedFilesCollection.Count);
        }
        else
        {
          EnableUpdateDatasetStats = false;
          OutdatedFilesStatus = null;
        }
      }
    }

    /// <summary> 
    /// Helper function to initialize file filters
    /// </summary>
    internal void InitFileFilters()
    {
      lock (_fileFiltersCollectionLock)
      {
        FileFiltersCollection.Add(LocalResources.LASPropertyPagesRes.Files);
        FileFiltersCollection.Add(LocalResources.LASPropertyPagesRes.Folders);
        FileFiltersCollection.Add(LocalResources.LASPropertyPagesRes.SpatialReferences);

        if (FrameworkApplication.State.Contains("esri_project_lasDatasetSelected"))
        {
          FileFiltersCollection.Add(LocalResources.LASPropertyPagesRes.MissingFiles);
          FileFiltersCollection.Add(LocalResources.LASPropertyPagesRes.FilesWithoutSpatialRef);
        }

        FileFiltersCollection.Add(LocalResources.LASPropertyPagesRes.OutdatedFiles);
      }

      // Selecting Files through the property setter also sets the initial visibility of the
      // full-path, add, remove and update buttons.
      FileFilter = LocalResources.LASPropertyPagesRes.Files;
    }

    /// <summary>
    /// Every command reaches IsModified through this method, so edits are not recorded while
    /// tracking is off.
    /// </summary>
    internal void SetIsModified(bool modified)
    {
      if (TrackingIsModifiedFlag)
        IsModified = modified;
    }

    private bool TrackingIsModifiedFlag
    {
      get
      {
        // Tracking is off whenever the framework state contains esri_project_lasFileSelected. In
        // that case IsModified is never raised, and CommitAsync passes the session an unmodified
        // flag.
        return !FrameworkApplication.State.Contains("esri_project_lasFileSelected");
      }
    }

    #endregion Helpers
  }
}
