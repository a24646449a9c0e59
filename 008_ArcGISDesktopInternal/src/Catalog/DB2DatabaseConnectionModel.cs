/*
 * Describes a DB2 connection for the catalog's connection form and converts between that form's
 * property dictionary and saved connection text. GetConnectionProperties lists the fields to show,
 * PopulateConnectionProperties fills the resulting properties from a server string, an
 * authentication code and credentials, and the dictionary getters read them back. GetServerName
 * rejoins the instance and optional parameters that PopulateConnectionProperties splits apart. The
 * string-array overloads scan "key=value" entries and take the first match for a key. Dictionary
 * entries are found under the data source label, "Authentication" and "Optional".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Security;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;

namespace ArcGIS.Desktop.Internal.Catalog
{
    class DB2DatabaseConnectionModel : DatabaseConnectionModel
    {
        /// <summary>
        /// Null arguments leave the current services in place. GetPassword reaches
        /// ServerConnectionService through the DatabaseConnectionModel type, so a service passed
        /// here replaces the one every model uses to decrypt stored passwords.
        /// </summary>
        public DB2DatabaseConnectionModel(IServerConnectionService serverConnectionService = null, IDatabaseConnectionService databaseConnectionService = null)
        {
            if (serverConnectionService != null)
                ServerConnectionService = serverConnectionService;
            if (databaseConnectionService != null)
                DatabaseConnectionService = databaseConnectionService;
        }

        /// <summary>
        /// Builds four field descriptions in display order. They are a data source text box, an
        /// authentication chooser offering database and operating-system authentication with
        /// database authentication preselected, a connection file name box, and an
        /// optional-parameter list holding the port and database entries. Each call returns new
        /// instances.
        /// </summary>
        public override ConnectionPropertyInfoBase[] GetConnectionProperties()
        {
            return new ConnectionPropertyInfoBase[] {
          new TextBoxPropertyInfo(DatabaseConnectionViewRes.DataSourceLabel,
                                  "",
                                  true),
          new AuthenticationPropertyInfo(new ObservableCollection<string> { DatabaseConnectionViewRes.DBAuthentication,
                                                                            DatabaseConnectionViewRes.OSAuthentication},
                                         DatabaseConnectionViewRes.DBAuthentication),
          new ConnFileNamePropertyInfo(DatabaseConnectionViewRes.ConnectionFileNameLabel,
                                       ""),
          new OptionalPropertyInfo(new ObservableCollection<string> { _portString, _databaseString}),
            };
        }

        /// <summary>
        /// Fills an existing property dictionary. A null dictionary is ignored, and any entry that
        /// is missing or of another type is skipped. The databaseName argument is not read here.
        /// </summary>
        public override void PopulateConnectionProperties(string serverName, string databaseName, int authType, string username, SecureString password, IDictionary<string, ConnectionPropertyBase> properties)
        {
            if (properties == null)
                return;

            if (!String.IsNullOrEmpty(serverName))
            {
                // The server string is the instance followed by ';'-separated optional parameters,
                // the form GetServerName produces. For "inst;a=1;b=2" the instance is "inst" and
                // optParams becomes "a=1;b=2", then "a=1,b=2" for ReplaceRecords. With no ';', the
                // whole string is the instance.
                int semicolonIndex = serverName.IndexOf(';');
                string instance = semicolonIndex == -1 ? serverName : serverName.Substring(0, semicolonIndex);
                string optParams = semicolonIndex == -1 ? string.Empty : serverName.Substring(semicolonIndex + 1, serverName.Length - (semicolonIndex + 1));
                optParams = optParams.Replace(';', ',');

                if (properties.ContainsKey(DatabaseConnectionViewRes.DataSourceLabel))
                    if (properties[DatabaseConnectionViewRes.DataSourceLabel] is TextBoxProperty)
                        (properties[DatabaseConnectionViewRes.DataSourceLabel] as TextBoxProperty).TextBoxVal = instance;
                // Only non-empty parameter text replaces the optional records, so existing records
                // stay when the server string has no ';' part or ends with one.
                if (!String.IsNullOrEmpty(optParams))
                    if (properties.ContainsKey("Optional"))
                        if (properties["Optional"] is OptionalProperty)
                            (properties["Optional"] as OptionalProperty).ReplaceRecords(optParams);
            }

            // A negative authType leaves authentication untouched. 1 selects database
            // authentication and 2 selects operating-system authentication, while any other value
            // changes nothing.
            if (authType >= 0)
                if (properties.ContainsKey("Authentication"))
                    if (properties["Authentication"] is AuthenticationProperty)
                        switch (authType)
                        {
                            case 1:
                                (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.DBAuthentication;
                                // SaveCredentials tracks whether anything was supplied. A username
                                // sets it true and an empty one sets it false, then a non-empty
                                // password sets it true again, so a password alone still marks the
                                // credentials as saved.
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
                            // Operating-system authentication leaves the username, password and
                            // save flag as they were.
                            case 2:
                                (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.OSAuthentication;
                                break;
                            default:
                                break;
                        }
        }

        /// <summary>
        /// DB2 has no derived resources: nothing is enabled for derivation, and LoadDerived returns
        /// an already completed task with an empty list.
        /// </summary>
        public override bool IsDerivedEnabled(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
        {
            return false;
        }

        public override Task<ObservableCollection<string>> LoadDerived(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
        {
            return Task.FromResult(new ObservableCollection<string>());
        }

        /// <summary>
        /// The username is only reported under database authentication. Operating-system
        /// authentication, a missing entry or a null dictionary give an empty string.
        /// </summary>
        public override string GetUsername(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties != null)
                if (connectionProperties.ContainsKey("Authentication"))
                    if (connectionProperties["Authentication"] is AuthenticationProperty)
                        if ((connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
                            return (connectionProperties["Authentication"] as AuthenticationProperty).DBMSUsername;
            return string.Empty;
        }

        /// <summary>
        /// As in GetUsername, the stored password is returned only for database authentication.
        /// Otherwise a new empty SecureString is returned.
        /// </summary>
        public override SecureString GetPassword(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties != null)
                if (connectionProperties.ContainsKey("Authentication"))
                    if (connectionProperties["Authentication"] is AuthenticationProperty)
                        if ((connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
                            return (connectionProperties["Authentication"] as AuthenticationProperty).DBMSPassword;
            return new SecureString();
        }

        public override bool SupportsGeodatabase()
        {
            return true;
        }

        public override bool AllowsCustomProperties()
        {
            return false;
        }

        /// <summary>
        /// Both database-name getters return an empty string, so no database name is derived from
        /// either form of properties.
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
        /// Rebuilds the server string from the data source value by appending ";Parameter=Value"
        /// for each optional record with a non-empty value, in record order. An instance "inst"
        /// with records a=1 and b empty gives "inst;a=1". If the data source entry is missing or
        /// not a text box, the result is empty even when optional records exist.
        /// </summary>
        protected override string GetServerName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties != null && connectionProperties.ContainsKey(DatabaseConnectionViewRes.DataSourceLabel) && connectionProperties[DatabaseConnectionViewRes.DataSourceLabel] is TextBoxProperty)
            {
                var instance = (connectionProperties[DatabaseConnectionViewRes.DataSourceLabel] as TextBoxProperty).TextBoxVal;
                if (connectionProperties.ContainsKey("Optional") && connectionProperties["Optional"] is OptionalProperty)
                {
                    foreach (OptionalProperty.Record record in (connectionProperties["Optional"] as OptionalProperty).Records)
                    {
                        if (!String.IsNullOrEmpty(record.Value))
                            instance += ";" + record.Parameter + "=" + record.Value;
                    }
                }
                return instance;
            }
            return string.Empty;
        }
        /// <summary>
        /// Scans "key=value" entries and returns the value of the first one whose key matches
        /// _databaseConnectionPropertiesString, ignoring case. Entries with no '=' or with nothing
        /// after it are skipped, so "k=" never matches. An empty string comes back when nothing
        /// matches.
        /// </summary>
        protected override string GetServerName(string[] connectionProperties)
        {
            if (connectionProperties != null)
                foreach (var prop in connectionProperties)
                    if (!string.IsNullOrEmpty(prop))
                    {
                        int equalsIndex = prop.IndexOf('=');
                        if (equalsIndex != -1 && equalsIndex != prop.Length - 1)
                        {
                            string key = prop.Substring(0, equalsIndex);
                            string val = prop.Substring(equalsIndex + 1, prop.Length - (equalsIndex + 1));
                            if (string.Equals(key, _databaseConnectionPropertiesString, StringComparison.OrdinalIgnoreCase))
                                return val;
                        }
                    }
            return string.Empty;
        }

        /// <summary>
        /// Same scan as GetServerName(string[]), but for the key in _userString; the first matching
        /// entry wins.
        /// </summary>
        protected override string GetUsername(string[] connectionProperties)
        {
            if (connectionProperties != null)
                foreach (var prop in connectionProperties)
                    if (!string.IsNullOrEmpty(prop))
                    {
                        int equalsIndex = prop.IndexOf('=');
                        if (equalsIndex != -1 && equalsIndex != prop.Length - 1)
                        {
                            string key = prop.Substring(0, equalsIndex);
                            string val = prop.Substring(equalsIndex + 1, prop.Length - (equalsIndex + 1));
                            if (string.Equals(key, _userString, StringComparison.OrdinalIgnoreCase))
                                return val;
                        }
                    }
            return string.Empty;
        }
        /// <summary>
        /// The matching value is passed through ServerConnectionService.PasswordDecodeDecrypt, and
        /// the result is copied character by character into a new SecureString. Only the first
        /// entry keyed by _passwordString is used; no match yields an empty SecureString.
        /// </summary>
        protected override SecureString GetPassword(string[] connectionProperties)
        {
            if (connectionProperties != null)
                foreach (var prop in connectionProperties)
                    if (!string.IsNullOrEmpty(prop))
                    {
                        int equalsIndex = prop.IndexOf('=');
                        if (equalsIndex != -1 && equalsIndex != prop.Length - 1)
                        {
                            string key = prop.Substring(0, equalsIndex);
                            string val = prop.Substring(equalsIndex + 1, prop.Length - (equalsIndex + 1));
                            if (string.Equals(key, _passwordString, StringComparison.OrdinalIgnoreCase))
                            {
                                var decrypted = DatabaseConnectionModel.ServerConnectionService.PasswordDecodeDecrypt(val);
                                var password = new SecureString();
                                foreach (char c in decrypted) { password.AppendChar(c); }
                                return password;
                            }
                        }
                    }
            return new SecureString();
        }

        /// <summary>
        /// Returns the selected authentication label as stored, whichever kind is selected.
        /// </summary>
        protected override string GetAuthenticationType(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties != null)
                if (connectionProperties.ContainsKey("Authentication"))
                    if (connectionProperties["Authentication"] is AuthenticationProperty)
                        return (connectionProperties["Authentication"] as AuthenticationProperty).AuthType;
            return string.Empty;
        }
        /// <summary>
        /// Unlike the other scans, an entry with an empty value still counts here: a bare
        /// authentication-mode key such as "k=" maps to operating-system authentication. A value
        /// matching _dbmsString maps to database authentication, and one matching _osaString maps
        /// to operating-system authentication, ignoring case. Any other value is passed over, and
        /// the scan continues with later entries.
        /// </summary>
        protected override string GetAuthenticationType(string[] connectionProperties)
        {
            if (connectionProperties != null)
                foreach (var prop in connectionProperties)
                    if (!string.IsNullOrEmpty(prop))
                    {
                        int equalsIndex = prop.IndexOf('=');
                        // Entries without '=' are skipped before the key is cut, since
                        // Substring(0, -1) would throw.
                        if (equalsIndex == -1) continue;
                        string key = prop.Substring(0, equalsIndex);
                        if (equalsIndex == (prop.Length - 1))
                        {
                            if (string.Equals(key, _authModeString, StringComparison.OrdinalIgnoreCase))
                                return DatabaseConnectionViewRes.OSAuthentication;
                        }
                        else
                        {
                            string val = prop.Substring(equalsIndex + 1, prop.Length - (equalsIndex + 1));
                            if (string.Equals(key, _authModeString, StringComparison.OrdinalIgnoreCase))
                            {
                                if (string.Equals(val, _dbmsString, StringComparison.OrdinalIgnoreCase))
                                    return DatabaseConnectionViewRes.DBAuthentication;
                                else if (string.Equals(val, _osaString, StringComparison.OrdinalIgnoreCase))
                                    return DatabaseConnectionViewRes.OSAuthentication;
                            }
                        }
                    }
            return string.Empty;
        }

        /// <summary>
        /// Saving credentials is reported only under database authentication, so operating-system
        /// authentication always gives false.
        /// </summary>
        protected override bool GetSaveCredentials(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties != null)
                if (connectionProperties.ContainsKey("Authentication"))
                    if (connectionProperties["Authentication"] is AuthenticationProperty)
                        if ((connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
                            return (connectionProperties["Authentication"] as AuthenticationProperty).SaveCredentials;
            return false;
        }
        protected override string GetDBPlatform()
        {
            return "DB2";
        }
    }
}
