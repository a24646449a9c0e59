/*
 * Keeps each upgrade action's IsChecked in step with its radio button, whose DataContext is an
 * UpgradeOnOpenActionViewModel. Both Checked and Unchecked are handled, so when checking one
 * grouped radio button unchecks another, that button's view model is cleared too.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for UpgradeOnOpenView.xaml
  /// </summary>
  internal partial class UpgradeOnOpenView : MetroWindow
  {
    public UpgradeOnOpenView()
    {
      InitializeComponent();
    }

    private void ActionRadioButton_Checked(object sender, RoutedEventArgs e)
    {
      if (((RadioButton)sender).DataContext is UpgradeOnOpenActionViewModel vm)
        vm.IsChecked = true;
    }

    private void ActionRadioButton_Unchecked(object sender, RoutedEventArgs e)
    {
      if (((RadioButton)sender).DataContext is UpgradeOnOpenActionViewModel vm)
        vm.IsChecked = false;
    }
  }
}
