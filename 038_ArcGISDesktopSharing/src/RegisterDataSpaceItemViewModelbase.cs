/*
 * Registers or edits a data store (a folder, an enterprise database, a cloud store or a NoSQL
 * store) with a federated or standalone server, and holds the state behind the dialog that does
 * it. One object serves all four kinds: the IsDatabase, IsCloudStore and IsNoSQL flags, checked in
 * that order with folder as the fallback, decide which rule CreateEnabled, Title, DisplayText and
 * OnCreate use. Property setters cascade: a publisher value is copied to the server side while the
 * matching "same" flag is on, validation reruns, and CreateEnabled change notices make the view
 * ask again whether the create button is enabled. In edit mode, the _editModeOriginal* fields are
 * compared against the current values to detect real changes. OnCreate marks the model busy and
 * dispatches to a kind-specific method. That method calls the data store service on QueuedTask,
 * fills _newlyAddedorEditedItem and passes the dialog to the manage-data-stores pane.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Sharing.Views;
using ArcGIS.Desktop.Sharing.Properties;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
    /// <summary>
    /// Base view model for the register and edit data store dialogs. Virtual members such as
    /// CheckNFSAllowedServer, CheckCDWDatabase, GetServerVersion and UpdateFederatedServerInfo let
    /// derived view models add checks, and ValidatePasswordEditPortalDS changes its behaviour when
    /// the instance is a RegisterPortalDataStoreViewModel.
    /// </summary>
    class RegisterDataSpaceItemViewModelbase : ViewModelBase
    {
        /// <summary>
        /// Path prefixes joined to a display name to build the item name on the server, for example
        /// "/fileShares/" + "Rasters" gives "/fileShares/Rasters" in OnFolderCreate; the database
        /// and cloud store prefixes are used the same way in their create methods.
        /// </summary>
        public static readonly string _fileSharePathOnServer = "/fileShares/";
        public static readonly string _enterpriseDatabasesPathOnServer = "/enterpriseDatabases/";
        public static readonly string _cloudStorePathOnServer = "/cloudStores/";
        public static readonly string _noSQLStorePathOnServer = "/nosqlDatabases/";

        // folder

        /// <summary>
        /// The folder name
        /// </summary>
        protected string _folderName;
        /// <summary>
        /// The folder path on server
        /// </summary>
        protected string _serverFolderPath;
        /// <summary>
        /// Holds the path chosen for the "new server path" option separately from ServerFolderPath,
        /// so selecting IsNewServerPath again copies it back even after another option overwrote
        /// ServerFolderPath.
        /// </summary>
        protected string _newServerFolderPath;
        /// <summary>
        /// The folder path on publisher
        /// </summary>
        protected string _publisherFolderPath;
        /// <summary>
        /// Machine that the publisher folder path belongs to; it is compared case-insensitively
        /// with the local machine name to decide whether an edited folder is remote.
        /// </summary>
        protected string _hostName;
        /// <summary>
        /// NFS host and share fields are used instead of ServerFolderPath when IsNFSHostAndPath is
        /// on; both must be non-blank for the folder to be creatable in that mode.
        /// </summary>
        protected string _nfsHostname;
        protected string _nfsSharePath;

        /// <summary>
        /// Both validity flags start true, so a blank form shows no path errors before anything is
        /// typed. The "same path" flag also starts true, so the server path mirrors the publisher
        /// path by default.
        /// </summary>
        protected bool _validServerFolderPath = true;
        protected bool _validPublisherFolderPath = true;
        protected bool _isSamePublisherFolderPath = true;
        protected bool _isNewServerPath;
        protected bool _isNFSHostAndPath;
        /// <summary>
        /// Values captured from the data store being edited; CreateFolderEnabled,
        /// CreateDatabaseEnabled and HasConnectionEdits compare the live fields against these to
        /// tell whether an edit changed anything.
        /// </summary>
        protected string _editModeOriginalFolderHostName;
        protected string _editModeOriginalServerFolderPath;
        protected string _editModeOriginalPublisherFolderPath;
        protected string _editModeOriginalNFSHostname;
        protected string _editModeOriginalNFSSharePath;
        protected bool _editModeOriginalIsSamePublisherFolderPath;
        protected bool _editModeOriginalIsNFSHostAndPath;
        protected bool _editModeOriginalShareWithEveryone;
        protected bool _editModeOriginalShareWithMyOrganization;
        protected string _editModeOriginalSharedGroupIDs;
        protected string[] _editModeOriginalServerIds;

        // database

        /// <summary>
        /// The database name
        /// </summary>
        protected string _databaseName;
        /// <summary>
        /// connection info on publisher
        /// </summary>
        protected string _publisherDatabaseDisplayString;
        /// <summary>
        /// A database connection is held in three forms: the connection string used in analyzer
        /// mode and in edits, the .sde file path used by the non-analyzer register calls, and the
        /// display string shown in the UI and checked for authentication mode.
        /// </summary>
        protected string _publisherDatabaseConnectionString;
        protected string _publisherDatabaseSdeFilePath;
        /// <summary>
        /// The connection on server
        /// </summary>
        protected string _serverDatabaseDisplayString;
        protected string _serverDatabaseConnectionString;
        protected string _serverDatabaseSdeFilePath;
        /// <summary>
        /// Last server-side connection the user picked, kept apart from the _server* fields so that
        /// setting IsNewServerDatabaseConnection true can restore it into them.
        /// </summary>
        protected string _newServerDatabaseDisplayString;
        protected string _newServerDatabaseConnectionString;
        protected string _newServerDatabaseSdeFilePath;

        protected bool _isNewServerDatabaseConnection;

        /// <summary>
        /// Connection strings of the store being edited; an empty original is treated as "nothing
        /// to compare", so that field never counts as changed in HasConnectionEdits.
        /// </summary>
        protected string _editModeOriginalPublisherConnectionString;
        protected string _editModeOriginalServerConnectionString;
        protected bool _editModeOriginalIsSamePublisherDatabaseConnection;
        protected bool _isSamePublisherDatabaseConnection = true;

        /// <summary>
        /// Error flags and messages bound to the view. ValidatePasswordEditPortalDS sets them with
        /// Resources.ReenterPassword and later clears only the flags whose message still equals
        /// that text, so errors from other sources are left in place.
        /// </summary>
        protected bool _invalidPublisherConnectionSdePath;
        protected bool _invalidServerConnectionSdePath;
        protected bool _invalidAuthenticationType;
        protected string _invalidPublisherConnectionErrorMessage;
        protected string _invalidServerConnectionErrorMessage;

        /// <summary>
        /// Set from the display string of each newly picked or imported database connection, and
        /// shown through InvalidDatabaseErrorMessage.
        /// </summary>
        protected bool _invalidDatabaseType;
        protected string _invalidDatabaseErrorMessage;

        // cloud storage
        /// <summary>
        /// The cloud store name
        /// </summary>
        protected string _cloudStoreName;
        /// <summary>
        /// connection info on publisher
        /// </summary>
        protected string _cloudStoreDisplayString;
        /// <summary>
        /// Cloud store connection string read from the .acs file, and that file's path; the path is
        /// required for a non-edit create and is used by the non-analyzer register call.
        /// </summary>
        protected string _cloudStoreConnectionString;
        protected string _cloudStoreAcsFilePath;

        protected string _editModeOriginalCloudStoreConnectionString;

        /// <summary>
        /// A non-empty message here disables create for cloud stores outside the edit-mode
        /// comparison path, whatever the flag says.
        /// </summary>
        protected string _invalidCloudStoreConnectionErrorMessage;
        protected bool _invalidCloudStoreConnectionAcsPath;

        // No SQL storage
        /// <summary>
        /// The NoSQL store name
        /// </summary>
        protected string _noSQLStoreName;
        /// <summary>
        /// connection info on publisher
        /// </summary>
        protected string _noSQLStoreDisplayString;
        /// <summary>
        /// NoSQL connection string built by NoSQLConnectionViewModel; edit mode compares it with
        /// _editModeOriginalNoSQLStoreConnectionString by plain string equality.
        /// </summary>
        protected string _noSQLStoreConnectionString;

        protected string _editModeOriginalNoSQLStoreConnectionString;

        protected string _invalidNoSQLStoreConnectionErrorMessage;

        // general
        protected bool _isDatabase;
        /// <summary>
        /// Kind flags. CreateEnabled, Title, DisplayText and OnCreateInternal test database, then
        /// cloud store, then NoSQL, and fall back to folder when none of those three is set.
        /// </summary>
        protected bool _isFolder;
        protected bool _isCloudStore;
        protected bool _isNoSQL;

        /// <summary>
        /// Enable rule for folders. In edit mode, for items that are not portal data store items,
        /// it first rejects edits that change nothing, then applies the same field rules as a new
        /// registration.
        /// </summary>
        public bool CreateFolderEnabled
        {
            get
            {
                if (IsEditMode)
                {
                    // For a remote host the first test returns false. The else-if is then reached
                    // only when HostName is blank, and it returns false when the same-path flag,
                    // publisher path and server path all still equal their non-empty originals,
                    // compared case-insensitively. Example: original publisher "\\fs\img",
                    // original server "D:\img", neither changed, so the button stays disabled.
                    if (_dataStoreToEdit == null || !_dataStoreToEdit.IsPortalDataStoreItem)
                    {
                        if (!string.IsNullOrWhiteSpace(HostName) && !HostName.Equals(GetHostName(), StringComparison.OrdinalIgnoreCase)) // remote path cannot be edited, switch back to the orginal and no changes made
                            return false;
                        else if (((!string.IsNullOrWhiteSpace(HostName) && !HostName.Equals(GetHostName(), StringComparison.OrdinalIgnoreCase)) || string.IsNullOrWhiteSpace(HostName)) // remote path->current path, unlike other cases, any way the edit matters and need validation
                                    &&
                                    (_editModeOriginalIsSamePublisherFolderPath == _isSamePublisherFolderPath &&
                                     !string.IsNullOrEmpty(_editModeOriginalPublisherFolderPath) && _editModeOriginalPublisherFolderPath.Equals(_publisherFolderPath, StringComparison.OrdinalIgnoreCase) &&
                                     !string.IsNullOrEmpty(_editModeOriginalServerFolderPath) && _editModeOriginalServerFolderPath.Equals(_serverFolderPath, StringComparison.OrdinalIgnoreCase)))  // not an remote path and no significant changes made
                            return false;
                    }
                }

                // Field rules: the publisher path must be valid and non-blank and the name
                // non-blank. Then either the server path mirrors the publisher path, or a separate
                // server path is valid and non-blank, or in NFS mode both host and share are
                // filled. Example: name "Imagery", publisher "\\fs\img", same-path off, server
                // "\\fs\img" is marked invalid by ValidateServerFolderPath, so the result is
                // false.
                return
                    ValidPublisherFolderPath
                    &&
                    !string.IsNullOrWhiteSpace(FolderName)
                    &&
                    !string.IsNullOrWhiteSpace(PublisherFolderPath)
                    &&
                    (
                        IsSamePublisherFolderPath
                        ||
                        (!IsSamePublisherFolderPath &&
                            (
                                (!IsNFSHostAndPath && ValidServerFolderPath && !string.IsNullOrWhiteSpace(ServerFolderPath))
                                ||
                                (IsNFSHostAndPath && !string.IsNullOrWhiteSpace(NFSHostname) && !string.IsNullOrWhiteSpace(NFSSharePath))
                            )
                        )
                    );
            }
        }
        /// <summary>
        /// Gets or sets the name of the folder.
        /// </summary>
        /// <value>The name of the folder.</value>
        public string FolderName
        {
            get { return _folderName; }
            set
            {
                // The name identifies the registered item on the server, so edits ignore new
                // values without raising any notice; the CreateEnabled notice below is raised
                // because the enable rule reads FolderName.
                if (IsEditMode)
                    return;
                SetProperty(ref _folderName, value, () => FolderName);
                NotifyPropertyChanged("CreateEnabled");
            }
        }
        /// <summary>
        /// Virtual so derived view models can change when the publisher path counts as empty for
        /// the view.
        /// </summary>
        public virtual bool EmptyPublisherFolderPath
        {
            get { return string.IsNullOrEmpty(PublisherFolderPath); }
        }

        /// <summary>
        /// Gets or sets the publisher file path
        /// </summary>
        /// <value>The publisher file path</value>
        public string PublisherFolderPath
        {
            get { return _publisherFolderPath;}
            set  
            {
                // The publisher path is validated before the server path, because server validity
                // compares against the publisher value. While same-path is on, the value is copied
                // through the ServerFolderPath setter, which runs both validations again and
                // raises its own notices.
                SetProperty(ref _publisherFolderPath, value, () => PublisherFolderPath);
                ValidatePublisherFolderPath();
                ValidateServerFolderPath();

                if (IsSamePublisherFolderPath)
                    ServerFolderPath = value;

                NotifyPropertyChanged("EmptyPublisherFolderPath");
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the publisher host name
        /// </summary>
        /// <value>The publisher host name</value>
        public string HostName
        {
            get { return _hostName; }
            set
            {
                // This setter raises no IsRemotePath or PublisherFolderPathOn notice;
                // SetPublisherFolderHostname raises them after it sets the host.
                SetProperty(ref _hostName, value, () => HostName);
            }
        }

        public bool IsRemotePath
        {
            get
            {
                // True only while editing a folder whose recorded host is non-blank and differs
                // from this machine; the comparison ignores case. Example: host "gis01" on machine
                // "GIS01" is not remote.
                return IsEditMode && !string.IsNullOrWhiteSpace(HostName) && !GetHostName().Equals(HostName, StringComparison.OrdinalIgnoreCase);
            }
        }

        public bool EmptyServerFolderPath
        {
            get
            {
                // With same-path on, the server side is never reported empty because it mirrors
                // the publisher path.
                if (IsSamePublisherFolderPath)
                    return false;

                // The new-path option only needs ServerFolderPath; every other case is judged by
                // the NFS fields, and either one being empty counts as empty.
                if (IsNewServerPath)
                    return string.IsNullOrEmpty(ServerFolderPath);

                return 
                    string.IsNullOrEmpty(this.NFSHostname) 
                    ||
                    string.IsNullOrEmpty(this.NFSSharePath);
            }
        }
        /// <summary>
        /// Gets or sets data store path 
        /// </summary>
        /// <value>The data store path</value>
        public string ServerFolderPath
        {
            get { return _serverFolderPath; }
            set
            {
                // Server validity is computed first; the publisher check then runs so that both
                // flags reflect the current pair of paths.
                SetProperty(ref _serverFolderPath, value, () => ServerFolderPath);
                ValidateServerFolderPath();
                ValidatePublisherFolderPath();  // check to see whether the publisher and server paths are the same

                NotifyPropertyChanged("EmptyServerFolderPath");
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        public string NewServerFolderPath
        {
            get { return _newServerFolderPath; }
            set  
            {
                // ServerFolderPath is only updated when SetProperty reports a change, so assigning
                // the same value again does not rerun validation. The push happens whichever
                // server-path option is selected.
                if (SetProperty(ref _newServerFolderPath, value, () => NewServerFolderPath))
                    ServerFolderPath = _newServerFolderPath;
            }
        }

        public string NFSHostname
        {
            get { return _nfsHostname; }
            set
            {
                // Dependent notices are raised only on an actual change; both NFS fields feed
                // EmptyServerFolderPath and the NFS branch of CreateFolderEnabled.
                if (SetProperty(ref _nfsHostname, value, () => NFSHostname))
                {
                    NotifyPropertyChanged("EmptyServerFolderPath");
                    NotifyPropertyChanged("CreateEnabled");
                }
            }
        }

        public string NFSSharePath
        {
            get { return _nfsSharePath; }
            set
            {
                if (SetProperty(ref _nfsSharePath, value, () => NFSSharePath))
                {
                    NotifyPropertyChanged("EmptyServerFolderPath");
                    NotifyPropertyChanged("CreateEnabled");
                }
            }
        }

        public bool IsSamePublisherFolderPath
        {
            get { return _isSamePublisherFolderPath; }
            set
            {
                // Turning the option on copies the publisher path and forces the server path
                // valid, since an identical path cannot conflict with itself. Turning it off
                // leaves ServerFolderPath holding the copied value until another option or an edit
                // replaces it.
                SetProperty(ref _isSamePublisherFolderPath, value, () => IsSamePublisherFolderPath);
                if (value == true)
                {
                    ServerFolderPath = PublisherFolderPath; // set valid server path if the publisher path is valid
                    ValidServerFolderPath = true;   // set the server path valid to true if it's the same path as publisher's
                    NotifyPropertyChanged("EmptyServerFolderPath");
                    NotifyPropertyChanged("CreateEnabled");
                }
            }
        }

        public bool IsNewServerPath
        {
            get { return _isNewServerPath; }
            set
            {
                // Selecting the new-path option brings back the value held in NewServerFolderPath
                // and revalidates it against the publisher path.
                SetProperty(ref _isNewServerPath, value, () => IsNewServerPath);
                if (value == true)
                {
                    ServerFolderPath = NewServerFolderPath;
                    ValidateServerFolderPath();    // validate the folder path
                    NotifyPropertyChanged("EmptyServerFolderPath");
                    NotifyPropertyChanged("CreateEnabled");
                }
            }
        }

        public bool IsNFSHostAndPath
        {
            get { return _isNFSHostAndPath; }
            set
            {
                // CheckNFSAllowedServer runs on every assignment, on or off; dependent notices are
                // raised only when NFS mode is turned on.
                SetProperty(ref _isNFSHostAndPath, value, () => IsNFSHostAndPath);
                CheckNFSAllowedServer();
                if (_isNFSHostAndPath)
                {
                    NotifyPropertyChanged("EmptyServerFolderPath");
                    NotifyPropertyChanged("CreateEnabled");
                }
            }

        }

        /// <summary>
        /// Gets or sets the value for if the publisher folder path is valid
        /// </summary>
        /// <value>The value for if the publisher folder path is valid </value>
        public bool ValidPublisherFolderPath
        {
            get { return _validPublisherFolderPath; }
            set { SetProperty(ref _validPublisherFolderPath, value, () => ValidPublisherFolderPath); }
        }

        /// <summary>
        /// Gets or sets the value for if server folder path is valid
        /// </summary>
        /// <value>The value for if server folder path is valid</value>
        public bool ValidServerFolderPath
        {
            get { return _validServerFolderPath; }
            set { SetProperty(ref _validServerFolderPath, value, () => ValidServerFolderPath); }
        }

        /// <summary>
        /// Titles and prompts switch between register and edit wording according to IsEditMode.
        /// </summary>
        public string FolderTitle => IsEditMode ? SharingPaneViewRes.EditRegisterFolder : SharingPaneViewRes.RegisterFolder;
        public virtual string FolderDisplayText => IsEditMode ? SharingPaneViewRes.EditRegisteredFolderFederatedServer : SharingPaneViewRes.ProvideConnectionDetailsDataStore;
        public string PublisherFolderPathOn => string.Format(SharingPaneViewRes.PublisherFolderPathOn, HostName);
        /// <summary>
        /// Server and NFS paths are fixed once a folder is registered, so these are false in edit
        /// mode, and the tooltips below then show the "disabled" text instead.
        /// </summary>
        public bool AllowUpdateServerPath =>  !IsEditMode;
        public bool AllowUpdateNFSPath => !IsEditMode;

        public string NFSHostAndPathTooltip
        {
            get
            {
                // While editing a folder that was not registered with an NFS host and path, the
                // tooltip explains why that option is unavailable.
                if (IsEditMode && !IsNFSHostAndPath)
                    return SharingPaneViewRes.NFSHostAndPathDisableTooltip;
                return SharingPaneViewRes.NFSHostAndPathTooltip;
            }
        }

        public string SamePublisherFolderPathTooltip
        {
            get
            {
                if (!AllowUpdateServerPath)
                    return SharingPaneViewRes.UpdateServerPathDisableTooltip;
                return SharingPaneViewRes.SamePublisherFolderPathTooltip;
            }
        }

        public string NewPathTooltip
        {
            get
            {
                if (!AllowUpdateServerPath)
                    return SharingPaneViewRes.UpdateServerPathDisableTooltip;
                return SharingPaneViewRes.NewPathTooltip;
            }
        }

        protected string GetHostName()
        {
            // Local machine name; stored as HostName and compared against it to detect remote
            // folders.
            return System.Environment.MachineName;
        }

        internal async Task<Tuple<bool, string>> OnFolderCreate()
        {
            // The guard goes through the virtual CreateEnabled, so a derived override can block
            // creation even if the folder rule passes.
            if (!CreateEnabled)
                return new Tuple<bool, string>(false, "CreateEnabled is false");

            // The progressor is passed to QueuedTask.Run, so progress is shown for the duration of
            // the service call; it is disposed when the awaited task finishes.
            using (var progSource = new ProgressorSource(Properties.Resources.RegisteringDataStoreServer))
            {
                return await QueuedTask.Run(async () =>
                {
                    try
                    {
                        // Identifies the current project to the data store service.
                        int repositoryID = Project.Current.GetID();
                        bool success = false;
                        string errorDescription = "";
                        // Clears any error text left from an earlier attempt before the new call
                        // can set it.
                        ErrorDescription = "";

                        // The active portal is passed as the user for federated and edit calls;
                        // standalone calls use _serverConnectionID instead.
                        string activeUser = await SignOn.GetActivePortalAsync();
                        // Editing sends an empty server path when same-path is on, plus
                        // _fullNameOnServer to identify the existing item. Each service call
                        // reports its outcome through the ref success and errorDescription
                        // arguments.
                        if (IsEditMode)
                            SharingModule.DataStoreManagerSubService.EditFolderConnection(repositoryID, activeUser, _federatedServerURL, FolderName, PublisherFolderPath,
                                IsSamePublisherFolderPath ? "" : ServerFolderPath, IsSamePublisherFolderPath, _fullNameOnServer, ref success, ref errorDescription);
                        else if(_toStandaloneServer)
                        {
                            // The standalone "2" variants address the server by
                            // _serverConnectionID. "Shared" registers a single path; "Replicated"
                            // also sends the separate server path.
                            if (IsSamePublisherFolderPath)
                                SharingModule.DataStoreManagerSubService.RegisterSharedFolder2(repositoryID, _serverConnectionID, FolderName, PublisherFolderPath, ref success, ref errorDescription);
                            else
                                SharingModule.DataStoreManagerSubService.RegisterReplicatedFolder2(repositoryID, _serverConnectionID, FolderName, PublisherFolderPath, ServerFolderPath, ref success, ref errorDescription);
                        }
                        else
                        {
                            // The federated variants address the server through the active portal
                            // and _federatedServerURL, with the same shared or replicated choice.
                            if (IsSamePublisherFolderPath)
                                SharingModule.DataStoreManagerSubService.RegisterSharedFolder(repositoryID, activeUser, _federatedServerURL, FolderName, PublisherFolderPath, ref success, ref errorDescription);
                            else
                                SharingModule.DataStoreManagerSubService.RegisterReplicatedFolder(repositoryID, activeUser, _federatedServerURL, FolderName, PublisherFolderPath, ServerFolderPath, ref success, ref errorDescription);
                        }

                        // On failure the message box title follows edit or register mode,
                        // DialogResult stays unset so the dialog remains open, and the service
                        // text is returned.
                        if (!success)
                        {
                            ErrorDescription = errorDescription;
                            DialogManager.ShowMessageBox(errorDescription, IsEditMode ? Resources.WindowTitleEditRegisterFolder : Resources.WindowTitleRegisterFolder, MessageBoxButton.OK, MessageBoxImage.Error);
                            return new Tuple<bool, string>(success, errorDescription);
                        }
                        // The item handed to the pane is filled in from the form. folderClientPath
                        // is written only for a separate server path, and name is the
                        // "/fileShares/" prefix plus the folder name.
                        _newlyAddedorEditedItem.isManaged = false;
                        _newlyAddedorEditedItem.dataStoreValidation = esriDataStoreValidation.esriDataStoreValidationValid;
                        if (!IsSamePublisherFolderPath)
                            _newlyAddedorEditedItem.folderClientPath = ServerFolderPath;
                        _newlyAddedorEditedItem.folderPath = PublisherFolderPath;
                        _newlyAddedorEditedItem.isFolder = true;
                        _newlyAddedorEditedItem.displayName = FolderName;
                        _newlyAddedorEditedItem.name = _fileSharePathOnServer + FolderName;
                        // Only drive-letter paths record this machine as host; UNC paths leave
                        // hostName as it was.
                        if (PathIsLocal(PublisherFolderPath))
                            _newlyAddedorEditedItem.hostName = GetHostName();

                        // The item must be filled before AddItemToPane, because the pane receives
                        // this view model and reads the item from it; DialogResult is set
                        // afterwards.
                        AddItemToPane();
                        DialogResult = true;
                        return new Tuple<bool, string>(success, "");
                    }
                    catch (Exception ex)
                    {
                        // An exception becomes a false result carrying its message; no message box
                        // is shown and DialogResult is left unchanged.
                        return new Tuple<bool, string>(false, "Register database failed with an exception: " + ex.Message);
                    }
                }, progSource.Progressor);
            }            
        }

        protected bool PathIsLocal(string path)
        {
            // Detects a drive-letter path. Blank input is not local, and a two-character input
            // needs a letter followed by a colon, for example "D:".
            if (string.IsNullOrWhiteSpace(path))
                return false;
            if (path.Length == 2)
                return Char.IsLetter(path[0]) && path[1] == ':';
            if (path.Length < 3)
                return false;
            // Longer paths also need a separator after the colon: "D:\data" and "D:/data" pass,
            // while "\\srv\share", "D:data" and "1:\x" fail.
            return Char.IsLetter(path[0]) && path[1] == ':' && (path[2] == '/' || path[2] == '\\');
        }

        /// <summary>
        /// Brings up the folder browser dialog and sets the FolderPath value to the selected path
        /// </summary>
        protected void BrowsePublisherFolderPath()
        {
            var folderPath = BrowseFolderPath();
            // A cancelled or empty browse returns "", which leaves the current path untouched.
            if (!string.IsNullOrWhiteSpace(folderPath))
                this.PublisherFolderPath = folderPath;
        }
        internal void SetPublisherFolderHostname()
        {
            // Setting the host to this machine makes IsRemotePath false. The extra notices are
            // needed because the HostName setter raises only its own change.
            this.HostName = GetHostName();                                      // add local host name 
            ValidatePublisherFolderPath();
            NotifyPropertyChanged("CreateEnabled");
            NotifyPropertyChanged("IsRemotePath");
            NotifyPropertyChanged("PublisherFolderPathOn");
        }

        protected static string BrowseFolderPath()
        {
            // Opens the folder browse dialog at the Computer location with single selection. It
            // returns the first selected item's path, or "" when the dialog is cancelled or
            // nothing is selected.
            var browseFilter = new BrowseEnvironment("esri_browseDialogFilters_folders");
            browseFilter.Title = Properties.Resources.BrowseForFolder;
            browseFilter.IsSaveMode = false;
            browseFilter.SaveLocation = true;
            browseFilter.IsMultipleSelect = false; //no multiselect
            browseFilter.InitialLocation = "esri_browsePlaces_Computer";

            string folderPath = "";
            if (BrowseDialog.ShowDialog(browseFilter) == true)
            {
                ArcGIS.Desktop.Core.Item item = browseFilter.SelectedItems.FirstOrDefault();
                if (item != null)
                    folderPath = item.Path;
            }

            return folderPath;
        }

        /// <summary>
        /// Checks if the publisher folder path
        /// is valid and sets the correct property
        /// to true or false
        /// </summary>
        protected void ValidatePublisherFolderPath()
        {
            // A blank path returns early and leaves ValidPublisherFolderPath as it was;
            // CreateFolderEnabled still rejects a blank path on its own.
            if (string.IsNullOrWhiteSpace(PublisherFolderPath))
                return;

            //test if publisher folder path is UNC or on server
            if (SharingUtilities.IsValidFolderPath(PublisherFolderPath))
                ValidPublisherFolderPath = true;
            else
                ValidPublisherFolderPath = false;
        }

        /// <summary>
        /// Checks if the server folder path
        /// is valid and sets the correct property
        /// to true or false
        /// </summary>
        protected void ValidateServerFolderPath()
        {
            // There is nothing to conflict with when the server path mirrors the publisher path or
            // no publisher path exists yet, so the server side counts as valid.
            if (IsSamePublisherFolderPath || string.IsNullOrWhiteSpace(PublisherFolderPath))
            {
                ValidServerFolderPath = true;
                return;
            }

            // Trailing backslashes and then trailing slashes are trimmed before comparing. For
            // example, "\\fs\Data\" and "\\FS\data" both reduce to the same text ignoring case,
            // which marks the server path invalid.
            var cleanPublisherFolderRaw = PublisherFolderPath;
            if (!string.IsNullOrWhiteSpace(cleanPublisherFolderRaw))
                cleanPublisherFolderRaw = cleanPublisherFolderRaw.TrimEnd('\\').TrimEnd('/');
            var cleanServerFolderRaw = ServerFolderPath;
            if (!string.IsNullOrWhiteSpace(cleanServerFolderRaw))
                cleanServerFolderRaw = cleanServerFolderRaw.TrimEnd('\\').TrimEnd('/');
            // NFS mode skips this comparison. A null ServerFolderPath never equals the publisher
            // text, so a missing server path is judged valid here and left to the blank checks in
            // CreateFolderEnabled.
            if (!IsSamePublisherFolderPath && !IsNFSHostAndPath && !string.IsNullOrWhiteSpace(PublisherFolderPath) && cleanPublisherFolderRaw.Equals(cleanServerFolderRaw, StringComparison.OrdinalIgnoreCase))
            {
                ValidServerFolderPath = false;
                return;
            }
            ValidServerFolderPath = true;
        }

        /// <summary>
        /// Brings up the folder browser dialog and sets the FolderPath value to the selected path
        /// </summary>
        protected void BrowseServerFolderPath()
        {
            var folderPath = BrowseFolderPath();
            // The chosen folder goes through NewServerFolderPath, so it is remembered for the
            // new-path option and also pushed into ServerFolderPath.
            if (!string.IsNullOrWhiteSpace(folderPath))
                this.NewServerFolderPath = folderPath;
        }

        /// <summary>
        /// Called each time IsNFSHostAndPath is assigned; the base class does nothing here.
        /// </summary>
        internal virtual void CheckNFSAllowedServer()
        {
        }

        #region Database
        public bool CreateDatabaseEnabled
        {
            get
            {
                // This getter has a side effect: it first resets CreateDisabledToolTip to the
                // missing-fields text, and each rejection below overwrites it, so the tooltip
                // names the first failing reason in check order.
                CreateDisabledToolTip = SharingPaneViewRes.RequiredFieldsMissing;
                if (IsEditMode)
                {
                    // Portal data store items skip both edit-only rejections; other items are
                    // rejected when a separate connection is identical to the publisher one, or
                    // when nothing was edited.
                    if (_dataStoreToEdit == null || !_dataStoreToEdit.IsPortalDataStoreItem)
                    {
                        // trying to turn egdb into sameconnection, which is wrong
                        if (!IsSamePublisherDatabaseConnection && 
                            !string.IsNullOrWhiteSpace(_publisherDatabaseConnectionString) &&
                            _publisherDatabaseConnectionString.Equals(_serverDatabaseConnectionString))
                        {
                            CreateDisabledToolTip = SharingPaneViewRes.NewConnectionIsTheSame;
                            return false;
                        }

                        // no publisher, publisher connection same
                        // publisher, not publisher, password updated, previous password info was not saved
                        if ((_editModeOriginalIsSamePublisherDatabaseConnection == _isSamePublisherDatabaseConnection &&
                            !string.IsNullOrEmpty(_editModeOriginalPublisherConnectionString) &&
                            _editModeOriginalPublisherConnectionString.Equals(_publisherDatabaseConnectionString) &&
                            string.IsNullOrEmpty(_editModeOriginalServerConnectionString) &&
                            string.IsNullOrEmpty(_serverDatabaseConnectionString)) ||
                            (!string.IsNullOrEmpty(_editModeOriginalServerConnectionString) &&
                            _editModeOriginalServerConnectionString.Equals(_serverDatabaseConnectionString)))
                        {
                            // The no-edit case is reached either when the same-connection flag and
                            // the publisher string equal their originals while no server string
                            // existed before or now, or when a previous server string is
                            // unchanged. Example: original server "SERVER=a" still "SERVER=a", so
                            // the button is disabled with NoEditsWereMade.
                            CreateDisabledToolTip = Resources.NoEditsWereMade;
                            return false;
                        }
                    }
                }

                // Checked against the server display string; in database mode
                // IsAuthenticationBased matches only text containing
                // "AUTHENTICATION_MODE=AZUREADMFA".
                if (IsAuthenticationBased(_serverDatabaseDisplayString))
                {
                    CreateDisabledToolTip = SharingPaneViewRes.InvalidSDEAuthentication;
                    return false;   // can not choose operating system authentication because that causes ssl authentication and need username and password
                }

                if (IsInvalidDatabaseType(_serverDatabaseDisplayString))
                {
                    CreateDisabledToolTip = InvalidDatabaseErrorMessage;
                    return false;
                }

                // Outside edit mode the same duplicate-connection rejection applies, but only once
                // a publisher .sde file has been chosen.
                if (!IsSamePublisherDatabaseConnection &&
                    !string.IsNullOrWhiteSpace(_publisherDatabaseConnectionString) && !string.IsNullOrWhiteSpace(_publisherDatabaseSdeFilePath) &&
                    _publisherDatabaseConnectionString.Equals(_serverDatabaseConnectionString))
                {
                    CreateDisabledToolTip = SharingPaneViewRes.NewConnectionIsTheSame;
                    return false;
                }

                // A name, a publisher display string and a publisher .sde path are always
                // required; a separate server connection also needs its display string and .sde
                // path.
                return
                    !string.IsNullOrWhiteSpace(DatabaseName)
                    &&
                    !string.IsNullOrWhiteSpace(PublisherDatabaseDisplayString)
                    &&
                    !string.IsNullOrWhiteSpace(_publisherDatabaseSdeFilePath)
                    &&
                    (
                        IsSamePublisherDatabaseConnection ||
                        (!string.IsNullOrWhiteSpace(ServerDatabaseDisplayString) && !string.IsNullOrWhiteSpace(_serverDatabaseSdeFilePath))
                    );
            }
        }

        /// <summary>
        /// Gets or sets the name of the database.
        /// </summary>
        /// <value>The name of the database.</value>
        public string DatabaseName
        {
            get { return _databaseName; }
            set
            {
                // Edits return early, so the registered name cannot change.
                if (IsEditMode)  //cannot be edited
                    return;

                SetProperty(ref _databaseName, value, () => DatabaseName);
                NotifyPropertyChanged("CreateEnabled");
            }
        }
        /// <summary>
        /// Virtual so derived view models can change when the publisher connection counts as unset.
        /// </summary>
        public virtual bool EmptyPublisherDatabaseDisplayString
        {
            get { return string.IsNullOrEmpty(PublisherDatabaseDisplayString); }
        }

        /// <summary>
        /// Gets or sets the database path
        /// </summary>
        /// <value>The database path </value>
        public string PublisherDatabaseDisplayString
        {
            get { return _publisherDatabaseDisplayString; }
            set
            {
                // CheckCDWDatabase runs first. With same-connection on, the value is copied
                // through the ServerDatabaseDisplayString setter, which itself runs
                // ValidatePasswordEditPortalDS, so the password check runs on both branches.
                SetProperty(ref _publisherDatabaseDisplayString, value, () => PublisherDatabaseDisplayString);
                CheckCDWDatabase();

                if (IsSamePublisherDatabaseConnection)
                    ServerDatabaseDisplayString = value;
                else
                    ValidatePasswordEditPortalDS();
                NotifyPropertyChanged("EmptyPublisherDatabaseDisplayString");
                NotifyPropertyChanged("PublisherDatabaseUIString");
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        public string PublisherDatabaseUIString
        {
            get
            {
                // Falls back to the "no connection set" text when the publisher display string is
                // empty.
                if (!EmptyPublisherDatabaseDisplayString)
                    return PublisherDatabaseDisplayString;
                return SharingPaneViewRes.NoDatabaseConnectionSet;
            }
        }

        public bool IsSamePublisherDatabaseConnection
        {
            get { return _isSamePublisherDatabaseConnection; }
            set
            {
                // Turning the option on copies all three publisher forms to the server fields. The
                // display string goes through its setter before the .sde path is copied, so
                // validation runs again afterwards with the full set.
                SetProperty(ref _isSamePublisherDatabaseConnection, value, () => IsSamePublisherDatabaseConnection);
                if (value == true)
                {
                    _serverDatabaseConnectionString = _publisherDatabaseConnectionString;
                    ServerDatabaseDisplayString = _publisherDatabaseDisplayString;       // set valid server path if the publisher path is valid
                    _serverDatabaseSdeFilePath = _publisherDatabaseSdeFilePath;
                    ValidatePasswordEditPortalDS();

                    // The authentication flag is taken from the publisher connection string here,
                    // while the display setter above has already computed it from the display
                    // string; the later value wins.
                    InvalidAuthenticationType = IsAuthenticationBased(_publisherDatabaseConnectionString);
                }
                NotifyPropertyChanged("EmptyServerDatabaseDisplayString");
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        public bool IsNewServerDatabaseConnection
        {
            get { return _isNewServerDatabaseConnection; }
            set
            {
                // Turning the option on restores the saved new-server strings. The authentication
                // check and password validation then run on the restored values.
                SetProperty(ref _isNewServerDatabaseConnection, value, () => IsNewServerDatabaseConnection);
                if (value == true)
                {
                    _serverDatabaseConnectionString = _newServerDatabaseConnectionString;
                    _serverDatabaseSdeFilePath = _newServerDatabaseSdeFilePath;
                    ServerDatabaseDisplayString = _newServerDatabaseDisplayString;
                    InvalidAuthenticationType = IsAuthenticationBased(ServerDatabaseDisplayString);
                    ValidatePasswordEditPortalDS();
                }
                NotifyPropertyChanged("EmptyServerDatabaseDisplayString");
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        protected bool HasConnectionEdits()
        {
            // Each kind compares only its own fields. Database: a same-connection flag change, a
            // non-empty original server or publisher string that differs by ordinal comparison, or
            // switching to same-connection while the publisher string differs from the original
            // server string.
            if (IsDatabase)
            {
                if (_editModeOriginalIsSamePublisherDatabaseConnection != _isSamePublisherDatabaseConnection)
                    return true;

                if (!string.IsNullOrEmpty(_editModeOriginalServerConnectionString) && 
                    !_editModeOriginalServerConnectionString.Equals(_serverDatabaseConnectionString))
                    return true;

                if (!string.IsNullOrEmpty(_editModeOriginalPublisherConnectionString) && 
                    !_editModeOriginalPublisherConnectionString.Equals(_publisherDatabaseConnectionString))
                    return true;

                if (_isSamePublisherDatabaseConnection &&
                    !string.IsNullOrEmpty(_editModeOriginalServerConnectionString) && !string.IsNullOrEmpty(_publisherDatabaseConnectionString) &&
                    !_editModeOriginalServerConnectionString.Equals(_publisherDatabaseConnectionString))  // trying to turn egdb into sameconnection
                    return true;
            }
            else if(IsCloudStore)
            {
                // Cloud store equality is decided by the service's IsSameCloudStoreConnection
                // rather than by comparing the text.
                if (!string.IsNullOrEmpty(_editModeOriginalCloudStoreConnectionString) &&
                    !SharingModule.DataStoreManagerSubService.IsSameCloudStoreConnection(_editModeOriginalCloudStoreConnectionString, _cloudStoreConnectionString))
                    return true;
            }
            else if (IsNoSQL)
            {
                // NoSQL strings are compared as exact text; an empty original never counts as an
                // edit.
                if (!string.IsNullOrEmpty(_editModeOriginalNoSQLStoreConnectionString) && _editModeOriginalNoSQLStoreConnectionString != _noSQLStoreConnectionString)
                    return true;
            }
            else
            {
                // Folder: a host that differs from a non-empty original counts as an edit, and so
                // does any host set when the original was empty.
                if (!string.IsNullOrEmpty(_editModeOriginalFolderHostName))
                {
                    if (!_editModeOriginalFolderHostName.Equals(this.HostName))
                        return true;
                }
                else if (!string.IsNullOrEmpty(HostName))
                    return true;
                // Either option flag differing from its original counts as an edit; path and NFS
                // fields are compared only when both flags are unchanged.
                if (_editModeOriginalIsSamePublisherFolderPath != _isSamePublisherFolderPath ||
                    _editModeOriginalIsNFSHostAndPath != _isNFSHostAndPath )
                    return true;
                else
                {
                    // These comparisons are case-sensitive, so "D:\data" against "d:\data" counts
                    // as an edit here, while CreateFolderEnabled ignores case.
                    if (!string.IsNullOrEmpty(_editModeOriginalServerFolderPath) &&
                        !_editModeOriginalServerFolderPath.Equals(_serverFolderPath))
                        return true;

                    if (!string.IsNullOrEmpty(_editModeOriginalPublisherFolderPath) &&
                        !_editModeOriginalPublisherFolderPath.Equals(_publisherFolderPath))
                        return true;

                    if (!string.IsNullOrEmpty(_editModeOriginalNFSHostname) && !_editModeOriginalNFSHostname.Equals(this.NFSHostname))
                        return true;

                    if (!string.IsNullOrEmpty(_editModeOriginalNFSSharePath) && !_editModeOriginalNFSSharePath.Equals(this.NFSSharePath))
                        return true;
                }
            }
            // False also covers every field whose original was empty, since those fields are never
            // compared.
            return false;
        }

        private void ValidatePasswordEditPortalDS()
        {
            // Applies only while editing a portal data store with this type; every other dialog
            // returns immediately.
            if (!IsEditMode || !(this is RegisterPortalDataStoreViewModel))
                return;

            // With no edits, the re-enter-password errors are cleared. Each flag is cleared only
            // if its message is still that text, so other errors such as an invalid .sde path
            // stay.
            if (!HasConnectionEdits())
            {
                if (Resources.ReenterPassword.Equals(InvalidPublisherConnectionErrorMessage) && InvalidPublisherConnectionSdePath) // user did not ignore the previous validation error
                    InvalidPublisherConnectionSdePath = false;
                if (Resources.ReenterPassword.Equals(InvalidServerConnectionErrorMessage) && InvalidServerConnectionSdePath) // user did not ignore the previous validation error
                    InvalidServerConnectionSdePath = false;
            }
            else
            {
                // if any connection string changes, the edit must have the password as the arcgis data store needs at least one connection string has credentials in order to store
                if (!string.IsNullOrEmpty(_publisherDatabaseConnectionString) && !_publisherDatabaseConnectionString.Contains("ENCRYPTED_PASSWORD="))
                {
                    // The publisher connection string lacks an encrypted password, so the user is
                    // asked to re-enter it.
                    InvalidPublisherConnectionErrorMessage = Resources.ReenterPassword;
                    InvalidPublisherConnectionSdePath = true;
                }
                else if (Resources.ReenterPassword.Equals(InvalidPublisherConnectionErrorMessage) && InvalidPublisherConnectionSdePath) // user did not ignore the previous validation error
                    InvalidPublisherConnectionSdePath = false;
                // The server string is checked only for a separate connection; with
                // same-connection on it mirrors the publisher string.
                if (!IsSamePublisherDatabaseConnection && !string.IsNullOrEmpty(_serverDatabaseConnectionString) && !_serverDatabaseConnectionString.Contains("ENCRYPTED_PASSWORD="))
                {
                    InvalidServerConnectionErrorMessage = Resources.ReenterPassword;
                    InvalidServerConnectionSdePath = true;
                }
                else if (Resources.ReenterPassword.Equals(InvalidServerConnectionErrorMessage) && InvalidServerConnectionSdePath) // user did not ignore the previous validation error
                    InvalidServerConnectionSdePath = false;
            }
        }

        public bool EmptyServerDatabaseDisplayString
        {
            get
            {
                // A mirrored server connection is never reported empty.
                if (IsSamePublisherDatabaseConnection)
                    return false;

                return string.IsNullOrEmpty(ServerDatabaseDisplayString);
            }
        }
        /// <summary>
        /// Gets or sets database path 
        /// </summary>
        /// <value>The database path</value>
        public string ServerDatabaseDisplayString
        {
            get { return _serverDatabaseDisplayString; }
            set
            {
                // Password validation and the authentication check run before the notices, so the
                // view reads the updated flags when it asks for CreateEnabled.
                SetProperty(ref _serverDatabaseDisplayString, value, () => ServerDatabaseDisplayString);
                ValidatePasswordEditPortalDS();

                InvalidAuthenticationType = IsAuthenticationBased(_serverDatabaseDisplayString);
                NotifyPropertyChanged("EmptyServerDatabaseDisplayString");
                NotifyPropertyChanged("NewServerDatabaseUIString");
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        public string NewServerDatabaseDisplayString
        {
            get { return _newServerDatabaseDisplayString; }
            set
            {
                // The push into ServerDatabaseDisplayString happens only when the new-server text
                // actually changed.
                if (SetProperty(ref _newServerDatabaseDisplayString, value, () => NewServerDatabaseDisplayString))
                    ServerDatabaseDisplayString = _newServerDatabaseDisplayString;
            }
        }

        public string NewServerDatabaseUIString
        {
            get
            {
                // Falls back to the "no connection set" text when nothing has been picked for the
                // separate server connection.
                if (!string.IsNullOrWhiteSpace(NewServerDatabaseDisplayString))
                    return NewServerDatabaseDisplayString;
                return SharingPaneViewRes.NoDatabaseConnectionSet;
            }
        }

        /// <summary>
        /// Window title, prompt and button text all switch between register and edit wording
        /// according to IsEditMode.
        /// </summary>
        public string DatabaseTitle => IsEditMode ? SharingPaneViewRes.EditRegisteredDatabase : SharingPaneViewRes.RegisterDatabase;
        public virtual string DatabaseDisplayText => IsEditMode ? SharingPaneViewRes.EditRegisteredDatabaseFederatedServer : SharingPaneViewRes.RegisterDatabaseFederatedServer;
        public string AddEditText => IsEditMode ? SharingPaneViewRes.Datastore_Edit : SharingPaneViewRes.GPAddResultButtonText;
        public string AddEditTooltip => IsEditMode ? SharingPaneViewRes.EditConnection : SharingPaneViewRes.AddConnection;

        /// <summary>
        /// Gets or sets the publisher connection value for if the database path is valid
        /// </summary>
        /// <value>The publisher connection value for if the database path is valid </value>
        public bool InvalidPublisherConnectionSdePath
        {
            // These error properties are plain notifying wrappers; their values are set by the
            // validation, add and import methods.
            get { return _invalidPublisherConnectionSdePath; }
            set { SetProperty(ref _invalidPublisherConnectionSdePath, value, () => InvalidPublisherConnectionSdePath); }
        }

        public bool InvalidServerConnectionSdePath
        {
            get { return _invalidServerConnectionSdePath; }
            set { SetProperty(ref _invalidServerConnectionSdePath, value, () => InvalidServerConnectionSdePath); }
        }

        public bool InvalidAuthenticationType
        {
            get { return _invalidAuthenticationType; }
            set { SetProperty(ref _invalidAuthenticationType, value, () => InvalidAuthenticationType); }
        }

        public string InvalidPublisherConnectionErrorMessage
        {
            get { return _invalidPublisherConnectionErrorMessage; }
            set { SetProperty(ref _invalidPublisherConnectionErrorMessage, value, () => InvalidPublisherConnectionErrorMessage); }
        }

        public string InvalidServerConnectionErrorMessage
        {
            get { return _invalidServerConnectionErrorMessage; }
            set { SetProperty(ref _invalidServerConnectionErrorMessage, value, () => InvalidServerConnectionErrorMessage); }
        }

        public bool InvalidDatabaseType
        {
            get { return _invalidDatabaseType; }
            set { SetProperty(ref _invalidDatabaseType, value, () => InvalidDatabaseType); }
        }

        public string InvalidDatabaseErrorMessage
        {
            get { return _invalidDatabaseErrorMessage; }
            set { SetProperty(ref _invalidDatabaseErrorMessage, value, () => InvalidDatabaseErrorMessage); }
        }

       
        
        /// <summary>
        /// Same guard, progressor and result shape as OnFolderCreate. The service call is chosen by
        /// edit mode, same or separate connection, standalone or federated server, and analyzer
        /// mode.
        /// </summary>
        internal async Task<Tuple<bool, string>> OnDatabaseCreate()
        {
            // Goes through the virtual CreateEnabled, so a derived override can block creation.
            if (!CreateEnabled)
                return new Tuple<bool, string>(false, "CreateEnabled is false");

            using (var progSource = new ProgressorSource(Properties.Resources.RegisteringDataStoreServer))
            {
                return await QueuedTask.Run(async () =>
                {
                    try
                    {
                        int repositoryID = Project.Current.GetID();

                        bool success = false;
                        string errorDescription = "";
                        ErrorDescription = "";

                        string activeUser = await SignOn.GetActivePortalAsync();
                        // Editing always uses connection strings, sends an empty server string
                        // when same-connection is on, and identifies the existing item by
                        // _fullNameOnServer.
                        if (IsEditMode)
                        {
                            SharingModule.DataStoreManagerSubService.EditDatabaseConnection(repositoryID, activeUser, _federatedServerURL, DatabaseName,
                                _publisherDatabaseConnectionString, IsSamePublisherDatabaseConnection ? "" : _serverDatabaseConnectionString, IsSamePublisherDatabaseConnection, _fullNameOnServer, ref success, ref errorDescription);
                        }
                        else
                        {
                            // Shared calls send only the publisher connection; replicated calls
                            // below also send the separate server connection.
                            if (IsSamePublisherDatabaseConnection)
                            {
                                // Standalone registration uses the "2" variants keyed by
                                // _serverConnectionID, and these calls are issued in analyzer
                                // mode.
                                if (_toStandaloneServer)
                                {
                                    if (IsAnalyzerMode)
                                        SharingModule.DataStoreManagerSubService.RegisterSharedEGDBWithConnectionString2(repositoryID, _serverConnectionID, DatabaseName,
                                                                                                _publisherDatabaseConnectionString, ref success, ref errorDescription);
                                }
                                else
                                {
                                    // In analyzer mode the connection string is sent; otherwise
                                    // the publisher .sde file path is sent.
                                    if (IsAnalyzerMode)
                                        SharingModule.DataStoreManagerSubService.RegisterSharedEGDBWithConnectionString(repositoryID, activeUser, _federatedServerURL, DatabaseName,
                                                                                                _publisherDatabaseConnectionString, ref success, ref errorDescription);
                                    else
                                        SharingModule.DataStoreManagerSubService.RegisterSharedEGDB(repositoryID, activeUser, _federatedServerURL, DatabaseName,
                                                                                                _publisherDatabaseSdeFilePath, ref success, ref errorDescription);
                                }
                            }
                            else
                            {
                                // Replicated registration follows the same standalone and analyzer
                                // split, passing both publisher and server forms.
                                if (_toStandaloneServer)
                                {
                                    if (IsAnalyzerMode)
                                        SharingModule.DataStoreManagerSubService.RegisterReplicatedEGDBWithConnectionString2(repositoryID, _serverConnectionID, DatabaseName,
                                                                                                     _publisherDatabaseConnectionString, _serverDatabaseConnectionString, ref success, ref errorDescription);
                                }
                                else
                                {
                                    if (IsAnalyzerMode)
                                        SharingModule.DataStoreManagerSubService.RegisterReplicatedEGDBWithConnectionString(repositoryID, activeUser, _federatedServerURL, DatabaseName,
                                                                                                     _publisherDatabaseConnectionString, _serverDatabaseConnectionString, ref success, ref errorDescription);
                                    else
                                        SharingModule.DataStoreManagerSubService.RegisterReplicatedEGDB(repositoryID, activeUser, _federatedServerURL, DatabaseName,
                                                                                                     _publisherDatabaseSdeFilePath, _serverDatabaseSdeFilePath, ref success, ref errorDescription);
                                }
                            }
                        }

                        // On failure the error is shown under the database title, the dialog stays
                        // open, and the text is returned.
                        if (!success)
                        {
                            ErrorDescription = errorDescription;
                            DialogManager.ShowMessageBox(errorDescription, IsEditMode ? Resources.WindowTitleEditRegisterDatabase : Resources.WindowTitleRegisterDatabase, MessageBoxButton.OK, MessageBoxImage.Error);
                            return new Tuple<bool, string>(success, errorDescription);
                        }

                        // connectionClientString is written only for a separate server connection;
                        // name is the "/enterpriseDatabases/" prefix plus the database name.
                        _newlyAddedorEditedItem.isManaged = false;
                        _newlyAddedorEditedItem.dataStoreValidation = esriDataStoreValidation.esriDataStoreValidationValid;
                        if (!IsSamePublisherDatabaseConnection)
                            _newlyAddedorEditedItem.connectionClientString = _serverDatabaseConnectionString;
                        _newlyAddedorEditedItem.connectionString = _publisherDatabaseConnectionString;
                        _newlyAddedorEditedItem.displayName = DatabaseName;
                        _newlyAddedorEditedItem.name = _enterpriseDatabasesPathOnServer + DatabaseName;

                        // The pane reads the filled item from this view model, so the item is
                        // completed before this call.
                        AddItemToPane();
                        DialogResult = true;
                        return new Tuple<bool, string>(success, "");
                    }
                    catch (Exception ex)
                    {
                        // An exception becomes a false result with its message; no message box is
                        // shown and DialogResult is left unchanged.
                        return new Tuple<bool, string>(false, "Register database failed with an exception: " + ex.Message);
                    }
                }, progSource.Progressor);
            }            
        }

        /// <summary>
        /// Runs as async void, so it returns to its caller at the first await, and exceptions after
        /// that point are not returned to any caller.
        /// </summary>
        private async void AddDatabaseConnection()
        {
            // A null result means the dialog was cancelled or produced no .sde path, and the
            // current connection is left unchanged.
            var databaseConnection = await GetNewDatabaseConnection();
            if (databaseConnection == null)
                return;

            // The .sde path and connection string are stored before the display string, because
            // the display setter's mirroring and validation read those fields.
            _publisherDatabaseSdeFilePath = databaseConnection.Item1;
            _publisherDatabaseConnectionString = databaseConnection.Item2;
            PublisherDatabaseDisplayString = databaseConnection.Item3;

            // Clears a previous invalid-path error once a non-empty connection string arrives; an
            // empty string leaves the error as it was.
            if (!string.IsNullOrEmpty(_publisherDatabaseConnectionString))
                InvalidPublisherConnectionSdePath = false;

            // Copies the connection string and display string to the server side again so the
            // server connection follows the new publisher choice.
            if (IsSamePublisherDatabaseConnection)
            {
                _serverDatabaseConnectionString = _publisherDatabaseConnectionString;
                ServerDatabaseDisplayString = _publisherDatabaseDisplayString;
            }
        }

        /// <summary>
        /// Shows a database connection dialog and returns a tuple of .sde file path, connection
        /// string and display string, or null when cancelled or when no .sde path was produced.
        /// </summary>
        private async Task<Tuple<string, string, string>> GetNewDatabaseConnection(bool isPublisherConnection = true)
        {
            // The full connections dialog is the default; the simplified dialog is used when the
            // ShowOldDatabaseConnectionUI value under the current user's settings key for this
            // product is a positive number.
            bool oldConnectionDialog = true;
            string databaseSdeFilePath = string.Empty;

            //determine whether to show the old UI
            var regKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ESRI\" + FrameworkApplication.ProductID + @"\" + @"Settings\");
            if (regKey != null)
            {
                var val = regKey.GetValue("ShowOldDatabaseConnectionUI");
                regKey.Close();
                if (val != null && Convert.ToInt32(val) > 0)
                    oldConnectionDialog = false;
            }

            if (oldConnectionDialog)
            {
                //show old database connection UI
                string connectionString = "";
                // In edit mode the dialog starts from the current connection. A publisher request
                // falls back to the server string when no publisher string is set, for example
                // after a server-only edit.
                if (IsEditMode)
                {
                    if (isPublisherConnection)
                        connectionString = string.IsNullOrEmpty(_publisherDatabaseConnectionString) ? _serverDatabaseConnectionString : _publisherDatabaseConnectionString;
                    else
                        connectionString = _serverDatabaseConnectionString;
                }
                // The dialog is created from the prefilled string with the new-connection tab
                // selected and its file saved in the internal location.
                var databaseConnectionDialogViewModel =
                    await ConnectionsDialogViewModel.ConnectionsDialogViewModelFromConnectionStringAsDefaults(
                        connectionString, 1, ConnectionsDialogViewModel.ConnectionsTabsEnum.NewConnection,
                        DatabaseConnectionFileLocation.Internal);

                // ShowDialog is modal, so the .sde name and DialogResult can be read once it
                // returns.
                DialogManager.ShowDialog(databaseConnectionDialogViewModel, this);
                databaseSdeFilePath = databaseConnectionDialogViewModel.NewDatabaseConnectionDialogViewModel.SdeConnectionName;
                var dialogResult = databaseConnectionDialogViewModel.DialogResult;
                // automatically add either the publisher or the server database connection 
                if (dialogResult == null || dialogResult == false || string.IsNullOrEmpty(databaseSdeFilePath))
                    return null;
            }
            else
            {
                //show new simplified database connection UI
                var databaseConnectionDialogViewModel = new DatabaseConnectionDialogViewModel();
                databaseConnectionDialogViewModel.DatabaseConnectionFileLocation = DatabaseConnectionFileLocation.Internal;   // force to save in the internal position
                // The simplified dialog is prefilled with the same publisher-or-server choice as
                // the full dialog.
                if (IsEditMode)
                    databaseConnectionDialogViewModel.ConnectionString = isPublisherConnection ? (string.IsNullOrEmpty(_publisherDatabaseConnectionString) ? _serverDatabaseConnectionString : _publisherDatabaseConnectionString) : _serverDatabaseConnectionString;

                DialogManager.ShowDialog(databaseConnectionDialogViewModel, this);
                databaseSdeFilePath = databaseConnectionDialogViewModel.SdeConnectionName;
                var dialogResult = databaseConnectionDialogViewModel.DialogResult;
                // automatically add either the publisher or the server database connection 
                if (dialogResult == null || dialogResult == false || string.IsNullOrEmpty(databaseSdeFilePath))
                    return null;
            }
            // The new .sde file is converted into its connection and display strings, and the
            // display string also sets InvalidDatabaseType.
            Tuple<string, string> databaseConnStrings = await GetConnectionStringFromSdeFilePath(databaseSdeFilePath);

            InvalidDatabaseType = IsInvalidDatabaseType(databaseConnStrings.Item2);
            return new Tuple<string, string, string>(databaseSdeFilePath, databaseConnStrings.Item1, databaseConnStrings.Item2);
        }

        /// <summary>
        /// Get the connection string from the sde file
        /// </summary>
        internal async Task<Tuple<string, string>> GetConnectionStringFromSdeFilePath(string sdeFilePath)
        {
            // A blank path gives two empty strings, which callers treat as an unreadable
            // connection.
            if (string.IsNullOrWhiteSpace(sdeFilePath))
                return new Tuple<string, string>("", "");
            // The connection string comes from the .sde file; the display string is then built
            // from that connection string.
            var databaseConnectionString = SharingModule.DataStoreManagerSubService.ReadConnectionString(sdeFilePath);
            var databaseDisplayString = await SharingModule.GetDatabaseConnectionDisplayStringAsync(databaseConnectionString);
            return new Tuple<string, string>(databaseConnectionString, databaseDisplayString);
        }

        /// <summary>
        /// Browse to an existing database sde connection for the publisher
        /// </summary>
        private async void ImportDatabaseConnection()
        {
            // Clears the publisher error before browsing unless it is the re-enter-password
            // warning currently shown; that warning stays until ValidatePasswordEditPortalDS
            // clears it.
            if (!Resources.ReenterPassword.Equals(InvalidPublisherConnectionErrorMessage) || !InvalidPublisherConnectionSdePath) // user did not ignore the previous validation error
                InvalidPublisherConnectionSdePath = false;
            // A cancelled browse returns null and changes nothing.
            var databaseConnection = await ImportNewDatabaseConnection();
            if (databaseConnection == null)
                return;

            // Same store order as AddDatabaseConnection: raw fields first, then the display
            // setter, then the server mirror.
            _publisherDatabaseSdeFilePath = databaseConnection.Item1;
            _publisherDatabaseConnectionString = databaseConnection.Item2;
            PublisherDatabaseDisplayString = databaseConnection.Item3;
            if (IsSamePublisherDatabaseConnection)
            {
                _serverDatabaseConnectionString = _publisherDatabaseConnectionString;
                ServerDatabaseDisplayString = _publisherDatabaseDisplayString;
            }

            // An .sde file that yields no connection string is flagged with the invalid-path
            // message.
            if (string.IsNullOrEmpty(_publisherDatabaseConnectionString))
            {
                InvalidPublisherConnectionErrorMessage = SharingPaneViewRes.InvalidSdePathMessage;
                InvalidPublisherConnectionSdePath = true;
            }
        }

        private async Task<Tuple<string, string, string>> ImportNewDatabaseConnection()
        {
            // Browses for geodatabases. If no item is selected, the text typed in the dialog is
            // used as the path.
            var browseFilter = new BrowseEnvironment("esri_browseDialogFilters_geodatabases_egdb_file_project");
            browseFilter.Title = Properties.Resources.SelectExistingGeodatabase;
            var dialogResult = BrowseDialog.ShowDialog(browseFilter);
            if (!dialogResult.HasValue || !dialogResult.Value)
                return null;

            Item item = browseFilter.SelectedItems.FirstOrDefault();
            var databaseSdeFilePath = item == null ? browseFilter.SelectedText : item.Path;

            Tuple<string, string> databaseConnStrings = await GetConnectionStringFromSdeFilePath(databaseSdeFilePath);

            InvalidDatabaseType = IsInvalidDatabaseType(databaseConnStrings.Item2);
            return new Tuple<string, string, string>(databaseSdeFilePath, databaseConnStrings.Item1, databaseConnStrings.Item2);
        }

        /// <summary>
        /// Picks a separate server connection; it does nothing while the server mirrors the
        /// publisher connection.
        /// </summary>
        private async void AddServerDatabaseConnection()
        {
            if (IsSamePublisherDatabaseConnection)
                return;

            var databaseConnection = await GetNewDatabaseConnection(false);
            if (databaseConnection == null)
                return;

            // Chained assignments store the choice in both the active _server* fields and the
            // _newServer* backup used when IsNewServerDatabaseConnection is selected again.
            _serverDatabaseSdeFilePath = _newServerDatabaseSdeFilePath = databaseConnection.Item1;
            _serverDatabaseConnectionString = _newServerDatabaseConnectionString = databaseConnection.Item2;
            // Going through NewServerDatabaseDisplayString pushes the text into
            // ServerDatabaseDisplayString only if it changed.
            NewServerDatabaseDisplayString = databaseConnection.Item3;

            if (!string.IsNullOrEmpty(_serverDatabaseConnectionString))
                InvalidServerConnectionSdePath = false;
        }
        /// <summary>
        /// Browse to a new database sde connection (normally for a server database) 
        /// </summary>
        private async void ImportServerDatabaseConnection()
        {

            // Browsing for a server connection does nothing while the server mirrors the publisher
            // connection.
            if (IsSamePublisherDatabaseConnection)
                return;

            // As with the publisher import, a shown re-enter-password warning survives; other
            // server errors are cleared before browsing.
            if (!Resources.ReenterPassword.Equals(InvalidServerConnectionErrorMessage) || !InvalidServerConnectionSdePath) // user did not ignore the previous validation error
                InvalidServerConnectionSdePath = false;
            var databaseConnection = await ImportNewDatabaseConnection();
            if (databaseConnection == null)
                return;

            // The imported connection is stored in both the active and backup server fields; an
            // empty connection string is flagged below.
            _serverDatabaseSdeFilePath = _newServerDatabaseSdeFilePath = databaseConnection.Item1;
            _serverDatabaseConnectionString = _newServerDatabaseConnectionString = databaseConnection.Item2;
            NewServerDatabaseDisplayString = databaseConnection.Item3;

            if (string.IsNullOrEmpty(_serverDatabaseConnectionString))
            {
                InvalidServerConnectionErrorMessage = SharingPaneViewRes.InvalidSdePathMessage;
                InvalidServerConnectionSdePath = true;
            }
        }

        /// <summary>
        /// Loads publisher connection data from outside the dialogs. The raw fields are set before
        /// the display setter, which also runs CheckCDWDatabase, so that hook runs twice.
        /// </summary>
        internal void SetPublisherDatabaseStrings(string publisherDatabaseConnectionString, string publisherDatabaseSdeFilePath, string publisherDatabaseDisplayString)
        {
            _publisherDatabaseConnectionString = publisherDatabaseConnectionString;
            _publisherDatabaseSdeFilePath = publisherDatabaseSdeFilePath;
            this.PublisherDatabaseDisplayString = publisherDatabaseDisplayString;
            CheckCDWDatabase();
        }

        /// <summary>
        /// Loads server connection data from outside the dialogs. The raw fields are set first so
        /// the display setter's validation and authentication check see them; the _newServer*
        /// backups are not touched.
        /// </summary>
        internal void SetServerDatabaseStrings(string serverDatabaseConnectionString, string serverDatabaseSdeFilePath, string serverDatabaseDisplayString)
        {
            _serverDatabaseConnectionString = serverDatabaseConnectionString;
            _serverDatabaseSdeFilePath = serverDatabaseSdeFilePath;
            this.ServerDatabaseDisplayString = serverDatabaseDisplayString;
        }

        /// <summary>
        /// Called whenever the publisher display string is set and after
        /// SetPublisherDatabaseStrings; the base class does nothing here.
        /// </summary>
        internal virtual void CheckCDWDatabase()
        {
        }

        internal bool IsInvalidDatabaseType(string connectionString)
        {
            return false;
        }

        public string CloudStoreTitle => IsEditMode ? SharingPaneViewRes.EditRegisteredCloudStore : SharingPaneViewRes.RegisterCloudStore;
        public string CloudStoreName
        {
            get { return _cloudStoreName; }
            set
            {
                // Edits return early, so the registered name cannot change.
                if (IsEditMode) //cannot be edited
                    return;

                SetProperty(ref _cloudStoreName, value, () => CloudStoreName);
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        /// <summary>
        /// Virtual so derived view models can change when the cloud store connection counts as
        /// unset.
        /// </summary>
        public virtual bool EmptyCloudStoreDisplayString
        {
            get { return string.IsNullOrEmpty(CloudStoreDisplayString); }
        }

        public string CloudStoreDisplayString
        {
            get { return _cloudStoreDisplayString; }
            set
            {
                // The notices cover the empty flag, the UI fallback text and the enable rule, all
                // of which read this value.
                SetProperty(ref _cloudStoreDisplayString, value, () => CloudStoreDisplayString);
                NotifyPropertyChanged("EmptyCloudStoreDisplayString");
                NotifyPropertyChanged("CloudStoreUIString");
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        /// <summary>
        /// Falls back to the "no cloud store connection set" text when the display string is empty.
        /// </summary>
        public string CloudStoreUIString
        {
            get
            {
                if (!EmptyCloudStoreDisplayString)
                    return CloudStoreDisplayString;
                return SharingPaneViewRes.NoCloudStoreConnectionSet;
            }
        }

        public virtual string CloudStoreDisplayText => IsEditMode ? SharingPaneViewRes.EditRegisteredCloudStoreFederatedServer : SharingPaneViewRes.RegisterCloudStoreFederatedServer;

        public string InvalidCloudStoreConnectionErrorMessage
        {
            get { return _invalidCloudStoreConnectionErrorMessage; }
            set { SetProperty(ref _invalidCloudStoreConnectionErrorMessage, value, () => InvalidCloudStoreConnectionErrorMessage); }
        }
        /// <summary>
        /// Raises CreateEnabled as well, although CreateCloudStoreEnabled reads the error message
        /// rather than this flag.
        /// </summary>
        public bool InvalidCloudStoreConnectionAcsPath
        {
            get { return _invalidCloudStoreConnectionAcsPath; }
            set { SetProperty(ref _invalidCloudStoreConnectionAcsPath, value, () => InvalidCloudStoreConnectionAcsPath);
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        /// <summary>
        /// Enable rule for cloud stores, with a separate branch for edits of items that are not
        /// portal data store items.
        /// </summary>
        public bool CreateCloudStoreEnabled
        {
            get
            {
                if (IsEditMode)
                {
                    if (_dataStoreToEdit == null || !_dataStoreToEdit.IsPortalDataStoreItem)
                    {
                        // For those edits, the service comparison alone decides: enabled exactly
                        // when the connection differs from the original, regardless of errors or
                        // blank fields.
                        return !SharingModule.DataStoreManagerSubService.IsSameCloudStoreConnection(_editModeOriginalCloudStoreConnectionString, _cloudStoreConnectionString);
                    }
                }
                // Any error text, for example from a JSON "error" key in the .acs content,
                // disables create.
                if (!String.IsNullOrEmpty(this.InvalidCloudStoreConnectionErrorMessage))
                    return false;

                // A name, a display string and an .acs file path must all be present.
                return
                    !string.IsNullOrWhiteSpace(CloudStoreName)
                    &&
                    !string.IsNullOrWhiteSpace(CloudStoreDisplayString)
                    &&
                    !string.IsNullOrWhiteSpace(_cloudStoreAcsFilePath);
            }
        }
        
        /// <summary>
        /// Same guard, progressor and result shape as the other create methods, choosing among the
        /// edit, standalone and federated cloud store service calls.
        /// </summary>
        internal async Task<Tuple<bool, string>> OnCloudStoreCreate()
        {
            if (!CreateEnabled)
                return new Tuple<bool, string>(false, "CreateEnabled is false");

            using (var progSource = new ProgressorSource(Properties.Resources.RegisteringDataStoreServer))
            {
                return await QueuedTask.Run(async () =>
                {
                    try
                    {
                        int repositoryID = Project.Current.GetID();

                        bool success = false;
                        string errorDescription = "";
                        ErrorDescription = "";

                        string activeUser = await SignOn.GetActivePortalAsync();
                        // Editing sends the connection string and identifies the existing item by
                        // _fullNameOnServer.
                        if (IsEditMode)
                        {
                            SharingModule.DataStoreManagerSubService.EditCloudStoreConnection(repositoryID, activeUser, _federatedServerURL, CloudStoreName,
                                _cloudStoreConnectionString, _fullNameOnServer, ref success, ref errorDescription);
                        }
                        else
                        {
                            // Standalone registration uses the "2" variant keyed by
                            // _serverConnectionID and is issued in analyzer mode.
                            if (_toStandaloneServer)
                            {
                                if (IsAnalyzerMode)
                                    SharingModule.DataStoreManagerSubService.RegisterSharedCloudStoreWithConnectionString2(repositoryID, _serverConnectionID, CloudStoreName,
                                                                                            _cloudStoreConnectionString, ref success, ref errorDescription);
                            }
                            else
                            {
                                // Federated registration sends the connection string in analyzer
                                // mode, otherwise the .acs file path.
                                if (IsAnalyzerMode)
                                    SharingModule.DataStoreManagerSubService.RegisterSharedCloudStoreWithConnectionString(repositoryID, activeUser, _federatedServerURL, CloudStoreName,
                                                                                            _cloudStoreConnectionString, ref success, ref errorDescription);
                                else
                                    SharingModule.DataStoreManagerSubService.RegisterSharedCloudStore(repositoryID, activeUser, _federatedServerURL, CloudStoreName,
                                                                                            _cloudStoreAcsFilePath, ref success, ref errorDescription);
                            }
                        }
                        // On failure the error is shown in a message box, DialogResult stays unset
                        // and the service text is returned.
                        if (!success)
                        {
                            ErrorDescription = errorDescription;
                            DialogManager.ShowMessageBox(errorDescription, IsEditMode ? Resources.WindowTitleEditRegisterDatabase : Resources.WindowTitleRegisterDatabase, MessageBoxButton.OK, MessageBoxImage.Error);
                            return new Tuple<bool, string>(success, errorDescription);
                        }

                        // connectionString holds the cloud store text, and name is the
                        // "/cloudStores/" prefix plus the store name.
                        _newlyAddedorEditedItem.isManaged = false;
                        _newlyAddedorEditedItem.dataStoreValidation = esriDataStoreValidation.esriDataStoreValidationValid;
                        _newlyAddedorEditedItem.connectionString = _cloudStoreConnectionString;
                        _newlyAddedorEditedItem.displayName = CloudStoreName;
                        _newlyAddedorEditedItem.name = _cloudStorePathOnServer + CloudStoreName;

                        AddItemToPane();
                        DialogResult = true;
                        return new Tuple<bool, string>(success, "");
                    }
                    catch (Exception ex)
                    {
                        // The exception path leaves DialogResult unset, like the other Create
                        // methods do on an exception.
                        return new Tuple<bool, string>(false, "Register cloud store failed with an exception: " + ex.Message);
                    }
                }, progSource.Progressor);
            }
        }
        /// <summary>
        /// Error state is reset before the dialog, because reading the .acs file can set a fresh
        /// error that must not be wiped afterwards.
        /// </summary>
        private async void AddCloudStoreConnection()
        {
            InvalidCloudStoreConnectionAcsPath = false;
            InvalidCloudStoreConnectionErrorMessage = string.Empty;
            var cloudStoreConnection = await GetNewCloudConnection();
            if (cloudStoreConnection == null)
                return;

            // Raw fields are stored before the display setter, which raises the CreateEnabled
            // notice.
            _cloudStoreAcsFilePath = cloudStoreConnection.Item1;
            _cloudStoreConnectionString = cloudStoreConnection.Item2;
            CloudStoreDisplayString = cloudStoreConnection.Item3;

            // An empty connection string is flagged with the invalid-path message.
            if (string.IsNullOrEmpty(_cloudStoreConnectionString))
            {
                InvalidCloudStoreConnectionErrorMessage = SharingPaneViewRes.InvalidSdePathMessage;
                InvalidCloudStoreConnectionAcsPath = true;
            } 
            // In cloud store mode an ";oauth=" fragment in the display string is rejected. Because
            // this check runs second, its message replaces the invalid-path message when both
            // apply.
            if (IsAuthenticationBased(CloudStoreDisplayString))
            {
                InvalidCloudStoreConnectionErrorMessage = SharingPaneViewRes.InvalidACSConnFile;
                InvalidCloudStoreConnectionAcsPath = true;
            }
        }

        private async void ImportCloudStoreConnection()
        {
            // Same reset, store and check sequence as AddCloudStoreConnection, but the connection
            // comes from an existing .acs file.
            InvalidCloudStoreConnectionAcsPath = false;
            InvalidCloudStoreConnectionErrorMessage = string.Empty;
            var cloudStoreConnection = await ImportNewCloudStoreConnection();
            if (cloudStoreConnection == null)
                return;

            _cloudStoreAcsFilePath = cloudStoreConnection.Item1;
            _cloudStoreConnectionString = cloudStoreConnection.Item2;
            CloudStoreDisplayString = cloudStoreConnection.Item3;

            if (string.IsNullOrEmpty(_cloudStoreConnectionString))
            {
                InvalidCloudStoreConnectionErrorMessage = SharingPaneViewRes.InvalidSdePathMessage;
                InvalidCloudStoreConnectionAcsPath = true;
            }
            if (IsAuthenticationBased(CloudStoreDisplayString))
            {

                InvalidCloudStoreConnectionErrorMessage = SharingPaneViewRes.InvalidACSConnFile;
                InvalidCloudStoreConnectionAcsPath = true;
            }
        }

        private async Task<Tuple<string, string, string>> GetNewCloudConnection(bool isPublisherConnection = true)
        {
            // The .acs dialog is reached through the optional raster module. If that module is
            // null, the result is null and the method returns null. In edit mode the dialog opens
            // on the current .acs file, and the server version from GetServerVersion is passed
            // along.
            Tuple<bool, string> newConnResults = SharingModule.InternalRasterModule?.ShowACSDialog(IsEditMode ? _cloudStoreAcsFilePath : null, GetServerVersion(), false);
            if (!(newConnResults?.Item1 == true))
                return null;
            var cloudAcsFilePath = newConnResults?.Item2;
            // The returned .acs path is read into a connection string and display string; a
            // missing file yields two empty strings.
            Tuple<string, string> cloudStoreConnStrings = await GetConnectionStringFromAcsFilePath(cloudAcsFilePath);
            return  new Tuple<string, string, string>(cloudAcsFilePath, cloudStoreConnStrings.Item1, cloudStoreConnStrings.Item2);
        }

        internal async Task<Tuple<string, string>> GetConnectionStringFromAcsFilePath(string acsFilePath)
        {
            // A blank path or a file that does not exist gives two empty strings, leaving the
            // error state unchanged.
            if (string.IsNullOrWhiteSpace(acsFilePath) || !File.Exists(acsFilePath))
                return new Tuple<string, string>("", "");
            var cloudStoreConnectionString = SharingModule.DataStoreManagerSubService.ReadCloudConnectionString(acsFilePath);
            if (!string.IsNullOrEmpty(cloudStoreConnectionString))
            {
                try
                {
                    // The file text is expected to be JSON; an "error" key marks a failed read.
                    JObject jsonInfo = JObject.Parse(cloudStoreConnectionString);
                    // When there is no error key, the display string is built asynchronously and
                    // any earlier invalid flag is cleared.
                    if (!jsonInfo.ContainsKey("error"))
                    {
                        var cloudStoreDisplayString = await SharingModule.GetCloudStoreConnectionDisplayStringAsync(cloudStoreConnectionString, true);
                        InvalidCloudStoreConnectionAcsPath = false;
                        return new Tuple<string, string>(cloudStoreConnectionString, cloudStoreDisplayString);
                    }
                    // The service's error text becomes the visible message, and the display string
                    // returned below is empty, which also disables create.
                    InvalidCloudStoreConnectionErrorMessage = jsonInfo["error"].ToString();
                    InvalidCloudStoreConnectionAcsPath = true;
                }
                catch (JsonReaderException)   // cloud text file is not valid json. Skip
                {
                }
            }
            // Text that is not valid JSON, or that carries an error, is returned with an empty
            // display string.
            return new Tuple<string, string>(cloudStoreConnectionString, "");
        }

        private async Task<Tuple<string, string, string>> ImportNewCloudStoreConnection()
        {
            var browseFilter = new BrowseEnvironment("esri_browseDialogFilters_acsFiles");
            browseFilter.Title = Properties.Resources.SelectExistingCloudStore;
            browseFilter.SaveLocation = true;
            var dialogResult = BrowseDialog.ShowDialog(browseFilter);
            if (dialogResult.Value)
            {
                Item item = browseFilter.SelectedItems.FirstOrDefault();
                // The first selected item's path is used, or the text typed in the dialog when
                // nothing is selected.
                var cloudStoreAcsFilePath = item == null ? browseFilter.SelectedText : item.Path;

                Tuple<string, string> cloudStoreConnStrings = await GetConnectionStringFromAcsFilePath(cloudStoreAcsFilePath);
                return new Tuple<string, string, string>(cloudStoreAcsFilePath, cloudStoreConnStrings.Item1, cloudStoreConnStrings.Item2);
            }
            return null;
        }

        /// <summary>
        /// Get the connection strings from the acs text file
        /// </summary>
        /// <param name="acsFilePath">The acs connection file</param>
        internal async Task SetCloudStoreStrings(string acsFilePath)
        {
            // The .acs file is read before any field is written, and the path is stored even when
            // reading yields empty strings.
            var cloudStoreConnectionResult = await GetConnectionStringFromAcsFilePath(acsFilePath);

            _cloudStoreAcsFilePath = acsFilePath;
            _cloudStoreConnectionString = cloudStoreConnectionResult.Item1;
            CloudStoreDisplayString = cloudStoreConnectionResult.Item2;
        }
        #endregion

        #region No SQL
        public string NoSQLStoreTitle => IsEditMode ? SharingPaneViewRes.EditRegisteredNoSQL : SharingPaneViewRes.RegisterNoSQL;
        public string NoSQLStoreName
        {
            get { return _noSQLStoreName; }
            set
            {
                // Edits return early, so the registered name cannot change.
                if (IsEditMode) //cannot be edited
                    return;

                SetProperty(ref _noSQLStoreName, value, () => NoSQLStoreName);
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        public virtual bool EmptyNoSQLStoreDisplayString
        {
            get { return string.IsNullOrEmpty(NoSQLStoreDisplayString); }
        }

        public string NoSQLStoreDisplayString
        {
            get { return _noSQLStoreDisplayString; }
            set
            {
                SetProperty(ref _noSQLStoreDisplayString, value, () => NoSQLStoreDisplayString);
                NotifyPropertyChanged("EmptyNoSQLStoreDisplayString");
                NotifyPropertyChanged("NoSQLStoreUIString");
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        public string NoSQLStoreUIString
        {
            get
            {
                if (!EmptyNoSQLStoreDisplayString)
                    return NoSQLStoreDisplayString;
                return SharingPaneViewRes.NoNoSQLConnectionSet;
            }
        }
        
        public virtual string NoSQLStoreDisplayText => IsEditMode ? SharingPaneViewRes.EditRegisteredCloudStoreFederatedServer : SharingPaneViewRes.RegisterCloudStoreFederatedServer;
        
        public string InvalidNoSQLStoreConnectionErrorMessage
        {
            get { return _invalidNoSQLStoreConnectionErrorMessage; }
            set { SetProperty(ref _invalidNoSQLStoreConnectionErrorMessage, value, () => InvalidNoSQLStoreConnectionErrorMessage); }
        }

        /// <summary>
        /// Enable rule for NoSQL stores.
        /// </summary>
        public bool CreateNoSQLStoreEnabled
        {
            get
            {
                // In edit mode, including portal data store items, only a change in the connection
                // text matters.
                if (IsEditMode)
                    return (_editModeOriginalNoSQLStoreConnectionString != _noSQLStoreConnectionString);

                // Outside edit mode, a name and a display string are required.
                return
                    !string.IsNullOrWhiteSpace(NoSQLStoreName)
                    &&
                    !string.IsNullOrWhiteSpace(NoSQLStoreDisplayString);
            }
        }

        internal async Task<Tuple<bool, string>> OnNoSQLCreate()
        {
            if (!CreateEnabled)
                return new Tuple<bool, string>(false, "CreateEnabled is false");

            return new Tuple<bool, string>(false, "");
        }

        private async void AddNoSQLStoreConnection()
        {
            NoSQLConnectionViewModel connectionDialogViewModel;
            // Editing opens the connection dialog prefilled from the current string; creating
            // opens it empty.
            if (IsEditMode)
                connectionDialogViewModel = new NoSQLConnectionViewModel(_noSQLStoreConnectionString);
            else
                connectionDialogViewModel = new NoSQLConnectionViewModel();

            DialogManager.ShowDialog(connectionDialogViewModel, this);
            // A cancelled or unconfirmed dialog leaves the current connection unchanged.
            if (connectionDialogViewModel.DialogResult == null || connectionDialogViewModel.DialogResult == false)
                return;
            _noSQLStoreConnectionString = connectionDialogViewModel.ConnectionString;
            try
            {
                // Any exception while building the display string leaves it empty, which disables
                // create through CreateNoSQLStoreEnabled.
                this.NoSQLStoreDisplayString = SharingModule.DataStoreManagerSubService.GetNoSQLConnectionDisplayString(_noSQLStoreConnectionString);
            }
            catch
            {
                this.NoSQLStoreDisplayString = string.Empty;
            }
        }

        internal void SetNoSQLStrings(NoSQLConnectionProperties connProperties)
        {
            // Builds the connection string from stored properties by running the dialog view
            // model's OnCreate without showing the dialog.
            var connectionDialogViewModel = new NoSQLConnectionViewModel(connProperties);
            connectionDialogViewModel.OnCreate();
            _noSQLStoreConnectionString = connectionDialogViewModel.ConnectionString;
            try
            {
                // As in AddNoSQLStoreConnection, a failure while building the display string
                // leaves it empty.
                this.NoSQLStoreDisplayString = SharingModule.DataStoreManagerSubService.GetNoSQLConnectionDisplayString(_noSQLStoreConnectionString);
            }
            catch
            {
                this.NoSQLStoreDisplayString = string.Empty;
            }
        }

        internal bool IsSameNoSQLConnection(string connectionString1, string connectionString2)
        {
            try
            {
                // Both strings are expanded by the service and deserialized into
                // NoSQLConnectionProperties before comparing.
                var connection1 = JsonConvert.DeserializeObject<NoSQLConnectionProperties>(SharingModule.DataStoreManagerSubService.InitNoSQLProperties(connectionString1));
                var connection2 = JsonConvert.DeserializeObject<NoSQLConnectionProperties>(SharingModule.DataStoreManagerSubService.InitNoSQLProperties(connectionString2));
                // Only ConnectionURI, Database and UserName are compared, so two connections
                // differing only in other properties count as the same.
                if (connection1.ConnectionURI == connection2.ConnectionURI && connection1.Database == connection2.Database && connection1.UserName == connection2.UserName)
                    return true;
            }
            catch
            {
                // Any failure during expansion, deserialization or comparison, including a null
                // result, gives false.
                return false;
            }
            return false;
        }
      
        #endregion

        public bool IsDatabase
        {
            get { return _isDatabase; }
            set { SetProperty(ref _isDatabase, value, () => IsDatabase); }
        }
        public bool IsFolder
        {
            get { return _isFolder; }
            set { SetProperty(ref _isFolder, value, () => IsFolder); }
        }

        public bool IsCloudStore
        {
            get { return _isCloudStore; }
            set { SetProperty(ref _isCloudStore, value, () => IsCloudStore); }
        }
        public bool IsNoSQL
        {
            get { return _isNoSQL; }
            set { SetProperty(ref _isNoSQL, value, () => IsNoSQL); }
        }

        /// <summary>
        /// Switches the dialog between the database and NoSQL kinds. Its getter reports the NoSQL
        /// flag, it leaves the cloud store and folder flags as they are, and it calls
        /// UpdateFederatedServerInfo after every assignment.
        /// </summary>
        public bool ForKnowledgeGraph
        {
            get { return _isNoSQL; }
            set
            {
                if (value)
                {
                    IsDatabase = false;
                    IsNoSQL = true;
                }
                else
                {
                    IsDatabase = true;
                    IsNoSQL = false;
                }
                UpdateFederatedServerInfo();

            }
        }

        /// <summary>
        /// Plain auto-property with no change notice; it is read only by the view.
        /// </summary>
        public bool ShowKnowlegeGraphOption
        {
            get;
            set;
        }

        public virtual bool ShowNewFolderUI => false;
        /// <summary>
        /// Same order as Title, DisplayText and OnCreateInternal. Virtual so derived dialogs can
        /// add conditions; every create method checks this override first.
        /// </summary>
        public virtual bool CreateEnabled
        {
            get
            {
                if (IsDatabase)
                    return CreateDatabaseEnabled;
                if (IsCloudStore)
                    return CreateCloudStoreEnabled;
                if (IsNoSQL)
                    return CreateNoSQLStoreEnabled;
                return CreateFolderEnabled;
            }
        }

        bool _isDataStoreBusy;
        /// <summary>
        /// Raises CreateEnabled so views bound to it ask again while a create is running.
        /// </summary>
        public bool IsDataStoreBusy
        {
            get { return _isDataStoreBusy; }
            set
            {
                SetProperty(ref _isDataStoreBusy, value, () => IsDataStoreBusy);
                NotifyPropertyChanged("CreateEnabled");
            }
        }

        /// <summary>
        /// Picks the title of the active kind; folder wording is used when no other kind flag is
        /// set.
        /// </summary>
        public virtual string Title
        {
            get
            {
                if (IsDatabase)
                    return DatabaseTitle;
                if (IsCloudStore)
                    return CloudStoreTitle;
                if (IsNoSQL)
                    return NoSQLStoreTitle;
                return FolderTitle;
            }
        }

        public virtual string DisplayText
        {
            get
            {
                if (IsDatabase)
                    return DatabaseDisplayText;
                if (IsCloudStore)
                    return CloudStoreDisplayText;
                if (IsNoSQL)
                    return NoSQLStoreDisplayText;
                return FolderDisplayText;
            }
        }

        /// <summary>
        /// Plain auto-property with no change notice; the create methods clear it and then set it
        /// to the service error text on failure.
        /// </summary>
        public string ErrorDescription { get; set; }

        protected RelayCommand _onCreateCommand;

        /// <summary>
        /// The command is created once, on first use, and runs OnCreate; the result tuple is
        /// discarded, so the view learns the outcome from DialogResult and the message box.
        /// </summary>
        public ICommand OnCreateCommand => _onCreateCommand ?? (_onCreateCommand = new RelayCommand(async () => { await OnCreate(); }, true));

        string _createDisabledToolTip;
        /// <summary>
        /// Written as a side effect of CreateDatabaseEnabled, so it changes whenever that getter is
        /// evaluated.
        /// </summary>
        public string CreateDisabledToolTip
        {
            get { return _createDisabledToolTip; }
            set { SetProperty(ref _createDisabledToolTip, value, () => CreateDisabledToolTip); }
        }

        /// <summary>
        /// Virtual entry point for all kinds; derived dialogs can wrap or replace the dispatch.
        /// </summary>
        internal virtual async Task<Tuple<bool, string>> OnCreate()
        {
            // IsDataStoreBusy is true while the kind-specific create runs and is set back to false
            // once it completes.
            IsDataStoreBusy = true;
            var results = await OnCreateInternal();
            IsDataStoreBusy = false;
            return results;
        }

        /// <summary>
        /// Dispatches in the same order as CreateEnabled, so the method that runs is the one whose
        /// enable rule was checked.
        /// </summary>
        private async Task<Tuple<bool, string>> OnCreateInternal()
        {
            if (IsDatabase)
                return await OnDatabaseCreate();

            if (IsCloudStore)
                return await OnCloudStoreCreate();

            if (IsNoSQL)
                return await OnNoSQLCreate();

            return await OnFolderCreate();
        }

        /// <summary>
        /// Stays null until a create succeeds, then becomes true; failures and exceptions leave it
        /// unchanged.
        /// </summary>
        protected bool? _dialogResult = null;
        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetProperty(ref _dialogResult, value, () => DialogResult); }
        }

        /// <summary>
        /// Drives the edit-only branches throughout: read-only names, enable checks against the
        /// original values, prefilled dialogs and the Edit* service calls.
        /// </summary>
        public bool IsEditMode
        {
            get { return _isEditMode; }
            set { SetProperty(ref _isEditMode, value, () => IsEditMode); }
        }
        private bool _isEditMode;

        /// <summary>
        /// In analyzer mode the register calls send connection strings rather than .sde or .acs
        /// file paths.
        /// </summary>
        public bool IsAnalyzerMode
        {
            get { return _isAnalyzerMode; }
            set { SetProperty(ref _isAnalyzerMode, value, () => IsAnalyzerMode); }
        }
        private bool _isAnalyzerMode;

        /// <summary>
        /// Target server details: the federated URL for portal calls, the item's full name for edit
        /// calls, and the standalone connection ID, which defaults to "-1".
        /// </summary>
        public string _federatedServerURL;
        public string _fullNameOnServer;
        public string _serverConnectionID = "-1";
        /// <summary>
        /// The newly added or edited item; 
        /// It will be higlighted after the add so the user can immedicately see the added item
        /// </summary>
        public DataStoreItem _newlyAddedorEditedItem;
        /// <summary>
        /// A null value or an item that is not a portal data store item enables the strict
        /// no-change checks in the enable rules; _newlyAddedorEditedItem must be set before a
        /// create succeeds, because the create methods write to it without a null check.
        /// </summary>
        public DataStoreViewModel _dataStoreToEdit;
        /// <summary>
        /// When true, new registrations use the standalone "2" service calls keyed by
        /// _serverConnectionID instead of the federated calls.
        /// </summary>
        public bool _toStandaloneServer;

        public string CreateButtonText
        {
            get
            {
                if (IsEditMode)
                {
                    // When editing, portal data store items get a Save caption; other edits get
                    // OK, and new registrations get Create.
                    if (_dataStoreToEdit != null && _dataStoreToEdit.IsPortalDataStoreItem)
                        return SharingPaneViewRes.SaveText;
                    return SharingPaneViewRes.GS_OKCaption;
                }
                return SharingPaneViewRes.DataStore_Create;
            }
        }
        protected void AddItemToPane()
        {
            // Looks up the manage-data-stores pane by its ID; if it is not open, the item is not
            // passed anywhere.
            var pane = FrameworkApplication.DockPaneManager.Find("esri_sharing_manageDataStoresPane") as ManageDataStoresPaneViewModel;
            if (pane == null)
                return;

            // The pane receives the whole view model, including the item just filled in.
            pane.OnDialogClose(this);
        }

        public List<string> _newlyAddedServerIds = new List<string>();
        public List<string> _removedServerIds = new List<string>();

        /// <summary>
        /// Server version passed to the .acs connection dialog; the base class returns 10.9 and
        /// derived view models can override it.
        /// </summary>
        internal virtual System.Version GetServerVersion()
        {
            return new System.Version(10, 9);
        }

        protected bool IsAuthenticationBased(string connectionstring)
        {
            // Database mode: the connection text contains "AUTHENTICATION_MODE=AZUREADMFA". The
            // substring match is case-sensitive and applies only while IsDatabase is set.
            if (IsDatabase && !string.IsNullOrEmpty(connectionstring) && connectionstring.Contains("AUTHENTICATION_MODE=AZUREADMFA"))
                return true;
            // Cloud store mode: the text contains ";oauth=". In folder or NoSQL mode, and for
            // empty text, the result is false.
            if (IsCloudStore && !string.IsNullOrEmpty(connectionstring) && connectionstring.Contains(";oauth="))
                return true;
            return false;
        }

        /// <summary>
        /// Virtual flag that derived view models can override; it is false in the base class.
        /// </summary>
        public virtual bool IsDocDB
        {
            get { return false; }
        }

        /// <summary>
        /// Called after every ForKnowledgeGraph assignment; the base class does nothing here.
        /// </summary>
        internal virtual void UpdateFederatedServerInfo()
        {
        }
    }
}
