using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// The pages the provider has opened for its layer, by renderer target, and the shark-fin tabs at
  /// the top of the pane: one tab a page of the renderer target shown, the tab of the page shown
  /// selected. Choosing another tab shows its page.
  /// </summary>
  public partial class LayerSymbologyContentProvider
  {
    /// <summary>The pages opened for the layer (of every renderer target) that take the sample size of its statistics.</summary>
    public List<SymbolizerViewModelBase> GetAllOpenPagesThatUseSampleSize() => _pageNavigator.GetAllPages().Where(page => page is ISampleSizeUpdated).ToList();

    private readonly LayerSymbologyPageNavigator _pageNavigator;
    private readonly ObservableCollection<SymbolizerViewModelBase> _sharkFinTabNavigationItems = new ObservableCollection<SymbolizerViewModelBase>();
    private SymbolizerViewModelBase _selectedSharkFinItem;
    // Raised while the pages of a target are rebuilt, so the tabs' selection changes do not show pages.
    private bool _ignoreSharkFinTabNavigationSelectionChanged;

    /// <summary>The tabs: the pages of the renderer target shown.</summary>
    public ObservableCollection<SymbolizerViewModelBase> SharkFinTabNavigationItems => _sharkFinTabNavigationItems;

    /// <summary>The tab selected; selecting one shows its page.</summary>
    public SymbolizerViewModelBase SelectedSharkFinItem
    {
      get => _selectedSharkFinItem;
      set
      {
        if (!SetProperty(ref _selectedSharkFinItem, value) || _ignoreSharkFinTabNavigationSelectionChanged || value == null)
          return;
        _pageNavigator.SetActivePage(SelectedRendererTarget, value, true);
        SymbolizerBase = value;
      }
    }

    /// <summary>
    /// Builds the tabs from the pages of the renderer target shown and selects the tab of the page
    /// shown; with keepSelectedItem the tab selected stays selected while its page is still there.
    /// </summary>
    internal void InitSharkFinTabNavigationAndBurgerMenuItems(bool keepSelectedItem)
    {
      var selected = _selectedSharkFinItem;
      bool ignore = _ignoreSharkFinTabNavigationSelectionChanged;
      _ignoreSharkFinTabNavigationSelectionChanged = true;
      try
      {
        _sharkFinTabNavigationItems.Clear();
        foreach (var page in _pageNavigator.GetPages(SelectedRendererTarget))
          _sharkFinTabNavigationItems.Add(page);

        if (!keepSelectedItem || !_sharkFinTabNavigationItems.Contains(selected))
          selected = _pageNavigator.GetActivePage(SelectedRendererTarget);
        SelectedSharkFinItem = selected;
      }
      finally
      {
        _ignoreSharkFinTabNavigationSelectionChanged = ignore;
      }
    }

    private void SelectSharkFinItemOfPage(SymbolizerViewModelBase page)
    {
      if (page == null || !_sharkFinTabNavigationItems.Contains(page))
        return;
      bool ignore = _ignoreSharkFinTabNavigationSelectionChanged;
      _ignoreSharkFinTabNavigationSelectionChanged = true;
      SelectedSharkFinItem = page;
      _ignoreSharkFinTabNavigationSelectionChanged = ignore;
    }

    /// <summary>Selects the tab of a page and shows the page.</summary>
    internal void InitSelectedSharkFinItem(SymbolizerViewModelBase page)
    {
      if (page == null || !_sharkFinTabNavigationItems.Contains(page))
        return;
      _pageNavigator.SetActivePage(SelectedRendererTarget, page, true);
      SelectSharkFinItemOfPage(page);
      SymbolizerBase = page;
    }
  }
}
