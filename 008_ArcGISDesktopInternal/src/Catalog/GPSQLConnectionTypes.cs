using System;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The ways of signing in that a database connection dialog offers, combined as flags: database
  /// authentication and operating system authentication (OSA). The engine's numbers are not given
  /// in any file; as flags they take the powers of two in the order of their names.
  /// </summary>
  [Flags]
  public enum GPSQLConnectionTypes
  {
    DATABASE_AUTH = 1,
    OSA = 2
  }
}
