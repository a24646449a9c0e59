/*
 * Backs an options page where the user picks folders for staging, unpacking, PPKX unpacking,
 * offline map downloads, other files and export presets. InitializeAsync fills each location from
 * LocationOptionsManager defaults, administrator lock settings and, for the download locations, a
 * per-user registry key. Each location setter then checks that the folder exists and accepts a new
 * file. The result drives a validity flag and a Visibility marker for the error text. CommitAsync
 * saves the staging and download/unpacking choices, but PresetPath writes straight to the layout
 * settings whenever a valid value is set.
 */
using ArcGIS.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework;
using SettingsHelper = ArcGIS.Desktop.Internal.Core.SettingsHelper;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// View model for the Location Options Page
	/// </summary>
	internal class LocationOptionsViewModel : Page, IDataErrorInfo
	{

		/// <summary>
		/// Sets the initial option choices and hidden error markers, then builds the commands;
		/// assigning the options through their properties also sets IsModified.
		/// </summary>
		public LocationOptionsViewModel()
		{
			UnpackingLocationOption = LocationOption.LocationOption_ToLocation;
			UnpackingPPKXLocationOption = LocationOption.LocationOption_ToLocation;
			OfflineMapsLocationOption = LocationOption.LocationOption_ToProject;
			_validStagingLocation = Visibility.Hidden;
			_validUnpackingLocation = Visibility.Hidden;
			_validUnpackingPPKXLocation = Visibility.Hidden;
			_validOfflineMapsLocation = Visibility.Hidden;
			_validPresetPath = Visibility.Hidden;

			//ICommand
			_helpCmd = new RelayCommand(() =>
			{
				Framework.FrameworkApplication.ShowHelpTopic("120001716");
			}, () => true, false, false);

			_resetAllCmd = new RelayCommand(() => ResetAllToDefault(), () => true, true, true);
			_browseStagingLocationCmd = new RelayCommand(() => this.BrowseFolderLocation(LocationOptionType.LocationType_Staging), () => true, true, true);
			_browseUnpackingLocationCmd = new RelayCommand(() => this.BrowseFolderLocation(LocationOptionType.LocationType_Unpacking), () => true, true, true);
			_browseUnpackingPPKXLocationCmd = new RelayCommand(() => this.BrowseFolderLocation(LocationOptionType.LocationType_UnpackingPPKX), () => true, true, true);
			_browseOtherFilesLocationCmd = new RelayCommand(() => this.BrowseFolderLocation(LocationOptionType.LocationType_OtherFiles), () => true, true, true);
			_browseOfflineMapsLocationCmd = new RelayCommand(() => this.BrowseFolderLocation(LocationOptionType.LocationType_OfflineMaps), () => true, true, true);
		}
	#region Override Page events

		/// <summary>
		/// Each Init method assigns its location through the property setter, so validation and the
		/// error markers are already set when the page appears; the work is synchronous and a
		/// completed task is returned.
		/// </summary>
		protected internal override Task InitializeAsync()
		{
			InitStagingLocation();
			InitUnpackingLocation();
			InitUnpackingPPKXLocation();
			InitOfflineMapLocation();
			InitPresetsLocation();
			return Task.FromResult(0);
		}



		/// <summary>
		/// Staging is saved only when its folder passed validation. The three download/unpacking
		/// settings always save their option, with an empty path in place of an invalid folder.
		/// PresetPath is not handled here because its setter commits on its own.
		/// </summary>
		protected internal override Task CommitAsync()
		{
			if (ValidStagingFolder)
				LocationOptionsManager.SetStagingLocation(StagingLocation);
			LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_Unpacking, UnpackingLocationOption, ValidUnpckingFolder? UnpackingLocation : "", null);
			LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_UnpackingPPKX, UnpackingPPKXLocationOption, ValidUnpackingPPKXFolder ? UnpackingPPKXLocation : "", null);
			LocationOptionsManager.SetDownloadAndUnpackingLocation(LocationOptionType.LocationType_OfflineMaps, OfflineMapsLocationOption, ValidOfflineMapsFolder ? OfflineMapsLocation : "", null);
			return Task.FromResult(0);
		}
		#endregion

	#region Properties

		LocationOption _unpackingLocationOption;
		LocationOption _unpackingPPKXLocationOption;
		LocationOption _offlineMapsLocationOption;
		/// <summary>
		/// Lock flags are written only by the Init methods and read by ResetAllToDefault, the
		/// indexer and the read-only AdminLock properties.
		/// </summary>
		bool _adminLockStagingLocation, _adminLockPresetsLocation, _adminLockUnpackingLocation, _adminLockUnpackingLocationOption, _adminLockUnpackingPPKXLocation, _adminLockUnpackingPPKXLocationOption, _adminLockOfflineMapsLocation, _adminLockOfflineMapsLocationOption;
		/// <summary>
		/// Set by the location setters: true after a path is accepted, false after
		/// CheckForValidPath rejects it; CommitAsync reads them.
		/// </summary>
		bool _validStagingFolder, _validUnpackingFolder, _validOfflineMapsFolder, _validUnpackingPPKXFolder, _validOtherFilesFolder;
		string _stagingLocation, _unpackingLocation, _offlineMapsLocation, _unpackingPPKXLocation, _otherFilesLocation, _stagingErrorMessage, _unpackingErrorMessage, _unpackingPPKXErrorMessage, _offlineMapsErrorMessage, _presetPathErrorMessage;

		RelayCommand _browseStagingLocationCmd, _browseUnpackingLocationCmd, _browseUnpackingPPKXLocationCmd, _browseOfflineMapsLocationCmd, _browseOtherFilesLocationCmd, _helpCmd, _resetAllCmd;

		/// <summary>
		/// Visible means the matching path last failed validation, which shows its error message.
		/// </summary>
		Visibility _validStagingLocation;
		Visibility _validUnpackingLocation;
		Visibility _validUnpackingPPKXLocation;
		Visibility _validOfflineMapsLocation;
		Visibility _validPresetPath;

		string _presetPath;
		RelayCommand _browsePresetPathCmd;

		public LocationOption UnpackingLocationOption
		{
			get { return _unpackingLocationOption; }
			set
			{
				base.SetProperty(ref _unpackingLocationOption, value, () => UnpackingLocationOption);
				IsModified = true;
			}
		}
		public LocationOption UnpackingPPKXLocationOption
		{
			get { return _unpackingPPKXLocationOption; }
			set
			{
				base.SetProperty(ref _unpackingPPKXLocationOption, value, () => UnpackingPPKXLocationOption);
				IsModified = true;
			}
		}
		public LocationOption OfflineMapsLocationOption
		{
			get { return _offlineMapsLocationOption; }
			set
			{
				base.SetProperty(ref _offlineMapsLocationOption, value, () => OfflineMapsLocationOption);
				IsModified = true;
			}
		}

		public Boolean AdminLockStagingLocation
		{
			get { return _adminLockStagingLocation; }
		}

		public Boolean AdminLockPresetsLocation
		{
			get { return _adminLockPresetsLocation; }
		}

		public Boolean AdminLockUnpackingLocation
		{
			get { return _adminLockUnpackingLocation; }
		}

		public Boolean AdminLockUnpackingLocationOption
		{
			get { return _adminLockUnpackingLocationOption; }
		}

		public Boolean AdminLockUnpackingPPKXLocation
		{
			get { return _adminLockUnpackingPPKXLocation; }
		}

		public Boolean AdminLockUnpackingPPKXLocationOption
		{
			get { return _adminLockUnpackingPPKXLocationOption; }
		}

		public Boolean AdminLockOfflineMapsLocation
		{
			get { return _adminLockOfflineMapsLocation; }
		}

		public Boolean AdminLockOfflineMapsLocationOption
		{
			get { return _adminLockOfflineMapsLocationOption; }
		}
		/// <summary>
		/// The lock indicator follows the location lock, except it is hidden when both location and
		/// option are locked and the option is not ToProject. Example: location locked, option
		/// locked, option ToLocation gives false; location locked, option unlocked gives true.
		/// </summary>
		public Boolean ShowAdminLockUnpackingLocation
		{
			get
			{
				if (this.AdminLockUnpackingLocation && this.AdminLockUnpackingLocationOption && this.UnpackingLocationOption != LocationOption.LocationOption_ToProject)
					return false;
				return this.AdminLockUnpackingLocation;
			}
		}
		/// <summary>
		/// Same rule as ShowAdminLockUnpackingLocation, applied to the PPKX location and option.
		/// </summary>
		public Boolean ShowAdminLockUnpackingPPKXLocation
		{
			get
			{
				if (this.AdminLockUnpackingPPKXLocation && this.AdminLockUnpackingPPKXLocationOption && this.UnpackingPPKXLocationOption != LocationOption.LocationOption_ToProject)
					return false;
				return this.AdminLockUnpackingPPKXLocation;
			}
		}
		/// <summary>
		/// Same rule as ShowAdminLockUnpackingLocation, applied to the offline maps location and
		/// option.
		/// </summary>
		public Boolean ShowAdminLockOfflineMapsLocation
		{
			get
			{
				if (this.AdminLockOfflineMapsLocation && this.AdminLockOfflineMapsLocationOption && this.OfflineMapsLocationOption != LocationOption.LocationOption_ToProject)
					return false;
				return this.AdminLockOfflineMapsLocation;
			}
		}
		
		
		/// <summary>
		/// Changing a validity flag does not set IsModified; only an accepted path does.
		/// </summary>
		public bool ValidStagingFolder
		{
			get { return _validStagingFolder; }
			set
			{
				SetProperty(ref _validStagingFolder, value, () => ValidStagingFolder);

			}
		}
		public bool ValidUnpckingFolder
		{
			get { return _validUnpackingFolder; }
			set
			{
				SetProperty(ref _validUnpackingFolder, value, () => ValidUnpckingFolder);
			}
		}

		public bool ValidUnpackingPPKXFolder
		{
			get { return _validUnpackingPPKXFolder; }
			set
			{
				SetProperty(ref _validUnpackingPPKXFolder, value, () => ValidUnpackingPPKXFolder);
			}
		}

		public bool ValidOtherFilesFolder
		{
			get { return _validOtherFilesFolder; }
			set
			{
				SetProperty(ref _validOtherFilesFolder, value, () => ValidOtherFilesFolder);
			}
		}
		public bool ValidOfflineMapsFolder
		{
			get { return _validOfflineMapsFolder; }
			set
			{
				SetProperty(ref _validOfflineMapsFolder, value, () => ValidOfflineMapsFolder);
			}
		}
		/// <summary>
		/// The value is stored before checking, so a rejected path stays visible for the user to
		/// correct. The default location skips the check; it is compared as the raw string, before
		/// any environment expansion. A rejected path sets the message, shows the marker, clears
		/// ValidStagingFolder and returns without setting IsModified.
		/// </summary>
		public string StagingLocation
		{
			get { return _stagingLocation; }
			set
			{
				base.SetProperty(ref _stagingLocation, value, () => StagingLocation);
				string errorMessage = null;
				if (_stagingLocation != LocationOptionsManager.DefaultStagingLocation)
				{
					if (!CheckForValidPath(value, ref errorMessage))
					{
						StagingErrorMessage = errorMessage;
						ValidStagingLocation = Visibility.Visible;
						ValidStagingFolder = false;
						return;
					}
				}
				ValidStagingLocation = Visibility.Hidden;
				ValidStagingFolder = true;
				IsModified = true;
			}
		}
		/// <summary>
		/// Shows the stored path with environment variables expanded, e.g. a path beginning with
		/// %TEMP% displays the real folder.
		/// </summary>
		public string StagingLocationTooltip
		{
			get
			{
				return _stagingLocation.ExpandEnvironmentVariablesSafe();
			}
		}
		

		/// <summary>
		/// Follows the StagingLocation pattern, exempting DefaultUnpackingLocation from the folder
		/// check.
		/// </summary>
		public string UnpackingLocation
		{
			get 
			{ 
				return _unpackingLocation;
			}
			set
			{
				base.SetProperty(ref _unpackingLocation, value, () => UnpackingLocation);
				string errorMessage = null;
				if (_unpackingLocation != LocationOptionsManager.DefaultUnpackingLocation)
				{
					if (!CheckForValidPath(value, ref errorMessage))
					{
						UnpackingErrorMessage = errorMessage;
						ValidUnpackingLocation = Visibility.Visible;
						ValidUnpckingFolder = false;
						return;
					}
				}
				ValidUnpackingLocation = Visibility.Hidden;
				ValidUnpckingFolder = true;
				IsModified = true;
			}
		}
		public string UnpackingLocationTooltip
		{
			get
			{
				return _unpackingLocation.ExpandEnvironmentVariablesSafe();
			}
		}
		/// <summary>
		/// Only the validity flag is updated here; no error message or marker exists for this
		/// location.
		/// </summary>
		public string OtherFilesLocation
		{
			get
			{
				return _otherFilesLocation;
			}
			set
			{
				base.SetProperty(ref _otherFilesLocation, value, () => OtherFilesLocation);
				string errorMessage = null;
				if (_otherFilesLocation != LocationOptionsManager.DefaultOtherFilesLocation)
				{
					if (!CheckForValidPath(value, ref errorMessage))
					{
						ValidOtherFilesFolder = false;
						return;
					}
				}
				ValidOtherFilesFolder = true;
				IsModified = true;
			}
		}
		/// <summary>
		/// Follows the StagingLocation pattern, exempting DefaultOfflineMapsLocation from the
		/// check.
		/// </summary>
		public string OfflineMapsLocation
		{
			get
			{
				return _offlineMapsLocation;
			}
			set
			{
				base.SetProperty(ref _offlineMapsLocation, value, () => OfflineMapsLocation);
				string errorMessage = null;
				if (_offlineMapsLocation != LocationOptionsManager.DefaultOfflineMapsLocation)
				{
					if (!CheckForValidPath(value, ref errorMessage))
					{
						OfflineMapsErrorMessage = errorMessage;
						ValidOfflineMapsLocation = Visibility.Visible;
						ValidOfflineMapsFolder = false;
						return;
					}
				}
				ValidOfflineMapsLocation = Visibility.Hidden;
				ValidOfflineMapsFolder = true;
				IsModified = true;
			}
		}
		public string OfflineMapsLocationTooltip
		{
			get
			{
				return _offlineMapsLocation.ExpandEnvironmentVariablesSafe();
			}
		}
		/// <summary>
		/// No default value is exempted here, so every assignment, defaults included, goes through
		/// CheckForValidPath.
		/// </summary>
		public string UnpackingPPKXLocation
		{
			get 
			{ 
				return _unpackingPPKXLocation;
			}
			set
			{
				base.SetProperty(ref _unpackingPPKXLocation, value, () => UnpackingPPKXLocation);
				string errorMessage = null;
				if (!CheckForValidPath(value, ref errorMessage))
				{
					UnpackingPPKXErrorMessage = errorMessage;
					ValidUnpackingPPKXLocation = Visibility.Visible;
					ValidUnpackingPPKXFolder = false;
					return;
				}
				ValidUnpackingPPKXLocation = Visibility.Hidden;
				ValidUnpackingPPKXFolder = true;
				IsModified = true;
			}
		}
		public string UnpackingPPKXLocationTooltip
		{
			get
			{
				return _unpackingPPKXLocation.ExpandEnvironmentVariablesSafe();
			}
		}
		/// <summary>
		/// The error message properties hold the text of the last failed check for each location;
		/// whether it shows depends on the matching Visibility property.
		/// </summary>
		public string StagingErrorMessage
		{
			get
			{
				return _stagingErrorMessage;
			}
			set
			{
				base.SetProperty(ref _stagingErrorMessage, value, () => StagingErrorMessage);
			}
		}
		public string UnpackingErrorMessage
		{
			get
			{
				return _unpackingErrorMessage;
			}
			set
			{
				base.SetProperty(ref _unpackingErrorMessage, value, () => UnpackingErrorMessage);
			}
		}
		public string UnpackingPPKXErrorMessage
		{
			get
			{
				return _unpackingPPKXErrorMessage;
			}
			set
			{
				base.SetProperty(ref _unpackingPPKXErrorMessage, value, () => UnpackingPPKXErrorMessage);
			}
		}
		public string OfflineMapsErrorMessage
		{
			get
			{
				return _offlineMapsErrorMessage;
			}
			set
			{
				base.SetProperty(ref _offlineMapsErrorMessage, value, () => OfflineMapsErrorMessage);
			}
		}
		public string PresetPathErrorMessage
		{
			get
			{
				return _presetPathErrorMessage;
			}
			set
			{
				base.SetProperty(ref _presetPathErrorMessage, value, () => PresetPathErrorMessage);
			}
		}
		/// <summary>
		/// Bound to the staging error indicator; set by the StagingLocation setter.
		/// </summary>
		public Visibility ValidStagingLocation
		{
			get { return _validStagingLocation; }
			set { SetProperty(ref _validStagingLocation, value, () => ValidStagingLocation); }
		}
		public Visibility ValidUnpackingLocation
		{
			get { return _validUnpackingLocation; }
			set { SetProperty(ref _validUnpackingLocation, value, () => ValidUnpackingLocation); }
		}
		public Visibility ValidUnpackingPPKXLocation
		{
			get { return _validUnpackingPPKXLocation; }
			set { SetProperty(ref _validUnpackingPPKXLocation, value, () => ValidUnpackingPPKXLocation); }
		}
		public Visibility ValidOfflineMapsLocation
		{
			get { return _validOfflineMapsLocation; }
			set { SetProperty(ref _validOfflineMapsLocation, value, () => ValidOfflineMapsLocation); }
		}
		public Visibility ValidPresetPath
		{
			get { return _validPresetPath; }
			set { SetProperty(ref _validPresetPath, value, () => ValidPresetPath); }
		}

		#region Commands
		public ICommand HelpCmd
		{
			get { return _helpCmd; }
		}
		public ICommand ResetAllCmd
		{
			get
			{
				return _resetAllCmd;
			}
		}
		public ICommand BrowseStagingLocationCmd
		{
			get
			{
				return _browseStagingLocationCmd;
			}
		}

		public ICommand BrowseUnpackingLocationCmd
		{
			get
			{
				return _browseUnpackingLocationCmd;
			}
		}

		public ICommand BrowseUnpackingPPKXLocationCmd
		{
			get
			{
				return _browseUnpackingPPKXLocationCmd;
			}
		}

		public ICommand BrowseOtherFilesLocationCmd
		{
			get
			{
				return _browseOtherFilesLocationCmd;
			}
		}

		public ICommand BrowseOfflineMapsLocationCmd
		{
			get
			{
				return _browseOfflineMapsLocationCmd;
			}
		}
	#endregion
	#endregion

	#region Private Function
		/// <summary>
		/// Picks the dialog title by location type, with the staging title as the fallback;
		/// OfflineMaps and OtherFiles share the download title. A single folder is chosen, and a
		/// cancelled or closed dialog (false or null) leaves everything unchanged.
		/// </summary>
		private void BrowseFolderLocation(LocationOptionType locationType)
		{
			string title = LocationOptionsRes.SelectStagingLocationTitle;
			if (locationType == LocationOptionType.LocationType_Unpacking)
				title = LocationOptionsRes.SelectUnpackingLocationTitle;
			else if (locationType == LocationOptionType.LocationType_UnpackingPPKX)
				title = LocationOptionsRes.SelectUnpackingPPKXLocationTitle;
			else if (locationType == LocationOptionType.LocationType_OfflineMaps)
				title = LocationOptionsRes.SelectDownloadLocationTitle;
			else if(locationType == LocationOptionType.LocationType_OtherFiles)
				title = LocationOptionsRes.SelectDownloadLocationTitle;
				
			BrowseEnvironment b = new BrowseEnvironment("esri_browseDialogFilters_folders");
			b.Title = title;			
			b.IsMultipleSelect = false;
			b.SaveLocation = true;			
			bool? dialogOkBtn = BrowseDialog.ShowDialog(b);

			//if user canceled browse window
			if (dialogOkBtn.GetValueOrDefault() == false)
				return;

			// The chosen path goes through the matching property setter, so validation and
			// IsModified follow as for typed input.
			Item item = b.SelectedItems.FirstOrDefault();
			if (locationType == LocationOptionType.LocationType_Staging)
				StagingLocation = item.Path;
			else if (locationType == LocationOptionType.LocationType_Unpacking)
			{
				UnpackingLocation = item.Path;				
			}
			else if(locationType == LocationOptionType.LocationType_UnpackingPPKX)
			{
				UnpackingPPKXLocation = item.Path;
			}
			else if (locationType == LocationOptionType.LocationType_OfflineMaps)
			{
				OfflineMapsLocation = item.Path;
			}
			else if (locationType == LocationOptionType.LocationType_OtherFiles)
			{
				OtherFilesLocation = item.Path;
			}			
		}
		
		/// <summary>
		/// Expands environment variables, requires the folder to exist, then proves write access by
		/// creating a randomly named file with a 1-byte buffer and DeleteOnClose, so disposing
		/// removes it. Any exception from the create is reported as missing write permission.
		/// errorMessage is written only on failure. A null path makes ExpandEnvironmentVariables
		/// throw; that throw is not caught here.
		/// </summary>
		private Boolean CheckForValidPath(string inPath, ref string errorMessage)
		{
			string tempPath = Environment.ExpandEnvironmentVariables(inPath);
			if (!Directory.Exists(tempPath))
			{
				errorMessage = LocationOptionsRes.InvalidTempPath;
				return false;
			}
			try
			{
				using (File.Create(Path.Combine(tempPath, Path.GetRandomFileName()), 1, FileOptions.DeleteOnClose))
				{
					// Do nothing
				}

			}
			catch
			{
				errorMessage = LocationOptionsRes.NoWritePermissionPath;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Does nothing unless the user answers Yes. Each default is requested with the negated
		/// lock flag, and assigned through the setters so validation and IsModified apply.
		/// PresetPath is reset last through SetDefaultPresetPath, which writes the layout settings
		/// at once; the other values wait for CommitAsync.
		/// </summary>
		private void ResetAllToDefault()
		{			
			MessageBoxResult result = DialogManager.ShowMessageBox(LocationOptionsRes.ConfirmResetMessage, LocationOptionsRes.ConfirmReset, MessageBoxButton.YesNo, MessageBoxImage.Question);
			if (result != MessageBoxResult.Yes)
			{				
				return;
			}
			StagingLocation = LocationOptionsManager.GetDefaultStageLocation(!_adminLockStagingLocation);
			UnpackingLocation = LocationOptionsManager.GetDefaultUnpackingLocation(!_adminLockUnpackingLocation);
			UnpackingLocationOption = LocationOptionsManager.GetDefaultUnpackingLocationOption();
			UnpackingPPKXLocation = LocationOptionsManager.GetDefaultUnpackingPPKXLocation(!_adminLockUnpackingPPKXLocation);
			UnpackingPPKXLocationOption = LocationOptionsManager.GetDefaultUnpackingPPKXLocationOption();
			OfflineMapsLocation = LocationOptionsManager.GetDefaultOfflineMapsDownloadLocation(!_adminLockOfflineMapsLocation);
			OfflineMapsLocationOption = LocationOptionsManager.GetDefaultOfflineMapsDownloadLocationOption();
			SetDefaultPresetPath();
		}
		/// <summary>
		/// Assigns the default through PresetPath first, so its setter validates the folder as it
		/// is before any folders are created here. A missing folder is then created with Map and
		/// Layout subfolders, and any failure while creating is ignored.
		/// </summary>
		private void SetDefaultPresetPath()
		{
			PresetPath = LocationOptionsManager.GetDefaultPresetsLocation(!_adminLockPresetsLocation);
			if (!Directory.Exists(_presetPath))
			{
				try
				{
					Directory.CreateDirectory(_presetPath);
					Directory.CreateDirectory(Path.Combine(_presetPath, "Map"));
					Directory.CreateDirectory(Path.Combine(_presetPath, "Layout"));
				}
				catch {}
			}
			// Writes and commits the expanded path whether or not the folders could be created.
			SettingsHelper.LayoutSettings.ExportPresetsPath = Environment.ExpandEnvironmentVariables(_presetPath);
			SettingsHelper.LayoutSettings.Commit();
		}

		/// <summary>
		/// Unlike the other locations, an accepted value is written to LayoutSettings and committed
		/// at once. A rejected one only shows the marker and message, with no validity flag. The
		/// default preset location skips the folder check.
		/// </summary>
		public string PresetPath
		{
			get
			{
				return _presetPath;
			}
			set
			{
				base.SetProperty(ref _presetPath, value, () => PresetPath);
				string errorMessage = null;
				if (_presetPath != LocationOptionsManager.DefaultPresetLocation)
				{
					if (!CheckForValidPath(value, ref errorMessage))
					{
						PresetPathErrorMessage = errorMessage;
						ValidPresetPath = Visibility.Visible;						
						return;
					}
				}
				ValidPresetPath = Visibility.Hidden;
				SettingsHelper.LayoutSettings.ExportPresetsPath = value.ExpandEnvironmentVariablesSafe();
				SettingsHelper.LayoutSettings.Commit();
				IsModified = true;
			}
		}
		public string PresetPathTooltip
		{
			get
			{
				return _presetPath.ExpandEnvironmentVariablesSafe();
			}
		}
		/// <summary>
		/// Creates the command on first access and reuses it after that.
		/// </summary>
		public RelayCommand BrowsePresetPathCmd
		{
			get
			{
				if (_browsePresetPathCmd == null)
				{
					//ICommand
					_browsePresetPathCmd = new RelayCommand(() => BrowsePresetTemplatePath(), true);
				}
				return _browsePresetPathCmd;
			}
		}
		#endregion

		#region IDataErrorInfo implementation
		/// <summary>
		/// No object-level error is reported; errors are per property through the indexer.
		/// </summary>
		string IDataErrorInfo.Error
		{
			get { return string.Empty; }
		}
		/// <summary>
		/// Binding validation calls this per property name. It re-checks the path and records any
		/// message. It then reassigns the property with environment variables expanded unless that
		/// location is admin-locked, which runs the setter again. Example: an unlocked PresetPath
		/// of %USERPROFILE%\Presets becomes the expanded folder. Names not listed return an empty
		/// string.
		/// </summary>
		string IDataErrorInfo.this[string columnName]
		{
			get
			{
				string errorMessage = string.Empty;
				try
				{
					switch (columnName)
					{
						case "StagingLocation":
							if (!CheckForValidPath(StagingLocation, ref errorMessage))
							{
								StagingErrorMessage = errorMessage;
							}
							if (!_adminLockStagingLocation)
								StagingLocation = Environment.ExpandEnvironmentVariables(StagingLocation);
							break;
						case "UnpackingPPKXLocation":
							if (!CheckForValidPath(UnpackingPPKXLocation, ref errorMessage))
							{
								UnpackingPPKXErrorMessage = errorMessage;
							}
							if (!_adminLockUnpackingPPKXLocation)
								UnpackingPPKXLocation = Environment.ExpandEnvironmentVariables(UnpackingPPKXLocation);
							break;
						case "UnpackingLocation":
							if (!CheckForValidPath(UnpackingLocation, ref errorMessage))
							{
								UnpackingErrorMessage = errorMessage;
							}
							if (!_adminLockUnpackingLocation)
								UnpackingLocation = Environment.ExpandEnvironmentVariables(UnpackingLocation);
							break;
						case "OfflineMapsLocation":
							if (!CheckForValidPath(OfflineMapsLocation, ref errorMessage))
							{
								OfflineMapsErrorMessage = errorMessage;
							}
							if (!_adminLockOfflineMapsLocation)
								OfflineMapsLocation = Environment.ExpandEnvironmentVariables(OfflineMapsLocation);
							break;
						case "PresetPath":
							if (!CheckForValidPath(PresetPath, ref errorMessage))
							{
								PresetPathErrorMessage = errorMessage;
							}
							if (!_adminLockPresetsLocation)
								PresetPath = Environment.ExpandEnvironmentVariables(PresetPath);
							break;
					}
				}
				catch (Exception) { }//no need to crash - return a blank error
				// IsValid reflects only the property queried most recently; an empty message means
				// valid.
				IsValid = String.IsNullOrEmpty(errorMessage);
				return errorMessage;
			}
		}
		#endregion
	
	#region Private functions
		
		/// <summary>
		/// Opens in the current preset folder and allows a new folder name in the result. A cancel
		/// or an empty selection returns early, and the chosen path goes through PresetPath for
		/// validation and saving.
		/// </summary>
		private void BrowsePresetTemplatePath()
		{
			BrowseEnvironment b = new BrowseEnvironment("esri_browseDialogFilters_folders");
			b.InitialLocation = this.PresetPath;
			b.Title = Internal.Core.Properties.Resources.ExportPresetPathTitle;
			b.IsMultipleSelect = false;
			b.IsSaveMode = false;
			b.AlwaysUseInitialLocation = true;
			b.AllowImpliedNewFolderInResultPath = true;
			b.SaveLocation = false;

			bool? dialogOkBtn = BrowseDialog.ShowDialog(b);

			//if user canceled browse window
			if (dialogOkBtn.GetValueOrDefault() == false)
				return;

			Item item = b.SelectedItems?.FirstOrDefault();
			if (item == null)
				return;
			PresetPath = item.Path;
		}
		/// <summary>
		/// A missing admin setting means unlocked. The stored staging path comes back through the
		/// ref argument, and the negated lock flag is passed on. The result is assigned through the
		/// setter so it is validated.
		/// </summary>
		private void InitStagingLocation()
		{
			_adminLockStagingLocation = false;
			AdministratorSetting<String> adminSetting = ShareDownloadSettings.StageLocation;
			if (adminSetting != null)
				_adminLockStagingLocation = adminSetting.IsLocked;
			string stagingLocation = string.Empty;
			LocationOptionsManager.GetStagingLocation(ref stagingLocation, false, !_adminLockStagingLocation);
			StagingLocation = stagingLocation;
		}
		/// <summary>
		/// The option goes straight into the field, skipping change notification and IsModified.
		/// The location lock is kept in a local and copied to the field at the end. The location
		/// starts from the manager default.
		/// </summary>
		private void InitUnpackingLocation()
		{
			_unpackingLocationOption = LocationOptionsManager.GetUnpackingLocationOption();

			_adminLockUnpackingLocationOption = false;
			AdministratorSetting<int> adminSetting = ShareDownloadSettings.UnpackingLocationOption;
			if (adminSetting != null)
				_adminLockUnpackingLocationOption = adminSetting.IsLocked;

			bool adminLockUnpackingLocation = false;
			AdministratorSetting<string> adminSetting1 = ShareDownloadSettings.UnpackingLocation;
			if (adminSetting1 != null)
				adminLockUnpackingLocation = adminSetting1.IsLocked;
			UnpackingLocation = LocationOptionsManager.GetDefaultUnpackingLocation(!adminLockUnpackingLocation);

			// The key is opened writable under the current user's hive, since a locked location
			// may have to be written back.
			RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + Internal.Framework.FrameworkApplication.ProductID + @"\ArcGIS File Handler\Settings", true);
			object objValue = (registryKey == null) ? null : registryKey.GetValue(LocationOptionsManager.Registry_UnpackingLocation);
			// A registry value replaces the default when the location is unlocked. When it is
			// locked and the value differs from the current path, the registry is overwritten with
			// the locked path. With no key or no value, the default stays.
			if (objValue != null)
			{
				if (!adminLockUnpackingLocation)
					UnpackingLocation = Environment.ExpandEnvironmentVariables(objValue.ToString());
				else if (adminLockUnpackingLocation && _unpackingLocation != objValue.ToString())
				{
					registryKey.SetValue(LocationOptionsManager.Registry_UnpackingLocation, _unpackingLocation, RegistryValueKind.String);
				}
			}
			registryKey?.Close();
			_adminLockUnpackingLocation = adminLockUnpackingLocation;
		}
		/// <summary>
		/// Same sequence as InitUnpackingLocation, using the PPKX option, lock settings and
		/// registry value.
		/// </summary>
		private void InitUnpackingPPKXLocation()
		{
			_unpackingPPKXLocationOption = LocationOptionsManager.GetUnpackingPPKXLocationOption();

			_adminLockUnpackingPPKXLocationOption = false;
			AdministratorSetting<int> adminSetting = ShareDownloadSettings.UnpackingPPKXLocationOption;
			if (adminSetting != null)
				_adminLockUnpackingPPKXLocationOption = adminSetting.IsLocked;

			bool adminLockUnpackingPPKXLocation = false;
			AdministratorSetting<string> adminSetting1 = ShareDownloadSettings.UnpackingPPKXLocation;
			if (adminSetting1 != null)
				adminLockUnpackingPPKXLocation = adminSetting1.IsLocked;
			UnpackingPPKXLocation = LocationOptionsManager.GetDefaultUnpackingPPKXLocation(!adminLockUnpackingPPKXLocation);

			RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + Internal.Framework.FrameworkApplication.ProductID + @"\ArcGIS File Handler\Settings", true);
			object objValue = (registryKey == null) ? null : registryKey.GetValue(LocationOptionsManager.Registry_UnpackingPPKXLocation);
			if (objValue != null)
			{
				if (!adminLockUnpackingPPKXLocation)
					UnpackingPPKXLocation = Environment.ExpandEnvironmentVariables(objValue.ToString());
				else if (adminLockUnpackingPPKXLocation && _unpackingPPKXLocation != objValue.ToString())
				{
					registryKey.SetValue(LocationOptionsManager.Registry_UnpackingPPKXLocation, _unpackingPPKXLocation, RegistryValueKind.String);
				}
			}
			registryKey?.Close();
			_adminLockUnpackingPPKXLocation = adminLockUnpackingPPKXLocation;
		}
		/// <summary>
		/// Same sequence as InitUnpackingLocation, except an unlocked registry value is assigned as
		/// stored, without expanding environment variables.
		/// </summary>
		private void InitOfflineMapLocation()
		{
			_offlineMapsLocationOption = LocationOptionsManager.GetOfflineMapsLocationOption();

			_adminLockOfflineMapsLocationOption = false;
			AdministratorSetting<int> adminSetting = ShareDownloadSettings.OfflineMapsDownloadLocationOption;
			if (adminSetting != null)
				_adminLockOfflineMapsLocationOption = adminSetting.IsLocked;

			bool adminLockOfflineMapsLocation = false;
			AdministratorSetting<string> adminSetting1 = ShareDownloadSettings.OfflineMapsDownloadLocation;
			if (adminSetting1 != null)
				adminLockOfflineMapsLocation = adminSetting1.IsLocked;
			OfflineMapsLocation = LocationOptionsManager.GetDefaultOfflineMapsDownloadLocation(!adminLockOfflineMapsLocation);

			RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(@"Software\ESRI\" + Internal.Framework.FrameworkApplication.ProductID + @"\ArcGIS File Handler\Settings", true);
			object objValue = (registryKey == null) ? null : registryKey.GetValue(LocationOptionsManager.Registry_OfflineMapsLocation);
			if (objValue != null)
			{
				if (!adminLockOfflineMapsLocation)
					OfflineMapsLocation = objValue.ToString();
				else if (adminLockOfflineMapsLocation && _offlineMapsLocation != objValue.ToString())
				{
					registryKey.SetValue(LocationOptionsManager.Registry_OfflineMapsLocation, _offlineMapsLocation, RegistryValueKind.String);
				}
			}
			registryKey?.Close();
			_adminLockOfflineMapsLocation = adminLockOfflineMapsLocation;
		}
		/// <summary>
		/// Reads the preset lock, where a missing setting means unlocked, and fetches the stored
		/// location through the ref argument. Assigning PresetPath validates it, and a valid path
		/// is also committed to the layout settings.
		/// </summary>
		private void InitPresetsLocation()
		{
			_adminLockPresetsLocation = false;
			AdministratorSetting<string> adminSetting = ShareDownloadSettings.PresetsLocation;
			if (adminSetting != null)
				_adminLockPresetsLocation = adminSetting.IsLocked;
			string presetsLocation = string.Empty;
			LocationOptionsManager.GetPresetLocation(ref presetsLocation, false, !_adminLockPresetsLocation);
			PresetPath = presetsLocation;
		}

	#endregion

	}

}
