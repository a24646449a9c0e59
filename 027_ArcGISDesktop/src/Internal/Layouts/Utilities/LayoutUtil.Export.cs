using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Layouts;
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

    /// <summary>
    /// Clears the selection of a spatial series' index layer (an export of the selected index features' pages without
    /// their selection drawn) and gives the ids that were selected, to be selected again after (call on the CIM thread).
    /// </summary>
    internal static IReadOnlyList<long> ClearMapSeriesFeatureSelection(Layout layout)
    {
      var indexLayer = (layout?.MapSeries as SpatialMapSeries)?.IndexLayer;
      if (indexLayer == null)
        return null;
      var selected = indexLayer.GetSelection()?.GetObjectIDs();
      indexLayer.ClearSelection();
      return selected;
    }

    /// <summary>Selects the index features again that <see cref="ClearMapSeriesFeatureSelection"/> cleared (call on the CIM thread).</summary>
    internal static void RestoreMapSeriesFeatureSelection(Layout layout, IReadOnlyList<long> objectIDs)
    {
      var indexLayer = (layout?.MapSeries as SpatialMapSeries)?.IndexLayer;
      if (indexLayer == null || objectIDs == null || objectIDs.Count == 0)
        return;
      indexLayer.Select(new ArcGIS.Core.Data.QueryFilter { ObjectIDs = objectIDs }, SelectionCombinationMethod.New);
    }
  }
}
