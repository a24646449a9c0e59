using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using ServiceContracts;
using static ArcGIS.Desktop.Layouts.LayoutsModule;

namespace ArcGIS.Desktop.Layouts
{
  ///<summary>A singleton class that constructs various kinds of additional graphic objects</summary> 
  public class GraphicFactory : IGraphicFactory
  {
    #region Singleton

    private readonly static GraphicFactory _instance;

    private GraphicFactory()
    {
    }

    // Explicit static constructor to tell C# compiler not to mark type as beforefieldinit
    static GraphicFactory()
    {
      // The instance is created once, before first access to any static member, and is never
      // replaced.
      _instance = new GraphicFactory();
    }

    ///<summary>Gets the singleton instance of the graphic factory.</summary> 
    public static IGraphicFactory Instance
    {
      get
      {
        return _instance;
      }
    }

    #endregion

    #region Interface implementation

    ///<summary>Constructs a simple graphic object from geometry and a symbol.</summary> 
    ///<param name="geometry">The geometry to create a graphic. For valid and invalid geometry types, see ConstructGraphic in ElementUtil.</param> 
    ///<param name="symbol">The symbol to apply.</param> 
    ///<returns>A CIM graphic object</returns> 
    ///<remarks>Also see CreateSimpleTextGraphic.</remarks>
    public CIMGraphic CreateSimpleGraphic(Geometry geometry, CIMSymbol symbol = null)
    {
      // CIM objects must be built on the CIM thread. This check runs before any argument
      // validation.
      LayoutUtil.EnsureCIMThread();
      ValidateGeometry(geometry);

      return ElementUtil.ConstructGraphic(geometry, symbol);
    }

    ///<summary>Constructs a simple text graphic object from geometry, a text symbol and optional text.</summary> 
    ///<param name="textType">The type of text element to construct.</param> 
    ///<param name="geometry">The geometry to create a graphic. Depending on the specified text type it must be a point, multipoint, polyline, envelope or polygon. See the TextType enum for valid geometry types for each text type.</param> 
    ///<param name="textSymbol">The text symbol to apply.</param> 
    ///<param name="text">The text to apply. The text property of the resulting graphic can later be modified by the user with a different value.</param> 
    ///<returns>A CIM text graphic object or null for an unrecognized text type.</returns> 
    ///<remarks>Also see CreateSimpleGraphic. Only multipoint SplinedText supports different text per segment within the multipoint.</remarks>
    public CIMTextGraphicBase CreateSimpleTextGraphic(TextType textType, Geometry geometry, CIMTextSymbol textSymbol = null, string text = "")
    {
      LayoutUtil.EnsureCIMThread();
      ValidateGeometry(geometry);

      // TextType.None returns null only after the geometry has been validated, so a null or empty
      // geometry still throws.
      if (textType == TextType.None)
        return null;

      // Each geometry type accepts only the text types listed for it. Any other pairing, or an
      // unlisted geometry type, throws before anything is constructed.
      switch (geometry.GeometryType)
      {
        case GeometryType.Point:
          if (textType != TextType.PointText)
            throw new ArgumentException("invalid textType " + textType.ToString() + " for point");
          break;
        case GeometryType.Multipoint:
          if (textType != TextType.SplinedText)
            throw new ArgumentException("invalid textType " + textType.ToString() + " for multi point");
          break;
        case GeometryType.Polyline:
          if (textType != TextType.SplinedText)
            throw new ArgumentException("invalid textType " + textType.ToString() + " for line");
          break;
        case GeometryType.Envelope:
          // An envelope accepts only rectangle or polygon paragraph text. Circle and ellipse
          // paragraphs require a polygon.
          if (textType != TextType.RectangleParagraph && textType != TextType.PolygonParagraph)
            throw new ArgumentException("invalid textType " + textType.ToString() + " for envelope");
          break;
        case GeometryType.Polygon:
          if (textType != TextType.RectangleParagraph && textType != TextType.CircleParagraph &&
                textType != TextType.EllipseParagraph && textType != TextType.PolygonParagraph)
            throw new ArgumentException("invalid textType " + textType.ToString() + " for polygon");
          break;
        default:
          throw new ArgumentException("invalid geometry type " + geometry.GeometryType.ToString());
      }

      // The int cast assumes each TextType value equals the numeric value of the matching
      // LayoutElementType; reordering or renumbering either enum changes which text element is
      // built.
      return ElementUtil.ConstructTextGraphic(geometry, textSymbol, (LayoutElementType)(int)textType, text);
    }

