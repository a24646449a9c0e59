// Stand-in for the input modes of the yFiles WPF graph library (yWorks.Controls.Input; not served by
// the package registry), written from the link chart (023) and knowledge graph (026) calls. An input
// mode keeps the settings its owner gives it (which items can be selected, moved, edited, the cursors
// and gesture recognizers), selects items through its control's selection and raises the events the
// callers subscribe to when their methods are called; no mouse gestures are interpreted here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using yWorks.Geometry;
using System.Windows.Controls;
using yWorks.Graph;
using yWorks.Utils;

namespace yWorks.Controls.Input
{
  /// <summary>A mode of interaction with a canvas.</summary>
  public interface IInputMode
  {
    IInputModeContext InputModeContext { get; }

    void Install(IInputModeContext context);

    void Uninstall(IInputModeContext context);
  }

  /// <summary>What an input mode works on.</summary>
  public interface IInputModeContext
  {
    CanvasControl CanvasControl { get; }

    IGraph Graph { get; }

    double Zoom { get; }

    IGraph GetGraph();

    T Lookup<T>() where T : class;
  }

  internal sealed class InputModeContext : IInputModeContext
  {
    internal InputModeContext(GraphControl control)
    {
      CanvasControl = control;
    }

    public CanvasControl CanvasControl { get; }

    public IGraph Graph => (CanvasControl as GraphControl)?.Graph;

    public double Zoom => CanvasControl.Zoom;

    public IGraph GetGraph() => Graph;

    /// <summary>Finds the node hit tester (nodes whose bounds hold the point); nothing else.</summary>
    public T Lookup<T>() where T : class
    {
      // Only IHitTester<INode> is served, testing each node's layout rectangle alone. Every other
      // type gives null in this stub, unlike the library's context, which hands out many services
      // through its lookup.
      return typeof(T) == typeof(IHitTester<INode>) ? (T)(object)new NodeHitTester() : null;
    }

    private sealed class NodeHitTester : IHitTester<INode>
    {
      public IEnumerable<INode> EnumerateHits(IInputModeContext context, PointD location)
      {
        return context.GetGraph()?.Nodes.Where(n => n.Layout.Contains(location)).Reverse() ?? Enumerable.Empty<INode>();
      }
    }
  }

  /// <summary>Recognizes a gesture from an input event.</summary>
  public delegate bool EventRecognizer(object eventSource, EventArgs eventArgs);

  public static class EventRecognizers
  {
    public static EventRecognizer CreateAndRecognizer(params EventRecognizer[] recognizers) => (s, e) => recognizers.All(r => r(s, e));

    public static EventRecognizer CreateOrRecognizer(params EventRecognizer[] recognizers) => (s, e) => recognizers.Any(r => r(s, e));

    public static EventRecognizer Inverse(this EventRecognizer recognizer) => (s, e) => !recognizer(s, e);

    public static EventRecognizer Never { get; } = (s, e) => false;
  }

  /// <summary>The mouse gestures that the callers combine.</summary>
  public static class MouseEventRecognizers
  {
    private static bool Is(EventArgs e, MouseButton button, MouseButtonState state) => e is MouseButtonEventArgs m && m.ChangedButton == button && m.ButtonState == state;

    public static EventRecognizer Pressed { get; } = (s, e) => e is MouseButtonEventArgs m && m.ButtonState == MouseButtonState.Pressed;

    public static EventRecognizer Released { get; } = (s, e) => e is MouseButtonEventArgs m && m.ButtonState == MouseButtonState.Released;

    public static EventRecognizer LeftPressed { get; } = (s, e) => Is(e, MouseButton.Left, MouseButtonState.Pressed);

    public static EventRecognizer RightPressed { get; } = (s, e) => Is(e, MouseButton.Right, MouseButtonState.Pressed);

    public static EventRecognizer LeftDragged { get; } = (s, e) => e is MouseEventArgs m && m.LeftButton == MouseButtonState.Pressed;

    public static EventRecognizer MiddleDragged { get; } = (s, e) => e is MouseEventArgs m && m.MiddleButton == MouseButtonState.Pressed;
  }

  /// <summary>A part of a bigger input mode that can be switched off.</summary>
  public abstract class ConcurrentInputMode
  {
    public bool Enabled { get; set; } = true;

    /// <summary>Whether the mode runs alone once it starts.</summary>
    public bool Exclusive { get; set; }
  }

  /// <summary>Moves items; tells which items it moved.</summary>
  public class MoveInputMode : ConcurrentInputMode
  {
    /// <summary>The items moved by the last drag (none: no drags happen here).</summary>
    public IEnumerable<IModelItem> AffectedItems { get; } = new List<IModelItem>();

