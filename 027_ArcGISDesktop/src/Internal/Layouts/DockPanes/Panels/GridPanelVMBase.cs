using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Styles;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using SpatialReference = ArcGIS.Core.Geometry.SpatialReference;
using MapPointBuilder = ArcGIS.Core.Geometry.MapPointBuilder;
using CIMGeomertyHelper = ArcGIS.Core.Internal.CIM.CIMGeomertyHelper;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// Also implements IDataErrorInfo; ValidateProperty below hands each property name on to the
  /// options panel for checking.
  /// </summary>
  internal class GridPanelVMBase : ElementPartPanelVMBase, IDataErrorInfo
  {
    /// <summary>
    /// True only inside Create; SetGridLineProperty and the origin and auto-scale setters return
    /// early while it is set, so values pushed into the sections as they are constructed are not
    /// written back to the grid.
    /// </summary>
    private bool _creating;
    /// <summary>
    /// Set by Init once its subscriptions are made and cleared by UnInit; OnShowAsync reads it so
    /// Init and UnInit alternate and the events are not subscribed twice.
    /// </summary>
    private bool _active;
    /// <summary>
    /// True while Query or QueryStyle push grid values into the panel; the setters ignore changes
    /// during that time, UnInit returns without tearing down, and OnShowAsync skips the base show.
    /// </summary>
    private bool _querying;
    /// <summary>
    /// Checked by SetGridLineProperty alongside _creating and _querying; while true, grid-line
    /// edits are dropped.
    /// </summary>
    private bool _initializingProperties;
    /// <summary>
    /// Built by Create; its first sub-panel is the options panel and its second the components
    /// panel, which the OptionsPanelModel and ComponentsPanelModel properties read.
    /// </summary>
    internal GridPanel _gridPanelModel;

    /// <summary>
    /// Static, so every instance of this panel shares one temporary map and layout;
    /// CreateTempContainer fills them once and they stay null until it succeeds.
    /// </summary>
    private static Map _tempMap = null;
    private static Layout _tempLayout = null;
    /// <summary>
    /// Cloned project repository in which the temporary layout and map are created; assigned before
    /// the build starts so the build runs at most once.
    /// </summary>
    private static VirtualClone _virtualRepository = null;

    /// <summary>
    /// Used by WriteValue to find a selected grid part among the map frame's Grids: two grids match
    /// when they are the same reference, or when both are non-null and ElementPart.IsEqual says so.
    /// </summary>
    class GridComparer : IEqualityComparer<CIMMapGrid>
    {
      public bool Equals(CIMMapGrid x, CIMMapGrid y)
      {
        // Same reference, including both null, counts as equal; exactly one null counts as
        // unequal.
        if (x == y)
          return true;
        if (x == null || y == null)
          return false;
        else
          return ElementPart.IsEqual(x, y);
      }

      /// <summary>
      /// Hashes on Name alone; a null grid or a null Name both give 0.
      /// </summary>
      public int GetHashCode(CIMMapGrid grid)
      {
        if (grid == null)
          return 0;
        return grid.Name?.GetHashCode() ?? 0;
      }
    }

    //creates the panel sections and the parent vm
    internal override void Create()
    {
      // Raised for the whole construction and lowered at the end, so any setter a section
      // constructor triggers returns early instead of committing.
      _creating = true;
      //carefull with the ordering of this lists...
      var optionPanel = new GridOptionsPanelVMBase(this);
      // The components panel receives these sections in this order as an array.
      var sections = new List<PanelSection>()
      {
         new IntervalPanelSection(this)
        ,new LineAppearancePanelSection(this)
        ,new PointAppearancePanelSection(this)
        ,new TickAppearancePanelSection(this)
        ,new LabelAppearancePanelSection(this)
        ,new TickVisibilityPanelSection(this)
        ,new LabelVisibilityPanelSection(this)
        ,new MixedVisibilityPanelSection(this)
      };

      var componentsPanel = new GridComponentsPanel(this, sections.ToArray());
      // The options panel is placed first and the components panel second; OptionsPanel and
      // ComponentsPanel on GridPanel are what the rest of this class reads.
      _gridPanelModel = new GridPanel(this, new GridSubPanelVMBase[] { optionPanel, componentsPanel });
      _creating = false;
    }

    /// <summary>
    /// Wires events on the currently selected sub-panel only; Query removes and re-adds those
    /// events on the same sub-panel after it refills values.
    /// </summary>
    protected virtual void SetupEvents()
    {
      PanelModel.SelectedSubPanel.SetupEvents();
    }

    /// <summary>
    /// Rebuilds the corner and edge controls after the grid or layout changes, then refreshes the
    /// component selection so the selected grid lines stay in step with the rebuilt lists.
    /// </summary>
    private void RefreshCornersAndEdges()
    {
      var corners = this?.PanelModel?.ComponentsPanel?.CornerVisibilitySection?.CornerVM;
      //corners must be refreshed
      if (corners != null)
      {
        // Corners are rebuilt only when their count no longer matches the grid; for example a list
        // of 6 corners against a grid reporting 4 is cleared and filled again, while equal counts
        // leave the list and its selection alone.
        if (corners.MapGridCornerCount() != corners.Corners.Count)
        {
          corners.ClearCorners();
          corners.InitCorners();
        }
      }
      // Edge lists for both the tick and the label visibility sections are always cleared and
      // rebuilt, unlike the corners.
      var edges = this?.PanelModel?.ComponentsPanel?.TickVisibilitySection?.EdgeVM;
      if (edges != null)
      {
        edges.ClearEdges();
        edges.InitEdges();
      }
      edges = this?.PanelModel?.ComponentsPanel?.LabelVisibilitySection?.EdgeVM;
      if (edges != null)
      {
        edges.ClearEdges();
        edges.InitEdges();
      }
      this?.ComponentsPanelModel?.ComponentManager?.RefreshSelection();
    }

    /// <summary>
    /// Returns true when the line's visibility or label angles are kept per edge rather than for
    /// the whole line: either FromTick carries a non-empty EdgeAffinity, or both end templates are
    /// custom label templates and at least one has EdgeLabelAngles.
    /// </summary>
    public bool IsComponentEdgeBased(CIMGridLine gridLine, GridEdgeData[] edgeData)
    {
      // Only FromTick's EdgeAffinity is consulted; a null or empty array both count as no
      // affinity.
      var noEdgeAffinity = gridLine?.FromTick?.EdgeAffinity == null || gridLine?.FromTick?.EdgeAffinity.Length == 0;
      // From here gridLine, both ticks and their GridEndpoints are dereferenced directly, so they
      // must be non-null.
      var fromTemplate = gridLine.FromTick.GridEndpoint.GridLabelTemplate as CIMCustomGridLabelTemplate;
      var toTemplate = gridLine.ToTick.GridEndpoint.GridLabelTemplate as CIMCustomGridLabelTemplate;
      // With both ends custom, angles on either end make the line edge-based; for example no
      // affinity but from-angles [0, 90] returns true. If either template is not custom, only the
      // affinity decides.
      if (fromTemplate != null && toTemplate != null)
      {
        bool fromHasAngles = fromTemplate.EdgeLabelAngles != null && fromTemplate.EdgeLabelAngles.Length != 0;
        bool toHasAngles = toTemplate.EdgeLabelAngles != null && toTemplate.EdgeLabelAngles.Length != 0;
        return fromHasAngles || toHasAngles || !noEdgeAffinity;
      }
      return !noEdgeAffinity;
    }

    /// <summary>
    /// Handler for a change in an edge visibility control; it picks one of the tick or label
    /// visibility setters according to the control's reset flag, all-edges flag, element type and
    /// edge selection.
    /// </summary>
    internal async void Value_EdgeVisibilityChangedAsync(object sender, EventArgs e)
    {
      // In style mode _container is not a Layout, so layout is null, the comparison is null == 0,
      // which is false, and the handler carries on; with a layout it stops only when exactly
      // nothing is selected.
      var layout = _container as Layout;
      if (layout?.SelectedElementParts?.Count() == 0)
        return;
      // Polls Committing every 100 ms, blocking the calling thread, and continues only once it is
      // false.
      while (Committing)
        Thread.Sleep(100);

      var vm = sender as GridEdgeVisibilityControlVM;
      if (vm == null)
        return;
      // Marks the element events raised by this edit as self-caused; ElementChanged then only
      // refreshes the component selection instead of rebuilding corners and edges.
      _iChangedIt = true;
      // A reset makes everything visible again: tick visibility with affinity cleared for
      // all-edges controls, label LineSelection for label controls, and both ticks and labels
      // otherwise; the flag is then lowered so the next change is handled normally.
      if (vm.ResetFlag)
      {
        if (vm.AllEdges)
        {
          await SetExteriorTickVisibilityAsync(true, true, true, true);
        }
        else if (vm.ElementType == GridElementType.Labels)
        {
          await SetLabelVisibilityAsync(true, true, true, true);
        }
        else
        {
          await SetVisibilityAsync(true, true, true, true, true, true, true, true);
        }
        vm.ResetFlag = false;
      }
      else
      {
        if (vm.AllEdges)
        {
          // For all edges, label controls that are not tabs change only label LineSelection; every
          // other control changes tick IsVisible and passes null for the four label values, which
          // leaves labels untouched.
          if (vm.ElementType == GridElementType.Labels && !vm.IsTab)
            await SetLabelVisibilityAsync(vm.EdgeVisibleNorth,
                           vm.EdgeVisibleSouth,
                           vm.EdgeVisibleEast,
                           vm.EdgeVisibleWest);
          else
            await SetVisibilityAsync(vm.EdgeVisibleNorth,
                                     vm.EdgeVisibleSouth,
                                     vm.EdgeVisibleEast,
                                     vm.EdgeVisibleWest,
                                     null, null, null, null
                                     );
        }
        else
        {
          // Takes a snapshot of which edges are selected; index i of this list is edge i, the same
          // index ApplyToSelectedEdges writes into EdgeAffinity.
          List<bool?> edges = new List<bool?>();
          lock (_visLock)
          {
            for (var i = 0; i < vm.Edges.Count; i++)
            {
              edges.Add(vm.Edges[i].IsSelected);
            }
          }
          // If a commit started while the snapshot was taken, the change is dropped rather than
          // applied.
          if (Committing)
            return;
          // A non-empty edge list switches SetExteriorTickVisibilityAsync into per-edge mode,
          // where each end's EdgeAffinity is rebuilt from this selection.
          await SetExteriorTickVisibilityAsync(vm.EdgeVisibleNorth,
                                vm.EdgeVisibleSouth,
                                vm.EdgeVisibleEast,
                                vm.EdgeVisibleWest,
                                edges
                                );
          // After the commit, each selected edge row takes the four direction flags just applied,
          // so the control shows what the grid now holds.
          for (var i = 0; i < vm.Edges.Count; i++)
          {
            if (vm.Edges[i].IsSelected)
            {
              vm.Edges[i].IsVisibleEast = vm.EdgeVisibleEast;
              vm.Edges[i].IsVisibleWest = vm.EdgeVisibleWest;
              vm.Edges[i].IsVisibleNorth = vm.EdgeVisibleNorth;
              vm.Edges[i].IsVisibleSouth = vm.EdgeVisibleSouth;
            }
          }
        }
      }
    }

    /// <summary>
    /// Handler for a change in the vertical-label setting of an edge control; it turns labels to 90
    /// or 0 degrees for all edges or, with an edge selection, per edge through custom label angles.
    /// </summary>
    internal async void Value_EdgeLabelVerticalChangedAsync(object sender, EventArgs e)
    {
      var layout = _container as Layout;
      if (layout?.SelectedElementParts?.Count() == 0)
        return;
      while (Committing)
        Thread.Sleep(100);

      var vm = sender as GridEdgeVisibilityControlVM;
      if (vm == null)
        return;
      _iChangedIt = true;
      // A reset sets all four label ends horizontal (angle 0) for all-edges and label controls
      // alike; other element types are not written, and the flag is lowered either way.
      if (vm.ResetFlag)
      {
        if (vm.AllEdges)
        {
          await SetLabelVerticalAsync(false, false, false, false);
        }
        else if (vm.ElementType == GridElementType.Labels)
        {
          await SetLabelVerticalAsync(false, false, false, false);
        }
        vm.ResetFlag = false;
      }
      else
      {
        if (vm.AllEdges)
        {
          // With two arguments the two-parameter overload is chosen, so longitude and latitude
          // lines both take the same angle on both ends; for all-edges controls of other element
          // types nothing is written.
          if (vm.ElementType == GridElementType.Labels)
            await SetLabelVerticalAsync(vm.EdgeLabelVertical,
                           vm.EdgeLabelVertical);
        }
        else
        {
          // Same snapshot of selected edges as in the visibility handler; its indexes line up with
          // the EdgeLabelAngles entries SetVerticalLabelsAsync writes.
          List<bool?> edges = new List<bool?>();
          lock (_visLock)
          {
            for (var i = 0; i < vm.Edges.Count; i++)
            {
              edges.Add(vm.Edges[i].IsSelected);
            }
          }
          if (Committing)
            return;
          await SetVerticalLabelsAsync(vm.EdgeLabelVertical,
                                edges
                                );
        }
      }
    }

    /// <summary>
    /// Reacts to a layout other than the current container: it tells the components panel the grid
    /// changed, re-reads the active view and its container, and rebuilds corners and edges.
    /// </summary>
    private void LayoutChanged(Layout layout)
    {
      if (layout == null)
        return;
      // A change to the layout already held in _container is ignored here; edits inside it arrive
      // through ElementChanged instead.
      if (layout.URI.CompareTo((_container as IElementContainerInternal)?.URI) == 0)
        return;
      ComponentsPanelModel?.GridChanged();
      // _view and _container are replaced together so later edits and selections refer to the
      // newly active layout.
      _view = LayoutsModule.ActiveElementView;
      _container = _view?.ElementContainer;
      RefreshCornersAndEdges();
    }

    private void OnLayoutEvent(LayoutEventArgs args)
    {
      // Only the Changed hint is handled; other layout events are ignored.
      switch (args?.Hint)
      {
        case LayoutEventHint.Changed:
          LayoutChanged(args?.Layout);
          break;
      }
    }

    /// <summary>
    /// Re-entry guard for ElementChanged; the finally block lowers it even when a step throws or
    /// returns early.
    /// </summary>
    private bool _responding = false;
    /// <summary>
    /// Set by the edge visibility and vertical-label handlers before they commit; the next
    /// ElementChanged consumes it and clears it.
    /// </summary>
    private bool _iChangedIt = false;
    /// <summary>
    /// Static, so one lock is shared by all instances; it guards only the copying of edge selection
    /// in the two edge handlers.
    /// </summary>
    private static object _visLock = new object();
    /// <summary>
    /// Handles property or placement changes of elements: after this panel's own edge edits it only
    /// refreshes the component selection, otherwise it refreshes the selected sub-elements and the
    /// element dock pane, and rebuilds corners and edges when a map frame changed.
    /// </summary>
    private void ElementChanged(Layout layout, ArcGIS.Desktop.Mapping.IElement[] elements)
    {
      if (_responding)
        return;
      if (layout == null)
        return;
      // Null or empty element arrays are ignored before the guard is raised.
      if (elements == null || elements.Any() != true)
        return;
      _responding = true;
      try
      {
        if (_iChangedIt)
        {
          ComponentsPanelModel.ComponentManager.RefreshSelection();
          _iChangedIt = false;
        }
        else
        {
          // Returning inside the try still runs the finally, so _responding is lowered.
          if ((LayoutsModule.ActiveLayoutView == null) || (LayoutsModule.ActiveLayoutView.Layout == null))
            return;
          // Selected sub-elements and the dock pane are refreshed for any element change, before
          // the map-frame test, so edits to other elements still update the pane.
          var selectedParts = ElementUtil.GetSelectedElements(_container);
          LayoutsModule.SubElements = Element.GetSelectedSubElements(_container, selectedParts);
          ElementDockPaneVM.GetElementDockPane()?.Refresh(true);

          // Corners and edges depend on the map frame's grid, so they are rebuilt only when at
          // least one changed element is a MapFrame.
          if (!elements.Any(item => item is MapFrame))
            return;

          RefreshCornersAndEdges();
        }
      }
      finally
      {
        _responding = false;
      }
    }

    /// <summary>
    /// Null arguments, a null view or a view without a layout all reach LayoutChanged as null,
    /// which it ignores.
    /// </summary>
    private void OnActiveLayoutChanged(LayoutViewEventArgs args)
    {
      LayoutChanged(args?.LayoutView?.Layout);
    }

    private void OnElementEvent(ElementEventArgs args)
    {
      // Only property and placement changes are passed on; a container that is not a Layout
      // arrives as null and ElementChanged ignores it.
      switch (args?.Hint)
      {
        case ElementEventHint.PropertyChanged:
        case ElementEventHint.PlacementChanged:
          ElementChanged(args?.Container as Layout, args?.Elements);
          break;
      }
    }

    public Layout Layout
    {
      get { return _container as Layout; }
    }
    /// <summary>
    /// Returns the static temporary map, which stays null until CreateTempContainer has built it.
    /// </summary>
    public Map TempMap
    {
      get { return _tempMap as Map; }
    }

    public bool IsActive
    {
      get { return _active; }
    }

    /// <summary>
    /// Builds, once per process, a temporary layout in a cloned repository with a rectangle map
    /// frame showing a new map, and returns it; later calls return the cached layout, and a failed
    /// build logs the error and returns null.
    /// </summary>
    internal async Task<Layout> CreateTempContainer()
    {
      if (_tempLayout != null)
        return _tempLayout;

      // _virtualRepository is assigned before the build runs, so after a failed build later calls
      // skip this block and return the still-null _tempLayout.
      if (_virtualRepository == null)
      {
        _virtualRepository = new VirtualClone();
        await QueuedTask.Run(() =>
         {
           try
           {
             // The clone is made from the current project's ID on the queued task; its
             // RepositoryID is where the layout and map are created.
             _virtualRepository.CreateClone(Project.Current.GetID(), null, true);
             var virtualRepositoryID = _virtualRepository.RepositoryID;

             var app = System.Windows.Application.Current;

             // The page is 11 high by 8.5 wide in inches; the same object is serialized for
             // creation and then assigned to the Layout's Page.
             CIMPage cimPage = new CIMPage()
             {
               Height = 11,
               Width = 8.5,
               Units = ArcGIS.Core.Geometry.LinearUnit.Inches
             };
             var payLoad = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(cimPage);

             // An empty or null path from the layout service leaves _tempLayout null and skips the
             // map and frame.
             var layoutPath = LayoutsModule.LayoutService.CreateLayout(virtualRepositoryID, payLoad);

             if (!string.IsNullOrEmpty(layoutPath))
             {
               _tempLayout = new Layout(layoutPath, virtualRepositoryID);
               if (_tempLayout != null)
               {
                 _tempLayout.Page = cimPage;

                 // The map ID is a new GUID with its hyphens removed, 32 hex characters.
                 var mfID = System.Guid.NewGuid().ToString().Replace("-", "");
                 Internal.Mapping.IInternalMapFactory factory = new Internal.Mapping.StaticMapFactory();
                 _tempMap = factory.CreateMap(virtualRepositoryID, mfID, MapType.Map, MapViewingMode.Map);
                 // Adds a rectangle map frame to the temporary layout bound to _tempMap, so the
                 // grid being styled has a frame to sit on.
                 var element = ElementFactoryInternal.CreateElement(_tempLayout, ServiceContracts.LayoutElementType.RectangleMapFrame, null, null, _tempMap, Progressor.None);
               }
             }
           }
           catch (Exception ex)
           {
             // Any failure in the build is written to the event log and swallowed; the caller sees
             // null.
             EventLog.Write(EventLog.EventType.Error, $"Create temp layout failure: {ex.Message}");
           }
         }, TaskCreationOptions.None);
      }
      return _tempLayout;
    }

    /// <summary>
    /// Activates the panel: in style mode it first awaits the temporary layout as the container,
    /// otherwise it needs an active layout view, then subscribes to element, layout and active-view
    /// events and hooks up the corner overlay.
    /// </summary>
    protected override async void Init()
    {
      base.Init();
      if (IsStyle)
      {
        // The await means the rest of Init runs after CreateTempContainer returns; _container may
        // be null if that build failed.
        _container = await CreateTempContainer();
      }
      else if (LayoutsModule.ActiveLayoutView == null)
        return;
      _active = true;
      ElementEvent.Subscribe(OnElementEvent, false);
      LayoutEvent.Subscribe(OnLayoutEvent, false);
      ActiveLayoutViewChangedEvent.Subscribe(OnActiveLayoutChanged, false);
      var corners = this?.PanelModel?.ComponentsPanel?.CornerVisibilitySection?.CornerVM;
      if (corners != null)
      {
        corners.CornerVisibilityChanged += Value_CornerVisibilityChangedAsync;
        // The corner handler is attached before the overlay controls are created, so changes made
        // through the overlay reach Value_CornerVisibilityChangedAsync.
        corners.CreateOverlayControls(true);
      }
    }

    /// <summary>
    /// Deactivates the panel in the reverse order of Init; while a query is running it returns at
    /// once, leaving _active true and every subscription in place.
    /// </summary>
    protected override void UnInit()
    {
      if (_querying)
        return;
      _active = false;
      var corners = this?.PanelModel?.ComponentsPanel?.CornerVisibilitySection?.CornerVM;
      if (corners != null)
      {
        // The overlay is cleared before the handler is detached, so any change raised by clearing
        // still reaches this panel.
        corners.ClearOverlayControls();
        corners.CornerVisibilityChanged -= Value_CornerVisibilityChangedAsync;
      }
      base.UnInit();
      LayoutEvent.Unsubscribe(OnLayoutEvent);
      ElementEvent.Unsubscribe(OnElementEvent);
      ActiveLayoutViewChangedEvent.Unsubscribe(OnActiveLayoutChanged);
    }

    /// <summary>
    /// Handler for the corner visibility control: for all corners each grid line's ticks follow the
    /// east-west or north-south flag with affinity cleared; otherwise each selected corner's flag
    /// is written into the ticks' per-corner EdgeAffinity arrays.
    /// </summary>
    private void Value_CornerVisibilityChangedAsync(object sender, EventArgs e)
    {
      // In style mode the container is not a Layout, the comparison is null == 0, and the handler
      // goes on; on a layout it stops when nothing is selected.
      if ((_container as Layout)?.SelectedElementParts?.Count() == 0)
        return;

      GridCornerVisibilityControlVM vm = sender as GridCornerVisibilityControlVM;
      if (vm == null)
        return;
      var cornerVM = this?.PanelModel?.ComponentsPanel?.CornerVisibilitySection?.CornerVM;

      if (vm.AllCorners)
      {
        SetGridLineProperty(gridLine =>
        {
          // Latitude lines follow the east-west flag and all others the north-south flag; a null
          // flag counts as hidden, and both ends share FromTick's value.
          if (gridLine.GridLineOrientation == GridLineOrientation.Latitude)
          {
            gridLine.FromTick.IsVisible = (vm.CornerVisibleEastWest.HasValue ? vm.CornerVisibleEastWest.Value : false);
            gridLine.ToTick.IsVisible = gridLine.FromTick.IsVisible;
            // Clearing EdgeAffinity makes the visibility apply at every corner rather than a
            // chosen subset.
            gridLine.FromTick.EdgeAffinity = null;
            gridLine.ToTick.EdgeAffinity = null;
          }

          else
          {
            gridLine.FromTick.IsVisible = (vm.CornerVisibleNorthSouth.HasValue ? vm.CornerVisibleNorthSouth.Value : false);
            gridLine.ToTick.IsVisible = gridLine.FromTick.IsVisible;
            gridLine.FromTick.EdgeAffinity = null;
            gridLine.ToTick.EdgeAffinity = null;
          }
        }
        );
      }
      else
      {
        SetGridLineProperty(gridLine =>
        {
          // Both ends are first made visible; which corners actually show is then carried by
          // EdgeAffinity.
          gridLine.ToTick.IsVisible = gridLine.FromTick.IsVisible = true;
          // If either tick lacks an affinity array, both are seeded with one 1 or 0 per corner
          // from every corner's current flag; for example four latitude corners with east-west
          // flags true, false, null, true give [1, 0, 0, 1].
          if (gridLine.FromTick.EdgeAffinity == null || gridLine.FromTick.EdgeAffinity.Length == 0 ||
                gridLine.ToTick.EdgeAffinity == null || gridLine.ToTick.EdgeAffinity.Length == 0)
          {
            List<int> visibility = new List<int>();
            if (gridLine.GridLineOrientation == GridLineOrientation.Latitude)
            {
              foreach (var corner in cornerVM.Corners)
                visibility.Add((corner.IsVisibleEastWest.HasValue && corner.IsVisibleEastWest.Value) ? 1 : 0);
            }
            else
            {
              foreach (var corner in cornerVM.Corners)
                visibility.Add((corner.IsVisibleNorthSouth.HasValue && corner.IsVisibleNorthSouth.Value) ? 1 : 0);
            }

            gridLine.FromTick.EdgeAffinity = visibility.ToArray();
            gridLine.ToTick.EdgeAffinity = visibility.ToArray();
          }
          // Only selected corners are overwritten; continuing the example, selecting corner 1 with
          // east-west now true turns [1, 0, 0, 1] into [1, 1, 0, 1]. An index beyond an existing
          // affinity array throws, and SetGridLineProperty then commits nothing.
          for (var i = 0; i < cornerVM.Corners.Count; i++)
          {
            if (cornerVM.Corners[i].IsSelected)
            {
              if (gridLine.GridLineOrientation == GridLineOrientation.Latitude)
              {
                gridLine.FromTick.EdgeAffinity[i] = (cornerVM.Corners[i].IsVisibleEastWest.HasValue && cornerVM.Corners[i].IsVisibleEastWest.Value) ? 1 : 0;
                gridLine.ToTick.EdgeAffinity[i] = (cornerVM.Corners[i].IsVisibleEastWest.HasValue && cornerVM.Corners[i].IsVisibleEastWest.Value) ? 1 : 0;
              }
              else
              {
                gridLine.FromTick.EdgeAffinity[i] = (cornerVM.Corners[i].IsVisibleNorthSouth.HasValue && cornerVM.Corners[i].IsVisibleNorthSouth.Value) ? 1 : 0;
                gridLine.ToTick.EdgeAffinity[i] = (cornerVM.Corners[i].IsVisibleNorthSouth.HasValue && cornerVM.Corners[i].IsVisibleNorthSouth.Value) ? 1 : 0;
              }
            }
          }
          // VisibleIndices is cleared on every line edited in per-corner mode.
          gridLine.VisibleIndices = null;
        });
      }
    }

    /// <summary>
    /// Removes the handlers of both sub-panels; the element, layout and view subscriptions are
    /// removed by UnInit, not here.
    /// </summary>
    internal override void Dispose()
    {
      OptionsPanelModel?.RemoveEvents();
      ComponentsPanelModel?.RemoveEvents();
    }

    internal override string Caption => Internal.Layouts.Properties.Resources.GraticuleOptions;

    internal bool Querying => _querying;

    /// <summary>
    /// Loads the selected map grids into the panel: it sets SingleSelection, lets the panel model
    /// read the grids, rewires the selected sub-panel's events for a single grid, then lowers
    /// _querying and runs the base query.
    /// </summary>
    internal override async Task Query()
    {
      // Needs selected elements, an active layout view unless in style mode, and at least one
      // selected CIMMapGrid part; otherwise nothing is loaded and _querying stays unchanged.
      if (_elements == null || _elements.Length < 1)
        return;
      if (LayoutsModule.ActiveLayoutView == null && !IsStyle)
        return;
      var selected = SelectedParts?.OfType<CIMMapGrid>()?.ToArray();

      if (selected == null || selected.Count() < 1)
        return;

      if ((_elements?.Length ?? 0) < 1)
        return;
      // Raised for the duration of SetProperties so values pushed into the controls are not
      // committed back to the grid.
      _querying = true;
      SingleSelection = (selected?.Count() == 1);
      NotifyPropertyChanged(nameof(SingleSelection));
      // For one grid, the selected sub-panel's events are removed before being set up again so
      // each handler is attached once; for several grids the grid name and selection state are
      // announced instead.
      if (SingleSelection)
      {
        await this.PanelModel.SetProperties(selected);
        PanelModel.SelectedSubPanel.RemoveEvents();
        PanelModel.SelectedSubPanel.SetupEvents();
      }
      else
      {
        await PanelModel.SetProperties(selected);
        NotifyPropertyChanged("GridName");
        NotifyPropertyChanged(nameof(SingleSelection));
      }
      // _querying is lowered before the components panel is announced and the base query runs, so
      // edits from that point on are committed.
      _querying = false;
      NotifyPropertyChanged(nameof(ComponentsPanelModel));
      await base.Query();
    }

    /// <summary>
    /// Init runs when the panel is shown while inactive; during a query the call ends there with a
    /// completed task, skipping both the base show and UnInit; hiding an active panel runs UnInit
    /// after the base call.
    /// </summary>
    internal override Task OnShowAsync(bool show)
    {
      if (!_active && show)
        Init();
      if (_querying)
        return Task.FromResult(0);
      var task = base.OnShowAsync(show);
      if (_active && !show)
        UnInit();
      return task;
    }

    /// <summary>
    /// Loads the active style's map grid, if the active style is one, into the panel as a single
    /// selection; _querying also stops overlapping calls.
    /// </summary>
    public async override Task QueryStyle()
    {
      if (_querying == true)
        return;

      _querying = true;
      SingleSelection = true;
      NotifyPropertyChanged(nameof(SingleSelection));

      // A style that is not a CIMMapGrid leaves the panel as it was, apart from the
      // single-selection flag.
      var style = CatalogStyleManager.ActiveStylePlugIn?.Style as CIMMapGrid;
      if (style != null)
      {
        await this.PanelModel.SetProperties(new CIMMapGrid[] { style });
        PanelModel.SelectedSubPanel.SetupEvents();
      }
      _querying = false;
      NotifyPropertyChanged(nameof(ComponentsPanelModel));
    }

    internal override string GetScrollBarVisibility()
    {
      return "Disabled";
    }

    /// <summary>
    /// The CIMMapGrid parts selected on the container layout; null when the container is not a
    /// Layout or has no selection list.
    /// </summary>
    protected override object[] SelectedParts => Layout?.SelectedElementParts?.OfType<CIMMapGrid>()?.ToArray();

    public GridPanel PanelModel
    {
      get { return _gridPanelModel; }
    }
    public GridOptionsPanelVMBase OptionsPanelModel
    {
      get { return _gridPanelModel?.OptionsPanel; }
    }
    public GridComponentsPanel ComponentsPanelModel
    {
      get { return _gridPanelModel?.ComponentsPanel; }
    }

    private string _warningMessage = "";

    /// <summary>The warning shown with the grid's options (its intervals too dense to draw); empty for none.</summary>
    public string WarningMessage
    {
      get => _warningMessage;
      set => SetProperty(ref _warningMessage, value, () => WarningMessage);
    }

    /// <summary>
    /// Set by Query and QueryStyle, which raise its change notification themselves since this
    /// auto-property does not.
    /// </summary>
    public bool SingleSelection { get; set; }
    /// <summary>
    /// True only when the component manager holds exactly one selected component; a null components
    /// panel compares null with 1 and gives false.
    /// </summary>
    public bool SingleComponentSelected
    {
      get
      {
        return this.ComponentsPanelModel?.ComponentManager.Selection.Count == 1;
      }
    }


    internal Layout CurrentLayout
    {
      get
      {
        return _container as Layout;
      }
    }


    /// <summary>
    /// Static, so the locked-intervals choice is shared by every instance and survives the panel
    /// being recreated; it starts checked.
    /// </summary>
    private static bool _lockedIntervalsChecked = true;
    public ImageSource LockedImage => System.Windows.Application.Current.Resources["ElementAspectLocked16"] as ImageSource;
    public ImageSource UnlockedImage => System.Windows.Application.Current.Resources["ElementAspectUnlocked16"] as ImageSource;
    public bool LockedIntervalsChecked
    {
      get => _lockedIntervalsChecked;
      set
      {
        // LockedIntervalsEnabled is announced only when the checked value actually changed.
        if (SetProperty(ref _lockedIntervalsChecked, value, () => LockedIntervalsChecked))
        {
          NotifyPropertyChanged(nameof(LockedIntervalsEnabled));
        }
      }
    }
    public bool LockedIntervalsEnabled => true;

    /// <summary>
    /// Static like _lockedIntervalsChecked, shared across instances and starting checked.
    /// </summary>
    private static bool _lockedTickIntervalsChecked = true;

    public bool LockedTickIntervalsChecked
    {
      get => _lockedTickIntervalsChecked;
      set
      {
        if (SetProperty(ref _lockedTickIntervalsChecked, value, () => LockedTickIntervalsChecked))
        {
          NotifyPropertyChanged(nameof(LockedTickIntervalsEnabled));
        }
      }
    }
    public bool LockedTickIntervalsEnabled => true;


    public ObservableCollection<GridComponent> Components
    {
      get { return this.ComponentsPanelModel?.ComponentManager.Components; }
    }

    /// <summary>
    /// Runs gridLineAction on each selected grid line of the first selected grid and commits the
    /// whole GridLines array; returns a completed task without committing while building or
    /// querying, when there is no grid, or when the action throws.
    /// </summary>
    protected Task SetGridLineProperty(Action<CIMGridLine> gridLineAction)
    {
      if (_creating || _querying || _initializingProperties)
        return Task.FromResult(0);

      var selected = SelectedParts?.OfType<CIMMapGrid>();
      // && binds tighter than ||, so the style's grid is used when selected is null, or when it is
      // empty in style mode; an empty selection outside style mode falls through to the next check
      // and returns.
      if (selected == null || selected.Count() < 1 && IsStyle)
        selected = new[] { CatalogStyleManager.ActiveStylePlugIn?.Style as CIMMapGrid };
      if (selected == null || selected.Count() < 1)
        return Task.FromResult(0);
      // Indexes of the grid lines selected in the components panel; they are positions in the
      // GridLines array below.
      var selectedGridLineIndices = this.PanelModel?.ComponentsPanel?.ComponentManager.SelectedGridLines();
      // Only the first grid's lines are read and edited; WriteValue then writes this one array to
      // each part it holds.
      var gridLines = selected.FirstOrDefault().GetValue<CIMGridLine[]>("GridLines");
      if (gridLines == null)
        return Task.FromResult(0);

      try
      {
        for (int i = 0; i < gridLines.Length; i++)
        {
          var gridLine = gridLines[i];
          if (selectedGridLineIndices.Contains(i))
            gridLineAction(gridLine);
        }
      }
      catch (Exception)
      {
        // Any exception from the action ends the edit here with nothing committed, even if earlier
        // lines were already changed.
        return Task.FromResult(0);
      }

      // commit the updated grid lines
      return CommitAsync("GridLines", gridLines);
    }

    /// <summary>
    /// Replaces the interval pattern on lines of the requested orientation: isLatitude true edits
    /// latitude lines, false edits longitude lines. A new CIMGridPattern is made each time, so any
    /// other settings of the previous pattern are not carried over.
    /// </summary>
    internal async Task SetIntervalAsync(double interval, bool isLatitude)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (isLatitude && gridLine.GridLineOrientation == GridLineOrientation.Latitude)
        {
          gridLine.Pattern = new CIMGridPattern();
          gridLine.Pattern.Interval = interval;
        }
        else if (!isLatitude && gridLine.GridLineOrientation == GridLineOrientation.Longitude)
        {
          gridLine.Pattern = new CIMGridPattern();
          gridLine.Pattern.Interval = interval;
        }
      });
    }

    /// <summary>
    /// Same orientation rule as SetIntervalAsync, but applied to the first interior tick's pattern;
    /// lines without interior ticks are skipped.
    /// </summary>
    internal async Task SetInteriorTickIntervalAsync(double interval, bool isLatitude)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine.InteriorTicks?.Count() > 0)
        {
          if (isLatitude && gridLine.GridLineOrientation == GridLineOrientation.Latitude)
          {
            gridLine.InteriorTicks[0].Pattern = new CIMGridPattern();
            gridLine.InteriorTicks[0].Pattern.Interval = interval;
          }
          else if (!isLatitude && gridLine.GridLineOrientation == GridLineOrientation.Longitude)
          {
            gridLine.InteriorTicks[0].Pattern = new CIMGridPattern();
            gridLine.InteriorTicks[0].Pattern.Interval = interval;
          }
        }
      });
    }

    /// <summary>
    /// Lines with no FromTick are treated as interior-tick lines and only their first interior tick
    /// changes; otherwise both exterior ticks take the length, so ToTick must be non-null whenever
    /// FromTick is.
    /// </summary>
    internal async Task SetTickLengthAsync(double tickLength)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine.FromTick == null)
        {
          if (gridLine.InteriorTicks?.Count() > 0)
          {
            gridLine.InteriorTicks[0].Length = tickLength;
          }
        }
        else
        {
          gridLine.FromTick.Length = tickLength;
          gridLine.ToTick.Length = tickLength;
        }
      });
    }

    /// <summary>
    /// Same split as SetTickLengthAsync: first interior tick for lines without FromTick, both
    /// exterior ticks otherwise.
    /// </summary>
    internal async Task SetTickOffsetAsync(double tickOffset)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine.FromTick == null)
        {
          if (gridLine.InteriorTicks?.Count() > 0)
          {
            gridLine.InteriorTicks[0].Offset = tickOffset;
          }
        }
        else
        {
          gridLine.FromTick.Offset = tickOffset;
          gridLine.ToTick.Offset = tickOffset;
        }
      });
    }

    /// <summary>
    /// Each null argument leaves its end unchanged. Latitude lines run west to east, so FromTick
    /// follows visW and ToTick visE; other lines run south to north, so FromTick follows visS and
    /// ToTick visN. For example (null, false, true, null) hides FromTick on longitude lines and
    /// shows ToTick on latitude lines.
    /// </summary>
    internal async Task SetTickVisibilityAsync(bool? visN, bool? visS, bool? visE, bool? visW)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine.FromTick != null && gridLine.ToTick != null)
        {
          if (gridLine.GridLineOrientation == GridLineOrientation.Latitude)
          {
            // East <--> West
            if (visW.HasValue)
              gridLine.FromTick.IsVisible = visW.Value;
            if (visE.HasValue)
              gridLine.ToTick.IsVisible = visE.Value;
          }
          else
          {
            // South <--> North
            if (visS.HasValue)
              gridLine.FromTick.IsVisible = visS.Value;
            if (visN.HasValue)
              gridLine.ToTick.IsVisible = visN.Value;
          }
        }
      });
    }

    /// <summary>
    /// Same end mapping as SetTickVisibilityAsync, limited to tab grid lines; other line types are
    /// skipped.
    /// </summary>
    internal async Task SetTabVisibilityAsync(bool? visN, bool? visS, bool? visE, bool? visW)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMTabGridLine && gridLine.FromTick != null && gridLine.ToTick != null)
        {
          if (gridLine.GridLineOrientation == GridLineOrientation.Latitude)
          {
            // East <--> West
            if (visW.HasValue)
              gridLine.FromTick.IsVisible = visW.Value;
            if (visE.HasValue)
              gridLine.ToTick.IsVisible = visE.Value;
          }
          else
          {
            // South <--> North
            if (visS.HasValue)
              gridLine.FromTick.IsVisible = visS.Value;
            if (visN.HasValue)
              gridLine.ToTick.IsVisible = visN.Value;
          }
        }
      });
    }
    /// <summary>
    /// Applies only to lines without FromTick, and then only to their first interior tick.
    /// </summary>
    internal async Task SetIndicateDirectionAsync(bool value)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine.FromTick == null)
        {
          if (gridLine.InteriorTicks?.Count() > 0)
          {
            gridLine.InteriorTicks[0].IndicateDirection = value;
          }

        }
      });
    }
    /// <summary>
    /// Both exterior ticks must be non-null; a null tick throws and SetGridLineProperty then
    /// commits none of the lines.
    /// </summary>
    internal async Task SetPerpendicularTicksAsync(bool value)
    {
      await SetGridLineProperty(gridLine =>
      {
        gridLine.FromTick.DrawPerpendicular = value;
        gridLine.ToTick.DrawPerpendicular = value;
      });
    }

    /// <summary>
    /// Shows or hides labels by writing 7 or 0 into each end's LineSelection, only for lines whose
    /// ElementType is Labels, with the same west/east and south/north end mapping as the tick
    /// setters. GridEndpoint is not null-checked here; a null endpoint throws and nothing is
    /// committed.
    /// </summary>
    internal async Task SetLabelVisibilityAsync(bool? visN, bool? visS, bool? visE, bool? visW)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine.FromTick != null && gridLine.ToTick != null)
        {
          if (gridLine.ElementType == GridElementType.Labels)
          {
            if (gridLine.GridLineOrientation == GridLineOrientation.Latitude)
            {
              // East <--> West
              if (visW.HasValue)
                gridLine.FromTick.GridEndpoint.LineSelection = (visW.Value ? 7 : 0);
              if (visE.HasValue)
                gridLine.ToTick.GridEndpoint.LineSelection = visE.Value ? 7 : 0;
            }
            else
            {
              // South <--> North
              if (visS.HasValue)
                gridLine.FromTick.GridEndpoint.LineSelection = visS.Value ? 7 : 0;
              if (visN.HasValue)
                gridLine.ToTick.GridEndpoint.LineSelection = visN.Value ? 7 : 0;
            }
          }
        }
      });
    }

    /// <summary>
    /// Sets tick visibility and label LineSelection (7 or 0) per end in one pass; any null argument
    /// leaves that tick or label as it was, and ends without a GridEndpoint keep only the tick
    /// change.
    /// </summary>
    internal async Task SetVisibilityAsync(
      bool? tickVisN, bool? tickVisS, bool? tickVisE, bool? tickVisW,
      bool? labelVisN, bool? labelVisS, bool? labelVisE, bool? labelVisW
      )
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine.FromTick != null && gridLine.ToTick != null)
        {
          if (gridLine.GridLineOrientation == GridLineOrientation.Latitude)
          {
            // East <--> West
            if (tickVisW.HasValue)
              gridLine.FromTick.IsVisible = tickVisW.Value;
            if (tickVisE.HasValue)
              gridLine.ToTick.IsVisible = tickVisE.Value;
            if (gridLine.FromTick.GridEndpoint != null && labelVisW.HasValue)
              gridLine.FromTick.GridEndpoint.LineSelection = (labelVisW.Value ? 7 : 0);
            if (gridLine.ToTick.GridEndpoint != null && labelVisE.HasValue)
              gridLine.ToTick.GridEndpoint.LineSelection = (labelVisE.Value ? 7 : 0);
          }
          else
          {
            // South <--> North
            if (tickVisS.HasValue)
              gridLine.FromTick.IsVisible = tickVisS.Value;
            if (tickVisN.HasValue)
              gridLine.ToTick.IsVisible = tickVisN.Value;
            if (gridLine.FromTick.GridEndpoint != null && labelVisS.HasValue)
              gridLine.FromTick.GridEndpoint.LineSelection = labelVisS.Value ? 7 : 0;
            if (gridLine.ToTick.GridEndpoint != null && labelVisN.HasValue)
              gridLine.ToTick.GridEndpoint.LineSelection = labelVisN.Value ? 7 : 0;
          }
        }
      });
    }

    /// <summary>
    /// Sets the text symbol angle of a simple, reference or custom label template; other template
    /// types are left unchanged.
    /// </summary>
    protected void SetTextSymbolAngle(CIMGridLabelTemplate labelTemplate, double angle)
    {
      var simple = labelTemplate as CIMSimpleGridLabelTemplate;
      var reference = labelTemplate as CIMReferenceGridLabelTemplate;
      var custom = labelTemplate as CIMCustomGridLabelTemplate;
      if (simple == null && reference == null && custom == null)
        return;

      // The first cast that succeeded supplies the symbol; its Symbol reference must be non-null,
      // and a symbol that is not a CIMTextSymbol gets no angle.
      CIMTextSymbol text = simple?.Symbol.Symbol as CIMTextSymbol;
      if (text == null)
        text = reference?.Symbol.Symbol as CIMTextSymbol;
      if (text == null)
        text = custom?.Symbol.Symbol as CIMTextSymbol;
      if (text != null)
      {
        text.Angle = angle;
      }
      // Simple labels can only have 1 angle where
      // custom labels can have multiple angles for each edge (we are setting all to same angle)
      if (custom != null)
        custom.EdgeLabelAngles = null;
    }

    /// <summary>
    /// Turns labels vertical (90 degrees) or horizontal (0) per end; as with visibility, latitude
    /// lines map From to west and To to east, others From to south and To to north, and a null
    /// leaves that end unchanged.
    /// </summary>
    internal async Task SetLabelVerticalAsync(bool? verticalN = null, bool? verticalS = null, bool? verticalE = null, bool? verticalW = null)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine.GridLineOrientation == GridLineOrientation.Latitude)
        {
          // East <--> West
          if (verticalW.HasValue)
            SetTextSymbolAngle(gridLine.FromTick.GridEndpoint.GridLabelTemplate, verticalW.Value ? 90 : 0);
          if (verticalE.HasValue)
            SetTextSymbolAngle(gridLine.ToTick.GridEndpoint.GridLabelTemplate, verticalE.Value ? 90 : 0);
        }
        else
        {
          // South <--> North
          if (verticalS.HasValue)
            SetTextSymbolAngle(gridLine.FromTick.GridEndpoint.GridLabelTemplate, verticalS.Value ? 90 : 0);
          if (verticalN.HasValue)
            SetTextSymbolAngle(gridLine.ToTick.GridEndpoint.GridLabelTemplate, verticalN.Value ? 90 : 0);
        }
      });
    }

    /// <summary>
    /// verticalX applies to longitude lines and verticalY to latitude lines, setting both ends of each line
    /// together.
    /// </summary>
    internal async Task SetLabelVerticalAsync(bool? verticalX = null, bool? verticalY = null)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine.GridLineOrientation == GridLineOrientation.Latitude)
        {
          // North <--> South
          if (verticalY.HasValue)
          {
            SetTextSymbolAngle(gridLine.FromTick.GridEndpoint.GridLabelTemplate, verticalY.Value ? 90 : 0);
            SetTextSymbolAngle(gridLine.ToTick.GridEndpoint.GridLabelTemplate, verticalY.Value ? 90 : 0);
          }
        }
        else // Longitude
        {
          // East <--> West
          if (verticalX.HasValue)
          {
            SetTextSymbolAngle(gridLine.FromTick.GridEndpoint.GridLabelTemplate, verticalX.Value ? 90 : 0);
            SetTextSymbolAngle(gridLine.ToTick.GridEndpoint.GridLabelTemplate, verticalX.Value ? 90 : 0);
          }
        }
      });
    }
    /// <summary>
    /// Sets DrawLabelsParallel on both ends; both ticks and their GridEndpoints must be non-null or
    /// the whole commit is skipped.
    /// </summary>
    internal async Task SetLabelsParallelAsync(bool parallel)
    {
      await SetGridLineProperty(gridLine =>
      {
        gridLine.FromTick.GridEndpoint.DrawLabelsParallel = parallel;
        gridLine.ToTick.GridEndpoint.DrawLabelsParallel = parallel;
      });
    }

    /// <summary>
    /// Sets the label offset on both ends, with the same non-null requirement as
    /// SetLabelsParallelAsync.
    /// </summary>
    internal async Task SetLabelOffsetAsync(double labelOffset)
    {
      await SetGridLineProperty(gridLine =>
      {
        gridLine.FromTick.GridEndpoint.Offset = labelOffset;
        gridLine.ToTick.GridEndpoint.Offset = labelOffset;
      });
    }

    /// <summary>
    /// Ladder and grid-zone label lines hold the template on the line itself; label and tab-label
    /// lines get it on each end whose template is a simple one, and other template types and line
    /// types are left alone.
    /// </summary>
    internal async Task SetLabelTemplateAsync(string labelTemplate)
    {
      await SetGridLineProperty(gridLine =>
      {
        // The type tests come before the ElementType test, so a ladder or grid-zone line is never
        // handled by the label branch.
        if (gridLine is CIMLadderGridLine)
        {
          ((CIMLadderGridLine)(gridLine)).DynamicStringTemplate = labelTemplate;
        }
        else if (gridLine is CIMGZDLabelGridLine)
        {
          ((CIMGZDLabelGridLine)(gridLine)).DynamicStringTemplate = labelTemplate;
        }
        else if (gridLine.ElementType == GridElementType.Labels || gridLine.ElementType == GridElementType.TabLabels)
        {
          if (gridLine.FromTick.GridEndpoint.GridLabelTemplate is CIMSimpleGridLabelTemplate fromSimple)
            fromSimple.DynamicStringTemplate = labelTemplate;
          if (gridLine.ToTick.GridEndpoint.GridLabelTemplate is CIMSimpleGridLabelTemplate toSimple)
            toSimple.DynamicStringTemplate = labelTemplate;
        }
      });
    }

    /// <summary>
    /// Only MGRS grid lines take the offset; other line types pass through unchanged and are still
    /// committed.
    /// </summary>
    internal async Task SetMGRSLabelXOffsetAsync(double offset)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMMGRSGridLine)
        {
          ((CIMMGRSGridLine)(gridLine)).XOffset = offset;
        }
      });
    }

    /// <summary>
    /// Same rule as SetMGRSLabelXOffsetAsync, for the Y offset.
    /// </summary>
    internal async Task SetMGRSLabelYOffsetAsync(double offset)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMMGRSGridLine)
        {
          ((CIMMGRSGridLine)(gridLine)).YOffset = offset;
        }
      });
    }
    /// <summary>
    /// Only MGRS grid lines take the label position.
    /// </summary>
    internal async Task SetMGRSLabelPositionAsync(MGRSLabelPosition pos)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMMGRSGridLine)
        {
          ((CIMMGRSGridLine)(gridLine)).LabelPosition = pos;
        }
      });
    }

    /// <summary>
    /// Only ladder grid lines take the X gap; the Y gap and position below follow the same rule.
    /// </summary>
    internal async Task SetLadderLabelGapXAsync(double gap)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMLadderGridLine)
        {
          ((CIMLadderGridLine)(gridLine)).GapX = gap;
        }
      });
    }

    internal async Task SetLadderLabelGapYAsync(double gap)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMLadderGridLine)
        {
          ((CIMLadderGridLine)(gridLine)).GapY = gap;
        }
      });
    }

    internal async Task SetLadderLabelPositionAsync(GridLadderLabelPosition pos)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMLadderGridLine)
        {
          ((CIMLadderGridLine)(gridLine)).Position = pos;
        }
      });
    }

    /// <summary>
    /// Moves one coordinate of each selected grid's existing custom origin: isLatitude replaces Y,
    /// otherwise X; for example (500, 200) with isLatitude true and value 350 becomes (500, 350),
    /// keeping the spatial reference.
    /// </summary>
    internal async Task SetOriginAsync(double value, bool isLatitude)
    {
      if (_creating || _querying)
        return;
      var selected = SelectedParts?.OfType<CIMMapGrid>();
      if (selected == null || selected.Count() < 1)
      {
        if (!IsStyle)
          return;
      }
      // The style's grid is used only when selected is null, not when it is empty.
      if (selected == null && IsStyle)
        selected = new[] { CatalogStyleManager.ActiveStylePlugIn?.Style as CIMMapGrid };
      if (selected != null)
      {
        foreach (var s in selected)
        {
          if (s == null)
            continue;
          // A grid without a custom origin gets null written back, so this method never creates an
          // origin.
          MapPoint customOrigin = s.GetValue<MapPoint>("CustomOrigin");
          try
          {
            if (customOrigin != null)
            {
              var x = customOrigin.X;
              var y = customOrigin.Y;
              if (isLatitude)
                y = value;
              else
                x = value;

              await QueuedTask.Run(() =>
                                  {
                                    // A new point is built on the queued task and replaces the old
                                    // one in the outer variable before it is written to the grid.
                                    customOrigin = MapPointBuilder.CreateMapPoint(x, y, customOrigin.SpatialReference);
                                  }, TaskCreationOptions.None);
            }
          }
          catch (Exception)
          {
            // An exception stops the loop with no commit; grids already given a new origin earlier
            // in the loop keep it.
            return;
          }

          s.SetValue("CustomOrigin", customOrigin);
        }
        await CommitAsync();
      }
    }

    /// <summary>
    /// With isCustomOrigin true, builds a point from x, y and sr and commits it as CustomOrigin;
    /// with false, commits null, which clears the origin.
    /// </summary>
    internal async Task SetIsCustomOriginAsync(bool isCustomOrigin, double x, double y, SpatialReference sr)
    {
      if (_creating || _querying)
        return;
      var selected = SelectedParts?.OfType<CIMMapGrid>();
      if (selected == null || selected.Count() < 1)
      {
        if (!IsStyle)
          return;
      }

      MapPoint customOrigin = null;
      try
      {
        if (isCustomOrigin)
        {
          await QueuedTask.Run(() =>
                                 {
                                   customOrigin = MapPointBuilder.CreateMapPoint(x, y, sr);
                                 }, TaskCreationOptions.None);
        }
      }
      catch (Exception)
      {
        return;
      }

      await CommitAsync("CustomOrigin", customOrigin);
    }

    /// <summary>
    /// Commits IsAutoScaled unless building or querying, or there is no grid selection outside
    /// style mode.
    /// </summary>
    internal async Task SetAutoScaleAsync(bool isAutoScale)
    {
      if (_creating || _querying)
        return;
      var selected = SelectedParts?.OfType<CIMMapGrid>();
      if (selected == null || selected.Count() < 1)
      {
        if (!IsStyle)
          return;
      }
      await CommitAsync("IsAutoScaled", isAutoScale);
    }

    /// <summary>
    /// Writes one property to every part and, when a part is also one of the first map frame's
    /// grids, to that grid object as well, so both copies stay in step; any exception is swallowed.
    /// </summary>
    internal override void WriteValue<T>(string propertyName, T value)
    {
      if (!IsStyle && (_elements == null || _elements.Count() < 1))
        return;

      var parts = _parts;
      // In style mode the active style object is the only part written.
      if (IsStyle)
        parts = new object[] { CatalogStyleManager.ActiveStylePlugIn?.Style };
      try
      {
        if (parts == null || parts.Count() < 1)
          return;
        // Only the first CIM element is checked for a map frame; without one, only the parts
        // themselves are written.
        var mapFrame = (_cimElements?.FirstOrDefault() as CIMMapFrame);

        GridComparer gridComparer = new GridComparer();

        foreach (var part in parts)
        {
          part.SetValue(propertyName, value);
          // if part is a CIMMapGrid and a Grid on the mapFrame.Grids, then update the Grid object
          if (mapFrame?.Grids?.Contains(part as CIMMapGrid, gridComparer) == true)
          {
            // The grid matched by GridComparer is looked up again with ElementPart.IsEqual and
            // written too.
            var mapGrid = mapFrame?.Grids?.Where(x => ElementPart.IsEqual(x, part)).FirstOrDefault();
            if (mapGrid != null)
              mapGrid.SetValue(propertyName, value);
          }
        }
        return;
      }
      catch (Exception)
      {
        return;
      }
    }

    /// <summary>
    /// Acts only with exactly one selected component; its name plus suffix is the tab caption
    /// looked for, and outside style mode the first main tab whose text matches exactly is selected
    /// in the element dock pane.
    /// </summary>
    internal void OnSymbolClicked(string suffix = "")
    {
      if (Components == null)
        return;
      var comps = ComponentsPanelModel?.ComponentManager;
      if (comps?.SelectedComponents.Count != 1)
        return;

      string name;

      if (IsStyle)
      {
        // SelectedComponents holds indexes into Components; in style mode an index past the end
        // leaves no name computed.
        var indexSelected = comps.SelectedComponents?.FirstOrDefault() ?? 0;
        if (indexSelected < Components.Count)
        {
          name = Components[indexSelected].Name + suffix;
        }
      }
      else
      {
        name = Components[comps.SelectedComponents.FirstOrDefault()].Name + suffix;
        var dockpane = ElementDockPaneVM.GetElementDockPane();
        if (dockpane != null)
        {
          foreach (var item in dockpane.MainTabs)
          {
            if (item.TabText == name)
            {
              dockpane.SelectedMainTab = item;
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets the spatial reference for the grid: from the first selected grid's geographic or
    /// projected coordinate system property when a grid is selected, otherwise from the map of the
    /// single selected map frame; any failure returns null.
    /// </summary>
    internal async Task<SpatialReference> GetGridSpatialReference(bool gcs)
    {
      var selected = SelectedParts?.OfType<CIMMapGrid>();
      // The style's grid is used only when selected is null; an empty selection goes to the
      // map-frame branch.
      if (selected == null && IsStyle)
        selected = new[] { CatalogStyleManager.ActiveStylePlugIn?.Style as CIMMapGrid };
      if (selected != null && selected.Count() > 0)
      {
        try
        {
          // gcs true reads GeographicCoordinateSystem, false reads ProjectedCoordinateSystem; a
          // null value returns null.
          var prop = gcs ? "GeographicCoordinateSystem" : "ProjectedCoordinateSystem";
          var cim = selected.FirstOrDefault().GetValue<ArcGIS.Core.Internal.CIM.SpatialReference>(prop);
          return await QueuedTask.Run<SpatialReference>(() =>
          {
            if (cim == null)
              return null;
            return CIMGeomertyHelper.ToCoreSpatialReference(cim);
          });
        }
        catch (Exception)
        {
          return null;
        }
      }
      else
      {
        SpatialReference spRef = null;
        // The map-frame fallback needs exactly one selected element, and it must be a MapFrame;
        // gcs true returns the geographic system of the map's spatial reference.
        if (ElementUtil.GetSelectedElements(_container)?.Count() != 1)
          return spRef;
        var mapFrame = ElementUtil.GetSelectedElements(_container)[0] as MapFrame;
        if (mapFrame == null)
          return spRef;
        try
        {
          await QueuedTask.Run(() =>
          {
            spRef = gcs ? mapFrame.Map.SpatialReference.Gcs : mapFrame.Map.SpatialReference;
          });
        }
        catch (Exception)
        {
          return null;
        }
        return spRef;
      }
    }

    #region INotifyDataErrorInfo

    /// <summary>
    /// Validation for every property name is answered by the options panel; this class adds no
    /// rules of its own.
    /// </summary>
    protected override string ValidateProperty(string propertyName)
    {
      return this.PanelModel.OptionsPanel.ValidateProperty(propertyName);
    }

    #endregion

    #region Save and Reset Properties

    internal Task SetTickSymbolAsync(CIMSymbolReference value)
    {
      return Task.FromResult(0);
    }

    internal Task SetLabelSymbolAsync(CIMSymbolReference value)
    {
      return Task.FromResult(0);
    }

    internal Task SetLineSymbolAsync(CIMSymbolReference value)
    {
      return Task.FromResult(0);
    }

    internal Task SetPointSymbolAsync(CIMSymbolReference value)
    {
      return Task.FromResult(0);
    }

    /// <summary>
    /// A null value leaves IsVisible unchanged and returns a completed task.
    /// </summary>
    internal Task SetIsVisibleAsync(bool? value)
    {
      if (value.HasValue)
        return CommitAsync("IsVisible", value.Value);
      return Task.FromResult(0);
    }

    /// <summary>
    /// Sets exterior tick and label visibility for the ends of each selected grid line; with an
    /// edge selection, each end's EdgeAffinity is rebuilt per edge, otherwise affinity is cleared
    /// and each end's visibility is set for the whole line.
    /// </summary>
    internal async Task SetExteriorTickVisibilityAsync(bool? visN, bool? visS, bool? visE, bool? visW, List<bool?> edgeSelection = null)
    {
      await SetGridLineProperty(gridLine =>
      {
        // With a selection, both ends are first shown with labels set to 7, so an end stays hidden
        // only if its rebuilt affinity ends up empty.
        if (edgeSelection?.Count > 0) // has a selection
        {
          // a selection is made
          // ensure line is visible
          gridLine.FromTick.IsVisible = true;
          if (gridLine.FromTick.GridEndpoint != null)
            gridLine.FromTick.GridEndpoint.LineSelection = 7;

          gridLine.ToTick.IsVisible = true;
          if (gridLine.ToTick.GridEndpoint != null)
            gridLine.ToTick.GridEndpoint.LineSelection = 7;

          if (gridLine.GridLineOrientation == GridLineOrientation.Latitude)
          {
            // W <--> E
            var selPoints = ApplyToSelectedEdges(visW, edgeSelection, gridLine.FromTick);
            gridLine.FromTick.EdgeAffinity = selPoints.ToArray();
            // An empty set means no edge shows this end, so the tick is hidden and its label
            // LineSelection becomes 0.
            if (selPoints.Count == 0)
            {
              gridLine.FromTick.IsVisible = false;
              if (gridLine.FromTick.GridEndpoint != null)
                gridLine.FromTick.GridEndpoint.LineSelection = 0;
            }

            selPoints = ApplyToSelectedEdges(visE, edgeSelection, gridLine.ToTick);
            gridLine.ToTick.EdgeAffinity = selPoints.ToArray();
            if (selPoints.Count == 0)
            {
              gridLine.ToTick.IsVisible = false;
              if (gridLine.ToTick.GridEndpoint != null)
                gridLine.ToTick.GridEndpoint.LineSelection = 0;
            }
          }
          else
          {
            // S <--> N
            var selPoints = ApplyToSelectedEdges(visS, edgeSelection, gridLine.FromTick);
            gridLine.FromTick.EdgeAffinity = selPoints.ToArray();
            if (selPoints.Count == 0)
            {
              gridLine.FromTick.IsVisible = false;
              if (gridLine.FromTick.GridEndpoint != null)
                gridLine.FromTick.GridEndpoint.LineSelection = 0;
            }
            selPoints = ApplyToSelectedEdges(visN, edgeSelection, gridLine.ToTick);
            gridLine.ToTick.EdgeAffinity = selPoints.ToArray();
            if (selPoints.Count == 0)
            {
              gridLine.ToTick.IsVisible = false;
              if (gridLine.ToTick.GridEndpoint != null)
                gridLine.ToTick.GridEndpoint.LineSelection = 0;
            }
          }
        }
        else
        {
          // no selection, all edges
          gridLine.FromTick.EdgeAffinity = null;
          gridLine.ToTick.EdgeAffinity = null;

          if (gridLine.GridLineOrientation == GridLineOrientation.Latitude)
          {
            // W<-->E
            if (visW.HasValue)
            {
              gridLine.FromTick.IsVisible = visW.Value;
              if (gridLine.FromTick.GridEndpoint != null)
                gridLine.FromTick.GridEndpoint.LineSelection = 7;
            }
            if (visE.HasValue)
            {
              gridLine.ToTick.IsVisible = visE.Value;
              if (gridLine.ToTick.GridEndpoint != null)
                gridLine.ToTick.GridEndpoint.LineSelection = 7;
            }
          }
          else
          {
            // S<-->N
            if (visS.HasValue)
            {
              gridLine.FromTick.IsVisible = visS.Value;
              if (gridLine.FromTick.GridEndpoint != null)
                gridLine.FromTick.GridEndpoint.LineSelection = 7;
            }
            if (visN.HasValue)
            {
              gridLine.ToTick.IsVisible = visN.Value;
              if (gridLine.ToTick.GridEndpoint != null)
                gridLine.ToTick.GridEndpoint.LineSelection = 7;
            }
          }
        }

      });
    }

    internal async Task SetVerticalLabelsAsync0(bool? vertical, List<bool?> edgeSelection = null)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (edgeSelection?.Count > 0) // has a selection
        {
          if (gridLine.FromTick.GridEndpoint != null)
            SetTextSymbolAngle(gridLine.FromTick.GridEndpoint.GridLabelTemplate, vertical.Value ? 90 : 0);

          if (gridLine.ToTick.GridEndpoint != null)
            SetTextSymbolAngle(gridLine.ToTick.GridEndpoint.GridLabelTemplate, vertical.Value ? 90 : 0);

          var selPoints = ApplyToSelectedEdges(vertical, edgeSelection, gridLine.FromTick);
          gridLine.FromTick.EdgeAffinity = selPoints.ToArray();
          if (selPoints.Count == 0 && gridLine.FromTick.GridEndpoint != null)
            SetTextSymbolAngle(gridLine.FromTick.GridEndpoint.GridLabelTemplate, vertical.Value ? 90 : 0);

          selPoints = ApplyToSelectedEdges(vertical, edgeSelection, gridLine.ToTick);
          gridLine.ToTick.EdgeAffinity = selPoints.ToArray();
          if (selPoints.Count == 0 && gridLine.ToTick.GridEndpoint != null)
            SetTextSymbolAngle(gridLine.ToTick.GridEndpoint.GridLabelTemplate, vertical.Value ? 90 : 0);
        }
        else
        {
          // no selection, all edges
          gridLine.FromTick.EdgeAffinity = null;
          gridLine.ToTick.EdgeAffinity = null;

          if (vertical.HasValue)
          {
            if (gridLine.FromTick.GridEndpoint != null)
              SetTextSymbolAngle(gridLine.FromTick.GridEndpoint.GridLabelTemplate, vertical.Value ? 90 : 0);

            if (gridLine.ToTick.GridEndpoint != null)
              SetTextSymbolAngle(gridLine.ToTick.GridEndpoint.GridLabelTemplate, vertical.Value ? 90 : 0);
          }
        }
      });
    }
    /// <summary>
    /// Turns labels vertical or horizontal; with an edge selection it writes per-edge angles into
    /// custom label templates, otherwise it clears affinity and sets one angle on each end.
    /// </summary>
    internal async Task SetVerticalLabelsAsync(bool? vertical, List<bool?> edgeSelection = null)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (edgeSelection?.Count > 0) // has a selection
        {
          // Per-edge angles are written only when both ends use custom label templates; lines with
          // any other template are left unchanged in this branch.
          var fromTick = gridLine.FromTick.GridEndpoint.GridLabelTemplate as CIMCustomGridLabelTemplate;
          var toTick = gridLine.ToTick.GridEndpoint.GridLabelTemplate as CIMCustomGridLabelTemplate;
          if (fromTick != null && toTick != null)
          {
            // Angles start from FromTick's existing array, or one 0 per edge when there is none;
            // ToTick's own array is not read and is replaced below.
            var angles = new List<double>();
            if (fromTick.EdgeLabelAngles != null)
            {
              foreach (var angle in fromTick.EdgeLabelAngles)
              {
                angles.Add(angle);
              }
            }
            // initialize if not done yet
            if (angles.Count == 0)
            {
              angles = new List<double> { };
              for (var i = 0; i < edgeSelection.Count; i++)
                angles.Add(0);
            }
            // expects edges to be ordered the same
            var idx = 0;
            // Selected edges take 90 for vertical or 0 for horizontal, and others keep their
            // angle. For example existing [0, 90, 0, 0], selection [true, false, null, false] and
            // vertical true give [90, 90, 0, 0]. A selection longer than the existing array
            // throws, and nothing is committed.
            foreach (var edge in edgeSelection)
            {
              if (edge.HasValue && edge.Value)
              {
                if (vertical.HasValue && vertical.Value)
                  angles[idx] = 90;
                else if (vertical.HasValue)
                  angles[idx] = 0;
              }
              idx++;
            }
            // Both ends receive separate copies of the same angles.
            fromTick.EdgeLabelAngles = angles.ToArray();
            toTick.EdgeLabelAngles = angles.ToArray();
          }
        }
        else
        {
          // no selection, all edges
          gridLine.FromTick.EdgeAffinity = null;
          gridLine.ToTick.EdgeAffinity = null;

          // Without a selection, SetTextSymbolAngle also clears any custom EdgeLabelAngles, so
          // per-edge angles are lost; a null vertical changes only the affinity.
          if (vertical.HasValue)
          {
            if (gridLine.FromTick.GridEndpoint != null)
              SetTextSymbolAngle(gridLine.FromTick.GridEndpoint.GridLabelTemplate, vertical.Value ? 90 : 0);

            if (gridLine.ToTick.GridEndpoint != null)
              SetTextSymbolAngle(gridLine.ToTick.GridEndpoint.GridLabelTemplate, vertical.Value ? 90 : 0);
          }
        }
      });
    }

    /// <summary>
    /// Returns the edge indexes at which a tick end should show: it starts from the tick's
    /// EdgeAffinity, or every edge index when there is none, then adds each selected edge when
    /// visDir is true and removes it when false.
    /// </summary>
    private static HashSet<int> ApplyToSelectedEdges(bool? visDir, List<bool?> edgeSelection, CIMExteriorTick tick)
    {
      HashSet<int> selPoints = new HashSet<int>();
      // No affinity means the end shows on every edge, so the start set is 0 to
      // edgeSelection.Count - 1; with three edges that is {0, 1, 2}.
      if (tick.EdgeAffinity == null || tick.EdgeAffinity.Length == 0)
      {
        for (var i = 0; i < edgeSelection.Count; i++)
        {
          selPoints.Add(i);
        }
      }
      else
      {
        foreach (var pts in tick.EdgeAffinity)
          selPoints.Add(pts);
      }

      for (var i = 0; i < edgeSelection.Count; i++)
      {
        // A null entry in the selection, or a null visDir, leaves that index as it was; a null
        // visDir therefore returns the start set unchanged.
        if (edgeSelection[i].HasValue && visDir.HasValue)
        {
          if (edgeSelection[i].Value)
          {
            if (visDir.Value)
              selPoints.Add(i);
            else
              selPoints.Remove(i);
          }
        }
      }
      return selPoints;
    }

    /// <summary>
    /// A null value leaves the setting unchanged; otherwise it is committed under the property name
    /// EdgeMinimumLength.
    /// </summary>
    internal Task SetEdgeMinimumDistanceAsync(double? value)
    {
      if (value.HasValue)
        return CommitAsync("EdgeMinimumLength", value.Value);
      return Task.FromResult(0);
    }

    /// <summary>
    /// A null value leaves MaxInteriorAngle unchanged.
    /// </summary>
    internal Task SetMaxInteriorAngleAsync(double? value)
    {
      if (value.HasValue)
        return CommitAsync("MaxInteriorAngle", value.Value);
      return Task.FromResult(0);
    }

    #region GZD

    /// <summary>
    /// Edits the top vertical label position of grid-zone label lines: all three arguments null
    /// remove the position, otherwise a null position is created first and only the supplied values
    /// are set. For example (null, 2.5, null) on a line without one gives a new position with
    /// OffsetX 2.5 and the other fields at their defaults.
    /// </summary>
    internal async Task SetGZDVertTopPropertiesAsync(
      bool? visN, double? offsetX, double? offsetY)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMGZDLabelGridLine)
        {
          var s = gridLine as CIMGZDLabelGridLine;

          if (visN == null && offsetX == null && offsetY == null)
          {
            // if visN, offsetX and offsetY are null
            // set the VerticalTopPosition to null
            s.VerticalTopPosition = null;
          }

          else
          {
            if (s.VerticalTopPosition == null)
              s.VerticalTopPosition = new CIMGridZoneLabelPosition();

            if (visN.HasValue)
              s.VerticalTopPosition.Visible = visN.Value;

            if (offsetX.HasValue)
              s.VerticalTopPosition.OffsetX = offsetX.Value;

            if (offsetY.HasValue)
              s.VerticalTopPosition.OffsetY = offsetY.Value;

          }

        }
      });
    }

    /// <summary>
    /// Same rules as SetGZDVertTopPropertiesAsync, applied to the vertical center position.
    /// </summary>
    internal async Task SetGZDVertCenterPropertiesAsync(
     bool? visN, double? offsetX, double? offsetY)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMGZDLabelGridLine)
        {
          var s = gridLine as CIMGZDLabelGridLine;

          if (visN == null && offsetX == null && offsetY == null)
          {
            // if visN, offsetX and offsetY are null
            // set the VerticalCenterPosition to null
            s.VerticalCenterPosition = null;
          }

          else
          {
            if (s.VerticalCenterPosition == null)
              s.VerticalCenterPosition = new CIMGridZoneLabelPosition();

            if (visN.HasValue)
              s.VerticalCenterPosition.Visible = visN.Value;

            if (offsetX.HasValue)
              s.VerticalCenterPosition.OffsetX = offsetX.Value;

            if (offsetY.HasValue)
              s.VerticalCenterPosition.OffsetY = offsetY.Value;
          }
        }
      });
    }

    /// <summary>
    /// Same rules as SetGZDVertTopPropertiesAsync, applied to the vertical bottom position.
    /// </summary>
    internal async Task SetGZDVertBottomPropertiesAsync(
      bool? visN, double? offsetX, double? offsetY)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMGZDLabelGridLine)
        {
          var s = gridLine as CIMGZDLabelGridLine;

          if (visN == null && offsetX == null && offsetY == null)
          {
            // if visN, offsetX and offsetY are null
            // set the VerticalBottomPosition to null
            s.VerticalBottomPosition = null;
          }

          else
          {
            if (s.VerticalBottomPosition == null)
              s.VerticalBottomPosition = new CIMGridZoneLabelPosition();

            if (visN.HasValue)
              s.VerticalBottomPosition.Visible = visN.Value;

            if (offsetX.HasValue)
              s.VerticalBottomPosition.OffsetX = offsetX.Value;

            if (offsetY.HasValue)
              s.VerticalBottomPosition.OffsetY = offsetY.Value;
          }
        }
      });
    }

    /// <summary>
    /// Same rules as SetGZDVertTopPropertiesAsync, applied to the horizontal left position.
    /// </summary>
    internal async Task SetGZDHorzLeftPropertiesAsync(
      bool? visN, double? offsetX, double? offsetY)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMGZDLabelGridLine)
        {
          var s = gridLine as CIMGZDLabelGridLine;

          if (visN == null && offsetX == null && offsetY == null)
          {
            // if visN, offsetX and offsetY are null
            // set the HorizontalLeftPosition to null
            s.HorizontalLeftPosition = null;
          }

          else
          {
            if (s.HorizontalLeftPosition == null)
              s.HorizontalLeftPosition = new CIMGridZoneLabelPosition();

            if (visN.HasValue)
              s.HorizontalLeftPosition.Visible = visN.Value;

            if (offsetX.HasValue)
              s.HorizontalLeftPosition.OffsetX = offsetX.Value;

            if (offsetY.HasValue)
              s.HorizontalLeftPosition.OffsetY = offsetY.Value;
          }
        }
      });
    }

    /// <summary>
    /// Same rules as SetGZDVertTopPropertiesAsync, applied to the horizontal center position.
    /// </summary>
    internal async Task SetGZDHorzCenterPropertiesAsync(
      bool? visN, double? offsetX, double? offsetY)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMGZDLabelGridLine)
        {
          var s = gridLine as CIMGZDLabelGridLine;

          if (visN == null && offsetX == null && offsetY == null)
          {
            // if visN, offsetX and offsetY are null
            // set the HorizontalCenterPosition to null
            s.HorizontalCenterPosition = null;
          }

          else
          {
            if (s.HorizontalCenterPosition == null)
              s.HorizontalCenterPosition = new CIMGridZoneLabelPosition();

            if (visN.HasValue)
              s.HorizontalCenterPosition.Visible = visN.Value;

            if (offsetX.HasValue)
              s.HorizontalCenterPosition.OffsetX = offsetX.Value;

            if (offsetY.HasValue)
              s.HorizontalCenterPosition.OffsetY = offsetY.Value;
          }
        }
      });
    }

    /// <summary>
    /// Same rules as SetGZDVertTopPropertiesAsync, applied to the horizontal right position.
    /// </summary>
    internal async Task SetGZDHorzRightPropertiesAsync(
      bool? visN, double? offsetX, double? offsetY)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMGZDLabelGridLine)
        {
          var s = gridLine as CIMGZDLabelGridLine;

          if (visN == null && offsetX == null && offsetY == null)
          {
            // if visN, offsetX and offsetY are null
            // set the HorizontalRightPosition to null
            s.HorizontalRightPosition = null;
          }

          else
          {
            if (s.HorizontalRightPosition == null)
              s.HorizontalRightPosition = new CIMGridZoneLabelPosition();

            if (visN.HasValue)
              s.HorizontalRightPosition.Visible = visN.Value;

            if (offsetX.HasValue)
              s.HorizontalRightPosition.OffsetX = offsetX.Value;

            if (offsetY.HasValue)
              s.HorizontalRightPosition.OffsetY = offsetY.Value;
          }
        }
      });
    }

    #endregion

    # region contiguous and condensed

    /// <summary>
    /// Only tab grid lines, contiguous or condensed, take the alternating flag.
    /// </summary>
    internal async Task SetAlternatingSymbolsAsync(bool alt)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMTabGridLine)
        {
          var s = gridLine as CIMTabGridLine;
          s.AlternatingSymbols = alt;
        }
      });
    }

    /// <summary>
    /// Height applies to every tab grid line, contiguous or condensed.
    /// </summary>
    internal async Task SetTabHeightAsync(double height)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMTabGridLine)
        {
          var s = gridLine as CIMTabGridLine;
          s.Height = height;
        }
      });
    }

    /// <summary>
    /// Width exists only on condensed tab lines; contiguous ones are skipped.
    /// </summary>
    internal async Task SetTabWidthAsync(double width)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMCondensedTabGridLine)
        {
          var s = gridLine as CIMCondensedTabGridLine;
          s.Width = width;
        }
      });
    }

    /// <summary>
    /// The main symbol is set on the line itself, and only for tab grid lines.
    /// </summary>
    internal async Task SetTabSymbolAsync(CIMSymbolReference symbol)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMTabGridLine)
        {
          gridLine.Symbol = symbol;
        }
      });
    }
    internal async Task SetTabAltSymbolAsync(CIMSymbolReference symbol)
    {
      await SetGridLineProperty(gridLine =>
      {
        if (gridLine is CIMTabGridLine)
        {
          (gridLine as CIMTabGridLine).AlternatingSymbol = symbol;
        }
      });
    }

    /// <summary>
    /// Sets the contiguous tab type on selected tab lines, turning condensed tab lines into
    /// contiguous ones; it edits the GridLines array directly because entries may be replaced by
    /// new objects of another type.
    /// </summary>
    internal async Task SetContiguousTabTypeAsync(ContiguousTabType tabType)
    {
      // Only a running query stops this method; unlike SetGridLineProperty it does not check
      // _creating.
      if (Querying)
        return;

      var selected = SelectedParts?.OfType<CIMMapGrid>();
      // Same precedence as in SetGridLineProperty: the style's grid is used when selected is null,
      // or empty in style mode.
      if (selected == null || selected.Count() < 1 && IsStyle)
        selected = new[] { CatalogStyleManager.ActiveStylePlugIn?.Style as CIMMapGrid };
      if (selected == null || selected.Count() < 1)
        return;

      var selectedGridLineIndices = this.PanelModel?.ComponentsPanel?.ComponentManager.SelectedGridLines();
      var gridLines = selected.FirstOrDefault().GetValue<CIMGridLine[]>("GridLines");
      if (gridLines == null)
        return;

      try
      {
        for (int i = 0; i < gridLines.Length; i++)
        {
          var gridLine = gridLines[i];
          if (selectedGridLineIndices.Contains(i))
          {
            var condensedTabGridLine = gridLine as CIMCondensedTabGridLine;
            var contiguousTabGridLine = gridLine as CIMContiguousTabGridLine;
            if (contiguousTabGridLine != null)
            {
              contiguousTabGridLine.ContiguousTab = tabType;
            }
            else if (condensedTabGridLine != null)
            {
              // The new line copies the listed fields from the condensed one, sharing the same
              // tick and symbol objects; the condensed Width and any field not listed are not
              // carried over.
              gridLine = new CIMContiguousTabGridLine
              {
                AlternatingSymbol = condensedTabGridLine.AlternatingSymbol,
                AlternatingSymbols = condensedTabGridLine.AlternatingSymbols,
                ContiguousTab = tabType,
                ElementType = condensedTabGridLine.ElementType,
                FromTick = condensedTabGridLine.FromTick,
                GridLineOrientation = condensedTabGridLine.GridLineOrientation,
                Height = condensedTabGridLine.Height,
                InteriorTicks = condensedTabGridLine.InteriorTicks,
                Name = condensedTabGridLine.Name,
                Pattern = condensedTabGridLine.Pattern,
                Symbol = condensedTabGridLine.Symbol,
                ToTick = condensedTabGridLine.ToTick
              };
              gridLines[i] = gridLine;
            }
          }
        }
      }
      catch (Exception)
      {
        // Any exception ends the method with nothing committed.
        return;
      }

      // commit the updated grid lines
      await CommitAsync("GridLines", gridLines);
    }

    /// <summary>
    /// Sets the condensed tab type on selected tab lines, turning contiguous tab lines into
    /// condensed ones with the listed fields copied.
    /// </summary>
    internal async Task SetCondensedTabTypeAsync(CondensedTabType tabType, double? width = null)
    {
      if (Querying)
        return;

      var selected = SelectedParts?.OfType<CIMMapGrid>();
      if (selected == null || selected.Count() < 1 && IsStyle)
        selected = new[] { CatalogStyleManager.ActiveStylePlugIn?.Style as CIMMapGrid };
      if (selected == null || selected.Count() < 1)
        return;

      var selectedGridLineIndices = this.PanelModel?.ComponentsPanel?.ComponentManager.SelectedGridLines();
      var gridLines = selected.FirstOrDefault().GetValue<CIMGridLine[]>("GridLines");
      if (gridLines == null)
        return;
      try
      {
        for (int i = 0; i < gridLines.Length; i++)
        {
          var gridLine = gridLines[i];
          if (selectedGridLineIndices.Contains(i))
          {
            var condensedTabGridLine = gridLine as CIMCondensedTabGridLine;
            var contiguousTabGridLine = gridLine as CIMContiguousTabGridLine;
            if (condensedTabGridLine != null)
            {
              condensedTabGridLine.CondensedTab = tabType;
            }
            else if (contiguousTabGridLine != null)
            {
              // A converted line's width is the width argument or, when null, the old line's
              // Height; for example a contiguous line of Height 12 with no width given becomes a
              // condensed line of Width 12.
              gridLine = new CIMCondensedTabGridLine
              {
                AlternatingSymbol = contiguousTabGridLine.AlternatingSymbol,
                AlternatingSymbols = contiguousTabGridLine.AlternatingSymbols,
                CondensedTab = tabType,
                ElementType = contiguousTabGridLine.ElementType,
                FromTick = contiguousTabGridLine.FromTick,
                GridLineOrientation = contiguousTabGridLine.GridLineOrientation,
                Height = contiguousTabGridLine.Height,
                InteriorTicks = contiguousTabGridLine.InteriorTicks,
                Name = contiguousTabGridLine.Name,
                Pattern = contiguousTabGridLine.Pattern,
                Symbol = contiguousTabGridLine.Symbol,
                ToTick = contiguousTabGridLine.ToTick,
                Width = width ?? contiguousTabGridLine.Height
              };
              gridLines[i] = gridLine;
            }
          }
        }
      }
      catch (Exception)
      {
        return;
      }

      // commit the updated grid lines
      await CommitAsync("GridLines", gridLines);
    }
    #endregion

    #endregion

    /// <summary>
    /// Writes the value to the parts through WriteValue, then commits the active style in style
    /// mode or the layout otherwise.
    /// </summary>
    internal async Task CommitAsync<T>(string propName, T value)
    {
      WriteValue(propName, value);
      if (IsStyle)
        CatalogStyleManager.ActiveStylePlugIn?.Commit();
      else
        await CommitAsync();
    }
  }
}
