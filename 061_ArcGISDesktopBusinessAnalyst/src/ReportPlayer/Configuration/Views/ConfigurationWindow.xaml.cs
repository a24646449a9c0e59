/*
 * Code-behind for a configuration dialog, which loads its XAML content and reports acceptance when
 * OK is clicked.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportPlayer.Configuration.Views
{
  /// <summary>
  /// Interaction logic for ConfigurationWindow.xaml
  /// </summary>
  internal partial class ConfigurationWindow : MetroWindow
  {
    public ConfigurationWindow()
    {
      this.InitializeComponent();
    }
    private void OKButton_Click(object sender, RoutedEventArgs e)
    {
      // Setting this closes a window opened with ShowDialog and makes that call return true.
      this.DialogResult = true;
    }
  }
}
