/*
 * Provides marshaled structs and COM interfaces for calling the native aviation charting service.
 * The interfaces derive from IUnknown, so each method's place in the declaration fixes its slot in
 * the native table. Reordering, inserting or removing a method would shift every later call onto
 * the wrong entry. The structs lay out their fields in declaration order with strings as BSTRs, so
 * field order and sizes must match the native definitions. Many calls hand back their outcome
 * through ref flags and messages or through INativePropertySet results instead of plain return
 * values.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ServiceContracts
{
	[ComVisible(true)]
	public struct ChartChangesStruct
	{
		/// <summary>
		/// In C# a long is 64 bits, so objectID and SourceOID each take eight bytes in the
		/// marshaled layout.
		/// </summary>
		public long objectID;
		[MarshalAs(UnmanagedType.BStr)]
		public string MapID;
		[MarshalAs(UnmanagedType.BStr)]
		public string ClassName;
		[MarshalAs(UnmanagedType.BStr)]
		public string Status;
		public long SourceOID;
		[MarshalAs(UnmanagedType.BStr)]
		public string ChangeType;
	};	

	/// <summary>
	/// Extraction queries are sent to CreateNewQueries as an array of this struct.
	/// </summary>
	[ComVisible(true)]
	public struct ExtractionQueryStruct
	{
		public long objectID; 
		[MarshalAs(UnmanagedType.BStr)] 
		public string fromClause; 
		[MarshalAs(UnmanagedType.BStr)] 
		public string whereClause; 
		[MarshalAs(UnmanagedType.BStr)] 
		public string Tag; 
		[MarshalAs(UnmanagedType.BStr)] 
		public string tableName; 
		[MarshalAs(UnmanagedType.BStr)] 
		public string Description; 
	};

	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("1B678122-AD06-416C-9C6A-0C02881C9D62")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	partial interface IAviationChartingService
	{
		/// <summary>
		/// The map IDs come back through an out array, so the caller passes no array in.
		/// </summary>
		void ListAOI(Int32 ProjectID, string LayerURL, out string[] FeatureMapIDs);
		void GetAOI(IntPtr datasetHandle, out string[] FeatureMapIDs);
		[return: MarshalAs(UnmanagedType.BStr)]
		string QueryDataConnectionFromDatasetHANDLE(IntPtr datasetHandle);

		INativePropertySet GetAOIs(int ProjectID,
								string mapURI, //this could be a map frame or table view...
								string layerURI);

		void GetMapCustomProperties(int ProjectID, string mapURI, [In][Out] ref MapAOIInfo mapAOIInfo);
		void SetLayerCustomProperties(int ProjectID, string mapURI, string layerURI);

		/// <summary>
		/// The result is marshaled as a VARIANT_BOOL, a 16-bit value, and not as a 4-byte BOOL.
		/// </summary>
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool IsAviationMapMember(int ProjectID,
							  string mapURI, //this could be a map frame or table view...
							 string layerURI);

		/// <summary>
		/// Passing the struct by ref with [In][Out] lets the native side write back into it, so any
		/// of its fields, including the row counts and ErrorMessage, can come back changed;
		/// oidArray is passed alongside it.
		/// </summary>
		void ManageCartoExceptions([In][Out] ref ManageCartoExceptionsResultsStruct pstructExceptionInfo, long[] oidArray);
		void GetCIMConnectionForVersion(string dataConnection, string DatasetName, string eGDBTargetVersion, ref string Connection);
		void UpdateChangeStatus(string dataConnection,
							string changesTableName,
							long oid,
							int newStatusValue,
							string filter,
							ref bool foundInFiltered);
		/// <summary>
		/// Success comes back through the pSucceeded ref flag, next to the returned property set.
		/// </summary>
		INativePropertySet GetChangesForVersion(string dataConnection,
												string bstrChildVersion,
												string bstrParentVersion,
												string bstrDatasetName,
												long oid,
												ref bool pSucceeded);

		/// <summary>
		/// arySize is passed separately from the LPArray-marshaled array, so it should equal the
		/// array's length.
		/// </summary>
		void CreateNewQueries(string dataConnection,
										 string tableName,
										 [MarshalAs(UnmanagedType.LPArray)] 
									ExtractionQueryStruct[] extractionQueriesArray,
									int arySize);

		void DeleteQueries(string dataConnection,
										 string tableName,
										long[] extractionQueriesToDeleteArray);

		/// <summary>
		/// The optional arguments default to all classes, not only versioned ones, with geoType
		/// combining the mitaDorPoint, mitaDorPolyline and mitaDorPolygon flags and carto features
		/// left out.
		/// </summary>
		string[] GetGDBFeatureClassNamesFromConnection(string wksConnection,
													bool versionedOnly = false,
													ArcGIS.Core.CIM.mitaDorType geoType =
													ArcGIS.Core.CIM.mitaDorType.mitaDorPoint | ArcGIS.Core.CIM.mitaDorType.mitaDorPolyline | ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon,
													bool allowCartoFeatures = false);

		string[] GetGDBTableNamesFromConnection(string wksConnection, bool versionedOnly = false);
		string[] GetGDBAttributeRelationshipClassNames(string wksConnection, bool versionedOnly = false);
		string GetExtractionDataConnectionFromConnection(string wksConnection,
												 string selectedExtraction);

		string IsValidAdvanceQuery(string wksConnection, string tables, string whereClause, string OIDFieldName);

		string[] GetTableFieldsFromConnection(string dataConnection, string tableName, bool fullyQualifiedNames = false);

		/// <summary>
		/// As with CreateNewQueries, the preference array is paired with a count; succeeded and
		/// message come back by ref next to the returned property set.
		/// </summary>
		INativePropertySet SavePreferences(string wksConnection,
																		string preferencesTableName,
                                                    [MarshalAs(UnmanagedType.LPArray)]
                                                    PreferenceStruct[] modifiedPreferenceArray,
                                                    int arySize,
                                                    string deleteQuery,
                                                    ref bool succeeded,
                                                    ref string message);

		/// <summary>
		/// owner and errorMsg are ref strings that the call can fill in, in addition to the bool
		/// result.
		/// </summary>
		bool DataSetExists(string dataConnection, string[] datasetName, ref string owner, ref string errorMsg);
		INativePropertySet GetDataSetFields(string dataConnection, string datasetName, string[] fields, string fieldQuery, string postFixClause);
		INativePropertySet GetDomainValues(string dataConnection, string dataSetName, string fieldName, ref string errorMsg, ref bool succeeded);
		bool GetQualifiedNameFromConnection(string dataConnection, string tableName, ref string qualifiedName);
		INativePropertySet GetAllFields(string dataConnection, string version, string datasetName, long oid, ref bool successful);
		bool FindDataSet(string dataConnection, string datasetName);
		string BackupFindDataset(string dataConnection, string datasetName, string backupDataset);
		bool FieldsExist(string wksConnection, string datasetName, string[] fieldsToFind);
		INativePropertySet RetrieveAviationWorkspaceProperties(string workspacePropsJson);

		string[] GetQualifiedNames(string dataConnection, string[] datasources);

	}

	/// <summary>
	/// Exposes map and layer IDs and an OID set, and Add records one OID together with whether it
	/// exists, its display expression and whether it has children.
	/// </summary>
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("D977CB62-4C4C-475D-A189-D63E255C86DF")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	interface ITreeQuery
	{
		int MapID();
		int LayerID();
		long[] OIDSet();
		void Add(long oid, bool exists, string displayExpression, bool hasChildren);
	}

	#region
	/// <summary>
	/// Passed by reference to ManageCartoExceptions. UseGeographicExtent is a VARIANT_BOOL and the
	/// two clear actions are 16-bit shorts, so these types must stay as declared.
	/// </summary>
	internal struct ManageCartoExceptionsResultsStruct
	{
		[MarshalAs(UnmanagedType.BStr)]
		public string MapName;
		[MarshalAs(UnmanagedType.BStr)]
		public string AOIName;
		[MarshalAs(UnmanagedType.BStr)]
		public string FeatureClassURI;
		[MarshalAs(UnmanagedType.BStr)]
		public string FeatureClassName;
		[MarshalAs(UnmanagedType.BStr)]
		public string ErrorMessage;
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool UseGeographicExtent;
		public Int32 Project; //Enums.L_PROJECTS
		public Int32 Action; //Enums.RUN_ACTION
		public short ClearActionForIn;  //Enums.CXCLEAR_ACTION
		public short ClearActionForEx;  //Enums.CXCLEAR_ACTION
		public Int32 RowsAddedCount;
		public Int32 RowsModifiedCount;
		public Int32 RowsDeletedCount;
	}

	#endregion
}
