using System;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Catalog
{
	internal class AGSCredentialsDialogViewModel : ViewModelBase
	{
		#region private properties
		private bool? _dialogResult;
		private ServerConnectionManager _serverConnManager;
		private CIMProjectServerConnection _serverConn;
		private Action<bool> _callback;
		private string _url = "http://";
		private string _userName = String.Empty;
		private string _password = String.Empty;
		private string _result = String.Empty;
		private bool _isFocused = true;
		private bool _saveCredential = true;

		#endregion
		public AGSCredentialsDialogViewModel(ServerConnectionManager serverConnMgr, CIMProjectServerConnection serverConn, Action<bool> callback = null)
		{
			_serverConnManager = serverConnMgr;
			_serverConn = serverConn;
			_callback = callback;
		}

		public bool? DialogResult
		{
			get
			{
				return this._dialogResult;
			}
			set
			{
				this.SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		public string Url
		{
			get
			{
				return _url;
			}
			set
			{
				SetProperty(ref _url, value, () => Url);
			}
		}

		public string UserName
		{
			get
			{
				return _userName;
			}
			set
			{
				SetProperty(ref _userName, value, () => UserName);
			}
		}

		/// <summary>
		/// The password has no getter, so the view can push a value but nothing can read it back;
		/// it is only used when OnOKInternal encodes it.
		/// </summary>
		public string Password
		{
			set
			{
				_password = value;
			}
		}

		public bool SaveCredential
		{
			get
			{
				return _saveCredential;
			}
			set
			{
				SetProperty(ref _saveCredential, value, () => SaveCredential);
			}
		}

		public ICommand OnOK
		{
			get
			{
				// Each read of OnOK builds a new RelayCommand; since CanApply returns true, the
				// command is always enabled.
				return new RelayCommand(() => OnOKInternal(), () => CanApply);
			}
		}

		public bool CanApply
		{
			get
			{
				return true;
			}
		}

		public ServerConnectionManager ServerConnectionManager
		{
			get
			{
				return _serverConnManager;
			}
			set
			{
				_serverConnManager = value;
			}
		}

		public CIMProjectServerConnection ServerConnection
		{
			get
			{
				return _serverConn;
			}
			set
			{
				_serverConn = value;
			}
		}

		public Action<bool> Callback
		{
			get
			{
				return _callback;
			}
			set
			{
				_callback = value;
			}
		}

		public bool IsFocused
		{
			get
			{
				return _isFocused;
			}
			set
			{
				SetProperty(ref _isFocused, value, () => IsFocused);
			}
		}

		/// <summary>
		/// Result stays empty until OnOKInternal finishes filling and serializing the connection
		/// without an exception.
		/// </summary>
		public string Result
		{
			get
			{
				return _result;
			}
		}

		internal void OnOKInternal()
		{
			// The progressor is created before the try block, so the finally block disposes it on
			// both the success and the error path.
			ProgressorSource progorssorSource = new ProgressorSource(ArcGIS.Desktop.Internal.Catalog.Properties.Resources.ConnectingProgressorTitle);
			try
			{
				// DialogResult is set only after the connection is filled in, so the dialog stays
				// open if a step throws and the message box shows the error.
				var crednt = (CIMInternetServerConnectionBase)ServerConnection;
				crednt.URL = this.Url;
				crednt.User = this.UserName;
				crednt.Password = ServerConnectionManager.PasswordEncryptEncode(_password);
				// A null or empty user name, such as "", marks the connection as anonymous, even
				// if a password was entered.
				crednt.Anonymous = String.IsNullOrEmpty(this.UserName);
				crednt.HideUserProperty = !this.SaveCredential; // flag is backward based on UI setting; we reverse it for serialization
				// Serialization happens after every field is assigned, so Result reflects the URL,
				// user, encoded password and both flags.
				this._result = ArcGIS.Core.Internal.CIM.CartoXSerializer.SerializeObject(crednt);
				DialogResult = true;
			}
			catch (Exception ex)
			{
				DialogManager.ShowMessageBox(ex.Message, ArcGIS.Desktop.Internal.Catalog.Properties.Resources.ConnectingProgressorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			finally
			{
				progorssorSource.Dispose();
			}
		}
	}


}
