/*
 * Hands a layer's renderer across a COM interface as an ICIMPayload, naming the layer by
 * repository ID, numeric layer ID and layer path.
 */
namespace ArcGIS.Desktop.Internal.DesktopService;

using System.ComponentModel;
using ArcGIS.Core.CIM;
using System.Runtime.InteropServices;

[ComImport]
[Guid("5ABA0590-E130-4B96-8E65-CC2CE1913FFA")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
interface IPointCloudLayerSync
{
	void OnLayerRendererChanged(int repositoryID, int layerID, string layerPath, ICIMPayload rendererPayload);
}
