/*
 * Backs a LAS dataset property page that lists the dataset's files, folders, spatial references,
 * missing files, files without a spatial reference and files with outdated statistics.
 * InitializeAsync checks the connection and the selection, fills the filter list and calls
 * CalculateProperties, which fetches one property set from Analyst3DDatasetHelper and rebuilds
 * every collection from it. The add, remove and statistics commands call the same helper.
 * Depending on the flags it returns, they reload through CalculateProperties and mark the page
 * modified; add and remove also refresh sibling pages. FileFilter decides which buttons show and
 * which selection collection the grid fills, and each collection is edited under its own lock,
 * which it shares with WPF binding.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Microsoft.Win32;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using System.Diagnostics;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using StatsNameFileCountItem = ArcGIS.Desktop.Internal.Catalog.PropertyPages.LASDataset.StatsNameFileCountItem;
using StatsNameFileIndexItem = ArcGIS.Desktop.Internal.Catalog.PropertyPages.LASDataset.StatsNameFileIndexItem;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  internal sealed partial class LasFilesViewModel: SchemaAwareLasDatasetPropertyPage
  {
    #region Private Members

    /// <summary>
    /// Set in InitializeAsync to the first selected project item, after the single-selection checks
    /// have passed.
    /// </summary>
    private Item _projectItem;

    // ComboBox bindings
    private string _fileFilter;

    // CheckBox bindings
    private bool _showFullFilePath;

    // different viewing styles and their visibility
    private LasFilesViewType _lasFilesViewType;
    /// <summary>
    /// Starts true because InitFileFilters sets the initial filter to Files, and Files is the only
    /// filter for which the FileFilter setter shows this checkbox.
    /// </summary>
    private bool _showShowFullFilePath = true;

    // View Title, need to explicitly update LasFilesView page title
    private string _viewTitle = LASPropertyPagesRes.Files;

    // File Navigation
    private bool _showFileNavigationButton;
    /// <summary>
    /// These defaults apply only until the FileFilter setter and InitializeAsync overwrite them;
    /// InitializeAsync sets the add and prev/next flags from application state.
    /// </summary>
    private bool _showAddFileFolders = true;
    private bool _showRemoveFiles = true;
    private bool _enableAddFileFolders = true;    // Files and Folders button
    /// <summary>
    /// Stays false until DataGridSelectedItemsChanged sees a non-empty selection, and the
    /// FileFilter setter sets it back to false on every filter change.
    /// </summary>
    private bool _enableRemoveFiles;
    private bool _enablePrevNextButtons = true;
    /// <summary>
    /// InitializeAsync sets this to the page itself, and LasFilesViewType sets it again whenever
    /// the view returns to AllFiles.
    /// </summary>
    private ViewModelBase _pageContent;

    // Missing and out of date files messages
    private string _missingFilesStatus;
    private string _filesWithoutSpatialRefStatus;
    private string _outdatedFilesStatus;

    // Stats buttons
    private bool _enableUpdateDatasetStats;
    private bool _enableUpdateFilesStats;

    // Custom Filter buttons
    private bool _showUpdateStats;

    // Collections
    private ObservableCollection<string> _fileFiltersCollection = new ObservableCollection<string>();
    /// <summary>
    /// Each collection below has a matching lock object, and every write in this class happens
    /// inside that lock so the writes agree with the synchronization registered in the constructor.
    /// </summary>
    private ObservableCollection<StatsFileItem> _filesCollection = new ObservableCollection<StatsFileItem>();
    /// <summary>
    /// The Selected* collections are rebuilt by DataGridSelectedItemsChanged, depending on the
    /// active filter, and are read by RemoveFiles and UpdateFilesStats.
    /// </summary>
    private ObservableCollection<StatsFileItem> _selectedFilesCollection = new ObservableCollection<StatsFileItem>();
    private ObservableCollection<StatsNameFileCountItem> _foldersCollection = new ObservableCollection<StatsNameFileCountItem>();
    private ObservableCollection<StatsNameFileCountItem> _selectedFoldersCollection = new ObservableCollection<StatsNameFileCountItem>();
    private ObservableCollection<StatsNameFileCountItem> _spatialReferencesCollection = new ObservableCollection<StatsNameFileCountItem>();
    private ObservableCollection<StatsNameFileCountItem> _missingFilesCollection = new ObservableCollection<StatsNameFileCountItem>();
    private ObservableCollection<StatsNameFileCountItem> _filesWithoutSpatialRefCollection = new ObservableCollection<StatsNameFileCountItem>();
    private ObservableCollection<StatsNameFileCountItem> _selectedMissingFilesCollection = new ObservableCollection<StatsNameFileCountItem>();
    /// <summary>
    /// Holds StatsNameFileIndexItem rows, whose FileIndex values UpdateFilesStats sends to the
    /// helper to recompute statistics for the selected files.
    /// </summary>
    private ObservableCollection<StatsNameFileIndexItem> _outdatedFilesCollection = new ObservableCollection<StatsNameFileIndexItem>();
    private ObservableCollection<StatsNameFileIndexItem> _selectedOutdatedFilesCollection = new ObservableCollection<StatsNameFileIndexItem>();

    // Locks
    private object _fileFiltersCollectionLock = new object();
    /// <summary>
    /// Each lock is the same object passed to EnableCollectionSynchronization for its collection,
    /// so binding reads and the writes in CalculateProperties or DataGridSelectedItemsChanged never
    /// overlap.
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

    // Commands
    private RelayCommand _dataGridSelectedItemsCmd;
    /// <summary>
    /// Each command is created in the constructor and disconnected in Uninitialize.
    /// </summary>
    private RelayCommand _fileDetailsBackCmd;
    private RelayCommand _prevFileCmd;
    private RelayCommand _nextFileCmd;
    private RelayCommand _addFilesCmd;
    private RelayCommand _addFoldersCmd;
    private RelayCommand _removeFilesCmd;
    private RelayCommand _updateDatasetStatsCmd;
    private RelayCommand _updateFilesStatsCmd;

    #endregion Private Members

    #region Constructor

    /// <summary>
    /// Registers each collection instance created by the field initializers with WPF binding
    /// synchronization, so CalculateProperties can change them after an await without a dispatcher
    /// hop. The constructor then wraps each handler in a RelayCommand.
    /// </summary>
    public LasFilesViewModel()
    {
      // Synchronize collections to work with binding multithreading
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(FileFiltersCollection, _fileFiltersCollectionLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(FilesCollection, _filesCollectionLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(SelectedFilesCollection, _selectedFilesCollectionLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(FoldersCollection, _foldersCollectionLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(SelectedFoldersCollection, _selectedFoldersCollectionLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(SpatialReferencesCollection, _spatialReferencesCollectionLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(MissingFilesCollection, _missingFilesCollectionLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_filesWithoutSpatialRefCollection, _filesWithoutSpatialRefCollectionLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(SelectedMissingFilesCollection, _selectedMissingFilesCollectionLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(OutdatedFilesCollection, _outdatedFilesCollectionLock);
      System.Windows.Data.BindingOperations.EnableCollectionSynchronization(SelectedOutdatedFilesCollection, _selectedOutdatedFilesCollectionLock);

      // commands
      _dataGridSelectedItemsCmd = new RelayCommand(
        (sender) => DataGridSelectedItemsChanged(sender),
        () => { return true; },
        true, true);
      // Every CanExecute delegate here returns true, so none of these commands ever disables
      // itself; the Enable* properties are the only enabling state this class exposes.
      _fileDetailsBackCmd = new RelayCommand(
        (sender) => FileDetailsBack(sender),
        () => { return true; },
        true, true);
      _prevFileCmd = new RelayCommand(
        (sender) => PrevFile(sender),
        () => { return true; },
        true, true);
      _nextFileCmd = new RelayCommand(
        (sender) => NextFile(sender),
        () => { return true; },
        true, true);
      // The add, remove and statistics handlers are async, and the command awaits them inside its
      // lambda. Most of their work sits in a try block that only traces exceptions.
      _addFilesCmd = new RelayCommand(
        async () => await AddFiles(),
        () => { return true; },
        true, true);
      _addFoldersCmd = new RelayCommand(
        async () => await AddFolders(),
        () => { return true; },
        true, true);
      _removeFilesCmd = new RelayCommand(
        async () => await RemoveFiles(),
        () => { return true; },
        true, true);
      _updateDatasetStatsCmd = new RelayCommand(
        async () => await UpdateDatasetStats(),
        () => { return true; },
        true, true);
      _updateFilesStatsCmd = new RelayCommand(
        async () => await UpdateFilesStats(),
        () => { return true; },
        true, true);
    }

    ~LasFilesViewModel()
    {
    }

    #endregion Constructor

    #region Properties

    public ViewModelBase PageContent
    {
      get
      {
        return _pageContent;
      }
      set
      {
        SetProperty(ref _pageContent, value, () => PageContent);
      }
    }

    public ObservableCollection<string> FileFiltersCollection
    {
      get
      {
        return _fileFiltersCollection;
      }
      set
      {
        SetProperty(ref _fileFiltersCollection, value, () => FileFiltersCollection);
      }
    }

    /// <summary>
    /// Rows follow the order of the FILES array returned to CalculateProperties, and PrevFile and
    /// NextFile index into this list through FilesCollectionIndex.
    /// </summary>
    public ObservableCollection<StatsFileItem> FilesCollection
    {
      get
      {
        return _filesCollection;
      }
      set
      {
        SetProperty(ref _filesCollection, value, () => FilesCollection);
      }
    }

    public ObservableCollection<StatsFileItem> SelectedFilesCollection
    {
      get
      {
        return _selectedFilesCollection;
      }
      set
      {
        SetProperty(ref _selectedFilesCollection, value, () => SelectedFilesCollection);
      }
    }

    public ObservableCollection<StatsNameFileCountItem> FoldersCollection
    {
      get
      {
        return _foldersCollection;
      }
      set
      {
        SetProperty(ref _foldersCollection, value, () => FoldersCollection);
      }
    }

    public ObservableCollection<StatsNameFileCountItem> SelectedFoldersCollection
    {
      get
      {
        return _selectedFoldersCollection;
      }
      set
      {
        SetProperty(ref _selectedFoldersCollection, value, () => SelectedFoldersCollection);
      }
    }

    public ObservableCollection<StatsNameFileCountItem> SpatialReferencesCollection
    {
      get
      {
        return _spatialReferencesCollection;
      }
      set
      {
        SetProperty(ref _spatialReferencesCollection, value, () => SpatialReferencesCollection);
      }
    }

    public ObservableCollection<StatsNameFileCountItem> MissingFilesCollection
    {
      get
      {
        return _missingFilesCollection;
      }
      set
      {
        SetProperty(ref _missingFilesCollection, value, () => MissingFilesCollection);
      }
    }

    public ObservableCollection<StatsNameFileCountItem> FilesWithoutSpatialRefCollection
    {
      get
      {
        return _filesWithoutSpatialRefCollection;
      }
      set
      {
        SetProperty(ref _filesWithoutSpatialRefCollection, value, () => FilesWithoutSpatialRefCollection);
      }
    }

    public ObservableCollection<StatsNameFileCountItem> SelectedMissingFilesCollection
    {
      get
      {
        return _selectedMissingFilesCollection;
      }
      set
      {
        SetProperty(ref _selectedMissingFilesCollection, value, () => SelectedMissingFilesCollection);
      }
    }

    public ObservableCollection<StatsNameFileIndexItem> OutdatedFilesCollection
    {
      get
      {
        return _outdatedFilesCollection;
      }
      set
      {
        SetProperty(ref _outdatedFilesCollection, value, () => OutdatedFilesCollection);
      }
    }

    public ObservableCollection<StatsNameFileIndexItem> SelectedOutdatedFilesCollection
    {
      get
      {
        return _selectedOutdatedFilesCollection;
      }
      set
      {
        SetProperty(ref _selectedOutdatedFilesCollection, value, () => SelectedOutdatedFilesCollection);
      }
    }

    public string FileFilter
    {
      get
      {
        return _fileFilter;
      }

      set
      {
        // The visibility flags below are recomputed on every assignment, including one with the
        // same value. For example, choosing Folders hides the full-path checkbox and update stats,
        // and shows add and remove.
        SetProperty(ref _fileFilter, value, () => FileFilter);

        // show/hide controls
        ShowShowFullFilePath =
          (FileFilter == LASPropertyPagesRes.Files) ? true : false;
        ShowAddFileFolders =
          (FileFilter == LASPropertyPagesRes.Files || FileFilter == LASPropertyPagesRes.Folders) ? true : false;
        // Remove is shown exactly for the three filters that RemoveFiles knows how to build a path
        // list from.
        ShowRemoveFiles =
          (FileFilter == LASPropertyPagesRes.Files || FileFilter == LASPropertyPagesRes.Folders || FileFilter == LASPropertyPagesRes.MissingFiles) ? true : false;
        // OutdatedFiles is also the only filter whose grid selection sets EnableUpdateFilesStats
        // in DataGridSelectedItemsChanged.
        ShowUpdateStats = 
          (FileFilter == LASPropertyPagesRes.OutdatedFiles) ? true : false;

        // disable remove files button until selection change
        EnableRemoveFiles = false;
      }
    }

    public bool ShowShowFullFilePath
    {
      get
      {
        return _showShowFullFilePath;
      }
      set
      {
        SetProperty(ref _showShowFullFilePath, value, () => ShowShowFullFilePath);
      }
    }
    public bool ShowFullFilePath
    {
      get
      {
        return _showFullFilePath;
      }
      set
      {
        // The guard ensures that a reload happens only on a real change. CalculateProperties
        // passes this flag to the helper, so the path format of the rebuilt rows comes from the
        // helper's output.
        if (_showFullFilePath != value)
        {
          SetProperty(ref _showFullFilePath, value, () => ShowFullFilePath);

          // refresh data and collections
          CalculateProperties();
        }
      }
    }

    public LasFilesViewType LasFilesViewType
    {
      get
      {
        return _lasFilesViewType;
      }
      set
      {
        SetProperty(ref _lasFilesViewType, value, () => LasFilesViewType);
        // Returning to AllFiles restores the title, points PageContent back at this page and hides
        // the navigation buttons. SingleFile only shows the navigation buttons and does not change
        // the title or PageContent here.
        if (_lasFilesViewType == LasFilesViewType.AllFiles)
        {
          // explicitly update view title
          ViewTitle = LASPropertyPagesRes.Files;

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
      get
      {
        return _viewTitle;
      }
      set
      {
        SetProperty(ref _viewTitle, value, () => ViewTitle);
      }
    }
    public bool ShowFileNavigationButton
    {
      get
      {
        return _showFileNavigationButton;
      }
      set
      {
        SetProperty(ref _showFileNavigationButton, value, () => ShowFileNavigationButton);
      }
    }
    /// <summary>
    /// Plain auto property with no change notification. It holds the position that PrevFile and
    /// NextFile step from, and CalculateProperties does not reset it when the list is rebuilt.
    /// </summary>
    public int FilesCollectionIndex { get; set; }

    public string MissingFilesStatus
    {
      get
      {
        return _missingFilesStatus;
      }
      set
      {
        SetProperty(ref _missingFilesStatus, value, () => MissingFilesStatus);
      }
    }

    public string FilesWithoutSpatialRefStatus
    {
      get
      {
        return _filesWithoutSpatialRefStatus;
      }
      set
      {
        SetProperty(ref _filesWithoutSpatialRefStatus, value, () => FilesWithoutSpatialRefStatus);
      }
    }

    public string OutdatedFilesStatus
    {
      get
      {
        return _outdatedFilesStatus;
      }
      set
      {
        SetProperty(ref _outdatedFilesStatus, value, () => OutdatedFilesStatus);
      }
    }

    /// <summary>
    /// Set only by CalculateProperties, and only when the result contains an OUTDATED_FILES key;
    /// otherwise it keeps its previous value.
    /// </summary>
    public bool EnableUpdateDatasetStats
    {
      get
      {
        return _enableUpdateDatasetStats;
      }
      set
      {
        SetProperty(ref _enableUpdateDatasetStats, value, () => EnableUpdateDatasetStats);
      }
    }

    /// <summary>
    /// Follows the OutdatedFiles grid selection: it is true when at least one outdated row is
    /// selected.
    /// </summary>
    public bool EnableUpdateFilesStats
    {
      get
      {
        return _enableUpdateFilesStats;
      }
      set
      {
        SetProperty(ref _enableUpdateFilesStats, value, () => EnableUpdateFilesStats);
      }
    }

    public bool ShowAddFileFolders
    {
      get
      {
        return _showAddFileFolders;
      }
      set
      {
        SetProperty(ref _showAddFileFolders, value, () => ShowAddFileFolders);
      }
    }

    public bool ShowRemoveFiles
    {
      get
      {
        return _showRemoveFiles;
      }
      set
      {
        SetProperty(ref _showRemoveFiles, value, () => ShowRemoveFiles);
      }
    }

    public bool EnableAddFileFolders
    {
      get
      {
        return _enableAddFileFolders;
      }
      set
      {
        SetProperty(ref _enableAddFileFolders, value, () => EnableAddFileFolders);
      }
    }

    public bool EnableRemoveFiles
    {
      get
      {
        return _enableRemoveFiles;
      }
      set
      {
        SetProperty(ref _enableRemoveFiles, value, () => EnableRemoveFiles);
      }
    }

    public bool ShowUpdateStats
    {
      get
      {
        return _showUpdateStats;
      }
      set
      {
        SetProperty(ref _showUpdateStats, value, () => this.ShowUpdateStats);
      }
    }

    public bool EnablePrevNextButtons
    {
      get
      {
        return _enablePrevNextButtons;
      }
      set
      {
        SetProperty(ref _enablePrevNextButtons, value, () => EnablePrevNextButtons);
      }
    }

    #endregion Properties

    #region Base Class Overrides

    /// <summary>
    /// Runs the base initialization first because the checks that follow read state it prepares.
    /// Each guard that returns inside the try also skips the IsEnabled assignment at the end, so
    /// the page is enabled only after a full load or an exception.
    /// </summary>
    protected override async Task InitializeAsync()
    {
      try
      {
        // initialize spatial ref property, check if valid 
        await base.InitializeAsync();

        // A missing data connection both reports an error and returns, while the selection checks
        // below only write a trace line.
        if (!CanShowProperties)
          return;

        if (DataConnection == null)
        {
          PushErrorMessage(LocalResources.Analyst3DRes.Error_CannotConnectToDatabase, true);
          return;
        }

          if (ProjectItemManager == null || !IsSingleProjectItem)
        {
          System.Diagnostics.Trace.WriteLine("--------> LasFilesViewModel : Initialize failed, select one item only");
          return;
        }
        if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
        {
          System.Diagnostics.Trace.WriteLine("--------> LasFilesViewModel : Initialize failed, nothing is selected");
          return;
        }

        // Index 0 is the only item, because IsSingleProjectItem has already been checked above.
        _projectItem = ProjectItemManager.ProjectItems[0];
        if (_projectItem == null)
        {
          System.Diagnostics.Trace.WriteLine("--------> LasFilesViewModel : Initialize failed, selected item is null");
          return;
        }

        // set page content: layout files
        PageContent = this;

        // initialize the collections used in ComboBoxes
        InitFileFilters();

        // enable prev and next if this was launched from a single file, if multiple files were selected disable
        // enable these buttons only if dataset state exists (when multiple datasets are selected, state doesn't exist
        this.EnableAddFileFolders = FrameworkApplication.State.Contains("esri_project_lasDatasetSelected");
        // Both flags come from the same application state, so adding files and folders and
        // stepping between files are enabled or disabled together.
        this.EnablePrevNextButtons = FrameworkApplication.State.Contains("esri_project_lasDatasetSelected");

        // Shown before the load, so a load that hides the view and reports an error keeps it
        // hidden.
        ShowView = true;

        // calculate all properties
        await CalculateProperties();
      }
      catch (System.Exception e)
      {
        // Any exception from base initialization, filter setup or loading hides the view and
        // reports a generic retrieval error; the message is written only to the trace.
        ShowView = false;
        PushErrorMessage(LocalResources.Analyst3DRes.Exception_RetrievingProperties, true);
        System.Diagnostics.Trace.WriteLine("--------> LasFilesViewModel : Initialize failed, exception while retrieving LAS dataset properties: \n");
        System.Diagnostics.Trace.WriteLine("--- LasFilesViewModel : begin ---");
        System.Diagnostics.Trace.WriteLine(e.Message);
        System.Diagnostics.Trace.WriteLine("--- LasFilesViewModel : end ---");
      }

      // Reached only after the load finished or an exception was caught, because the early returns
      // above leave the method before this line.
      IsEnabled = true;
    }

    /// <summary>
    /// Disconnects every command before the base class tears down the page.
    /// </summary>
    protected override void Uninitialize()
    {
      _dataGridSelectedItemsCmd.Disconnect();
      _fileDetailsBackCmd.Disconnect();
      _prevFileCmd.Disconnect();
      _nextFileCmd.Disconnect();
      _addFilesCmd.Disconnect();
      _addFoldersCmd.Disconnect();
      _removeFilesCmd.Disconnect();
      _updateDatasetStatsCmd.Disconnect();
      _updateFilesStatsCmd.Disconnect();

      base.Uninitialize();
    }

    /// <summary>
    /// In single-file view the page is first switched back to the all-files layout, and only then
    /// does the base handler apply the new schema.
    /// </summary>
    protected override async Task OnSelectedLasSchemaChanged(LasCustomization.Data.LasSchema updatedSchema)
    {
      // consume selected schema change if viewing a single file and user changes customization filter to "files"
      if (this.LasFilesViewType == LasFilesViewType.SingleFile)
      {
        // since user changed the filter view, navigate back
        FileDetailsBack(this);
      }

      // call base selected schema changed
      await base.OnSelectedLasSchemaChanged(updatedSchema);
    }

    /// <summary>
    /// True unless the LAS-file-selected state is active; under that state SetIsModified leaves
    /// IsModified unchanged.
    /// </summary>
    private bool TrackingIsModifiedFlag
    {
      get
      {
        return !FrameworkApplication.State.Contains("esri_analyst3D_lasFileSelectedState");
      }
    }
    #endregion base Class Overrides

    #region Commands

    public System.Windows.Input.ICommand DataGridSelectedItemsCmd
    {
      get { return _dataGridSelectedItemsCmd; }
    }
    /// <summary>
    /// The sender is expected to be the grid's selected items as an IList; anything else is
    /// ignored. The selection collection that matches the current filter is rebuilt, and entries of
    /// the wrong type are dropped. For example, selecting three rows under Folders leaves three
    /// items in SelectedFoldersCollection and enables remove.
    /// </summary>
    internal void DataGridSelectedItemsChanged(object sender)
    {
      if (sender == null)
        return;

      IList selectedListItems = sender as IList;
      if (selectedListItems == null)
        return;

      if (FileFilter == LASPropertyPagesRes.Files)
      {
        lock (_selectedFilesCollectionLock)
        {
          SelectedFilesCollection.Clear();
          for (int i = 0; i < selectedListItems.Count; i++)
          {
            if (selectedListItems[i] != null)
            {
              StatsFileItem sfi = selectedListItems[i] as StatsFileItem;
              if (sfi != null)
                SelectedFilesCollection.Add(sfi);
            }
          }
        }
        // This reads the count after the lock is released; no other writer in this class clears
        // the collection between these two steps on the same call.
        EnableRemoveFiles = (SelectedFilesCollection.Count > 0);
      }
      else if (FileFilter == LASPropertyPagesRes.Folders)
      {
        lock (_selectedFoldersCollectionLock)
        {
          SelectedFoldersCollection.Clear();
          for (int i = 0; i < selectedListItems.Count; i++)
          {
            if (selectedListItems[i] != null)
            {
              StatsNameFileCountItem sfi = selectedListItems[i] as StatsNameFileCountItem;
              if (sfi != null)
                SelectedFoldersCollection.Add(sfi);
            }
          }
        }
        EnableRemoveFiles = (SelectedFoldersCollection.Count > 0);
      }
      else if (FileFilter == LASPropertyPagesRes.MissingFiles)
      {
        lock (_selectedMissingFilesCollectionLock)
        {
          SelectedMissingFilesCollection.Clear();
          for (int i = 0; i < selectedListItems.Count; i++)
          {
            if (selectedListItems[i] != null)
            {
              StatsNameFileCountItem sfi = selectedListItems[i] as StatsNameFileCountItem;
              if (sfi != null)
                SelectedMissingFilesCollection.Add(sfi);
            }
          }
        }
        // The SpatialReferences and FilesWithoutSpatialRef filters match no branch, so selecting
        // rows under them changes nothing.
        EnableRemoveFiles = (SelectedMissingFilesCollection.Count > 0);
      }
      else if (FileFilter == LASPropertyPagesRes.OutdatedFiles)
      {
        lock (_selectedOutdatedFilesCollectionLock)
        {
          SelectedOutdatedFilesCollection.Clear();
          for (int i = 0; i < selectedListItems.Count; i++)
          {
            if (selectedListItems[i] != null)
            {
              StatsNameFileIndexItem sfi = selectedListItems[i] as StatsNameFileIndexItem;
              if (sfi != null)
                SelectedOutdatedFilesCollection.Add(sfi);
            }
          }
        }
        // The outdated branch drives the update-files-statistics button rather than remove,
        // because RemoveFiles does not handle this filter.
        EnableUpdateFilesStats = (SelectedOutdatedFilesCollection.Count > 0);
      }
    }

    public System.Windows.Input.ICommand FileDetailsBackCmd
    {
      get { return _fileDetailsBackCmd; }
    }
    /// <summary>
    /// Switching LasFilesViewType to AllFiles restores the title, page content and navigation
    /// visibility in its setter.
    /// </summary>
    internal void FileDetailsBack(object sender)
    {
      // back to page one
      LasFilesViewType = LasFilesViewType.AllFiles;
    }

    public System.Windows.Input.ICommand PrevFileCmd
    {
      get { return _prevFileCmd; }
    }
    /// <summary>
    /// Steps back with wrap-around. With five files and an index of 0, the new index is 4, and that
    /// row's details are shown.
    /// </summary>
    internal void PrevFile(object sender)
    {
      int localIndex = FilesCollectionIndex - 1;
      if (localIndex < 0)
        localIndex = FilesCollection.Count - 1;

      FilesCollectionIndex = localIndex;

      // show file details
      FilesCollection[localIndex].ShowFileDetails();
    }

    public System.Windows.Input.ICommand NextFileCmd
    {
      get { return _nextFileCmd; }
    }
    /// <summary>
    /// Steps forward with wrap-around. With five files and an index of 4, the index becomes 5,
    /// which equals Count, so it wraps to 0.
    /// </summary>
    internal void NextFile(object sender)
    {
      int localIndex = FilesCollectionIndex + 1;
      if (localIndex >= FilesCollection.Count)
        localIndex = 0;

      FilesCollectionIndex = localIndex;

      // show file details
      FilesCollection[localIndex].ShowFileDetails();
    }

    public System.Windows.Input.ICommand AddFilesCmd
    {
      get { return _addFilesCmd; }
    }
    /// <summary>
    /// The dialog starts in the parent folder of the current project path. For example,
    /// C:\Work\site.aprx gives C:\Work. With no project or no backslash, it starts in the user's
    /// Documents folder.
    /// </summary>
    internal async Task AddFiles()
    {
      // set the last folder path
      string folderPath = (Project.Current == null) ? "" : Project.Current.PhysicalPath;
      int index = folderPath.LastIndexOf('\\');
      string initialFolder = (index >= 0) ? folderPath.Substring(0, index) : "";
      if (string.IsNullOrEmpty(initialFolder))
        initialFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

      OpenFileDialog ofd = new OpenFileDialog();
      ofd.Multiselect = true;
      ofd.Filter = LASPropertyPagesRes.LasFileFilter;
      ofd.InitialDirectory = initialFolder;
      try
      {
        // Work continues only when the user confirms the dialog and at least one file name was
        // returned; cancelling does nothing.
        if (ofd.ShowDialog() == true && ofd.FileNames.GetLength(0) > 0)
        {
          var progAdd = new CancelableProgressorSource(new ProgressDialog(LASPropertyPagesRes.AddFiles, LASPropertyPagesRes.CancelCalculation, false));
          if (progAdd == null)
            throw new Exception("unable to create progress dialog");

          // add files, don't need to return since we dont' want to add anything to the collection
          INativePropertySet setProps = await Analyst3DDatasetHelper.AddFilesToLasDatasetAsync(DatasetInterop, ofd.FileNames, progAdd.Progressor);
          if (setProps != null)
          {
            // get output values
            bool bError = false;
            bool bModified = false;

            if (setProps.ContainsKey("ADD_ERROR"))
              bError = Convert.ToBoolean(setProps.GetValue("ADD_ERROR"));

            if (setProps.ContainsKey("DATASET_DIRTY"))
              bModified = Convert.ToBoolean(setProps.GetValue("DATASET_DIRTY"));

            // The page reloads only when the dataset was changed. The error warning below is
            // checked separately, so a partly successful add can both reload and warn.
            if (bModified)
            {
              await CalculateProperties();
              SetIsModified(true);

              // if any property pages exists and is open for Spatial Reference and/or Pyramids, refres them to reflect updated information
              await RefreshOtherPropertySheetPages();
            }

            if (bError)
              DialogManager.ShowMessageBox(LASPropertyPagesRes.AddFilesError, "", MessageBoxButton.OK, MessageBoxImage.Warning);
          }
        }

      }
      catch (Exception exc)
      {
        // Failures are only traced and the user sees no message, so the list stays as it was
        // before the call.
        System.Diagnostics.Trace.WriteLine("--------> LasFilesViewModel : Failed when adding files: \n" + exc);
      }
    }

    public System.Windows.Input.ICommand AddFoldersCmd
    {
      get { return _addFoldersCmd; }
    }
    /// <summary>
    /// Runs the same flow as AddFiles but takes its input from a multi-select folder browse dialog.
    /// A null or false dialog result, or an empty list of folder paths, ends the command before any
    /// progress dialog is created.
    /// </summary>
    internal async Task AddFolders()
    {
      BrowseEnvironment env = new BrowseEnvironment("esri_browseDialogFilters_folders");
      env.IsMultipleSelect = true;
      bool? retVal = BrowseDialog.ShowDialog(env);
      if (retVal == null || retVal.Value == false)
        return;

      List<string> strList = new List<string>();
      foreach (Item folderItem in env.SelectedItems)
        strList.Add(folderItem.Path);

      if (strList.Count == 0)
        return;

      try
      {
        var progAdd = new CancelableProgressorSource(new ProgressDialog(LASPropertyPagesRes.AddFolders, LASPropertyPagesRes.CancelCalculation, false));
        if (progAdd == null)
          throw new Exception("unable to create progress dialog");

        // add folders
        INativePropertySet setProps = await Analyst3DDatasetHelper.AddFoldersToLasDatasetAsync(DatasetInterop, strList.ToArray(), progAdd.Progressor);
        if (setProps != null)
        {
          // get output values
          bool bError = false;
          bool bModified = false;

          if (setProps.ContainsKey("ADD_ERROR"))
            bError = Convert.ToBoolean(setProps.GetValue("ADD_ERROR"));

          if (setProps.ContainsKey("DATASET_DIRTY"))
            bModified = Convert.ToBoolean(setProps.GetValue("DATASET_DIRTY"));

          if (bModified)
          {
            await CalculateProperties();
            SetIsModified(true);

            // if any property pages exists and is open for Spatial Reference and/or Pyramids, refres them to reflect updated information
            await RefreshOtherPropertySheetPages();
          }

          // Failed folder adds show the same AddFilesError warning text that AddFiles uses.
          if (bError)
            DialogManager.ShowMessageBox(LASPropertyPagesRes.AddFilesError, "", MessageBoxButton.OK, MessageBoxImage.Warning);
        }
      }
      catch (Exception exc)
      {
        System.Diagnostics.Trace.WriteLine("--------> LasFilesViewModel : Failed when adding folders: \n" + exc);
      }
    }

    /// <summary>
    /// Looks up sibling pages on the property sheet by id and refreshes each one only if it exists
    /// with the expected view model type. The spatial reference page is refreshed before the
    /// pyramids page.
    /// </summary>
    private async Task RefreshOtherPropertySheetPages()
    {
      // refresh spatial ref and pyramids
      LasDatasetSpatialReferenceViewModel spatialRefPropertyPage = PropertySheet.Page("esri_catalog_lasDatasetCoordinateSystemPropertyPage") as LasDatasetSpatialReferenceViewModel;
      if (spatialRefPropertyPage != null)
          await spatialRefPropertyPage.TryInitSpatialReference();
      
      PyramidViewModel pyramidsPropertyPage = PropertySheet.Page("esri_catalog_lasDatasetPyramidPropertyPage") as PyramidViewModel;
      if (pyramidsPropertyPage != null)
        await pyramidsPropertyPage.LoadPyramidProperties();
    }

    public System.Windows.Input.ICommand RemoveFilesCmd
    {
      get { return _removeFilesCmd; }
    }
    /// <summary>
    /// Builds the list of paths to remove from the selection of the current filter: full paths for
    /// Files, and the Name of each folder or missing file. Any other filter, or an empty selection,
    /// returns without calling the helper.
    /// </summary>
    internal async Task RemoveFiles()
    {
      List<string> listToRemove = new List<string>();
      if (FileFilter == LASPropertyPagesRes.Files)
      {
        if (SelectedFilesCollection.Count == 0)
          return;
        foreach (StatsFileItem sfi in SelectedFilesCollection)
        {
          listToRemove.Add(sfi.FullPath.ToString());
        }
      }
      else if (FileFilter == LASPropertyPagesRes.Folders)
      {
        if (SelectedFoldersCollection.Count == 0)
          return;
        foreach (StatsNameFileCountItem snfci in SelectedFoldersCollection)
        {
          listToRemove.Add(snfci.Name);
        }
      }
      else if (FileFilter == LASPropertyPagesRes.MissingFiles)
      {
        if (SelectedMissingFilesCollection.Count == 0)
          return;
        foreach (StatsNameFileCountItem snfci in SelectedMissingFilesCollection)
        {
          listToRemove.Add(snfci.Name);
        }
      }
      else
        return;

      try
      {
        var progAdd = new CancelableProgressorSource(new ProgressDialog(LASPropertyPagesRes.RemoveFiles, LASPropertyPagesRes.CancelCalculation, false));
        if (progAdd == null)
          throw new Exception("unable to create progress dialog");

        // remove files
        INativePropertySet setProps = await Analyst3DDatasetHelper.RemoveFilesFromLasDatasetAsync(DatasetInterop, listToRemove.ToArray(), progAdd.Progressor);
        // Only DATASET_DIRTY is read here; removal reports no error flag, so a call that changed
        // nothing shows no message.
        if (setProps != null)
        {
          // get output values
          bool bModified = false;
          if (setProps.ContainsKey("DATASET_DIRTY"))
            bModified = Convert.ToBoolean(setProps.GetValue("DATASET_DIRTY"));

          if (bModified)
          {
            await CalculateProperties();
            SetIsModified(true);

            // if any property pages exists and is open for Spatial Reference and/or Pyramids, refres them to reflect updated information
            await RefreshOtherPropertySheetPages();
          }
        }
      }
      catch (Exception exc)
      {
        System.Diagnostics.Trace.WriteLine("--------> LasFilesViewModel : Failed when removing files: \n" + exc);
      }
    }

    public System.Windows.Input.ICommand UpdateDatasetStatsCmd
    {
      get { return _updateDatasetStatsCmd; }
    }
    /// <summary>
    /// Recomputes statistics for the whole dataset. The outcome flags are ranked: error first, then
    /// cancellation, then bad files.
    /// </summary>
    internal async Task UpdateDatasetStats()
    {
      try
      {
        var progAdd = new CancelableProgressorSource(new ProgressDialog(LASPropertyPagesRes.CalculateStatistics, LASPropertyPagesRes.CancelCalculation, false));
        if (progAdd == null)
          throw new Exception("unable to create progress dialog");

        // calculate dataset statistics
        INativePropertySet setProps = await Analyst3DDatasetHelper.CalculateLasStatisticsAsync(DatasetInterop, true, progAdd.Progressor);
        if (setProps != null)
        {
          // handle errors and notify user
          bool bError = false;
          bool bCancelled = false;
          long badFileCount = 0;

          if (setProps.ContainsKey("IS_ERROR"))
            bError = Convert.ToBoolean(setProps.GetValue("IS_ERROR"));

          if (setProps.ContainsKey("IS_CANCELLED"))
            bCancelled = Convert.ToBoolean(setProps.GetValue("IS_CANCELLED"));

          if (setProps.ContainsKey("NUM_BAD_FILES"))
            badFileCount = Convert.ToInt64(setProps.GetValue("NUM_BAD_FILES"));

          string status = string.Empty;
          // For example, with no error, no cancellation and NUM_BAD_FILES equal to 3, the status
          // is NumberOfBadFiles formatted with 3.
          if (bError)
            status = LASPropertyPagesRes.ErrorStats;
          else if (bCancelled)
            status = LASPropertyPagesRes.ProcessCancelled;
          else if (badFileCount > 0)
            status = String.Format(LASPropertyPagesRes.NumberOfBadFiles, badFileCount);

          if (!string.IsNullOrEmpty(status))
          {
            DialogManager.ShowMessageBox(status, "", MessageBoxButton.OK, MessageBoxImage.Warning);
            // Any warning returns before the reload, so the lists and the modified flag stay as
            // they were, even if the run processed some files.
            return;
          }

          await CalculateProperties();
          SetIsModified(true);
        }
      }
      catch (Exception exc)
      {
        System.Diagnostics.Trace.WriteLine("--------> LasFilesViewModel : Failed when updating dataset statistics: \n" + exc);
      }
    }

    public System.Windows.Input.ICommand UpdateFilesStatsCmd
    {
      get { return _updateFilesStatsCmd; }
    }
    /// <summary>
    /// Recomputes statistics only for the outdated files selected in the grid, identified by their
    /// FileIndex values.
    /// </summary>
    internal async Task UpdateFilesStats()
    {
      try
      {
        var progAdd = new CancelableProgressorSource(new ProgressDialog(LASPropertyPagesRes.CalculateStatistics, LASPropertyPagesRes.CancelCalculation, false));
        if (progAdd == null)
          throw new Exception("unable to create progress dialog");

        // don't call if record set is empty
        if (SelectedOutdatedFilesCollection.Count == 0)
          return;

        // get all selected outdated file indeces to update
        List<long> selectedFileIndecesList = new List<long>();
        foreach (StatsNameFileIndexItem sfiItem in SelectedOutdatedFilesCollection)
        {
          selectedFileIndecesList.Add(sfiItem.FileIndex);
        }

        // calculate statistics of the selected files
        INativePropertySet setProps = await Analyst3DDatasetHelper.CalculateLasFilesDetailsStatisticsAsync(DatasetInterop, selectedFileIndecesList.ToArray(), true, progAdd.Progressor);
        // The reload and the modified flag are applied whenever the helper returns a result,
        // before any per-file errors are reported. Errors therefore do not stop the list from
        // refreshing.
        if (setProps != null)
        {
          await CalculateProperties();
          SetIsModified(true);

          // check for errors
          if (setProps.ContainsKey("ERROR_FILES"))
          {
            object[] resultsErrorIndeceList = (setProps.GetValue("ERROR_FILES") as System.Collections.IEnumerable).Cast<object>().ToArray();
            if (resultsErrorIndeceList != null && resultsErrorIndeceList.GetLength(0) > 0)
            {
              string status = LASPropertyPagesRes.ErrorStatsFileIndices;
              // Appends each failed index with comma separators. The length check runs after the
              // append, so at i = 51, which is the 52nd index, it adds an ellipsis and the
              // too-many-files note and stops.
              for (int i = 0; i < resultsErrorIndeceList.GetLength(0); i++)
              {
                status += Convert.ToInt64(resultsErrorIndeceList[i]).ToString();
                if (i < resultsErrorIndeceList.GetLength(0) - 1)
                  status += ", ";
                if (i > 50)
                {
                  status += "... ";
                  status += LASPropertyPagesRes.ErrorStatsTooManyFiles;
                  break;
                }
              }

              DialogManager.ShowMessageBox(status, "", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
          }
        }
      }
      catch (Exception exc)
      {
        System.Diagnostics.Trace.WriteLine("--------> LasFilesViewModel : Failed when updating files statistics: \n" + exc);
      }
    }
  
    #endregion Commands

    #region Private Methods and Functions

    /// <summary>
    /// Fetches every file statistic in one helper call with no progressor, then rebuilds all ten
    /// data and selection collections from the result. The filter list is left as it is. If the
    /// call throws, only a trace is written and the current lists stay. A null result hides the
    /// view and reports an unsupported type.
    /// </summary>
    internal async Task CalculateProperties()
    {
      // calculate each LAS file properties - on different thread
      INativePropertySet setlasFilesProps;
      try
      {
        setlasFilesProps = await Analyst3DDatasetHelper.GetLasFilesStatsAsync(DatasetInterop, ShowFullFilePath, Progressor.None);
      }
      catch (Exception exc)
      {
        System.Diagnostics.Trace.WriteLine("--------> LasFilesViewModel : Initialize failed, exception while retrieving LAS files properties: \n" + exc);
        return;
      }

      if (setlasFilesProps == null)
      {
        ShowView = false;
        PushErrorMessage(LocalResources.Analyst3DRes.Error_UnsupportedDataType, true);
        return;
      }

      // clear collections
      lock (_filesCollectionLock)
      {
        // Every list is cleared, selections included, before any of them is refilled. A key
        // missing from the result therefore leaves its list empty rather than stale.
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

      // reset labels and notes
      MissingFilesStatus = null;
      // The status texts start as null and are set again below only when their list ends up
      // non-empty.
      FilesWithoutSpatialRefStatus = null;
      OutdatedFilesStatus = null;

      // LAS Files

      // get and set LASFilesStats
      if (setlasFilesProps.ContainsKey("FILES"))
      {
        // FILES is a two-dimensional array with one row per file. Each column number is passed to
        // SetPropsFromIndex with the cell converted to a string, and null cells are skipped so
        // that property keeps its default.
        object[,] resultsFilesArray = (setlasFilesProps.GetValue("FILES") as object[,]);
        if (resultsFilesArray != null)
        {
          lock (_filesCollectionLock)
          {
            string sValue = null;
            for (int index = 0; index < resultsFilesArray.GetLength(0); index++)
            {
              // Each file row is constructed with a reference to this page.
              StatsFileItem sfi = new StatsFileItem(this);
              for (int i = 0; i < resultsFilesArray.GetLength(1); i++)
              {
                if (resultsFilesArray[index, i] != null)
                {
                  sValue = Convert.ToString(resultsFilesArray[index, i]);
                  sfi.SetPropsFromIndex(i, sValue);
                }
              }
              FilesCollection.Add(sfi);
            }
          }
        }
      }

      // get and set FoldersStats
      if (setlasFilesProps.ContainsKey("FOLDERS"))
      {
        // FOLDERS uses the same row and column layout as FILES, mapped through
        // StatsNameFileCountItem.SetPropsFromIndex.
        object[,] resultsFoldersArray = (setlasFilesProps.GetValue("FOLDERS") as object[,]);
        if (resultsFoldersArray != null)
        {
          lock (_foldersCollectionLock)
          {
            string sValue = null;
            for (int index = 0; index < resultsFoldersArray.GetLength(0); index++)
            {
              StatsNameFileCountItem fcItem = new StatsNameFileCountItem();
              for (int i = 0; i < resultsFoldersArray.GetLength(1); i++)
              {
                if (resultsFoldersArray[index, i] != null)
                {
                  sValue = Convert.ToString(resultsFoldersArray[index, i]);
                  fcItem.SetPropsFromIndex(i, sValue);
                }
              }
              FoldersCollection.Add(fcItem);
            }
          }
        }
      }

      // get SpatialRefStats
      if (setlasFilesProps.ContainsKey("SPATIAL_REF"))
      {
        object[,] resultsSpatialRefArray = (setlasFilesProps.GetValue("SPATIAL_REF") as object[,]);
        if (resultsSpatialRefArray != null)
        {
          lock (_spatialReferencesCollectionLock)
          {
            string sValue = null;
            for (int index = 0; index < resultsSpatialRefArray.GetLength(0); index++)
            {
              StatsNameFileCountItem fcItem = new StatsNameFileCountItem();
              for (int i = 0; i < resultsSpatialRefArray.GetLength(1); i++)
              {
                if (resultsSpatialRefArray[index, i] != null)
                {
                  sValue = Convert.ToString(resultsSpatialRefArray[index, i]);
                  // An empty spatial reference cell is shown with the None resource text instead
                  // of a blank.
                  if (string.IsNullOrEmpty(sValue))
                    sValue = LASPropertyPagesRes.None;
                  fcItem.SetPropsFromIndex(i, sValue);
                }
              }
              SpatialReferencesCollection.Add(fcItem);
            }
          }
        }
      }

      // get MissingFilesStats
      if (setlasFilesProps.ContainsKey("MISSING_FILES"))
      {
        // MISSING_FILES is a flat string array, so each entry becomes an item with only its Name
        // set.
        string[] resultsMissingFilesArray = setlasFilesProps.GetValue("MISSING_FILES") as string[];
        lock (_missingFilesCollectionLock)
        {
          foreach (string s in resultsMissingFilesArray)
          {
            StatsNameFileCountItem fcItem = new StatsNameFileCountItem();
            fcItem.Name = s;
            MissingFilesCollection.Add(fcItem);
          }
        }

        // For example, four missing files format MissingFilesStatus with 4; with none, the status
        // stays null from the reset above.
        if (MissingFilesCollection.Count > 0)
          MissingFilesStatus = String.Format(LASPropertyPagesRes.MissingFilesStatus, MissingFilesCollection.Count);
      }

      // get FilesWithoutSpatialRefs stats
      if (setlasFilesProps.ContainsKey("FILES_WITHOUT_SPATIAL_REF"))
      {
        // FILES_WITHOUT_SPATIAL_REF is also a flat string array and is handled the same way as the
        // missing files list.
        string[] resultsFilesWithoutSpatialRefFilesArray = setlasFilesProps.GetValue("FILES_WITHOUT_SPATIAL_REF") as string[];
        lock (_filesWithoutSpatialRefCollectionLock)
        {
          foreach (string s in resultsFilesWithoutSpatialRefFilesArray)
          {
            StatsNameFileCountItem fcItem = new StatsNameFileCountItem();
            fcItem.Name = s;
            FilesWithoutSpatialRefCollection.Add(fcItem);
          }
        }

        if (FilesWithoutSpatialRefCollection.Count > 0)
          FilesWithoutSpatialRefStatus = String.Format(LASPropertyPagesRes.FilesWithoutSpatialRefStatus, FilesWithoutSpatialRefCollection.Count);
      }

      // get OutdatedFilesStats
      if (setlasFilesProps.ContainsKey("OUTDATED_FILES"))
      {
        // OUTDATED_FILES uses the row and column layout, producing StatsNameFileIndexItem rows
        // whose FileIndex values UpdateFilesStats later sends.
        object[,] resultsOutdatedFilesArray = (setlasFilesProps.GetValue("OUTDATED_FILES") as object[,]);
        if (resultsOutdatedFilesArray != null)
        {
          lock (_outdatedFilesCollectionLock)
          {
            string sValue = null;
            for (int index = 0; index < resultsOutdatedFilesArray.GetLength(0); index++)
            {
              StatsNameFileIndexItem sfi = new StatsNameFileIndexItem();
              for (int i = 0; i < resultsOutdatedFilesArray.GetLength(1); i++)
              {
                if (resultsOutdatedFilesArray[index, i] != null)
                {
                  sValue = Convert.ToString(resultsOutdatedFilesArray[index, i]);
                  sfi.SetPropsFromIndex(i, sValue);
                }
              }
              OutdatedFilesCollection.Add(sfi);
            }
          }
        }

        // Any outdated file enables the whole-dataset statistics button and formats the note with
        // the count. An empty list disables the button and clears the note.
        if (OutdatedFilesCollection.Count > 0)
        {
          EnableUpdateDatasetStats = true;
          OutdatedFilesStatus = String.Format(LASPropertyPagesRes.StatsNotes, OutdatedFilesCollection.Count);
        }
        else
        {
          EnableUpdateDatasetStats = false;
          OutdatedFilesStatus = null;
        }
      }
    }

    /// <summary>
    /// Appends the filter names in the order they appear in the combo box. The method does not
    /// clear the list first, so it relies on being called once, from InitializeAsync. Missing files
    /// and files without a spatial reference are offered only under the LAS-dataset-selected state.
    /// </summary>
    internal void InitFileFilters()
    {
      lock (_fileFiltersCollectionLock)
      {
        FileFiltersCollection.Add(LASPropertyPagesRes.Files);
        FileFiltersCollection.Add(LASPropertyPagesRes.Folders);
        FileFiltersCollection.Add(LASPropertyPagesRes.SpatialReferences);
        if (FrameworkApplication.State.Contains("esri_project_lasDatasetSelected"))
        {
          FileFiltersCollection.Add(LASPropertyPagesRes.MissingFiles);
          FileFiltersCollection.Add(LASPropertyPagesRes.FilesWithoutSpatialRef);
        }
        FileFiltersCollection.Add(LASPropertyPagesRes.OutdatedFiles);
      }
      // Assigned after the list is filled, so the FileFilter setter applies the Files visibility
      // rules from the start.
      FileFilter = LASPropertyPagesRes.Files;
    }

    /// <summary>
    /// Routes every modified-flag change through TrackingIsModifiedFlag, so under the
    /// LAS-file-selected state both true and false are ignored.
    /// </summary>
    internal void SetIsModified(bool modified)
    {
      if (TrackingIsModifiedFlag)
        IsModified = modified;
    }
    #endregion Private Functions

  }
}
