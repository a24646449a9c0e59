using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
/// <summary>
/// The raster property service as this part calls it (the cell size control and the weighted overlay's field list):
/// the part's own declaration of the engine's COM contract, as 030 and 071 declare theirs (each internal). Only the
/// leading members, up to the last one called, in the contract's order (the order is the vtable's).
/// </summary>
[ComImport]
[EditorBrowsable(EditorBrowsableState.Never)]
[Guid("F4312563-5823-43A6-9509-5DDC5E1949E6")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IRasterPropertiesService
{
	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QueryAllDataSourceInfo(string dataConnectionXml, INativePropertySet pOverridenProperties);

	void UpdateRasterInfo(int repositoryID, string dataConnectionXml, [MarshalAs(UnmanagedType.Interface)] INativePropertySet pRasterInfo);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QuerySpatialReferenceInfo(int srFactoryCode, string wkt);

	[return: MarshalAs(UnmanagedType.BStr)]
	string QuerySpatialReference(string path);

	void QueryMeanCellSizeFromDatasetPath(string datasetURI, [MarshalAs(UnmanagedType.R8)] out double meanCellSize, [MarshalAs(UnmanagedType.BStr)] out string cellSizeUnit);

	[return: MarshalAs(UnmanagedType.I1)]
	bool IsTransformationNeeded(string sourceSRWkt, string targetSRWkt);

	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
	string[] GetAllGeoTransformations(
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] srcSRWkts,
		string targetSRWkt,
		string extentXml);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QueryMosaicDatasetDefaults(string dataConnectionXml);

	void UpdateMosaicDatasetDefaults(int repositoryID, string dataConnectionXml, [MarshalAs(UnmanagedType.Interface)] INativePropertySet pNewDefaults);

	[return: MarshalAs(UnmanagedType.Interface)]
	INativePropertySet QueryRasterInfo(string dataConnectionXml, INativePropertySet pOverridenProperties);

	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
	string[] QueryRasterAttributeTableFields(string dataConnectionXml, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] fieldTypes);

}
}
