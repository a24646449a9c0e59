/*
 * Keeps the managed layouts, their elements, map frames and default-style listeners in step with
 * the engine, which calls in through three interfaces. Element callbacks look up the container
 * named by the engine's path and pass the rest of their arguments to the ElementUtil handlers.
 * Layout callbacks find the layout by path, deserialize any CIM payload, update the layout object
 * and only then publish a LayoutEvent, so listeners see the new state. Query callbacks answer from
 * the active layout view through return values or out parameters, and the Begin callbacks schedule
 * pane work on the UI thread and return IntPtr.Zero at once. Apart from OnPrintPages, the project
 * id the engine passes is not used.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// The engine's callbacks to the layouts module: the layouts, their elements and the default
  /// styles changed in the engine, and the managed layouts follow (the element changes are handed to
  /// the element helpers with the container of the path the engine names).
  /// </summary>
  public sealed partial class LayoutsModule
  {
    #region IElementSync

    /// <summary>
    /// Each element callback resolves the container from the path at the moment of the call and
    /// hands it on, even when no container matches. The remaining arguments pass through unchanged,
    /// and the project id is dropped.
    /// </summary>
    void IElementSync.OnElementsInserted(int projectID, string containerPath, string[] elementNames, string[] elementXMLs, string groupElementName,
      int[] indices, bool select, bool initViewers) =>
      ElementUtil.OnElementsInserted(FindElementContainer(containerPath), elementNames, elementXMLs, groupElementName, indices, select, initViewers);

    void IElementSync.OnElementsDeleted(int projectID, string containerPath, string[] elementNames, bool isGroupingOperation) =>
      ElementUtil.OnElementsDeleted(FindElementContainer(containerPath), elementNames, isGroupingOperation);

    void IElementSync.OnElementsUpdated(int projectID, string containerPath, string[] elementNames, ICIMPayload[] elementPayloads) =>
      ElementUtil.OnElementsUpdated(FindElementContainer(containerPath), elementNames, elementPayloads);

    void IElementSync.OnRefreshParents(int projectID, string containerPath, string[] elementNames) =>
      ElementUtil.OnRefreshParents(FindElementContainer(containerPath), elementNames);

    void IElementSync.OnElementsFlagChanged(int projectID, string containerPath, string[] elementNames, ElementFlagTypes flagType, bool[] flags) =>
      ElementUtil.OnElementsFlagChanged(FindElementContainer(containerPath), elementNames, flagType, flags);

    void IElementSync.OnElementZOrderChanged(int projectID, string containerPath, string[] elementNames, int[] indices, string groupElementName) =>
      ElementUtil.OnElementZOrderChanged(FindElementContainer(containerPath), elementNames, indices, groupElementName);

    void IElementSync.OnElementNameChanged(int projectID, string containerPath, string oldName, string newName) =>
      ElementUtil.OnElementNameChanged(FindElementContainer(containerPath), oldName, newName);

    void IElementSync.OnElementStyleChanged(int projectID, string containerPath, string[] elementNames, string subElement, SubStyle subStyle) =>
      ElementUtil.OnElementStyleChanged(FindElementContainer(containerPath), elementNames, subElement, subStyle);

    /// <summary>
    /// The placement task is started and discarded with `_ =`, so the engine's call returns without
    /// waiting for the placement to finish.
    /// </summary>
    void IElementSync.OnElementPlacementInitiated(int projectID, string containerPath, string[] elementNames, double[] placementDoubles,
      int[] placementLongs, bool[] placementBools, int interactiveToken, double mapScale, bool isCtrlPressed) =>
      _ = ElementUtil.OnElementPlacementInitiatedAsync(FindElementContainer(containerPath), elementNames, placementDoubles, placementLongs,
        placementBools, interactiveToken, mapScale, isCtrlPressed);

    void IElementSync.OnElementPlacementChanged(int projectID, string containerPath, string[] elementNames, bool SizeChanged) =>
      ElementUtil.OnElementPlacementChanged(FindElementContainer(containerPath), elementNames, SizeChanged);

    void IElementSync.OnElementSelectionChanged(int projectID, string containerPath, string[] elementNames) =>
      ElementUtil.OnElementSelectionChanged(FindElementContainer(containerPath), elementNames);

    /// <summary>The engine starts the text sketch of a new text element: its text is edited in place.</summary>
    void IElementSync.OnStartTextElementSketch(int projectID, string containerPath, string elementName)
    {
      // When the path names no container, or the name matches nothing that is an Element,
      // InlineEditElement keeps whatever value it already had.
      if (FindElementContainer(containerPath)?.FindElement(elementName, true) is Element element)
        InlineEditElement = element;
    }

    /// <summary>The leaders of a text element were edited in the view: the element takes them.</summary>
    void IElementSync.OnElementLeaderEditComplete(int projectID, string containerPath, string elementName, string leadersXml)
    {
      var container = FindElementContainer(containerPath);
      // An unknown container or empty leader XML ends the call before any update is made.
      if (container == null || string.IsNullOrEmpty(leadersXml))
        return;
      // The XML is deserialized once, outside the update callback, and that same array is what the
      // text graphic receives.
      var leaders = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXMLEx<CIMLeader[]>(leadersXml);
      ElementUtil.UpdateElement(container, elementName, Internal.Layouts.Properties.Resources.OperationUpdateLeaders, cimElement =>
      {
        // Only text graphics take the leaders. For any other element, the update callback leaves
        // the definition as it was.
        if ((cimElement as CIMGraphicElement)?.Graphic is CIMTextGraphicBase text)
          text.Leaders = leaders;
      });
    }

    /// <summary>The pointer rests on a link of a text element: the view shows the link's feedback.</summary>
    void IElementSync.OnElementLinkHover(int repositoryID, string containerPath, string elementName, string url)
    {
      // The hover is acted on only when the active element view's feedback is a HyperlinkFeedback.
      // Otherwise the call does nothing.
      if (ActiveElementView?.Feedback is HyperlinkFeedback feedback)
        feedback.SetContext(containerPath, elementName, url);
    }

    #endregion

    #region ILayoutSync

    void ILayoutSync.OnCreateLayout(int projectID, string layoutPath, ICIMPayload layout)
    {
      // A null payload, or one that deserializes to null, adds no layout.
      var cimLayout = layout == null ? null : InternalCoreModule.CIMPayloadUtil.Deserialize<CIMLayout>(layout);
      if (cimLayout != null)
        AddLayout(layoutPath, projectID, cimLayout);
    }

    void ILayoutSync.OnRemoveLayout(int projectID, string layoutPath) => RemoveLayout(layoutPath);

    /// <summary>
    /// The hint is not used. Every valid change re-initializes the whole layout from its
    /// definition.
    /// </summary>
    void ILayoutSync.OnLayoutChanged(int projectID, string layoutPath, ICIMPayload layoutPayload, PageUpdateHint hint)
    {
      var layout = GetLayout(layoutPath);
      // Both lookups run before the check, so an unknown path or a null payload returns without
      // touching the layout.
      var cimLayout = layoutPayload == null ? null : InternalCoreModule.CIMPayloadUtil.Deserialize<CIMLayout>(layoutPayload);
      if (layout == null || cimLayout == null)
        return;
      // Init has to run before the publish, or PropertyChanged listeners would read the layout's
      // previous definition.
      layout.Init(cimLayout);
      LayoutEvent.Publish(new LayoutEventArgs(layout, LayoutEventHint.PropertyChanged));
    }

    void ILayoutSync.OnNameChanged(int projectID, string layoutPath, string newName)
    {
      var layout = GetLayout(layoutPath);
      if (layout == null)
        return;
      layout.Name = newName;
      LayoutEvent.Publish(new LayoutEventArgs(layout, LayoutEventHint.PropertyChanged));
    }

    void ILayoutSync.OnPageChanged(int projectID, string layoutPath, ICIMPayload pagePayload, PageUpdateHint hint, string[] elementNames)
    {
      var layout = GetLayout(layoutPath);
      var page = pagePayload == null ? null : InternalCoreModule.CIMPayloadUtil.Deserialize<CIMPage>(pagePayload);
      if (layout == null || page == null)
        return;
      // The old page is captured before OnPageChanged replaces it, so the event can carry both
      // pages. The hint and element names are not used.
      var oldPage = layout.Page;
      layout.OnPageChanged(page);
      LayoutEvent.Publish(new LayoutEventArgs(layout, LayoutEventHint.PageChanged, oldPage));
    }

    /// <summary>
    /// Returns -1 when the active pane is not a layout pane, or when there is no active layout
    /// view.
    /// </summary>
    int ILayoutSync.GetAppActiveLayoutView() =>
      FrameworkApplication.Panes?.ActivePane is ILayoutPane ? ActiveLayoutView?.ViewerID ?? -1 : -1;

    /// <summary>
    /// Same answer as the layout view query, but it also returns -1 while ReportHook is null.
    /// </summary>
    int ILayoutSync.GetAppActiveReportView() =>
      ReportHook != null && FrameworkApplication.Panes?.ActivePane is ILayoutPane ? ActiveLayoutView?.ViewerID ?? -1 : -1;

    void ILayoutSync.OnMapSeriesChanged(int projectID, string layoutPath, ICIMPayload mapSeriesPayload)
    {
      var layout = GetLayout(layoutPath);
      if (layout == null)
        return;
      // Unlike the other payload handlers, a null payload does not end the call. The layout
      // receives a null map series.
      var mapSeries = mapSeriesPayload == null ? null : InternalCoreModule.CIMPayloadUtil.Deserialize<CIMMapSeries>(mapSeriesPayload);
      layout.OnMapSeriesChanged(mapSeries);
      LayoutEvent.Publish(new LayoutEventArgs(layout, LayoutEventHint.PropertyChanged));
    }

    /// <summary>
    /// The page arrays are passed to the layout as they arrive, parallel by index. This handler
    /// does not compare their lengths.
    /// </summary>
    void ILayoutSync.OnMapSeriesRefreshed(int projectID, string layoutPath, long curPageID, long[] pageIDs, string[] pageNames, string[] pageNumbers, string[] pageGroups)
    {
      var layout = GetLayout(layoutPath);
      if (layout == null)
        return;
      layout.OnMapSeriesRefreshed(curPageID, pageIDs, pageNames, pageNumbers, pageGroups);
      LayoutEvent.Publish(new LayoutEventArgs(layout, LayoutEventHint.MapSeriesRefreshed));
    }

    void ILayoutSync.OnMapSeriesPageChanged(int projectID, string layoutPath, long pageID)
    {
      var layout = GetLayout(layoutPath);
      // A layout without a map series ignores the page change, so no MapSeriesPageChanged event is
      // published.
      if (layout?.MapSeries == null)
        return;
      layout.MapSeries.CurrentPageID = pageID;
      LayoutEvent.Publish(new LayoutEventArgs(layout, LayoutEventHint.MapSeriesPageChanged));
    }

    /// <summary>The flags of parts of elements changed: the elements read their definitions again.</summary>
    void ILayoutSync.OnElementPartsFlagChanged(int projectID, string layoutPath, string[] elementNames, string[] partIDs, ElementFlagTypes flagType, bool[] flags)
    {
      var layout = GetLayout(layoutPath);
      // Distinct means an element named twice is refreshed once. A null name array gives an empty
      // loop. With an unknown layout, each lookup yields null and nothing refreshes. The part ids,
      // flag type and flags are not used, and each RefreshAsync is not awaited.
      foreach (var name in elementNames?.Distinct() ?? Enumerable.Empty<string>())
        (layout?.FindElement(name, true) as Element)?.RefreshAsync();
    }

    /// <summary>A map changed: the map frames showing it refresh their map views.</summary>
    void ILayoutSync.OnMapUpdated(int projectID, string mapPath, MapUpdateHint hint)
    {
      // Every layout is searched, including its nested elements. For example, a map shown by two
      // frames on one layout and one frame on another refreshes all three frames. The hint is not
      // used.
      foreach (var mapFrame in Layouts.SelectMany(l => l.GetElementsAsFlattenedList().OfType<MapFrame>()).Where(mf => mf.MapPath == mapPath))
        mapFrame.RefreshMapViewInternals(true);
    }

    /// <summary>
    /// The size (in page units) and scale of the default map frame of the active layout view, for a
    /// grid index that fits it; all zero without one.
    /// </summary>
    void ILayoutSync.OnGenerateGridIndexFeatures(int projectID, out double width, out double height, out long scale, out esriUnits pageUnits)
    {
      // The out values are set first so that every early return reports zero size, zero scale and
      // default units.
      width = height = 0;
      scale = 0;
      pageUnits = default;
      var mapFrame = ActiveLayoutView?.DefaultMapFrame;
      var extent = (mapFrame?.CIMElement as CIMFrameElement)?.Frame?.Extent;
      if (extent == null)
        return;
      width = extent.Width;
      height = extent.Height;
      var mapScale = ActiveLayoutView.GetMapView(mapFrame)?.MapScale;
      // The map scale is rounded to the nearest whole number: 24999.6 gives 25000. Without a map
      // view for the frame, the scale stays 0.
      scale = mapScale == null ? 0 : (long)Math.Round(mapScale.Value);
      var units = ActiveLayoutView.Layout?.Page?.Units;
      // When the page has no units, pageUnits keeps its default while the width and height are
      // still reported.
      if (units != null)
        pageUnits = PageUtil.Convert(units.FactoryCode);
    }

    /// <summary>The spatial reference of the map of the active layout view's default map frame.</summary>
    void ILayoutSync.OnSpatialReferenceInfo(int projectID, out int wkid, out string wkt)
    {
      var spatialReference = ActiveLayoutView?.DefaultMapFrame?.Map?.SpatialReference;
      // Without an active view, default map frame, map or spatial reference, wkid is 0 and wkt is
      // null.
      wkid = spatialReference?.Wkid ?? 0;
      wkt = spatialReference?.Wkt;
    }

    /// <summary>The pages of the layout's map series that are selected (none are selected apart from the current one).</summary>
    void ILayoutSync.OnSelectedMapSeriesPages(long projectID, string layoutPath, out long[] selectedPageIds)
    {
      var mapSeries = GetLayout(layoutPath)?.MapSeries;
      // Only the current page counts as selected. A CurrentPageID of 7 gives [7], and 0 or a
      // negative id gives an empty array.
      selectedPageIds = mapSeries == null || mapSeries.CurrentPageID <= 0 ? new long[0] : new[] { mapSeries.CurrentPageID };
    }

    /// <summary>The engine asks to print pages of a layout; the layout's export prints them.</summary>
    void ILayoutSync.OnPrintPages(long projectID, string layoutURI, string proposedFileName, bool exportAsPageNames, long[] pageIds, ExportParameters exportParameters)
    {
      var layout = GetLayout(layoutURI);
      if (layout == null)
        return;
      // The layout is looked up only to confirm it exists; the URI goes on to GPPrintPages as
      // given. Each long page id is cast to int, and a null id array stays null.
      LayoutService.GPPrintPages(projectID, layoutURI, proposedFileName, exportAsPageNames, pageIds?.Select(id => (int)id).ToArray(), exportParameters);
    }

    /// <summary>The viewers of the open layout views (the active one, when it is open).</summary>
    void ILayoutSync.GetAppVisibleLayoutViews(out int[] visibleViewerIds)
    {
      // At most one viewer is reported: the active layout view's, or none when its id is missing
      // or negative.
      var viewerID = ActiveLayoutView?.ViewerID ?? -1;
      visibleViewerIds = viewerID < 0 ? new int[0] : new[] { viewerID };
    }

    /// <summary>The engine asks to open a view of the layout: a layout pane opens on the UI thread. No handle is handed back.</summary>
    IntPtr ILayoutSync.BeginOpenLayoutView(string layoutPath)
    {
      var layout = GetLayout(layoutPath);
      // The pane is created later on the UI thread and its task is discarded, so the engine's call
      // returns before the pane exists. An unknown path schedules nothing.
      if (layout != null)
        Utilities.NonAwaitScheduleUIThread(() => _ = FrameworkApplication.Panes.CreateLayoutPaneAsync(layout), System.Windows.Threading.DispatcherPriority.Normal);
      return IntPtr.Zero;
    }

    /// <summary>The engine asks to close the views of the layout: its layout panes close on the UI thread. No handle is handed back.</summary>
    IntPtr ILayoutSync.BeginCloseViews(string viewType, string layoutPath)
    {
      var layout = GetLayout(layoutPath);
      if (layout != null)
      {
        Utilities.NonAwaitScheduleUIThread(() =>
        {
          // The panes are copied to a list before any is closed, so the loop walks a fixed set
          // while Close runs. The view type is not used.
          foreach (var pane in FrameworkApplication.Panes.FindLayoutPanes(layout).OfType<Pane>().ToList())
            pane.Close();
        }, System.Windows.Threading.DispatcherPriority.Normal);
      }
      return IntPtr.Zero;
    }

    /// <summary>The engine asks to open the map of a map frame: it becomes the active map frame of the layout's view. No handle is handed back.</summary>
    IntPtr ILayoutSync.BeginOpenMapFrameView(string layoutPath, string mapFrameName)
    {
      var layoutView = ActiveLayoutView;
      // The map frame changes only when the active layout view shows the layout at that path and
      // the name resolves to a MapFrame. Otherwise the request does nothing.
      if (layoutView?.Layout?.URI == layoutPath && layoutView.Layout.FindElement(mapFrameName, true) is MapFrame mapFrame)
        layoutView.DefaultMapFrame = mapFrame;
      return IntPtr.Zero;
    }

    #endregion

    #region IDefaultStyleSync

    /// <summary>
    /// Each default-style callback wraps the string it receives in DefaultStyleChangedEventArgs and
    /// publishes it on its own event. The XML is not parsed here.
    /// </summary>
    void IDefaultStyleSync.OnDefaultPolygonSymbolChanged(string symbolXML) => ArcGISDefaultPolygonSymbolChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    void IDefaultStyleSync.OnDefaultLineSymbolChanged(string symbolXML) => ArcGISDefaultLineSymbolChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    void IDefaultStyleSync.OnDefaultPointSymbolChanged(string symbolXML) => ArcGISDefaultPointSymbolChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    void IDefaultStyleSync.OnDefaultTextSymbolChanged(string symbolXML) => ArcGISDefaultTextSymbolChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    /// <summary>
    /// Unlike its neighbours, this event carries the default text itself rather than symbol XML.
    /// </summary>
    void IDefaultStyleSync.OnDefaultTextChanged(string text) => ArcGISDefaultTextChangedEvents.Publish(new DefaultStyleChangedEventArgs(text));

    void IDefaultStyleSync.OnDefaultFrameBorderSymbolChanged(string symbolXML) => ArcGISDefaultFrameBorderSymbolChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    void IDefaultStyleSync.OnDefaultNorthArrowStyleChanged(string symbolXML) => ArcGISDefaultNorthArrowStyleChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    void IDefaultStyleSync.OnDefaultScaleBarStyleChanged(string symbolXML) => ArcGISDefaultScaleBarStyleChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    void IDefaultStyleSync.OnDefaultLegendStyleChanged(string symbolXML) => ArcGISDefaultLegendStyleChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    void IDefaultStyleSync.OnDefaultTableFrameStyleChanged(string symbolXML) => ArcGISDefaultTableFrameStyleChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    void IDefaultStyleSync.OnDefaultMapGridStyleChanged(string symbolXML) => ArcGISDefaultMapGridStyleChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    void IDefaultStyleSync.OnDefaultMeterReferenceGuideStyleChanged(string symbolXML) => ArcGISDefaultMeterReferenceGuideStyleChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    void IDefaultStyleSync.OnDefaultElevationGuideBarStyleChanged(string symbolXML) => ArcGISDefaultElevationGuideBarStyleChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    void IDefaultStyleSync.OnDefaultSlopeGuideStyleChanged(string symbolXML) => ArcGISDefaultSlopeGuideStyleChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    void IDefaultStyleSync.OnDefaultProductFeatureGuideStyleChanged(string symbolXML) => ArcGISDefaultProductFeatureGuideStyleChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    void IDefaultStyleSync.OnDefaultProductGridStreetIndexStyleChanged(string symbolXML) => ArcGISDefaultProductGridStreetIndexStyleChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    void IDefaultStyleSync.OnDefaultGlossaryTableStyleChanged(string symbolXML) => ArcGISDefaultGlossaryTableStyleChangedEvents.Publish(new DefaultStyleChangedEventArgs(symbolXML));

    #endregion
  }
}
