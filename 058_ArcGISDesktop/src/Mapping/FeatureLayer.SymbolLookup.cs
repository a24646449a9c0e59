using ArcGIS.Core.CIM;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A feature's own symbol as the layer's renderer draws it, and whether the layer has legend groups.</summary>
  public partial class FeatureLayer
  {
    /// <summary>True when the layer's legend has groups to match classes against.</summary>
    public bool HasLegendGroups => LegendGroups != null && LegendGroups.Count > 0;

    /// <summary>True when the renderer gives each feature a symbol of its own (heat maps and dot density draw none).</summary>
    public bool CanLookupSymbol()
    {
      var type = GetRendererType();
      return type != Internal.Mapping.FeatureRendererType.UnknownRenderer && type != Internal.Mapping.FeatureRendererType.HeatMapRenderer && type != Internal.Mapping.FeatureRendererType.DotDensityRenderer;
    }

    /// <summary>The symbol that the map authoring service finds for the feature in the view; null when none.</summary>
    public CIMSymbol LookupSymbol(long oid, MapView mapView)
    {
      string xml = MappingModule.Current.MapAuthoringService.LookupSymbol(ProjectID, mapView?.ViewerID ?? -1, oid, URI);
      return string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeCIMObject(xml) as CIMSymbol;
    }
  }
}
