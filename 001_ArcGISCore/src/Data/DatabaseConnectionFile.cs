using System;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// The path of a database connection file (.sde) that holds the properties of an enterprise geodatabase connection.
  /// </summary>
  public sealed class DatabaseConnectionFile : Connector
  {
    public DatabaseConnectionFile(Uri path)
    {
      Path = path ?? throw new ArgumentNullException(nameof(path));
    }

    /// <summary>The path of the connection file.</summary>
    public Uri Path { get; }
  }
}
