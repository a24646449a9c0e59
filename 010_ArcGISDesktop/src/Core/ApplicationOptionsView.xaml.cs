/*
 * Code-behind for the application options control. When it loads, it expands the repair settings
 * expander if the first item in the view model's Data array is a dictionary holding the
 * ExpandRepairSettings key.
 */
using System.Collections.Generic;
using QuaneniaSoftware.Windows.Controls.Editors;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for ApplicationOptionsView.xaml
  /// </summary>
  internal partial class ApplicationOptionsView
  {
    public ApplicationOptionsView()
    {
      InitializeComponent();
    }

    private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
    {
      var viewModel = this.DataContext as ApplicationOptionsViewModel;
      if (viewModel != null)
      {
        // An empty Data array leaves the expander unchanged.
        if (((object[])viewModel.Data).Length > 0)
        {
          var dictData = ((object[])viewModel.Data)[0] as Dictionary<string, object>;
          if (dictData != null && dictData.ContainsKey(@"ExpandRepairSettings"))
          {
            this.RepairExpander.IsExpanded = true;
          }
        }
      }
    }

  }
}
