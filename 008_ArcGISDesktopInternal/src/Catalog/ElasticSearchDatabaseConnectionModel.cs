/*
 * Describes an Elasticsearch connection for the catalog's connection form, using a host URL and
 * either basic or API-key authentication instead of a server and database. GetConnectionProperties
 * lists the fields, PopulateConnectionProperties fills the property dictionary from a host URL, an
 * authentication code and credentials, and the dictionary getters read those properties back. The
 * string-array overloads scan saved "key=value" entries and return the first match for a key. The
 * database name is always empty, and so is the server name from saved entries, so the host URL
 * carries the connection's location.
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
    class ElasticSearchDatabaseConnectionModel : DatabaseConnectionModel
    {
        public string DatabasePlatform { get; private set; } = string.Empty;

        /// <summary>
        /// Null arguments leave the current services in place. A non-null ServerConnectionService
        /// is the one GetPassword later uses for decryption.
        /// </summary>
        public ElasticSearchDatabaseConnectionModel(IServerConnectionService serverConnectionService = null, IDatabaseConnectionService databaseConnectionService = null)
        {
            if (serverConnectionService != null)
                ServerConnectionService = serverConnectionService;
            if (databaseConnectionService != null)
                DatabaseConnectionService = databaseConnectionService;
        }

        /// <summary>
        /// Three field descriptions in display order: the host URL text box, an authentication
        /// chooser offering basic authentication and API key with basic preselected, and the
        /// connection file name box. Unlike DB2 there is no optional-parameter list.
        /// </summary>
        public override ConnectionPropertyInfoBase[] GetConnectionProperties()
        {
            return new ConnectionPropertyInfoBase[] {
          new TextBoxPropertyInfo(DatabaseConnectionViewRes.NoSQLDBHostURLLabel,
                                  "",
                                  true),
          new AuthenticationPropertyInfo(new ObservableCollection<string> { DatabaseConnectionViewRes.NoSQLDatabaseBasicAuthentication,
                                                                            DatabaseConnectionViewRes.APIKeyService},
                                         DatabaseConnectionViewRes.NoSQLDatabaseBasicAuthentication),
          new ConnFileNamePropertyInfo(DatabaseConnectionViewRes.ConnectionFileNameLabel,
                                       "")
            };
        }

        /// <summary>
        /// firstProperty is read according to the authentication kind: with authType 10 it is the
        /// basic username, and with 12 it is the API key. The databaseName argument is not used. A
        /// null dictionary is ignored, and an entry that is missing or of another type is skipped.
        /// </summary>
        public override void PopulateConnectionProperties(string hostURL, string databaseName, int authType, string firstProperty, SecureString password, IDictionary<string, ConnectionPropertyBase> properties)
        {
            if (properties == null)
                return;

            // The host URL is stored as given, and a null or empty URL leaves the current value.
            if (!String.IsNullOrEmpty(hostURL))
                if (properties.ContainsKey(DatabaseConnectionViewRes.NoSQLDBHostURLLabel))
                    if (properties[DatabaseConnectionViewRes.NoSQLDBHostURLLabel] is TextBoxProperty)
                        (properties[DatabaseConnectionViewRes.NoSQLDBHostURLLabel] as TextBoxProperty).TextBoxVal = hostURL;

            // A negative authType skips this block, and only 10 and 12 change the authentication
            // entry.
            if (authType >= 0)
                if (properties.ContainsKey("Authentication"))
                    if (properties["Authentication"] is AuthenticationProperty)
                        switch (authType)
                        {
                            // Basic authentication stores the supplied password only when it has
                            // at least one character, so an empty one keeps the existing password.
                            case 10:
                                (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.NoSQLDatabaseBasicAuthentication;
                                if (!String.IsNullOrEmpty(firstProperty))
                                {
                                    (properties["Authentication"] as AuthenticationProperty).NoSQLDBUsername = firstProperty;
                                    (properties["Authentication"] as AuthenticationProperty).SaveNoSQLDBBasicCredentials = true;
                                }
                                else
                                    (properties["Authentication"] as AuthenticationProperty).SaveNoSQLDBBasicCredentials = true;
                                if (password != null && password.Length > 0)
                                    (properties["Authentication"] as AuthenticationProperty).NoSQLDBPassword = password;
                                break;
                            // API-key authentication takes no password, so the password argument
                            // is not used in this case.
                            case 12:
                                (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.APIKeyService;
                                if (!String.IsNullOrEmpty(firstProperty))
                                {
                                    (properties["Authentication"] as AuthenticationProperty).NoSQLAPIKey = firstProperty;
                                    (properties["Authentication"] as AuthenticationProperty).SaveNoSQLAPIKeyCredentials = true;
                                }
                                else
                                    (properties["Authentication"] as AuthenticationProperty).SaveNoSQLAPIKeyCredentials = true;
                                break;
                            default:
                                break;
                        }
        }

        /// <summary>
        /// No derived resources exist here: nothing is enabled, and LoadDerived returns a completed
        /// task with an empty list.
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
        /// The username is only reported while basic authentication is selected; with the API key
        /// selected, the result is empty.
        /// </summary>
        public override string GetUsername(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties != null)
                if (connectionProperties.ContainsKey("Authentication"))
                    if (connectionProperties["Authentication"] is AuthenticationProperty)
                        if ((connectionProperties["Authentication"] as AuthenticationProperty).IsNoSQLDBBasicAuthentication)
                            return (connectionProperties["Authentication"] as AuthenticationProperty).NoSQLDBUsername;
            return string.Empty;
        }

        /// <summary>
        /// The password is returned only under basic authentication; otherwise a new empty
        /// SecureString is returned.
        /// </summary>
        public override SecureString GetPassword(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties != null)
                if (connectionProperties.ContainsKey("Authentication"))
                    if (connectionProperties["Authentication"] is AuthenticationProperty)
                        if ((connectionProperties["Authentication"] as AuthenticationProperty).IsNoSQLDBBasicAuthentication)
                            return (connectionProperties["Authentication"] as AuthenticationProperty).NoSQLDBPassword;
            return new SecureString();
        }

        /// <summary>
        /// Elasticsearch connections are not treated as geodatabases, and AllowsCustomProperties
        /// below also refuses custom properties.
        /// </summary>
        public override bool SupportsGeodatabase()
        {
            return false;
        }
        
        public override bool AllowsCustomProperties()
        {
            return false;
        }

        /// <summary>
        /// The short server name is the same flattened URL that GetServerName builds, not the raw
        /// host URL.
        /// </summary>
        public override string GetServerNameShort(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            return GetServerName(connectionProperties);
        }

        /// <summary>
        /// Returns true at the first entry keyed by the username, password or API-key key. Entries
        /// ending in '=' are skipped by the index check before the comparison, so a key present
        /// with an empty value does not stop the scan. With no such entry, the result is false.
        /// </summary>
        public override bool GetSaveCredentials(string[] connectionProperties)
        {
            if (connectionProperties != null)
                foreach (var prop in connectionProperties)
                    if (!string.IsNullOrEmpty(prop))
                    {
                        int equalsIndex = prop.IndexOf('=');
                        // equalsIndex > 0 rejects entries with no '=' (-1) and entries with an
                        // empty key (0), and the other test rejects an empty value. For "k=v",
                        // equalsIndex is 1, so the key is "k" and the value is "v". The scans
                        // below use the same check.
                        if (equalsIndex != prop.Length - 1 && equalsIndex > 0)
                        {
                            string key = prop.Substring(0, equalsIndex);
                            string val = prop.Substring(equalsIndex + 1, prop.Length - (equalsIndex + 1));
                            if (string.Equals(key, _userString, StringComparison.OrdinalIgnoreCase) || string.Equals(key, _passwordString, StringComparison.OrdinalIgnoreCase) || string.Equals(key, _apiKeyString, StringComparison.OrdinalIgnoreCase))
                                return !string.IsNullOrEmpty(val);
                        }
                    }
            return false;
        }

        /// <summary>
        /// Reads the host URL from the first saved entry keyed by _noSQLHostURLString. The URL is
        /// returned as stored, unlike the flattened form GetServerName produces.
        /// </summary>
        public override string GetHostURL(string[] connectionProperties)
        {
            if (connectionProperties != null)
                foreach (var prop in connectionProperties)
                    if (!string.IsNullOrEmpty(prop))
                    {
                        int equalsIndex = prop.IndexOf('=');
                        if (equalsIndex != prop.Length - 1 && equalsIndex > 0)
                        {
                            string key = prop.Substring(0, equalsIndex);
                            string val = prop.Substring(equalsIndex + 1, prop.Length - (equalsIndex + 1));
                            if (string.Equals(key, _noSQLHostURLString, StringComparison.OrdinalIgnoreCase))
                                return val;
                        }
                    }
            return string.Empty;

        }

        /// <summary>
        /// Reads the host URL straight from the text box property; a missing or other-typed entry
        /// gives an empty string.
        /// </summary>
        public override string GetHostURL(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties != null && connectionProperties.ContainsKey(DatabaseConnectionViewRes.NoSQLDBHostURLLabel) && connectionProperties[DatabaseConnectionViewRes.NoSQLDBHostURLLabel] is TextBoxProperty)
                return (connectionProperties[DatabaseConnectionViewRes.NoSQLDBHostURLLabel] as TextBoxProperty).TextBoxVal;
            return string.Empty;
        }

        protected override string GetDatabaseName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            //NoSQLDB with Elasticsearch doesn't have need for a selected database.
            return string.Empty;
        }
        protected override string GetDatabaseName(string[] connectionProperties)
        {
            //NoSQLDB with Elasticsearch doesn't have need for a selected database.
            return string.Empty;
        }

        protected override string GetServerName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties != null && connectionProperties.ContainsKey(DatabaseConnectionViewRes.NoSQLDBHostURLLabel) && connectionProperties[DatabaseConnectionViewRes.NoSQLDBHostURLLabel] is TextBoxProperty)
            {
                var hostURL = (connectionProperties[DatabaseConnectionViewRes.NoSQLDBHostURLLabel] as TextBoxProperty).TextBoxVal;
                hostURL = hostURL.Replace(".", "_");
                int slashIndex = hostURL.IndexOf("//");
                if(slashIndex > 0)
                    return hostURL.Remove(slashIndex, 2);
                return hostURL;
            }
            return string.Empty;
        }
        protected override string GetServerName(string[] connectionProperties)
        {
            //NoSQLDB with Elasticsearch doesn't have a standardized name other than the URL
            return string.Empty;
        }

        /// <summary>
        /// Same scan as GetHostURL(string[]), but for the key in _userString.
        /// </summary>
        protected override string GetUsername(string[] connectionProperties)
        {
            if (connectionProperties != null)
                foreach (var prop in connectionProperties)
                    if (!string.IsNullOrEmpty(prop))
                    {
                        int equalsIndex = prop.IndexOf('=');
                        if (equalsIndex != prop.Length - 1 && equalsIndex > 0)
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
        /// The first value keyed by _passwordString is decrypted through ServerConnectionService
        /// and copied one character at a time into a new SecureString. No match gives an empty
        /// SecureString.
        /// </summary>
        protected override SecureString GetPassword(string[] connectionProperties)
        {
            if (connectionProperties != null)
                foreach (var prop in connectionProperties)
                    if (!string.IsNullOrEmpty(prop))
                    {
                        int equalsIndex = prop.IndexOf('=');
                        if (equalsIndex != prop.Length - 1 && equalsIndex > 0)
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
        /// The API key is returned only while the API-key service is selected, and basic
        /// authentication yields an empty string.
        /// </summary>
        public override string GetAPIKey(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties != null)
                if (connectionProperties.ContainsKey("Authentication"))
                    if (connectionProperties["Authentication"] is AuthenticationProperty)
                        if ((connectionProperties["Authentication"] as AuthenticationProperty).IsNoSQLAPIKeyService)
                            return (connectionProperties["Authentication"] as AuthenticationProperty).NoSQLAPIKey;
            return string.Empty;
        }
        /// <summary>
        /// Scans saved entries for the key in _apiKeyString and returns the first value.
        /// GetAuthenticationType(string[]) also compares authentication-mode values against this
        /// same field.
        /// </summary>
        public override string GetAPIKey(string[] connectionProperties)
        {
            if (connectionProperties != null)
                foreach (var prop in connectionProperties)
                    if (!string.IsNullOrEmpty(prop))
                    {
                        int equalsIndex = prop.IndexOf('=');
                        if (equalsIndex != prop.Length - 1 && equalsIndex > 0)
                        {
                            string key = prop.Substring(0, equalsIndex);
                            string val = prop.Substring(equalsIndex + 1, prop.Length - (equalsIndex + 1));
                            if (string.Equals(key, _apiKeyString, StringComparison.OrdinalIgnoreCase))
                                return val;
                        }
                    }
            return string.Empty;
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
        /// Only the authentication-mode key decides the result, and the first such entry wins. A
        /// value equal to _apiKeyString, ignoring case, selects the API key, while an empty value
        /// or any other value falls back to basic authentication. With no authentication-mode
        /// entry, an empty string is returned. Unlike the other scans, entries ending in '=' are
        /// examined here.
        /// </summary>
        protected override string GetAuthenticationType(string[] connectionProperties)
        {
            if (connectionProperties != null)
                foreach (var prop in connectionProperties)
                    if (!string.IsNullOrEmpty(prop))
                    {
                        int equalsIndex = prop.IndexOf('=');
                        if (equalsIndex > 0)
                        {
                            string key = prop.Substring(0, equalsIndex);
                            if (equalsIndex == (prop.Length - 1))
                            {
                                if (string.Equals(key, _authModeString, StringComparison.OrdinalIgnoreCase))
                                    return DatabaseConnectionViewRes.NoSQLDatabaseBasicAuthentication;
                            }
                            else
                            {
                                string val = prop.Substring(equalsIndex + 1, prop.Length - (equalsIndex + 1));
                                if (string.Equals(key, _authModeString, StringComparison.OrdinalIgnoreCase))
                                {
                                    if (string.Equals(val, _noSQLBasicAutenticationString, StringComparison.OrdinalIgnoreCase))
                                        return DatabaseConnectionViewRes.NoSQLDatabaseBasicAuthentication;
                                    else if (string.Equals(val, _apiKeyString, StringComparison.OrdinalIgnoreCase))
                                        return DatabaseConnectionViewRes.APIKeyService;
                                    else
                                        return DatabaseConnectionViewRes.NoSQLDatabaseBasicAuthentication;
                                }
                            }
                        }
                    }
            return string.Empty;
        }

        /// <summary>
        /// Under basic authentication its own save flag is returned. Otherwise the result is true
        /// only when the API-key service is selected and its save flag is set, so any other
        /// selected kind gives false.
        /// </summary>
        protected override bool GetSaveCredentials(IDictionary<string, ConnectionPropertyBase> connectionProperties)
        {
            if (connectionProperties != null)
                if (connectionProperties.ContainsKey("Authentication"))
                    if (connectionProperties["Authentication"] is AuthenticationProperty)
                    {
                        if ((connectionProperties["Authentication"] as AuthenticationProperty).IsNoSQLDBBasicAuthentication)
                            return (connectionProperties["Authentication"] as AuthenticationProperty).SaveNoSQLDBBasicCredentials;
                        else
                            return (connectionProperties["Authentication"] as AuthenticationProperty).IsNoSQLAPIKeyService && (connectionProperties["Authentication"] as AuthenticationProperty).SaveNoSQLAPIKeyCredentials;
                    }
            return false;
        }
        protected override string GetDBPlatform()
        {
            return "Elasticsearch";
        }
    }
}
