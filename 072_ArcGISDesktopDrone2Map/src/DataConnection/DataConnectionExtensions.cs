using ArcGIS.Core.CIM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Markup;
using System.Windows;
using ArcGIS.Core.Data;

namespace ArcGIS.Desktop.Drone2Map.DataConnection
{
  #region Extensions

  /// <summary>
  /// Utility functions for dealing with common path issues.
  /// </summary>
  public static class DataConnectionExtensions
  {
    /// <summary>
    /// Compares the path with a list of other paths.
    /// (case insensitive string comparison)
    /// </summary>
    /// <param name="dataConnection">The CIM data connection.</param>
    /// <param name="paths">The paths to check against.</param>
    /// <returns><c>true</c> if the path exists at the specified location in the list; otherwise <c>false</c>.</returns>
    public static bool LayerDataConnectionUriIsInPaths(this CIMFeatureDatasetDataConnection dataConnection, IEnumerable<string> paths)
    {
      // An empty or null list never matches, and any exception from building the path is swallowed
      // and reported as no match.
      if (paths == null || !paths.Any())
        return false;
      try
      {
        // The "DATABASE=" prefix is stripped case-insensitively, so a plain file path in the list
        // can match a connection string; GetDatabasePathInvariant never returns null, so the null
        // check below only guards the conditional call.
        var connectionPath = dataConnection.GetDatabasePathInvariant()?.Replace(@"DATABASE=", string.Empty, StringComparison.InvariantCultureIgnoreCase);
        if (connectionPath == null)
          return false;
        // Returns on the first match; duplicates in the list make no difference.
        foreach (var connection in paths)
          if (connectionPath.Equals(connection, StringComparison.InvariantCultureIgnoreCase))
            return true;
      }
      catch { }
      return false;
    }

    /// <summary>
    /// Compares the path with a list of other paths.
    /// (case insensitive string comparison)
    /// </summary>
    /// <param name="dataConnection">The CIM data connection.</param>
    /// <param name="paths">The paths to check against.</param>
    /// <returns><c>true</c> if the path exists at the specified location in the list; otherwise <c>false</c>.</returns>
    public static bool LayerDataConnectionUriIsInPaths(this CIMStandardDataConnection dataConnection, IEnumerable<string> paths)
    {
      if (paths == null || !paths.Any())
        return false;
      try
      {
        // Same rule as the feature dataset overload, but the path has no feature dataset segment.
        var connectionPath = dataConnection.GetDatabasePathInvariant()?.Replace(@"DATABASE=", string.Empty, StringComparison.InvariantCultureIgnoreCase);
        if (connectionPath == null)
          return false;
        foreach (var connection in paths)
          if (connectionPath.Equals(connection, StringComparison.InvariantCultureIgnoreCase))
            return true;
      }
      catch { }
      return false;
    }

    /// <summary>
    /// Compares the data connection path with the specified path.
    /// (case insensitive string comparison)
    /// </summary>
    /// <param name="dataConnection">The CIM data connection.</param>
    /// <param name="path">The path to check against.</param>
    /// <returns><c>true</c> if the paths match; otherwise <c>false</c>.</returns>
    public static bool ContainsPath(this CIMDataConnection dataConnection, string path)
    {
      // Only feature dataset and standard connections carry a comparable path; every other
      // connection type is treated as not matching.
      if (dataConnection is CIMFeatureDatasetDataConnection featureDataSetConnection)
        return LayerDataConnectionUriIsInPaths(featureDataSetConnection, new List<string> { path });
      if (dataConnection is CIMStandardDataConnection standardDataSetConnection)
        return LayerDataConnectionUriIsInPaths(standardDataSetConnection, new List<string> { path });
      return false;
    }

    /// <summary>
    /// Compares the data connection path with the specified path.
    /// (case insensitive string comparison)
    /// </summary>
    /// <param name="dataConnection">The CIM data connection.</param>
    /// <param name="path">The path to check against.</param>
    /// <returns><c>true</c> if the paths match; otherwise <c>false</c>.</returns>
    public static bool ContainsPath(this CIMFeatureDatasetDataConnection dataConnection, string path)
    {
      return LayerDataConnectionUriIsInPaths(dataConnection, new List<string> { path });
    }

    /// <summary>
    /// Compares the data connection path with the specified path.
    /// (case insensitive string comparison)
    /// </summary>
    /// <param name="dataConnection">The CIM data connection.</param>
    /// <param name="path">The path to check against.</param>
    /// <returns><c>true</c> if the paths match; otherwise <c>false</c>.</returns>
    public static bool ContainsPath(this CIMStandardDataConnection dataConnection, string path)
    {
      return LayerDataConnectionUriIsInPaths(dataConnection, new List<string> { path });
    }

