using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping.Voxel.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Voxel;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The pages the symbology pane holds for one layer, kept apart for each renderer target (the
  /// layer's own renderer, its bins', its clusters', ...): the pages in the order they were added,
  /// the page shown, and the pages shown before it, which the pane's back button returns to.
  /// </summary>
  public class LayerSymbologyPageNavigator
  {
    private class TargetPages
    {
      public readonly List<SymbolizerViewModelBase> Pages = new List<SymbolizerViewModelBase>();
      public readonly List<SymbolizerViewModelBase> History = new List<SymbolizerViewModelBase>();
    }

    private readonly Layer _layer;
    private readonly Dictionary<RendererTarget, TargetPages> _targets = new Dictionary<RendererTarget, TargetPages>();

    public LayerSymbologyPageNavigator(Layer layer)
    {
      _layer = layer;
    }

    /// <summary>The layer whose pages these are.</summary>
    public Layer Layer => _layer;

    private TargetPages GetTarget(RendererTarget target)
    {
      if (!_targets.TryGetValue(target, out var pages))
      {
        pages = new TargetPages();
        _targets[target] = pages;
      }
      return pages;
    }

    /// <summary>The target's pages in the order they were added.</summary>
    public IReadOnlyList<SymbolizerViewModelBase> GetPages(RendererTarget target) => GetTarget(target).Pages;

    /// <summary>The pages of every renderer target.</summary>
    public IEnumerable<SymbolizerViewModelBase> GetAllPages() => _targets.Values.SelectMany(pages => pages.Pages);

    /// <summary>Adds a page to the target and shows it; the page shown before it becomes its parent.</summary>
    public void AddPage(RendererTarget target, SymbolizerViewModelBase page)
    {
      if (page == null)
        return;
      var pages = GetTarget(target);
      if (!pages.Pages.Contains(page))
        pages.Pages.Add(page);
      SetActivePage(target, page, true);
    }

    /// <summary>
    /// Shows a page of the target. Going forward (addToHistory) the page shown until now becomes its
    /// parent; going back the pages shown after it are left from the history.
    /// </summary>
    public void SetActivePage(RendererTarget target, SymbolizerViewModelBase page, bool addToHistory)
    {
      var pages = GetTarget(target);
      if (page == null || !pages.Pages.Contains(page))
        return;

      int index = pages.History.LastIndexOf(page);
      if (addToHistory)
      {
        if (index >= 0)
          pages.History.RemoveAt(index);
        pages.History.Add(page);
      }
      else if (index >= 0)
        pages.History.RemoveRange(index + 1, pages.History.Count - index - 1);
      else
        pages.History.Add(page);
    }

    /// <summary>The page of the target shown, null when the target has none.</summary>
    public SymbolizerViewModelBase GetActivePage(RendererTarget target) => GetTarget(target).History.LastOrDefault();

    /// <summary>The page shown before the given one, null when it was the first.</summary>
    public SymbolizerViewModelBase GetParentPage(RendererTarget target, SymbolizerViewModelBase page)
    {
      var history = GetTarget(target).History;
      int index = history.LastIndexOf(page);
      return index > 0 ? history[index - 1] : null;
    }

    /// <summary>The first page of the target of the given type (or derived from it) for the layer.</summary>
    public SymbolizerViewModelBase GetPageOfType<T>(RendererTarget target, Layer layer) where T : SymbolizerViewModelBase
    {
      return GetTarget(target).Pages.FirstOrDefault(page => page is T && page.SelectedLayer == layer);
    }

    /// <summary>The renderer page of a feature layer: the first page added to the target for it.</summary>
    public SymbolizerViewModelBase GetPrimaryFeatureSymbologyPage(RendererTarget target, Layer layer) => GetPrimaryPage(target, layer);

    /// <summary>The colorizer page of a raster layer: the first page added to the target for it.</summary>
    public SymbolizerViewModelBase GetPrimaryRasterColorizerPage(RendererTarget target, Layer layer) => GetPrimaryPage(target, layer);

    /// <summary>The renderer page of a voxel layer's variable; voxel pages are kept under the default target.</summary>
    public SymbolizerViewModelBase GetPrimaryVoxelSymbologyPage(VoxelVariableProfile variableProfile)
    {
      if (variableProfile == null)
        return null;
      return GetTarget(RendererTarget.Default).Pages.FirstOrDefault(page =>
        IsSameVariable((page as VoxelStretchSymbolizerViewModel)?.VariableProfile, variableProfile) ||
        IsSameVariable((page as VoxelUniqueValueSymbolizerViewModel)?.VariableProfile, variableProfile));
    }

    private static bool IsSameVariable(VoxelVariableProfile profile, VoxelVariableProfile other) =>
      profile != null && profile.VoxelLayer == other.VoxelLayer && profile.Variable == other.Variable;

    private SymbolizerViewModelBase GetPrimaryPage(RendererTarget target, Layer layer)
    {
      var page = GetTarget(target).Pages.FirstOrDefault();
      return page != null && page.SelectedLayer == layer ? page : null;
    }

    /// <summary>Drops a page from the target; when it was shown, the page shown before it is shown again.</summary>
    public void RemovePage(RendererTarget target, SymbolizerViewModelBase page)
    {
      var pages = GetTarget(target);
      pages.Pages.Remove(page);
      pages.History.RemoveAll(item => item == page);
    }

    /// <summary>Drops all pages of the target.</summary>
    public void ClearPages(RendererTarget target)
    {
      var pages = GetTarget(target);
      pages.Pages.Clear();
      pages.History.Clear();
    }
  }
}
