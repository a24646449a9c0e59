using System;
using System.Data.Common;
using System.Linq;

namespace Seldanix.GISquirrel.Pro.Db
{
    /// <summary>
    /// A database connection file: lines of "Key=Value" giving the DatabaseType, the
    /// AuthenticationType and the ConnectionString (the rest of the line after the first '=').
    /// The user name is read from the connection string.
    /// </summary>
    public class ConnectionFile
    {
        /// <summary>
        /// Reads the connection file at <paramref name="file"/>; a new file (<paramref name="isNew"/>)
        /// is not read and keeps the defaults.
        /// </summary>
        public ConnectionFile(string file, bool isNew)
        {
            File = file;
            if (isNew)
                return;
            var values = System.IO.File.ReadAllLines(file)
                .Select(l => l.Trim())
                .Where(l => l.Length > 0 && !l.StartsWith("#") && l.Contains('='))
                .Select(l => l.Split(new[] { '=' }, 2))
                .ToDictionary(p => p[0].Trim(), p => p[1].Trim(), StringComparer.OrdinalIgnoreCase);
            DatabaseType = values.TryGetValue(nameof(DatabaseType), out var dbType) ? Enum.Parse<DatabaseType>(dbType, true) : DatabaseType.Unknown;
            AuthenticationType = values.TryGetValue(nameof(AuthenticationType), out var auth) ? Enum.Parse<AuthenticationType>(auth, true) : AuthenticationType.DatabaseAuthentication;
            ConnectionString = values.TryGetValue(nameof(ConnectionString), out var connStr) ? connStr : null;
        }

        /// <summary>Path of the connection file.</summary>
        public string File { get; }

        public DatabaseType DatabaseType { get; set; } = DatabaseType.Unknown;

        public AuthenticationType AuthenticationType { get; set; } = AuthenticationType.DatabaseAuthentication;

        public string ConnectionString { get; set; }

        /// <summary>The user of the connection string ("Username", "User ID", "User" or "UID"), else null.</summary>
        public string Username
        {
            get
            {
                if (string.IsNullOrEmpty(ConnectionString))
                    return null;
                var builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
                foreach (string key in new[] { "Username", "User ID", "User", "UID" })
                {
                    if (builder.TryGetValue(key, out object user))
                        return user?.ToString();
                }
                return null;
            }
        }
    }
}
