using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Intelligence.LocalResources;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Intelligence.ViewModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using yWorks.Controls.Input;
using yWorks.Graph;

namespace ArcGIS.Desktop.Intelligence.yFiles.InputModes
{
  /// <summary>
  /// An input mode that performs selection and movement of nodes and bends in the graph.
  /// </summary>
  internal class SelectAndMoveInputMode : IntelGraphEditorInputModeBase
  {
    /// <summary>
    /// Key repeat fires CtrlDown again while the key is held; this flag ignores repeats until
    /// CtrlUp resets it.
    /// </summary>
    private bool _ignoreCtrlDownHandler;
    private bool _ignoreShiftDownHandler;

    public SelectAndMoveInputMode(string linkChartUri, bool isLocked) : base(linkChartUri)
    {
      IsLocked = isLocked;
    }

    ~SelectAndMoveInputMode()
    {
      // remove the event handlers
      QueryItemToolTip -= ModeOnQueryItemToolTip;
      LabelAdding -= LinkChartService.yFilesService.HandleOnAddingLabel;
      ClickInputMode.RightDoubleClicked -= HandleClickInputModeOnClicked;
      ItemHoverInputMode.HoveredItemChanged -= LinkChartService.yFilesService.HandleOnHoveredItemChanged;
    }

    internal bool IsLocked { get; }

    private void CtrlUpHandler(object sender, EventArgs e)
    {
      // The flag is reset in finally so a failure in SelectionActionChanged cannot block later
      // Ctrl presses.
      try
      {
        SelectionActionChanged();
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex);
      }
      finally
      {
        _ignoreCtrlDownHandler = false;
      }
    }

    /// <summary>
    /// Only the first CtrlDown of a press switches modes; repeats return early.
    /// </summary>
    private void CtrlDownHandler(object sender, EventArgs e)
    {
      if (_ignoreCtrlDownHandler)
      {
        return;
      }

      _ignoreCtrlDownHandler = true;
      SelectionActionChanged();
    }

