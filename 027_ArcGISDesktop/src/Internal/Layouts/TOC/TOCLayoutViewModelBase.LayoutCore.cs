using System.Linq;

namespace ArcGIS.Desktop.Internal.Layouts.TOC
{
  internal abstract partial class TOCLayoutViewModelBase
  {
    /// <summary>A category filter is set on the tree.</summary>
    internal bool IsFilterSet => !string.IsNullOrEmpty(FilterCategory);

    /// <summary>The filter and search hide element items, so the tree does not show the layout's whole order.</summary>
    internal bool IsInSearchMode => Find(item => item is TOCElementViewModel element && !element.MatchesSearch).Any();
  }
}
