using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ServiceContracts;
using ArcGIS.Core.Hosting;
using ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// Factory class for creating new <see cref="ArcGIS.Desktop.Layouts.Element">Elements</see>.
  /// </summary>
  public class LayoutElementFactory : IElementFactory
  {
    #region singleton
    /// <summary>
    /// Returns singleton instance of the LayoutElementFactory.
    /// </summary>
    /// <returns>LayoutElementFactory instance.</returns>
    public static IElementFactory Instance
    {
      get
      {
        return _instance;
      }
    }

    private LayoutElementFactory()
    {
    }    

    /// <summary>
    /// The static constructor builds the single instance once per AppDomain. The private
    /// constructor stops any other instances from being created.
    /// </summary>
    static LayoutElementFactory()
    {
       _instance = new LayoutElementFactory();
    }
    private static readonly LayoutElementFactory _instance;
    #endregion

    #region IElementFactory members

    /// <summary>
    /// A graphics layer is accepted in addition to layout and group-on-layout containers. A null
    /// container fails both checks, so callers return null.
    /// </summary>
    private bool IsValidGraphicsContainer(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer)
    {
      var gl = elementContainer as ArcGIS.Desktop.Mapping.GraphicsLayer;
      return IsValidLayoutContainer(elementContainer) || (gl != null);
    }

    private bool IsValidLayoutContainer(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer)
    {
      var group = elementContainer as GroupElement;
      // A group counts as a layout container only when its own _container is a Layout. A group
      // that sits on a graphics layer does not pass this check.
      return (elementContainer as Layout ?? group?._container as Layout) != null;
    }
    private bool IsValidLayoutContainer(ILayoutElementContainer elementContainer)
    {
      return IsValidLayoutContainer(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal);
    }
    #region CreateElement StartingPoint
    internal Element Create(Layout layout, ServiceContracts.LayoutElementType layoutElementType, ArcGIS.Core.CIM.CIMElement cimElement = null)
    {
      try
      {
        //Note - activeMap is needed in the likely case that we are adding map frame(s)
        //and issuing an "anchor SR" set such that the MF displays with the correct extent with respect
        //to the elements around it.
        var activeMapScale = LayoutsModule.GetActiveMapScale();
        string elementXml;
        if (cimElement == null)
          elementXml = LayoutsModule.ElementService.CreateElement(ArcGIS.Desktop.Core.Project.Current.GetID(), layout.URI, layoutElementType, Resources.Element, null, activeMapScale);
        else
          elementXml = XmlUtil.SerializeCartoXObject(cimElement);
        if (elementXml == null)
          return null;
        // The service names the inserted element, and FindElement looks it up by that name. Index
        // -1 is passed as the insertion position. The same active map scale is given to both the
        // create and insert calls.
        string[] addedName = LayoutsModule.ElementService.InsertElements(ArcGIS.Desktop.Core.Project.Current.GetID(), layout.URI, new string[] { elementXml }, null, new int[] { -1 }, true, activeMapScale);

        return layout.FindElement(addedName[0]);
      }
      catch (System.Runtime.InteropServices.COMException e)
      {
        // A COM failure that maps to a graphic-limit error is rethrown as the translated
        // exception. Any other COM failure is only logged, and the method returns null.
        Exception ex = LayoutExceptionTranslator.TranslateGraphicLimitException(e);
        if (ex != null)
          throw ex;
        else
          EventLog.Write(EventLog.EventType.Error, $"ElementFactory.Create: {e.Message}");
      }
      catch (Exception e)
      {
        EventLog.Write(EventLog.EventType.Error, $"ElementFactory.Create: {e.Message}");
      }
      return null;
    }

    /// <summary>
    /// Create a layout element from a cim element
    /// </summary>
    /// <param name="elementContainer">Destination for element</param>
    /// <param name="cimElement">CIM definition of the element to create.</param>
    /// <returns>The created element.</returns>
    public Element CreateElement(ILayoutElementContainer elementContainer, ArcGIS.Core.CIM.CIMElement cimElement)
    {
      // Like every creation method here, this must run on the worker thread. EnsureWorkerThread
      // enforces that before anything else happens.
      ArcGIS.Desktop.Internal.Layouts.Utilities.LayoutUtil.EnsureWorkerThread();
      
      if (cimElement == null)

        throw new ArgumentNullException(nameof(cimElement));

      // Group elements are rejected here. Groups have to be created through the CreateGroupElement
      // overloads, which build the group and then add its members.
      if (cimElement is ArcGIS.Core.CIM.CIMGroupElement)
        throw new NotSupportedException($@"Use LayoutElementFactory to create a group element.");

      return ElementFactory.CreateElement(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, cimElement);
    }
    #endregion
    #region CreateGraphicElement

    #region PointGraphicElement
    /// <summary>
    /// Create a point graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="coord2D"><see cref="ArcGIS.Core.Geometry.Coordinate2D">Coordinates</see> where the point is located.</param>
    /// <param name="ptSymbol"><see cref="ArcGIS.Core.CIM.CIMPointSymbol">Symbol</see> used to symbolize the point element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometries and symbols specified above.</returns>
    public GraphicElement CreatePointGraphicElement(ILayoutElementContainer elementContainer, ArcGIS.Core.Geometry.Coordinate2D coord2D, ArcGIS.Core.CIM.CIMPointSymbol ptSymbol = null)
    {
      return CreatePointGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, coord2D, ptSymbol);
    }
    /// <summary>
    /// Create a point graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="coord2D"><see cref="ArcGIS.Core.Geometry.Coordinate2D">Coordinates</see> where the point is located.</param>
    /// <param name="ptSymbol"><see cref="ArcGIS.Core.CIM.CIMPointSymbol">Symbol</see> used to symbolize the point element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometries and symbols specified above.</returns>
    public GraphicElement CreatePointGraphicElement(GraphicElementContainer elementContainer, ArcGIS.Core.Geometry.Coordinate2D coord2D, ArcGIS.Core.CIM.CIMPointSymbol ptSymbol = null)
    {
      // GetContainerForAddingGraphics decides where graphics-layer elements are added. When
      // elementContainer is null, null is passed on, and the validity check then makes the method
      // return null.
      return CreatePointGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, coord2D, ptSymbol);
    }

    private GraphicElement CreatePointGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, ArcGIS.Core.Geometry.Coordinate2D coord2D, ArcGIS.Core.CIM.CIMPointSymbol ptSymbol = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      // The text, symbol and style defaults in LayoutsModule.InsertDefaults are shared by every
      // insertion. Each Create method saves the current value, overwrites it with the caller's
      // value, inserts the element, and then writes the saved value back. The save and restore
      // both happen only when an argument was supplied, so a null argument leaves the user's
      // defaults unchanged. If CreateElement throws, the restore line is not reached.
      string insertedGraphicSymbolXml = LayoutsModule.InsertDefaults.DefaultPointSymbolXml;
      if (ptSymbol != null)
      {
        LayoutsModule.InsertDefaults.DefaultPointSymbolXml = XmlUtil.SerializeCartoXObject(ptSymbol.WrapSymbol());
      }
      var mapPt = MapPointBuilder.CreateMapPoint(coord2D.X, coord2D.Y);
      // CreateElement reads DefaultPointSymbolXml during this call, which is why the override must
      // be set before it and restored only after it returns.
      var insertedGraphic = ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.Point, null, mapPt.ToXML(),
                     Progressor.None) as GraphicElement;
      if (ptSymbol != null)
        LayoutsModule.InsertDefaults.DefaultPointSymbolXml = insertedGraphicSymbolXml;
      return insertedGraphic;
    }

    #endregion
    #region LineGraphicElement
    /// <summary>
    /// Create a line graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="polyline"><see cref="ArcGIS.Core.Geometry.Polyline">Polyline</see> used to create the line element.</param>
    /// <param name="lineSymbol"><see cref="ArcGIS.Core.CIM.CIMLineSymbol">Line symbol</see> used to draw the line.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometries and symbols specified above.</returns>
    public GraphicElement CreateLineGraphicElement(ILayoutElementContainer elementContainer, Polyline polyline, ArcGIS.Core.CIM.CIMLineSymbol lineSymbol = null)
    {
      return CreateLineGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polyline, lineSymbol);
    }
    /// <summary>
    /// Create a line graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="polyline"><see cref="ArcGIS.Core.Geometry.Polyline">Polyline</see> used to create the line element.</param>
    /// <param name="lineSymbol"><see cref="ArcGIS.Core.CIM.CIMLineSymbol">Line symbol</see> used to draw the line.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometries and symbols specified above.</returns>
    public GraphicElement CreateLineGraphicElement(GraphicElementContainer elementContainer, Polyline polyline, ArcGIS.Core.CIM.CIMLineSymbol lineSymbol = null)
    {
      return CreateLineGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polyline, lineSymbol);
    }

    private GraphicElement CreateLineGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, Polyline polyline, ArcGIS.Core.CIM.CIMLineSymbol lineSymbol = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      string insertedGraphicSymbolXml = LayoutsModule.InsertDefaults.DefaultLineSymbolXml;
      if (lineSymbol != null)
      {
        LayoutsModule.InsertDefaults.DefaultLineSymbolXml = XmlUtil.SerializeCartoXObject(lineSymbol.WrapSymbol());
      }

      var insertedGraphic = ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.Line, null, polyline.ToXML(),
                       Progressor.None) as GraphicElement;
      if (lineSymbol != null)
        LayoutsModule.InsertDefaults.DefaultLineSymbolXml = insertedGraphicSymbolXml;
      return insertedGraphic;
    }

    /// <summary>
    /// Create a bezier curve graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="polyline"><see cref="ArcGIS.Core.Geometry.Polyline">Polyline</see> used to create the curved line element.</param>
    /// <param name="lineSymbol"><see cref="ArcGIS.Core.CIM.CIMLineSymbol">Line symbol</see> used to draw the line.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometries and symbols specified above.</returns>
    public GraphicElement CreateBezierCurveGraphicElement(ILayoutElementContainer elementContainer, Polyline polyline, ArcGIS.Core.CIM.CIMLineSymbol lineSymbol = null)
    {
      return CreateBezierCurveGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polyline, lineSymbol);
    }
    /// <summary>
    /// Create a bezier curve graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="polyline"><see cref="ArcGIS.Core.Geometry.Polyline">Polyline</see> used to create the curved line element.</param>
    /// <param name="lineSymbol"><see cref="ArcGIS.Core.CIM.CIMLineSymbol">Line symbol</see> used to draw the line.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometries and symbols specified above.</returns>
    public GraphicElement CreateBezierCurveGraphicElement(GraphicElementContainer elementContainer, Polyline polyline, ArcGIS.Core.CIM.CIMLineSymbol lineSymbol = null)
    {
      return CreateBezierCurveGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polyline, lineSymbol);
    }

    private GraphicElement CreateBezierCurveGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, Polyline polyline, ArcGIS.Core.CIM.CIMLineSymbol lineSymbol = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      string insertedGraphicSymbolXml = LayoutsModule.InsertDefaults.DefaultLineSymbolXml;
      if (lineSymbol != null)
      {
        LayoutsModule.InsertDefaults.DefaultLineSymbolXml = XmlUtil.SerializeCartoXObject(lineSymbol.WrapSymbol());
      }

      var insertedGraphic = ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.BezierCurve, null, polyline.ToXML(),
                       Progressor.None) as GraphicElement;
      if (lineSymbol != null)
        LayoutsModule.InsertDefaults.DefaultLineSymbolXml = insertedGraphicSymbolXml;
      return insertedGraphic;
    }

    /// <summary>
    /// Create a freehand graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="polyline"><see cref="ArcGIS.Core.Geometry.Polyline">Polyline</see> used to create the curved lasso element.</param>
    /// <param name="lineSymbol"><see cref="ArcGIS.Core.CIM.CIMLineSymbol">Line symbol</see> used to draw the line.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometries and symbols specified above.</returns>
    public GraphicElement CreateFreehandGraphicElement(ILayoutElementContainer elementContainer, Polyline polyline, ArcGIS.Core.CIM.CIMLineSymbol lineSymbol = null)
    {
      return CreateFreehandGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polyline, lineSymbol);
    }
    /// <summary>
    /// Create a freehand graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="polyline"><see cref="ArcGIS.Core.Geometry.Polyline">Polyline</see> used to create the curved lasso element.</param>
    /// <param name="lineSymbol"><see cref="ArcGIS.Core.CIM.CIMLineSymbol">Line symbol</see> used to draw the line.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometries and symbols specified above.</returns>
    public GraphicElement CreateFreehandGraphicElement(GraphicElementContainer elementContainer, Polyline polyline, ArcGIS.Core.CIM.CIMLineSymbol lineSymbol = null)
    {
      return CreateFreehandGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polyline, lineSymbol);
    }

    private GraphicElement CreateFreehandGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, Polyline polyline, ArcGIS.Core.CIM.CIMLineSymbol lineSymbol = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      string insertedGraphicSymbolXml = LayoutsModule.InsertDefaults.DefaultLineSymbolXml;
      if (lineSymbol != null)
      {
        LayoutsModule.InsertDefaults.DefaultLineSymbolXml = XmlUtil.SerializeCartoXObject(lineSymbol.WrapSymbol());
      }

      var insertedGraphic = ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.OpenLasso, null, polyline.ToXML(),
                       Progressor.None) as GraphicElement;
      if (lineSymbol != null)
        LayoutsModule.InsertDefaults.DefaultLineSymbolXml = insertedGraphicSymbolXml;
      return insertedGraphic;
    }
    #endregion
    #region PolygonGraphicElement
    /// <summary>
    /// Create a polygon graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="polygon"><see cref="ArcGIS.Core.Geometry.Polygon">Polygon</see> geometry used to create the closed graphic element.</param>
    /// <param name="polygonSymbol"><see cref="ArcGIS.Core.CIM.CIMPolygonSymbol">Polygon symbol</see> used to draw the polygon.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreatePolygonGraphicElement(ILayoutElementContainer elementContainer, Polygon polygon, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      return CreatePolygonGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polygon, polygonSymbol);
    }
    /// <summary>
    /// Create a polygon graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="polygon"><see cref="ArcGIS.Core.Geometry.Polygon">Polygon</see> geometry used to create the closed graphic element.</param>
    /// <param name="polygonSymbol"><see cref="ArcGIS.Core.CIM.CIMPolygonSymbol">Polygon symbol</see> used to draw the polygon.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreatePolygonGraphicElement(GraphicElementContainer elementContainer, Polygon polygon, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      return CreatePolygonGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polygon, polygonSymbol);
    }

    private GraphicElement CreatePolygonGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, Polygon polygon, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      string originalGraphicSymbolXml = LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml;
      if (polygonSymbol != null)
      {
        LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml = XmlUtil.SerializeCartoXObject(polygonSymbol.WrapSymbol());
      }

      var insertedGraphic = ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.Polygon, null, polygon.ToXML(),
                 Progressor.None) as GraphicElement;
      if (polygonSymbol != null)
        LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml = originalGraphicSymbolXml;
      return insertedGraphic;
    }

    /// <summary>
    /// Create a polygon graphic element from an envelope covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="env"><see cref="ArcGIS.Core.Geometry.Envelope">Envelope</see> used to create the polygon graphic element.</param>
    /// <param name="polygonSymbol"><see cref="ArcGIS.Core.CIM.CIMPolygonSymbol">Polygon symbol</see> used to draw the polygon.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreatePolygonGraphicElement(ILayoutElementContainer elementContainer, Envelope env, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      var polygon = PolygonBuilder.CreatePolygon(env);
      return CreatePolygonGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polygon, polygonSymbol);
    }
    /// <summary>
    /// Create a polygon graphic element from an envelope covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="env"><see cref="ArcGIS.Core.Geometry.Envelope">Envelope</see> used to create the polygon graphic element.</param>
    /// <param name="polygonSymbol"><see cref="ArcGIS.Core.CIM.CIMPolygonSymbol">Polygon symbol</see> used to draw the polygon.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreatePolygonGraphicElement(GraphicElementContainer elementContainer, Envelope env, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      var polygon = PolygonBuilder.CreatePolygon(env);
      return CreatePolygonGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polygon, polygonSymbol);
    }
    #endregion
    #region RectangleGraphicElement
    /// <summary>
    /// Create a rectangle graphic element from an envelope covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="envelope"><see cref="ArcGIS.Core.Geometry.Envelope">Envelope</see> geometry used to create the closed rectangle graphic element.</param>
    /// <param name="polygonSymbol"><see cref="ArcGIS.Core.CIM.CIMPolygonSymbol">Polygon symbol</see> used to draw the rectangle.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateRectangleGraphicElement(ILayoutElementContainer elementContainer, Envelope envelope, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      return CreateRectangleGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, envelope, polygonSymbol);
    }
    /// <summary>
    /// Create a rectangle graphic element from an envelope covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="envelope"><see cref="ArcGIS.Core.Geometry.Envelope">Envelope</see> geometry used to create the closed rectangle graphic element.</param>
    /// <param name="polygonSymbol"><see cref="ArcGIS.Core.CIM.CIMPolygonSymbol">Polygon symbol</see> used to draw the rectangle.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateRectangleGraphicElement(GraphicElementContainer elementContainer, Envelope envelope, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      return CreateRectangleGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, envelope, polygonSymbol);
    }

    private GraphicElement CreateRectangleGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, Envelope envelope, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      string originalGraphicSymbolXml = LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml;
      if (polygonSymbol != null)
      {
        LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml = XmlUtil.SerializeCartoXObject(polygonSymbol.WrapSymbol());
      }

      var polygon = PolygonBuilder.CreatePolygon(envelope);

      var insertedGraphic = ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.Rectangle, null, polygon.ToXML(),
                               Progressor.None) as GraphicElement;
      if (polygonSymbol != null)
        LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml = originalGraphicSymbolXml;
      return insertedGraphic;
    }
    #endregion
    #region CircleGraphicElement
    /// <summary>
    /// Create a circle graphic element from an elliptic arc covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="circle"><see cref="ArcGIS.Core.Geometry.EllipticArcSegment">Elliptic arc segment</see> geometry used to create the circle graphic element.</param>
    /// <param name="polygonSymbol"><see cref="ArcGIS.Core.CIM.CIMPolygonSymbol">Polygon symbol</see> used to draw the circle.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateCircleGraphicElement(ILayoutElementContainer elementContainer, EllipticArcSegment circle, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      return CreateCircleGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, circle, polygonSymbol);
    }
    /// <summary>
    /// Create a circle graphic element from an elliptic arc covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="circle"><see cref="ArcGIS.Core.Geometry.EllipticArcSegment">Elliptic arc segment</see> geometry used to create the circle graphic element.</param>
    /// <param name="polygonSymbol"><see cref="ArcGIS.Core.CIM.CIMPolygonSymbol">Polygon symbol</see> used to draw the circle.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateCircleGraphicElement(GraphicElementContainer elementContainer, EllipticArcSegment circle, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      return CreateCircleGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, circle, polygonSymbol);
    }

    private GraphicElement CreateCircleGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, EllipticArcSegment circle, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      string originalGraphicSymbolXml = LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml;
      if (polygonSymbol != null)
      {
        LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml = XmlUtil.SerializeCartoXObject(polygonSymbol.WrapSymbol());
      }

      // The elliptic arc is wrapped as the only segment of a polygon, so a full-circle arc yields
      // a closed circle shape.
      var polygon = PolygonBuilder.CreatePolygon(new EllipticArcSegment[]{ circle });

      var insertedGraphic = ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.Circle, null, polygon.ToXML(),
                               Progressor.None) as GraphicElement;
      if (polygonSymbol != null)
        LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml = originalGraphicSymbolXml;
      return insertedGraphic;
    }
    #endregion
    #region EllipseGraphicElement
    /// <summary>
    /// Create an ellipse graphic element from an elliptic arc covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="ellipse"><see cref="ArcGIS.Core.Geometry.EllipticArcSegment">Elliptic arc segment</see> geometry used to create the ellipse graphic element.</param>
    /// <param name="polygonSymbol"><see cref="ArcGIS.Core.CIM.CIMPolygonSymbol">Polygon symbol</see> used to draw the ellipse.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateEllipseGraphicElement(ILayoutElementContainer elementContainer, EllipticArcSegment ellipse, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      return CreateEllipseGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, ellipse, polygonSymbol);
    }
    /// <summary>
    /// Create an ellipse graphic element from an elliptic arc covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="ellipse"><see cref="ArcGIS.Core.Geometry.EllipticArcSegment">Elliptic arc segment</see> geometry used to create the ellipse graphic element.</param>
    /// <param name="polygonSymbol"><see cref="ArcGIS.Core.CIM.CIMPolygonSymbol">Polygon symbol</see> used to draw the ellipse.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateEllipseGraphicElement(GraphicElementContainer elementContainer, EllipticArcSegment ellipse, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      return CreateEllipseGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, ellipse, polygonSymbol);
    }

    private GraphicElement CreateEllipseGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, EllipticArcSegment ellipse, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      string originalGraphicSymbolXml = LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml;
      if (polygonSymbol != null)
      {
        LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml = XmlUtil.SerializeCartoXObject(polygonSymbol.WrapSymbol());
      }

      Polygon polygon = PolygonBuilderEx.CreatePolygon(new EllipticArcSegment[] { ellipse });

      var insertedGraphic = ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.Ellipse, null, polygon.ToXML(),
                              Progressor.None) as GraphicElement;
      if (polygonSymbol != null)
        LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml = originalGraphicSymbolXml;
      return insertedGraphic;
    }
    #endregion
    #region LassoGraphicElement
    /// <summary>
    /// Create a polygon lasso graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="polygon"><see cref="ArcGIS.Core.Geometry.Polygon">Polygon</see> geometry used to create the closed lasso graphic element.</param>
    /// <param name="polygonSymbol"><see cref="ArcGIS.Core.CIM.CIMPolygonSymbol">Polygon symbol</see> used to draw the lasso.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateLassoGraphicElement(ILayoutElementContainer elementContainer, Polygon polygon, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      return CreateLassoGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polygon, polygonSymbol);
    }
    /// <summary>
    /// Create a polygon lasso graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="polygon"><see cref="ArcGIS.Core.Geometry.Polygon">Polygon</see> geometry used to create the closed lasso graphic element.</param>
    /// <param name="polygonSymbol"><see cref="ArcGIS.Core.CIM.CIMPolygonSymbol">Polygon symbol</see> used to draw the lasso.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateLassoGraphicElement(GraphicElementContainer elementContainer, Polygon polygon, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      return CreateLassoGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polygon, polygonSymbol);
    }

    private GraphicElement CreateLassoGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, Polygon polygon, ArcGIS.Core.CIM.CIMPolygonSymbol polygonSymbol = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      string originalGraphicSymbolXml = LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml;
      if (polygonSymbol != null)
      {
        LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml = XmlUtil.SerializeCartoXObject(polygonSymbol.WrapSymbol());
      }

      var insertedGraphic = ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.Lasso, null, polygon.ToXML(),
                               Progressor.None) as GraphicElement;
      if (polygonSymbol != null)
        LayoutsModule.InsertDefaults.DefaultPolygonSymbolXml = originalGraphicSymbolXml;

      return insertedGraphic;
    }
    #endregion
    #region PointTextElement

    /// <summary>
    /// Create a text graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="coord2D"><see cref="ArcGIS.Core.Geometry.Coordinate2D">Coordinates</see> used to create a text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreatePointTextGraphicElement(ILayoutElementContainer elementContainer, Coordinate2D coord2D, string text)
    {
      return CreatePointTextGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, coord2D, text, null);
    }
    /// <summary>
    /// Create a text graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="coord2D"><see cref="ArcGIS.Core.Geometry.Coordinate2D">Coordinates</see> used to create a text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreatePointTextGraphicElement(GraphicElementContainer elementContainer, Coordinate2D coord2D, string text)
    {
      return CreatePointTextGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, coord2D, text, null);
    }
    /// <summary>
    /// Create a text graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="coord2D"><see cref="ArcGIS.Core.Geometry.Coordinate2D">Coordinates</see> used to create a text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <param name="textSymbol"><see cref="ArcGIS.Core.CIM.CIMTextSymbol">Text symbol</see> used to draw the text string.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreatePointTextGraphicElement(ILayoutElementContainer elementContainer, Coordinate2D coord2D, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      return CreatePointTextGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, coord2D, text, textSymbol);
    }
    /// <summary>
    /// Create a text graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="coord2D"><see cref="ArcGIS.Core.Geometry.Coordinate2D">Coordinates</see> used to create a text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <param name="textSymbol"><see cref="ArcGIS.Core.CIM.CIMTextSymbol">Text symbol</see> used to draw the text string.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreatePointTextGraphicElement(GraphicElementContainer elementContainer, Coordinate2D coord2D, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      return CreatePointTextGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, coord2D, text, textSymbol);
    }

    private GraphicElement CreatePointTextGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, Coordinate2D coord2D, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      string originalText = LayoutsModule.InsertDefaults.DefaultText;
      string originalTextSymbolXML = LayoutsModule.InsertDefaults.DefaultTextSymbolXml;
      if (text != null)
      {
        LayoutsModule.InsertDefaults.DefaultText = text;
      }
      if (textSymbol != null)
      {
        LayoutsModule.InsertDefaults.DefaultTextSymbolXml = XmlUtil.SerializeCartoXObject(textSymbol.WrapSymbol());
      }
      var mapPt = MapPointBuilder.CreateMapPoint(coord2D.X, coord2D.Y);

      var insertedGraphic = ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.PointText, null, mapPt.ToXML(),
                        Progressor.None) as GraphicElement;
      if (text != null)
        LayoutsModule.InsertDefaults.DefaultText = originalText;
      if (textSymbol != null)
        LayoutsModule.InsertDefaults.DefaultTextSymbolXml = originalTextSymbolXML;

      return insertedGraphic;
    }

    /// <summary>
    /// Create a text graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="coord2D"><see cref="ArcGIS.Core.Geometry.Coordinate2D">Coordinates</see> used to create a text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <param name="textSymbol"><see cref="ArcGIS.Core.CIM.CIMTextSymbol">Text symbol</see> used to draw the text string.</param>
    /// <param name="anchor"><see cref="ArcGIS.Core.CIM.Anchor">Anchor position</see> used to reposition the text graphic relative to its anchoring point.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreatePointTextGraphicElement(ILayoutElementContainer elementContainer, Coordinate2D coord2D, string text = null, CIMTextSymbol textSymbol = null, Anchor anchor = Anchor.CenterPoint)
    {
      return CreatePointTextGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, coord2D, text, textSymbol, anchor);
    }
    /// <summary>
    /// Create a text graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="coord2D"><see cref="ArcGIS.Core.Geometry.Coordinate2D">Coordinates</see> used to create a text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <param name="textSymbol"><see cref="ArcGIS.Core.CIM.CIMTextSymbol">Text symbol</see> used to draw the text string.</param>
    /// <param name="anchor"><see cref="ArcGIS.Core.CIM.Anchor">Anchor position</see> used to reposition the text graphic relative to its anchoring point.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreatePointTextGraphicElement(GraphicElementContainer elementContainer, Coordinate2D coord2D, string text = null, CIMTextSymbol textSymbol = null, Anchor anchor = Anchor.CenterPoint)
    {
      return CreatePointTextGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, coord2D, text, textSymbol, anchor);
    }

    private GraphicElement CreatePointTextGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, Coordinate2D coord2D, string text = null, CIMTextSymbol textSymbol = null, Anchor anchor = Anchor.CenterPoint)
    {
      LayoutUtil.EnsureWorkerThread();

      // The anchor is applied in a second pass. First, the plain overload creates the text at
      // coord2D with the default anchor and handles the insert defaults for text and symbol. Then
      // the element's CIM anchor is changed and the element is moved back onto coord2D.
      var insertedGraphic = CreatePointTextGraphicElementInternal(elementContainer, coord2D, text, textSymbol);
      var container = insertedGraphic?._container as Layout;

      // Only elements on a layout get the anchor pass. For a graphics-layer container, _container
      // is not a Layout, so any anchor argument is ignored. CenterPoint is also skipped, because
      // it is the anchor the element was created with.
      if (container != null && anchor != Anchor.CenterPoint)
      {
        // Wait() blocks the calling worker thread until the bulk update finishes. This is needed
        // so that QueryPlacement below reads the placement after the anchor change.
        container.DoBulkUpdateAsync(new string[] { insertedGraphic.Name }, false, "", (cimElement, i) =>
        {
          cimElement.Anchor = anchor;
        }).Wait();

        var placement = insertedGraphic.QueryPlacement(ServiceContracts.ElementPlacementOptions.Simple, false);

        // The comparison allows for floating-point noise at 6 digits, so a placement that already
        // sits on coord2D is not reapplied.
        if (!Util.IsAboutEqual(placement.x, coord2D.X, 6) || !Util.IsAboutEqual(placement.y, coord2D.Y, 6))
        {
          // reposition the element of anchoring at the specified coordinate
          var offsetX = coord2D.X - placement.x;
          var offsetY = coord2D.Y - placement.y;
          placement.x += offsetX;
          placement.left += offsetX;
          placement.y += offsetY;
          placement.bottom += offsetY;
          try
          {
            // Any exception from applying the placement is swallowed. In that case the element
            // stays where the anchor change left it.
            LayoutsModule.ElementService.ApplyElementPlacement(ArcGIS.Desktop.Core.Project.Current.GetID(),
              insertedGraphic._container.URI, new string[] { insertedGraphic.Name }, new ServiceContracts.Placement[] { placement },
               -1, LayoutsModule.GetActiveMapScale());
          }
          catch (System.Exception) { } // intentional nothing to do
        }
        // PlacementChanged runs whether or not the offset was applied, so that the element's
        // cached placement is refreshed after the anchor edit.
        insertedGraphic.PlacementChanged();
      }
      return insertedGraphic;
    }

    #endregion
    #region CurvedTextElement

    /// <summary>
    /// Create a curved text graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="polyline"><see cref="ArcGIS.Core.Geometry.Polyline">Polyline</see> geometry used to create a curved text graphic element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateCurvedTextGraphicElement(ILayoutElementContainer elementContainer, Polyline polyline, string text)
    {
      return CreateCurvedTextGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polyline, text, null);
    }
    /// <summary>
    /// Create a curved text graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="polyline"><see cref="ArcGIS.Core.Geometry.Polyline">Polyline</see> geometry used to create a curved text graphic element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateCurvedTextGraphicElement(GraphicElementContainer elementContainer, Polyline polyline, string text)
    {
      return CreateCurvedTextGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polyline, text, null);
    }
    /// <summary>
    /// Create a curved text graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="polyline"><see cref="ArcGIS.Core.Geometry.Polyline">Polyline</see> geometry used to create a curved text graphic element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <param name="textSymbol"><see cref="ArcGIS.Core.CIM.CIMTextSymbol">Text symbol</see> used to draw the text string.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateCurvedTextGraphicElement(ILayoutElementContainer elementContainer, Polyline polyline, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      return CreateCurvedTextGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polyline, text, textSymbol);
    }
    /// <summary>
    /// Create a curved text graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="polyline"><see cref="ArcGIS.Core.Geometry.Polyline">Polyline</see> geometry used to create a curved text graphic element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <param name="textSymbol"><see cref="ArcGIS.Core.CIM.CIMTextSymbol">Text symbol</see> used to draw the text string.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateCurvedTextGraphicElement(GraphicElementContainer elementContainer, Polyline polyline, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      return CreateCurvedTextGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polyline, text, textSymbol);
    }

    private GraphicElement CreateCurvedTextGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, Polyline polyline, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      string originalText = LayoutsModule.InsertDefaults.DefaultText;
      string originalTextSymbolXML = LayoutsModule.InsertDefaults.DefaultTextSymbolXml;
      if (text != null)
      {
        LayoutsModule.InsertDefaults.DefaultText = text;
      }
      if (textSymbol != null)
      {
        LayoutsModule.InsertDefaults.DefaultTextSymbolXml = XmlUtil.SerializeCartoXObject(textSymbol.WrapSymbol());
      }

      var insertedGraphic = ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.SplinedText, null, polyline.ToXML(),
                        Progressor.None) as GraphicElement;
      if (text != null)
        LayoutsModule.InsertDefaults.DefaultText = originalText;
      if (textSymbol != null)
        LayoutsModule.InsertDefaults.DefaultTextSymbolXml = originalTextSymbolXML;

      return insertedGraphic;
    }
    #endregion
    #region PolygonParagraphElement
    /// <summary>
    /// Create a polygon paragraph text graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="polygon"><see cref="ArcGIS.Core.Geometry.Polygon">Polygon</see> geometry used to create a polygon paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreatePolygonParagraphGraphicElement(ILayoutElementContainer elementContainer, Polygon polygon, string text = null)
    {
      return CreatePolygonParagraphGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polygon, text, null);
    }
    /// <summary>
    /// Create a polygon paragraph text graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="polygon"><see cref="ArcGIS.Core.Geometry.Polygon">Polygon</see> geometry used to create a polygon paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreatePolygonParagraphGraphicElement(GraphicElementContainer elementContainer, Polygon polygon, string text = null)
    {
      return CreatePolygonParagraphGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polygon, text, null);
    }
    /// <summary>
    /// Create a polygon paragraph text graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="polygon"><see cref="ArcGIS.Core.Geometry.Polygon">Polygon</see> geometry used to create a polygon paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <param name="textSymbol"><see cref="ArcGIS.Core.CIM.CIMTextSymbol">Text symbol</see> used to draw the text string.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreatePolygonParagraphGraphicElement(ILayoutElementContainer elementContainer, Polygon polygon, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      return CreatePolygonParagraphGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polygon, text, textSymbol);
    }
    /// <summary>
    /// Create a polygon paragraph text graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="polygon"><see cref="ArcGIS.Core.Geometry.Polygon">Polygon</see> geometry used to create a polygon paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <param name="textSymbol"><see cref="ArcGIS.Core.CIM.CIMTextSymbol">Text symbol</see> used to draw the text string.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreatePolygonParagraphGraphicElement(GraphicElementContainer elementContainer, Polygon polygon, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      return CreatePolygonParagraphGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, polygon, text, textSymbol);
    }

    private GraphicElement CreatePolygonParagraphGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, Polygon polygon, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      string originalText = LayoutsModule.InsertDefaults.DefaultText;
      string originalTextSymbolXML = LayoutsModule.InsertDefaults.DefaultTextSymbolXml;
      if (text != null)
      {
        LayoutsModule.InsertDefaults.DefaultText = text;
      }
      if (textSymbol != null)
      {
        LayoutsModule.InsertDefaults.DefaultTextSymbolXml = XmlUtil.SerializeCartoXObject(textSymbol.WrapSymbol());
      }

      var insertedGraphic = ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.PolygonParagraph, null, polygon.ToXML(),
                          Progressor.None) as GraphicElement;
      if (text != null)
        LayoutsModule.InsertDefaults.DefaultText = originalText;
      if (textSymbol != null)
        LayoutsModule.InsertDefaults.DefaultTextSymbolXml = originalTextSymbolXML;

      return insertedGraphic;
    }
    #endregion
    #region RectangleParagraphElement
    /// <summary>
    /// Create a rectangle paragraph text graphic element using an envelope covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="envelope"><see cref="ArcGIS.Core.Geometry.Envelope">Envelope</see> geometry used to create a closed rectangle paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateRectangleParagraphGraphicElement(ILayoutElementContainer elementContainer, Envelope envelope, string text = null)
    {
      return CreateRectangleParagraphGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, envelope, text, null);
    }
    /// <summary>
    /// Create a rectangle paragraph text graphic element using an envelope covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="envelope"><see cref="ArcGIS.Core.Geometry.Envelope">Envelope</see> geometry used to create a closed rectangle paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateRectangleParagraphGraphicElement(GraphicElementContainer elementContainer, Envelope envelope, string text = null)
    {
      return CreateRectangleParagraphGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, envelope, text, null);
    }
    /// <summary>
    /// Create a rectangle paragraph text graphic element using an envelope covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="envelope"><see cref="ArcGIS.Core.Geometry.Envelope">Envelope</see> geometry used to create a closed rectangle paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <param name="textSymbol"><see cref="ArcGIS.Core.CIM.CIMTextSymbol">Text symbol</see> used to draw the text string.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateRectangleParagraphGraphicElement(ILayoutElementContainer elementContainer, Envelope envelope, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      return CreateRectangleParagraphGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, envelope, text, textSymbol);
    }
    /// <summary>
    /// Create a rectangle paragraph text graphic element using an envelope covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="envelope"><see cref="ArcGIS.Core.Geometry.Envelope">Envelope</see> geometry used to create a closed rectangle paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <param name="textSymbol"><see cref="ArcGIS.Core.CIM.CIMTextSymbol">Text symbol</see> used to draw the text string.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateRectangleParagraphGraphicElement(GraphicElementContainer elementContainer, Envelope envelope, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      return CreateRectangleParagraphGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, envelope, text, textSymbol);
    }

    private GraphicElement CreateRectangleParagraphGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, Envelope envelope, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      string originalText = LayoutsModule.InsertDefaults.DefaultText;
      string originalTextSymbolXML = LayoutsModule.InsertDefaults.DefaultTextSymbolXml;
      if (text != null)
      {
        LayoutsModule.InsertDefaults.DefaultText = text;
      }
      if (textSymbol != null)
      {
        LayoutsModule.InsertDefaults.DefaultTextSymbolXml = XmlUtil.SerializeCartoXObject(textSymbol.WrapSymbol());
      }

      Polygon polygon = PolygonBuilder.CreatePolygon(envelope);

      var insertedGraphic = ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.RectangleParagraph, null, polygon.ToXML(),
                       Progressor.None) as GraphicElement;
      if (text != null)
        LayoutsModule.InsertDefaults.DefaultText = originalText;
      if (textSymbol != null)
        LayoutsModule.InsertDefaults.DefaultTextSymbolXml = originalTextSymbolXML;

      return insertedGraphic;
    }
    #endregion
    #region CircleParagraphElement
    /// <summary>
    /// Create a circle paragraph text graphic element using an elliptic arc segment covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="circle"><see cref="ArcGIS.Core.Geometry.EllipticArcSegment">Elliptic arc segment</see> geometry used to create a closed circle paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateCircleParagraphGraphicElement(ILayoutElementContainer elementContainer, EllipticArcSegment circle, string text = null)
    {
      return CreateCircleParagraphGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, circle, text, null);
    }
    /// <summary>
    /// Create a circle paragraph text graphic element using an elliptic arc segment covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="circle"><see cref="ArcGIS.Core.Geometry.EllipticArcSegment">Elliptic arc segment</see> geometry used to create a closed circle paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateCircleParagraphGraphicElement(GraphicElementContainer elementContainer, EllipticArcSegment circle, string text = null)
    {
      return CreateCircleParagraphGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, circle, text, null);
    }
    /// <summary>
    /// Create a circle paragraph text graphic element using an elliptic arc segment covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="circle"><see cref="ArcGIS.Core.Geometry.EllipticArcSegment">Elliptic arc segment</see> geometry used to create a closed circle paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <param name="textSymbol"><see cref="ArcGIS.Core.CIM.CIMTextSymbol">Text symbol</see> used to draw the text string.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateCircleParagraphGraphicElement(ILayoutElementContainer elementContainer, EllipticArcSegment circle, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      return CreateCircleParagraphGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, circle, text, textSymbol);
    }
    /// <summary>
    /// Create a circle paragraph text graphic element using an elliptic arc segment covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="circle"><see cref="ArcGIS.Core.Geometry.EllipticArcSegment">Elliptic arc segment</see> geometry used to create a closed circle paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <param name="textSymbol"><see cref="ArcGIS.Core.CIM.CIMTextSymbol">Text symbol</see> used to draw the text string.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateCircleParagraphGraphicElement(GraphicElementContainer elementContainer, EllipticArcSegment circle, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      return CreateCircleParagraphGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, circle, text, textSymbol);
    }

    private GraphicElement CreateCircleParagraphGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, EllipticArcSegment circle, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      string originalText = LayoutsModule.InsertDefaults.DefaultText;
      string originalTextSymbolXML = LayoutsModule.InsertDefaults.DefaultTextSymbolXml;
      if (text != null)
      {
        LayoutsModule.InsertDefaults.DefaultText = text;
      }
      if (textSymbol != null)
      {
        LayoutsModule.InsertDefaults.DefaultTextSymbolXml = XmlUtil.SerializeCartoXObject(textSymbol.WrapSymbol());
      }

      Polygon polygon = PolygonBuilder.CreatePolygon(new EllipticArcSegment[]{ circle });

      var insertedGraphic = ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.CircleParagraph, null, polygon.ToXML(),
                       Progressor.None) as GraphicElement;
      if (text != null)
        LayoutsModule.InsertDefaults.DefaultText = originalText;
      if (textSymbol != null)
        LayoutsModule.InsertDefaults.DefaultTextSymbolXml = originalTextSymbolXML;

      return insertedGraphic;
    }
    #endregion
    #region EllipseParagraphElement
    /// <summary>
    /// Create an ellipse paragraph text graphic element using an elliptic arc segment covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="ellipse"><see cref="ArcGIS.Core.Geometry.EllipticArcSegment">Elliptic arc segment</see> geometry used to create a closed ellipse paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateEllipseParagraphGraphicElement(ILayoutElementContainer elementContainer, EllipticArcSegment ellipse, string text = null)
    {
      return CreateEllipseParagraphGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, ellipse, text, null);
    }
    /// <summary>
    /// Create an ellipse paragraph text graphic element using an elliptic arc segment covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="ellipse"><see cref="ArcGIS.Core.Geometry.EllipticArcSegment">Elliptic arc segment</see> geometry used to create a closed ellipse paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateEllipseParagraphGraphicElement(GraphicElementContainer elementContainer, EllipticArcSegment ellipse, string text = null)
    {
      return CreateEllipseParagraphGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, ellipse, text, null);
    }
    /// <summary>
    /// Create an ellipse paragraph text graphic element using an elliptic arc segment covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="ellipse"><see cref="ArcGIS.Core.Geometry.EllipticArcSegment">Elliptic arc segment</see> geometry used to create a closed ellipse paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <param name="textSymbol"><see cref="ArcGIS.Core.CIM.CIMTextSymbol">Text symbol</see> used to draw the text string.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateEllipseParagraphGraphicElement(ILayoutElementContainer elementContainer, EllipticArcSegment ellipse, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      return CreateEllipseParagraphGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, ellipse, text, textSymbol);
    }

    /// <summary>
    /// Create an ellipse paragraph text graphic element using an elliptic arc segment covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="ellipse"><see cref="ArcGIS.Core.Geometry.EllipticArcSegment">Elliptic arc segment</see> geometry used to create a closed ellipse paragraph text element.</param>
    /// <param name="text">Text string for the text element.</param>
    /// <param name="textSymbol"><see cref="ArcGIS.Core.CIM.CIMTextSymbol">Text symbol</see> used to draw the text string.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometry and symbol specified above.</returns>
    public GraphicElement CreateEllipseParagraphGraphicElement(GraphicElementContainer elementContainer, EllipticArcSegment ellipse, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      return CreateEllipseParagraphGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, ellipse, text, textSymbol);
    }

    private GraphicElement CreateEllipseParagraphGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, EllipticArcSegment ellipse, string text = null, ArcGIS.Core.CIM.CIMTextSymbol textSymbol = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      string originalText = LayoutsModule.InsertDefaults.DefaultText;
      string originalTextSymbolXML = LayoutsModule.InsertDefaults.DefaultTextSymbolXml;
      if (text != null)
      {
        LayoutsModule.InsertDefaults.DefaultText = text;
      }
      if (textSymbol != null)
      {
        LayoutsModule.InsertDefaults.DefaultTextSymbolXml = XmlUtil.SerializeCartoXObject(textSymbol.WrapSymbol());
      }

      Polygon polygon = PolygonBuilder.CreatePolygon(new EllipticArcSegment[]{ ellipse });

      var insertedGraphic = ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.EllipseParagraph, null, polygon.ToXML(),
                       Progressor.None) as GraphicElement;

      if (text != null)
        LayoutsModule.InsertDefaults.DefaultText = originalText;
      if (textSymbol != null)
        LayoutsModule.InsertDefaults.DefaultTextSymbolXml = originalTextSymbolXML;
      return insertedGraphic;
    }
    #endregion
    #region PictureGraphicElement
    /// <summary>
    /// Create a picture graphic element using an envelope covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="envelope"><see cref="ArcGIS.Core.Geometry.Envelope">Envelope</see> geometry used to create a closed picture graphic element.</param>
    /// <param name="url"><see cref="System.Uri">URL</see> path for the local picture element file.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the envelope and url specified above.</returns>
    public GraphicElement CreatePictureGraphicElement(ILayoutElementContainer elementContainer, Envelope envelope, string url)
    {
      return CreatePictureGraphicElementInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, envelope, url);
    }
    /// <summary>
     /// Create a picture graphic element using an envelope covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="envelope"><see cref="ArcGIS.Core.Geometry.Envelope">Envelope</see> geometry used to create a closed picture graphic element.</param>
    /// <param name="url"><see cref="System.Uri">URL</see> path for the local picture element file.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the envelope and url specified above.</returns>
    public GraphicElement CreatePictureGraphicElement(GraphicElementContainer elementContainer, Envelope envelope, string url)
    {
      return CreatePictureGraphicElementInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, envelope, url);
    }

    private GraphicElement CreatePictureGraphicElementInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, Envelope envelope, string url)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidGraphicsContainer(elementContainer))
        return null;

      // The envelope is sent as a polygon, because the element service takes geometry XML and not
      // an envelope.
      var polygon = PolygonBuilder.CreatePolygon(envelope);

      return ElementFactory.CreateElement(elementContainer, ServiceContracts.LayoutElementType.Picture, null, polygon.ToXML(), url,
                    Progressor.None) as GraphicElement;
    }
    #endregion
    #region ConstructGraphicElement entry points

    /// <summary>
    /// Create a graphic element with geometry and symbol.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="geometry"><see cref="ArcGIS.Core.Geometry.Geometry">Geometry</see> used to create a graphic element.</param>
    /// <param name="symbol"><see cref="ArcGIS.Core.CIM.CIMSymbol">Symbol</see> (of appropriate type) used to draw the graphic element based on the geometry.</param>
    /// <param name="elementName">Optional name for the resulting graphic element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometries and symbols specified above.</returns>
    /// <exception cref="ArgumentException">Geometry cannot be null or empty.</exception>
    public GraphicElement CreateGraphicElement(ILayoutElementContainer elementContainer, ArcGIS.Core.Geometry.Geometry geometry, CIMSymbol symbol =null, string elementName = "")
    {
      // This check is made before ConstructGraphic, so null or empty geometry is rejected with
      // ArgumentException instead of failing later in construction.
      if (geometry == null || geometry.IsEmpty)
        throw new ArgumentException($@"geometry cannot be null or empty");
      return CreateGraphicElement(elementContainer, geometry.ConstructGraphic(symbol), elementName);
    }
    /// <summary>
    /// Create a graphic element with geometry and symbol.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="geometry"><see cref="ArcGIS.Core.Geometry.Geometry">Geometry</see> used to create a graphic element.</param>
    /// <param name="symbol"><see cref="ArcGIS.Core.CIM.CIMSymbol">Symbol</see> (of appropriate type) used to draw the graphic element based on the geometry.</param>
    /// <param name="elementName">Optional name for the resulting graphic element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometries and symbols specified above.</returns>
    /// <exception cref="ArgumentException">Geometry cannot be null or empty.</exception>
    public GraphicElement CreateGraphicElement(GraphicElementContainer elementContainer, ArcGIS.Core.Geometry.Geometry geometry, CIMSymbol symbol = null, string elementName = "")
    {
      if (geometry == null || geometry.IsEmpty)
        throw new ArgumentException($@"geometry cannot be null or empty");
      return CreateGraphicElement(elementContainer, geometry.ConstructGraphic(symbol), elementName);
    }
    /// <summary>
    /// Create a graphic element with geometry, symbol and custom properties.
    /// </summary>
    /// <param name="geometry"><see cref="ArcGIS.Core.Geometry.Geometry">Geometry</see> used to create a graphic element.</param>
    /// <param name="customProperties">Custom properties to stamp the graphic element with. Note: custom properties pairs are defined as <see cref="ArcGIS.Core.CIM.CIMStringMap">CIMStringMap</see> parts - where <see cref="ArcGIS.Core.CIM.CIMStringMap.Key">CIMStringMap.Key</see> and <see cref="ArcGIS.Core.CIM.CIMStringMap.Value">CIMStringMap.Value</see> are strings.</param>
    /// <param name="symbol"><see cref="ArcGIS.Core.CIM.CIMSymbol">Symbol</see> (of appropriate type) used to draw the graphic element based on the geometry.</param>
    /// <param name="elementName">Optional name for the resulting graphic element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometries, symbols and custom properties specified above.</returns>
    /// <exception cref="ArgumentException">Geometry cannot be null or empty.</exception>
    public GraphicElement CreateGraphicElement(ILayoutElementContainer elementContainer, ArcGIS.Core.Geometry.Geometry geometry, IEnumerable<CIMStringMap> customProperties, CIMSymbol symbol = null, string elementName = "")
    {
      if (geometry == null || geometry.IsEmpty)
        throw new ArgumentException($@"geometry cannot be null or empty");
      return CreateGraphicElement(elementContainer, geometry.ConstructGraphic(symbol), customProperties, elementName);
    }
    /// <summary>
    /// Create a graphic element with geometry, symbol and custom properties.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="geometry"><see cref="ArcGIS.Core.Geometry.Geometry">Geometry</see> used to create a graphic element.</param>
    /// <param name="customProperties">Custom properties to stamp the graphic element with. Note: custom properties pairs are defined as <see cref="ArcGIS.Core.CIM.CIMStringMap">CIMStringMap</see> parts - where <see cref="ArcGIS.Core.CIM.CIMStringMap.Key">CIMStringMap.Key</see> and <see cref="ArcGIS.Core.CIM.CIMStringMap.Value">CIMStringMap.Value</see> are strings.</param>
    /// <param name="symbol"><see cref="ArcGIS.Core.CIM.CIMSymbol">Symbol</see> (of appropriate type) used to draw the graphic element based on the geometry.</param>
    /// <param name="elementName">Optional name for the resulting graphic element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the geometries, symbols and custom properties specified above.</returns>
    /// <exception cref="ArgumentException">Geometry cannot be null or empty.</exception>
    public GraphicElement CreateGraphicElement(GraphicElementContainer elementContainer, ArcGIS.Core.Geometry.Geometry geometry, IEnumerable<CIMStringMap> customProperties, CIMSymbol symbol = null, string elementName = "")
    {
      if (geometry == null || geometry.IsEmpty)
        throw new ArgumentException($@"geometry cannot be null or empty");
      return CreateGraphicElement(elementContainer, geometry.ConstructGraphic(symbol), customProperties, elementName);
    }
    /// <summary>
    /// Create a graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="cimGraphic"><see cref="ArcGIS.Core.CIM.CIMGraphic">CIMGraphic</see> used to create a graphic element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from graphics specified above.</returns>
    public GraphicElement CreateGraphicElement(ILayoutElementContainer elementContainer, CIMGraphic cimGraphic)
    {
      return CreateGraphicElement(elementContainer, cimGraphic, "");
    }
    /// <summary>
    /// Create a graphic element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="cimGraphic"><see cref="ArcGIS.Core.CIM.CIMGraphic">CIMGraphic</see> used to create a graphic element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from graphics specified above.</returns>
    public GraphicElement CreateGraphicElement(GraphicElementContainer elementContainer, CIMGraphic cimGraphic)
    {
      return CreateGraphicElement(elementContainer, cimGraphic, "");
    }
    /// <summary>
    /// Create a graphic element with an element name.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="graphic"><see cref="ArcGIS.Core.CIM.CIMGraphic">CIMGraphic</see> used to create a graphic element.</param>
    /// <param name="elementName">Optional name for the resulting graphic element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from graphics and name specified above.</returns>
    public GraphicElement CreateGraphicElement(ILayoutElementContainer elementContainer, CIMGraphic graphic, string elementName)
    {
      return CreateGraphicElementsInternal(elementContainer as IElementCollectionInternal, graphic, elementName);
    }

    /// <summary>
    /// Create a graphic element with an element name.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="graphic"><see cref="ArcGIS.Core.CIM.CIMGraphic">CIMGraphic</see> used to create a graphic element.</param>
    /// <param name="elementName">Optional name for the resulting graphic element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from graphics and name specified above.</returns>
    public GraphicElement CreateGraphicElement(GraphicElementContainer elementContainer, CIMGraphic graphic, string elementName)
    {
      return CreateGraphicElementsInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, graphic, elementName);
    }

    private GraphicElement CreateGraphicElementsInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementContainer, CIMGraphic graphic, string elementName)
    {
      var graphics = new CIMGraphic[] { graphic };
      // An empty or null name is sent as no names at all, rather than as a single empty name.
      var elNames = !string.IsNullOrEmpty(elementName) ? new string[] { elementName } : null;
      var results = CreateGraphicElementsInternal(elementContainer,
                      graphics, elementNames: elNames); 
      // The single-graphic overloads return the first created element. They return null when
      // nothing was created.
      if (results == null) return null;
      return results.FirstOrDefault();
    }

    /// <summary>
    /// Create a graphic element with custom properties.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="graphic"><see cref="ArcGIS.Core.CIM.CIMGraphic">CIMGraphic</see> used to create a graphic element.</param>
    /// <param name="customProperties">Custom properties to stamp the graphic element with. Note: custom properties pairs are defined as <see cref="ArcGIS.Core.CIM.CIMStringMap">CIMStringMap</see> parts - where <see cref="ArcGIS.Core.CIM.CIMStringMap.Key">CIMStringMap.Key</see> and <see cref="ArcGIS.Core.CIM.CIMStringMap.Value">CIMStringMap.Value</see> are strings.</param>
    /// <param name="elementName">Optional name for the resulting graphic element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from graphics, custom properties and name specified above.</returns>
    public GraphicElement CreateGraphicElement(ILayoutElementContainer elementContainer, CIMGraphic graphic, IEnumerable<CIMStringMap> customProperties, string elementName)
    {
      var graphics = new CIMGraphic[] { graphic };
      var elNames = !string.IsNullOrEmpty(elementName) ? new string[] { elementName } : null;
      // Custom properties are wrapped as a single row so that they line up with the one graphic
      // being created.
      var custProps = customProperties != null ? new CIMStringMap[][] { customProperties.ToArray() } : null;
      var results = CreateGraphicElementsInternal(elementContainer as IElementCollectionInternal,
                      graphics, elNames, custProps);
      if (results == null) return null;
      return results.FirstOrDefault();
    }

    /// <summary>
    /// Create a graphic element with custom properties.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="graphic"><see cref="ArcGIS.Core.CIM.CIMGraphic">CIMGraphic</see> used to create a graphic element.</param>
    /// <param name="customProperties">Custom properties to stamp the graphic element with. Note: custom properties pairs are defined as <see cref="ArcGIS.Core.CIM.CIMStringMap">CIMStringMap</see> parts - where <see cref="ArcGIS.Core.CIM.CIMStringMap.Key">CIMStringMap.Key</see> and <see cref="ArcGIS.Core.CIM.CIMStringMap.Value">CIMStringMap.Value</see> are strings.</param>
    /// <param name="elementName">Optional name for the resulting graphic element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from graphics, custom properties and name specified above.</returns>
    public GraphicElement CreateGraphicElement(GraphicElementContainer elementContainer, CIMGraphic graphic, IEnumerable<CIMStringMap> customProperties, string elementName)
    {
      var graphics = new CIMGraphic[] { graphic };
      var elNames = !string.IsNullOrEmpty(elementName) ? new string[] { elementName } : null;
      var custProps = customProperties != null ? new CIMStringMap[][] { customProperties.ToArray() } : null;
      var results = CreateGraphicElementsInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal,
                      graphics, elNames, custProps);
      if (results == null) return null;
      return results.FirstOrDefault();
    }
    #endregion

    #region Create a collection of Graphic Elements - public api entry points

    /// <summary>
    /// Create a collection of graphic elements from a collection of CIMGraphics.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="graphics">Collection of <see cref="ArcGIS.Core.CIM.CIMGraphic">CIMGraphics</see> used to create the graphic elements.</param>
    /// <param name="elementNames">Optional collection of element names for the resulting graphics.</param>
    /// <returns>The collection of <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from graphics and name specified above.</returns>
    public IList<GraphicElement> CreateGraphicElements(ILayoutElementContainer elementContainer, IEnumerable<CIMGraphic> graphics, IEnumerable<string> elementNames = null)
    {
      return CreateGraphicElementsInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, graphics, elementNames, null, false);
    }   
    /// <summary>
    /// Create a collection of graphic elements from a collection of CIMGraphics.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="graphics">Collection of <see cref="ArcGIS.Core.CIM.CIMGraphic">CIMGraphics</see> used to create the graphic elements.</param>
    /// <param name="elementNames">Optional collection of element names for the resulting graphics.</param>
    /// <returns>The collection of <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from graphics and name specified above.</returns>
   public IList<GraphicElement> CreateGraphicElements(GraphicElementContainer elementContainer, IEnumerable<CIMGraphic> graphics, IEnumerable<string> elementNames = null)
    {
      return CreateGraphicElementsInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, graphics, elementNames, null, false);
    }

    /// <summary>
    /// Create a collection of graphic elements with custom properities from a collection of CIMGraphics with graphics and element names.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="graphics">Collection of <see cref="ArcGIS.Core.CIM.CIMGraphic">CIMGraphics</see> used to create the graphic elements.</param>
    /// <param name="customProperties">A colleciton of custom properties to stamp the graphic elements with. Note: custom properties pairs are defined as <see cref="ArcGIS.Core.CIM.CIMStringMap">CIMStringMap</see> parts - where <see cref="ArcGIS.Core.CIM.CIMStringMap.Key">CIMStringMap.Key</see> and <see cref="ArcGIS.Core.CIM.CIMStringMap.Value">CIMStringMap.Value</see> are strings.</param>
    /// <param name="elementNames">Optional collection of element names for the resulting graphics.</param>
    /// <returns>The collection of <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from graphics and name specified above.</returns>
    public IList<GraphicElement> CreateGraphicElements(ILayoutElementContainer elementContainer, IEnumerable<CIMGraphic> graphics, IEnumerable<IEnumerable<CIMStringMap>> customProperties, IEnumerable<string> elementNames = null)
    {
      return CreateGraphicElementsInternal(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, graphics, elementNames, customProperties, false);
    }

    /// <summary>
    /// Create a collection of graphic elements with custom properities from a collection of CIMGraphics with graphics and element names.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.GraphicElementContainer">Graphics layer element container</see>.</param>
    /// <param name="graphics">Collection of <see cref="ArcGIS.Core.CIM.CIMGraphic">CIMGraphics</see> used to create the graphic elements.</param>
    /// <param name="customProperties">A colleciton of custom properties to stamp the graphic elements with. Note: custom properties pairs are defined as <see cref="ArcGIS.Core.CIM.CIMStringMap">CIMStringMap</see> parts - where <see cref="ArcGIS.Core.CIM.CIMStringMap.Key">CIMStringMap.Key</see> and <see cref="ArcGIS.Core.CIM.CIMStringMap.Value">CIMStringMap.Value</see> are strings.</param>
    /// <param name="elementNames">Optional collection of element names for the resulting graphics.</param>
    /// <returns>The collection of <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from graphics and name specified above.</returns>
    public IList<GraphicElement> CreateGraphicElements(GraphicElementContainer elementContainer, IEnumerable<CIMGraphic> graphics, IEnumerable<IEnumerable<CIMStringMap>> customProperties, IEnumerable<string> elementNames = null)
    {
      return CreateGraphicElementsInternal(elementContainer?.GetContainerForAddingGraphics() as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, graphics, elementNames, customProperties, false);
    }
    #endregion

    #region Create a collection of Graphic Elements - internal entry point

    internal List<GraphicElement> CreateGraphicElementsInternal(ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal elementCollection, IEnumerable<CIMGraphic> graphics, IEnumerable<string> elementNames, IEnumerable<IEnumerable<CIMStringMap>> customProperties = null, bool select = true)
    {
      LayoutUtil.EnsureWorkerThread();

      //validate parameters
      if (graphics == null)
        throw new ArgumentNullException("graphic(s) cannot be null");

      // An empty sequence returns an empty list before any validation or service call. As a
      // result, element names or custom properties of the wrong length are not checked in that
      // case.
      if (graphics.Count() == 0)
        return new List<GraphicElement>();

      int ndx = 0;
      // The index prefix on each graphic identifies which graphic in the input failed
      // VerifyGraphic.
      foreach (CIMGraphic g in graphics)
        ElementUtil.VerifyGraphic(g, $@"{ndx++} ");

      //validate graphics and elementNames are pairwise
      if (elementNames != null)
      {
        // Element names and custom properties are matched to graphics by position, so each
        // sequence must have the same count as the graphics.
        if (elementNames.Count() != graphics.Count())
          throw new ArgumentException("Number of elementNames does not match the number of graphics");
      }

      //validate graphics and custom properties pairwise and convert to a list of arrays
      List<CIMStringMap[]> custPropsList = null;

      if (customProperties != null)
      {
        if (customProperties.Count() != graphics.Count())
          throw new ArgumentException("Number of customProperties does not match the number of graphics");

        custPropsList = new List<CIMStringMap[]>();
        // Each graphic's properties are materialised to an array, giving the service one
        // CIMStringMap[] per graphic in input order.
        foreach (var @group in customProperties)
        {         
          custPropsList.Add(@group.ToArray());
        }
      }

      var graphicElements =  ElementFactory.CreateGraphicElements(elementCollection, graphics.ToArray(),
                                     elementNames != null ? elementNames.ToArray() : null, custPropsList?.ToArray(),
                                      null, select, Progressor.None, true);

      // A null result from the service becomes an empty list, so callers never receive null from
      // this method.
      return graphicElements ?? new List<GraphicElement>();
    }


    #endregion
    #region MapFrame

    /// <summary>
    /// Create a MapFrame element using an envelope covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="envelope"><see cref="ArcGIS.Core.Geometry.Envelope">Envelope</see> geometry used to create an rectangular map frame.</param>
    /// <param name="map"><see cref="ArcGIS.Desktop.Mapping.Map">Map</see> to be set in the map frame.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.MapFrame">MapFrame</see> created from the envelope specified above.</returns>
    public MapFrame CreateMapFrame(ILayoutElementContainer elementContainer, Envelope envelope, Mapping.Map map = null)
    {
      var polygon = PolygonBuilder.CreatePolygon(envelope);
      return CreateMapFrame(elementContainer, polygon, map);
    }
    /// <summary>
    /// Create a MapFrame element using an polygon covering the desired geography.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="polygon"><see cref="ArcGIS.Core.Geometry.Polygon">Polygon</see> geometry used to create the shaped map frame.</param>
    /// <param name="map"><see cref="ArcGIS.Desktop.Mapping.Map">Map</see> to be used for the new map frame.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.MapFrame">MapFrame</see> created from the envelope specified above.</returns>
    public MapFrame CreateMapFrame(ILayoutElementContainer elementContainer, Polygon polygon, Mapping.Map map = null)
    {
      LayoutUtil.EnsureWorkerThread();

      // Map frames, surrounds, tables, charts and attachment frames are only created on layouts.
      // For any other container, these methods return null without throwing.
      if (!IsValidLayoutContainer(elementContainer))
        return null;

      return ElementFactory.CreateElement(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal,
        ServiceContracts.LayoutElementType.PolygonMapFrame, null, polygon.ToXML(), map, Progressor.None) as MapFrame;
    }
    #endregion
    #region NorthArrow

    /// <summary>
    /// Create a North Arrow element from a north arrow style item.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="coord2D"><see cref="ArcGIS.Core.Geometry.Coordinate2D">Coordinates</see> used to position the north arrow in a &lt;layout&gt; frame coordinate space.</param>
    /// <param name="mapFrame">Map frame to associate this element with.</param>
    /// <param name="styleItem"><see cref="ArcGIS.Desktop.Mapping.NorthArrowStyleItem">NorthArrowStyleItem</see> containing the arrow CIM style to use for this element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.NorthArrow">NorthArrow</see> created from the style item, coordinates and map frame specified above.</returns>
    public NorthArrow CreateNorthArrow(ILayoutElementContainer elementContainer, Coordinate2D coord2D, MapFrame mapFrame, Mapping.NorthArrowStyleItem styleItem = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidLayoutContainer(elementContainer))
        return null;

      string originalNorthArrowStyleXML = LayoutsModule.InsertDefaults.DefaultNorthArrowStyleXml;
      if (styleItem != null)
      {
        string xml = XmlUtil.SerializeCartoXObject(styleItem.NorthArrow);
        LayoutsModule.InsertDefaults.DefaultNorthArrowStyleXml = xml;
      }
      var mapPt = MapPointBuilder.CreateMapPoint(coord2D.X, coord2D.Y);

      // The north arrow type is computed from DefaultNorthArrowStyleXml after it may have been
      // overwritten. This means the type follows the caller's style item when one is given, and
      // the existing default otherwise. Moving this read above the override would give a type that
      // does not match the style.
      var result = ElementFactory.CreateElement(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, NewNorthArrowTool.GetNorthArrowType(LayoutsModule.InsertDefaults.DefaultNorthArrowStyleXml), null, mapPt.ToXML(),
        mapFrame?.Name, Progressor.None) as NorthArrow;
      if (styleItem != null)
        LayoutsModule.InsertDefaults.DefaultNorthArrowStyleXml = originalNorthArrowStyleXML;
      return result;
    }
    #endregion
    #region Legend

    /// <summary>
    /// Create a Legend element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="envelope"><see cref="ArcGIS.Core.Geometry.Envelope">Envelope</see> used to define the legend's position and extent within the layout.</param>
    /// <param name="mapFrame">Map frame to associate this element with.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.Legend">Legend</see> created from the envelope and map frame specified above.</returns>
    public Legend CreateLegend(ILayoutElementContainer elementContainer, Envelope envelope, MapFrame mapFrame)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidLayoutContainer(elementContainer))
        return null;

      var polygon = PolygonBuilder.CreatePolygon(envelope);

      return ElementFactory.CreateElement(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal,
        ServiceContracts.LayoutElementType.Legend, null, polygon.ToXML(), mapFrame?.Name, Progressor.None) as Legend;
    }
    #endregion
    #region ScaleBar

    /// <summary>
    /// Create a Scale Bar element from a scale bar style item.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="coord2D"><see cref="ArcGIS.Core.Geometry.Coordinate2D">Coordinates</see> used to position the scale bar in a &lt;layout&gt; frame coordinate space.</param>
    /// <param name="mapFrame">Map frame to associate this element with.</param>
    /// <param name="styleItem"><see cref="ArcGIS.Desktop.Mapping.ScaleBarStyleItem">Scale Bar style item</see> containing the scale bar CIM style to use for this element.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.ScaleBar">ScaleBar</see> created from the style item and coordinates specified above.</returns>
    public ScaleBar CreateScaleBar(ILayoutElementContainer elementContainer, Coordinate2D coord2D, MapFrame mapFrame, Mapping.ScaleBarStyleItem styleItem = null)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidLayoutContainer(elementContainer))
        return null;

      string originalScaleBarStyleXML = LayoutsModule.InsertDefaults.DefaultScaleBarStyleXml;
      if (styleItem != null)
      {
        string xml = XmlUtil.SerializeCartoXObject(styleItem.ScaleBar);
        LayoutsModule.InsertDefaults.DefaultScaleBarStyleXml = xml;
      }
      var mapPt = MapPointBuilder.CreateMapPoint(coord2D.X, coord2D.Y);

      var result = ElementFactory.CreateElement(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, ServiceContracts.LayoutElementType.SingleDivisionScaleBar, null, mapPt.ToXML(),
        mapFrame?.Name, Progressor.None) as ScaleBar;
      if (styleItem != null)
        LayoutsModule.InsertDefaults.DefaultScaleBarStyleXml = originalScaleBarStyleXML;
      return result;
    }
    #endregion
    #region TableFrame
    /// <summary>
    /// Create a Table Frame element - a rectangular element that contains tabluar data from a database.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="envelope"><see cref="ArcGIS.Core.Geometry.Envelope">Envelope</see> used to create a table frame.</param>
    /// <param name="mapFrame">Map frame to associate with this element.</param>
    /// <param name="mapMember">Standalone table to store in the element.</param>
    /// <param name="fieldNames">Field names for data in the table.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.TableFrame">TableFrame</see> created from the envelope and standalone table, and associated map frame specified above.</returns>
    public TableFrame CreateTableFrame(ILayoutElementContainer elementContainer, Envelope envelope, MapFrame mapFrame, Mapping.MapMember mapMember, string[] fieldNames)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidLayoutContainer(elementContainer))
        return null;

      var polygon = PolygonBuilder.CreatePolygon(envelope);

      return ElementFactory.CreateElement(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal,
        ServiceContracts.LayoutElementType.Table, null, polygon.ToXML(),
        new ElementFactory.TableFrameInfo(mapFrame?.Name, mapMember?.URI, fieldNames), Progressor.None) as TableFrame;
    }
    #endregion
    #region ChartFrame
    /// <summary>
    /// Create a Chart Frame element - a rectangular element that contains a chart from data in a standalone tablev.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="envelope"><see cref="ArcGIS.Core.Geometry.Envelope">Envelope</see> used to create a table frame.</param>
    /// <param name="mapFrame">Map frame to associate with this element.</param>
    /// <param name="mapMember">The <see cref="ArcGIS.Desktop.Mapping.StandaloneTable">StandaloneTable</see> to drive the chart.</param>
    /// <param name="chartName">Name of the chart to display.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.ChartFrame">ChartFrame</see> created from the envelope and standalone table, and associated map frame specified above.</returns>
    public ChartFrame CreateChartFrame(ILayoutElementContainer elementContainer, Envelope envelope, MapFrame mapFrame, Mapping.MapMember mapMember, string chartName)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidLayoutContainer(elementContainer))
        return null;

      var polygon = PolygonBuilder.CreatePolygon(envelope);

      // Null map frame and map member are passed on as null names or URIs, rather than being
      // dereferenced here.
      var chartFrameInfo = new ElementFactory.ChartFrameInfo(mapFrame?.Name, mapMember?.URI, chartName);

      return ElementFactory.CreateElement(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal,
        ServiceContracts.LayoutElementType.Chart, null, polygon.ToXML(), chartFrameInfo, Progressor.None) as ChartFrame;
    }
    #endregion
    #region GroupElement

    /// <summary>
    /// Create a group element from a collection of element names.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="elementNames">An array of element names to group.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GroupElement">GroupElement</see> created from the element names specified above.</returns>
    public GroupElement CreateGroupElement(ILayoutElementContainer elementContainer, string[] elementNames)
    {
      var elements = new List<Element>();

      // If a name cannot be found on the layout, it is skipped silently. When the container is
      // neither a layout nor a group on a layout, the list stays empty and an empty group is
      // created.
      var layout = elementContainer is Layout ? elementContainer as Layout : (elementContainer as GroupElement)?._container as Layout;
      if (layout != null)
      {        
        foreach (var elementName in elementNames)
        {
          Element element = layout.FindElement(elementName);
          if (element != null)
            elements.Add(element);
        }
      }
      return CreateGroupElement(elementContainer, elements);
    }

    /// <summary>
    /// Create a group element (without members).
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <returns>The empty <see cref="ArcGIS.Desktop.Layouts.GroupElement">GroupElement</see>.</returns>
    public GroupElement CreateGroupElement(ILayoutElementContainer elementContainer)
    {
      return CreateGroupElement(elementContainer, (IList<Element>)null);
    }

    /// <summary>
    /// Create a group element from an element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="element">An element to group.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GroupElement">GroupElement</see> created from the element specified above.</returns>
    public GroupElement CreateGroupElement(ILayoutElementContainer elementContainer, Element element)
    {      
      return CreateGroupElement(elementContainer, new Element[] { element });
    }
  
    /// <summary>
    /// Create a group element from a collection of elements.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="elements">A collection of <see cref="ArcGIS.Desktop.Layouts.Element">Elements</see> to group.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GroupElement">GroupElement</see> created from the elements specified above.</returns>
    public GroupElement CreateGroupElement(ILayoutElementContainer elementContainer, IList<Element> elements = null)
    {
      LayoutUtil.EnsureWorkerThread();

      var groupElement = ElementFactory.CreateElement(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal, ServiceContracts.LayoutElementType.GroupElement, null, null, Progressor.None) as GroupElement;
      // Members are added only after the group exists, and they are appended at index -1. A failed
      // creation returns null without touching the elements.
      if (groupElement != null && elements != null)
        groupElement.AddElement(groupElement.Container, elements.ToArray(), -1, false);

      return groupElement;
    }
    #endregion
    #region AttachmentFrame

    /// <summary>
    /// Create an attachment frame element.
    /// </summary>
    /// <param name="elementContainer"><see cref="ArcGIS.Desktop.Layouts.ILayoutElementContainer">Layout or group element container</see>.</param>
    /// <param name="envelope"><see cref="ArcGIS.Core.Geometry.Envelope">Envelope</see> used to create a closed rectangle attachment frame element.</param>
    /// <param name="url">Name of attachment to display in the element frame.</param>
    /// <returns>The <see cref="ArcGIS.Desktop.Layouts.GraphicElement">GraphicElement</see> created from the envelope and url specified above.</returns>
    public GraphicElement CreateAttachmentFrameElement(ILayoutElementContainer elementContainer, Envelope envelope, string url)
    {
      LayoutUtil.EnsureWorkerThread();

      if (!IsValidLayoutContainer(elementContainer))
        return null;

      var polygon = PolygonBuilder.CreatePolygon(envelope);

      return ElementFactory.CreateElement(elementContainer as ArcGIS.Desktop.Internal.Mapping.IElementCollectionInternal,
                      ServiceContracts.LayoutElementType.Attachment, null, polygon.ToXML(), url, Progressor.None) as GraphicElement;
    }
    #endregion
    #endregion
  
    #endregion
  }

}
