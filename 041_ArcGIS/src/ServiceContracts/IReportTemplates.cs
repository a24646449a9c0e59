/*
 * Declares COM lookups for report templates, each returning an IReportTemplateCollection. Local
 * templates are found by dataset and type, optionally filtered by a query string, and online or
 * custom online templates by country and hierarchy IDs. The last call instead returns
 * IDataCollections for a data source.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("F53DC156-648D-4495-8355-9AFD978CA87F"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IReportTemplates
	{
		IReportTemplateCollection GetLocalReportTemplates(string datasetID, LocalReportsType type);

		IReportTemplateCollection GetLocalRelatedReportTemplates(string datasetId, LocalReportsType type, string query);

		IReportTemplateCollection GetGeOnlineReportTemplates(string countryId, string hierarchyID);
		IReportTemplateCollection GetGeOnlineInfographicsTemplates(string countryId, string hierarchyID);

		IReportTemplateCollection GetCustomOnlineReportTemplates(string countryId, string hierarchyID, OnlineCustomReportsType type);
		IReportTemplateCollection GetCustomOnlineInfographicsTemplates(string countryId, string hierarchyID, OnlineCustomReportsType type);

		IDataCollections GetReportTemplatesDetails(DataSourceInfo sourceSource);
	}
}
