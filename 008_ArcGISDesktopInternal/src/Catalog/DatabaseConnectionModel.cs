/*
 * Turns connection details, taken either from a dictionary of connection-dialog properties or from
 * an array of NAME=VALUE strings, into the values needed to create, describe and name database
 * connection files. Subclasses supply the platform-specific pieces through the abstract getters,
 * and the public methods here combine them in a fixed path: read the values, pick and validate a
 * connection file name, then call the database connection service on the QueuedTask thread. The
 * password travels as a BSTR that is zeroed and freed in a finally block. Afterwards the last-used
 * values are saved to user settings and the resulting item is selected, or renamed and reselected,
 * in the active catalog window. NoSQL connections follow the same path, using a host URL and API
 * key in place of server and database, and all subclasses share the statically cached service
 * references.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading.Tasks;
using Item = ArcGIS.Desktop.Core.Item;

namespace ArcGIS.Desktop.Internal.Catalog
{
	/// <summary>
	/// Base for one database platform's connection model; a subclass implements the abstract
	/// getters, and the concrete methods here call them in order to build hints, fill dialog
	/// properties and create connection files.
	/// </summary>
	internal abstract class DatabaseConnectionModel : IDatabaseConnectionModelContainer
	{
		#region Constants
		/// <summary>
		/// Property keys and values shared with subclasses, which use them to read and write
		/// connection properties; keys are compared case-insensitively where this class parses
		/// NAME=VALUE entries.
		/// </summary>
		protected const string _portString = "Port";
		protected const string _passwordString = "PASSWORD";
		protected const string _userString = "USER";
		protected const string _authModeString = "AUTHENTICATION_MODE";
		protected const string _dbmsString = "DBMS";
		protected const string _osaString = "OSA";
		protected const string _databaseString = "Database";
		protected const string _databaseConnectionPropertiesString = "DB_CONNECTION_PROPERTIES";
		protected const string _serverString = "Server";
		protected const string _logLevelString = "LOGLEVEL";
		protected const string _logPathString = "LOGPATH";
		protected const string _roleString = "Role";
		protected const string _driverString = "Driver";
		protected const string _schemaString = "Schema";
		protected const string _tracingString = "TRACING";
		protected static Core.IArcGISSearch _searchModule;
		protected const string _additionalProjectsString = "ADDITIONALPROJECTS";
		protected const string _timeoutString = "TIMEOUT";
		protected const string _catalogString = "Catalog";
		protected const string _oAuthMechanismString = "OAuthMechanism";
		protected const string _defaultDatasetString = "DefaultDataset";
		protected const string _refreshTokenString = "RefreshToken";
		protected const string _asString = " as ";
		protected const string _tcpPortString = "tcp_port";
		protected const string _spatialTypesString = "SPATIALTYPES";
		protected const string _dbcName = "DBCName";
		protected const string _tdmstPortString = "TDMSTPortNumber";
		protected const string _microsoftEntraString = "AZURE_ACTIVE_DIRECTORY";
		protected const string _microsoftEntraPasswordString = "AZURE_ACTIVE_DIRECTORY_PASSWORD";
		protected const string _microsoftEntraIntString = "AZURE_ACTIVE_DIRECTORY_INTEGRATED";
		protected const string _sdeMicrosoftEntraString = "SDEAZUREAD";
		protected const string _encryptString = "Encrypt";
		protected const string _trustServerCertificateString = "TrustServerCertificate";
		protected const string _applicationIntentString = "ApplicationIntent";
		protected const string _multisubnetFailoverString = "MultisubnetFailover";
		protected const string _awsiamString = "AWSIAM";
		protected const string _dbUserString = "DbUser";
		protected const string _accessKeyIdString = "AccessKeyId";
		protected const string _iamString = "IAM";
		protected const string _rsDefaultPortNumber = "5439";
		protected const string _rsDefaultPortParamWithValue = "Port=5439";
		protected const string _snowflakeBrowserBasedSsoString = "SNOWFLAKE_BROWSER_BASED_SSO";
		protected const string _snowflakeBrowserBasedSSoStringFromConnString = "SNOWFLAKEBROWSERBASEDSSO";
		protected const string _snowflakeKeyPairString = "SNOWFLAKE_KEY_PAIR_AUTHENTICATION";
		protected const string _snowflakeKeyPairStringFromConnString = "SNOWFLAKEKEYPAIR";
		protected const string _authenticatorString = "Authenticator";
		protected const string _authenticatorExternalBrowserValueString = "externalbrowser";
		protected const string _authenticatorKeyPairValueString = "snowflake_jwt";
		protected const string _warehouseString = "Warehouse";
		protected const string _publicString = "PUBLIC";
		protected const string _tokenString = "TOKEN";
		protected const string _proxyString = "PROXY";
		protected const string _noSQLBasicAutenticationString = "Basic";
		protected const string _noSQLHostURLString = "URL";
		protected const string _apiKeyString = "APIKEY";

		#endregion

		/// <summary>
		/// Static, so one cached service instance serves every subclass; filled lazily by the
		/// ServerConnectionService and DatabaseConnectionService properties and replaceable through
		/// their setters.
		/// </summary>
		private static IServerConnectionService _serverConnectionService;
		private static DatabaseConnectionServiceContract.IDatabaseConnectionService _databaseConnectionService;

		#region Abstract members
		public abstract ConnectionPropertyInfoBase[] GetConnectionProperties();

		/// <summary>
		/// Fills the platform-specific dialog properties; authType arrives as the integer that
		/// DatabaseConnectionUtil.GetAuthenticationType derives from the localized authentication
		/// string.
		/// </summary>
		public abstract void PopulateConnectionProperties(string serverName, string databaseName, int authType,
														  string username, SecureString password,
														  IDictionary<string, ConnectionPropertyBase> properties);

		public abstract bool IsDerivedEnabled(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties);

		public abstract Task<ObservableCollection<string>> LoadDerived(string derivedResource,
																	   IDictionary<string, ConnectionPropertyBase> properties);

		/// <summary>
		/// Dictionary overloads read values from the connection dialog, while the string[]
		/// overloads read an array of NAME=VALUE entries.
		/// </summary>
		public abstract string GetUsername(IDictionary<string, ConnectionPropertyBase> connectionProperties);

		public abstract SecureString GetPassword(IDictionary<string, ConnectionPropertyBase> connectionProperties);

		public abstract bool SupportsGeodatabase();

		public abstract bool AllowsCustomProperties();

		/// <summary>
		/// The string[] overloads receive the same array that PopulateConnectionProperties and
		/// GetSaveCredentials scan, one NAME=VALUE entry per element.
		/// </summary>
		protected abstract string GetDatabaseName(IDictionary<string, ConnectionPropertyBase> connectionProperties);

		protected abstract string GetDatabaseName(string[] connectionProperties);

		protected abstract string GetServerName(IDictionary<string, ConnectionPropertyBase> connectionProperties);

		protected abstract string GetServerName(string[] connectionProperties);

		protected abstract string GetUsername(string[] connectionProperties);

		protected abstract SecureString GetPassword(string[] connectionProperties);

		/// <summary>
		/// Returns the localized display string, not the integer code; callers convert it with
		/// DatabaseConnectionUtil.GetAuthenticationType and compare it against
		/// DatabaseConnectionViewRes strings.
		/// </summary>
		protected abstract string GetAuthenticationType(IDictionary<string, ConnectionPropertyBase> connectionProperties);

		protected abstract string GetAuthenticationType(string[] connectionProperties);

		protected abstract bool GetSaveCredentials(IDictionary<string, ConnectionPropertyBase> connectionProperties);

		protected abstract string GetDBPlatform();

		#endregion

		#region Virtual members

		/// <summary>
		/// Hook with an empty default, so platforms that do not change whether a database is
		/// required need not override it.
		/// </summary>
		public virtual void SetIsDatabaseRequired(IDictionary<string, ConnectionPropertyBase> connectionProperties) { }
		/// <summary>
		/// Keeps the text before the first ';' and then before the first '.'; for example
		/// "srv1.local;inst" gives "srv1". GetServerName must not return null, or Split throws.
		/// </summary>
		public virtual string GetServerNameShort(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			string serverName = this.GetServerName(connectionProperties);
			string[] serverNameParts = serverName.Split(';');
			return serverNameParts[0].Split('.')[0];
		}

		/// <summary>
		/// Returns the answer for the first USER or PASSWORD entry that has a value; entries
		/// without '=' or ending in '=' are skipped, so {"USER=", "PASSWORD=x"} yields true from
		/// the PASSWORD entry. A null array, or no such entry, gives false.
		/// </summary>
		public virtual bool GetSaveCredentials(string[] connectionProperties)
		{
			if (connectionProperties == null)
				return false;
			foreach (var str in connectionProperties)
			{
				if (!string.IsNullOrEmpty(str))
				{
					//str is of the form NAME=VALUE
					int index = str.IndexOf('=');
					//also if string is of form NAME= , avoid it
					if (index != -1 && index != str.Length - 1)
					{
						string key = str.Substring(0, index);
						// Everything after the first '=', so any later '=' characters stay part of
						// the value.
						string val = str[(index + 1)..];

						if (string.Equals(key, _userString, StringComparison.OrdinalIgnoreCase) ||
							(string.Equals(key, _passwordString, StringComparison.OrdinalIgnoreCase)))
						{
							return !string.IsNullOrEmpty(val);
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns an empty string when the dictionary is null, has no file name entry, or holds
		/// that entry as a type other than ConnFileNameProperty.
		/// </summary>
		public virtual string GetConnFileName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			if (connectionProperties != null && connectionProperties.ContainsKey(DatabaseConnectionViewRes.ConnectionFileNameLabel)
				&& connectionProperties[DatabaseConnectionViewRes.ConnectionFileNameLabel] is ConnFileNameProperty)
			{
				return (connectionProperties[DatabaseConnectionViewRes.ConnectionFileNameLabel] as ConnFileNameProperty).ConnFileNameVal;
			}
			return string.Empty;
		}

		/// <summary>
		/// Same lookup as GetConnFileName but returns the suggested name; callers fall back to this
		/// hint when the user has not typed a name.
		/// </summary>
		public virtual string GetConnFileHint(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			if (connectionProperties != null && connectionProperties.ContainsKey(DatabaseConnectionViewRes.ConnectionFileNameLabel)
				&& connectionProperties[DatabaseConnectionViewRes.ConnectionFileNameLabel] is ConnFileNameProperty)
			{
				return (connectionProperties[DatabaseConnectionViewRes.ConnectionFileNameLabel] as ConnFileNameProperty).ConnFileHint;
			}
			return string.Empty;
		}

		/// <summary>
		/// NoSQL host URL and API key default to empty; only platforms that use them override these
		/// overloads.
		/// </summary>
		public virtual string GetHostURL(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			return string.Empty;
		}

		public virtual string GetHostURL(string[] connectionProperties)
		{
			return string.Empty;
		}

		public virtual string GetAPIKey(string[] connectionProperties)
		{
			return string.Empty;
		}

		public virtual string GetAPIKey(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			return string.Empty;
		}

		#endregion

		/// <summary>
		/// Builds "platform-server[-database][(user)]" with spaces removed from the platform, then
		/// replaces each character invalid in a file name with '_'. For example, platform "Db
		/// Kind", server "srv1.local;x", database "gis" and saved user "dom\ed" give
		/// "DbKind-srv1-gis(dom_ed)".
		/// </summary>
		public string GetConnectionFileNameHint(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			string platform = GetDBPlatform().Replace(" ", "");
			string serverName = GetServerNameShort(connectionProperties);
			string databaseName = GetDatabaseName(connectionProperties);
			databaseName = string.IsNullOrEmpty(databaseName) ? string.Empty : "-" + databaseName;

			string username = "";
			// The user name appears only when credentials are saved, and never for browser-based
			// SSO or NoSQL basic authentication; in those cases username stays empty and no
			// parentheses are added.
			if (GetSaveCredentials(connectionProperties))
			{
				string authenticationType = GetAuthenticationType(connectionProperties);

				// GetAuthenticationType must return non-null here; it is compared against
				// localized resource strings.
				if (!authenticationType.Equals(DatabaseConnectionViewRes.BrowserBasedSSO) &&
					!authenticationType.Equals(DatabaseConnectionViewRes.NoSQLDatabaseBasicAuthentication))
				{
					username = GetUsername(connectionProperties);
				}
				username = string.IsNullOrEmpty(username) ? string.Empty : "(" + username + ")";
			}

			string nameHint = $"{platform}-{serverName}{databaseName}{username}";
			return string.Join("_", nameHint.Split(Path.GetInvalidFileNameChars()));
		}

		/// <summary>
		/// Loads a stored connection's NAME=VALUE array into dialog properties: the generic values
		/// come from the string[] getters, the file name comes from connectionPath without its
		/// extension, and the platform overload then fills the rest. If either argument is null,
		/// nothing changes.
		/// </summary>
		public void PopulateConnectionProperties(string[] propsArray, IDictionary<string, ConnectionPropertyBase> properties, string connectionPath = "")
		{
			if (propsArray == null || properties == null) return;

			//populate the generic field
			string server = GetServerName(propsArray);
			string database = GetDatabaseName(propsArray);
			string username = GetUsername(propsArray);
			SecureString password = GetPassword(propsArray);
			var localizedAuthType = GetAuthenticationType(propsArray);
			int authType = DatabaseConnectionUtil.GetAuthenticationType(localizedAuthType);

			// An empty connectionPath yields an empty file name, which clears any file name
			// already shown.
			string connFileName = Path.GetFileNameWithoutExtension(connectionPath);
			if (properties.ContainsKey(DatabaseConnectionViewRes.ConnectionFileNameLabel)
				&& properties[DatabaseConnectionViewRes.ConnectionFileNameLabel] is ConnFileNameProperty)
			{
				(properties[DatabaseConnectionViewRes.ConnectionFileNameLabel] as ConnFileNameProperty).ConnFileNameVal = connFileName;
			}

			//call abstract function to populate database-specific fields
			PopulateConnectionProperties(server, database, authType, username, password, properties);
		}

		/// <summary>
		/// Creates a connection file, or overwrites an existing one, from dialog properties and
		/// returns the path the service reports, or an empty string. A non-empty sdeConnectionName
		/// marks an existing file to overwrite, and it is renamed afterwards if the user changed
		/// its name.
		/// </summary>
		public async Task<string> AddDatabaseConnectionFromConnPropsAsync(IDictionary<string, ConnectionPropertyBase> connectionProperties,
																		   int gdbVersionType, bool historicalVersionByName, string versionName, string schemaName,
																		   string sdeConnectionName, int connectionFlag,
																		   DatabaseConnectionFileLocation fileLocation, IDatabaseConnectionUtilContainer databaseConnectionUtilContainer = null, string targetPath = "")
		{
			string platform = GetDBPlatform();

			string databaseName = GetDatabaseName(connectionProperties);
			string serverName = GetServerName(connectionProperties);
			string username = GetUsername(connectionProperties);
			SecureString password = GetPassword(connectionProperties);
			var authType = GetAuthenticationType(connectionProperties);
			var saveCredentials = GetSaveCredentials(connectionProperties);

			string actualConnFileName = sdeConnectionName;
			// A user-entered name is stripped of its extension; when it is empty the generated
			// hint is used instead, so a hint must exist for validation to pass.
			string connFileName = Path.GetFileNameWithoutExtension(GetConnFileName(connectionProperties)) ?? string.Empty;
			string connFileHint = GetConnFileHint(connectionProperties) ?? string.Empty;
			//If the conn file name hasn't been set by the user, set it to the connFileHint
			connFileName = string.IsNullOrEmpty(connFileName) ? connFileHint : connFileName;

			// The view model serves only to run its file name validation; an invalid name throws
			// with its message before any connection is attempted.
			NewDatabaseConnectionDialogViewModel vm = new(DatabaseConnectionFileLocation.Project, 3, null, null, null, null, "");
			string errorMsg = "";
			if (!vm.IsConnectionFileNameValid(connFileName, out errorMsg))
				throw new Exception(errorMsg);

			bool createNew = true;
			bool renameExisting = false;
			// New file: the chosen name is used directly, or prefixed with targetPath and a
			// backslash when saving to a target location with a non-empty path.
			if (string.IsNullOrEmpty(actualConnFileName))
			{
				if (fileLocation == DatabaseConnectionFileLocation.TargetLocation && !string.IsNullOrEmpty(targetPath))
				{
					sdeConnectionName = targetPath + @"\" + connFileName;
				}
				else
				{
					sdeConnectionName = connFileName;
				}
			}
			else
			{
				//if it exists, replace the existing connection file
				createNew = false;
				//rename the sdeConnectionName if user changed it
				if (!Path.GetFileNameWithoutExtension(actualConnFileName).Equals(connFileName))
				{
					renameExisting = true;
				}
			}

			// The integer authentication code is derived here from the localized string, while the
			// localized form itself is what gets written to settings below.
			var r = await AddDatabaseConnectionAsync(connectionProperties, platform, databaseName, serverName, username, password, DatabaseConnectionUtil.GetAuthenticationType(authType),
						gdbVersionType, historicalVersionByName, versionName, schemaName, sdeConnectionName, connectionFlag, saveCredentials, fileLocation, createNew, databaseConnectionUtilContainer);

			// Last-used values are saved only after the service call returns; the user name is
			// stored only when credentials are saved, and nothing is written if the call throws.
			WriteConnectionProperties(platform, serverName, authType, databaseName, saveCredentials ? username : string.Empty);

			// Catalog follow-up runs only with an open project; a returned path selects the new
			// item, otherwise a pending rename selects and renames the existing item.
			if (Project.Current != null)
			{
				if (!string.IsNullOrEmpty(r))
				{
					var dbItem = Project.Current.FindItem(r);
					var pw = Project.GetActiveCatalogWindow();
					if (pw != null)
					{
						//to remove selection of old item and to show a busy indicator
						pw.ClearSelection();
						var containerItem = Project.Current.GetGeodatabases();
						await pw.SelectItemAsync(dbItem, true, false, containerItem);
					}
				}
				//when a database connection file is created from enterprise gdb item and 
				//we do not change the name during creation, do not delete the temp connection file.
				else if (renameExisting)
				{
					//Find the Project Item that was clicked
					var dbItem = Project.Current.FindItem(actualConnFileName);
					//Find the project window
					var pw = Project.GetActiveCatalogWindow();
					if (pw != null)
					{
						//to remove selection of old item and to show a busy indicator
						pw.ClearSelection();
						var containerItem = Project.Current.GetGeodatabases();
						await pw.SelectItemAsync(dbItem, true, false, containerItem);
						if (dbItem is GDBProjectItem)
						{
							string previousName = Path.GetFileNameWithoutExtension(actualConnFileName);
							// The new name keeps the old file's directory and extension, so only
							// the base name changes.
							string newSdeConnFileName = Path.Combine(Path.GetDirectoryName(actualConnFileName) ?? string.Empty, connFileName + Path.GetExtension(actualConnFileName));
							int i = 1;
							//If file with same name exists, append a count at the end
							while (File.Exists(newSdeConnFileName))
							{
								string fileName = Path.GetFileNameWithoutExtension(newSdeConnFileName);
								newSdeConnFileName = Path.Combine(Path.GetDirectoryName(actualConnFileName) ?? string.Empty, $"{connFileName}({i})" + Path.GetExtension(actualConnFileName));
								i++;
							}
							//renames the item in the project and the file
							await ItemCacheFactory.Current.RenameItemAsync(dbItem, newSdeConnFileName);
							//need to deselect original item otherwise the wrong item gets expanded
							pw.ClearSelection();
							// The item is looked up again by its path after the rename so that the
							// reselection targets the renamed entry.
							dbItem = Project.Current.FindItem(dbItem.Path);
							await pw.SelectItemAsync(dbItem, true, false, containerItem);
						}
					}
				}
			}
			return r;
		}

		/// <summary>
		/// Returns the properties the service derives for these connection details, or an empty
		/// array. The password is copied to a BSTR before switching threads and is always zeroed
		/// and freed, even if the lookup throws.
		/// </summary>
		public async Task<string[]> GetDatabaseConnectionPropertiesWithConnectionInfoAsync(IDictionary<string, ConnectionPropertyBase> connectionProperties
			, IDatabaseConnectionUtilContainer databaseConnectionUtilContainer = null)
		{
			string platform = GetDBPlatform();
			string databaseName = GetDatabaseName(connectionProperties);
			string serverName = GetServerName(connectionProperties);
			string username = GetUsername(connectionProperties);
			SecureString password = GetPassword(connectionProperties);
			string localizedAuthString = GetAuthenticationType(connectionProperties);

			// Marshal.SecureStringToBSTR throws on a null SecureString, so GetPassword must return
			// a non-null value.
			IntPtr userPW = Marshal.SecureStringToBSTR(password); // secure

			return (await QueuedTask.Run<string[]>(async () =>
			{
				string[] databaseConnectionProps = new string[0];
				try
				{
					// Goes through the virtual hook so platforms can supply extra connection
					// properties; the base hook calls databaseConnectionUtilContainer, so it must
					// be non-null unless an override does not use it.
					databaseConnectionProps = await GetDatabaseConnectionPropertiesWithConnectionInfoAsync(connectionProperties,
						databaseConnectionUtilContainer, GetDBPlatform(), databaseName, serverName, username,
											 userPW, DatabaseConnectionUtil.GetAuthenticationType(localizedAuthString));
				}
				finally
				{
					Marshal.ZeroFreeBSTR(userPW);
				}
				return databaseConnectionProps ?? new string[0];
			}));
		}

		/// <summary>
		/// NoSQL counterpart that sends the host URL, user, password and API key instead of server
		/// and database; databaseConnectionUtilContainer is called directly and must be non-null. A
		/// null service result becomes an empty array.
		/// </summary>
		public async Task<string[]> GetNoSQLDatabaseConnectionPropertiesWithConnectionInfoAsync(IDictionary<string, ConnectionPropertyBase> connectionProperties
			, IDatabaseConnectionUtilContainer databaseConnectionUtilContainer = null)
		{
			GetDBPlatform();
			string username = GetUsername(connectionProperties);
			SecureString password = GetPassword(connectionProperties);

			string localizedAuthString = GetAuthenticationType(connectionProperties);

			IntPtr userPW = Marshal.SecureStringToBSTR(password); // secure
			string hostURL = GetHostURL(connectionProperties);
			string apiKey = GetAPIKey(connectionProperties);

			return (await QueuedTask.Run<string[]>(async () =>
			{
				string[] noSQLDBConnectionProperties;
				try
				{
					noSQLDBConnectionProperties = await databaseConnectionUtilContainer.GetNoSQLDatabaseConnectionPropertiesWithConnectionInfoAsync(GetDBPlatform(),
						hostURL, username, userPW, apiKey, DatabaseConnectionUtil.GetAuthenticationType(localizedAuthString));
				}
				catch (COMException)
				{
					throw;
				}
				finally
				{
					Marshal.ZeroFreeBSTR(userPW);
				}
				return noSQLDBConnectionProperties ?? new string[0];
			}));
		}

		/// <summary>
		/// NoSQL counterpart of AddDatabaseConnectionFromConnPropsAsync with the same naming,
		/// validation, overwrite and rename rules, returning the service's path or an empty string.
		/// </summary>
		public async Task<string> AddNoSQLDatabaseConnectionFromConnPropsAsync(IDictionary<string, ConnectionPropertyBase> connectionProperties,
																		   string noSQLConnectionName, int connectionFlag,
																		   DatabaseConnectionFileLocation fileLocation, IDatabaseConnectionUtilContainer databaseConnectionUtilContainer = null, string targetPath = "")
		{
			string platform = GetDBPlatform();

			string username = GetUsername(connectionProperties);
			SecureString password = GetPassword(connectionProperties);
			var localizedAuthString = GetAuthenticationType(connectionProperties);
			var saveCredentials = GetSaveCredentials(connectionProperties);

			string hostURL = GetHostURL(connectionProperties);
			string apiKey = GetAPIKey(connectionProperties);

			string actualConnFileName = noSQLConnectionName;
			string connFileName = Path.GetFileNameWithoutExtension(GetConnFileName(connectionProperties)) ?? string.Empty;
			string connFileHint = GetConnFileHint(connectionProperties) ?? string.Empty;
			//If the conn file name hasn't been set by the user, set it to the connFileHint
			connFileName = string.IsNullOrEmpty(connFileName) ? connFileHint : connFileName;

			NewDatabaseConnectionDialogViewModel vm = new(DatabaseConnectionFileLocation.Project, 3, null, null, null, null, "");
			string errorMsg = "";
			if (!vm.IsConnectionFileNameValid(connFileName, out errorMsg))
				throw new Exception(errorMsg);

			bool createNew = true;
			bool renameExisting = false;
			if (string.IsNullOrEmpty(actualConnFileName))
			{
				if(fileLocation == DatabaseConnectionFileLocation.TargetLocation && !string.IsNullOrEmpty(targetPath))
				{
					noSQLConnectionName = targetPath + @"\" + connFileName;
				}
				else
				{
					noSQLConnectionName = connFileName;
				}
			}
			else
			{
				//if it exists, replace the existing connection file
				createNew = false;
				//rename the noSQLConnectionName if user changed it
				if (!Path.GetFileNameWithoutExtension(actualConnFileName).Equals(connFileName))
				{
					renameExisting = true;
				}
			}
			string r = string.Empty;
			try
			{
				r = await AddNoSQLDatabaseConnectionAsync(platform, hostURL, username, password, apiKey, DatabaseConnectionUtil.GetAuthenticationType(localizedAuthString),
						saveCredentials, noSQLConnectionName, connectionFlag, fileLocation, createNew, databaseConnectionUtilContainer);
			}
			catch (COMException)
			{
				throw;
			}

			// The host URL and localized authentication string are always stored; user name and
			// API key are stored only when credentials are saved, so an unsaved key leaves an
			// empty setting.
			WriteNoSQLConnectionProperties(platform, hostURL, localizedAuthString, saveCredentials ? username : string.Empty, saveCredentials ? apiKey : string.Empty);

			if (Project.Current != null)
			{
				if (!string.IsNullOrEmpty(r))
				{
					var dbItem = Project.Current.FindItem(r);
					var pw = Project.GetActiveCatalogWindow();
					if (pw != null)
					{
						//to remove selection of old item and to show a busy indicator
						pw.ClearSelection();
						var containerItem = Project.Current.GetGeodatabases();
						await pw.SelectItemAsync(dbItem, true, false, containerItem);
					}
				}
				//when a database connection file is created from enterprise gdb item and 
				//we do not change the name during creation, do not delete the temp connection file.
				else if (renameExisting)
				{
					//Find the Project Item that was clicked
					var dbItem = Project.Current.FindItem(actualConnFileName);
					//Find the project window
					var pw = Project.GetActiveCatalogWindow();
					if (pw != null)
					{
						//to remove selection of old item and to show a busy indicator
						pw.ClearSelection();
						var containerItem = Project.Current.GetGeodatabases();
						await pw.SelectItemAsync(dbItem, true, false, containerItem);
						if (dbItem is GDBProjectItem)
						{
							string previousName = Path.GetFileNameWithoutExtension(actualConnFileName);
							string newSdeConnFileName = Path.Combine(Path.GetDirectoryName(actualConnFileName) ?? string.Empty, connFileName + Path.GetExtension(actualConnFileName));
							int i = 1;
							//If file with same name exists, append a count at the end
							while (File.Exists(newSdeConnFileName))
							{
								string fileName = Path.GetFileNameWithoutExtension(newSdeConnFileName);
								newSdeConnFileName = Path.Combine(Path.GetDirectoryName(actualConnFileName) ?? string.Empty, $"{connFileName}({i})" + Path.GetExtension(actualConnFileName));
								i++;
							}
							//renames the item in the project and the file
							await ItemCacheFactory.Current.RenameItemAsync(dbItem, newSdeConnFileName);
							//need to deselect original item otherwise the wrong item gets expanded
							pw.ClearSelection();
							dbItem = Project.Current.FindItem(dbItem.Path);
							await pw.SelectItemAsync(dbItem, true, false, containerItem);
						}
					}
				}
			}
			return r;
		}

		/// <summary>
		/// Maps a stored NoSQL array onto the shared platform overload: the host URL goes in as the
		/// server, the database is empty, and the API key stands in for the user name when the user
		/// name is empty.
		/// </summary>
		public void PopulateNoSQLDBConnectionProperties(string[] propsArray, IDictionary<string, ConnectionPropertyBase> properties, string connectionPath = "")
		{
			if (propsArray == null || properties == null) return;

			string username = GetUsername(propsArray);
			SecureString password = GetPassword(propsArray);
			var localizedAuthType = GetAuthenticationType(propsArray);
			int authType = DatabaseConnectionUtil.GetAuthenticationType(localizedAuthType);

			string hostURL = GetHostURL(propsArray);
			string apiKey = GetAPIKey(propsArray);

			string connFileName = Path.GetFileNameWithoutExtension(connectionPath);
			if (properties.ContainsKey(DatabaseConnectionViewRes.ConnectionFileNameLabel)
				&& properties[DatabaseConnectionViewRes.ConnectionFileNameLabel] is ConnFileNameProperty)
			{
				(properties[DatabaseConnectionViewRes.ConnectionFileNameLabel] as ConnFileNameProperty).ConnFileNameVal = connFileName;
			}

			//call abstract function to populate database-specific fields
			PopulateConnectionProperties(hostURL, string.Empty, authType, username.Length > 0 ? username : apiKey, password, properties);
		}

		/// <summary>
		/// Hook that also receives the dialog properties; the base version ignores them and
		/// forwards to the static overload.
		/// </summary>
		protected virtual async Task<string> AddDatabaseConnectionAsync(IDictionary<string, ConnectionPropertyBase> connectionProperties
			, string dbPlatform, string databaseName, string serverName, string username, SecureString password, int authenticationType
			, int gdbVersionType, bool historicalVersionByName, string versionName, string schemaName, string sdeConnectionName, int connectionFlag
			, bool saveCredentials, DatabaseConnectionFileLocation fileLocation
			, bool createNew, IDatabaseConnectionUtilContainer databaseConnectionUtilContainer)
		{
			return await AddDatabaseConnectionAsync(dbPlatform, databaseName, serverName, username, password, authenticationType,
				gdbVersionType, historicalVersionByName, versionName, schemaName, sdeConnectionName, connectionFlag,
				saveCredentials, fileLocation, createNew, databaseConnectionUtilContainer);
		}

		/// <summary>
		/// Copies the password to a BSTR, takes the current project id (-1 with no project),
		/// resolves the version type, then calls the service on the QueuedTask thread with the
		/// favorites cache folder, zeroing the BSTR in finally; a null result becomes an empty
		/// string.
		/// </summary>
		protected static async Task<string> AddDatabaseConnectionAsync(string dbPlatform, string databaseName, string serverName
			, string username, SecureString password, int authenticationType, int gdbVersionType, bool historicalVersionByName, string versionName, string schemaName
			, string sdeConnectionName, int connectionFlag, bool saveCredentials, DatabaseConnectionFileLocation fileLocation
			, bool createNew, IDatabaseConnectionUtilContainer databaseConnectionUtilContainer)
		{
			IntPtr userPW = Marshal.SecureStringToBSTR(password);
			int id = -1;
			if (Project.Current is not null)
			{
				id = Project.Current.GetID();
			}

			GDBVersionType versionType;
			// Any value other than -1 is cast straight to GDBVersionType; -1 means "use the
			// versioning options", so traditional gives Version and otherwise Branch.
			if (gdbVersionType != -1)
			{
                versionType = (GDBVersionType)gdbVersionType;
			}
			else
			{
				var vo = new VersioningOptions();
                versionType = vo.IsTraditional ? GDBVersionType.Version : GDBVersionType.Branch;
            }
			return await QueuedTask.Run(async () => {
				string result = string.Empty;
				string favoritesPath = Util.GetFavoritesCacheFolderLocation();
				try
				{
					result = DatabaseConnectionService.AddDatabaseConnection(id, dbPlatform, databaseName, serverName, username, userPW,
						authenticationType, versionType, historicalVersionByName, versionName, schemaName,
						sdeConnectionName, connectionFlag, saveCredentials, fileLocation, createNew, favoritesPath);
				}
				finally
				{
					Marshal.ZeroFreeBSTR(userPW);
				}
				return result;
			}) ?? string.Empty;
		}

		/// <summary>
		/// Lists databases on a server for the database drop-down; the service receives an empty
		/// string as its second argument, and a null list becomes an empty collection.
		/// </summary>
		protected static async Task<ObservableCollection<string>> GetDatabaseListAsync(string dbPlatform, string serverName, string username, SecureString password, int authType)
		{
			IntPtr userPW = Marshal.SecureStringToBSTR(password);
			string[] tempArray = await QueuedTask.Run(() =>
			{
				string[] dbList = new string[0];
				try
				{
					dbList = DatabaseConnectionService.GetDatabaseList(dbPlatform, string.Empty, serverName, username, userPW, authType);
				}
				finally
				{
					Marshal.ZeroFreeBSTR(userPW);
				}
				return dbList ?? new string[0];
			});

			return new ObservableCollection<string>(tempArray);
		}

		/// <summary>
		/// NoSQL counterpart of the static AddDatabaseConnectionAsync: same project id, BSTR and
		/// favorites-folder handling, but no version type.
		/// </summary>
		protected static async Task<string> AddNoSQLDatabaseConnectionAsync(string dbPlatform, string hostURL, string username, SecureString password, string apiKey,
			int authenticationType, bool saveCredentials, string noSQlConnectionName, int connectionFlag,
			DatabaseConnectionFileLocation fileLocation, bool createNew, IDatabaseConnectionUtilContainer databaseConnectionUtilContainer)
		{
			IntPtr userPW = Marshal.SecureStringToBSTR(password);
			int id = -1;
			if (Project.Current is not null)
			{
				id = Project.Current.GetID();
			}
			return await QueuedTask.Run(async () => {
				string result = string.Empty;
				try
				{
					result = DatabaseConnectionService.AddNoSQLDatabaseConnection(id, dbPlatform, hostURL, authenticationType, username, userPW,
						apiKey, saveCredentials, noSQlConnectionName, connectionFlag,
						fileLocation, createNew, Util.GetFavoritesCacheFolderLocation());
				}
				finally
				{
					Marshal.ZeroFreeBSTR(userPW);
				}
				return result;
			}) ?? string.Empty;
		}

		/// <summary>
		/// Base behaviour forwards to the container with a freshly read platform; userPW stays
		/// owned by the caller, which frees it after this returns.
		/// </summary>
		protected virtual async Task<string[]> GetDatabaseConnectionPropertiesWithConnectionInfoAsync(IDictionary<string, ConnectionPropertyBase> connectionProperties
			, IDatabaseConnectionUtilContainer databaseConnectionUtilContainer, string dbPlatform, string databaseName, string serverName, string username
			, IntPtr userPW, int authenticationType)
		{
			return await databaseConnectionUtilContainer.GetDatabaseConnectionPropertiesWithConnectionInfoAsync(GetDBPlatform(), databaseName, serverName,
				username, userPW, authenticationType);
		}

		/// <summary>
		/// Looked up through ServiceManager on first use and cached; if the lookup returns null,
		/// the next access tries again.
		/// </summary>
		protected static IServerConnectionService ServerConnectionService
		{
			get
			{
				if (_serverConnectionService == null)
				{
					_serverConnectionService = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IServerConnectionService>();
				}
				return _serverConnectionService;
			}
			set
			{
				_serverConnectionService = value;
			}
		}

		/// <summary>
		/// Same lazy, cached lookup as ServerConnectionService; every static connection helper
		/// above goes through this property.
		/// </summary>
		protected static DatabaseConnectionServiceContract.IDatabaseConnectionService DatabaseConnectionService
		{
			get
			{
				if (_databaseConnectionService == null)
				{
					_databaseConnectionService = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<DatabaseConnectionServiceContract.IDatabaseConnectionService>();
				}
				return _databaseConnectionService;
			}
			set
			{
				_databaseConnectionService = value;
			}
		}

		/// <summary>
		/// Remembers the last-used values in user settings and saves them at once;
		/// authenticationType here is the localized string, not the integer code.
		/// </summary>
		private static void WriteConnectionProperties(string dbPlatform, string serverName, string authenticationType, string databaseName, string userName)
		{
			Catalog.Properties.Settings.Default.DBConnectionPlatform = dbPlatform;
			Catalog.Properties.Settings.Default.DBConnectionInstance = serverName;
			Catalog.Properties.Settings.Default.DBConnectionOSA = authenticationType;
			Catalog.Properties.Settings.Default.DBConnectionDatabase = databaseName;
			Catalog.Properties.Settings.Default.DBConnectionUser = userName;
			Catalog.Properties.Settings.Default.Save();
		}

		/// <summary>
		/// NoSQL version of WriteConnectionProperties; it shares the platform, authentication and
		/// user settings with relational connections, so each kind overwrites the other's last
		/// values.
		/// </summary>
		private static void WriteNoSQLConnectionProperties(string dbPlatform, string hostURL, string authenticationType, string userName, string apiKey)
		{
			Catalog.Properties.Settings.Default.DBConnectionPlatform = dbPlatform;
			Catalog.Properties.Settings.Default.HostURL = hostURL;
			Catalog.Properties.Settings.Default.DBConnectionOSA = authenticationType;
			Catalog.Properties.Settings.Default.DBConnectionUser = userName;
			Catalog.Properties.Settings.Default.APIKey = apiKey;
			Catalog.Properties.Settings.Default.Save();
		}
	}
}
