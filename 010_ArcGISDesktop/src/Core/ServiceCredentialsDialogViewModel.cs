using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Core
{
  internal class ServiceCredentialsDialogViewModel : ViewModelBase, IServiceCredentialsDialog
  {
    /// <summary>
    /// Static, so the cancellation cooldown per URL is shared across every dialog instance. Access
    /// is synchronized by locking on the dictionary.
    /// </summary>
    static Dictionary<string, DateTime> _cancellationTimeMap = new Dictionary<string, DateTime>();

    void IServiceCredentialsDialog.ShowDialog(ref ServiceCredentialsInfo info)
    {
      lock (_cancellationTimeMap)
      if (_cancellationTimeMap.ContainsKey(info.url))
      {// dialog was cancelled recently for this server url. Dont display the dialog again. (causes OL to pop up multiple times)
        var diff = DateTime.Now - _cancellationTimeMap[info.url];
        // Within 30 seconds of a cancel for the same URL, the request is cancelled without
        // prompting. After that the entry is dropped and the prompt is shown again.
        if (diff.TotalSeconds < 30)
        {
          info.IsCanceled = true;
          return;
        }
        else
        {
          _cancellationTimeMap.Remove(info.url);
        }
      }

      // allow the application to disallow certain urls
      var allowUrl = ArcGIS.Core.SystemCore.Connectivity.IsDisallowedUrl(info.url);
      // A true result from IsDisallowedUrl cancels the request without showing any dialog.
      if (allowUrl)
      {
        info.IsCanceled = true;
        return;
      }

      var vm = new ServiceCredentialsViewModel(info);

      // The dialog is shown synchronously on the UI dispatcher, so this method may be called from
      // a background thread and blocks until the dialog closes.
      System.Windows.Application.Current.Dispatcher.Invoke(() =>
      {
        DialogManager.ShowDialog(vm);
      });

      // A null or false result is a cancel and starts the 30 second cooldown. An existing entry
      // keeps its original time.
      if (vm.DialogResult == null || vm.DialogResult == false)
      {
        info.IsCanceled = true;
        lock (_cancellationTimeMap)
        if (!_cancellationTimeMap.ContainsKey(info.url))
        {
          _cancellationTimeMap.Add(info.url, DateTime.Now);
        }
      }
      else
      {
        switch (vm.SelectedAuthentication?.AuthType ?? Core.Authentication.AuthenticationType.Basic)
        {
          default:
            // Any auth type other than the two handled below throws, even though the user accepted
            // the dialog.
            throw new Exception("Authentication type unknown.");

          case Core.Authentication.AuthenticationType.Basic:
            info.IsCanceled = false;
            info.password = vm.Password;
            info.SaveUserPassword = vm.SaveUserNamePassword;
            info.userName = vm.UserName;
            break;          
          case Core.Authentication.AuthenticationType.OAuth2:
            info.IsCanceled = false;
            var oAuthOption = vm.SelectedAuthentication as ArcGIS.Desktop.Core.Authentication.OAuthOption;
            // Only the option's UniqueId is passed back. User name and password are left untouched
            // for OAuth2.
            info.authenticationInfo = oAuthOption?.UniqueId;
            break;
        }
      }
    }
  }
}
