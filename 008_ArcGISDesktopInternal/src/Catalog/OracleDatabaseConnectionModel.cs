/*
 * Maps Oracle connection settings between three forms: the descriptor list the connection dialog
 * is built from, the live property dictionary the dialog edits, and flat "key=value" string
 * arrays. PopulateConnectionProperties splits a stored server string such as host:port/service
 * into connection type, host, port and service fields, and GetServerName joins those same fields
 * back into one string, so a change to one format needs the matching change in the other. The
 * string-array getters scan entries for keys held in base-class fields, and the password getter
 * also decodes its value through the shared server connection service. Username, password and
 * save-credential results depend on whether database authentication is selected.
 */
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog
{
	/// <summary>
	/// Oracle-specific connection model that supplies the dialog fields and converts between dialog
	/// values and stored connection strings.
	/// </summary>
	internal class OracleDatabaseConnectionModel : DatabaseConnectionModel
	{
		/// <summary>
		/// Both services are static members of the base class, so passing one here replaces it for
		/// every connection model, not just this instance. A null argument leaves whatever service
		/// is already set.
		/// </summary>
		public OracleDatabaseConnectionModel(IServerConnectionService serverConnectionService = null,
			IDatabaseConnectionService databaseConnectionService = null)
		{
			if (serverConnectionService != null)
			{
				DatabaseConnectionModel.ServerConnectionService = serverConnectionService;
			}
			if (databaseConnectionService != null)
			{
				DatabaseConnectionModel.DatabaseConnectionService = databaseConnectionService;
			}
		}

		/// <summary>
		/// Builds six field descriptors for the dialog. The connection type combo and the host/port
		/// field both start on the Basic type, the port starts at the Oracle default port value,
		/// and authentication starts on database authentication.
		/// </summary>
		public override ConnectionPropertyInfoBase[] GetConnectionProperties()
		{
			var connectionProperties = new ConnectionPropertyInfoBase[]{
																										 new ComboBoxPropertyInfo(DatabaseConnectionViewRes.ConnectionType,
																																							new ObservableCollection<string>
																																							{
																																								DatabaseConnectionViewRes.ConnectionTypeOraBasic,
																																								DatabaseConnectionViewRes.ConnectionTypeOraTNS
																																							},
																																							DatabaseConnectionViewRes.ConnectionTypeOraBasic),
																										 new TextBoxPropertyInfo(DatabaseConnectionViewRes.OraNetServiceName, "", false),
																										 new ServerPortPropertyInfo(DatabaseConnectionViewRes.DBMSHostname, string.Empty,
																																					DatabaseConnectionViewRes.DBMSPort, DatabaseConnectionViewRes.OraDefaultPortValue,
																																					DatabaseConnectionViewRes.ConnectionTypeOraBasic),
																										 new TextBoxPropertyInfo(DatabaseConnectionViewRes.Database, "", true),
																										 new AuthenticationPropertyInfo(new ObservableCollection<string>
																																						{
																																							DatabaseConnectionViewRes.DBAuthentication,
																																							DatabaseConnectionViewRes.OSAuthentication
																																						},
																																						DatabaseConnectionViewRes.DBAuthentication),
																										 new ConnFileNamePropertyInfo(DatabaseConnectionViewRes.ConnectionFileNameLabel, "")
																									 };
			return connectionProperties;
		}

		/// <summary>
		/// Fills an existing dictionary from stored values. Only entries that are present and of
		/// the expected property type are written, so a partial dictionary is filled as far as it
		/// goes. When serverName is empty, only the authentication fields are touched.
		/// </summary>
		public override void PopulateConnectionProperties(string serverName, string databaseName, int authType, string username,
			SecureString password, IDictionary<string, ConnectionPropertyBase> properties)
		{
			if (properties == null)
			{
				return;
			}

			#region Parse server string into name and service parts

			// Host named instances with a semicolon in the instance name appear under <host name>/<instance name> in the GP history even
			// though they are saved to the connection file as <host name>;<instance name>.
			if (!string.IsNullOrEmpty(serverName))
			{
				// Only the text before the first semicolon is kept, so "host;inst" becomes "host".
				int semicolonIdx = serverName.IndexOf(';');
				string server = semicolonIdx == -1 ? serverName : serverName.Substring(0, semicolonIdx);
				// After this trim the string cannot start with a slash, so a later slash index of
				// 0 cannot occur.
				server = server.TrimStart('/');
				int servicenameIdx = server.IndexOf('/');
				string serviceName = string.Empty;
				if (servicenameIdx != -1)
				{
					// Everything after the first slash becomes the service name; for
					// "myhost:1522/orcl" that gives "orcl".
					serviceName = server.Substring(servicenameIdx + 1, server.Length - (servicenameIdx + 1));
				}

				// A slash after the host selects the Basic branch below; a string with no slash,
				// such as a bare alias "tnsalias", selects the TNS type and keeps the default
				// port.
				bool bTnsConnection = servicenameIdx > 0;
				//make the default port
				string portName = DatabaseConnectionViewRes.OraDefaultPortValue;
				if (bTnsConnection)
				{
					int idx = -1;
					int numColon = 0;
					// Bracketed hosts are split on the first colon found from the closing bracket
					// onward, so colons inside the brackets are not taken as the port separator.
					// For "[::1]:1522/orcl" the colon at index 5 gives port "1522/orcl" and server
					// "[::1]".
					if (server.StartsWith('[') && server.Contains(']'))
					{
						//IPv6 - format is [IP]:port or [IP] or IP

						//First chck too see if there is a colon > ] if so, then it's a port
						idx = server.IndexOf(':', server.IndexOf(']'));
						if (idx == -1)
						{
							//Not port, strip off the / service name
							server = server.Substring(0, servicenameIdx);
						}
						else
						{
							//there is a port, parse it out
							portName = server.Substring(idx + 1, server.Length - (idx + 1));
							// The port text still carries the "/service" tail here; it is removed
							// after the branches.
							server = server.Substring(0, idx);
						}
					}
					else
					{
						//must be IPv4 or not IP
						numColon = server.Count(c => c == ':');

						//if numColon = 1 then it's a non-ip host plus port
						//if numColon = 4 then it could be a IPv4 address
						if (numColon == 1 || numColon == 4)
						{
							// The last colon is taken as the port separator. For
							// "myhost:1522/orcl" it is at index 6, so server becomes "myhost" and
							// the port text "1522/orcl".
							idx = server.LastIndexOf(':');

							//-1 then there is no port information
							//0, then string looks like ":port" indicating a problem with input, so ignore
							if (idx > 0)
							{
								//there is a port, parse it out
								portName = server.Substring(idx + 1, server.Length - (idx + 1));
								server = server.Substring(0, idx);
							}
						}
						else
						{
							//strip off the /service name for IPv6 types and non-ip host no port
							server = server.Substring(0, servicenameIdx);
						}
					}

					//strip off any services, this only happens in IPv6 with a port type or with other TNS connections
					servicenameIdx = portName.IndexOf('/');
					// Trims "1522/orcl" to "1522". When no port was parsed, the default port value
					// passes through unchanged.
					portName = servicenameIdx == -1 ? portName : portName.Substring(0, servicenameIdx);
				}

				#endregion

				#region Set Connection Type, Server Name, Port Name, and Database

				// The connection type is written to both the combo box and the ServerPort
				// property, because the getters below read the type from ServerPort.
				if (properties.ContainsKey(DatabaseConnectionViewRes.ConnectionType) &&
					properties[DatabaseConnectionViewRes.ConnectionType] is ComboBoxProperty)
				{
					if (bTnsConnection)
					{
						(properties[DatabaseConnectionViewRes.ConnectionType] as ComboBoxProperty).ComboBoxVal =
							DatabaseConnectionViewRes.ConnectionTypeOraBasic;
						(properties["ServerPort"] as ServerPortProperty).ConnType = DatabaseConnectionViewRes.ConnectionTypeOraBasic;
						// Only the Basic branch writes the database field, using the service name
						// parsed above.
						if (properties.ContainsKey(DatabaseConnectionViewRes.Database) &&
							properties[DatabaseConnectionViewRes.Database] is TextBoxProperty)
						{
							(properties[DatabaseConnectionViewRes.Database] as TextBoxProperty).TextBoxVal = serviceName;
						}
					}
					else
					{
						(properties[DatabaseConnectionViewRes.ConnectionType] as ComboBoxProperty).ComboBoxVal =
							DatabaseConnectionViewRes.ConnectionTypeOraTNS;
						(properties["ServerPort"] as ServerPortProperty).ConnType = DatabaseConnectionViewRes.ConnectionTypeOraTNS;
					}
				}

				// Host and port are written for both connection types; for the TNS type the whole
				// server text goes into the host field as well.
				if (properties.ContainsKey("ServerPort") && properties["ServerPort"] is ServerPortProperty)
				{
					(properties["ServerPort"] as ServerPortProperty).ServerTextBoxValue = server;
					(properties["ServerPort"] as ServerPortProperty).PortTextBoxValue = portName;
				}

				// The net service name field also receives the parsed server text whatever the
				// type, so switching the combo in the dialog keeps a value in both fields.
				if (properties.ContainsKey(DatabaseConnectionViewRes.OraNetServiceName) &&
					properties[DatabaseConnectionViewRes.OraNetServiceName] is TextBoxProperty)
				{
					(properties[DatabaseConnectionViewRes.OraNetServiceName] as TextBoxProperty).TextBoxVal = server;
				}

				#endregion
			}

			#region Set Authentication Type, Username, Password, and Save Username and Password status

			// authType 1 selects database authentication and 2 selects operating-system
			// authentication; 0 and any other value leave the authentication property unchanged.
			if (authType >= 0 && properties.ContainsKey("Authentication") && properties["Authentication"] is AuthenticationProperty)
			{
				switch (authType)
				{
					case 1:
						(properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.DBAuthentication;

						// A non-empty username turns saving credentials on and an empty one turns
						// it off, but a non-empty password below turns it back on, so a password
						// alone is enough to save credentials.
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
					// Operating-system authentication leaves the stored username, password and
					// save flag as they were.
					case 2:
						(properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.OSAuthentication;
						break;
				}
			}

			#endregion
		}

		/// <summary>
		/// Oracle has no derived fields, so nothing depends on other fields and nothing needs
		/// loading.
		/// </summary>
		public override bool IsDerivedEnabled(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
		{
			return false;
		}

		public override Task<ObservableCollection<string>> LoadDerived(string derivedResource, IDictionary<string,
			ConnectionPropertyBase> properties)
		{
			// Returns an already completed task holding an empty list, so callers awaiting it
			// never block.
			return Task.FromResult(new ObservableCollection<string>());
		}

		/// <summary>
		/// Returns the username only under database authentication; otherwise, or when the
		/// authentication entry is missing, it returns an empty string.
		/// </summary>
		public override string GetUsername(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") ||
				!(connectionProperties["Authentication"] is AuthenticationProperty))
			{
				return string.Empty;
			}

			return (connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication
					   ? (connectionProperties["Authentication"] as AuthenticationProperty).DBMSUsername
					   : string.Empty;
		}

		/// <summary>
		/// Same rule as GetUsername: a new empty SecureString is returned unless database
		/// authentication is selected.
		/// </summary>
		public override SecureString GetPassword(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") ||
				!(connectionProperties["Authentication"] is AuthenticationProperty))
			{
				return new SecureString();
			}

			return (connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication
					   ? (connectionProperties["Authentication"] as AuthenticationProperty).DBMSPassword
					   : new SecureString();
		}

		public override bool SupportsGeodatabase()
		{
			return true;
		}

		public override bool AllowsCustomProperties()
		{
			return true;
		}

		#region Property Accessors

		/// <summary>
		/// The database field only applies to the Basic type; under the TNS type the result is
		/// empty even if the field holds text.
		/// </summary>
		protected override string GetDatabaseName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			if (connectionProperties == null || !connectionProperties.ContainsKey(DatabaseConnectionViewRes.Database) ||
				!(connectionProperties[DatabaseConnectionViewRes.Database] is TextBoxProperty) ||
				string.Equals(DatabaseConnectionViewRes.ConnectionTypeOraTNS,
							  (connectionProperties["ServerPort"] as ServerPortProperty).ConnType))
			{
				return string.Empty;
			}

			return (connectionProperties[DatabaseConnectionViewRes.Database] as TextBoxProperty).TextBoxVal;
		}

		/// <summary>
		/// Returns the value of the first entry whose key matches _databaseString, compared
		/// ordinally and ignoring case. Entries with no '=' or with nothing after it are skipped.
		/// </summary>
		protected override string GetDatabaseName(string[] connectionProperties)
		{
			if (connectionProperties == null)
			{
				return string.Empty;
			}

			foreach (string property in connectionProperties)
			{
				if (!string.IsNullOrEmpty(property))
				{
					int equalsIdx = property.IndexOf('=');
					if (equalsIdx != -1 && equalsIdx != (property.Length - 1)) // A property should only be the blank string if the value was stripped out for security reasons.
					{
						string key = property.Substring(0, equalsIdx);
						string value = property.Substring(equalsIdx + 1, property.Length - (equalsIdx + 1));
						if (string.Equals(key, _databaseString, StringComparison.OrdinalIgnoreCase))
						{
							return value;
						}
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Drops the "/service" tail built by GetServerName, so "myhost:1522/orcl" becomes
		/// "myhost:1522".
		/// </summary>
		public override string GetServerNameShort(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			return GetServerName(connectionProperties).Split('/')[0];
		}

		/// <summary>
		/// Rebuilds the server string from the dialog fields in the form host[:port][/service].
		/// Both the ServerPort and net service name entries must be present, or the result is
		/// empty.
		/// </summary>
		protected override string GetServerName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			if (connectionProperties == null || !connectionProperties.ContainsKey("ServerPort") ||
				!(connectionProperties["ServerPort"] is ServerPortProperty) ||
				!connectionProperties.ContainsKey(DatabaseConnectionViewRes.OraNetServiceName) ||
				!(connectionProperties[DatabaseConnectionViewRes.OraNetServiceName] is TextBoxProperty))
			{
				return string.Empty;
			}

			string serverNameStr = string.Empty;
			string serviceNameStr = string.Empty;

			// Basic uses the host field plus the database field as the service; any other type
			// uses the net service name alone with no service part.
			if (string.Equals(DatabaseConnectionViewRes.ConnectionTypeOraBasic,
							  (connectionProperties["ServerPort"] as ServerPortProperty).ConnType))
			{
				serverNameStr = (connectionProperties["ServerPort"] as ServerPortProperty).ServerTextBoxValue;
				serviceNameStr = (connectionProperties[DatabaseConnectionViewRes.Database] as TextBoxProperty).TextBoxVal;
			}
			else
			{
				serverNameStr = (connectionProperties[DatabaseConnectionViewRes.OraNetServiceName] as TextBoxProperty).TextBoxVal;
			}

			string portNameStr = (connectionProperties["ServerPort"] as ServerPortProperty).PortTextBoxValue;
			// An empty port or the Oracle default port is left out. For host "myhost", port "1522"
			// and database "orcl" the result is "myhost:1522/orcl"; with the default port it is
			// "myhost/orcl".
			portNameStr = string.IsNullOrEmpty(portNameStr) || portNameStr.Equals(DatabaseConnectionViewRes.OraDefaultPortValue)
							  ? string.Empty
							  : ":" + portNameStr;
			serviceNameStr = string.IsNullOrEmpty(serviceNameStr) ? string.Empty : "/" + serviceNameStr;

			return serverNameStr + portNameStr + serviceNameStr;
		}

		/// <summary>
		/// Returns the value of the first entry whose key matches
		/// _databaseConnectionPropertiesString; skips empty entries, entries without '=' and
		/// entries with an empty value.
		/// </summary>
		protected override string GetServerName(string[] connectionProperties)
		{
			if (connectionProperties == null)
			{
				return string.Empty;
			}

			foreach (string property in connectionProperties)
			{
				if (!string.IsNullOrEmpty(property))
				{
					int equalsIdx = property.IndexOf('=');
					if (equalsIdx != -1 && equalsIdx != (property.Length - 1)) // A property should only be the blank string if the value was stripped out for security reasons.
					{
						string key = property.Substring(0, equalsIdx);
						string value = property.Substring(equalsIdx + 1, property.Length - (equalsIdx + 1));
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
		/// Returns the value of the first entry whose key matches _userString, using the same scan
		/// rules as the other string-array getters.
		/// </summary>
		protected override string GetUsername(string[] connectionProperties)
		{
			if (connectionProperties == null)
			{
				return string.Empty;
			}

			foreach (string property in connectionProperties)
			{
				if (!string.IsNullOrEmpty(property))
				{
					int equalsIdx = property.IndexOf('=');
					if (equalsIdx != -1 && equalsIdx != (property.Length - 1)) // A property should only be the blank string if the value was stripped out for security reasons.
					{
						string key = property.Substring(0, equalsIdx);
						string value = property.Substring(equalsIdx + 1, property.Length - (equalsIdx + 1));
						if (string.Equals(key, _userString, StringComparison.OrdinalIgnoreCase))
						{
							return value;
						}
					}
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// The first entry whose key matches _passwordString is decoded through the shared server
		/// connection service, then copied one character at a time into a new SecureString. A
		/// missing key, or a key with an empty value, yields an empty SecureString.
		/// </summary>
		protected override SecureString GetPassword(string[] connectionProperties)
		{
			if (connectionProperties == null)
			{
				return new SecureString();
			}

			foreach (string property in connectionProperties)
			{
				if (!string.IsNullOrEmpty(property))
				{
					int equalsIdx = property.IndexOf('=');
					if (equalsIdx != -1 && equalsIdx != (property.Length - 1)) // A property should only be the blank string if the value was stripped out for security reasons.
					{
						string key = property.Substring(0, equalsIdx);
						string value = property.Substring(equalsIdx + 1, property.Length - (equalsIdx + 1));
						if (string.Equals(key, _passwordString, StringComparison.OrdinalIgnoreCase))
						{
							// This uses the static service set by the constructor or elsewhere on
							// the base class.
							value = DatabaseConnectionModel.ServerConnectionService.PasswordDecodeDecrypt(value);
							var password = new SecureString();
							foreach (var chr in value)
							{
								//Following microsoft's example for secure string usage
								//https://learn.microsoft.com/en-us/dotnet/api/system.security.securestring#examples
								password.AppendChar(chr);
							}
							return password;
						}
					}
				}
			}
			return new SecureString();
		}

		/// <summary>
		/// Returns the selected authentication label from the dictionary, or an empty string when
		/// the entry is missing or of another type.
		/// </summary>
		protected override string GetAuthenticationType(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			return (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") ||
					!(connectionProperties["Authentication"] is AuthenticationProperty))
					   ? string.Empty
					   : (connectionProperties["Authentication"] as AuthenticationProperty).AuthType;
		}

		/// <summary>
		/// Unlike the other string-array getters, an entry whose value is empty still counts here:
		/// an authentication-mode key with no value means operating-system authentication. A value
		/// matching neither _dbmsString nor _osaString is ignored and the scan continues with the
		/// next entry.
		/// </summary>
		protected override string GetAuthenticationType(string[] connectionProperties)
		{
			if (connectionProperties == null)
			{
				return string.Empty;
			}

			foreach (string property in connectionProperties)
			{
				if (!string.IsNullOrEmpty(property))
				{
					int equalsIdx = property.IndexOf('=');
					if (equalsIdx == -1) continue;
					string key = property.Substring(0, equalsIdx);
					if (equalsIdx == (property.Length - 1)) // A property should only be the blank string if the value was stripped out for security reasons.
					{
						if (string.Equals(key, _authModeString, StringComparison.OrdinalIgnoreCase))
						{
							return DatabaseConnectionViewRes.OSAuthentication;
						}
					}
					else
					{
						string value = property.Substring(equalsIdx + 1, property.Length - (equalsIdx + 1));
						if (string.Equals(key, _authModeString, StringComparison.OrdinalIgnoreCase))
						{
							if (string.Equals(value, _dbmsString, StringComparison.OrdinalIgnoreCase))
							{
								return DatabaseConnectionViewRes.DBAuthentication;
							}
							if (string.Equals(value, _osaString, StringComparison.OrdinalIgnoreCase))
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
		/// True only when database authentication is selected and its save flag is set;
		/// operating-system authentication never reports saved credentials.
		/// </summary>
		protected override bool GetSaveCredentials(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			return (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") ||
					!(connectionProperties["Authentication"] is AuthenticationProperty))
					   ? false
					   : (connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication &&
						 (connectionProperties["Authentication"] as AuthenticationProperty).SaveCredentials;
		}

		/// <summary>
		/// Fixed platform name for this model, returned without reading any connection properties.
		/// </summary>
		protected override string GetDBPlatform()
		{
			return "Oracle";
		}

		#endregion
	}
}
