/*
 * Maps Amazon Redshift connection details between a flat connection string and the editable
 * property set of a connection dialog, and back again. GetConnectionProperties describes the
 * fields, PopulateConnectionProperties fills them from a semicolon-separated server string, and
 * GetServerName rebuilds that string from the filled fields, adding a port when none is given.
 * LoadDerived uses the rebuilt string to ask the service for the database list. The string-array
 * overloads read values from stored "key=value" entries. Every instance shares the static services
 * held on the base class.
 */
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security;

namespace ArcGIS.Desktop.Internal.Catalog
{
  internal class RedshiftDatabaseConnectionModel : DatabaseConnectionModel
  {
    #region Constructor(s)
    /// <summary>
    /// Both services are stored on static base-class properties, so a non-null argument replaces
    /// the service for every connection model. A null argument leaves the current service in place.
    /// </summary>
    public RedshiftDatabaseConnectionModel(IServerConnectionService serverConnectionService = null, IDatabaseConnectionService databaseConnectionService = null)
    {
      if (serverConnectionService != null)
        DatabaseConnectionModel.ServerConnectionService = serverConnectionService;
      if (databaseConnectionService != null)
        DatabaseConnectionModel.DatabaseConnectionService = databaseConnectionService;
    }
    #endregion

    #region Method(s) : DatabaseConnectionModel implementation
    /// <summary>
    /// Builds five field descriptors: server, authentication (standard or IAM, standard selected),
    /// derived database list, connection file name, and optional parameters. The other methods look
    /// up the filled values under the server and database labels and the "Authentication" and
    /// "Optional" keys.
    /// </summary>
    public override ConnectionPropertyInfoBase[] GetConnectionProperties()
    {
      return new ConnectionPropertyInfoBase[]
      {
        new TextBoxPropertyInfo(DatabaseConnectionViewRes.ServerInstanceLabel,"",true),
        new AuthenticationPropertyInfo(
          new ObservableCollection<string>(){DatabaseConnectionViewRes.RedshiftStandardAuthentication, DatabaseConnectionViewRes.IAM}, DatabaseConnectionViewRes.RedshiftStandardAuthentication),
        new DerivedPropertyInfo(DatabaseConnectionViewRes.Database,DatabaseConnectionViewRes.AddDatabaseListErrorDBMS, "", "", null),
        new ConnFileNamePropertyInfo(DatabaseConnectionViewRes.ConnectionFileNameLabel, ""),
        new OptionalPropertyInfo(
          new ObservableCollection<string>(){_portString,_logLevelString,_logPathString})
      };
    }

