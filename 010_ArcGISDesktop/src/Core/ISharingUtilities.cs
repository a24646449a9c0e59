namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interface for utilities specific for sharing in ArcGIS Pro
  /// </summary>
  public interface ISharingUtilities
  {
    /// <summary>
    /// Check whether a given file name complies with product restrictions
    /// </summary>
    /// <param name="fileName">File name to check</param>
    /// <param name="isServiceName">Determine whether the file name is a service name</param>
    /// <param name="isOverwriteFolder">Determine whether we need to overwrite folder</param>
    /// <param name="forPackaging">Determine whether the file is used for packaging</param>
    /// <param name="isServerFolder">Determine whether the file name is for the server folder</param>
    /// <param name="isMapServiceName">Determine whether we deal with a map service name</param>
    /// <param name="isWebMap">Determine whether we deal with a web map</param>
    /// <returns>Whether the file name is valid</returns>
    bool IsValidFileName(string fileName, bool isServiceName = false, bool isOverwriteFolder = false, bool forPackaging = true, bool isServerFolder = false, bool isMapServiceName = false, bool isWebMap = false);

    /// <summary>
    /// Get the invalid chars used in a name
    /// </summary>
    /// <param name="fileName">File name to check</param>
    /// <param name="isServiceName">Determine whether the file name is a service name</param>
    /// <param name="isServerFolder">Determine whether the file name is for the server folder</param>
    /// <param name="isMapServiceName">Determine whether we deal with a map service name</param>
    /// <param name="isWebMap">Determine whether we deal with a web map</param>
    /// <returns>The list of invalid chars</returns>
    string GetInvalidCharsInName(string fileName, bool isServiceName = false, bool isServerFolder = false, bool isMapServiceName = false, bool isWebMap = false);

    /// <summary>
    /// Compacts up to any number of spaces in a string to 1
    /// </summary>
    /// <param name="s">String to compact whitespaces</param>
    /// <param name="fullCompact">Determine whether we want to perform full compact</param>
    /// <returns>The compacted string</returns>
    string CompactWhitespaces(string s, bool fullCompact = false);

    /// <summary>
    /// Check whether a given file name complies with product restrictions for a portal project
    /// </summary>
    /// <param name="fileName">File name to check</param>
    /// <param name="isServiceName">Determine whether the file name is a service name</param>
    /// <param name="isOverwriteFolder">Determine whether we need to overwrite folder</param>
    /// <param name="forPackaging">Determine whether the file is used for packaging</param>
    /// <param name="isServerFolder">Determine whether the file name is for the server folder</param>
    /// <param name="isMapServiceName">Determine whether we deal with a map service name</param>
    /// <param name="isWebMap">Determine whether we deal with a web map</param>
    /// <returns>Whether the file name is valid</returns>
    bool IsValidFileNameForPortalProjects(string fileName, bool isServiceName = false, bool isOverwriteFolder = false, bool forPackaging = true, bool isServerFolder = false, bool isMapServiceName = false, bool isWebMap = false);

    /// <summary>
    /// Get the invalid chars used in a name for a portal project
    /// </summary>
    /// <param name="fileName">File name to check</param>
    /// <param name="isServiceName">Determine whether the file name is a service name</param>
    /// <param name="isServerFolder">Determine whether the file name is for the server folder</param>
    /// <param name="isMapServiceName">Determine whether we deal with a map service name</param>
    /// <param name="isWebMap">Determine whether we deal with a web map</param>
    /// <returns>The list of invalid chars</returns>
    string GetInvalidCharsInNameForPortalProjects(string fileName, bool isServiceName = false, bool isServerFolder = false, bool isMapServiceName = false, bool isWebMap = false);
  }
}
