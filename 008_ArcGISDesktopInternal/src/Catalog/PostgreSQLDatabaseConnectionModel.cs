/*
 * Adapts the generic database connection dialog model to PostgreSQL. GetConnectionProperties
 * declares the editors (instance text box, authentication choice, derived database list,
 * connection file name and an optional-parameter grid seeded with the port entry).
 * PopulateConnectionProperties splits an instance string such as "host,5432;key=value" into those
 * editors, and GetServerName(dictionary) joins them back into the same form. The String[]
 * overloads read "key=value" entries, matching the key without regard to case and returning the
 * first entry with a value. LoadDerived feeds the rebuilt instance, credentials and authentication
 * type into an asynchronous database-name lookup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// This class provides all the behavior necessary to drive the ModelDialog.xaml interface with
  /// a PostgreSQL database connection model. A PostgreSQL database connection involves the
  /// following properties:
  ///
  /// Server -- Text box
  /// Database -- Derived
  /// Authentication -- Authentication
  /// Optional -- Optional Properties
  /// 
  /// Connection File Name -- Connection File Name
  ///
  /// </summary>
  internal class PostgreSQLDatabaseConnectionModel : DatabaseConnectionModel
  {
    /// <summary>
    /// A Constructor that does very little.
    /// </summary>
    /// <param name="serverConnectionService">
    /// The concrete service that allows for the use of a supplied server connection service
    /// in the absence of a delegated ServerConnectionService.ServerConnectionService instance.
    /// Normally, this will be null at runtime. Setting it is useful for design purposes.
    /// </param>
    /// <param name="databaseConnectionService">
    /// The concrete service that allows for the use of a supplied database connection service
    /// in the absence of a delegated DatabaseConnectionModel.DatabaseConnectionService instance.
    /// Normally, this will be null at runtime. Setting it is useful for design purposes.
    /// </param>
    public PostgreSQLDatabaseConnectionModel(IServerConnectionService serverConnectionService = null,
                                             IDatabaseConnectionService databaseConnectionService = null)
    {
      // Each service is replaced only when one is supplied, so passing null keeps whatever the
      // base class already provides.
      if (serverConnectionService != null)
      {
        ServerConnectionService = serverConnectionService;
      }
      if (databaseConnectionService != null)
      {
        DatabaseConnectionService = databaseConnectionService;
      }
    }

    public override ConnectionPropertyInfoBase[] GetConnectionProperties()
    {
      // The other methods look these editors up by DatabaseConnectionViewRes.DBMSInstance and
      // DatabaseConnectionViewRes.Database and by the literal keys "Authentication" and
      // "Optional". Database authentication is preselected, and the optional grid starts with a
      // single _portString record.
      return new ConnectionPropertyInfoBase[]
        {
          new
            TextBoxPropertyInfo(DatabaseConnectionViewRes.DBMSInstance, string.Empty, true),
          new
            AuthenticationPropertyInfo(
                                       new ObservableCollection<string>
                                         {
                                           DatabaseConnectionViewRes.DBAuthentication,
                                           DatabaseConnectionViewRes.OSAuthentication
                                         },
                                       DatabaseConnectionViewRes.DBAuthentication),
          new
            DerivedPropertyInfo(DatabaseConnectionViewRes.Database,
                                DatabaseConnectionViewRes.AddDatabaseListErrorDBMS,
                                string.Empty, string.Empty, null), new
                                                                     ConnFileNamePropertyInfo(DatabaseConnectionViewRes
                                                                                                .ConnectionFileNameLabel,
                                                                                              string.Empty),
          new
            OptionalPropertyInfo(new ObservableCollection<string> { _portString })
        };
    }

    /// <summary>
    /// Populates the connection properties accordingly
    /// </summary>
    /// <param name="serverName">Name of the server</param>
    /// <param name="databaseName">Name of the database</param>
    /// <param name="authType">1 for database authentication, 2 for operating system authentication</param>
    /// <param name="username">Username to login with</param>
    /// <param name="password">Password to login with</param>
    /// <param name="properties">Connection Properties to populate</param>
    public override void PopulateConnectionProperties(string serverName, string databaseName,
                                                      int authType, string username, SecureString password,
                                                      IDictionary<string, ConnectionPropertyBase> properties)
    {
      // With no dictionary there is nothing to fill, so every argument is ignored.
      if (properties == null)
        return;

      // An empty server name leaves the instance and optional editors untouched, but the database
      // and authentication steps below still run.
      if (!String.IsNullOrEmpty(serverName))
      {
        // This index marks where the port begins. A comma anywhere after the first character is
        // taken first; for "host,5432;sslmode=require" it is 4.
        int firstSemiColonIndex = serverName.IndexOf(',');
        if (firstSemiColonIndex <= 0)
        {
          // Without a usable comma a semicolon may introduce the port, but only if a digit follows
          // it. "host;5432" keeps index 4, while "host;sslmode=require" drops to -1, so its
          // semicolon is treated as the start of the extra parameters.
          firstSemiColonIndex = serverName.IndexOf(';');
          if ((firstSemiColonIndex + 1 < serverName.Length) &&
              !Char.IsNumber(serverName[firstSemiColonIndex + 1]))
            firstSemiColonIndex = -1;
        }

        int secondSemiColonIndex;
        // The extra parameters start at the first semicolon after the port, or at the first
        // semicolon of the string when there is no port. In "host,5432;sslmode=require" this is
        // index 9.
        if (firstSemiColonIndex > 0)
          secondSemiColonIndex = serverName.IndexOf(';', firstSemiColonIndex + 1);
        else
          secondSemiColonIndex = serverName.IndexOf(';');

        string actualServerName = secondSemiColonIndex == -1
                                    ? serverName
                                    : serverName.Substring(0, secondSemiColonIndex);

        // Everything after that semicolon becomes the extra parameters, for example
        // "sslmode=require;x=y".
        string optionalParameters = secondSemiColonIndex != -1
                                      ? serverName.Substring(secondSemiColonIndex + 1,
                                                             serverName.Length - (secondSemiColonIndex + 1))
                                      : string.Empty;

        // The separators are switched to commas, so "sslmode=require;x=y" becomes
        // "sslmode=require,x=y" before it is handed to ReplaceRecords.
        optionalParameters = optionalParameters.Replace(';', ',');

        // The port is cut out from between its separator and the parameter semicolon, or runs to
        // the end of the string. For "host,5432;sslmode=require" the server is "host", the port is
        // "5432" and the parameters become _portString + "=5432,sslmode=require".
        if (firstSemiColonIndex > 0)
        {
          //peel off the port
          actualServerName = serverName.Substring(0, firstSemiColonIndex);
          string portValue = (secondSemiColonIndex != -1)
                               ? serverName.Substring(firstSemiColonIndex + 1,
                                                      secondSemiColonIndex - (firstSemiColonIndex + 1))
                               : serverName.Substring(firstSemiColonIndex + 1,
                                                      serverName.Length - (firstSemiColonIndex + 1));

          // When there are no other parameters, the literal "Port=" is used instead of
          // _portString.
          optionalParameters = String.IsNullOrEmpty(optionalParameters)
                                 ? "Port=" + portValue
                                 : String.Concat(_portString, "=", portValue, ",", optionalParameters);
        }

        // Each editor is written only if its key exists and holds the expected property type; a
        // missing or mismatched entry is silently skipped.
        if (properties.ContainsKey(DatabaseConnectionViewRes.DBMSInstance) && properties[DatabaseConnectionViewRes.DBMSInstance] is TextBoxProperty)
          (properties[DatabaseConnectionViewRes.DBMSInstance] as TextBoxProperty).TextBoxVal = actualServerName;

        // Existing optional records are replaced only when there is something to put in their
        // place, so a bare host name keeps the current grid.
        if (!String.IsNullOrEmpty(optionalParameters) && properties.ContainsKey("Optional") &&
            properties["Optional"] is OptionalProperty)
          (properties["Optional"] as OptionalProperty).ReplaceRecords(optionalParameters);
      }

      if (!String.IsNullOrEmpty(databaseName) && properties.ContainsKey(DatabaseConnectionViewRes.Database) && properties[DatabaseConnectionViewRes.Database] is DerivedProperty)
        (properties[DatabaseConnectionViewRes.Database] as DerivedProperty).DerivedVal = databaseName;

      // Only 1 (database) and 2 (operating system) change the editor. Negative values skip this
      // block, and 0 or any other value falls through to the default case unchanged.
      if (authType >= 0 && properties.ContainsKey("Authentication") &&
          properties["Authentication"] is AuthenticationProperty)
      {
        switch (authType)
        {
          case 1:
            (properties["Authentication"] as AuthenticationProperty).AuthType =
              DatabaseConnectionViewRes.DBAuthentication;

            // SaveCredentials ends up true if either a username or a non-empty password was given.
            // It is false only when both are missing, because the password check below can set it
            // back to true after this branch clears it.
            if (!String.IsNullOrEmpty(username))
            {
              (properties["Authentication"] as AuthenticationProperty).DBMSUsername = username;
              (properties["Authentication"] as AuthenticationProperty).SaveCredentials = true;
            }
            else
              (properties["Authentication"] as AuthenticationProperty).SaveCredentials = false;

            if (password != null && password.Length > 0)
            {
              (properties["Authentication"] as AuthenticationProperty).DBMSPassword = password;
              (properties["Authentication"] as AuthenticationProperty).SaveCredentials = true;
            }
            break;
          // Operating system authentication leaves any stored username and password as they were.
          case 2:
            (properties["Authentication"] as AuthenticationProperty).AuthType =
              DatabaseConnectionViewRes.OSAuthentication;
            break;
          default:
            break;
        }
      }
    }

    /// <summary>
    /// Do we have enough information to attempt to derive the derived property?
    /// </summary>
    public override bool IsDerivedEnabled(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
    {
      // The derivedResource argument is not consulted; the database list is enabled as soon as
      // both an instance and an authentication choice report HasValue.
      if (properties == null)
        return false;

      if (!properties.ContainsKey(DatabaseConnectionViewRes.DBMSInstance) ||
          !properties[DatabaseConnectionViewRes.DBMSInstance].HasValue)
        return false;

      if (!properties.ContainsKey("Authentication") || !properties["Authentication"].HasValue)
        return false;

      return true;
    }

    /// <summary>
    /// Gets a list of database names for the connection view, using the server, credentials
    /// and authentication type held in the connection properties.
    /// The list is retrieved asynchronously so the UI won't freeze.
    /// </summary>
    /// <returns>the database names</returns>
    public override async Task<ObservableCollection<string>> LoadDerived(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
    {
      // The instance string here has already been rebuilt with port and optional parameters, so
      // the lookup sees the same connection string a user would type.
      string portInstance = GetServerName(properties);
      // Under operating system authentication these two calls return an empty username and an
      // empty SecureString, not the values held in the editor.
      string userName = GetUsername(properties);
      SecureString password = GetPassword(properties);
      // The editor's display string is converted to the numeric code expected by
      // GetDatabaseListAsync.
      int authType = DatabaseConnectionUtil.GetAuthenticationType(GetAuthenticationType(properties));
      ObservableCollection<string> databaseList =
        await
        GetDatabaseListAsync("PostgreSQL", portInstance, userName, password, authType);
      return databaseList;
    }

    /// <summary>
    /// Get user name from dictionary
    /// </summary>
    /// <param name="connectionProperties">dictionary</param>
    /// <returns>user name</returns>
    public override String GetUsername(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      //if we don't have Authentication type providing a username and password -- return an empty string
      if (connectionProperties == null ||
          !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty) ||
          !(connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
        return string.Empty;

      // This value is returned only when database authentication is selected; under any other
      // choice the method returns an empty string.
      return (connectionProperties["Authentication"] as AuthenticationProperty).DBMSUsername;
    }

    /// <summary>
    /// Get password from dictionary
    /// </summary>
    /// <param name="connectionProperties">dictionary</param>
    /// <returns>password</returns>
    public override SecureString GetPassword(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      //if we don't have Authentication type providing a username and password -- return an empty SecureString
      if (connectionProperties == null ||
          !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty) ||
          !(connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
        return new SecureString();

      // The property's own SecureString instance is returned, so changes made by the caller affect
      // the editor's value.
      return (connectionProperties["Authentication"] as AuthenticationProperty).DBMSPassword;
    }

    public override bool SupportsGeodatabase()
    {
      return true;
    }

    public override bool AllowsCustomProperties()
    {
      return false;
    }

    protected override String GetDatabaseName(
      IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey(DatabaseConnectionViewRes.Database) || !(connectionProperties[DatabaseConnectionViewRes.Database] is DerivedProperty))
        return string.Empty;
      return
        (connectionProperties[DatabaseConnectionViewRes.Database] as DerivedProperty)
          .DerivedVal;
    }

    /// <summary>
    /// Returns the value of the first non-empty "_databaseString=value" entry, matched without
    /// regard to case. Entries with no "=" or an empty value are skipped, and only the first "="
    /// splits the entry, so the value may itself contain "=".
    /// </summary>
    protected override String GetDatabaseName(String[] connectionProperties)
    {
      if (connectionProperties == null)
        return string.Empty;

      foreach (string param in connectionProperties)
      {
        if (string.IsNullOrEmpty(param))
          continue;
        int idx = param.IndexOf('=');
        if (idx == -1 || idx == param.Length - 1)
          continue;
        string key = param.Substring(0, idx);
        string value = param.Substring(idx + 1, param.Length - (idx + 1));
        if (String.Equals(key, _databaseString, StringComparison.OrdinalIgnoreCase))
          return value;
      }
      return string.Empty;
    }

    protected override String GetServerName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      // Rebuilds the instance string that PopulateConnectionProperties splits apart, starting from
      // the text box value.
      if (connectionProperties == null || !connectionProperties.ContainsKey(DatabaseConnectionViewRes.DBMSInstance) || !(connectionProperties[DatabaseConnectionViewRes.DBMSInstance] is TextBoxProperty))
        return string.Empty;
      string dbmsInstance =
        (connectionProperties[DatabaseConnectionViewRes.DBMSInstance] as TextBoxProperty).TextBoxVal;

      if (connectionProperties.ContainsKey("Optional") && connectionProperties["Optional"] is OptionalProperty)
      {
        var optionalProps = (connectionProperties["Optional"] as OptionalProperty).Records;

        foreach (var param in optionalProps)
        {
          // Records with an empty value are left out entirely, so the port record seeded by
          // GetConnectionProperties adds nothing until it is filled in.
          if (!String.IsNullOrEmpty(param.Value))
          {
            if (String.Equals(param.Parameter, _portString, StringComparison.OrdinalIgnoreCase))
            {
              // The port is always placed right after the host, whatever its position in the
              // record list. With records sslmode=require then Port=5432, "host" first becomes
              // "host;sslmode=require" and then "host,5432;sslmode=require".
              int semicolonIdx = dbmsInstance.IndexOf(';');
              if (semicolonIdx == -1)
              {
                dbmsInstance += ",";
                dbmsInstance += param.Value;
              }
              else
              {
                string firstPart = dbmsInstance.Substring(0, semicolonIdx);
                string secondPart = dbmsInstance.Substring(semicolonIdx,
                                                           dbmsInstance.Length - (semicolonIdx));

                dbmsInstance = firstPart + ","  + param.Value + secondPart;
              }
            }
            else
              dbmsInstance = dbmsInstance + ";" + param.Parameter + "=" + param.Value;
          }
        }
      }

      return dbmsInstance;
    }

    protected override String GetServerName(String[] connectionProperties)
    {
      if (connectionProperties == null)
        return string.Empty;

      foreach (string param in connectionProperties)
      {
        if (string.IsNullOrEmpty(param))
          continue;
        int idx = param.IndexOf('=');
        if (idx == -1 || idx == param.Length - 1)
          continue;
        string key = param.Substring(0, idx);
        string value = param.Substring(idx + 1, param.Length - (idx + 1));
        // The instance string comes from the entry keyed by _databaseConnectionPropertiesString,
        // using the same first-match, skip-empty rules as the other array readers.
        if (String.Equals(key, _databaseConnectionPropertiesString, StringComparison.OrdinalIgnoreCase))
          return value;
      }
      return string.Empty;
    }

    protected override String GetUsername(String[] connectionProperties)
    {
      if (connectionProperties == null)
        return string.Empty;

      foreach (string param in connectionProperties)
      {
        if (string.IsNullOrEmpty(param))
          continue;
        int idx = param.IndexOf('=');
        if (idx == -1 || idx == param.Length - 1)
          continue;
        string key = param.Substring(0, idx);
        string value = param.Substring(idx + 1, param.Length - (idx + 1));
        if (String.Equals(key, _userString, StringComparison.OrdinalIgnoreCase))
          return value;
      }
      return string.Empty;
    }

    /// <summary>
    /// A missing array or key yields an empty SecureString rather than null, the same as the
    /// dictionary overload.
    /// </summary>
    protected override SecureString GetPassword(String[] connectionProperties)
    {
      if (connectionProperties == null)
        return new SecureString();

      foreach (string param in connectionProperties)
      {
        if (string.IsNullOrEmpty(param))
          continue;
        int idx = param.IndexOf('=');
        if (idx == -1 || idx == param.Length - 1)
          continue;
        string key = param.Substring(0, idx);
        string value = param.Substring(idx + 1, param.Length - (idx + 1));
        if (String.Equals(key, _passwordString, StringComparison.OrdinalIgnoreCase))
        {
          //value is encrypted/encoded -- decrypt/decode it!
          value = ServerConnectionService.PasswordDecodeDecrypt(value);
          SecureString securePass = new SecureString();

          // The decoded text is copied one character at a time into the SecureString that is
          // handed back.
          foreach (char c in value)
            securePass.AppendChar(c);

          return securePass;
        }
      }

      return new SecureString();
    }

    protected override String GetAuthenticationType(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return string.Empty;
      return (connectionProperties["Authentication"] as AuthenticationProperty).AuthType;
    }

    /// <summary>
    /// Unlike the other array readers, this one does not skip an empty value, because an empty
    /// _authModeString value means operating system authentication.
    /// </summary>
    protected override String GetAuthenticationType(String[] connectionProperties)
    {
      if (connectionProperties == null)
        return string.Empty;

      foreach (string param in connectionProperties)
      {
        if (string.IsNullOrEmpty(param))
          continue;

        int idx = param.IndexOf('=');
        if (idx == -1) continue;

        string key = param.Substring(0, idx);
        if (idx == param.Length - 1)
        {
          //Operating system authentication is specified w/ empty string
          if (String.Equals(key, _authModeString, StringComparison.OrdinalIgnoreCase))
            return DatabaseConnectionViewRes.OSAuthentication;

          continue;
        }

        string value = param.Substring(idx + 1, param.Length - (idx + 1));

        // Only _dbmsString and _osaString are recognised, matched without regard to case. Any
        // other value for the key is ignored and the scan moves on to later entries, returning an
        // empty string if none match.
        if (String.Equals(key, _authModeString, StringComparison.OrdinalIgnoreCase))
        {
          if (String.Equals(value, _dbmsString, StringComparison.OrdinalIgnoreCase))
            return DatabaseConnectionViewRes.DBAuthentication;
          else if (String.Equals(value, _osaString, StringComparison.OrdinalIgnoreCase))
            return DatabaseConnectionViewRes.OSAuthentication;
        }
      }
      return string.Empty;
    }

    protected override Boolean GetSaveCredentials(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      //if we don't have Authentication type providing a username and password -- return false
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty) ||
          !(connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
        return false;

      return (connectionProperties["Authentication"] as AuthenticationProperty).SaveCredentials;
    }

    protected override String GetDBPlatform()
    {
      // This is the same platform name that LoadDerived passes to GetDatabaseListAsync.
      return "PostgreSQL";
    }
  }
}
