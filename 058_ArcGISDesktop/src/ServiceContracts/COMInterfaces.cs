using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ServiceContracts
{
	#region Map Query Options Service

	/// <summary>
	/// Interop binds members by slot order in this GUID's vtable, not by name, so reordering,
	/// inserting or removing members breaks calls into the native core.
	/// </summary>
	[ComImport,
	 GuidAttribute("90FB7EA2-F4CB-42CF-94D1-79972583FB1E"),
	 InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	 EditorBrowsable(EditorBrowsableState.Never)]
	internal interface IMapQueryOptionsService
	{
		#region Selection Defaults

		/// <summary>
		/// Default behavior for Select Features
		/// </summary>
		ArcGIS.Desktop.Mapping.SelectionMethod SelectionMethod { get; set; }

		/// <summary>
		/// Default behavior if there is already a selection
		/// </summary>
		ArcGIS.Desktop.Mapping.SelectionCombinationMethod CombinationMethod { get; set; }

		/// <summary>
		/// Automatically select relate records. Will override SelectionMethod and CombinationMethod
		/// </summary>
		bool AutoSelectRelatedRecords { get; set; }

		/// <summary>
		/// Save the selection when the map is saved
		/// </summary>
		bool SaveSelectionWithMaps { get; set; }

		/// <summary>
		/// Highlight the selected features (default)
		/// </summary>
		bool ShowInteractiveSelectionGraphic { get; set; }

		/// <summary>
		/// Show selection chip information
		/// </summary>
		bool ShowSelectionChip { get; set; }

		/// <summary>
		/// Show selected features and so their symbols are sized and stays a constant size in display
		/// </summary>
		bool ScaleSelectionSymbols { get; set; }

		/// <summary>
		/// Set to true to clean up selection set on new selection
		/// </summary>
		bool ClearInvisibleFeaturesOnNewSelection { get; set; }

		/// <summary>
		/// Set the interactive selection pixel tolerance
		/// </summary>
		int InteractivePixelTolerance { get; set; }

		/// <summary>
		/// If true, always select geometry; if false, use tolerance to determine selection.
		/// </summary>
		bool SelectFeatureGeometry { get; set; }

		/// <summary>
		/// Default color in which to show Selected features ( #RRGGBB)
		/// </summary>
		string DefaultSelectionColor { [return: MarshalAs(UnmanagedType.BStr)] get; set; }

		/// <summary>
		/// Default fill color in which to show Selected features (#RRGGBB)
		/// </summary>
		string DefaultSelectionFillColor { [return: MarshalAs(UnmanagedType.BStr)] get; set; }

		/// <summary>
		/// True if the fill is hatched; false is solid
		/// </summary>
		bool DefaultSelectionFillHatched { get; set; }

		/// <summary>
		/// Under the Left/Right split - left mouse default action
		/// </summary>
		ArcGIS.Desktop.Mapping.SelectionMethod LeftToRightMouseOption { get; set; }

		/// <summary>
		/// Under the Left/Right split - right mouse default action
		/// </summary>
		ArcGIS.Desktop.Mapping.SelectionMethod RightToLeftMouseOption { get; set; }

		#endregion

		#region Highlight Defaults

		/// <summary>
		/// The default highlight color to use when highlighting features (#RRGGBB)
		/// </summary>
		string DefaultHighlightColor { [return: MarshalAs(UnmanagedType.BStr)] get; set; }

		#endregion

		#region Query Defaults 

		/// <summary>
		/// Enable the selection click tolerance
		/// </summary>
		bool EnableClickTolerance { get; set; }

		/// <summary>
		/// Enable the selection over feature using the feature geometry.
		/// </summary>
		bool UseFeatureGeometryForSelection { get; set; }

		#endregion
	}

	#endregion
	#region Text Expression Builder

	/// <summary>
	/// Interface that the native ITextExpressionBuilderService calls back to for the ui
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ComImport]
	[Guid("9168EA7B-F42A-4484-A086-4FCC09BEA252")]
	internal interface ITextExpressionBuilderServiceSync
	{
		/// <summary>
		/// A two-dimensional object array crosses as a SAFEARRAY of VARIANTs, so each cell must be
		/// unpacked by its runtime type.
		/// </summary>
		void OnFieldsRetrieved(object[,] fields);

		/// <summary>
		/// Each array arrives as a SAFEARRAY of BSTR.
		/// </summary>
		void OnUniqueValues([MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] uniqueValues, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] uniqueValuesDomainDescription, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] uniqueValuesDomainCode);

		/// <summary>
		/// Strings without MarshalAs still cross as BSTR, the COM default.
		/// </summary>
		void OnValidateExpression([MarshalAs(UnmanagedType.BStr)]string result, [MarshalAs(UnmanagedType.BStr)]string consoleMessages, ExpressionReturnType returnType);

		void OnValidateCodeBlock([MarshalAs(UnmanagedType.BStr)]string result, [MarshalAs(UnmanagedType.BStr)]string consoleMessages, ExpressionReturnType returnType);
	};

	/// <summary>
	/// Same rule as above. Member order and signatures must match the native vtable slot for slot.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ComImport]
	[Guid("17AC0B05-2142-4E11-91FD-7F449AE3BCC4")]
	internal interface ITextExpressionBuilderService
	{
		/// <summary>
		/// Results arrive through the sync callback object rather than a return value, so the
		/// caller must keep it alive until the callback fires.
		/// </summary>
		void GetFields(ITextExpressionBuilderServiceSync sync, int repositoryId, string mapPath, string layerPath, string dataConnectionXML, ExpressionType expressionType, bool isFeatureReductionTable);

		/// <summary>
		/// VariantBool sends a 2-byte VARIANT_BOOL (-1 or 0), but plain bool parameters elsewhere
		/// go as a 4-byte BOOL. Changing either attribute changes the native signature.
		/// </summary>
		void GetUniqueValues(ITextExpressionBuilderServiceSync sync, int repositoryId, string mapPath, string layerPath, string dataConnectionXML, string fieldName, [In, MarshalAs(UnmanagedType.VariantBool)] bool useCodedValue, [In, MarshalAs(UnmanagedType.VariantBool)] bool getAll, [In, MarshalAs(UnmanagedType.VariantBool)] bool getUnusedDomainValues);

		/// <summary>
		/// The return is a VARIANT_BOOL, and the engine enum crosses as a 32-bit integer.
		/// </summary>
		[return:MarshalAs(UnmanagedType.VariantBool)]
		bool ValidateExpression(ITextExpressionBuilderServiceSync sync, string expression, [In, MarshalAs(UnmanagedType.I4)] LabelExpressionEngine expressionEngine, ExpressionType expressionType, INativePropertySet nativePropertySet);

		[return:MarshalAs(UnmanagedType.BStr)]
		string QueryDefaultLabelFieldName(int repositoryID, string mapPath, string layerPath, bool preferNumericFieldAsDefault);

		[return:MarshalAs(UnmanagedType.BStr)]
		string QueryFieldNamesInExpression(string expression, string delimiter, LabelExpressionEngine engine);

		[return: MarshalAs(UnmanagedType.BStr)]
		string QueryRangeAlias(int repositoryId, string mapPath, string layerPath, string expression, string fieldName, double rangeValue);

		/// <summary>
		/// Returns a two-dimensional SAFEARRAY of VARIANTs, laid out like the array passed to
		/// OnFieldsRetrieved.
		/// </summary>
		object[,] GetRangeAliasFields(int repositoryId, string mapPath, string layerPath, string dataConnectionXML);

		/// <summary>
		/// Both arrays are allocated on the native side and handed back through the out parameters.
		/// </summary>
		void GetTableNamesAndIDsFromWorkspace(string dataConnectionXml, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]out string[] tableNames, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] tableIDs);

		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] QueryDatasetRelationshipNames(string dataConnectionXml);

		/// <summary>
		/// The input array has no explicit marshalling, so it goes out as the default SAFEARRAY.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] GetLayerIDsFromRepositoryPaths(string[] cimPaths);

		[return: MarshalAs(UnmanagedType.BStr)]
		string LoadExpressionFromFile(string filePath);
	}

	#endregion
}
