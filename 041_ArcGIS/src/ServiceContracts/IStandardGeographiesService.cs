/*
 * Declares the COM service for standard geographies. Most calls take a DataSourceInfo and return
 * level names, branches, unit lists, level info or level groups. The layer checks and
 * GetStandardGeographyId work from a project ID and a layer URI instead.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("3F7826EB-1874-4917-A5DB-AC216D5527B2"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IStandardGeographiesService
	{
		string[] GetGeographyLevelsList(DataSourceInfo sourceSource);

		IGeographyBranches GetGeographyBranchesByLevelID(DataSourceInfo sourceSource, string levelID);

		/// <summary>
		/// Narrows units by a parent level and ID, a source level and a query string, and returns
		/// an IGeographyUnits list.
		/// </summary>
		IGeographyUnits FindSubGeographies(DataSourceInfo dataSource, string parentLevel, string parentID, string sourceLevel, string query);

		IGeographyUnits QueryGeographies(DataSourceInfo dataSource, string query, string levelID);

		bool IsOnlineStandardGeographyLayer(int projectId, string layerUri);
		bool IsLocalStandardGeographyLayer(int projectId, string layerUri);

		StandardGeographyId GetStandardGeographyId(int projectId, string layerUri, int featureId);

		/// <summary>
		/// featureLimit is an int passed with the area string, and the result groups units by level
		/// through IStandardGeographyLevels.
		/// </summary>
		IStandardGeographyLevels GetGeographiesByGeometry(DataSourceInfo dataSource, string area, int featureLimit);

		GeographyLevelInfo GetGeographyLevelInfo(DataSourceInfo dataSourceInfo, string levelId);

		string GetSingularLevelName(DataSourceInfo dataSourceInfo, string levelId);

		string GetPluralLevelName(DataSourceInfo dataSourceInfo, string levelId);

		IGeographyUnits GetGeographyUnitsByGeometry(DataSourceInfo dataSourceInfo, string areaOfOverlayFeatureClassPath, string geographyLevelID, string whereClause);

		IStandardGeographyLevelGroups GetLevelGroups(DataSourceInfo dataSourceInfo);

		string[] GetSingularLevelNames(DataSourceInfo dataSourceInfo);
	}
}
