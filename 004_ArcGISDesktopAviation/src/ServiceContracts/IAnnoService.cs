using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Aviation.ServiceContracts
{
	/// <summary>
	/// Interface defined so that C# code can call the IAnnoService
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("7EF05138-5E7C-423E-8D91-FD89DB5D0F98")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	interface IAnnoService
	{
		/// <summary>
		/// Resizes one annotation feature by object ID.
		/// </summary>
		void ResizeAnno(string dataConnection, string annoLayer, long oid);
		/// <summary>
		/// Resizes in bulk; resizeInfo is passed as a string describing the size change and its
		/// direction.
		/// </summary>
		void ResizeAnnos(string dataConnection, string resizeInfo);
	}
}
