/*
 * Prepares and shows a dialog that registers the data behind an analyzer result as a server data
 * store: a database, a cloud store or a folder. For the listed message codes, the constructor
 * scans the result's parallel types and typeIDs arrays once and fills the mode flags and strings
 * held in the fields. RunSolution reads those fields and finds the sharing pane. It then chooses
 * between the standalone-server dialog, the older registration dialog and the portal data store
 * dialog, and returns true only when the shown dialog's result is true. ShowOldPane picks the old
 * or the current UI from the portal and hosted server versions.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
    class RegisterShareDataStoreSolution : SolutionBase
    {
        /// <summary>
        /// RunSolution tests registeringDatabase first and then registeringCloudStore; when both
        /// are false, it uses the folder dialog.
        /// </summary>
        private bool registeringDatabase;
		private bool registeringCloudStore;
        /// <summary>
        /// This is the text shown to the user. For folders it becomes the publisher folder path;
        /// for databases it goes to both the publisher and the server string setters.
        /// </summary>
        private string displayConnectionString;
        private string actualConnectionString;
        private string serverURL;
		/// <summary>
		/// Holds the path up to and including the .acs segment; only cloud store registration reads
		/// it.
		/// </summary>
		private string cloudStoreACSPath;

        public RegisterShareDataStoreSolution(AnalyzeResultItems resultItem) : base(resultItem)
        {
            bool matchedConnStr = false;
            switch (resultItem.CodeID)
            {
                case (int)AnalyzerMessageCodes.CheckLayerVersion_IncompatibleClientVersion:
                case (int)AnalyzerMessageCodes.CheckWebLayerProperties_ValidServiceConfiguration:
                case (int)AnalyzerMessageCodes.CheckWebLayerProperties_ValidDatasourceServiceConfiguration:
				case (int)AnalyzerMessageCodes.CheckLayerFileLocation:
				case(int)AnalyzerMessageCodes.CheckDatabaseValidity:
				case(int)AnalyzerMessageCodes.CheckDatabaseValidity_Table:
				case (int)AnalyzerMessageCodes.CheckDataFile:
                case (int)AnalyzerMessageCodes.ValidateDatabaseConnection_3DPackage:
				case (int)AnalyzerMessageCodes.CheckDataFile_TemporyDataInWS:
					matchedConnStr = true;
                    break;
                default:
                    break;
            }
            // For any other code, every field keeps its default (false or null), so RunSolution
            // falls through to folder registration.
            if (matchedConnStr)
            {
                SolutionName = Properties.Resources.RegisterDataStoreSolution;

                // types[i] tells what typeIDs[i] holds, and the loop walks both arrays together
                // for numObjects entries.
                var objInfo = resultItem.ResultItem.objectInfo;
                // These flags let each kind of entry count once, so the first match wins and later
                // duplicates are skipped. Server URL entries are the exception: the last one seen
                // before the loop stops is kept.
                bool objTypeFound = false;
                bool IsFile = false;
                bool displayConnStrFound = false;
                bool actualConnStrFound = false;
                bool serverURLFound = false;
                for (int i = 0; i < objInfo.numObjects; i++)
                {
                    // A file entry counts only while no object type has been decided, so a
                    // database connection type seen earlier sends later file entries down the
                    // other branches.
                    if (!objTypeFound && objInfo.types[i] == (int)AnalyzeObjectType.AnalyzeObjectType_FileName)
                    {
                        string connStr = objInfo.typeIDs[i];
                        // Separators become backslashes and one trailing backslash is dropped, so
                        // D:/data/tiles/ becomes D:\data\tiles. Entries of two characters or fewer
                        // keep their trailing slash.
                        connStr = connStr.Replace('/', '\\');
                        if (connStr.EndsWith('\\') && connStr.Length > 2)
                        {
                            connStr = connStr.Substring(0, connStr.Length - 1);
                        }
						var ext = Path.GetExtension(connStr);
						// Only these five extensions, compared case-insensitively, mark a file
						// source. A file entry with any other extension sets nothing, and the scan
						// goes on.
						if (String.Compare(ext, ".i3srest", true) == 0 
							|| String.Compare(ext, ".eslpk", true) == 0
							|| String.Compare(ext, ".tiles", true) == 0
							|| String.Compare(ext, ".vtiles", true) == 0
							|| String.Compare(ext, ".json", true) == 0)
						{
							// A path through an .acs file is a cloud store:
							// D:\conn\store.acs\imgs\a.tiles gives D:\conn\store.acs. Otherwise
							// the containing folder is kept, so D:\conn\imgs\a.tiles gives
							// D:\conn\imgs.
							if (connStr.Contains(".acs\\"))
							{
								registeringCloudStore = true;
								registeringDatabase = false;
								cloudStoreACSPath = connStr.Substring(0, connStr.IndexOf(".acs\\") + ".acs".Length);
							}
							else
							{
								displayConnectionString = Path.GetDirectoryName(connStr);
							}
							// Setting all four flags here shuts every later branch except the
							// server URL one.
							IsFile = true;
							objTypeFound = true;
							displayConnStrFound = true;
							actualConnStrFound = true;
						}
                    }
                    else if (!IsFile && objInfo.types[i] == (int)AnalyzeObjectType.AnalyzeObjectType_Url)
                    {
						var connStr = objInfo.typeIDs[i];
						if (connStr.Contains(".acs/"))
						{
							registeringCloudStore = true;
							registeringDatabase = false;
							// If "RasterDataset = " is absent IndexOf is -1, so start is 0 and the
							// path is taken from the beginning of the entry.
							var start = connStr.IndexOf("RasterDataset = ");
							start = start < 0 ? 0 : start + "RasterDataset = ".Length;
							// end stops just after .acs, so RasterDataset = store.acs/imgs yields
							// store.acs.
							var end = connStr.IndexOf(".acs/") + ".acs".Length;
							cloudStoreACSPath = connStr.Substring(start, end - start);
							IsFile = true;
							objTypeFound = true;
							displayConnStrFound = true;
							actualConnStrFound = true;
						}
                    }
                    else if (!objTypeFound && objInfo.types[i] == (int)AnalyzeObjectType.AnalyzeObjectType_DatabaseConType)
                    {
                        // Only the value Database, in any letter case, selects database
                        // registration; any other value clears the flag.
                        if (String.Equals(objInfo.typeIDs[i], "Database", StringComparison.OrdinalIgnoreCase))
                            registeringDatabase = true;
                        else
                            registeringDatabase = false;
                        objTypeFound = true;
                    }
                    else if (!displayConnStrFound && objInfo.types[i] == (int)AnalyzeObjectType.AnalyzeObjectType_DisplayedConnStr)
                    {
                        displayConnectionString = objInfo.typeIDs[i];
                        displayConnStrFound = true;
                    }
                    else if (!actualConnStrFound && objInfo.types[i] == (int)AnalyzeObjectType.AnalyzeObjectType_ConnStr)
                    {
                        actualConnectionString = objInfo.typeIDs[i];
                        actualConnStrFound = true;
                    }
                    else if (objInfo.types[i] == (int)AnalyzeObjectType.AnalyzeObjectType_ServerURL)
                    {
                        serverURL = objInfo.typeIDs[i];
                        serverURLFound = true;
                    }

                    // The scan stops early only after every kind of entry, server URL included,
                    // has been seen; otherwise it runs through all numObjects entries.
                    if (objTypeFound && IsFile && displayConnStrFound && actualConnStrFound && serverURLFound)
                        break;
                }
            }
        }

        /// <summary>
        /// Run the solution
        /// </summary>
        public async override Task<bool> RunSolution()
        {
            var sharingPaneManager = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
            if (sharingPaneManager == null)
                return false;

            var wlModel = sharingPaneManager.CurrentViewModel as WebLayerViewModel;
            var gpToolModel = sharingPaneManager.CurrentViewModel as GPSharingWebToolViewModel;
            // Only a web layer view model or a web tool view model can report a standalone server
            // target; any other current view model counts as not standalone.
            bool isPub2StandaloneServer = false;
            if (wlModel != null)
            {
                isPub2StandaloneServer = wlModel.PublishToStandaloneServer;
            }
            else if (gpToolModel != null)
            {
                isPub2StandaloneServer = gpToolModel.PublishToStandaloneServer;
            }
            bool openOldUI = false;
            // ShowOldPane is consulted only for portal publishing, because the database and folder
            // branches check for a standalone server first.
            if (!isPub2StandaloneServer)
                openOldUI = await ShowOldPane(sharingPaneManager);

            if (registeringDatabase)
            {
                RegisterDataSpaceItemViewModelbase vm;

                // This branch is reached only when wlModel or gpToolModel is non-null, since
                // otherwise isPub2StandaloneServer stays false, so the gpToolModel fallback in the
                // ternary is set.
                if (isPub2StandaloneServer)//the AddDataStore dialog does not support publishing to standalone server
                {
                    vm = new RegisterDatabaseViewModel(serverURL,
                        wlModel != null ? wlModel.GetServerConnectionID().ToString() : gpToolModel.GetServerConnectionID().ToString(), true);
                }
                else if (openOldUI)//old pane
                {
                    vm = new RegisterDatabaseViewModel(serverURL, true);
                }
                else //the current pane
                {
                    ManageDataStoresPaneViewModel _manageDataStoresPaneVM = FrameworkApplication.DockPaneManager.Find("esri_sharing_manageDataStoresPane") as ManageDataStoresPaneViewModel;
                    if (_manageDataStoresPaneVM == null)
                        return false;
                    // Polls every 300 ms until the data stores pane reports that it is
                    // initialized, so the privilege flag below is read from a loaded pane.
                    while (!_manageDataStoresPaneVM.Initialized)
                        await Task.Delay(300);

                    if (!_manageDataStoresPaneVM.PublisherHasRegisterDataStorePrivilege)
                    {
                        DialogManager.ShowMessageBox(Properties.Resources.AnalyzerPublisherDoesNotHaveRegisterDataStorePrivilege,
                        Properties.Resources.ErrorTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        return false;
                    }

                    vm = new RegisterPortalDataStoreViewModel(serverURL, esriDataStoreType.esriDataStoreTypeDatabase, true, _manageDataStoresPaneVM);
                    await (vm as RegisterPortalDataStoreViewModel).InitAsync();
                }

                // The displayed string is passed twice to each setter, and the publisher and
                // server sides get the same values.
                vm.SetPublisherDatabaseStrings(actualConnectionString, displayConnectionString, displayConnectionString);
                vm.SetServerDatabaseStrings(actualConnectionString, displayConnectionString, displayConnectionString);
                

				DialogManager.ShowDialog(vm);
                return vm.DialogResult == true;
            }
            else if (registeringCloudStore)
            {
				if (!isPub2StandaloneServer)//not need to open old UI because only online can register cloud store
				{
					ManageDataStoresPaneViewModel _manageDataStoresPaneVM = FrameworkApplication.DockPaneManager.Find("esri_sharing_manageDataStoresPane") as ManageDataStoresPaneViewModel;
					if (_manageDataStoresPaneVM == null)
						return false;
					while (!_manageDataStoresPaneVM.Initialized)
						await Task.Delay(300);

					if (!_manageDataStoresPaneVM.PublisherHasRegisterDataStorePrivilege)
					{
						DialogManager.ShowMessageBox(Properties.Resources.AnalyzerPublisherDoesNotHaveRegisterDataStorePrivilege,
						Properties.Resources.ErrorTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
						return false;
					}

					var vm = new RegisterPortalDataStoreViewModel(serverURL, esriDataStoreType.esriDataStoreTypeCloud, true, _manageDataStoresPaneVM);
					await (vm as RegisterPortalDataStoreViewModel).InitAsync();
					await vm.SetCloudStoreStrings(cloudStoreACSPath);
					DialogManager.ShowDialog(vm);
					return vm.DialogResult == true;
				}
				// A cloud store targeted at a standalone server returns false without showing
				// anything.
				return false;
            }
            else//register folder
            {
                RegisterDataSpaceItemViewModelbase vm;
                if (isPub2StandaloneServer)//the AddDataStore dialog does not support publishing to standalone server
                {
                    vm = new RegisterFolderViewModel(serverURL, 
                       wlModel != null ? wlModel.GetServerConnectionID().ToString() : gpToolModel.GetServerConnectionID().ToString(), true);
                }
                else if (openOldUI)//old pane
                {
                    vm = new RegisterFolderViewModel(serverURL, true);
                }
                else //the current pane
                {
                    ManageDataStoresPaneViewModel _manageDataStoresPaneVM = FrameworkApplication.DockPaneManager.Find("esri_sharing_manageDataStoresPane") as ManageDataStoresPaneViewModel;
                    if (_manageDataStoresPaneVM == null)
                        return false;
                    while (!_manageDataStoresPaneVM.Initialized)
                        await Task.Delay(300);
                    if (!_manageDataStoresPaneVM.PublisherHasRegisterDataStorePrivilege)
                    {
                        DialogManager.ShowMessageBox(Properties.Resources.AnalyzerPublisherDoesNotHaveRegisterDataStorePrivilege,
                        Properties.Resources.ErrorTitle, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        return false;
                    }

                    vm = new RegisterPortalDataStoreViewModel(serverURL, esriDataStoreType.esriDataStoreTypeFolder, true, _manageDataStoresPaneVM);
                    await (vm as RegisterPortalDataStoreViewModel).InitAsync();
                }

                // Folder registration uses only the displayed string; the actual connection string
                // is not read on this path.
                vm.PublisherFolderPath = displayConnectionString;
                DialogManager.ShowDialog(vm);
                return vm.DialogResult == true;
            }
        }

        /// <summary>
        /// Determine if analyze the package need to open the old sharing UI in the Sharing Pane
        /// </summary>
        /// <param name="sharingPaneVM"></param>
        /// <returns>true: need to open the old sharing pane, false: open the current sharing pane</returns>
        private async Task<bool> ShowOldPane(SharingPaneViewModel sharingPaneVM)
        {
            // A missing pane, or a current view model that is not a package view model, falls back
            // to the old UI.
            if (sharingPaneVM == null)
                return true;

            var wlModel = sharingPaneVM.CurrentViewModel as PackageViewModelBase;
            var gpToolModel = sharingPaneVM.CurrentViewModel as PackageViewModelBase;
            if (wlModel == null && gpToolModel == null)
                return true;
            var portalVer = wlModel != null ? wlModel.DockPaneVM.PortalVersion : gpToolModel.DockPaneVM.PortalVersion;
            // Portal 7.3 or later uses the current pane, and 6.4 or earlier uses the old one. A
            // version in between, such as 7.0, is settled by the hosted server below.
            if (portalVer >= new Version("7.3"))//data broswer page: the current Sharing Pane
                return false;
            else if (portalVer <= new Version("6.4"))//the old Sharing Pane
                return true;

            //hosting GIS server 10.7: old pane; hosting GIS server > 10.7: data broswer page:the current Sharing Pane
            var svrConns = await SharingModule.GetServerConnectionsAsync(portalOnly: true);
            // Only the first hosted server decides: version 10.7 means the old pane, and any other
            // version the current pane. With no hosted server, the old pane is used.
            foreach (var item in svrConns)
            {
                if (item.Value.m_isHosted)
                {
                    if (item.Value.m_serverVersion == 10.7)
                        return true;
                    else
                        return false;
                }
            }
            return true;
        }
    }
}
