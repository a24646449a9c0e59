/*
 * Reads parcel layer facts through a COM interface: the parcel feature layers' properties as a
 * native property set, the parcel schema version, and checks of a parcel dataset against the
 * running client. The three checks hand back their results through out flags and strings. Two of
 * them name the dataset by layer paths and data connection XML, and one by an ItemInfoValue.
 */
namespace ArcGIS.Desktop.Internal.DesktopService;

using System.ComponentModel;
using ESRI.ArcGIS.ItemIndex;
using System.Runtime.InteropServices;

[ComImport]
[Guid("DA68450D-313E-4657-88D4-831600AC072D")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[EditorBrowsable(EditorBrowsableState.Never)]
interface IParcelLayerService
{
	INativePropertySet GetParcelFeatureLayersProperties(int repositoryID, string mapPath, string layerPath);

	int GetParcelSchemaVersion(int repositoryID, string mapPath, string layerPath);

	void CheckParcelDatasetSupportedByCurrentProClient(int repositoryID, string mapPath, string layerPath, string dataConnectionXML, out bool supported, out string message, out string requiredVersion);

	/// <summary>
	/// Adds a compatible flag to the supported flag that the call above returns.
	/// </summary>
	void CheckParcelDatasetAgainstCurrentProClient(int repositoryID, string mapPath, string layerPath, string dataConnectionXML,
		out bool supported, out bool compatible, out string message, out string version);

	void CheckParcelDatasetIIVAgainstCurrentProClient(ItemInfoValue itemInfoValue,
		out bool supported, out bool compatible, out string message, out string version);
}
