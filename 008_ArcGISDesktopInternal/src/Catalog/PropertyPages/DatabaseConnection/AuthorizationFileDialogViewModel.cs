/*
 * View model for a dialog that picks a new authorization (license) file. The browse command calls
 * the inherited BrowseLicenseFile and copies the inherited LicenseFileName into
 * NewLicenseFileName. Each time that name is set, OKEnabled is recomputed. The OK command records
 * the outcome only in DialogResult, which the caller reads after the dialog.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.DatabaseConnection
{
    internal class AuthorizationFileDialogViewModel : DatabaseConnectionViewModel
	{
		#region Fields

        private string _newLicenseFileName = String.Empty;
        private bool? _dialogResult;
        private bool _okEnabled;
        private string _serverLicenseText = DatabaseConnectionViewRes.DatabasePropertiesSelectAuthorizationFileTextLabel;
        private bool _isCallbackCall = false;
        #endregion Fields

        #region Properties

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set
            {
                SetProperty(ref _dialogResult, value, () => DialogResult);
            }
        }

        public override bool OKEnabled
        {
            get { return _okEnabled; }
            set { SetProperty(ref _okEnabled, value, () => OKEnabled); }
        }

        public string ServerLicenseText
        {
            get { return _serverLicenseText; }
            set {_serverLicenseText = value; }
        }
        public string NewLicenseFileName
        {
            get { return _newLicenseFileName; }
            set
            {
                SetProperty(ref _newLicenseFileName, value, () => NewLicenseFileName);
                // OK follows the name on every set: null, empty or whitespace-only names disable
                // it.
                OKEnabled = !string.IsNullOrWhiteSpace(NewLicenseFileName); 
            }
        }
      
        public bool IsCallbackCall
        {
            get { return _isCallbackCall; }
            set 
            { _isCallbackCall = value; }
        }
        #endregion Properties

        #region Commands

        public ICommand OnOK
        {
            get
            {
                // A new RelayCommand is built on each read, and CanApply is always true here, so
                // both commands can always execute.
                return new RelayCommand(() =>
                {
                    OnOKInternal();
                }, () => CanApply, resetCanExecuteOnExecuted: false);
            }
        }

        public ICommand OnBrowseLicenseFile
        {
            get
            {
                return new RelayCommand(() =>
                {
                    BrowseNewLicenseFile();
                }, () => CanApply, resetCanExecuteOnExecuted: false);
            }
        }

        #endregion Commands

        #region Private methods

        private void BrowseNewLicenseFile()
        {
            BrowseLicenseFile();
            NewLicenseFileName = LicenseFileName;
            // Repeats the rule the NewLicenseFileName setter already applied, so OKEnabled ends up
            // the same either way.
            OKEnabled = !string.IsNullOrWhiteSpace(NewLicenseFileName);
        }

        public override bool CanApply
        {
            get { return true; }
        }
        #endregion

        internal override void OnOKInternal()
        {
            // The test is on Length, not whitespace: a name of "  " has Length 2 and yields
            // DialogResult true, although OKEnabled would be false for it.
            if (NewLicenseFileName.Length == 0)
            {
                DialogResult = false;
                return;
            }

            DialogResult = true;
        }
    }
}
