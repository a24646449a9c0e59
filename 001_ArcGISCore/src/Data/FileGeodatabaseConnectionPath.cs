using System;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// The path of a file geodatabase (a folder ending in .gdb).
  /// </summary>
  public sealed class FileGeodatabaseConnectionPath : Connector
  {
    public FileGeodatabaseConnectionPath(Uri path)
    {
      Path = path ?? throw new ArgumentNullException(nameof(path));
    }

    /// <summary>The path of the geodatabase.</summary>
    public Uri Path { get; }
  }
}
