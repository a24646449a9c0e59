using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// The components of a map grid as the grid panel lists them. A grid's GridLines hold its
  /// components as pairs of lines (the northing or longitude line, then the easting or latitude
  /// one); the list shows the last pair, the one drawn on top, first. The manager keeps the
  /// lines, the components made from them, the list's selection (Selection) and the components
  /// flagged selected from it (SelectedComponents), and adds, removes, renames and moves
  /// components by changing the lines; the panel commits GridLines afterwards.
  /// </summary>
  internal class GridComponentManager : PropertyChangedBase
  {
    private readonly GridPanelVMBase _parent;
    private List<CIMGridLine> _gridLines = new List<CIMGridLine>();

    public GridComponentManager(GridPanelVMBase parent)
    {
      _parent = parent;
    }

    public ObservableCollection<GridComponent> Components { get; } = new ObservableCollection<GridComponent>();

    /// <summary>The indexes of the components chosen in the list.</summary>
    public ObservableCollection<int> Selection { get; } = new ObservableCollection<int>();

    /// <summary>The indexes of the components flagged selected by the last RefreshSelection.</summary>
    public List<int> SelectedComponents { get; } = new List<int>();

    public ObservableCollection<string> ComponentNames { get; } = new ObservableCollection<string>();

    public IEnumerable<CIMGridLine> GridLines => _gridLines;

    /// <summary>True while the components are rebuilt from grid lines.</summary>
    public bool SettingGridLines { get; private set; }

    private int PairCount => _gridLines.Count / 2;

    /// <summary>The position in GridLines of the first line of a component's pair.</summary>
    private int FirstLineOf(int component) => (PairCount - 1 - component) * 2;

    /// <summary>
    /// Takes the grid's lines and makes a component of each pair; the component at editIndex
    /// (-1 for none) is left in name editing.
    /// </summary>
    public void SetGridLines(List<CIMGridLine> gridLines, int editIndex)
    {
      _gridLines = gridLines ?? new List<CIMGridLine>();
      RefreshGridLines(editIndex);
    }

    /// <summary>Makes the components again from the lines; the one at editIndex is put in name editing.</summary>
    public void RefreshGridLines(int editIndex)
    {
      SettingGridLines = true;
      try
      {
        var selection = Selection.ToList();
        Components.Clear();
        ComponentNames.Clear();
        for (int c = 0; c < PairCount; c++)
        {
          int first = FirstLineOf(c);
          CIMGridLine a = _gridLines[first], b = _gridLines[first + 1];
          bool bIsEasting = IsEastingLine(b) || !IsEastingLine(a);
          var component = new GridComponent();
          component.Parent = _parent;
          component.Name = a?.Name ?? b?.Name ?? "";
          component.ElementType = ComponentType(a ?? b);
          component.NorthingIndex = a == null ? -1 : (bIsEasting ? first : first + 1);
          component.EastingIndex = b == null ? -1 : (bIsEasting ? first + 1 : first);
          Components.Add(component);
          ComponentNames.Add(component.Name);
        }
        Selection.Clear();
        foreach (int index in selection.Where(i => i < Components.Count))
          Selection.Add(index);
        RefreshSelection();
        if (editIndex >= 0 && editIndex < Components.Count)
          Components[editIndex].IsEditable = true;
      }
      finally
      {
        SettingGridLines = false;
      }
    }

    private static bool IsEastingLine(CIMGridLine line) =>
      line != null && (line.GridLineOrientation == GridLineOrientation.Latitude || line.GridLineOrientation == GridLineOrientation.Easting);

    /// <summary>A tab line's component is a tab; any other takes its line's element type.</summary>
    private static GridElementType ComponentType(CIMGridLine line) => line is CIMTabGridLine ? GridElementType.Tab : line.ElementType;

    public void Clear()
    {
      SettingGridLines = true;
      _gridLines = new List<CIMGridLine>();
      Components.Clear();
      ComponentNames.Clear();
      ClearSelection();
      SettingGridLines = false;
    }

    public void ClearSelection()
    {
      Selection.Clear();
      RefreshSelection();
    }

    /// <summary>Makes the component at the index the only one chosen; an index past the list chooses none.</summary>
    public void SelectComponent(int index)
    {
      Selection.Clear();
      if (index >= 0 && index < Components.Count)
        Selection.Add(index);
      RefreshSelection();
    }

    /// <summary>Flags the components chosen in the list as selected and lists them in SelectedComponents.</summary>
    public void RefreshSelection()
    {
      SelectedComponents.Clear();
      for (int i = 0; i < Components.Count; i++)
      {
        Components[i].IsSelected = Selection.Contains(i);
        if (Components[i].IsSelected)
          SelectedComponents.Add(i);
      }
    }

    /// <summary>The positions in GridLines of the lines of the selected components.</summary>
    public List<int> SelectedGridLines()
    {
      var lines = new List<int>();
      foreach (int c in SelectedComponents)
      {
        if (Components[c].NorthingIndex >= 0)
          lines.Add(Components[c].NorthingIndex);
        if (Components[c].EastingIndex >= 0)
          lines.Add(Components[c].EastingIndex);
      }
      lines.Sort();
      return lines;
    }

    public HashSet<GridElementType> GetSelectedComponentTypes() =>
      new HashSet<GridElementType>(SelectedComponents.Select(c => Components[c].ElementType));

    /// <summary>Takes a component's pair of lines out of the grid.</summary>
    public void RemoveComponent(int index)
    {
      if (index < 0 || index >= Components.Count)
        return;
      _gridLines.RemoveRange(FirstLineOf(index), 2);
      Selection.Remove(index);
      RefreshGridLines(-1);
    }

    public void RemoveSelectedComponents()
    {
      foreach (int index in SelectedComponents.OrderByDescending(i => i).ToList())
        _gridLines.RemoveRange(FirstLineOf(index), 2);
      Selection.Clear();
      RefreshGridLines(-1);
    }

    /// <summary>Names both lines of the component; false when the name is empty or unchanged.</summary>
    public bool RenameComponent(int index, string name)
    {
      if (index < 0 || index >= Components.Count || string.IsNullOrWhiteSpace(name))
        return false;
      int first = FirstLineOf(index);
      if (_gridLines[first]?.Name == name && _gridLines[first + 1]?.Name == name)
        return false;
      foreach (CIMGridLine line in _gridLines.Skip(first).Take(2).Where(l => l != null))
        line.Name = name;
      ComponentNames[index] = name;
      return true;
    }

    /// <summary>Ends name editing, putting back the names that the lines hold.</summary>
    public void CancelComponentNameEditing()
    {
      for (int i = 0; i < Components.Count; i++)
      {
        if (!Components[i].IsEditable)
          continue;
        Components[i].Name = ComponentNames[i];
        Components[i].IsEditable = false;
      }
    }

    /// <summary>Moves each selected component one place up the list (toward the first, drawn later) or down, keeping it selected.</summary>
    public void MoveSelectedComponents(bool up)
    {
      var order = up ? SelectedComponents.OrderBy(i => i) : SelectedComponents.OrderByDescending(i => i);
      var moved = new List<int>();
      foreach (int index in order.ToList())
      {
        int target = up ? index - 1 : index + 1;
        // a component blocked at the end of the list, or by a selected one that could not move, stays
        if (target < 0 || target >= Components.Count || moved.Contains(target))
        {
          moved.Add(index);
          continue;
        }
        int a = FirstLineOf(index), b = FirstLineOf(target);
        (_gridLines[a], _gridLines[b]) = (_gridLines[b], _gridLines[a]);
        (_gridLines[a + 1], _gridLines[b + 1]) = (_gridLines[b + 1], _gridLines[a + 1]);
        moved.Add(target);
      }
      Selection.Clear();
      foreach (int index in moved)
        Selection.Add(index);
      RefreshGridLines(-1);
    }

    public Task AddGridComponentAsync(GridElementType elementType) => AddComponentAsync(() => new CIMGridLine(), elementType);

    public Task AddMGRSGridComponentAsync() => AddComponentAsync(() => new CIMMGRSGridLine(), GridElementType.GridLabels);

    public Task AddLadderGridComponentAsync() => AddComponentAsync(() => new CIMLadderGridLine(), GridElementType.GridLabels);

    public Task AddGZDLabelComponentAsync() => AddComponentAsync(() => new CIMGZDLabelGridLine(), GridElementType.Grid);

    public Task AddReferenceGridLabelComponentAsync() => AddComponentAsync(() => new CIMGridLine(), GridElementType.Label);

    public Task AddTabComponentAsync() => AddComponentAsync(() => new CIMCondensedTabGridLine(), GridElementType.TabLabels);

    public Task AddInteriorTickComponentAsync() => AddComponentAsync(() => new CIMGridLine(), GridElementType.Interior);

    /// <summary>
    /// Adds a pair of new lines of the kind on top of the grid (the first component of the list)
    /// and selects it. Each line takes the project's default symbol of its kind (text for labels,
    /// a point for intersection points, a line otherwise), ticks take exterior ticks, and the pair
    /// takes the kind's name with the first number no component has.
    /// </summary>
    private async Task AddComponentAsync(System.Func<CIMGridLine> newLine, GridElementType elementType)
    {
      bool labels = elementType is GridElementType.Label or GridElementType.Labels or GridElementType.GridLabels
        or GridElementType.TabLabels or GridElementType.Grid;
      string kind = labels ? "TEXT" : elementType == GridElementType.IntersectionPoint ? "POINT" : "LINE";
      CIMSymbolReference symbol = await QueuedTask.Run(() => LayoutsModule.InsertDefaults?.GetDefaultSymbolRef(kind));
      string name = elementType.ToString();
      for (int n = 2; ComponentNames.Contains(name); n++)
        name = $"{elementType} {n}";
      // the pair takes the orientations of the grid's other pairs (a graticule's longitude and latitude)
      CIMGridLine[] top = _gridLines.Count >= 2 ? _gridLines.Skip(FirstLineOf(0)).Take(2).ToArray() : null;
      for (int i = 0; i < 2; i++)
      {
        CIMGridLine line = newLine();
        line.Name = name;
        line.ElementType = elementType;
        line.GridLineOrientation = top?[i] != null ? top[i].GridLineOrientation : i == 0 ? GridLineOrientation.Longitude : GridLineOrientation.Latitude;
        line.Symbol = symbol;
        line.Pattern = new CIMGridPattern();
        if (elementType is GridElementType.Tick or GridElementType.Ticks)
        {
          line.FromTick = new CIMExteriorTick();
          line.ToTick = new CIMExteriorTick();
        }
        _gridLines.Add(line);
      }
      Selection.Clear();
      Selection.Add(0);
      RefreshGridLines(-1);
    }
  }
}
