/*
 * Loads a geodatabase connection file into bindable state, lets the user choose a version, branch,
 * historical marker or historical time, and writes the connection back when that choice changes.
 * OnGetGeoDatabaseConnectionProperties is the entry point: it reads the file's key/value
 * properties through ProcessConnectionParameters, then fetches per-instance geodatabase details
 * into instanceList and fills the version, marker and schema collections. The same pass records
 * "initial" baselines for each choice. The setters for SelectedVersion, MarkerName, HistoricalTime
 * and SchemaName call UpdateOkEnabled, which enables OK only when a choice differs from its
 * baseline. A user change of SelectedVersionType starts a reload that is not awaited. OnOK then
 * runs OnOKInternal, which builds the version string for the chosen type, calls
 * AddDatabaseConnectionAsync and closes the dialog through DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using System.Windows;
using ArcGIS.Desktop.Mapping;
using System.Text.Json.Nodes;
using DatabaseConnectionManager = ArcGIS.Desktop.Catalog.DatabaseConnectionManager;
using ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Dialog state for one connection file; most setters raise change notifications, and several
  /// also recompute OKEnabled or mark pending updates.
  /// </summary>
  public class GeoDatabaseConnectionDialogViewModel : ViewModelBase
  {
    /// <summary>
    /// Holds one result per database instance (schema); entry 0 supplies the version type and the
    /// support flags. The array is cached and refetched only when it is null or the requested type
    /// is 0 (version) or 2 (branch).
    /// </summary>
    private IDatabaseInstanceListInterop[] instanceList;
    private GDBVersionType _selectedVersionType;
    /// <summary>
    /// Baseline version type, compared with _selectedVersionType in UpdateOkEnabled so that a
    /// changed type alone can enable OK.
    /// </summary>
    private GDBVersionType _initialVersionType;
    private VersionClass _selectedVersion;
    private bool? _dialogResult;

    private string _markerName = string.Empty;
    private bool _okEnabled;
    private string _versionOwner = string.Empty;
    private string _initialVersionOwner = string.Empty;
    private string _versionName = string.Empty;
    private string _initialVersionName = string.Empty;
    /// <summary>
    /// Starts at a resource default, but each load sets it to the empty string before the real
    /// schema is chosen.
    /// </summary>
    private string _schemaName = DatabaseConnectionViewRes.DefaultShema;
    private string _initialSchemaName = string.Empty;
    private string _initialHistoricalMarkerName = string.Empty;
    private bool _canListSchema;
    private bool _historicalMarkersEnabled;
    private bool _historicalSpecificTimeEnabled;
    private bool _historicalCurrentTimeEnabled;
    private bool _canListVersion;
    private bool _supportsHistory = true;
    private string _okButtonText = Properties.Resources.OK;
    private bool _gotGeoDatabaseConnectionProperties;
    /// <summary>
    /// Stays true until OnOK hands off to OnOKInternal.
    /// </summary>
    private bool _isCancel = true;
    /// <summary>
    /// True right after instanceList is fetched, and cleared at the end of a load. While it is
    /// false, GetGeoDatabaseConnectionProperties returns without rebuilding any lists.
    /// </summary>
    private bool _isInitialRun = true;
    /// <summary>
    /// Set by the MarkerName, HistoricalTime and SchemaName setters and by UpdateVersionList. OnOK
    /// treats it like OKEnabled when deciding whether to save.
    /// </summary>
    private bool _updateProperties;
    private bool _supportsBranch;
    private bool _supportsVersion;
    /// <summary>
    /// Backs UpdateGeoDatabasePropertiesEnabled, which every VersionOwner assignment sets.
    /// OnOKInternal rewrites VersionName for the chosen type only when this flag is true.
    /// </summary>
    private bool _geoDatabasePropertyChanged;
    private bool _isEnabled = true;
    private DateTime _historicalTime = DateTime.Today;
    private DateTime _initialHistoricalTime = DateTime.Today;
    /// <summary>
    /// Becomes true once a marker equal to ProjectHistoricalMarker is found. It decides whether the
    /// historical-time baseline is the project time or today.
    /// </summary>
    private bool _hasProjectHistoricalMarker;

    private string _databasePlatform = string.Empty;
    private string _dbmsInstance = string.Empty;
    /// <summary>
    /// Stays -1 until an AUTHENTICATION_MODE value is read.
    /// </summary>
    private int _authenticationType = -1;
    private string _databaseName = string.Empty;
    private string _projectInstance = string.Empty;
    private string _projectHistoricalMarker = string.Empty;
    /// <summary>
    /// True when the file names its historical version by marker (HISTORICAL_NAME), false when it
    /// uses a timestamp.
    /// </summary>
    private bool _historicalVersionByName = true;
    private DateTime _projectHistoricalTime = DateTime.Today;
    private string _userName = string.Empty;
    private SecureString _userPassword = new SecureString();
    private bool _saveCredential;

    /// <summary>
    /// Separator between owner and version name in the "owner.name" version strings; the split is
    /// made at its last occurrence.
    /// </summary>
    private string _charDot = ".";
    private ObservableCollection<VersionClass> _versionCollection = new ObservableCollection<VersionClass>();
    private ObservableCollection<string> _schemaList = new ObservableCollection<string>();
    private string _connectionFileName = string.Empty;
    private ServerConnectionManager _serverConnectionManager;
    private bool _isInitialized;

    /// <summary>
    /// Index into instanceList of the instance that matches ProjectInstance. It stays at its
    /// previous value (0 at first) when nothing matches.
    /// </summary>
    private int _currentInstancePosition;
    private int _currentHistoricalMarkerPosition;
    /// <summary>
    /// Position of the default version inside the sorted _versionCollection, which SelectedIndex
    /// and VersionName/VersionOwner use.
    /// </summary>
    private int _defaultVersionPosition;
    private int _defaultHistoricalMarkerPosition;
    private int _selectedIndex;

    /// <summary>
    /// True while a load sets SelectedVersionType itself, so that the setter does not start another
    /// reload.
    /// </summary>
    private bool _settingOptionInternally;
    private bool _isVersionNameUpdated;
    private bool _isOracleSchemaInstance;
    /// <summary>
    /// Set when the user changes the version type. The reload it triggers then keeps the original
    /// _initialVersionType, so OK still compares against the type stored in the file.
    /// </summary>
    private bool _ignoreVersionTypeUpdate;
    private ObservableCollection<string> _historicalMarkerList = new ObservableCollection<string>();
    /// <summary>
    /// Maps each instance name to its branch support. The SchemaName setter reads it, so a name
    /// must be added here before it is assigned.
    /// </summary>
    private Dictionary<string, bool> _schemaSupportsBranch = new Dictionary<string, bool>();

    public GeoDatabaseConnectionDialogViewModel()
    {
      // Passwords in the connection file are decoded through this manager in
      // ProcessConnectionParameters.
      _serverConnectionManager = GeoDatabaseModule.Current.ServerConnectionManager;
    }

    #region Command
    /// <summary>
    /// Builds a new command on each read. It is always executable and fills HistoricalTime with the
    /// database's current time for the loaded connection file.
    /// </summary>
    public ICommand OnCurrentDateTimeCmd
    {
      get
      {
        return new RelayCommand(() =>
        {
          return GetDatabaseTime(this._connectionFileName);
        },
        () =>
        {
          return true;
        });
      }
    }
    #endregion

    #region  Bindings
    public GDBVersionType SelectedVersionType
    {
      get
      {
        return _selectedVersionType;
      }
      set
      {
        // The follow-up logic runs only when SetProperty reports a changed value.
        if (SetProperty(ref _selectedVersionType, value, () => SelectedVersionType))
        {
          // Exactly one group of controls is enabled for each choice: the version list for Version
          // or Branch, and the marker list or a time picker for the three historical types.
          VersionListEnabled = _selectedVersionType == GDBVersionType.Version || _selectedVersionType == GDBVersionType.Branch;
          HistoricalMarkersEnabled = _selectedVersionType == GDBVersionType.Historical;
          HistoricalSpecificTimeEnabled = _selectedVersionType == GDBVersionType.HistoricalSpecificTime;
          HistoricalCurrentTimeEnabled = _selectedVersionType == GDBVersionType.HistoricalCurrentTime;
          if (VersionListEnabled || HistoricalMarkersEnabled || HistoricalSpecificTimeEnabled || HistoricalCurrentTimeEnabled)
          {
            // Only a change made by the user starts a reload; loads set _settingOptionInternally
            // around their own assignments to avoid recursion.
            if (!_settingOptionInternally)
            {
              if (!string.IsNullOrEmpty(_connectionFileName))
              {
                // Maps the choice to the service's type code: Version is 0, Branch is 2 and every
                // historical choice is 1. With code 1 and a cached instanceList nothing is
                // refetched, so the reload only re-reads the file properties and recomputes OK,
                // and the current lists stay as they are.
                long versionType = (SelectedVersionType == GDBVersionType.Version) ? 0 : (SelectedVersionType == GDBVersionType.Branch ? 2 : 1);
                // Keeps the reload from overwriting _initialVersionType with the newly chosen
                // type.
                _ignoreVersionTypeUpdate = true;
                // Fire-and-forget: the setter returns before the reload finishes.
                Util.NonAwaitCall(() =>
                  {
                    return OnGetGeoDatabaseConnectionProperties(this._connectionFileName, versionType);
                  }, nameof(SelectedVersionType));
              }
            }
          }
        }
      }
    }


    public ObservableCollection<VersionClass> VersionCollection
    {
      get
      {
        return _versionCollection;
      }
      set
      {
        SetProperty(ref _versionCollection, value, () => VersionCollection);
      }
    }

    public int SelectedIndex
    {
      get
      {
        return _selectedIndex;
      }
      set
      {
        SetProperty(ref _selectedIndex, value, () => SelectedIndex);
      }
    }

    public string DatabasePlatform
    {
      get
      {
        return _databasePlatform;
      }
      set
      {
        SetProperty(ref _databasePlatform, value, () => DatabasePlatform);
      }
    }

    public string DBMSInstance
    {
      get
      {
        return _dbmsInstance;
      }
      set
      {
        SetProperty(ref _dbmsInstance, value, () => DBMSInstance);
      }
    }

    public int AuthenticationType
    {
      get
      {
        return _authenticationType;
      }
      set
      {
        SetProperty(ref _authenticationType, value, () => AuthenticationType);
      }
    }


    public string DatabaseName
    {
      get
      {
        return _databaseName;
      }
      set
      {
        SetProperty(ref _databaseName, value, () => DatabaseName);
      }
    }

    public string VersionName
    {
      get
      {
        return _versionName;
      }
      set
      {
        SetProperty(ref _versionName, value, () => VersionName);
      }
    }

    public string ProjectInstance
    {
      get
      {
        return _projectInstance;
      }
      set
      {
        SetProperty(ref _projectInstance, value, () => ProjectInstance);
      }
    }

    public string ProjectHistoricalMarker
    {
      get
      {
        return _projectHistoricalMarker;
      }
      set
      {
        SetProperty(ref _projectHistoricalMarker, value, () => ProjectHistoricalMarker);
      }
    }

    public bool HistoricalVersionByName
    {
      get
      {
        return _historicalVersionByName;
      }
      set
      {
        SetProperty(ref _historicalVersionByName, value, () => HistoricalVersionByName);
      }
    }

    public DateTime ProjectHistoricalTime
    {
      get
      {
        return _projectHistoricalTime;
      }
      set
      {
        SetProperty(ref _projectHistoricalTime, value, () => ProjectHistoricalTime);
      }
    }

    public string UserName
    {
      get
      {
        return _userName;
      }
      set
      {
        SetProperty(ref _userName, value, () => UserName);
      }
    }

    public SecureString UserPassword
    {
      get
      {
        return _userPassword;
      }
      set
      {
        SetProperty(ref _userPassword, value, () => UserPassword);
      }
    }

    public bool SaveCredential
    {
      get
      {
        return _saveCredential;
      }
      set
      {
        SetProperty(ref _saveCredential, value, () => SaveCredential);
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

    public VersionClass SelectedVersion
    {
      get
      {
        return _selectedVersion;
      }
      set
      {
        // Any new selection can change whether OK is enabled.
        if (SetProperty(ref _selectedVersion, value, () => SelectedVersion))
          UpdateOkEnabled();
      }
    }

    public string VersionOwner
    {
      get
      {
        return _versionOwner;
      }
      set
      {
        // SetProperty runs first, so UpdateOkEnabled and the loads can assign VersionOwner freely;
        // any assignment, even of the same value, flags the geodatabase properties as changed.
        SetProperty(ref _versionOwner, value, () => VersionOwner);
        UpdateGeoDatabasePropertiesEnabled = true;
      }
    }

    public string InitialVersionOwner
    {
      get
      {
        return _initialVersionOwner;
      }
      set
      {
        SetProperty(ref _initialVersionOwner, value, () => InitialVersionOwner);
      }
    }

    public string InitialVersionName
    {
      get
      {
        return _initialVersionName;
      }
      set
      {
        SetProperty(ref _initialVersionName, value, () => InitialVersionName);
      }
    }

    public string InitialSchemaName
    {
      get
      {
        return _initialSchemaName;
      }
      set
      {
        SetProperty(ref _initialSchemaName, value, () => InitialSchemaName);
      }
    }

    public string InitialHistoricalMarkerName
    {
      get
      {
        return _initialHistoricalMarkerName;
      }
      set
      {
        SetProperty(ref _initialHistoricalMarkerName, value, () => InitialHistoricalMarkerName);
      }
    }

    public string MarkerName
    {
      get
      {
        return _markerName;
      }
      set
      {
        // Assigned and notified on every set, even when the value is unchanged, so OK is always
        // recomputed and a pending update is recorded.
        _markerName = value;
        NotifyPropertyChanged("MarkerName");
        UpdateOkEnabled();
        _updateProperties = true;
      }
    }

    public DateTime HistoricalTime
    {
      get
      {
        return _historicalTime;
      }
      set
      {
        // Each assignment, including those made during loads, recomputes OK and marks a pending
        // update.
        SetProperty(ref _historicalTime, value, () => HistoricalTime);
        NotifyPropertyChanged("HistoricalTime");
        UpdateOkEnabled();
        _updateProperties = true;
      }
    }

    public DateTime InitialHistoricalTime
    {
      get
      {
        return _initialHistoricalTime;
      }
      set
      {
        SetProperty(ref _initialHistoricalTime, value, () => InitialHistoricalTime);
        NotifyPropertyChanged("InitialHistoricalTime");
      }
    }

    public bool SupportsBranch
    {
      get
      {
        return _supportsBranch;
      }
      set
      {
        // History support is derived here by writing the backing field directly, without a
        // notification. A branch-capable source therefore turns history off, and in a load this
        // overrides the SupportsHistory value assigned just before.
        SetProperty(ref _supportsBranch, value, () => SupportsBranch);
        _supportsHistory = true;
        if (_supportsBranch == true)
        {
          _supportsHistory = false;
        }
      }
    }

    public bool SupportsHistory
    {
      get
      {
        return _supportsHistory;
      }
      set
      {
        SetProperty(ref _supportsHistory, value, () => SupportsHistory);
      }
    }

    public bool SupportsVersion
    {
      get
      {
        return _supportsVersion;
      }
      set
      {
        SetProperty(ref _supportsVersion, value, () => SupportsVersion);
      }
    }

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

    public bool IsCancel
    {
      get
      {
        return _isCancel;
      }
      set
      {
        SetProperty(ref _isCancel, value, () => IsCancel);
      }
    }

    public bool IsVersionNameUpdated
    {
      get
      {
        return _isVersionNameUpdated;
      }
      set
      {
        SetProperty(ref _isVersionNameUpdated, value, () => IsVersionNameUpdated);
      }
    }

    public string SchemaName
    {
      get
      {
        return _schemaName;
      }
      set
      {
        _schemaName = value;
        NotifyPropertyChanged("SchemaName");
        // An empty name skips the rebuild. Loads use this to clear the schema without touching the
        // version list.
        if (_schemaName.Length > 0)
        {
          UpdateVersionList(_schemaName);
          // Reads the flag stored for the chosen schema while instanceList was loaded; the name
          // must already be a key in the dictionary.
          SupportsBranch = _schemaSupportsBranch[_schemaName];
        }

        VersionCollection = _versionCollection;
        UpdateOkEnabled();
        _updateProperties = true;
      }
    }

    public bool OKEnabled
    {
      get
      {
        return _okEnabled;
      }
      set
      {
        SetProperty(ref _okEnabled, value, () => OKEnabled);
      }
    }

    public bool GotGeoDatabaseConnectionProperties
    {
      get
      {
        return _gotGeoDatabaseConnectionProperties;
      }
      set
      {
        SetProperty(ref _gotGeoDatabaseConnectionProperties, value, () => GotGeoDatabaseConnectionProperties);
      }
    }

    public ObservableCollection<string> GeoDatabaseSchema
    {
      get
      {
        return _schemaList;
      }
    }

    public ObservableCollection<string> HistoricalMarkerList
    {
      get
      {
        return _historicalMarkerList;
      }
    }

    public bool UpdateGeoDatabasePropertiesEnabled
    {
      get
      {
        return _geoDatabasePropertyChanged;
      }
      set
      {
        SetProperty(ref _geoDatabasePropertyChanged, value, () => UpdateGeoDatabasePropertiesEnabled);
      }
    }

    public bool ListSchemaEnabled
    {
      get
      {
        return _canListSchema;
      }
      set
      {
        SetProperty(ref _canListSchema, value, () => ListSchemaEnabled);
      }
    }

    public bool HistoricalMarkersEnabled
    {
      get
      {
        return _historicalMarkersEnabled;
      }
      set
      {
        SetProperty(ref _historicalMarkersEnabled, value, () => HistoricalMarkersEnabled);
      }
    }

    public bool HistoricalSpecificTimeEnabled
    {
      get
      {
        return _historicalSpecificTimeEnabled;
      }
      set
      {
        SetProperty(ref _historicalSpecificTimeEnabled, value, () => HistoricalSpecificTimeEnabled);
      }
    }

    public bool HistoricalCurrentTimeEnabled
    {
      get
      {
        return _historicalCurrentTimeEnabled;
      }
      set
      {
        SetProperty(ref _historicalCurrentTimeEnabled, value, () => HistoricalCurrentTimeEnabled);
      }
    }

    public bool VersionListEnabled
    {
      get
      {
        return _canListVersion;
      }
      set
      {
        SetProperty(ref _canListVersion, value, () => VersionListEnabled);
      }
    }

    public bool IsEnabled
    {
      get
      {
        return _isEnabled;
      }
      set
      {
        SetProperty(ref _isEnabled, value, () => IsEnabled);
      }
    }

    public bool IsOracleSchemaInstance
    {
      get
      {
        return _isOracleSchemaInstance;
      }
      set
      {
        SetProperty(ref _isOracleSchemaInstance, value, () => IsOracleSchemaInstance);
      }
    }
    #endregion  Bindings

    #region Connection file parameter methods
    private async Task GetDatabaseConnectionProperties(string connectionPath)
    {
      IDictionary<string, string> connectionParameters = null;

      // Reads the file's raw key/value properties; ProcessConnectionParameters maps them onto the
      // bound fields.
      connectionParameters = await DatabaseConnectionManager.GetDatabaseConnectionPropertyDictionaryAsync(connectionPath);

      ProcessConnectionParameters(connectionParameters);
    }
    #endregion Connection file parameter methods

    private void ProcessConnectionParameters(IDictionary<string, string> connectionParameters)
    {
      // Keys are optional: a key that is missing leaves the matching field at its current value,
      // and a null dictionary changes nothing.
      if (connectionParameters == null)
        return;

      // The platform checks are independent, case-sensitive substring tests rather than an
      // else-chain, so a later match overrides an earlier one; a value containing both "oracle"
      // and "db2" ends up as DB2.
      if (connectionParameters.ContainsKey("DBCLIENT"))
      {
        string instance = connectionParameters["DBCLIENT"];
        if (instance.Contains("sqlserver"))
        {
          DatabasePlatform = DatabaseConnectionViewRes.DBPlatformSQServer;
        }
        if (instance.Contains("postgresql"))
        {
          DatabasePlatform = DatabaseConnectionViewRes.DBPlatformPostgreSQL;
        }
        if (instance.Contains("oracle"))
        {
          DatabasePlatform = DatabaseConnectionViewRes.DBPlatformOracle;
        }
        if (instance.Contains("db2"))
        {
          DatabasePlatform = DatabaseConnectionViewRes.DBPlatformDB2;
        }
        if (instance.Contains("hana"))
        {
          DatabasePlatform = DatabaseConnectionViewRes.DBPlatformHana;
        }
        if (instance.Contains("teradata"))
        {
          DatabasePlatform = DatabaseConnectionViewRes.DBPlatformTeradata;
        }
        if (instance.Contains("bigquery"))
        {
          DatabasePlatform = DatabaseConnectionViewRes.DBPlatformBigQuery;
        }
        if (instance.Contains("redshift"))
        {
          DatabasePlatform = DatabaseConnectionViewRes.DBPlatformRedshift;
        }
        if (instance.Contains("snowflake"))
        {
          DatabasePlatform = DatabaseConnectionViewRes.DBPlatformSnowflake;
        }
        if (instance.Contains("dameng"))
        {
          DatabasePlatform = DatabaseConnectionViewRes.DBPlatformDameng;
        }
        if (instance.Contains("informix"))
        {
          DatabasePlatform = DatabaseConnectionViewRes.DBPlatformInformix;
        }
      }
      if (connectionParameters.ContainsKey("SERVER"))
      {
        string instance = connectionParameters["SERVER"];
        DBMSInstance = instance;
      }
      // When both keys exist, DB_CONNECTION_PROPERTIES is read last and wins over SERVER.
      if (connectionParameters.ContainsKey("DB_CONNECTION_PROPERTIES"))
      {
        string instance = connectionParameters["DB_CONNECTION_PROPERTIES"];
        DBMSInstance = instance;
      }
      if (connectionParameters.ContainsKey("AUTHENTICATION_MODE"))
      {
        string authentication = connectionParameters["AUTHENTICATION_MODE"];
        // Exact string matches give DBMS 1, Azure AD 3, Azure AD password 6 and Azure AD
        // integrated 7. Any other mode, including a different letter case, falls to 2.
        if (authentication.Equals("DBMS"))
          AuthenticationType = 1;
        else if (authentication.Equals("AZURE_ACTIVE_DIRECTORY"))
          AuthenticationType = 3;
        else if (authentication.Equals("AZURE_ACTIVE_DIRECTORY_PASSWORD"))
          AuthenticationType = 6;
        else if (authentication.Equals("AZURE_ACTIVE_DIRECTORY_INTEGRATED"))
          AuthenticationType = 7;
        else
          AuthenticationType = 2;
      }
      if (connectionParameters.ContainsKey("DATABASE"))
      {
        string database = connectionParameters["DATABASE"];
        DatabaseName = database;
      }
      if (connectionParameters.ContainsKey("VERSION")) // project version name
      {
        string versionName = connectionParameters["VERSION"];
        VersionName = versionName;
      }
      if (connectionParameters.ContainsKey("PROJECT_INSTANCE"))
      {
        string projectInstance = connectionParameters["PROJECT_INSTANCE"];
        ProjectInstance = projectInstance;
      }
      // A marker name selects by-name history; a timestamp key read below switches this back to
      // by-time, so a timestamp wins when both keys exist.
      if (connectionParameters.ContainsKey("HISTORICAL_NAME"))
      {
        string historicalName = connectionParameters["HISTORICAL_NAME"];
        ProjectHistoricalMarker = historicalName;
        HistoricalVersionByName = true;
      }
      if (connectionParameters.ContainsKey("HISTORICAL_TIMESTAMP"))
      {
        string historicalTime = connectionParameters["HISTORICAL_TIMESTAMP"];

        if (historicalTime != null)
        {
          // Parsed with the invariant culture, so the stored text does not depend on the user's
          // locale.
          ProjectHistoricalTime = Convert.ToDateTime(historicalTime, CultureInfo.InvariantCulture);
          HistoricalVersionByName = false;
        }
      }
      if (connectionParameters.ContainsKey("USER"))
      {
        string userName = connectionParameters["USER"];
        UserName = userName;
        // A non-empty user name turns credential saving on. A PASSWORD entry read next decides
        // again, based on whether the password is empty.
        if(UserName?.Length > 0)
        {
          SaveCredential = true;
        }
        else
        {
          SaveCredential = false;
        }
      }
      if (connectionParameters.ContainsKey("PASSWORD"))
      {
        string password = _serverConnectionManager.PasswordDecodeDecrypt(connectionParameters["PASSWORD"]);
        // The old secure string is cleared before it is replaced, so the previous password
        // characters are not kept in it.
        UserPassword.Clear();
        UserPassword = DatabaseConnectionManager.ToSecureString(password);
        if (UserPassword?.Length > 0)
        {
          SaveCredential = true;
        }
        else
        {
          SaveCredential = false;
        }
      }
      // An encrypted password replaces the decoded one but leaves SaveCredential as set above.
      if (connectionParameters.ContainsKey("ENCRYPTED_PASSWORD"))
      {
        string password = _serverConnectionManager.PasswordDecrypt(connectionParameters["ENCRYPTED_PASSWORD"]);
        UserPassword.Clear();
        UserPassword = DatabaseConnectionManager.ToSecureString(password);
      }
      // For the three Azure AD modes (3, 6 and 7) the instance text is cut at ";SDEAZUREAD", so
      // "srv;SDEAZUREAD..." becomes "srv". A marker at position 0 is not removed, because index
      // must be greater than 0.
      if (AuthenticationType == 3 || AuthenticationType == 6 || AuthenticationType == 7)
      {
        if (!string.IsNullOrWhiteSpace(_dbmsInstance))
        {
          int index = _dbmsInstance.IndexOf(";SDEAZUREAD");
          if (index > 0)
          {
            DBMSInstance = _dbmsInstance.Remove(index);
          }
        }
      }
    }

    #region Database properties
    /// <summary>
    /// Get database properties
    /// </summary>
    private async Task GetGeoDatabaseConnectionProperties (string connectionPath, long versionType)
    {
      // Fills instanceList, then builds the versions, schemas and markers and records the
      // baselines. On the load path it expects a non-empty version list, because it indexes
      // _versionCollection at the default position near the end.
      try
      {
        // A historical request (type 1) reuses the cached list. A fresh fetch re-arms
        // _isInitialRun, so the collections below are rebuilt.
        if (instanceList == null || versionType == 0 || versionType == 2)
        {
          instanceList = await DatabaseConnectionManager.GetGeoDatabaseConnectionPropertiesArrayAsync(connectionPath, versionType);
          _isInitialRun = true;
        }


        if (_isInitialRun)
        {
          _versionCollection.Clear();
        }
        else
        {
          // Without a fresh fetch nothing is rebuilt; the caller then only recomputes OK.
          return;
        }

        if (instanceList != null)
        {
          int count = 0;
          int index = 0;
          count = instanceList.Count();

          // The schema dropdown opens only for the Oracle platform when the source reports more
          // than one instance. DatabasePlatform must already be filled from the file for this
          // check to pass.
          if (count > 1 && CanListSchema())
          {
            ListSchemaEnabled = true;
          }

          // The comparison ignores case and uses the current culture. If several instances match,
          // the last one wins.
          for (int i = 0; i < count; i++)
          {
            if (string.Compare(instanceList[i].GetDatabaseInstance(), ProjectInstance, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
              _currentInstancePosition = i;
            }
          }

          // Suppresses the reload that the SelectedVersionType setter would otherwise start.
          _settingOptionInternally = true;
          if (!_isInitialRun)
            _initialVersionType = _selectedVersionType;
          else
          {
            // Type code 0 selects Version, 2 selects Branch, and 1 selects a historical type: by
            // marker when HistoricalVersionByName is true, by specific time otherwise. Any other
            // code leaves the selection as it is.
            switch (instanceList[0].GetVersionType())
            {
              case 0:
                SelectedVersionType = GDBVersionType.Version;
                break;
              case 1:
                if (!HistoricalVersionByName)
                {
                  SelectedVersionType = GDBVersionType.HistoricalSpecificTime;
                }
                else
                {
                  SelectedVersionType = GDBVersionType.Historical;
                }
                break;
              case 2:
                SelectedVersionType = GDBVersionType.Branch;
                break;
            }

            // A user-triggered reload keeps the baseline from the first load, so choosing Branch
            // on a Version file enables OK.
            if (!_ignoreVersionTypeUpdate)
            {
              _initialVersionType = _selectedVersionType;
            }
          }
          _settingOptionInternally = false;
          // The presence check uses entry 0, but the versions are read from the instance that
          // matches the project.
          if (instanceList[0].GetVersionList() is var versionListArray && versionListArray != null)
          {
            if (_isInitialRun)
            {
              int versionCount = instanceList[_currentInstancePosition].GetVersionList().Count();
              var unsortVersorList = new ObservableCollection<VersionClass>();
              var items = instanceList[_currentInstancePosition].GetVersionList();
              var defaultVersions = instanceList[_currentInstancePosition].GetIsDefaultVersion();
              for (int i = 0; i < versionCount; i++)
              {
                // Splits at the last dot: "sde.DEFAULT" gives owner "sde" and name "DEFAULT", and
                // "a.b.c" gives owner "a.b" and name "c". Entries with no dot, or with a dot only
                // at position 0, are skipped; the default flags still align by index i.
                index = items[i].LastIndexOf(_charDot);
                if (index > 0)
                {
                  var versionName = items[i].Remove(0, index + 1);
                  var owner = items[i].Remove(index, items[i].Length - index);
                  var defaultVersion = defaultVersions[i];
                  unsortVersorList.Add(new VersionClass() { Name = versionName, Owner = owner, IsDefault = defaultVersion });
                }
              }
            
              IEnumerable<VersionClass> versionBag;
              // Outside branch mode, default versions sort first, then the rest by name and then
              // owner. In branch mode only the default entries are listed.
              if (SelectedVersionType != GDBVersionType.Branch)
                versionBag = unsortVersorList.OrderByDescending(a => a.IsDefault)
                                             .ThenBy(a => a.Name)
                                             .ThenBy(a => a.Owner);
              else
                versionBag = unsortVersorList.Where(a => a.IsDefault == 1);
              _versionCollection.Clear();
              int j = 0;
              foreach (var q in versionBag)
              {
                _versionCollection.Add(q);
                // With a single default in Version mode, sorting puts it first, so this position
                // is 0.
                if (q.IsDefault == 1)
                {
                  if (SelectedVersionType == GDBVersionType.Version || SelectedVersionType == GDBVersionType.Branch)
                    _defaultVersionPosition = j;
                }
                j++;
              }
            }

          }

          // Clearing SchemaName to empty keeps its setter from rebuilding versions before the
          // schema list is refilled.
          _schemaList.Clear();
          SchemaName = string.Empty;
          for (int i = 0; i < count; i++)
          {
            _schemaList.Add(instanceList[i].GetDatabaseInstance());
            // Instance names are dictionary keys, so a duplicate name keeps the last instance's
            // branch flag.
            _schemaSupportsBranch[instanceList[i].GetDatabaseInstance()] = instanceList[i].GetSupportsBranch();
          }

          // This runs before the marker scan below. If no project marker is known yet, the time
          // picker and its baseline both take the file's timestamp; otherwise the baseline is
          // today.
          if (!_hasProjectHistoricalMarker)
            HistoricalTime = InitialHistoricalTime = ProjectHistoricalTime;
          else
            InitialHistoricalTime = DateTime.Today;

          if (instanceList[0].GetHistoricalVersionList() is var historicalVersionListArray && historicalVersionListArray != null)
          {
            if (_isInitialRun)
            {
              int historicalVersionCount = instanceList[_currentInstancePosition].GetHistoricalVersionList().Count();
              // Setting MarkerName also recomputes OK and marks a pending update.
              MarkerName = string.Empty;
              var items = instanceList[_currentInstancePosition].GetHistoricalVersionList();
              var defaultVersions = instanceList[_currentInstancePosition].GetIsDefaultHistoricalVersion();
              _historicalMarkerList.Clear();
              for (int i = 0; i < historicalVersionCount; i++)
              {
                _historicalMarkerList.Add(items[i]);
                if (defaultVersions[i] == 1)
                  _defaultHistoricalMarkerPosition = i;
                // For multi-instance Oracle sources, a marker counts as the project marker only
                // while the selected schema equals ProjectInstance.
                if (IsOracleSchemaInstance)
                {
                  if (items[i] == ProjectHistoricalMarker && SchemaName == ProjectInstance)
                  {
                    _currentHistoricalMarkerPosition = i;
                    _hasProjectHistoricalMarker = true;
                  }
                }
                else
                {
                  if (items[i] == ProjectHistoricalMarker)
                  {
                    _currentHistoricalMarkerPosition = i;
                    _hasProjectHistoricalMarker = true;
                  }
                }
              }

              
              // Falls back to the source's default marker and blanks the baseline name, so any
              // chosen marker differs from it and can enable OK.
              if (!_hasProjectHistoricalMarker)
              {
                _currentHistoricalMarkerPosition = _defaultHistoricalMarkerPosition;
                InitialHistoricalMarkerName = string.Empty;
              }

              // Expects at least one marker, since the position is used as an index without a
              // range check.
              MarkerName = _historicalMarkerList[_currentHistoricalMarkerPosition];
              if (_hasProjectHistoricalMarker)
                InitialHistoricalMarkerName = MarkerName;
            }
          }

          // Support flags come from entry 0. For a single instance, SupportsBranch below runs
          // after this line and can turn history back off.
          SupportsHistory = instanceList[0].GetSupportsHistoricalVersion();
          SupportsVersion = instanceList[0].GetSupportsVersion();
          // With several instances, assigning SchemaName rebuilds versions and markers for the
          // project's schema through UpdateVersionList. That call still sees the previous
          // IsOracleSchemaInstance value, because the flag is set afterwards.
          if (count > 1)
          {
            SchemaName = _schemaList[_currentInstancePosition];
            IsOracleSchemaInstance = true;
          }
          else if (count == 1)
          {
            SupportsBranch = instanceList[0].GetSupportsBranch();
            IsOracleSchemaInstance = false;
          }

          // Later reloads, OK and the current-time command all use this path.
          _connectionFileName = connectionPath;
          GotGeoDatabaseConnectionProperties = true;
          SelectedIndex = _defaultVersionPosition;
          // Needs _versionCollection to contain an entry at the default position.
          VersionName = _versionCollection[_defaultVersionPosition].Name;
          VersionOwner = _versionCollection[_defaultVersionPosition].Owner;
          // On this load path the flag is still true, so the chosen version and schema become the
          // baselines that UpdateOkEnabled compares against.
          if (_isInitialRun)
          {
            InitialVersionName = VersionName;
            InitialVersionOwner = VersionOwner;
            InitialSchemaName = SchemaName;
          }
          // Until the next fresh fetch, later calls return early at the _isInitialRun check.
          _isInitialRun = false;
          if (_selectedVersionType == GDBVersionType.Version || _selectedVersionType == GDBVersionType.Branch)
          {
            VersionListEnabled = true;
            // Enables controls like the SelectedVersionType setter does, except that marker mode
            // also enables the current-time control.
            HistoricalMarkersEnabled = HistoricalSpecificTimeEnabled = HistoricalCurrentTimeEnabled = false;
          }
          else if (_selectedVersionType == GDBVersionType.Historical)
          {
            VersionListEnabled = HistoricalSpecificTimeEnabled = false;
            HistoricalMarkersEnabled = HistoricalCurrentTimeEnabled = true;
          }
          else
          {
            HistoricalMarkersEnabled = VersionListEnabled = false;
            HistoricalSpecificTimeEnabled = true;
          }
          UpdateOkEnabled();
        }
      }
      catch (Exception ex)
      {
        // Errors are reported here and not rethrown, so the caller still recomputes OK and marks
        // the dialog initialized.
        DialogManager.ShowMessageBox(DatabaseConnectionViewRes.GeoDatabaseConnectionMsg + "\n\n" + ex.Message, DatabaseConnectionViewRes.ConnectionError, MessageBoxButton.OK, MessageBoxImage.Error);
      }
    }

    /// <summary>
    /// Get schema list
    /// </summary>
    private ObservableCollection<string> GetSchemaList()
    {
      // Builds a new list of instance names in instanceList order; it is empty when nothing has
      // been loaded.
      ObservableCollection<string> schemalist = new ObservableCollection<string>();

      if (instanceList != null)
      {
        int count = 0;
        count = instanceList.Count();

        for (int i = 0; i < count; i++)
        {
          schemalist.Add(instanceList[i].GetDatabaseInstance());
        }
      }
      
      return schemalist;
    }

    /// <summary>
    /// Check whether the schema can be search, otherwise disable it
    /// </summary>
    private bool CanListSchema()
    {
      //Oracle platform schema collection.
      if (DatabasePlatform.Equals(DatabaseConnectionViewRes.DBPlatformOracle))
      {
        // Only an exact match with the Oracle platform resource string allows schema listing.
        return true;
      }

      return false;
    }

    /// <summary>
    /// Update version list
    /// </summary>
    /// <param name="currentSchema"></param>
    private void UpdateVersionList(string currentSchema)
    {
      // Rebuilds the marker and version lists for one schema, the same way the initial load does
      // but for the named instance, and selects its default version.
      _versionCollection.Clear();

      if (instanceList != null)
      {
        int instanceCount = 0;
        int count = 0;
        int index = 0;
        int currentSchemaPosition = -1;

        instanceCount = instanceList.Count();
        for (int i = 0; i < instanceCount; i++)
        {
          // Looks for an exact, case-sensitive match; the first match is used.
          if (instanceList[i].GetDatabaseInstance() == currentSchema)
          {
            currentSchemaPosition = i;
            break;
          }
        }
        
        // Switching schema resets the time picker to the time read from the file.
        HistoricalTime = ProjectHistoricalTime;
        if (instanceList[currentSchemaPosition].GetHistoricalVersionList() is var historicalVersionListArray && historicalVersionListArray != null)
        {
          int historicalVersionCount = instanceList[currentSchemaPosition].GetHistoricalVersionList().Count();
          MarkerName = string.Empty;
          var items = instanceList[currentSchemaPosition].GetHistoricalVersionList();
          var defaultVersions = instanceList[currentSchemaPosition].GetIsDefaultHistoricalVersion();
          _historicalMarkerList.Clear();
          for (int i = 0; i < historicalVersionCount; i++)
          {
            if (IsOracleSchemaInstance)
            {
              _historicalMarkerList.Add(items[i]);
              if (defaultVersions[i] == 1)
                _defaultHistoricalMarkerPosition = i;
              if (items[i] == ProjectHistoricalMarker && SchemaName == ProjectInstance)
              {
                _currentHistoricalMarkerPosition = i;
                _hasProjectHistoricalMarker = true;
              }
            }
            else
            {
              _historicalMarkerList.Add(items[i]);
              if (defaultVersions[i] == 1)
                _defaultHistoricalMarkerPosition = i;
              if (items[i] == ProjectHistoricalMarker)
              {
                _currentHistoricalMarkerPosition = i;
                _hasProjectHistoricalMarker = true;
              }
            }
          }
          if (!_hasProjectHistoricalMarker)
          {
            _currentHistoricalMarkerPosition = _defaultHistoricalMarkerPosition;
          }
          // Keeps a stale position in range. For example, a default position of 5 left from
          // another schema becomes 0 when this schema has 3 markers.
          if (_currentHistoricalMarkerPosition < 0 || _currentHistoricalMarkerPosition >= historicalVersionCount)
          {
            _currentHistoricalMarkerPosition = 0;
          }
          MarkerName = _historicalMarkerList[_currentHistoricalMarkerPosition];
        }
        
        var versionCount = instanceList[currentSchemaPosition].GetVersionList().Count();
        var items1 = instanceList[currentSchemaPosition].GetVersionList();
        var defaultVersions1 = instanceList[currentSchemaPosition].GetIsDefaultVersion();
        var unsortVersorList = new ObservableCollection<VersionClass>();
        for (int i = 0; i < versionCount; i++)
        {
          index = items1[i].LastIndexOf(_charDot);
          if (index > 0)
          {
            var versionName = items1[i].Remove(0, index + 1);
            var owner = items1[i].Remove(index, items1[i].Length - index);
            var defaultVersion = defaultVersions1[i];
            unsortVersorList.Add(new VersionClass() { Name = versionName, Owner = owner, IsDefault = defaultVersion });
            // The default version is pushed into VersionName/VersionOwner while parsing, and a
            // pending update is flagged, so the new schema's default is saved even before the user
            // picks anything.
            if (defaultVersion == 1)
            {
              VersionName = versionName;
              VersionOwner = owner;
              _updateProperties = true;
            }


          }
        }

        IEnumerable<VersionClass> versionBag;
        if (SelectedVersionType != GDBVersionType.Branch)
          versionBag = unsortVersorList.OrderByDescending(a => a.IsDefault)
                                       .ThenBy(a => a.Name)
                                       .ThenBy(a => a.Owner);
        else
          versionBag = unsortVersorList.Where(a => a.IsDefault == 1);

        _versionCollection.Clear();
        int j = 0;
        foreach (var q in versionBag)
        {
          _versionCollection.Add(q);
          // Only Version and Branch modes move the default position; in historical modes the
          // previous position is kept.
          if ((q.IsDefault == 1 && (SelectedVersionType == GDBVersionType.Version || SelectedVersionType == GDBVersionType.Branch)))
          {
            _defaultVersionPosition = j;
            VersionName = q.Name;
            VersionOwner = q.Owner;
          }
          j++;
        }

        // In marker mode a negative position falls back to 0 before it is used as SelectedIndex.
        if (SelectedVersionType == GDBVersionType.Historical && _defaultVersionPosition < 0)
        {
          _defaultVersionPosition = 0;
        }

        SelectedIndex = _defaultVersionPosition;
      }
    }

    /// <summary>
    /// Update OKEnabled Flag to enable OK button
    /// </summary>
    private void UpdateOkEnabled()
    {

      // Starts disabled, and each branch below decides again from baselines captured at load.
      OKEnabled = false;

      // Returns early only when some selection is missing and an Oracle multi-instance source has
      // no schema.
      if (SelectedVersion == null || MarkerName == null || HistoricalTime == null)
      {
        if (SchemaName == null && IsOracleSchemaInstance == true)
        {
          OKEnabled = false;
          return;
        }
      }
      // Version/Branch: OK turns on when the selection differs from the initial version or the
      // type has changed; for multi-instance Oracle a changed schema also counts. The selection is
      // copied into VersionName/VersionOwner. For example, with baseline sde.DEFAULT, selecting
      // sde.QA enables OK and sets VersionName to "QA".
      if (SelectedVersionType == GDBVersionType.Version || SelectedVersionType == GDBVersionType.Branch)
      {
        if (SelectedVersion != null)
        {
          if (!VersionName.Equals(SelectedVersion.Name) || !VersionOwner.Equals(SelectedVersion.Owner) ||
            !VersionName.Equals(InitialVersionName) || !VersionOwner.Equals(InitialVersionOwner) || _initialVersionType != _selectedVersionType)
          {
            if (IsOracleSchemaInstance)
            {
              if (!InitialVersionName.Equals(SelectedVersion.Name) || !InitialVersionOwner.Equals(SelectedVersion.Owner) ||
                !SchemaName.Equals(InitialSchemaName) || _initialVersionType != _selectedVersionType)
              {
                VersionName = SelectedVersion.Name;
                VersionOwner = SelectedVersion.Owner;
                OKEnabled = true;
                return;
              }
              else
              {
                OKEnabled = false;
                return;
              }
            }
            else
            {
              if (!InitialVersionName.Equals(SelectedVersion.Name) || !InitialVersionOwner.Equals(SelectedVersion.Owner) ||
                  _initialVersionType != _selectedVersionType)
              {
                VersionName = SelectedVersion.Name;
                VersionOwner = SelectedVersion.Owner;
                OKEnabled = true;
                return;
              }
              else
              {
                OKEnabled = false;
                return;
              }
            }
          }
        }
        // With nothing selected, only a changed version type enables OK.
        if (_initialVersionType != _selectedVersionType)
        {
          OKEnabled = true;
          return;
        }
        else
        {
          OKEnabled = false;
          return;
        }
      }
      else if (SelectedVersionType == GDBVersionType.Historical)
      {
        // Marker mode: a different marker or time enables OK, and for Oracle multi-instance
        // sources so does a different schema.
        if (IsOracleSchemaInstance)
        {
          if (!MarkerName.Equals(InitialHistoricalMarkerName) || !HistoricalTime.Equals(InitialHistoricalTime) ||
            !SchemaName.Equals(InitialSchemaName))
          {
            OKEnabled = true;
            return;
          }
          else
          {
            OKEnabled = false;
            return;
          }
        }
        else
        {
          if (!MarkerName.Equals(InitialHistoricalMarkerName) || !HistoricalTime.Equals(InitialHistoricalTime))
          {
            OKEnabled = true;
            return;
          }
          else
          {
            OKEnabled = false;
            return;
          }
        }
      }
      else if (SelectedVersionType == GDBVersionType.HistoricalSpecificTime || SelectedVersionType == GDBVersionType.HistoricalCurrentTime)
      {
        // Time modes compare only against the baseline time; picking any other moment enables OK.
        if (!DateTime.Equals(HistoricalTime, InitialHistoricalTime))
        {
          OKEnabled = true;
          return;
        }
        else
        {
          OKEnabled = false;
          return;
        }
      }
    }
    #endregion  Database properties

    #region Database connection and SDE connection properties
    /// <summary>
    /// Sets the database connection properties at default for the connection file.
    /// </summary>
    /// <param name="connectionPath"></param>
    public async Task OnGetGeoDatabaseConnectionProperties(string connectionPath, long versionType)
    {
      // OK stays disabled while loading. File properties must be read before the geodatabase
      // details, because schema listing needs DatabasePlatform and instance matching needs
      // ProjectInstance and HistoricalVersionByName.
      OKEnabled = false;
      // Load errors that escape are reported here; GetGeoDatabaseConnectionProperties already shows
      // its own message box.
      try
      {
        await GetDatabaseConnectionProperties(connectionPath);
        await GetGeoDatabaseConnectionProperties(connectionPath, versionType);
      }
      catch (Exception ex)
      {
        DialogManager.ShowMessageBox(DatabaseConnectionViewRes.GeoDatabaseConnectionMsg + "\n\n" + ex.Message, DatabaseConnectionViewRes.ConnectionError, MessageBoxButton.OK, MessageBoxImage.Error);
      }

      // Recomputes OK even after a failure, then signals the view that loading has finished.
      UpdateOkEnabled();
      IsInitialized = true;
    }
    #endregion  Database connection and SDE connection properties

    #region Event methods
    public void OnSchemaDropdownList()
    {
      GetSchemaList();
    }

    public void OnOK()
    {
      // With pending changes the connection is saved, and OnOKInternal sets DialogResult itself.
      // It is not awaited, so the flags reset and _isCancel clears before the write completes.
      // Without changes the dialog just closes.
      if (_updateProperties || OKEnabled)
      {
        OnOKInternal();
        _updateProperties = OKEnabled = false;
        _isCancel = false;
        return;
      }
      //Dialog Close
      DialogResult = true;
    }

    /// <summary>
    /// Base on the user selection to update not only the user name password, the database, instance, platform, authentication, database name, and verion info properties if they have occure the changed from previous properties.
    /// </summary>
    internal async void OnOKInternal()
    {
      // Converts the choice into the version string the service expects, but only after
      // VersionOwner has been assigned at least once.
      if (UpdateGeoDatabasePropertiesEnabled)
      {
        if (SelectedVersionType == GDBVersionType.Historical)
        {
          // Marker mode saves the marker name itself as the version.
          VersionName = MarkerName;
        }
        else if (SelectedVersionType == GDBVersionType.HistoricalSpecificTime)
        {
          // Time modes store the time as invariant "G" text, so it is independent of the user's
          // locale; current-time mode first takes the local clock.
          VersionName = HistoricalTime.ToString("G", CultureInfo.InvariantCulture);
        }
        else if (SelectedVersionType == GDBVersionType.HistoricalCurrentTime)
        {
          HistoricalTime = DateTime.Now;
          VersionName = HistoricalTime.ToString("G", CultureInfo.InvariantCulture);
        }
        else
        {
          // Version and Branch save the qualified "owner.name" form, for example "sde" and "QA"
          // become "sde.QA".
          var fullName = VersionOwner + "." + VersionName;
          VersionName = fullName;
        }
      }
      //Create do progress dialog
      using (var progSource = new ProgressorSource(Properties.Resources.ConnectingProgressorTitle, false))
      {
        try
        {
          // Writes the connection into the project's connection location from the current fields
          // and replaces _connectionFileName with the path returned.
          _connectionFileName = await DatabaseConnectionManager.AddDatabaseConnectionAsync(Project.Current.GetID(), _databasePlatform, _databaseName, _dbmsInstance, _userName,
            _userPassword, _authenticationType, _selectedVersionType, _historicalVersionByName, _versionName, _schemaName, _connectionFileName, 0, _saveCredential, DatabaseConnectionFileLocation.Project, progSource.Progressor);
        }
        catch (Exception ex)
        {
          // A failed write is reported, and the dialog still closes below.
          DialogManager.ShowMessageBox(DatabaseConnectionViewRes.FailedConnectionMessage + "\n\n" + ex.Message, DatabaseConnectionViewRes.ConnectionError, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }

      //Dialog Close
      DialogResult = true;
    }

    internal async Task GetDatabaseTime(string connectionPath)
    {
      // Does nothing when no connection file has been loaded yet.
      if (!string.IsNullOrEmpty(connectionPath))
      {
        try
        {
          // The database's time text is parsed with the invariant culture; assigning
          // HistoricalTime then recomputes OK.
          HistoricalTime = Convert.ToDateTime(await DatabaseConnectionManager.GetDatabaseTimeAsync(connectionPath), CultureInfo.InvariantCulture);
        }
        catch (Exception ex)
        {
          DialogManager.ShowMessageBox(DatabaseConnectionViewRes.FailedConnectionMessage + "\n\n" + ex.Message, DatabaseConnectionViewRes.ConnectionError, MessageBoxButton.OK, MessageBoxImage.Error);
        }
      }
    }
    #endregion Event methods
  }
}