    /// <summary>
    /// Reverses GetServerName. Fields whose inputs are empty, null or negative are left as they
    /// are. A null dictionary makes this a no-op.
    /// </summary>
    public override void PopulateConnectionProperties(string serverName, string databaseName, int authType, string username, SecureString password,
      IDictionary<string, ConnectionPropertyBase> properties)
    {
      if (properties == null)
        return;
      // The IAM user and access key are gathered while parsing the server string but are applied
      // only in the IAM branch below.
      string dbUser = string.Empty;
      string accessKeyID = string.Empty;
      string stringToParse = string.Empty;

      if (!string.IsNullOrEmpty(serverName) && properties.ContainsKey(DatabaseConnectionViewRes.ServerInstanceLabel) &&
          properties[DatabaseConnectionViewRes.ServerInstanceLabel] is TextBoxProperty)
      {
        // Example: "_serverString=h;Timeout=30;Ssl=on" sets the server box to "h" and leaves
        // stringToParse as "Timeout=30,Ssl=on". The separator changes from semicolon to comma for
        // the optional-property parser.
        var connVals = serverName.Split(';');
        foreach (string connVal in connVals)
        {
          var equalPos = connVal.IndexOf('=');
          // Skips entries with no '=' and entries starting with '=', because their name would be
          // empty. The second test always holds once '=' is found.
          if (equalPos > 0 && equalPos <= connVal.Length - 1)
          {
            var connValName = connVal.Substring(0, equalPos);
            var connValVal = string.Empty;
            // A trailing '=' gives an empty value instead of an out-of-range Substring.
            if (equalPos < connVal.Length - 1)
              connValVal = connVal.Substring(equalPos + 1, connVal.Length - (equalPos + 1));
            if (string.Equals(connValName, _serverString, System.StringComparison.OrdinalIgnoreCase))
              ((TextBoxProperty)properties[DatabaseConnectionViewRes.ServerInstanceLabel]).TextBoxVal = connValVal;
            else if (string.Equals(connValName, _dbUserString, System.StringComparison.OrdinalIgnoreCase))
              dbUser = connValVal;
            else if (string.Equals(connValName, _accessKeyIdString, System.StringComparison.OrdinalIgnoreCase))
              accessKeyID = connValVal;
            else if (!string.Equals(connValName, _databaseString, System.StringComparison.OrdinalIgnoreCase)
                     && !string.Equals(connValName, _iamString, System.StringComparison.OrdinalIgnoreCase))
            {
              // server and database properties are saved explicitly and DbUser/AccessKeyID are populated separately when IAM auth is used. Everything else should be parsed together.
              if (string.IsNullOrEmpty(stringToParse))
                stringToParse = connValName + "=" + connValVal;
              else
                stringToParse = stringToParse + "," + connValName + "=" + connValVal;
            }
          }
        }
        //If we wrote Option=Port=5439, don't save it to UI property
        if (stringToParse.Contains(_rsDefaultPortParamWithValue, System.StringComparison.InvariantCultureIgnoreCase))
        {
          // Removing the default-port entry can leave a trailing comma when it was last, so
          // TrimEnd drops it.
          stringToParse = stringToParse.Replace(_rsDefaultPortParamWithValue, "", System.StringComparison.InvariantCultureIgnoreCase);
          stringToParse = stringToParse.TrimEnd(',');
        }
      }


      // ReplaceRecords overwrites any optional records already present. It is skipped when nothing
      // was collected, so existing records survive an empty parse.
      if (!string.IsNullOrEmpty(stringToParse) && properties.ContainsKey("Optional") && properties["Optional"] is OptionalProperty)
        ((OptionalProperty)properties["Optional"]).ReplaceRecords(stringToParse);

      if (!string.IsNullOrEmpty(databaseName) && properties.ContainsKey(DatabaseConnectionViewRes.Database) &&
          properties[DatabaseConnectionViewRes.Database] is DerivedProperty)
        ((DerivedProperty)properties[DatabaseConnectionViewRes.Database]).DerivedVal = databaseName;

      // Only codes 1 and 8 are handled. Any other non-negative code leaves the authentication
      // field unchanged.
      if (authType >= 0 &&
          properties.ContainsKey("Authentication") &&
          properties["Authentication"] is AuthenticationProperty)
        switch (authType)
        {
          case 1: // RedshiftAuthenticationType.DBMS
            ((AuthenticationProperty)properties["Authentication"]).AuthType =
              DatabaseConnectionViewRes.RedshiftStandardAuthentication;
            // Example: an empty username sets SaveCredentials to false, but a non-empty password
            // below sets it back to true.
            if (!string.IsNullOrEmpty(username))
            {
              ((AuthenticationProperty)properties["Authentication"]).DBMSUsername = username;
              ((AuthenticationProperty)properties["Authentication"]).SaveCredentials = true;
            }
            else
            {
              //DBMS auth but no username/password is not allowed -> we get asked for them each time
              ((AuthenticationProperty)properties["Authentication"]).SaveCredentials = false;
            }
            if (password != null && password.Length > 0)
            {
              ((AuthenticationProperty)properties["Authentication"]).DBMSPassword = password;
              ((AuthenticationProperty)properties["Authentication"]).SaveCredentials = true;
            }
            break;
          // The IAM secret access key arrives through the password parameter. DbUser and
          // AccessKeyID stay unchanged unless the server string supplied them.
          case 8: // RedshiftAuthenticationType.AWSIAM
            ((AuthenticationProperty)properties["Authentication"]).AuthType =
              DatabaseConnectionViewRes.IAM;
            if (!string.IsNullOrEmpty(dbUser))
            {
              ((AuthenticationProperty)properties["Authentication"]).DbUser = dbUser;
            }
            if (!string.IsNullOrEmpty(accessKeyID))
            {
              ((AuthenticationProperty)properties["Authentication"]).AccessKeyID = accessKeyID;
            }

            if (password != null && password.Length > 0)
            {
              ((AuthenticationProperty)properties["Authentication"]).SecretAccessKey = password;
            }
            break;
        }
    }

