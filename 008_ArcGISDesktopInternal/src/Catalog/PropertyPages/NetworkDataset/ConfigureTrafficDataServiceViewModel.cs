/*
 * Backs a dialog that collects an ArcGIS Online user name, password and portal folder, then
 * creates or updates a proxy traffic item on the signed-in portal. Initialize must run first: it
 * records the portal and the create-or-update mode, and it fills PortalFolders with a root entry,
 * the user's existing folders and a generated new-folder entry. SetupTrafficDataService refuses to
 * run until IsInitialized is true. It sets IsBusy, calls CreateProxyTrafficItem or
 * UpdateProxyTrafficItem depending on IsNeedCreateNewProxyItem, and sets DialogResult to true on
 * success or shows the exception message on failure. The setters for user name, password, busy
 * state and folder name raise IsOKButtonEnabled, which is computed from those fields.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Core.Portal;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed class ConfigureTrafficDataServiceViewModel : ViewModelBase
	{
		private bool? _dialogResult;

		// arcgis online portal
		private ArcGISPortal _portal;

		private string _userName;
		private SecureString _password;

		// portal folders
		private ObservableCollection<PortalFolderViewModel> _portalFolders;
		private PortalFolderViewModel _portalFolderSelectedItem;
		private string _portalFolderDisplayName;

		private bool _isNeedCreateNewProxyItem;
		private bool _isInitialized;
		private bool _isBusy;

		private bool _showMessageLabel;
		private string _messageLabel;
		private MessageType _messageType = MessageType.None;

		private readonly RelayCommand _setupTrafficDataServiceCmd;

		/// <summary>
		/// In test mode the command is never created, so SetupTrafficDataServiceCmd returns null
		/// and the finalizer skips Disconnect.
		/// </summary>
		internal ConfigureTrafficDataServiceViewModel()
		{
			if (!FrameworkApplication.TestMode)
			{
				_setupTrafficDataServiceCmd = new RelayCommand(() => SetupTrafficDataService(), true);
			}
		}

		public async Task Initialize(ArcGISPortal portal, bool needCreateNewProxyItem)
		{
			// IsInitialized stays false while folders load, so SetupTrafficDataService returns
			// early until this finishes.
			IsInitialized = false;

			IsNeedCreateNewProxyItem = needCreateNewProxyItem;

			_portal = portal;
			IsInitialized = await QueuedTask.Run(async () =>
			{
				try
				{
					// When the portal is not signed on, IsInitialized becomes false and
					// PortalFolders keeps its previous value.
					if (!portal.IsSignedOn())
						return false;

					// get the root portal folders
					var userContent = await portal.GetUserContentAsync(portal.GetSignOnUsername(), string.Empty);

					var listFolders = new List<PortalFolderViewModel>();
					// get the user's folders.
					var rootFolder = string.Format(TrafficSettingsPropertyPageViewRes.LiveTrafficSetupRootFolderName1Arg, portal.GetSignOnUsername());
					// The root entry has a null FolderID and is not marked as new.
					listFolders.Add(new PortalFolderViewModel(rootFolder, null, null, false));

					foreach (var portalFolder in userContent.PortalFolders)
						listFolders.Add(new PortalFolderViewModel(portalFolder.Name, portalFolder.FolderID, null, false));

					// The generated new-folder entry goes last, with the alias and IsNewFolder set
					// to true.
					var newFolder = GetNewPortalFolderName(userContent.PortalFolders);
					listFolders.Add(new PortalFolderViewModel(newFolder, null, TrafficSettingsPropertyPageViewRes.LiveTrafficSetupNewFolderAlias, true));
					PortalFolders = new ObservableCollection<PortalFolderViewModel>(listFolders);
				}
				catch (Exception ex)
				{
					// Any failure while loading is logged, and the dialog remains uninitialized.
					ExceptionLogger.Log(ex);
					return false;
				}
				return true;
			});

		}

		~ConfigureTrafficDataServiceViewModel()
		{
			if (!FrameworkApplication.TestMode)
			{
				_setupTrafficDataServiceCmd.Disconnect();
			}
		}

		public MessageType MessageType
		{
			get { return _messageType; }
			private set { SetProperty(ref _messageType, value, () => MessageType); }
		}

		public bool ShowMessageLabel
		{
			get { return _showMessageLabel; }
			private set { SetProperty(ref _showMessageLabel, value, () => ShowMessageLabel); }
		}

		public string MessageLabel
		{
			get { return _messageLabel; }
			private set
			{
				// ShowMessageLabel follows the text, so assigning an empty or whitespace message
				// hides the label.
				if (SetProperty(ref _messageLabel, value, () => MessageLabel))
					ShowMessageLabel = !String.IsNullOrWhiteSpace(_messageLabel);
			}
		}

		public string UserName
		{
			get { return _userName; }
			set
			{
				// The setter raises only IsOKButtonEnabled and not UserName itself.
				if (value == _userName)
					return;

				_userName = value;
				NotifyPropertyChanged("IsOKButtonEnabled");
			}
		}

		public SecureString Password
		{
			get
			{
				return _password;
			}
			set
			{
				if (SetProperty(ref _password, value, () => Password))
					NotifyPropertyChanged("IsOKButtonEnabled");
			}
		}

		public ObservableCollection<PortalFolderViewModel> PortalFolders
		{
			get { return _portalFolders; }
			set { SetProperty(ref _portalFolders, value, () => PortalFolders); }
		}

		public PortalFolderViewModel PortalFolderSelectedItem
		{
			get { return _portalFolderSelectedItem; }
			// The setter raises no change notification; PortalFolderDisplayName is what normally
			// assigns it.
			set { _portalFolderSelectedItem = value; }
		}


		public string PortalFolderDisplayName
		{
			get { return _portalFolderDisplayName; }
			set
			{
				// The match is on exact Name; if no folder matches, the selection becomes null,
				// and CreateProxyTrafficItem then creates a folder with this display name.
				if (PortalFolders != null)
					PortalFolderSelectedItem = PortalFolders.Where(portalFolder => portalFolder.Name == value).FirstOrDefault();

				_portalFolderDisplayName = value;
				NotifyPropertyChanged("IsOKButtonEnabled");
			}
		}

		/// <summary>
		/// Gets or sets the result of the dialog: <c>true</c> if OK or <c>false</c> if cancel.
		/// </summary>
		public bool? DialogResult
		{
			get
			{
				return _dialogResult;
			}
			set
			{
				SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		public bool IsOKButtonEnabled
		{
			get
			{
				// A folder name is required only when creating. In update mode v1 is always true.
				var v1 = !string.IsNullOrWhiteSpace(_portalFolderDisplayName) || !_isNeedCreateNewProxyItem;
				var v2 = !_isBusy;
				var v3 = !string.IsNullOrWhiteSpace(_userName);
				// A null password makes the lifted comparison false, which disables OK.
				var v4 = _password?.Length > 0;
				return v1 && v2 && v3 && v4;
			}
		}

		public bool IsInitialized
		{
			get
			{
				return _isInitialized;
			}
			set
			{
				SetProperty(ref _isInitialized, value, () => IsInitialized);
			}
		}

		public bool IsBusy
		{
			get { return _isBusy; }
			set
			{
				if (SetProperty(ref _isBusy, value, () => IsBusy))
					NotifyPropertyChanged("IsOKButtonEnabled");
			}
		}

		public bool IsNeedCreateNewProxyItem
		{
			get { return _isNeedCreateNewProxyItem; }
			set { SetProperty(ref _isNeedCreateNewProxyItem, value, () => IsNeedCreateNewProxyItem); }
		}

		public ICommand SetupTrafficDataServiceCmd
		{
			get { return _setupTrafficDataServiceCmd; }
		}

		#region Tasks
		public Task OnCancel()
		{
			// Cancel only sets DialogResult to false; nothing on the portal changes.
			DialogResult = false;
			return Task.FromResult(0);
		}
		#endregion

		public async void SetupTrafficDataService()
		{
			// Calls made before initialization succeeds are ignored silently.
			if (!IsInitialized)
				return;

			try
			{
				IsBusy = true;
				// Clearing the message hides any error left by an earlier attempt.
				MessageLabel = string.Empty;

				if (_isNeedCreateNewProxyItem)
					await CreateProxyTrafficItem(_portal, _userName, _password);
				else
					await UpdateProxyTrafficItem(_portal, _userName, _password);

				// DialogResult becomes true only after the create or update finished without
				// throwing.
				DialogResult = true;
			}
			catch (Exception ex)
			{
				// Any exception's message is shown as an error, and the dialog stays open for a
				// retry.
				this.MessageLabel = ex.Message;
				this.MessageType = MessageType.Error;
			}
			finally
			{
				// Runs on both paths, so the OK button can be re-enabled if the other inputs allow
				// it.
				IsBusy = false;
			}
		}

		private async Task CreateProxyTrafficItem(ArcGISPortal portal, string userName, SecureString password)
		{
			await QueuedTask.Run(async () =>
			{
				// The credentials are checked first; the returned token is used for the
				// organization traffic check below.
				var token = await ArcGISPortalExtensionsInternal.ValidateArcgisOnlineUserAsync(userName, password);

				var portalUserName = portal.GetSignOnUsername();
				var folderID = String.Empty;

				// A null selection or the new-folder entry creates a folder named
				// _portalFolderDisplayName; otherwise the selected FolderID is used, which is null
				// for the root entry.
				if (_portalFolderSelectedItem == null || _portalFolderSelectedItem.IsNewFolder)
					// create proper folder
					folderID = await portal.CreatePortalFolderAsync(portalUserName, _portalFolderDisplayName);
				else
					folderID = _portalFolderSelectedItem.FolderID;

				await PortalTrafficDataService.ValidateOrgSupportsTrafficAsync(token);
				var trafficDSUrl = await PortalTrafficDataService.GetTrafficDataServiceURLAsync();

				// The item is created, then shared with the organization, then protected. Only
				// after that is its info read and passed on to
				// UpdatePortalTrafficDataServiceAsync.
				var itemID = await portal.CreatePortalItemInFolderAsync(portalUserName, folderID, trafficDSUrl, userName, password);
				await portal.SharePortalItemWithOrgAsync(itemID, portalUserName);

				await portal.ProtectPortalItemAsync(itemID, portalUserName);

				var resource = await portal.GetPortalItemInfoAsync(itemID);

				await PortalTrafficDataService.UpdatePortalTrafficDataServiceAsync(portal, resource, itemID);
			});
		}

		private async Task UpdateProxyTrafficItem(ArcGISPortal portal, string userName, SecureString password)
		{
			await QueuedTask.Run(async () =>
			{
				var token = await ArcGISPortalExtensionsInternal.ValidateArcgisOnlineUserAsync(userName, password);

				await PortalTrafficDataService.ValidateOrgSupportsTrafficAsync(token);

				// Updating finds the existing item through PortalTrafficDataService, so the folder
				// selection plays no part here.
				var itemID = await PortalTrafficDataService.GetPortalTrafficDataServiceItemIDAsync(portal);

				var trafficServiceURL = await PortalTrafficDataService.GetTrafficDataServiceURLAsync();

				var portalUserName = portal.GetSignOnUsername();

				await portal.UpdatePortalItemAsync(portalUserName, trafficServiceURL, itemID, userName, password);
			});
		}

		/// <summary>
		/// Returns the base new-folder name if it is free. Otherwise it returns the first numbered
		/// variant that is free: if the base and number 1 exist, the loop formats 1, then 2, and
		/// returns the name with 2. A null folder list returns the base name.
		/// </summary>
		private string GetNewPortalFolderName(IEnumerable<PortalFolder> portalFolders)
		{
			var newFolder = TrafficSettingsPropertyPageViewRes.LiveTrafficSetupNewFolderName;
			if (portalFolders != null)
			{
				int newFolderNumber = 1;
				// The name comparison ignores case, so a folder that differs only in letter case
				// still counts as taken.
				while (portalFolders.Where(portalFolder => newFolder.Equals(portalFolder.Name, System.StringComparison.OrdinalIgnoreCase)).FirstOrDefault() != null)
				{
					// if newFolder exist, we need to create a folder name with a number.
					newFolder = string.Format(TrafficSettingsPropertyPageViewRes.LiveTrafficSetupNewFolderNumberedName1Arg, newFolderNumber);
					newFolderNumber++;
				}
			}

			return newFolder;
		}
	}
}
