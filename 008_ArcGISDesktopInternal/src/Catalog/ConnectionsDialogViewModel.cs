/*
 * Drives a connection dialog with a connection-properties tab and an optional geodatabase tab,
 * both placed in TabCollection. A constructor or factory builds the properties tab first, then
 * adds the geodatabase tab when the chosen DBMS supports geodatabases. Edits to connection
 * properties clear IsValidated and recompute OkEnabled. Validate re-reads the properties, decides
 * IsGeodatabase, and creates or refreshes the geodatabase tab, which is enabled only after a
 * successful validation of a geodatabase. OK hands the geodatabase choices to the properties tab's
 * OnOK and publishes the outcome through DialogResult.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Catalog
{
    /// <summary>
    /// Parent view model that owns both tab view models, listens to their PropertyChanged events
    /// and merges their error, loading and OK states into one dialog-level state.
    /// </summary>
    public class ConnectionsDialogViewModel : ViewModelBase
    {
        private string _connectionPath = string.Empty;
        /// <summary>
        /// Bit flags of GPSQLConnectionTypes values, passed unchanged to the properties-tab view
        /// model.
        /// </summary>
        private int _connectionFlag;
        /// <summary>
        /// Null until a DBMS that supports geodatabases is detected, either at construction or
        /// during validation; every use below checks it for null.
        /// </summary>
        private GeodatabaseConnectionViewModel _geodatabaseConnectionViewModel = null;
        /// <summary>
        /// Properties-tab view model; IsValidated is stored on it rather than on this class.
        /// </summary>
        private NewDatabaseConnectionDialogViewModel _newDatabaseConnectionDialogViewModel = null;

        /// <summary>
        /// Drives SelectedTab; CanExecuteValidateCmd allows validation only while
        /// ConnectionPropertiesTab is selected.
        /// </summary>
        public enum ConnectionsTabsEnum
        {
            ConnectionPropertiesTab,
            GeodatabasePropertiesTab,
            // A new connection (the sharing pane's data store registration opens the dialog on it)
            NewConnection
        }

        public NewDatabaseConnectionDialogViewModel NewDatabaseConnectionDialogViewModel
        {
            get
            {
                // Reached when the field is still null, for example if creation inside the
                // constructor threw. A view model made here gets the default flags and an empty
                // path, and it is neither added to TabCollection nor subscribed to.
                if (_newDatabaseConnectionDialogViewModel == null)
                {
                    _newDatabaseConnectionDialogViewModel = new NewDatabaseConnectionDialogViewModel(DatabaseConnectionFileLocation.Project, (int)(GPSQLConnectionTypes.DATABASE_AUTH | GPSQLConnectionTypes.OSA), null, null, null, null, "", null);
                }
                // Raised on every read, so any binding or IsValidated access prompts the view to
                // re-read the merged error text.
                NotifyPropertyChanged("OuterErrorMessage");
                return _newDatabaseConnectionDialogViewModel;
            }
        }

        private ConnectionsTabsEnum _selectedTab;
        public ConnectionsTabsEnum SelectedTab
        {
            get => _selectedTab;
            set
            {
                SetProperty(ref _selectedTab, value, () => SelectedTab);
                // SetProperty already notifies when the value changes, so this raises a second
                // notification on a change and a single one when the value is unchanged.
                NotifyPropertyChanged("SelectedTab");
                // Validate is only allowed on the properties tab, so its can-execute state must be
                // rechecked whenever the tab changes.
                _validateCmd?.RaiseCanExecuteChanged();
            }
        }
        private readonly ObservableCollection<ViewModelBase> _tabCollection = new ObservableCollection<ViewModelBase>();
        public ObservableCollection<ViewModelBase> TabCollection => _tabCollection;

        private bool _isGeodatabaseTabEnabled;

        public bool IsGeodatabaseTabEnabled
        {
            get => _isGeodatabaseTabEnabled;
            set
            {
                // Acts only when the flag actually changes and the geodatabase view model exists.
                // Removing the handler first keeps exactly one subscription when the tab is turned
                // back on.
                if (SetProperty(ref _isGeodatabaseTabEnabled, value, () => IsGeodatabaseTabEnabled) && _geodatabaseConnectionViewModel != null)
                {
                    _geodatabaseConnectionViewModel.PropertyChanged -= GeoDatabaseConnectionDialogViewModel_PropertyChanged;
                    if (value)
                    {
                        _geodatabaseConnectionViewModel.PropertyChanged += GeoDatabaseConnectionDialogViewModel_PropertyChanged;
                    }
                    else if (!_geodatabaseConnectionViewModel.IsInitializing && !_newDatabaseConnectionDialogViewModel.IsInitializing)
                    {
                        _geodatabaseConnectionViewModel.IsInitialized = false;
                    }
                }
                // The tooltip text depends on the enabled flag, so it is refreshed on every set.
                NotifyPropertyChanged("GeodatabaseConnectionTabTooltip");
            }
        }

        /// <summary>
        /// True while either child view model is still loading its initial values;
        /// ConnPropVM_PropertyChanged uses it so those loads do not clear IsValidated.
        /// </summary>
        private bool IsInitializing
        {
            get
            {
                bool isInitializing = false;
                if (_geodatabaseConnectionViewModel != null)
                {
                    isInitializing = _geodatabaseConnectionViewModel.IsInitializing;
                }

                if ((_newDatabaseConnectionDialogViewModel != null) && (!isInitializing))
                {
                    isInitializing = _newDatabaseConnectionDialogViewModel.IsInitializing;
                }
                return isInitializing;
            }
        }

        private bool _isGeodatabaseTabVisible = true;
        public bool IsGeodatabaseTabVisible
        {
            get
            {
                // Both the local flag and the properties tab must agree: with no properties tab,
                // or a DBMS without geodatabase support, the tab stays hidden.
                if (_isGeodatabaseTabVisible)
                {
                    return _newDatabaseConnectionDialogViewModel?.DBMSSupportsGeodatabase == true;
                }

                return false;
            }

            set
            {
                // Only a real change to false detaches the geodatabase view model and marks it
                // uninitialized; setting true again does not resubscribe.
                if (SetProperty(ref _isGeodatabaseTabVisible, value, () => IsGeodatabaseTabVisible) &&
                    !value &&
                    _geodatabaseConnectionViewModel != null)
                {
                    _geodatabaseConnectionViewModel.PropertyChanged -= GeoDatabaseConnectionDialogViewModel_PropertyChanged;
                    _geodatabaseConnectionViewModel.IsInitialized = false;
                }
            }
        }

        public string GeodatabaseConnectionTabTooltip
        {
            get
            {
                // Checks run in order: validated but disabled gives the disabled tooltip, not
                // validated gives the must-validate hint, otherwise the plain tab title is shown.
                if (!_isGeodatabaseTabEnabled && IsValidated)
                {
                    return DatabaseConnectionViewRes.ValidatedConnectionDisabledTooltip;
                }

                if (!IsValidated)
                {
                    return DatabaseConnectionViewRes.ConnectionMustBeValidated;
                }

                return DatabaseConnectionViewRes.TitleGeoDatabaseConnection;
            }
        }

        private string[] _connectionPropertiesArray = Array.Empty<string>();
        public string[] ConnectionPropertiesArray
        {
            get => _connectionPropertiesArray;
            set => SetProperty(ref _connectionPropertiesArray, value, () => ConnectionPropertiesArray);
        }

        private bool _validateVisibility = true;
        public bool ValidateVisibility
        {
            get => _validateVisibility;
            set => SetProperty(ref _validateVisibility, value, () => ValidateVisibility);
        }

        /// <summary>
        /// Opens the dialog on an existing connection file. A non-empty path has its stored
        /// properties read first, so the tabs start from that file's values.
        /// </summary>
        public static async Task<ConnectionsDialogViewModel> ConnectionsDialogViewModelFactory(
            string connectionPath,
            int connectionFlag = (int)(GPSQLConnectionTypes.DATABASE_AUTH | GPSQLConnectionTypes.OSA),
            ConnectionsTabsEnum tab = ConnectionsTabsEnum.ConnectionPropertiesTab,
            DatabaseConnectionFileLocation fileLocation = DatabaseConnectionFileLocation.Project,
            IDatabaseConnectionUtilContainer databaseConnectionUtilContainer = null,
            IServerConnectionService serverConnectionService = null,
            IDatabaseConnectionService databaseConnectionService = null
            )
        {
            string[] connectionProperties = Array.Empty<string>();
            // A caller that passes no utility gets a new DatabaseConnectionUtil, which also reads
            // the file below.
            databaseConnectionUtilContainer = databaseConnectionUtilContainer ?? new DatabaseConnectionUtil();

            if (!string.IsNullOrEmpty(connectionPath) && databaseConnectionUtilContainer != null)
            {
                connectionProperties = await databaseConnectionUtilContainer.GetDatabaseConnectionPropertiesAsync(connectionPath);
            }

            return new ConnectionsDialogViewModel(
                connectionPath,
                connectionFlag,
                tab,
                fileLocation,
                databaseConnectionUtilContainer: databaseConnectionUtilContainer,
                serverConnectionService: serverConnectionService,
                databaseConnectionService: databaseConnectionService,
                connectionProperties: connectionProperties,
                useConnectionStringAsDefaults: false
            )
            {
                OkEnabled = true
            };
        }

        /// <summary>
        /// Builds the dialog from a connection string instead of a file, with an empty path, a
        /// system-temp file location and database authentication only.
        /// </summary>
        public static async Task<ConnectionsDialogViewModel> ConnectionsDialogViewModelFromConnectionStringAsDefaults(
            string connectionString,
              int connectionFlag = (int)(GPSQLConnectionTypes.DATABASE_AUTH),
              ConnectionsTabsEnum tab = ConnectionsTabsEnum.ConnectionPropertiesTab,
              DatabaseConnectionFileLocation fileLocation = DatabaseConnectionFileLocation.SystemTemp
            )
        {
            string[] connectionProperties = null;

            if (!string.IsNullOrEmpty(connectionString))
            {
                // An empty or null string leaves the properties null; the constructor turns null
                // into an empty array.
                connectionProperties = await DatabaseConnectionUtil.ParseConnectionStringAsync(connectionString);
            }

            return new ConnectionsDialogViewModel(
                "",
                connectionFlag,
                tab,
                fileLocation,
                connectionProperties: connectionProperties,
                useConnectionStringAsDefaults: true
            );
        }

        /// <summary>
        /// Builds the properties tab, then possibly the geodatabase tab. Any exception is caught
        /// and shown as OuterErrorMessage instead of escaping the constructor.
        /// </summary>
        public ConnectionsDialogViewModel(
            string connectionPath = "",
            int connectionFlag = (int)(GPSQLConnectionTypes.DATABASE_AUTH | GPSQLConnectionTypes.OSA),
            ConnectionsTabsEnum tab = ConnectionsTabsEnum.ConnectionPropertiesTab,
            DatabaseConnectionFileLocation fileLocation = DatabaseConnectionFileLocation.Project,
            IDatabaseConnectionUtilContainer databaseConnectionUtilContainer = null,
            IServerConnectionService serverConnectionService = null,
            IDatabaseConnectionService databaseConnectionService = null,
            string[] connectionProperties = null,
            bool useConnectionStringAsDefaults = false
            )

        {
            // Null arguments keep the field initializers: a new DatabaseConnectionUtil for the
            // utility and null for both services.
            _databaseConnectionUtil = (databaseConnectionUtilContainer != null) ? databaseConnectionUtilContainer : _databaseConnectionUtil;
            _serverConnectionService = (serverConnectionService == null) ? _serverConnectionService : serverConnectionService;
            _databaseConnectionService = (databaseConnectionService == null) ? _databaseConnectionService : databaseConnectionService;
            _databaseConnectionFileLocation = fileLocation;

            _connectionPath = connectionPath;
            _connectionFlag = connectionFlag;

            // Normalized so later code can read Length without a null check.
            if (connectionProperties == null)
            {
                connectionProperties = Array.Empty<string>();
            }
            _connectionPropertiesArray = connectionProperties;

            // Set before the child view models exist; at this point _validateCmd is still null, so
            // only the property notifications occur.
            SelectedTab = tab;

            try
            {

                //new  database connection tab
                if (_newDatabaseConnectionDialogViewModel == null)
                {
                    // Receives the callback that later hands over the connection-property
                    // dictionary, which is how property edits reach ConnPropVM_PropertyChanged.
                    _newDatabaseConnectionDialogViewModel = new NewDatabaseConnectionDialogViewModel(_databaseConnectionFileLocation, _connectionFlag, _databaseConnectionUtil, _serverConnectionService, _databaseConnectionService, _connectionPropertiesArray, _connectionPath,
                                                            NewDatabaseConnectionDialogViewModel_ConnPropChanged);
                    _tabCollection.Add(_newDatabaseConnectionDialogViewModel);
                    _newDatabaseConnectionDialogViewModel.PropertyChanged += this.NewDatabaseConnectionDialogViewModel_PropertyChanged;
                }
                // Decided from the initial properties; a later Validate recomputes it from the
                // edited ones.
                IsGeodatabase = DatabaseConnectionUtil.GetIsGeodatabase(_connectionPropertiesArray);
                //geodatabase connection tab
                if (_geodatabaseConnectionViewModel == null && _newDatabaseConnectionDialogViewModel != null && _newDatabaseConnectionDialogViewModel.DBMSSupportsGeodatabase)
                {
                    CreateGeodatabaseConnectionViewModel(useConnectionStringAsDefaults);
                    // The field starts true, so this keeps visibility on rather than changing it;
                    // visibility still also requires DBMS support.
                    if (tab == ConnectionsTabsEnum.GeodatabasePropertiesTab || IsGeodatabase)
                    {
                        IsGeodatabaseTabVisible = true;
                    }
                    // The enabled flag starts false, so for a geodatabase this changes it to true,
                    // unsubscribes and resubscribes, leaving one handler from
                    // CreateGeodatabaseConnectionViewModel. For a non-geodatabase nothing changes.
                    IsGeodatabaseTabEnabled = IsGeodatabase;

                }

                // Hides the validation message until the user validates.
                ValidateMessageVisibility = false;
                _validateCmd?.RaiseCanExecuteChanged();
                _okCmd?.RaiseCanExecuteChanged();
            }
            catch (Exception ex)
            {
                OuterErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ConnectionsDialogViewModel class.
        /// This is the constructor for CybeRix "Update Connection" functionality.
        /// </summary>
        public ConnectionsDialogViewModel(
             string serverName,
             string databasePlatform,
             int authenticationType,
             string databaseName,
             string userName,
             string connFilePath,
            IDatabaseConnectionUtilContainer databaseConnectionUtilContainer = null,
            IServerConnectionService serverConnectionService = null,
            IDatabaseConnectionService databaseConnectionService = null,
            int connectionFlag = (int)(GPSQLConnectionTypes.DATABASE_AUTH | GPSQLConnectionTypes.OSA)
            )
        {
            // Same service defaulting as the main constructor, but the file location field is not
            // set in this constructor.
            _databaseConnectionUtil = (databaseConnectionUtilContainer != null) ? databaseConnectionUtilContainer : _databaseConnectionUtil;
            _serverConnectionService = (serverConnectionService == null) ? _serverConnectionService : serverConnectionService;
            _databaseConnectionService = (databaseConnectionService == null) ? _databaseConnectionService : databaseConnectionService;

            // Filled from individual server, platform, authentication, database and user values
            // rather than a property array.
            _newDatabaseConnectionDialogViewModel = new NewDatabaseConnectionDialogViewModel(serverName, databasePlatform, authenticationType, databaseName, userName, connectionFlag,
                                                            _databaseConnectionUtil, _serverConnectionService, _databaseConnectionService, connFilePath,
                                                            NewDatabaseConnectionDialogViewModel_ConnPropChanged);
            _tabCollection.Add(_newDatabaseConnectionDialogViewModel);
            _newDatabaseConnectionDialogViewModel.PropertyChanged += this.NewDatabaseConnectionDialogViewModel_PropertyChanged;
            SelectedTab = ConnectionsTabsEnum.ConnectionPropertiesTab;
            // No geodatabase view model is created here, so this only clears the visibility flag
            // and keeps the tab hidden.
            IsGeodatabaseTabVisible = false;
            // With Validate hidden, GeoDatabaseConnectionDialogViewModel_ConnPropChanged enables
            // OK directly.
            ValidateVisibility = false;
        }

        #region "Properties and Commands"

        private bool? _dialogResult;
        public bool? DialogResult
        {
            get => _dialogResult;
            set => SetProperty(ref _dialogResult, value, () => DialogResult);
        }

        public bool RefreshConnection
        {
            get
            {
                // Dereferences the properties tab without a null check, unlike the geodatabase
                // side, which counts as false when absent.
                return _newDatabaseConnectionDialogViewModel.RefreshConnection || _geodatabaseConnectionViewModel?.RefreshConnection == true;
            }
        }

        private RelayCommand _okCmd;
        public ICommand OnOK
        {
            get
            {
                // Created once and cached so the RaiseCanExecuteChanged calls elsewhere reach the
                // command the view is bound to; before the first read those calls are skipped.
                return _okCmd ?? (_okCmd = new RelayCommand(OnOkCmd, CanExecuteOkCmd, false, false));
            }
        }

        /// <summary>
        /// Commits the dialog. A null result from a child OnOK leaves DialogResult untouched, so
        /// the dialog stays open.
        /// </summary>
        private async void OnOkCmd()
        {
            bool? dialogResult = null;
            // Captured before any await, so later checks use the state from when OK was pressed.
            bool? geodatabaseConnectionInitialized = _geodatabaseConnectionViewModel?.IsInitialized;
            if (_newDatabaseConnectionDialogViewModel != null)
            {
                try
                {
                    // A failed file-name check reports a failed connection, clears validation and
                    // stops before anything is saved.
                    _newDatabaseConnectionDialogViewModel.CheckCurrentDatabaseConnectionFileName();
                }
                catch (Exception ex)
                {
                    OuterErrorMessage = ex.Message;
                    SetValidateButtonMessage(MessageType.Error, DatabaseConnectionViewRes.ConnectionFailed);
                    IsValidated = false;
                    return;
                }

                // The selected version type is passed as an integer; -1 stands for no geodatabase
                // view model.
                int geodatabaseConnectionTabIndex = _geodatabaseConnectionViewModel != null ? (int)_geodatabaseConnectionViewModel.SelectedVersionType : -1;

                // With an initialized and enabled geodatabase tab, its historical setting, archive
                // time or version name, and schema are passed into the properties tab's single
                // OnOK call.
                if (_newDatabaseConnectionDialogViewModel != null && geodatabaseConnectionInitialized == true && _isGeodatabaseTabEnabled && _geodatabaseConnectionViewModel != null)
                {
                    string originalVersionName = _geodatabaseConnectionViewModel.VersionName;
                    dialogResult = await _newDatabaseConnectionDialogViewModel.OnOK(geodatabaseConnectionTabIndex,
                        _geodatabaseConnectionViewModel.HistoricalVersionByName,
                        _geodatabaseConnectionViewModel.GetArchiveMarkerTimeOrVersionName(),
                        _geodatabaseConnectionViewModel.SchemaName);
                    if (dialogResult == null)
                    {
                        // On a null result the version name read before the call is put back.
                        _geodatabaseConnectionViewModel.VersionName = originalVersionName;
                    }
                    DialogResult = dialogResult;
                    return;
                }

                // Without usable geodatabase settings the properties tab saves alone; a null
                // result stops here.
                dialogResult = await _newDatabaseConnectionDialogViewModel.OnOK(geodatabaseConnectionTabIndex, true);
                if (dialogResult == null)
                {
                    return;
                }

                if (geodatabaseConnectionInitialized == true && _isGeodatabaseTabEnabled)
                {
                    // When this point is reached with both conditions holding, the geodatabase
                    // tab's OnOK result replaces the properties tab's.
                    dialogResult = await _geodatabaseConnectionViewModel.OnOK();
                }

                NotifyPropertyChanged("OuterErrorMessage");
                DialogResult = dialogResult;
            }
        }

        private bool CanExecuteOkCmd()
        {
            // OkEnabled gates everything; an enabled geodatabase tab also must not be loading and
            // must report its own OkEnabled.
            if (!OkEnabled)
            {
                return false;
            }
            if (IsGeodatabaseTabEnabled && _geodatabaseConnectionViewModel != null)
            {
                if (_geodatabaseConnectionViewModel.IsLoading || !_geodatabaseConnectionViewModel.OkEnabled)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Latest property dictionary from the properties tab, kept so each property change can
        /// recompute OK.
        /// </summary>
        IDictionary<string, ConnectionPropertyBase> _connProps;
        private void ResetOkAndValidateEnabled(IDictionary<string, ConnectionPropertyBase> connProps)
        {
            bool okEnabled = true;
            // OK requires every property to have a value; an empty dictionary leaves it true.
            // Example: three properties with one empty gives true & true & false = false.
            foreach (var prop in connProps.Values)
            {
                okEnabled &= prop.HasValue;
            }
            OkEnabled = okEnabled;

            _okCmd?.RaiseCanExecuteChanged();
            _validateCmd?.RaiseCanExecuteChanged();
        }

        private bool _okEnabled;
        public bool OkEnabled
        {
            get => _okEnabled;
            set => SetProperty(ref _okEnabled, value, () => OkEnabled);
        }

        /// <summary>
        /// A new command is built on each read; it only sets DialogResult to false.
        /// </summary>
        public ICommand OnCancel => new RelayCommand(() => DialogResult = false, () => true, false, false);

        /// <summary>
        /// Joins the two tab errors, each prefixed with its tab title and separated by a newline
        /// when both exist. Example: errors a and b give "Title: a", a newline, then
        /// "TitleGeoDatabaseConnection: b".
        /// </summary>
        public string InnerErrorMessage
        {
            get
            {
                string errorMsg = "";
                if (!string.IsNullOrEmpty(_newDatabaseConnectionDialogViewModel?.ErrorMessage))
                {
                    errorMsg += $"{DatabaseConnectionViewRes.Title}: {_newDatabaseConnectionDialogViewModel.ErrorMessage}";
                }
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    if (!string.IsNullOrEmpty(_geodatabaseConnectionViewModel?.ErrorMessage))
                    {
                        errorMsg += "\n";
                    }
                }

                if (!string.IsNullOrEmpty(_geodatabaseConnectionViewModel?.ErrorMessage))
                {
                    errorMsg += $"{DatabaseConnectionViewRes.TitleGeoDatabaseConnection}: {_geodatabaseConnectionViewModel.ErrorMessage}";
                }
                // Reading this property also raises IsError and OuterErrorMessage notifications.
                NotifyPropertyChanged("IsError");
                NotifyPropertyChanged("OuterErrorMessage");
                return errorMsg;
            }
        }

        private string _outerErrorMessage = string.Empty;
        public string OuterErrorMessage
        {
            get
            {
                return _outerErrorMessage;
            }
            // Merges the assigned text with InnerErrorMessage. Example: "x" with inner "Title: y"
            // becomes "x, Title: y". Empty text, or text equal to the inner message, becomes the
            // inner message; with no inner message the value is kept as assigned.
            set
            {
                _outerErrorMessage = value;
                if (!string.IsNullOrEmpty(InnerErrorMessage))
                {
                    if (!string.IsNullOrEmpty(_outerErrorMessage) && !_outerErrorMessage.Equals(InnerErrorMessage))
                    {
                        _outerErrorMessage = $"{_outerErrorMessage}, {InnerErrorMessage}";
                    }
                    else
                    {
                        _outerErrorMessage = InnerErrorMessage;
                    }
                }
                NotifyPropertyChanged("OuterErrorMessage");
                NotifyPropertyChanged("IsError");
            }
        }

        /// <summary>
        /// True when either tab has an error or the outer message is non-empty; the getter also
        /// raises notifications for both message properties.
        /// </summary>
        public bool IsError
        {
            get
            {
                NotifyPropertyChanged("InnerErrorMessage");
                NotifyPropertyChanged("OuterErrorMessage");

                if (string.IsNullOrEmpty(_newDatabaseConnectionDialogViewModel?.ErrorMessage) &&
                    string.IsNullOrEmpty(_geodatabaseConnectionViewModel?.ErrorMessage) &&
                    string.IsNullOrEmpty(_outerErrorMessage))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Combined busy state; the child PropertyChanged handlers re-raise it whenever either
        /// child's IsLoading changes.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return _newDatabaseConnectionDialogViewModel?.IsLoading == true
                    || _geodatabaseConnectionViewModel?.IsLoading == true;
            }
        }

        private RelayCommand _validateCmd;
        public ICommand OnValidate
        {
            get
            {
                // Created once and cached like the OK command, but with true as the last
                // constructor argument.
                return _validateCmd ?? (_validateCmd = new RelayCommand(OnValidateCmd, CanExecuteValidateCmd, false, true));
            }
        }

        /// <summary>
        /// Runs validation. The geodatabase view model is marked uninitialized first, so a failed
        /// run cannot leave stale geodatabase settings for OK to use.
        /// </summary>
        private async void OnValidateCmd()
        {
            GDBVersionType? originalSelectedVersionType = null;

            if (_geodatabaseConnectionViewModel != null)
            {
                // Kept so the user's version type can be restored after ValidateGeodatabase
                // reloads the version list.
                originalSelectedVersionType = _geodatabaseConnectionViewModel.SelectedVersionType;
                _geodatabaseConnectionViewModel.ErrorMessage = "";
                _geodatabaseConnectionViewModel.IsInitialized = false;
            }

            bool isValidateSuccessful = false;

            try
            {
                // OK and Validate are disabled and the spinner shown while validation runs.
                OkEnabled = false;
                _okCmd?.RaiseCanExecuteChanged();
                _validateCmd?.RaiseCanExecuteChanged();
                ValidateMessageVisibility = false;
                IsValidateButtonWorking = true;

                //validate the new Database Connection Properties
                if (_newDatabaseConnectionDialogViewModel != null)
                {
                    await ValidateGeodatabase(originalSelectedVersionType);
                }

                // Also reached when ValidateGeodatabase returns early, for example when the
                // current properties are empty.
                isValidateSuccessful = true;
            }
            catch (Exception ex)
            {
                OuterErrorMessage = ex.Message;
                isValidateSuccessful = false;
            }
            finally
            {
                IsValidated = isValidateSuccessful;
                // The geodatabase tab is enabled only when validation succeeded and the properties
                // describe a geodatabase.
                IsGeodatabaseTabEnabled = IsGeodatabase && isValidateSuccessful;

                if (isValidateSuccessful)
                {
                    SetValidateButtonMessage(MessageType.Information, DatabaseConnectionViewRes.ConnectionSuccessful);
                }
                else
                {
                    SetValidateButtonMessage(MessageType.Error, DatabaseConnectionViewRes.ConnectionFailed);
                }

                IsValidateButtonWorking = false;
                // The finally block always re-enables OK, whatever property values remain empty.
                OkEnabled = true;
                _okCmd?.RaiseCanExecuteChanged();
                _validateCmd?.RaiseCanExecuteChanged();
            }
        }

        private bool CanExecuteValidateCmd()
        {
            // the Validate cmd is only visible when connection properties tab is on. // so only apply when connection properties tab is on.
            return CanExecuteOkCmd() && SelectedTab == ConnectionsTabsEnum.ConnectionPropertiesTab;
        }

        /// <summary>
        /// Clears old messages and validation, reads the current properties, and then creates or
        /// refreshes the geodatabase tab. An exception from the file-name check or the property
        /// read goes to the caller's catch.
        /// </summary>
        public async Task ValidateGeodatabase(GDBVersionType? originalSelectedVersionType)
        {
            SetValidateButtonMessage(MessageType.None, "");
            if (_newDatabaseConnectionDialogViewModel != null)
            {
                _newDatabaseConnectionDialogViewModel.ErrorMessage = string.Empty;
            }
            if (_geodatabaseConnectionViewModel != null)
            {
                _geodatabaseConnectionViewModel.ErrorMessage = string.Empty;
            }
            OuterErrorMessage = string.Empty;
            IsValidated = false;
            _newDatabaseConnectionDialogViewModel.CheckCurrentDatabaseConnectionFileName();
            string[] geodatabaseConnectionProperties = await _newDatabaseConnectionDialogViewModel.GetCurrentDatabaseConnectionPropertiesArrayAsync();
            IsGeodatabase = DatabaseConnectionUtil.GetIsGeodatabase(geodatabaseConnectionProperties);
            NotifyPropertyChanged("GeodatabaseConnectionTabTooltip");
            // Without any properties, validation ends here and the geodatabase tab is left
            // unchanged.
            if (geodatabaseConnectionProperties == null || geodatabaseConnectionProperties.Length == 0)
            {
                return;
            }

            // Stored before the geodatabase view model is created or refreshed, since both read
            // the stored array.
            ConnectionPropertiesArray = geodatabaseConnectionProperties;

            if (_connectionPropertiesArray.Length == 0 || IsGeodatabase == false)
            {
                return;
            }

            //Create or refresh GeodatabaseConnectionViewModel whenever _connectionPropertiesArray is updated and IsGeodatabase is true
            if (_geodatabaseConnectionViewModel == null)
            {
                CreateGeodatabaseConnectionViewModel();
                return;
            }

            await _geodatabaseConnectionViewModel.OnGetGeoDatabaseVersionsListWithConnectionProperties(_connectionPropertiesArray);
            if (originalSelectedVersionType != null)
            {
                // The reload may change the selected version type, so the one captured in
                // OnValidateCmd is put back.
                _geodatabaseConnectionViewModel.SelectedVersionType = originalSelectedVersionType.Value;
            }
        }

        public void SetValidateButtonMessage(MessageType validateMessageType, string validateMessage)
        {
            // The message is hidden only for MessageType.None with empty text; any other
            // combination shows it.
            if (validateMessageType == MessageType.None && string.IsNullOrEmpty(validateMessage))
            {
                ValidateMessageVisibility = false;
            }
            else
            {
                ValidateMessageVisibility = true;
            }
            ValidateMessage = validateMessage;
            ValidateMessageType = validateMessageType;
        }

        private MessageType _validateMessageType = MessageType.None;
        public MessageType ValidateMessageType
        {
            get => _validateMessageType;
            set => SetProperty(ref _validateMessageType, value, () => ValidateMessageType);
        }

        private string _validateMessage = string.Empty;
        public string ValidateMessage
        {
            get => _validateMessage; set
            {
                // Null is stored as an empty string so bindings never see null.
                _validateMessage = value ?? string.Empty;
                NotifyPropertyChanged("ValidateMessage");
            }
        }

        private bool _validateMessageVisiibility = true;
        public bool ValidateMessageVisibility
        {
            get => _validateMessageVisiibility;
            set => SetProperty(ref _validateMessageVisiibility, value, () => ValidateMessageVisibility);
        }

        public bool IsValidated
        {
            // Reads and writes go through the lazy NewDatabaseConnectionDialogViewModel property,
            // so the flag lives on the properties-tab view model.
            get => NewDatabaseConnectionDialogViewModel.IsValidated;
            set
            {
                if (IsValidated != value)
                {
                    NewDatabaseConnectionDialogViewModel.IsValidated = value;
                    NotifyPropertyChanged(() => IsValidated);
                }
            }
        }

        private bool _isValidateButtonWorking;
        public bool IsValidateButtonWorking
        {
            get => _isValidateButtonWorking;

            set => SetProperty(ref _isValidateButtonWorking, value, () => IsValidateButtonWorking);
        }

        private bool _isGeodatabase;
        public bool IsGeodatabase
        {
            get => _isGeodatabase;
            set
            {
                SetProperty(ref _isGeodatabase, value, () => IsGeodatabase);
                // Also raises IsGeodatabaseTabEnabled so bindings re-read the tab's enabled state
                // after the geodatabase decision changes.
                NotifyPropertyChanged(() => IsGeodatabaseTabEnabled);
            }
        }

        private void CreateGeodatabaseConnectionViewModel(bool useConnectionStringAsDefaults = false)
        {
            // Built from the current path and stored properties, then appended after the
            // properties tab and subscribed for loading, failure and OK changes.
            _geodatabaseConnectionViewModel = new GeodatabaseConnectionViewModel(_databaseConnectionUtil, _connectionPath, _connectionPropertiesArray, useConnectionStringAsDefaults, GeoDatabaseConnectionDialogViewModel_ConnPropChanged);
            _tabCollection.Add(_geodatabaseConnectionViewModel);
            _geodatabaseConnectionViewModel.PropertyChanged += GeoDatabaseConnectionDialogViewModel_PropertyChanged;
        }

        #endregion

        #region Private Fields

        private DatabaseConnectionFileLocation _databaseConnectionFileLocation;
        private IServerConnectionService _serverConnectionService;
        private IDatabaseConnectionService _databaseConnectionService;
        /// <summary>
        /// Default utility used when no utility container is injected.
        /// </summary>
        private IDatabaseConnectionUtilContainer _databaseConnectionUtil = new DatabaseConnectionUtil();

        #endregion

        #region Event Handlers

        /// <summary>
        /// Callback from the properties tab with its property dictionary; each property is hooked
        /// so any edit reaches ConnPropVM_PropertyChanged.
        /// </summary>
        public void NewDatabaseConnectionDialogViewModel_ConnPropChanged(IDictionary<string, ConnectionPropertyBase> connProps)
        {
            _connProps = connProps;
            foreach (var v in _connProps.Values)
            {
                v.PropertyChanged += ConnPropVM_PropertyChanged;
            }
        }

        public void ConnPropVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An edit clears validation, except while a child is initializing, while Validate
            // runs, or for SelectedRecord and ShowOptionalProperties changes.
            if (!IsInitializing && !IsValidateButtonWorking && e.PropertyName != "SelectedRecord" && e.PropertyName != "ShowOptionalProperties")
            {
                IsValidated = false;
            }

            // Any property change hides the previous validation result message.
            SetValidateButtonMessage(MessageType.None, "");

            //refresh ok button enabled status when update any connection property
            if (!e.PropertyName.Equals("SelectedRecord"))
            {
                // SelectedRecord changes skip recomputing OK; every other change re-checks that
                // all properties have values.
                ResetOkAndValidateEnabled(_connProps);
            }
        }

        public void GeoDatabaseConnectionDialogViewModel_ConnPropChanged(IDictionary<string, ConnectionPropertyBase> connProps)
        {
            // With Validate hidden there is no validation step, so a geodatabase property change
            // enables OK directly.
            if (!ValidateVisibility)
            {
                OkEnabled = true;
            }
            _okCmd?.RaiseCanExecuteChanged();
            _validateCmd?.RaiseCanExecuteChanged();
        }

        private void NewDatabaseConnectionDialogViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!(sender is NewDatabaseConnectionDialogViewModel))
            {
                return;
            }

            // Validation state, error text, loading state and platform changes from the properties
            // tab are forwarded to the matching dialog-level properties.
            if (string.Equals(e.PropertyName, nameof(NewDatabaseConnectionDialogViewModel.IsValidated)))
            {
                IsGeodatabaseTabEnabled = IsGeodatabase && IsValidated;
            }
            else if (string.Equals(e.PropertyName, nameof(NewDatabaseConnectionDialogViewModel.ErrorMessage)))
            {
                // Assigning the inner message makes the outer message equal to it, per the
                // OuterErrorMessage setter.
                OuterErrorMessage = InnerErrorMessage;
            }
            else if (string.Equals(e.PropertyName, nameof(NewDatabaseConnectionDialogViewModel.IsLoading)))
            {
                NotifyPropertyChanged(nameof(IsLoading));
            }
            else if (string.Equals(e.PropertyName, nameof(NewDatabaseConnectionDialogViewModel.DatabasePlatform)))
            {
                // A platform change can alter DBMSSupportsGeodatabase, on which tab visibility
                // depends.
                NotifyPropertyChanged(() => IsGeodatabaseTabVisible); //Notify GeoDatabase Connection tab whether being shown in ConnectionPropertiesTab
                NotifyPropertyChanged(() => IsGeodatabaseTabEnabled);  //Notify GeodatabaseConnectionViewModel Connection tab whether being changed when user alters conn properties
            }
        }

        private void GeoDatabaseConnectionDialogViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)

        {
            if (!(sender is GeodatabaseConnectionViewModel viewModel))
            {
                return;
            }

            if (string.Equals(e.PropertyName, nameof(GeodatabaseConnectionViewModel.IsLoading)))
            {
                NotifyPropertyChanged(nameof(IsLoading));
            }
            else if (string.Equals(e.PropertyName, nameof(GeodatabaseConnectionViewModel.FailedConnection)))
            {
                if (viewModel.FailedConnection)
                {
                    // The inner errors are copied to the outer message only when
                    // GetSaveCredentials returns true for the stored properties.
                    if (_newDatabaseConnectionDialogViewModel != null && _newDatabaseConnectionDialogViewModel.GetSaveCredentials(ConnectionPropertiesArray))
                    {
                        OuterErrorMessage = InnerErrorMessage;
                    }

                    if (!string.IsNullOrEmpty(_geodatabaseConnectionViewModel.ErrorMessage))
                    {
                        // A failed connection that left an error message disables the geodatabase
                        // tab, which also marks it uninitialized when no child is initializing.
                        IsGeodatabaseTabEnabled = false;
                    }
                }
            }
            else if (string.Equals(e.PropertyName, nameof(GeodatabaseConnectionViewModel.OkEnabled)))
            {
                // The geodatabase tab's OkEnabled feeds CanExecuteOkCmd, so both commands
                // re-query.
                _okCmd?.RaiseCanExecuteChanged();
                _validateCmd?.RaiseCanExecuteChanged();
            }
        }

        #endregion
    }
}