    /// <summary>
    /// derivedResource is ignored. The database list is offered only once both the server field and
    /// the authentication field report a value.
    /// </summary>
    public override bool IsDerivedEnabled(string derivedResource,
       IDictionary<string, ConnectionPropertyBase> properties)
    {
      if (properties == null)
        return false;

      if (!properties.ContainsKey(DatabaseConnectionViewRes.ServerInstanceLabel) ||
          !properties[DatabaseConnectionViewRes.ServerInstanceLabel].HasValue)
        return false;

      if (!properties.ContainsKey("Authentication") ||
          !properties["Authentication"].HasValue)
        return false;

      return true;
    }

    /// <summary>
    /// The server string passed on already carries the database, IAM parameters, optional
    /// parameters and port that GetServerName adds. The authentication text is converted to its
    /// numeric code before the lookup.
    /// </summary>
    public override async System.Threading.Tasks.Task<ObservableCollection<string>> LoadDerived(string derivedResource,
        IDictionary<string, ConnectionPropertyBase> properties)
    {
      var serverName = GetServerName(properties);
      var username = GetUsername(properties);
      var password = GetPassword(properties);
      var authenticationType = DatabaseConnectionUtil.GetAuthenticationType(GetAuthenticationType(properties));
      return await GetDatabaseListAsync("Redshift", serverName, username, password, authenticationType);
    }

    /// <summary>
    /// Returns the DBMS username for standard authentication and the database user for IAM. Any
    /// other or missing authentication gives an empty string.
    /// </summary>
    public override string GetUsername(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null ||
          !connectionProperties.ContainsKey("Authentication") ||
          !(connectionProperties["Authentication"] is AuthenticationProperty))
        return string.Empty;
      if (((AuthenticationProperty)connectionProperties["Authentication"]).IsDBMSAuthentication)
        return ((AuthenticationProperty)connectionProperties["Authentication"]).DBMSUsername;
      if (((AuthenticationProperty)connectionProperties["Authentication"]).IsAWSIAM)
        return ((AuthenticationProperty)connectionProperties["Authentication"]).DbUser;
      return string.Empty;
    }

    /// <summary>
    /// Anything other than standard authentication, including an unrecognised mode, returns the IAM
    /// secret access key. A missing authentication field gives a new empty SecureString.
    /// </summary>
    public override SecureString GetPassword(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null ||
          !connectionProperties.ContainsKey("Authentication") ||
          !(connectionProperties["Authentication"] is AuthenticationProperty))
        return new SecureString();

