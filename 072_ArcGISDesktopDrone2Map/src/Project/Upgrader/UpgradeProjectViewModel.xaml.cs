/*
 * View model for the project upgrade dialog: it holds the new project name, location and upgrade
 * mode, and reports an error flag and a path-valid flag to the view. OK and Cancel set IsCancelled
 * and then close the parent window through CloseAction, so a caller reads IsCancelled after the
 * dialog closes. The OK command can run only while the location and name pass the path-length
 * check. That check sets IsPathValid and HasError each time it runs, and it also runs after a
 * folder is chosen in the browse dialog.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;

// ReSharper disable once CheckNamespace
namespace ArcGIS.Desktop.Drone2Map.Project.Upgrader
{
  #region UpgradeProject View Model and UI

  internal class UpgradeProjectViewModel : ViewModelBase
  {
    #region private member variables

    private IProductAndFolderUtils _productAndFolderUtils;
    private bool _hasError;
    private ProjectUpgradeModeEnum _selectedUpgradeMode;
    #endregion
    #region Commands

    /// <summary>
    /// A new RelayCommand is created on every read of this property.
    /// </summary>
    public ICommand HelpCmd => new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120001718"));

    public Action CloseAction { get; set; }
    public ICommand BrowseToProjectLocationCommand { get; private set; }
    public ICommand OkCommand { get; set; }
    public ICommand CancelCommand { get; private set; }
    /// <summary>
    /// The folder utilities are created on first use and then reused.
    /// </summary>
    protected IProductAndFolderUtils ProductAndFolderUtils => _productAndFolderUtils ?? (_productAndFolderUtils = new ProductAndFolderUtils());


    #endregion

    #region Public methods

    public UpgradeProjectViewModel()
    {
      BrowseToProjectLocationCommand = new RelayCommand(BrowseToProjectLocation);
      // The OK command's can-execute test is the path-length check, so each query of it also
      // updates IsPathValid and HasError.
      OkCommand = new RelayCommand(HandleOk, () => ValidateProjectPathLength());
      CancelCommand = new RelayCommand(Cancel);
      // The window is looked up only when the action runs; if no parent window is found, nothing
      // is closed.
      CloseAction = () => DialogManager.FindParentingWindow(this)?.Close();
    }

    ~UpgradeProjectViewModel()
    {
      BrowseToProjectLocationCommand = null;
      OkCommand = null;
      CancelCommand = null;
    }

    public bool HasError
    {
      get => _hasError;
      set => SetProperty(ref _hasError, value, nameof(HasError));
    }

    /// <summary>
    /// Starts as true, so closing the window by any route other than OK reads as cancelled.
    /// </summary>
    public bool IsCancelled { get; set; } = true;

    public ProjectUpgradeModeEnum SelectedUpgradeMode
    {
      get => _selectedUpgradeMode;
      set => SetProperty(ref _selectedUpgradeMode, value, nameof(SelectedUpgradeMode));
    }

    private bool _isFocused = true;
    public bool IsFocused
    {
      get => _isFocused;
      set => SetProperty(ref _isFocused, value, nameof(IsFocused));
    }
    private string _newProjectName = string.Empty;
    public string NewProjectName
    {
      get => _newProjectName;
      set
      {
        // The name is passed through FixProjectName before it is stored, so the stored value can
        // differ from the value that was set.
        var formattedProjectName = StringUtils.Instance.FixProjectName(value, false);
        SetProperty(ref _newProjectName, formattedProjectName, nameof(NewProjectName));
      }
    }

    private string _newProjectLocation = string.Empty;
    public string NewProjectLocation
    {
      // Falls back in order: the value already held, then the saved NewProjectFolder setting, then
      // the default location, which is also written back to settings and saved so later reads find
      // it.
      get
      {
        if (!string.IsNullOrWhiteSpace(_newProjectLocation)) 
          return _newProjectLocation;
        _newProjectLocation = Settings.Default.NewProjectFolder;
        if (!string.IsNullOrWhiteSpace(_newProjectLocation)) 
          return _newProjectLocation;
        _newProjectLocation = Drone2MapSettings.DefaultProjectLocation;
        Properties.Settings.Default.NewProjectFolder = _newProjectLocation;
        Properties.Settings.Default.Save();
        return _newProjectLocation;
      }
      set => SetProperty(ref _newProjectLocation, value, nameof(NewProjectLocation));
    }

    private bool _isPathValid = true;
    public bool IsPathValid
    {
        get => _isPathValid;
        set => SetProperty(ref _isPathValid, value, nameof(IsPathValid));
    }
    #endregion

    #region Protected methods
    protected void HandleOk()
    {
      IsCancelled = false;
      CloseAction?.Invoke();
    }

    protected void Cancel()
    {
      IsCancelled = true;
      CloseAction?.Invoke();
    }

    internal void BrowseToProjectLocation()
    {
      var title = Strings.ChooseProjectLocation;
      // The browse dialog lists folders only and allows a single selection.
      var browse = new BrowseEnvironment("esri_browseDialogFilters_folders")
      {
        Title = title,
        IsSaveMode = false,
        IsMultipleSelect = false,
        SaveLocation = false,
        AlwaysUseInitialLocation = true
      };

      var projectPath = NewProjectLocation;
      // The dialog opens at the current location only if that folder exists; otherwise it uses its
      // own initial location.
      if (Directory.Exists(projectPath))
      {
        var dirInfo = new DirectoryInfo(projectPath);
        browse.InitialLocation = projectPath;
        browse.SelectedText = dirInfo.Name;
      }

      BrowseDialog.ShowDialog(browse);
      // If the dialog is cancelled or returns nothing, the location stays unchanged and no check
      // runs.
      var selectedItem = browse.SelectedItems?.FirstOrDefault();
      if (selectedItem != null)
      {
        NewProjectLocation = selectedItem.Path;
        // The chosen folder changes the path length, so the error flags are refreshed at once.
        ValidateProjectPathLength();
      }
    }

    private bool ValidateProjectPathLength()
    {
      // Checks the location and project name together; the result sets both flags and is returned
      // for the OK command's can-execute test.
      var tooLong = ProductAndFolderUtils.ProjectPathTooLong(NewProjectLocation, NewProjectName);
      if (tooLong)
      {
        IsPathValid = false;
        HasError = true;
        return false;
      }
      IsPathValid = true;
      HasError = false;
      return true;
    }
    #endregion
  }

  #endregion
}
