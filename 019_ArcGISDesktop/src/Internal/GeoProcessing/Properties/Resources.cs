/*
 * Reads the toolbox commands' texts by name from the assembly's embedded resources, through one
 * resource manager made on first use and an optional culture override.
 */
using System.Globalization;

namespace ArcGIS.Desktop.Internal.GeoProcessing.Properties
{
  /// <summary>The texts that the toolbox commands read: the new toolboxes' titles and the delete failure's caption.</summary>
  internal class Resources
  {
    static System.Resources.ResourceManager resourceMan;

    internal static System.Resources.ResourceManager ResourceManager
    {
      get
      {
        // Made once, on the first read; the base name must match the embedded resources' name, or
        // each GetString throws MissingManifestResourceException.
        if (resourceMan == null)
          resourceMan = new System.Resources.ResourceManager("ArcGIS.Desktop.Internal.GeoProcessing.Properties.Resources", typeof(Resources).Assembly);
        return resourceMan;
      }
    }

    /// <summary>
    /// Null means each look-up uses the current UI culture.
    /// </summary>
    internal static CultureInfo Culture { get; set; }

    internal static string NewToolboxTitle => ResourceManager.GetString("NewToolboxTitle", Culture);

    internal static string NewPythonToolboxTitle => ResourceManager.GetString("NewPythonToolboxTitle", Culture);

    internal static string DeleteFailed => ResourceManager.GetString("DeleteFailed", Culture);
  }
}
