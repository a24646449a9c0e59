using System.Windows;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.AddData
{
  /// <summary>
  /// The Add Business Analyst Data dialog's view; OK closes it when its choices are complete.
  /// </summary>
  internal partial class AddDataWindow : ProWindow
  {
    public AddDataWindow(AddDataViewModel viewModel)
    {
      InitializeComponent();
      DataContext = viewModel;
    }

    private void OK_Click(object sender, RoutedEventArgs e)
    {
      if (((AddDataViewModel)DataContext).CanRun)
        DialogResult = true;
    }
  }
}
