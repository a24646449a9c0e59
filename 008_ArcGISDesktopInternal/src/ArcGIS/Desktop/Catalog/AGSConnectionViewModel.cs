using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Catalog;

namespace ArcGIS.Desktop.Catalog
{
	/// <summary>
	/// The view model of the add ArcGIS Server connection dialog (AGSConnectionView): the server's
	/// address and credentials, saved to the project or the favorites on OK.
	/// </summary>
	internal class AGSConnectionViewModel : ServerConnectionViewModel
	{
		public AGSConnectionViewModel(ServerConnectionManager serverConnMgr, CIMProjectServerConnection serverConn, Action<bool> callback = null)
			: base(serverConnMgr, serverConn, callback)
		{
		}
	}
}