    ///<summary>Creates a picture graphic object given a valid location and url.</summary> 
    ///<param name="frameOrLocation">The geometry of the picture graphic. This must be a valid map point or an envelope.</param> 
    ///<param name="url">The url can be a file path to a picture or an href to a url.</param> 
    ///<returns>A CIM picture graphic object.</returns> 
    ///<remarks>By default, the graphic width and height will be determined by the physical resolution of the picture. If no resolution is available, the width and height of the picture will be used.</remarks>
    public CIMPictureGraphic CreatePictureGraphic(Geometry frameOrLocation, string url)
    {
      LayoutUtil.EnsureCIMThread();
      ValidateGeometry(frameOrLocation, true);
      if (string.IsNullOrEmpty(url))
        throw new ArgumentException("empty or null url");

      //CIMPictureGraphic.Shape must be an envelope
      Envelope env = null;

      // A point becomes a zero-size envelope, because the picture graphic's Shape must be an
      // envelope. The point then marks the picture's centre on the page.
      var point = frameOrLocation as MapPoint;
      //the location within the layout view will be the center of the picture element on the page
      if (point != null)
        env = EnvelopeBuilderEx.CreateEnvelope(point, point);
      else
        env = frameOrLocation as Envelope;

      var pictureGraphic = new CIMPictureGraphic
      {
        Shape = env,
        PictureURL = "",
        SourceURL = url,
        Frame = ElementUtil.ConstructGraphicFrame(null, null),
        //Set the ElementType from the picture source, needed for move, rotate and resize of picture
        Attributes = new Dictionary<string, object>()
        {
          {"ElementType", PictureElement.GetElementType(url)}
        }
      };

      return pictureGraphic;
    }

    ///<summary>Constructs a predefined shape graphic object from a shape type, size and symbol.</summary> 
    ///<param name="shapeType">The type of shape to construct.</param> 
    ///<param name="location">The center of the shape.</param> 
    ///<param name="width">The width of the shape.</param> 
    ///<param name="height">The height of the shape.</param> 
    ///<param name="polySymbol">The symbol to apply.</param> 
    ///<returns>A CIM polygon graphic object or null for an unrecognized shape type.</returns> 
    public CIMPolygonGraphic CreatePredefinedShapeGraphic(PredefinedShape shapeType, MapPoint location, double width, double height = 0.0, CIMPolygonSymbol polySymbol = null)
    {
      LayoutUtil.EnsureCIMThread();
      ValidateGeometry(location);

      // PredefinedShape.None returns null, but only after the location has been validated.
      if (shapeType == PredefinedShape.None)
        return null;

      CIMPolygonGraphic polygonGraphic = null;

      string predefinedShapeParams = "";
      // The envelope is derived from the centre, width and height and passed to the service as
      // XML. Its adjustment rules live in CheckDimensions.
      Envelope defaultShape = ElementUtil.CheckDimensions(location, width, height, shapeType);
      string result = LayoutsModule.ElementService.CreateShapeGraphic((int)shapeType, defaultShape.ToXml(), predefinedShapeParams);
      // An empty service result leaves polygonGraphic null, so null is returned.
      if (!string.IsNullOrEmpty(result))
      {
        polygonGraphic = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMPolygonGraphic>(result, false);
        
        // A failed deserialization returns null before a symbol is applied.
        if (polygonGraphic == null)
          return polygonGraphic;
        
        // Without a symbol, the graphic keeps whatever symbol the service produced.
        if (polySymbol != null)
          polygonGraphic.Symbol = polySymbol.MakeSymbolReference();
      }

      return polygonGraphic;
    }

