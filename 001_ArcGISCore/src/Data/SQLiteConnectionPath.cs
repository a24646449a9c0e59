using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// Connection properties for accessing SQLite database file.
  /// </summary>
  public class SQLiteConnectionPath : Connector
  {
    #region Fields
    /// <summary>
    /// This is assigned only after the extension check passes.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Uri _path;
    #endregion Fields

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the SQLiteConnectionPath class using a path to the SQLite database file.
    /// </summary>
    /// <param name="path">The absolute path to the database file.</param>
    public SQLiteConnectionPath(Uri path)
    {
      if (path == null)
        throw new ArgumentNullException(nameof(path));

      // The check is on AbsoluteUri and ignores case, so a path ending in .GPKG or .Sqlite is
      // accepted. Any other ending throws ArgumentException.
      if (path.AbsoluteUri.EndsWith(".sqlite", StringComparison.OrdinalIgnoreCase) || path.AbsoluteUri.EndsWith(".gpkg", StringComparison.OrdinalIgnoreCase))
        _path = path;
      else
        throw new ArgumentException($"The absolute path to a valid SQLite database connection file must end with the '{".sqlite"}' or '{".gpkg"} extension.");
    }
    #endregion Constructors

    #region Public Properties
    /// <summary>
    /// The path to the SQLite database file.
    /// </summary>
    public Uri Path => _path;
    #endregion Public Properties
  }
}
