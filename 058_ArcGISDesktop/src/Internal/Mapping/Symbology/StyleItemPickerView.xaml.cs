using System.ComponentModel;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The window of StyleItemPickerViewModel: it starts the search when loaded and hands its result on when closing.</summary>
  public partial class StyleItemPickerView
  {
    public StyleItemPickerView()
    {
      InitializeComponent();
    }

    private void OnLoaded(object sender, RoutedEventArgs e) => _ = (DataContext as StyleItemPickerViewModel)?.StyleItemSearch.InitializeAsync();

    private void OnOk(object sender, RoutedEventArgs e) => DialogResult = true;

    private void OnClosing(object sender, CancelEventArgs e) => (DataContext as StyleItemPickerViewModel)?.OnClosing(DialogResult);
  }
}
