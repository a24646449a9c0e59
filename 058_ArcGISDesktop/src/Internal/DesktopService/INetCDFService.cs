/*
 * Reads netCDF content for a workspace path through a COM interface: variables, a variable's
 * dimensions, values by dimension index or for a chosen dimension, attributes and unit labels. It
 * also converts between dates, stored values and indexes. One call then applies chosen dimension
 * values to a layer or table in a map. Lists come back as SAFEARRAYs of VARIANTs, so callers get
 * object[] and must cast each element.
 */
namespace ArcGIS.Desktop.Internal.DesktopService;

using System.ComponentModel;
using ArcGIS.Core.CIM;
using System.Runtime.InteropServices;

[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("56AE8D2A-8BEE-45D7-9319-0818AEE57E61")]
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
interface INetCDFService
{
	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
	object[] GetVariables(string workspacePath);

	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
	object[] GetDimensionsForVariable(string workspacePath, string variable, bool bWithCoordVars);

	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
	object[] GetValuesByDimIndex(string workspacePath, string variable, long starting_value_index, long dimension_index);

	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
	object[] GetValuesForSelectedDimension(string workspacePath, string seldim);

	/// <summary>
	/// Returns a two-byte VARIANT_BOOL, where COM uses 0 for false and -1 for true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.VariantBool)]
	bool QueryIsDateFieldOrDimension(string workspacePath, string dim);

	esriFieldType QueryFieldTypeFieldOrDimension(string workspacePath, string dim);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetValueToDate(string workspacePath, string var, double value);

	[return: MarshalAs(UnmanagedType.R8)]
	double GetDateToValue(string workspacePath, string var, string date);

	[return: MarshalAs(UnmanagedType.I8)]
	long GetIndexFromValue(string workspacePath, string var, object vValue);

	[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
	object[] GetAttributeValues(string workspacePath, string var, string att);

	[return: MarshalAs(UnmanagedType.BStr)]
	string GetUnitsLabel(string workspacePath, string var);

	/// <summary>
	/// dimNames and dimValues go as default-marshalled arrays, with each value carried as a
	/// VARIANT.
	/// </summary>
	void UpdateLayerOrTableByDimensionValues(int repositoryID, string mapPath, string layerPath, string layerName, string[] dimNames, object[] dimValues);
}
