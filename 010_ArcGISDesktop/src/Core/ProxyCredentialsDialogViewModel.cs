/*
 * Shows the proxy credentials dialog on the WPF UI thread and copies the entered user name,
 * password and save flag back into the caller's info.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;


namespace ArcGIS.Desktop.Core
{
  internal class ProxyCredentialsDialogViewModel : ViewModelBase, IProxyCredentialsDialog
  {
    void IProxyCredentialsDialog.ShowDialog(ref ProxyCredentialsInfo info)
    {
      var vm = new ProxyCredentialsViewModel(info);

      // Invoke blocks the calling thread until the dialog closes, so the result check below sees
      // the final DialogResult.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        DialogManager.ShowDialog(vm);
      });

      // Any result other than true counts as a cancel and leaves the credentials in info
      // unchanged.
      if (vm.DialogResult == null || vm.DialogResult == false)
      {
        info.IsCanceled = true;
        return;
      }
      info.IsCanceled = false;
      info.password = vm.Password;
      info.SaveUserPassword = vm.SaveUserNamePassword;
      info.userName = vm.UserName;
    }
  }
}
