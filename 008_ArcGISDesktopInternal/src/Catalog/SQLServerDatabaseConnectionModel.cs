/*
 * Describes the SQL Server connection form, loads its fields from a stored server string and
 * credentials, and builds a server string back from the fields. GetConnectionProperties defines
 * the fields, and PopulateConnectionProperties splits a server string of the form
 * "instance,port;opt=val;..." into the instance box, the optional records and the authentication
 * settings. GetServerName reverses that split, rejoining the port and options and adding
 * ";SDEAZUREAD=yes" for the Microsoft Entra modes. LoadDerived runs the dictionary getters to
 * request the list of databases. The string-array overloads read "key=value" entries instead of
 * form fields.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Security;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;

namespace ArcGIS.Desktop.Internal.Catalog
{
	internal class SQLServerDatabaseConnectionModel : DatabaseConnectionModel
	{
		/// <summary>
		/// Services are assigned through the base type name, so a non-null argument replaces the
		/// shared service for every instance. A null argument leaves whatever service is already
		/// set in place.
		/// </summary>
		public SQLServerDatabaseConnectionModel(IServerConnectionService serverConnectionService = null, IDatabaseConnectionService databaseConnectionService = null)
		{
			if(serverConnectionService != null) DatabaseConnectionModel.ServerConnectionService = serverConnectionService;
			if(databaseConnectionService != null) DatabaseConnectionModel.DatabaseConnectionService = databaseConnectionService;
		}
		#region DatabaseConnectionBase Members
		/// <summary>
		/// Returns five fields: instance, authentication (defaulting to database authentication), a
		/// derived database list, the connection file name, and an optional-parameter table
		/// offering port, encrypt, trust-server-certificate, application-intent and
		/// multisubnet-failover entries.
		/// </summary>
		public override ConnectionPropertyInfoBase[] GetConnectionProperties()
		{
			var dbmsProperty = new TextBoxPropertyInfo(DatabaseConnectionViewRes.DBMSInstance, "", true);
			var authProperty = new AuthenticationPropertyInfo(new ObservableCollection<string> { DatabaseConnectionViewRes.DBAuthentication, DatabaseConnectionViewRes.OSAuthentication, DatabaseConnectionViewRes.MicrosoftEntraMFAAuthentication, DatabaseConnectionViewRes.MicrosoftEntraPasswordAuthentication, DatabaseConnectionViewRes.MicrosoftEntraIntegratedAuthentication}, DatabaseConnectionViewRes.DBAuthentication);
			var databaseProperty = new DerivedPropertyInfo(DatabaseConnectionViewRes.Database, DatabaseConnectionViewRes.AddDatabaseListErrorDBMS, "", "", null);
			var connFileName = new ConnFileNamePropertyInfo(DatabaseConnectionViewRes.ConnectionFileNameLabel, "");
			var optionalProperty = new OptionalPropertyInfo(new ObservableCollection<string> { _portString, _encryptString, _trustServerCertificateString, _applicationIntentString, _multisubnetFailoverString });
			return new ConnectionPropertyInfoBase[] { dbmsProperty, authProperty, databaseProperty, connFileName, optionalProperty};
		}
		public override void PopulateConnectionProperties(string serverName, string databaseName, int authType, string username, SecureString password, IDictionary<string, ConnectionPropertyBase> properties)
		{
			if (properties == null)	return;
			if (!string.IsNullOrEmpty(serverName))
			{
				// Example: "srv,1433;Encrypt=yes;X=1" gives a comma index of 3 and a semicolon
				// index of 8. The first pass makes the instance "srv,1433" and the options
				// "Encrypt=yes,X=1". The comma branch then narrows the instance to "srv" and reads
				// the port "1433" from between the comma and the semicolon.
				int optionalIndex = serverName.IndexOf(',');
				int microsoftEntrafalse = serverName.IndexOf(';');
				var actualDBMSServerName = microsoftEntrafalse == -1 ? serverName : serverName.Substring(0, microsoftEntrafalse);
				string tmp = microsoftEntrafalse != -1 ? serverName.Substring(microsoftEntrafalse + 1, serverName.Length - microsoftEntrafalse - 1) : string.Empty;
				var optProperties = tmp.Replace(';', ',');
				// A comma at index 0 is not taken as a port separator. When there are no other
				// options, the literal "Port=" prefix is used instead of _portString.
				if (optionalIndex > 0)
				{
					actualDBMSServerName = serverName.Substring(0, optionalIndex);
					string port = microsoftEntrafalse != -1 ? serverName.Substring(optionalIndex + 1, microsoftEntrafalse - optionalIndex - 1) : serverName.Substring(optionalIndex + 1, serverName.Length - optionalIndex - 1);
					optProperties = string.IsNullOrEmpty(optProperties) ? "Port=" + port : $"{_portString}={port},{optProperties}";
				}
				if (properties.ContainsKey(DatabaseConnectionViewRes.DBMSInstance) && properties[DatabaseConnectionViewRes.DBMSInstance] is TextBoxProperty)
					(properties[DatabaseConnectionViewRes.DBMSInstance] as TextBoxProperty).TextBoxVal = actualDBMSServerName;

				// Removes the Microsoft Entra marker entry from the comma-joined option list,
				// because GetServerName adds the marker again from the authentication mode. If a
				// comma follows the marker, the marker is removed through that comma. If the
				// marker is last, the removal starts at the comma before it. If the marker is the
				// only entry, the list is cleared. Example: "A=1,M=yes,B=2" becomes "A=1,B=2".
				int tmpIndex = optProperties.IndexOf(_sdeMicrosoftEntraString);
				if (tmpIndex >= 0)
				{
					int pos = optProperties.Substring(tmpIndex, optProperties.Length - tmpIndex).IndexOf(",");
					if (pos >= 0) optProperties = optProperties.Remove(tmpIndex, pos + 1);
					else if (tmpIndex > 0) optProperties = optProperties.Remove(tmpIndex - 1);
					else optProperties = string.Empty;
				}

				// Records are replaced only when at least one option remains, so an empty list
				// leaves the existing records untouched.
				if (!string.IsNullOrEmpty(optProperties) && properties.ContainsKey("Optional") && properties["Optional"] is OptionalProperty)
					(properties["Optional"] as OptionalProperty).ReplaceRecords(optProperties);
			}
			if (!string.IsNullOrEmpty(databaseName) && properties.ContainsKey(DatabaseConnectionViewRes.Database) && properties[DatabaseConnectionViewRes.Database] is DerivedProperty)
				(properties[DatabaseConnectionViewRes.Database] as DerivedProperty).DerivedVal = databaseName;
			// Maps numeric codes to authentication labels: 1 database, 2 operating system, 3 Entra
			// MFA, 6 Entra password, 7 Entra integrated. Any other value, and any negative value,
			// leaves the mode unchanged.
			if (authType >= 0 && properties.ContainsKey("Authentication") && properties["Authentication"] is AuthenticationProperty)
			{
				switch (authType)
				{
					case 1:
						(properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.DBAuthentication;
						// SaveCredentials is cleared when there is no username, but the password
						// check below sets it to true again if a non-empty password is given.
						if (!string.IsNullOrEmpty(username))
						{
							(properties["Authentication"] as AuthenticationProperty).DBMSUsername = username;
							(properties["Authentication"] as AuthenticationProperty).SaveCredentials = true;
						}
						else (properties["Authentication"] as AuthenticationProperty).SaveCredentials = false;
						if (password != null && password.Length > 0)
						{
							(properties["Authentication"] as AuthenticationProperty).DBMSPassword = password;
							(properties["Authentication"] as AuthenticationProperty).SaveCredentials = true;
						}
						break;
					case 3:
						(properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.MicrosoftEntraMFAAuthentication;
						// MFA stores only a username, and its save flag is only ever set here,
						// never cleared.
						if (!string.IsNullOrEmpty(username))
						{
							(properties["Authentication"] as AuthenticationProperty).MicrosoftEntraMFAUsername = username;
							(properties["Authentication"] as AuthenticationProperty).SaveMicrosoftEntraMFACredentials = true;
						}
						break;
					case 6:
						(properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.MicrosoftEntraPasswordAuthentication;
						if (!string.IsNullOrEmpty(username))
						{
							(properties["Authentication"] as AuthenticationProperty).MicrosoftEntraPWUsername = username;
							(properties["Authentication"] as AuthenticationProperty).SaveMicrosoftEntraPWCredentials = true;
						}
						if (password != null && password.Length > 0)
						{
							(properties["Authentication"] as AuthenticationProperty).MicrosoftEntraPWPassword = password;
							(properties["Authentication"] as AuthenticationProperty).SaveMicrosoftEntraPWCredentials = true;
						}
						break;
					case 7:
						(properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.MicrosoftEntraIntegratedAuthentication;
						break;
					case 2:
						(properties["Authentication"] as AuthenticationProperty).AuthType = DatabaseConnectionViewRes.OSAuthentication;
						break;
					default: break;
				}
			}
		}
		/// <summary>
		/// derivedResource is ignored. The database list is enabled only when both the instance
		/// field and the authentication field report a value.
		/// </summary>
		public override bool IsDerivedEnabled(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
		{			
			if (properties == null) return false;
			if (!properties.ContainsKey(DatabaseConnectionViewRes.DBMSInstance) || !properties[DatabaseConnectionViewRes.DBMSInstance].HasValue)	return false;
            if (!properties.ContainsKey("Authentication") || !properties["Authentication"].HasValue)	return false;
            return true;
		}
		/// <summary>
		/// The server name comes from GetServerName, so the database-list request uses the same
		/// instance, port, options and Entra marker that a saved connection would use.
		/// DatabaseConnectionUtil turns the authentication label into the integer the request
		/// expects.
		/// </summary>
		public override async Task<ObservableCollection<string>> LoadDerived(string derivedResource, IDictionary<string, ConnectionPropertyBase> properties)
		{
			string serverName = GetServerName(properties);
			string username = GetUsername(properties);
			var password = GetPassword(properties);
			int authentication = DatabaseConnectionUtil.GetAuthenticationType(GetAuthenticationType(properties));
			return await DatabaseConnectionModel.GetDatabaseListAsync("SQL Server", serverName, username, password, authentication);
		}
		/// <summary>
		/// Chooses the username by mode, checking MFA first, then Entra password, then database
		/// authentication. Operating-system and Entra integrated modes return an empty string.
		/// </summary>
		public override string GetUsername(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
				return string.Empty;
			bool mfa = (connectionProperties["Authentication"] as AuthenticationProperty).IsMicrosoftEntraMFA;
			bool pw = (connectionProperties["Authentication"] as AuthenticationProperty).IsMicrosoftEntraPW;

			if (!(connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication && !(mfa || pw))
				return string.Empty;
			return (!mfa) ? (!pw) ? (connectionProperties["Authentication"] as AuthenticationProperty).DBMSUsername :
				(connectionProperties["Authentication"] as AuthenticationProperty).MicrosoftEntraPWUsername :
				(connectionProperties["Authentication"] as AuthenticationProperty).MicrosoftEntraMFAUsername;
		}
		/// <summary>
		/// Only database authentication and Entra password carry a password. Every other mode,
		/// including MFA, gets a new empty SecureString.
		/// </summary>
		public override SecureString GetPassword(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
				return new SecureString();
			bool pw = (connectionProperties["Authentication"] as AuthenticationProperty).IsMicrosoftEntraPW;

			if (!(connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication && !pw)
				return new SecureString();
			return (!pw) ? (connectionProperties["Authentication"] as AuthenticationProperty).DBMSPassword :
				(connectionProperties["Authentication"] as AuthenticationProperty).MicrosoftEntraPWPassword;
		}
		
		/// <summary>
		/// A database is required for every mode except database and operating-system
		/// authentication. The check compares the selected label text against those two labels.
		/// </summary>
		public override void SetIsDatabaseRequired(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			ConnectionPropertyBase authProperty;
			ConnectionPropertyBase databaseProperty;
			if (connectionProperties == null || !connectionProperties.TryGetValue("Authentication", out authProperty) || !connectionProperties.TryGetValue(DatabaseConnectionViewRes.Database, out databaseProperty)) return;
			var authProp = authProperty as AuthenticationProperty;
			var dbProp = databaseProperty as DerivedProperty;
			if (authProp == null || dbProp == null) return;
			dbProp.IsRequired = !(authProp.AuthType == DatabaseConnectionViewRes.DBAuthentication || authProp.AuthType == DatabaseConnectionViewRes.OSAuthentication);
		}
		public override bool SupportsGeodatabase()
		{
			return true;
		}
        /// <summary>
        /// Free-form extra properties are not offered; additional parameters go through the
        /// optional-parameter table.
        /// </summary>
        public override bool AllowsCustomProperties()
        {
            return false;
        }
		
		#endregion

		#region Helpers
		/// <summary>
		/// Returns an empty string when the database field is missing or is not a DerivedProperty.
		/// </summary>
		protected override string GetDatabaseName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			return connectionProperties == null || !connectionProperties.ContainsKey(DatabaseConnectionViewRes.Database) || !(connectionProperties[DatabaseConnectionViewRes.Database] is DerivedProperty) ?
				string.Empty : (connectionProperties[DatabaseConnectionViewRes.Database] as DerivedProperty).DerivedVal;
		}
		
		protected override string GetDatabaseName(string[] connectionProperties)
		{
			if (connectionProperties == null) return string.Empty;
			// Each entry is expected to look like "key=value". Entries with an empty value are
			// skipped, and so is an entry with no '='.
			foreach (string connProperty in connectionProperties)
			{
				if (string.IsNullOrEmpty(connProperty)) continue;
				int index = connProperty.IndexOf('=');
				if (index == -1 || index == connProperty.Length - 1) continue;
				string key = connProperty.Substring(0, index);
				string val = connProperty.Substring(index + 1, connProperty.Length - index - 1);
				// Keys match case-insensitively and the first match wins. Because entries like
				// "key=" are skipped, a later entry with the same key can still supply the value.
				if (string.Equals(key, _databaseString, System.StringComparison.OrdinalIgnoreCase))
					return val;
			}
			return string.Empty;
		}
		
		/// <summary>
		/// Example: instance "srv" with Entra MFA, plus the records Port=1433 and Encrypt=yes,
		/// gives "srv;SDEAZUREAD=yes". The port is then inserted before the first semicolon, giving
		/// "srv,1433;SDEAZUREAD=yes". Encrypt is appended last, giving
		/// "srv,1433;SDEAZUREAD=yes;Encrypt=yes".
		/// </summary>
		protected override string GetServerName(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			if (connectionProperties == null || !connectionProperties.ContainsKey(DatabaseConnectionViewRes.DBMSInstance) || !(connectionProperties[DatabaseConnectionViewRes.DBMSInstance] is TextBoxProperty))
				return string.Empty;
			bool microsoftEntraAuth = false;
			if (connectionProperties.ContainsKey("Authentication") && connectionProperties["Authentication"] is AuthenticationProperty)
				microsoftEntraAuth = (connectionProperties["Authentication"] as AuthenticationProperty).IsMicrosoftEntraMFA ||
					(connectionProperties["Authentication"] as AuthenticationProperty).IsMicrosoftEntraPW || 
					(connectionProperties["Authentication"] as AuthenticationProperty).IsMicrosoftEntraINT;
			// The marker is added only when the instance text does not already contain
			// _sdeMicrosoftEntraString, so it never appears twice.
			string val = microsoftEntraAuth && (connectionProperties[DatabaseConnectionViewRes.DBMSInstance] as TextBoxProperty).TextBoxVal.IndexOf(_sdeMicrosoftEntraString) < 0 ?
				(connectionProperties[DatabaseConnectionViewRes.DBMSInstance] as TextBoxProperty).TextBoxVal + ";SDEAZUREAD=yes" :
				(connectionProperties[DatabaseConnectionViewRes.DBMSInstance] as TextBoxProperty).TextBoxVal;									
			if (connectionProperties.ContainsKey("Optional") && connectionProperties["Optional"] is OptionalProperty)
				foreach (OptionalProperty.Record record in (connectionProperties["Optional"] as OptionalProperty).Records)
				{
					// Records with an empty value are left out of the server string entirely.
					if (string.IsNullOrEmpty(record.Value)) continue;
					if (string.Equals(record.Parameter, _portString, System.StringComparison.OrdinalIgnoreCase))
					{
						int microsoftEntrafalse = val.IndexOf(';');
						// A port is inserted only when the instance part, before any semicolon,
						// has no comma yet. A port typed into the instance box therefore takes
						// precedence over the port record.
						if (microsoftEntrafalse == -1) { if (val.IndexOf(',') == -1) val = val + "," + record.Value; }
						else
						{
							string actualDBMSServerName = val.Substring(0, microsoftEntrafalse);
							if (actualDBMSServerName.IndexOf(',') == -1)
							{
								string otherOptionalProperties = val.Substring(microsoftEntrafalse, val.Length - microsoftEntrafalse);
								val = actualDBMSServerName + "," + record.Value + otherOptionalProperties;
							}
						}
					}
					else if (!val.Contains(";" + record.Parameter + "=" + record.Value, System.StringComparison.OrdinalIgnoreCase))
						val = val + ";" + record.Parameter + "=" + record.Value;
				}
			return val;
		}
		/// <summary>
		/// Same "key=value" scan as the other overloads, returning the first non-empty value whose
		/// key matches _databaseConnectionPropertiesString case-insensitively.
		/// </summary>
		protected override string GetServerName(string[] connectionProperties)
		{
			if (connectionProperties == null) return string.Empty;
			foreach (string connProperty in connectionProperties)
			{
				if (string.IsNullOrEmpty(connProperty)) continue;
				int index = connProperty.IndexOf('=');
				if (index == -1 || index == connProperty.Length - 1) continue;
				string key = connProperty.Substring(0, index);
				string val = connProperty.Substring(index + 1, connProperty.Length - index - 1);
				if (string.Equals(key, _databaseConnectionPropertiesString, System.StringComparison.OrdinalIgnoreCase))
					return val;
			}
			return string.Empty;
		}
		/// <summary>
		/// Returns the first non-empty value whose key matches _userString case-insensitively, or
		/// an empty string.
		/// </summary>
		protected override string GetUsername(string[] connectionProperties)
		{
			if (connectionProperties == null) return string.Empty;
			foreach (string connProperty in connectionProperties)
			{
				if (string.IsNullOrEmpty(connProperty)) continue;
				int index = connProperty.IndexOf('=');
				if (index == -1 || index == connProperty.Length - 1) continue;
				string key = connProperty.Substring(0, index);
				string val = connProperty.Substring(index + 1, connProperty.Length - index - 1);
				if (string.Equals(key, _userString, System.StringComparison.OrdinalIgnoreCase))
					return val;
			}
			return string.Empty;
		}
		
		/// <summary>
		/// The matched value goes through ServerConnectionService.PasswordDecodeDecrypt, and the
		/// result is copied character by character into a new SecureString. If no key matches, an
		/// empty SecureString is returned.
		/// </summary>
		protected override SecureString GetPassword(string[] connectionProperties)
		{
			if (connectionProperties == null) return new SecureString();
			foreach (string connProperty in connectionProperties)
			{
				if (string.IsNullOrEmpty(connProperty)) continue;
				int index = connProperty.IndexOf('=');
				if (index == -1 || index == connProperty.Length - 1) continue;
				string key = connProperty.Substring(0, index);
				string val = connProperty.Substring(index + 1, connProperty.Length - index - 1);
				if (string.Equals(key, _passwordString, System.StringComparison.OrdinalIgnoreCase))
				{
					string decrypted = ServerConnectionService.PasswordDecodeDecrypt(val);
					var retVal = new SecureString();
					foreach (char c in decrypted) retVal.AppendChar(c);
					return retVal;
				}
			}
			return new SecureString();
		}

		protected override string GetAuthenticationType(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			return connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty) ?
				string.Empty : (connectionProperties["Authentication"] as AuthenticationProperty).AuthType;
		}

		/// <summary>
		/// Unlike the other parsers, a matching key with an empty value is not skipped. It maps to
		/// operating-system authentication.
		/// </summary>
		protected override string GetAuthenticationType(string[] connectionProperties)
		{
			if (connectionProperties == null) return string.Empty;
			foreach (string connProperty in connectionProperties)
			{
				if (string.IsNullOrEmpty(connProperty)) continue;
				int index = connProperty.IndexOf('=');
				if (index == -1) continue;
				string key = connProperty.Substring(0, index);
				if (index == connProperty.Length - 1)
				{
					if (string.Equals(key, _authModeString, System.StringComparison.OrdinalIgnoreCase)) return DatabaseConnectionViewRes.OSAuthentication;
					continue;
				}
				string val = connProperty.Substring(index + 1, connProperty.Length - index - 1);
				// Values are compared case-insensitively against five mode strings. An
				// unrecognised value does not stop the scan, so a later entry with the same key
				// can still match. Otherwise the result is an empty string.
				if (!string.Equals(key, _authModeString, System.StringComparison.OrdinalIgnoreCase)) continue;

				if (string.Equals(val, _dbmsString, System.StringComparison.OrdinalIgnoreCase)) return DatabaseConnectionViewRes.DBAuthentication;
				if (string.Equals(val, _microsoftEntraString, System.StringComparison.OrdinalIgnoreCase)) return DatabaseConnectionViewRes.MicrosoftEntraMFAAuthentication;
				if (string.Equals(val, _microsoftEntraPasswordString, System.StringComparison.OrdinalIgnoreCase)) return DatabaseConnectionViewRes.MicrosoftEntraPasswordAuthentication;
				if (string.Equals(val, _microsoftEntraIntString, System.StringComparison.OrdinalIgnoreCase)) return DatabaseConnectionViewRes.MicrosoftEntraIntegratedAuthentication;
				if (string.Equals(val, _osaString, System.StringComparison.OrdinalIgnoreCase)) return DatabaseConnectionViewRes.OSAuthentication;
			}
			return string.Empty;
		}

		/// <summary>
		/// Follows the same mode order as GetUsername: MFA, then Entra password, then database
		/// authentication. Each mode reads its own save flag, and the remaining modes return false.
		/// </summary>
		protected override bool GetSaveCredentials(IDictionary<string, ConnectionPropertyBase> connectionProperties)
		{
			if (connectionProperties == null || !connectionProperties.ContainsKey("Authentication") || !(connectionProperties["Authentication"] is AuthenticationProperty))
				return false;
			bool mfa = (connectionProperties["Authentication"] as AuthenticationProperty).IsMicrosoftEntraMFA;
			bool pw = (connectionProperties["Authentication"] as AuthenticationProperty).IsMicrosoftEntraPW;

			if (!(connectionProperties["Authentication"] as AuthenticationProperty).IsDBMSAuthentication && !(mfa || pw))
				return false;
			return (!mfa) ? (!pw) ? (connectionProperties["Authentication"] as AuthenticationProperty).SaveCredentials :
				(connectionProperties["Authentication"] as AuthenticationProperty).SaveMicrosoftEntraPWCredentials :
				(connectionProperties["Authentication"] as AuthenticationProperty).SaveMicrosoftEntraMFACredentials;
		}

		/// <summary>
		/// The same literal platform name is passed to GetDatabaseListAsync in LoadDerived.
		/// </summary>
		protected override string GetDBPlatform()
		{
			return "SQL Server";
		}
		#endregion
	}
}
