/*
 * Reads enterprise geodatabase (SDE) connection details from a CIM data connection's workspace
 * connection string, and uses them to open a feature class. ConnectionInfo splits the string into
 * KEY=VALUE pairs. The Sde* getters each look up one key through SdeGetConnectionParameter, and
 * the alias getters turn raw values into localized labels. OpenSDEFeatureClass takes the dataset
 * name from the connection and builds DatabaseConnectionProperties with GetSDEConnectionProps. It
 * then opens the geodatabase and returns the dataset, or null at each unsupported or failing step
 * it checks. Only standard and feature-dataset data connections are recognised; any other kind
 * yields an empty connection string.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.StatisticalDataCollection;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Common
{
  internal static class SDETools
  {
    #region SDE Connection Parameters Names

    /// <summary>
    /// These are keys as they appear in the connection string; the dictionary uses the default
    /// ordinal comparer, so lookups are case-sensitive and must match this spelling exactly.
    /// </summary>
    private const string c_serverParamName = "SERVER";
    private const string c_instanceParamName = "INSTANCE";
    private const string c_databaseParamName = "DATABASE";
    private const string c_userParamName = "USER";
    private const string c_passwordParamName = "PASSWORD";
    private const string c_authenticationModeParamName = "AUTHENTICATION_MODE";
    private const string c_encryptedPasswordUtf8ParamName = "ENCRYPTED_PASSWORD_UTF8";
    private const string c_encryptedPasswordParamName = "ENCRYPTED_PASSWORD";
    private const string c_dbClientParamName = "DBCLIENT";
    private const string c_dbConnectionPropertiesParamName = "DB_CONNECTION_PROPERTIES";
    private const string c_versionParamName = "VERSION";
    private const string c_branchParamName = "BRANCH";
    private const string c_authenticationModeDBMS = "DBMS";

    #endregion

    #region private methods

    /// <summary>
    /// Turns a string such as "SERVER=s1;DBCLIENT=postgresql" into a map; keys and values are not
    /// trimmed, a repeated key keeps its last value, and an empty string gives an empty map.
    /// </summary>
    private static Dictionary<string, string> ConnectionInfo(string connectionString)
    {
      Dictionary<string, string> dict = new Dictionary<string, string>();

      string[] keyValuePair = connectionString.Split(';');

      if (keyValuePair.Length == 0)
        return dict;

      foreach (string keyValuePairString in keyValuePair)
      {
        string[] keyValue = keyValuePairString.Split(new char[] { '=' }, 2);
        // A piece without '=' is skipped; a value that itself contains '=' is kept whole, since
        // only the first '=' separates key from value.
        if (keyValue != null && keyValue.Length == 2)
        {
          dict[keyValue[0]] = keyValue[1];
        }
      }
      return dict;
    }

    /// <summary>
    /// Returns null when DBCLIENT is not exactly postgresql, sqlserver or oracle; otherwise every
    /// value comes from the parsed string.
    /// </summary>
    private static DatabaseConnectionProperties GetSDEConnectionProps(string cs)
    {
      //Parse the connection string
      var connectionInfo = ConnectionInfo(cs);
      if (connectionInfo == null)
        return null;

      // A missing key reads as an empty string rather than null, so the Split and comparisons
      // below never see null.
      Func<string, string> valueFromDict = (key) => { return connectionInfo.ContainsKey(key) ? connectionInfo[key] : ""; };
      string database = valueFromDict(c_databaseParamName);
      string server = valueFromDict(c_serverParamName);
      string instance = valueFromDict(c_instanceParamName);

    // Keeps the text after the last ':' of INSTANCE, e.g. "sde:postgresql:dbhost" gives "dbhost";
    // with no ':' the whole value is kept.
    string[] instance_parts = instance.Split(':');
    string inst_port = instance_parts.Length > 0 ? instance_parts[instance_parts.Length - 1] : "";

      EnterpriseDatabaseType databaseType;
      string dbClient = valueFromDict(c_dbClientParamName);

      // The client name match is case-sensitive, so "PostgreSQL" falls to the default branch and
      // yields null.
      switch (dbClient)
      {
        case "postgresql":
          databaseType = EnterpriseDatabaseType.PostgreSQL;
          instance = inst_port;
          break;
        case "sqlserver":
          databaseType = EnterpriseDatabaseType.SQLServer;
          instance = inst_port;
          break;
        case "oracle":
          databaseType = EnterpriseDatabaseType.Oracle;
          // Oracle prefers DB_CONNECTION_PROPERTIES and falls back to the last ':' part of
          // INSTANCE only when that key is missing or empty.
          instance = valueFromDict(c_dbConnectionPropertiesParamName);
          if (string.IsNullOrEmpty(instance))
            instance = inst_port;
          break;
        default:
          {
            //not supported yet
            return null;
          }
      }

      string version = valueFromDict(c_versionParamName);
      string branch = valueFromDict(c_branchParamName);
      string user = valueFromDict(c_userParamName);

      string password = string.Empty;
      // Only the exact value "DBMS" selects DBMS. A missing key or "dbms" falls to
      // OSA (operating-system authentication).
      AuthenticationMode authenticationMode =
          valueFromDict(c_authenticationModeParamName) == c_authenticationModeDBMS
              ? AuthenticationMode.DBMS
              : AuthenticationMode.OSA;

      // Under OSA the password stays empty. Under DBMS it comes from ENCRYPTED_PASSWORD_UTF8, else
      // ENCRYPTED_PASSWORD (both decrypted by the server connection service), else the plain
      // PASSWORD value, which may itself be empty.
      if (authenticationMode == AuthenticationMode.DBMS)
      {
        IServerConnectionService service = ServiceManager.Find<IServerConnectionService>();
        string encryptedPassword = valueFromDict(c_encryptedPasswordUtf8ParamName);
        if (!string.IsNullOrEmpty(encryptedPassword))
        {
          password = service.PasswordDecrypt(encryptedPassword);
        }
        else 
        {
          encryptedPassword = valueFromDict(c_encryptedPasswordParamName);
          if (!string.IsNullOrEmpty(encryptedPassword))
          {
            password = service.PasswordDecrypt(encryptedPassword);
          }
          else 
          {
            password = valueFromDict(c_passwordParamName);
          }
        }
      }

      // ProjectInstance is set to empty; Version, Branch and User are empty wherever their keys
      // were absent.
      DatabaseConnectionProperties dcProps =
          new DatabaseConnectionProperties(databaseType)
          {
            AuthenticationMode = authenticationMode,
            Instance = instance,
            Database = database,
            ProjectInstance = "",
            User = user,
            Password = password,
            Version = version,
            Branch = branch
          };

      return dcProps;
    }

    /// <summary>
    /// Get the SDE connection string value from the connection parameter
    /// </summary>
    /// <param name="dc"></param>
    /// <param name="parameterName"></param>
    /// <returns></returns>
    private static string SdeGetConnectionParameter(CIMDataConnection dc, string parameterName)
    {
      // Every failure path (unsupported connection type, empty string, missing key) yields
      // string.Empty, never null.
      var connectionString = GetConnectionString(dc);
      if (string.IsNullOrEmpty(connectionString))
        return string.Empty;

      var connectionInfo = ConnectionInfo(connectionString);
      if (connectionInfo == null || !connectionInfo.ContainsKey(parameterName))
        return string.Empty;

      connectionInfo.TryGetValue(parameterName, out string connectionParameterValue);
      return connectionParameterValue ?? string.Empty;
    }

    internal static string SdeGetServer(CIMDataConnection dc)
    {
      return SdeGetConnectionParameter(dc, c_serverParamName);
    }

    internal static AuthenticationMode SdeGetAuthenticationMode(CIMDataConnection dc)
    {
      // This uses the same case-sensitive "DBMS" test as GetSDEConnectionProps, so a missing key
      // reports OSA.
      return SdeGetConnectionParameter(dc, c_authenticationModeParamName) == c_authenticationModeDBMS ?
        AuthenticationMode.DBMS : AuthenticationMode.OSA;
    }

    internal static string SdeGetInstance(CIMDataConnection dc)
    {
      return SdeGetConnectionParameter(dc, c_instanceParamName);
    }

    internal static string SdeGetDatabasePlatform(CIMDataConnection dc)
    {
      return SdeGetConnectionParameter(dc, c_dbClientParamName);
    }

    internal static string SdeGetDatabasePlatformAlias(CIMDataConnection dc)
    {
      // The three known client names map to localized labels; any other value, including empty, is
      // returned unchanged.
      var dbClient = SdeGetConnectionParameter(dc, c_dbClientParamName);
      switch (dbClient)
      {
        case "sqlserver":
          return SourceSettingsRes.DBPlatformSQServer;
        case "oracle":
          return SourceSettingsRes.DBPlatformOracle;
        case "postgresql":
          return SourceSettingsRes.DBPlatformPostgreSQL;
        default:
          return dbClient;
      }
    }

    internal static string SdeGetAuthenticationModeAlias(CIMDataConnection dc)
    {
      // SdeGetAuthenticationMode yields only OSA or DBMS, so one of the two labels is returned;
      // the ToString fallback covers any other enum value.
      var auth = SdeGetAuthenticationMode(dc);
      switch (auth)
      {
        case AuthenticationMode.OSA:
          return SourceSettingsRes.SdeAuthenticationModeOSA_Label;
        case AuthenticationMode.DBMS:
          return SourceSettingsRes.SdeAuthenticationModeDBMS_Label;
        default:
          break;
      }
      return auth.ToString();
    }

    internal static string SdeGetUser(CIMDataConnection dc)
    {
      return SdeGetConnectionParameter(dc, c_userParamName);
    }

    #endregion

    #region Common Database Connections Functions

    private static string GetConnectionString(CIMDataConnection dc)
    {
      // Only these two connection kinds carry a workspace connection string here; anything else,
      // including null, gives an empty string.
      if (dc is CIMStandardDataConnection standardDataConnection)
      {
        return standardDataConnection.WorkspaceConnectionString;
      }
      if (dc is CIMFeatureDatasetDataConnection featureDatasetDataConnection)
      {
        return featureDatasetDataConnection.WorkspaceConnectionString;
      }
      //Not a supported data connection object
      return "";
    }

    internal static bool IsSDE(CIMDataConnection dc)
    {
      // A null connection or any other connection kind counts as not SDE.
      if (dc is CIMStandardDataConnection standardDataConnection)
      {
        return standardDataConnection.WorkspaceFactory == WorkspaceFactory.SDE;
      }
      if (dc is CIMFeatureDatasetDataConnection featureDatasetDataConnection)
      {
        return featureDatasetDataConnection.WorkspaceFactory == WorkspaceFactory.SDE;
      }
      //Not a supported data connection object
      return false;
    }

    internal static FeatureClass OpenSDEFeatureClass(this CIMDataConnection dc)
    {
      // The result is null when the connection is null or has no dataset name, when the client is
      // unsupported, or when OpenDataset throws.
      string dataset = null;

      if (dc is CIMStandardDataConnection standardDataConnection)
      {
        dataset = standardDataConnection.Dataset;
      }
      else if (dc is CIMFeatureDatasetDataConnection featureDatasetDataConnection)
      {
        dataset = featureDatasetDataConnection.Dataset;
      }

      if (dc == null || string.IsNullOrEmpty(dataset))
        return null;

      var sdeConnProps = SDETools.GetSDEConnectionProps(GetConnectionString(dc));
      if (sdeConnProps == null)
        return null;

      // The catch covers only OpenDataset. The Geodatabase is disposed on leaving the block, while
      // the opened feature class is returned to the caller.
      using (Geodatabase sdeGeodatabase = new Geodatabase(sdeConnProps))
      {
        try
        {
          return sdeGeodatabase.OpenDataset<FeatureClass>(dataset);
        }
        catch
        {
          return null;
        }
      }
    }
    #endregion
  }
}
