using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.ViewModels;
using yWorks.Controls;
using yWorks.Controls.Input;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.yFiles.InputModes
{
  /// <summary>
  /// Viewer mode that only pans and hovers: nothing is selectable or clickable, and right clicks on
  /// empty space leave the existing selection in place.
  /// </summary>
  internal class GraphViewerInputNoClickClearSelectionMode : IntelGraphViewerInputModeBase
  {
    public GraphViewerInputNoClickClearSelectionMode(string linkChartUri)
        : base(linkChartUri)
    {
    }

    /// <summary>
    /// Finalizer detaches the handlers that Initialize attached, so handlers on the shared yFiles
    /// service stop pointing at this mode.
    /// </summary>
    ~GraphViewerInputNoClickClearSelectionMode()
    {
      // remove the event handlers
      ClickInputMode.RightClicked -= HandleClickInputModeOnClicked;
      ClickInputMode.RightDoubleClicked -= HandleClickInputModeOnClicked;
      QueryItemToolTip -= ModeOnQueryItemToolTip;
      ItemHoverInputMode.HoveredItemChanged -= LinkChartService.yFilesService.HandleOnHoveredItemChanged;
    }

    /// <summary>
    /// Returning false keeps the selection when the user clicks empty space with either button.
    /// </summary>
    protected override bool ClickClearSelection(IInputModeContext context)
    {
      // this gets called when a user click(left or right) happens on any empty scpace in the graph view

      return false;
    }

    protected override void Initialize()
    {
      base.Initialize();
      // No selectable type items:
      SelectableItems = GraphItemTypes.None;

      // No clickable type items:
      ClickableItems = GraphItemTypes.None;

      // No clickselectable type items:
      ClickSelectableItems = GraphItemTypes.None;

      // Only show tooltips for nodes
      ToolTipItems = GraphItemTypes.Node;

      MarqueeSelectionInputMode.Enabled = false;

      // override the default right click behavior to disable the right click clear selection behavior
      ClickInputMode.RightClicked -= HandleClickInputModeOnClicked;
      // Removing before adding keeps exactly one subscription if Initialize runs more than once.
      ClickInputMode.RightClicked += HandleClickInputModeOnClicked;
      ClickInputMode.RightDoubleClicked -= HandleClickInputModeOnClicked;
      ClickInputMode.RightDoubleClicked += HandleClickInputModeOnClicked;

      // Disable context menus
      ContextMenuInputMode.Enabled = false;

      // Hand cursor marks that items here can be hovered but not edited.
      DefaultCursor = System.Windows.Input.Cursors.Hand;

      // Replace the mode to move the viewport
      MoveViewportInputMode.DragCursor = CoreService.CursorHelper.CachedPanningCursor.Value;

      // Prevent clipboard operations: cut, copy, paste
      AllowClipboardOperations = false;

      // Set the tool tip handler
      QueryItemToolTip -= ModeOnQueryItemToolTip;
      QueryItemToolTip += ModeOnQueryItemToolTip;

      // Overwrite default recognizer for viewport move operations:
      // Use left and middle mouse button for mode by default
      // Middle click+drag
      MoveViewportInputMode.PressedRecognizer = EventRecognizers.CreateAndRecognizer(MouseEventRecognizers.Pressed,
          MouseEventRecognizers.RightPressed.Inverse());
      // Left & middle drag
      MoveViewportInputMode.DraggedRecognizer = EventRecognizers.CreateOrRecognizer(
          MouseEventRecognizers.LeftDragged, MouseEventRecognizers.MiddleDragged);
      // Middle release
      MoveViewportInputMode.ReleasedRecognizer =
          EventRecognizers.CreateAndRecognizer(MouseEventRecognizers.Released);

      // DiscardInvalidItems is false so the hover handler still sees items that are not selectable
      // here, which is every item in this mode.
      ItemHoverInputMode.Enabled = true;
      ItemHoverInputMode.HoverItems = GraphItemTypes.Edge | GraphItemTypes.Node;
      ItemHoverInputMode.DiscardInvalidItems = false;
      ItemHoverInputMode.HoveredItemChanged -= LinkChartService.yFilesService.HandleOnHoveredItemChanged;
      ItemHoverInputMode.HoveredItemChanged += LinkChartService.yFilesService.HandleOnHoveredItemChanged;
    }
  }
}
