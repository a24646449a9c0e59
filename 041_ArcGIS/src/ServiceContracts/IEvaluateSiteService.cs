/*
 * Declares COM calls for buffers, reports, feature datasets and point layers.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("E8DA57D1-E4E1-45E7-9E94-8D42FEB9A9F1"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IEvaluateSiteService
	{
		/// <summary>
		/// Both structures are passed by reference, so the callee can read them and write changes
		/// back to the caller's variables; description is sent as a BSTR.
		/// </summary>
		void BuildBufferPolygons(ref NetworkDataSourceInfo info, ref BufferParameters bufferParams, [MarshalAs(UnmanagedType.BStr)] string description);

		string CreateReports(ref DataSourceInfo info, ref CreateReportsParameters reportParams, int project_id, string map_uri);

		void CreateFeatureDataset(string projectPath, string featureDatasetName, string outputSpatialReference);

		void CreatePointLayer(string pathprojectPath, string featureDatasetName, string featureClassName, string outputSpatialReference);
	}
}