    ///<summary>Same as CreatePredefinedShapeGraphic above except that instead of taking a location/width/height it takes an envelope</summary> 
    public CIMPolygonGraphic CreatePredefinedShapeGraphic(PredefinedShape shapeType, Envelope bounds, CIMPolygonSymbol polySymbol = null)
    {
      LayoutUtil.EnsureCIMThread();
      ValidateGeometry(bounds);

      // The envelope is reduced to centre, width and height, so its spatial reference travels only
      // through the centre point.
      return CreatePredefinedShapeGraphic(shapeType, bounds.Center, bounds.Width, bounds.Height, polySymbol);
    }

    ///<summary>Constructs a legend patch graphic object from a polygon shape specifiation and a size.</summary> 
    ///<param name="patchShape">The patch shape specification.</param> 
    ///<param name="extent">The bounds of the (normalized) patch shape.</param> 
    ///<returns>A CIM poygon or polyline graphic object or null for an unrecognized shape type.</returns> 
    public CIMGraphic CreateLegendPatchGraphic(PatchShape patchShape, Envelope extent)
    {
      return CreateLegendPatchGraphic(patchShape, extent, (CIMSymbol)null);
    }

    ///<summary>Constructs a legend patch graphic object from a polygon shape specification, a size and a symbol.</summary> 
    ///<param name="patchShape">The patch shape specification.</param> 
    ///<param name="extent">The bounds of the (normalized) patch shape.</param> 
    ///<param name="patchSymbol">The symbols to apply to the patch.</param> 
    ///<returns>A CIM poygon or polyline graphic object or null for an unrecognized shape type.</returns> 
    public CIMGraphic CreateLegendPatchGraphic(PatchShape patchShape, Envelope extent, CIMSymbol patchSymbol)
    {
      LayoutUtil.EnsureCIMThread();
      ValidateGeometry(extent);

      // Line is rejected explicitly even though line-shaped results are handled below; only area
      // patch shapes are requested here.
      if (patchShape == PatchShape.None || patchShape == PatchShape.Line)
        throw new System.ArgumentException("invalid PatchShape '" + patchShape.ToString() + "'");

      //shapetype to polyShape onto LayoutElementType
      string result = ElementService.CreateShapeGraphic((int)patchShape + 1000, extent.ToXml(), "");
      if (string.IsNullOrEmpty(result))
        return null;

      //Deserialize to poly or pline
      CIMGraphic graphic = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMGraphic>(result, false);
      if (graphic == null)
        return null;

      CIMSymbolReference symbolRef = null;
      if (graphic is CIMPolygonGraphic polyGraphic)
      {
        if (patchSymbol == null || patchSymbol is CIMLineSymbol)
          symbolRef = LayoutsModule.InsertDefaults.GetDefaultSymbolRef("POLYGON");
        // The caller's symbol is used only when it matches the graphic kind. A null symbol or a
        // line symbol on a polygon patch falls back to the default "POLYGON" symbol reference.
        polyGraphic.Symbol = symbolRef ?? patchSymbol.MakeSymbolReference();
      }
      else
      {
        if (patchSymbol == null || patchSymbol is CIMPolygonSymbol)
          symbolRef = LayoutsModule.InsertDefaults.GetDefaultSymbolRef("LINE");
        // This branch mirrors the polygon case for polyline patches. A null symbol or a polygon
        // symbol is replaced by the default "LINE" symbol reference.
        graphic.Symbol = symbolRef ?? patchSymbol.MakeSymbolReference();
      }

      return graphic;
    }