    private void ShiftUpHandler(object sender, EventArgs e)
    {
      // Reset in finally so an exception cannot leave Shift presses ignored.
      try
      {
        SelectionActionChanged();
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex);
      }
      finally
      {
        _ignoreShiftDownHandler = false;
      }
    }

    private void ShiftDownHandler(object sender, EventArgs e)
    {
      if (_ignoreShiftDownHandler)
      {
        return;
      }

      _ignoreShiftDownHandler = true;
      SelectionActionChanged();
    }

    private void SelectionActionChanged()
    {
      // Any mix of only Ctrl and Shift turns off moving and panning and makes click and marquee
      // non-exclusive so they can extend the selection. Ctrl+Alt or no modifier falls to default
      // and restores normal moving.
      switch (Keyboard.Modifiers)
      {
        case ModifierKeys.Shift:
        case ModifierKeys.Control:
        case ModifierKeys.Control | ModifierKeys.Shift:
          MoveInputMode.Enabled = false;
          MoveUnselectedInputMode.Enabled = false;
          MoveViewportInputMode.Enabled = false;
          ClickInputMode.Exclusive = false;
          MarqueeSelectionInputMode.Exclusive = false;
          break;
        default:
          MoveInputMode.Enabled = true;
          MoveUnselectedInputMode.Enabled = true;
          MoveViewportInputMode.Enabled = true;
          ClickInputMode.Exclusive = true;
          MarqueeSelectionInputMode.Exclusive = true;
          break;
      }
    }

    /// <summary>
    /// Single-select editor: Ctrl or Shift switch to additive selection, and the locked state turns
    /// off deleting, moving, handles and label editing.
    /// </summary>
    protected override void Initialize()
    {
      base.Initialize();

      // Overwrite the default initialization
      // Default click/select: always single select
      CyclicSelectionRecognizer = EventRecognizers.Never;
      // Built-in multi-select gestures are turned off; modifier selection is driven by the key
      // handlers instead.
      MultiSelectionRecognizer = EventRecognizers.Never;
      DetailSelectionRecognizer = EventRecognizers.Never;

      // remove keyboard commands
      KeyboardInputMode.RemoveCommand(ApplicationCommands.SelectAll);
      KeyboardInputMode.RemoveCommand(GraphCommands.DeselectAll);
      // ClearHandlers drops all default key handlers, so only the four handlers added next respond
      // to keys.
      KeyboardInputMode.ClearHandlers();

      KeyboardInputMode.AddHandler(KeyEventRecognizers.CtrlDown, this.CtrlDownHandler);
      KeyboardInputMode.AddHandler(KeyEventRecognizers.CtrlUp, this.CtrlUpHandler);
      KeyboardInputMode.AddHandler(KeyEventRecognizers.ShiftDown, this.ShiftDownHandler);
      KeyboardInputMode.AddHandler(KeyEventRecognizers.ShiftUp, this.ShiftUpHandler);

      // Overwrite default recognizer for viewport move operations:
      // Use left and middle mouse button for mode by default
      // Middle click+drag
      MoveViewportInputMode.PressedRecognizer = EventRecognizers.CreateAndRecognizer(MouseEventRecognizers.Pressed,
        MouseEventRecognizers.LeftPressed.Inverse(), MouseEventRecognizers.RightPressed.Inverse());
      // Middle drag
      MoveViewportInputMode.DraggedRecognizer = EventRecognizers.CreateAndRecognizer(MouseEventRecognizers.MiddleDragged);
      // Middle release
      MoveViewportInputMode.ReleasedRecognizer = EventRecognizers.CreateAndRecognizer(MouseEventRecognizers.Released);

      // Disable selection by the navigation mode
      NavigationInputMode.SelectableItems = GraphItemTypes.None;

      // Check whether user use ctrl to change the input mode for decision to move the graph & decision to move the viewport
      SelectionActionChanged();

      // Configure item types that this input mode can interact with:
      var deletableItems = IsLocked
        ? GraphItemTypes.None
        : GraphItemTypes.Edge | GraphItemTypes.EdgeLabel | GraphItemTypes.Bend;
      var selectableItems =
        GraphItemTypes.Node | GraphItemTypes.Edge | GraphItemTypes.EdgeLabel | GraphItemTypes.Bend;
      const GraphItemTypes marqueeSelectableItems =
        GraphItemTypes.Node | GraphItemTypes.Edge | GraphItemTypes.EdgeLabel | GraphItemTypes.Bend;
      const GraphItemTypes clickableItems = GraphItemTypes.All;
      const GraphItemTypes clickSelectableItems = GraphItemTypes.All;
      // When locked, nodes and bends cannot be dragged, though they can still be selected.
      var movableItems = IsLocked
        ? GraphItemTypes.None
        : GraphItemTypes.Node | GraphItemTypes.Bend;
      var showHandleItems = IsLocked
        ? GraphItemTypes.None
        : GraphItemTypes.Bend;
      var labelEditableItems = IsLocked
        ? GraphItemTypes.None
        : GraphItemTypes.Edge | GraphItemTypes.EdgeLabel;

      DeletableItems = deletableItems;
      SelectableItems = selectableItems;
      MarqueeSelectableItems = marqueeSelectableItems;
      ClickableItems = clickableItems;
      ClickSelectableItems = clickSelectableItems;
      MovableItems = movableItems;
      ShowHandleItems = showHandleItems;
      LabelEditableItems = labelEditableItems;
      ToolTipItems = GraphItemTypes.Node;
      // Context menus appear only on nodes; OnPopulateItemContextMenu suppresses any other item
      // too.
      ContextMenuItems = GraphItemTypes.Node;

      // Do not allow to start edge-/bend-creation operations:
      AllowCreateNode = false;
      AllowCreateEdge = false;
      // Do not allow adding new bends
      AllowCreateBend = false;

      // Prevent creation of duplicates of elements:
      AllowDuplicate = false;

      // Do not allow paste or groups
      AllowPaste = false;
      AllowGroupingOperations = false;

      // Do not allow clipboard operations
      AllowClipboardOperations = false;

      // Disable label editing or adding when locked
      AllowAddLabel = !IsLocked;
      AllowEditLabel = !IsLocked;

      // Replace the mode to move the viewport
      MoveViewportInputMode.DragCursor = CoreService.CursorHelper.CachedPanningCursor.Value;

      // Override the default right click behavior to disable the right click clear selection behavior.
      ClickInputMode.RightDoubleClicked -= HandleClickInputModeOnClicked;
      // Only right double clicks are intercepted here; single right clicks keep the base
      // behaviour.
      ClickInputMode.RightDoubleClicked += HandleClickInputModeOnClicked;

      // Set the tool tip handler
      QueryItemToolTip -= ModeOnQueryItemToolTip;
      QueryItemToolTip += ModeOnQueryItemToolTip;

      // Create an event handler that handles the newly added label
      LabelAdding -= LinkChartService.yFilesService.HandleOnAddingLabel;
      LabelAdding += LinkChartService.yFilesService.HandleOnAddingLabel;

      ItemHoverInputMode.Enabled = true;
      ItemHoverInputMode.HoverItems = GraphItemTypes.Edge | GraphItemTypes.Node;
      ItemHoverInputMode.DiscardInvalidItems = false;
      ItemHoverInputMode.HoveredItemChanged -= LinkChartService.yFilesService.HandleOnHoveredItemChanged;
      ItemHoverInputMode.HoveredItemChanged += LinkChartService.yFilesService.HandleOnHoveredItemChanged;
    }

    /// <summary>
    /// Builds the node menu with one entry that selects the node's neighbours; other items get no
    /// menu.
    /// </summary>
    protected override void OnPopulateItemContextMenu(PopulateItemContextMenuEventArgs<IModelItem> args)
    {
      var item = args.Item;

      // Handled with ShowMenu false stops any menu from appearing for edges, labels, bends or
      // empty space.
      if (item is not INode node)
      {
        // set show menu false
        args.ShowMenu = false;

        // Set event as handled, so it doesnt get sent further
        args.Handled = true;

        return;
      }

      var menu = args.Menu;

      // create a menu item to select all the connected entities
      var connectedEntitiesMenuItem = new MenuItem
      {
        IsEnabled = !FrameworkApplication.State.Contains("esri_intel_linkchart_is_loading_state"),
        Header = LinkChartRes.SelectConnected,
        Icon = new Image { Source = Application.Current.Resources["SelectConnected16"] as ImageSource }
      };

      // attach handler to it for selecting connected entities
      connectedEntitiesMenuItem.Click += (o, e) => { ExpandSelection(new[] { node }); };

      // add the item to the menu
      menu.Items.Add(connectedEntitiesMenuItem);

      // Handled keeps other handlers from adding to or hiding this menu.
      args.ShowMenu = true;
      args.Handled = true;
    }
  }
}
