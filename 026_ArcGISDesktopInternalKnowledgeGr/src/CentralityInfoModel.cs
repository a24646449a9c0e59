using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A row of the centrality grid, as its cell factory highlights it: one of its columns (display
  /// name, type, degree, in-degree, out-degree, eigenvector, PageRank, betweenness, closeness,
  /// harmonic, in the grid's order) is highlighted at a time, and keyboard moves go column by column.
  /// </summary>
  internal class CentralityInfoModel : PropertyChangedBase, ISupportPropertyHighlighting
  {
    private const int ColumnCount = 10;
    private int _highlightedIndex = -1;

    public bool IsDisplayNameHighlighted { get => Is(0); set => Set(0, value); }
    public bool IsTypeHighlighted { get => Is(1); set => Set(1, value); }
    public bool IsDegreeHighlighted { get => Is(2); set => Set(2, value); }
    public bool IsInDegreeHighlighted { get => Is(3); set => Set(3, value); }
    public bool IsOutDegreeHighlighted { get => Is(4); set => Set(4, value); }
    public bool IsEigenvectorHighlighted { get => Is(5); set => Set(5, value); }
    public bool IsPageRankHighlighted { get => Is(6); set => Set(6, value); }
    public bool IsBetweennessHighlighted { get => Is(7); set => Set(7, value); }
    public bool IsClosenessHighlighted { get => Is(8); set => Set(8, value); }
    public bool IsHarmonicHighlighted { get => Is(9); set => Set(9, value); }

    /// <summary>Highlights the next column (the first when none is); false at the last column.</summary>
    public bool MoveHighlightingForward()
    {
      if (_highlightedIndex == ColumnCount - 1)
        return false;
      Highlight(_highlightedIndex + 1);
      return true;
    }

    /// <summary>Highlights the previous column (the last when none is); false at the first column.</summary>
    public bool MoveHighlightingBackward()
    {
      if (_highlightedIndex == 0)
        return false;
      Highlight(_highlightedIndex < 0 ? ColumnCount - 1 : _highlightedIndex - 1);
      return true;
    }

    public void ResetHighlighting() => Highlight(-1);

    /// <summary>Takes another centrality row's highlighted column; other highlighters are ignored.</summary>
    public void SynchronizeHighlighting(ISupportPropertyHighlighting propertyHighlighter)
    {
      if (propertyHighlighter is CentralityInfoModel other)
        Highlight(other._highlightedIndex);
    }

    public int GetHighlightedItemIndex() => _highlightedIndex;

    private bool Is(int index) => _highlightedIndex == index;

    private void Set(int index, bool value)
    {
      if (value)
        Highlight(index);
      else if (_highlightedIndex == index)
        Highlight(-1);
    }

    private void Highlight(int index)
    {
      if (_highlightedIndex == index)
        return;
      _highlightedIndex = index;
      NotifyPropertyChanged(string.Empty);
    }
  }
}
