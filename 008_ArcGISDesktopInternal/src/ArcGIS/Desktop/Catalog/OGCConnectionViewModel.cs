using System;
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Framework;
using Properties = ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Catalog
{
	/// <summary>
	/// The view model of the add OGC server connection dialog (WCS, WMS, WFS, WMTS or OGC API): the
	/// dialog's title and example addresses, the versions to choose from, and the server's address
	/// and credentials, saved as a connection of the chosen kind on OK.
	/// </summary>
	internal class OGCConnectionViewModel : ServerConnectionViewModel
	{
		private ServerType _serverType = ServerType.OGCWebMapService;
		private string _title = string.Empty;
		private string _example1 = string.Empty;
		private string _example2 = string.Empty;
		private List<string> _versionNames = new List<string>();
		private string _selectedVersion = string.Empty;

		public OGCConnectionViewModel(ServerConnectionManager serverConnMgr, CIMProjectServerConnection serverConn, Action<bool> callback = null)
			: base(serverConnMgr, serverConn, callback)
		{
		}

		public ServerType ServerType
		{
			get { return _serverType; }
			set { SetProperty(ref _serverType, value, () => ServerType); }
		}

		public string Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value, () => Title); }
		}

		public string Example1
		{
			get { return _example1; }
			set { SetProperty(ref _example1, value, () => Example1); }
		}

		public string Example2
		{
			get { return _example2; }
			set { SetProperty(ref _example2, value, () => Example2); }
		}

		public List<string> VersionNames
		{
			get { return _versionNames; }
			set { SetProperty(ref _versionNames, value, () => VersionNames); }
		}

		public string SelectedVersion
		{
			get { return _selectedVersion; }
			set { SetProperty(ref _selectedVersion, value, () => SelectedVersion); }
		}

		/// <summary>An OGC server is signed in to with a user name and password where it asks for them.</summary>
		internal void InitializeAuthenticationOptions()
		{
			CredentialsEnabled = true;
		}

		/// <summary>Write-only, as the base's: kept here too, since this dialog's OK encodes it.</summary>
		public new string Password
		{
			set { base.Password = value; _password = value; }
		}
		private string _password = string.Empty;

		/// <summary>
		/// Saves the connection as the chosen kind of OGC server, to the project or the favorites
		/// (the ArcGIS Server dialog's OK saves an ArcGIS Server connection).
		/// </summary>
		internal async void OnOK()
		{
			if (!this.OKEnabled)
				return;

			using (ProgressDialog progDlg = new ProgressDialog(Properties.Resources.ConnectingProgressorTitle, Properties.Resources.CancelingMessage, false))
			{
				CancelableProgressorSource progSource = new CancelableProgressorSource(progDlg);
				progDlg.Show();

				CIMProjectServerConnection srvrConn = this.ServerConnection;
				srvrConn.URL = this.Url;
				srvrConn.ServerType = this.ServerType;
				srvrConn.User = this.UserName;
				srvrConn.Password = this.ServerConnectionManager.PasswordEncryptEncode(_password);
				srvrConn.Anonymous = string.IsNullOrEmpty(this.UserName);
				srvrConn.HideUserProperty = !this.SaveCredential;
				try
				{
					var cimXML = CartoXSerializer.SerializeObject(srvrConn);
					var storageOption = this.SaveCredential ? esriServerCredentialStorageOption.SaveToManager : esriServerCredentialStorageOption.None;
					if (this.AddToFavorites)
					{
						string newFilePath = await this.ServerConnectionManager.AddServerConnectionToFavoritesAsync(Project.Current.GetID(), cimXML, false, storageOption, progSource.Progressor);
						if (!string.IsNullOrEmpty(newFilePath))
							(ArcGIS.Desktop.Framework.FrameworkApplication.FindModule("esri_core_module") as CoreModule).AddConnectionFileToFavorites(newFilePath, TypeID);
					}
					else
					{
						await this.ServerConnectionManager.AddServerConnectionAsync(Project.Current.GetID(), cimXML, string.Empty, false, true, storageOption, progSource.Progressor);
					}
					this.DialogResult = true;
				}
				catch (Exception ex)
				{
					DialogManager.ShowMessageBox(ex.Message, Properties.Resources.ConnectingProgressorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
				}
				progDlg.Hide();
			}
		}

		/// <summary>The catalog item type of the connection (the one the add command names the kind by).</summary>
		private string TypeID => ServerType switch
		{
			ServerType.OGCWebCoverageService => "serverConnection_wcs",
			ServerType.OGCWebFeatureService => "serverConnection_wfs",
			ServerType.OGCWebMapTileService => "serverConnection_wmts",
			ServerType.OGCAPI => "serverConnection_ogcapi",
			_ => "serverConnection_wms",
		};
	}
}
