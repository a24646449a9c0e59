/*
 * Declares COM calls that estimate output feature counts for a feature class, either from a cell
 * size string or from an H3 resolution, and that list H3 levels, each giving its resolution, names
 * and an auto scale value.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("956DCAA0-3479-4001-8D7B-3191404E47E6"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IGridsAndHexagonsService
	{
		/// <summary>
		/// The cell size is passed as a string, so the caller hands it over unparsed.
		/// </summary>
		long EstimateOutputFeatureCount(string featureClassPath, string cellSize);
		long EstimateOutputFeatureCountForH3(string featureClassPath, int h3Resolution);
		IH3HexagonLevels GetH3HexagonLevels(DataSourceInfo dataSource);
		bool IsHexagonsFeatureServiceAvailable(DataSourceInfo dataSource);
	}

	[ComImport, Guid("7897289E-7E15-47C9-9CF2-75A293AA5AFE"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IH3HexagonLevel
	{
		long GetResolution();
		string GetShortName();
		string GetFullName();
		double GetAutoScale();
	};

	[ComImport, Guid("E1F42FC1-551A-485C-8919-5E4DFB897F59"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IH3HexagonLevels
	{
		long GetCount();
		IH3HexagonLevel GetLevel(long idx);
	};
}
