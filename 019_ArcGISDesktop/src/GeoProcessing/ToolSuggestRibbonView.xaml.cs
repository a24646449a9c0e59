/*
 * Code-behind for a ribbon view that asks its ToolSearcherViewModel data context to refresh
 * suggestions on load and to advance on the next-suggestion handler, always saying the searcher is
 * not visible.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing;

/// <summary>
/// Interaction logic for ToolSuggestRibbonView.xaml
/// </summary>
internal partial class ToolSuggestRibbonView : UserControl
{

  public ToolSuggestRibbonView()
  {
    InitializeComponent();

    this.Loaded += ToolSuggestRibbonView_Loaded;
  }

  private void NextSuggestion(object sender, System.Windows.RoutedEventArgs e)
  {
    if (DataContext is ToolSearcherViewModel vm)
      vm.UpdateSuggestions(forward: true, searcherIsVisible: false);
  }

  /// <summary>
  /// The handler stays attached, so suggestions refresh on every Loaded event, not just the first.
  /// </summary>
  private void ToolSuggestRibbonView_Loaded(object sender, System.Windows.RoutedEventArgs e)
  {
    if (DataContext is ToolSearcherViewModel vm)
      vm.UpdateSuggestions(forward: false, searcherIsVisible: false);
  }
}
