using System;
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Catalog;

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

		protected override ServerType ConnectionServerType => ServerType;
	}
}
