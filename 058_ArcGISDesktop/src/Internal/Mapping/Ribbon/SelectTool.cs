/*
 * Implements the map selection tools: a base tool that sketches a rectangle and subclasses that
 * change the sketch shape and cursor. Activation checks the active pane and view, records the tool
 * as the last selection tool, subscribes to map selection changes and installs selection feedback
 * and the selection chip; deactivation removes them again. Each mouse press stores the modifier
 * keys in static fields that the chip reads, and keys drive the chip while it is open.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Feedback;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  public class SelectTool : ViewerPaneToolBase
  {
    protected SelectionType _selectionType;
    protected SketchGeometryType _sketchType;
    private ArcGIS.Core.Events.SubscriptionToken _SelectionChangedToken;
    private static SelectTool _this = null;
    private static bool _shiftKey = false;
    private static bool _ctrlKey = false;

    /// <summary>
    /// Maps a tool ID to its sketch shape. The line and trace tools both sketch lines, and an
    /// unknown or null ID falls back to Rectangle.
    /// </summary>
    public static SketchGeometryType GetSketchTypeByTool(string id)
    {
      if (id == "esri_mapping_selectByRectangleTool")
        return SketchGeometryType.Rectangle;
      if (id == "esri_mapping_selectByPolygonTool")
        return SketchGeometryType.Polygon;
      if (id == "esri_mapping_selectByLassoTool")
        return SketchGeometryType.Lasso;
      if (id == "esri_mapping_selectByCircleTool")
        return SketchGeometryType.Circle;
      if (id == "esri_mapping_selectByLineTool" || id == "esri_mapping_selectByTraceTool")
        return SketchGeometryType.Line;
      return SketchGeometryType.Rectangle;
    }

    public SelectTool()
      : base()
    {
      _this = this;
      _sketchType = SketchGeometryType.Rectangle;
      _cursorFile = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByRectangle.cur";
      // The menu is chosen from the active view each time it opens. Local and global scenes get
      // the 3D selection menu; 2D views, and the case with no active view, get the 2D menu.
      InitContextMenu("esri_mapping_selection2DContextMenu", "", (p) =>
      {
        if (MappingModule.ActiveMapViewInternal != null)
        {
          if (MappingModule.ActiveMapViewInternal.MapViewingMode == MapViewingMode.SceneLocal ||
            MappingModule.ActiveMapViewInternal.MapViewingMode == MapViewingMode.SceneGlobal)
            return Task.FromResult(Tuple.Create("esri_mapping_selection3DContextMenu", ""));
        }
        return Task.FromResult(Tuple.Create("esri_mapping_selection2DContextMenu", ""));
      });

    }

    protected bool SelectionChipOpen
    {
      get
      {
        return MappingModule.ActiveMapViewInternal?.SelectionChipDisplayed == true;
      }
    }

    /// <summary>
    /// Acts only on changes to the active view's map, and only when a point selection returned no
    /// features. The interactive analysis pane's menu hit test then picks which analysis properties
    /// to open. Any hit other than None also switches to the exploratory analysis interaction tool.
    /// </summary>
    protected virtual async void SelectionChanged(MapSelectionChangedEventArgs e)
    {
      var activeMap = MappingModule.ActiveMapViewInternal;
      if (activeMap == null || e.Map != MappingModule.ActiveMapViewInternal.Map)
        return;

      if (e.Selection == null || e.Selection.Count == 0)
      {
        if (e.IsPointSelection == true)
        {
          var exploAnalysisAndType = MappingModule.Current.InteractiveAnalysisPaneVM?.MenuHitTest() ??
            ExploratoryAnalysisType.None;

          if (exploAnalysisAndType == ExploratoryAnalysisType.LineOfSight)
          {
            MappingModule.Current.OpenLineOfSightProperties();
          }
          else if (exploAnalysisAndType == ExploratoryAnalysisType.ThreatDome)
          {
            MappingModule.Current.OpenViewDomeProperties();
          }
          else if (exploAnalysisAndType == ExploratoryAnalysisType.Viewshed)
          {
            MappingModule.Current.OpenViewshedProperties();
          }
          else if (exploAnalysisAndType == ExploratoryAnalysisType.SliceRect)
          {
            MappingModule.Current.OpenSliceRectProperties();
          }
          else if (exploAnalysisAndType == ExploratoryAnalysisType.SliceBox)
          {
            MappingModule.Current.OpenSliceBoxProperties();
          }
          else if (exploAnalysisAndType == ExploratoryAnalysisType.SliceCylinder)
          {
            MappingModule.Current.OpenSliceCylinderProperties();
          }
          else if (exploAnalysisAndType == ExploratoryAnalysisType.SliceSphere)
          {
            MappingModule.Current.OpenSliceSphereProperties();
          }
          else if (exploAnalysisAndType == ExploratoryAnalysisType.CutAndFillRect ||
                   exploAnalysisAndType == ExploratoryAnalysisType.CutAndFillPolygon)
          {
            MappingModule.Current.OpenCutFillProperties();
          }
          if (exploAnalysisAndType != ExploratoryAnalysisType.None)
            await FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploratoryAnalysisInteractionTool");
        }
      }
    }

    protected override Task OnActivateAsync(bool active)
    {
      try
      {
        // The cursor is loaded once per instance from _cursorFile. Any failure reading the
        // resource falls back to the arrow cursor.
        if (_cursor == null)
          _cursor = new Cursor(System.Windows.Application.GetResourceStream(new Uri(_cursorFile, UriKind.Relative)).Stream);
      }
      catch
      {
        _cursor = Cursors.Arrow;
      }

      var currentViewModel = (
       FrameworkApplication.Panes?.ActivePane as ViewerPaneViewModel);
      // When the active pane is not a viewer pane, a map pane leaves the tool active without
      // further setup, while any other pane deactivates it.
      if (active && (currentViewModel == null))
      {
        if (FrameworkApplication.Panes.ActivePane is IMapPane)
          return Task.FromResult(0);
        return DeactivateTool();
      }
      if (active && (currentViewModel != null && !currentViewModel.IsViewerPaneInitialized))
      {
        // A viewer pane that is not yet initialized still records this tool as the last selection
        // tool, so the button in SelectContext follows it, but the rest of setup is skipped.
        MappingModule.SetLastSelectionTool(ID);
        return Task.FromResult(false);
      }

      View vm = null;
      if (currentViewModel != null)
      {
        vm = currentViewModel.GetActiveView();
        // In a 2D map view the box, sphere and cylinder tools are refused, and so is the line tool
        // while the method is Contains. Because lockSelection needs a 2D MapViewInternal, vm is
        // non-null when SetCursor runs.
        var lockSelection = ((vm as MapViewInternal)?.Is2D == true && (this is SelectByBoxTool || this is SelectBySphereTool ||
            this is SelectByCylinderTool ||
            (this is SelectByLineTool && MappingModule.Internal.SelectionSettings.SelectionMethod == SelectionMethod.Contains)));
        if (active && ((vm == null) || !vm.IsViewerCreated || lockSelection))
        {
          if (lockSelection)
            vm.SetCursor(null);
          return DeactivateTool();
        }
      }

      if (active)
      {
        _this = this;
        MappingModule.SetLastSelectionTool(ID);
        // The token check stops repeated activations from subscribing SelectionChanged twice.
        // OnDeactivateImpl clears the token.
        if (_SelectionChangedToken == null)
          _SelectionChangedToken = MapSelectionChangedEvent.Subscribe(SelectionChanged);

        vm.UserInputMode = UserInputMode.Default;
        // The chip gets delegates rather than values, so it reads the click location and modifier
        // keys at the moment it uses them.
        vm.Feedback = new SelectionFeedback(vm, _selectionType, _sketchType, false, (ee) =>
          {
          });
        vm.Feedback.Cursor = _cursor;
        (vm as MapViewInternal)?.ActivateSelectionChip(() => ClickLocation, () => ShiftKey, () => CtrlKey, null);
      }
      else
      {
        // Leaving the tool first unsubscribes from selection changes, then removes the chip and
        // restores the view's input mode and feedback.
        OnDeactivateImpl();
        if (vm != null)
        {
          (vm as MapViewInternal)?.DeactivateSelectionChip();
          vm.ResetUserInputMode();
          vm.Feedback = null;
        }
      }
      return base.OnActivateAsync(active);
    }

    protected void SetLastSelectionID()
    {
      MappingModule.SetLastSelectionTool(ID);
    }

    protected override Task OnDeactivateImpl()
    {
      MapSelectionChangedEvent.Unsubscribe(_SelectionChangedToken);
      _SelectionChangedToken = null;
      return Task.FromResult(0);
    }

    protected override Task OnKeyDownAsync(KeyEventArgs k, Point p)
    {
      // Keys are handled only while the chip is shown: Enter closes it and Tab moves to the next
      // listed feature.
      if (SelectionChipOpen)
      {
        if (k.Key == Key.Enter)
        {
          k.Handled = true;
          MappingModule.ActiveMapViewInternal?.SelectionChip?.RemoveSelectionChip();
        }
        else if (k.Key == Key.Tab)
        {
          k.Handled = true;
          return MappingModule.ActiveMapViewInternal?.SelectionChip?.SelectNextItem() ?? Task.CompletedTask;
        }
      }
      return Task.CompletedTask;
    }

    protected override void OnMouseDown(MouseButtonEventArgs e)
    {
      base.OnMouseDown(e);
      // The state is sampled at press time into static fields shared by all selection tool
      // instances, which ShiftKey and CtrlKey expose.
      _shiftKey = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
      _ctrlKey = Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
    }

    internal static bool ShiftKey
    {
      get
      {
        return _shiftKey;
      }
    }

    internal static bool CtrlKey
    {
      get
      {
        return _ctrlKey;
      }
    }
  }

  public class SelectByLineTool : SelectTool
  {
    public SelectByLineTool()
      : base()
    {
      _cursorFile = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByLine.cur";
      _sketchType = SketchGeometryType.Line;
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();

      // Enabled in scenes and when no view is active, but in a 2D view only while the selection
      // method is Intersects.
      var enabled = MappingModule.ActiveMapViewInternal?.Is2D != true ||
          MappingModule.Internal.SelectionSettings.SelectionMethod == SelectionMethod.Intersects;

      // Acts only when the state flips. Disabling while a line tool is active clears the cursor
      // and deactivates it. Re-enabling while the line tool is still the current tool ID sets it
      // again, so it reactivates.
      if (enabled != Enabled)
      {
        Enabled = enabled;

        if (!enabled)
        {
          if (FrameworkApplication.ActiveTool is SelectByLineTool)
          {
            MappingModule.ActiveMapViewInternal?.SetCursor(null);
            DeactivateTool();
          }
        }
        else
        {
          if (FrameworkApplication.CurrentTool == "esri_mapping_selectByLineTool")
            FrameworkApplication.SetCurrentToolAsync("esri_mapping_selectByLineTool");
        }
      }
    }
  }
}
