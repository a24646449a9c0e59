/*
 * Declares the public factories for layouts, elements and CIM graphics, the layout pane contract,
 * and enums for export pages, snapping, map frames, surrounds, shapes and text. IGraphicFactory
 * builds CIM graphic definitions from geometry and symbols, and only GetGraphicOutline takes a
 * container. IElementFactory takes a container first and returns elements, each call taking an
 * optional name, a select flag that defaults to true and optional element info. ILayoutFactory
 * makes a layout from a CIM page or from a size in linear units, or copies one.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Layouts
{
  internal enum ArrowStyle
  {
    Line = 0,
    Block = 1,
  }

  public enum ExportPages
  {
    /// <summary>
    /// From 3 up these numbers differ from MapSeriesPrintOptions: 3 is Custom here but
    /// SelectedPages there, and 4 is SelectedPages here but PageNumbers there, so convert between
    /// the two by name, not by cast.
    /// </summary>
    All = 0,
    Current = 1,
    SelectedIndexFeatures = 2,
    Custom = 3,
    SelectedPages = 4,
  }

  public interface IElementFactory
  {
    GraphicElement CreateGraphicElement(ArcGIS.Desktop.Mapping.IElementContainer elementContainer, CIMGraphic cimGraphic, string elementName = "", bool select = true, ElementInfo elementInfo = null);

    /// <summary>
    /// The batch form takes sequences: cimGraphics is required, while the names and infos may be
    /// left null.
    /// </summary>
    IList<GraphicElement> CreateGraphicElements(ArcGIS.Desktop.Mapping.IElementContainer elementContainer, IEnumerable<CIMGraphic> cimGraphics, IEnumerable<string> elementNames = null, bool select = true, IEnumerable<ElementInfo> elementInfos = null);

    /// <summary>
    /// This overload builds from a geometry and an optional symbol, while the first overload takes
    /// a ready CIMGraphic.
    /// </summary>
    GraphicElement CreateGraphicElement(ArcGIS.Desktop.Mapping.IElementContainer elementContainer, Geometry geometry, CIMSymbol symbol = null, string elementName = "", bool select = true, ElementInfo elementInfo = null);

    GraphicElement CreateTextGraphicElement(ArcGIS.Desktop.Mapping.IElementContainer elementContainer, TextType textType, Geometry geometry, CIMTextSymbol textSymbol = null, string text = "", string elementName = "", bool select = true, ElementInfo elementInfo = null);

    /// <summary>
    /// Width and height both default to 0 here, whereas IGraphicFactory's matching overload
    /// requires a width; the Envelope overload below takes a bounds instead.
    /// </summary>
    GraphicElement CreatePredefinedShapeGraphicElement(ArcGIS.Desktop.Mapping.IElementContainer elementContainer, PredefinedShape shapeType, MapPoint location, double width = 0d, double height = 0d, CIMPolygonSymbol polySymbol = null, string elementName = "", bool select = true, ElementInfo elementInfo = null);

    GraphicElement CreatePredefinedShapeGraphicElement(ArcGIS.Desktop.Mapping.IElementContainer elementContainer, PredefinedShape shapeType, Envelope bounds, CIMPolygonSymbol polySymbol = null, string elementName = "", bool select = true, ElementInfo elementInfo = null);

    GraphicElement CreateArrowGraphicElement(ArcGIS.Desktop.Mapping.IElementContainer elementContainer, Polyline arrowLine, ArrowInfo arrowInfo, string elementName = "", bool select = true, ElementInfo elementInfo = null);

    GraphicElement CreatePictureGraphicElement(ArcGIS.Desktop.Mapping.IElementContainer elementContainer, Geometry frameOrLocation, string url, string elementName = "", bool select = true, ElementInfo elementInfo = null);

    /// <summary>
    /// Map frames and surrounds come back as their own element types rather than as GraphicElement.
    /// </summary>
    MapFrame CreateMapFrameElement(ArcGIS.Desktop.Mapping.IElementContainer elementContainer, Geometry frameOrLocation, ArcGIS.Desktop.Mapping.Map map, string elementName = "", bool select = true, ElementInfo elementInfo = null);

    MapSurround CreateMapSurroundElement(ArcGIS.Desktop.Mapping.IElementContainer elementContainer, Geometry frameOrLocation, MapSurroundInfo surroundInfo, string elementName = "", bool select = true, ElementInfo elementInfo = null);

    GroupElement CreateGroupElement(ArcGIS.Desktop.Mapping.IElementContainer elementContainer, IEnumerable<Element> elements = null, string elementName = "", bool select = true, ElementInfo groupElementInfo = null);

    /// <summary>
    /// This method builds from any CIMElement and returns the base Element type, so a caller must
    /// cast to reach subtype members.
    /// </summary>
    Element CreateElement(ArcGIS.Desktop.Mapping.IElementContainer elementContainer, CIMElement cimElement, bool select = true);
  }

  public interface IGraphicFactory
  {
    CIMGraphic CreateSimpleGraphic(Geometry geometry, CIMSymbol symbol = null);

    CIMTextGraphicBase CreateSimpleTextGraphic(TextType textType, Geometry geometry, CIMTextSymbol textSymbol = null, string text = "");

    CIMPolygonGraphic CreatePredefinedShapeGraphic(PredefinedShape shapeType, MapPoint location, double width, double height = 0d, CIMPolygonSymbol polySymbol = null);

    CIMPolygonGraphic CreatePredefinedShapeGraphic(PredefinedShape shapeType, Envelope bounds, CIMPolygonSymbol polySymbol = null);

    CIMGraphic CreateLegendPatchGraphic(PatchShape patchShape, Envelope extent, CIMSymbol patchSymbol = null);

    CIMPictureGraphic CreatePictureGraphic(Geometry frameOrLocation, string url);

    CIMGraphic CreateArrowGraphic(Polyline arrowLine, ArrowInfo arrowInfo);

    /// <summary>
    /// GetGeometry reads the shape from a graphic alone, while GetGraphicOutline also takes a
    /// container.
    /// </summary>
    Geometry GetGeometry(CIMGraphic graphic);

    Geometry GetGraphicOutline(ArcGIS.Desktop.Mapping.IElementContainer container, CIMGraphic graphic);
  }

  public interface ILayoutFactory
  {
    /// <summary>
    /// A layout can be made from a CIM page, which may be null, or from a width and height in a
    /// linear unit; the latter shows rulers, with a smallest ruler division of 0.5, unless told
    /// otherwise.
    /// </summary>
    Layout CreateLayout(CIMPage cimPage = null);

    Layout CreateLayout(double width, double height, LinearUnit units, bool showRulers = true, double smallestRulerDivision = 0.5);

    Layout CopyLayout(Layout sourceLayout);
  }

  public interface ILayoutPane
  {
    string Caption { get; set; }

    LayoutView LayoutView { get; }

    CIMLayoutView ViewState { get; }
  }

  internal enum LayoutPropertyPageEnum
  {
    General = 0,
    Page = 1,
    Series = 2,
  }

  public enum LayoutSnapMode
  {
    Guide = 0,
    Element = 1,
    Margins = 2,
    Page = 3,
  }

  internal enum MapFrameType
  {
    None = 0,
    /// <summary>
    /// The numbers are not contiguous (31 to 34, then 66), so check them with Enum.IsDefined rather
    /// than a range test.
    /// </summary>
    PolygonMapFrame = 31,
    RectangleMapFrame = 32,
    CircleMapFrame = 33,
    EllipseMapFrame = 34,
    LassoMapFrame = 66,
  }

  internal enum MapSeriesType
  {
    /// <summary>
    /// NoneSeries is zero, so a default value means no series.
    /// </summary>
    NoneSeries = 0,
    SpatialSeries = 1,
    BookmarkSeries = 2,
    ThematicSeries = 3,
  }

  /// <summary>
  /// Listing order isn't numeric order: MeterReferenceGuide (47) follows TerrainObstacleProfile
  /// (58), and Attachment (59) follows CruisingAltitudeDiagram (61), so anything sorted by value
  /// changes their order.
  /// </summary>
  public enum MapSurroundType
  {
    None = 0,
    NorthArrow = 36,
    ScaleBar = 41,
    Legend = 43,
    Table = 44,
    Chart = 45,
    ElevationGuideBar = 56,
    SlopeGuide = 57,
    TerrainObstacleProfile = 58,
    MeterReferenceGuide = 47,
    CruisingAltitudeDiagram = 61,
    Attachment = 59,
    ProductFeatureGuide = 63,
    ProductGridStreetIndex = 64,
    GlossaryTable = 65,
    DualScaleBar = 68,
  }

  internal enum ParagraphFittingStrategy
  {
    None = 0,
    AdjustFontSize = 1,
    AdjustWidth = 2,
    AdjustHeight = 3,
  }

  public enum PredefinedShape
  {
    /// <summary>
    /// These have the same names and numbers as the first eleven ShapeBuilderType members, so a
    /// cast between the two keeps the value. HalfCircle and Cloud, though, share 16 and 17 there
    /// with Footprint and Boundary.
    /// </summary>
    None = 0,
    Rectangle = 6,
    Circle = 7,
    Ellipse = 8,
    Triangle = 10,
    RightTriangle = 11,
    Cross = 12,
    X = 13,
    RoundedRectangle = 14,
    HalfCircle = 16,
    Cloud = 17,
  }

  public enum TextType
  {
    /// <summary>
    /// The values are not in listing order: RectangleParagraph (27) comes before PolygonParagraph
    /// (26).
    /// </summary>
    None = 0,
    PointText = 24,
    SplinedText = 25,
    CircleParagraph = 28,
    EllipseParagraph = 29,
    RectangleParagraph = 27,
    PolygonParagraph = 26,
    /// <summary>Text along a straight line (no file gives its number: taken from the free range).</summary>
    LineText = 2880,
  }
}
