/*
 * Backs the dialog that lists a web map's preplanned offline map areas and downloads and opens one
 * of them. Initialize supplies the map item and the area list. Setting SelectedItem recomputes the
 * display strings, the thumbnail flag and the download flag. The download command hides the
 * dialog, picks a unique folder, obtains any basemap the area needs, asks the esri_mapping module
 * to download the area, then opens it in the current project. The shared _progressor field points
 * at whichever progress dialog is active, so OnUpdateProgressor can report progress into it.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Catalog.Dialogs.PreplannedMapAreas
{
	internal class PreplannedMapAreaViewModel : ViewModelBase
	{
		private Core.Item _mapItem;
		private string _tempPath;
		/// <summary>
		/// Progressor of the active download or open progress dialog. It is null when none is
		/// running, and in that case OnUpdateProgressor does nothing.
		/// </summary>
		public Progressor _progressor;
		private ObservableCollection<MapAreaInfo> _mapAreaInfos;
		private string _dialogTitle;
		private bool _isInfoSectionVisible;
		private MapAreaInfo _selectedItem;
		private bool _canRefresh;
		private bool _isSelectedItemDownloadable;
		private string _createdDateTime;
		private string _modifiedDateTime;
		private bool _isThumbnailAvailable;
		private string _updateMode;
		private string _packagingStatus;

		#region Dialog Buttons

		public ICommand DownloadAndOpenMapAreaCmd
		{
			get
			{
				// Each read of a command property builds a new RelayCommand. This command always
				// reports it can execute, so DownloadAndOpenSelectedMapArea checks the selection
				// itself.
				return new RelayCommand(
					async () =>
					{
						await DownloadAndOpenSelectedMapArea();
					},
					() => true, false, false);
			}
		}

		public ICommand ShowHelpCmd
		{
			get
			{
				return new RelayCommand(
				() =>
				{
					FrameworkApplication.ShowHelpTopic("120001437");
				}, true);
			}
		}

		public ICommand CloseDialogWindowCmd
		{
			get
			{
				return new RelayCommand(
					() =>
					{
						CloseDialog();
					},
					() => true, false, false);
			}
		}

		public ICommand RefreshMapAreasInfoCmd
		{
			get
			{
				return new RelayCommand(
					() =>
					{
						RefreshMapAreasInfo();
					},
					() => true, false, false);
			}
		}

		#endregion Dialog Buttons

		#region Constructors

		public PreplannedMapAreaViewModel()
		{
		}

		/// <summary>
		/// Sets the state the rest of the class relies on: the list shown and the map item whose
		/// Url refresh fetches from. A null item only drops the title suffix.
		/// </summary>
		public void Initialize(Core.Item mapItem, ObservableCollection<MapAreaInfo> mapAreaInfos)
		{
			MapAreaInfos = mapAreaInfos;

			IsInfoSectionVisible = false;
			CanRefresh = true;

			_mapItem = mapItem;
			if (_mapItem != null)
			{
				DialogTitle = Resources.ViewOfflineMapAreasDialogTitle + ": " + _mapItem.Title;
			}
			else
			{
				DialogTitle = Resources.ViewOfflineMapAreasDialogTitle;
			}
		}

		#endregion Constructors

		public ObservableCollection<MapAreaInfo> MapAreaInfos
		{
			get
			{
				return _mapAreaInfos;
			}
			set
			{
				SetProperty(ref _mapAreaInfos, value, () => MapAreaInfos);
			}
		}

		public string DialogTitle
		{
			get
			{
				return _dialogTitle;
			}
			set
			{
				SetProperty(ref _dialogTitle, value, () => DialogTitle);
			}
		}

		public bool IsInfoSectionVisible
		{
			get
			{
				return _isInfoSectionVisible;
			}
			set
			{
				SetProperty(ref _isInfoSectionVisible, value, () => IsInfoSectionVisible);
			}
		}

		public MapAreaInfo SelectedItem
		{
			get
			{
				return _selectedItem;
			}
			set
			{
				SetProperty(ref _selectedItem, value, () => SelectedItem);

				// The change notification goes out first, then every derived property is
				// recomputed from the new selection. A null selection hides the info section,
				// clears the status and mode text and the download and thumbnail flags, while the
				// date strings keep their previous values.
				if (SelectedItem == null)
				{
					IsInfoSectionVisible = false;
				}
				else
				{
					IsInfoSectionVisible = true;
				}

				UpdatePackagingStatusString();
				UpdateUpdateModeString();
				UpdateTimeStrings();
				UpdateDownloadButtonState();
				// A thumbnail counts as available only when ThumbnailImageLocalPath is non-empty;
				// whether the file exists is not checked.
				IsThumbnailAvailable = SelectedItem != null && SelectedItem.ThumbnailImageLocalPath.Length > 0;
			}
		}

		public bool CanRefresh
		{
			get
			{
				return _canRefresh;
			}
			set
			{
				SetProperty(ref _canRefresh, value, () => CanRefresh);
			}
		}

		public bool IsSelectedItemDownloadable
		{
			get
			{
				// Reports false with no selection, regardless of the stored value.
				if (SelectedItem == null)
				{
					return false;
				}
				return _isSelectedItemDownloadable;
			}
			set
			{
				SetProperty(ref _isSelectedItemDownloadable, value, () => IsSelectedItemDownloadable);
			}
		}

		public string CreatedDateTime
		{
			get
			{
				return _createdDateTime;
			}
			set
			{
				SetProperty(ref _createdDateTime, value, () => CreatedDateTime);
			}
		}

		public string ModifiedDateTime
		{
			get
			{
				return _modifiedDateTime;
			}
			set
			{
				SetProperty(ref _modifiedDateTime, value, () => ModifiedDateTime);
			}
		}

		public bool IsThumbnailAvailable
		{
			get
			{
				if (SelectedItem == null)
				{
					return false;
				}
				return _isThumbnailAvailable;
			}
			set
			{
				SetProperty(ref _isThumbnailAvailable, value, () => IsThumbnailAvailable);
			}
		}

		public string UpdateMode
		{
			get
			{
				return _updateMode;
			}
			set
			{
				SetProperty(ref _updateMode, value, () => UpdateMode);
			}
		}

		public string PackagingStatus
		{
			get
			{
				return _packagingStatus;
			}
			set
			{
				SetProperty(ref _packagingStatus, value, () => PackagingStatus);
			}
		}

		#region Private functions

		/// <summary>
		/// Finds the open WPF window whose DataContext is this view model. It returns null before
		/// the dialog is shown or after it closes, which turns the show, hide, activate and close
		/// helpers into no-ops.
		/// </summary>
		private Window CurrentWindow()
		{
			foreach (Window window in Application.Current.Windows)
			{
				if (window.DataContext == this)
				{
					return window;
				}
			}

			return null;
		}

		private void ShowDialog()
		{
			if (CurrentWindow() != null)
			{
				CurrentWindow().Show();
			}
		}

		private void ActivateDialogWindow()
		{
			if (CurrentWindow() != null)
			{
				ShowDialog();
				CurrentWindow().Activate();
			}
		}

		private void CloseDialog()
		{
			if (CurrentWindow() != null)
			{
				CurrentWindow().Close();
			}
		}

		private void HideDialog()
		{
			if (CurrentWindow() != null)
			{
				CurrentWindow().Hide();
			}
		}

		/// <summary>
		/// Parses the string as an Int64, converts it with Util.UnixTimeToDateTime, and formats it
		/// with "G" (the culture's general date and long time). Any parse or conversion failure,
		/// including null, returns an empty string.
		/// </summary>
		private static string GetFormatedDateTimeString(string dateTimeStrInMs)
		{
			string dateTimeStr;
			try
			{
				dateTimeStr = Util.UnixTimeToDateTime(Int64.Parse(dateTimeStrInMs)).ToString("G");
			}
			catch
			{
				return "";
			}

			return dateTimeStr;
		}

		private void UpdateUpdateModeString()
		{
			if (SelectedItem == null)
			{
				UpdateMode = string.Empty;
				return;
			}

			// Maps sync option codes to localized text with case-sensitive Equals. An unrecognized
			// code leaves UpdateMode empty.
			if (SelectedItem.UpdateMode.Equals("mapAreasSyncOptionDownloadScheduledUpdates"))
			{
				UpdateMode = Resources.ViewOfflineMapAreasSyncOption_ScheduledUpdates;
			}
			else if (SelectedItem.UpdateMode.Equals("mapAreasSyncOptionSyncWithFS"))
			{
				UpdateMode = Resources.ViewOfflineMapAreasSyncOption_SyncWithFS;
			}
			else if (SelectedItem.UpdateMode.Equals("mapAreasSyncOptionNoUpdates"))
			{
				UpdateMode = Resources.ViewOfflineMapAreasSyncOption_NoUpdates;
			}
			else if (SelectedItem.UpdateMode.Equals("mapAreasSyncOptionUnknown"))
			{
				UpdateMode = Resources.ViewOfflineMapAreasSyncOption_Unknown;
			}
			else
			{
				UpdateMode = string.Empty;
			}
		}

		private void UpdatePackagingStatusString()
		{
			if (SelectedItem == null)
			{
				PackagingStatus = string.Empty;
				return;
			}

			// Same mapping for packaging status codes; unrecognized codes display as an empty
			// string.
			if (SelectedItem.PackagingStatus.Equals("mapAreasPackagingStatusCompleted"))
			{
				PackagingStatus = Resources.ViewOfflineMapAreasPackagingStatus_Completed;
			}
			else if (SelectedItem.PackagingStatus.Equals("mapAreasPackagingStatusProcessing"))
			{
				PackagingStatus = Resources.ViewOfflineMapAreasPackagingStatus_Processing;
			}
			else if (SelectedItem.PackagingStatus.Equals("mapAreasPackagingStatusFailed"))
			{
				PackagingStatus = Resources.ViewOfflineMapAreasPackagingStatus_Failed;
			}
			else if (SelectedItem.PackagingStatus.Equals("mapAreasPackagingStatusUnknown"))
			{
				PackagingStatus = Resources.ViewOfflineMapAreasPackagingStatus_Unknown;
			}
			else
			{
				PackagingStatus = string.Empty;
			}
		}

		private void UpdateTimeStrings()
		{
			UpdateCreatedDateTimeString();
			UpdateUpdatedDateTimeString();
		}

		private void UpdateCreatedDateTimeString()
		{
			// With no selection the previous date string is kept; the info section is hidden in
			// that case.
			if (SelectedItem == null)
			{
				return;
			}

			CreatedDateTime = GetFormatedDateTimeString(SelectedItem.ItemCreatedDate);
		}

		private void UpdateUpdatedDateTimeString()
		{
			if (SelectedItem == null)
			{
				return;
			}

			ModifiedDateTime = GetFormatedDateTimeString(SelectedItem.ItemModifiedDate);
		}

		private void UpdateDownloadButtonState()
		{
			bool canEnable = true;

			if (SelectedItem == null)
			{
				canEnable = false;
			}
			else if (SelectedItem.PackagingStatus != "mapAreasPackagingStatusCompleted")
			{
				canEnable = false;
			}

			IsSelectedItemDownloadable = canEnable;
		}

		/// <summary>
		/// Runs as async void from the refresh command, so failures are caught here rather than by
		/// a caller. Refresh and download are disabled while the new list is fetched from
		/// _mapItem.Url, and refresh is re-enabled in finally.
		/// </summary>
		private async void RefreshMapAreasInfo()
		{
			try
			{
				CanRefresh = false;
				IsSelectedItemDownloadable = false;
				using var progDlg = new ProgressDialog(Resources.ViewOfflineMapAreasDialogRefreshText, false);
				using var progSrc = new ProgressorSource(progDlg);
				progDlg.Show();

				// The title is captured before MapAreaInfos is replaced, then used to reselect the
				// matching entry in the new list. With duplicate titles the last match wins. If
				// none matches, the old object stays selected while download remains disabled.
				string selectedItemTitle = SelectedItem != null ? SelectedItem.Title : string.Empty;
				MapAreaInfos = await PreplannedMapAreasUtils.GetPreplannedMapAreaInfosAsync(_mapItem.Url);

				if (!string.IsNullOrEmpty(selectedItemTitle))
				{
					foreach (MapAreaInfo item in MapAreaInfos)
					{
						if (item.Title.Equals(selectedItemTitle))
						{
							SelectedItem = item;
						}
					}
				}
			}
			catch (Exception ex)
			{
				DialogManager.ShowMessageBox(ex.Message, Resources.ViewOfflineMapAreasViewModelRefreshingMapAreas_ProgDialog_err, MessageBoxButton.OK, MessageBoxImage.Error);
				// On failure the selection is cleared, which hides the info section and resets the
				// derived fields.
				SelectedItem = null;
			}
			finally
			{
				CanRefresh = true;
			}
		}

		private async Task DownloadAndOpenSelectedMapArea()
		{
			// This guard repeats the download flag check because the command itself always allows
			// execution.
			if (SelectedItem == null || IsSelectedItemDownloadable == false)
			{
				return;
			}

			string currentProjectHomeFolder = Project.Current.HomeFolderPath;
			string offlineMapsBaseLocation = currentProjectHomeFolder;

			// offlineMapsBaseLocation starts at the project home folder and may be replaced
			// through ref, possibly after asking the user. A false result means the user canceled.
			var result = LocationOptionsManager.GetOfflineMapsLocation(ref offlineMapsBaseLocation, allowAskLocation: true);
			if (result == false)
			{
				return; // User canceled
			}
			if (string.IsNullOrEmpty(offlineMapsBaseLocation))
			{
				return;
			}

			string mmpkDownloadPath;
			// A new GUID subfolder keeps each download separate. For example, a home folder
			// C:\Proj yields C:\Proj\MapAreas\<guid>, while a chosen D:\Offline yields
			// D:\Offline\<guid>. The area itself lands in a MapArea subfolder below that.
			string folderUniqueId = System.Guid.NewGuid().ToString();
			if (offlineMapsBaseLocation.Equals(currentProjectHomeFolder))
			{
				// Use a MapAreas folder in the project's home folder as downloaded location
				mmpkDownloadPath = Path.Combine(offlineMapsBaseLocation, "MapAreas", folderUniqueId);
			}
			else
			{
				// Use user selected folder as downloaded location
				mmpkDownloadPath = Path.Combine(offlineMapsBaseLocation, folderUniqueId);
			}

			bool isDownloadCompleted = false;
			try
			{
				// The dialog is hidden during download and open. The finally block closes it after
				// a completed download, even if opening then fails, and shows it again in every
				// other case.
				HideDialog();

				(isDownloadCompleted, string downloadedMapPath) = await DownloadMapAreaAsync(mmpkDownloadPath);
				if (isDownloadCompleted)
				{
					await OpenMapAreaAsync(downloadedMapPath);
				}
			}
			catch (Exception ex)
			{
				PreplannedMapAreasUtils.ShowErrorMessageBox(Resources.ViewOfflineMapAreasDialogModelViewDownloadErrorMessageBox_title, ex.Message);
			}
			finally
			{
				if (isDownloadCompleted)
				{
					CloseDialog();
				}
				else
				{
					ShowDialog();
				}

				// Clears the shared progressor in every outcome, so progress callbacks arriving
				// after an exception are ignored.
				_progressor = null;
			}
		}

		private async Task<(bool isDownloadCompleted, string downloadedMapPath)> DownloadMapAreaAsync (string mmpkDownloadPath)
		{
			// The mapping module is reached through FindModule and cast to
			// IPreplannedMapAreasHelper; it performs the actual download.
			IPreplannedMapAreasHelper _mappingInfo = FrameworkApplication.FindModule("esri_mapping") as IPreplannedMapAreasHelper;
			using var progDlg = new ProgressDialog(Resources.ViewOfflineMapAreasViewModelDownloadingMapAreas_ProgDialog_msg, "", 100, false);
			using var progSrcCancelable = new CancelableProgressorSource(progDlg);
			_progressor = progSrcCancelable.Progressor;
			// The progress bar runs up to 100 and starts at 1. The same progressor is passed to
			// DownloadPreplannedMapAreaAsync below.
			_progressor.Max = 100;
			_progressor.Value = 1;
			progDlg.Show();

			string finalDownloadPath = Path.Combine(mmpkDownloadPath, "MapArea");
			string baseMapFilePath = string.Empty;

			// Try to locate the basemap file on the client machine
			if (SelectedItem.BaseMapFileName.Length > 0)
			{
				// A basemap name with a file extension is treated as a file on this machine that
				// the user must locate. A name without one is passed to ItemFactory as a portal
				// item and downloaded.
				if (Path.HasExtension(SelectedItem.BaseMapFileName))
				{
					// Prompt the user to locate the file on disk
					DialogManager.ShowMessageBox(
						string.Format(Resources.ViewOfflineMapAreasLocateBasemap_Msg1, SelectedItem.BaseMapFileName),
						Resources.ViewOfflineMapAreasLocateBasemap_Title,
						MessageBoxButton.OK, MessageBoxImage.Information);

					// Prepare the browse environment
					BrowseEnvironment env = new BrowseEnvironment("esri_browseDialogFilters_files_all")
					{
						Title = string.Format(Resources.ViewOfflineMapAreasLocateBasemapPrompt, SelectedItem.BaseMapFileName),
						SelectedText = SelectedItem.BaseMapFileName
					};

					// Show the dialog window
					bool? result = BrowseDialog.ShowDialog(env);

					// User canceled
					if (!result.HasValue || !result.Value)
					{
						// Exceptions thrown here propagate to DownloadAndOpenSelectedMapArea,
						// which shows the message and reopens the dialog.
						throw new Exception(Resources.ViewOfflineMapAreasBasemapLocationPrompt_Cancel);
					}

					// Check that the user selected something and try to verify their input
					Item selectedItem = env.SelectedItems.FirstOrDefault();
					if (selectedItem == null || selectedItem.IsInvalid)
					{
						baseMapFilePath = string.Empty;
						throw new Exception(String.Format(Resources.ViewOfflineMapAreasLocateBasemap_FileMismatch, SelectedItem.BaseMapFileName));
					}

					// The chosen file's name must equal the expected basemap file name exactly,
					// case included, or the download stops.
					if (!Path.GetFileName(selectedItem.Path).Equals(SelectedItem.BaseMapFileName))
					{
						throw new Exception(String.Format(Resources.ViewOfflineMapAreasLocateBasemap_FileMismatch, SelectedItem.BaseMapFileName));
					}

					baseMapFilePath = selectedItem.Path;
				}
				else
				{
					// Download the basemap from the webmap item resources before proceeding
					string baseMapDownloadPath = Path.Combine(mmpkDownloadPath, "Resources");
					PreplannedMapAreasUtils.CreateFolderIfNotExists(baseMapDownloadPath);

					// Item creation and data download run on the QueuedTask thread. The basemap is
					// saved as Resources/<item name> inside the download folder.
					await QueuedTask.Run(async () =>
					{
						PortalItem basemapItem = (PortalItem)ItemFactory.Instance.Create(SelectedItem.BaseMapFileName, ItemFactory.ItemType.PortalItem);
						baseMapFilePath = Path.Combine(baseMapDownloadPath, basemapItem.Name);
						await basemapItem.GetItemDataAsync(baseMapFilePath);
					});
				}
			}

			PreplannedMapAreasUtils.CreateFolderIfNotExists(finalDownloadPath);
			// Passes the located or downloaded basemap path, which is empty when the area names
			// none. Returns the module's success flag together with the MapArea folder path.
			bool isPreplannedLayerDownloaded = await _mappingInfo.DownloadPreplannedMapAreaAsync(SelectedItem.OnlineMapUrl,
				SelectedItem.ItemId, finalDownloadPath, baseMapFilePath, _progressor);

			_progressor = null;

			// Return download result values
			return (isPreplannedLayerDownloaded, finalDownloadPath);
		}

		private async Task OpenMapAreaAsync(string path)
		{
			// Reads the current project's ID on entry, then hands it and the downloaded folder to
			// the mapping module to open the area.
			int projectId = Project.Current.GetID();
			IPreplannedMapAreasHelper _mappingInfo = FrameworkApplication.FindModule("esri_mapping") as IPreplannedMapAreasHelper;
			using var progDlg = new ProgressDialog(Resources.ViewOfflineMapAreasDialogModelViewOpenMapAreas_ProgDialog_msg, false);
			using var progSrc = new ProgressorSource(progDlg);
			_progressor = progSrc.Progressor;
			progDlg.Show();

			await _mappingInfo.OpenPreplannedMapAreaAsync(projectId, path);

			_progressor = null;
		}

		/// <summary>
		/// Public callback for progress updates. It is skipped entirely in test mode; otherwise
		/// Invoke runs the update synchronously on the UI dispatcher.
		/// </summary>
		public void OnUpdateProgressor(string message, int value)
		{
			if (FrameworkApplication.TestMode)
			{
				return;
			}

			Application.Current.Dispatcher.Invoke(() =>
			{
				if (_progressor != null)
				{
					_progressor.Message = message;
					// A negative value updates only the message. For example, ("Packaging", -1)
					// keeps the bar where it is, while ("Packaging", 40) moves it to 40.
					if (value > -1)
					{
						_progressor.Value = (uint)value;
					}
				}
			});
		}

		#endregion Private functions
	}
}
