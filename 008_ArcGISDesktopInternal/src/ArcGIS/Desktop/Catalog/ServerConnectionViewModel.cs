/*
 * Holds the shared state and logic for dialogs that connect to a GIS server. The view binds the
 * URL, user name, password and option flags. OnUrlLostFocus asks the server connection service
 * whether the URL is federated and may rewrite it. OnOKInternal copies the bound values onto the
 * shared CIMProjectServerConnection, serializes it, and registers it with the project or with
 * favorites while a progress dialog shows. Success is reported through DialogResult and failure
 * through a message box.
 */
using System;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Microsoft.Win32;
using Properties = ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Catalog
{
	internal class ServerConnectionViewModel : ViewModelBase
	{
		private bool _okEnabled = false;
		/// <summary>
		/// The URL starts with a scheme prefix, but OK stays disabled until the Url setter runs.
		/// </summary>
		private string _url = "http://";
		private string _userName = string.Empty;
		private string _password = string.Empty;
		private bool _credentailsEnabled = true;
		private bool _isFocused = true;
		private bool _saveCredential = true;
		private bool _addToFavorites = false;

		private bool? _dialogResult;
		private Action<bool> _callback;

		private IServerConnectionService _serverConnectionService = null;
		private IServerConnectionService ServerConnectionService
		{
			get
			{
				// The service is looked up on first use and cached for later calls.
				if (_serverConnectionService == null)
				{
					_serverConnectionService = ServiceManager.Find<IServerConnectionService>();
				}

				return _serverConnectionService;
			}
		}
		private ServerConnectionManager _serverConnManager;
		private CIMProjectServerConnection _serverConn;

		public ServerConnectionViewModel(ServerConnectionManager serverConnMgr, CIMProjectServerConnection serverConn, Action<bool> callback = null)
		{
			_serverConnManager = serverConnMgr;
			_serverConn = serverConn;
			_callback = callback;
		}

		public bool? DialogResult
		{
			get { return _dialogResult; }
			set
			{
				SetProperty(ref _dialogResult, value, () => DialogResult);
			}
		}

		public string Url
		{
			get { return _url; }
			set
			{
				string val = value;
				val = val.Trim();
				if (SetProperty(ref _url, val, () => Url))
				{
					OKEnabled = !(string.IsNullOrWhiteSpace(value));
				}
			}
		}

		public string UserName
		{
			get { return _userName; }
			set
			{
				SetProperty(ref _userName, value, () => UserName);
			}
		}

		/// <summary>
		/// Write-only, so the password is held here only until OnOKInternal encodes it.
		/// </summary>
		public string Password
		{
			set
			{this._password = value;}
		}

		public bool SaveCredential
		{
			get { return _saveCredential; }
			set
			{
				SetProperty(ref _saveCredential, value, () => SaveCredential);
			}
		}
		
		public bool OKEnabled
		{
			get { return _okEnabled; }
			set
			{
				SetProperty(ref _okEnabled, value, () => OKEnabled);
			}
		}

		public bool CredentialsEnabled
		{
			get { return _credentailsEnabled; }
			set
			{
				SetProperty(ref _credentailsEnabled, value, () => CredentialsEnabled);
			}
		}

		public ServerConnectionManager ServerConnectionManager
		{
			get { return _serverConnManager; }
			set { _serverConnManager = value; }
		}

		public CIMProjectServerConnection ServerConnection
		{
			get { return _serverConn; }
			set { _serverConn = value; }
		}

		public Action<bool> Callback
		{
			get { return this._callback; }
			set { this._callback = value; }
		}

		public bool IsFocused
		{
			get { return _isFocused; }
			set
			{
				SetProperty(ref _isFocused, value, () => IsFocused);
			}
		}

		public bool AddToFavorites
		{
			get { return _addToFavorites; }
			set { SetProperty(ref _addToFavorites, value, () => AddToFavorites); }
		}

		internal void OnUrlLostFocus()
		{
			string urlFed;
			// determine if the server uses ArcGIS Server federation.
			if (ServerConnectionService.IsFederatedServer(Url, false, out urlFed))
			{
				CredentialsEnabled = false;
				// A returned federation URL replaces the entry only when it is non-empty and
				// differs ignoring case. Assigning it through Url re-trims it and updates
				// OKEnabled.
				if (!(string.IsNullOrEmpty(urlFed) || urlFed.Equals(Url, StringComparison.CurrentCultureIgnoreCase)))
				{
					this.Url = urlFed;
				}
			}
		}

		/// <summary>
		/// Returns at once when OK is disabled. Because it is async void, callers such as OnOK
		/// return before the connection completes, and the outcome surfaces later.
		/// </summary>
		internal async void OnOKInternal()
		{
			if (!this.OKEnabled)
				return;

			using (ProgressDialog progDlg = new ProgressDialog(Properties.Resources.ConnectingProgressorTitle, Properties.Resources.CancelingMessage, false))
			{
				CancelableProgressorSource progSource = new CancelableProgressorSource(progDlg);
				progDlg.Show();

				// build CIMProjectServerConnection based on GIS server connection info
				CIMProjectServerConnection srvrConn = this.ServerConnection;
				// These assignments change the object passed to the constructor, so staging values
				// set earlier by a subclass travel with it.
				srvrConn.URL = this.Url;
				srvrConn.ServerType = ServerType.AGS;
				srvrConn.User = this.UserName;
				srvrConn.Password = this.ServerConnectionManager.PasswordEncryptEncode(_password);
				// An empty user name marks the connection anonymous, and HideUserProperty is set
				// whenever credentials are not being saved.
				srvrConn.Anonymous = string.IsNullOrEmpty(this.UserName);
				srvrConn.HideUserProperty = !this.SaveCredential;
				try
				{
					var cimXML = CartoXSerializer.SerializeObject(srvrConn);
					// Saved credentials are kept in the credential manager.
					var storageOption = this.SaveCredential ? esriServerCredentialStorageOption.SaveToManager : esriServerCredentialStorageOption.None;
					// A favorite is saved separately and returns a connection file path, which is
					// then registered with the core module; otherwise the connection is added to
					// the current project.
					if (this.AddToFavorites)
					{
						string newFilePath = await this.ServerConnectionManager.AddServerConnectionToFavoritesAsync(Project.Current.GetID(), cimXML, false, storageOption, progSource.Progressor);
						if (!string.IsNullOrEmpty(newFilePath))
						{
							(ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_core_module") as CoreModule).AddConnectionFileToFavorites(newFilePath, "serverConnection_ags");
						}
					}
					else
					{
						await this.ServerConnectionManager.AddServerConnectionAsync(Project.Current.GetID(), cimXML, string.Empty, false, true, storageOption, progSource.Progressor);
					}
					// DialogResult is set only on success, so a failure leaves it unset.
					this.DialogResult = true;

				}
				catch (Exception ex)
				{
					DialogManager.ShowMessageBox(ex.Message, Properties.Resources.ConnectingProgressorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
				}
				// Reached after both success and a caught failure, before the dialog is disposed.
				progDlg.Hide();
			}
		}
	}
}
