/*
 * Declares how presentation elements are built inside an element container: single or batched
 * graphics from CIM graphics, a graphic from a geometry and an optional symbol, text, predefined
 * shapes, arrows, pictures, groups, or any element from a full CIM definition. Most methods end
 * with optional elementName, select and ElementInfo parameters, so a caller can name, select and
 * annotate the new element in the same call. The alias binds IElementContainer to the Mapping
 * namespace's type even though Layouts is imported too.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Presentations
{
    public interface IPresentationElementFactory
    {
        /// <summary>
        /// Defaults declared here apply to calls made through this interface type, whatever
        /// defaults the implementing class declares.
        /// </summary>
        GraphicElement CreateGraphicElement(IElementContainer elementContainer, CIMGraphic cimGraphic, string elementName = "", bool select = true, ElementInfo elementInfo = null);

        /// <summary>
        /// Batched form: the names and the infos come as separate enumerables, both null by
        /// default, next to the graphics.
        /// </summary>
        IList<GraphicElement> CreateGraphicElements(IElementContainer elementContainer, IEnumerable<CIMGraphic> cimGraphics, IEnumerable<string> elementNames = null,
            bool select = true, IEnumerable<ElementInfo> elementInfos = null);

        GraphicElement CreateGraphicElement(IElementContainer elementContainer, Geometry geometry, CIMSymbol symbol = null, string elementName = "",
           bool select = true, ElementInfo elementInfo = null);

        GraphicElement CreateTextGraphicElement(IElementContainer elementContainer, TextType textType, Geometry geometry, CIMTextSymbol textSymbol = null,
            string text = "", string elementName = "", bool select = true, ElementInfo elementInfo = null);

        /// <summary>
        /// Places the shape at a point, with width and height defaulting to 0.0, whereas the next
        /// overload takes the whole extent as an Envelope.
        /// </summary>
        GraphicElement CreatePredefinedShapeGraphicElement(IElementContainer elementContainer, PredefinedShape shapeType, MapPoint location, double width = 0.0, double height = 0.0,
            CIMPolygonSymbol polySymbol = null, string elementName = "", bool select = true, ElementInfo elementInfo = null);

        GraphicElement CreatePredefinedShapeGraphicElement(IElementContainer elementContainer, PredefinedShape shapeType, Envelope bounds,
            CIMPolygonSymbol polySymbol = null, string elementName = "", bool select = true, ElementInfo elementInfo = null);

        GraphicElement CreateArrowGraphicElement(IElementContainer elementContainer, Polyline arrowLine, ArrowInfo arrowInfo, string elementName = "",
            bool select = true, ElementInfo elementInfo = null);

        GraphicElement CreatePictureGraphicElement(IElementContainer elementContainer, Geometry frameOrLocation, string url,
            string elementName = "", bool select = true, ElementInfo elementInfo = null);

        GroupElement CreateGroupElement(IElementContainer elementContainer, IEnumerable<Element> elements = null, string elementName = "",
            bool select = true, ElementInfo groupElementInfo = null);

        /// <summary>
        /// Unlike the other creators, this takes no name or ElementInfo, so the CIMElement passed
        /// in must already hold everything the element needs.
        /// </summary>
        Element CreateElement(IElementContainer elementContainer, CIMElement cimElement, bool select = true);
    }
}
