/*
 * Shows a server certificate error to the user and records whether they chose to go on. The
 * constructor stores a certificate handle and an error code. It then maps the code to a display
 * code and a message that the view binds to. Two lazily built commands either open the system
 * certificate viewer or accept; accepting sets IsYes and then DialogResult. IsYes starts false, so
 * leaving the dialog without the Yes command counts as a refusal. A window handle passed to
 * OnWindowHandleAvailable before viewing becomes the owner of the certificate viewer; without one,
 * the application handle is used.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows;

namespace ArcGIS.Desktop.Core
{
	internal class CertificateErrorViewModel : ViewModelBase
	{
		#region Fields

		/// <summary>
		/// Zero means no owner window has been supplied, so OnViewCertificate falls back to the
		/// application handle.
		/// </summary>
		private nint _windowHandle = IntPtr.Zero;

		private bool _isYes;
		private bool? _dialogResult;
		private string _certificateErrorMsg;
		private string _certificateErrorCode;
		/// <summary>
		/// The raw code given by the caller; zero leaves both CertificateErrorCode and
		/// CertificateErrorMsg null.
		/// </summary>
		private long _wininetErrorCode;
		private nint _certHwnd;

		RelayCommand _onViewCertificateCommand;
		RelayCommand _onYesCommand;

		#endregion // Fields

		// constructor
		internal CertificateErrorViewModel(nint certHwnd, long wininetErrorCode)
		{
			CertHwnd = certHwnd;
			_wininetErrorCode = wininetErrorCode;

			// This must run after _wininetErrorCode is assigned, because SetErrorString reads only
			// that field.
			this.SetErrorString();

			this.IsYes = false;
		}

		private void SetErrorString()
		{   // message is determined by error code
			// A zero code means there is nothing to report, so the bound strings stay unset.
			if (_wininetErrorCode == 0)
				return;
			switch (_wininetErrorCode)
			{
				case (long)ServerCertificateErrorCodes.ERROR_INTERNET_SEC_CERT_CN_INVALID:
					// For a known code the displayed code is the enum member's name, produced by
					// ToString, and the message is the matching resource string.
					this.CertificateErrorCode = ServerCertificateErrorCodes.ERROR_INTERNET_SEC_CERT_CN_INVALID.ToString();
					this.CertificateErrorMsg = SignOnRes.CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_CN_INVALID;
					break;
				case (long)ServerCertificateErrorCodes.ERROR_INTERNET_SEC_CERT_DATE_INVALID:
					this.CertificateErrorCode = ServerCertificateErrorCodes.ERROR_INTERNET_SEC_CERT_DATE_INVALID.ToString();
					this.CertificateErrorMsg = SignOnRes.CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_DATE_INVALID;
					break;
				case (long)ServerCertificateErrorCodes.ERROR_INTERNET_SEC_CERT_ERRORS:
					this.CertificateErrorCode = ServerCertificateErrorCodes.ERROR_INTERNET_SEC_CERT_ERRORS.ToString();
					this.CertificateErrorMsg = SignOnRes.CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_ERRORS;
					break;
				case (long)ServerCertificateErrorCodes.ERROR_INTERNET_SEC_CERT_NO_REV:
					this.CertificateErrorCode = ServerCertificateErrorCodes.ERROR_INTERNET_SEC_CERT_NO_REV.ToString();
					this.CertificateErrorMsg = SignOnRes.CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_NO_REV;
					break;
				case (long)ServerCertificateErrorCodes.ERROR_INTERNET_SEC_CERT_REVOKED:
					this.CertificateErrorCode = ServerCertificateErrorCodes.ERROR_INTERNET_SEC_CERT_REVOKED.ToString();
					this.CertificateErrorMsg = SignOnRes.CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_REVOKED;
					break;
				case (long)ServerCertificateErrorCodes.ERROR_INTERNET_SEC_CERT_REV_FAILED:
					this.CertificateErrorCode = ServerCertificateErrorCodes.ERROR_INTERNET_SEC_CERT_REV_FAILED.ToString();
					this.CertificateErrorMsg = SignOnRes.CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_REV_FAILED;
					break;
				case (long)ServerCertificateErrorCodes.ERROR_INTERNET_INVALID_CA:
					this.CertificateErrorCode = ServerCertificateErrorCodes.ERROR_INTERNET_INVALID_CA.ToString();
					this.CertificateErrorMsg = SignOnRes.CertificateErrorMsg_ERROR_INTERNET_INVALID_CA;
					break;
				case (long)ServerCertificateErrorCodes.ERROR_INTERNET_SEC_INVALID_CERT:
					this.CertificateErrorCode = ServerCertificateErrorCodes.ERROR_INTERNET_SEC_INVALID_CERT.ToString();
					this.CertificateErrorMsg = SignOnRes.CertificateErrorMsg_ERROR_INTERNET_SEC_INVALID_CERT;
					break;
				default:
					// An unlisted code is shown as its number, so 12345 displays "12345", paired
					// with the generic certificate-errors message.
					this.CertificateErrorCode = _wininetErrorCode.ToString();
					this.CertificateErrorMsg = SignOnRes.CertificateErrorMsg_ERROR_INTERNET_SEC_CERT_ERRORS;
					break;
			}
		}

		#region Bindings

		public System.Windows.Input.ICommand OnViewCertificateCommand
		{
			get
			{
				// The command is created on first access and cached, so every binding gets the
				// same instance; SignOn.IsInitialized and false are passed to RelayCommand
				// unchanged.
				if (_onViewCertificateCommand == null)
					_onViewCertificateCommand = new RelayCommand(() => this.OnViewCertificate(), ArcGIS.Desktop.Internal.Core.SignOn.IsInitialized, false);
				return _onViewCertificateCommand;
			}
		}

		public System.Windows.Input.ICommand OnYesCommand
		{
			get
			{
				if (_onYesCommand == null)
					_onYesCommand = new RelayCommand(() => this.OnYes(), ArcGIS.Desktop.Internal.Core.SignOn.IsInitialized, false);
				return _onYesCommand;
			}
		}

		#endregion // Bindings

		#region Private Members
		internal void OnWindowHandleAvailable(nint windowHandle)
		{
			_windowHandle = windowHandle;
		}
		#endregion // Private Members

		#region Commands
		internal void OnViewCertificate()
		{
			using X509Certificate2 cert = new X509Certificate2(this.CertHwnd);
			if (cert == null)
				return;
			// No owner supplied yet, so the main application window parents the viewer.
			if (_windowHandle == IntPtr.Zero)
				_windowHandle = ProApp.GetApplicationHandle();
			X509Certificate2UI.DisplayCertificate(cert, _windowHandle);
		}

		internal void OnYes()
		{
			// IsYes is set before DialogResult, so anything reacting to the DialogResult change
			// already reads IsYes as true.
			this.IsYes = true;
			this.DialogResult = true;
		}
		#endregion // Commands

		public nint CertHwnd
		{
			get { return _certHwnd; }
			set { _certHwnd = value; }
		}

		public bool IsYes
		{
			get { return _isYes; }
			// Plain setter with no change notification, unlike DialogResult and the message
			// properties, which go through SetProperty.
			set { _isYes = value; }
		}

		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { this.SetProperty(ref _dialogResult, value, () => this.DialogResult); }
		}

		public string CertificateErrorMsg
		{
			get { return _certificateErrorMsg; }
			set { this.SetProperty(ref _certificateErrorMsg, value, () => this.CertificateErrorMsg); }
		}

		public string CertificateErrorCode
		{
			get { return _certificateErrorCode; }
			set { this.SetProperty(ref _certificateErrorCode, value, () => this.CertificateErrorCode); }
		}
	}
}
