using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ToggleButton = System.Windows.Controls.Primitives.ToggleButton;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// View model of the grid panels' edge list: one GridEdgeData per edge of the map frame's grid,
  /// the visibility and vertical labels of the selected edges (or of all of them), and numbered
  /// toggle buttons on the layout overlay at the middle of each edge. A change made here is told
  /// through the events; the panel writes it to the grid.
  /// </summary>
  public class GridEdgeVisibilityControlVM : ViewModelBase
  {
    internal const double c_buttonSize = 25.0;
    /// <summary>Shared by every instance, as the corners' choice is.</summary>
    private static bool _showEdgesOnLayout = false;
    private static object _edgeLock = new object();
    private LayoutOverlay _layoutOverlay = new LayoutOverlay();
    private List<ToggleButton> _layoutControls = new List<ToggleButton>();
    private Style _toggleButtonStyle;
    private ObservableCollection<GridEdgeData> _edges = new ObservableCollection<GridEdgeData>();
    private bool _allEdges = true;
    private bool? _north = true, _south = true, _east = true, _west = true, _vertical = false;
    private Visibility _controlVisibility = Visibility.Visible;
    private bool _edgeVerticalEnabled = true;

    public event EventHandler EdgeVisibilityChanged;
    public event EventHandler EdgeLabelVerticalChanged;
    public event EventHandler EdgeSelectionChanged;

    public GridEdgeVisibilityControlVM(Style toggleButtonStyle)
    {
      _toggleButtonStyle = toggleButtonStyle;
    }

    /// <summary>The grid whose edges are listed; when none is set, the selected map frame's selected grid.</summary>
    public CIMMapGrid MapGrid { get; set; }
    public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;
    /// <summary>A change of one side's visibility is given to all four sides.</summary>
    public bool SyncAllVisibilities { get; set; }
    public bool ShowEdgeVertical { get; set; }
    public bool IsTab { get; set; }
    public bool Active { get; set; }
    /// <summary>The next change restores full visibility for the kind edited, then the panel clears it.</summary>
    public bool ResetFlag { get; set; }
    public GridElementType ElementType { get; set; }
    public ObservableCollection<int> SelectedEdges { get; } = new ObservableCollection<int>();

    public Visibility ControlVisibility
    {
      get => _controlVisibility;
      set => SetProperty(ref _controlVisibility, value, () => ControlVisibility);
    }

    public bool EdgeVerticalEnabled
    {
      get => _edgeVerticalEnabled;
      set => SetProperty(ref _edgeVerticalEnabled, value, () => EdgeVerticalEnabled);
    }

    public ObservableCollection<GridEdgeData> Edges
    {
      get => _edges;
      set
      {
        lock (_edgeLock)
          _edges = value ?? new ObservableCollection<GridEdgeData>();
        NotifyPropertyChanged(() => Edges);
        UpdateSelection();
      }
    }

    /// <summary>Whether the values apply to every edge (no edge list, no overlay) or to the selected ones.</summary>
    public bool AllEdges
    {
      get => _allEdges;
      set
      {
        if (!SetProperty(ref _allEdges, value, () => AllEdges))
          return;
        if (_allEdges)
          ClearEdgeOverlay();
        else
          LabelMapFrameEdges(true);
        EdgeSelectionChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    public bool? EdgeVisibleNorth { get => _north; set => SetVisible(value, ref _north, nameof(EdgeVisibleNorth)); }
    public bool? EdgeVisibleSouth { get => _south; set => SetVisible(value, ref _south, nameof(EdgeVisibleSouth)); }
    public bool? EdgeVisibleEast { get => _east; set => SetVisible(value, ref _east, nameof(EdgeVisibleEast)); }
    public bool? EdgeVisibleWest { get => _west; set => SetVisible(value, ref _west, nameof(EdgeVisibleWest)); }

    public bool? EdgeLabelVertical
    {
      get => _vertical;
      set
      {
        if (SetProperty(ref _vertical, value, () => EdgeLabelVertical))
          EdgeLabelVerticalChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    public bool ShowEdgesOnLayout
    {
      get => _showEdgesOnLayout;
      set
      {
        if (!SetProperty(ref _showEdgesOnLayout, value, () => ShowEdgesOnLayout))
          return;
        if (_showEdgesOnLayout)
          LabelMapFrameEdges(true);
        else
          ClearEdgeOverlay();
      }
    }

    private void SetVisible(bool? value, ref bool? field, string name)
    {
      if (field == value)
        return;
      if (SyncAllVisibilities)
      {
        _north = _south = _east = _west = value;
        NotifyPropertyChanged("");
      }
      else
      {
        field = value;
        NotifyPropertyChanged(name);
      }
      EdgeVisibilityChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Fills the edge list, once, with one selected edge per edge of the grid.</summary>
    public void InitEdges()
    {
      var count = MapGridEdgeCount();
      lock (_edgeLock)
      {
        if (_edges.Count > 0)
          return;
        for (int i = 0; i < count; i++)
          _edges.Add(new GridEdgeData(i, true, UpdateSelection));
      }
      NotifyPropertyChanged(() => Edges);
      UpdateSelection();
    }

    public void ClearEdges()
    {
      lock (_edgeLock)
        _edges.Clear();
      SelectedEdges.Clear();
      ClearEdgeOverlay();
    }

    /// <summary>Sets the all-edges mode and the tab mode without telling a change; the list is filled if empty.</summary>
    public void InitAllEdges(bool allEdges, bool isTab)
    {
      IsTab = isTab;
      _allEdges = allEdges;
      NotifyPropertyChanged(() => AllEdges);
      InitEdges();
    }

    /// <summary>
    /// Reads each edge's sides from the lines' edge affinities (north and south from the northing's
    /// to and from ticks, east and west from the easting's; a line without them shows its tick on
    /// every edge) and its vertical labels from the label angles; the panel values then follow the
    /// selected edges.
    /// </summary>
    public void InitVisibility(CIMGridLine northing, CIMGridLine easting)
    {
      lock (_edgeLock)
      {
        for (int i = 0; i < _edges.Count; i++)
        {
          _edges[i].SetVisibleSilent(OnEdge(northing?.ToTick, i), OnEdge(northing?.FromTick, i), OnEdge(easting?.ToTick, i), OnEdge(easting?.FromTick, i));
          var angles = (northing?.FromTick?.GridEndpoint?.GridLabelTemplate as CIMCustomGridLabelTemplate)?.EdgeLabelAngles;
          _edges[i].AreLabelsVertical = angles != null && i < angles.Length && angles[i] == 90;
        }
      }
      UpdatePanelValues();
    }

    private static bool OnEdge(CIMExteriorTick tick, int index)
    {
      if (tick == null)
        return false;
      var affinity = tick.EdgeAffinity;
      if (affinity == null || affinity.Length == 0)
        return tick.IsVisible;
      return index < affinity.Length && affinity[index] > 0;
    }

    /// <summary>Takes the values the panel wrote, without telling a change.</summary>
    public void SetEdgeVisibility(bool? north, bool? south, bool? east, bool? west)
    {
      _north = north; _south = south; _east = east; _west = west;
      NotifyPropertyChanged(nameof(EdgeVisibleNorth));
      NotifyPropertyChanged(nameof(EdgeVisibleSouth));
      NotifyPropertyChanged(nameof(EdgeVisibleEast));
      NotifyPropertyChanged(nameof(EdgeVisibleWest));
    }

    public void SetEdgeVerticalLabels(bool? vertical)
    {
      _vertical = vertical;
      NotifyPropertyChanged(nameof(EdgeLabelVertical));
    }

    /// <summary>Called by an edge when its selection changes.</summary>
    private void UpdateSelection()
    {
      lock (_edgeLock)
      {
        SelectedEdges.Clear();
        foreach (var edge in _edges.Where(e => e.IsSelected))
          SelectedEdges.Add(edge.Index);
        for (int i = 0; i < _layoutControls.Count && i < _edges.Count; i++)
          MarkButton(_layoutControls[i], _edges[i].IsSelected);
      }
      UpdatePanelValues();
      EdgeSelectionChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Each value is the selected edges' common one, or null where they differ or none is selected.</summary>
    private void UpdatePanelValues()
    {
      var selected = _edges.Where(e => e.IsSelected).ToList();
      bool? Common(Func<GridEdgeData, bool?> get) => selected.Count > 0 && selected.All(e => get(e) == get(selected[0])) ? get(selected[0]) : null;
      SetEdgeVisibility(Common(e => e.IsVisibleNorth), Common(e => e.IsVisibleSouth), Common(e => e.IsVisibleEast), Common(e => e.IsVisibleWest));
      SetEdgeVerticalLabels(Common(e => e.AreLabelsVertical));
    }

    internal int MapGridEdgeCount()
    {
      var mapGrid = MapGrid ?? MapFrameUtil.SelectedMapGrid();
      if (mapGrid == null)
        return 0;
      if (mapGrid.MapGridEdges != null)
        return mapGrid.MapGridEdges.Length;
      // a grid measured on the frame outline has an edge per side; the outline's last point repeats the first
      var frame = (MapFrameUtil.SelectedMapFrame()?.CIMElement as CIMFrameElement)?.Frame;
      return frame == null ? 0 : frame.Points.Count - 1;
    }

    /// <summary>
    /// Puts a numbered toggle button at the middle of each edge of the selected map frame's grid on
    /// the layout (not in all-edges mode, nor when the edges are not to be shown). Without
    /// forceRefresh, buttons already there are kept.
    /// </summary>
    internal async void LabelMapFrameEdges(bool forceRefresh)
    {
      if (!forceRefresh && _layoutControls.Count > 0)
        return;
      if (!_showEdgesOnLayout || _allEdges)
        return;
      try
      {
        ClearEdgeOverlay();
        var layout = LayoutsModule.ActiveLayoutView?.Layout;
        var mapFrame = layout?.SelectedElements.FirstOrDefault() as MapFrame;
        var mapGrid = MapGrid ?? MapFrameUtil.SelectedMapGrid();
        if (mapFrame?.Map == null || mapGrid == null || !MapFrameUtil.ContainsGrid(mapFrame, mapGrid) || !mapGrid.IsVisible)
          return;

        var corners = await MapFrameUtil.MapGridBoundaryAsPoints(mapFrame, mapGrid);
        _layoutControls.Clear();
        _layoutOverlay.Init();
        lock (_edgeLock)
        {
          for (int i = 0; i + 1 < corners.Count && i < _edges.Count; i++)
          {
            if (corners[i] == null || corners[i + 1] == null)
              continue;
            var number = (i + 1).ToString();
            var button = new ToggleButton
            {
              Content = number,
              ToolTip = number,
              Height = c_buttonSize,
              Width = c_buttonSize,
              CommandParameter = i,
              Command = new RelayCommand(sender => OnClickEdge(sender), () => true, true),
            };
            if (_toggleButtonStyle != null)
              button.Style = _toggleButtonStyle;
            MarkButton(button, _edges[i].IsSelected);
            _layoutOverlay.AddControl((corners[i].X + corners[i + 1].X) / 2, (corners[i].Y + corners[i + 1].Y) / 2, button);
            _layoutControls.Add(button);
          }
        }
      }
      catch (Exception ex)
      {
        Console.WriteLine(ex.Message);
      }
    }

    internal void ClearEdgeOverlay()
    {
      _layoutOverlay.Clear();
      _layoutControls.Clear();
    }

    private static void MarkButton(ToggleButton button, bool selected)
    {
      button.IsChecked = selected;
      button.FontWeight = selected ? FontWeights.Bold : FontWeights.Light;
      button.BorderThickness = new Thickness(selected ? 2.0 : 0.5);
    }

    /// <summary>A click selects that edge alone; with Shift or Ctrl, or in multiple selection, it toggles it.</summary>
    internal void OnClickEdge(object sender)
    {
      int index = (int)sender;
      if (index < 0 || index >= _edges.Count)
        return;
      bool multiple = SelectionMode != SelectionMode.Single || (Keyboard.Modifiers & (ModifierKeys.Shift | ModifierKeys.Control)) != 0;
      bool select = !_edges[index].IsSelected;
      if (!multiple)
        foreach (var edge in _edges)
          edge.SetSelectedSilent(false);
      _edges[index].IsSelected = select;
      if (!multiple && !select)
        UpdateSelection();
    }
  }
}