    /// <summary>
    /// Get the feature dataset data connection database path as a case insensitive string.
    /// </summary>
    /// <param name="dataConnection">The CIM data connection.</param>
    /// <returns><c>System.String</c>.</returns>
    public static string GetDatabasePathInvariant(this CIMFeatureDatasetDataConnection dataConnection)
    {
      try
      {
        // Normalises "database=" to "DATABASE=" so paths differing only in the prefix's case
        // compare equal, then appends feature dataset and dataset, e.g. "DATABASE=C:\a.gdb" +
        // "fds" + "pts" gives "DATABASE=C:\a.gdb\fds\pts". A null connection string throws here,
        // and the catch turns that into an empty string.
        return Path.Combine(dataConnection?.WorkspaceConnectionString.Replace(@"database=", @"DATABASE=", StringComparison.InvariantCultureIgnoreCase) ?? string.Empty, dataConnection?.FeatureDataset ?? string.Empty, dataConnection?.Dataset ?? string.Empty);
      }
      catch { }
      return string.Empty;
    }

    /// <summary>
    /// Get the standard data connection database path as a case insensitive string.
    /// </summary>
    /// <param name="dataConnection">The CIM data connection.</param>
    /// <returns><c>System.String</c>.</returns>
    public static string GetDatabasePathInvariant(this CIMStandardDataConnection dataConnection)
    {
      try
      {
        // Like the feature dataset version but with only the dataset appended, e.g.
        // "DATABASE=C:\a.gdb\pts".
        return Path.Combine(dataConnection?.WorkspaceConnectionString.Replace(@"database=", @"DATABASE=", StringComparison.InvariantCultureIgnoreCase) ?? string.Empty, dataConnection?.Dataset ?? string.Empty);
      }
      catch { }
      return string.Empty;
    }

    /// <summary>
    /// Get the standard data connection path without the database prefix.
    /// </summary>
    /// <param name="dataConnection">The CIM data connection.</param>
    /// <returns><c>System.String</c>.</returns>
    public static string GetPathInvariant(this CIMStandardDataConnection dataConnection)
    {
      // The prefix was already upper-cased by GetDatabasePathInvariant, so this case-sensitive
      // removal still finds it.
      return dataConnection.GetDatabasePathInvariant().Replace(@"DATABASE=", string.Empty);
    }

    /// <summary>
    /// Determines whether the specified data connection path is equal to this <see cref="CIMFeatureDatasetDataConnection"/>.
    /// </summary>
    /// <param name="dataConnection1">The data connection1.</param>
    /// <param name="dataConnection2">The data connection2.</param>
    /// <returns><c>true</c> if this instance path equals the other; otherwise, <c>false</c>.</returns>
    public static bool ArePathsEqual(this CIMFeatureDatasetDataConnection dataConnection1, CIMFeatureDatasetDataConnection dataConnection2)
    {
      // Two null connections are not considered equal.
      if (dataConnection1 == null || dataConnection2 == null)
        return false;
      // Both sides go through the same normalisation, so the comparison covers prefix, feature
      // dataset and dataset together.
      return dataConnection1.GetDatabasePathInvariant().Equals(dataConnection2.GetDatabasePathInvariant(), StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Determines whether the specified data connection path is equal to this <see cref="CIMStandardDataConnection"/>.
    /// </summary>
    /// <param name="dataConnection1">The data connection1.</param>
    /// <param name="dataConnection2">The data connection2.</param>
    /// <returns><c>true</c> if this instance path equals the other; otherwise, <c>false</c>.</returns>
    public static bool ArePathsEqual(this CIMStandardDataConnection dataConnection1, CIMStandardDataConnection dataConnection2)
    {
      if (dataConnection1 == null || dataConnection2 == null)
        return false;
      return dataConnection1.GetDatabasePathInvariant().Equals(dataConnection2.GetDatabasePathInvariant(), StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Builds the database connection path.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns><c>System.String</c>.</returns>
    public static string BuildDatabaseConnectionPath(string path)
    {
      // Produces the same prefix form that GetDatabasePathInvariant emits, so results can be
      // compared directly; null becomes just "DATABASE=".
      return @"DATABASE=" + (path ?? string.Empty);
    }
  }

  #endregion
}
