using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Layouts;
using System.Linq;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Internal.Desktop.Layouts.AIAssistant
{
  internal static partial class AIElementUtil
  {
    /// <summary>A map frame named after the factory's default name, filling the page as CreateMapFrame's frame without a shape.</summary>
    internal static ArcGIS.Desktop.Layouts.Element CreateMapFrame(Layout layout) => CreateMapFrame(layout, "", null);

    /// <summary>Moves and sizes the element to the extent (page units); nothing for no extent.</summary>
    internal static void SetElementExtent(ArcGIS.Desktop.Layouts.Element element, AIRectangle extent)
    {
      if (element == null || extent == null)
        return;
      element.SetGraphicExtent(EnvelopeBuilderEx.CreateEnvelope(extent.Left, extent.Bottom, extent.Right, extent.Top, (SpatialReference)null));
    }

    /// <summary>The text element's call form with a symbol of any kind: a text symbol is taken, any other as none (the default).</summary>
    internal static GraphicElement CreateTextGraphicElement(this IElementFactory factory, IElementContainer elementContainer, TextType textType,
      Geometry geometry, CIMSymbol textSymbol, string text, string elementName, bool select, ElementInfo elementInfo) =>
      factory.CreateTextGraphicElement(elementContainer, textType, geometry, textSymbol as CIMTextSymbol, text, elementName, select, elementInfo);

    /// <summary>The map frame's call form with a map's name: the project's map of that name (none for no name or no such map).</summary>
    internal static MapFrame CreateMapFrameElement(this IElementFactory factory, IElementContainer elementContainer, Geometry frameOrLocation,
      string mapName, string elementName, bool select, ElementInfo elementInfo)
    {
      Map map = string.IsNullOrEmpty(mapName) ? null
        : Project.Current?.GetMapProjectItems()?.FirstOrDefault(pi => pi.Name == mapName)?.GetMap();
      return factory.CreateMapFrameElement(elementContainer, frameOrLocation, map, elementName, select, elementInfo);
    }
  }
}
