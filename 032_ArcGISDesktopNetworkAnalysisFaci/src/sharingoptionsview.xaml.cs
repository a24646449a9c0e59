/*
 * Wires a search box, per-row check boxes and a data grid of trace configurations to the
 * SharingOptionsViewModel found in DataContext. When empty, the search box shows
 * OptionsRes.TraceConfigurationSearch as placeholder text. As the user types, it filters the
 * default view of TraceConfigurations by name. Check box changes go through SetChecked, and the
 * grid is refreshed only when that call returns true. Grid selection is passed on to
 * SetSelectedTraceConfigurations.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  public partial class SharingOptionsView : System.Windows.Controls.UserControl
  {
    public SharingOptionsView()
    {
      InitializeComponent();
    }

    private void TextBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
      var viewModel = DataContext as SharingOptionsViewModel;
      if (viewModel?.TraceConfigurations == null)
        return;

      var textBox = (System.Windows.Controls.TextBox)sender;
      // The placeholder is not a search term, so the filter left by earlier typing stays in place.
      if (string.Compare(textBox.Text, OptionsRes.TraceConfigurationSearch, System.StringComparison.OrdinalIgnoreCase) == 0)
        return;

      // Uppercasing both sides makes the match case-insensitive, so typing "ele" keeps a
      // configuration named "Electric". An empty box gives an empty term, which every name
      // contains, so all rows show again.
      var searchText = textBox.Text.ToUpperInvariant();
      System.Windows.Data.CollectionViewSource.GetDefaultView(viewModel.TraceConfigurations).Filter =
        o => ((TraceConfigurationViewModel)o).Name.ToUpperInvariant().Contains(searchText);
    }

    private void TextBox_GotFocus(object sender, System.Windows.RoutedEventArgs e)
    {
      var textBox = (System.Windows.Controls.TextBox)sender;
      // Focus clears the placeholder so that typing starts in an empty box.
      if (string.Compare(textBox.Text, OptionsRes.TraceConfigurationSearch, System.StringComparison.Ordinal) == 0)
      {
        textBox.Text = "";
        return;
      }

      if (NAFacilityUtil.IsEmpty<char>(textBox.Text))
        textBox.Text = OptionsRes.TraceConfigurationSearch;
    }

    private void TextBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
    {
      var textBox = (System.Windows.Controls.TextBox)sender;
      if (NAFacilityUtil.IsEmpty<char>(textBox.Text))
        textBox.Text = OptionsRes.TraceConfigurationSearch;
    }

    private void CheckBox_Checked(object sender, System.Windows.RoutedEventArgs e)
    {
      var viewModel = DataContext as SharingOptionsViewModel;
      if (viewModel == null)
        return;

      var traceConfiguration = (sender as System.Windows.Controls.CheckBox)?.DataContext as TraceConfigurationViewModel;
      if (viewModel.SetChecked(traceConfiguration, true))
        Datagridview.Items.Refresh();
    }

    private void CheckBox_Unchecked(object sender, System.Windows.RoutedEventArgs e)
    {
      var viewModel = DataContext as SharingOptionsViewModel;
      if (viewModel == null)
        return;

      var traceConfiguration = (sender as System.Windows.Controls.CheckBox)?.DataContext as TraceConfigurationViewModel;
      if (viewModel.SetChecked(traceConfiguration, false))
        Datagridview.Items.Refresh();
    }

    private void DataGrid_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      var dataGrid = sender as System.Windows.Controls.DataGrid;
      if (dataGrid == null)
        return;

      var viewModel = DataContext as SharingOptionsViewModel;
      System.Collections.IList selectedItems = dataGrid.SelectedItems;
      // An empty selection is not passed on, so the view model keeps the configurations that were
      // last selected.
      if (viewModel == null || selectedItems.Count == 0)
        return;

      viewModel.SetSelectedTraceConfigurations(selectedItems);
    }
  }
}
