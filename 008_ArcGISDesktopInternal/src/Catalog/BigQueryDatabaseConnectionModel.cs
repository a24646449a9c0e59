/*
 * Models a BigQuery database connection by converting between an editable dictionary of connection
 * properties and the semicolon-separated connection string kept in a connection file.
 * GetConnectionProperties declares the fields, and PopulateConnectionProperties parses an existing
 * server string back into them. GetServerName and GetDatabaseName rebuild the string from the
 * dictionary, and the string[] overloads read the property lines of a saved file. Project and
 * dataset choices are loaded on demand: IsDerivedEnabled gates them, and LoadDerived runs the
 * lookup on a QueuedTask through an injected ICDWInterface or a freshly built CDWInterface.
 */
using ArcGIS.Desktop.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security;
using System.Threading.Tasks;
using System.Linq;
using ArcGIS.Desktop.Framework.Threading;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Shares its parsing rules across methods: keys are compared case-insensitively, and pairs are
  /// split on the first '=' so values may themselves contain '='.
  /// </summary>
  internal class BigQueryDatabaseConnectionModel : DatabaseConnectionModel
  {
    /// <summary>
    /// When set, project and dataset lookups call it directly, skipping the credential and client
    /// setup done on a new CDWInterface.
    /// </summary>
    private ICDWInterface _cdwibq;

    /// <summary>
    /// Each argument is optional, and a null argument leaves the inherited service property or
    /// _cdwibq as it was, so callers can inject only the pieces they need.
    /// </summary>
    public
      BigQueryDatabaseConnectionModel(
      IServerConnectionService serverConnectionService = null,
      IDatabaseConnectionService databaseConnectionService = null, 
      ICDWInterface cdwibq = null)
    {
      if (serverConnectionService != null)
      {
        ServerConnectionService = serverConnectionService;
      }

      if (databaseConnectionService != null)
      {
        DatabaseConnectionService = databaseConnectionService;
      }
      
      if (cdwibq != null)
      {
        _cdwibq = cdwibq;
      }
      
    }

    #region QueryService

    /// <summary>
    /// These values are cast to int and assigned to CDWInterface.AuthenticationType, so service is
    /// sent as 0 and user as 1.
    /// </summary>
    private enum _bqClientAuthType
    {
      unknown = -1,
      service = 0,
      user = 1
    }

    /// <summary>
    /// Only service authentication fetches projects; user or unknown authentication returns an
    /// empty collection. All work, including the credential conversion, runs inside QueuedTask.Run.
    /// </summary>
    private async Task<ObservableCollection<string>> GetProjectIDsAsync(int authType, SecureString refreshTokenOrKeyFileContents)
    {
      _bqClientAuthType bqAuthenticationType = GetBqClientAuthTypeFromEntDbAuthType(authType);
      return await QueuedTask.Run(() =>
      {
        ObservableCollection<string> projectIDCollection = new ObservableCollection<string>();

        if (bqAuthenticationType == _bqClientAuthType.service)
        {
          if (_cdwibq != null)
          {
            // The injected interface answers without any credential being passed from here.
            return _cdwibq.GetProjectList();
          }
          CDWInterface cdwInterface = new CDWInterface
          {
            AuthenticationType = (int)bqAuthenticationType
          };
          // The secure string is turned into plain text and passed through
          // GetBQKeyFileOrRefreshTokenValue before it becomes the credential.
          cdwInterface.SetCredential(DatabaseConnectionUtil.GetBQKeyFileOrRefreshTokenValue(
            DatabaseConnectionUtil.SecureStringToString(refreshTokenOrKeyFileContents))
          );
          // No project is chosen yet when listing projects, so the client is set up with null,
          // unlike the dataset lookup, which passes the chosen project.
          cdwInterface.SetClient(null);
          return cdwInterface.GetProjectList();
        }
        return projectIDCollection;
      });
    }

    /// <summary>
    /// Works like GetProjectIDsAsync, but lists the datasets of projectID and likewise returns an
    /// empty collection for anything but service authentication.
    /// </summary>
    private async Task<ObservableCollection<string>> GetDefaultDatasetsListAsync(int authType, string projectID,
      SecureString refreshTokenOrKeyFileContents)
    {
      _bqClientAuthType bqAuthenticationType = GetBqClientAuthTypeFromEntDbAuthType(authType);
      return await QueuedTask.Run(() =>
      {
        ObservableCollection<string> defaultDatasetCollection = new ObservableCollection<string>();

        if (bqAuthenticationType == _bqClientAuthType.service)
        {
          if (_cdwibq != null)
          {
            return _cdwibq.GetDatasetsList();
          }

          CDWInterface cdwInterface = new CDWInterface
          {
            AuthenticationType = (int)bqAuthenticationType
          };

          cdwInterface.SetCredential(DatabaseConnectionUtil.GetBQKeyFileOrRefreshTokenValue(
            DatabaseConnectionUtil.SecureStringToString(refreshTokenOrKeyFileContents)));
          // Binding the client to projectID limits the returned datasets to that project.
          cdwInterface.SetClient(projectID);
          return cdwInterface.GetDatasetsList();
        }
        return defaultDatasetCollection;
      });
    }

    /// <summary>
    /// Maps a DatabaseType value to the client enum: BigQueryUser gives user, BigQueryService gives
    /// service, and any other number gives unknown, which makes both lookups return empty lists.
    /// </summary>
    private _bqClientAuthType GetBqClientAuthTypeFromEntDbAuthType(int entDbAuthType)
    {
      _bqClientAuthType bqAuthenticationType
        = _bqClientAuthType.unknown;
      switch (entDbAuthType)
      {
        case (int)ArcGIS.Desktop.Catalog.DatabaseType.BigQueryUser:
          bqAuthenticationType = _bqClientAuthType.user;
          break;
        case (int)ArcGIS.Desktop.Catalog.DatabaseType.BigQueryService:
          bqAuthenticationType = _bqClientAuthType.service;
          break;
        default:
          bqAuthenticationType = _bqClientAuthType.unknown;
          break;
      }
      return bqAuthenticationType;
    }

    #endregion QueryService

    #region DatabaseConnectionModel Base Class Implementations

    /// <summary>
    /// The authentication entry offers service and user choices and defaults to service. The
    /// dataset entry passes the project ID label as its last argument, which pairs with
    /// IsDerivedEnabled keeping the dataset list off until a project is set.
    /// </summary>
    public override ConnectionPropertyInfoBase[] GetConnectionProperties()
    {
      return new ConnectionPropertyInfoBase[]
      {
        new AuthenticationPropertyInfo(
          new ObservableCollection<string>
          {
            DatabaseConnectionViewRes.BigQueryServiceAuthentication,
            DatabaseConnectionViewRes.BigQueryUserAuthentication
          },
          DatabaseConnectionViewRes.BigQueryServiceAuthentication),
        new DerivedPropertyInfo(DatabaseConnectionViewRes.CDWProjectIDLabel,
          DatabaseConnectionViewRes.AddProjectIDListError,
          DatabaseConnectionViewRes.CDWProjectIDLabel,
          "",
          null),
        new DerivedPropertyInfo(DatabaseConnectionViewRes.CDWDefaultDatasetLabel,
          DatabaseConnectionViewRes.AddDatasetListError,
          DatabaseConnectionViewRes.CDWDefaultDatasetLabel,
          "",
          DatabaseConnectionViewRes.CDWProjectIDLabel),
        new ConnFileNamePropertyInfo(DatabaseConnectionViewRes.ConnectionFileNameLabel, ""),
        new OptionalPropertyInfo(new ObservableCollection<string>
          { _additionalProjectsString, _timeoutString, _tracingString, _logLevelString, _logPathString })
      };
    }

    /// <summary>
    /// serverName is the semicolon-separated string that GetServerName builds. For "K1=a;K2=b",
    /// where K1 matches _catalogString and K2 matches none of the driver, dataset or OAuth keys,
    /// the project becomes a and the optional records become K2=b.
    /// </summary>
    public override void PopulateConnectionProperties(string serverName, string databaseName, int authType,
      string username, SecureString password, IDictionary<string, ConnectionPropertyBase> properties)
    {
      // Without a dictionary there is nothing to fill, so every argument is ignored.
      if (properties == null)
      {
        return;
      }

      string additionalProjects = string.Empty;
      if (!string.IsNullOrEmpty(serverName) && properties.ContainsKey(DatabaseConnectionViewRes.CDWProjectIDLabel) &&
          properties[DatabaseConnectionViewRes.CDWProjectIDLabel] is DerivedProperty)
      {
        var kvPairs = serverName.Split(';');
        foreach (string kvPair in kvPairs)
        {
          int index = kvPair.IndexOf('=');
          // A pair with no '=' or with an empty key is skipped; a pair ending in '=' is kept with
          // an empty value.
          if (index > 0 && index <= kvPair.Length - 1)
          {
            string key = kvPair.Substring(0, index);
            string value = string.Empty;
            if (index < kvPair.Length - 1)
            {
              value = kvPair.Substring(index + 1, kvPair.Length - (index + 1));
            }

            if (string.Equals(key, _catalogString, StringComparison.OrdinalIgnoreCase))
            {
              (properties[DatabaseConnectionViewRes.CDWProjectIDLabel] as DerivedProperty).DerivedVal = value;
            }
            else if (!string.Equals(key, _driverString, StringComparison.OrdinalIgnoreCase) &&
                     !string.Equals(key, _defaultDatasetString, StringComparison.OrdinalIgnoreCase) &&
                     !string.Equals(key, _oAuthMechanismString, StringComparison.OrdinalIgnoreCase))
            {
              // Extra pairs are joined with commas, so "A=1" followed by B=2 gives "A=1,B=2".
              if (string.IsNullOrEmpty(additionalProjects))
              {
                additionalProjects = key + "=" + value;
              }
              else
              {
                additionalProjects = additionalProjects + "," + key + "=" + value;
              }
            }
          }
        }
      }


      // The optional records are replaced only when extra pairs were found; otherwise any existing
      // records stay.
      if (!string.IsNullOrEmpty(additionalProjects) && properties.ContainsKey("Optional") &&
          properties[("Optional")] is OptionalProperty)
      {
        (properties["Optional"] as OptionalProperty).ReplaceRecords(additionalProjects);
      }
      
      // databaseName fills the default dataset.
      if (!string.IsNullOrEmpty(databaseName) && properties.ContainsKey(DatabaseConnectionViewRes.CDWDefaultDatasetLabel) &&
          properties[DatabaseConnectionViewRes.CDWDefaultDatasetLabel] is DerivedProperty)
      {
        (properties[DatabaseConnectionViewRes.CDWDefaultDatasetLabel] as DerivedProperty).DerivedVal = databaseName;
      }
      // A negative authType skips authentication entirely. For the user type the password is
      // stored as the refresh token, and for the service type as the key file contents; an empty
      // password leaves the stored value untouched.
      if (authType >= 0 && properties.ContainsKey("Authentication") &&
          properties["Authentication"] is AuthenticationProperty)
      {
        if (authType == (int)ArcGIS.Desktop.Catalog.DatabaseType.BigQueryUser)
        {
          (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.BigQueryUserAuthentication;
          if (password != null && password.Length > 0)
          {
            (properties["Authentication"] as AuthenticationProperty).RefreshToken = password;
          }
        }
        else if (authType == (int)ArcGIS.Desktop.Catalog.DatabaseType.BigQueryService)
        {
          (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.BigQueryServiceAuthentication;
          if (password != null && password.Length > 0)
          {
            (properties["Authentication"] as AuthenticationProperty).KeyFileContents = password;
          }
        }
      }
    }
    /// <summary>
    /// Returns true only when authentication has a value and the resource is the project ID or
    /// default dataset label; the dataset also needs a project ID value.
    /// </summary>
    public override bool IsDerivedEnabled(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
    {
      if (properties == null) return false;
      if (!properties.ContainsKey("Authentication") || !properties["Authentication"].HasValue)
      {
        return false;
      }

      if ((!derivedResource.Equals(DatabaseConnectionViewRes.CDWProjectIDLabel, StringComparison.OrdinalIgnoreCase)) &&
          (!derivedResource.Equals(DatabaseConnectionViewRes.CDWDefaultDatasetLabel, StringComparison.OrdinalIgnoreCase)))
      {
        return false;
      }

      if (derivedResource.Equals(DatabaseConnectionViewRes.CDWDefaultDatasetLabel, StringComparison.OrdinalIgnoreCase) &&
          !(properties.ContainsKey(DatabaseConnectionViewRes.CDWProjectIDLabel) &&
            properties[DatabaseConnectionViewRes.CDWProjectIDLabel].HasValue))
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Returns an empty list for a null dictionary, an empty resource, or a dataset request without
    /// a project entry; otherwise it dispatches on the resource label.
    /// </summary>
    public override async Task<ObservableCollection<string>> LoadDerived(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
    {
      if (properties == null || string.IsNullOrEmpty(derivedResource) || ((derivedResource.Equals(DatabaseConnectionViewRes.CDWDefaultDatasetLabel) &&
        !properties.ContainsKey(DatabaseConnectionViewRes.CDWProjectIDLabel))))
      {
        return new ObservableCollection<string>();
      }

      // For user authentication this is the refresh token with its prefix added; for service
      // authentication it is the key file contents.
      SecureString password = GetPassword(properties);
      // The stored authentication text is turned into a number that
      // GetBqClientAuthTypeFromEntDbAuthType compares with DatabaseType values.
      int authTypeVal = DatabaseConnectionUtil.GetAuthenticationType(GetAuthenticationType(properties));

      if (derivedResource.Equals(DatabaseConnectionViewRes.CDWProjectIDLabel, StringComparison.CurrentCultureIgnoreCase))
      {
        return await GetProjectIDsAsync(authTypeVal, password);
      }
      else if(derivedResource.Equals(DatabaseConnectionViewRes.CDWDefaultDatasetLabel, StringComparison.CurrentCultureIgnoreCase))
      {
        // The dataset lookup uses the project currently chosen in the project ID entry.
        string derivedProjectIDValue = (properties[DatabaseConnectionViewRes.CDWProjectIDLabel] as DerivedProperty).DerivedVal;
        return await GetDefaultDatasetsListAsync(authTypeVal, derivedProjectIDValue, password);
      }
      return new ObservableCollection<string>();
    }

    /// <summary>
    /// A BigQuery connection has no user name; the credential is carried by GetPassword.
    /// </summary>
    public override string GetUsername(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      return string.Empty;
    }
    /// <summary>
    /// Service authentication returns KeyFileContents as stored. User authentication returns a new
    /// secure string holding the refresh token, prefixed when it lacks _refreshTokenString, so a
    /// bare token abc becomes RefreshToken=abc. Anything else yields an empty secure string.
    /// </summary>
    public override SecureString GetPassword(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication"))
      {
        return new SecureString();
      }
      if (connectionProperties["Authentication"] is AuthenticationProperty)
      {
        if ((connectionProperties["Authentication"] as AuthenticationProperty).IsServiceAuthentication)
        {
          return (connectionProperties["Authentication"] as AuthenticationProperty).KeyFileContents;
        }
        if ((connectionProperties["Authentication"] as AuthenticationProperty).IsUserAuthentication)
        {
          string refreshToken = ArcGIS.Desktop.Catalog.DatabaseConnectionManager.SecureStringToString((connectionProperties["Authentication"] as AuthenticationProperty).RefreshToken);
          if (!refreshToken.Contains(_refreshTokenString))
          {
            refreshToken = "RefreshToken=" + refreshToken;
          }
          SecureString newRefreshToken = new SecureString();
          // The token is copied character by character into a new SecureString, so the stored
          // RefreshToken instance is not altered.
          foreach (char val in refreshToken) { newRefreshToken.AppendChar(val); }
          return newRefreshToken;
        }
      }
      return new SecureString();
    }

    /// <summary>
    /// Connections of this type are never treated as geodatabases.
    /// </summary>
    public override bool SupportsGeodatabase()
    {
      return false;
    }
    /// <summary>
    /// Allows the optional records that GetServerName appends to the connection string.
    /// </summary>
    public override bool AllowsCustomProperties()
    {
      return true;
    }
    /// <summary>
    /// Takes the second segment of the full server string, cuts it at the first '.', and keeps the
    /// text after "Catalog=". With GetServerName's layout, "D=x;Catalog=proj;Dataset=d" gives
    /// segment "Catalog=proj" and returns proj.
    /// </summary>
    public override string GetServerNameShort(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      string serverNameComplete = GetServerName(connectionProperties);
      string[] arrServerName = serverNameComplete.Split(';');
      string projectIdString = arrServerName[1].Split('.')[0];
      string catalogStr = "Catalog=";
      int projectIdIndex = projectIdString.IndexOf(catalogStr, StringComparison.InvariantCultureIgnoreCase) + catalogStr.Length;
      string projectId = projectIdString.Substring(projectIdIndex);
      return projectId;
    }

    /// <summary>
    /// Credentials are always saved for this connection type.
    /// </summary>
    public override bool GetSaveCredentials(string[] connectionProperties)
    {
      return true;
    }

    /// <summary>
    /// Reads the default dataset entry, returning an empty string when it is absent or has another
    /// type.
    /// </summary>
    protected override string GetDatabaseName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey(DatabaseConnectionViewRes.CDWDefaultDatasetLabel) ||
        !(connectionProperties[DatabaseConnectionViewRes.CDWDefaultDatasetLabel] is DerivedProperty))
      {
        return string.Empty;
      }
      return (connectionProperties[DatabaseConnectionViewRes.CDWDefaultDatasetLabel] as DerivedProperty).DerivedVal;
    }

    /// <summary>
    /// Finds the line whose key matches _databaseConnectionPropertiesString, splits its value on
    /// ';', and returns the value of the first pair whose key matches _defaultDatasetString.
    /// </summary>
    protected override string GetDatabaseName(string[] connectionProperties)
    {
      if (connectionProperties == null)
      {
        return string.Empty;
      }
      //Example: ConnectionProperties=Driver=Simba ODBC Driver for Google BigQuery;Catalog=myproject;Dataset=finaldir;OAuthMechanism=0;AdditionalProjects=yourproject
      foreach (string connectionProperty in connectionProperties)
      {
        if (!string.IsNullOrEmpty(connectionProperty))
        {
          int index = connectionProperty.IndexOf('=');
          // A property ending in '=' has no value and is skipped, and so is a property with no '='.
          if (index != -1 && index != connectionProperty.Length - 1)
          {
            string key = connectionProperty.Substring(0, index);
            string val = connectionProperty.Substring(index + 1, connectionProperty.Length - (index + 1));
            if (string.Equals(key, _databaseConnectionPropertiesString, StringComparison.OrdinalIgnoreCase))
            {
              //ConnectionProperties=Driver=Simba ODBC Driver for Google BigQuery;Catalog=myproject;Dataset=finaldir;OAuthMechanism=0;AdditionalProjects=yourproject
              string[] kvPairs = val.Split(';');
              foreach (string kvPair in kvPairs)
              {
                int separatorIndex = kvPair.IndexOf('=');
                // Unlike PopulateConnectionProperties, a pair with an empty key is examined here,
                // while a pair with an empty value is skipped.
                if (separatorIndex >= 0 && separatorIndex < kvPair.Length - 1)
                {
                  string pairKey = kvPair.Substring(0, separatorIndex);
                  string pairValue  = kvPair.Substring(separatorIndex + 1, kvPair.Length - (separatorIndex + 1));
                  if (string.Equals(pairKey, _defaultDatasetString, StringComparison.OrdinalIgnoreCase))
                  {
                    // The first matching pair wins, and later lines are not read.
                    return pairValue;
                  }
                }
              }
            }
          }
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// Rebuilds the connection string in a fixed order: driver, Catalog, dataset, optional OAuth
    /// mechanism, then optional records. For project p, dataset d, user authentication and a record
    /// X=30, the tail reads "Catalog=p;…=d;OAuthMechanism=1;X=30".
    /// </summary>
    protected override string GetServerName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey(DatabaseConnectionViewRes.CDWProjectIDLabel) ||
        !(connectionProperties[DatabaseConnectionViewRes.CDWProjectIDLabel] is DerivedProperty))
      {
        return string.Empty;
      }
      string projectId = (connectionProperties[DatabaseConnectionViewRes.CDWProjectIDLabel] as DerivedProperty).DerivedVal;
      string databaseName = GetDatabaseName(connectionProperties);
      string bqAuthenticationMechanism = string.Empty;
      int authTypeVal = DatabaseConnectionUtil.GetAuthenticationType(GetAuthenticationType(connectionProperties));
      // Any authentication other than user or service adds no OAuthMechanism segment.
      switch (authTypeVal)
      {
        case (int)ArcGIS.Desktop.Catalog.DatabaseType.BigQueryUser:
          bqAuthenticationMechanism = ";OAuthMechanism=1";
          break;
        case (int)ArcGIS.Desktop.Catalog.DatabaseType.BigQueryService:
          bqAuthenticationMechanism = ";OAuthMechanism=0";
          break;
      }
      string additionalProjects = string.Empty;
      if (connectionProperties.ContainsKey("Optional") && connectionProperties["Optional"] is OptionalProperty)
      {
        foreach (OptionalProperty.Record record in (connectionProperties["Optional"] as OptionalProperty).Records)
        {
          if (!string.IsNullOrEmpty(record.Value))
          {
            // Records with empty values are left out, and each kept record becomes its own
            // semicolon-separated pair, which PopulateConnectionProperties can read back as extra
            // pairs.
            additionalProjects = additionalProjects + ";" + record.Parameter + "=" + record.Value;
          }
        }
      }
      // Placing Catalog second is what GetServerNameShort relies on when it reads segment one.
      string serverName = $"{_driverString}=Simba ODBC Driver for Google BigQuery;Catalog={projectId};{_defaultDatasetString}={databaseName}{bqAuthenticationMechanism}{additionalProjects}";
      return serverName;
    }

    /// <summary>
    /// Returns everything after the first '=' of the matching line, which is the whole
    /// semicolon-separated string that PopulateConnectionProperties parses.
    /// </summary>
    protected override string GetServerName(string[] connectionProperties)
    {
      if (connectionProperties == null)
      {
        return string.Empty;
      }
      //Example: ConnectionProperties=Driver=Simba ODBC Driver for Google BigQuery;Catalog=myproject;Dataset=finaldir;OAuthMechanism=0;AdditionalProjects=yourproject
      foreach (string connectionProperty in connectionProperties)
      {
        if (!string.IsNullOrEmpty(connectionProperty))
        {
          int index = connectionProperty.IndexOf('=');
          if (index != -1 && index != connectionProperty.Length - 1)
          {
            string key = connectionProperty.Substring(0, index);
            string val = connectionProperty.Substring(index + 1, connectionProperty.Length - (index + 1));
            if (string.Equals(key, _databaseConnectionPropertiesString, StringComparison.OrdinalIgnoreCase))
            {
              return val;
            }
          }
        }
      }
      return string.Empty;
    }

    protected override string GetUsername(string[] connectionProperties)
    {
      return string.Empty;
    }
    /// <summary>
    /// Looks for the line whose key matches _passwordString and decrypts its value through
    /// ServerConnectionService, so that property must be set before this runs.
    /// </summary>
    protected override SecureString GetPassword(string[] connectionProperties)
    {
      if (connectionProperties == null)
      {
        return new SecureString();
      }
      //ConnectionProperties=ProjectId=myproject;DatasetId=finaldir;PASSWORD=<encrypted-password>
      foreach (string connectionProperty in connectionProperties)
      {
        if (!string.IsNullOrEmpty(connectionProperty))
        {
          int index = connectionProperty.IndexOf('=');
          if (index != -1 && index != connectionProperty.Length - 1)
          {
            string key = connectionProperty.Substring(0, index);
            string val = connectionProperty.Substring(index + 1, connectionProperty.Length - (index + 1));
            if (string.Equals(key, _passwordString, StringComparison.OrdinalIgnoreCase))
            {
              // The password is encrypted during persistence. We need to decrypt it to show it in the Password box when the user reopens the connection file
              string password = ServerConnectionService.PasswordDecodeDecrypt(val);
              SecureString newPassword = new SecureString();
              // The decrypted text is copied into a new SecureString one character at a time.
              foreach (char c in password) { newPassword.AppendChar(c); }
              return newPassword;
            }
          }
        }
      }
      return new SecureString();
    }

    /// <summary>
    /// Returns the displayed authentication text, such as the service or user label, or an empty
    /// string when the entry is missing.
    /// </summary>
    protected override string GetAuthenticationType(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") ||
          !(connectionProperties["Authentication"] is AuthenticationProperty))
      {
        return string.Empty;
      }
      return (connectionProperties["Authentication"] as AuthenticationProperty).AuthType;
    }

    /// <summary>
    /// Reads the OAuth mechanism inside the connection properties line: 0 maps to the service label
    /// and 1 to the user label, mirroring GetServerName. Other numbers or non-numeric values are
    /// passed over, and the search goes on.
    /// </summary>
    protected override string GetAuthenticationType(string[] connectionProperties)
    {
      if (connectionProperties == null)
      {
        return string.Empty;
      }
      //Example: ConnectionProperties=Driver=Simba ODBC Driver for Google BigQuery;Catalog=myproject;Dataset=finaldir;OAuthMechanism=0;AdditionalProjects=yourproject
      foreach (string connectionProperty in connectionProperties)
      {
        if (!string.IsNullOrEmpty(connectionProperty))
        {
          int index = connectionProperty.IndexOf('=');
          if (index != -1 && index != connectionProperty.Length - 1)
          {
            string key = connectionProperty.Substring(0, index);
            string val = connectionProperty.Substring(index + 1, connectionProperty.Length - (index + 1));
            if (string.Equals(key, _databaseConnectionPropertiesString, StringComparison.OrdinalIgnoreCase))
            {
              //ConnectionProperties=Driver=Simba ODBC Driver for Google BigQuery;Catalog=myproject;Dataset=finaldir;OAuthMechanism=0;AdditionalProjects=yourproject
              string[] kvPairs = val.Split(';');
              foreach (string kvPair in kvPairs)
              {
                int separatorIndex = kvPair.IndexOf('=');
                if (separatorIndex >= 0 && separatorIndex < kvPair.Length - 1)
                {
                  string pairKey = kvPair.Substring(0, separatorIndex);
                  string pairValue = kvPair.Substring(separatorIndex + 1, kvPair.Length - (separatorIndex + 1));
                  if (string.Equals(pairKey, _oAuthMechanismString, StringComparison.OrdinalIgnoreCase) && int.TryParse(pairValue, out int bqAuthenticationType))
                  {
                    switch (bqAuthenticationType)
                    {
                      case 0:
                        return DatabaseConnectionViewRes.BigQueryServiceAuthentication;
                      case 1:
                        return DatabaseConnectionViewRes.BigQueryUserAuthentication;
                    }
                  }
                }
              }
            }
          }
        }
      }
      return string.Empty;
    }
    /// <summary>
    /// Credentials are always saved, matching the string[] overload.
    /// </summary>
    protected override bool GetSaveCredentials(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      return true;
    }

    /// <summary>
    /// Identifies this model's platform to the base class.
    /// </summary>
    protected override string GetDBPlatform()
    {
      return "BigQuery";
    }

    #endregion DatabaseConnectionModel Base Class Implementations
  }
}
