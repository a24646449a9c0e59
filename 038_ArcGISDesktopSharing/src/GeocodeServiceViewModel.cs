/*
 * Configures publishing a locator as a geocode service to a standalone ArcGIS Server, on top of
 * the shared geocode view model base. InitAsync must run before the other members: it registers
 * the server connection, builds the root folder, rejects servers below REST version 3.10, builds
 * the server info, loads its folders and then runs the base initialisation. The overrides feed the
 * base class the StageAndUploadLocatorService operation together with the stored target URL and
 * connection ID. Overwriting first reads the service name and folder from the item URL. It then
 * asks the active sharing session whether the overwrite is allowed, and only then fetches the
 * existing service's info.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Hosting;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.ObjectModel;
using System.Security.Permissions;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using ArcGIS.Desktop.Sharing.Properties;
using ArcGIS.Desktop.Core.Portal;
using Version = System.Version;

namespace ArcGIS.Desktop.Sharing
{
    internal class GeocodeServiceViewModel :GeocodeViewModelBase
	{	
		/// <summary>
		/// Holds the caller's URL or, when that is blank, the connection's URL; the root folder,
		/// manifest, config and PKI check all read it, while _targetServer is used only for the
		/// published item path.
		/// </summary>
		private string _targetServerUrl;
		private string _targetServer;
        public GeocodeServiceViewModel()
			: base()
        { 
            // Setup up defaults for geocode service configuration.
            this.SetPackageType(esriPackageType.esriPackageType_GeocodeService);
		}
		
		/// <summary>
		/// Read-only; null until InitAsync runs, then the resolved server URL.
		/// </summary>
		public string TargetServerUrl
		{
			get
			{
				return _targetServerUrl;
			}
		}
		
		/// <summary>
		/// Set by InitOverwriteInfo before CheckCanOverwrite runs, because CheckCanOverwrite sends
		/// this URL to the sharing session.
		/// </summary>
		public string OverwrittenServerServiceURL { get; set; }
		
		/// <summary>
		/// Returns false, with the error shown, when the connection ID is negative or the server is
		/// below 3.10; it also returns false, with no message set here, when the base
		/// initialisation fails.
		/// </summary>
		public override async Task<bool> InitAsync(string locPath,
                                       bool configOnly = false, bool selectionOnly = false, ServiceItemViewModel configService = null, bool overwrite = false,
									   string targetServer = "", string targetServerUrl = "", ItemInfoValue? overwriteIiv = default, bool saveSD = false, bool offlineSD = false, string serviceDefinitionSaveLocation = "")
        {
			// Publish always to a standalone server
			this.PublishToStandaloneServer = true;
		
			_targetServer = targetServer;
			_targetServerUrl = targetServerUrl;
			this.SaveServiceDefinition = saveSD;
			this.OfflineServiceDefinition = offlineSD;
            this.ServiceDefinitionSaveLocation = serviceDefinitionSaveLocation;

			// The first tuple item is the connection ID, where a negative value means failure; the
			// second carries the server's URL, version and capability flags.
			Tuple<int, ItemInfoValueBasic> serverConnectionInfo = await SharingModule.AddStandaloneServerConnection(targetServer);
			
			_serverConnectionID = serverConnectionInfo.Item1;
			if (_serverConnectionID < 0)
			{
				// error occurred, show message
				this.SharingPaneErrorMessage = Properties.Resources.ServerConnectionWarningMsg;
                this.ShowSharingPaneErrorMessage = Visibility.Visible;
                return false;
			}
			ItemInfoValueBasic iivBasic = serverConnectionInfo.Item2;
			
			if (string.IsNullOrWhiteSpace(_targetServerUrl))
			{
				_targetServerUrl = iivBasic.m_url;
			}
			// The root folder is built from _targetServerUrl, which holds the fallback when the
			// caller gave none.
			_rootFolderItem =new ServiceFolderItemViewModel(null, null, true, _targetServerUrl);
			_rootFolderItem.ItemType = ServiceItemType.ServiceItemTypeStandaloneServer;
			this.DockPaneVM.IsSignedIn = true;
			this.DockPaneVM.IsPortal = false;
			// If GetRestAPIVersion returns text that System.Version cannot parse, the Version
			// constructor throws instead of InitAsync returning false.
			this.DockPaneVM.PortalVersion = new Version(Constants.GetRestAPIVersion(iivBasic.m_serverVersion));

			// System.Version compares component by component, so a server reporting 3.9 has minor
			// 9, which is below 10, and is rejected, even though a string comparison would put
			// "3.9" after "3.10".
			if (this.DockPaneVM.PortalVersion < new Version("3.10"))
			{
				// error occurred, show message
				this.SharingPaneErrorMessage = Properties.Resources.UnSupportStandaloneServerTooltip;
                this.ShowSharingPaneErrorMessage = Visibility.Visible;
                return false;
			}
			
			// The connection ID becomes the server's Index, which GetArcGISServerFolders later
			// passes to the sharing service to list folders.
			_selectedFederatedServer = new ServerInfo(
                _serverConnectionID,		// index
				iivBasic.m_isHosted,
				iivBasic.m_isFederatedServer,
				iivBasic.m_serverIsReadOnly,
				iivBasic.m_userInAdminGroup,
				iivBasic.m_allowGPService,
				iivBasic.m_isKnowledgeServer,
				iivBasic.m_isEndeavour, 
				true, 
				iivBasic.m_adminUrl,
				iivBasic.m_url, 
				iivBasic.m_serverTypes,
				iivBasic.m_serverRole,
				iivBasic.m_serverVersion,	// version
				null,
				"");
			// If SelectedFederatedServer is null, no folders are loaded and initialisation
			// continues.
			await this.GetArcGISServerFolders(this.SelectedFederatedServer);
			
			// The base receives the original targetServerUrl argument, not the fallback stored in
			// _targetServerUrl.
			bool success = await base.InitAsync(locPath, configOnly, selectionOnly, configService, overwrite, targetServer, targetServerUrl, overwriteIiv, saveSD, offlineSD, serviceDefinitionSaveLocation);
			if (!success)
				return false;
			
			// The PKI check uses _targetServerUrl, which holds the fallback when the caller gave
			// none.
			bool pki = await SharingUtilities.IsPKIServer(_targetServerUrl);
			this.PKIStandaloneServer = pki;
			
			// The result of UpdateSharingPaneMessage is ignored here, so InitAsync still returns
			// true when a version mismatch message is shown.
			this.UpdateValidFederateServerInfo("GeocodeServer");
			this.UpdateSharingPaneMessage();
			return true;
		}
		
		protected override async Task<bool> InitializeManifest(string manifestPath)
		{
			return await this.InitializeManifestImpl(manifestPath, eSharingOperation.StageAndUploadLocatorService, this.TargetServerUrl, GetServerConnectionID());
		}
		
		/// <summary>
		/// A null iiv gives a null URL; if the name, folder and server cannot be extracted from it,
		/// the method returns false before changing any state.
		/// </summary>
		protected override async Task<bool> InitOverwriteInfo(SharingSession sharingSession, ItemInfoValue? iiv)
		{
			string url = iiv?.url;
			string overwriteName;
			string overwriteFolder;
			string serverURL;
			if (!SharingUtilities.ExtractServiceNameFromURL(url, out overwriteName, out overwriteFolder, out serverURL))
				return false;
			
			this.DisplayName = overwriteName;
			
			this.OverwriteDisplayName = overwriteName;
			// OverwriteDisplayName must be set first because SetTitle reads it when Overwrite is
			// true.
			this.SetTitle();
			
			// This must come before CheckCanOverwrite, which sends this URL to the sharing
			// session.
			this.OverwrittenServerServiceURL = iiv?.url;
			
			bool canOverwrite = await this.CheckCanOverwrite();
			if (!canOverwrite)
				return false;
			
			_overwriteItem = await sharingSession.GetServerServiceInfo(this._serverConnectionID.ToString(), overwriteName, overwriteFolder, eSVCServiceType.GeocodeServer);
			
			// Display selected overwritten service folder. 
			this.ServerFolderSelectedIndex = -1;
			if (string.IsNullOrEmpty(_overwriteItem._serviceFolderName))
				this.ServerFolderDisplayName = ArcGIS.Desktop.Sharing.Properties.Resources.ServerFolderRoot;
			else
				this.ServerFolderDisplayName = _overwriteItem._serviceFolderName;
			
			return true;
        }
		
		protected override async Task UpdateOverwriteConfig(int updateFlag)
		{
			await this.UpdateOverwriteConfigImpl(updateFlag, "", "");
		}
		
		protected override Task UpdateConfig()
		{
			return base.UpdateConfigImpl(eSharingOperation.StageAndUploadLocatorService, this._targetServerUrl, GetServerConnectionID().ToString());
		}
		
		/// <summary>
		/// The base checks run first; when they fail, their message is kept and the locator version
		/// check is skipped.
		/// </summary>
		protected override bool UpdateSharingPaneMessage()
		{
			if (!base.UpdateSharingPaneMessage())
				return false;
			
			// Geocode services must be published to a matching or higher server version.
			if (!IsLocatorSupportedByServerVersion)
			{
				this.SharingPaneErrorMessage = ArcGIS.Desktop.Sharing.Properties.Resources.LocatorNotSupportedByServerVersion;
                this.ShowSharingPaneErrorMessage = Visibility.Visible;
                return false;
			}
			
			return true;
		}
		
		
		protected override async Task<bool> CheckCanOverwrite()
		{
			// With no active session it returns false without setting any error message.
			SharingSession activeSession = SharingModule.GetActiveSharingSession();
			if (activeSession == null)
				return false;
			
			(bool canOverwrite, string existingSOEs, string existingServiceParameters, string errorMessage, string mapName) value = await activeSession.CanOverwriteServerService(this._serverConnectionID.ToString(), this.OverwrittenServerServiceURL);
			
			string errorMessage = value.errorMessage;
			bool canOverwrite = value.canOverwrite;
			if (!canOverwrite)
			{
				// Only canOverwrite and errorMessage are used from the result; a blank server
				// message falls back to the generic geocode overwrite text.
				string msg = string.IsNullOrWhiteSpace(errorMessage) ? SharingPaneViewRes.GS_UnableToOverwriteGeocodeService : errorMessage;
				this.SetSharingPaneErrorMessage(msg);
			}
			return canOverwrite;
		}
		
		/// <summary>
		/// Overwrite takes precedence: with both Overwrite and OfflineServiceDefinition true, the
		/// overwrite title is used.
		/// </summary>
		protected override void SetTitle()
        {
			if (this.Overwrite)
				Title = string.Format(SharingPaneViewRes.GS_OverwriteGeocodeServiceTitle, this.OverwriteDisplayName);
            else if (this.OfflineServiceDefinition == true)
                Title = string.Format(SharingPaneViewRes.GS_SaveSDTitle, this.SourceLocatorName);
            else
                Title = string.Format(ArcGIS.Desktop.Sharing.Properties.Resources.PublishLocatorServiceTitle, SourceLocatorName);
		}
		
		/// <summary>
		/// The version check comes first, so an old server always gets the unsupported tooltip; an
		/// empty return means sharing is not disabled.
		/// </summary>
		public override string GetDisabledTooltip()
		{
			if (this.DockPaneVM.PortalVersion < new Version("3.10"))
			{
				return Properties.Resources.UnSupportStandaloneServerTooltip;
			}
			
			if (!this.ValidToShare)
			{
				string message = base.GetDisabledTooltip();
				// When the base gives no reason, the invalid name message is used if there is one.
				if (string.IsNullOrEmpty(message) && !string.IsNullOrEmpty(this.InvalidNameMessage))
					message = this.InvalidNameMessage;
				return message;
			}
				
			return string.Empty;
		}
		
		public override string GetSuccessMessage()
        {
			if (this.SaveServiceDefinition)
				return string.Format(SharingPaneViewRes.GS_SaveSDToStandaloneSuccessMessage, System.DateTime.Now);
			else
				return string.Format(SharingPaneViewRes.GS_SuccessMessage, System.DateTime.Now);
		}
		
		/// <summary>
		/// With _targetServer "MyServer", ServerFolder "Geo", Name "Streets" and a ServiceType of
		/// GeocodeServer, this yields MyServer\Geo\Streets.GeocodeServer; with no folder, it yields
		/// MyServer\Streets.GeocodeServer.
		/// </summary>
		protected override string GetPublishedItemPath()
		{
			string serverConnection = this._targetServer;
			if (string.IsNullOrEmpty(serverConnection))
				return string.Empty;

			// This is the path (windows) viewable in catalog.
			string resultPath = serverConnection + "\\";
			if (!string.IsNullOrEmpty(this.ServerFolder))
				resultPath = resultPath + this.ServerFolder + "\\";
			resultPath += $"{this.Name}.{this.ServiceType}";
			
			return resultPath;
		}
		
		public override string LoadMetadataFromService
        {
            get
            {
                return SharingPaneViewRes.GS_LoadGeocodeServiceMetadata;
            }
        }
		
		public override string LoadMetadataFromServiceTooltip
		{
			get
			{
				return SharingPaneViewRes.GS_LoadGeocodeServiceMetadataOptionTooltip;
			}
		}
		
		public override string LoadMetadataFromLocatorTooltip
		{
			get
			{
				return SharingPaneViewRes.GS_LoadLocatorMetadataForServiceToolTip;
			}
		}
		
		
		/// <summary>
		/// DisplayName here is the name that InitOverwriteInfo took from the overwritten service
		/// URL.
		/// </summary>
		public override string OverwriteServiceNotExistsErrorMessage
        {
            get
            {
                return string.Format(SharingPaneViewRes.GS_OverwriteGeocodeServiceNotExistWarningMessage, this.DisplayName);
            }
        }
		
		public override string OverwriteNoNameErrorMessage
        {
            get
            {
                return SharingPaneViewRes.GS_OverwriteNoNameGeocodeServiceErrorMessage;
            }
        }
		
		/// <summary>
		/// Unlike SetTitle, which reads OverwriteDisplayName, this formats with the current
		/// DisplayName.
		/// </summary>
		public override string OverwriteTitle
        {
            get
            {
                return string.Format(SharingPaneViewRes.GS_OverwriteGeocodeServiceTitle, this.DisplayName);
            }
        }
		
		internal override string PackageType
        {
            get
            {
                return Properties.Resources.ServiceLower;
            }
        }
		
		public override string FinishSharingMessage
        {
            get
            {
                if (this.SaveServiceDefinition)
                    return Properties.Resources.FinishStaging;
                else
                    return SharingPaneViewRes.FinishPublishing;
            }
        }
		
		/// <summary>
		/// Folders are fetched only once per server info: if any already exist, it just selects the
		/// root when nothing is chosen, and returns.
		/// </summary>
		private async Task GetArcGISServerFolders(ServerInfo serverInfo)
		{
			if (serverInfo == null)
				return;
			
			if (serverInfo.Folders != null && serverInfo.Folders.Count > 0)
			{
				if (this.ServerFolderSelectedIndex == -1 && string.IsNullOrWhiteSpace(this.ServerFolder))
					this.ServerFolderSelectedIndex = 0;
				return;
			}
			
			// A fresh collection is created only when the existing one is null or empty.
			serverInfo.Folders = new ObservableCollection<FolderItem>();
			// BindingOperations doesn't like when the collection changes across threads without being synchronized. 
			System.Windows.Data.BindingOperations.EnableCollectionSynchronization(serverInfo.Folders, serverInfo.Lock); 

			// The root entry is added first, so index 0 always means the root folder.
			serverInfo.Folders.Add(new FolderItem(Properties.Resources.ServerFolderRoot, true, false, true));

			string[] folders = null;
			//Await the quered task that is performed in the background and wait to notify the change. This
			//is to refresh the folders avialable for a given server under drop down populated for server folder.
			await QueuedTask.Run(() =>
			{
			    try
			    {
			        // The sharing service is queried by project and by the connection index as
			        // text; an exception leaves only the root entry in the list.
			        folders = SharingModule.SharingService.GetServerFolders(ProjectID, serverInfo.Index.ToString());
			    }
			    catch
			    {
			        //Exception caught when the server folder call is not succesful.

			        // Change the selected folder index to invalid so that the design time "Select a folder" 
			        // message can be displayed.
			        this.ServerFolderSelectedIndex = -1;
			    }
			});

			
			if (folders != null)
			{
				foreach (var folder in folders)
				{
					// Blank folder names from the server are skipped.
					if (!string.IsNullOrWhiteSpace(folder))
					serverInfo.Folders.Add(new FolderItem(folder, false, false, false));
				}
			}
			NotifyPropertyChanged("Folders");
			// After loading, the root folder is selected by default when nothing is chosen.
			if (this.ServerFolderSelectedIndex == -1 && string.IsNullOrWhiteSpace(this.ServerFolder))
				this.ServerFolderSelectedIndex = 0;
		}
	}
}