      if (((AuthenticationProperty)connectionProperties["Authentication"]).IsDBMSAuthentication)
        return ((AuthenticationProperty)connectionProperties["Authentication"]).DBMSPassword;
      return ((AuthenticationProperty)connectionProperties["Authentication"]).SecretAccessKey;
    }

    public override bool SupportsGeodatabase()
    {
      return false;
    }

    /// <summary>
    /// Lets the optional-parameters field accept parameters beyond its preset port and logging
    /// entries.
    /// </summary>
    public override bool AllowsCustomProperties()
    {
      return true;
    }

    protected override string GetDatabaseName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null ||
          !connectionProperties.ContainsKey(DatabaseConnectionViewRes.Database) ||
          !(connectionProperties[DatabaseConnectionViewRes.Database] is DerivedProperty))
        return string.Empty;

      return ((DerivedProperty)connectionProperties[DatabaseConnectionViewRes.Database]).DerivedVal;
    }

    /// <summary>
    /// Looks for the entry keyed _databaseConnectionPropertiesString, splits its value on ';' and
    /// returns the first _databaseString value. Example:
    /// "_databaseConnectionPropertiesString=_serverString=h;_databaseString=dev" gives "dev".
    /// </summary>
    protected override string GetDatabaseName(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return string.Empty;

      foreach (var keyVal in connectionProperties)
      {
        if (string.IsNullOrEmpty(keyVal))
          continue;
        var equalPos = keyVal.IndexOf('=');
        // Only the first '=' splits key from value, so a value may itself contain '='. Entries
        // with an empty value are skipped.
        if (equalPos == -1 || equalPos == keyVal.Length - 1)
          continue;
        var key = keyVal.Substring(0, equalPos);
        var value = keyVal.Substring(equalPos + 1, keyVal.Length - (equalPos + 1));
        if (string.Equals(key, _databaseConnectionPropertiesString, System.StringComparison.OrdinalIgnoreCase))
        {
          var connVals = value.Split(';');
          foreach (string connVal in connVals)
          {
            var connValPos = connVal.IndexOf('=');
            // Inner pairs that lack '=' or have an empty value are ignored, which is why a blank
            // database value is treated as absent.
            if (connValPos < 0 || connValPos >= connVal.Length - 1)
              continue;
            var connValName = connVal.Substring(0, connValPos);
            var connValVal = connVal.Substring(connValPos + 1, connVal.Length - (connValPos + 1));
            if (string.Equals(connValName, _databaseString, System.StringComparison.OrdinalIgnoreCase))
              return connValVal;
          }
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// Output order is server and port, then database, IAM parameters and optional parameters.
    /// Example: instance "h", database "dev", standard authentication and no options give
    /// "_serverString=h;Port=5439;_databaseString=dev".
    /// </summary>
    protected override string GetServerName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey(DatabaseConnectionViewRes.ServerInstanceLabel)
        || !(connectionProperties[DatabaseConnectionViewRes.ServerInstanceLabel] is TextBoxProperty))
        return string.Empty;

      var instanceVal = ((TextBoxProperty) connectionProperties[DatabaseConnectionViewRes.ServerInstanceLabel]).TextBoxVal;
      var dbName = GetDatabaseName(connectionProperties);
      //if no db name we leave it out
      var database = string.IsNullOrEmpty(dbName) ? string.Empty : ";Database=" + dbName;

      var iamProps = string.Empty;

      // The IAM branch casts the authentication property without a type check. It relies on
      // GetAuthenticationType returning empty text when that property is missing or has another
      // type.
      if (DatabaseConnectionUtil.GetAuthenticationType(GetAuthenticationType(connectionProperties)) ==
          (int) RedshiftAuthenticationType.AWSIAM)
      {
        var dbUser = ((AuthenticationProperty) connectionProperties["Authentication"]).DbUser;
        var accessKeyId =
          ((AuthenticationProperty) connectionProperties["Authentication"]).AccessKeyID;
        iamProps = $";{_dbUserString}={dbUser};{_accessKeyIdString}={accessKeyId}";
      }
      //everything else -> semicolon separated
      var optionString = string.Empty;
      // Optional records with empty values are dropped, so a cleared field does not produce
      // "name=" in the string.
      if (connectionProperties.ContainsKey("Optional") && connectionProperties["Optional"] is OptionalProperty)
        foreach (OptionalProperty.Record item in ((OptionalProperty) connectionProperties["Optional"]).Records)
          if (!string.IsNullOrEmpty(item.Value))
            optionString = optionString + ";" + item.Parameter + "=" + item.Value;

      //w/o specific port parameter, RS connection fails at connection time. Additionally, if broken up differently (e.g. use of .accessKey explicitly), then the server name cannot be interpreted
      if (!instanceVal.Contains(_portString, System.StringComparison.InvariantCultureIgnoreCase) && !optionString.Contains(_portString, System.StringComparison.InvariantCultureIgnoreCase))
      {
        // The port goes onto the instance text before the database is appended, so it follows the
        // server value directly.
        instanceVal += ";Port=5439";
      }
      return $"{_serverString}={instanceVal}{database}{iamProps}{optionString}";
    }

    /// <summary>
    /// Keeps the text before the first ';', then before the first '.', then drops everything up to
    /// and including "Server=". Example: "Server=c1.example.com;Port=5439" gives "c1".
    /// </summary>
    public override string GetServerNameShort(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      var serverName = GetServerName(connectionProperties).Split(';')[0].Split('.')[0];
      var searchString = "Server=";
      var firstPart = serverName.IndexOf(searchString, System.StringComparison.InvariantCultureIgnoreCase) + searchString.Length;
      return serverName.Substring(firstPart);
    }

    /// <summary>
    /// Returns the whole value of the _databaseConnectionPropertiesString entry unparsed. The first
    /// matching entry wins.
    /// </summary>
    protected override string GetServerName(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return string.Empty;

      foreach (var keyVal in connectionProperties)
      {
        if (string.IsNullOrEmpty(keyVal))
          continue;
        var equalPos = keyVal.IndexOf('=');
        if (equalPos == -1 || equalPos == keyVal.Length - 1)
          continue;
        var key = keyVal.Substring(0, equalPos);
        var value = keyVal.Substring(equalPos + 1, keyVal.Length - (equalPos + 1));

        if (string.Equals(key, _databaseConnectionPropertiesString, System.StringComparison.OrdinalIgnoreCase))
          return value;
      }
      return string.Empty;
    }

    /// <summary>
    /// Returns the first non-empty _userString value, or an empty string when none is found.
    /// </summary>
    protected override string GetUsername(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return string.Empty;

      foreach (var keyVal in connectionProperties)
      {
        if (string.IsNullOrEmpty(keyVal))
          continue;
        var equalPos = keyVal.IndexOf('=');
        if (equalPos == -1 || equalPos == keyVal.Length - 1)
          continue;
        var key = keyVal.Substring(0, equalPos);
        var value = keyVal.Substring(equalPos + 1, keyVal.Length - (equalPos + 1));

        if (string.Equals(key, _userString, System.StringComparison.OrdinalIgnoreCase))
          return value;
      }
      return string.Empty;
    }

    /// <summary>
    /// The stored value is decoded through the shared static ServerConnectionService and copied
    /// character by character into a new SecureString. A missing or empty entry gives an empty
    /// SecureString.
    /// </summary>
    protected override SecureString GetPassword(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return new SecureString();

      foreach (var keyVal in connectionProperties)
      {
        if (string.IsNullOrEmpty(keyVal))
          continue;
        var equalPos = keyVal.IndexOf('=');
        if (equalPos == -1 || equalPos == keyVal.Length - 1)
          continue;
        var key = keyVal.Substring(0, equalPos);
        var value = keyVal.Substring(equalPos + 1, keyVal.Length - (equalPos + 1));

        if (string.Equals(key, _passwordString, System.StringComparison.OrdinalIgnoreCase))
        {
          var passwordString = ServerConnectionService.PasswordDecodeDecrypt(value);
          var password = new SecureString();
          foreach (var ch in passwordString)
            password.AppendChar(ch);
          return password;
        }
      }
      return new SecureString();
    }

    /// <summary>
    /// Returns the selected authentication text shown in the dialog, or an empty string when the
    /// field is missing or has another type.
    /// </summary>
    protected override string GetAuthenticationType(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null ||
          !connectionProperties.ContainsKey("Authentication") ||
          !(connectionProperties["Authentication"] is AuthenticationProperty))
        return string.Empty;
      return ((AuthenticationProperty)connectionProperties["Authentication"]).AuthType;
    }

    /// <summary>
    /// Defaults to standard authentication when the input is null, has no _authModeString entry, or
    /// has any mode other than _awsiamString. Only the first _authModeString entry is checked.
    /// </summary>
    protected override string GetAuthenticationType(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return DatabaseConnectionViewRes.RedshiftStandardAuthentication;

      foreach (var keyVal in connectionProperties)
      {
        if (string.IsNullOrEmpty(keyVal))
          continue;
        var equalPos = keyVal.IndexOf('=');
        if (equalPos == -1 || equalPos == keyVal.Length - 1)
          continue;
        var key = keyVal.Substring(0, equalPos);
        var value = keyVal.Substring(equalPos + 1, keyVal.Length - (equalPos + 1));

        if (string.Equals(key, _authModeString, System.StringComparison.OrdinalIgnoreCase))
          return string.Equals(value, _awsiamString, System.StringComparison.OrdinalIgnoreCase) ? DatabaseConnectionViewRes.IAM : DatabaseConnectionViewRes.RedshiftStandardAuthentication;
      }
      return DatabaseConnectionViewRes.RedshiftStandardAuthentication;
    }

    /// <summary>
    /// IAM connections always report saved credentials. Standard authentication follows its
    /// SaveCredentials flag, and a missing authentication field gives false.
    /// </summary>
    protected override bool GetSaveCredentials(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null ||
          !connectionProperties.ContainsKey("Authentication") ||
          !(connectionProperties["Authentication"] is AuthenticationProperty))
        return false;
      return !((AuthenticationProperty)connectionProperties["Authentication"]).IsDBMSAuthentication ||
             ((AuthenticationProperty)connectionProperties["Authentication"]).SaveCredentials;
    }

    /// <summary>
    /// Same platform literal that LoadDerived passes to the database-list request.
    /// </summary>
    protected override string GetDBPlatform()
    {
      return "Redshift";
    }

    #endregion
  }
}