    ///<summary>Constructs an arrow from a polyline and arrow info.</summary> 
    ///<param name="arrowLine">A polyline indicating the shape of the arrow.</param> 
    ///<param name="arrowInfo">Indicates the arrow style and whether it is a one or two sided arrow.</param> 
    ///<returns>A CIM graphic object.</returns> 
    ///<remarks>Where necessary the style and symbol will be set to a valid default value. Size of the arrow head is determined by the value of ArrowSize on ArrowInfo.</remarks>
    public CIMGraphic CreateArrowGraphic(Polyline arrowLine, ArrowInfo arrowInfo)
    {
      LayoutUtil.EnsureCIMThread();

      ValidateGeometry(arrowLine);
      ValidateArrowInfo(arrowInfo);

      LayoutElementType arrowType = DetermineArrowType(arrowLine, arrowInfo.ArrowStyle, arrowInfo.ArrowOnBothEnds);

      // ArrowParamXML is passed through unchanged as the shape parameters for the arrow.
      string result = ElementService.CreateShapeGraphic((int)arrowType, arrowLine.ToXml(), arrowInfo.ArrowParamXML);
      if (string.IsNullOrEmpty(result))
        return null;

      CIMGraphic graphic = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMGraphic>(result, false);
      if (graphic == null)
        return null;
      
      return graphic;
    }

    ///<summary>Get the geometry on a graphic.</summary> 
    ///<param name="graphic">Get the geometry on this graphic.</param> 
    ///<returns>The geometry on the graphic.</returns> 
    public Geometry GetGeometry(CIMGraphic graphic)
    {
      if (graphic is CIMPointGraphic)
        return (graphic as CIMPointGraphic).Location;

      if (graphic is CIMLineGraphic)
        return (graphic as CIMLineGraphic).Line;

      if (graphic is CIMPolygonGraphic)
        return (graphic as CIMPolygonGraphic).Polygon;

      if (graphic is CIMMultipointGraphic)
        return (graphic as CIMMultipointGraphic).Multipoint;

      if (graphic is CIMMultiPatchGraphic)
        return (graphic as CIMMultiPatchGraphic).MultiPatch;

      if (graphic is CIMPictureGraphic)
      {
        CIMPictureGraphic picGraphic = graphic as CIMPictureGraphic;
        // Shape takes precedence. Box is returned only when Shape is null.
        return picGraphic.Shape ?? picGraphic.Box;
      }

      if (graphic is CIMTextGraphicBase)
        return (graphic as CIMTextGraphicBase).Shape;

      if (graphic is CIMInkGraphic)
        return (graphic as CIMInkGraphic).Bounds;

      // Null is returned for any graphic type not listed above, including a null graphic.
      return null;
    }

    ///<summary>Get the outline geometry (bounds) for a graphic within a given container.</summary> 
    ///<param name="container">Element container to get the outline geometry.</param> 
    ///<param name="graphic">Get the outline geometry for this graphic.</param> 
    ///<returns>Geometry representing the outline of the graphic.</returns> 
    ///<remarks>This method uses the current scale of the layoutview (or if there is no layout view, of the first mapview) for constructing the orientation of the text path which in turn determines the outline.</remarks>
    public Geometry GetGraphicOutline(IElementContainer container, CIMGraphic graphic)
    {
      LayoutUtil.EnsureCIMThread();

      if (container == null)
        throw new ArgumentNullException("container");

      var layout = container as Layout;
      if (layout != null)
      {
        if (!LayoutHasLayoutView(layout))
          throw new ArgumentException("Container is not associated with the current view");
      }
      else  // not a layout, so there must be no active layout view
      {
        // A container that is not a layout is accepted only when no layout view is active, because
        // the outline is computed against the active view.
        if (LayoutView.Active != null)
          throw new ArgumentException("Container is not associated with the current view");
        if (!ElementUtil.EnsureActiveMapScale(container))
          throw new ArgumentException("Container is not associated with the current view");
      }

      double scale = 0;
      var map = container as Map;
      if (map != null)
      {
        // A map cannot be passed to the element service directly. It is replaced by its target
        // graphics layer, or else by the first graphics layer found in the flattened layer list.
        if (map.TargetGraphicsLayer != null)
          container = map.TargetGraphicsLayer;
        else
        {
          container = map.GetLayersAsFlattenedList().OfType<GraphicsLayer>().FirstOrDefault();
          if (container == null)
            throw new ArgumentException("Container must contain at least one graphics layer");
        }
      
        // A scale is supplied only for map containers. For layouts it stays 0.
        scale = LayoutsModule.GetActiveMapScale();
      }

      // The URI is taken from the possibly replaced container, so for a map this is the graphics
      // layer's URI, not the map's.
      IntPtr handle = ElementService.GetGraphicsOutline(Project.Current.GetID(),
        (container as IElementContainerInternal).URI, graphic.ToXml(), scale);
      
      // A zero handle from the service means no outline could be computed and is returned as null
      // rather than wrapped.
      return handle == IntPtr.Zero ? null : ArcGIS.Core.Internal.Interop.CreateGeometryWrapperOnHandle(handle);
    }