    /// <summary>
    /// Never raised in this stub, since no drag gesture is handled, whereas the library raises it
    /// when a move drag ends.
    /// </summary>
    public event EventHandler<InputModeEventArgs> DragFinished;
  }

  public class ClickInputMode : ConcurrentInputMode
  {
    /// <summary>
    /// None of these click events is raised in this stub, while the library raises them on the
    /// matching mouse clicks.
    /// </summary>
    public event EventHandler<ClickEventArgs> LeftClicked;
    public event EventHandler<ClickEventArgs> RightClicked;
    public event EventHandler<ClickEventArgs> RightDoubleClicked;
  }

  /// <summary>The keyboard commands and key handlers of a mode.</summary>
  public class KeyboardInputMode : ConcurrentInputMode
  {
    private readonly List<ICommand> _removedCommands = new List<ICommand>();
    private readonly List<(EventRecognizer Recognizer, EventHandler Handler)> _handlers = new List<(EventRecognizer, EventHandler)>();

    /// <summary>Takes a command out of the mode's key bindings.</summary>
    public void RemoveCommand(ICommand command)
    {
      // Only records the command in this stub and changes no key binding, whereas the library
      // stops the command from being run by its key gesture.
      _removedCommands.Add(command);
    }

    public void AddHandler(EventRecognizer recognizer, EventHandler handler)
    {
      // Handlers are stored but never invoked in this stub, whereas the library calls a handler
      // when its recognizer matches a key event.
      _handlers.Add((recognizer, handler));
    }

    public void ClearHandlers()
    {
      _handlers.Clear();
    }
  }

  /// <summary>Moving the keyboard focus between items.</summary>
  public class NavigationInputMode : ConcurrentInputMode
  {
    public GraphItemTypes SelectableItems { get; set; } = GraphItemTypes.All;
  }

  /// <summary>The graph commands that the callers name.</summary>
  public static class GraphCommands
  {
    public static RoutedUICommand DeselectAll { get; } = new RoutedUICommand("Deselect All", "DeselectAll", typeof(GraphCommands));
  }

  /// <summary>The key gestures that the callers name.</summary>
  public static class KeyEventRecognizers
  {
    private static bool Is(EventArgs e, ModifierKeys keys, bool down) => e is KeyEventArgs k && (k.Key == Key.LeftCtrl || k.Key == Key.RightCtrl ? keys == ModifierKeys.Control : k.Key == Key.LeftShift || k.Key == Key.RightShift ? keys == ModifierKeys.Shift : false) && k.IsDown == down;

    public static EventRecognizer CtrlDown { get; } = (s, e) => Is(e, ModifierKeys.Control, true);

    public static EventRecognizer CtrlUp { get; } = (s, e) => Is(e, ModifierKeys.Control, false);

    public static EventRecognizer ShiftDown { get; } = (s, e) => Is(e, ModifierKeys.Shift, true);

    public static EventRecognizer ShiftUp { get; } = (s, e) => Is(e, ModifierKeys.Shift, false);
  }

  public class ContextMenuInputMode : ConcurrentInputMode
  {
    public bool ClearMenu { get; set; } = true;

    public bool CaptureMouseClicks { get; set; }
  }

  public class MarqueeSelectionInputMode : ConcurrentInputMode
  {
    public Cursor MarqueeCursor { get; set; }

    /// <summary>
    /// Never raised in this stub, since no marquee is dragged, whereas the library raises it when a
    /// marquee selection ends.
    /// </summary>
    public event EventHandler<MarqueeSelectionEventArgs> DragFinished;

  }

  public class MoveViewportInputMode : ConcurrentInputMode
  {
    public Cursor DragCursor { get; set; }

    public EventRecognizer PressedRecognizer { get; set; }

    public EventRecognizer DraggedRecognizer { get; set; }

    public EventRecognizer ReleasedRecognizer { get; set; }
  }

  public class ItemHoverInputMode : ConcurrentInputMode
  {
    public GraphItemTypes HoverItems { get; set; }

    public bool DiscardInvalidItems { get; set; } = true;

    /// <summary>
    /// Never raised in this stub, while the library raises it as the pointer moves onto or off an
    /// item.
    /// </summary>
    public event EventHandler<HoveredItemChangedEventArgs> HoveredItemChanged;

  }

  public class CreateEdgeInputMode : ConcurrentInputMode
  {
    public IHitTestable BeginHitTestable { get; set; }

    public IHitTestable EndHitTestable { get; set; }

    public EdgeDefaults EdgeDefaults { get; } = new EdgeDefaults();

    public Cursor ValidBeginCursor { get; set; }

    public Cursor ValidEndCursor { get; set; }
  }

