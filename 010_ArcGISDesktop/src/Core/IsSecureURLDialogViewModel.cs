/*
 * Shows the insecure-URL prompt on the UI thread and writes the user's answer back into the
 * caller's info, allowing the URL only when the dialog closed with a true result.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// new service to handle UI for unsecured URLs.
    /// </summary>
    internal class IsSecureURLDialogViewModel : ViewModelBase, IIsSecureURLDialog
    {
        #region IIsSecureURDialog implementation

        void IIsSecureURLDialog.ShowDialog(ref IsSecureURLInfo info)
        {
            var model = new IsSecureURLViewModel(info);
            // Dispatcher.Invoke waits for the delegate to finish, so DialogResult is read only
            // after the dialog returns.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { DialogManager.ShowDialog(model, null, null); }));

            // A null result is handled like false, so only an explicit true sets AllowInSecureURL.
            if ((model.DialogResult == null) || (model.DialogResult == false))
                info.AllowInSecureURL = false;
            else
                info.AllowInSecureURL = true;
        }
        #endregion
    }
}
