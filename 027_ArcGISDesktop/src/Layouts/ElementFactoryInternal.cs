/*
 * Builds layout elements in two ways. Create wraps an existing CIM definition in the matching
 * Element subclass. The CreateElement, CreateGraphicElement(s) and CreateGroupElement methods
 * instead ask LayoutsModule.ElementService for a new CIM payload, adjust it and insert it through
 * an undoable operation on the target container. Each creator resolves its target the same way: a
 * group parent gives way to the group's container, and a map gives way to its target graphics
 * layer. For typed elements, OnCreated routes the fresh CIM to a per-type handler that fills in
 * map frame links, layers, fields or unit labels from the caller's customProperty before the
 * insert. Other helpers derive default positions and map frame envelopes from the page, the view
 * or the container extent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Presentations;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using ServiceContracts;
using ReportElementFactory = ArcGIS.Desktop.Reports.ReportElementFactory;

namespace ArcGIS.Desktop.Layouts
{
  internal static partial class ElementFactoryInternal
  {
    /// <summary>
    /// Maps a CIM definition to the Element subclass that wraps it, then initializes the wrapper
    /// from that definition. Presentation hosts are handed off before any type test. Most
    /// layout-only types receive host as Layout, so a non-layout host gives them a null layout.
    /// Types not matched here fall through to the report factory, and a null from it raises
    /// ArgumentException.
    /// </summary>
    internal static Element Create(CIMElement cimElement, IElementContainer parent, IElementContainer host)
    {
      // Presentation containers have their own factory, so none of the type tests below run for
      // them.
      if (PresentationFactoryInternal.IsPresentationContainer(host))
      return PresentationFactoryInternal.Create(cimElement, parent, host);

      Element element;

      // Order matters in this chain. The group test compares the exact type, so subclasses of
      // CIMGroupElement skip it and are tested further down. CIMDualScaleBar is tested before
      // CIMScaleBar, so a dual scale bar gets the dual flag even if it would also match the plain
      // scale bar test.
      if (cimElement is CIMMapFrame)
        element = new MapFrame(parent, host as Layout);
      else if (cimElement.GetType() == typeof(CIMGroupElement))
        element = new GroupElement(parent, host);
      else if (cimElement is CIMMarkerNorthArrow)
        element = new NorthArrow(parent, host as Layout);
      else if (cimElement is CIMDualScaleBar)
        element = new ScaleBar(parent, host as Layout, true);
      else if (cimElement is CIMScaleBar)
        element = new ScaleBar(parent, host as Layout);
      else if (cimElement is CIMLegend)
        element = new Legend(parent, host as Layout);
      else if (cimElement is CIMTableFrame)
        element = new TableFrame(parent, host as Layout);
      else if (cimElement is CIMChartFrame)
        element = new ChartFrame(parent, host as Layout);
      else if (cimElement is CIMAttachmentFrame)
        element = new AttachmentFrame(parent, host as Layout);
      else if (cimElement is CIMAviationNorthArrow)
      {
        element = new AviationNorthArrow(parent, host as Layout);
      }
      else if (cimElement is CIMTopoNorthArrow)
      {
        element = new TopoNorthArrow(parent, host as Layout);
      }
      else if (cimElement is CIMMeterReferenceGuide)
        element = new MeterReferenceGuide(parent, host as Layout, cimElement as CIMMeterReferenceGuide);
      else if (cimElement is CIMTMElevationGuideBarElement)
        element = new ElevationGuideBar(parent, host as Layout);
      else if (cimElement is CIMProfileFrame)
        element = new ProfileFrame(parent, host as Layout);
      else if (cimElement is CIMSlopeGuide)
        element = new SlopeGuide(parent, host as Layout);
      else if (cimElement is CIMMapProductFeatureGuide)
        element = new ProductFeatureGuide(parent, host as Layout);
      else if (cimElement is CIMMapProductGridStreetIndex)
        element = new ProductGridStreetIndex(parent, host as Layout);
      else if (cimElement is CIMGlossaryTable)
        element = new GlossaryTable(parent, host as Layout);
      else if (cimElement is CIMCruisingAltitudeDiagram)
        element = new CruisingAltitudeDiagram(parent, host as Layout, cimElement as CIMCruisingAltitudeDiagram);
      else if (cimElement is CIMAviationVerticalScaleBar)
        element = new AviationVerticalScaleBar(parent, host as Layout, cimElement as CIMAviationVerticalScaleBar);
      else if (cimElement is CIMGraphicElement)
      {
        // Graphic elements are told apart by the graphic they hold: text graphics first, then
        // pictures, and anything else becomes a plain GraphicElement.
        var cimGraphic = (cimElement as CIMGraphicElement).Graphic;
        if (cimGraphic is CIMTextGraphicBase)
          element = new TextElement(parent, host);
        else if (cimGraphic is CIMPictureGraphic)
          element = new PictureElement(parent, host);
        else
          element = new GraphicElement(parent, host);
      }
      else
      {
        // NOTE: This part comes from the Reports tooling.
        element = ReportElementFactory.Create(cimElement, parent, host as Layout);
      }

      if (element == null)
        throw new ArgumentException("Unknown CIM element type.");

      // Init runs only after the wrapper has been constructed with its parent and host, so it can
      // read the CIM with its container already set.
      element.Init(cimElement);
      return element;
    }

    /// <summary>
    /// Returns, as serialized carto XML, a point near the page's upper-left corner, with Y counted
    /// up from the bottom of the page. It returns null when the container is not a Layout or the
    /// layout has no page.
    /// </summary>
    internal static string CalcUpperLeftPointXml(IElementContainer container)
    {
      Layout layout = container as Layout;
      if (layout != null)
      {
        if (layout.Page != null)
        {
          PointN point = new PointN();
          if (layout.Page?.Margin != null)
          {
            // When a margin exists, Y is taken from the page height less Margin.Top.
            point.X = layout.Page.Margin.Left;
            point.Y = layout.Page.Height - layout.Page.Margin.Top;
          }
          else
          {
            // With no margin defined, 2.5% of the page width is used on both axes. For example, an
            // 8.5 x 11 page gives a margin of 0.2125 and the point (0.2125, 10.7875).
            double margin = layout.Page.Width *0.025;
            point.X = margin;
            point.Y = layout.Page.Height - margin;
          }
          return XmlUtil.SerializeCartoXObject(point);
        }
      }
      return null;
    }

    /// <summary>
    /// Works out where a new element goes by default in a container. While a report hook is
    /// registered, the Reports side decides; otherwise the centre of the container extent is used.
    /// </summary>
    internal static Point CalcNewElementPoint(IElementContainer container)
    {
      // check to see if LayoutsReportHook is enabled, if so, we need to delegate this to the Reports project
      if (null != LayoutsModule.ReportHook)
      {
        return ReportElementFactory.CalcNewElementPoint(container as Layout);
      }

      return CalcNewElementPointImpl(container);
    }

    /// <summary>
    /// Centres a new element in the visible part of a layout view. For example, an extent from
    /// (0,0) to (10,8) gives (5,4). If the extent is not an EnvelopeN, the page centre is used
    /// instead.
    /// </summary>
    internal static Point CalcNewElementPoint(LayoutViewInternal layoutView)
    {
      PointN point = new PointN();
      EnvelopeN extent = layoutView.Extent as EnvelopeN;
      if (extent != null)
      {
        point.X = (extent.XMin + extent.XMax) / 2;
        point.Y = (extent.YMin + extent.YMax) / 2;
      }
      else
      {
        point.X = layoutView.Layout.Page.Width / 2;
        point.Y = layoutView.Layout.Page.Height / 2;
      }
      return point;
    }

    /// <summary>
    /// Returns the centre of the container's extent. For a graphics layer, the extent of its map is
    /// used and the point carries the map's spatial reference.
    /// </summary>
    internal static Point CalcNewElementPointImpl(IElementContainer container)
    {
      SpatialReference spatialReference = null;
      var gl = container as GraphicsLayer;
      if (gl != null)
      {
        container = gl.Map;
        spatialReference = ((MapMember)gl).Map.SpatialReference.ToCIMSpatialReference();
      }
      PointN point = new PointN();
      try
      {
        // The cast to IElementContainerInternal and the Extent read can fail. Any exception is
        // caught below and yields (0,0), and the spatial reference is then left unset.
        point.X = ((container as IElementContainerInternal).Extent.XMin + (container as IElementContainerInternal).Extent.XMax) / 2;
        point.Y = ((container as IElementContainerInternal).Extent.YMin + (container as IElementContainerInternal).Extent.YMax) / 2;
        point.SpatialReference = spatialReference;
      }
      catch (Exception)
      {
        point.X = point.Y = 0;
      }
      return point;
    }

    /// <summary>
    /// Builds an auto text element through the element service. The service is given the active map
    /// extent and scale and the active element view's ID.
    /// </summary>
    private static string CreateAutoTextElement(string geometryXml, object customProperty, IElementContainer container, string elementName)
    {
      (bool includesMapFrames, bool includesMapSeries) = customProperty as Tuple<bool, bool>;

      // customProperty (deconstructed above) must be a Tuple<bool, bool> of include-map-frames and
      // include-map-series flags. Otherwise the deconstruction throws, and the general catch in
      // CreateElement turns that into a null result.
      string extent = XmlUtil.SerializeCartoXObject(LayoutsModule.GetActiveMapExtent());

      return LayoutsModule.ElementService.CreateAutoTextElement(Project.Current.GetID(), (container as IElementContainerInternal)?.URI, LayoutsModule.ActiveElementView.ViewerID,
        elementName, geometryXml, includesMapFrames, includesMapSeries, LayoutsModule.GetActiveMapScale(), extent);
    }

    /// <summary>
    /// Creates a new element of the given service type and inserts it through the container's
    /// operation manager, so the insert can be undone. It returns the inserted wrapper, or null
    /// when the parent is null, no target container resolves, the service returns nothing or any
    /// exception other than InvalidOperationException occurs.
    /// </summary>
    internal static Element CreateElement(IElementContainer parent, ServiceContracts.LayoutElementType elementType, string elementName = null, string geometryXml = null, object customProperty = null,
      Progressor progressor = null)
    {
      LayoutUtil.EnsureCIMThread();

      // This runs before the null check on parent, so it is reached even when the method goes on
      // to return null.
      ElementUtil.EnsureActiveMapScale(parent);

      if (parent == null)
        return null;

      if (progressor == null)
        progressor = Progressor.None;

      // A missing name falls back to the readable name of the element type.
      if (string.IsNullOrEmpty(elementName))
        elementName = Element.GetHumanReadableTypeString(elementType);

      try
      {
        GroupElement group = parent as GroupElement;
        // A group parent is not itself the insert target: the element goes into the group's
        // container, and group?.Name below places it inside the group.
        IElementContainer elementContainer = group?.Container ?? parent;
        Map map = elementContainer as Map;
        // Maps cannot hold elements directly, so inserts into a map go to its target graphics
        // layer; a map without one ends the call with null.
        if (map != null)
          elementContainer = map.TargetGraphicsLayer;
        if (elementContainer == null)
          return null;

        if (string.IsNullOrEmpty(geometryXml))
          geometryXml = GetDefaultGeometry(elementContainer, elementType);

        string payload = "";
        // Auto text needs extra map context, so it uses its own service call; every other type
        // goes through the generic CreateElement call.
        if (elementType == ServiceContracts.LayoutElementType.AutoText)
          payload = CreateAutoTextElement(geometryXml, customProperty, elementContainer, elementName);
        else
          payload = LayoutsModule.ElementService.CreateElement(Project.Current.GetID(), (elementContainer as IElementContainerInternal)?.URI, elementType, elementName, geometryXml,
            LayoutsModule.GetActiveMapScale());

        if (!string.IsNullOrEmpty(payload))
        {
          CIMElement element = XmlUtil.DeserializeXMLEx<CIMElement>(payload);
          if (element != null)
          {
            // The per-type handler edits the CIM before the insert operation is built, so its
            // changes are part of the one undoable insert.
            OnCreated(elementContainer, element, elementType, customProperty);
            // While a report hook is registered, the insert goes through the report operation.
            // That operation is not given the operation name, the index or the select flag.
            var operation = LayoutsModule.ReportHook == null
              ? new InsertElementsOperation(elementContainer, new CIMElement[] { element }, group?.Name, null, -1, true)
              : new ReportInsertElementOperation(elementContainer as Layout, new CIMElement[] { element }, group?.Name);
            (elementContainer as IElementContainerInternal).OperationManager.Do(operation);
            // The new wrapper is looked up by the CIM name after the operation runs, so the result
            // depends on the container holding an element with that name.
            return elementContainer.FindElement(element.Name) as Element;
          }
        }
      }
      catch (InvalidOperationException)
      {
        // InvalidOperationException is the only exception passed on to the caller; all other
        // exceptions are swallowed and give a null result.
        throw;
      }
      catch (Exception)
      { }

      return null;
    }

    /// <summary>
    /// Inserts a ready-made CIM element without asking the element service, resolving the target
    /// container as the other creators do. select reaches InsertElementsOperation only.
    /// </summary>
    internal static Element CreateElement(IElementContainer parent, CIMElement cimElement, bool select = true, Progressor progressor = null)
    {
      LayoutUtil.EnsureCIMThread();

      if (parent == null || cimElement == null)
        return null;

      if (progressor == null)
        progressor = Progressor.None;

      try
      {
        GroupElement group = parent as GroupElement;
        IElementContainer elementContainer = group?.Container ?? parent;
        Map map = elementContainer as Map;
        if (map != null)
          elementContainer = map.TargetGraphicsLayer;
        if (elementContainer == null)
          return null;

        var operation = LayoutsModule.ReportHook == null
          ? new InsertElementsOperation(elementContainer, new CIMElement[] { cimElement }, group?.Name, string.Empty, -1, select)
          : new ReportInsertElementOperation(elementContainer as Layout, new CIMElement[] { cimElement }, group?.Name);

        (elementContainer as IElementContainerInternal).OperationManager.Do(operation);
        return elementContainer.FindElement(cimElement.Name) as Element;
      }
      catch (InvalidOperationException)
      {
        throw;
      }
      catch (Exception)
      { }

      return null;
    }

    /// <summary>
    /// Creates one graphic element from a CIM graphic. The service supplies the element around the
    /// graphic, and the result is inserted into the resolved container as one undoable step.
    /// </summary>
    internal static GraphicElement CreateGraphicElement(IElementContainer parent, CIMGraphic cimGraphic, string elementName = null, string operationName = null, Progressor progressor = null)
    {
      LayoutUtil.EnsureCIMThread();

      ElementUtil.EnsureActiveMapScale(parent);

      if (parent == null)
        return null;

      if (progressor == null)
        progressor = Progressor.None;

      try
      {
        GroupElement group = parent as GroupElement;
        IElementContainer elementContainer = group?.Container ?? parent;
        Map map = elementContainer as Map;
        if (map != null)
          elementContainer = map.TargetGraphicsLayer;
        if (elementContainer == null)
          return null;

        // The graphic is sent to the service as XML so it can build a matching element definition
        // with a name and default properties.
        var serializedGraphic = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(cimGraphic, CIMPayloadFormat.XML);

        var payload = LayoutsModule.ElementService.CreateGraphicElement(Project.Current.GetID(), (elementContainer as IElementContainerInternal)?.URI,
          elementName, serializedGraphic, LayoutsModule.GetActiveMapScale());

        if (payload != null)
        {
          var cimElement = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMElement>(payload);
          // The caller's CIMGraphic object is put back into the returned element, in place of the
          // one rebuilt from the payload.
          if (cimElement is CIMGraphicElement)
            (cimElement as CIMGraphicElement).Graphic = cimGraphic;
          if (cimElement != null)
          {
            var operation = LayoutsModule.ReportHook == null
              ? new InsertElementsOperation(elementContainer, new CIMElement[] { cimElement }, group?.Name, operationName, /*index*/-1)
              : new ReportInsertElementOperation(elementContainer as Layout, new CIMElement[] { cimElement }, group?.Name);
            (elementContainer as IElementContainerInternal).OperationManager.Do(operation);
            return elementContainer.FindElement(cimElement.Name) as GraphicElement;
          }
        }
      }
      catch (InvalidOperationException)
      {
        throw;
      }
      catch (Exception)
      { }

      return null;
    }

    /// <summary>
    /// Inserts several graphics as separate elements in one operation. It returns the wrappers that
    /// can be found afterwards, or null for empty input, a failed check or a swallowed exception.
    /// </summary>
    internal static List<GraphicElement> CreateGraphicElements(IElementContainer parent, CIMGraphic[] cimGraphics, string[] proposedNames = null, 
      CIMStringMap[][] customProperties = null, string operationName = null, bool select = true, Progressor progressor = null, bool skipChecks = false)
    {
      LayoutUtil.EnsureCIMThread();
      if (parent == null)
       return null;
      if (cimGraphics == null || !cimGraphics.Any())
        return null;
      foreach (var cimGraphic in cimGraphics)
      {
        // skipChecks ends the loop on its first pass, so no graphic is checked at all.
        if (skipChecks)
          break;
        // A single graphic without its geometry or symbol rejects the whole batch, and nothing is
        // inserted.
        if (cimGraphic is CIMPointGraphic && (cimGraphic as CIMPointGraphic).Location == null)
          return null;
        if (cimGraphic is CIMLineGraphic && (cimGraphic as CIMLineGraphic).Line == null)
          return null;
        if (cimGraphic is CIMPolygonGraphic && (cimGraphic as CIMPolygonGraphic).Polygon == null)
          return null;
        if (cimGraphic is CIMTextGraphic && (cimGraphic as CIMTextGraphic).Shape == null)
          return null;
        if (cimGraphic.Symbol == null)
          return null;
      }
      // proposedNames and customProperties are matched to graphics by index, so each must have
      // exactly one entry per graphic when given.
      if (proposedNames != null && (proposedNames.Length != cimGraphics.Length))
        return null;
      if (customProperties != null && (customProperties.Length != cimGraphics.Length))
        return null;

      if (progressor == null)
        progressor = Progressor.None;

      try
      {
        GroupElement group = parent as GroupElement;
        IElementContainer elementContainer = group?.Container ?? parent;
        Map map = elementContainer as Map;
        if (map != null)
          elementContainer = map.TargetGraphicsLayer;
        if (elementContainer == null)
          return null;

        var operation = LayoutsModule.ReportHook == null
          ? new InsertElementsOperation(elementContainer, cimGraphics, proposedNames, customProperties, group?.Name, operationName, select)
          : new ReportInsertElementOperation(elementContainer as Layout, cimGraphics, proposedNames, group?.Name, operationName);

        (elementContainer as IElementContainerInternal).OperationManager.Do(operation);
        List<GraphicElement> elements = new List<GraphicElement>();
        // InsertedNames holds the names the operation actually used. Names that no longer resolve
        // to a GraphicElement are left out, so the list can be shorter than cimGraphics.
        foreach (string name in operation.InsertedNames)
        {
          var element = elementContainer.FindElement(name) as GraphicElement;
          if (element != null)
            elements.Add(element);
        }
        return elements;
      }
      catch (InvalidOperationException)
      {
        throw;
      }
      catch (Exception)
      { }

      return null;
    }

    /// <summary>
    /// Builds a group element holding one child element per graphic and inserts the group as a
    /// single operation. Children are created through the service one by one, and the group shell
    /// comes from a separate GroupElement request.
    /// </summary>
    internal static GroupElement CreateGroupElement(IElementContainer parent, CIMGraphic[] cimGraphics, string elementName = null, string operationName = null, Progressor progressor = null)
    {
      LayoutUtil.EnsureCIMThread();

      ElementUtil.EnsureActiveMapScale(parent);

      if (parent == null || cimGraphics == null || !cimGraphics.Any())
        return null;

      if (progressor == null)
        progressor = Progressor.None;

      try
      {
        GroupElement group = parent as GroupElement;
        IElementContainer elementContainer = group?.Container ?? parent;
        Map map = elementContainer as Map;
        if (map != null)
          elementContainer = map.TargetGraphicsLayer;
        if (elementContainer == null)
          return null;

        List<CIMElement> cimElements = new List<CIMElement>();

        foreach (CIMGraphic cimGraphic in cimGraphics)
        {
          var serializedGraphic = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(cimGraphic, CIMPayloadFormat.XML);

          var payload = LayoutsModule.ElementService.CreateGraphicElement(Project.Current.GetID(), (elementContainer as IElementContainerInternal)?.URI, 
            null, serializedGraphic, LayoutsModule.GetActiveMapScale());

          // A graphic for which the service returns no payload, or one that does not deserialize,
          // is skipped, and the group is built from the rest.
          if (payload != null)
          {
            var cimElement = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMGraphicElement>(payload);
            if (cimElement != null)
            {
              cimElement.Graphic = cimGraphic;
              cimElements.Add(cimElement);
            }
          }
        }

        // At least one child must survive, otherwise no empty group is created.
        if (cimElements.Count < 1)
        {
          return null;
        }

        if (string.IsNullOrEmpty(elementName))
          elementName = Element.GetHumanReadableTypeString(ServiceContracts.LayoutElementType.GroupElement);

        // The group shell is requested with null geometry; its contents are set from the children
        // just built.
        string groupPayload = LayoutsModule.ElementService.CreateElement(Project.Current.GetID(), (elementContainer as IElementContainerInternal)?.URI, 
          ServiceContracts.LayoutElementType.GroupElement, elementName, null, LayoutsModule.GetActiveMapScale());

        if (string.IsNullOrEmpty(groupPayload))
          return null;

        CIMGroupElement groupElement = XmlUtil.DeserializeXMLEx<CIMGroupElement>(groupPayload);
        if (groupElement == null)
          return null;
        groupElement.Elements = cimElements.ToArray();

        // Here the insert always uses InsertElementsOperation, with the default index.
        var operation = new InsertElementsOperation(elementContainer, new CIMElement[]{groupElement}, group?.Name, operationName);
        (elementContainer as IElementContainerInternal).OperationManager.Do(operation);
        return elementContainer.FindElement(groupElement.Name) as GroupElement;
      }
      catch (InvalidOperationException)
      {
        throw;
      }
      catch (Exception)
      { }

      return null;
    }

    /// <summary>
    /// Returns serialized default geometry for a new element: a page envelope for the five map
    /// frame types, and a point from CalcNewElementPoint for all others.
    /// </summary>
    private static string GetDefaultGeometry(IElementContainer container, ServiceContracts.LayoutElementType elementType)
    {
      LayoutUtil.EnsureCIMThread();

      
      if (elementType == ServiceContracts.LayoutElementType.RectangleMapFrame ||
        elementType == ServiceContracts.LayoutElementType.PolygonMapFrame ||
        elementType == ServiceContracts.LayoutElementType.LassoMapFrame ||
        elementType == ServiceContracts.LayoutElementType.CircleMapFrame ||
        elementType == ServiceContracts.LayoutElementType.EllipseMapFrame)
      {
       // The container is cast to Layout for the envelope, so map frame defaults depend on the
       // page and display unit of a layout.
       return XmlUtil.SerializeCartoXObject(CalcNewMapFrameGeometry(container as Layout));
      }

      return XmlUtil.SerializeCartoXObject(CalcNewElementPoint(container));
    }

    /// <summary>
    /// Sends a freshly created CIM element to its type-specific handler before insertion. Types not
    /// listed get no post-processing. Most handlers receive the container as Layout, so for any
    /// other container they get null.
    /// </summary>
    private static void OnCreated(IElementContainer container, CIMElement cimElement, 
      ServiceContracts.LayoutElementType elementType, object customProperty)
    {
      LayoutUtil.EnsureCIMThread();
      switch (elementType)
      {
        case ServiceContracts.LayoutElementType.PointText:
        case ServiceContracts.LayoutElementType.SplinedText:
        case ServiceContracts.LayoutElementType.PolygonParagraph:
        case ServiceContracts.LayoutElementType.RectangleParagraph:
        case ServiceContracts.LayoutElementType.CircleParagraph:
        case ServiceContracts.LayoutElementType.EllipseParagraph:
        case ServiceContracts.LayoutElementType.AutoText:
          OnCreateText(container, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.Picture:
        case ServiceContracts.LayoutElementType.DynamicPicture:
          OnCreatePicture(container, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.Attachment:
          OnCreateAttachment(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.MarkerNorthArrow:
          OnCreateMapSurround(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.ScaleLine:
        case ServiceContracts.LayoutElementType.SteppedScaleLine:
        case ServiceContracts.LayoutElementType.SingleDivisionScaleBar:
        case ServiceContracts.LayoutElementType.HollowScaleBar:
        case ServiceContracts.LayoutElementType.AlternatingScaleBar:
        case ServiceContracts.LayoutElementType.DoubleAlternatingScaleBar:
          OnCreateScaleBar(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.DualScaleLine:
        case ServiceContracts.LayoutElementType.DualHollowScaleBar:
        case ServiceContracts.LayoutElementType.DualAlternatingScaleBar:
          OnCreateDualScaleBar(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.Legend:
          OnCreateLegend(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.Chart:
          OnCreateChartFrame(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.Table:
          OnCreateTableFrame(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.TopoNorthArrow:
          OnCreateMapSurround(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.ElevationGuideBar:
          OnCreateElevationGuideBar(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.SlopeGuide:
          OnCreateSlopeGuide(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.ProductFeatureGuide:
          OnCreateProductFeatureGuide(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.ProductGridStreetIndex:
          OnCreateProductGridStreetIndex(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.GlossaryTable:
          OnCreateGlossaryTable(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.MeterReferenceGuide:
          OnCreateMeterReferenceGuide(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.TerrainObstacleProfile:
          OnCreateProfileFrame(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.AviationNorthArrow:
          OnCreateMapSurround(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.PolygonMapFrame:
        case ServiceContracts.LayoutElementType.RectangleMapFrame:
        case ServiceContracts.LayoutElementType.CircleMapFrame:
        case ServiceContracts.LayoutElementType.EllipseMapFrame:
        case ServiceContracts.LayoutElementType.LassoMapFrame:
          OnCreateMapFrame(container as Layout, cimElement, customProperty);
          break;
        case ServiceContracts.LayoutElementType.CruisingAltitudeDiagram:
          OnCreateCruisingAltitudeDiagram(container as Layout, cimElement, customProperty);
          break;

        case ServiceContracts.LayoutElementType.AviationVerticalScaleBar:
          OnCreateAviationVerticalScaleBar(container as Layout, cimElement, customProperty);
          break;

      }
    }

    /// <summary>
    /// Copies the diagram type from a CruisingAltitudeDiagramInfo onto the new diagram. It does
    /// nothing if either the element or customProperty has another type.
    /// </summary>
    private static void OnCreateCruisingAltitudeDiagram(IElementContainer container, CIMElement cimElement, object customProperty)
    {
      LayoutUtil.EnsureCIMThread();

      CIMCruisingAltitudeDiagram cimData = cimElement as CIMCruisingAltitudeDiagram;
      if (cimData == null)
        return;

      CruisingAltitudeDiagramInfo info = customProperty as CruisingAltitudeDiagramInfo;
      if (info == null)
        return;

      cimData.DiagramType = info.DiagramType;

    }

    private static void OnCreateAviationVerticalScaleBar(IElementContainer container, CIMElement cimElement, object customProperty)
    {
      LayoutUtil.EnsureCIMThread();

    }

    /// <summary>
    /// Applies the caller's text properties to a new text element. Text is changed only when
    /// customProperty is an INativePropertySet and the element holds a text graphic.
    /// </summary>
    private static void OnCreateText(IElementContainer container, CIMElement cimElement, object customProperty)
    {
      LayoutUtil.EnsureCIMThread();

      CIMGraphic graphic = (cimElement as CIMGraphicElement)?.Graphic;
      CIMTextGraphicBase textGraphic = graphic as CIMTextGraphicBase;
      if (textGraphic == null)
        return;

      INativePropertySet textProperties = customProperty as INativePropertySet;
      if (textProperties != null)
        LayoutUtil.ParseText(textGraphic, textProperties);
    }

    /// <summary>
    /// Points the new picture at the source passed in customProperty and sets it to fit the
    /// picture. A customProperty that is not a string leaves SourceURL null.
    /// </summary>
    private static void OnCreatePicture(IElementContainer container, CIMElement cimElement, object customProperty)
    {
      LayoutUtil.EnsureCIMThread();

      CIMGraphicElement graphic = cimElement as CIMGraphicElement;
      if (graphic == null)
        return;

      string source = customProperty as string;

      (graphic.Graphic as CIMPictureGraphic).PictureURL = string.Empty;
      (graphic.Graphic as CIMPictureGraphic).SourceURL = source;
      GraphicElement.SetAttribute(graphic.Graphic, "FitToPicture", true);
    }

    private static void OnCreateAttachment(Layout layout, CIMElement cimElement, object customProperty)
    {
      LayoutUtil.EnsureCIMThread();
    }

    private static string ParseCustomChartValue(string picturePath, string property)
    {
      if (string.IsNullOrEmpty(picturePath))
        return null;
      int index = picturePath.IndexOf(property);
      if (index < 0)
        return null;
      int pos = index + property.Length;
      int endIndex = picturePath.IndexOf('\"', pos);
      if (endIndex < pos)
        return null;
      return picturePath.Substring(pos, endIndex - pos);
    }

    /// <summary>
    /// Links a new map surround to the map frame named in a MapSurroundInfo. Every map surround
    /// handler in this class goes through this method, passing either its info object or an empty
    /// string.
    /// </summary>
    internal static void OnCreateMapSurround(Layout layout, CIMElement cimElement, object customProperty)
    {
      LayoutUtil.EnsureCIMThread();

      var cimMapSurround = cimElement as CIMMapSurround;
      if (cimMapSurround == null)
        return;

      MapSurroundInfo info = customProperty as MapSurroundInfo;
      // If customProperty is not a MapSurroundInfo, the map frame is cleared to null. This applies
      // to the empty string passed by the scale bar handlers when their frame is unusable.
      cimMapSurround.MapFrame = info?.MapFrameName;
    }

    internal static void OnCreateScaleBar(Layout layout, CIMElement cimElement, object customProperty)
    {
      LayoutUtil.EnsureCIMThread();

      // info is dereferenced without a null check, so the scale bar types always require a
      // ScaleBarInfo. Reassigning customProperty clears the map frame, because customProperty is
      // passed on below.
      ScaleBarInfo info = customProperty as ScaleBarInfo;
      var mapFrameName = info.MapFrameName;
      MapFrame mapFrame = layout.FindElement(mapFrameName) as MapFrame;
      if (mapFrame == null || mapFrame.Map == null || mapFrame.Map.IsScene)
        customProperty = "";

      OnCreateMapSurround(layout, cimElement, customProperty);
      CIMScaleBar scaleBar = cimElement as CIMScaleBar;
      if (scaleBar == null)
        return;

      // The four English unit names are replaced by their resource strings; any other label is
      // left as it is.
      if (scaleBar.UnitLabel == "Miles")
        scaleBar.UnitLabel = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Miles;
      else if (scaleBar.UnitLabel == "Kilometers")
        scaleBar.UnitLabel = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Kilometers;
      else if (scaleBar.UnitLabel == "Meters")
        scaleBar.UnitLabel = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Meters;
      else if (scaleBar.UnitLabel == "Feet")
        scaleBar.UnitLabel = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Feet;
    }

    /// <summary>
    /// Behaves like OnCreateScaleBar but for a dual scale bar. info is read without a null check
    /// here too, and an unusable frame clears the link the same way.
    /// </summary>
    internal static void OnCreateDualScaleBar(Layout layout, CIMElement cimElement, object customProperty)
    {
      LayoutUtil.EnsureCIMThread();

      ScaleBarInfo info = customProperty as ScaleBarInfo;
        var mapFrameName = info.MapFrameName;
      MapFrame mapFrame = layout.FindElement(mapFrameName) as MapFrame;
      if (mapFrame == null || mapFrame.Map == null || mapFrame.Map.IsScene)
        customProperty = "";

      OnCreateMapSurround(layout, cimElement, customProperty);
      CIMDualScaleBar scaleBar = cimElement as CIMDualScaleBar;
      if (scaleBar == null)
        return;

      // The upper and lower bars are localized independently; a missing bar is skipped.
      if (scaleBar.UpperScaleBar != null)
      {
        if (scaleBar.UpperScaleBar.UnitLabel == "Miles")
          scaleBar.UpperScaleBar.UnitLabel = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Miles;
        else if (scaleBar.UpperScaleBar.UnitLabel == "Kilometers")
          scaleBar.UpperScaleBar.UnitLabel = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Kilometers;
        else if (scaleBar.UpperScaleBar.UnitLabel == "Meters")
          scaleBar.UpperScaleBar.UnitLabel = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Meters;
        else if (scaleBar.UpperScaleBar.UnitLabel == "Feet")
          scaleBar.UpperScaleBar.UnitLabel = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Feet;
      }
      if (scaleBar.LowerScaleBar != null)
      {
        if (scaleBar.LowerScaleBar.UnitLabel == "Miles")
          scaleBar.LowerScaleBar.UnitLabel = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Miles;
        else if (scaleBar.LowerScaleBar.UnitLabel == "Kilometers")
          scaleBar.LowerScaleBar.UnitLabel = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Kilometers;
        else if (scaleBar.LowerScaleBar.UnitLabel == "Meters")
          scaleBar.LowerScaleBar.UnitLabel = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Meters;
        else if (scaleBar.LowerScaleBar.UnitLabel == "Feet")
          scaleBar.LowerScaleBar.UnitLabel = ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Feet;
      }
    }

    /// <summary>
    /// Sets up a new legend from the layers of its map frame. The frame is looked up through
    /// cimData.MapFrame, so OnCreateMapSurround must run first to set it.
    /// </summary>
    internal static void OnCreateLegend(Layout layout, CIMElement cimElement, object customProperty)
    {
      LayoutUtil.EnsureCIMThread();
      OnCreateMapSurround(layout, cimElement, customProperty);

      CIMLegend cimData = cimElement as CIMLegend;
      if (cimData == null)
        return;

      List<CIMLegendItem> items = new List<CIMLegendItem>();
      MapFrame mf = layout.FindElement(cimData.MapFrame) as MapFrame;
      if (mf?.Map != null)
      {

        // The table of contents selection is used only when its first layer belongs to the
        // legend's map, compared by map URI; otherwise selectedLayers is dropped.
        IList<Layer> selectedLayers = LayoutsModule.MappingInternal.ActiveTOC?.SelectedLayers;
        if (selectedLayers != null && selectedLayers.Any())
        {
          if (mf.Map.URI != selectedLayers[0].Map?.URI)
            selectedLayers = null;
        }

        if (selectedLayers != null && selectedLayers.Any())
        {
          // Every layer of the map not in the selection is excluded. For example, with layers A, B
          // and C and only B selected, A and C are excluded and the items come from B.
          List<string> excludedLayerURIs = new List<string>();

          foreach (Layer layer in mf.Map.GetLayersAsFlattenedList())
          {
            if (!selectedLayers.Contains(layer))
              excludedLayerURIs.Add(layer.URI);
          }
          cimData.ExcludedLayers = excludedLayerURIs.ToArray();
        }
        else
          selectedLayers = mf.Map.Layers;

        if (selectedLayers != null && selectedLayers.Any())
        {
          foreach (Layer layer in selectedLayers)
            AddItem(cimData, layer, items);
        }
      }

      // Items are replaced only when at least one was produced, so an empty result keeps whatever
      // Items the service supplied.
      if (0 < items.Count)
        cimData.Items = items.ToArray();
    }

    /// <summary>
    /// Appends legend items for a layer, walking group layers depth-first so that children come
    /// before their group's own item.
    /// </summary>
    internal static void AddItem(CIMLegend cimLegend, Layer layer, List<CIMLegendItem> items)
    {
      LayoutUtil.EnsureCIMThread();
      CompositeLayer compositeLayer = layer as CompositeLayer;
      if (compositeLayer != null)
      {
        foreach (Layer l in compositeLayer.Layers)
        {
          AddItem(cimLegend, l, items);
        }

        // A group marked HideGroupLayer contributes only its children, and so does a group shown
        // as a group layer that has no legend groups.
        if (layer.LegendStatus == LegendStatus.HideGroupLayer)
          return;

        if (layer.LegendStatus == LegendStatus.GroupLayer && (layer.LegendGroups == null || layer.LegendGroups.Count == 0))
          return;
      }

      // Legend.CanDropLayer decides whether the layer gets an item at all. Each item starts from
      // the legend's default, with Name cleared, Layer set to the layer URI and ManualColumn set
      // to -1.
      if (Legend.CanDropLayer(cimLegend, layer))
      {
        CIMLegendItem item = Legend.GetDefaultLegendItem(cimLegend);
        item.Name = null;
        item.Layer = layer.URI;
        item.ManualColumn = -1;
        items.Add(item);
      }
    }

    /// <summary>
    /// Links a new table frame to its map frame and map member and fills its fields. It does
    /// nothing without a TableFrameInfo.
    /// </summary>
    private static void OnCreateTableFrame(Layout layout, CIMElement cimElement, object customProperty)
    {
      LayoutUtil.EnsureCIMThread();

      CIMTableFrame cimTableFrame = cimElement as CIMTableFrame;
      if (cimTableFrame == null)
        return;

      TableFrameInfo info = customProperty as TableFrameInfo;
      if (info == null)
        return;

      OnCreateMapSurround(layout, cimElement, info);

      // When the info refers to the currently selected layer or table, the URI is resolved again
      // through the mapping module; a failed lookup leaves MapMemberURI null.
      if (TableFrame.SelectedLayerOrTable?.URI == info.MapMemberUri)
      {
        var mapMemberCore = LayoutsModule.MappingInternal.GetMapMember(TableFrame.SelectedLayerOrTable?.URI);

        cimTableFrame.MapMemberURI = mapMemberCore?.URI;
      }
      else
      {
        cimTableFrame.MapMemberURI = info.MapMemberUri;
      }

      // Field names supplied by the caller are validated against the map member; with none
      // supplied, the defaults for that member are used.
      string[] fieldNames = info.FieldNames?.Any() == true ? TableFrame.ValidateFieldNames(layout, info.MapFrameName, info.MapMemberUri, info.FieldNames?.ToArray()) :
        TableFrame.GetDefaultFieldNames(layout, info.MapFrameName, info.MapMemberUri);

      // Each field starts from the default field template, takes its name and is made visible. A
      // null or empty name list leaves Fields as the service set them.
      if (fieldNames != null && fieldNames.Any())
      {
        cimTableFrame.Fields = new CIMTableFrameField[fieldNames.Length];
        for (int i = 0; i < fieldNames.Length; i++)
        {
          cimTableFrame.Fields[i] = TableFrame.GetDefaultTableFrameField(cimTableFrame);
          cimTableFrame.Fields[i].Name = fieldNames[i];
          cimTableFrame.Fields[i].IsVisible = true;
        }
      }

    }

    /// <summary>
    /// Sets up a new chart frame. Without a ChartFrameInfo, the chart gallery's default info is
    /// used, so a chart frame is always linked.
    /// </summary>
    private static void OnCreateChartFrame(Layout layout, CIMElement cimElement, object customProperty)
    {
      LayoutUtil.EnsureCIMThread();

      CIMChartFrame cimChartFrame = cimElement as CIMChartFrame;
      if (cimChartFrame == null)
        return;

      ChartFrameInfo info = customProperty as ChartFrameInfo;
      if (info == null)
        info = ChartGalleryViewModel.GetDefaultInfo();

      OnCreateMapSurround(layout, cimElement, info);

      cimChartFrame.MapMemberURI = info.MapMemberUri;
      cimChartFrame.ChartName = info.ChartName;
      cimChartFrame.IsDynamic = true;
      // The chart follows the map series shape only when a spatial map series is defined.
      cimChartFrame.UseMapSeriesShape = MapSeries.IsDefined(MapSeriesType.SpatialSeries);
    }

    /// <summary>
    /// Links a meter reference guide to its map frame and sets its product specification; it does
    /// nothing without a MeterReferenceGuideInfo.
    /// </summary>
    private static void OnCreateMeterReferenceGuide(Layout layout, CIMElement cimElement, object customProperty)
    {
      CIMMeterReferenceGuide cimData = cimElement as CIMMeterReferenceGuide;
      if (cimData == null)
        return;

      MeterReferenceGuideInfo info = customProperty as MeterReferenceGuideInfo;
      if (info == null)
        return;

      OnCreateMapSurround(layout, cimElement, info);
      cimData.ProductSpecification = info.MapProductSpecType;

    }

    /// <summary>
    /// Copies the slope layer, contour interval field, contour interval and map scale from a
    /// SlopeGuideInfo; it does nothing without one.
    /// </summary>
    private static void OnCreateSlopeGuide(Layout layout, CIMElement cimElement, object customProperty)
    {
      CIMSlopeGuide cimData = cimElement as CIMSlopeGuide;
      if (cimData == null)
        return;

      SlopeGuideInfo info = customProperty as SlopeGuideInfo;
      if (info == null)
        return;

      OnCreateMapSurround(layout, cimElement, info);
      cimData.SlopeGuideLayerURI = info.MapMemberUri;
      cimData.ContourIntervalField = info.ContourIntervalField;
      cimData.ContourInterval = info.ContourInterval;
      cimData.MapScale = Convert.ToInt32(info.MapScale);

    }

    /// <summary>
    /// Links a product feature guide to its layer and ID field and gives it a new grid reference
    /// built from the MGRS value field.
    /// </summary>
    private static void OnCreateProductFeatureGuide(Layout layout, CIMElement cimElement, object customProperty)
    {
      CIMMapProductFeatureGuide cimData = cimElement as CIMMapProductFeatureGuide;
      if (cimData == null)
        return;

      ProductFeatureGuideInfo info = customProperty as ProductFeatureGuideInfo;
      if (info == null)
        return;
      OnCreateMapSurround(layout, cimElement, info);
      cimData.LayerURI = info.MapMemberUri;
      cimData.IDNumberFieldName = info.IDNField;
      CIMMapProductGridReference gridReference = new CIMMapProductGridReference();
      gridReference.GridReferenceFieldName = info.MGRSValueField;
      cimData.GridReference = gridReference;
    }

    /// <summary>
    /// Like the feature guide handler, but it sets only the layer and a new grid reference built
    /// from the MGRS value field.
    /// </summary>
    private static void OnCreateProductGridStreetIndex(Layout layout, CIMElement cimElement, object customProperty)
    {
      CIMMapProductGridStreetIndex cimData = cimElement as CIMMapProductGridStreetIndex;
      if (cimData == null)
        return;

      ProductGridStreetIndexInfo info = customProperty as ProductGridStreetIndexInfo;
      if (info == null)
        return;
      OnCreateMapSurround(layout, cimElement, info);
      cimData.LayerURI = info.MapMemberUri;

      CIMMapProductGridReference gridReference = new CIMMapProductGridReference();
      gridReference.GridReferenceFieldName = info.MGRSValueField;
      cimData.GridReference = gridReference;
    }

    /// <summary>
    /// Links a glossary table to its map frame and map member; it does nothing without a
    /// GlossaryTableInfo.
    /// </summary>
    private static void OnCreateGlossaryTable(Layout layout, CIMElement cimElement, object customProperty)
    {
      CIMGlossaryTable cimData = cimElement as CIMGlossaryTable;
      if (cimData == null)
        return;

      GlossaryTableInfo info = customProperty as GlossaryTableInfo;
      if (info == null)
        return;

      OnCreateMapSurround(layout, cimElement, info);
      cimData.MapMemberURI = info.MapMemberUri;
    }

    /// <summary>
    /// Links an elevation guide bar to its map frame and elevation band layer; it does nothing
    /// without an ElevationGuideBarInfo.
    /// </summary>
    private static void OnCreateElevationGuideBar(Layout layout, CIMElement cimElement, object customProperty)
    {
      CIMTMElevationGuideBarElement elevationGuideBarElement = cimElement as CIMTMElevationGuideBarElement;
      if (elevationGuideBarElement == null)
        return;

      ElevationGuideBarInfo info = customProperty as ElevationGuideBarInfo;
      if (info == null)
        return;

      OnCreateMapSurround(layout, cimElement, info);
      elevationGuideBarElement.ElevationBandLayerURI = info.MapMemberUri;
    }

    /// <summary>
    /// Fills a new profile frame with its OIS layer, runway and surfaces, and with the obstacle
    /// layers from a ProfileFrameInfo. info.Specifications is read without a null check, so the
    /// info must carry a list.
    /// </summary>
    private static void OnCreateProfileFrame(Layout layout, CIMElement cimElement, object customProperty)
    {
      CIMProfileFrame cimData = cimElement as CIMProfileFrame;
      if (cimData == null)
        return;

      ProfileFrameInfo info = customProperty as ProfileFrameInfo;
      if (info == null)
        return;
      OnCreateMapSurround(layout, cimElement, info);
      cimData.OISLayerURI = info.MapMemberUri;
      cimData.RunwayDesignator = info.RunwayCenterlineID;
      cimData.PrimaryOISDescription = info.Specification;

      // Each specification gets one surface, using the specification text as both description and
      // label, with the list index as display order. A surface is primary when its text equals
      // info.Specification.
      cimData.OISSurfaces = new CIMProfileOIS[info.Specifications.Count];
      for (int i = 0; i < info.Specifications.Count; i++)
      {
        cimData.OISSurfaces[i] = new CIMProfileOIS();
        cimData.OISSurfaces[i].OISDescription = info.Specifications[i];
        cimData.OISSurfaces[i].OISLabel = info.Specifications[i];
        cimData.OISSurfaces[i].IsPrimary = string.Equals(info.Specifications[i], info.Specification);
        cimData.OISSurfaces[i].DisplayOrder = i;
      }

      // Point obstacles fill the front of the array and polygon obstacles follow at offset. For
      // example, 2 point and 3 polygon layers give a size of 5, points at 0-1 and polygons at 2-4.
      // With none at all, Obstacles is left unchanged.
      int size = (info.PointObstacles == null ? 0 : info.PointObstacles.Count) + (info.PolyObstacles == null ? 0 : info.PolyObstacles.Count);
      int offset = info.PointObstacles == null ? 0 : info.PointObstacles.Count;
      if (size > 0)
      {
        cimData.Obstacles = new CIMProfileObstacle[size];

        if (info.PointObstacles != null)
        {
          for (int i = 0; i < info.PointObstacles.Count; i++)
          {
            cimData.Obstacles[i] = new CIMProfilePointObstacle();
            cimData.Obstacles[i].ObstacleLayerName = info.PointObstacles[i];
          }
        }

        if (info.PolyObstacles != null)
        {
          for (int i = 0; i < info.PolyObstacles.Count; i++)
          {
            cimData.Obstacles[offset + i] = new CIMProfilePolyObstacle();
            cimData.Obstacles[offset + i].ObstacleLayerName = info.PolyObstacles[i];
          }
        }
      }
    }

    /// <summary>
    /// Computes the default envelope for a new map frame in page units. The layout's display unit
    /// PE code picks a margin of 1, 2.5, 25 or 72, and any other code leaves it at 0.
    /// </summary>
    internal static EnvelopeN CalcNewMapFrameGeometry(Layout layout)
    {
      double margin = 0.0;
      int code = layout.DisplayUnit.PECode;
      switch (code)
      {
        case 109008:
          margin = 1;
          break;
        case 1033:
          margin = 2.5;
          break;
        case 1025:
          margin = 25;
          break;
        case 109016:
          margin = 72;
          break;
      }
      EnvelopeN envelope = new EnvelopeN();
      int mapFrameCount = layout.GetFlattenedElements().Count(element => element is MapFrame);
      // The first map frame fills the page inside the margin. For example, an 8.5 x 11 page with
      // margin 1 gives (1,1)-(7.5,10).
      if (mapFrameCount < 1)
      {
        envelope.XMin = envelope.YMin = margin;
        envelope.XMax = layout.Page.Width - margin;
        envelope.YMax = layout.Page.Height - margin;
      }
      else
      {
        double halfWidth = layout.Page.Width / 2.0;
        double halfHeight = layout.Page.Height / 2.0;
        // Later frames take quarter-page cells, chosen by the frame count mod 4: 1 starts at the
        // margin corner, 2 at half the width, 3 at half the height, and 0 at both halves. The
        // pattern repeats every four frames, so a fifth frame lands where the first cell was.
        code = mapFrameCount % 4;
        switch (code)
        {
          default:
            envelope.XMin = envelope.YMin = margin;
            break;
          case 2:
            envelope.XMin = halfWidth;
            envelope.YMin = margin;
            break;
          case 3:
            envelope.XMin = margin;
            envelope.YMin = halfHeight;
            break;
          case 0:
            envelope.XMin = halfWidth;
            envelope.YMin = halfHeight;
            break;
        }

        // The cell size is half the page inside the margins, which makes the cells meet at the
        // page centre. On 8.5 x 11 with margin 1, one existing frame gives (1,1)-(4.25,5.5) and
        // two give (4.25,1)-(7.5,5.5).
        double width = (layout.Page.Width - 2.0 * margin) / 2.0;
        double height = (layout.Page.Height - 2.0 * margin) / 2.0;
        envelope.XMax = envelope.XMin + width;
        envelope.YMax = envelope.YMin + height;
      }

      return envelope;
    }

    /// <summary>
    /// Links a new map frame to the Map passed in customProperty and sets up its view. Any other
    /// customProperty leaves the frame without a map URI and its view unchanged.
    /// </summary>
    internal static void OnCreateMapFrame(Layout layout, CIMElement cimElement, object customProperty)
    {
      CIMMapFrame cimData = cimElement as CIMMapFrame;
      if (cimData == null)
        return;

      Map map = customProperty as Map;
      cimData.URI = map?.URI;
      if (map != null)
      {
        if (cimData.View == null)
          cimData.View = new CIMMapView();
        cimData.View.ViewingMode = map.DefaultViewingMode;

        // The initial extent comes from InsertDefaults.InsertMapData: a bookmark is applied, a map
        // view copies its own definition, and otherwise the map's full extent is used.
        if ((LayoutsModule.InsertDefaults.InsertMapData is Bookmark))
        {
          MapFrame.ApplyBookmark(cimData, LayoutsModule.InsertDefaults.InsertMapData as Bookmark, layout.DisplayUnit as LinearDisplayUnit);
        }
        else
        {
          MapViewInternal mapView = LayoutsModule.InsertDefaults.InsertMapData as MapViewInternal;
          if (mapView != null)
          {
            mapView.QueryDefinition(cimData.View);
          }
          else
          {
            MapFrame.ApplyFullExtent(cimData, layout.DisplayUnit as LinearDisplayUnit);
          }
        }
      }

      // Unless the LastToolActive setting is on, the insert data is cleared even when no map was
      // given, so the next map frame does not reuse it.
      if (!ArcGIS.Desktop.Internal.Layouts.Properties.Settings.Default.LastToolActive)
        LayoutsModule.InsertDefaults.InsertMapData = null;
    }

    /// <summary>
    /// Carries the diagram type chosen for a new cruising altitude diagram, and registers as the
    /// CruisingAltitudeDiagram map surround type through the base constructor.
    /// </summary>
    internal class CruisingAltitudeDiagramInfo : MapSurroundInfo
    {
      internal CruisingAltitudeDiagramType DiagramType;
      internal CruisingAltitudeDiagramInfo(CruisingAltitudeDiagramType diagramType)
        : base(MapSurroundType.CruisingAltitudeDiagram)
      {
        DiagramType = diagramType;
      }
    }

  }
}
