/*
 * Gathers the string identifiers, name patterns, default names, file extensions and limits that
 * the knowledge graph code shares, grouped into regions by feature. Nothing checks that a value
 * matches the identifier it stands for, so a wrong character surfaces only at run time, never at
 * build time. Every member except MaxPropertyNameLength, a compile-time constant, is a static
 * field set before the class is first used. Region names such as States and File Extensions recur,
 * so related values are spread across several regions.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal static class KnowledgeGraphConstants
	{
		#region Browse filter
		/// <summary>
		/// The ten browse filter values all share the esri_browseDialogFilters_ prefix and differ
		/// only in the suffix after it.
		/// </summary>
		internal static string KnowledgeGraphBrowseFilter = "esri_browseDialogFilters_knowledgeGraph";
		internal static string KnowledgeGraphServiceBrowseFilter = "esri_browseDialogFilters_knowledgeGraphServiceItem";
		internal static string KnowledgeGraphItemBrowseFilter = "esri_browseDialogFilters_knowledgeGraphItem";
		internal static string KnowledgeGraphInvestigationBrowseFilter = "esri_browseDialogFilters_knowledgeGraphInvestigation";
		internal static string KnowledgeGraphSelectInvestigationBrowseFilter = "esri_browseDialogFilters_knowledgeGraphSelectInvestigation";
		/// <summary>
		/// The suffixes Ffpcfg, Ldcfg and DmDesign here and on the next two lines echo the
		/// extensions .ffpcfg, .ldcfg and .dmdesign declared further down, so renaming one file
		/// kind touches its filter, its extension string and its file_ type ID.
		/// </summary>
		internal static string KnowledgeGraphFilteredFindPathConfigFileBrowseFilter = "esri_browseDialogFilters_knowledgeGraphFfpcfg";
		internal static string KnowledgeGraphDataLoadingConfigFileBrowserFilter = "esri_browseDialogFilters_knowledgeGraphLdcfg";
		internal static string KnowledgeGraphDataModelDesignFileBrowserFilter = "esri_browseDialogFilters_knowledgeGraphDmDesign";
		/// <summary>
		/// Unlike its neighbours, this value has no knowledgeGraph part; it is the generic folders
		/// filter.
		/// </summary>
		internal static string FileKnowledgeGraphFolderBrowseFilter = "esri_browseDialogFilters_folders";
		internal static string FileKnowledgeGraphBrowseFilter = "esri_browseDialogFilters_fileKnowledgeGraph";
		#endregion

		#region Knowledge Graph type
		/// <summary>
		/// Holds the same value as IIV_KnowledgeGraph further down, so the two cannot be told apart
		/// by value alone.
		/// </summary>
		internal static string KnowledgeGraphContainerID = "KnowledgeGraph";
		/// <summary>
		/// Every type ID in this region except FileKnowledgeGraphTypeID begins with
		/// portal_knowledge_graph; the file-based kind uses a file_ prefix, as do the file type IDs
		/// for .ldcfg, .ffpcfg and .dmdesign later on.
		/// </summary>
		internal static string KnowledgeGraphTypeID = "portal_knowledge_graph";
		internal static string KnowledgeGraphInvestigationTypeID = "portal_knowledge_graph_investigation";
		internal static string KnowledgeGraphServiceHostedTypeID = "portal_knowledge_graph_service_hosted";
		internal static string KnowledgeGraphServiceTypeID = "portal_knowledge_graph_service";
		internal static string FileKnowledgeGraphTypeID = "file_knowledgegraph";
		internal static string KnowledgeGraphFolderTypeID = "portal_knowledge_graph_folder";
		internal static string KnowledgeGraphMetaFolderTypeID = "portal_knowledge_graph_meta_folder";
		internal static string KnowledgeGraphEntityTypeID = "portal_knowledge_graph_entity_type";
		internal static string KnowledgeGraphRelationshipTypeID = "portal_knowledge_graph_relationship_type";
		internal static string KnowledgeGraphCollectionsFolderTypeID = "portal_knowledge_graph_collections_folder";
		internal static string KnowledgeGraphProvenanceTypeID = "portal_knowledge_graph_meta_provenance_type";
		/// <summary>
		/// This value and the next mix case (queryDefinition, queryDefinitions), so a
		/// case-sensitive comparison needs that exact casing.
		/// </summary>
		internal static string KnowledgeGraphQueryDefinitionTypeID = "portal_knowledge_graph_queryDefinition";
		internal static string KnowledgeGraphQueriesFolderTypeID = "portal_knowledge_graph_queryDefinitions_folder";
		#endregion

		#region Knowledge Graph ID
		internal static string KnowledgeGraphModuleID = "esri_knowledgeGraph_module";
		internal static string KnowledgeGraphWizardDockPaneID = "esri_knowledgeGraph_createKnowledgeGraphWizardDockPane";
		internal static string KnowledgeGraphViewID = "esri_knowledgeGraph_knowledgeGraphView";
		internal static string KnowledgeGraphCreateWizard = "esri_knowledgeGraph_createKnowledgeGraphWizard";
		internal static string KnowledgeGraphState = "esri_knowledgeGraph_createKnowledgeGraphState";
		#endregion

		#region Context menu ID
		/// <summary>
		/// Casing and separators after the esri_knowledgeGraph_ prefix vary from menu to menu
		/// (GraphItemMenu, serviceMenu, ItemMenuFolder), so copy each value exactly instead of
		/// rebuilding it from the field name.
		/// </summary>
		internal static string KnowledgeGraphItemMenuID = "esri_knowledgeGraph_GraphItemMenu";
		internal static string KnowledgeGraphMenuID = "esri_knowledgeGraph_GraphMenu";
		internal static string KnowledgeGraphMetaProvenanceMenuID = "esri_knowledgeGraph_MetaProvenanceMenu";
		internal static string KnowledgeGraphItemPlaceHolderMenuID = "esri_knowledgeGraph_GraphItemListPlaceHolder";
		internal static string KnowledgeGraphServiceMenuID = "esri_knowledgeGraph_serviceMenu";
		internal static string KnowledgeGraphLayerMenuID = "esri_knowledgeGraph_layerMenu";
		internal static string KnowledgeGraphFolderMenuID = "esri_knowledgeGraph_ItemMenuFolder";
		internal static string KnowledgeGraphMetaFolderMenuID = "esri_knowledgeGraph_MetaFolderMenu";
		internal static string KnowledgeGraphTOCMenuID = "esri_knowledgeGraph_TOCItemMenu";
		internal static string KnowledgeGraphTOCGraphMenuID = "esri_knowledgeGraph_TOCGraphMenu";
		internal static string KnowledgeGraphTOCInvestigationGraphMenuID = "esri_knowledgeGraph_TOCInvestigationMenu";
		internal static string KnowledgeGraphTOCProvenanceMenuID = "esri_knowledgeGraph_TOCProvenanceMenu";
		internal static string KnowledgeGraphTOCTypeMenuID = "esri_knowledgeGraph_TOCTypeMenu";
		internal static string KnowledgeGraphTOCRelationshipTypeMenuID = "esri_knowledgeGraph_TOC_RelationhipTypeMenu";
		internal static string KnowledgeGraphTOCEntityTypesMenuID = "esri_knowledgeGraph_TOCEntityTypesMenu";
		internal static string KnowledgeGraphTOCRelationshipTypesMenuID = "esri_knowledgeGraph_TOCRelationshipTypesMenu";
		/// <summary>
		/// This line and the next hold pane IDs ending in Pane, not menu IDs, even though they sit
		/// in the context menu region.
		/// </summary>
		internal static string KnowledgeGraphSearchAndFilterPaneID = "esri_knowledgeGraph_searchAndFilterPane";
		/// <summary>
		/// The value names configureOverviewPane, which matches CanOpenConfigureOverviewState
		/// rather than the ConfigurePopup wording of the field name.
		/// </summary>
		internal static string KnowledgeGraphConfigurePopupDockPanePaneID = "esri_knowledgeGraph_configureOverviewPane";
		internal static string KnowledgeGraphQueryResultItemMenuID = "esri_knowledgeGraph_QueryResultItemMenu";
		internal static string KnowledgeGraphHistogramQueryResultItemMenuID = "esri_knowledgeGraph_HistogramQueryResultItemMenu";
		internal static string KnowledgeGraphHistogramItemMenuID = "esri_knowledgeGraph_HistogramItemMenu";
		#endregion

		#region Reg ex
		/// <summary>
		/// Built from two character classes. The first character may not be a digit, one of the
		/// listed punctuation marks, the hyphen, or whitespace; here whitespace covers \s plus the
		/// listed Unicode spaces, the line and paragraph separators, tab through carriage return,
		/// next line and no-break space. The next 0 to 159 characters follow the same rule but may
		/// be digits. A whole match is therefore 1 to 160 characters long, so Person2 fits as a
		/// whole while 2Person does not.
		/// </summary>
		internal static string EntityRelationshipTypeNameMask = "[^0-9@~\"`#$%\\^&\\*\\(\\)\\+=\\|\\\\,<>\\?/\\{\\}\\.!'\\]\\[:;\\s\\u1680\\u180e\\u2000-\\u200a\\u202f\\u205f\\u3000\\u2028\\u2029\\u0009-\\u000d\\u0085\\u00a0\\-][^@~\"`#$%\\^&\\*\\(\\)\\+=\\|\\\\,<>\\?/\\{\\}\\.!'\\]\\[:;\\s\\u1680\\u180e\\u2000-\\u200a\\u202f\\u205f\\u3000\\u2028\\u2029\\u0009-\\u000d\\u0085\\u00a0\\-]{0,159}";
		/// <summary>
		/// Uses the same two character classes as EntityRelationshipTypeNameMask, but caps the
		/// repeat at 110, so a whole match runs from 1 to 111 characters; a 112-character name with
		/// no excluded characters cannot match as a whole.
		/// </summary>
		internal static string NewKGSNameMask = "[^0-9@~\"`#$%\\^&\\*\\(\\)\\+=\\|\\\\,<>\\?/\\{\\}\\.!'\\]\\[:;\\s\\u1680\\u180e\\u2000-\\u200a\\u202f\\u205f\\u3000\\u2028\\u2029\\u0009-\\u000d\\u0085\\u00a0\\-][^@~\"`#$%\\^&\\*\\(\\)\\+=\\|\\\\,<>\\?/\\{\\}\\.!'\\]\\[:;\\s\\u1680\\u180e\\u2000-\\u200a\\u202f\\u205f\\u3000\\u2028\\u2029\\u0009-\\u000d\\u0085\\u00a0\\-]{0,110}";
		#endregion

		#region File Extensions
		/// <summary>
		/// Extension strings in these regions keep their leading dot, unlike
		/// FileKnowledgeGraphFileExtension near the end of the class; two later File Extensions
		/// regions hold .dmdesign and .ldcfg in the same form.
		/// </summary>
		internal static string FilteredFindPathsConfigurationFileExtension = ".ffpcfg";
		#endregion

		#region Wizard Pane
		/// <summary>
		/// Despite the Wizard Pane region name, this holds the symbology pane ID;
		/// LinkChartConstants uses the same region name for a button ID.
		/// </summary>
		internal static string KnowledgeGraphSymbologyPaneID = "esri_knowledgeGraph_symbologyPane";
		#endregion

		#region File Extensions

		internal static string KnowledgeGraphDataModelDesignFileExtension = ".dmdesign";
		#endregion

		#region Save as 
		internal static string NewPortalInvestigationItemNameMask = "[^@~\"`#$%\\^&\\*\\(\\)\\+=\\|\\\\,<>\\?/\\{\\}\\.!'\\]\\[:;\\s\\u1680\\u180e\\u2000-\\u200a\\u202f\\u205f\\u3000\\u2028\\u2029\\u0009-\\u000d\\u0085\\u00a0\\-][^@~\"`#$%\\^&\\*\\(\\)\\+=\\|\\\\,<>\\?/\\{\\}\\.!'\\]\\[:;\\s\\u1680\\u180e\\u2000-\\u200a\\u202f\\u205f\\u3000\\u2028\\u2029\\u0009-\\u000d\\u0085\\u00a0\\-]{0,111}";
		#endregion

		#region Wizard LoadTableView
		/// <summary>
		/// The state value on the next line has no loadTableView part, so only the field names tie
		/// it to this view.
		/// </summary>
		internal static string LoadTableViewID = "esri_knowledgeGraph_loadTableView";
		internal static string LoadTableViewCanRunImportState = "esri_knowledgeGraph_canRunImport";
		#endregion

		#region Wizard ManageAnalytics
		/// <summary>
		/// The two views have matching state IDs, CentralityViewState and CommunityViewState, in
		/// the Manage Analytics region below.
		/// </summary>
		internal static string CentralityViewID = "esri_knowledgeGraph_centralityView";
		internal static string CommunityViewID = "esri_knowledgeGraph_communityView";
		internal static string CommunityContextMenuID = "esri_knowledgeGraph_communityContextMenu";
		#endregion

		#region File Extensions
		/// <summary>
		/// Matches the file type ID file_ldcfg and the Ldcfg browse filter suffix declared
		/// elsewhere in this class.
		/// </summary>
		internal static string KnowledgeGraphDataLoadingConfigFileExtension = ".ldcfg";
		#endregion

		#region States
		/// <summary>
		/// States here are grouped by file kind: data model designs and filtered find path
		/// configurations each get an export state and an add-to-investigation state, while data
		/// loading configurations get export, load and two save states.
		/// </summary>
		internal static string CanExportDataLoadingConfigurationState = "esri_knowledgeGraph_canExportDataLoadingConfiguration";
		/// <summary>
		/// This value spells FilteredFindPath in the singular, while the add-to-investigation state
		/// spells FilteredFindPaths, so a rename needs to search for both forms.
		/// </summary>
		internal static string CanExportFilteredFindPathConfigurationState = "esri_knowledgeGraph_canExportFilteredFindPathConfiguration";

		internal static string CanExportDataModelDesignState = "esri_knowledgeGraph_canExportDataModelDesign";
		internal static string CanAddDataModelDesignFileToInvestigationState = "esri_knowledgeGraph_canAddDataModelDesignFileToInvestigation";
		internal static string CanAddFilteredFindPathsConfigurationFileToInvestigationState = "esri_knowledgeGraph_canAddFilteredFindPathsConfigurationFileToInvestigation";
		internal static string CanLoadDataLoadingConfigurationState = "esri_knowledgeGraph_canLoadDataLoadingConfiguration";
		internal static string CanSaveDataLoadingConfigurationAsCurrentState = "esri_knowledgeGraph_canSaveDataLoadingConfigurationAsCurrent";
		internal static string CanSaveDataLoadingConfigurationAsNewState = "esri_knowledgeGraph_canSaveDataLoadingConfigurationAsNew";

		#endregion

		#region Manage Configuration
		/// <summary>
		/// Data loading configurations get a portal folder type, a portal item type, a file type
		/// and two menu IDs, one for the folder and one for the item; the filtered find paths and
		/// data model visualization regions below repeat this set and add an IIV entry.
		/// </summary>
		internal static string KnowledgeGraphDataLoadingConfigurationFolderTypeID = "portal_knowledge_graph_dataloading_configuration_folder";
		internal static string KnowledgeGraphDataLoadingConfigurationTypeID = "portal_knowledge_graph_dataloading_configuration";
		internal static string KnowledgeGraphDataLoadingConfigurationFileTypeID = "file_ldcfg";
		internal static string KnowledgeGraphDataLoadingConfigurationFolderMenuID = "esri_knowledgeGraph_dataloading_configurationFolderMenu";
		internal static string KnowledgeGraphDataLoadingConfigurationItemMenuID = "esri_knowledgeGraph_dataloading_configurationMenu";

		/// <summary>
		/// Query definitions get four menu IDs: an item menu and a folder menu, each with a toc_
		/// variant.
		/// </summary>
		internal static string KnowledgeGraphQueryDefinitionItemMenuID = "esri_knowledgeGraph_queryDefinition_itemMenu";
		internal static string KnowledgeGraphQueryDefinitionItemIvTocItemMenuID = "esri_knowledgeGraph_queryDefinition_toc_itemMenu";
		internal static string KnowledgeGraphQueryDefinitionFolderMenuID = "esri_knowledgeGraph_queryDefinition_folderMenu";
		internal static string KnowledgeGraphQueryDefinitionTocFolderMenuID = "esri_knowledgeGraph_queryDefinition_toc_folderMenu";

		/// <summary>
		/// Sits in the Manage Configuration region, but its value is the details menu ID and is
		/// kept apart from the Details Menu region below.
		/// </summary>
		internal static string KnowledgeGraphDetailsAddToMapMenuID = "esri_knowledgeGraph_DetailsMenu";

		#endregion

		#region States
		/// <summary>
		/// Field names with Iv keep IV_ in the value as well, for example
		/// esri_knowledgeGraph_IV_IsIdle, while the two layout states at the end of this region
		/// drop LinkChart and State from their values.
		/// </summary>
		internal static string CanDeleteEntityTypeState = "esri_knowledgeGraph_canDeleteEntityType";
		internal static string CanDeleteInstancesState = "esri_knowledgeGraph_canDeleteInstances";
		internal static string CanSelectAllIvState = "esri_knowledgeGraph_IV_CanSelectAll";
		internal static string CanClearSelectionIvState = "esri_knowledgeGraph_IV_CanClearSelection";
		internal static string IvIsIdleState = "esri_knowledgeGraph_IV_IsIdle";
		internal static string HasLinkChartGeographicLayoutState = "esri_knowledgeGraph_hasGeographicLayout";
		internal static string HasLinkChartChronologicLayoutState = "esri_knowledgeGraph_hasChronologicLayout";
		#endregion

		#region Blank state
		/// <summary>
		/// A minimal HTML document whose html element has no content.
		/// </summary>
		internal static string BlankState = "<html></html>";
		/// <summary>The name of the saved query list's blank placeholder (the new query entry).</summary>
		internal static string Blank = string.Empty;
		#endregion

		#region Default spatial property name
		/// <summary>
		/// The default here is shape, while the file knowledge graph default two lines down is
		/// spatial, so code that picks a default must know which kind of graph it handles.
		/// </summary>
		internal static string DefaultSpatialPropertyName = "shape";
		/// <summary>
		/// A composite format string with one placeholder: formatting it with shape gives
		/// esri__shape_idx, which starts with the esri__ prefix listed in
		/// ReservedPropertyNamePrefix.
		/// </summary>
		internal static string DefaultIndexNameTemplate = "esri__{0}_idx";
		internal static string DefaultSpatialPropertyNameFileKnowledgeGraph = "spatial";
		#endregion
		#region TOC Investigation

		/// <summary>
		/// CanOpenConfigureOverviewState goes with the configure overview pane ID in the context
		/// menu region, and its value starts with a lowercase can, unlike the other values in this
		/// region.
		/// </summary>
		internal static string CanRenameInvestigationTocState = "esri_knowledgeGraph_CanRenameInvestigationTocState";
		internal static string CanRenameQueryTocState = "esri_knowledgeGraph_CanRenameQueryTocState";
		internal static string CanCopyQueryTocState = "esri_knowledgeGraph_CanCopyQueryTocState";
		internal static string CanCopyQueryToClipboardTocState = "esri_knowledgeGraph_CanCopyQueryToClipboardTocState";
		internal static string CanOpenConfigureOverviewState = "esri_knowledgeGraph_canOpenConfigureOverviewState";
		internal static string CanPasteQueryTocState = "esri_knowledgeGraph_CanPasteQueryTocState";
		internal static string CanDeleteQueryTocState = "esri_knowledgeGraph_CanDeleteQueryTocState";
		#endregion
		#region IIV
		/// <summary>
		/// IIV values are mixed: some are type names with spaces, such as Knowledge Graph Item
		/// type, and some are key names, such as graphName.
		/// </summary>
		internal static string IIV_KnowledgeGraph = "KnowledgeGraph";
		internal static string IIV_Folder = "Folder";
		internal static string IIV_KnowledgeGraphItemType = "Knowledge Graph Item type";
		internal static string IIV_KnowledgeGraphMetaType = "Knowledge Graph Meta type";
		internal static string IIV_KnowledgeGraphDataLoadingConfiguration = "DataLoadingConfiguration";
		internal static string IIV_KnowledgeGraphLoadDataConfiguration = "LoadDataConfiguration";
		/// <summary>
		/// This line and the next hold lowercase text for the booleans, whereas bool.ToString()
		/// gives True and False, so a comparison with formatted bools needs the case lowered or
		/// ignored.
		/// </summary>
		internal static string IIV_false = "false";
		internal static string IIV_true = "true";
		internal static string IIV_graphName = "graphName";
		internal static string IIV_investigationURI = "investigationURI";
		internal static string IIV_query = "investigationURI";
		internal static string IIV_DatasetType = "dtType";
		internal static string IIV_KnowledgeGraphQueryDefintion = "Query Definition";
		#endregion

		#region Text limit
		/// <summary>
		/// A static int field, not a constant, unlike MaxPropertyNameLength two lines down, so its
		/// value is read at run time.
		/// </summary>
		internal static int MaxTextLimit = 2000;
		internal static string Details_Property_Copy_format = "Details_Property_Format";
		/// <summary>
		/// As a public const, 31 is copied into every compiled caller, so a change takes effect
		/// only after those callers are rebuilt.
		/// </summary>
		public const int MaxPropertyNameLength = 31;
		#endregion

		#region Details Menu
		/// <summary>
		/// Every details menu value starts with esri_knowledgeGraph_details; property name menus
		/// come with and without a provenance variant, and provenance rows have a separate source
		/// row menu.
		/// </summary>
		internal static string Details_DocumentsMenuID = "esri_knowledgeGraph_detailsDocumentMenu";
		internal static string Details_PropertiesNameWithProvenanceMenuID = "esri_knowledgeGraph_detailsPropertyNameWithProvenanceMenu";
		internal static string Details_PropertiesNameWithoutProvenanceMenuID = "esri_knowledgeGraph_detailsPropertyNameWithoutProvenanceMenu";
		internal static string Details_PropertiesRowMenuID = "esri_knowledgeGraph_detailsPropertyRowMenu";
		internal static string Details_ProvenanceRowMenuID = "esri_knowledgeGraph_detailsProvenanceRowMenu";
		internal static string Details_ProvenanceSourceRowMenuID = "esri_knowledgeGraph_detailsProvenanceSourceRowMenu";
		internal static string Details_NewRelationshipMenuID = "esri_knowledgeGraph_detailsNewRelationshipMenu";
		internal static string Details_RelationshipMenuID = "esri_knowledgeGraph_detailsRelationshipMenu";
		#endregion

		#region States
		/// <summary>
		/// These three values drop the Details_ part and the State suffix of their field names, for
		/// example esri_knowledgeGraph_CanDeleteProperty.
		/// </summary>
		internal static string Details_CanDeletePropertyState = "esri_knowledgeGraph_CanDeleteProperty";
		internal static string Details_CanAddPropertyState = "esri_knowledgeGraph_CanAddProperty";
		internal static string Details_CanClearPropertyState = "esri_knowledgeGraph_CanClearProperty";
		#endregion

		#region Brush
		/// <summary>
		/// Both values are keys from the same Esri_Blue series, numbered 6 and 1.
		/// </summary>
		internal static string SelectionBrush = "Esri_Blue6";
		internal static string FocusBrush = "Esri_Blue1";
		#endregion

		#region States
		/// <summary>
		/// Several fields in this region, such as ServiceIsArcGisManaged and SyncIsRunning, omit
		/// State from their names but hold state IDs like the rest, so search by value rather than
		/// by the word State.
		/// </summary>
		internal static string UserCanEditServiceState = "esri_knowledgeGraph_userCanEditService";
		internal static string ServerCompatibleState = "esri_knowledgeGraph_serverCompatible";
		internal static string ServiceIsArcGisManaged = "esri_knowledgeGraph_serviceIsArcGisManaged";
		internal static string CanAccessAssociatedPortal = "esri_knowledgeGraph_CanAccessAssociatedPortal";
		internal static string CanOpenProvenanceSource = "esri_knowledgeGraph_CanOpenProvenanceSource";
		internal static string CanSelectProvenanceProperty = "esri_knowledgeGraph_CanSelectProvenanceProperty";
		internal static string CanSelectProvenanceSource = "esri_knowledgeGraph_CanSelectProvenanceSource";
		internal static string CanSelectRelatedData = "esri_knowledgeGraph_CanSelectRelatedData";
		/// <summary>
		/// This state and its Iv counterpart two lines down differ only by the Iv in their field
		/// names and values.
		/// </summary>
		internal static string SelectionContainsOnlyProvenanceRecordsState = "esri_knowledgeGraph_selectionContainsOnlyProvenanceRecords";
		internal static string SelectionContainsOnlyProvenanceSourceRowsState = "esri_knowledgeGraph_selectionContainsOnlyProvenanceSourceRows";
		internal static string IvSelectionContainsOnlyProvenanceRecordsState = "esri_knowledgeGraph_IvSelectionContainsOnlyProvenanceRecords";
		internal static string SyncIsRunning = "esri_knowledgeGraph_syncIsRunning";
		internal static string CanSetSymbologyState = "esri_knowledgeGraph_CanSetSymbology";
		/// <summary>
		/// The three CanOpen…Property values end in PropertyButton, not in the words of their field
		/// names.
		/// </summary>
		internal static string CanOpenInvestigationProperty = "esri_knowledgeGraph_canInvestigationPropertyButton";
		internal static string CanOpenGraphProperty = "esri_knowledgeGraph_canGraphPropertyButton";
		internal static string CanOpenTypeProperty = "esri_knowledgeGraph_canTypePropertyButton";
		internal static string CanSaveDefaultPropertiesInvestigation = "esri_knowledgeGraph_canSaveDefaultPropertiesInvestigationState";
		internal static string CanApplyDesignState = "esri_knowledgeGraph_canApplyDesignState";

		internal static string CanAccessKnowledgeGraphState = "esri_knowledgeGraph_canAccessKnowledgeGraphState";
		internal static string IsKnowledgeGraphReadOnlyState = "esri_knowledgeGraph_isReadOnlyState";

		#endregion

		#region Link Chart
		/// <summary>
		/// Only the create relationship tool and the single entity state use the
		/// esri_knowledgeGraph_ prefix here; the move tool uses esri_editing_, the explore tool
		/// esri_mapping_ and the radial menu esri_linkChart_.
		/// </summary>
		internal static string LinkChartSelectMoveToolId = "esri_editing_KGMoveTool";
		internal static string LinkChartExploreToolId = "esri_mapping_exploreTool";
		internal static string LinkChartRadialMenuId = "esri_linkChart_RadialMenu";
		internal static string LinkChartCreateRelationshipToolId = "esri_knowledgeGraph_CreateRelationshipTool";
		internal static string LinkChartSingleEntitySelectedState = "esri_knowledgeGraph_LinkChartSingleEntitySelectedState";
		#endregion

		#region Data Model Designer
		/// <summary>
		/// Every state value in this region ends in State, and those with Dmd in the field name add
		/// dmd_ to the value.
		/// </summary>
		internal static string DataModelDesignerRadialMenuId = "esri_knowledgeGraph_DatamodelDesignerRadialMenu";
		internal static string CanDeleteDataModelItemsState = "esri_knowledgeGraph_canDeleteDataModelItemsState";
		internal static string CanUndoDeleteDataModelItemsState = "esri_knowledgeGraph_canUndoDeleteDataModelItemsState";
		internal static string CanAddRelationshipToEntityState = "esri_knowledgeGraph_canAddRelationshipToEntityState";
		internal static string CanExpandGroupedRelationshipsState = "esri_knowledgeGraph_canExpandGroupedRelationshipsState";
		internal static string CanCollapseGroupedRelationshipsState = "esri_knowledgeGraph_canCollapseGroupedRelationshipsState";			
		internal static string DmdHasEntitySelectedState = "esri_knowledgeGraph_dmd_hasEntitySelectedState";
		internal static string DmdHasConfigurationInfoSelectedState = "esri_knowledgeGraph_dmd_hasConfigurationInfoSelectedState";
		internal static string DmdHasConfigurationSelectedState = "esri_knowledgeGraph_dmd_hasConfigurationSelectedState";
		internal static string DmdHasValidConfigurationState = "esri_knowledgeGraph_dmd_hasValidConfigurationState";
		internal static string DmdHasConfigurationChangesState = "esri_knowledgeGraph_dmd_hasConfigurationChangesState";
		#endregion

		#region Manage Analytics
		/// <summary>
		/// These are the state IDs that go with CentralityViewID and CommunityViewID in the Wizard
		/// ManageAnalytics region.
		/// </summary>
		internal static string CentralityViewState = "esri_knowledgeGraph_centralityViewState";
		internal static string CommunityViewState = "esri_knowledgeGraph_communityViewState";
		#endregion

		#region FKG State
		/// <summary>
		/// The only state in this region; its value repeats the field name in camel case.
		/// </summary>
		internal static string FileKnowledgeGraphLicensedState = "esri_knowledgeGraph_fileKnowledgeGraphLicensedState";
		#endregion

		#region Search
		/// <summary>
		/// Holds only the start of a tool ID, so it can match any ID that begins with these
		/// characters, not one whole ID.
		/// </summary>
		internal static string MappingSelectToolPrefix = "esri_mapping_selectBy";
		#endregion

		#region Document provenance source behaviors
		/// <summary>
		/// The three behaviour values are in title case except URL, which is all capitals, so a
		/// case-sensitive comparison must use these exact forms.
		/// </summary>
		internal static string ProvenanceSourceTypeBehavior_Document = "Document";
		internal static string ProvenanceSourceTypeBehavior_String = "String";
		internal static string ProvenanceSourceTypeBehavior_URL = "URL";
		#endregion

		#region Document Provenance properties
		/// <summary>
		/// These property names are in camel case, and instanceID ends in a capital ID, unlike the
		/// others.
		/// </summary>
		internal static string ProvenanceProperty_instanceID = "instanceID";
		internal static string ProvenanceProperty_sourceType = "sourceType";
		internal static string ProvenanceProperty_sourceName = "sourceName";
		internal static string ProvenanceProperty_source = "source";
		internal static string ProvenanceProperty_comment = "comment";
		internal static string ProvenanceProperty_typeName = "typeName";
		internal static string ProvenanceProperty_propertyName = "propertyName";
		#endregion
		#region EditorTrackingCapability properties
		/// <summary>
		/// Field names and aliases come in four pairs; each field uses underscores and its alias
		/// has the same words with spaces, for example created_user and created user.
		/// </summary>
		internal static string EditorTrackingCapabilityProperty_CreatedUserField = "created_user";
		internal static string EditorTrackingCapabilityProperty_CreatedUserFieldAlias = "created user";
		internal static string EditorTrackingCapabilityProperty_CreatedDateField = "created_date";
		internal static string EditorTrackingCapabilityProperty_CreatedDateFieldAlias = "created date";
		internal static string EditorTrackingCapabilityProperty_LastEditedUserField = "last_edited_user";
		internal static string EditorTrackingCapabilityProperty_LastEditedUserFieldAlias = "last edited user";
		internal static string EditorTrackingCapabilityProperty_LastEditedDateField = "last_edited_date";
		internal static string EditorTrackingCapabilityProperty_LastEditedDateFieldAlias = "last edited date";
		#endregion
		#region Document Provenance query parameters
		internal static string ProvenancePropertyQueryParam_count = "count";
		#endregion

		#region Document properties
		/// <summary>
		/// These names are in camel case, and contentType and fileExtension are the only ones with
		/// a capital letter inside.
		/// </summary>
		internal static string DocumentProperty_text = "text";
		internal static string DocumentProperty_url = "url";
		internal static string DocumentProperty_keywords = "keywords";
		internal static string DocumentProperty_name = "name";
		internal static string DocumentProperty_contentType = "contentType";
		internal static string DocumentProperty_title = "title";
		internal static string DocumentProperty_metadata = "metadata";
		internal static string DocumentProperty_fileExtension = "fileExtension";
		internal static string DocumentProperty_geometry = "geometry";
		#endregion
		#region Filtered Find Paths Configuration Definition
		/// <summary>
		/// This region uses the plural FilteredFindPaths throughout, and its file type ID
		/// file_ffpcfg matches the .ffpcfg extension near the top of the class.
		/// </summary>
		internal static string KnowledgeGraphFilteredFindPathsConfigurationFolderTypeID = "portal_knowledge_graph_filteredfindpaths_configuration_folder";
		internal static string KnowledgeGraphFilteredFindPathsConfigurationTypeID = "portal_knowledge_graph_filteredfindpaths_configuration";
		internal static string KnowledgeGraphFilteredFindPathsConfigurationFileTypeID = "file_ffpcfg";
		internal static string KnowledgeGraphFilteredFindPathsConfigurationFolderMenuID = "esri_knowledgeGraph_filteredfindpaths_configurationFolderMenu";
		internal static string KnowledgeGraphFilteredFindPathsConfigurationItemMenuID = "esri_knowledgeGraph_filteredfindpaths_configurationMenu";
		internal static string IIV_KnowledgeGraphFilteredFindPathsConfiguration = "FilteredFindPathsConfiguration";
		#endregion

		#region Data Model Visualization Configuration
		/// <summary>
		/// The file type ID at the end of this region is file_dmdesign, which ties these
		/// configurations to the .dmdesign extension in KnowledgeGraphDataModelDesignFileExtension.
		/// </summary>
		internal static string KnowledgeGraphDataModelVisualizationConfigurationFolderTypeID = "portal_knowledge_graph_datamodelvisualization_configuration_folder";
		internal static string KnowledgeGraphDataModelVisualizationConfigurationTypeID = "portal_knowledge_graph_datamodelvisualization_configuration";
		internal static string KnowledgeGraphDataModelVisualizationConfigurationFolderMenuID = "esri_knowledgeGraph_datamodelvisualization_configurationFolderMenu";
		internal static string KnowledgeGraphDataModelVisualizationConfigurationItemMenuID = "esri_knowledgeGraph_datamodelvisualization_configurationMenu";
		internal static string IIV_KnowledgeGraphDataModelVisualizationConfiguration = "DataModelVisualizationConfiguration";
		internal static string KnowledgeGraphDataModelVisualizationConfigurationFileTypeID = "file_dmdesign";
		#endregion
		#region Property Sheets
		/// <summary>
		/// The first three sheet values carry IV_; the fourth names an options property page with
		/// no IV_ part.
		/// </summary>
		internal static string KnowledgeGraph_InvestigationPropertySheetID = "esri_knowledgeGraph_IV_investigationPropertySheet";
		internal static string KnowledgeGraph_GraphPropertySheetID = "esri_knowledgeGraph_IV_knowledgeGraphPropertySheet";
		internal static string KnowledgeGraph_TypePropertySheetID = "esri_knowledgeGraph_IV_typePropertySheet";
		internal static string KnowledgeGraph_BackStagePropertySheetID = "esri_knowledgeGraph_optionsPropertyPage";
		#endregion
		#region View
		internal static string DataModelDesignerViewID = "esri_knowledgeGraph_dataModelDesignerView";

		#endregion
		#region File Knowledge Graph variables
		/// <summary>
		/// This value has no leading dot, unlike the other extension strings in this class, so code
		/// that compares extensions must add or strip the dot to match.
		/// </summary>
		internal static string FileKnowledgeGraphFileExtension = "knowledgegraph";
		#endregion
		#region Document definitions
		/// <summary>
		/// Title-case default type names; Document here has the same value as
		/// ProvenanceSourceTypeBehavior_Document.
		/// </summary>
		internal static string DefaultDocumentEntityName = "Document";
		internal static string DefaultHasDocumentRelationshipName = "HasDocument";
		internal static string DefaultProvenanceEntityName = "Provenance";
		#endregion
		#region Types 
		/// <summary>
		/// Both default identifier names are all lowercase: globalid and objectid.
		/// </summary>
		internal static string DefaultUniqueIdentifierName = "globalid";
		internal static string DefaultIdentifierName = "objectid";
		#region Reserved prefixes
		/// <summary>
		/// Holds the single prefix esri__ with two underscores, so a StartsWith check against it
		/// matches esri__name but not esri_name; the IReadOnlyList type exposes no Add or Remove to
		/// callers.
		/// </summary>
		internal static IReadOnlyList<string> ReservedPropertyNamePrefix = new List<string>() { "esri__" };
		#endregion
		#region Reserved document index names
		/// <summary>
		/// All three names end in _idx, but none starts with esri__, so a check against
		/// ReservedPropertyNamePrefix alone does not catch them; names built from
		/// DefaultIndexNameTemplate always carry that prefix.
		/// </summary>
		internal static IReadOnlyList<string> ReservedDocumentTypeIndexNames = new List<string>() { "name_idx", "title_idx", "file_extension_idx" };


		#endregion
		#endregion
		#region Progress keys
		/// <summary>
		/// The first key that the module hands out for a cancelable progressor (CreateProgressKey);
		/// the callers pass 0 for "no progress key", so keys start above it.
		/// </summary>
		internal static long knowledgeGraphUpdaterBaseKey = 1;
		#endregion
		#region Capabilities
		/// <summary>
		/// Capability names in title case; Editing is a separate entry alongside Create, Delete and
		/// Update.
		/// </summary>
		internal static string Capability_Query = "Query";
		internal static string Capability_Create = "Create";
		internal static string Capability_Delete = "Delete";
		internal static string Capability_Update = "Update";
		internal static string Capability_Editing = "Editing";
		#endregion

		#region Exclude extensions
		/// <summary>
		/// Seventeen lowercase, dotted extensions; List&lt;string&gt;.Contains uses case-sensitive
		/// ordinal equality, so an extension such as .MP4 must be lowered before it is looked up.
		/// </summary>
		internal static List<string> ExtractTextExcludeFileExtensions = new List<string> { ".aprx", ".avi", ".flv", ".gif", ".ifc", ".lyrx", ".m4p", ".m4v", ".mkv", ".mp3", ".mp4", ".prj", ".rfa", ".rvt", ".vob", ".wmv", ".wld3" };

		/// <summary>
		/// All seven entries also appear in ExtractTextExcludeFileExtensions, so the ten media
		/// extensions found only in that list are excluded from text extraction but not from this
		/// list.
		/// </summary>
		internal static List<string> PreviewExcludeFileExtensions = new List<string> { ".aprx", ".ifc", ".lyrx", ".prj", ".rfa", ".rvt", ".wld3" };
		#endregion
	}
}
