/*
 * Holds the shared state behind a dialog that creates or edits a catalog dataset: a name that is
 * sanitized as it is entered, a geodatabase path that is combined with that name into CatalogPath,
 * a Local or Web type, and shared-storage settings. The shared-storage setters cascade.
 * SharedStorageStatus sets SharedStorageEnabled, and that flag and SharedStorageFolder each
 * recompute whether they differ from _catalogDataset. ValidateCatalogNameAsync looks on the
 * QueuedTask for an existing feature class with the sanitized name, then sets CatalogNameExists
 * and CatalogNameValid, with IsWorking raised during the check. A browse command fills the
 * shared-storage folder, and a help command opens a fixed help topic.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Drone2Map.Extensions;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset;

internal class CreateEditCatalogDatasetViewModelBase : ViewModelBase, IDisposable
{
    #region Variables

    /// <summary>
    /// Baseline for change tracking: SetHasSharedStorageChanges compares the current shared-storage
    /// values against this dataset, and does nothing while it is null.
    /// </summary>
    protected Model.CatalogDataset _catalogDataset;       
    private string _catalogName;
    private string _gdbPath;
    /// <summary>
    /// Starts as Disabled, so IsSharedStorageStatusValid returns true until the status is changed.
    /// </summary>
    private CatalogableSharedStorageEnum _sharedStorageStatus = CatalogableSharedStorageEnum.Disabled;
    private bool _sharedStorageEnabled;
    private string _sharedStorageFolder;
    private bool _catalogNameValid;
    private bool _catalogNameExists;
    /// <summary>
    /// Written only by SetHasSharedStorageChanges; true when the enabled flag or the folder differs
    /// from _catalogDataset.
    /// </summary>
    protected bool _hasSharedStorageChanges;
    private bool _isWorking;
    /// <summary>
    /// There are only two choices, and the first one (Local) becomes the initial CatalogType in the
    /// constructor.
    /// </summary>
    private readonly IList<string> _catalogTypes = new List<string> 
    { 
        CatalogDatasetStrings.Local, 
        CatalogDatasetStrings.Web 
    };
    private string _catalogType;
    private bool _catalogTypeEnabled = true;

    #endregion

    #region Constructors

    public CreateEditCatalogDatasetViewModelBase() : base()
    {
        BrowseToSharedStorageFolderCommand = new RelayCommand( () => BrowseToSharedStorageFolder(), () => true);
        CatalogTypes = new ReadOnlyCollection<string>(_catalogTypes);
        // Assigning through the property also raises the IsLocalCatalog notification, so bindings
        // see the initial Local state.
        CatalogType = CatalogTypes.FirstOrDefault();
    }

    #endregion

    #region Destructors

    /// <summary>
    /// The finalizer disconnects the browse command, because Dispose performs no cleanup.
    /// </summary>
    ~CreateEditCatalogDatasetViewModelBase()
    {
        this.BrowseToSharedStorageFolderCommand?.Disconnect();
        this.BrowseToSharedStorageFolderCommand = null;
    }

    #endregion

    #region Properties

   public ReadOnlyCollection<string> CatalogTypes { get; }
    public Action CloseAction { get; set; }
    public bool IsCompletedSuccessfully { get; set; }
    
    public RelayCommand BrowseToSharedStorageFolderCommand { get; set; }

    /// <summary>
    /// Returns an empty string unless both parts are set; for example, GDBPath "D:\a.gdb" with
    /// CatalogName "Flight1" gives "D:\a.gdb\Flight1".
    /// </summary>
    public string CatalogPath
    {
        get
        {
            if (!string.IsNullOrEmpty(GDBPath) && !string.IsNullOrEmpty(CatalogName))
                return Path.Combine(GDBPath, CatalogName);

            return string.Empty;
        }
    }

    public bool IsWorking
    {
        get => _isWorking;
        set => SetProperty(ref _isWorking, value);
    }

    public string CatalogName
    {
        get => _catalogName;

        set
        {
            // Input is sanitized before it is stored. A sanitized result of exactly "_" is
            // rejected and leaves the previous name and validity unchanged. Validity here only
            // means non-empty; existence is checked separately by ValidateCatalogNameAsync.
            var updatedPath = DatasetUtils.Instance.SanitizeFeatureClassName(value, CatalogDatasetService.Instance.UseUpdatedCatalogPathFormat());            
            if (updatedPath != "_")
            {
                SetProperty(ref _catalogName, updatedPath);
                CatalogNameValid = !string.IsNullOrEmpty(_catalogName);
            }
        }
    }

    public string GDBPath
    {
        get => _gdbPath;
        set => SetProperty(ref _gdbPath, value);  
    }

    public bool IsLocalCatalog => CatalogType == CatalogDatasetStrings.Local;

    public string CatalogType 
    { 
        get => _catalogType;
        set
        {
            // IsLocalCatalog is derived from this value, so its change notification has to be
            // raised by hand.
            SetProperty(ref _catalogType, value);
            NotifyPropertyChanged(nameof(IsLocalCatalog));
        }
    }


    public bool CatalogTypeEnabled
    {
        get => _catalogTypeEnabled;
        set => SetProperty(ref _catalogTypeEnabled, value);
    }

    public bool CatalogNameValid
    {
        get => _catalogNameValid;
        set => SetProperty(ref _catalogNameValid, value);
    }

    public bool CatalogNameExists
    {
        get => _catalogNameExists;
        set => SetProperty(ref _catalogNameExists, value);
    }

    public CatalogableSharedStorageEnum SharedStorageStatus
    {
        get => _sharedStorageStatus;

        set
        {
            SetProperty(ref _sharedStorageStatus, value);

            // Only Enabled maps to true. This assignment also triggers the shared-storage change
            // check.
            SharedStorageEnabled = (value == CatalogableSharedStorageEnum.Enabled);
        }
    }

    public bool SharedStorageEnabled
    {
        get => _sharedStorageEnabled;

        set
        {
            SetProperty(ref _sharedStorageEnabled, value);

            SetHasSharedStorageChanges();
        }
    }

    public string SharedStorageFolder
    {
        get => _sharedStorageFolder;

        set
        {
            SetProperty(ref _sharedStorageFolder, value);

            SetHasSharedStorageChanges();
        }
    }

    #endregion

    private void SetHasSharedStorageChanges()
    {
        if (_catalogDataset == null)
            return;

        // Because the comparison is against the baseline, setting both values back to the
        // dataset's originals clears the flag again.
        _hasSharedStorageChanges = (SharedStorageEnabled != _catalogDataset.IsSharedStorageEnabled) || 
                                   (SharedStorageFolder != _catalogDataset.SharedStorageFolder);
    }

    internal bool IsSharedStorageStatusValid()
    {
        // Disabled is always valid. Enabled is valid only when the folder exists on disk, and any
        // other status is invalid.
        if (SharedStorageStatus == CatalogableSharedStorageEnum.Disabled)
            return true;

        if ((SharedStorageStatus == CatalogableSharedStorageEnum.Enabled) && (Directory.Exists(SharedStorageFolder)))
            return true;

        return false;
    }

    private void BrowseToSharedStorageFolder()
    {
       string selectedFolder = FileUtils.Instance.Browse("esri_browseDialogFilters_folders",
                                                            CatalogDatasetStrings.BrowseToSharedStorageFolder,
                                                            "");

        // An empty result, such as a cancelled dialog, leaves the current folder untouched.
        if (!string.IsNullOrEmpty(selectedFolder))
        {
            SharedStorageFolder = selectedFolder;
        }
    }
    
    /// <summary>
    /// Checks to see if the geodatabase already holds a feature class with the CatalogName
    /// </summary>
    internal async Task ValidateCatalogNameAsync()
    {
        if (string.IsNullOrEmpty(GDBPath) || string.IsNullOrEmpty(CatalogName))
        {
            //Empty geodatabase or names are disallowed but are not an error
            CatalogNameValid = true;
            // IsWorking is not raised on this early return.
            return;
        }
        
        try
        {
            IsWorking = true;

            await QueuedTask.Run(async () =>
            {
                // The name is sanitized with the same rule the setter uses, so the lookup uses the
                // same name form that is stored.
                var sanitizedName = DatasetUtils.Instance.SanitizeFeatureClassName(CatalogName, CatalogDatasetService.Instance.UseUpdatedCatalogPathFormat());

                var featurePath = Path.Combine(GDBPath, sanitizedName);

                CatalogNameExists = await DatasetUtils.Instance.FgdbFeatureClassExistsAsync<FeatureClassDefinition>(featurePath);
                // The name is valid only when it is non-empty and no feature class with that name
                // already exists.
                CatalogNameValid = (!string.IsNullOrEmpty(CatalogName) && !CatalogNameExists);
            });
        }
        catch (Exception e)
        {
            // Exceptions are logged and swallowed, so CatalogNameExists and CatalogNameValid keep
            // their earlier values, and the finally block still clears IsWorking.
            Drone2MapLogger.Error(e, this, nameof(ValidateCatalogNameAsync));
        }
        finally
        {
            IsWorking = false;
        }
    }

    #region IDisposable

    public void Dispose()
    {
        //No op
    }

    #endregion

    /// <summary>
    /// Each read creates a new command that is always executable and opens a fixed help topic.
    /// </summary>
    public ICommand HelpCmd
    {
        get
        {
            // create the command
            var cmd = new RelayCommand(() =>
            {                    
                FrameworkApplication.ShowHelpTopic("120004171");
            }, () => true);
            
            return cmd;
        }
    }
}
