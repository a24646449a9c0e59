/*
 * Declares COM contracts for data source handling. IDataSourceService gives countries and local
 * datasets, turns environment strings into DataSourceInfo and NetworkDataSourceInfo and back, and
 * answers licensing, cache, template folder and semantic search queries. The DataSourceInfo values
 * it returns feed its travel mode, segmentation and licensing calls. The file also declares a
 * callback interface, a database path helper and a survey list.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport, Guid("8ABE62B3-10E9-4E1C-B6A4-C36E82E9C646"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDataSourceService
	{
		ICountries Countries { get; }

		ILocalDatasets GetLocalDatasets();

		DataSourceInfo GetDataSource(string envString);

		string GetDataSourceEnvironmentValue();

		/// <summary>
		/// The default for checkLocalDatasets is compiled into each C# call site, so the COM side
		/// always receives an explicit value, which is true when the argument is omitted.
		/// </summary>
		DataSourceInfo DeserializeDataSource(string envString, bool checkLocalDatasets = true);
		string SerializeDataSource(DataSourceInfo info);

		NetworkDataSourceInfo GetNetworkDataSource();

		/// <summary>
		/// Needs an existing DataSourceInfo along with the string, so a data source must be
		/// obtained first.
		/// </summary>
		NetworkDataSourceInfo DeserializeNetworkDataSource(string envString, DataSourceInfo info);
		string SerializeNetworkDataSource(NetworkDataSourceInfo info);

		ITravelModes GetTravelModes(NetworkDataSourceInfo networkDataSourceInfo);

		ISegmentationClusters GetSegmentationClustersInfo(DataSourceInfo info, bool useSegmentNames);
		string GetSegmentationSystem(DataSourceInfo info);

		bool IsDatasetLicensed(DataSourceInfo info);

		void SetCacheUpdatesEnabled(bool flag);

		void ResetCache();

		/// <summary>
		/// Returns all of its results through out parameters: the dataset, plus three separate
		/// flags for validity and for two licensing checks.
		/// </summary>
		void LoadDataset(string descriptionFile, out LocalDataset localDataset, out bool isValid, out bool isLicensed, out bool isNdLicensed);

		string GetDownloadedTemplatesFolder();
		void SetDownloadedTemplatesFolder(string path);

		void SetDownloadedTemplatesOption(int option);

		string GetDataSetConfig(string datasetID);
		bool IsSupportedSemanticSearch(DataSourceInfo info, SemanticSearchTool forTool);
		bool HasModelsInstalled();
	}

	[ComImport, Guid("0A21C8D2-FFB6-4EED-95F7-17E7DBE428AA"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDataSourceServiceSync
	{
		void OnContentsUpdated([MarshalAs(UnmanagedType.SafeArray)] string[] strAry);
	}

	[ComImport, Guid("03D57731-005E-40ED-A680-A28C7D0A05B8"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDatabaseSupportService
	{
		/// <summary>
		/// Both results are out values, marshaled as a BSTR and as a 32-bit integer.
		/// </summary>
		void ValidateTableName(string tablePath, [MarshalAs(UnmanagedType.BStr)] out string fixedTableName, [MarshalAs(UnmanagedType.I4)] out int errorCode);

		void ParseCatalogPath(string catalogPath, [MarshalAs(UnmanagedType.BStr)] out string databasePath, [MarshalAs(UnmanagedType.BStr)] out string featureDatasetName, [MarshalAs(UnmanagedType.BStr)] out string tableName);
	}

	[ComImport, Guid("F1A3FFF7-8F02-4015-86D0-87DDFDCE5477"), EditorBrowsableAttribute(EditorBrowsableState.Never), InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IDatasetSurveys
	{
		long SurveyCount { get; }
		ISurveyCategory GetSurveyCategory(long index);
	}
}
