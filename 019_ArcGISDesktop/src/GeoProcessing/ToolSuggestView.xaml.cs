/*
 * Code-behind for a suggestion view that drives its ToolSearcherViewModel data context like the
 * ribbon view but reports the searcher as visible. Loading refreshes without advancing, and the
 * next-suggestion handler advances.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing;

/// <summary>
/// Interaction logic for ToolSuggestView.xaml
/// </summary>
internal partial class ToolSuggestView : UserControl
{
  public ToolSuggestView()
  {
    InitializeComponent();

    this.Loaded += ToolSearcherView_Loaded;
  }

  private void NextSuggestion(object sender, System.Windows.RoutedEventArgs e)
  {
    if (DataContext is ToolSearcherViewModel vm)
      vm.UpdateSuggestions(forward: true, searcherIsVisible: true);
  }

  private void ToolSearcherView_Loaded(object sender, System.Windows.RoutedEventArgs e)
  {

    if (DataContext is ToolSearcherViewModel vm)
      vm.UpdateSuggestions(forward: false, searcherIsVisible: true);

    // Detaching here limits the load-time refresh to the first Loaded event; later re-loads leave
    // suggestions unchanged.
    this.Loaded -= ToolSearcherView_Loaded;
  }
}
