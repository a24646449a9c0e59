using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Threading.Tasks;

using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Connection model for enterprise platforms picked by display name; the platform string decides
  /// sign-in choices, optional fields and how the server string is split and rebuilt.
  /// </summary>
  internal class StandardDatabaseConnectionModel : DatabaseConnectionModel
  {
    /// <summary>
    /// Caches the first registry ODBC driver name containing the Teradata platform name, so the
    /// registry is read at most once per successful lookup.
    /// </summary>
    private string _teradataDriver = string.Empty;

    public string DatabasePlatform { get; private set; } = string.Empty;

    /// <summary>
    /// Null services leave the base class values in place rather than overwriting them.
    /// </summary>
    public StandardDatabaseConnectionModel(string dbPlatform,
			IServerConnectionService serverConnectionService = null,
      IDatabaseConnectionService databaseConnectionService = null)
    {
      DatabasePlatform = dbPlatform;

      if (serverConnectionService != null)
        ServerConnectionService = serverConnectionService;

      if (databaseConnectionService != null)
        DatabaseConnectionService = databaseConnectionService;
    }

		#region Overrides of DatabaseConnectionModel

    protected override string GetDBPlatform() => DatabasePlatform;

		public override ConnectionPropertyInfoBase[] GetConnectionProperties()
    {
			// The first entry is the default selection, so database authentication must stay at
			// index zero.
			ObservableCollection<string> authTypes = new ObservableCollection<string>
			{
				DatabaseConnectionViewRes.DBAuthentication
			};

			// Operating system authentication varies by platform
			// Teradata and HANA do not show a OS option as it does not make sense for those platforms
			if (!string.Equals(DatabasePlatform, DatabaseConnectionViewRes.DBPlatformTeradata) &&
					!string.Equals(DatabasePlatform, DatabaseConnectionViewRes.DBPlatformHana))
			{
				authTypes.Add(DatabaseConnectionViewRes.OSAuthentication);
			}

			// Variations for the Optional field between various database platforms
			ObservableCollection<string> optionalRecords = new ObservableCollection<string>();

			// Dameng supports one option, the TCP port
			if (string.Equals(DatabasePlatform, DatabaseConnectionViewRes.DBPlatformDameng))
			{
				optionalRecords.Add(_tcpPortString);
			}
			// DB2 supports two options, Port and Database
			else if (string.Equals(DatabasePlatform, DatabaseConnectionViewRes.DBPlatformDB2))
			{
				optionalRecords.Add(_portString);
				optionalRecords.Add(_databaseString);
			}
			// HANA support one option, spatialtypes
			else if (string.Equals(DatabasePlatform, DatabaseConnectionViewRes.DBPlatformHana))
			{
				optionalRecords.Add(_spatialTypesString);
			}
			// Teradata supports two options Driver and TDMST port
			else if (string.Equals(DatabasePlatform, DatabaseConnectionViewRes.DBPlatformTeradata))
			{
				// Upper-cased here; GetServerName matches the driver key ignoring case, so either
				// form is recognised on the way back.
				optionalRecords.Add(_driverString.ToUpper());
				optionalRecords.Add(_tdmstPortString);
			}

			return new ConnectionPropertyInfoBase[]
			{
				new TextBoxPropertyInfo(DatabaseConnectionViewRes.DataSourceLabel, ""),
				new AuthenticationPropertyInfo(authTypes, authTypes[0]),
				new ConnFileNamePropertyInfo(DatabaseConnectionViewRes.ConnectionFileNameLabel, ""),
				new OptionalPropertyInfo(optionalRecords)
			};
    }

    /// <summary>
    /// Splits a stored server string into the data source box and optional records, then sets
    /// authentication. authType 1 is database sign-in, 2 is operating system; other values leave
    /// the auth type unchanged, and negative values skip authentication entirely.
    /// </summary>
    public override void PopulateConnectionProperties(string serverName, string databaseName, int authType, string username, SecureString password, IDictionary<string, ConnectionPropertyBase> properties)
    {
      // For the standard Enterprise geodatabase, we ignore the database name.
      if (null == properties)
        return;

      if (!string.IsNullOrEmpty(serverName))
      {
        // Teradata connection strings can come in from the property browser in different formats. The connection string for teradata in SDE is:
        //
        // dbserver;dbc_name,dbc_name=dbserver1 for low availability configurations
        // or
        // dbc_name=dbserver for standard configurations
        string srvName = string.Empty;
        string options = string.Empty;
        if (DatabasePlatform.Equals(DatabaseConnectionViewRes.DBPlatformTeradata))
        {
          // Handle the low availability case.
          if (serverName.Contains(';'))
          {
            // Example: "x;DBCName=srv;DRIVER=d" keeps "srv" as the server and "DRIVER=d" as
            // options. Parts without exactly one '=' are dropped, so the bare "x" is lost.
            string[] srvNames = serverName.Split(new char[] { ';' });
            foreach (string name in srvNames)
            {
              string[] split = name.Split(new char[] { '=' });
              if (split.Length == 2)
              {
                // Exact, case-sensitive match; a differently cased key is treated as an option.
                if (split[0].Equals(_dbcName))
                  srvName = split[1];
                else
                {
                  if (options.Length == 0)
                    options = name;
                  else
                    options = options + "," + name;
                }
              }
            }

            // With no dbc name part, the collected options become the server text so the data
            // source is not left empty.
            if (string.IsNullOrEmpty(srvName))
            {
              srvName = options;
              options = string.Empty;
            }
          }
          else
            srvName = serverName;
        }
        else
        {
          int index = serverName.IndexOf(';');
          // Example: "host;port=5000;db=x" gives server "host" and options "port=5000,db=x".
          srvName = index == -1 ? serverName : serverName.Substring(0, index); // Grab text before first ';'
          options = index == -1 ? string.Empty : serverName.Substring(index + 1, serverName.Length - (index + 1)); // Grab text after first ';'
          
					// Optional records use a comma to delimit, not a ; so switch ; to , in case there are more optional records
					options = options.Replace(';', ',');
        }

        if (properties.ContainsKey(DatabaseConnectionViewRes.DataSourceLabel) && properties[DatabaseConnectionViewRes.DataSourceLabel] is TextBoxProperty)
          (properties[DatabaseConnectionViewRes.DataSourceLabel] as TextBoxProperty).TextBoxVal = srvName;

        // Existing optional records are replaced only when options were found; an empty options
        // string leaves them as they were.
        if (!string.IsNullOrEmpty(options) && properties.ContainsKey("Optional") && properties["Optional"] is OptionalProperty)
          (properties["Optional"] as OptionalProperty).ReplaceRecords(options);
      }

      if (authType >= 0 && properties.ContainsKey("Authentication") && properties["Authentication"] is AuthenticationProperty)
      {
        switch (authType)
        {
          case 1: // Database authentication.
            {
              (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.DBAuthentication;
              // A password alone still turns SaveCredentials on below, even when the username was
              // empty.
              if (!String.IsNullOrEmpty(username)) //empty username should be indicator to not save username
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
            }
          case 2:
            (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.OSAuthentication;
            break;
        };
      }
    }

    public override bool IsDerivedEnabled(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
    {
      return false;
    }

    public override Task<ObservableCollection<string>> LoadDerived(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
    {
      return Task.FromResult(new ObservableCollection<string>());
    }

    public override string GetUsername(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      // Missing or wrong-typed authentication, or operating system sign-in, yields an empty string
      // so callers never see a stale database username.
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return string.Empty;

      AuthenticationProperty authProperty = connectionProperties["Authentication"] as AuthenticationProperty;
      if (!authProperty.IsDBMSAuthentication)
        return string.Empty;

      return authProperty.DBMSUsername;
    }

    public override SecureString GetPassword(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return new SecureString();

      AuthenticationProperty authProperty = connectionProperties["Authentication"] as AuthenticationProperty;
      if (!authProperty.IsDBMSAuthentication)
        return new SecureString();

      return authProperty.DBMSPassword;
    }

    /// <summary>
    /// Dameng and Teradata return false; the comparison ignores case, unlike the platform checks
    /// elsewhere in this class.
    /// </summary>
    public override bool SupportsGeodatabase()
    {
      // These platforms are in BusinessLayer util's global list of valid DBMS options, but cannot pass connection
      // properties directly through to VC at 10.7.
      return !(string.Equals(DatabasePlatform, DatabaseConnectionViewRes.DBPlatformDameng, StringComparison.OrdinalIgnoreCase) ||
               (string.Equals(DatabasePlatform, DatabaseConnectionViewRes.DBPlatformTeradata, StringComparison.OrdinalIgnoreCase)));
    }

    public override bool AllowsCustomProperties()
    {
      return (string.Equals(DatabasePlatform, DatabaseConnectionViewRes.DBPlatformHana, StringComparison.OrdinalIgnoreCase) ||
              string.Equals(DatabasePlatform, DatabaseConnectionViewRes.DBPlatformTeradata, StringComparison.OrdinalIgnoreCase));
    }

    protected override string GetDatabaseName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      return string.Empty;
    }

    protected override string GetDatabaseName(string[] connectionProperties)
    {
      return string.Empty;
    }

    /// <summary>
    /// Rebuilds the server string: data source, then each non-empty optional record as
    /// ";param=value". Teradata gets a "DBCName=" prefix and, when possible, a DRIVER entry.
    /// </summary>
    protected override string GetServerName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey(DatabaseConnectionViewRes.DataSourceLabel) || !(connectionProperties[DatabaseConnectionViewRes.DataSourceLabel] is TextBoxProperty))
        return string.Empty;

			string serverName = (connectionProperties[DatabaseConnectionViewRes.DataSourceLabel] as TextBoxProperty).TextBoxVal;
			if (connectionProperties.ContainsKey("Optional") && connectionProperties["Optional"] is OptionalProperty)
			{
				// For teradata, the server needs dbcname as a parameter
				if (DatabasePlatform == DatabaseConnectionViewRes.DBPlatformTeradata &&
						!serverName.Contains("="))
				{
					// Only done when the optional property exists; without it the single-value
					// branch below adds the prefix instead.
					serverName = $"DBCName={serverName}";
				}

				// Optional properties use a semi-colon to delimit, not a ,
				foreach (OptionalProperty.Record record in (connectionProperties["Optional"] as OptionalProperty).Records)
				{
					if (!string.IsNullOrEmpty(record.Value))
						serverName = serverName + ";" + record.Parameter + "=" + record.Value;
				}
			}
			// Teradata requires a driver option. Generally, users use the setup app and do not need to specify the driver. For desktop connections, we can attempt to glean what driver
			// should be used at connection time, and pass it in the connection if it was not passed.
			if (DatabasePlatform == DatabaseConnectionViewRes.DBPlatformTeradata)
			{
				bool foundDriver = false;
				// Looks for an existing driver option so a second one is never appended.
				if (serverName.Contains(';'))
				{
					string[] split = serverName.Split(new[] {';'});
					foreach (var option in split)
					{
						string[] optionSplit = option.Split(new[] {'='});
						if (optionSplit.Length == 2)
						{
							if (optionSplit[0].Equals(_driverString, StringComparison.OrdinalIgnoreCase))
							{
								foundDriver = true;
								break;
							}
						}
					}
				}
				else
				{
					string[] split = serverName.Split(new[] { '=' });
					// No '=' at all means a bare host, which Teradata only accepts as a named
					// DBCName value.
					if (split.Length == 1)
					{
						// if there is one tag, it is the dbc name and must be passed. For this case all we need to do is add on the name of the driver
						serverName = $"DBCName={serverName}";
					}
					else if (split.Length == 2)
					{
						if (split[0].Equals(_driverString, StringComparison.OrdinalIgnoreCase))
						{
							foundDriver = true;
						}
					}
				}
				if (!foundDriver)
				{
					// look for the odbc driver name in the registry in HKLM\SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers. If options are ever added to look at the x86 location, will need to be updated
					if (string.IsNullOrEmpty(_teradataDriver))
					{
						// Only the 64-bit view of HKLM is read; a 32-bit-only driver is not found
						// here.
						using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers"))
						{
							if (key != null)
							{
								foreach (var valueName in key.GetValueNames())
								{
									// Takes the first value name containing the platform name;
									// registry order decides which driver wins when several are
									// installed.
									if (valueName.Contains(DatabaseConnectionViewRes.DBPlatformTeradata))
									{
										_teradataDriver = valueName;
										break;
									}
								}
							}
						}
					}
					// With no driver found, the string is returned without one and connecting
					// relies on the system setup.
					if (!string.IsNullOrEmpty(_teradataDriver))
					{
						serverName = $"{serverName};{_driverString.ToUpper()}={_teradataDriver}";
					}
				}
			}

			return serverName;
    }

		/// <summary>
		/// For Teradata the short name is the dbc name with '.' replaced by '_'. Example:
		/// "DBCName=td.corp;DRIVER=x" gives "td_corp". Other platforms, or no dbc name part, fall
		/// back to the base class.
		/// </summary>
		public override string GetServerNameShort(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			if (DatabasePlatform != DatabaseConnectionViewRes.DBPlatformTeradata)
				return base.GetServerNameShort(connectionProperties);

			// Teradata can have options like the driver name in the option section of the server connection. We will need to parse out dbcname so we can save a short name with it that
			// we can display in the UI.
			// the format in the connection properties will either be a single server value or {server};DBCNAME={server1},{driver}={value}
			string serverName = GetServerName(connectionProperties);
			string dbcName = string.Empty;
			
			// If there is a ";" in the connection string, split on ";"
			string[] split = serverName.Split(new[] { ';' });

			// A single value is allowed, find which component has the dbcname
			if (split.Length == 1)
			{
				string[] dbcNameSplit = serverName.Split(new[] { '=' });
				if (dbcNameSplit.Length == 2)
				{
					// Case-sensitive match against the dbc name constant; GetServerName writes
					// "DBCName", so the two spellings must agree for this to find a value.
					if (dbcNameSplit[0].Equals(_dbcName))
						dbcName = dbcNameSplit[1];
				}
			}
			else // If there are multiple items separated by ;, find the dbcname tag and use that value as the short name. This should be the hard connection server name
			{
				foreach (var value in split)
				{
					string[] dbcNameSplit = value.Split(new[] { '=' });
					if (dbcNameSplit.Length == 2)
					{
						if (dbcNameSplit[0].Equals(_dbcName))
						{
							dbcName = dbcNameSplit[1];
							break;
						}
					}
				}
			}

			if (string.IsNullOrEmpty(dbcName))
				return base.GetServerNameShort(connectionProperties);

			// Avoid having a . in the short name.
			return dbcName.Replace('.', '_');
		}

		#region For saved connections

    /// <summary>
    /// Saved connections are "name=value" strings. An entry with no '=' or ending in '=' is
    /// skipped.
    /// </summary>
    protected override string GetServerName(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return String.Empty;

      foreach (var connectionProperty in connectionProperties)
      {
        if (!String.IsNullOrEmpty(connectionProperty))
        {
          int pos = connectionProperty.IndexOf('=');
          if (pos != -1 && pos != connectionProperty.Length - 1)
          {
            string propName = connectionProperty.Substring(0, pos);
            string value = connectionProperty.Substring(pos + 1, connectionProperty.Length - (pos + 1));
            if (String.Equals(propName, _databaseConnectionPropertiesString, StringComparison.OrdinalIgnoreCase))
              return value;
          }
        }
      }

      return String.Empty;
    }

    protected override string GetUsername(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return String.Empty;

      foreach (var connectionProperty in connectionProperties)
      {
        if (!String.IsNullOrEmpty(connectionProperty))
        {
          int pos = connectionProperty.IndexOf('=');
          if (pos != -1 && pos != connectionProperty.Length - 1)
          {
            string propName = connectionProperty.Substring(0, pos);
            string value = connectionProperty.Substring(pos + 1, connectionProperty.Length - (pos + 1));
            if (String.Equals(propName, _userString, StringComparison.OrdinalIgnoreCase))
              return value;
          }
        }
      }

      return String.Empty;
    }

    protected override SecureString GetPassword(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return new SecureString();

      foreach (var connectionProperty in connectionProperties)
      {
        if (!String.IsNullOrEmpty(connectionProperty))
        {
          int pos = connectionProperty.IndexOf('=');
          if (pos != -1 && pos != connectionProperty.Length - 1)
          {
            string propName = connectionProperty.Substring(0, pos);
            string value = connectionProperty.Substring(pos + 1, connectionProperty.Length - (pos + 1));
            if (String.Equals(propName, _passwordString, StringComparison.OrdinalIgnoreCase))
            {
              // Stored passwords are encoded and must pass through the service before use; the
              // plain text is copied into a SecureString one character at a time.
              string decoded = ServerConnectionService.PasswordDecodeDecrypt(value);
              SecureString result = new SecureString();
              foreach (char ch in decoded)
              {
                result.AppendChar(ch);
              }
              return result;
            }
          }
        }
      }

      return new SecureString();
    }

		#region Authentication type strings

    protected override string GetAuthenticationType(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return String.Empty;
      return (connectionProperties["Authentication"] as AuthenticationProperty).AuthType;
    }

    /// <summary>
    /// An empty value after the auth mode key, as in "AUTHMODE=", is read as operating system
    /// sign-in. Here the name is taken before the trailing '=' check; an entry with no '=' is
    /// skipped.
    /// </summary>
    protected override string GetAuthenticationType(string[] connectionProperties)
    {
      if (connectionProperties == null)
        return String.Empty;

      foreach (var connectionProperty in connectionProperties)
      {
        if (!String.IsNullOrEmpty(connectionProperty))
        {
          int pos = connectionProperty.IndexOf('=');
          if (pos == -1) continue;
          string propName = connectionProperty.Substring(0, pos);
          if (pos == connectionProperty.Length - 1)
          {
            if (String.Equals(propName, _authModeString, StringComparison.OrdinalIgnoreCase))
              return DatabaseConnectionViewRes.OSAuthentication;
          }
          else
          {
            string value = connectionProperty.Substring(pos + 1, connectionProperty.Length - (pos + 1));
            if (String.Equals(propName, _authModeString, StringComparison.OrdinalIgnoreCase))
            {
              if (String.Equals(value, _dbmsString, StringComparison.OrdinalIgnoreCase))
                return DatabaseConnectionViewRes.DBAuthentication;
              if (String.Equals(value, _osaString, StringComparison.OrdinalIgnoreCase))
                return DatabaseConnectionViewRes.OSAuthentication;
            }
          }
        }
      }

      return String.Empty;
    }

		#endregion Authentication type strings

    /// <summary>
    /// Saved credentials only apply to database sign-in; operating system sign-in always reports
    /// false.
    /// </summary>
    protected override bool GetSaveCredentials(IDictionary<string, ConnectionPropertyBase> connectionProperties)
    {
      if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
        return false;

      AuthenticationProperty authProperty = connectionProperties["Authentication"] as AuthenticationProperty;
      if (!authProperty.IsDBMSAuthentication)
        return false;

      return authProperty.SaveCredentials;
    }

		#endregion For saved connections
		#endregion Overrides of DatabaseConnectionModel
	}
}
