using System;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// ViewModel for the SSLCertificateView control.  
    /// </summary>
    internal class SSLCertificateViewModel : ViewModelBase
    {
        #region Public Properties

        private string _message = string.Empty;
        public string Message
        {
            get => _message;
            set => SetProperty(ref _message, value, () => Message);
        }

        /// <summary>
        /// The initial value comes from the info passed in. It is not written back here, so the
        /// owner of the dialog reads AcceptCertificateUI after it closes.
        /// </summary>
        private bool _acceptCertificate;
        /// <summary>
        /// Variable to hold indication of whether to accept the unknown server security certificate (e.g not a trusted root authority)
        /// </summary>
        public bool AcceptCertificateUI
        {
            get => _acceptCertificate;
            set => SetProperty(ref _acceptCertificate, value, () => AcceptCertificateUI);
        }

        /// <summary>
        /// Stays null if the dialog is dismissed without OK. Only OK sets it to true.
        /// </summary>
        private bool? _dialogResult = new Nullable<bool>();
        /// <summary>
        /// Used to return the value of the dialog box when it is closed.
        /// </summary>
        public bool? DialogResult
        {
            get => _dialogResult;
            set => SetProperty(ref _dialogResult, value, () => DialogResult);
        }
        #endregion

        #region Commands
        private RelayCommand _onOkPressedCmd;
        /// <summary>
        /// ICommand to close the dialog with the OK result
        /// </summary>
        public ICommand OnOKPressedCmd => _onOkPressedCmd;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="info"></param>
        public SSLCertificateViewModel(SSLCertificateInfo info)
        {
            // Copies the caller's current acceptance state so the checkbox opens in the same
            // state.
            if (info.AcceptCertificate)
            {
                AcceptCertificateUI = true;
            }
            else
            {
                AcceptCertificateUI = false;
            }

            _onOkPressedCmd = new RelayCommand(() =>
            {
                OnOkPressed();
            }, () => { return true; });
        }
        #endregion Constructor

        /// <summary>
        /// Destructor
        /// </summary>
        ~SSLCertificateViewModel()
        {
            // Runs on the finalizer thread. The command is always created in the constructor.
            _onOkPressedCmd.Disconnect();
        }

        #region ICommand method invocation
        /// <summary>
        /// Method to set DialogReturn that will dismiss the UI and return the AcceptCertificate value
        /// </summary>
        private void OnOkPressed()
        {
            // OK only closes the dialog. Whether the certificate is accepted is read from
            // AcceptCertificateUI, not from this result.
            DialogResult = true;
        }
        #endregion
    }
}
