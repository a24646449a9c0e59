namespace ArcGIS.Desktop.Internal.DesktopService;

using System.ComponentModel;
using System.Runtime.InteropServices;

/// <summary>
/// Declaration of the native engine's topology layer queries, which the topology layer's property
/// pages read: a summary row of errors and exceptions per rule, and the feature layers of the
/// topology with their ranks. It is IUnknown-based, so the member order is fixed by the vtable.
/// </summary>
[ComImport]
[Guid("74107F57-3C9A-4B99-B8E7-572714B6CC77")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[EditorBrowsable(EditorBrowsableState.Never)]
interface ITopologyLayerService
{
	INativePropertySet GetTopologyErrorsProperties(int repositoryID, string mapPath, string layerPath);

	INativePropertySet GetTopologyFeatureLayersProperties(int repositoryID, string mapPath, string layerPath);
}
