/*
 * Window code-behind that, on each key release in the model-name or file-location text box, passes
 * that box's current text to the view model's CheckFileExistence, with true for the model name and
 * false for the location.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Bathymetry.Controls
{
  /// <summary>
  /// Interaction logic for SurfaceOptionsView.xaml
  /// </summary>
  public partial class SurfaceOptionsView : MetroWindow
  {
    public SurfaceOptionsView()
    {
      InitializeComponent();
    }

    private void ModelNameTextBox_KeyUp(object sender, KeyEventArgs e)
    {
      if (sender is TextBox textBox)
      {
        // The check reruns on every keystroke; if the DataContext is not a
        // SurfaceOptionsViewModel, vm is null and nothing is checked.
        var vm = textBox.DataContext as SurfaceOptionsViewModel;
        vm?.CheckFileExistence(textBox.Text, true);
      }
    }

    private void FileLocationTextBox_KeyUp(object sender, KeyEventArgs e)
    {
      if (sender is TextBox textBox)
      {
        var vm = textBox.DataContext as SurfaceOptionsViewModel;
        vm?.CheckFileExistence(textBox.Text, false);
      }
    }
  }
}
