using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// The layouts module's core: the instance the framework makes from the configuration, the engine
  /// services the layout code calls (found on first use, the module advised of their callbacks), the
  /// layouts of the project as they were read, and the active layout view.
  /// </summary>
  public sealed partial class LayoutsModule
  {
    private static LayoutsModule _this;
    private static LayoutViewInternal _activeLayoutView;
    private static readonly ConcurrentDictionary<string, Layout> _layouts = new ConcurrentDictionary<string, Layout>();

    private ILayoutService _layoutService;
    private IElementService _elementService;
    private IDefaultSymbolService _defaultSymbolService;
    private IAviationLayoutService _aviationLayoutService;

    public LayoutsModule()
    {
      _this = this;
    }

    /// <summary>
    /// The module the framework made. Finding it makes it when it is not made yet; the constructor
    /// sets the instance.
    /// </summary>
    internal static LayoutsModule Current
    {
      get
      {
        if (_this == null)
          FrameworkApplication.FindModule(Constants.ModuleID);
        return _this;
      }
    }

    #region Services

    internal static ILayoutService LayoutService => Current?.FindService(ref Current._layoutService);

    internal static IElementService ElementService => Current?.FindService(ref Current._elementService);

    internal static IDefaultSymbolService DefaultSymbolService => Current?.FindService(ref Current._defaultSymbolService);

    internal static IAviationLayoutService AviationLayoutService => Current?.FindService(ref Current._aviationLayoutService);

    /// <summary>The core module as the layout code calls it (its CIM payloads, options, project).</summary>
    internal static IInternalCoreModule InternalCoreModule => FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;

    /// <summary>The mapping module as the layout code calls it (its maps, map views and contents).</summary>
    internal static IInternalMappingModule MappingInternal => FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;

    private T FindService<T>(ref T service) where T : class
    {
      if (service == null)
      {
        service = ServiceManager.Find<T>();
        (service as IDesktopServiceRegisterSync)?.Advise(this);
      }
      return service;
    }

    #endregion

    #region Active views

    /// <summary>
    /// The view of the layout pane that is (or was last) active; a layout pane sets it as it opens or
    /// becomes active, and the change is told.
    /// </summary>
    internal static LayoutViewInternal ActiveLayoutView
    {
      get => _activeLayoutView;
      set
      {
        if (_activeLayoutView == value)
          return;
        _activeLayoutView = value;
        ActiveLayoutViewChangedEvent.Publish(new LayoutViewEventArgs(value?.ToLayoutView(), LayoutViewEventHint.Activated));
      }
    }

    internal static LayoutViewInternal GetActiveLayoutView() => ActiveLayoutView;

    internal static Layout GetActiveLayout() => ActiveLayoutView?.Layout;

    /// <summary>
    /// The view whose elements the element commands work on: the active layout view when the active
    /// pane shows a layout, else the active map view (its graphics layers hold elements).
    /// </summary>
    internal static View ActiveElementView
    {
      get
      {
        if (FrameworkApplication.Panes?.ActivePane is ILayoutPane && ActiveLayoutView != null)
          return ActiveLayoutView;
        return (View)MappingInternal?.ActiveMapView ?? ActiveLayoutView;
      }
    }

    /// <summary>
    /// The scale of the map that the active element view shows: the default map frame's map view in
    /// a layout view, the map view itself otherwise; 0 when there is none.
    /// </summary>
    internal static double GetActiveMapScale()
    {
      var mapView = ActiveElementView is LayoutViewInternal layoutView
        ? layoutView.GetMapView(layoutView.DefaultMapFrame)
        : ActiveElementView as MapViewInternal;
      var scale = mapView?.MapScale;
      return scale == null ? 0 : scale.Value;
    }

    /// <summary>
    /// The extent of the map that the active element view shows, picked as GetActiveMapScale picks
    /// its map view; null when there is none.
    /// </summary>
    internal static ArcGIS.Core.Geometry.Envelope GetActiveMapExtent()
    {
      var mapView = ActiveElementView is LayoutViewInternal layoutView
        ? layoutView.GetMapView(layoutView.DefaultMapFrame)
        : ActiveElementView as MapViewInternal;
      return mapView?.Extent;
    }

    /// <summary>
    /// The export page options last chosen for each layout (by its path): the pages, the files, the
    /// page range and the PDF settings that the next export of that layout starts from.
    /// </summary>
    internal Dictionary<string, DDPSettings> ExportPageSettings { get; } = new Dictionary<string, DDPSettings>();

    /// <summary>
    /// Refuses to make a layout where the current project has no layouts container to hold it.
    /// </summary>
    internal static void ValidateContainer()
    {
      if (Project.Current == null || !((IInternalProject)Project.Current).ExistsProjectItemContainer("Layout"))
        throw new InvalidOperationException("The current project has no layouts container.");
    }

    #endregion

    #region Layouts

    /// <summary>The layouts of the project that were read so far.</summary>
    internal static IEnumerable<Layout> Layouts => _layouts.Values.ToList();

    /// <summary>
    /// The layout of that path: the one read before, else the one the engine holds, read from its
    /// CIM definition; null when the engine holds none of that path.
    /// </summary>
    internal Layout GetLayout(string layoutPath) => InternalGetLayout(layoutPath, -1);

    /// <summary>The project item of the layout of that path in the current project, or null.</summary>
    internal LayoutProjectItem FindLayoutProjectItem(string layoutPath) =>
      Project.Current?.GetItems<LayoutProjectItem>().FirstOrDefault(item => item.Path == layoutPath);

    /// <summary>As <see cref="GetLayout"/>, in the project given (-1: the current project).</summary>
    internal Layout InternalGetLayout(string layoutPath, int projectID)
    {
      if (string.IsNullOrEmpty(layoutPath))
        return null;
      if (_layouts.TryGetValue(layoutPath, out var layout))
        return layout;
      if (projectID < 0)
        projectID = InternalProjectExtensions.GetID(Project.Current);
      var payload = LayoutService?.GetLayout(projectID, layoutPath);
      var cimLayout = payload == null ? null : InternalCoreModule.CIMPayloadUtil.Deserialize<CIMLayout>(payload);
      if (cimLayout == null)
        return null;
      return AddLayout(layoutPath, projectID, cimLayout);
    }

    /// <summary>Makes the layout of that path from its CIM definition and keeps it.</summary>
    internal static Layout AddLayout(string layoutPath, int projectID, CIMLayout cimLayout)
    {
      var layout = new Layout(layoutPath, projectID);
      layout.Init(cimLayout);
      return _layouts.GetOrAdd(layoutPath, layout);
    }

    /// <summary>Forgets the layout of that path (it was removed, or its project closed).</summary>
    internal static void RemoveLayout(string layoutPath)
    {
      if (!string.IsNullOrEmpty(layoutPath) && _layouts.TryRemove(layoutPath, out var layout))
      {
        foreach (var element in layout.Elements)
          element.Dispose();
        if (ActiveLayoutView?.Layout == layout)
          ActiveLayoutView = null;
      }
    }

    /// <summary>
    /// The container of elements of that path: a layout of the project, else a map member that holds
    /// elements (a graphics layer); null when there is none.
    /// </summary>
    internal static IElementContainer FindElementContainer(string containerPath)
    {
      if (string.IsNullOrEmpty(containerPath))
        return null;
      IElementContainer layout = Current?.GetLayout(containerPath);
      return layout ?? MappingInternal?.GetMapMember(containerPath) as IElementContainer;
    }

    /// <summary>Copies the layout of that path in the project; the old and the new path.</summary>
    internal static Tuple<string, string> CopyLayout(string layoutPath, string newName)
    {
      int projectID = InternalProjectExtensions.GetID(Project.Current);
      string newPath = LayoutService.CopyLayout(projectID, layoutPath);
      if (!string.IsNullOrEmpty(newPath) && !string.IsNullOrEmpty(newName))
        LayoutService.SetName(projectID, newPath, newName);
      return new Tuple<string, string>(layoutPath, newPath);
    }

    #endregion

    #region Element pane state

    /// <summary>The entry of the element pane's tree that is selected, or null.</summary>
    internal static SubElement SubElement { get; set; }

    /// <summary>The entries of the element pane's tree for the selection.</summary>
    internal static IList<SubElement> SubElements { get; set; }

    /// <summary>Whether parts of elements (grids, legend items, fields...) are selected in the active layout.</summary>
    internal static bool IsElementPartSelected() => GetActiveLayout()?.SelectedElementParts?.Any() == true;

    /// <summary>
    /// The part of the selected elements that a style change applies to: the part of the entry
    /// selected in the element pane ("" for the whole element); for a text sub-style, only a part
    /// that takes a text symbol counts.
    /// </summary>
    internal static string GetSubElementPart(bool isText, SubStyle subStyle)
    {
      var subElement = SubElement;
      if (subElement == null || (isText && subElement.StyleItemType != StyleItemType.TextSymbol))
        return "";
      return subElement.Part ?? "";
    }

    /// <summary>Whether the text of an element is being edited in the active element view.</summary>
    internal static bool IsInlineEditing => !string.IsNullOrEmpty(ActiveElementView?.InlineEditElementName);

    /// <summary>
    /// Starts editing the selected text element in place (when it is a text the inline tool can edit), or ends it by going
    /// back to the rectangle select tool when the inline tool is the current one.
    /// </summary>
    /// <summary>
    /// The context menu of a right click in the active element view: the layout's where nothing is selected, the menu of the
    /// kind of element where one is, the elements' menu where several are.
    /// </summary>
    internal static Task<Tuple<string, string>> ContextMenuSelector(System.Windows.Point point)
    {
      var selected = ElementUtil.SelectedElements;
      string menu = selected == null || selected.Length == 0 ? Constants.LayoutContextMenuID
        : selected.Length > 1 ? Constants.ElementContextMenuID
        : selected[0] switch
        {
          MapFrame => Constants.MapFrameContextMenuID,
          TextElement => Constants.TextContextMenuID,
          GroupElement => Constants.GroupContextMenuID,
          Legend => Constants.LegendContextMenuID,
          TableFrame => Constants.TableFrameContextMenuID,
          ChartFrame => Constants.ChartContextMenuID,
          _ => Constants.ElementContextMenuID
        };
      return Task.FromResult(new Tuple<string, string>(menu, ""));
    }

    internal static void ActivateInlineEditTool(bool activate = true)
    {
      if (activate)
      {
        if (Internal.Layouts.Ribbon.InlineEditTool.IsEnabled)
          FrameworkApplication.CurrentTool = Constants.InlineEditTool;
      }
      else if (FrameworkApplication.CurrentTool == Constants.InlineEditTool)
        FrameworkApplication.CurrentTool = Constants.SelectTool;
    }

    #endregion
  }
}
