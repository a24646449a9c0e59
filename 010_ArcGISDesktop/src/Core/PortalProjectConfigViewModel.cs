/*
 * Backs the portal project configuration screen, which holds the download path and the home
 * folder, default geodatabase and default toolbox paths. The constructor seeds the three storage
 * paths from the open project (Save As) or from the custom portal-project settings, then lets
 * organization-locked settings overwrite them. Validation runs through the IDataErrorInfo indexer,
 * which binding or ValidateValue calls with a property name. The indexer sets the matching error
 * flag and message and recomputes IsValid from all four error flags. The browse commands assign a
 * chosen path and then call ValidateValue. LongRunningValidationsExecute clears the three path
 * results, reruns the short checks and adds an async geodatabase authentication check.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Windows.Threading;
using ArcGIS.Desktop.Framework.Utilities;
using Properties = ArcGIS.Desktop.Internal.Core.Properties;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core
{
	internal class PortalProjectConfigViewModel : ViewModelBase, System.ComponentModel.IDataErrorInfo
	{
		#region Fields

		private string _name = string.Empty;
		/// <summary>
		/// Download location for the project, filled in the constructor from the offline download
		/// setting or a Documents-based fallback.
		/// </summary>
		private string _path = string.Empty;
		/// <summary>
		/// The three path fields are normally written through their setters, which store the
		/// expanded value. InitializeAdminSettings writes them directly, so they can hold text that
		/// was never passed through expansion.
		/// </summary>
		private string _homeFolder = string.Empty;
		private string _geodatabase = string.Empty;
		private string _toolbox = string.Empty;
		private bool _isModified = false;
		private bool _isValid = false;
		private bool _isInitialized = false;
		/// <summary>
		/// True only when all three custom portal-project path settings were empty at construction.
		/// </summary>
		private bool _allConfigPathSettingsAreEmpty = false;

		// These default to unlocked; InitializeAdminSettings() locks them when the
		//   organization has locked the corresponding setting.
		public bool HomeFolderIsUnlocked { get; set; } = true;
		public bool GeodatabaseIsUnlocked { get; set; } = true;
		public bool ToolboxIsUnlocked { get; set; } = true;

		private const string _errorState = "error";
		private const string _warningState = "warning";
		/// <summary>
		/// Source of the project name, the Save As flag, the selected usage and the wizard state
		/// used by validation and descriptions.
		/// </summary>
		private PortalProjectInfoViewModel _portalProjectInfoViewModel;
		/// <summary>
		/// Only changed through SharingValidationIsError. ClearAllErrorsAndWarnings leaves it as it
		/// is, so a sharing error keeps IsValid false across revalidation.
		/// </summary>
		private bool _sharingValidationIsError = false;

		#endregion Fields

		#region Constructor

		// In the case of Save As, the paths of the open project are used; otherwise the
		// custom paths for portal projects are used.  Admin-locked settings are applied last.
		public PortalProjectConfigViewModel(PortalProjectInfoViewModel portalProjectInfoViewModel)
		{
			_portalProjectInfoViewModel = portalProjectInfoViewModel;

			// Each flag is set when the matching custom setting is empty, whether or not this is
			// Save As.
			bool customHomeFolderIsPresent = false;
			bool customGeodatabaseIsPresent = false;
			bool customToolboxIsPresent = false;

			_name = _portalProjectInfoViewModel.ProjectName;
			// Name and path go straight into their fields, so they raise no change notification
			// here.
			_path = ProjectUtil.PortalProjectOfflineLocationDownloadPath;
			if (String.IsNullOrEmpty(_path))
			{
				// Fallback value
				_path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ArcGIS", "OnlineProjects", _name);
			}

			if (_portalProjectInfoViewModel.IsSaveAs)
			{
				// Set through the property, so the value is expanded and IsModified becomes true.
				// The Geodatabase and Toolbox setters below do the same, so IsModified is already
				// true after construction.
				this.HomeFolder = CoreModule.CurrentProject.HomeFolderPath;
			}
			else
			{
				this.HomeFolder = ProjectUtil.PortalProjectHomeFolderCustomPath;
			}
			if (String.IsNullOrEmpty(ProjectUtil.PortalProjectHomeFolderCustomPath))
			{
				customHomeFolderIsPresent = true;
			}

			if (_portalProjectInfoViewModel.IsSaveAs)
			{
				this.Geodatabase = CoreModule.CurrentProject.DefaultGeodatabasePath;
			}
			else
			{
				this.Geodatabase = ProjectUtil.PortalProjectGeodatabaseCustomPath;
			}
			if (String.IsNullOrEmpty(ProjectUtil.PortalProjectGeodatabaseCustomPath))
			{
				customGeodatabaseIsPresent = true;
			}

			if (_portalProjectInfoViewModel.IsSaveAs)
			{
				this.Toolbox = CoreModule.CurrentProject.DefaultToolboxPath;
			}
			else
			{
				this.Toolbox = ProjectUtil.PortalProjectToolboxCustomPath;
			}
			if (String.IsNullOrEmpty(ProjectUtil.PortalProjectToolboxCustomPath))
			{
				customToolboxIsPresent = true;
			}

			// For example, an empty home folder and geodatabase setting with a set toolbox setting
			// gives false.
			AllConfigPathSettingsAreEmpty = customHomeFolderIsPresent && customGeodatabaseIsPresent && customToolboxIsPresent;

			// Runs last so that locked organization values replace whatever was assigned above.
			InitializeAdminSettings();
		}
		#endregion Constructor

		#region Commands
		public RelayCommand BrowseHomeFolderCmd
		{
			get
			{
				// Each read of the property builds a new command instance wrapping the private
				// handler.
				return new RelayCommand(() => InvokeBrowseHomeFolderCmd());
			}
		}

		public RelayCommand BrowseGeodatabaseCmd
		{
			get
			{
				return new RelayCommand(() => InvokeBrowseGeodatabaseCmd());
			}
		}

		public RelayCommand BrowseToolboxCmd
		{
			get
			{
				return new RelayCommand(() => InvokeBrowseToolboxCmd());
			}
		}

		public RelayCommand HelpCmd
		{
			get
			{
				// Disable alt-F1 for this dialog because this dialog may have more than 1
				// dependent dialog, and alt-F1 should help the user figure that out.
				return new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120001002"), false);
			}
		}

		#endregion Commands

		#region Public Properties

		public bool IsModified
		{
			get { return _isModified; }
			// SetProperty stores the value and raises the change notification for the property
			// named by the expression.
			set { SetProperty(ref _isModified, value, () => IsModified); }
		}

		public bool IsValid
		{
			get { return _isValid; }
			set { SetProperty(ref _isValid, value, () => IsValid); }
		}

		public string Name
		{
			get { return _name; }
			set 
			{
				// IsModified is set to true even when the new value equals the old one.
				SetProperty(ref _name, value, () => Name);
				IsModified = true;
			}
		}

		public string Path
		{
			get { return _path; }
			set 
			{
				SetProperty(ref _path, value, () => Path);
				IsModified = true;
			}
		}

		public string HomeFolder
		{
			get
			{
				// The stored text passes through Util.ExpandEnvironmentVariablesSafe again on
				// every read, so a directly written admin value is expanded for display and
				// validation too.
				return Util.ExpandEnvironmentVariablesSafe(_homeFolder);
			}
			set 
			{
				// Expansion happens before storing, so _homeFolder keeps the processed form from
				// this setter.
				string val = Util.ExpandEnvironmentVariablesSafe(value);
				SetProperty(ref _homeFolder, val, () => HomeFolder);
				IsModified = true;
				// The unexpanded twin reads the same field, so bindings to it must be told about
				// the change as well.
				NotifyPropertyChanged(() => HomeFolderUnexpanded);
			}
		}

		// This is the same as the "HomeFolder" property above except
		// that it does not expand environment variables.
		public string HomeFolderUnexpanded
		{
			get 
			{
				// Returns the raw field, which differs from HomeFolder only when the field was
				// written without going through the setter.
				return _homeFolder;
			}
			set 
			{
				// Routes through HomeFolder, so text assigned here is expanded before it is
				// stored.
				HomeFolder = value;
			}
		}

		public string Geodatabase
		{
			get
			{
				return Util.ExpandEnvironmentVariablesSafe(_geodatabase);
			}
			set 
			{
				string val = Util.ExpandEnvironmentVariablesSafe(value);
				// Same store, modify and notify sequence as HomeFolder, applied to the geodatabase
				// path.
				SetProperty(ref _geodatabase, val, () => Geodatabase);
				IsModified = true;
				NotifyPropertyChanged(() => GeodatabaseUnexpanded);
			}
		}

		// This is the same as the "Geodatabase" property above except
		// that it does not expand environment variables.
		public string GeodatabaseUnexpanded
		{
			get 
			{
				// Returns the raw geodatabase field, without the expansion applied by the
				// Geodatabase getter.
				return _geodatabase;
			}
			set 
			{
				Geodatabase = value;
			}
		}

		public string Toolbox
		{
			get
			{
				return Util.ExpandEnvironmentVariablesSafe(_toolbox);
			}
			set 
			{
				string val = Util.ExpandEnvironmentVariablesSafe(value);
				// Same store, modify and notify sequence as HomeFolder, applied to the toolbox
				// path.
				SetProperty(ref _toolbox, val, () => Toolbox);
				IsModified = true;
				NotifyPropertyChanged(() => ToolboxUnexpanded);
			}
		}

		// This is the same as the "Toolbox" property above except
		// that it does not expand environment variables.
		public string ToolboxUnexpanded
		{
			get 
			{
				// Returns the raw toolbox field, without the expansion applied by the Toolbox
				// getter.
				return _toolbox;
			}
			set 
			{
				Toolbox = value;
			}
		}

		public string AdminLock
		{
			// Returns the stock string which says that this value is locked by the organization.
			get 
			{
				return AdministratorSettings.AdminHelp;
			}
		}
		#endregion Public Properties

		#region Validation Messages

		private string _homeFolderValidationMessage = string.Empty;
		public string HomeFolderValidationMessage
		{
			get { return _homeFolderValidationMessage; }
			set 
			{
				SetProperty(ref _homeFolderValidationMessage, value, () => HomeFolderValidationMessage);
				// A message alone may turn the warnings flag on, so that aggregate is
				// re-announced.
				NotifyPropertyChanged(() => HasProjectCreationModeValidationWarnings);
			}
		}

		private string _geodatabaseValidationMessage = string.Empty;
		public string GeodatabaseValidationMessage
		{
			get { return _geodatabaseValidationMessage; }
			set 
			{
				SetProperty(ref _geodatabaseValidationMessage, value, () => GeodatabaseValidationMessage);
				NotifyPropertyChanged(() => HasProjectCreationModeValidationWarnings);
			}
		}

		private string _toolboxValidationMessage = string.Empty;
		public string ToolboxValidationMessage
		{
			get { return _toolboxValidationMessage; }
			set 
			{
				SetProperty(ref _toolboxValidationMessage, value, () => ToolboxValidationMessage);
				NotifyPropertyChanged(() => HasProjectCreationModeValidationWarnings);
			}
		}

		private bool _homeFolderValidationIsError = false;
		public bool HomeFolderValidationIsError
		{
			get { return _homeFolderValidationIsError; }
			set 
			{
				// Each error flag feeds both aggregates, because an error both raises the errors
				// flag and cancels that field's warning.
				SetProperty(ref _homeFolderValidationIsError, value, () => HomeFolderValidationIsError);
				NotifyPropertyChanged(() => HasProjectCreationModeValidationWarnings);
				NotifyPropertyChanged(() => HasProjectCreationModeValidationErrors);
			}
		}

		private bool _geodatabaseValidationIsError = false;
		public bool GeodatabaseValidationIsError
		{
			get { return _geodatabaseValidationIsError; }
			set 
			{
				SetProperty(ref _geodatabaseValidationIsError, value, () => GeodatabaseValidationIsError);
				NotifyPropertyChanged(() => HasProjectCreationModeValidationWarnings);
				NotifyPropertyChanged(() => HasProjectCreationModeValidationErrors);
			}
		}

		private bool _toolboxValidationIsError = false;
		public bool ToolboxValidationIsError
		{
			get { return _toolboxValidationIsError; }
			set 
			{
				SetProperty(ref _toolboxValidationIsError, value, () => ToolboxValidationIsError);
				NotifyPropertyChanged(() => HasProjectCreationModeValidationWarnings);
				NotifyPropertyChanged(() => HasProjectCreationModeValidationErrors);
			}
		}

		private string _sharingValidationMessage = string.Empty;
		public string SharingValidationMessage
		{
			get { return _sharingValidationMessage; }
			set 
			{
				SetProperty(ref _sharingValidationMessage, value, () => SharingValidationMessage);
				// A sharing message changes only the warnings aggregate, and only when it is not
				// the "should share" resource text.
				NotifyPropertyChanged(() => HasProjectCreationModeValidationWarnings);
			}
		}

		public bool SharingValidationIsError
		{
			get { return _sharingValidationIsError; }
			set 
			{
				SetProperty(ref _sharingValidationIsError, value, () => SharingValidationIsError);
				NotifyPropertyChanged(() => HasProjectCreationModeValidationWarnings);
				NotifyPropertyChanged(() => HasProjectCreationModeValidationErrors);
			}
		}

		public bool HasProjectCreationModeValidationWarnings
		{
			get 
			{
				// A field counts as a warning when it has a message but no error. For example, a
				// home folder message with HomeFolderValidationIsError false gives true, while the
				// same message with the flag true does not count. The sharing message is also
				// ignored when it equals the "should share" resource string.
				return !(string.IsNullOrEmpty(HomeFolderValidationMessage) || HomeFolderValidationIsError) || 
							!(string.IsNullOrEmpty(GeodatabaseValidationMessage) || GeodatabaseValidationIsError) ||
							!(string.IsNullOrEmpty(ToolboxValidationMessage) || ToolboxValidationIsError) ||
							!(string.IsNullOrEmpty(SharingValidationMessage) || SharingValidationMessage == Properties.Resources.PortalProjectInfoView_SharingValidationMessage_ShouldShare || SharingValidationIsError);
			}
		}

		public bool HasProjectCreationModeValidationErrors
		{
			// True when any of the four error flags is set, whatever the messages say.
			get { return HomeFolderValidationIsError || GeodatabaseValidationIsError || ToolboxValidationIsError || SharingValidationIsError; }
		}

		#endregion Validation Messages

		#region More Public Properties

		public bool AllConfigPathSettingsAreEmpty
		{
			get { return _allConfigPathSettingsAreEmpty; }
			// The private setter means only the constructor decides this value.
			private set { SetProperty(ref _allConfigPathSettingsAreEmpty, value, () => AllConfigPathSettingsAreEmpty); }
		}
		#endregion More Public Properties

		#region Descriptions

		private string _defaultProjectItemsDescription = string.Empty;
		public string DefaultProjectItemsDescription
		{
			get { return _defaultProjectItemsDescription; }
			// The four description properties are filled by UpdateDescriptions from the selected
			// usage.
			set { SetProperty(ref _defaultProjectItemsDescription, value, () => DefaultProjectItemsDescription); }
		}

		private string _homeFolderDescription = string.Empty;
		public string HomeFolderDescription
		{
			get { return _homeFolderDescription; }
			set { SetProperty(ref _homeFolderDescription, value, () => HomeFolderDescription); }
		}

		private string _geodatabaseDescription = string.Empty;
		public string GeodatabaseDescription
		{
			get { return _geodatabaseDescription; }
			set { SetProperty(ref _geodatabaseDescription, value, () => GeodatabaseDescription); }
		}

		private string _toolboxDescription = string.Empty;
		public string ToolboxDescription
		{
			get { return _toolboxDescription; }
			set { SetProperty(ref _toolboxDescription, value, () => ToolboxDescription); }
		}
		#endregion Descriptions
		#region Private and Internal Properties

		public PortalProjectInfoViewModel PortalProjectInfoViewModel
		{
			get { return _portalProjectInfoViewModel; }
		}

		private bool _homeFolderPathIsAppropriate = false;
		/// <summary>
		/// The appropriateness flags are recomputed by the indexer only while the wizard is active.
		/// Otherwise they keep their last value, starting at false.
		/// </summary>
		public bool HomeFolderPathIsAppropriate
		{
			get { return _homeFolderPathIsAppropriate; }
			set { SetProperty(ref _homeFolderPathIsAppropriate, value, () => HomeFolderPathIsAppropriate); }
		}

		private bool _toolboxPathIsAppropriate = false;
		public bool ToolboxPathIsAppropriate
		{
			get { return _toolboxPathIsAppropriate; }
			set { SetProperty(ref _toolboxPathIsAppropriate, value, () => ToolboxPathIsAppropriate); }
		}

		private bool _geodatabasePathIsAppropriate = false;
		public bool GeodatabasePathIsAppropriate
		{
			get { return _geodatabasePathIsAppropriate; }
			set { SetProperty(ref _geodatabasePathIsAppropriate, value, () => GeodatabasePathIsAppropriate); }
		}

		private bool _geodatabaseTypeIsAppropriate = false;
		public bool GeodatabaseTypeIsAppropriate
		{
			get { return _geodatabaseTypeIsAppropriate; }
			set { SetProperty(ref _geodatabaseTypeIsAppropriate, value, () => GeodatabaseTypeIsAppropriate); }
		}
		#endregion Private and Internal Properties

		#region IDataErrorInfo Interface
		string System.ComponentModel.IDataErrorInfo.Error
		{
			// Object-level error is always empty; errors are reported per field through the flags
			// and messages.
			get { return string.Empty; }
		}

		string System.ComponentModel.IDataErrorInfo.this[string columnName]
		{
			// Always returns an empty string, so binding never shows an error from here. Results
			// go to the ValidationIsError and ValidationMessage properties instead.
			get
			{
				// return string.Empty means "valid"

				String returnString = string.Empty;
				string errorMessage = string.Empty;

				try
				{
					// Names outside the six listed here skip all checks but still recompute
					// IsValid below.
					switch (columnName)
					{
						case "Geodatabase":
						case "GeodatabaseUnexpanded":
							// The validators report validity, so the result is negated to get the
							// error flag. Their message is stored even when the value is valid.
							GeodatabaseValidationIsError = 
								!Util.ValidatePortalProjectDefaultGeodatabase(Geodatabase, _portalProjectInfoViewModel.SelectedUsage, out errorMessage, false);
							GeodatabaseValidationMessage = errorMessage;
							// The usage-fit checks run only during the wizard and do not affect
							// IsValid.
							if (PortalProjectInfoViewModel.WizardIsActive)
							{
								GeodatabasePathIsAppropriate = 
									Util.IsPortalProjectGeodatabasePathAppropriateForUsage(Geodatabase, _portalProjectInfoViewModel.SelectedUsage);
								GeodatabaseTypeIsAppropriate = 
									Util.IsPortalProjectGeodatabaseTypeAppropriateForUsage(Geodatabase, _portalProjectInfoViewModel.SelectedUsage);
							}
							break;
						case "Toolbox":
						case "ToolboxUnexpanded":
							ToolboxValidationIsError = 
								!Util.ValidatePortalProjectDefaultToolbox(Toolbox, _portalProjectInfoViewModel.SelectedUsage, out errorMessage, false);
							ToolboxValidationMessage = errorMessage;
							if (PortalProjectInfoViewModel.WizardIsActive)
							{
								ToolboxPathIsAppropriate = 
									Util.IsPortalProjectToolboxPathAppropriateForUsage(Toolbox, _portalProjectInfoViewModel.SelectedUsage);
							}
							break;
						case "HomeFolder":
						case "HomeFolderUnexpanded":
							HomeFolderValidationIsError = 
								!Util.ValidatePortalProjectHomeFolder(HomeFolder, _portalProjectInfoViewModel.SelectedUsage, out errorMessage, false);
							HomeFolderValidationMessage = errorMessage;
							if (PortalProjectInfoViewModel.WizardIsActive)
							{
								HomeFolderPathIsAppropriate = 
									Util.IsPortalProjectHomeFolderAppropriateForUsage(HomeFolder, _portalProjectInfoViewModel.SelectedUsage);
							}
							break;
					}
				}
				catch (Exception)
				{
					// Do nothing
				}

				// The sharing flag is included, so a sharing error makes IsValid false even when
				// all three paths pass.
				if (HomeFolderValidationIsError || GeodatabaseValidationIsError || ToolboxValidationIsError || SharingValidationIsError)
				{
					IsValid = false;
				}
				else
				{
					IsValid = true;
				}

				return returnString;
			}
		}

		#endregion IDataErrorInfo Interface

		#region Public Methods
		/// <summary>
		/// Goes through the indexer for each path in turn, geodatabase first, updating flags,
		/// messages and IsValid each time.
		/// </summary>
		public void RunShortRunningValidationsForSelectedUsage()
		{
			ValidateValue("Geodatabase");
			ValidateValue("Toolbox");
			ValidateValue("HomeFolder");
		}

		public async Task LongRunningValidationsExecute()
		{
			// Clearing first means results from an earlier run cannot linger.
			ClearAllErrorsAndWarnings();

			RunShortRunningValidationsForSelectedUsage();

			// Long-running
			if (!GeodatabaseValidationIsError)
			{
				// Might return nonempty string with no error
				(_, GeodatabaseValidationMessage) = await Util.ValidatePortalProjectDefaultGeodatabaseAuthenticationModeAsync(Geodatabase);
			}

			// All validation completed.  Set IsValid based on the worst result.
			if (HomeFolderValidationIsError || GeodatabaseValidationIsError || ToolboxValidationIsError || SharingValidationIsError)
			{
				IsValid = false;
			}
			else
			{
				IsValid = true;
			}
		}

		public void UpdateDescriptions()
		{
			// Any usage not listed leaves all four descriptions unchanged.
			switch (_portalProjectInfoViewModel.SelectedUsage)
			{
				case PortalProjectUsageEnum.UseOnOneComputer:
					DefaultProjectItemsDescription = Properties.Resources.PortalProjectConfigView_DefaultProjectItemsDescription_UseOnOneComputer;
					HomeFolderDescription = Properties.Resources.PortalProjectConfigView_HomeFolderDescription_UseOnOneComputer;
					GeodatabaseDescription = Properties.Resources.PortalProjectConfigView_GeodatabaseDescription_UseOnOneComputer;
					ToolboxDescription = Properties.Resources.PortalProjectConfigView_ToolboxDescription_UseOnOneComputer;
					break;
				case PortalProjectUsageEnum.UseOnManyComputers:
					DefaultProjectItemsDescription = Properties.Resources.PortalProjectConfigView_DefaultProjectItemsDescription_UseOnManyComputers;
					HomeFolderDescription = Properties.Resources.PortalProjectConfigView_HomeFolderDescription_UseOnManyComputers;
					GeodatabaseDescription = Properties.Resources.PortalProjectConfigView_GeodatabaseDescription_UseOnManyComputers;
					ToolboxDescription = Properties.Resources.PortalProjectConfigView_ToolboxDescription_UseOnManyComputers;
					break;
				case PortalProjectUsageEnum.CreateForSomeoneElse:
					DefaultProjectItemsDescription = Properties.Resources.PortalProjectConfigView_DefaultProjectItemsDescription_CreateForSomeoneElse;
					HomeFolderDescription = Properties.Resources.PortalProjectConfigView_HomeFolderDescription_CreateForSomeoneElse;
					GeodatabaseDescription = Properties.Resources.PortalProjectConfigView_GeodatabaseDescription_CreateForSomeoneElse;
					ToolboxDescription = Properties.Resources.PortalProjectConfigView_ToolboxDescription_CreateForSomeoneElse;
					break;
				case PortalProjectUsageEnum.UsedByManyPeople:
					DefaultProjectItemsDescription = Properties.Resources.PortalProjectConfigView_DefaultProjectItemsDescription_UsedByManyPeople;
					HomeFolderDescription = Properties.Resources.PortalProjectConfigView_HomeFolderDescription_UsedByManyPeople;
					GeodatabaseDescription = Properties.Resources.PortalProjectConfigView_GeodatabaseDescription_UsedByManyPeople;
					ToolboxDescription = Properties.Resources.PortalProjectConfigView_ToolboxDescription_UsedByManyPeople;
					break;
				default:
					break;
			}
		}
		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Each setting is null-checked, and only a locked one is applied. The field is written
		/// directly, so there is no change notification, no expansion at store time and no change
		/// to IsModified.
		/// </summary>
		private void InitializeAdminSettings()
		{
			// Storage Locations
			AdministratorSetting<string> adminSettingHomeFolder = ProjectSettings.PortalProject.HomeFolder;
			if (adminSettingHomeFolder != null && adminSettingHomeFolder.IsLocked)
			{
				_homeFolder = adminSettingHomeFolder.GetValue();
				// Locks the field for binding until the dialog is rebuilt; nothing in this class
				// sets it back to true.
				HomeFolderIsUnlocked = false;
			}

			AdministratorSetting<string> adminSettingDefaultGeodatabase = ProjectSettings.PortalProject.DefaultGeodatabase;
			if (adminSettingDefaultGeodatabase != null && adminSettingDefaultGeodatabase.IsLocked)
			{
				_geodatabase = adminSettingDefaultGeodatabase.GetValue();
				GeodatabaseIsUnlocked = false;
			}

			AdministratorSetting<string> adminSettingDefaultToolbox = ProjectSettings.PortalProject.DefaultToolbox;
			if (adminSettingDefaultToolbox != null && adminSettingDefaultToolbox.IsLocked)
			{
				_toolbox = adminSettingDefaultToolbox.GetValue();
				ToolboxIsUnlocked = false;
			}
		}

		/// <summary>
		/// Returns true only for an existing directory whose item info type is "folder_general". An
		/// empty path, a missing folder or any exception gives false.
		/// </summary>
		private bool IsHomeFolderValid()
		{
			bool returnResult = false;
			try
			{
				string folderPath = HomeFolder;
				if (String.IsNullOrEmpty(folderPath) || !Directory.Exists(folderPath))
				{
					return false;
				}

				ItemInfoValue? folderItemInfo = ItemInfoHelper.GetItemInfoValue(folderPath);
				if (folderItemInfo != null && !string.IsNullOrEmpty(folderItemInfo.Value.typeID) &&
						(folderItemInfo.Value.typeID == "folder_general"))
				{
					returnResult = true;
				}
			}
			catch (Exception)
			{
				// Do nothing
			}

			return returnResult;
		}

		private void InvokeBrowseHomeFolderCmd()
		{

			// The dialog opens at the current home folder every time.
			BrowseEnvironment envFolder = new BrowseEnvironment("esri_browseDialogFilters_folders")
			{
				Title = Properties.Resources.PortalProjectConfigView_SelectHomeFolder,
				InitialLocation = this.HomeFolder,
				AlwaysUseInitialLocation = true
			};
			bool? ret = BrowseDialog.ShowDialog(envFolder);

			// On cancel or close the method returns without revalidating.
			if (ret == null || ret == false)
			{
				// User did not select a folder
				return;
			}

			// Only the first selected item is used. If there is none, the path stays the same but
			// validation still runs.
			var folderName = envFolder.SelectedItems?.FirstOrDefault();
			if (folderName != null)
				this.HomeFolder = folderName.Path;

			ValidateValue("HomeFolder");
		}

		private void InvokeBrowseGeodatabaseCmd()
		{

			BrowseEnvironment browseGeodatabase = new BrowseEnvironment("esri_browseDialogFilters_geodatabases_default")
			{
				Title = Properties.Resources.SelectDefaultGDB
			};

			// For example, C:\Data\Work.gdb gives C:\Data.
			string initialLocation = System.IO.Path.GetDirectoryName(this.Geodatabase);
			// using dir of geodatabase or empty string (GetDirectoryName returns NULL if no path info is provided)
			if (!string.IsNullOrEmpty(this.Geodatabase))
			{
				browseGeodatabase.InitialLocation = initialLocation;
				browseGeodatabase.AlwaysUseInitialLocation = true;
			}

			bool? ret = BrowseDialog.ShowDialog(browseGeodatabase);

			if (ret == null || ret == false)
			{
				// User did not select GDB
				return;
			}

			// Uses the first selection, then revalidates even if nothing was chosen.
			var gdbName = browseGeodatabase.SelectedItems?.FirstOrDefault();
			if (gdbName != null)
				this.Geodatabase = gdbName.Path;

			ValidateValue("Geodatabase");
		}

		private void InvokeBrowseToolboxCmd()
		{
			BrowseEnvironment browseToolbox = new BrowseEnvironment("esri_browseDialogFilters_toolboxes_atbx")
			{
				Title = Properties.Resources.SelectDefaultToolbox
			};

			// The dialog starts in the folder holding the current toolbox, when one is set.
			string initialLocation = System.IO.Path.GetDirectoryName(this.Toolbox);
			// using dir of toolbox or empty string (GetDirectoryName returns NULL if no path info is provided)
			if (!string.IsNullOrEmpty(this.Toolbox))
			{
				browseToolbox.InitialLocation = initialLocation;
				browseToolbox.AlwaysUseInitialLocation = true;
			}

			// only allow selecting one item
			browseToolbox.IsMultipleSelect = false;
			browseToolbox.SelectedText = null; // must set to null otherwise the control puts 'Filename' in the box for the IsMultipleSelect=false case
			browseToolbox.IsSaveMode = false;

			bool? ret = BrowseDialog.ShowDialog(browseToolbox);

			if (ret == null || ret == false)
			{
				// User did not select toolbox
				return;
			}

			// Takes the single selected toolbox path and revalidates either way.
			var selectedItem = browseToolbox.SelectedItems?.FirstOrDefault();
			if (selectedItem != null)
				this.Toolbox = selectedItem.Path;

			ValidateValue("Toolbox");
		}

		/// <summary>
		/// Resets the three path results but not the sharing ones. IsValid is true only until the
		/// next validation recomputes it.
		/// </summary>
		private void ClearAllErrorsAndWarnings()
		{
			GeodatabaseValidationMessage = string.Empty;
			GeodatabaseValidationIsError = false;
			ToolboxValidationMessage = string.Empty;
			ToolboxValidationIsError = false;
			HomeFolderValidationMessage = string.Empty;
			HomeFolderValidationIsError = false;
			IsValid = true;			
		}

		private string ValidateValue(string valueName)
		{
			// The cast is needed because the indexer is an explicit interface implementation.
			return ((System.ComponentModel.IDataErrorInfo)this)[valueName];
		}
		#endregion Private Methods
	}
}
