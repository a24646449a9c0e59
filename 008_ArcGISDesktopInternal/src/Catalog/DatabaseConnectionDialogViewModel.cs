using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security;
using System.Threading.Tasks;
using System.Windows.Input;

using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The view model of the database connection dialog of the earlier connection UI (shown where
  /// the settings ask for it, and for the credentials that a database asks for): the platform,
  /// instance, database and authentication of the connection, the user's name and password, and
  /// which of them the user may change. OK closes the dialog accepted and tells the caller.
  /// </summary>
  internal class DatabaseConnectionDialogViewModel : ViewModelBase
  {
    private bool? _dialogResult;
    private string _databasePlatform = string.Empty;
    private string _dbmsInstance = string.Empty;
    private string _databaseName = string.Empty;
    private string _authenticationType = string.Empty;
    private string _userName = string.Empty;
    private bool _saveCredential = true;
    private bool _updateConnectionPropertiesEnabled = true;
    private bool _databasePlatformEnabled = true;
    private bool _dbmsInstanceEnabled = true;
    private bool _authenticationTypeEnabled = true;
    private bool _listDatabasesIsVisible = true;
    private bool _listDatabasesEnabled = true;
    private bool _saveCredentialEnabled = true;
    private readonly Action<bool> _callback;

    public DatabaseConnectionDialogViewModel()
    {
    }

    public DatabaseConnectionDialogViewModel(ServerConnectionManager serverConnectionManager, Action<bool> callback)
    {
      ServerConnectionManager = serverConnectionManager;
      _callback = callback;
    }

    public ServerConnectionManager ServerConnectionManager { get; }

    public bool? DialogResult
    {
      get { return _dialogResult; }
      set { SetProperty(ref _dialogResult, value, () => DialogResult); }
    }

    public string DatabasePlatform
    {
      get { return _databasePlatform; }
      set { SetProperty(ref _databasePlatform, value, () => DatabasePlatform); }
    }

    public string DBMSInstance
    {
      get { return _dbmsInstance; }
      set { SetProperty(ref _dbmsInstance, value, () => DBMSInstance); }
    }

    public string DatabaseName
    {
      get { return _databaseName; }
      set { SetProperty(ref _databaseName, value, () => DatabaseName); }
    }

    public string AuthenticationType
    {
      get { return _authenticationType; }
      set { SetProperty(ref _authenticationType, value, () => AuthenticationType); }
    }

    public string UserName
    {
      get { return _userName; }
      set { SetProperty(ref _userName, value ?? string.Empty, () => UserName); }
    }

    public SecureString UserPassword { get; set; } = new SecureString();

    public bool SaveCredential
    {
      get { return _saveCredential; }
      set { SetProperty(ref _saveCredential, value, () => SaveCredential); }
    }

    public bool UpdateConnectionPropertiesEnabled
    {
      get { return _updateConnectionPropertiesEnabled; }
      set { SetProperty(ref _updateConnectionPropertiesEnabled, value, () => UpdateConnectionPropertiesEnabled); }
    }

    public bool DatabasePlatformEnabled
    {
      get { return _databasePlatformEnabled; }
      set { SetProperty(ref _databasePlatformEnabled, value, () => DatabasePlatformEnabled); }
    }

    public bool DBMSInstanceEnabled
    {
      get { return _dbmsInstanceEnabled; }
      set { SetProperty(ref _dbmsInstanceEnabled, value, () => DBMSInstanceEnabled); }
    }

    public bool AuthenticationTypeEnabled
    {
      get { return _authenticationTypeEnabled; }
      set { SetProperty(ref _authenticationTypeEnabled, value, () => AuthenticationTypeEnabled); }
    }

    public bool ListDatabasesIsVisible
    {
      get { return _listDatabasesIsVisible; }
      set { SetProperty(ref _listDatabasesIsVisible, value, () => ListDatabasesIsVisible); }
    }

    public bool ListDatabasesEnabled
    {
      get { return _listDatabasesEnabled; }
      set { SetProperty(ref _listDatabasesEnabled, value, () => ListDatabasesEnabled); }
    }

    public bool SaveCredentialEnabled
    {
      get { return _saveCredentialEnabled; }
      set { SetProperty(ref _saveCredentialEnabled, value, () => SaveCredentialEnabled); }
    }

    /// <summary>Set where the dialog only collects credentials for a connection being opened.</summary>
    public bool IsCallbackCall { get; set; }

    /// <summary>The ways of signing in that the dialog offers (GPSQLConnectionTypes flags).</summary>
    public int ConnectionOption { get; set; }

    public DatabaseConnectionFileLocation DatabaseConnectionFileLocation { get; set; } = DatabaseConnectionFileLocation.Project;

    /// <summary>The path of the connection file that the dialog made or read.</summary>
    public string SdeConnectionName { get; private set; } = string.Empty;

    /// <summary>Set once the properties of an existing connection were read.</summary>
    public bool NewDatabaseList { get; private set; }

    public ICommand OnOK => new RelayCommand(() =>
    {
      DialogResult = true;
      _callback?.Invoke(true);
    });

    public ICommand OnCancel => new RelayCommand(() => DialogResult = false);

    /// <summary>The platforms whose databases can be listed from the instance: all but Oracle and DB2.</summary>
    public bool CanListDatabases()
    {
      return !string.IsNullOrEmpty(DatabasePlatform) &&
        !string.Equals(DatabasePlatform, "Oracle", StringComparison.OrdinalIgnoreCase) &&
        !string.Equals(DatabasePlatform, "DB2", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>A SQL Server instance, given as "sqlserver:instance" or as the instance alone.</summary>
    public void ProcessSQLServerInstance(string serverName)
    {
      DBMSInstance = StripPrefix(serverName, "sqlserver:");
    }

    /// <summary>A Snowflake account's instance, given as "snowflake:instance" or as the instance alone.</summary>
    public void ParseSnowflakeInstance(string serverName)
    {
      DBMSInstance = StripPrefix(serverName, "snowflake:");
    }

    /// <summary>A Redshift cluster's instance, given as "redshift:instance" or as the instance alone.</summary>
    public void ParseRedshiftInstance(string serverName)
    {
      DBMSInstance = StripPrefix(serverName, "redshift:");
    }

    /// <summary>Starts the dialog on the first platform that the connection service offers.</summary>
    public void ReadConnectionProperties()
    {
      if (string.IsNullOrEmpty(DatabasePlatform))
      {
        var platforms = DatabaseConnectionUtil.DatabasePlatforms;
        if (platforms != null && platforms.Count > 0)
          DatabasePlatform = platforms[0];
      }
    }

    /// <summary>Reads the platform, instance, database and user of an existing connection file.</summary>
    public async Task OnGetDatabaseConnectionProperties(string connectionPath)
    {
      IDictionary<string, string> properties = await DatabaseConnectionManager.GetDatabaseConnectionPropertyDictionaryAsync(connectionPath);
      if (properties == null)
        return;
      SdeConnectionName = connectionPath;
      if (properties.TryGetValue("DBCLIENT", out string platform))
        DatabasePlatform = platform;
      if (properties.TryGetValue("INSTANCE", out string instance))
        DBMSInstance = instance;
      if (properties.TryGetValue("DATABASE", out string database))
        DatabaseName = database;
      if (properties.TryGetValue("USER", out string user))
        UserName = user;
      NewDatabaseList = true;
    }

    /// <summary>The view's password box, registered on its first change so that it can be cleared.</summary>
    public IPasswordView PasswordView { get; set; }

    /// <summary>The BigQuery refresh token that the view's second password box holds.</summary>
    public SecureString RefreshToken { get; set; } = new SecureString();

    public IRefreshTokenPasswordView RefreshTokenView { get; set; }

    /// <summary>A connection string that the dialog is opened with; the view reads it once when loaded.</summary>
    public string ConnectionString { get; set; } = string.Empty;

    private ObservableCollection<string> _databaseList = new ObservableCollection<string>();
    public ObservableCollection<string> DatabaseList
    {
      get { return _databaseList; }
      set { SetProperty(ref _databaseList, value, () => DatabaseList); }
    }

    private ObservableCollection<string> _bigQueryProjectIDList = new ObservableCollection<string>();
    public ObservableCollection<string> BigQueryProjectIDList
    {
      get { return _bigQueryProjectIDList; }
      set { SetProperty(ref _bigQueryProjectIDList, value, () => BigQueryProjectIDList); }
    }

    private ObservableCollection<string> _bigQueryDefaultDatasetList = new ObservableCollection<string>();
    public ObservableCollection<string> BigQueryDefaultDatasetList
    {
      get { return _bigQueryDefaultDatasetList; }
      set { SetProperty(ref _bigQueryDefaultDatasetList, value, () => BigQueryDefaultDatasetList); }
    }

    /// <summary>Reads the platform, instance, database and user that a connection string names.</summary>
    public async void GetDatabaseConnectionPropertiesFromConnectionString(string connectionString)
    {
      string[] properties = await DatabaseConnectionUtil.ParseConnectionStringAsync(connectionString);
      DatabasePlatform = DatabaseConnectionUtil.GetDatabasePlatform(properties);
      DBMSInstance = DatabaseConnectionUtil.GetConnectionPropertyValue(properties, "INSTANCE");
      DatabaseName = DatabaseConnectionUtil.GetConnectionPropertyValue(properties, "DATABASE");
      UserName = DatabaseConnectionUtil.GetConnectionPropertyValue(properties, "USER");
    }

    public async void OnDatabaseDropdownList() => DatabaseList = await LoadDerivedAsync(DatabaseConnectionViewRes.Database);

    public async void OnBigQueryProjectIDDropdownList() => BigQueryProjectIDList = await LoadDerivedAsync(DatabaseConnectionViewRes.CDWProjectIDLabel);

    public async void OnBigQueryDefaultDatasetDropdownList() => BigQueryDefaultDatasetList = await LoadDerivedAsync(DatabaseConnectionViewRes.CDWDefaultDatasetLabel);

    /// <summary>
    /// The values that the platform's connection model lists for one of its derived properties (the
    /// databases of the instance, BigQuery's projects and datasets), asked with the dialog's entries.
    /// </summary>
    private async Task<ObservableCollection<string>> LoadDerivedAsync(string resource)
    {
      DatabaseConnectionModel model = DatabaseConnectionUtil.GetDatabaseConnectionModel(DatabasePlatform);
      if (model == null)
        return new ObservableCollection<string>();
      var properties = new Dictionary<string, ConnectionPropertyBase>();
      foreach (ConnectionPropertyInfoBase info in model.GetConnectionProperties())
      {
        ConnectionPropertyBase property = info switch
        {
          TextBoxPropertyInfo t => new TextBoxProperty(t),
          ServerPortPropertyInfo sp => new ServerPortProperty(sp),
          ComboBoxPropertyInfo c => new ComboBoxProperty(c),
          AuthenticationPropertyInfo a => new AuthenticationProperty(a),
          DerivedPropertyInfo d => new DerivedProperty(model, d),
          OptionalPropertyInfo o => new OptionalProperty(o),
          _ => null
        };
        if (property != null)
          properties[info.Key] = property;
      }
      model.PopulateConnectionProperties(DBMSInstance, DatabaseName, DatabaseConnectionUtil.GetAuthenticationType(AuthenticationType), UserName, UserPassword, properties);
      return await model.LoadDerived(resource, properties) ?? new ObservableCollection<string>();
    }

    private static string StripPrefix(string value, string prefix)
    {
      value = value?.Trim() ?? string.Empty;
      return value.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? value.Substring(prefix.Length) : value;
    }
  }
}
