/*
 * Drives a dialog that reports a missing default home folder, geodatabase or toolbox and lets the
 * user accept an automatic repair or pick a replacement item. The constructor stores the trimmed
 * problem and repair paths and wires the commands. Initialize must then be called to apply any
 * administrator lock, load the repair preference from settings, split both paths into directory
 * and name, and seed DefaultItem. Titles, descriptions and the icon are chosen by switching on the
 * repair type and preference. Binding validation of DefaultItem runs through the IDataErrorInfo
 * indexer, which sets DefaultItemIsValid as a side effect; OkCommand reads that flag, and OK
 * closes the dialog by setting DialogResult to true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Framework;
using System.Windows.Media;
using ArcGIS.Desktop.Internal.Models.Utilities;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Implementing IDataErrorInfo lets binding validation of DefaultItem also update
  /// DefaultItemIsValid and DefaultItemValidationMessage, which the view and OkCommand read.
  /// </summary>
  internal class RepairDefaultViewModel : ViewModelBase, IDataErrorInfo
  {
    /// <summary>
    /// Fixed at construction; it selects the text, icon, browse filter, administrator setting and
    /// validator used throughout.
    /// </summary>
    private DefaultItemRepairType _repairType;
    private RelayCommand _okCommand;
    private RelayCommand _browseToLocationCommand;
    private RelayCommand _openSettingsCommand;
    /// <summary>
    /// Holds the enum default until Initialize reads the user setting; Initialize writes this field
    /// directly, so no change notification is raised there.
    /// </summary>
    private DefaultItemRepairPreference _repairPreference;
    /// <summary>
    /// These four path pieces stay empty until Initialize splits the problem and repair paths, and
    /// the full-path properties fall back to the raw paths while either piece is empty.
    /// </summary>
    private string _problemFileOrDirName = String.Empty;
    private string _problemDirectory = String.Empty;
    private string _repairFileOrDirName = String.Empty;
    private string _repairDirectory = String.Empty;

    /// <summary>
    /// Cleared by InitializeAdminSetting when an administrator setting applies.
    /// </summary>
    public bool DefaultItemIsEditable { get; set; } = true;

    /// <summary>
    /// Set only for geodatabase repairs, true when the problem path ends in .sde in any letter
    /// case.
    /// </summary>
    private bool _isEnterpriseGDB;
    private bool? _dialogResult;
    private string _oneDriveUserText = String.Empty;

    private string _problemPath = String.Empty;
    private string _repairPath = String.Empty;

    private bool _defaultItemIsValid;
    private string _defaultItemValidationMessage = String.Empty;
    private string _defaultItem = String.Empty;
    private RelayCommand _browseDefaultItemCommand;

    public RepairDefaultViewModel(DefaultItemRepairType repairType, string problemPath, string repairPath)
    {
      _repairType = repairType;
      // Trimming a trailing separator makes Path.GetFileName return the last folder name:
      // "C:\Data\Home\" becomes "C:\Data\Home", giving name "Home" and directory "C:\Data". A null
      // path stays null.
      _problemPath = problemPath?.TrimEnd(System.IO.Path.DirectorySeparatorChar);
      _repairPath = repairPath?.TrimEnd(System.IO.Path.DirectorySeparatorChar);
      _okCommand = new RelayCommand(() => this.OkCommandExecute(), () => this.OkCommandCanExecute());
      _browseToLocationCommand = new RelayCommand(this.BrowseToLocationCommandExecute, this.BrowseToLocationCommandCanExecute);
      _openSettingsCommand = new RelayCommand(() => OpenSettingsCommandExecute(), () => OpenSettingsCommandCanExecute());
      _browseDefaultItemCommand = new RelayCommand(() => BrowseDefaultItemCommandExecute(), () => BrowseDefaultItemCommandCanExecute());

      if (_repairType == DefaultItemRepairType.Geodatabase)
      {
        // ToLower makes the test case-insensitive, so "Conn.SDE" also counts as an enterprise
        // connection.
        _isEnterpriseGDB = Path.GetExtension(problemPath).ToLower() == ".sde" ? true : false;
      }
    }

    /// <summary>
    /// Stays null until OkCommandExecute sets it to true, which the view uses to close.
    /// </summary>
    public bool? DialogResult
    {
      get { return _dialogResult; }
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    /// <summary>
    /// Written by the IDataErrorInfo indexer, not by callers; it gates OK only in Prompt mode.
    /// </summary>
    public bool DefaultItemIsValid
    {
      get { return _defaultItemIsValid; }
      set { SetProperty(ref _defaultItemIsValid, value, () => DefaultItemIsValid); }
    }

    public string DefaultItemValidationMessage
    {
      get { return _defaultItemValidationMessage; }
      set { SetProperty(ref _defaultItemValidationMessage, value, () => DefaultItemValidationMessage); }
    }

    public string DefaultItem
    {
      get { return _defaultItem; }
      set { SetProperty(ref _defaultItem, value, () => DefaultItem); }
    }

    public RelayCommand BrowseDefaultItemCommand { get { return _browseDefaultItemCommand; } }

    /// <summary>
    /// Any preference other than Auto gets the "select" title; an unrecognised repair type yields
    /// an empty title.
    /// </summary>
    public string WindowTitle
    {
      get
      {
        string windowTitle = string.Empty;

        switch (_repairType)
        {
          case DefaultItemRepairType.Geodatabase:
            if (RepairPreference == DefaultItemRepairPreference.Auto)
            {
              windowTitle = Internal.Core.Properties.Resources.RepairDefaultView_WindowTitle_GDB;
            }
            else
            {
              windowTitle = Internal.Core.Properties.Resources.RepairDefaultView_WindowTitle_GDB_Select;
            }
            break;
          case DefaultItemRepairType.HomeFolder:
            if (RepairPreference == DefaultItemRepairPreference.Auto)
            {
              windowTitle = Internal.Core.Properties.Resources.RepairDefaultView_WindowTitle_HomeFolder;
            }
            else
            {
              windowTitle = Internal.Core.Properties.Resources.RepairDefaultView_WindowTitle_HomeFolder_Select;
            }
            break;
          case DefaultItemRepairType.Toolbox:
            if (RepairPreference == DefaultItemRepairPreference.Auto)
            {
              windowTitle = Internal.Core.Properties.Resources.RepairDefaultView_WindowTitle_Toolbox;
            }
            else
            {
              windowTitle = Internal.Core.Properties.Resources.RepairDefaultView_WindowTitle_Toolbox_Select;
            }
            break;
        }

        return windowTitle;
      }
    }

    public DefaultItemRepairPreference RepairPreference
    {
      get { return _repairPreference; }
      set { SetProperty(ref _repairPreference, value, () => RepairPreference); }
    }

    public string ProblemDescription
    {
      get
      {
        string problemDescription = string.Empty;

        switch (_repairType)
        {
          case DefaultItemRepairType.Geodatabase:
            problemDescription = Internal.Core.Properties.Resources.RepairDefaultView_ProblemDescription_GDB;
            break;
          case DefaultItemRepairType.HomeFolder:
            problemDescription = Internal.Core.Properties.Resources.RepairDefaultView_ProblemDescription_HomeFolder;
            break;
          case DefaultItemRepairType.Toolbox:
            problemDescription = Internal.Core.Properties.Resources.RepairDefaultView_ProblemDescription_Toolbox;
            break;
        }

        return problemDescription;
      }
    }

    /// <summary>
    /// In Auto mode the text is formatted with ProblemFullPath, so it reflects the pieces set by
    /// Initialize; Prompt uses fixed text and any other preference gives an empty string.
    /// </summary>
    public string RepairDescription2
    {
      get
      {
        string repairDescription = string.Empty;

        switch (_repairPreference)
        {
          case DefaultItemRepairPreference.Auto:
            switch (_repairType)
            {
              case DefaultItemRepairType.Geodatabase:
                repairDescription = String.Format(Internal.Core.Properties.Resources.RepairDefaultView_RepairDescription2_Auto_GDB, ProblemFullPath);
                break;
              case DefaultItemRepairType.Toolbox:
                repairDescription = String.Format(Internal.Core.Properties.Resources.RepairDefaultView_RepairDescription2_Auto_Toolbox, ProblemFullPath);
                break;
              case DefaultItemRepairType.HomeFolder:
                repairDescription = String.Format(Internal.Core.Properties.Resources.RepairDefaultView_RepairDescription2_Auto_HomeFolder, ProblemFullPath);
                break;
              default:
                break;
            }
            break;
          case DefaultItemRepairPreference.Prompt:
            repairDescription = Internal.Core.Properties.Resources.RepairDefaultView_RepairDescription2_Choose;
            break;
        }

        return repairDescription;
      }
    }

    public string RepairDescription
    {
      get
      {
        string repairDescription = string.Empty;
        switch (_repairType)
        {
          case DefaultItemRepairType.Geodatabase:
            repairDescription = Internal.Core.Properties.Resources.RepairDefaultView_RepairDescription_GDB;
            break;
          case DefaultItemRepairType.HomeFolder:
            repairDescription = Internal.Core.Properties.Resources.RepairDefaultView_RepairDescription_HomeFolder;
            break;
          case DefaultItemRepairType.Toolbox:
            repairDescription = Internal.Core.Properties.Resources.RepairDefaultView_RepairDescription_Toolbox;
            break;
        }

        return repairDescription;
      }
    }

    public string OpenSettingsText
    {
      get
      {
        string openSettingsText = string.Empty;

        switch (_repairType)
        {
          case DefaultItemRepairType.Geodatabase:
            openSettingsText = Internal.Core.Properties.Resources.RepairDefaultView_OpenSettingsText_GDB;
            break;
          case DefaultItemRepairType.HomeFolder:
            openSettingsText = Internal.Core.Properties.Resources.RepairDefaultView_OpenSettingsText_HomeFolder;
            break;
          case DefaultItemRepairType.Toolbox:
            openSettingsText = Internal.Core.Properties.Resources.RepairDefaultView_OpenSettingsText_Toolbox;
            break;
        }

        return openSettingsText;
      }
    }

    public string LearnHowHelpText
    {
      get
      {
        string learnHowHelpText = string.Empty;

        switch (_repairType)
        {
          case DefaultItemRepairType.Geodatabase:
            learnHowHelpText = Internal.Core.Properties.Resources.RepairDefaultView_LearnHowHelpText_GDB;
            break;
          case DefaultItemRepairType.HomeFolder:
            learnHowHelpText = Internal.Core.Properties.Resources.RepairDefaultView_LearnHowHelpText_HomeFolder;
            break;
          case DefaultItemRepairType.Toolbox:
            learnHowHelpText = Internal.Core.Properties.Resources.RepairDefaultView_LearnHowHelpText_Toolbox;
            break;
        }
        return learnHowHelpText;
      }
    }

    public string AdminLock
    {
      get { return AdministratorSettings.AdminHelp; }
    }

    /// <summary>
    /// Looks up application-level WPF resources by key; the as cast yields null if a key is missing
    /// or not an ImageSource.
    /// </summary>
    public ImageSource RepairTypeImageSource
    {
      get
      {
        ImageSource repairTypeImageSource = null;

        switch (_repairType)
        {
          case DefaultItemRepairType.Geodatabase:
            repairTypeImageSource = System.Windows.Application.Current.Resources["Geodatabase16"] as ImageSource;
            break;
          case DefaultItemRepairType.HomeFolder:
            repairTypeImageSource = System.Windows.Application.Current.Resources["Folder16"] as ImageSource;
            break;
          case DefaultItemRepairType.Toolbox:
            repairTypeImageSource = System.Windows.Application.Current.Resources["GeoprocessingToolbox16"] as ImageSource;
            break;
        }

        return repairTypeImageSource;
      }
    }

    public string ProblemFileOrDirName
    {
      get { return _problemFileOrDirName; }
      set { SetProperty(ref _problemFileOrDirName, value, () => ProblemFileOrDirName); }
    }

    public string ProblemDirectory
    {
      get { return _problemDirectory; }
      set { SetProperty(ref _problemDirectory, value, () => ProblemDirectory); }
    }

    /// <summary>
    /// Recombines the edited directory and name; if either is empty, for example before Initialize
    /// or for a path whose last segment has no name, the stored problem path is returned unchanged.
    /// </summary>
    public string ProblemFullPath
    {
      get
      {
        if (string.IsNullOrEmpty(ProblemDirectory) || String.IsNullOrEmpty(ProblemFileOrDirName))
        {
          return _problemPath;
        }

        return Path.Combine(ProblemDirectory ,ProblemFileOrDirName);
      }
    }

    public string RepairFileOrDirName
    {
      get { return _repairFileOrDirName; }
      set { SetProperty(ref _repairFileOrDirName, value, () => RepairFileOrDirName); }
    }

    public string RepairDirectory
    {
      get { return _repairDirectory; }
      set { SetProperty(ref _repairDirectory, value, () => RepairDirectory); }
    }

    /// <summary>
    /// Same fallback rule as ProblemFullPath, applied to the repair path.
    /// </summary>
    public string RepairFullPath
    {
      get
      {
        if (string.IsNullOrEmpty(RepairDirectory) || String.IsNullOrEmpty(RepairFileOrDirName))
        {
          return _repairPath;
        }

        return Path.Combine(RepairDirectory, RepairFileOrDirName);
      }
    }

    public RelayCommand OkCommand
    {
      get { return _okCommand; }
    }

    public RelayCommand BrowseToLocationCommand
    {
      get { return _browseToLocationCommand; }
    }

    public RelayCommand OpenSettingsCommand
    {
      get { return _openSettingsCommand; }
    }

    /// <summary>
    /// Set to true by InitializeAdminSetting; when true, OK is enabled regardless of validation.
    /// </summary>
    public bool DefaultItemIsLocked { get; set; } = false;

    public System.Windows.Input.ICommand HelpCmd
    {
      get
      {
        // Each read builds a new command that opens the help topic with this ID.
        return new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120005019"), false);
      }
    }

    private bool _hideAutoRepairDialogs = false;
    public bool HideAutoRepairDialogs
    {
      get { return _hideAutoRepairDialogs; }
      set
      {
        // The setting is written and saved only when the value differs from the field; when
        // Initialize copies a saved true onto the initial false, the same value is written back
        // and saved.
        if (value != _hideAutoRepairDialogs)
        {
          Settings.Default.RepairDefaultItemHideDialog = value;
          Settings.Default.Save();
        }

        SetProperty(ref _hideAutoRepairDialogs, value, () => HideAutoRepairDialogs);
      }
    }

    private bool OkCommandCanExecute()
    {
      bool isOKEnabled = true;
      // Prompt mode needs a chosen item, so OK follows the validation result; Auto mode, or a
      // locked item, always allows OK. Example: Prompt, unlocked, invalid item gives a disabled
      // OK.
      if (RepairPreference == DefaultItemRepairPreference.Prompt && !DefaultItemIsLocked)
      {
        isOKEnabled = DefaultItemIsValid;
      }

      return isOKEnabled;
    }

    private void OkCommandExecute()
    {
      DialogResult = true;
    }

    private bool BrowseToLocationCommandCanExecute(object path)
    {
      return true;
    }

    /// <summary>
    /// The path arrives as the command parameter; a non-string becomes null through the as cast,
    /// and any exception from either branch, including a failed shell launch, ends in the generic
    /// error box.
    /// </summary>
    private void BrowseToLocationCommandExecute(object path)
    {
      try
      {
        if (File.Exists(path as string))
        {
          // If the path is to an actual file, open its parent folder
          CoreUtil.ShowFileInBrowser(path as string);
        }
        else
        {
          // Otherwise, open the folder itself (even if it does not exist)
          Process.Start(new ProcessStartInfo(Path.GetDirectoryName(path as string)) { UseShellExecute = true });
        }
      }
      catch
      {
        DialogManager.ShowMessageBox(Resources.UnableToOpenFolder, Resources.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
      }
    }

    private bool OpenSettingsCommandCanExecute()
    {
      return true;
    }

    private void OpenSettingsCommandExecute()
    {
      var props = new Dictionary<string, object>();
      props["ExpandRepairSettings"] = null;
      // Opens the application options page by its ID, passing the property bag built above.
      CoreModule.InternalCoreModule.ShowOptionsSheetWithProperties("esri_core_ApplicationOptionsPropertyPage", props);
    }

    private bool BrowseDefaultItemCommandCanExecute()
    {
      return true;
    }

    /// <summary>
    /// Chooses the browse filter and title from the repair type; on confirmation the first selected
    /// item's path becomes DefaultItem, which re-runs binding validation.
    /// </summary>
    private void BrowseDefaultItemCommandExecute()
    {
      BrowseEnvironment browseEnv = null;

      if (_repairType == DefaultItemRepairType.HomeFolder)
      {
        browseEnv = new BrowseEnvironment("esri_browseDialogFilters_folders");
        browseEnv.Title = Internal.Core.Properties.Resources.SelectDefaultFolder;
      }
      else if (_repairType == DefaultItemRepairType.Toolbox)
      {
        browseEnv = new BrowseEnvironment("esri_browseDialogFilters_toolboxes_default");
        browseEnv.Title = Internal.Core.Properties.Resources.SelectDefaultToolbox;
      }
      else if (_repairType == DefaultItemRepairType.Geodatabase)
      {
        browseEnv = new BrowseEnvironment("esri_browseDialogFilters_geodatabases_default");
        browseEnv.Title = Internal.Core.Properties.Resources.SelectDefaultGDB;
      }

      // A null dialog result counts as a cancel, leaving DefaultItem unchanged.
      if (!(BrowseDialog.ShowDialog(browseEnv) ?? false))
        return;

      var items = browseEnv.SelectedItems;
      if (items != null)
      {
        // Only the first selected item is used, even if several were chosen.
        var item = items.FirstOrDefault();
        if (item != null)
        {
          DefaultItem = item.Path;
        }
      }
    }

    /// <summary>
    /// Picks the portal-project or local-project setting matching the repair type, so
    /// Project.Current must be set when this runs.
    /// </summary>
    private void InitializeAdminSetting()
    {
      // Remains null for an unrecognised repair type or when the chosen setting property is null,
      // leaving the item editable and unlocked.
      AdministratorSetting<string> administratorSetting = null;
      if (_repairType == DefaultItemRepairType.HomeFolder)
      {
        administratorSetting = (Project.Current.IsPortalProject ? ProjectSettings.PortalProject.HomeFolder : ProjectSettings.LocalProject.HomeFolder);
      }
      else if (_repairType == DefaultItemRepairType.Toolbox)
      {
        administratorSetting = (Project.Current.IsPortalProject ? ProjectSettings.PortalProject.DefaultToolbox : ProjectSettings.LocalProject.DefaultToolbox);
      }
      else if (_repairType == DefaultItemRepairType.Geodatabase)
      {
        administratorSetting = (Project.Current.IsPortalProject ? ProjectSettings.PortalProject.DefaultGeodatabase : ProjectSettings.LocalProject.DefaultGeodatabase);
      }

      if (administratorSetting != null)
      {
        // An administrator has set a default, the user cannot change the default item.
        DefaultItem = administratorSetting.GetValue();
        // Locking also makes OkCommandCanExecute skip the validity check.
        DefaultItemIsLocked = true;
        DefaultItemIsEditable = false;
      }
    }

    /// <summary>
    /// Call once after construction and before showing the view; passing false keeps whatever
    /// RepairPreference the caller set beforehand.
    /// </summary>
    public void Initialize(bool setRepairPreferenceFromSettings = true)
    {
      InitializeAdminSetting();

      if (setRepairPreferenceFromSettings)
      {
        if (_repairType == DefaultItemRepairType.Geodatabase)
        {
          // Each stored integer setting is cast directly to the preference enum.
          _repairPreference = (DefaultItemRepairPreference)Settings.Default.RepairGeodatabasePreference;
        }
        else if (_repairType == DefaultItemRepairType.HomeFolder)
        {
          _repairPreference = (DefaultItemRepairPreference)Settings.Default.RepairHomeFolderPreference;
        }
        else if (_repairType == DefaultItemRepairType.Toolbox)
        {
          _repairPreference = (DefaultItemRepairPreference)Settings.Default.RepairToolboxPreference;
        }
      }

      // The directory is read only for a non-empty path, so ProblemDirectory keeps its empty
      // default otherwise.
      ProblemFileOrDirName = Path.GetFileName(_problemPath);
      if (!string.IsNullOrEmpty(_problemPath))
      {
        ProblemDirectory = Path.GetDirectoryName(_problemPath);
      }

      RepairFileOrDirName = Path.GetFileName(_repairPath);
      if (!string.IsNullOrEmpty(_repairPath))
      {
        RepairDirectory = Path.GetDirectoryName(_repairPath);
      }

      // In Prompt mode the problem path seeds DefaultItem, except .sde and .tbx paths, which are
      // cleared: "C:\Work\Default.tbx" gives an empty item, while "C:\Work\Default.gdb" is kept.
      if (RepairPreference == DefaultItemRepairPreference.Prompt)
      {
        DefaultItem = _problemPath;
        if ((Path.GetExtension(DefaultItem).ToLower() == ".sde") || (Path.GetExtension(DefaultItem).ToLower() == ".tbx"))
        {
          DefaultItem = string.Empty;
        }
      }
      // Loads the saved flag through the setter described above.
      HideAutoRepairDialogs = Settings.Default.RepairDefaultItemHideDialog;
    }

    #region IDataErrorInfo Implementation

    /// <summary>
    /// Always empty; errors are reported only per property through the indexer.
    /// </summary>
    string IDataErrorInfo.Error
    {
      get
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Only DefaultItem is checked; any other property name returns an empty message. The result is
    /// both shown by binding and copied into DefaultItemIsValid and DefaultItemValidationMessage.
    /// </summary>
    string IDataErrorInfo.this[string columnName]
    {
      get
      {
        string errorMessage = string.Empty;

        if (columnName == "DefaultItem")
        {
          bool isMissing = false;

          // isMissing records whether the item is absent on disk; the validators below receive it
          // rather than checking existence themselves.
          if (_repairType == DefaultItemRepairType.HomeFolder)
          {
            if (!Directory.Exists(DefaultItem))
              isMissing = true;
          }
          else if (_repairType == DefaultItemRepairType.Geodatabase)
          {
            // Possible items:
            // .gdb, Mobile- MissingFile-Directory; EGDB, .sde, Missing-FileName, GDB, Accepted otherwise Invalid

            if (Path.GetExtension(DefaultItem).ToLower() == ".gdb")
            {
              // A .gdb file geodatabase is a folder, so a directory check is used.
              if (!Directory.Exists(DefaultItem))
                isMissing = true;
            }
            else if (Path.GetExtension(DefaultItem).ToLower() == ".sde")
            {
              isMissing = false; // assume the sde exists... since it is just a connection file...
            }
            else if (Path.GetExtension(DefaultItem).ToLower() == ".geodatabase")
            {
              // A .geodatabase item is a single file, so a file check is used; any other extension
              // leaves isMissing false.
              if (!File.Exists(DefaultItem))
                isMissing = true;
            }
          }
          else
          {
            if (!File.Exists(DefaultItem)) // Is toolbox
              isMissing = true;
          }

          // With no current project nothing is validated, so DefaultItemIsValid keeps its previous
          // value and the message is empty.
          if (Project.Current != null)
          {
            if (Project.Current.IsPortalProject)
            {
              if (_repairType == DefaultItemRepairType.HomeFolder)
              {
                // Every portal-project validation here uses the UseOnOneComputer usage mode.
                DefaultItemIsValid = Util.ValidatePortalProjectHomeFolder(DefaultItem, PortalProjectUsageEnum.UseOnOneComputer, out errorMessage, isMissing);
              }
              else if (_repairType == DefaultItemRepairType.Geodatabase)
              {
                DefaultItemIsValid = Util.ValidatePortalProjectDefaultGeodatabase(DefaultItem, PortalProjectUsageEnum.UseOnOneComputer, out errorMessage, isMissing);
              }
              else if (_repairType == DefaultItemRepairType.Toolbox)
              {
                DefaultItemIsValid = Util.ValidatePortalProjectDefaultToolbox(DefaultItem, PortalProjectUsageEnum.UseOnOneComputer, out errorMessage, isMissing);
              }

              DefaultItemValidationMessage = errorMessage;
            }
            else // LocalProject
            {
              if (_repairType == DefaultItemRepairType.HomeFolder)
              {
                DefaultItemIsValid = Util.ValidateLocalProjectDefaultFolder(DefaultItem, out errorMessage, isMissing);
              }
              else if (_repairType == DefaultItemRepairType.Geodatabase)
              {
                DefaultItemIsValid = Util.ValidateLocalProjectDefaultGeodatabase(DefaultItem, out errorMessage, false, isMissing);
              }
              else if (_repairType == DefaultItemRepairType.Toolbox)
              {
                DefaultItemIsValid = Util.ValidateLocalProjectDefaultToolbox(DefaultItem, out errorMessage, isMissing);
              }

              DefaultItemValidationMessage = errorMessage;
            }
          }
        }

        // A non-empty message marks DefaultItem as invalid in the bound view.
        return errorMessage;
      }
    }

    #endregion
  }
}
