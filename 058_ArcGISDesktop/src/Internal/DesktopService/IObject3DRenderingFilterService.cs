/*
 * Manages the 3D object rendering filters of one layer through a COM interface, with each call
 * naming the layer by project ID, map path and layer path. The calls list, create, duplicate,
 * update and delete filters, set or clear the active one, and fetch summary statistics and common
 * fields. Filters and lists pass as BSTR strings, and updates are sent as filter XML.
 */
namespace ArcGIS.Desktop.Internal.DesktopService;

using System.ComponentModel;
using System.Runtime.InteropServices;

[ComImport]
[Guid("4CB53F81-0F97-47BF-B01B-BE47CA44E0B7")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[EditorBrowsable(EditorBrowsableState.Never)]
interface IObject3DRenderingFilterService
{
	// Methods for managing filters
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetFilters(int projectID, string mapPath, string layerPath);
	/// <summary>
	/// The true defaults of refreshView and updateViaGUI are filled in by the C# compiler at each
	/// call site, so the native side always receives an explicit value.
	/// </summary>
	[return: MarshalAs(UnmanagedType.BStr)]
	string CreateFilter(int projectID, string mapPath, string layerPath, string filterID, bool refreshView = true, bool updateViaGUI = true);
	[return: MarshalAs(UnmanagedType.BStr)]
	string DuplicateFilter(int projectID, string mapPath, string layerPath, string filterID, string duplicateID, bool refreshView = true);
	void DeleteFilter(int projectID, string mapPath, string layerPath, string filterID);
	void DeleteAllFilters(int projectID, string mapPath, string layerPath);

	// Methods for managing active filter
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetActiveFilter(int projectID, string mapPath, string layerPath);
	void SetActiveFilter(int projectID, string mapPath, string layerPath, string filterID, bool refreshView = true, bool updateViaGUI = true);
	void ClearActiveFilter(int projectID, string mapPath, string layerPath, bool refreshView = true);
	/// <summary>
	/// Unlike the calls around it, refreshView has no default here and must be passed.
	/// </summary>
	void UpdateFilter(int projectID, string mapPath, string layerPath, string updatedFilterXML, bool refreshView, bool updateViaGUI = true);

	// Summary statistics
	ISummaryStatisticsInterop[] GetSummaryStatistics(int projectID, string mapPath, string layerPath);
	/// <summary>
	/// Has the same signature as GetSummaryStatistics; both return arrays of summary statistics
	/// interop objects.
	/// </summary>
	ISummaryStatisticsInterop[] GenerateSummaryStatistics(int projectID, string mapPath, string layerPath);
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetCommonFields(int projectID, string mapPath, string layerPath);
}
