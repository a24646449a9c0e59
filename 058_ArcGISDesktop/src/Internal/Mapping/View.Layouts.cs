using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The view's pointer position, its element selection and the editing of an element's sketch (its vertices,
  /// its text in place), as the layout views and their tools use them.
  /// </summary>
  public abstract partial class View
  {
    protected double _coordX = double.NaN;
    protected double _coordY = double.NaN;
    protected double _cursorX = double.NaN;
    protected double _cursorY = double.NaN;

    /// <summary>The x of the point under the pointer, in the view's coordinates (NaN off the view).</summary>
    public double CoordX => _coordX;

    /// <summary>The y of the point under the pointer.</summary>
    public double CoordY => _coordY;

    /// <summary>The x of the pointer in the viewer's window.</summary>
    public double CursorX => _cursorX;

    /// <summary>The y of the pointer in the viewer's window.</summary>
    public double CursorY => _cursorY;

    /// <summary>The client point of the viewer's window of a point of the view.</summary>
    public void WorldToClient(double x, double y, ref double clientX, ref double clientY)
    {
      _viewer?.WorldToClient(x, y, ref clientX, ref clientY);
    }

    /// <summary>The spatial reference of what the view shows (a map's) in its CIM form.</summary>
    public ArcGIS.Core.Internal.CIM.SpatialReference CIMSpatialReference { get; protected set; }

    /// <summary>The spatial reference of what the view shows; a map view gives its map's, other views none.</summary>
    public virtual ArcGIS.Core.Geometry.SpatialReference SpatialReference => null;

    /// <summary>Whether a pane shows the view (it has one and the pane is not closed).</summary>
    public bool IsVisible => _viewerPane is ArcGIS.Desktop.Framework.Contracts.Pane pane && !pane.IsClosed;

    /// <summary>What the viewer keeps from changing (pan, zoom, rotation, aspect).</summary>
    public ViewLocking Locking
    {
      get => _viewer?.Locking ?? ViewLocking.LockNone;
      set
      {
        if (_viewer != null)
          _viewer.Locking = value;
      }
    }

    /// <summary>Moves a guide of the view from one position to another.</summary>
    public void MoveGuide(bool isVertical, double from, double to) => _viewer?.MoveGuide(isVertical, from, to);

    /// <summary>The zoom levels that the view offers by default (a layout's percentages).</summary>
    public System.Collections.ObjectModel.ObservableCollection<string> DefaultZoomStrings { get; protected set; }

    private bool _pauseSymbolAnimationOverride;

    /// <summary>Holds the view's animated symbols paused until the view decides whether they play (a layout checks its frames first).</summary>
    public bool PauseSymbolAnimationOverride
    {
      get => _pauseSymbolAnimationOverride;
      set
      {
        _pauseSymbolAnimationOverride = value;
        _viewer?.PauseSymbolAnimation(value);
      }
    }

    /// <summary>The group that the view's drawing alerts are listed under in the notifications: the name of what it shows.</summary>
    protected virtual string GetDrawingAlertGroup() => DatasetName;

    #region Element selection

    /// <summary>Whether the view's container has selected elements to clear.</summary>
    public bool CanClearElementSelection => ElementSelectionCount > 0;

    /// <summary>Clears the selection of the view's container.</summary>
    public void ClearElementSelection()
    {
      var container = ElementContainer;
      var names = ElementContainerInternal?.SelectedElementNames;
      if (container == null || names == null || names.Length == 0)
        return;
      container.UnselectElements(names);
    }

    /// <summary>Selects every element of the view's container.</summary>
    public void SelectAllElements()
    {
      var container = ElementContainer;
      if (container == null)
        return;
      var names = new System.Collections.Generic.List<string>();
      foreach (var element in container.GetElements())
        names.Add(element.Name);
      container.SelectElements(names);
    }

    /// <summary>Selects the elements of a graphics layer (-1: of the view's container) that a geometry touches or holds.</summary>
    public void ExecuteElementSelectionGeometry(int graphicsLayerID, string geometryXml, bool isWhollyWithin, bool clientSpace, bool visualIntersect, SelectionCombinationMethod method)
    {
      _viewer?.ExecuteElementSelectionGeometry(graphicsLayerID, geometryXml, isWhollyWithin, clientSpace, visualIntersect, method);
    }

    /// <summary>Publishes that the selected elements of a container changed in this view.</summary>
    public void FireElementSelectionChanged(IElementContainer container)
    {
      var args = new Events.ElementSelectionChangedEventArgs(this, container);
      Events.InternalElementSelectionChangedEvent.Publish(args);
      Events.ElementSelectionChangedEvent.Publish(args);
    }

    /// <summary>Publishes an element selection change of this view to its own handlers (a null container: the handlers read the selection again).</summary>
    public void FireInternalElementSelectionChanged(IElementContainer container) => OnElementSelectionChanged(container, null);

    #endregion

    #region Element editing

    /// <summary>The id of the tool offered again once the editing of an element ends.</summary>
    public string LastToolID { get; private set; }

    /// <summary>Keeps the tool that the view offers again once the editing of an element ends.</summary>
    public void RefreshLastTool(string toolID) => LastToolID = toolID;

    /// <summary>Whether the last sketch of the view was cancelled rather than finished.</summary>
    public bool IsSketchCancelled { get; protected set; }

    /// <summary>When set, the next end of the element's editing finishes its sketch rather than cancelling it.</summary>
    public bool ForceSketchComplete { get; set; }

    /// <summary>Whether text is being edited in place in the view.</summary>
    public bool IsTextEditingActive => _viewer?.IsTextEditingActive() ?? false;

    /// <summary>Starts editing an element's text in place (null: ends it).</summary>
    public Task ActivateInlineEditingAsync(string elementName) => QueuedTask.Run(() =>
    {
      if (_viewer == null)
        return;
      if (string.IsNullOrEmpty(elementName))
      {
        if (!string.IsNullOrEmpty(InlineEditElementName))
          EndElementSketch();
        InlineEditElementName = null;
        return;
      }
      IsSketchCancelled = false;
      InlineEditElementName = elementName;
      _viewer.StartEditSketchTextElement(elementName, 0.0);
    });

    /// <summary>The element whose vertices are being edited in the view (null when none).</summary>
    public string EditElementName { get; protected set; }

    /// <summary>Starts editing an element's vertices (null: ends it), its sketch drawn with a transparency (0 to 1).</summary>
    public Task ActivateElementEditingAsync(string elementName, double transparency) => QueuedTask.Run(() =>
    {
      if (_viewer == null)
        return;
      if (string.IsNullOrEmpty(elementName))
      {
        EndElementSketch();
        EditElementName = null;
        return;
      }
      IsSketchCancelled = false;
      EditElementName = elementName;
      _viewer.StartEditSketchGraphicElement(elementName, transparency);
    });

    private void EndElementSketch()
    {
      if (ForceSketchComplete)
      {
        ForceSketchComplete = false;
        _viewer.FinishEditSketch();
      }
      else
        _viewer.CancelEditSketch(false);
    }

    /// <summary>Puts a geometry in place of the sketch's.</summary>
    public bool SetEditSketchGeometry(ArcGIS.Core.Geometry.Geometry geometry)
    {
      if (_viewer == null || geometry == null)
        return false;
      _viewer.SetEditSketchGeometry(geometry.ToXml());
      return true;
    }

    /// <summary>Puts a geometry given as XML in place of the sketch's.</summary>
    public bool SetEditSketchGeometry(string geometryXml)
    {
      if (_viewer == null || string.IsNullOrEmpty(geometryXml))
        return false;
      _viewer.SetEditSketchGeometry(geometryXml);
      return true;
    }

    public int GetEditSketchVertexSelectionCount() => _viewer?.GetEditSketchVertexSelectionCount() ?? 0;

    public bool AddSketchVertex(double xMouse, double yMouse) => _viewer?.AddSketchVertex(xMouse, yMouse) ?? false;

    public bool DeleteSketchVertex(double xMouse, double yMouse) => _viewer?.DeleteSketchVertex(xMouse, yMouse) ?? false;

    /// <summary>Deletes the selected vertices of the sketch; false when there is no viewer.</summary>
    public bool DeleteSketchVertexSelection()
    {
      if (_viewer == null)
        return false;
      _viewer.DeleteSketchVertexSelection();
      return true;
    }

    public bool ReverseSketchOrientation() => _viewer?.ReverseSketchOrientation() ?? false;

    public mitaDorType? GetSketchSegmentType(double xMouse, double yMouse) => _viewer?.GetSketchSegmentType(xMouse, yMouse);

    public bool ChangeSketchSegmentType(double xMouse, double yMouse, mitaDorType type) => _viewer?.ChangeSketchSegmentType(xMouse, yMouse, type) ?? false;

    /// <summary>The text of the sketch being edited in place.</summary>
    public string QueryEditSketchText() => _viewer?.QueryEditSketchText();

    /// <summary>The fonts of the selected text of the sketch: names, styles, types and variations; null without a viewer.</summary>
    public Tuple<string[], string[], FontType[], string[]> QueryEditSketchSelectedFonts()
    {
      if (_viewer == null)
        return null;
      _viewer.QueryEditSketchSelectedFonts(out var names, out var styles, out var types, out var variations);
      return Tuple.Create(names, styles, types, variations);
    }

    public int[] QueryEditSketchSelectedListLevels() => _viewer?.QueryEditSketchSelectedListLevels();

    /// <summary>Raises (true) or lowers the list levels of the selected text.</summary>
    public void ChangeEditSketchSelectedListLevels(bool increase) => _viewer?.ChangeEditSketchSelectedListLevels(increase);

    public void AddEditSketchBulletList() => _viewer?.AddEditSketchBulletList();

    public void RemoveEditSketchBulletList() => _viewer?.RemoveEditSketchBulletList();

    #endregion
  }
}
