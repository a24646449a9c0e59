using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// Supplies enabled state and choice lists for connection properties whose values depend on other
  /// properties in the same dictionary.
  /// </summary>
  public interface IDatabaseConnectionModelContainer
  {
    bool IsDerivedEnabled(string isEnabledParameter, IDictionary<string, ConnectionPropertyBase> connectionProperties);

    /// <summary>
    /// Returns an observable collection so a bound list control can show the loaded values.
    /// </summary>
    Task<ObservableCollection<string>> LoadDerived(string loadFuncParameter, IDictionary<string, ConnectionPropertyBase> connectionProperties);
  }

  public interface IDatabaseConnectionUtilContainer
  {
    /// <summary>
    /// Reads the properties stored in an existing connection file at the given path.
    /// </summary>
    Task<string[]> GetDatabaseConnectionPropertiesAsync(string connectionPath);

    /// <summary>
    /// Get properties of a connection using connection info (db platform, user name and password)
    /// </summary>
    /// <param name="dbPlatform"></param>
    /// <param name="databaseName"></param>
    /// <param name="serverName"></param>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <param name="authType"></param>
    /// <returns></returns>
    Task<string[]> GetDatabaseConnectionPropertiesWithConnectionInfoAsync(string dbPlatform, string databaseName, string serverName, string username, IntPtr password, int authType);

    /// <summary>
    /// Add database connection
    /// </summary>
    /// <param name="id"></param>
    /// <param name="dbPlatform"></param>
    /// <param name="databaseName"></param>
    /// <param name="serverName"></param>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <param name="authenticationType"></param>
    /// <param name="gdbVersionType"></param>
    /// <param name="historicalVersionByName"></param>
    /// <param name="versionName"></param>
    /// <param name="schemaName"></param>
    /// <param name="sdeConnectionName"></param>
    /// <param name="connectionFlag"></param>
    /// <param name="saveCredentials"></param>
    /// <param name="fileLocation"></param>
    /// <param name="createNew">Should a new connection be created.</param>
    /// <returns></returns>
    Task<string> AddDatabaseConnectionAsync(int id, string dbPlatform, string databaseName, string serverName, string username, System.Security.SecureString password, int authenticationType, GDBVersionType gdbVersionType, bool historicalVersionByName, string versionName, string schemaName, string sdeConnectionName, int connectionFlag, bool saveCredentials, DatabaseConnectionFileLocation fileLocation, bool createNew);

    /// <summary>
    /// Get a list of databases authenticated by specified user name, password, etc.
    /// </summary>
    /// <param name="dbPlatform"></param>
    /// <param name="databaseName"></param>
    /// <param name="serverName"></param>
    /// <param name="username"></param>
    /// <param name="password"></param>
    /// <param name="authType"></param>
    /// <param name="versionType"></param>
    /// <param name="versionName"></param>
    /// <param name="instanceName"></param>
    /// <returns></returns>
    Task<IDatabaseInstanceListInterop[]> GetGeoDatabaseConnectionPropertiesArrayWithConnectionInfoAsync(string dbPlatform, string databaseName, string serverName, string username, System.Security.SecureString password, int authType, long versionType, string versionName, string instanceName);

    /// <summary>
    /// Get a list of databases authenticated by the SDE file's user name, password, etc.
    /// </summary>
    /// <param name="connectionPath"></param>
    /// <param name="versionType"></param>
    /// <returns></returns>
    Task<IDatabaseInstanceListInterop[]> GetGeoDatabaseConnectionPropertiesArrayAsync(string connectionPath, long versionType);

    /// <summary>
    /// Gets the no sequel database connection properties with connection information asynchronous.
    /// </summary>
    /// <param name="dbPlatform">The database platform.</param>
    /// <param name="hostURL">The host URL.</param>
    /// <param name="username">The username.</param>
    /// <param name="password">The password.</param>
    /// <param name="apiKey">The API key.</param>
    /// <param name="authType">Type of the authentication.</param>
    /// <returns></returns>
    Task<string[]> GetNoSQLDatabaseConnectionPropertiesWithConnectionInfoAsync(string dbPlatform, string hostURL, string username, IntPtr password, string apiKey, int authType);
  }
}
