using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  internal static partial class LayoutUtil
  {
    /// <summary>
    /// An export made outside the export pane embeds a color profile only where the active view's color management
    /// names one for its color model (the pane's rule: its embed option counts only while the source has a profile).
    /// </summary>
    internal static void SyncColorManagement(ExportFormat exportFormat)
    {
      var settings = ArcGIS.Desktop.Internal.Mapping.Utilities.GetColorManagementSettingsFromActiveView(true);
      bool hasProfile = !string.IsNullOrEmpty(settings.ColorModel == ColorModel.CMYK ? settings.CMYKColorProfile : settings.RGBColorProfile);
      switch (exportFormat)
      {
        case PDFFormat pdf: pdf.HasColorProfile &= hasProfile; break;
        case TIFFFormat tiff: tiff.HasColorProfile &= hasProfile; break;
        case AIXFormat aix: aix.HasColorProfile &= hasProfile; break;
      }
    }
  }
}
