using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Security;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Connection model for Teradata data sources. The server string it builds holds
  /// semicolon-separated key=value pairs. A bare data source name is prefixed with "DBCName=", and
  /// the ODBC driver pair is added when the string has none.
  /// </summary>
  internal class TeradataDatabaseConnectionModel : DatabaseConnectionModel
  {
    /// <summary>
    /// Holds the first ODBC driver name found in the registry. It is looked up once per instance
    /// and reused by later GetServerName calls. It stays empty when no matching driver is
    /// installed.
    /// </summary>
    private string _teradataDriver = string.Empty;

    #region constructor
    /// <summary>
    /// Teradata data store connection model constructor.
    /// </summary>
    /// <param name="serverConnectionService">An implementation of IServerConnectionService. This object will encode and decode the user password. If no user password then not required.</param>
    /// <param name="databaseConnectionService">An implementation of IDatabaseConnectionService. This is required to managing the connection file and see if the data store exists on the current workstation.</param>
    public TeradataDatabaseConnectionModel(IServerConnectionService serverConnectionService = null, DatabaseConnectionServiceContract.IDatabaseConnectionService databaseConnectionService = null)
    {
      // A null argument keeps whatever service is already set, so callers can pass only the
      // service they need.
      if (serverConnectionService != null)
        ServerConnectionService = serverConnectionService;
      if (databaseConnectionService != null)
        DatabaseConnectionService = databaseConnectionService;
    }
    #endregion constructor

    #region public members
    /// <summary>
    /// Implement method GetConnectionProperties.
    /// <para>Returns a list of connection properties.</para>
    /// </summary>
    /// <returns>
    /// The list of properties.
    /// </returns>
    public override ConnectionPropertyInfoBase[] GetConnectionProperties()
    {
      List<ConnectionPropertyInfoBase> properties = new List<ConnectionPropertyInfoBase>();
      properties.Add(new TextBoxPropertyInfo(DatabaseConnections.DatabaseConnectionViewRes.DataSourceLabel, "", true));
      properties.Add(new AuthenticationPropertyInfo(new ObservableCollection<string> { DatabaseConnections.DatabaseConnectionViewRes.DBAuthentication }, DatabaseConnections.DatabaseConnectionViewRes.DBAuthentication));
      properties.Add(new ConnFileNamePropertyInfo(DatabaseConnections.DatabaseConnectionViewRes.ConnectionFileNameLabel, ""));
      // The driver key is shown upper-cased here. GetServerName also writes it upper-cased and
      // compares it ignoring case, so both spellings are treated as the same field.
      properties.Add(new OptionalPropertyInfo(new ObservableCollection<string> { _driverString.ToUpper(), _tdmstPortString }));
      return properties.ToArray();
    }
    /// <summary>
    /// Implement method PopulateConnectionProperties.
    /// <remarks>
    /// Fills the connection properties from the given server string and credentials.
    /// </remarks>
    /// </summary>
    /// <param name="serverName">
    /// The server string of the data source.
    /// </param>
    /// <param name="databaseName">
    /// Not used in this implementation.
    /// </param>
    /// <param name="authType">
    /// The authentication type of the database.
    /// <remarks>
    /// [ 1 ] = DBMS authentication, [ 2 ] = operating system authentication
    /// </remarks>
    /// </param>
    /// <param name="username">
    /// The database username.
    /// </param>
    /// <param name="password">
    /// The database password.
    /// </param>
    /// <param name="properties">
    /// The connection properties to populate.
    /// </param>
    public override void PopulateConnectionProperties(string serverName, string databaseName, int authType, string username, SecureString password, IDictionary<string, ConnectionPropertyBase> properties)
    {
      if (properties == null)
        return;
      if (!string.IsNullOrEmpty(serverName))
      {
        string server = string.Empty;
        string extension = string.Empty;
        if (serverName.Contains(';'))
        {
          // Parts without exactly one '=' are dropped. Pairs keyed by _dbcName (compared
          // case-sensitively) give the data source. Every other pair is joined with commas into
          // the optional records. For example, "DBCName=td1;DRIVER=x;PORT=1025" gives server "td1"
          // and extension "DRIVER=x,PORT=1025".
          foreach (string part in serverName.Split(';'))
          {
            string[] pair = part.Split('=');
            if (pair.Length == 2)
            {
              if (pair[0].Equals(_dbcName))
                server = pair[1];
              else
              {
                if (extension.Length == 0)
                  extension = part;
                else
                  extension += "," + part;
              }
            }
          }
          // When no pair names the data source, the extra pairs themselves are shown as the data
          // source and the optional records are left alone. This keeps the stored text from being
          // lost.
          if (string.IsNullOrEmpty(server))
          {
            server = extension;
            extension = string.Empty;
          }
        }
        else
          server = serverName;

        if (properties.ContainsKey(DatabaseConnections.DatabaseConnectionViewRes.DataSourceLabel) && ((properties[DatabaseConnections.DatabaseConnectionViewRes.DataSourceLabel]) is TextBoxProperty))
          ((properties[DatabaseConnections.DatabaseConnectionViewRes.DataSourceLabel] as TextBoxProperty)).TextBoxVal = server;
        // The optional records are replaced only when there is something to put in them. An empty
        // extension leaves the current records as they are.
        if (!string.IsNullOrEmpty(extension) && properties.ContainsKey("Optional") && (properties["Optional"]) is OptionalProperty)
          (properties["Optional"] as OptionalProperty).ReplaceRecords(extension);
      }
      // A negative authType skips authentication entirely. Values other than 1 and 2 reach the
      // switch but change nothing.
      if (authType >= 0 && properties.ContainsKey("Authentication") && (properties["Authentication"]) is AuthenticationProperty)
      {
        switch (authType)
        {
          case 1:
            (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnections.DatabaseConnectionViewRes.DBAuthentication;
            // SaveCredentials follows the stored values. An empty username sets it false, but a
            // non-empty password sets it back to true, so either value alone is enough to save.
            if (!string.IsNullOrEmpty(username))
            {
              (properties["Authentication"] as AuthenticationProperty).DBMSUsername = username;
              (properties["Authentication"] as AuthenticationProperty).SaveCredentials = true;
            }
            else
              (properties["Authentication"] as AuthenticationProperty).SaveCredentials = false;
            // The SecureString is assigned as given, not copied.
            if (password != null && password.Length > 0)
            {
              (properties["Authentication"] as AuthenticationProperty).DBMSPassword = password;
              (properties["Authentication"] as AuthenticationProperty).SaveCredentials = true;
            }
            break;
          case 2:
            (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnections.DatabaseConnectionViewRes.OSAuthentication;
            break;
        }
      }
    }

    /// <summary>
    /// Implement method IsDerivedEnabled.
    /// <returns>false</returns>
    /// </summary>
    /// <param name="derivedResource">
    /// Not used in this implementation.
    /// </param>
    /// <param name="properties">
    /// Not used in this implementation.
    /// </param>
    /// <returns>bool</returns>
    public override bool IsDerivedEnabled(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
    {
      return false;
    }

    /// <summary>
    /// Implement method LoadDerived.
    /// <para>Returns observable string collection</para>
    /// </summary>
    /// <param name="derivedResource">
    /// Not used in this implementation.
    /// </param>
    /// <param name="properties">
    /// Not used in this implementation.
    /// </param>
    /// <returns>
    /// Observable string collection
    /// </returns>
    public override Task<ObservableCollection<string>> LoadDerived(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
    {
      return Task.FromResult(new ObservableCollection<string>());
    }
    /// <summary>
    /// Implement method GetUsername.
    /// </summary>
    /// <param name="connectionProperties">
    /// The available properties.
    /// <para>Key = property name</para>
    /// <para>Value = ConnectionPropertyBase instance</para>
    /// </param>
    /// <returns>
    /// The username to use for authenticating the connection to the DBMS system.
    /// </returns>
    public override string GetUsername(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      // Under operating system authentication no username is returned, even if one is still held
      // in the property.
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return string.Empty;
      if (!(connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
        return string.Empty;
      return (connectionProperties["Authentication"] as AuthenticationProperty).DBMSUsername;
    }
    /// <summary>
    /// Implement method GetPassword.
    /// </summary>
    /// <param name="connectionProperties">
    /// The available properties.
    /// <para>Key = property name</para>
    /// <para>Value = ConnectionPropertyBase instance</para>
    /// </param>
    /// <returns>
    /// The password to use for authenticating the connection to the DBMS system.
    /// </returns>
    public override SecureString GetPassword(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      // Any failed check returns a new empty SecureString rather than null, so callers can always
      // read Length.
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return new SecureString();
      if (!(connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
        return new SecureString();
      return (connectionProperties["Authentication"] as AuthenticationProperty).DBMSPassword;
    }
    /// <summary>
    /// Implement method SupportsGeodatabase.
    /// <returns>false</returns>
    /// </summary>
    /// <returns>
    /// <para>True - the DBMS system supports the creation of a geodatabase via the ArcGIS platform.</para>
    /// </returns>
    public override bool SupportsGeodatabase()
    {
      return false;
    }
    /// <summary>
    /// Implement method AllowsCustomProperties.
    /// <returns>true</returns>
    /// </summary>
    public override bool AllowsCustomProperties()
    {
      return true;
    }
    /// <summary>
    /// Implement method GetServerNameShort.
    /// </summary>
    /// <param name="connectionProperties">
    /// The available properties.
    /// <para>Key = property name</para>
    /// <para>Value = ConnectionPropertyBase instance</para>
    /// </param>
    /// <returns>
    /// The name of the data source to use when naming the connection file.
    /// <para>Replace '.' with '_'</para>
    /// </returns>
    public override string GetServerNameShort(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      // The short name is the DBCName value with dots turned into underscores, so it can be used
      // in a file name. For example, "DBCName=td.host.local;PORT=1025" gives "td_host_local". When
      // no such pair exists, the base naming is used.
      string properties = GetServerName(connectionProperties);
      string serverName = string.Empty;
      string[] propList = properties.Split(';');
      if (propList.Length == 1)
      {
        string[] parts = properties.Split('=');
        if (parts.Length == 2 && parts[0].Equals(_dbcName))
          serverName = parts[1];
      }
      else
      {
        // Only the first matching pair is used when the data source appears more than once.
        foreach (string part in propList)
        {
          string[] parts = part.Split('=');
          if (parts.Length == 2 && parts[0].Equals(_dbcName))
          {
            serverName = parts[1];
            break;
          }
        }
      }
      if (string.IsNullOrEmpty(serverName))
        return base.GetServerNameShort(connectionProperties);
      return serverName.Replace('.', '_');
    }
    #endregion public members

    #region protected members
    /// <summary>
    /// Implement method GetDatabaseName.
    /// <para>Not used</para>
    /// </summary>
    /// <param name="connectionProperties">
    /// The available properties.
    /// <para>Key = property name</para>
    /// <para>Value = ConnectionPropertyBase instance</para>
    /// </param>
    protected override string GetDatabaseName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      return string.Empty;
    }
    /// <summary>
    /// Implement method GetDatabaseName.
    /// <para>It's not used in this implementation but is required by .sde connection files that are created by the ArcGIS platform.</para>
    /// <para>Database connection property: DATABASE</para>
    /// </summary>
    /// <param name="properties">
    /// <para>map containing .sde connection properties (key = parameter name / value = parameter value)</para>
    /// </param>
    /// <returns>The database name to pass to the .sde file.</returns>
    protected override string GetDatabaseName(string[] connectionProperties)
    {
      return string.Empty;
    }
    /// <summary>
    /// Returns the server string used when writing the .sde file.
    /// <para> Database connection property: DBCNAME</para>
    /// <para> The server name to use when connecting to the database server.</para>
    /// </summary>
    /// <param name="connectionProperties">
    /// The available properties.
    /// <para>Key = property name</para>
    /// <para>Value = ConnectionPropertyBase instance</para>
    /// </param>
    protected override string GetServerName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey(DatabaseConnections.DatabaseConnectionViewRes.DataSourceLabel) || !(connectionProperties[DatabaseConnections.DatabaseConnectionViewRes.DataSourceLabel] is TextBoxProperty))
        return string.Empty;
      string server = (connectionProperties[DatabaseConnections.DatabaseConnectionViewRes.DataSourceLabel] as TextBoxProperty).TextBoxVal;

      // The data source text is prefixed only when optional records exist and the text has no '='
      // yet. For example, "td1" with a record PORT=1025 becomes "DBCName=td1;PORT=1025". Records
      // with an empty value are skipped.
      if (connectionProperties.ContainsKey("Optional") && (connectionProperties["Optional"]) is OptionalProperty)
      {
        if (!server.Contains('='))
          server = "DBCName=" + server;
        foreach (OptionalProperty.Record record in (connectionProperties["Optional"] as OptionalProperty).Records)
        {
          if (!string.IsNullOrEmpty(record.Value))
            server += ";" + record.Parameter + "=" + record.Value;
        }
      }

      bool driverPropertyExists = false;
      // Scan for a driver pair the user already supplied, ignoring case. When one is found, the
      // registry value is not added and the user's choice stands.
      if (server.Contains(';'))
      {
        foreach (string propPair in server.Split(';'))
        {
          string[] pair = propPair.Split('=');
          if (pair.Length == 2 && pair[0].Equals(_driverString, StringComparison.OrdinalIgnoreCase))
          {
            driverPropertyExists = true;
            break;
          }
        }
      }
      else
      {
        // With no ';' and no '=', the text is a bare name and gets the DBCName prefix. A single
        // pair is kept as written.
        string[] pair = server.Split('=');
        if (pair.Length == 1)
          server = "DBCName=" + server;
        else if (pair.Length == 2 && pair[0].Equals(_driverString, StringComparison.OrdinalIgnoreCase))
          driverPropertyExists = true;
      }

      // The driver pair is always appended last. If the registry has no matching driver, the
      // string goes out without one.
      if (!driverPropertyExists)
      {
        //get teradata driver
        if (string.IsNullOrEmpty(_teradataDriver))
        {
          // Reads the ODBC driver names registered on the machine. The first value name containing
          // "Teradata" (case-sensitive) is taken. A missing key leaves the cache empty, so the
          // lookup runs again on the next call.
          using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers"))
          {
            if (key != null)
            {
              foreach (string str in key.GetValueNames())
              {
                if (str.Contains("Teradata"))
                {
                  _teradataDriver = str;
                  break;
                }
              }
            }
          }
        }
        if (!string.IsNullOrEmpty(_teradataDriver))
          server += ";" + _driverString.ToUpper() + "=" + _teradataDriver;
      }
      return server;
    }
    /// <summary>
    /// Returns the server string used when writing the .sde file.
    /// <para> Database connection property: DBCNAME</para>
    /// <para> The server name to use when connecting to the database server.</para>
    /// </summary>
    /// <param name="properties">
    /// <para>map containing .sde connection properties (key = parameter name / value = parameter value)</para>
    /// </param>
    /// <returns>The server name to pass to the .sde file.</returns>
    protected override string GetServerName(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return string.Empty;
      foreach (string prop in connectionProperties)
      {
        if (!string.IsNullOrEmpty(prop))
        {
          // An entry ending in '=' has no value and is skipped, so an empty setting never wins
          // over a later non-empty one.
          int index = prop.IndexOf('=');
          if (index == -1 || index == prop.Length - 1)
            continue;
          string key = prop.Substring(0, index);
          string value = prop.Substring(index + 1, prop.Length - (index + 1));
          if (string.Equals(key, _databaseConnectionPropertiesString, StringComparison.OrdinalIgnoreCase))
            return value;
        }
      }
      return string.Empty;
    }
    /// <summary>
    /// Returns the username associated with the db server connection. 
    /// <para>Database connection property: USER</para>
    /// </summary>
    /// <param name="properties">
    /// <para>map containing .sde connection properties (key = parameter name / value = parameter value)</para>
    /// </param>
    /// <returns>The username associated with the db server connection.</returns>
    protected override string GetUsername(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return string.Empty;
      foreach (string prop in connectionProperties)
      {
        if (!string.IsNullOrEmpty(prop))
        {
          int index = prop.IndexOf('=');
          if (index == -1 || index == prop.Length - 1)
            continue;
          string key = prop.Substring(0, index);
          string value = prop.Substring(index + 1, prop.Length - (index + 1));
          if (string.Equals(key, _userString, StringComparison.OrdinalIgnoreCase))
            return value;
        }
      }
      return string.Empty;
    }
    /// <summary>
    /// Returns the password associated with the db server connection. 
    /// <para>Database connection property: PASSWORD</para>
    /// </summary>
    /// <param name="properties">
    /// <para>map containing .sde connection properties (key = parameter name / value = parameter value)</para>
    /// </param>
    /// <returns>The password associated with the db server connection.</returns>
    protected override SecureString GetPassword(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return new SecureString();
      foreach (string prop in connectionProperties)
      {
        if (!string.IsNullOrEmpty(prop))
        {
          int index = prop.IndexOf('=');
          if (index == -1 || index == prop.Length - 1)
            continue;
          string key = prop.Substring(0, index);
          string value = prop.Substring(index + 1, prop.Length - (index + 1));
          if (string.Equals(key, _passwordString, StringComparison.OrdinalIgnoreCase))
          {
            // The stored value is decoded by the server connection service before use. It is then
            // copied one character at a time into a SecureString, because that type has no
            // constructor taking a string.
            string passwordStr = DatabaseConnectionModel.ServerConnectionService.PasswordDecodeDecrypt(value);
            SecureString password = new SecureString();
            foreach (char c in passwordStr)
              password.AppendChar(c);
            return password;
          }
        }
      }
      return new SecureString();
    }
    /// <summary>
    /// Returns the authentication mode string. 
    /// <para>Database connection property: AUTHENTICATION_MODE</para>
    /// </summary>
    /// <param name="connectionProperties">
    /// The available properties.
    /// <para>Key = property name</para>
    /// <para>Value = ConnectionPropertyBase instance</para>
    /// </param>
    protected override string GetAuthenticationType(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return string.Empty;
      return (connectionProperties["Authentication"] as AuthenticationProperty).AuthType;
    }
    /// <summary>
    /// Returns the authentication mode string. 
    /// <para>Database connection property: AUTHENTICATION_MODE</para>
    /// <remarks>valid properties
    /// <list type="number">
    /// <item>DBMS - the data store supports the use of database platform username and password </item>
    /// <item>OSA - the data store supports the use of the user's operating system username </item>
    /// </list>
    /// </remarks>
    /// </summary>
    /// <param name="properties">
    /// <para>map containing .sde connection properties (key = parameter name / value = parameter value)</para>
    /// </param>
    /// <returns>The authentication type: DBMS or OSA</returns>
    protected override string GetAuthenticationType(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return string.Empty;

      foreach (string prop in connectionProperties)
      {
        if (!string.IsNullOrEmpty(prop))
        {
          // Here an entry ending in '=' is not skipped. An empty authentication mode value is read
          // as operating system authentication.
          int index = prop.IndexOf('=');
          if (index == -1) continue;
          string key = prop.Substring(0, index);
          if (index == prop.Length - 1)
          {
            if (string.Equals(key, _authModeString, StringComparison.OrdinalIgnoreCase))
              return DatabaseConnections.DatabaseConnectionViewRes.OSAuthentication;
          }
          else
          {
            string value = prop.Substring(index + 1, prop.Length - (index + 1));
            if (string.Equals(key, _authModeString, StringComparison.OrdinalIgnoreCase))
            {
              // Values other than the DBMS or OSA strings fall through, and the search continues
              // with later entries.
              if (string.Equals(value, _dbmsString, StringComparison.OrdinalIgnoreCase))
                return DatabaseConnections.DatabaseConnectionViewRes.DBAuthentication;
              else if (string.Equals(value, _osaString, StringComparison.OrdinalIgnoreCase))
                return DatabaseConnections.DatabaseConnectionViewRes.OSAuthentication;
            }
          }
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// Returns whether the username/password is to be saved in the connection file.
    /// </summary>
    /// <param name="connectionProperties">
    /// The available properties.
    /// <para>Key = property name</para>
    /// <para>Value = ConnectionPropertyBase instance</para>
    /// </param>
    protected override bool GetSaveCredentials(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return false;
      // Credentials are saved only under DBMS authentication, whatever the SaveCredentials flag
      // holds.
      if (!(connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
        return false;
      return (connectionProperties["Authentication"] as AuthenticationProperty).SaveCredentials;
    }
    /// <summary>
    /// Return a string representing the name of the db platform
    /// </summary>
    protected override string GetDBPlatform()
    {
      return "Teradata";
    }

    protected override async Task<string> AddDatabaseConnectionAsync(IDictionary<string, ConnectionPropertyBase> connectionProperties, string dbPlatform, string databaseName, string serverName, string username, SecureString password,
        int authenticationType, int gdbVersionType, bool historicalVersionByName, string versionName, string schemaName, string sdeConnectionName, int connectionFlag, bool saveCredentials,
        DatabaseConnectionServiceContract.DatabaseConnectionFileLocation fileLocation, bool createNew, IDatabaseConnectionUtilContainer databaseConnectionUtilContainer)
    {
      // On a COMException the call is retried once with the raw data source text in place of the
      // built server string. If the data source property is missing, the original exception is
      // rethrown. A failure on the retry goes to the caller.
      try
      {
        return await DatabaseConnectionModel.AddDatabaseConnectionAsync(dbPlatform, databaseName, serverName, username, password, authenticationType, gdbVersionType,
            historicalVersionByName, versionName, schemaName, sdeConnectionName, connectionFlag, saveCredentials, fileLocation, createNew, databaseConnectionUtilContainer);
      }
      catch (COMException)
      {
        if (connectionProperties == null || !connectionProperties.ContainsKey(DatabaseConnections.DatabaseConnectionViewRes.DataSourceLabel) || !(connectionProperties[DatabaseConnections.DatabaseConnectionViewRes.DataSourceLabel] is TextBoxProperty))
          throw;
        serverName = (connectionProperties[DatabaseConnections.DatabaseConnectionViewRes.DataSourceLabel] as TextBoxProperty).TextBoxVal;
        return await DatabaseConnectionModel.AddDatabaseConnectionAsync(dbPlatform, databaseName, serverName, username, password, authenticationType, gdbVersionType,
            historicalVersionByName, versionName, schemaName, sdeConnectionName, connectionFlag, saveCredentials, fileLocation, createNew, databaseConnectionUtilContainer);
      }
    }

    protected override async Task<string[]> GetDatabaseConnectionPropertiesWithConnectionInfoAsync(IDictionary<string, ConnectionPropertyBase> connectionProperties,
        IDatabaseConnectionUtilContainer databaseConnectionUtilContainer, string dbPlatform, string databaseName, string serverName, string username, nint userPW, int authenticationType)
    {
      // Same single fallback as AddDatabaseConnectionAsync: the raw data source text is retried
      // only after a COMException. The platform always comes from GetDBPlatform, not from
      // dbPlatform.
      try
      {
        return await databaseConnectionUtilContainer.GetDatabaseConnectionPropertiesWithConnectionInfoAsync(GetDBPlatform(), databaseName, serverName, username, userPW, authenticationType);
      }
      catch (COMException)
      {
        if (connectionProperties == null || !connectionProperties.ContainsKey(DatabaseConnections.DatabaseConnectionViewRes.DataSourceLabel) || !(connectionProperties[DatabaseConnections.DatabaseConnectionViewRes.DataSourceLabel] is TextBoxProperty))
          throw;
        serverName = (connectionProperties[DatabaseConnections.DatabaseConnectionViewRes.DataSourceLabel] as TextBoxProperty).TextBoxVal;
        return await databaseConnectionUtilContainer.GetDatabaseConnectionPropertiesWithConnectionInfoAsync(GetDBPlatform(), databaseName, serverName, username, userPW, authenticationType);
      }
    }
    #endregion protected members
  }
}
