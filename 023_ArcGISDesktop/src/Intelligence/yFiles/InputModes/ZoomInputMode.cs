using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.ViewModels;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.yFiles.InputModes
{
  /// <summary>
  /// Zoom mode: left click zooms in one step, a marquee zooms to its rectangle, and middle drag
  /// pans; nothing can be selected or edited.
  /// </summary>
  internal class ZoomInputMode : IntelGraphEditorInputModeBase
  {
    public ZoomInputMode(string linkChartUri)
        : base(linkChartUri)
    {
    }

    /// <summary>
    /// Finalizer detaches each handler that Initialize attached.
    /// </summary>
    ~ZoomInputMode()
    {
      ClickInputMode.RightClicked -= HandleClickInputModeOnClicked;
      ClickInputMode.RightDoubleClicked -= HandleClickInputModeOnClicked;
      ClickInputMode.LeftClicked -= ZoomInOnClickInputModeOnLeftClicked;
      MarqueeSelectionInputMode.DragFinished -= ZoomInOnMarqueeSelectionInputModeOnDragFinished;
      QueryItemToolTip -= ModeOnQueryItemToolTip;
      ItemHoverInputMode.HoveredItemChanged -= LinkChartService.yFilesService.HandleOnHoveredItemChanged;
    }

    protected override void Initialize()
    {
      base.Initialize();

      // Configure item types that this input mode can operate with:
      DeletableItems = GraphItemTypes.None;
      SelectableItems = GraphItemTypes.None;
      ClickableItems = GraphItemTypes.None;
      ClickSelectableItems = GraphItemTypes.None;
      MovableItems = GraphItemTypes.None;
      FocusableItems = GraphItemTypes.None;
      ShowHandleItems = GraphItemTypes.None;

      // Do not allow adding new node or edges, paste, adding labels or creating
      // groups
      AllowCreateNode = false;
      AllowCreateEdge = false;
      AllowCreateBend = false;
      AllowDuplicate = false;
      AllowPaste = false;
      AllowAddLabel = false;
      AllowGroupingOperations = false;

      // override the default right click behavior to disable the right click clear selection behavior
      ClickInputMode.RightClicked -= HandleClickInputModeOnClicked;
      ClickInputMode.RightClicked += HandleClickInputModeOnClicked;
      ClickInputMode.RightDoubleClicked -= HandleClickInputModeOnClicked;
      ClickInputMode.RightDoubleClicked += HandleClickInputModeOnClicked;

      // Disable the context menu.
      ContextMenuInputMode.Enabled = false;

      // Override default behavior of click-zooms by a default zoomed-in implementation
      // In addition disable selection by clicking
      ClickInputMode.LeftClicked -= ZoomInOnClickInputModeOnLeftClicked;
      // Removing first keeps one subscription if Initialize runs again.
      ClickInputMode.LeftClicked += ZoomInOnClickInputModeOnLeftClicked;

      // Override default behavior of marquee-zooms by a default zoomed-in implementation
      // In addition disable selection and editing by marquees
      MarqueeSelectionInputMode.DragFinished -= ZoomInOnMarqueeSelectionInputModeOnDragFinished;
      // The marquee zooms instead of selecting, since SelectableItems is None.
      MarqueeSelectionInputMode.DragFinished += ZoomInOnMarqueeSelectionInputModeOnDragFinished;

      // Set the tool tip handler
      QueryItemToolTip -= ModeOnQueryItemToolTip;
      QueryItemToolTip += ModeOnQueryItemToolTip;

      ItemHoverInputMode.Enabled = true;
      ItemHoverInputMode.HoverItems = GraphItemTypes.Edge | GraphItemTypes.Node;
      ItemHoverInputMode.DiscardInvalidItems = false;
      ItemHoverInputMode.HoveredItemChanged -= LinkChartService.yFilesService.HandleOnHoveredItemChanged;
      ItemHoverInputMode.HoveredItemChanged += LinkChartService.yFilesService.HandleOnHoveredItemChanged;

      // Overwrite default recognizer for viewport move operations:
      // Use left and middle mouse button for mode by default
      // Middle click+drag
      MoveViewportInputMode.PressedRecognizer = EventRecognizers.CreateAndRecognizer(MouseEventRecognizers.Pressed,
          MouseEventRecognizers.LeftPressed.Inverse(), MouseEventRecognizers.RightPressed.Inverse());
      // Middle drag
      MoveViewportInputMode.DraggedRecognizer = EventRecognizers.CreateAndRecognizer(MouseEventRecognizers.MiddleDragged);

      // Middle release
      MoveViewportInputMode.ReleasedRecognizer = EventRecognizers.CreateAndRecognizer(MouseEventRecognizers.Released);

      // Replace the mode to move the viewport
      DefaultCursor = CoreService.CursorHelper.CachedZoomingCursor.Value;
      // Zooming cursor for clicks and marquee, panning cursor for middle drag.
      MarqueeSelectionInputMode.MarqueeCursor = CoreService.CursorHelper.CachedZoomingCursor.Value;
      MoveViewportInputMode.DragCursor = CoreService.CursorHelper.CachedPanningCursor.Value;
    }

    /// <summary>
    /// Zoom grows additively by 1.0 and is capped at MaximumZoom: at zoom 2 and maximum 2.5, the
    /// step goes to 2.5, not 3.
    /// </summary>
    private static void ZoomInOnClickInputModeOnLeftClicked(object sender, ClickEventArgs e)
    {
      IInputModeContext context = e.Context;
      double currentZoom = context.Zoom;

      // if we already hit max zoom do nothing
      if (currentZoom >= context.CanvasControl.MaximumZoom)
      {
        // Already at the maximum, so no animation is started.
        return;
      }

      // Compute the new zoom value
      const double factor = 1.0;
      double newZoom = currentZoom + factor;

      // Ensure given zoom is not bigger than the maximum zoom.
      if (newZoom > context.CanvasControl.MaximumZoom)
      {
        newZoom = context.CanvasControl.MaximumZoom;
      }

      // animate the zoom to the new level
      context.CanvasControl.ZoomToAnimated(e.Location, newZoom);
    }

    /// <summary>
    /// Zooms to fit the dragged rectangle.
    /// </summary>
    private static void ZoomInOnMarqueeSelectionInputModeOnDragFinished(object sender, MarqueeSelectionEventArgs e)
    {
      // Zoom into the marked rectangle.
      e.Context.CanvasControl.ZoomToAnimated(e.Rectangle);
    }
  }
}
