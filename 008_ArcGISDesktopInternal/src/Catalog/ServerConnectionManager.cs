/*
 * Manages the catalog's server and database connection workflows. ArcGIS Server connections are
 * built as CIMProjectServerConnection records, serialized to XML and passed to a native
 * IServerConnectionService found through ServiceManager. The credential storage choice used for
 * each connection is recorded so that its stored credentials can be cleaned up later. One shared
 * instance is reached through Current, which on first access subscribes to project closing;
 * closing, CleanUp and Dispose each ask the service to clean up every recorded option and then
 * empty the table. The Async variants run service calls on QueuedTask, and the public methods open
 * the server, database, property-sheet and geodatabase-administration dialogs.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Core;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.DatabaseConnection;
using ArcGIS.Desktop.Framework.Dialogs;

using ArcGIS.Desktop.Internal.Catalog.ServerConnections;

using System.IO;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core.Events;
using Utilities = ArcGIS.Desktop.Internal.Catalog.CatalogUtilities;


namespace ArcGIS.Desktop.Internal.Catalog
{
	/// <summary>
	/// Serves as the shared connection manager and also as the sink registered with the connection
	/// service through Advise; registration is removed again in Dispose.
	/// </summary>
	public class ServerConnectionManager : IServerConnectionSync, IDisposable
	{
        
		#region Variables

			/// <summary>
			/// Created eagerly, but its project-closing subscription is deferred until Current is
			/// first read.
			/// </summary>
			private static readonly ServerConnectionManager _instance = new ServerConnectionManager();
			/// <summary>
			/// Created in the constructor and reachable only through the private SearchManager
			/// property.
			/// </summary>
			private ItemInfoSearchManager _searchManager = null;
			private IServerConnectionService _serverConnectionService = null;

			/// <summary>
			/// Keyed by connection path and read by OnRenameServerConnection; the constructor
			/// creates it empty.
			/// </summary>
			private Dictionary<string, ServerConnectionProjectItem> _ServerConnectionItems;
			/// <summary>
			/// Static, so it is shared by every instance, including ones built with the public
			/// constructor. Keys are "url|mode": url "myserver" with mode 2 gives "myserver|2".
			/// Only options other than SaveToManager and SaveToBoth are stored here.
			/// </summary>
			internal static Dictionary<string, esriServerCredentialStorageOption> _storageOptions = new Dictionary<string, esriServerCredentialStorageOption>();

			/// <summary>
			/// Each catch block in this class that checks this HRESULT turns it into an
			/// InvalidConnectionException; other COM error codes become a plain Exception.
			/// </summary>
			private const int E_AGS_CONNECTION_FAILURE = unchecked((int)0x80040201); // -2147220991

			/// <summary>
			/// Static, so the project-closing subscription happens at most once, however many
			/// instances exist; only Initialize sets it.
			/// </summary>
			private static bool _bInitialized = false;

			/// <summary>
			/// Read by the ServerConnectionService getter so that a disposed manager is never
			/// advised to the service again.
			/// </summary>
			private bool _disposed = false;


		#endregion

		#region Properties


			private ItemInfoSearchManager SearchManager
			{
			   get { return _searchManager; }
			}
            
			/// <summary>
			/// Lazy lookup: the service is resolved on first use, and if Find returns null the
			/// lookup is retried on the next access.
			/// </summary>
			private IServerConnectionService ServerConnectionService
			{
			  get
			  {
					if (_serverConnectionService == null)
					{
						_serverConnectionService = ServiceManager.Find<IServerConnectionService>();
						// This advises the manager to the service only when the service is first
						// found, and not once the manager is disposed.
						var serviceRegister = _serverConnectionService as IDesktopServiceRegisterSync;
						if (serviceRegister != null && !_disposed)
							serviceRegister.Advise(this);
					}
					return _serverConnectionService;
			  }
			}



		#endregion



		#region Construction

			/// <summary>
			/// Public even though Current exposes the shared instance; a new instance gets its own
			/// search manager and item table but shares the static storage-option table.
			/// </summary>
			public ServerConnectionManager()
			{
				_searchManager = new ItemInfoSearchManager();          
				_ServerConnectionItems= new Dictionary<string, ServerConnectionProjectItem>();
			}

		#endregion


		#region Singleton Members
		/// <summary>
		///  Public interface to singleton instance
		/// </summary>
		public static ServerConnectionManager Current
		{
			// Calls Initialize on every read until the static flag is set, then just returns the
			// shared instance.
			get
			{
				if (!_bInitialized)
				{
					_instance.Initialize();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Cleans and deletes the credentials stored 
		/// for any recorded storageOpts.
		/// </summary>
		public void CleanUp()
		{
			// Does the same work as OnProjectClosing: each recorded url|mode key and its option
			// are passed to the service, then the table is emptied so the next project starts with
			// none.
			foreach (var item in _storageOptions)
			{
				ServerConnectionService.CleanUp(item.Key, item.Value);
			}
			_storageOptions.Clear();	
		}

		internal void Initialize()
		{
			if (!_bInitialized)
			{
				// Runs once per process because the flag below is set right after subscribing.
				ProjectClosingEvent.Subscribe(OnProjectClosing, false);
				_bInitialized = true;
			}
		}

		/// <summary>
		/// Does its work synchronously and returns an already completed task, so nothing is awaited
		/// while the project closes.
		/// </summary>
		private Task OnProjectClosing(ProjectClosingEventArgs e)
		{
			foreach (var item in _storageOptions)
			{
				ServerConnectionService.CleanUp(item.Key, item.Value);
			}
			_storageOptions.Clear();
			return Task.CompletedTask;
		}

		#endregion

		#region Cache Storage Options

			/// <summary>
			/// Joins the URL and the numeric mode with a pipe, for example "myserver" and 1 give
			/// "myserver|1".
			/// </summary>
			private string GetHashKey(string url, int mode)
			{
                return url + "|" + mode.ToString();
			}

			internal void CacheStorageOption(string url, esriServerCredentialStorageOption storageOpt, int connectionMode)
			{
                // Builds the same key format as GetHashKey, so GetStorageOption finds what is
                // cached here.
                string hashKey = url + "|" + connectionMode.ToString();

                switch (storageOpt)
				{
					// Neither case is ever added to the table, so the cleanup loops never touch
					// these connections.
					case esriServerCredentialStorageOption.SaveToManager:
					case esriServerCredentialStorageOption.SaveToBoth:
                        // because these rely on WCM always have to save.
                        break;
					default:
                        // The first option recorded for a url and mode wins; later calls with the
                        // same key leave the stored value unchanged.
                        if (!_storageOptions.ContainsKey(hashKey))
                        {
                            _storageOptions.Add(hashKey, storageOpt);
                        }                        
						break;
				}
			}

			internal esriServerCredentialStorageOption GetStorageOption(string url, int connectionMode)
			{
				// Returns None when nothing is recorded, which also covers every connection saved
				// with SaveToManager or SaveToBoth.
				esriServerCredentialStorageOption result = esriServerCredentialStorageOption.None;
				if (_storageOptions.ContainsKey(GetHashKey(url, connectionMode)))
				{
					result = _storageOptions[GetHashKey(url, connectionMode)];
				}
				return result;
			}

		#endregion

		#region Public Internal API

		/// <summary>
		/// Validates the path, makes sure its folder exists, adds the connection through the shared
		/// instance, and wraps the resulting CIM record in a ServerConnectionProjectItem.
		/// </summary>
		internal static Item CreateAGSServerConnectionFileInternal(string agsFilePath, string serverUrl, string userName = "", string password = "", bool saveToWCM = true, bool saveToFile = false,
															ConnectionMode connMode = ConnectionMode.Server, bool isFromPro = true)
		{
			if(string.IsNullOrEmpty(agsFilePath))
			{
				throw new ArgumentNullException(nameof(agsFilePath), Properties.Resources.AGSConnectionFilePathCannotBeNullOrEmpty);
			}

			// The check is case-sensitive, so a path ending in ".AGS" is rejected.
			if (!agsFilePath.EndsWith(".ags"))
			{
				throw new ArgumentException(Properties.Resources.AGSConnectionFileNotHaveValidExtension, nameof(agsFilePath));
			}

            // GetDirectoryName yields an empty string for a bare file name, in which case no
            // folder is created and the file goes to the current directory.
            string agsConnectionFolder = System.IO.Path.GetDirectoryName(agsFilePath);
            if (!string.IsNullOrEmpty(agsConnectionFolder))
            {
              System.IO.Directory.CreateDirectory(agsConnectionFolder);
            }

            Item projectItem = null;

			try
			{
				CIMProjectServerConnection serverConnection = ServerConnectionManager.Current.InternalAddAGSServerConnection(agsFilePath, serverUrl, userName, password, saveToWCM, saveToFile, connMode, isFromPro);

				// The item is described as a container of type serverConnection_ags, with both
				// catalog and physical path set to the .ags file.
				var itemValue = new ItemInfoValue()
				{
					name = serverConnection.Name,
					catalogPath = agsFilePath,
					physicalPath = agsFilePath,
					url = serverConnection.URL,
					typeID = "serverConnection_ags",
					isContainer = "true"
				};

                projectItem = new ServerConnectionProjectItem(itemValue, serverConnection);
            }
			catch (COMException commException)
			{
				if(commException.ErrorCode == E_AGS_CONNECTION_FAILURE)
				{
					throw new InvalidConnectionException(commException.Message);
				}
				
				// Only the message survives; the COM error code is not carried into the new
				// exception.
				throw new Exception(commException.Message);
			}

			return projectItem;
		
		}

		internal CIMProjectServerConnection InternalAddAGSServerConnection(string agsFilePath, string serverUrl, string userName = "", string password = "", bool saveToWCM = true, bool saveToFile = false,
															ConnectionMode connMode = ConnectionMode.Server, bool isFromPro = true)
		{
			string confirmedURL = serverUrl;
			// For a federated server, the confirmed URL returned by the service replaces the typed
			// one, and the connection mode is later passed as known.
			bool isFederated = ServerConnectionService.IsFederatedServer(serverUrl, true, out confirmedURL);

			CIMProjectServerConnection serverConnection = new CIMProjectServerConnection();
			serverConnection.Name = Path.GetFileName(agsFilePath);
			serverConnection.URL = isFederated ? confirmedURL : serverUrl;
			serverConnection.ServerType = ServerType.ArcGISServer;
			serverConnection.ConnectionMode = connMode;
			serverConnection.User = userName;
			// The password is stored in the record in the encoded form produced by the service,
			// never as typed.
			serverConnection.Password = PasswordEncryptEncode(password);
			// An empty or null user name marks the connection as anonymous.
			serverConnection.Anonymous = string.IsNullOrEmpty(userName);
			// The user property is hidden unless credentials are saved to the file.
			serverConnection.HideUserProperty = !saveToFile;
			
			string connectionContents = string.Empty;			

			try
			{
				// If serialization throws, the method returns null without contacting the service,
				// so no connection is added.
				connectionContents = ArcGIS.Core.Internal.CIM.CartoXSerializer.SerializeObject(serverConnection);
			}
			catch
			{
				return null;
			}

            esriServerCredentialStorageOption storageOpts = esriServerCredentialStorageOption.None;
            // Maps the two flags to a storage option: both give SaveToBoth, WCM alone gives
            // SaveToManager, file alone gives SaveToFile, and neither gives None.
            if (saveToWCM & saveToFile)
            {
                storageOpts = esriServerCredentialStorageOption.SaveToBoth;
            }
            else if (saveToWCM)
            {
                storageOpts = esriServerCredentialStorageOption.SaveToManager;
            }
            else if (saveToFile)
            {
                storageOpts = esriServerCredentialStorageOption.SaveToFile;
            }

			try
			{
				// Uses -1 as the repository id when no project is open, and passes !isFederated so
				// the service works out the mode of a non-federated server.
				AddServerConnection(Project.Current?.ID ?? -1, connectionContents, agsFilePath, !isFederated, isFromPro, storageOpts);
			}
			catch(COMException commException)
			{
				if(commException.ErrorCode == E_AGS_CONNECTION_FAILURE)
				{
					throw new InvalidConnectionException(commException.Message);
				}
				
				throw new Exception(commException.Message);
			}
			
			return serverConnection;			
		}

		/// <summary>
		/// Makes the native call, then caches the storage option under the URL and mode the service
		/// reports back, not under the URL the caller supplied.
		/// </summary>
		internal void AddServerConnection(int repositoryId, string cimServerConnectionXml, string connFilePath, bool isConnModeUnknown, bool isFromPro, esriServerCredentialStorageOption storageOpts)
		{
			string confirmedURL;
			int connectionMode = 0;
			string cacheFolder = Util.GetFavoritesCacheFolderLocation();

			// Call native API
			ServerConnectionService.AddServerConnection(repositoryId, cimServerConnectionXml, connFilePath, isConnModeUnknown, storageOpts, isFromPro, cacheFolder, out confirmedURL, out connectionMode);                       

			// Cache the storage options.
			CacheStorageOption(confirmedURL, storageOpts, connectionMode);
		}

		/// <summary>
		/// Runs the synchronous add on the QueuedTask thread and applies the same COM error mapping
		/// as the synchronous path.
		/// </summary>
		internal Task AddServerConnectionAsync(int repositoryId, string cimServerConnectionXml, string connFilePath, bool isConnModeUnknown, bool isFromPro, esriServerCredentialStorageOption storageOpts, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					AddServerConnection(repositoryId, cimServerConnectionXml, connFilePath, isConnModeUnknown, isFromPro, storageOpts);
				}
				catch (COMException commException)
				{
					if (commException.ErrorCode == E_AGS_CONNECTION_FAILURE)
					{
						throw new InvalidConnectionException(commException.Message);
					}

					throw new Exception(commException.Message);
				}
			}, progressor);
		}

		/// <summary>
		/// filePath is captured by the closure, assigned on the worker thread and returned after
		/// the await; if the service call throws, the exception propagates and nothing is returned.
		/// </summary>
		internal async Task<string> AddServerConnectionToFavoritesAsync(int repositoryId, string cimServerConnectionXml, bool isConnModeUnknown, esriServerCredentialStorageOption storageOpts, Progressor progressor)
		{
			string filePath = "";
			await QueuedTask.Run(() =>
			{
				try
				{					
					string confirmedURL;
					int connectionMode = 0;
					string cacheFolder = Util.GetFavoritesCacheFolderLocation();
					
					// The confirmed URL and mode come back from the service and form the cache key
					// for the storage option.
					filePath = ServerConnectionService.AddServerConnectionToFavorites(repositoryId, cimServerConnectionXml, isConnModeUnknown, storageOpts, out confirmedURL, out connectionMode, cacheFolder);

					// Cache the storage options.
					this.CacheStorageOption(confirmedURL, storageOpts, connectionMode);
				}
				catch (COMException commException)
				{
					if (commException.ErrorCode == E_AGS_CONNECTION_FAILURE)
					{
						throw new InvalidConnectionException(commException.Message);
					}

					throw new Exception(commException.Message);
				}
			}, progressor);

			return filePath;
		}

		/// <summary>
		/// Unlike the add methods, an update does not record the storage option in the cleanup
		/// table.
		/// </summary>
		internal Task UpdateServerConnectionAsync(int repositoryId, string connFilePath, string cimServerConnectionXml, esriServerCredentialStorageOption storageOpts, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				string cacheFolder = Util.GetFavoritesCacheFolderLocation();

				try
				{					
					// Call native API
					ServerConnectionService.UpdateServerConnection(repositoryId, connFilePath, cimServerConnectionXml, storageOpts, cacheFolder);
				}
				catch (COMException commException)
				{
					if (commException.ErrorCode == E_AGS_CONNECTION_FAILURE)
					{
						throw new InvalidConnectionException(commException.Message);
					}

					throw new Exception(commException.Message);
				}
			}, progressor);

		}

		/// <summary>
		/// Every COM failure here becomes a plain Exception; the connection-failure HRESULT is not
		/// singled out.
		/// </summary>
		internal Task<string> AddExternalServerConnectionAsync(int repositoryId, string name, string connectionFilePath, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				try
				{
					// Call native API
					return ServerConnectionService.AddExternalServerConnection(repositoryId, name, connectionFilePath);
				}
				catch (COMException commException)
				{
					throw new Exception(commException.Message);
				}
			}, progressor);

		}

		/// <summary>
		/// Returns the federation flag together with the URL the service confirmed; confirmedURL
		/// starts as the input URL before the call.
		/// </summary>
		internal Task<Tuple<bool, string>> GetIsFederatedServerAsync(string url, bool bConfirmedURL, Progressor progressor)
		{
			return QueuedTask.Run(() =>
			{
				string confirmedURL = url;
				try
				{
					return new Tuple<bool, string>(ServerConnectionService.IsFederatedServer(url, bConfirmedURL, out confirmedURL), confirmedURL);
				}
				catch (COMException commException)
				{
					throw new Exception(commException.Message);
				}
			}, progressor);
		}

		/// <summary>
		/// This wrapper and the two below forward straight to the service, so they resolve it on
		/// first use like every other call.
		/// </summary>
		internal string PasswordEncryptEncode(string inString)
		{
			return ServerConnectionService.PasswordEncryptEncode(inString);
		}

		internal string PasswordDecodeDecrypt(string inString)
		{
			return ServerConnectionService.PasswordDecodeDecrypt(inString);
		}

		internal string PasswordDecrypt(string inString)
		{
			return ServerConnectionService.PasswordDecrypt(inString);
		}
		
        #endregion

        #region Public API

        /// <summary>
        /// Same dialog flow as the overload below, with no completion callback.
        /// </summary>
        public void AddServerConnection(string serverType, bool addToFavorites = false)
		{
			AddServerConnection(null, serverType, addToFavorites);
		}

		/// <summary>
		/// A type of serverConnection_ags opens the ArcGIS Server dialog; any other value opens the
		/// OGC dialog, with type-specific settings applied only for the recognised OGC types.
		/// </summary>
		public void AddServerConnection(Action<bool> callback, string serverType, bool addToFavorites = false)
		{
			CIMProjectServerConnection serverConnection = new CIMProjectServerConnection();
			serverConnection.ConnectionMode = ConnectionMode.Server;
			// Type names are compared case-insensitively using the current culture.
			if (serverType.Equals("serverConnection_ags", StringComparison.CurrentCultureIgnoreCase))
			{
				AGSConnectionViewModel agsConnModel = new AGSConnectionViewModel(this, serverConnection, callback);
				agsConnModel.AddToFavorites = addToFavorites;
				ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(agsConnModel);
			}
			else
			{
				OGCConnectionViewModel ogcConnModel = new OGCConnectionViewModel(this, serverConnection, callback);
				if (serverType.Equals("serverConnection_wcs", StringComparison.CurrentCultureIgnoreCase))
				{
					ogcConnModel.ServerType = ServerType.OGCWebCoverageService;
					ogcConnModel.Title = ServerConnectionViewsRes.AddWCSTitle;
					ogcConnModel.Example1 = ServerConnectionViewsRes.WCSExample1;
					ogcConnModel.Example2 = ServerConnectionViewsRes.WCSExample2;

					List<string> versionNames = new List<string>();
					// The helper fills the list by ref with the version names for this service
					// type, and the default version is then selected.
					Utilities.InitializeOGCVersionNames(serverType, ref versionNames);
					ogcConnModel.VersionNames = versionNames;
					ogcConnModel.SelectedVersion = ServerConnectionViewsRes.DefaultVersion;
				}
				else if (serverType.Equals("serverConnection_wms", StringComparison.CurrentCultureIgnoreCase))
				{
					ogcConnModel.ServerType = ServerType.OGCWebMapService;
					ogcConnModel.Title = ServerConnectionViewsRes.AddWMSTitle;
					ogcConnModel.Example1 = ServerConnectionViewsRes.WMSExample1;
					ogcConnModel.Example2 = ServerConnectionViewsRes.WMSExample2;

					List<string> versionNames = new List<string>();
					Utilities.InitializeOGCVersionNames(serverType, ref versionNames);
					ogcConnModel.VersionNames = versionNames;
					ogcConnModel.SelectedVersion = ServerConnectionViewsRes.DefaultVersion;
				}
				else if (serverType.Equals("serverConnection_wfs", StringComparison.CurrentCultureIgnoreCase))
				{
					ogcConnModel.ServerType = ServerType.OGCWebFeatureService;
					ogcConnModel.Title = ServerConnectionViewsRes.AddWFSTitle;
					ogcConnModel.Example1 = ServerConnectionViewsRes.WFSExample1;
					ogcConnModel.Example2 = ServerConnectionViewsRes.WFSExample2;

					List<string> versionNames = new List<string>();
					Utilities.InitializeOGCVersionNames(serverType, ref versionNames);
					ogcConnModel.VersionNames = versionNames;
					ogcConnModel.SelectedVersion = ServerConnectionViewsRes.DefaultVersion;
				}
                else if (serverType.Equals("serverConnection_ogcapi", StringComparison.CurrentCultureIgnoreCase))
                {
                    ogcConnModel.ServerType = ServerType.OGCAPI;
                    ogcConnModel.Title = ServerConnectionViewsRes.AddOGCAPITitle;
                    ogcConnModel.Example1 = ServerConnectionViewsRes.OGCAPIExample1;
                    ogcConnModel.Example2 = ServerConnectionViewsRes.OGCAPIExample2;

                    List<string> versionNames = new List<string>();
                    // OGC API uses its own version-name helper rather than the one shared by the
                    // WCS, WMS, WFS and WMTS branches.
                    Utilities.InitializeOGCAPIVersionNames(serverType, ref versionNames);
                    ogcConnModel.VersionNames = versionNames;
                    ogcConnModel.SelectedVersion = ServerConnectionViewsRes.DefaultVersion;
                }
				
				else if (serverType.Equals("serverConnection_wmts", StringComparison.CurrentCultureIgnoreCase))
				{
					ogcConnModel.ServerType = ServerType.OGCWebMapTileService;
					ogcConnModel.Title = ServerConnectionViewsRes.AddWMTSTitle;
					ogcConnModel.Example1 = ServerConnectionViewsRes.WMTSExample1;
					ogcConnModel.Example2 = ServerConnectionViewsRes.WMTSExample2;

					List<string> versionNames = new List<string>();
					Utilities.InitializeOGCVersionNames(serverType, ref versionNames);
					ogcConnModel.VersionNames = versionNames;
					ogcConnModel.SelectedVersion = ServerConnectionViewsRes.DefaultVersion;
				}
				// Called after the branches so that the server type chosen above is already set on
				// the model.
				ogcConnModel.InitializeAuthenticationOptions();          
				ogcConnModel.AddToFavorites = addToFavorites;

				ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(ogcConnModel);
			}

      // The callback receives false once ShowDialog has returned, whichever dialog was shown and
      // however it was closed.
      if (callback != null)
			{
				callback(false);
			}
			
		}

		/// <summary>
		/// Uses an as-cast, so it returns null when the container of that type is not a
		/// ServerConnectionContainer.
		/// </summary>
		internal static ServerConnectionContainer GetProjectItemServerConnectionContainer(string containerType)
		{
			return ((IInternalProject)Project.Current).GetProjectItemContainer(containerType) as ServerConnectionContainer;
		}

		public string AddDatabaseConnection(string serverType, int connectionFlag,
											ViewModelBase parentWindow = null, bool addToFavorites = false, string path = "")
		{
			return AddDatabaseConnection(null, serverType, connectionFlag, parentWindow, addToFavorites, path);
		}

		public string AddDatabaseConnection(Action<bool> callback, string serverType, int connectionFlag,
											ViewModelBase parentWindow = null, bool addToFavorites = false, string path = "")
		{
			// A registry setting chooses between the tabbed connections dialog and the older
			// single connection dialog.
			if (DatabaseConnectionManager.CheckRegistryForShowNewDatabaseConnectionUISetting())
			{
				ConnectionsDialogViewModel connectionsVM;
				if (!string.IsNullOrEmpty(path))
                {
					// With a path the dialog targets that location; without one it targets the
					// project.
					connectionsVM = new ConnectionsDialogViewModel(path, 1, ConnectionsDialogViewModel.ConnectionsTabsEnum.ConnectionPropertiesTab,
						DatabaseConnectionFileLocation.TargetLocation, null);
				}
				else
                {
					connectionsVM = new ConnectionsDialogViewModel("", 3, ConnectionsDialogViewModel.ConnectionsTabsEnum.ConnectionPropertiesTab,
						DatabaseConnectionFileLocation.Project, null);
				}

				
				ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(connectionsVM, parentWindow);
				// Returns the connection name from the nested new-connection view model after the
				// dialog returns.
				return connectionsVM.NewDatabaseConnectionDialogViewModel.SdeConnectionName;
			}
			else
			{
				DatabaseConnectionDialogViewModel connVM = new DatabaseConnectionDialogViewModel(this, callback);
				// The connection flag and, when requested, the favourites location are applied
				// before ReadConnectionProperties so the dialog opens with them.
				connVM.ConnectionOption = connectionFlag;
				if (addToFavorites)
				{
					connVM.DatabaseConnectionFileLocation = DatabaseConnectionFileLocation.Favourites;
				}
				connVM.ReadConnectionProperties();
				
				ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(connVM, parentWindow);
				
				// The callback receives false after the dialog returns, and the entered connection
				// name is returned.
				if (callback != null)
				{
					callback(false);
				}
				return connVM.SdeConnectionName;
			}
		}

		public Task<bool> GetDatabaseConnectionProperties(
				string serverType, string connectionPath)
		{
			return GetDatabaseConnectionProperties(null, serverType, connectionPath);
		}

		public async Task<bool> GetDatabaseConnectionProperties(Action<bool> callback,
				string serverType, string connectionPath)
		{
            if (DatabaseConnectionManager.CheckRegistryForShowNewDatabaseConnectionUISetting())
            {
				// The factory is awaited, so the view model is fully prepared before the dialog is
				// shown.
				var connectionsVM = await ConnectionsDialogViewModel.ConnectionsDialogViewModelFactory
					(connectionPath, 3, ConnectionsDialogViewModel.ConnectionsTabsEnum.ConnectionPropertiesTab,
					DatabaseConnectionFileLocation.Project, null, null, null);
				ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(connectionsVM);

				if (callback != null)
				{
					callback(false);
				}
				// The result reports whether the dialog requested a refresh of the connection.
				return connectionsVM.RefreshConnection;
			}
            else
            {
				DatabaseConnectionDialogViewModel connVM = new DatabaseConnectionDialogViewModel(this, callback);
				try
				{
					// Any failure while loading the existing properties is discarded, and the
					// dialog is still shown.
					await connVM.OnGetDatabaseConnectionProperties(connectionPath);
				}
				catch
				{
				}
				ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(connVM);
				if (callback != null)
				{
					callback(false);
				}
				// True only when updating properties is enabled and the dialog flagged a new
				// database list.
				return (connVM.UpdateConnectionPropertiesEnabled && connVM.NewDatabaseList);
			}
			
		}

		public async Task<bool> GetGeoDatabaseConnectionProperties(
				string serverType, string connectionPath)
		{
			return await this.GetGeoDatabaseConnectionProperties(null, serverType, connectionPath);
		}

		public async Task<bool> GetGeoDatabaseConnectionProperties(Action<bool> callback,
				string serverType, string connectionPath)
		{
			if (DatabaseConnectionManager.CheckRegistryForShowNewDatabaseConnectionUISetting())
			{
				// Same flow as the database version, but the dialog opens on the geodatabase
				// properties tab.
				var connectionsVM = await ConnectionsDialogViewModel.ConnectionsDialogViewModelFactory
					(connectionPath, 3, ConnectionsDialogViewModel.ConnectionsTabsEnum.GeodatabasePropertiesTab,
					DatabaseConnectionFileLocation.Project, null, null, null);
				ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(connectionsVM);

				if (callback != null)
				{
					callback(false);
				}
				return connectionsVM.RefreshConnection;
			}
			else
			{
				GeoDatabaseConnectionDialogViewModel connVM = new GeoDatabaseConnectionDialogViewModel();
				connVM.OnGetGeoDatabaseConnectionProperties(connectionPath, -1L);
				ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(connVM);
				if (callback != null)
				{
					callback(false);
				}
				// In the older dialog, any close other than cancel counts as success.
				return (!connVM.IsCancel);
			}
		}
		/// <summary>
		/// Opens the database properties page by default; the callback-free overload forwards to
		/// the protected one with a null callback.
		/// </summary>
		public Task<bool> GetDatabaseProperties(
							string itemTypeID,
							string connectionPath,
							string pageId = "esri_catalog_databasePropertiesPropertyPage",
							Item itemWorkspace = null, Action<bool> readyToOpenCallback = null)
		{
			return this.GetDatabaseProperties(null, itemTypeID, connectionPath, pageId, itemWorkspace, readyToOpenCallback);
		}
		/// <summary>
		/// Works on the given workspace item or, failing that, the current context item, and
		/// returns false without a dialog when neither exists.
		/// </summary>
		protected async Task<bool> GetDatabaseProperties(Action<bool> callback, string itemTypeID, string connectionPath, string pageID = null, Item itemWorkspace = null, Action<bool> readyToOpenCallback = null)
		{
			Item contextWorkspace = null;
			if (itemWorkspace != null)
			{
				contextWorkspace = itemWorkspace;
			}
			else
			{
				contextWorkspace = DatabaseModule.GetContextItem();
			}

			if (contextWorkspace == null)
			{
				return false;
			}

			
			var contextList = new List<Item> { contextWorkspace };
			ProjectItemManager uiImplementor = new ProjectItemManager(contextList);

			string propertySheet = "esri_catalog_databasePropertySheet";
			
			object[] pageData = new Object[2];

			// An enterprise geodatabase whose path contains ".sde" is tested first; a failed test
			// returns false and no sheet opens.
			if (itemTypeID == "database_egdb" && !string.IsNullOrWhiteSpace(connectionPath) && connectionPath.Contains(".sde"))
			{
				if (!await DatabaseConnectionManager.TestDatabaseConnectionAsync(connectionPath, true))
				{
					return false;
				}
			}



			var propVM = new DatabaseConnectionViewModel(this,
				connectionPath,
			callback);
			// The property sheet expects the view model first and the item manager second.
			pageData[0] = propVM;
			pageData[1] = uiImplementor;

			// Notify caller when it's ready to open the dialog.
			readyToOpenCallback?.Invoke(true);
			ArcGIS.Desktop.Framework.PropertySheet.ShowDialog(propertySheet, pageID, pageData);
			// True means the sheet was opened, not that anything was changed.
			return true;
		}

		public bool GetGeodatabaseAdministrationConnection(string serverType, string connectionPath, GeoDatabaseAdminOptions view = GeoDatabaseAdminOptions.CONNECTIONS, string itemName = null)
		{
			// Forwards with a fixed enterprise-geodatabase item type and admin page id.
			return GetGeodatabaseAdministrationConnectionProperties(null, "database_egdb", connectionPath, "esri_catalog_geodatabaseConnectionPropertyPage", view, itemName);
		}

		protected bool GetGeodatabaseAdministrationConnectionProperties(Action<bool> callback, string itemTypeID, string connectionPath, string page, GeoDatabaseAdminOptions view = GeoDatabaseAdminOptions.CONNECTIONS, string itemName = null)
		{
			GeodatabaseAdminWindowViewModel geoVM = new GeodatabaseAdminWindowViewModel(connectionPath);
			// Initialization is started through Util.NonAwaitCall and the dialog is shown straight
			// after, without waiting for it to finish.
			Util.NonAwaitCall(() => geoVM.Initialize(connectionPath, (int)view, itemName));
			ArcGIS.Desktop.Internal.Framework.DialogManager.ShowDialog(geoVM);
			if (callback != null)
			{
				callback(false);
			}
			// Always true once the dialog has returned.
			return true;
		}

        /// <summary>
        /// The path must already be a key in the item table; the indexer throws
        /// KeyNotFoundException otherwise.
        /// </summary>
        public void OnRenameServerConnection(string path, string name)
        {            
            ((IProjectItemEdit)_ServerConnectionItems[path]).SetName(name);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// The finalizer takes the same cleanup path as Dispose, but passes false.
        /// </summary>
        ~ServerConnectionManager()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Marking the manager disposed first makes repeat calls do nothing. It also means that if
		/// the cleanup loop must look the service up again, the getter will not re-advise it.
		/// Unadvise runs only if the service had already been resolved.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				_disposed = true;

                var serviceRegister = _serverConnectionService as IDesktopServiceRegisterSync;
                if (serviceRegister != null)
                    serviceRegister.Unadvise();

				foreach (var item in _storageOptions)
				{
                    ServerConnectionService.CleanUp(item.Key, item.Value);
				}
				_storageOptions.Clear();

				//unsubscribe
				ProjectClosingEvent.Unsubscribe(OnProjectClosing);

				// Dropping the reference makes any later access look the service up again.
				_serverConnectionService = null;
                // Finalization is suppressed only on an explicit Dispose.
                if (disposing)
	                GC.SuppressFinalize(this);
			}
		}
		#endregion 
	}
}
