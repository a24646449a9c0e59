/*
 * COM interface for mensuration that passes models, tool lists and observations as strings. For an
 * interface imported through COM, declaration order sets the vtable slots, so reordering or
 * inserting members breaks existing implementations.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Guid("4F5E9C68-7378-435B-981D-E8CEDDC35E45")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IMISOService
	{
		void CreateMensurationSession(string modelListJson);
		string GetMensurationTools();
		void ActivateMensurationTool(string toolId);
		void DeactivateMensurationTool(string toolId);
		string GetLayerModel(int projectID, string mapURI, string layerURI);
		string AddObservation(double x, double y);
	}
}
