/*
 * COM service that, given a network dataset path, returns feed and service records as two out
 * arrays. It also returns a status string for a client ID.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("0D062F14-9740-459C-8B4B-802D9E28B6C3")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface ITrafficConfigService
	{
		void GetTrafficConfigs(string ndPhysicalPath,
			out INDTrafficFeedRecordInterop[] feeds,
			out INDTrafficFeedRecordInterop[] services);

		string GetTrafficStatus(string ndPhysicalPath,
			string clientID);
	}
}
