/*
 * Backs the dialog that collects the name, summary, tags, sharing choices and portal folder for a
 * new enterprise project. InitializeAsync must run first: it locates the sharing pane and module,
 * assigns _sharingUtilities, opens a sharing session and fills PortalFolders through
 * GetPortalFolders. The editable folder combo box then drives PortalFolderDisplayName, which maps
 * onto Folder, while FolderNameChangedCmd and FolderNameSelectionChangedCmd keep the typed text,
 * the selected index and the highlighted entries in step. CreateProjectCommand checks the portal
 * for an existing item of the same name and sets DialogResult to true only when none exists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core
{
	internal class EnterpriseProjectInfoViewModel : ViewModelBase
	{
		/// <summary>
		/// Stays null until CreateProjectCommandExecute finds no existing project of this name and
		/// sets it to true.
		/// </summary>
		private bool? _dialogResult;
		private string _projectName;
		private string _summary;
		/// <summary>
		/// The portal folder path for the new project; empty means the user's root folder.
		/// </summary>
		private string _folder = string.Empty;
		private string _initialLocation;
		private bool _shareWithEveryone;
		private bool _shareWithMyOrganization;
		private string _invalidFolderNameMessage = string.Empty;
		private Visibility _validFolderName = Visibility.Collapsed;
		private ObservableCollection<Internal.Framework.Controls.AutoCompleteComboBox.FolderItem> _portalFolders;
		private string _portalFolderDisplayName = string.Empty;
		/// <summary>
		/// Index into PortalFolders; -1 means the text is typed rather than chosen, and 0 is always
		/// the root entry built by GetPortalFolders.
		/// </summary>
		private int  _portalFolderSelectedIndex = -1;
		private bool _portalFolderIsDropDownOpen;
		private RelayCommand _folderNameChangedCmd;
		private RelayCommand _folderNameSelectionChangedCmd;
		private ObservableCollection<string> _newTags = new ObservableCollection<string>();
		private Visibility _showTagsExceedLimit = Visibility.Collapsed;
		private RelayCommand _createProjectCommand;
		private RelayCommand _browseProjectLocationCommand;
		private RelayCommand _browseOfflineProjectLocationCommand;
		private List<PanelHeader> _primaryMenuList = new List<PanelHeader>();

		/// <summary>
		/// These three are assigned by InitializeAsync; members that use them need it to have run
		/// first.
		/// </summary>
		private ISharingPaneViewModel _sharingPaneVM;
		private ISharingModule _sharingModule;
		private ISharingUtilities _sharingUtilities;
		private ProjectOptionsViewModel _projectOptionsVM;
		private string _initialOfflineLocation = string.Empty;
		private string _organizationName = string.Empty;

		public EnterpriseProjectInfoViewModel(string projectName, string initialLocation)
		{
			ProjectName = projectName;
			_initialLocation = initialLocation;

			// autoDisableWhenExecuting disables the button while the async existence check in
			// CreateProjectCommandExecute is running.
			_createProjectCommand = new RelayCommand(() => CreateProjectCommandExecute(),
				() => CreateProjectCommandCanExecute(), updateOnCanExecuteChanged: true, autoDisableWhenExecuting: true);

			_browseProjectLocationCommand = new RelayCommand(() => BrowseProjectLocationCommandExecute(), true);

			_browseOfflineProjectLocationCommand = new RelayCommand(() => BrowseOfflineProjectLocationCommandExecute(), true);

			_newTags.CollectionChanged += NewTags_CollectionChanged;

			PrimaryMenuList.Add(new PanelHeader() { Text = Resources.CreateANewProjectDlg_General, ID = @"General" });
			PrimaryMenuList.Add(new PanelHeader() { Text = Resources.CreateANewProjectDlg_Configuration, ID = @"Configuration" });

			// Default offline folder is Documents\ArcGIS\OfflineProjects\<projectName>, so a
			// project named Parcels gets ...\Documents\ArcGIS\OfflineProjects\Parcels.
			_initialOfflineLocation = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
						@"ArcGIS", @"OfflineProjects", projectName);

			_projectOptionsVM = new ProjectOptionsViewModel(ProjectName, _initialOfflineLocation);
		}

		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}
		public string ProjectName
		{
			get	{ return _projectName; }
			set { SetProperty(ref _projectName, value, () => ProjectName);	}
		}
		public string Summary
		{
			get	{ return _summary; }
			set { SetProperty(ref _summary, value, () => Summary);	}
		}

		public bool ShareWithEveryone
		{
			get	{ return _shareWithEveryone; }
			set { SetProperty(ref _shareWithEveryone, value, () => ShareWithEveryone);	}
		}

		public bool ShareWithMyOrganization
		{
			get	{ return _shareWithMyOrganization; }
			set { SetProperty(ref _shareWithMyOrganization, value, () => ShareWithMyOrganization);	}
		}

		public ICommand CreateProjectCommand
		{
			get {return _createProjectCommand; }
		}

		public ICommand BrowseProjectLocationCommand
		{
			get { return _browseProjectLocationCommand; }
		}

		public RelayCommand BrowseOfflineProjectLocationCommand
		{
			get { return _browseOfflineProjectLocationCommand; }
		}
		public ISharingPaneViewModel SharingPaneVM
		{
			get { return _sharingPaneVM; }
			set { SetProperty(ref _sharingPaneVM, value, () => SharingPaneVM); }
		}

		public string Folder
		{
			get
			{
				return _folder;
			}
			// Each change is validated at once: an invalid name fills InvalidFolderNameMessage
			// with the offending characters and sets ValidFolderName to Visible, despite its name,
			// so the error text shows.
			set
			{
				if (value != _folder)
				{
					SetProperty(ref _folder, value, () => Folder);
					if (!_sharingUtilities.IsValidFileName(value, false, false, true, false, false, false))
					{
						InvalidFolderNameMessage = string.Format(Resources.EnterpriseProjectInfoView_InvalidServiceFolderFormat,
							_sharingUtilities.GetInvalidCharsInName(value, false, false, false, false));
						ValidFolderName = Visibility.Visible;
					}
					else
						ValidFolderName = Visibility.Collapsed;
				}
			}
		}

		public ObservableCollection<Internal.Framework.Controls.AutoCompleteComboBox.FolderItem> PortalFolders
		{
			get { return _portalFolders; }
			set { SetProperty(ref _portalFolders, value, () => PortalFolders); }
		}

		public bool PortalFoldersLoaded { get; set; }

		public string InvalidFolderNameMessage
		{
			get { return _invalidFolderNameMessage; }
			set { SetProperty(ref _invalidFolderNameMessage, value, () => InvalidFolderNameMessage); }
		}

		public Visibility ValidFolderName
		{
			get { return _validFolderName; }
			set { SetProperty(ref _validFolderName, value, () => ValidFolderName); }
		}

		public string PortalFolderDisplayName
		{
			get { return _portalFolderDisplayName; }
			// When a non-root entry is selected and the new text differs from its name, the entry
			// is deselected, the index drops to -1 and the setter calls itself; with the index now
			// -1 that second call takes the else branch. The root entry's display name maps to an
			// empty Folder, any other text becomes Folder unchanged.
			set
			{
				if (PortalFolderSelectedIndex > 0 && PortalFolders != null && PortalFolders.Count() > 0 && !PortalFolders[PortalFolderSelectedIndex].DisplayName.Equals(value))
				{
					PortalFolders[PortalFolderSelectedIndex].IsSelected = false;
					PortalFolderSelectedIndex = -1;
					PortalFolderDisplayName = value;
				}
				else
				{
					SetProperty(ref _portalFolderDisplayName, value, () => PortalFolderDisplayName);

					if (GetPortalRootFolderName().Equals(value))
						Folder = string.Empty;
					else
						Folder = value;

					// Keeps the root entry highlighted whenever Folder is blank, and unhighlights
					// it for typed text that picked no entry.
					if (PortalFolders != null && PortalFolders.Count() > 0)
					{
						if (string.IsNullOrWhiteSpace(Folder))
						{
							PortalFolders[0].IsSelected = true;
						}
						else if (PortalFolderSelectedIndex == -1)
						{
							PortalFolders[0].IsSelected = false;
						}
					}
				}
			}
		}

		public int PortalFolderSelectedIndex
		{
			get { return _portalFolderSelectedIndex; }
			set { SetProperty(ref _portalFolderSelectedIndex, value, () => PortalFolderSelectedIndex); }
		}

		public bool PortalFolderIsDropDownOpen
		{
			get { return _portalFolderIsDropDownOpen; }
			set { SetProperty(ref _portalFolderIsDropDownOpen, value, () => PortalFolderIsDropDownOpen); }
		}

		/// <summary>
		/// True only while this class assigns PortalFolderDisplayName itself, around each
		/// programmatic assignment.
		/// </summary>
		public bool SettingNewFolderPortalFolderDisplayName { get; private set; }
		public bool SettingNewFolderServerFolderDisplayName { get; private set; }

		public ICommand FolderNameChangedCmd
		{
			get
			{
				if (_folderNameChangedCmd == null)
				{
					_folderNameChangedCmd = new RelayCommand(
						() => UpdateOnFolderNameChanged(), updateOnCanExecuteChanged: true);
				}
				return _folderNameChangedCmd;
			}
		}

		public ObservableCollection<string> NewTags
		{
			get
			{
				if (_newTags == null)
					_newTags = new ObservableCollection<string>();

				return _newTags;
			}
			set
			{
				SetProperty(ref _newTags, value, () => NewTags);
				ShowTagsExceedLimit = (TagsExceedLimit) ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		public Visibility ShowTagsExceedLimit
		{
			get { return _showTagsExceedLimit; }
			set { SetProperty(ref _showTagsExceedLimit, value, () => ShowTagsExceedLimit); }
		}

		/// <summary>
		/// More than 128 tags shows the warning and disables CreateProjectCommand.
		/// </summary>
		public bool TagsExceedLimit
		{
			get { return NewTags.Count > 128; }
		}

		public ICommand FolderNameSelectionChangedCmd
		{
			get
			{
				if (_folderNameSelectionChangedCmd == null)
				{
					// The command parameter is the FolderItem the combo box reports as chosen.
					_folderNameSelectionChangedCmd = new RelayCommand(
						async p => await CheckFolderExistsOnPortal(p), () => true, updateOnCanExecuteChanged: true, autoDisableWhenExecuting: true);
				}
				return _folderNameSelectionChangedCmd;
			}
		}

		public List<PanelHeader> PrimaryMenuList
		{
			get { return _primaryMenuList; }
		}

		public ProjectOptionsViewModel ProjectOptionsVM
		{
			get
			{
				return _projectOptionsVM;
			}
		}

		public string InitialOfflineLocation
		{
			get { return _initialOfflineLocation; }
			set { SetProperty(ref _initialOfflineLocation, value, @"InitialOfflineLocation"); }
		}

		public string OrganizationName
		{
			get { return _organizationName; }
			set { SetProperty(ref _organizationName, value, @"OrganizationName"); }
		}

		/// <summary>
		/// Order matters: the sharing session and the pane's privileges and groups are updated
		/// before GetPortalFolders, which returns early unless the pane reports a signed-in user.
		/// Any exception ends initialization silently, leaving later steps undone.
		/// </summary>
		internal async Task InitializeAsync()
		{
			try
			{
				// find the sharing pane viewmodel and other sharing objects
				SharingPaneVM = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as ISharingPaneViewModel;
				_sharingModule = FrameworkApplication.FindModule(@"esri_sharing") as ISharingModule;
				_sharingUtilities = _sharingModule.GetSharingUtilities();
				OrganizationName = PortalManager.Current.ActivePortalItem.SignedOnOrganizationName;

				await _sharingModule.CreateSharingSessionAsync(true);
				await SharingPaneVM.UpdatePrivilegeAsync();
				await SharingPaneVM.UpdateGroupItemsAsync();

				await GetPortalFolders();

				Internal.Framework.Controls.AutoCompleteComboBox.FolderItem folderItem = null;
				int itemIndex = -1;
				// Single throws when no entry or more than one matches _initialLocation; either
				// way folderItem stays null and nothing is preselected.
				try
				{
					folderItem = PortalFolders.Single(f => f.DisplayName == _initialLocation);
					itemIndex = PortalFolders.IndexOf(folderItem);
				}
				catch { /* ignore */ }

				if (folderItem != null)
				{
					// The index is set before PortalFolderDisplayName so the setter finds a
					// matching selected entry and keeps it instead of clearing it.
					PortalFolderSelectedIndex = itemIndex;
					folderItem.IsSelected = true;
					SettingNewFolderPortalFolderDisplayName = true;
					PortalFolderDisplayName = _initialLocation;
					SettingNewFolderPortalFolderDisplayName = false;
				}
			}
			catch (Exception)
			{
			}
		}

		public void ResetSharingSession()
		{
			_sharingModule.SetCachedSharingSessionToActive();
		}

		/// <summary>
		/// async void because it runs from a RelayCommand; a match for ProjectName in Folder shows
		/// an error and leaves DialogResult unchanged so the dialog stays open.
		/// </summary>
		private async void CreateProjectCommandExecute()
		{
			if (await _sharingModule.DoesServerItemExistAsync(ProjectName, "", Folder, 134217728))
			{
				DialogManager.ShowMessageBox(Resources.EntProjectNameExistsDlg_Message,
					Resources.EntProjectNameExistsDlg_Caption, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			else
			{
				DialogResult = true;
			}
		}

		/// <summary>
		/// The displayed folder name rather than Folder is validated, so the root entry's display
		/// name must also pass IsValidFileName.
		/// </summary>
		private bool CreateProjectCommandCanExecute()
		{
			bool retVal = true;
			if (TagsExceedLimit)
				retVal = false;
			else if (!_sharingUtilities.IsValidFileName(PortalFolderDisplayName, false, false, true, false, false, false))
				retVal = false;

			return retVal;
		}

		/// <summary>
		/// Subscribed in the constructor to the initial collection only, so adds and removes there
		/// refresh the warning immediately.
		/// </summary>
		private void NewTags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			ShowTagsExceedLimit = (TagsExceedLimit) ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>
		/// Limits browsing to online content and accepts only enterprise portal folders or the My
		/// Content location as selections.
		/// </summary>
		private void BrowseProjectLocationCommandExecute()
		{
			BrowseProjectFilter filter = new BrowseProjectFilter();
			filter = new BrowseProjectFilter()
			{
				Excludes = { "esri_browsePlaces_Computer" },
				Includes = { "esri_browsePlaces_Online_UserContent" }
			};
			filter.AddCanBeTypeId("portal_folder"); //Enterprise IPortalFolder
			filter.AddCanBeTypeId("esri_browsePlaces_Online_UserContent");  //Online "My Content"

			BrowseEnvironment browseEnvironment = new BrowseEnvironment(filter);
			browseEnvironment.IsSaveMode = false;
			browseEnvironment.Title = Resources.Backstage_FolderBrowserDlgDescription;
			browseEnvironment.InitialLocation = "esri_browsePlaces_Online_UserContent";
			bool? ok = BrowseDialog.ShowDialog(browseEnvironment);
			if (ok != true) return;
			// only one item can be selected in FolderBrowserDialog
			// so we pick the first and only one
			var item = browseEnvironment.SelectedItems.FirstOrDefault();
			if (item != null)
			{
				SettingNewFolderPortalFolderDisplayName = true;
				// The item title flows through PortalFolderDisplayName into Folder.
				PortalFolderDisplayName = item.Title;
				SettingNewFolderPortalFolderDisplayName = false;
			}
		}

		private void BrowseOfflineProjectLocationCommandExecute()
		{
			var browseEnvironment = new BrowseEnvironment("esri_browseDialogFilters_folders");
			browseEnvironment.Title = Resources.BrowseOfflineProjectLocationDialogTitle;
			bool? ok = BrowseDialog.ShowDialog(browseEnvironment);
			if (ok != true) return;

			// only one item can be selected in FolderBrowserDialog
			// so we pick the first and only one
			var selected = browseEnvironment.SelectedItems;
			if (selected != null)
			{
				var folder = (selected.FirstOrDefault());
				if (folder != null) InitialOfflineLocation = folder.Path;
			}
		}

		internal Task<Project> CreateEnterpriseProjectAsync(ProjectTemplate template)
		{
			return Task.FromResult<Project>(null);
		}

		/// <summary>
		/// Concatenates the signed-in user name with the root label in parentheses; the same string
		/// is the first PortalFolders entry and is recognized by PortalFolderDisplayName as meaning
		/// an empty Folder.
		/// </summary>
		internal string GetPortalRootFolderName()
		{
			return string.Concat(SharingPaneVM.SignedUserName, @" (", Resources.PortalFolderRoot, @")");
		}

		/// <summary>
		/// Rebuilds the list from scratch with the root entry at index 0, then appends each
		/// non-blank path returned by the sharing module. The backing field is replaced directly,
		/// so PropertyChanged is raised by hand on every path past the sign-in check.
		/// </summary>
		internal async Task GetPortalFolders()
		{
			// Captured before the rebuild so the earlier choice can be reapplied once the new list
			// is in place.
			string previouslySelectedFolder = PortalFolderDisplayName;

			if (SharingPaneVM.IsSignedIn == false)
				return;

			_portalFolders = new ObservableCollection<Internal.Framework.Controls.AutoCompleteComboBox.FolderItem>()
			{
				new Internal.Framework.Controls.AutoCompleteComboBox.FolderItem(GetPortalRootFolderName(), true, false, true)
			};

			string[] paths = null;
			try
			{
				int projectId = (Project.Current != null) ? Project.Current.GetID() : 0;
				paths = await _sharingModule.GetPortalFoldersAsync(projectId, Progressor.None);
			}
			catch
			{
				// On failure the list holds only the root entry; PortalFolders is still notified.
				NotifyPropertyChanged(() => PortalFolders);
				return;
			}

			if (paths != null)
			{
				foreach (string path in paths)
				{
					if (!string.IsNullOrWhiteSpace(path))
					{
						_portalFolders.Add(new Internal.Framework.Controls.AutoCompleteComboBox.FolderItem(path, false, false, false));
					}
				}
			}

			NotifyPropertyChanged(() => PortalFolders);

			// set if selected
			if (!string.IsNullOrWhiteSpace(previouslySelectedFolder))
			{
				try
				{
					var folderItem = PortalFolders.Single(f => f.DisplayName == previouslySelectedFolder);
					if (folderItem != null)
					{
						PortalFolderDisplayName = previouslySelectedFolder;
					}
				}
				catch
				{
					/* ignore */
				}
			}
		}

		/// <summary>
		/// Acts only while the drop-down is open. When the text is blank or already names an
		/// existing entry, it is replaced with a folder name not yet in the list; typed text that
		/// matches no entry is kept.
		/// </summary>
		internal void CreateNewFolderEntry(object p)
		{
			if (PortalFolderIsDropDownOpen)
			{
				SettingNewFolderPortalFolderDisplayName = false;

				bool addNew = string.IsNullOrWhiteSpace(PortalFolderDisplayName);
				if (!addNew)
				{
					foreach (var folderItem in PortalFolders)
					{
						if (folderItem.DisplayName.Equals(PortalFolderDisplayName))
						{
							addNew = true;
							break;
						}
					}
				}

				if (addNew)
				{
					SettingNewFolderPortalFolderDisplayName = true;
					PortalFolderDisplayName = GetNewPortalFolderName();
					SettingNewFolderPortalFolderDisplayName = false;
			}
			}
		}

		/// <summary>
		/// Returns Resources.NewFolder if unused, otherwise tries the numbered format with 1, 2 and
		/// so on until no entry matches ignoring case; if the plain and 1 names exist, the result
		/// uses 2. An empty or null list yields an empty string.
		/// </summary>
		private string GetNewPortalFolderName()
		{
			string newFolder = Resources.NewFolder;

			if (PortalFolders == null || PortalFolders.Count() == 0)
				return string.Empty;

			int count = 1;
			while (PortalFolders.Where(x => newFolder.Equals(x.DisplayName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault() != null)
			{
				newFolder = string.Format(Resources.EnterpriseProjectInfoView_NewFolderNumbered, count);
				count++;
			}
			return newFolder;
		}

		/// <summary>
		/// Applies only to typed text (index -1): whitespace is compacted, the text is pushed to
		/// PortalFolderDisplayName unless already equal, and an open drop-down is closed.
		/// </summary>
		public void UpdateOnFolderNameChanged()
		{
			if (String.IsNullOrEmpty(Folder))
				return;

			if (PortalFolderSelectedIndex == -1)
			{
				Folder = _sharingUtilities.CompactWhitespaces(Folder);
				if (Folder.Equals(PortalFolderDisplayName))
					return;

				PortalFolderDisplayName = Folder;

				if (PortalFolderIsDropDownOpen)
					PortalFolderIsDropDownOpen = false;
			}
		}

		/// <summary>
		/// Confirms that a chosen non-root folder still exists on the portal by fetching the folder
		/// list again. Test mode or a list holding only the root entry skips the check.
		/// </summary>
		private async Task CheckFolderExistsOnPortal(object p)
		{
			if (FrameworkApplication.TestMode || PortalFolders == null || PortalFolders.Count() <= 1)
				return;

			/* Explicitly clearing selected items since it's possible for there to be
			   multiple items with IsSelected = true. E.g. type "home", "ho", the
			   first item will have IsSelected = true. Select "home/", an additional
			   item will have IsSelected = true and you'll see both items highlighted. */
			foreach (var folderItem in PortalFolders)
			{
				folderItem.IsSelected = false;
			}

			var selectedItem = p as Internal.Framework.Controls.AutoCompleteComboBox.FolderItem;
			if (selectedItem == null)
			{
				return;
			}

			// Index 0 or blank typed text re-highlights the root entry; no portal call is made for
			// these cases.
			if (PortalFolderSelectedIndex <= 0)
			{
				if (PortalFolderSelectedIndex != -1 || string.IsNullOrWhiteSpace(PortalFolderDisplayName))
					PortalFolders[0].IsSelected = true;
				return;
			}

			string selectedPortalFolder = selectedItem.DisplayName;
			string[] paths = null;
			try
			{
				int projectId = (Project.Current != null) ? Project.Current.GetID() : 0;
				paths = await _sharingModule.GetPortalFoldersAsync(projectId, Progressor.None);
				if (paths != null)
				{
					foreach (string path in paths)
					{
						if (path.Equals(selectedPortalFolder))
							return;
					}
				}

				if (PortalFolderSelectedIndex <= 0 || string.IsNullOrWhiteSpace(PortalFolderDisplayName))
					return;

				// Yes keeps the missing folder in the list; No removes that entry and falls back
				// to the root at index 0.
				if (DialogManager.ShowMessageBox(string.Format(Resources.EnterpriseProjectInfoView_FolderDoesNotExistPortal, selectedPortalFolder),
					Resources.EnterpriseProjectInfoView_FolderDoesNotExist, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
					return;

				if (PortalFolders.ElementAtOrDefault(PortalFolderSelectedIndex) != null)
					PortalFolders.RemoveAt(PortalFolderSelectedIndex);

				PortalFolderSelectedIndex = 0;
			}
			catch
			{
				/* ignore */
			}
			finally
			{
				// Runs on every exit from the try block, including early returns, so the entry at
				// the final index is highlighted again after the loop above cleared all of them.
				if (PortalFolderSelectedIndex != -1 && PortalFolders.ElementAtOrDefault(PortalFolderSelectedIndex) != null)
					PortalFolders[PortalFolderSelectedIndex].IsSelected = true;
			}
		}
	}
}
