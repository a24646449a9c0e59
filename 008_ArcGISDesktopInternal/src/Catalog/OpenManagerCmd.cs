/*
 * Opens the ArcGIS Server Manager page in the default browser for a single selected ArcGIS Server
 * connection. OnUpdate enables the button and caches the selected item and its CIM connection in
 * fields. OnClick reads those fields and derives the manager URL from the connection URL.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.Catalog
{
	public class OpenManagerCmd : Button
	{
		private ServerConnectionProjectItem _serverConnectionItem;
		private CIMProjectServerConnection _cimServerConnection;
		private IServerConnectionService _serverConnectionService;

		/// <summary>
		/// Looks up the service on first use and caches it. If the lookup returns null, it is
		/// retried on the next access.
		/// </summary>
		private IServerConnectionService ServerConnectionService
		{
			get
			{
				if (_serverConnectionService == null)
					_serverConnectionService = ServiceManager.Find<IServerConnectionService>();
				return _serverConnectionService;
			}
		}

		protected override void OnClick()
		{
			// The fields were filled by the last OnUpdate. The type id check here is stricter than
			// in OnUpdate, which accepts any server connection item.
			if (_serverConnectionItem == null ||
				_serverConnectionItem.TypeID != "serverConnection_ags" ||
				_cimServerConnection == null ||
				string.IsNullOrEmpty(_cimServerConnection.URL))
				return;

			List<string> split = _cimServerConnection.URL.Split('/').Select(x => x.Trim()).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
			if (split.Count < 3)
				return;

			string managerUrl = $"{split[0].TrimEnd(':')}://{split[1]}/{split[2]}/manager";
			try
			{
				// Note: Don't have to use the reginstered URI protocol. The open command will find the browser automatically
				System.Diagnostics.Process.Start(new ProcessStartInfo { FileName = managerUrl, UseShellExecute = true });
			}
			catch { }
		}

		protected override void OnUpdate()
		{
			// The button starts disabled on each update and is enabled only when every check below
			// passes.
			this.Enabled = false;
			var pw = Project.GetActiveCatalogWindow();
			if (pw != null && pw.SelectionCount == 1)
			{
				_serverConnectionItem = pw.SelectedItems.FirstOrDefault() as ServerConnectionProjectItem;
				if (_serverConnectionItem != null)
				{
					// First try to ask the Project Item for its server connection.
					_cimServerConnection = _serverConnectionItem.ServerConnection;
					if (_cimServerConnection == null)
					{
						// When the item has no connection object, the connection XML is fetched
						// from its physical path and deserialized.
						string cimSCString = ServerConnectionService.GetCIMServerConnection(_serverConnectionItem.PhysicalPath);
						_cimServerConnection = XmlUtil.DeserializeXML<CIMProjectServerConnection>(cimSCString, false);
					}

					if (_cimServerConnection != null &&
						_cimServerConnection.ServerType == ServerType.ArcGIS &&
						!string.IsNullOrEmpty(_cimServerConnection.URL))
					{
						// A non-default connection mode enables the button. With the default mode,
						// it is enabled unless the URL contains "arcgisonline.com", ignoring case.
						if (_cimServerConnection.ConnectionMode != default(ConnectionMode))
						{
							this.Enabled = true;
						}
						else
						{
							// Hide if isArcGISOline
							this.Enabled = !_cimServerConnection.URL.Contains("arcgisonline.com", StringComparison.InvariantCultureIgnoreCase);
						}
					}
				}
			}
		}
	}
}
