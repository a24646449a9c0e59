using System;
using System.ComponentModel;
using System.IO;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// This object contains the various connection properties needed to create a Connector for a geodatabase saved as a sqlite file.
  /// </summary>
  public sealed class MobileGeodatabaseConnectionPath : Connector
  {
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Uri _path;

    /// <summary>
    /// Initializes a new instance of the <see cref="MobileGeodatabaseConnectionPath"/> class.
    /// </summary>
    /// <param name="path">The path to the geodatabase.</param>
    /// <exception cref="ArgumentNullException">If <paramref name="path"/> is null.</exception>
    /// <exception cref="ArgumentException">If <paramref name="path"/> does not end with .geodatabase extension.</exception>
    public MobileGeodatabaseConnectionPath(Uri path)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(path, "path");

      // The check runs on the absolute URI text and ignores case, so "Data.GEODATABASE" passes and
      // a query string after the extension fails.
      if (!path.AbsoluteUri.EndsWith(".geodatabase", StringComparison.OrdinalIgnoreCase))
      {
        throw new ArgumentException("The absolute path to a mobile geodatabase must end with the '.geodatabase' extension.");
      }

      // The URI is stored as given; the file is not checked for existence here.
      _path = path;
    }

    /// <summary>
    /// Returns the full path to the mobile geodatabase on disk.
    /// </summary>
    /// <returns>
    /// The path to the mobile geodatabase.
    /// </returns>
    public Uri Path
    {
      get
      {
        return _path;
      }
    }
  }
}
