// Stand-in for the graph control of the yFiles WPF graph library (yWorks.Controls; not served by the
// package registry), written from the link chart (023) and knowledge graph (026) calls: a plain WPF
// control that holds a graph, its selection, its zoom and viewport as numbers, and its input mode.
// It draws nothing; exporting a picture of it fails with NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using yWorks.Controls.Input;
using yWorks.Geometry;
using yWorks.Graph;
using yWorks.Utils;
using yWorks.GraphML;

namespace yWorks.Controls
{
  /// <summary>The selected items of one kind.</summary>
  public interface ISelectionModel<T> : IEnumerable<T>
  {
    int Count { get; }

    bool IsSelected(T item);

    void SetSelected(T item, bool selected);

    void Clear();

    event EventHandler<ItemSelectionChangedEventArgs<T>> ItemSelectionChanged;
  }

  /// <summary>The selected nodes, edges, labels and bends of a graph.</summary>
  public interface IGraphSelection : ISelectionModel<IModelItem>
  {
    ISelectionModel<INode> SelectedNodes { get; }

    ISelectionModel<IEdge> SelectedEdges { get; }

  }

  public class ItemSelectionChangedEventArgs<T> : EventArgs
  {
    public ItemSelectionChangedEventArgs(T item, bool itemSelected)
    {
      Item = item;
      ItemSelected = itemSelected;
    }

    public T Item { get; }

    public bool ItemSelected { get; }
  }

  internal sealed class SelectionModel<T> : ISelectionModel<T>
  {
    private readonly List<T> _items = new List<T>();
    private readonly Action<T, bool> _changed;

    internal SelectionModel(Action<T, bool> changed)
    {
      _changed = changed;
    }

    public int Count => _items.Count;

    public event EventHandler<ItemSelectionChangedEventArgs<T>> ItemSelectionChanged;

    public bool IsSelected(T item) => _items.Contains(item);

    public void SetSelected(T item, bool selected)
    {
      if (item == null || selected == _items.Contains(item))
        return;
      if (selected)
        _items.Add(item);
      else
        _items.Remove(item);
      ItemSelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs<T>(item, selected));
      _changed?.Invoke(item, selected);
    }

    public void Clear()
    {
      foreach (T item in _items.ToList())
        SetSelected(item, false);
    }

    public IEnumerator<T> GetEnumerator() => _items.ToList().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  /// <summary>The selection of a graph's items; items that leave the graph leave the selection.</summary>
  public class GraphSelection : IGraphSelection
  {
    private readonly SelectionModel<INode> _nodes;
    private readonly SelectionModel<IEdge> _edges;
    private readonly SelectionModel<ILabel> _labels;
    private readonly SelectionModel<IBend> _bends;

    public GraphSelection()
    {
      _nodes = new SelectionModel<INode>(Changed);
      _edges = new SelectionModel<IEdge>(Changed);
      _labels = new SelectionModel<ILabel>(Changed);
      _bends = new SelectionModel<IBend>(Changed);
    }

    public GraphSelection(IGraph graph) : this()
    {
      graph.NodeRemoved += (s, e) => _nodes.SetSelected(e.Item, false);
      graph.EdgeRemoved += (s, e) => _edges.SetSelected(e.Item, false);
      graph.LabelRemoved += (s, e) => _labels.SetSelected(e.Item, false);
      graph.BendRemoved += (s, e) => _bends.SetSelected(e.Item, false);
    }

    public ISelectionModel<INode> SelectedNodes => _nodes;

    public ISelectionModel<IEdge> SelectedEdges => _edges;

    public int Count => _nodes.Count + _edges.Count + _labels.Count + _bends.Count;

    public event EventHandler<ItemSelectionChangedEventArgs<IModelItem>> ItemSelectionChanged;

    private void Changed(IModelItem item, bool selected)
    {
      ItemSelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs<IModelItem>(item, selected));
    }

    public bool IsSelected(IModelItem item)
    {
      switch (item)
      {
        case INode n: return _nodes.IsSelected(n);
        case IEdge e: return _edges.IsSelected(e);
        case ILabel l: return _labels.IsSelected(l);
        case IBend b: return _bends.IsSelected(b);
        default: return false;
      }
    }

