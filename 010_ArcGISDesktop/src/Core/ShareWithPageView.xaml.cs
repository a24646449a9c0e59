/*
 * Keeps the wizard's ShareWithMyOrganization flag in step with two radio buttons: checking the
 * owner button writes false and checking the organization button writes true. On load, the owner
 * button's state is set from the current flag, provided the DataContext is a
 * ShareWithPageViewModel.
 */
using System.Windows;
using System.Windows.Controls;

using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Interaction logic for ShareWithPageView.xaml
  /// </summary>
  internal partial class ShareWithPageView : UserControl
  {
    public ShareWithPageView()
    {
      InitializeComponent();
    }

    private void ownerRB_Checked(object sender, RoutedEventArgs e)
    {
      ShareWithPageViewModel svm = this.DataContext as ShareWithPageViewModel;
      if (svm != null)
      {
        svm.WizardData.ShareWithMyOrganization = false;
      }
    }
    private void organizationRB_Checked(object sender, RoutedEventArgs e)
    {
      ShareWithPageViewModel svm = this.DataContext as ShareWithPageViewModel;
      if (svm != null)
      {
        svm.WizardData.ShareWithMyOrganization = true;
      }
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      ShareWithPageViewModel svm = this.DataContext as ShareWithPageViewModel;
      if (svm != null)
      {
        // When the flag is false, this checks the owner button, and its Checked handler writes the
        // same false back; when the flag is true, the owner button is only unchecked.
        ownerRB.IsChecked = !svm.WizardData.ShareWithMyOrganization;
      }
    }
  }
}
