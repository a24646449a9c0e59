/*
 * Adapts the generic database connection model to the Dameng platform by translating between a
 * property dictionary and connection data. The dictionary is keyed by resource labels and the
 * literals "Authentication" and "Optional". PopulateConnectionProperties fills that dictionary
 * from a server name, an auth type and credentials. The dictionary overloads of GetServerName,
 * GetUsername, GetPassword, GetAuthenticationType and GetSaveCredentials read it back. The
 * string[] overloads scan key=value entries instead, and the password overload decodes through
 * ServerConnectionService. Database name, derived resources, geodatabase support and custom
 * properties all return empty or false.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog
{
    // implementation of the Dameng platform
    class DamengDatabaseConnectionModel : DatabaseConnectionModel
    {
        #region Constructors

        /// <summary>
        /// Each service replaces the inherited one only when an argument is supplied, so passing
        /// null leaves whatever the base model already holds.
        /// </summary>
        public DamengDatabaseConnectionModel(IServerConnectionService serverConnectionService = null, ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract.IDatabaseConnectionService databaseConnectionService = null)
        {
            if (serverConnectionService != null)
                ServerConnectionService = serverConnectionService;
            if (databaseConnectionService != null)
                DatabaseConnectionService = databaseConnectionService;
        }

        #endregion

        #region Base class API

        /// <summary>
        /// The array order sets the form. It holds a required data source text box with an empty
        /// default, and an authentication chooser offering database and OS authentication with
        /// database preselected. It also holds the connection file name and an optional-parameters
        /// grid seeded with the single _tcpPortString entry.
        /// </summary>
        public override ConnectionPropertyInfoBase[] GetConnectionProperties()
        {
            return new ConnectionPropertyInfoBase[] {
				new TextBoxPropertyInfo(DatabaseConnectionViewRes.DataSourceLabel, "", true),
				new AuthenticationPropertyInfo(
					new ObservableCollection<string>()
					{
						DatabaseConnectionViewRes.DBAuthentication,
						DatabaseConnectionViewRes.OSAuthentication
					},
					DatabaseConnectionViewRes.DBAuthentication),
				new ConnFileNamePropertyInfo(DatabaseConnectionViewRes.ConnectionFileNameLabel, ""),
				new OptionalPropertyInfo(new ObservableCollection<string>() {_tcpPortString})
			};
        }

        public override void PopulateConnectionProperties(string serverName, string databaseName, int authType, string username, SecureString password, IDictionary<string, ConnectionPropertyBase> properties)
        {
            // A null dictionary makes this a no-op. Missing or differently typed entries are
            // skipped silently below, so a partial dictionary is acceptable.
            if (properties == null)
                return;

            // break the server name into the data source and its options
            if (!string.IsNullOrEmpty(serverName))
            {
                // Only the first semicolon separates the data source from its options. Example:
                // "srv;A=1;B=2" gives ds "srv" and exOpt "A=1;B=2", which becomes "A=1,B=2" before
                // ReplaceRecords. With no semicolon the whole name is the data source.
                var index = serverName.IndexOf(';');

                // datasource
                var ds = index == -1 ? serverName : serverName.Substring(0, index);
                var exOpt = index != -1 ? serverName.Substring(index + 1, serverName.Length - index - 1) : string.Empty;
                // -> replace the semicolons with commas
                exOpt = exOpt.Replace(';', ',');

                if (properties.ContainsKey(DatabaseConnectionViewRes.DataSourceLabel) && properties[DatabaseConnectionViewRes.DataSourceLabel] is TextBoxProperty)
                    (properties[DatabaseConnectionViewRes.DataSourceLabel] as TextBoxProperty).TextBoxVal = ds;

                // An empty option string leaves the existing Optional records in place rather than
                // clearing them.
                if (!string.IsNullOrEmpty(exOpt))
                {
                    if (properties.ContainsKey("Optional") && properties["Optional"] is OptionalProperty)
                        (properties["Optional"] as OptionalProperty).ReplaceRecords(exOpt);
                }
            }

            // A negative authType stops after the server name and leaves authentication untouched.
            // Values other than 1 and 2 also change nothing below.
            if (authType < 0)
                return;

            if (properties.ContainsKey("Authentication") && properties["Authentication"] is AuthenticationProperty)
            {
                switch (authType)
                {
                    // Under database authentication, SaveCredentials first follows the username:
                    // true if one is given, false if it is empty. A non-empty password then forces
                    // it back to true, so a password alone still marks credentials as saved.
                    case 1:
                        (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.DBAuthentication;
                        if (!string.IsNullOrEmpty(username))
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
                    // OS authentication sets only the mode; the username and password arguments
                    // are ignored.
                    case 2:
                        (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.OSAuthentication;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// This platform has no derived resource, so nothing is ever enabled or loaded for it.
        /// </summary>
        public override bool IsDerivedEnabled(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
        {
            // derived resource is not required
            return false;
        }

        public override Task<ObservableCollection<string>> LoadDerived(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
        {
            // derived resource is not required
            return Task.FromResult(new ObservableCollection<string>());
        }

        /// <summary>
        /// A username is reported only under database authentication. Any other mode, or a missing
        /// or wrongly typed entry, yields an empty string.
        /// </summary>
        public override string GetUsername(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties == null)
                return string.Empty;

            if (!connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
                return string.Empty;

            if (!(connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
                return string.Empty;

            return (connectionProperties["Authentication"] as AuthenticationProperty).DBMSUsername;
        }

        /// <summary>
        /// Mirrors GetUsername, but each fallback returns a fresh empty SecureString instead of an
        /// empty string.
        /// </summary>
        public override SecureString GetPassword(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties == null)
                return new SecureString();

            if (!connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
                return new SecureString();

            if (!(connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
                return new SecureString();

            return (connectionProperties["Authentication"] as AuthenticationProperty).DBMSPassword;
        }

        /// <summary>
        /// Reports no geodatabase support and, below, no custom connection properties for this
        /// platform.
        /// </summary>
        public override bool SupportsGeodatabase()
        {
            return false;
        }

        public override bool AllowsCustomProperties()
        {
            return false;
        }

        #endregion

        #region Base Model overrides

        /// <summary>
        /// No separate database name is used. Both overloads return empty, and
        /// PopulateConnectionProperties ignores its databaseName argument.
        /// </summary>
        protected override string GetDatabaseName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            return string.Empty;
        }

        protected override string GetDatabaseName(string[] connectionProperties)
        {
            return string.Empty;
        }

        /// <summary>
        /// Rebuilds what PopulateConnectionProperties split apart: the data source followed by
        /// ";Parameter=Value" for each Optional record with a non-empty value. Example: ds "srv"
        /// with records A=1, B="" and C=3 yields "srv;A=1;C=3".
        /// </summary>
        protected override string GetServerName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties == null)
                return string.Empty;

            if (!connectionProperties.ContainsKey(DatabaseConnectionViewRes.DataSourceLabel) || !(connectionProperties[DatabaseConnectionViewRes.DataSourceLabel] is TextBoxProperty))
                return string.Empty;

            var serverName = (connectionProperties[DatabaseConnectionViewRes.DataSourceLabel] as TextBoxProperty).TextBoxVal;

            if (connectionProperties.ContainsKey("Optional") && connectionProperties["Optional"] is OptionalProperty)
            {
                foreach (var r in (connectionProperties["Optional"] as OptionalProperty).Records)
                {
                    if (string.IsNullOrEmpty(r.Value))
                        continue;

                    serverName = serverName + ";" + r.Parameter + "=" + r.Value;
                }
            }

            return serverName;
        }

        /// <summary>
        /// Returns the value of the first entry whose key equals
        /// _databaseConnectionPropertiesString, ignoring case. Entries without '=' or with nothing
        /// after it are skipped, and no match yields an empty string.
        /// </summary>
        protected override string GetServerName(string[] connectionProperties)
        {
            if (connectionProperties == null)
                return string.Empty;

            foreach (var p in connectionProperties)
            {
                if (!string.IsNullOrEmpty(p))
                {
                    var index = p.IndexOf('=');
                    if (index != -1 && index != p.Length - 1)
                    {
                        var key = p.Substring(0, index);
                        // The value runs from just after the first '=' to the end, so any later
                        // '=' characters stay part of the value.
                        var value = p.Substring(index + 1, p.Length - index - 1);

                        if (string.Equals(key, _databaseConnectionPropertiesString, StringComparison.OrdinalIgnoreCase))
                        {
                            return value;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Same scan as GetServerName(string[]), matching _userString instead; only the first match
        /// counts.
        /// </summary>
        protected override string GetUsername(string[] connectionProperties)
        {
            if (connectionProperties == null)
                return string.Empty;

            foreach (var p in connectionProperties)
            {
                if (!string.IsNullOrEmpty(p))
                {
                    var index = p.IndexOf('=');
                    if (index != -1 && index != p.Length - 1)
                    {
                        var key = p.Substring(0, index);
                        var value = p.Substring(index + 1, p.Length - index - 1);

                        // username
                        if (string.Equals(key, _userString, StringComparison.OrdinalIgnoreCase))
                        {
                            return value;
                        }
                    }
                }
            }

            return string.Empty;
        }

        protected override SecureString GetPassword(string[] connectionProperties)
        {
            if (connectionProperties == null)
                return new SecureString();

            foreach (var p in connectionProperties)
            {
                if (!string.IsNullOrEmpty(p))
                {
                    var index = p.IndexOf('=');
                    if (index != -1 && index != p.Length - 1)
                    {
                        var key = p.Substring(0, index);
                        var value = p.Substring(index + 1, p.Length - index - 1);

                        // password
                        if (string.Equals(key, _passwordString, StringComparison.OrdinalIgnoreCase))
                        {
                            // The stored value is passed through PasswordDecodeDecrypt, and the
                            // plain result is copied character by character into a new
                            // SecureString. Later matching entries are never reached.
                            string pwdStr = ServerConnectionService.PasswordDecodeDecrypt(value);

                            SecureString pwd = new SecureString();
                            foreach (char c in pwdStr)
                            {
                                pwd.AppendChar(c);
                            }

                            return pwd;
                        }
                    }
                }
            }

            return new SecureString();
        }

        /// <summary>
        /// Returns the chooser's current label as is. Unlike GetUsername, the result does not
        /// depend on which mode is selected.
        /// </summary>
        protected override string GetAuthenticationType(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties == null)
                return string.Empty;

            if (!connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
                return string.Empty;

            return (connectionProperties["Authentication"] as AuthenticationProperty).AuthType;

        }

        /// <summary>
        /// Unlike the other string[] scans, an entry with an empty value is still examined here. A
        /// bare _authModeString key ending in '=' means OS authentication.
        /// </summary>
        protected override string GetAuthenticationType(string[] connectionProperties)
        {
            if (connectionProperties == null)
                return string.Empty;

            foreach (var p in connectionProperties)
            {
                if (!string.IsNullOrEmpty(p))
                {
                    var index = p.IndexOf('=');
                    if (index == -1) continue;
                    var key = p.Substring(0, index);
                    if (index == p.Length - 1)
                    {
                        // If connection file contains only AUTHENTICATION_MODE= (i.e. Missing all attributes about authentication mode), then connection truned out to be OSA.
                        if (string.Equals(key, _authModeString, StringComparison.OrdinalIgnoreCase))
                            return DatabaseConnectionViewRes.OSAuthentication;
                    }
                    else
                    {
                        // value for the given key
                        var value = p.Substring(index + 1, p.Length - index - 1);

                        // authentication mode
                        if (string.Equals(key, _authModeString, StringComparison.OrdinalIgnoreCase))
                        {
                            // database authentication
                            if (string.Equals(value, _dbmsString, StringComparison.OrdinalIgnoreCase))
                            {
                                return DatabaseConnectionViewRes.DBAuthentication;
                            }
                            // operating system authentication
                            else if (string.Equals(value, _osaString, StringComparison.OrdinalIgnoreCase))
                            {
                                return DatabaseConnectionViewRes.OSAuthentication;
                            }

                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Saved credentials count only under database authentication. Any other mode, or a missing
        /// or wrongly typed entry, reads as false.
        /// </summary>
        protected override bool GetSaveCredentials(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties == null)
                return false;

            if (!connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
                return false;

            if (!(connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
                return false;

            return (connectionProperties["Authentication"] as AuthenticationProperty).SaveCredentials;
        }

        /// <summary>
        /// Dameng Dm
        /// </summary>
        protected override string GetDBPlatform()
        {
            // The platform name this model reports to the base connection model.
            return "Dameng";
        }

        #endregion
    }
}
