using System;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// The properties that open an enterprise database or geodatabase: database system, instance,
  /// database, credentials and version.
  /// </summary>
  public sealed class DatabaseConnectionProperties : Connector
  {
    public DatabaseConnectionProperties(EnterpriseDatabaseType dbmsType)
    {
      DBMS = dbmsType;
    }

    /// <summary>The database system.</summary>
    public EnterpriseDatabaseType DBMS { get; }

    /// <summary>The instance (server) to connect to.</summary>
    public string Instance { get; set; }

    /// <summary>The database.</summary>
    public string Database { get; set; }

    /// <summary>The user, with database authentication.</summary>
    public string User { get; set; }

    /// <summary>The password, with database authentication.</summary>
    public string Password { get; set; }

    /// <summary>Database or operating system authentication.</summary>
    public AuthenticationMode AuthenticationMode { get; set; }

    /// <summary>The traditional version to connect to.</summary>
    public string Version { get; set; }

    /// <summary>The branch version to connect to.</summary>
    public string Branch { get; set; }

    /// <summary>The project instance (for databases that have them).</summary>
    public string ProjectInstance { get; set; }

    internal ConnectionInfo ToConnectionInfo()
    {
      return new ConnectionInfo
      {
        dbms = (int)DBMS,
        instance = Instance,
        database = Database,
        user = User,
        password = Password,
        authenticationMode = (int)AuthenticationMode,
        version = Version,
        branch = Branch,
        projectInstance = ProjectInstance
      };
    }
  }
}
