/*
 * Shows the SSL certificate dialog synchronously on the UI thread. Only when DialogResult is true
 * does it clear IsCanceled and copy the AcceptCertificateUI choice into the caller's info;
 * otherwise it marks the info canceled.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;


namespace ArcGIS.Desktop.Core
{
  internal class SSLCertificateDialogViewModel : ViewModelBase, ISSLCertificateDialog
  {
    void ISSLCertificateDialog.ShowDialog(ref SSLCertificateInfo info)
    {
      var vm = new SSLCertificateViewModel(info);

      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        DialogManager.ShowDialog(vm);
      });

      if (vm.DialogResult == null || vm.DialogResult == false)
      {
        info.IsCanceled = true;
        return;
      }
      info.IsCanceled = false;
      info.AcceptCertificate = vm.AcceptCertificateUI;
    }
  }
}
