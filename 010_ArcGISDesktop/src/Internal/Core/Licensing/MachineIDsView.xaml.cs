/*
 * Window that shows the machine identifiers, uses a new MachineIDsViewModel as its data context,
 * and closes when OK is clicked.
 */
using ArcGIS.Desktop.Internal.Core.Properties;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Core.Licensing
{
  /// <summary>
  /// Interaction logic for MachineIDsView.xaml
  /// </summary>
  internal partial class MachineIDsView : MetroWindow
  {
    public MachineIDsView()
    {
      InitializeComponent();
      this.DataContext = new MachineIDsViewModel();
    }

    private void OKButton_Click(object sender, RoutedEventArgs e)
    {
      Close();
    }
  }
}
