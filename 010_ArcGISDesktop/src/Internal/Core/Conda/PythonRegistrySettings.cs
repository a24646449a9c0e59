/*
 * Holds the four Python values read from one registry key; InstallDir already ends in "bin" when
 * non-empty.
 */
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Core.Conda
{
  /// <summary>
  /// The settings for the python
  /// </summary>
  public sealed class PythonRegistrySettings
  {
    internal string InstallDir { get; set; }

    internal string? InstallContext { get; set; }

    internal string? PythonCondaRoot { get; set; }

    internal string? PythonCondaEnv { get; set; }
  }
}
