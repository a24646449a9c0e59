/*
 * Backs a dialog that takes a geodatabase or feature dataset path and a grid name for the grid
 * selected on a layout, and decides when OK may be pressed. The constructor reads the grid name
 * from the layout's selected map grid and starts an asynchronous lookup of the project's default
 * geodatabase connection, which fills the path later. The path is typed directly or chosen through
 * the browse command, and every path or name change reruns ValidateDataValues. IDataErrorInfo
 * queries run DoValidate, which stores per-property messages and rebuilds the workspace connection
 * from the path.
 */
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
  internal class GridToFeaturesDialogViewModel : ViewModelBase, IDataErrorInfo
  {
    private Layout _layout;
    private ObservableCollection<string> _fdsNames = new ObservableCollection<string>();
    private bool _isOKEnabled;
    private string _geoDatabasePath;
    private string _featureDatasetName;
    private string _gridName;
    /// <summary>
    /// Set by InitFDS, by a browse selection, and rebuilt from the path by InitWorkspaceConnection
    /// during GeoDatabasePath validation; the last writer wins.
    /// </summary>
    private CIMDataConnection _workspaceConnection;
    /// <summary>
    /// Validation messages keyed by property name; a property with no problem has no entry.
    /// </summary>
    private Dictionary<string, string> _errors = new Dictionary<string, string>();
    private bool? dialogResult;
    private RelayCommand _browseDataSourceCmd;

    public GridToFeaturesDialogViewModel(Layout layout)
    {
      _layout = layout;

      _browseDataSourceCmd = new RelayCommand(async () => await BrowseDataSource(), true);
      var gfcount =((layout.SelectedElements[0] as MapFrame).CIMElement as CIMMapFrame).Grids;
      // The grid name comes from the first selected map grid part; with none selected it stays
      // null, which keeps OK disabled.
      var cimGrids = layout.SelectedElementParts.OfType<CIMMapGrid>();
      if (cimGrids!=null && cimGrids.Count() > 0)
	      _gridName = cimGrids.First().Name;
      // The field was set directly, bypassing the setter, so the binding is notified by hand.
      NotifyPropertyChanged(() => GridName);
      // Not awaited: the constructor returns before the default geodatabase is resolved, and the
      // path arrives later through the GeoDatabasePath setter.
      InitFDS();
    }

    /// <summary>
    /// Finds the project geodatabase item whose path equals the default geodatabase path and
    /// fetches its data connection on the QueuedTask thread; if no item matches, the connection
    /// stays null but the path is still set.
    /// </summary>
    private async void InitFDS()
    {
      var gdbPath = Project.Current.DefaultGeodatabasePath;
      CIMDataConnection gdbDataConnection=null;
      foreach (var gdbItem in Project.Current.GetItems<GDBProjectItem>())
      {
        if (gdbItem.Path == gdbPath)
        {
          gdbDataConnection = await QueuedTask.Run(() => gdbItem.GetDatConnection(), TaskCreationOptions.None);
          break;
        }
      }
      _workspaceConnection = gdbDataConnection;
      // Going through the setter runs ValidateDataValues, so OK updates once the default path is
      // known.
      GeoDatabasePath = gdbPath;
    }

    public bool IsOKEnabled
    {
      get { return _isOKEnabled; }
      set { SetProperty(ref _isOKEnabled, value, () => IsOKEnabled); }
    }

    /// <summary>
    /// OK needs a non-empty path that passes IsValidPath and a non-empty grid name;
    /// FeatureDatasetName plays no part.
    /// </summary>
    private void ValidateDataValues()
    {
      bool isOKEnable = true;
      if (string.IsNullOrEmpty(_geoDatabasePath) || 
          (string.IsNullOrEmpty(_gridName)))
      {
        isOKEnable = false;
      }

      if (!IsValidPath(GeoDatabasePath))
	      isOKEnable = false;

      IsOKEnabled = isOKEnable;
    }

    public string GeoDatabasePath
    {
      get { return _geoDatabasePath; }
      set
      {
        // Surrounding double quotes are stripped, so a pasted "C:\data\a.gdb" becomes
        // C:\data\a.gdb.
        SetProperty(ref _geoDatabasePath, value?.Trim('\"'), () => GeoDatabasePath);
        ValidateDataValues();
      }
    }

    public string FeatureDatasetName
    {
      get { return _featureDatasetName; }
      set
      {
        SetProperty(ref _featureDatasetName, value, () => FeatureDatasetName);
        ValidateDataValues();
      }
    }

    public string GridName
    {
      get { return _gridName; }
      set
      {
        SetProperty(ref _gridName, value, () => GridName);
        ValidateDataValues();
      }
    }

    public ObservableCollection<string> FDSNames
    {
      get { return _fdsNames; }
    }

    public CIMDataConnection WorkspaceConnection
    {
      get { return _workspaceConnection; }
    }

    public bool? DialogResult
    {
      get { return dialogResult; }
      set
      {
        SetProperty(ref dialogResult, value, () => DialogResult);
      }
    }

    public void OnOK()
    {
      this.DialogResult = true;
    }

    public System.Windows.Input.ICommand BrowseDataSourceCmd
    {
      get { return _browseDataSourceCmd; }
    }

    /// <summary>
    /// Opens a single-select browse dialog limited to geodatabases and feature datasets; cancelling
    /// leaves everything unchanged, and any exception is swallowed so the dialog keeps the values
    /// it had.
    /// </summary>
    internal async Task BrowseDataSource()
    {
      try
      {
        // filter for gdb, and fds
        var filter = new BrowseProjectFilter("esri_browseDialogFilters_geodatabases");
        var fdsFilter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_featureDatasets_all");
        ((IInternalBrowseFilter)filter).Merge(fdsFilter);
        filter.Name = Internal.Layouts.Properties.Resources.GdbAndFds;

        var browseEnv = new BrowseEnvironment(filter);
        browseEnv.Title = Internal.Layouts.Properties.Resources.GeoDatabase;
        browseEnv.IsMultipleSelect = false;
        browseEnv.SaveLocation = true;

        var result = BrowseDialog.ShowDialog(browseEnv);
        if (result == null || result.Value == false)
        {
          await Task.FromResult(0);
          return;
        }

        // An item without internal item info disables OK and leaves the path unchanged.
        var selectedItemInfo = browseEnv.SelectedItems.FirstOrDefault() as IItemInternal;
        if (selectedItemInfo == null)
        {
          IsOKEnabled = false;
          await Task.FromResult(0);
          return;
        }
        // The item's serialized data connection is resolved and deserialized; if that yields null,
        // OK is disabled and the path is not updated.
        var dataConnectionStr = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(selectedItemInfo.ItemInfoValue);
        _workspaceConnection = await Util.DeserializeCIMObjectAsync<CIMDataConnection>(dataConnectionStr);
        if (_workspaceConnection == null)
        {
          IsOKEnabled = false;
          await Task.FromResult(0);
          return;
        }

        // Setting the catalog path last reruns validation against the newly chosen location.
        GeoDatabasePath = selectedItemInfo.ItemInfoValue.catalogPath;
      }
      catch
      {
      }
    }

    /// <summary>
    /// Builds a connection from the path by its extension: C:\data\a.gdb gives a FileGDB connection
    /// with string DATABASE=C:\data\a.gdb, while C:\data\b.sde gives an SDE connection whose string
    /// is the .sde file path itself. Any other extension returns false without touching the
    /// existing connection.
    /// </summary>
    internal bool InitWorkspaceConnection()
    {
      // check on the extension to decide what type of connection
      if (Path.HasExtension(GeoDatabasePath))
      {
        var ext = Path.GetExtension(GeoDatabasePath).ToLower();

        if (ext != ".gdb" && ext != ".sde")
          return false;

        CIMWorkspaceConnection cimWorkspaceCon = new CIMWorkspaceConnection()
        { // .gdb or .sde
          WorkspaceConnectionString = ext == ".gdb"?$"DATABASE={GeoDatabasePath}":GeoDatabasePath,
          WorkspaceFactory = ext == ".gdb" ? WorkspaceFactory.FileGDB : WorkspaceFactory.SDE
        };
        _workspaceConnection = cimWorkspaceCon;
      }

      else // it must be a FDS
      {
        // No extension means the last segment is a feature dataset: C:\data\a.gdb\Roads gives
        // parent C:\data\a.gdb and dataset Roads; any parent not ending in .gdb is treated as SDE.
        var parent = Path.GetDirectoryName(GeoDatabasePath);

        CIMWorkspaceConnection cimWorkspaceCon = new CIMWorkspaceConnection()
        {  // parent must be .gdb or .sde
          WorkspaceConnectionString = $"DATABASE={parent}",
          WorkspaceFactory = Path.GetExtension(parent).ToLower() == ".gdb" ? WorkspaceFactory.FileGDB : WorkspaceFactory.SDE
        };

        var fdsName = Path.GetFileName(GeoDatabasePath);

        CIMFeatureDatasetDataConnection cimFeatDS = new CIMFeatureDatasetDataConnection()
        {
          DatasetType = esriDatasetType.esriDTFeatureDataset,
          Dataset = fdsName,
          WorkspaceConnectionString = cimWorkspaceCon.WorkspaceConnectionString,
          WorkspaceFactory = cimWorkspaceCon.WorkspaceFactory
        };
        _workspaceConnection = cimFeatDS;
      }
      return (_workspaceConnection != null);
    }

    /// <summary>
    /// Checks on disk: a .sde path must be an existing file, a .gdb path an existing directory, and
    /// any other extension fails. An extensionless path passes only if its parent meets the same
    /// test, so C:\x.gdb\Roads checks that the folder C:\x.gdb exists.
    /// </summary>
    public static bool IsValidPath(string inPath)
    {
      var path = inPath?.Trim();
      if (string.IsNullOrEmpty(path))
      {
        return false;
      }
      if (Path.HasExtension(path)) // test gdb and sde
      {
	      var ext = Path.GetExtension(path).ToLower();
	      if (ext == ".sde")
	      {
		      return File.Exists(path);
	      }
	      else if (ext == ".gdb")
	      {
		      return Directory.Exists(path);
	      }
	      return false;      
      }

      // test for featureDataset - the parent folder must exist. and its SDE or GDB
      var parent = Path.GetDirectoryName(path);
      // A root path has no parent, and a null parent has no extension, so that case ends in false.
      if (Path.HasExtension(parent))
      {
	      var ext = Path.GetExtension(parent).ToLower();
	      if (ext == ".sde")
	      {
		      return File.Exists(parent);
	      }
	      else if (ext == ".gdb")
	      {
		      return Directory.Exists(parent);
	      }
      }	
      return false;
    }


    /// <summary>
    /// Joins every stored message, each followed by a newline; empty when no errors are stored.
    /// </summary>
    public string Error
    {
      get
      {
        var error = "";
        foreach (var err in _errors.Values)
        {
          error += err;
          error += Environment.NewLine;
        }
        return error;
      }
    }

    /// <summary>
    /// Validates the property on each query and returns its message, or null when valid.
    /// </summary>
    public string this[string propertyName]
    {
      get
      {
        DoValidate(propertyName);
        return _errors.ContainsKey(propertyName) ? _errors[propertyName] : null;
      }
    }

    /// <summary>
    /// Set while DoValidate runs; a re-entrant call returns at once and leaves the stored errors
    /// unchanged.
    /// </summary>
    private bool _validating = false;
    /// <summary>
    /// Replaces the stored message only when it changed, dropping it when the new one is empty.
    /// </summary>
    internal void DoValidate(string propertyName)
    {
      if (_validating)
        return;
      _validating = true;

      var message = ValidateProperty(propertyName);
      var existingMessage = _errors.ContainsKey(propertyName) ? _errors[propertyName] : null;

      if (message != existingMessage)
      {
        if (_errors.ContainsKey(propertyName))
          _errors.Remove(propertyName);
        if (!string.IsNullOrEmpty(message))
          _errors.Add(propertyName, message);
      }
      // OK reflects the full validation and the property just validated.
      ValidateDataValues();
      // Forcing OK off after ValidateDataValues matters, because that call alone could re-enable
      // OK while this property still has an error.
      if (!string.IsNullOrEmpty(message))
        IsOKEnabled = false;

      _validating = false;
    }

    /// <summary>
    /// Only GeoDatabasePath and GridName are checked; any other property name yields null.
    /// </summary>
    protected string ValidateProperty(string propertyName)
    {
      if (propertyName == nameof(GeoDatabasePath))
      {
	      if (!IsValidPath(GeoDatabasePath))
	      {
		      return Internal.Layouts.Properties.Resources.InvalidGDBPath;
	      }

	      // test the workspace connection
	      InitWorkspaceConnection();
	      // Once IsValidPath passes, InitWorkspaceConnection replaces the connection from the
	      // typed path, overriding one taken from InitFDS or a browse.
	      if (_workspaceConnection == null)
	      {
		      IsOKEnabled = false;
		      return Internal.Layouts.Properties.Resources.InvalidGDBPath;
	      }
      }
      else if (propertyName == "GridName")
      {
        if (string.IsNullOrEmpty(GridName))
        {
          IsOKEnabled = false;
          return Internal.Layouts.Properties.Resources.GridNameEmptyError;
        }
      }

      return null;
    }
  }
}
