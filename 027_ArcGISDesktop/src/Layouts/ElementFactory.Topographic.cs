using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts;

namespace ArcGIS.Desktop.Layouts
{
  public partial class ElementFactory
  {
    /// <summary>The definition of a new element on the view's layout (not inserted); null without a view.</summary>
    private static Task<T> CreateDefinitionAsync<T>(LayoutViewInternal layoutView, ServiceContracts.LayoutElementType elementType, string elementName, object customProperty)
      where T : CIMElement
    {
      Layout layout = layoutView?.Layout;
      if (layout == null)
        return Task.FromResult<T>(null);
      return QueuedTask.Run(() => ElementFactoryInternal.CreateDefinition(layout, elementType, elementName, customProperty) as T);
    }

    /// <summary>A meter reference guide of the product specification for the named map frame (the map surround gallery inserts it).</summary>
    internal static Task<CIMMeterReferenceGuide> CreateMeterReferenceGuideAsync(LayoutViewInternal layoutView, string mapFrameName, string elementName, MapProductSpecType specType) =>
      CreateDefinitionAsync<CIMMeterReferenceGuide>(layoutView, ServiceContracts.LayoutElementType.MeterReferenceGuide, elementName, new MeterReferenceGuideInfo(mapFrameName, specType));

    /// <summary>A topographic north arrow for the named map frame.</summary>
    internal static Task<CIMTopoNorthArrow> CreateTopoNorthArrowAsync(LayoutViewInternal layoutView, string mapFrameName, string elementName = null) =>
      CreateDefinitionAsync<CIMTopoNorthArrow>(layoutView, ServiceContracts.LayoutElementType.TopoNorthArrow, elementName, new NorthArrowInfo { MapFrameName = mapFrameName });

    /// <summary>A topographic elevation guide bar for the named map frame.</summary>
    internal static Task<CIMTMElevationGuideBarElement> CreateTMElevationGuideBarAsync(LayoutViewInternal layoutView, string mapFrameName, string layerUri = null, string elementName = null) =>
      CreateDefinitionAsync<CIMTMElevationGuideBarElement>(layoutView, ServiceContracts.LayoutElementType.ElevationGuideBar, elementName, new ElevationGuideBarInfo(mapFrameName, layerUri));

    /// <summary>
    /// A terrain obstacle profile frame of the obstacle identification surface layer: the runway
    /// centerline, the primary specification among the specifications charted, the point
    /// obstacles' and the polygon obstacles' sources (each list may be empty or null).
    /// </summary>
    internal static Task<CIMProfileFrame> CreateTerrainObstacleProfileFrameAsync(LayoutViewInternal layoutView, string mapFrameName, string layerUri, string elementName,
      string runwayCenterlineID, string specification, string[] specifications, string[] pointObstacles, string[] polyObstacles, Progressor progressor = null)
    {
      var info = new ProfileFrameInfo(mapFrameName, layerUri)
      {
        RunwayCenterlineID = runwayCenterlineID ?? "",
        Specification = specification ?? "",
        Specifications = new List<string>(specifications ?? new string[0]),
        PointObstacles = pointObstacles == null ? null : new List<string>(pointObstacles),
        PolyObstacles = polyObstacles == null ? null : new List<string>(polyObstacles)
      };
      return CreateDefinitionAsync<CIMProfileFrame>(layoutView, ServiceContracts.LayoutElementType.TerrainObstacleProfile, elementName, info);
    }
  }
}