    public void SetSelected(IModelItem item, bool selected)
    {
      switch (item)
      {
        case INode n: _nodes.SetSelected(n, selected); break;
        case IEdge e: _edges.SetSelected(e, selected); break;
        case ILabel l: _labels.SetSelected(l, selected); break;
        case IBend b: _bends.SetSelected(b, selected); break;
      }
    }

    public void Clear()
    {
      _nodes.Clear();
      _edges.Clear();
      _labels.Clear();
      _bends.Clear();
    }

    public IEnumerator<IModelItem> GetEnumerator() => _nodes.Cast<IModelItem>().Concat(_edges).Concat(_labels).Concat(_bends).ToList().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }

  /// <summary>Shows how a selected or highlighted item looks.</summary>
  public interface ISelectionIndicatorInstaller
  {
  }

  /// <summary>The control that something is drawn for.</summary>
  public interface ICanvasContext
  {
    CanvasControl CanvasControl { get; }
  }

  /// <summary>What a style is drawn into (no renderer runs here).</summary>
  public interface IRenderContext
  {
    double Zoom { get; }
  }

  /// <summary>A group of visuals that a style makes.</summary>
  public class VisualGroup : System.Windows.Controls.Canvas
  {
    private object _renderDataCache;

    /// <summary>Where the group sits in its canvas.</summary>
    public void SetCanvasArrangeRect(Rect rect)
    {
      SetLeft(this, rect.X);
      SetTop(this, rect.Y);
      Width = rect.Width;
      Height = rect.Height;
    }

    /// <summary>Keeps the data that the group was made from.</summary>
    public void SetRenderDataCache<T>(T cache)
    {
      _renderDataCache = cache;
    }

    public T GetRenderDataCache<T>()
    {
      return _renderDataCache is T cache ? cache : default(T);
    }
  }

  /// <summary>A control that shows world coordinates at a zoom and keeps its viewport as numbers.</summary>
  public class CanvasControl : Control
  {
    private double _zoom = 1;
    private PointD _viewPoint;

    private const double MinimumZoom = 0.01;

    public double MaximumZoom { get; set; } = 30;

    /// <summary>The top left corner of the view, in world coordinates.</summary>
    public PointD ViewPoint
    {
      get { return _viewPoint; }
      set { _viewPoint = value; }
    }

    public double Zoom
    {
      get { return _zoom; }
      set
      {
        value = Math.Max(MinimumZoom, Math.Min(MaximumZoom, value));
        if (_zoom == value)
          return;
        _zoom = value;
      }
    }

    /// <summary>The part of the world in view.</summary>
    public RectD Viewport => new RectD(_viewPoint.X, _viewPoint.Y, ActualWidth / _zoom, ActualHeight / _zoom);

    public MissingMouseEventPolicy HandleMissingMouseEvents { get; set; }

    public FocusIndicatorManager FocusIndicatorManager { get; } = new FocusIndicatorManager();

    /// <summary>A context for styles to measure in, at the control's zoom.</summary>
    public IRenderContext CreateRenderContext()
    {
      return new RenderContext(Zoom);
    }

    private sealed class RenderContext : IRenderContext
    {
      internal RenderContext(double zoom)
      {
        Zoom = zoom;
      }

      public double Zoom { get; }
    }


    /// <summary>Zooms so that the rectangle fills the view and centres it.</summary>
    public void ZoomTo(RectD bounds)
    {
      if (bounds.IsEmpty)
        return;
      if (ActualWidth > 0 && ActualHeight > 0 && bounds.Width > 0 && bounds.Height > 0)
        Zoom = Math.Min(ActualWidth / bounds.Width, ActualHeight / bounds.Height);
      ZoomTo(bounds.Center, Zoom);
    }

    /// <summary>Zooms to the factor and centres the point.</summary>
    public void ZoomTo(PointD center, double zoom)
    {
      Zoom = zoom;
      ViewPoint = new PointD(center.X - ActualWidth / _zoom / 2, center.Y - ActualHeight / _zoom / 2);
    }

    public Task ZoomToAnimated(RectD bounds)
    {
      ZoomTo(bounds);
      return Task.CompletedTask;
    }

    public Task ZoomToAnimated(PointD center, double zoom)
    {
      ZoomTo(center, zoom);
      return Task.CompletedTask;
    }

    public void InvalidateDisplays()
    {
      InvalidateVisual();
    }
  }

  /// <summary>
  /// The control that shows a graph: it holds the graph, its selection and its input mode, fits the
  /// graph's bounds into view, and reads and writes the graph as GraphML.
  /// </summary>
  public class GraphControl : CanvasControl
  {
    private IGraph _graph;
    private IInputMode _inputMode;

    public GraphControl()
    {
      Graph = new DefaultGraph();
    }

    public IGraph Graph
    {
      get { return _graph; }
      set
      {
        _graph = value;
        Selection = value != null ? new GraphSelection(value) : new GraphSelection();
        if (_inputMode != null)
          _inputMode.Install(new InputModeContext(this));
      }
    }

    public IGraphSelection Selection { get; private set; }

    public HighlightIndicatorManager HighlightIndicatorManager { get; } = new HighlightIndicatorManager();

    /// <summary>The context that exports draw in: this control.</summary>
    public ICanvasContext CanvasContext => new CanvasContextOf(this);

    /// <summary>Fits the graph into view of the control given as parameter.</summary>
    public static System.Windows.Input.RoutedUICommand FitGraphBoundsCommand { get; } = CreateFitGraphBoundsCommand();

    private static System.Windows.Input.RoutedUICommand CreateFitGraphBoundsCommand()
    {
      var command = new System.Windows.Input.RoutedUICommand("Fit Graph Bounds", "FitGraphBounds", typeof(GraphControl));
      System.Windows.Input.CommandManager.RegisterClassCommandBinding(typeof(GraphControl),
        new System.Windows.Input.CommandBinding(command, (s, e) => ((GraphControl)s).FitGraphBounds()));
      return command;
    }

    /// <summary>Draws the control again (nothing is drawn here).</summary>
    public void UpdateVisual()
    {
      InvalidateVisual();
    }

    private sealed class CanvasContextOf : ICanvasContext
    {
      internal CanvasContextOf(CanvasControl control)
      {
        CanvasControl = control;
      }

      public CanvasControl CanvasControl { get; }
    }

    public GraphMLIOHandler GraphMLIOHandler { get; set; } = new GraphMLIOHandler();

    /// <summary>The input mode; setting one installs it with this control as its context.</summary>
    public IInputMode InputMode
    {
      get { return _inputMode; }
      set
      {
        _inputMode?.Uninstall(new InputModeContext(this));
        _inputMode = value;
        _inputMode?.Install(new InputModeContext(this));
      }
    }

    /// <summary>The bounds of the graph's nodes and bends.</summary>
    private RectD ContentRect()
    {
      RectD bounds = RectD.Empty;
      foreach (INode node in Graph.Nodes)
        bounds = Union(bounds, node.Layout);
      foreach (IEdge edge in Graph.Edges)
        foreach (IBend bend in edge.Bends)
          bounds = Union(bounds, new RectD(bend.Location.X, bend.Location.Y, 0, 0));
      return bounds;
    }

    private static RectD Union(RectD a, RectD b)
    {
      if (a.IsEmpty)
        return b;
      if (b.IsEmpty)
        return a;
      double x = Math.Min(a.X, b.X), y = Math.Min(a.Y, b.Y);
      return new RectD(x, y, Math.Max(a.X + a.Width, b.X + b.Width) - x, Math.Max(a.Y + a.Height, b.Y + b.Height) - y);
    }

    public void FitGraphBounds()
    {
      ZoomTo(ContentRect());
    }

    public void ExportToGraphML(string fileName)
    {
      GraphMLIOHandler.Write(Graph, fileName);
    }
  }

  /// <summary>What the control does when mouse events go missing.</summary>
  public enum MissingMouseEventPolicy
  {
    GenerateInputModeEvents
  }

  /// <summary>Shows which item has the keyboard focus.</summary>
  public class FocusIndicatorManager
  {
    public bool Enabled { get; set; } = true;
  }

  /// <summary>The mouse buttons of a click.</summary>
  [Flags]
  public enum MouseButtons
  {
    None = 0,
    Left = 1,
    Right = 2,
    Middle = 4
  }
}
