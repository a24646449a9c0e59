/*
 * View model for the dialog that creates a database connection file. Assigning DatabasePlatform
 * builds a platform-specific DatabaseConnectionModel and rebuilds the connection property
 * dictionary. Each entry in that dictionary is wired to handlers that adjust visibility and
 * required flags, re-check derived properties, refresh the file-name hint and clear the validated
 * state. Both constructors must store the services and the connection name before setting the
 * platform, because the setter consumes them. OnOK writes the connection through the model and
 * reports failures through ErrorMessage and a null result.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Security;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using Utilities = ArcGIS.Desktop.Internal.Catalog.CatalogUtilities;

namespace ArcGIS.Desktop.Internal.Catalog
{
    public class NewDatabaseConnectionDialogViewModel : ViewModelBase
    {
        #region Private properties

        private bool? _dialogResult = null;
        private bool _isInitializing = false;
        /// <summary>
        /// Cleared by any property edit made while IsInitializing is false, and also by every
        /// accepted platform change.
        /// </summary>
        private bool _isValidated = false;
        private bool _isLoading = false;

        private string _sdeConnectionName = String.Empty;
        private string _sdeConnectionPath = String.Empty;
        /// <summary>
        /// Passed to every property object built in ConstructConnectionProperties. When false, OnOK
        /// writes nothing and returns true. The second constructor sets it to false.
        /// </summary>
        private bool _updateConnection = true;
        private string _databasePlatform = String.Empty;
        // This is the current Database Connection Model. It can be accessed by either the database platform selected
        // from the combo box in the UI or from the database platform that was automatically created from a connection file.
        private DatabaseConnectionModel _databaseConnectionModel;
        // The dictionary containing all ConnectionPropertyVM's among other info.
        private ConnFileNameProperty _connectionFileName;
        /// <summary>
        /// Defaults to 3 in both constructors and is forwarded unchanged to the model's
        /// add-connection calls.
        /// </summary>
        private int _connectionOption;
        /// <summary>
        /// Keyed by each property info's Key. It is replaced as a whole on each accepted platform
        /// change and stays null until the first one. The event handlers iterate its values.
        /// </summary>
        private IDictionary<string, ConnectionPropertyBase> _connectionPropertyDictionary;
        /// <summary>
        /// Default helper. A constructor replaces it only when given a non-null container.
        /// </summary>
        private IDatabaseConnectionUtilContainer _databaseConnectionUtil = new DatabaseConnectionUtil(null);
        private DatabaseConnectionFileLocation _databaseConnectionFileLocation;
        /// <summary>
        /// Stays null unless supplied; forwarded to GetDatabaseConnectionModel whenever a platform
        /// is accepted.
        /// </summary>
        private IServerConnectionService _serverConnectionService;
        private IDatabaseConnectionService _databaseConnectionService;
        private string _errorMessage = String.Empty;
        /// <summary>
        /// Invoked with each newly built property dictionary so the OK and Validate buttons can
        /// follow the current properties.
        /// </summary>
        private Action<IDictionary<string, ConnectionPropertyBase>> _okValidateButtonsEnabledCallback;
        #endregion

        #region Constructor

        /// <summary>
        /// Standard constructor for database connection model.
        /// </summary>
        /// <param name="fileLocation">Where will the new connection file be saved</param>
        /// <param name="connectionFlag">Flag of connecton: read-only, write, all</param>
        /// <param name="databaseConnectionUtilContainer">Helper class for processing feature access objects</param>
        /// <param name="serverConnectionService">Object that handles ArcGIS Pro server connections</param>
        /// <param name="databaseConnectionService">Object that handles database connection service calls</param>
        /// <param name="connectionProperties">Property key value pairs to immediately populate the connection properties.</param>
        /// <param name="connFilePath">This will be the name of the path of the connection created</param>
        /// <param name="callback">Method(s) for updating OK and Validate buttons based on connection properties</param>
        public NewDatabaseConnectionDialogViewModel(
            DatabaseConnectionFileLocation fileLocation = DatabaseConnectionFileLocation.Project,
            int connectionFlag = 3,
            IDatabaseConnectionUtilContainer databaseConnectionUtilContainer = null,
            IServerConnectionService serverConnectionService = null,
            IDatabaseConnectionService databaseConnectionService = null,
            string[] connectionProperties = null,
            string connFilePath = "",
            Action<IDictionary<string, ConnectionPropertyBase>> callback = null)
        {
            // These must be assigned before DatabasePlatform is set below, because the setter
            // passes the services to GetDatabaseConnectionModel.
            if (databaseConnectionUtilContainer != null)
                _databaseConnectionUtil = databaseConnectionUtilContainer;
            if (serverConnectionService != null)
                _serverConnectionService = serverConnectionService;
            if (databaseConnectionService != null)
                _databaseConnectionService = databaseConnectionService;

            _databaseConnectionFileLocation = fileLocation;
            _connectionOption = connectionFlag;
            // For TargetLocation the argument is a path kept in SdeConnectionPath, and the name
            // stays empty. Otherwise the argument is the connection name. Either way this happens
            // before the platform is set, so ConstructConnectionProperties can seed the file-name
            // property from SdeConnectionName.
            if (fileLocation == DatabaseConnectionFileLocation.TargetLocation)
            {
                SdeConnectionPath = connFilePath;
                connFilePath = string.Empty;
            }
            else
            {
                SdeConnectionName = connFilePath;
            }

            if (callback != null)
                _okValidateButtonsEnabledCallback = callback;

            // Skipped in test mode. Outside test mode, a stored value that is not in
            // DatabasePlatforms is ignored by the setter, leaving no model.
            if (!FrameworkApplication.TestMode)
                DatabasePlatform = Properties.Settings.Default.DBConnectionPlatform;
            // If the connection properties array is not empty, then populate this dialog's respective text
            // boxes, check boxes, and combo boxes, along with the corresponding database platform
            // with the connection properties.
            if (connectionProperties != null && connectionProperties.Length != 0)
            {
                // Only an array whose every entry is non-empty is used. With any empty entry,
                // construction falls through to the saved-settings defaults below.
                if (connectionProperties.All(item => !String.IsNullOrEmpty(item)))
                {
                    // Keeps property change events raised during population from clearing
                    // IsValidated.
                    IsInitializing = true;
                    var connPlatform = DatabaseConnectionUtil.GetDatabasePlatform(connectionProperties);
                    // An empty platform result falls back to the provider value read from the same
                    // array.
                    if (connPlatform == String.Empty)
                    {
                        DatabasePlatform = connPlatform = DatabaseConnectionUtil.GetDatabaseProvider(connectionProperties);
                    }
                    else
                    {
                        DatabasePlatform = connPlatform;
                    }
                    // Assigned after DatabasePlatform because the setter resets IsValidated to
                    // false. The result is true only when the detected platform is one the dialog
                    // offers.
                    IsValidated = DatabasePlatforms.Contains(connPlatform);
                    // The model is null or belongs to another platform when the platform was not
                    // in DatabasePlatforms, because the setter then ignores the value.
                    if (_databaseConnectionModel != null && DatabasePlatforms.Contains(connPlatform))
                    {
                        if (DatabasePlatform == "Elasticsearch" || DatabasePlatform == "OpenSearch")
                        {
                            _databaseConnectionModel.PopulateNoSQLDBConnectionProperties(connectionProperties, _connectionPropertyDictionary, _sdeConnectionName);
                        }
                        else
                        {
                            _databaseConnectionModel.PopulateConnectionProperties(connectionProperties, _connectionPropertyDictionary, _sdeConnectionName);
                        }                        
                    }
                    IsInitializing = false;
                    return;
                }
            }
            // Reached without connection properties or with any empty entry. A model exists here
            // only if a stored platform setting was accepted above.
            if (_databaseConnectionModel != null)
            {
                var instance = Properties.Settings.Default.DBConnectionInstance;
                var authenticationType = DatabaseConnectionUtil.GetAuthenticationType(Properties.Settings.Default.DBConnectionOSA);
                var database = Properties.Settings.Default.DBConnectionDatabase;
                var username = Properties.Settings.Default.DBConnectionUser;
                // The password is always a new empty SecureString, so saved settings never supply
                // a password.
                var apiKey = Properties.Settings.Default.APIKey;

                if (DatabasePlatform == "Elasticsearch" || DatabasePlatform == "OpenSearch")
                {
                    _databaseConnectionModel.PopulateConnectionProperties(
                        Properties.Settings.Default.HostURL, // For NoSQL data sources, the instance is a host URL.
                        String.Empty, // As is the case with the previous note, there is no database name for NoSQL DBMSs.
                        authenticationType,
                        username.Length > 0 ? username : apiKey, // Even with API Key authentication, the username key is used to hold the API Key.
                        new SecureString(),
                        _connectionPropertyDictionary
                    );
                }
                else
                {
                    _databaseConnectionModel.PopulateConnectionProperties(
                        instance,
                        database,
                        authenticationType,
                        username,
                        new SecureString(),
                        _connectionPropertyDictionary
                    );
                }
            }
            else
            {
                // Fallback when no stored platform was accepted. The setter builds the SQL Server
                // model, but no saved settings are applied to it.
                DatabasePlatform = "SQL Server";
            }
        }

        /// <summary>
        /// Opens the dialog pre-filled with known server details. UpdateConnection is false, so
        /// OnOK returns true without writing a connection file.
        /// </summary>
        public NewDatabaseConnectionDialogViewModel(
            string serverName,
            string databasePlatform,
            int authenticationType,
            string databaseName,
            string userName,
            int connectionFlag = 3,            
            IDatabaseConnectionUtilContainer databaseConnectionUtilContainer = null,
            IServerConnectionService serverConnectionService = null,
            IDatabaseConnectionService databaseConnectionService = null,
            string connFilePath = "",
            Action<IDictionary<string, ConnectionPropertyBase>> callback = null) 
        {
            if (databaseConnectionUtilContainer != null)
                _databaseConnectionUtil = databaseConnectionUtilContainer;
            if (serverConnectionService != null)
                _serverConnectionService = serverConnectionService;
            if (databaseConnectionService != null)
                _databaseConnectionService = databaseConnectionService;
            if (callback != null)
                _okValidateButtonsEnabledCallback = callback;

            // Must precede the platform assignment because ConstructConnectionProperties passes
            // _updateConnection to every property it creates.
            UpdateConnection = false;
            // DatabasePlatform needs to be set first
            DatabasePlatform = databasePlatform;
            _connectionOption = connectionFlag;

            // _connectionFileName is non-null only when the platform defines a file-name property
            // under ConnectionFileNameLabel. Example: "C:\conn\prod.sde" becomes "prod". An empty
            // path hides the field instead. Without such a property, the name goes straight into
            // the field and raises no change notification.
            if (_connectionFileName != null)
            {
                if (String.IsNullOrEmpty(connFilePath))
                    _connectionFileName.ShowConnFileName = false;
                else
                    _connectionFileName.ConnFileNameVal = Path.GetFileNameWithoutExtension(connFilePath);
            }
            else
                _sdeConnectionName = Path.GetFileNameWithoutExtension(connFilePath);

            // Populates only after the platform is set, since the setter has just rebuilt the
            // dictionary these values go into. The password starts empty.
            if (_databaseConnectionModel != null)
                _databaseConnectionModel.PopulateConnectionProperties(
                #region
                    serverName,
                    databaseName,
                    authenticationType,
                    userName,
                    new SecureString(),
                    _connectionPropertyDictionary
                    #endregion
                );
        }

        #endregion

        #region Public Properties

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                SetProperty(ref _dialogResult, value, nameof(DialogResult));
            }
        }

        /// <summary>
        /// Name of sde (database connection) file (without full file path)
        /// </summary>
        public string SdeConnectionName
        {
            get 
            {
                return _sdeConnectionName;
            }
            private set
            {
                SetProperty(ref _sdeConnectionName, value, nameof(SdeConnectionName));
            }
        }

        /// <summary>
        /// Used only for TargetLocation; forwarded to the add-connection calls in OnOK.
        /// </summary>
        public string SdeConnectionPath
        {
            get
            {
                return _sdeConnectionPath;
            }
            private set
            {
                SetProperty(ref _sdeConnectionPath, value, nameof(SdeConnectionPath));
            }
        }

        /// <summary>
        /// Set by a successful OnOK, and true only when a connection name existed before the save.
        /// </summary>
        public bool RefreshConnection { get; private set; }

        public bool IsInitializing
        {
            get { return _isInitializing; }
            set { SetProperty(ref _isInitializing, value, nameof(IsInitializing)); }
        }

        public bool IsValidated
        {
            get { return _isValidated; }
            internal set { SetProperty(ref _isValidated, value, nameof(IsValidated)); }
        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        public bool UpdateConnection
        {
            get { return _updateConnection; }
            private set
            {
                if (_updateConnection != value)
                {
                    _updateConnection = value;
                    NotifyPropertyChanged(nameof(UpdateConnection));
                }
            }
        }

        /// <summary>
        /// Empty when no platform has produced a model; otherwise the model reads the user name out
        /// of the current dictionary.
        /// </summary>
        public string UserName
        {
            get
            {
                if (_databaseConnectionModel is null)
                    return string.Empty;
                return _databaseConnectionModel.GetUsername(_connectionPropertyDictionary);   
            }
        }

        /// <summary>
        /// Returns a new empty SecureString when there is no model.
        /// </summary>
        public SecureString UserPassword
        {
            get
            {
                if (_databaseConnectionModel is null)
                    return new SecureString();
                return _databaseConnectionModel.GetPassword(_connectionPropertyDictionary);
            }
        }

        /// <summary>
        /// Defaults to true when there is no model; otherwise the model decides from the given
        /// key-value array.
        /// </summary>
        public bool GetSaveCredentials(string[] connectionPropertiesArray)
        {
            if (_databaseConnectionModel is null)
                return true;
            return _databaseConnectionModel.GetSaveCredentials(connectionPropertiesArray);
        }

        /// <summary>
        /// Determines the current database platforms—Oracle, SQL Server, PostgreSQL, etc—that this dialog will display.
        /// </summary>
        public static ObservableCollection<string> DatabasePlatforms => DatabaseConnectionUtil.DatabasePlatforms;

        /// <summary>
        /// Currently selected DBMS
        /// </summary>
        public string DatabasePlatform
        {
            get { return _databasePlatform; }
            // A value not in the list is ignored, leaving the model and dictionary untouched; this
            // covers an empty stored setting. _databasePlatform is assigned before the try, so
            // after an exception it names the new platform, while the model or dictionary may come
            // from either the new or the previous one. Exceptions from the model lookup or from
            // building properties, including duplicate keys rejected by Dictionary.Add, end up in
            // ErrorMessage.
            set
            {
                // Only platforms contained in the list of database platforms are accepted.
                if (!DatabasePlatforms.Contains(value))
                    return;

                _databasePlatform = value;
                // Resets validation because the new property set has not been validated.
                IsValidated = false;
                try
                {
                    _databaseConnectionModel = DatabaseConnectionUtil.GetDatabaseConnectionModel(
                        _databasePlatform,
                        _serverConnectionService,
                        _databaseConnectionService);
                    NotifyPropertyChanged(nameof(DatabasePlatform));
                    // An earlier error is cleared only when a model was obtained.
                    if (_databaseConnectionModel != null)
                        ErrorMessage = String.Empty;
                    // Rebuilding the dictionary also resets _connectionFileName and invokes the
                    // button callback. ConnectionProperties is notified only after the new
                    // dictionary is assigned.
                    _connectionPropertyDictionary = _databaseConnectionModel is null
                        ? new Dictionary<string, ConnectionPropertyBase>()
                        : ConstructConnectionProperties(_databaseConnectionModel.GetConnectionProperties());

                    NotifyPropertyChanged(nameof(ConnectionProperties));
                    _databaseConnectionModel.SetIsDatabaseRequired(_connectionPropertyDictionary);
                }
                catch (Exception exception)
                {
                    ErrorMessage = exception.Message;
                }
            }
        }

        /// <summary>
        /// Null until a platform has been accepted, because the dictionary is created only in the
        /// platform setter.
        /// </summary>
        public ICollection<ConnectionPropertyBase> ConnectionProperties
        {
            get { return _connectionPropertyDictionary?.Values; }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            // IsError is computed from this field, so both notifications are raised on every set,
            // even when the value is unchanged.
            set
            {
                _errorMessage = value;
                NotifyPropertyChanged("ErrorMessage");
                NotifyPropertyChanged("IsError");
            }
        }

        public bool IsError
        {
            get { return !string.IsNullOrEmpty(_errorMessage); }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            private set { SetProperty(ref _isLoading, value, nameof(IsLoading)); }
        }

        public bool DBMSSupportsGeodatabase
        {
            get
            {
                // False when there is no model.
                return _databaseConnectionModel?.SupportsGeodatabase() ?? false;
            }
        }
        public bool EnableAddNewRows
        {
            get
            {
                // Custom properties short-circuit the check, so PropertiesCanBeAdded, which needs
                // an "Optional" entry, runs only for platforms that disallow them.
                return DBMSAllowsCustomProperties || PropertiesCanBeAdded();
            }
        }

        public bool DBMSAllowsCustomProperties
        {
            get
            {
                return _databaseConnectionModel.AllowsCustomProperties();
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Creates an array of strings of the current model's connection properties.
        /// </summary>
        /// <returns>Key-value pair string array of connection properties</returns>
        public async Task<string[]> GetCurrentDatabaseConnectionPropertiesArrayAsync()
        {
            // Without a model, the result is an array holding one empty string rather than an
            // empty array.
            if (_databaseConnectionModel != null)
            {
                // Elasticsearch and OpenSearch use the NoSQL variant throughout this class; every
                // other platform takes the relational path.
                if (DatabasePlatform == "Elasticsearch" || DatabasePlatform == "OpenSearch")
                    return await _databaseConnectionModel.GetNoSQLDatabaseConnectionPropertiesWithConnectionInfoAsync(_connectionPropertyDictionary, _databaseConnectionUtil);
                return await _databaseConnectionModel.GetDatabaseConnectionPropertiesWithConnectionInfoAsync(_connectionPropertyDictionary, _databaseConnectionUtil);
            }
            return new string[] { "" };
        }

        /// <summary>
        /// Checks the file name string to see if it is valid, throws exception if not 
        /// </summary>  
        public void CheckCurrentDatabaseConnectionFileName()
        {
            // Needs _connectionFileName, which exists only when the current platform's properties
            // include the entry keyed by ConnectionFileNameLabel.
            if (!IsConnectionFileNameValid(_connectionFileName.ConnFileNameVal, out var errorMessage))
            {
                throw new Exception(errorMessage);
            }
        }

        /// <summary>  
        /// Attempt to save current connection.  
        /// Returns true if saving was successful,  
        /// otherwise null is returned and the error message is set.  
        /// </summary>  
        public async Task<bool?> OnOK(int gdbVersionType, bool historicalVersionByName = true, 
            string versionNameWithHistoricalTime = "", string schemaName = "")
        {
            // The success path returns true while IsLoading is still true; only the failure paths
            // set it back to false.
            IsLoading = true;
            try
            {
                // When UpdateConnection is false, nothing is written and the method returns true
                // after clearing ErrorMessage.
                if (_updateConnection)
                {
                    // Captured before the write because SdeConnectionName is then replaced by the
                    // name the model returns.
                    bool refreshConnection = false;
                    if (!string.IsNullOrEmpty(SdeConnectionName))
                        refreshConnection = true;

                    try
                    {
                        if (DatabasePlatform == "Elasticsearch" || DatabasePlatform == "OpenSearch")
                        {
                            // The name returned by the model replaces SdeConnectionName.
                            SdeConnectionName = await _databaseConnectionModel.AddNoSQLDatabaseConnectionFromConnPropsAsync(
                                _connectionPropertyDictionary, SdeConnectionName, _connectionOption, _databaseConnectionFileLocation, 
                                _databaseConnectionUtil, SdeConnectionPath);
                        }
                        else
                        {
                            // gdbVersionType, the historical version arguments and schemaName are
                            // used only on this relational path.
                            SdeConnectionName = await _databaseConnectionModel.AddDatabaseConnectionFromConnPropsAsync(
                                _connectionPropertyDictionary, gdbVersionType, historicalVersionByName, 
                                versionNameWithHistoricalTime, schemaName, SdeConnectionName, _connectionOption, 
                                _databaseConnectionFileLocation, _databaseConnectionUtil, SdeConnectionPath);
                        }
                    }
                    catch (Exception exception)
                    {
                        // A failed write returns null and leaves RefreshConnection unchanged.
                        ErrorMessage = exception.Message;
                        IsLoading = false;
                        return null;
                    }
                    RefreshConnection = refreshConnection;
                }
                ErrorMessage = String.Empty;
                return true;
            }
            catch (Exception exception)
            {
                // Catches failures outside the write itself, such as those raised while clearing
                // ErrorMessage.
                ErrorMessage = exception.Message;
            }
            IsLoading = false;
            return null;   
        }

        #endregion

        #region Private Functions
        /// <summary>  
        /// Construct ConnectionPropertyBase objects from the appropriate concrete implementation.  
        /// </summary>  
        private IDictionary<string, ConnectionPropertyBase> ConstructConnectionProperties(ConnectionPropertyInfoBase[] connProps)
        {
            #region Body
            var connectionPropertyDictionary = new Dictionary<string, ConnectionPropertyBase>();
            // Cleared so a file-name entry from the previous platform does not survive. It is set
            // again only when an entry keyed by ConnectionFileNameLabel is built below.
            _connectionFileName = null;
            foreach (var connectionPropertyInfoBase in connProps)
            {
                switch (connectionPropertyInfoBase)
                {
                    #region
                    case TextBoxPropertyInfo textBoxPropertyInfo:
                        // Text box, server port, combo box and authentication entries each get two
                        // handlers: one for visibility and validation, one for the file-name hint.
                        ConnectionPropertyBase textBoxProperty = new TextBoxProperty(textBoxPropertyInfo, _updateConnection);
                        textBoxProperty.PropertyChanged += ConnPropVM_PropertyChanged;
                        textBoxProperty.PropertyChanged += ConnFileNamePropertyGenerateHintText_PropertyChanged;
                        connectionPropertyDictionary.Add(textBoxPropertyInfo.Key, textBoxProperty);
                        break;
                    case ServerPortPropertyInfo serverPortPropertyInfo:
                        ConnectionPropertyBase serverPortProperty = new ServerPortProperty(serverPortPropertyInfo, _updateConnection);
                        serverPortProperty.PropertyChanged += ConnPropVM_PropertyChanged;
                        serverPortProperty.PropertyChanged += ConnFileNamePropertyGenerateHintText_PropertyChanged;
                        connectionPropertyDictionary.Add(serverPortPropertyInfo.Key, serverPortProperty);
                        break;
                    case ComboBoxPropertyInfo comboBoxPropertyInfo:
                        ConnectionPropertyBase comboBoxProperty = new ComboBoxProperty(comboBoxPropertyInfo, _updateConnection);
                        comboBoxProperty.PropertyChanged += ConnPropVM_PropertyChanged;
                        comboBoxProperty.PropertyChanged += ConnFileNamePropertyGenerateHintText_PropertyChanged;
                        connectionPropertyDictionary.Add(comboBoxPropertyInfo.Key, comboBoxProperty);
                        break;
                    case AuthenticationPropertyInfo authenticationPropertyInfo:
                        ConnectionPropertyBase authenticationProperty = new AuthenticationProperty(authenticationPropertyInfo, _updateConnection, null);
                        authenticationProperty.PropertyChanged += ConnPropVM_PropertyChanged;
                        authenticationProperty.PropertyChanged += ConnFileNamePropertyGenerateHintText_PropertyChanged;
                        connectionPropertyDictionary.Add(authenticationPropertyInfo.Key, authenticationProperty);
                        break;
                    case DerivedPropertyInfo derivedPropertyInfo:
                        // Derived properties receive the model and use a separate handler, which
                        // re-checks the other derived properties but not themselves or their
                        // parent.
                        ConnectionPropertyBase derivedProperty = new DerivedProperty(_databaseConnectionModel, derivedPropertyInfo, _updateConnection);
                        derivedProperty.PropertyChanged += ConnPropVM_ResetDerived_PropertyChanged;
                        derivedProperty.PropertyChanged += ConnFileNamePropertyGenerateHintText_PropertyChanged;
                        connectionPropertyDictionary.Add(derivedPropertyInfo.Key, derivedProperty);
                        break;
                    case OptionalPropertyInfo optionalPropertyInfo:
                        ConnectionPropertyBase optionalProperty = new OptionalProperty(optionalPropertyInfo, _updateConnection);
                        // Only the records subscribe, plus the collection, so rows added later are
                        // wired in ConnPropVM_CollectionChanged. Optional rows never trigger a
                        // hint refresh.
                        foreach (OptionalProperty.Record record in ((OptionalProperty)optionalProperty).Records)
                        {
                            record.PropertyChanged += ConnPropVM_PropertyChanged;
                        }
                        ((optionalProperty as OptionalProperty).Records as ObservableCollection<OptionalProperty.Record>).CollectionChanged +=
                            ConnPropVM_CollectionChanged;
                        connectionPropertyDictionary.Add(optionalPropertyInfo.Key, optionalProperty);
                        break;
                    case ConnFileNamePropertyInfo connFileNamePropertyInfo:
                        ConnFileNameProperty connFileNameProperty = new ConnFileNameProperty(connFileNamePropertyInfo, _updateConnection, false);
                        // Only the entry under this label drives the hint. Other file-name entries
                        // are handled like ordinary properties.
                        if (string.Equals(connFileNamePropertyInfo.Key, DatabaseConnectionViewRes.ConnectionFileNameLabel))
                        {
                            // Seeded from the name set earlier by the constructor. For example,
                            // "prod.sde" becomes "prod".
                            connFileNameProperty.ConnFileNameVal = Path.GetFileNameWithoutExtension(SdeConnectionName);
                            _connectionFileName = connFileNameProperty;
                            connFileNameProperty.PropertyChanged += ConnFileNamePropertyGenerateHintText_PropertyChanged;
                        }
                        else
                        {
                            connFileNameProperty.PropertyChanged += ConnPropVM_PropertyChanged;
                        }
                        connectionPropertyDictionary.Add(connFileNamePropertyInfo.Key, connFileNameProperty);
                        break;
                    // Property info types not listed above get no entry in the dictionary.
                    default:
                        break;
                    #endregion
                }
            }
            // allow for OK/Validation button enabling based on whether connection properties are valid
            _okValidateButtonsEnabledCallback?.Invoke(connectionPropertyDictionary);
            return connectionPropertyDictionary;
            #endregion
        }

        private void ConnFileNamePropertyGenerateHintText_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            #region Body
            // The hint is recomputed on every change only while the name box is empty. It is
            // written to ConnFileHint, so a typed name is never overwritten.
            if (_connectionFileName != null && string.IsNullOrEmpty(_connectionFileName.ConnFileNameVal))
            {
                // No hint is generated if the platform has no connection file name property,
                // because _connectionFileName is then null.
                _connectionFileName.ConnFileHint = _databaseConnectionModel.GetConnectionFileNameHint(_connectionPropertyDictionary);
            }
            #endregion
        }

        /// <summary>
        /// Handles edits to ordinary properties. Authentication error texts are copied to
        /// ErrorMessage only when non-empty, and an AuthType change makes the model recompute which
        /// fields are required. Any combo box change re-applies the Oracle TNS layout.
        /// </summary>
        private void ConnPropVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            #region Body
            switch (sender)
            {
                case AuthenticationProperty authProps:
                    if (e.PropertyName == "ServiceAuthErrorMessage" && authProps.ServiceAuthErrorMessage != string.Empty)
                    {
                        ErrorMessage = authProps.ServiceAuthErrorMessage;
                    }
                    else if (e.PropertyName == "KeyPairAuthErrorMessage" && authProps.KeyPairAuthErrorMessage != string.Empty)
                    {
                        ErrorMessage = authProps.KeyPairAuthErrorMessage;
                    }
                    else if (e.PropertyName == "AuthType")
                    {
    					_databaseConnectionModel.SetIsDatabaseRequired(_connectionPropertyDictionary);
                    }
                    break;
                case ComboBoxProperty comboBoxProperties:
                    var isVisible = true;
                    // Any combo box whose value equals the TNS connection type, compared
                    // case-insensitively, switches the layout. The database text box is then
                    // hidden and optional, and the net service name box shown and required. Any
                    // other value gives the reverse.
                    if (comboBoxProperties.ComboBoxVal.Equals(DatabaseConnectionViewRes.ConnectionTypeOraTNS, StringComparison.CurrentCultureIgnoreCase))
                    {
                        isVisible = false;
                    }
                    foreach (var connectionPropertyBase in _connectionPropertyDictionary.Values)
                    {
                        switch (connectionPropertyBase)
                        {
                            case ServerPortProperty serverPortProperty:
                                serverPortProperty.ConnType = comboBoxProperties.ComboBoxVal;
                                serverPortProperty.IsRequired = isVisible;
                                break;
                            case TextBoxProperty textBoxProperty:
                                if (textBoxProperty.TextBoxLabel.Contains(DatabaseConnectionViewRes.Database, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    textBoxProperty.IsVisible = isVisible;
                                    textBoxProperty.IsRequired = isVisible;
                                }
                                else if (textBoxProperty.TextBoxLabel.Contains(DatabaseConnectionViewRes.OraNetServiceName, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    textBoxProperty.IsVisible = !isVisible;
                                    textBoxProperty.IsRequired = !isVisible;
                                }
                                break;
                        }
                    }
                    break;
                // A text box edit recomputes the same layout by scanning the dictionary for a
                // combo box set to the TNS type.
                case TextBoxProperty _:
                    isVisible = true;
                    foreach (var connectionPropertyBase in _connectionPropertyDictionary.Values)
                    {
                        switch (connectionPropertyBase)
                        {
                            case ComboBoxProperty comboBoxProperty:
                                if (comboBoxProperty.ComboBoxVal.Equals(DatabaseConnectionViewRes.ConnectionTypeOraTNS, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    isVisible = false;
                                }
                                if (connectionPropertyBase is ServerPortProperty serverPortProperty)
                                {
                                    serverPortProperty.ConnType = comboBoxProperty.ComboBoxVal;
                                    serverPortProperty.IsRequired = isVisible;
                                }
                                break;
                            case TextBoxProperty textBoxProperty:
                                if (textBoxProperty.TextBoxLabel.Contains(DatabaseConnectionViewRes.Database, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    textBoxProperty.IsVisible = isVisible;
                                    textBoxProperty.IsRequired = isVisible;
                                }
                                else if (textBoxProperty.TextBoxLabel.Contains(DatabaseConnectionViewRes.OraNetServiceName, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    textBoxProperty.IsVisible = !isVisible;
                                    textBoxProperty.IsRequired = !isVisible;
                                }
                                break;
                        }
                    }
                    break;
            }
            // Skipped during initialization so population does not undo the IsValidated value set
            // in the first constructor.
            if (!IsInitializing)
                IsValidated = false;
            // Called with no exclusions, so every derived property is re-checked.
            ResetDerivedEnabled();
            #endregion
        }
        private void ConnPropVM_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            #region Body
            // Newly added optional rows are subscribed so their edits also clear validation and
            // re-check derived properties.
            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    ((OptionalProperty.Record)item).PropertyChanged += ConnPropVM_PropertyChanged;
                }
            }
            // if the number of options in OptionalProperty > 0
            // and if the default parameters are more than the current count, then enable to add more
            NotifyPropertyChanged(nameof(EnableAddNewRows));
            // if itemcount of optional goes from 0 to 1 or from 1 to 0, we need to reset the variables
            ResetDerivedEnabled();
            #endregion
        }
        private void ConnPropVM_ResetDerived_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            #region Body
            // Subscribed only to DerivedProperty instances, so the cast holds for every sender
            // this handler is attached to.
            var derivedProp = (DerivedProperty)sender;
            HashSet<string> derivedPropertiesToExclude = new HashSet<string>();
            // The sender's own label and its parent label are skipped in the CheckEnabled pass
            // below.
            if (derivedProp is not null)
            {
                if (!string.IsNullOrEmpty(derivedProp.DerivedLabel))
                {
                    derivedPropertiesToExclude.Add(derivedProp.DerivedLabel);
                }

                if (!string.IsNullOrEmpty(derivedProp.DerivedParent))
                {
                    derivedPropertiesToExclude.Add(derivedProp.DerivedParent);
                }

                // Forwarded even when empty, which clears any earlier error.
                if (e.PropertyName == "DerivedErrorMessage")
                {
                    ErrorMessage = derivedProp.DerivedErrorMessage;
                }
                else if (e.PropertyName == "DerivedVal" && !IsInitializing)
                {
                    IsValidated = false;
                }
            }
            ResetDerivedEnabled(derivedPropertiesToExclude);
            #endregion
        }

        /// <summary>  
        /// Resetting "Enabled" properties for concrete DerivedProperty properties (not hint text).  
        /// </summary>  
        private void ResetDerivedEnabled(HashSet<string> derivedPropertiesToExclude = null)
        {
            #region Body
            // Exclusions are matched against DerivedLabel only.
            if (derivedPropertiesToExclude == null)
            {
                derivedPropertiesToExclude = new HashSet<string>();
            }
            // Each derived property decides its own enabled state from the whole dictionary.
            foreach (var connectionPropertyBase in _connectionPropertyDictionary.Values)
            {
                if (connectionPropertyBase is DerivedProperty derivedProperty)
                {
                    if (!derivedPropertiesToExclude.Contains(derivedProperty.DerivedLabel))
                    {
                        derivedProperty.CheckEnabled(_connectionPropertyDictionary);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Null or empty names skip the character check. If Path.GetFileName throws, the exception
        /// message is appended to the resource text. On success errMessage is empty.
        /// </summary>
        public bool IsConnectionFileNameValid(string connFileName, out string errMessage)
        {
            // "/" and "\" must be excluded from connFileName because they are invalid in file names.
            if (!String.IsNullOrEmpty(connFileName) && !Utilities.IsPathValid(connFileName))
            {
                errMessage = DatabaseConnectionViewRes.ConnectionFileNameHasInvalidCharacters;
                return false;
            }
            try
            {
                Path.GetFileName(connFileName);
            }
            catch (Exception exception)
            {
                errMessage = DatabaseConnectionViewRes.ConnectionFileNameIsInvalid + ": " + exception.Message;
                return false;
            }
            errMessage = "";
            return true;
        }

        /// <summary>
        /// Shows plus button for adding new combo boxes if there are still options in the combo box's source.
        /// </summary>
        /// <returns>Returns whether the plus button should be enabled based on current optionalproperty records</returns>
        private bool PropertiesCanBeAdded()
        {
            // Requires an "Optional" entry. Returns true when there are no rows, or when the first
            // row offers more default parameters than there are rows. For example, 5 parameters
            // and 3 rows gives true, while 5 parameters and 5 rows gives false.
            var count = ((_connectionPropertyDictionary["Optional"] as OptionalProperty).Records).Count;
            return (count == 0 || (_connectionPropertyDictionary["Optional"] as OptionalProperty).Records[0].DefaultParameters.Count > count);
        }

        #endregion
    }
}
