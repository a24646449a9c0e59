/*
 * COM callback interface with one method. It reports a created measure session by repository ID,
 * image viewer path and a CIM payload object.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("3BE05D7D-5BC4-44C0-AD2D-89DE9B0A74F9")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMISOServiceSync
	{
		void OnCreateMeasureSession(int repositoryID, string imageViewerPath, ICIMPayload imageViewer);
	}
}
