/*
 * Holds the data for a dialog that adds a OneDrive connection. The given items are copied into a
 * bindable list and the first one is preselected. The OK command passes the selected item to
 * OAuthConnectionManager and sets DialogResult to true so the view can close. If the connection
 * fails, any error message is shown, and the dialog closes only when closeDialogOnSignInError is
 * true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Core;
using System.Windows;
using ArcGIS.Desktop.Framework.Dialogs;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Core
{
    internal class AddOneDriveConnectionViewModel : ViewModelBase
    {
        #region Constructor

        public AddOneDriveConnectionViewModel(List<OneDriveItem> items, bool closeDialogOnSignInError = true)
        {
            _closeDialogOnSignInError = closeDialogOnSignInError;
            // The items are copied into a new collection, so later changes to the caller's list do
            // not reach the bound list.
            _items = new ObservableCollection<OneDriveItem>();
            foreach (var item in items)
            {
                _items.Add(item);
            }

            // An empty list leaves the selection null, which makes IsOKEnabled false.
            SelectedOneDriveAccount = OneDriveAccounts.Count > 0 ? OneDriveAccounts[0] : null;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Account = user@domain 
        /// See OneDriveItem
        /// </summary>
        public ObservableCollection<OneDriveItem> OneDriveAccounts { get { return _items; } }

        /// <summary>
        /// Selected Account = user@domain 
        /// See OneDriveItem
        /// </summary>
        public OneDriveItem SelectedOneDriveAccount { get; set; }

        private bool? _dialogResult = null;
        public bool? DialogResult { get { return _dialogResult; } set { SetProperty(ref _dialogResult, value, () => DialogResult); } }

        public bool IsOKEnabled
        {
            get
            {
                return (SelectedOneDriveAccount != null);
            }
        }

        #endregion Properties

        #region Commands 

        private RelayCommand _onOKCommand = null;
        public ICommand OnOKCommand
        {
            get
            {
                if (_onOKCommand == null)
                    _onOKCommand = new RelayCommand(() => OnOK(), true);
                return _onOKCommand;
            }
        }

        public async void OnOK()
        {
            var result = await OAuthConnectionManager.Current.AddOneDriveConnection(SelectedOneDriveAccount);
            // Item1 reports success and Item2 carries the error text; an empty or null message
            // shows no message box.
            if (!result.Item1)
            {
                if (!string.IsNullOrEmpty(result.Item2))
                    MessageBox.Show(result.Item2, SignOnRes.PortalManagerMessageBoxCaption,
                            MessageBoxButton.OK, MessageBoxImage.Error);

                // If we don't close on error, return
                if (!_closeDialogOnSignInError)
                    return;
            }

            // Reached on success, or on failure when _closeDialogOnSignInError is true, which is
            // the constructor's default.
            DialogResult = true;
        }

        #endregion Commands

        #region private

        private ObservableCollection<OneDriveItem> _items = null;

        private bool _closeDialogOnSignInError;

        #endregion private
    }
}
