/*
 * Collects fixed values and COM interop contracts for network diagram features. It holds an enum
 * of negative error codes and nested static classes of constants grouped by use: geoprocessing
 * tool names, cursor resource paths, resource keys, and DAML module, tool and state ids. The
 * ServiceContracts namespace declares three IUnknown-based COM interfaces with the structs and
 * enums they marshal. Calls go into native code through INetworkDiagramsService, whose methods
 * mostly take a project ID plus map and layer paths as BSTRs and return SafeArrays of the DG
 * structs. IProgressSync and INetworkDiagramsServiceSync declare notification methods for progress
 * text and position, finished diagram operations and diagram name lists. The constants hold no
 * state, and the interop types work only while their GUIDs, method order, field order and enum
 * values match the native definitions.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
	/// <summary>
	/// Only the number identifies each error, so renaming a member is harmless, but changing a
	/// value makes it stand for a different code.
	/// </summary>
	internal enum NetworkDiagramsErrorCodes
	{
		MESSAGESUPPORT_E_FORBIDDEN = -2147220989,
		E_NETWORKDIAGRAMS_NETWORK_USER_PRIVILEGE_ERROR = -2147220219,
		/// <summary>
		/// Has its own value, distinct from the member above, so a test against one of the two
		/// privilege members does not match the other.
		/// </summary>
		E_NETWORKDIAGRAMS_NETWORK_USER_PRIVILEGE_ERROR_1 = -2146233088,
		E_NETWORKDIAGRAMS_UNRELATED_SELECTION_ERROR = -2147179007,
		E_NETWORKDIAGRAMS_DIAGRAM_IS_NOT_CONSISTENT_ERROR = -2147179006,
		E_NETWORKDIAGRAMS_NETWORK_IS_NOT_VALID_ERROR = -2147179005,
		E_NETWORKDIAGRAMS_ERROR_NO_SPATIAL_REF = -2147179004,
		E_NETWORKDIAGRAMS_ERROR_EMPTY_PORTAL_USER_NAME = -2147206831,
	}

}
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
	/// <summary>
	/// Every member below is a const, so each value is copied into the code that uses it at compile
	/// time.
	/// </summary>
	internal static class NetworkDiagramsConstants
	{
		/// <summary>
		/// Each string must equal the geoprocessing tool name exactly, because a mismatch surfaces
		/// only when the tool is looked up at run time.
		/// </summary>
		internal static class GpTools
		{
			// Network Diagrams toolbox alias
			public const string NetworkDiagramsToolbox = "_nd";

			// Network Diagrams geoprocessing tools alias
			public const string CreateDiagram = "CreateDiagram";
			public const string AppendToDiagram = "AppendToDiagram";
			public const string ExtendDiagram = "ExtendDiagram";
			public const string StoreDiagram = "StoreDiagram";
			/// <summary>
			/// The value is "ExportDiagramContent", not the member name, so code must pass the
			/// constant rather than its name as text.
			/// </summary>
			public const string ExportDiagram = "ExportDiagramContent";
			public const string ApplyAngleDirectedLayout = "ApplyAngleDirectedLayout";
			public const string ApplyCompressionLayout = "ApplyCompressionLayout";
			public const string ApplyForceDirectedLayout = "ApplyForceDirectedLayout";
			public const string ApplyGeoPositionsLayout = "ApplyGeoPositionsLayout";
			public const string ApplyGridLayout = "ApplyGridLayout";
			public const string ApplyLinearDispatchLayout = "ApplyLinearDispatchLayout";
			public const string ApplyMainRingLayout = "ApplyMainRingLayout";
			public const string ApplyMainlineTreeLayout = "ApplyMainlineTreeLayout";
			public const string ApplyPartialOverlappingEdgesLayout = "ApplyPartialOverlappingEdgesLayout";
			public const string ApplyRadialTreeLayout = "ApplyRadialTreeLayout";
			public const string ApplyRelativeMainlineLayout = "ApplyRelativeMainlineLayout";
			/// <summary>
			/// Unlike its neighbours, this value has no "Apply" prefix.
			/// </summary>
			public const string ReshapeDiagramEdgesLayout = "ReshapeDiagramEdgesLayout";
			public const string ApplyRotateTreeLayout = "ApplyRotateTreeLayout";
			public const string ApplySmartTreeLayout = "ApplySmartTreeLayout";
			public const string ApplySpatialDispatchLayout = "ApplySpatialDispatchLayout";
			public const string ApplyTemplateLayouts = "ApplyTemplateLayouts";
			public const string UpdateDiagram = "UpdateDiagram";
			public const string DeleteDiagram = "DeleteDiagram";
			public const string ChangeDiagramsOwner = "ChangeDiagramsOwner";
			public const string OverwriteDiagram = "OverwriteDiagram";

		} // END CLASS GpTools

		/// <summary>
		/// Each value is a relative WPF pack path of the form /AssemblyName;component/Folder/File.
		/// If the assembly part no longer matches the assembly that embeds the .cur file, the
		/// cursor fails to load.
		/// </summary>
		internal static class Cursor
		{
			// Set interaction mode cursors
			public const string SelectEnd = "/ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams;component/Cursors/SelectEnd.cur";
			/// <summary>
			/// The four cursors pair by name with the four set-interaction tools in DAML: root,
			/// end, pivot and barrier.
			/// </summary>
			public const string SelectRoot = "/ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams;component/Cursors/SelectRoot.cur";
			public const string SelectPivot = "/ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams;component/Cursors/SelectPivot.cur";
			public const string SelectBarrier = "/ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams;component/Cursors/SelectBarrier.cur";
		}

		/// <summary>
		/// LayoutsRes has the namespace-qualified base-name form that a ResourceManager expects.
		/// The other two members are keys inside that resource set, and each must match its key
		/// exactly.
		/// </summary>
		internal static class LayoutsResource
		{
			// Layouts resource constants
			public const string LayoutsRes = "ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.LocalResources.LayoutsRes";
			public const string LayoutTooltip = "ApplyLayoutTooltip";
			public const string TemplateLayoutsTooltip = "ApplyTempateLayoutsTooltip";
		}

		/// <summary>
		/// One identifier each for creation, update, append and overwrite. Of these operations,
		/// only update, overwrite and append-to also appear in esriDiagramOperation.
		/// </summary>
		internal static class PostProcess
		{
			// Diagram post process components
			public const string DiagramCreationPostProcessComponents = "esri_networkdiagrams_creationPostProcess";
			public const string DiagramUpdatePostProcessComponents = "esri_networkdiagrams_updatePostProcess";
			public const string DiagramAppendPostProcessComponents = "esri_networkdiagrams_appendPostProcess";
			public const string DiagramOverwritePostProcessComponents = "esri_networkdiagrams_overwritePostProcess";
		}


		/// <summary>
		/// The delimiter is a single non-printing control character, which does not occur in
		/// ordinary typed names or paths. Splitting on it therefore does not cut those parts apart.
		/// </summary>
		internal static class Context
		{
			// Handle context delimiter                                                                                            0x0010
			public const string delimiter = "\u0010";
		}

		internal static class GpErrors
		{
			public const int gpmErrorNoInputNetworkElement = 1825;
		}

		/// <summary>
		/// Holds the find diagrams table's column keys and its page size of 18 rows. At that size,
		/// 40 diagrams fill three pages: 18 + 18 + 4.
		/// </summary>
		internal static class FindDiagrams
		{
			/// <summary>
			/// Each key corresponds by name to a DGDiagram field: name, consistencyState,
			/// diagramType, templateName, diagramTags, access, creator, creationDate, lastUpdatedBy
			/// and lastUpdateDate.
			/// </summary>
			internal static class ColumnIdentifiers
			{
				// Find diagrams dock pane table columns identifiers
				public const string Name = "Name";
				public const string Consistency = "Consistency";
				public const string DiagramType = "DiagramType";
				public const string Template = "Template";
				public const string Tags = "Tags";
				public const string Access = "Access";
				public const string Creator = "Creator";
				public const string CreationDate = "CreationDate";
				public const string LastUpdatedBy = "LastUpdatedBy";
				public const string LastUpdateDate = "LastUpdateDate";
			}

			// Number of rows per page on the find diagrams dock pane table
			public const int NumberOfRowsPerPage = 18;
		}

		/// <summary>
		/// These ids must equal the ids declared in the DAML configuration. A typo is not caught at
		/// compile time and shows up only as a missing module, pane, button, tool or state at run
		/// time.
		/// </summary>
		internal static class DAML
		{
			public const string ModuleID = "esri_networkdiagrams_module";

			/// <summary>
			/// Ids of framework modules outside network diagrams; they follow the same lookup rules
			/// as ModuleID.
			/// </summary>
			public const string CoreModuleID = "esri_core_module";

			public const string EditingModuleID = "esri_editing_EditingModule";

			// Find diagrams dock pane identifiers
			public const string FindDiagramsDockPaneID = "esri_networkdiagrams_findDiagramsPane";

			// Diagram settings button identifiers
			public const string EnableDynamicButtonID = "esri_networkdiagrams_enableDynamicButton";
			/// <summary>
			/// The value contains "Mode", which the member name lacks.
			/// </summary>
			public const string EnableAllLayersButtonID = "esri_networkdiagrams_enableAllLayersModeButton";

			// Diagram layout button identifier
			public const string DiagramLayoutButtonID = "esri_networkdiagrams_diagramLayoutButton";

			// Explore tool identifier
			public const string ExploreToolID = "esri_mapping_exploreTool";

			// Set interaction mode tool identifier
			public const string SetRootToolID = "esri_networkdiagrams_setRootTool";
			/// <summary>
			/// These four tools pair with the four Cursor paths above, one per interaction: root,
			/// end, pivot and barrier.
			/// </summary>
			public const string SetEndToolID = "esri_networkdiagrams_setEndTool";
			public const string SetPivotToolID = "esri_networkdiagrams_setPivotTool";
			public const string SetBarrierToolID = "esri_networkdiagrams_setBarrierTool";

			// Utility network tab group id
			public const string UtilityNetworkTab = "esri_networkanalysis_utility_network_Tab";

			// Property Sheet identifier
			public const string UtilityNetworkOptionsPropertySheetID = "esri_utilityNetwork_optionsPropertySheet";
			/// <summary>
			/// The utility network and trace network sheets line up with the two known values of
			/// esriDiagramNetworkType, 1 and 2.
			/// </summary>
			public const string TraceNetworkOptionsPropertySheetID = "esri_traceNetwork_optionsPropertySheet";
			public const string NetworkDiagramsOptionsPropertyPageID = "esri_networkDiagrams_optionsPropertyPage";

			// Button states identifiers
			internal static class States
			{
				/// <summary>
				/// The store and extend states share names with DGContextInfo's canStore and
				/// canExtend fields.
				/// </summary>
				public const string EnableStoreDiagram = "esri_networkdiagrams_enableStoreDiagramState";
				public const string EnableOverwriteDiagram = "esri_networkdiagrams_enableOverwriteDiagramState";
				public const string EnableExtendDiagram = "esri_networkdiagrams_enableExtendDiagramState";
				public const string EnableAppendToDiagram = "esri_networkdiagrams_enableAppendToDiagramState";
				public const string EnableDynamicDiagram = "esri_networkdiagrams_enableDynamicDiagramState";
				public const string AllLayersMode = "esri_networkdiagrams_allLayersModeState";
				/// <summary>
				/// The three propagate states pair by name with PropagateFromNetworkToDiagrams,
				/// PropagateFromDiagramToNetwork and PropagateFromDiagramToDiagrams on the service
				/// interface.
				/// </summary>
				public const string PropagateNetworkToDiagram = "esri_networkdiagrams_propagateNetworkToDiagramState";
				public const string PropagateDiagramToNetwork = "esri_networkdiagrams_propagateDiagramToNetworkState";
				public const string PropagateDiagramToDiagram = "esri_networkdiagrams_propagateDiagramToDiagramState";
				/// <summary>
				/// This and the next four ids carry the esri_mapping_ prefix, unlike the
				/// esri_networkdiagrams_ ids around them.
				/// </summary>
				public const string MapTypeNetworkDiagram = "esri_mapping_mapTypeNetworkDiagramState";
				public const string DiagramLayerSelected = "esri_mapping_diagramLayerSelectedState";
				public const string DiagramFileGDBLayer = "esri_mapping_diagramLayerFileGDBLayerSelectedState";
				public const string DiagramMobileGDBLayer = "esri_mapping_diagramLayerMobileGDBLayerSelectedState";
				public const string DiagramFeatureServiceLayer = "esri_mapping_diagramLayerFeatureServiceLayerSelectedState";
				/// <summary>
				/// The member says "Active" while the value says "diagramSelected"; code must use
				/// the value as written.
				/// </summary>
				public const string ActiveDiagramIsTemporary = "esri_networkdiagrams_diagramSelectedIsTemporaryState";
				public const string ActiveDiagramIsHistorical = "esri_networkdiagrams_diagramSelectedIsHistoricalState";
				/// <summary>
				/// These two states line up with esriDiagramUtilityNetwork and
				/// esriDiagramTraceNetwork.
				/// </summary>
				public const string UtilityNetworkDiagram = "esri_networkdiagrams_utilityNetworkDiagramState";
				public const string TraceNetworkDiagram = "esri_networkdiagrams_traceNetworkDiagramState";
			}

			internal static class Components
			{
				// Diagram layout buttons GUID components
				public const string DiagramLayoutComponents = "esri_networkdiagrams_layouts";

				/// <summary>
				/// The SmartTree and MainlineTree ids each come in four variants that differ only
				/// by a two-letter suffix (LR, RL, TB, BT). The GpTools class has one tool name for
				/// each family.
				/// </summary>
				internal static class Layouts
				{
					public const string AngleDirectedLayout = "esri_networkdiagrams_layout_angleDirected";
					public const string CompressionLayout = "esri_networkdiagrams_layout_compression";
					public const string ForceDirectedLayout = "esri_networkdiagrams_layout_forceDirected";
					public const string GeoPositionsLayout = "esri_networkdiagrams_layout_geoPositions";
					public const string GridLayout = "esri_networkdiagrams_layout_grid";
					public const string LinearDispatchLayout = "esri_networkdiagrams_layout_linearDispatch";
					public const string MainRingLayout = "esri_networkdiagrams_layout_mainRing";
					public const string PartialOverlappinEdgesLayout = "esri_networkdiagrams_layout_partialOverlappingEdges";
					public const string RadialTreeLayout = "esri_networkdiagrams_layout_radialTree";
					public const string RelativeMainlineLayout = "esri_networkdiagrams_layout_relativeMainline";
					/// <summary>
					/// These five edge and vertex ids have no GpTools entry of the same name;
					/// ReshapeDiagramEdgesLayout is the nearest tool name.
					/// </summary>
					public const string RemoveVertices = "esri_networkdiagrams_layout_removeVertices";
					public const string SquareEdges = "esri_networkdiagrams_layout_squareEdges";
					public const string SeparateOverlappingEdges = "esri_networkdiagrams_layout_separateOverlappingEdges";
					public const string ReduceVerticesbyAngle = "esri_networkdiagrams_layout_reduceVerticesbyAngle";
					public const string MarkCrossingEdges = "esri_networkdiagrams_layout_markCrossingEdges";
					public const string RotateTreeLayout = "esri_networkdiagrams_layout_rotateTree";
					public const string SpatialDispatchLayout = "esri_networkdiagrams_layout_spatialDispatch";
					public const string SmartTreeLayoutLR = "esri_networkdiagrams_layout_smartTreeLR";
					public const string SmartTreeLayoutRL = "esri_networkdiagrams_layout_smartTreeRL";
					public const string SmartTreeLayoutTB = "esri_networkdiagrams_layout_smartTreeTB";
					public const string SmartTreeLayoutBT = "esri_networkdiagrams_layout_smartTreeBT";
					public const string MainlineTreeLayoutLR = "esri_networkdiagrams_layout_mainLineTreeLR";
					public const string MainlineTreeLayoutRL = "esri_networkdiagrams_layout_mainLineTreeRL";
					public const string MainlineTreeLayoutTB = "esri_networkdiagrams_layout_mainLineTreeTB";
					public const string MainlineTreeLayoutBT = "esri_networkdiagrams_layout_mainLineTreeBT";
					/// <summary>
					/// Pairs by name with GpTools.ApplyTemplateLayouts and with
					/// esriDiagramApplyTemplateLayouts.
					/// </summary>
					public const string TemplateLayouts = "esri_networkdiagrams_layout_templateLayouts";
				}
			}
		}
	}// END CLASS Constants
}
namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.ServiceContracts
{
	// Invoke routine from notify thread
	[ComImport, Guid("83D29FD9-21E0-4A7B-93E2-C5F130D8AF76"),
	 InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	 EditorBrowsable(EditorBrowsableState.Never)]
	interface IProgressSync
	{
		/// <summary>
		/// The [In] text arrives as a BSTR converted to a managed string, and nothing is written
		/// back.
		/// </summary>
		void OnProgressMessage([In, MarshalAs(UnmanagedType.BStr)] string txt);
		void OnProgressPos([In] int pos);
	}

	// Notify thread for asynchronous process
	[ComImport, Guid("3310DDEF-C88A-402E-9CD6-2D9B81718EE0"),
	 InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	 EditorBrowsable(EditorBrowsableState.Never)]
	interface INetworkDiagramsServiceSync
	{
		/// <summary>
		/// diagramGuid arrives as a string rather than a Guid. diagramOperation crosses as its
		/// integer value, so the native numbering must equal esriDiagramOperation's 0 to 6.
		/// </summary>
		void OnDiagramOperationCompleted([In, MarshalAs(UnmanagedType.BStr)] string connectionString,
										 [In, MarshalAs(UnmanagedType.BStr)] string diagramGuid,
										 [In] esriDiagramOperation diagramOperation);
		/// <summary>
		/// Names arrive as a SafeArray of BSTRs converted to string[]. SearchDiagrams returns void,
		/// and this is the notification in these contracts that carries a list of diagram names.
		/// </summary>
		void OnSearchDiagrams([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] diagramNames);
	}

	// This service will be used to establish communication between Diagram Manager Client (AO) and Diagram Manager Service (AE).
	[ComImport, Guid("1DDD0D77-4CE2-43D8-8215-F89D011ADD21"),
	 InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	 EditorBrowsable(EditorBrowsableState.Never)]
	interface INetworkDiagramsService
	{
		/// <summary>
		/// With InterfaceIsIUnknown, each method takes a vtable slot after IUnknown's three, in
		/// declaration order. Moving, removing or inserting a method here sends every later call to
		/// the wrong native entry. Struct arrays come back as SafeArrays marshaled into
		/// DGContextInfo[].
		/// </summary>
		[return:MarshalAs(UnmanagedType.SafeArray)]
		DGContextInfo[] QueryDiagramContext([In] int projectID,
										[In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] layerPaths,
										[In, MarshalAs(UnmanagedType.VariantBool)] bool checkLayersConsistency);
		/// <summary>
		/// Takes the same inputs as QueryDiagramContext without the consistency flag. It returns
		/// connection string and network layer path pairs.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray)]
		DGNetworkInfo[] QueryNetworkContext([In] int projectID,
										[In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] layerPaths);
		[return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
		string[] QueryDiagramTemplates([In] int projectID,
										[In, MarshalAs(UnmanagedType.BStr)] string networkLayerPath);
		/// <summary>
		/// This is the one method without a projectID. The handle is pointer-sized (4 or 8 bytes by
		/// process), and the unattributed string return uses the default COM string marshaling,
		/// BSTR.
		/// </summary>
		string QueryDataConnectionFromDiagramtHANDLE([In] IntPtr diagramHandle);
		/// <summary>
		/// combinationMethod crosses as its underlying integer, so the native side depends on the
		/// ArcGIS.Desktop.Mapping enum numbering. Each VariantBool flag is sent as a 16-bit
		/// VARIANT_BOOL, where true is -1 and false is 0.
		/// </summary>
		void PropagateFromNetworkToDiagrams([In] int projectID,
										[In, MarshalAs(UnmanagedType.BStr)] string fromMapPath,
										[In, MarshalAs(UnmanagedType.BStr)] string networkLayerPath,
										[In, MarshalAs(UnmanagedType.BStr)] string toMapPath,
										[In] ArcGIS.Desktop.Mapping.SelectionCombinationMethod combinationMethod,
										[In, MarshalAs(UnmanagedType.VariantBool)] bool autoZoom,
										[In, MarshalAs(UnmanagedType.VariantBool)] bool includeAggregations,
										[In, MarshalAs(UnmanagedType.VariantBool)] bool addConnectivityAssociations,
										[In, MarshalAs(UnmanagedType.VariantBool)] bool addStructuralAttachments);
		/// <summary>
		/// Has the same leading arguments as the network-to-diagrams call but only two flags. The
		/// connectivity and structural attachment options exist only in the network-to-diagrams
		/// direction.
		/// </summary>
		void PropagateFromDiagramToDiagrams([In] int projectID,
										[In, MarshalAs(UnmanagedType.BStr)]  string fromMapPath,
										[In, MarshalAs(UnmanagedType.BStr)]  string diagramLayerPath,
										[In, MarshalAs(UnmanagedType.BStr)]  string toMapPath,
										[In] ArcGIS.Desktop.Mapping.SelectionCombinationMethod combinationMethod,
										[In, MarshalAs(UnmanagedType.VariantBool)] bool autoZoom,
										[In, MarshalAs(UnmanagedType.VariantBool)] bool includeAggregations);
		/// <summary>
		/// Matches PropagateInitialToNetwork below argument for argument; the two differ only by
		/// name and vtable slot.
		/// </summary>
		void PropagateFromDiagramToNetwork([In] int projectID,
										[In, MarshalAs(UnmanagedType.BStr)] string fromMapPath,
										[In, MarshalAs(UnmanagedType.BStr)] string diagramLayerPath,
										[In, MarshalAs(UnmanagedType.BStr)] string toMapPath,
										[In] ArcGIS.Desktop.Mapping.SelectionCombinationMethod combinationMethod,
										[In, MarshalAs(UnmanagedType.VariantBool)] bool autoZoom,
										[In, MarshalAs(UnmanagedType.VariantBool)] bool includeAggregations,
										[In, MarshalAs(UnmanagedType.VariantBool)] bool selectContainerIfNonSpatial);
		/// <summary>
		/// The explicit I4 on flagType matches int's default width. Each returned DGFlag carries a
		/// type, an element id and a point.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray)]
		DGFlag[] QueryDiagramFlags([In] int projectID,
									[In, MarshalAs(UnmanagedType.BStr)] string mapPath,
									[In, MarshalAs(UnmanagedType.BStr)] string diagramLayerPath,
									[In, MarshalAs(UnmanagedType.I4)] int flagType);
		/// <summary>
		/// The point goes as two R8 doubles with a viewer id, and the result is an array rather
		/// than a single flag.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray)]
		DGFlag[] LocateDiagramFlag([In] int projectID,
									[In, MarshalAs(UnmanagedType.BStr)] string mapPath,
									[In, MarshalAs(UnmanagedType.BStr)] string diagramLayerPath,
									[In] int viewerID,
									[In, MarshalAs(UnmanagedType.R8)] Double x,
									[In, MarshalAs(UnmanagedType.R8)] Double y,
									[In] int flagType);
		/// <summary>
		/// eid is a 32-bit int, the same width as DGFlag.EID, so an id read from a returned flag
		/// can be passed back unchanged.
		/// </summary>
		void EditDiagramFlag([In] int projectID,
							 [In, MarshalAs(UnmanagedType.BStr)] string diagramLayerPath,
							 [In] int eid, [In] int flagType,
							 [In, MarshalAs(UnmanagedType.VariantBool)] bool addflag);
		/// <summary>
		/// Takes a flag type but no element id, so it is not limited to a single element.
		/// </summary>
		void RemoveDiagramFlags([In] int projectID,
								[In, MarshalAs(UnmanagedType.BStr)] string diagramLayerPath,
								[In] int flagType);
		[return: MarshalAs(UnmanagedType.BStr)]
		string QueryDiagramLayerSpatialReference([In] int projectID,
												[In, MarshalAs(UnmanagedType.BStr)] string diagramLayerPath);
		/// <summary>
		/// The parameter is marked [In] though passed by ref, so DGCriteria, which holds BSTR
		/// fields, is marshaled to native code and field changes are not copied back. The call
		/// returns void.
		/// </summary>
		void SearchDiagrams([In] int projectID,
						[In, MarshalAs(UnmanagedType.Struct)] ref DGCriteria searchCtiteria);
		/// <summary>
		/// The names go in as a SafeArray of BSTRs, and the method returns DGDiagram records.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray)]
		DGDiagram[] GetDiagramsInfo([In] int projectID,
						[In, MarshalAs(UnmanagedType.BStr)] string layerPath,
						[In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]string[] names);
		/// <summary>
		/// The whole table comes back as one BSTR, not as an array of records.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetFindDiagramsTable([In] int projectID,
						[In, MarshalAs(UnmanagedType.BStr)] string networkLayerPath);
		/// <summary>
		/// Takes two BSTR arrays and returns layer paths, each with a flag for the default version.
		/// </summary>
		[return: MarshalAs(UnmanagedType.SafeArray)]
		DGDiagramLayerInfo[] FindRelatedDiagramLayers([In] int projectID,
						[In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] editedFeatureLayerPaths,
						[In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] diagramLayerPaths);
		/// <summary>
		/// The three [Out] parameters send nothing in. The caller receives the network name, the
		/// version name and whether the two paths are identical.
		/// </summary>
		void CompareNetworks([In] int projectID,
						[In, MarshalAs(UnmanagedType.BStr)] string previousPath,
						[In, MarshalAs(UnmanagedType.BStr)] string newPath,
						[Out, MarshalAs(UnmanagedType.BStr)] out string networkName,
						[Out, MarshalAs(UnmanagedType.BStr)] out string versionName,
						[Out, MarshalAs(UnmanagedType.VariantBool)] out bool identical);
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool IsNetworkOwner([In] int projectID,
						[In, MarshalAs(UnmanagedType.BStr)] string layerPath,
						[In, MarshalAs(UnmanagedType.BStr)] string username);
		/// <summary>
		/// loadAllLayers is the same kind of flag that SetSubLayersMode takes below.
		/// </summary>
		void AddDiagramToMap([In] int projectID,
						[In, MarshalAs(UnmanagedType.BStr)] string mapPath,
						[In, MarshalAs(UnmanagedType.BStr)] string activeLayerPath,
						[In, MarshalAs(UnmanagedType.BStr)] string diagramName,
						[In, MarshalAs(UnmanagedType.VariantBool)] bool loadAllLayers);
		[return: MarshalAs(UnmanagedType.BStr)]
		string CreateUniqueDiagramMapName([In] int projectID,
						[In, MarshalAs(UnmanagedType.BStr)] string baseName);
		/// <summary>
		/// SetSubLayersMode and ClearSubLayersMode form a pair keyed by diagram map path. The clear
		/// call needs no connection XML or flag.
		/// </summary>
		void SetSubLayersMode([In] int projectID,
						[In, MarshalAs(UnmanagedType.BStr)] string diagramMapPath,
						[In, MarshalAs(UnmanagedType.BStr)] string diagramConnectionXml,
						[In, MarshalAs(UnmanagedType.VariantBool)] bool loadAllLayers);
		void ClearSubLayersMode([In] int projectID,
						[In, MarshalAs(UnmanagedType.BStr)] string diagramMapPath);
		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool IsDiagramLayerConsistent([In] int projectID,
						[In, MarshalAs(UnmanagedType.BStr)] string diagramLayerPath);
		void PropagateInitialToNetwork([In] int projectID,
										[In, MarshalAs(UnmanagedType.BStr)] string fromMapPath,
										[In, MarshalAs(UnmanagedType.BStr)] string diagramLayerPath,
										[In, MarshalAs(UnmanagedType.BStr)] string toMapPath,
										[In] ArcGIS.Desktop.Mapping.SelectionCombinationMethod combinationMethod,
										[In, MarshalAs(UnmanagedType.VariantBool)] bool autoZoom,
										[In, MarshalAs(UnmanagedType.VariantBool)] bool includeAggregations,
										[In, MarshalAs(UnmanagedType.VariantBool)] bool selectContainerIfNonSpatial);
		/// <summary>
		/// SelectContents and SelectConnected below share one signature and differ only by vtable
		/// slot.
		/// </summary>
		void SelectContents([In] int projectID,
										[In, MarshalAs(UnmanagedType.BStr)] string diagramLayerPath,
										[In] ArcGIS.Desktop.Mapping.SelectionCombinationMethod combinationMethod,
										[In, MarshalAs(UnmanagedType.VariantBool)] bool autoZoom);
		void SelectConnected([In] int projectID,
										[In, MarshalAs(UnmanagedType.BStr)] string diagramLayerPath,
										[In] ArcGIS.Desktop.Mapping.SelectionCombinationMethod combinationMethod,
										[In, MarshalAs(UnmanagedType.VariantBool)] bool autoZoom);
		void PushCurrentMoment([In] int projectID,
						[In, MarshalAs(UnmanagedType.BStr)] string diagramLayerPath);
		[return: MarshalAs(UnmanagedType.BStr)]
		string FindTemplateAssociatedToDomainNetwork([In] int projectID,
													[In, MarshalAs(UnmanagedType.BStr)] string networkLayerPath,
													[In, MarshalAs(UnmanagedType.BStr)] string domainName);
		/// <summary>
		/// objectID crosses as a 64-bit I8 and circuitOption as a 32-bit I4. The names come back
		/// through an [Out] SafeArray of BSTRs.
		/// </summary>
		void GetCircuitNamesFromCircuitOption([In] int projectID,
												[In, MarshalAs(UnmanagedType.BStr)] string utilityNetworkLayerPath,
												[In, MarshalAs(UnmanagedType.BStr)] string telecomDomainNetworkName,
												[In, MarshalAs(UnmanagedType.BStr)] string mapMemberPath,
												[In, MarshalAs(UnmanagedType.I8)] long objectID,
												[In, MarshalAs(UnmanagedType.I4)] int circuitOption,
												[Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] circuitNames);
	} // END INTERFACE INetworkDiagramsService

	/// <summary>
	/// A C# struct lays out sequentially by default, so field order and each MarshalAs type must
	/// match the native struct exactly. VariantBool fields take 2 bytes natively, not the 4 of a
	/// Win32 BOOL.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ComVisible(true)]
	internal struct DGContextInfo
	{
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool isStored;
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool isHistorical;
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool canStore;
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool canExtend;
		/// <summary>
		/// Both codes are raw 32-bit integers, not enums, so no names are attached to their values
		/// here.
		/// </summary>
		[MarshalAs(UnmanagedType.I4)]
		public Int32 consistencyState;
		[MarshalAs(UnmanagedType.I4)]
		public Int32 access;
		[MarshalAs(UnmanagedType.BStr)]
		public String name;
		[MarshalAs(UnmanagedType.BStr)]
		public String diagramGUID;
		[MarshalAs(UnmanagedType.BStr)]
		public String connectionString;
		[MarshalAs(UnmanagedType.BStr)]
		public String templateName;
		[MarshalAs(UnmanagedType.BStr)]
		public String diagramLayerPath;
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool hasAllLayers;
		/// <summary>
		/// Marshaled as I4, which matches the enum's default int underlying type. Values 0, 1 and 2
		/// map to unknown, utility and trace.
		/// </summary>
		[MarshalAs(UnmanagedType.I4)]
		public esriDiagramNetworkType networkType;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	[ComVisible(true)]
	struct DGCriteria
	{
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool filterByExtent;
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool FilterBySelection;
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool ExcludeSystemDiagrams;
		/// <summary>
		/// Has no MarshalAs, so it crosses as a 32-bit int, like LocateDiagramFlag's viewerID.
		/// </summary>
		public int viewerID;
		[MarshalAs(UnmanagedType.BStr)]
		public string mapPath;
		[MarshalAs(UnmanagedType.BStr)]
		public string layerPath;
		/// <summary>
		/// The query travels as plain text in a BSTR and is not parsed on the managed side here.
		/// </summary>
		[MarshalAs(UnmanagedType.BStr)]
		public string sqlQuery;
	}

	/// <summary>
	/// Counts are 32-bit ints, and creationDate and lastUpdateDate arrive as strings rather than
	/// DateTime values.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ComVisible(true)]
	struct DGDiagram
	{
		[MarshalAs(UnmanagedType.I4)]
		public Int32 access;
		[MarshalAs(UnmanagedType.I4)]
		public Int32 consistencyState;
		[MarshalAs(UnmanagedType.I4)]
		public Int32 diagramType;
		[MarshalAs(UnmanagedType.I4)]
		public Int32 edgesCount;
		[MarshalAs(UnmanagedType.I4)]
		public Int32 junctionsCount;
		[MarshalAs(UnmanagedType.I4)]
		public Int32 containersCount;
		[MarshalAs(UnmanagedType.I4)]
		public Int32 aggregationsCount;
		[MarshalAs(UnmanagedType.BStr)]
		public String name;
		[MarshalAs(UnmanagedType.BStr)]
		public String connectionString;
		[MarshalAs(UnmanagedType.BStr)]
		public String diagramIdentifier;
		[MarshalAs(UnmanagedType.BStr)]
		public String templateName;
		[MarshalAs(UnmanagedType.BStr)]
		public String diagramTags;
		[MarshalAs(UnmanagedType.BStr)]
		public String creator;
		[MarshalAs(UnmanagedType.BStr)]
		public String lastUpdatedBy;
		[MarshalAs(UnmanagedType.BStr)]
		public String creationDate;
		[MarshalAs(UnmanagedType.BStr)]
		public String lastUpdateDate;
	}

	struct DGDiagramLayerInfo
	{
		[MarshalAs(UnmanagedType.BStr)]
		public String layerPath;
		[MarshalAs(UnmanagedType.VariantBool)]
		public bool isVersionDefault;
	}

	/// <summary>
	/// Under sequential layout, flagType sits at offset 0, EID at 4, x at 8 and y at 16. The struct
	/// is 24 bytes with no padding.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[ComVisible(true)]
	struct DGFlag
	{
		[MarshalAs(UnmanagedType.I4)]
		public Int32 flagType;
		[MarshalAs(UnmanagedType.I4)]
		public Int32 EID;
		[MarshalAs(UnmanagedType.R8)]
		public Double x;
		[MarshalAs(UnmanagedType.R8)]
		public Double y;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	[ComVisible(true)]
	struct DGNetworkInfo
	{
		[MarshalAs(UnmanagedType.BStr)]
		public String connectionString;
		[MarshalAs(UnmanagedType.BStr)]
		public String networkLayerPath;
	}

	/// <summary>
	/// Crosses as its int value in OnDiagramOperationCompleted. Creation has no member here, while
	/// update, store, overwrite, append-to, extend and both layout cases do.
	/// </summary>
	enum esriDiagramOperation
	{
		esriDiagramUpdate = 0,
		esriDiagramStore = 1,
		esriDiagramOverwrite = 2,
		esriDiagramAppendTo = 3,
		esriDiagramExtend = 4,
		esriDiagramApplyLayout = 5,
		esriDiagramApplyTemplateLayouts = 6
	}

	enum esriDiagramNetworkType
	{
		esriDiagramUnknownNetwork = 0,
		esriDiagramUtilityNetwork = 1,
		/// <summary>
		/// Evaluates to 1 + 1 = 2.
		/// </summary>
		esriDiagramTraceNetwork = (esriDiagramUtilityNetwork + 1)
	} // enum esriDiagramNetworkType
}//END NAMESPACE
