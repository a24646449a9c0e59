using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  using LabelEngine = ArcGIS.Desktop.Mapping.LabelEngine;

  /// <summary>
  /// The label classes that the annotation class panes start a new annotation class from.
  /// </summary>
  internal static class Util
  {
    /// <summary>
    /// How features of the shape type are labeled: points and multipoints as points, lines as lines, all others as polygons.
    /// </summary>
    internal static LabelFeatureType GetFeatureType(mitaDorType shapeType)
    {
      switch (shapeType)
      {
        case mitaDorType.mitaDorPoint:
        case mitaDorType.mitaDorMultipoint:
          return LabelFeatureType.Point;
        case mitaDorType.mitaDorLine:
        case mitaDorType.mitaDorPolyline:
          return LabelFeatureType.Line;
        default:
          return LabelFeatureType.Polygon;
      }
    }

    /// <summary>
    /// The engine of the general placement properties: Maplex for Maplex properties, else (also with none) standard.
    /// </summary>
    internal static LabelEngine GetLabelEngine(CIMGeneralPlacementProperties placementProperties) =>
      placementProperties is CIMMaplexGeneralPlacementProperties ? LabelEngine.Maplex : LabelEngine.Standard;

    /// <summary>
    /// A visible label class of the expression with a black text symbol of the default size and the engine's default
    /// placement properties of the label engine for the feature type.
    /// </summary>
    internal static Task<CIMLabelClass> CreateDefaultLabelClass(string expression, LabelEngine labelEngine, LabelFeatureType featureType) =>
      QueuedTask.Run(() =>
      {
        var labelingService = ServiceManager.Find<ILabelingService>();
        var labelClass = new CIMLabelClass
        {
          Expression = expression,
          Visibility = true,
          TextSymbol = SymbolFactory.Instance.ConstructTextSymbol(ColorFactory.Instance.BlackRGB, SymbolFactory.Instance.DefaultSize).MakeSymbolReference()
        };
        if (labelEngine == LabelEngine.Maplex)
          labelClass.MaplexLabelPlacementProperties = XmlUtil.DeserializeXML<CIMMaplexLabelPlacementProperties>(labelingService.CreateDefaultMaplexLabelPlacementProperties(featureType));
        else
          labelClass.StandardLabelPlacementProperties = XmlUtil.DeserializeXML<CIMStandardLabelPlacementProperties>(labelingService.CreateDefaultStandardLabelPlacementProperties(featureType));
        return labelClass;
      });
  }
}
