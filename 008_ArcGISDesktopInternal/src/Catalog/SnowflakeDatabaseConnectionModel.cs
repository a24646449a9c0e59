using System;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using System.Collections.ObjectModel;
using System.Security;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;


namespace ArcGIS.Desktop.Internal.Catalog
{
    // This class defines a database connection model for Snowflake.
    // For more information, see the Database Connections page from the ArcGIS Pro SDK Help.
    internal class SnowflakeDatabaseConnectionModel : DatabaseConnectionModel
    {
        // The default constructor for this class.
        // For more information, see the Database Connections page from the ArcGIS Pro SDK Help.
        public SnowflakeDatabaseConnectionModel(IServerConnectionService serverConnectionService = null, IDatabaseConnectionService databaseConnectionService = null)
        {
            // Null arguments leave the base class's services in place, so they are replaced only
            // when a service is supplied.
            if (serverConnectionService != null)
                ServerConnectionService = serverConnectionService;

            if (databaseConnectionService != null)
                DatabaseConnectionService = databaseConnectionService;
        }

        #region Base Overrides

        // This method gets definitions of the properties supported by this connection panel
        // to populate the connection panel's resolved properties.
        // For more information, see the Database Connections page from the ArcGIS Pro SDK Help. 
        public override ConnectionPropertyInfoBase[] GetConnectionProperties()
        {
            // The order of this array sets the order of the fields on the panel. Role defaults to
            // _publicString, and password sign-in is selected first.
            ConnectionPropertyInfoBase[] connProps = new ConnectionPropertyInfoBase[]{
                new TextBoxPropertyInfo(DatabaseConnectionViewRes.ServerInstanceLabel, ""),

                new AuthenticationPropertyInfo(new ObservableCollection<String>()
                { 
                    { DatabaseConnectionViewRes.UserAuthentication},
                    { DatabaseConnectionViewRes.BrowserBasedSSO},
                    { DatabaseConnectionViewRes.KeyPairAuthentication}
                }, DatabaseConnectionViewRes.UserAuthentication),
                new TextBoxPropertyInfo(DatabaseConnectionViewRes.RoleLabel, _publicString),
                new DerivedPropertyInfo(DatabaseConnectionViewRes.Database, DatabaseConnectionViewRes.AddDatabaseListErrorDBMS),

                new TextBoxPropertyInfo(DatabaseConnectionViewRes.SchemaLabel, ""),
                new TextBoxPropertyInfo(DatabaseConnectionViewRes.WarehouseLabel, ""),

                new ConnFileNamePropertyInfo(DatabaseConnectionViewRes.ConnectionFileNameLabel, ""),

                 // The user can modify the Value column and add more property/value pairs using the table control.
                 new OptionalPropertyInfo(new ObservableCollection<String>()
                 {
                    { _tokenString},
                    { _proxyString },
                    { _tracingString },
                    { _logLevelString },
                    { _logPathString }
                 })
            };
            return connProps;
        }

