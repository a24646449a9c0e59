using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>
  /// The elevation settings of one of the layers the elevation page edits, which the page's mode
  /// view models read and change.
  /// </summary>
  internal class LayerElevationInfo
  {
    /// <summary>The page that shows the modes; a change of a mode marks it modified.</summary>
    internal LayerPropertyPage elevationViewModel;

    public MapMember SelectedMapMember { get; set; }

    /// <summary>The map's elevation surfaces, URI to name.</summary>
    public Dictionary<string, string> ElevationSurfaceURI2Name { get; set; } = new Dictionary<string, string>();

    /// <summary>The URI of the surface the layer is on or relative to.</summary>
    public string ElevationSurfaceLayerURI { get; set; }

    /// <summary>True when the layer's surface is the map's ground.</summary>
    public bool IsReferencingGround { get; set; }

    public bool FeatureClassHasZ { get; set; }

    /// <summary>The names of the layer's numeric fields, which can give the features' heights.</summary>
    public List<string> NumericFields { get; set; } = new List<string>();

    /// <summary>The expression that gives each feature's height; empty when none does.</summary>
    public string FeatureElevationExpression { get; set; } = string.Empty;

    public double VerticalExaggeration { get; set; } = 1;
  }
}
