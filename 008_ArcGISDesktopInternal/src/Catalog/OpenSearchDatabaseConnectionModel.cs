/*
 * Supplies the OpenSearch form and its conversions for a connection. GetConnectionProperties
 * describes a host URL text box, a choice offering only basic authentication, and a connection
 * file name. PopulateConnectionProperties fills these from a host URL, an auth code and
 * credentials. The getters read the same dictionary back, keyed by
 * DatabaseConnectionViewRes.NoSQLDBHostURLLabel and "Authentication", or scan an array of
 * "name=value" strings with shared skipping rules. There is no database name, no server name from
 * the array, no derived resource, no geodatabase and no custom property, and credentials come back
 * only while basic authentication is selected.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Database connection model for OpenSearch.
  /// </summary>
  internal class OpenSearchDatabaseConnectionModel : DatabaseConnectionModel
  {
    /// <summary>
    /// Starts as an empty string and can be changed only from inside this class.
    /// </summary>
    public string DatabasePlatform { get; private set; } = string.Empty;
    /// <summary>
    /// Each service is replaced only when a non-null one is passed; otherwise the values already
    /// held by the base class remain.
    /// </summary>
    public OpenSearchDatabaseConnectionModel(IServerConnectionService serverConnectionService = null, IDatabaseConnectionService databaseConnectionService = null)
    {
      if (serverConnectionService != null)
        ServerConnectionService = serverConnectionService;
      if (databaseConnectionService != null)
        DatabaseConnectionService = databaseConnectionService;
    }

    /// <summary>
    /// Only basic authentication is listed. The host URL box is looked up by its label and
    /// authentication as "Authentication", and the getters below rely on both keys.
    /// </summary>
    public override ConnectionPropertyInfoBase[] GetConnectionProperties()
    {
      return new ConnectionPropertyInfoBase[]
      {
        new TextBoxPropertyInfo(DatabaseConnectionViewRes.NoSQLDBHostURLLabel, string.Empty, true),
        new AuthenticationPropertyInfo(new ObservableCollection<string>() {DatabaseConnectionViewRes.NoSQLDatabaseBasicAuthentication}, DatabaseConnectionViewRes.NoSQLDatabaseBasicAuthentication),
        new ConnFileNamePropertyInfo(DatabaseConnectionViewRes.ConnectionFileNameLabel, string.Empty)
      };
    }

    public override void PopulateConnectionProperties(string hostURL, string databaseName, int authType, string username, SecureString password, IDictionary<string, ConnectionPropertyBase> properties)
    {
      if (properties == null)
        return;

      // An empty hostURL leaves the current text box value as it is.
      if (!string.IsNullOrEmpty(hostURL))
      {
        if (properties.ContainsKey(DatabaseConnectionViewRes.NoSQLDBHostURLLabel) && properties[DatabaseConnectionViewRes.NoSQLDBHostURLLabel] is TextBoxProperty)
          (properties[DatabaseConnectionViewRes.NoSQLDBHostURLLabel] as TextBoxProperty).TextBoxVal = hostURL;
      }


      // Only code 10 has an effect. Negative codes and any other non-negative code leave the
      // authentication entry unchanged.
      if (authType >= 0 && properties.ContainsKey("Authentication") && properties["Authentication"] is AuthenticationProperty)
      {
        if (authType == 10) //10 = OpenSearch Basic
        {
          (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.NoSQLDatabaseBasicAuthentication;
          // Saving of basic credentials is set to true whether or not a username is given.
          if (!string.IsNullOrEmpty(username))
          {
            (properties["Authentication"] as AuthenticationProperty).NoSQLDBUsername = username;
            (properties["Authentication"] as AuthenticationProperty).SaveNoSQLDBBasicCredentials = true;
          }
          else
            (properties["Authentication"] as AuthenticationProperty).SaveNoSQLDBBasicCredentials = true;

          // A null or empty password leaves any stored password in place.
          if (password != null && password.Length > 0)
          {
            (properties["Authentication"] as AuthenticationProperty).NoSQLDBPassword = password;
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
    /// Returns empty unless basic authentication is selected.
    /// </summary>
    public override string GetUsername(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return string.Empty;
      if (!(connectionProperties["Authentication"] as AuthenticationProperty).IsNoSQLDBBasicAuthentication)
        return string.Empty;

      return (connectionProperties["Authentication"] as AuthenticationProperty).NoSQLDBUsername;
    }

    /// <summary>
    /// Returns a new empty SecureString, not null, when the entry is missing, mistyped or not set
    /// to basic authentication.
    /// </summary>
    public override SecureString GetPassword(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return new SecureString();
      if (!(connectionProperties["Authentication"] as AuthenticationProperty).IsNoSQLDBBasicAuthentication)
        return new SecureString();

      return (connectionProperties["Authentication"] as AuthenticationProperty).NoSQLDBPassword;
    }

    public override bool SupportsGeodatabase()
    {
      return false;
    }

    public override bool AllowsCustomProperties()
    {
      return false;
    }

    /// <summary>
    /// The short server name is the same text GetServerName builds, with dots replaced and "//"
    /// removed.
    /// </summary>
    public override string GetServerNameShort(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      return GetServerName(connectionProperties);
    }

    /// <summary>
    /// Entries ending in '=' are skipped, so a matched user or password entry always has a
    /// non-empty value. The first such entry found therefore gives true, and false comes only when
    /// none is present.
    /// </summary>
    public override bool GetSaveCredentials(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return false;

      foreach (var curParameter in connectionProperties)
      {
        if (string.IsNullOrEmpty(curParameter))
          continue;

        int tempIndex = curParameter.IndexOf('=');

        // The end check runs before the index check. "=" alone has index 0 and length 1 and is
        // dropped here; tempIndex <= 0 then drops entries with no '=' (-1) or an empty name (0).
        if (tempIndex == curParameter.Length - 1)
          continue;

        if (tempIndex <= 0)
          continue;

        var param = curParameter.Substring(0, tempIndex);
        var val = curParameter.Substring(tempIndex + 1, curParameter.Length - (tempIndex + 1));

        if (string.Equals(param, _userString, StringComparison.OrdinalIgnoreCase) || string.Equals(param, _passwordString, StringComparison.OrdinalIgnoreCase))
        {
          return !string.IsNullOrEmpty(val);
        }
      }
      return false;
    }

    /// <summary>
    /// Returns the value of the first entry named _noSQLHostURLString, ignoring case, or empty when
    /// none matches.
    /// </summary>
    public override string GetHostURL(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return string.Empty;

      foreach (var curParameter in connectionProperties)
      {
        if (string.IsNullOrEmpty(curParameter))
          continue;

        int tempIndex = curParameter.IndexOf('=');

        if (tempIndex == curParameter.Length - 1)
          continue;
        if (tempIndex <= 0)
          continue;


        var param = curParameter.Substring(0, tempIndex);
        var val = curParameter.Substring(tempIndex + 1, curParameter.Length - (tempIndex + 1));

        if (string.Equals(param, _noSQLHostURLString, StringComparison.OrdinalIgnoreCase))
        {
          return val;
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// Returns the text box value as typed, unlike GetServerName, which rewrites it.
    /// </summary>
    public override string GetHostURL(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey(DatabaseConnectionViewRes.NoSQLDBHostURLLabel) || !(connectionProperties[DatabaseConnectionViewRes.NoSQLDBHostURLLabel] is TextBoxProperty))
        return string.Empty;

      return (connectionProperties[DatabaseConnectionViewRes.NoSQLDBHostURLLabel] as TextBoxProperty).TextBoxVal;
    }
    #endregion

    #region NoSQL Functions

    protected override string GetDatabaseName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      //OpenSearch does not have database properties/names
      return string.Empty;
    }

    protected override string GetDatabaseName(string[] connectionProperties)
    {
      //OpenSearch does not have database properties/names
      return string.Empty;
    }

    protected override string GetServerName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey(DatabaseConnectionViewRes.NoSQLDBHostURLLabel) || !(connectionProperties[DatabaseConnectionViewRes.NoSQLDBHostURLLabel] is TextBoxProperty))
        return string.Empty;

      var tempHostURL = (connectionProperties[DatabaseConnectionViewRes.NoSQLDBHostURLLabel] as TextBoxProperty).TextBoxVal;
      tempHostURL = tempHostURL.Replace(".", "_");

      //Remove // if it is there
      int pos = tempHostURL.IndexOf("//");
      // A "//" at position 0 is left in place because pos must be greater than zero.
      if (pos > 0)
      return tempHostURL.Remove(pos, 2);
      return tempHostURL;
    }

    protected override string GetServerName(string[] connectionProperties)
    {
      //OpenSearch does not have database properties/names
      return string.Empty;
    }

    /// <summary>
    /// Returns the value of the first _userString entry, ignoring case, using the same skipping
    /// rules as GetHostURL.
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

        if (tempIndex == curParameter.Length - 1)
          continue;

        if (tempIndex <= 0)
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

        if (tempIndex == curParameter.Length - 1)
          continue;

        if (tempIndex <= 0)
          continue;

        var param = curParameter.Substring(0, tempIndex);
        var val = curParameter.Substring(tempIndex + 1, curParameter.Length - (tempIndex + 1));

        if (string.Equals(param, _passwordString, StringComparison.OrdinalIgnoreCase))
        {
          // The stored value is passed through PasswordDecodeDecrypt on the shared
          // ServerConnectionService. Its characters are then copied one by one into a new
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
    /// Any entry named _authModeString maps to basic authentication, with or without a value, since
    /// both branches return the same result. Entries with no '=' or an empty name are skipped, and
    /// no match gives empty.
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

        if (tempIndex <= 0)
          continue;


        var param = curParameter.Substring(0, tempIndex);

        if (tempIndex == curParameter.Length - 1)
        {
          if (string.Equals(param, _authModeString, StringComparison.OrdinalIgnoreCase))
          {
            return DatabaseConnectionViewRes.NoSQLDatabaseBasicAuthentication;
          }
        }
        else
        {
          if (string.Equals(param, _authModeString, StringComparison.OrdinalIgnoreCase))
          {
            return DatabaseConnectionViewRes.NoSQLDatabaseBasicAuthentication;
          }
        }
      }
      return string.Empty;
    }

    /// <summary>
    /// Returns false unless basic authentication is selected; otherwise returns the stored
    /// basic-credentials save flag.
    /// </summary>
    protected override bool GetSaveCredentials(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return false;
      if (!(connectionProperties["Authentication"] as AuthenticationProperty).IsNoSQLDBBasicAuthentication)
        return false; ;

      return (connectionProperties["Authentication"] as AuthenticationProperty).SaveNoSQLDBBasicCredentials;
    }

    protected override string GetDBPlatform()
    {
      return "OpenSearch";
    }

    #endregion
  }
}
