using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping
{
  public static partial class Utilities
  {
    /// <summary>The file extensions (with their dot) a format's file is written with, the one the pane shows first.</summary>
    public static IList<string> GetExportFormatExtensions(ArcGIS.Desktop.Mapping.ExportFormat exportFormat)
    {
      if (exportFormat == null)
        return new List<string>();
      return exportFormat.EngineExportFormat switch
      {
        DesktopService.AdvancedExportFormat.JPEG => new List<string> { ".jpg", ".jpeg" },
        DesktopService.AdvancedExportFormat.TIFF => new List<string> { ".tif", ".tiff" },
        DesktopService.AdvancedExportFormat.AnimatedGIF => new List<string> { ".gif" },
        var format => new List<string> { "." + format.ToString().ToLowerInvariant() },
      };
    }
  }
}