  /// <summary>
  /// What the viewer and editor modes share: which items take part in which gestures, the sub-modes,
  /// and selection through the control's selection.
  /// </summary>
  public abstract class GraphInputMode : IInputMode
  {
    protected GraphInputMode()
    {
    }

    public IInputModeContext InputModeContext { get; private set; }

    public IGraph Graph => InputModeContext?.Graph;

    public IGraphSelection GraphSelection => (InputModeContext?.CanvasControl as GraphControl)?.Selection;

    public ClickInputMode ClickInputMode { get; } = new ClickInputMode();

    public ContextMenuInputMode ContextMenuInputMode { get; } = new ContextMenuInputMode();

    public MarqueeSelectionInputMode MarqueeSelectionInputMode { get; } = new MarqueeSelectionInputMode();

    public MoveViewportInputMode MoveViewportInputMode { get; } = new MoveViewportInputMode();

    public ItemHoverInputMode ItemHoverInputMode { get; } = new ItemHoverInputMode();

    public KeyboardInputMode KeyboardInputMode { get; } = new KeyboardInputMode();

    public NavigationInputMode NavigationInputMode { get; } = new NavigationInputMode();

    public EventRecognizer MultiSelectionRecognizer { get; set; }

    public EventRecognizer CyclicSelectionRecognizer { get; set; }

    public EventRecognizer DetailSelectionRecognizer { get; set; }

    public GraphItemTypes ContextMenuItems { get; set; } = GraphItemTypes.All;

    public GraphItemTypes SelectableItems { get; set; } = GraphItemTypes.All;

    public GraphItemTypes ClickableItems { get; set; } = GraphItemTypes.All;

    public GraphItemTypes ClickSelectableItems { get; set; } = GraphItemTypes.All;

    public GraphItemTypes MarqueeSelectableItems { get; set; } = GraphItemTypes.All;

    public GraphItemTypes FocusableItems { get; set; } = GraphItemTypes.All;

    public GraphItemTypes ToolTipItems { get; set; } = GraphItemTypes.All;

    public Cursor DefaultCursor { get; set; }

    public bool AllowClipboardOperations { get; set; } = true;

    public event EventHandler<SelectionEventArgs<IModelItem>> MultiSelectionStarted;

    public event EventHandler<SelectionEventArgs<IModelItem>> MultiSelectionFinished;

    public event EventHandler<QueryItemToolTipEventArgs<IModelItem>> QueryItemToolTip;

    public event EventHandler<ItemClickedEventArgs<IModelItem>> ItemClicked;


    public event EventHandler<ClickEventArgs> CanvasClicked;

    protected virtual void OnCanvasClicked(ClickEventArgs args) => CanvasClicked?.Invoke(this, args);

    /// <summary>Installing calls Initialize once, then the mode works on the context.</summary>
    public void Install(IInputModeContext context)
    {
      bool first = InputModeContext == null;
      InputModeContext = context;
      if (first)
        Initialize();
    }

    /// <summary>
    /// Does nothing in this stub, so InputModeContext stays set and a later Install does not run
    /// Initialize again, whereas the library detaches the mode from its canvas.
    /// </summary>
    public void Uninstall(IInputModeContext context)
    {
    }

    protected virtual void Initialize()
    {
    }

    protected virtual bool ClickClearSelection(IInputModeContext context)
    {
      ClearSelection();
      return true;
    }

    public void ClearSelection()
    {
      GraphSelection?.Clear();
    }

    public void SetSelected(IModelItem item, bool selected)
    {
      GraphSelection?.SetSelected(item, selected);
    }

    protected virtual SelectionEventArgs<IModelItem> CreateSelectionEventArgs(IInputModeContext context)
    {
      return new SelectionEventArgs<IModelItem>(context, GraphSelection);
    }

    protected virtual void OnMultiSelectionStarted(SelectionEventArgs<IModelItem> args) => MultiSelectionStarted?.Invoke(this, args);

    protected virtual void OnMultiSelectionFinished(SelectionEventArgs<IModelItem> args) => MultiSelectionFinished?.Invoke(this, args);

    protected virtual void OnQueryItemToolTip(QueryItemToolTipEventArgs<IModelItem> args) => QueryItemToolTip?.Invoke(this, args);

    protected virtual void OnItemClicked(ItemClickedEventArgs<IModelItem> args) => ItemClicked?.Invoke(this, args);

    protected virtual void OnPopulateItemContextMenu(PopulateItemContextMenuEventArgs<IModelItem> args)
    {
    }
  }

  /// <summary>Viewing: selecting, hovering, panning and zooming.</summary>
  public class GraphViewerInputMode : GraphInputMode
  {
  }

