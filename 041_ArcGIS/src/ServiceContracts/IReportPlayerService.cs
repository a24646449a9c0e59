/*
 * Declares COM calls that pass report info as JSON strings: one computes it from a data source and
 * parameters, two return new JSON by merging reports or removing an area, and one renders it.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("5D08F6FB-56AC-4FDC-9050-8BC61A0E357A"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IReportPlayerService
	{
		string CalculateReportInfo(DataSourceInfo info, CreateReportInfoParameters parameters);

		string MergeReportInfos(DataSourceInfo info, string reportInfoJson1, string reportInfoJson2);

		string RemoveArea(DataSourceInfo info, string reportInfoJson, string areaId);

		string RenderReport(string reportInfoJson, string format, string outputFolder, string reportName);
	}
}