        // This method sets the values of the connection control based on the parsed connection string, if any,
        // and the connection properties stored by a user in the .sde file.
        // For more information, see the Database Connections page from the ArcGIS Pro SDK Help.
        public override void PopulateConnectionProperties(String serverName, String databaseName, int authType, String username, SecureString password, IDictionary<String, ConnectionPropertyBase> properties)
        {
            // With no property dictionary there is nothing to fill in, so the saved values are
            // ignored.
            if (null == properties)
            {
                return;
            }

            string role = string.Empty;
            string schema = string.Empty;
            string warehouse = string.Empty;
            string optional = string.Empty;

            // Parse for database connection properties.
            if (!string.IsNullOrEmpty(serverName) &&
                properties.ContainsKey(DatabaseConnectionViewRes.ServerInstanceLabel) &&
                properties[DatabaseConnectionViewRes.ServerInstanceLabel] is TextBoxProperty)
            {
                // The saved server value is a ';'-separated list of key=value pairs, the same form
                // GetServerName builds. Each recognized key is sent to its own field.
                string[] cpArr = serverName.Split(';');
                int index = -1;
                foreach (string cp in cpArr)
                {
                    index = cp.IndexOf('=');
                    // A pair with no '=', or with '=' as its first character, has no key and is
                    // skipped. A trailing '=' is still accepted and gives an empty value.
                    if (index > 0 && index <= cp.Length - 1)
                    {
                        string param = cp.Substring(0, index);
                        string val = string.Empty;
                        if (index < cp.Length - 1)
                        {
                            val = cp.Substring(index + 1, cp.Length - (index + 1));
                        }

                        if (string.Equals(param, _serverString, StringComparison.OrdinalIgnoreCase))
                        {
                            (properties[DatabaseConnectionViewRes.ServerInstanceLabel] as TextBoxProperty).TextBoxVal = val;
                        }
                        else if (string.Equals(param, _roleString, StringComparison.OrdinalIgnoreCase))
                        {
                            role = val;
                        }
                        else if (string.Equals(param, _schemaString, StringComparison.OrdinalIgnoreCase))
                        {
                            schema = val;
                        }
                        else if (string.Equals(param, _warehouseString, StringComparison.OrdinalIgnoreCase))
                        {
                            warehouse = val;
                        }
                        else if (!string.Equals(param, _authenticatorString, StringComparison.OrdinalIgnoreCase) &&
                                 !string.Equals(param, _driverString, StringComparison.OrdinalIgnoreCase) &&
                                 !string.Equals(param, _databaseString, StringComparison.OrdinalIgnoreCase))
                        {
                            // Assume that all other properties are optional.
                            if(string.IsNullOrEmpty(optional))
                            {
                                optional = param +"="+ val;
                            }
                            else
                            {
                                // Optional entries are joined with ',', not ';', because this is
                                // the record form ReplaceRecords takes. GetServerName writes them
                                // back into the connection string separated by ';'.
                                optional = optional + "," + param + "=" + val;
                            }
                        }
                    }
                }
            }

            // Parse for Optional property.
            if (!string.IsNullOrEmpty(optional) &&
                properties.ContainsKey("Optional") &&
                properties["Optional"] is OptionalProperty)
            {
                (properties["Optional"] as OptionalProperty).ReplaceRecords(optional);
            }

            // Parse for Role property.
            if (!string.IsNullOrEmpty(role) &&
                properties.ContainsKey(DatabaseConnectionViewRes.RoleLabel) &&
                properties[DatabaseConnectionViewRes.RoleLabel] is TextBoxProperty)
            {
                (properties[DatabaseConnectionViewRes.RoleLabel] as TextBoxProperty).TextBoxVal = role;
            }

            // Parse for Database property.
            if (!string.IsNullOrEmpty(databaseName) &&
                properties.ContainsKey(DatabaseConnectionViewRes.Database) &&
                properties[DatabaseConnectionViewRes.Database] is DerivedProperty)
            {
                (properties[DatabaseConnectionViewRes.Database] as DerivedProperty).DerivedVal = databaseName;
            }

            if (!string.IsNullOrEmpty(schema) &&
                properties.ContainsKey(DatabaseConnectionViewRes.SchemaLabel) &&
                properties[DatabaseConnectionViewRes.SchemaLabel] is TextBoxProperty)
            {
                (properties[DatabaseConnectionViewRes.SchemaLabel] as TextBoxProperty).TextBoxVal = schema;
            }

            if (!string.IsNullOrEmpty(warehouse) &&
                properties.ContainsKey(DatabaseConnectionViewRes.WarehouseLabel) &&
                properties[DatabaseConnectionViewRes.WarehouseLabel] is TextBoxProperty)
            {
                (properties[DatabaseConnectionViewRes.WarehouseLabel] as TextBoxProperty).TextBoxVal = warehouse;
            }

            // Set database principal related properties.
            if (authType >= 0 &&
                properties.ContainsKey("Authentication") &&
                properties["Authentication"] is AuthenticationProperty)
            {
                // The numbers match the authentication type codes named in the trailing comments.
                // Any other non-negative code leaves the authentication control unchanged.
                if (1 == authType) // AuthenticationTypes.DBMS
                {
                    (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.UserAuthentication;
                    if (!string.IsNullOrEmpty(username))
                    {
                        (properties["Authentication"] as AuthenticationProperty).DBMSUsername = username;
                        (properties["Authentication"] as AuthenticationProperty).SaveCredentials = true;
                    }
                    else
                    {
                        (properties["Authentication"] as AuthenticationProperty).SaveCredentials = false;
                    }

                    // A stored password also turns on SaveCredentials, even when no username was
                    // saved.
                    if (null != password && password.Length > 0)
                    {
                        (properties["Authentication"] as AuthenticationProperty).DBMSPassword = password;
                        (properties["Authentication"] as AuthenticationProperty).SaveCredentials = true;
                    }
                }
                else if (9 == authType) // AuthenticationTypes.OperatingSystemAuth
                {
                    (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.BrowserBasedSSO;
                    (properties["Authentication"] as AuthenticationProperty).SnowflakeAuthenticator = DatabaseConnectionViewRes.SnowflakeAuthenticatorBrowserSSO;
                    if (!string.IsNullOrEmpty(username))
                    {
                        (properties["Authentication"] as AuthenticationProperty).BrowserSSOUsername = username;
                        (properties["Authentication"] as AuthenticationProperty).SaveBrowserSSOCredentials = true;
                    }
                }
                else if (11 == authType) // AuthenticationTypes.DirectConnect
                {
                    (properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.KeyPairAuthentication;
                    (properties["Authentication"] as AuthenticationProperty).SnowflakeAuthenticator = DatabaseConnectionViewRes.SnowflakeAuthenticatorKeyPair;
                    if (!string.IsNullOrEmpty(username))
                    {
                        (properties["Authentication"] as AuthenticationProperty).DBMSUsername = username;
                        (properties["Authentication"] as AuthenticationProperty).SaveKeyPairPWCredentials = true;
                    }
                    else
                    {
                        (properties["Authentication"] as AuthenticationProperty).SaveKeyPairPWCredentials = false;
                    }

                    // For key-pair sign-in, the password slot holds the packed "contents;passcode"
                    // value. It is unpacked into the key file fields here.
                    if (null != password && password.Length > 0)
                    {
                        SetKeyFileContentsAndPasscode((properties["Authentication"] as AuthenticationProperty), password);
                        (properties["Authentication"] as AuthenticationProperty).SaveKeyPairPWCredentials = true;
                    }
                }
            }            
        }

        // This method gets whether to enable the derived database button to load a list of databases for the target DBMS.
        // For more information, see the Database Connections page from the ArcGIS Pro SDK Help.
        public override bool IsDerivedEnabled(String derivedResource, IDictionary<String, ConnectionPropertyBase> properties)
        {
            // Listing databases needs a server, a role and a chosen authentication before anything
            // is sent to the DBMS. The database field is not required, since it is the one being
            // filled.
            if (null == properties)
                return false;

            if (!properties.ContainsKey(DatabaseConnectionViewRes.ServerInstanceLabel)
                || !properties[DatabaseConnectionViewRes.ServerInstanceLabel].HasValue)
                return false;

            if (!properties.ContainsKey("Authentication")
                || !properties["Authentication"].HasValue)
                return false;

            if (!properties.ContainsKey(DatabaseConnectionViewRes.RoleLabel)
                || !properties[DatabaseConnectionViewRes.RoleLabel].HasValue)
                return false;

            return true;
        }

        // This method loads a collection of available derived database resources using the determined or stated authentication mode.
        // For more information, see the Database Connections page from the ArcGIS Pro SDK Help.
        public override async Task<ObservableCollection<String>> LoadDerived(String derivedResource, IDictionary<String, ConnectionPropertyBase> properties)
        {
            // The server name passed here is the full connection string built by GetServerName, so
            // role, schema, warehouse, authenticator and optional entries all reach the list
            // request.
            String serverName = GetServerName(properties);
            String username = GetUsername(properties);
            SecureString password = GetPassword(properties);
            int authType = DatabaseConnectionUtil.GetAuthenticationType(GetAuthenticationType(properties));

            var dbList = await GetDatabaseListAsync("Snowflake", serverName, username, password, authType);
            return dbList;
        }

        #endregion

        #region Database Connection Properties Manipulation And Parsing

        // This method determines whether the connection properties have a valid login user name.
        // For more information, see the Database Connections page from the ArcGIS Pro SDK Help.
        public override String GetUsername(IDictionary<String, ConnectionPropertyBase> connectionProperties)
        {
            if (null == connectionProperties ||
                !connectionProperties.ContainsKey("Authentication") ||
                !(connectionProperties["Authentication"] is AuthenticationProperty))
            {
                return string.Empty;
            }

            // Key-pair sign-in uses the same DBMS username field as password sign-in. Only browser
            // SSO keeps its own username.
            if ((connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication ||
                (connectionProperties["Authentication"] as AuthenticationProperty).IsKeyPairAuthentication)
            {
                return (connectionProperties["Authentication"] as AuthenticationProperty).DBMSUsername;
            }
            else if ((connectionProperties["Authentication"] as AuthenticationProperty).IsBrowserSSOAuthentication)
            {
                return (connectionProperties["Authentication"] as AuthenticationProperty).BrowserSSOUsername;
            }
            else
            {
                return string.Empty;
            }
        }

        // This method determines whether the connection properties have a valid login user password.
        // For more information, see the Database Connections page from the ArcGIS Pro SDK Help.
        public override SecureString GetPassword(IDictionary<String, ConnectionPropertyBase> connectionProperties)
        {
            if (null == connectionProperties ||
                !connectionProperties.ContainsKey("Authentication") ||
                !(connectionProperties["Authentication"] is AuthenticationProperty))
            {
                return new SecureString();
            }

            if ((connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
            {
                return (connectionProperties["Authentication"] as AuthenticationProperty).DBMSPassword;
            }
            else if ((connectionProperties["Authentication"] as AuthenticationProperty).IsBrowserSSOAuthentication)
            {
                return new SecureString();
            }
            else if ((connectionProperties["Authentication"] as AuthenticationProperty).IsKeyPairAuthentication)
            {
                // For key-pair sign-in, the key contents and passcode are returned packed as the
                // password, so they travel wherever a password goes.
                return GetKeyFileContentsAndPasscode(connectionProperties);
            }
            else
            {
                return new SecureString();
            }
        }

        /// <summary>
        /// Packs the key file contents and, if one is set, the passcode into a single SecureString
        /// as "contents;passcode", so both can travel through the one password slot.
        /// SetKeyFileContentsAndPasscode reverses this by splitting at the first ';'. If the key
        /// contents are empty, the result is empty and any passcode is dropped.
        /// </summary>
        private static SecureString GetKeyFileContentsAndPasscode(IDictionary<String, ConnectionPropertyBase> connectionProperties)
        {
            if (null == connectionProperties ||
                !connectionProperties.ContainsKey("Authentication") ||
                !(connectionProperties["Authentication"] is AuthenticationProperty))
            {
                return new SecureString();
            }

            SecureString keyFileContents = GetKeyFileContents(connectionProperties);
            SecureString keyFileContentsAndPasscode = new SecureString();
            if (keyFileContents.Length > 0)
            {
                IntPtr ptr = Marshal.SecureStringToBSTR(keyFileContents);
                try
                {
                    string myString = Marshal.PtrToStringBSTR(ptr);
                    // The BSTR is freed as soon as it has been copied, and ptr is reset to zero so
                    // the finally block does not free the same memory a second time.
                    Marshal.ZeroFreeBSTR(ptr);
                    ptr = IntPtr.Zero;
                    foreach (char c in myString)
                    {
                        keyFileContentsAndPasscode.AppendChar(c);
                    }

                    SecureString keyFilePasscode = GetKeyFilePasscode(connectionProperties);
                    if (keyFilePasscode.Length > 0)
                    {
                        // The ';' separator is added only when a passcode exists, so a key with no
                        // passcode is stored as the contents alone.
                        keyFileContentsAndPasscode.AppendChar(';');

                        ptr = Marshal.SecureStringToBSTR(keyFilePasscode);
                        string myString2 = Marshal.PtrToStringBSTR(ptr);
                        Marshal.ZeroFreeBSTR(ptr);
                        ptr = IntPtr.Zero;
                        foreach (char c2 in myString2)
                        {
                            keyFileContentsAndPasscode.AppendChar(c2);
                        }
                    }
                }
                finally
                {
                    Marshal.ZeroFreeBSTR(ptr);
                }
            }
            // keyFileContentsAndPasscode is assigned a new SecureString above and is never null at
            // this point.
            return (keyFileContentsAndPasscode == null) ? new SecureString() : keyFileContentsAndPasscode;
        }

        private static SecureString GetKeyFileContents(IDictionary<String, ConnectionPropertyBase> connectionProperties)
        {
            if (null == connectionProperties ||
                !connectionProperties.ContainsKey("Authentication") ||
                !(connectionProperties["Authentication"] is AuthenticationProperty))
            {
                return new SecureString();
            }

            if ((connectionProperties["Authentication"] as AuthenticationProperty).IsKeyPairAuthentication)
            {
                return (connectionProperties["Authentication"] as AuthenticationProperty).KeyFileContents;
            }
            else
            {
                return new SecureString();
            }
        }

        private static SecureString GetKeyFilePasscode(IDictionary<String, ConnectionPropertyBase> connectionProperties)
        {
            if (null == connectionProperties ||
                !connectionProperties.ContainsKey("Authentication") ||
                !(connectionProperties["Authentication"] is AuthenticationProperty))
            {
                return new SecureString();
            }

            if ((connectionProperties["Authentication"] as AuthenticationProperty).IsKeyPairAuthentication)
            {
                return (connectionProperties["Authentication"] as AuthenticationProperty).KeyFilePasscode;
            }
            else
            {
                return new SecureString();
            }
        }

        /// <summary>
        /// Splits the value written by GetKeyFileContentsAndPasscode at its first ';'. Everything
        /// before it becomes the key contents and everything after it becomes the passcode. For
        /// "abc;pw" this gives contents "abc" and passcode "pw". For "abc" or "abc;" the passcode
        /// is reset to empty. Nothing happens unless key-pair authentication is already selected,
        /// which is why PopulateConnectionProperties sets the authenticator before calling this.
        /// </summary>
        private static void SetKeyFileContentsAndPasscode(AuthenticationProperty authenticationProperty, SecureString keyFileContentsAndPasscode)
        {
            if (authenticationProperty.IsKeyPairAuthentication)
            {
                if (keyFileContentsAndPasscode.Length > 0)
                {
                    string myString = string.Empty;
                    IntPtr ptr = Marshal.SecureStringToBSTR(keyFileContentsAndPasscode);
                    try
                    {
                        myString = Marshal.PtrToStringBSTR(ptr);
                    }
                    finally
                    {
                        Marshal.ZeroFreeBSTR(ptr);
                    }

                    // Parse myString with ";"
                    SecureString keyFileContents = new SecureString();
                    foreach (char c in myString)
                    {
                        if (c.Equals(';'))
                        {
                            break;
                        }
                        keyFileContents.AppendChar(c);
                    }
                    authenticationProperty.KeyFileContents = keyFileContents;

                    int index = myString.IndexOf(";");
                    // A ';' in the last position means there is no passcode. Checking that the
                    // index is before the last character keeps the Substring from returning an
                    // empty string as the passcode.
                    if (index >= 0 && index < myString.Length - 1)
                    {
                        SecureString keyFilePasscode = new SecureString();
                        string s = myString.Substring(index + 1, myString.Length - (index + 1));
                        foreach (char c in s)
                        {
                            keyFilePasscode.AppendChar(c);
                        }
                        authenticationProperty.KeyFilePasscode = keyFilePasscode;
                    }
                    else
                    {
                        // no passcode
                        authenticationProperty.KeyFilePasscode = new SecureString();
                    }
                }
                else
                {
                    // With empty input only the contents are cleared, and any passcode already on
                    // the property is kept.
                    authenticationProperty.KeyFileContents = new SecureString();
                }
            }
        }

        public override bool SupportsGeodatabase()
        {
            return false; // Snowflake does not support enterprise geodatabases.
        }

        // This method determines whether the connection supports custom connection properties.
        // For example, when connecting to an Access database, the database file has to be specified.
        // If a connection type does not support custom properties, return false.
        // For more information, see the Database Connections page from the ArcGIS Pro SDK Help.
        public override bool AllowsCustomProperties()
        {
            return true;
        }

        // This method parses the database name from the Connection Properties dictionary.
        // This value is retrieved from a control on the connection panel. The SDK connection page knows how to retrieve the correct value
        // based on the target database platform.
        protected override String GetDatabaseName(IDictionary<String, ConnectionPropertyBase> connectionProperties)
        {
            if (null == connectionProperties ||
                !connectionProperties.ContainsKey(DatabaseConnectionViewRes.Database) ||
                !(connectionProperties[DatabaseConnectionViewRes.Database] is DerivedProperty))
            {
                return string.Empty;
            }

            return (connectionProperties[DatabaseConnectionViewRes.Database] as DerivedProperty).DerivedVal;
        }

        // This method parses the database name from the connection properties scheme.
        // This value is retrieved from a connection string. The SDK connection page knows how to parse the database name based on the expected scheme.
        protected override String GetDatabaseName(String[] connectionProperties)
        {
            if (null == connectionProperties)
            {
                return string.Empty;
            }

            int index = -1;
            foreach (string cp in connectionProperties)
            {
                if (!string.IsNullOrEmpty(cp))
                {
                    index = cp.IndexOf('=');
                    // Entries that lack '=' or have nothing after '=' are skipped.
                    if (index != -1 && index != cp.Length - 1) // Not at the end of the string.
                    {
                        string param = cp.Substring(0, index);
                        string cp_rest = cp.Substring(index + 1, cp.Length - (index + 1));

                        // Look for the database inside the database connection properties.
                        if (string.Equals(param, _databaseConnectionPropertiesString, StringComparison.OrdinalIgnoreCase))
                        {
                            // The database is nested inside the database connection properties
                            // entry as its own ';'-separated key=value list. Only the first
                            // database key found is returned.
                            string[] dbProperties = cp_rest.Split(';');
                            foreach (string s in dbProperties)
                            {
                                index = s.IndexOf('=');
                                if (index >= 0 && index < s.Length - 1)
                                {
                                    param = s.Substring(0, index);
                                    string dbValue = s.Substring(index + 1, s.Length - (index + 1));
                                    if (string.Equals(param, _databaseString, StringComparison.OrdinalIgnoreCase))
                                    {
                                        return dbValue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return string.Empty;
        }

        public override String GetServerNameShort(IDictionary<String, ConnectionPropertyBase> connectionProperties)
        {
            // Takes the second ';'-separated segment of the built server string, which
            // GetServerName always makes the "Server=..." part because the driver part comes
            // first. Cutting at the first '.' keeps only the leading label of the host. For
            // "Driver=SnowflakeDSIIDriver;Server=acct.region.host" this gives "Server=acct" and
            // the method returns "acct".
            string serverName = GetServerName(connectionProperties).Split(';')[1].Split('.')[0];

            string pattern = "Server=";
            // When the pattern is absent, IndexOf returns -1, so after the length is added the
            // substring starts at offset 6.
            int index = serverName.IndexOf(pattern, StringComparison.InvariantCultureIgnoreCase);
            index += pattern.Length;

            return serverName.Substring(index);
        }

        // This method parses the server name from the connection properties scheme.
        // This value is retrieved from a connection string. The SDK connection page knows how to parse the server name based on the expected scheme.
        protected override String GetServerName(IDictionary<String, ConnectionPropertyBase> connectionProperties)
        {
            if (null == connectionProperties ||
                !connectionProperties.ContainsKey(DatabaseConnectionViewRes.ServerInstanceLabel) ||
                !(connectionProperties[DatabaseConnectionViewRes.ServerInstanceLabel] is TextBoxProperty))
            {
                return string.Empty;
            }

            string server_name = (connectionProperties[DatabaseConnectionViewRes.ServerInstanceLabel] as TextBoxProperty).TextBoxVal;

            string pdbRole = string.Empty;
            if (connectionProperties.ContainsKey(DatabaseConnectionViewRes.RoleLabel) &&
                connectionProperties[DatabaseConnectionViewRes.RoleLabel] is TextBoxProperty)
            {
                pdbRole = (connectionProperties[DatabaseConnectionViewRes.RoleLabel] as TextBoxProperty).TextBoxVal;
            }
            string role = (String.IsNullOrEmpty(pdbRole)) ? string.Empty : ";Role=" + pdbRole;

            string databaseName = GetDatabaseName(connectionProperties);
            string database = (String.IsNullOrEmpty(databaseName)) ? string.Empty : ";Database=" + databaseName;

            string schemaValue = string.Empty;
            if (connectionProperties.ContainsKey(DatabaseConnectionViewRes.SchemaLabel) &&
                connectionProperties[DatabaseConnectionViewRes.SchemaLabel] is TextBoxProperty)
            {
                schemaValue = (connectionProperties[DatabaseConnectionViewRes.SchemaLabel] as TextBoxProperty).TextBoxVal;
            }
            string schema = (String.IsNullOrEmpty(schemaValue)) ? string.Empty : ";Schema=" + schemaValue;

            string warehouseValue = string.Empty;
            if (connectionProperties.ContainsKey(DatabaseConnectionViewRes.WarehouseLabel) &&
                connectionProperties[DatabaseConnectionViewRes.WarehouseLabel] is TextBoxProperty)
            {
                warehouseValue = (connectionProperties[DatabaseConnectionViewRes.WarehouseLabel] as TextBoxProperty).TextBoxVal;
            }
            string warehouse = (String.IsNullOrEmpty(warehouseValue)) ? string.Empty : ";Warehouse=" + warehouseValue;

            string authenticator = string.Empty;
            string authType = GetAuthenticationType(connectionProperties);
            // Password sign-in adds no Authenticator key. The two other sign-in methods are told
            // apart by the authenticator value.
            if (string.Equals(authType, DatabaseConnectionViewRes.BrowserBasedSSO))
            {
                authenticator = ";Authenticator=externalbrowser";
            }
            else if (string.Equals(authType, DatabaseConnectionViewRes.KeyPairAuthentication))
            {
                authenticator = ";Authenticator=snowflake_jwt";
            }

            string optional = string.Empty;
            if (connectionProperties.ContainsKey("Optional") && connectionProperties["Optional"] is OptionalProperty)
            {
                foreach (OptionalProperty.Record rec in (connectionProperties["Optional"] as OptionalProperty).Records)
                {
                    // Optional rows with an empty value are dropped, so clearing a value removes
                    // its key from the string.
                    if (!string.IsNullOrEmpty(rec.Value))
                    {
                        optional = optional + ";" + rec.Parameter + "=" + rec.Value;
                    }
                }
            }


            // The driver entry has to come first, because GetServerNameShort reads the server from
            // the second segment.
            string driverStr = _driverString + "=SnowflakeDSIIDriver";
            var result = $"{driverStr};{_serverString}={server_name}{role}{database}{schema}{warehouse}{authenticator}{optional}";

            return result; 
                       
        }        

        // This method parses the server name from the connection properties scheme.
        // This value is retrieved from a connection string. The SDK connection page knows how to parse the server name based on the expected scheme.
        protected override String GetServerName(String[] connectionProperties)
        {
            if (null == connectionProperties)
            {
                return string.Empty;
            }

            int index = -1;
            foreach (string cp in connectionProperties)
            {
                if (!string.IsNullOrEmpty(cp))
                {
                    index = cp.IndexOf('=');
                    if (index != -1 && index != cp.Length - 1) // Not at the end of the string.
                    {
                        string param = cp.Substring(0, index);
                        string val = cp.Substring(index + 1, cp.Length - (index + 1));

                        // The whole database connection properties value is returned unparsed as
                        // the server name, and PopulateConnectionProperties then splits it into
                        // fields.
                        if (string.Equals(param, _databaseConnectionPropertiesString, StringComparison.OrdinalIgnoreCase))
                        {
                            return val;
                        }                        
                    }
                }
            }
            return string.Empty;
        }

        // This method parses the username from the connection properties scheme.
        // This value is retrieved from a connection string. The SDK connection page knows how to parse the database name based on the expected scheme.
        protected override String GetUsername(String[] connectionProperties)
        {
            if (null == connectionProperties)
            {
                return string.Empty;
            }

            int index = -1;
            foreach (string cp in connectionProperties)
            {
                if (!string.IsNullOrEmpty(cp))
                {
                    index = cp.IndexOf('=');
                    if (index != -1 && index != cp.Length - 1) // Not at the end of the string.
                    {
                        string param = cp.Substring(0, index);
                        string val = cp.Substring(index + 1, cp.Length - (index + 1));

                        if (string.Equals(param, _userString, StringComparison.OrdinalIgnoreCase))
                        {
                            return val;
                        }
                    }
                }
            }
            return string.Empty;
        }

        // This method parses the password from the connection properties scheme.
        // This value is retrieved from a connection string. The SDK connection page knows how to parse the database name based on the expected scheme.
        protected override SecureString GetPassword(String[] connectionProperties)
        {
            if (null == connectionProperties)
            {
                return new SecureString();
            }

            int index = -1;
            foreach (string cp in connectionProperties)
            {
                if (!string.IsNullOrEmpty(cp))
                {
                    index = cp.IndexOf('=');
                    if (index != -1 && index != cp.Length - 1) // Not at the end of the string.
                    {
                        string param = cp.Substring(0, index);
                        string val = cp.Substring(index + 1, cp.Length - (index + 1));

                        if (string.Equals(param, _passwordString, StringComparison.OrdinalIgnoreCase))
                        {
                            // The password stored in the connection string is encoded, so it is
                            // decoded through ServerConnectionService before it is copied into the
                            // SecureString.
                            string decodedPW = ServerConnectionService.PasswordDecodeDecrypt(val);
                            SecureString ss = new SecureString();
                            foreach (char c in decodedPW)
                            {
                                ss.AppendChar(c);
                            }
                            return ss;
                        }
                    }
                }
            }
            return new SecureString();
        }

        // This method parses the authentication type from the connection properties dictionary.
        // This value is retrieved from a control on the connection panel. Since the control already has the required format,
        // no extra work is done by this method.
        protected override String GetAuthenticationType(IDictionary<String, ConnectionPropertyBase> connectionProperties)
        {
            if (null == connectionProperties ||
                !connectionProperties.ContainsKey("Authentication") ||
                !(connectionProperties["Authentication"] is AuthenticationProperty))
            {
                return string.Empty;
            }

            return (connectionProperties["Authentication"] as AuthenticationProperty).AuthType;
        }

        // This method parses the authentication type from the connection properties scheme.
        // This value is retrieved from a connection string. The SDK connection page knows how to parse the database name based on the expected scheme.
        protected override String GetAuthenticationType(String[] connectionProperties)
        {
            if (null == connectionProperties)
            {
                return DatabaseConnectionViewRes.UserAuthentication;
            }

            int index = -1;
            foreach (string cp in connectionProperties)
            {
                if (!string.IsNullOrEmpty(cp))
                {
                    index = cp.IndexOf('=');
                    if (index != -1 && index != cp.Length - 1) // Not at the end of the string.
                    {
                        string param = cp.Substring(0, index);
                        string val = cp.Substring(index + 1, cp.Length - (index + 1));

                        // Both the panel's authenticator value and the form written into the
                        // connection string are accepted for each method. A missing key, or any
                        // value that matches neither, falls back to password sign-in.
                        if (string.Equals(param, _authModeString, StringComparison.OrdinalIgnoreCase))
                        {
                            if (string.Equals(val, _snowflakeBrowserBasedSsoString, StringComparison.OrdinalIgnoreCase) ||
                                string.Equals(val, _snowflakeBrowserBasedSSoStringFromConnString, StringComparison.OrdinalIgnoreCase))
                            {
                                return DatabaseConnectionViewRes.BrowserBasedSSO;
                            }
                            else if (string.Equals(val, _snowflakeKeyPairString, StringComparison.OrdinalIgnoreCase) ||
                                    string.Equals(val, _snowflakeKeyPairStringFromConnString, StringComparison.OrdinalIgnoreCase))
                            {
                                return DatabaseConnectionViewRes.KeyPairAuthentication;
                            }
                            else
                            {
                                return DatabaseConnectionViewRes.UserAuthentication;
                            }
                        }
                    }
                }
            }
            return DatabaseConnectionViewRes.UserAuthentication; 
        }

        // This method determines whether the database principal defined by the connection properties has the permission to save credentials.
        // This is a security setting since not every database principal is authorized to persist login credentials.
        protected override bool GetSaveCredentials(IDictionary<String, ConnectionPropertyBase> connectionProperties)
        {
            if (null == connectionProperties ||
                !connectionProperties.ContainsKey("Authentication") ||
                !(connectionProperties["Authentication"] is AuthenticationProperty))
            {
                return false;
            }

            if ((connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication)
            {
                return (connectionProperties["Authentication"] as AuthenticationProperty).SaveCredentials;
            }
            else if ((connectionProperties["Authentication"] as AuthenticationProperty).IsBrowserSSOAuthentication)
            {
                return (connectionProperties["Authentication"] as AuthenticationProperty).SaveBrowserSSOCredentials;
            }
            else if ((connectionProperties["Authentication"] as AuthenticationProperty).IsKeyPairAuthentication)
            {
                return (connectionProperties["Authentication"] as AuthenticationProperty).SaveKeyPairPWCredentials;
            }
            else
            {
                return false;
            }
        }

        // This method determines the underlying database platform.
        protected override String GetDBPlatform()
        {
            return "Snowflake";
        }

        #endregion
    }
}