  /// <summary>Editing: as viewing, plus creating, moving, deleting and labelling items.</summary>
  public class GraphEditorInputMode : GraphInputMode
  {
    /// <summary>
    /// The edge creation and move sub-modes only hold their settings in this stub, and no edge is
    /// created or item moved through them.
    /// </summary>
    public CreateEdgeInputMode CreateEdgeInputMode { get; } = new CreateEdgeInputMode();

    public MoveInputMode MoveInputMode { get; } = new MoveInputMode();

    public MoveInputMode MoveUnselectedInputMode { get; } = new MoveInputMode();

    public GraphItemTypes DeletableItems { get; set; } = GraphItemTypes.All;

    public GraphItemTypes MovableItems { get; set; } = GraphItemTypes.All;

    public GraphItemTypes ShowHandleItems { get; set; } = GraphItemTypes.All;

    public GraphItemTypes LabelEditableItems { get; set; } = GraphItemTypes.All;

    public bool AllowCreateNode { get; set; } = true;

    public bool AllowCreateEdge { get; set; } = true;

    public bool AllowCreateBend { get; set; } = true;

    public bool AllowDuplicate { get; set; } = true;

    public bool AllowPaste { get; set; } = true;

    public bool AllowGroupingOperations { get; set; } = true;

    public bool AllowAddLabel { get; set; } = true;

    public bool AllowEditLabel { get; set; } = true;

    public event EventHandler<LabelEditingEventArgs> LabelAdding;

    /// <summary>
    /// Raised only when a subclass calls this, since this stub starts no label editing of its own,
    /// unlike the library, which raises the event when the user adds a label.
    /// </summary>
    protected virtual void OnLabelAdding(LabelEditingEventArgs args) => LabelAdding?.Invoke(this, args);
  }

  public class InputModeEventArgs : EventArgs
  {
    public InputModeEventArgs(IInputModeContext context)
    {
      Context = context;
    }

    public IInputModeContext Context { get; }
  }

  public class SelectionEventArgs<T> : InputModeEventArgs
  {
    public SelectionEventArgs(IInputModeContext context, ISelectionModel<T> selection) : base(context)
    {
      Selection = selection;
    }

    public ISelectionModel<T> Selection { get; }
  }

  public class ClickEventArgs : InputModeEventArgs
  {
    public ClickEventArgs(IInputModeContext context, PointD location, MouseButtons mouseButtons) : base(context)
    {
      Location = location;
      MouseButtons = mouseButtons;
    }

    public PointD Location { get; }

    public MouseButtons MouseButtons { get; }

    public ModifierKeys Modifiers { get; set; }

    public bool Handled { get; set; }
  }

  public class ItemClickedEventArgs<T> : ClickEventArgs
  {
    public ItemClickedEventArgs(IInputModeContext context, T item, PointD location, MouseButtons mouseButtons) : base(context, location, mouseButtons)
    {
      Item = item;
    }

    public T Item { get; }
  }

  public class MarqueeSelectionEventArgs : InputModeEventArgs
  {
    public MarqueeSelectionEventArgs(IInputModeContext context, RectD rectangle) : base(context)
    {
      Rectangle = rectangle;
    }

    public RectD Rectangle { get; }
  }

  public class HoveredItemChangedEventArgs : EventArgs
  {
    public HoveredItemChangedEventArgs(IModelItem item)
    {
      Item = item;
    }

    public IModelItem Item { get; }
  }

  public class QueryItemToolTipEventArgs<T> : InputModeEventArgs
  {
    public QueryItemToolTipEventArgs(IInputModeContext context, T item) : base(context)
    {
      Item = item;
    }

    public T Item { get; }

    public object ToolTip { get; set; }

    public bool Handled { get; set; }
  }

  public class PopulateItemContextMenuEventArgs<T> : InputModeEventArgs
  {
    public PopulateItemContextMenuEventArgs(IInputModeContext context, T item) : base(context)
    {
      Item = item;
    }

    public T Item { get; }

    public bool Handled { get; set; }

    public bool ShowMenu { get; set; }

    /// <summary>The menu to fill.</summary>
    public System.Windows.Controls.ContextMenu Menu { get; set; } = new System.Windows.Controls.ContextMenu();
  }

  public class LabelEditingEventArgs : InputModeEventArgs
  {
    public LabelEditingEventArgs(IInputModeContext context, ILabelOwner owner, ILabel label) : base(context)
    {
      Owner = owner;
      Label = label;
    }

    public ILabelOwner Owner { get; set; }

    public ILabel Label { get; set; }

    public yWorks.Graph.Styles.ILabelStyle Style { get; set; }

    public bool Cancel { get; set; }

    public bool Handled { get; set; }
  }
}
