/*
 * Supplies the SAP HANA form and its conversions for a database connection.
 * GetConnectionProperties describes four fields: data source, a DBMS-only authentication choice,
 * connection file name and a list of optional parameters. PopulateConnectionProperties fills those
 * fields from a server string, an auth code and credentials. The getters read the same dictionary
 * back, keyed by DatabaseConnectionViewRes.DataSourceLabel, "Authentication" and "Optional", or
 * scan an array of "name=value" strings. The server string is split on the way in and rebuilt by
 * GetServerName. Username, password and save-credentials are reported only while DBMS
 * authentication is selected.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using ArcGIS.Desktop.Core;
using System.Security;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Core.CIM;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// HANA has no database names and no derived resources, but it supports geodatabases and custom
  /// properties.
  /// </summary>
  internal class HanaDatabaseConnectionModel : DatabaseConnectionModel
  {
    /// <summary>
    /// Each service is replaced only when a non-null one is passed; otherwise whatever the base
    /// class already holds stays in place.
    /// </summary>
    public HanaDatabaseConnectionModel(IServerConnectionService serverConnectionService = null, IDatabaseConnectionService databaseConnectionService = null)
    {
      if (serverConnectionService != null)
        ServerConnectionService = serverConnectionService;
      if (databaseConnectionService != null)
        DatabaseConnectionService = databaseConnectionService;
    }

    /// <summary>
    /// The keys used by the other methods must match these infos. The data source text box is
    /// looked up by its label, while the authentication and optional entries are looked up as
    /// "Authentication" and "Optional". Only DBMS authentication is listed, though
    /// PopulateConnectionProperties can still set OS authentication.
    /// </summary>
    public override ConnectionPropertyInfoBase[] GetConnectionProperties()
    {
      return new ConnectionPropertyInfoBase[]
      {
        new TextBoxPropertyInfo(DatabaseConnectionViewRes.DataSourceLabel, string.Empty, true),
        new AuthenticationPropertyInfo(new ObservableCollection<string>() {DatabaseConnectionViewRes.DBAuthentication}, DatabaseConnectionViewRes.DBAuthentication),
        new ConnFileNamePropertyInfo(DatabaseConnectionViewRes.ConnectionFileNameLabel, string.Empty),
        new OptionalPropertyInfo(new ObservableCollection<string>(){_spatialTypesString})        
      };
    }

    public override void PopulateConnectionProperties(string serverName, string databaseName, int authType, string username, SecureString password, IDictionary<string, ConnectionPropertyBase> properties)
    {
      if (properties == null)
        return;
      if (!string.IsNullOrEmpty(serverName))
      {
        // Example: "host1;ENCRYPT=TRUE;X=1" gives serverPart "host1" and paramPart
        // "ENCRYPT=TRUE,X=1". With no ';' the whole string becomes the data source and paramPart
        // stays empty.
        var index = serverName.IndexOf(';');
        var serverPart = index == -1 ? serverName : serverName.Substring(0, index);
        var paramPart = index == -1 ? string.Empty : serverName.Substring(index + 1, serverName.Length - (index + 1));
        // Remaining separators become commas for ReplaceRecords; GetServerName later joins the
        // records with ';' again.
        paramPart = paramPart.Replace(';', ',');

        if (properties.ContainsKey(DatabaseConnectionViewRes.DataSourceLabel) && properties[DatabaseConnectionViewRes.DataSourceLabel] is TextBoxProperty)
          (properties[DatabaseConnectionViewRes.DataSourceLabel] as TextBoxProperty).TextBoxVal = serverPart;

        // Existing optional records are kept when the server string carries no parameters.
        if (!string.IsNullOrEmpty(paramPart) && properties.ContainsKey("Optional") && properties["Optional"] is OptionalProperty)
          (properties["Optional"] as OptionalProperty).ReplaceRecords(paramPart);
      }

      // A negative authType leaves authentication untouched, and codes other than 1 and 2 also
      // change nothing.
      if (authType >= 0)
      {
        if (properties.ContainsKey("Authentication") && properties["Authentication"] is AuthenticationProperty)
        {
          switch (authType)
          {
            case 1:  //1 = DBMS
              (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.DBAuthentication;
              // A username turns saving on and an empty one turns it off. A non-empty password
              // then turns it on again, so an empty username with a password still ends with
              // SaveCredentials true.
              if (!string.IsNullOrEmpty(username))
              {
                (properties["Authentication"] as AuthenticationProperty).DBMSUsername = username;
                (properties["Authentication"] as AuthenticationProperty).SaveCredentials = true;
              }
              else
              {
                (properties["Authentication"] as AuthenticationProperty).SaveCredentials = false;
              }
              if (password != null && password.Length > 0)
              {
                (properties["Authentication"] as AuthenticationProperty).DBMSPassword = password;
                (properties["Authentication"] as AuthenticationProperty).SaveCredentials = true;
              }
              break;
            // OS authentication only sets the type; the stored username and password are not
            // touched.
            case 2: //2 = OS
              (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.OSAuthentication;
              break;
          }
        }
      }
    }


    #region IDatabaseConnectionModel functions
    /// <summary>
    /// Derived resources are never offered: this always reports false and LoadDerived returns an
    /// empty list.
    /// </summary>
    public override bool IsDerivedEnabled(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
    {
      return false;
    }

    public override Task<ObservableCollection<string>> LoadDerived(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
    {
      return System.Threading.Tasks.Task.FromResult(new ObservableCollection<string>());
    }

    /// <summary>
    /// Returns empty for a missing or mistyped entry and while OS authentication is chosen, so any
    /// stored DBMS username is not reported then.
    /// </summary>
    public override string GetUsername(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return string.Empty;
      if (!(connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
        return string.Empty;

      return (connectionProperties["Authentication"] as AuthenticationProperty).DBMSUsername;
    }

    /// <summary>
    /// Same checks as GetUsername. A new empty SecureString, not null, is returned when no DBMS
    /// password applies.
    /// </summary>
    public override SecureString GetPassword(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return new SecureString();
      if (!(connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
        return new SecureString();

      return (connectionProperties["Authentication"] as AuthenticationProperty).DBMSPassword;
    }

    public override bool SupportsGeodatabase()
    {
      return true;
    }

    public override bool AllowsCustomProperties()
    {
      return true;
    }
    #endregion


    protected override string GetDatabaseName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      //SAP HANA does not have database properties/names
      return string.Empty;
    }

    protected override string GetDatabaseName(string[] connectionProperties)
    {
      //SAP HANA does not have database properties/names
      return string.Empty;
    }

    /// <summary>
    /// Rebuilds the string that PopulateConnectionProperties split: the data source followed by
    /// ";Parameter=Value" for each optional record with a non-empty value. Example: data source
    /// "host1" with records ENCRYPT=TRUE and X="" gives "host1;ENCRYPT=TRUE".
    /// </summary>
    protected override string GetServerName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey(DatabaseConnectionViewRes.DataSourceLabel) || !(connectionProperties[DatabaseConnectionViewRes.DataSourceLabel] is TextBoxProperty))
        return string.Empty;

      var tempServerName = (connectionProperties[DatabaseConnectionViewRes.DataSourceLabel] as TextBoxProperty).TextBoxVal;

      if (connectionProperties.ContainsKey("Optional") && connectionProperties["Optional"] is OptionalProperty)
      {
        foreach (var curRecord in (connectionProperties["Optional"] as OptionalProperty).Records)
        {
          if(!string.IsNullOrEmpty(curRecord.Value))
            tempServerName += ";" + curRecord.Parameter + "=" + curRecord.Value;
        }
      }
      return tempServerName;
    }

    /// <summary>
    /// Returns the value of the first entry whose name equals _databaseConnectionPropertiesString,
    /// ignoring case, or empty if none matches.
    /// </summary>
    protected override string GetServerName(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return string.Empty;

      foreach (var curParameter in connectionProperties)
      {
        if (string.IsNullOrEmpty(curParameter))
          continue;
        int tempIndex = curParameter.IndexOf('=');

        // Skips entries that end in '='. An entry with no '=' gives an IndexOf result of -1, and is
        // skipped as well.
        if (tempIndex == -1 || tempIndex == curParameter.Length - 1)
          continue;

        var param = curParameter.Substring(0, tempIndex);
        var val = curParameter.Substring(tempIndex + 1, curParameter.Length - (tempIndex + 1));

        if (string.Equals(param, _databaseConnectionPropertiesString, StringComparison.OrdinalIgnoreCase))
        {
          return val;
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// Same scan as GetServerName(string[]) but matching _userString. Entries with no '=' or
    /// nothing after it are skipped.
    /// </summary>
    protected override string GetUsername(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return string.Empty;

      foreach (var curParameter in connectionProperties)
      {
        if (string.IsNullOrEmpty(curParameter))
          continue;
        int tempIndex = curParameter.IndexOf('=');

        if (tempIndex == -1 || tempIndex == curParameter.Length - 1)
          continue;

        var param = curParameter.Substring(0, tempIndex);
        var val = curParameter.Substring(tempIndex + 1, curParameter.Length - (tempIndex + 1));

        if (string.Equals(param, _userString, StringComparison.OrdinalIgnoreCase))
        {
          return val;
        }
      }
      return string.Empty;
    }

    protected override SecureString GetPassword(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return new SecureString();

      foreach (var curParameter in connectionProperties)
      {
        if (string.IsNullOrEmpty(curParameter))
          continue;
        int tempIndex = curParameter.IndexOf('=');

        if (tempIndex == -1 || tempIndex == curParameter.Length - 1)
          continue;

        var param = curParameter.Substring(0, tempIndex);
        var val = curParameter.Substring(tempIndex + 1, curParameter.Length - (tempIndex + 1));

        if (string.Equals(param, _passwordString, StringComparison.OrdinalIgnoreCase))
        {
          // The stored value is passed through PasswordDecodeDecrypt on the shared
          // ServerConnectionService. Its characters are then copied one at a time into a new
          // SecureString.
          var tempPassword = DatabaseConnectionModel.ServerConnectionService.PasswordDecodeDecrypt(val);
          var tempSecurePassword = new SecureString();
          foreach (var ch in tempPassword)
            tempSecurePassword.AppendChar(ch);
          return tempSecurePassword;
        }
      }
      return new SecureString();
    }

    protected override string GetAuthenticationType(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return string.Empty;

      return (connectionProperties["Authentication"] as AuthenticationProperty).AuthType;
    }

    /// <summary>
    /// Unlike the other scans, an entry ending in '=' is kept, and an empty value for
    /// _authModeString maps to OS authentication. Values matching _dbmsString or _osaString map to
    /// DBMS or OS authentication. Any other value keeps the scan going, and no match returns empty.
    /// </summary>
    protected override string GetAuthenticationType(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return string.Empty;

      foreach (var curParameter in connectionProperties)
      {
        if (string.IsNullOrEmpty(curParameter))
          continue;
        int tempIndex = curParameter.IndexOf('=');
        if (tempIndex == -1)
          continue;
        var param = curParameter.Substring(0, tempIndex);

        if (tempIndex == curParameter.Length - 1)
        {
          if (string.Equals(param, _authModeString, StringComparison.OrdinalIgnoreCase))
          {
            return DatabaseConnectionViewRes.OSAuthentication;
          }
        }
        else
        {
          var val = curParameter.Substring(tempIndex + 1, curParameter.Length - (tempIndex + 1));

          if (string.Equals(param, _authModeString, StringComparison.OrdinalIgnoreCase))
          {
            if (string.Equals(val, _dbmsString, StringComparison.OrdinalIgnoreCase))
            {
              return DatabaseConnectionViewRes.DBAuthentication;
            }
            if (string.Equals(val, _osaString, StringComparison.OrdinalIgnoreCase))
            {
              return DatabaseConnectionViewRes.OSAuthentication;
            }
          }
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// Saving is reported only for DBMS authentication; OS authentication always yields false.
    /// </summary>
    protected override bool GetSaveCredentials(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return false;
      if (!(connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
        return false;

      return (connectionProperties["Authentication"] as AuthenticationProperty).SaveCredentials;
    }

    protected override string GetDBPlatform()
    {
      return "SAP HANA";
    }
  }
}