    #endregion

    #region Private methods

    private bool LayoutHasLayoutView(Layout layout)
    {
      if (LayoutView.Active == null)
        return false;

      // Views are matched by layout URI, not by object reference.
      return LayoutView.Active.Layout.URI == layout.URI;
    }

    private void ValidateGeometry(Geometry geometry, bool frameOrPointCheck = false)
    {
      // Empty geometry is rejected as well as null, for every public entry point that validates.
      if (geometry == null || geometry.IsEmpty)
        throw new ArgumentException("empty or null geometry");

      if (frameOrPointCheck)
      {
        // This extra check applies only to picture frames, which accept a point or an envelope.
        if (geometry.GeometryType != GeometryType.Point && geometry.GeometryType != GeometryType.Envelope)
          throw new ArgumentException("geometry must be point or envelope");
      }
    }

    private void ValidateArrowInfo(ArrowInfo arrowInfo)
    {
      if (arrowInfo == null)
        throw new ArgumentException("empty or null arrowInfo");

      // If either the style name or the head key is missing, both are replaced, so a supplied name
      // without a key is overwritten too. This mutates the caller's ArrowInfo.
      if (string.IsNullOrEmpty(arrowInfo.ArrowStyleName) || string.IsNullOrEmpty(arrowInfo.ArrowHeadKey))
      {
        arrowInfo.ArrowStyleName = "ArcGIS 2D";
        arrowInfo.ArrowHeadKey = "Arrowhead 6_Arrowheads_3";
      }

      // Style names are matched case-insensitively. The first matching project style is used when
      // several share a name.
      var style = Project.Current.GetItems<StyleProjectItem>().FirstOrDefault(s => s.Name.ToLower() == arrowInfo.ArrowStyleName.ToLower());
      if (style == null)
        throw new ArgumentException("style " + arrowInfo.ArrowStyleName + " not found in project");

      // The arrow head must exist as a polygon symbol item in that style, otherwise creation fails
      // before the element service is called.
      var styleItem = ArcGIS.Desktop.Mapping.StyleHelper.LookupItem(style, StyleItemType.PolygonSymbol, arrowInfo.ArrowHeadKey);
      if (styleItem == null)
        throw new ArgumentException("styleItem " + arrowInfo.ArrowHeadKey + " not found in style " + arrowInfo.ArrowStyleName);
    }

    private LayoutElementType DetermineArrowType(Polyline arrowShape, ArrowStyle arrowStyle, bool isTwoSided)
    {
      // Block style wins over geometry, so a curved polyline with Block style still yields a block
      // arrow rather than a curved one.
      if (arrowStyle == ArrowStyle.Block)
      {
        if (!isTwoSided)
          return LayoutElementType.OneSidedBlockArrow;
        else
          return LayoutElementType.TwoSidedBlockArrow;
      }

      // For non-block styles, the arrow type depends only on whether the polyline has curve
      // segments. Any single curve selects the curved variant.
      if (arrowShape.HasCurves)
      {
        if (!isTwoSided)
          return LayoutElementType.OneSidedCurvedArrow;
        else
          return LayoutElementType.TwoSidedCurvedArrow;
      }
      else
      {
        if (!isTwoSided)
          return LayoutElementType.OneSidedLinearArrow;
        else
          return LayoutElementType.TwoSidedLinearArrow;
      }
    }

    #endregion
  }
}
