/*
 * Checks that the configuration files the launchers lay out declare every id the parts' code looks
 * up, and that an assembly beside the tests declares every class they name. Each test resets the
 * shared customization registry, loads configurations into it and asks Find for every kind and id
 * in a table, listing all misses in one failure. One test loads every part of the launcher, with
 * the core first. The other runs the second program's configuration manager over its core
 * configuration and loads only the result. Class names are matched against type names read from
 * assembly metadata.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Registry;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ElraVo
{
  /// <summary>
  /// Tests in one xUnit collection never run at the same time. The workflow configuration test uses
  /// this same collection name, since both reset and fill the same static model.
  /// </summary>
  [Collection("Framework model")]
  public class ConfigurationIdsTests
  {
    // The ids that the parts' code in the build looks up (FindModule, DockPaneManager.Find, ActivateTab,
    // ShowOptionsSheet, ShowWizard / GetWizardControl, OpenBackstage / BackstageTabExists, CreateContextMenu,
    // Categories.GetComponentElements, GetPlugInWrapper and the ID constants), with the kind of record that
    // answers each. A part whose files come into the build adds the ids its code looks up here, once its
    // configuration (src/*.daml, laid out in Extensions\<Folder>) declares them. Ids whose class is not in
    // the build yet are added when it comes in.
    private static readonly (esriCustomizationRecordType Kind, string ID)[] LookedUp =
    {
      // 010 (ArcGIS.Desktop.Core)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_core_module"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_core_projectDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_core_contentsDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_core_projectHistoryDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_mapping_deviceLocationInfoDockPane"),
      (esriCustomizationRecordType.esriRecTypeTab, "esri_core_homeTab"),
      (esriCustomizationRecordType.esriRecTypeTab, "esri_core_insertTab"),
      (esriCustomizationRecordType.esriRecTypeTab, "esri_core_previewTab"),
      (esriCustomizationRecordType.esriRecTypeTab, "esri_core_viewTab"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_core_optionsPropertySheet"),
      (esriCustomizationRecordType.esriRecTypeWizard, "esri_core_newPortalProjectWizard"),
      (esriCustomizationRecordType.esriRecTypeBackstageTab, "esri_core_AuthenticationTab"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_core_SignOnRootCommand"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_core_saveProjectButton"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_core_SpecialFolderMenu"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_core_SpecialFolderRemoveMenu"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_favoritesItemDefaultContextMenu"),
      (esriCustomizationRecordType.esriRecTypeCategory, "esri_core_projectContainers"),
      (esriCustomizationRecordType.esriRecTypeCategory, "esri_core_projectViewProviders"),
      (esriCustomizationRecordType.esriRecTypeCategory, "esri_core_dataTemplates"),
      (esriCustomizationRecordType.esriRecTypeCategory, "esri_project_historyControls"),
      (esriCustomizationRecordType.esriRecTypeCategory, "esri_browseFilters"),
      (esriCustomizationRecordType.esriRecTypeCategory, "esri_browseDialogFilters"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_core_rename"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_core_rename_alias"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_core_remove_alias"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_core_addToProject"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_addFavoriteButton"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_core_openFileLocation"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_addProjectItemToNewProjectsButton"),
      // 022 (ArcGIS.Desktop.Indoors)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_indoors_module"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_indoors_configureCategoryDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_indoors_createCategoryDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_indoors_defaultCategoryDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_indoors_LaunchActionDockPane"),
      (esriCustomizationRecordType.esriRecTypeWizard, "esri_indoors_createCategory_Wizard"),
      (esriCustomizationRecordType.esriRecTypeWizard, "esri_indoors_defaultCategory_Wizard"),
      (esriCustomizationRecordType.esriRecTypeCommand, "LaunchActionContextMenu"),
      // 013 (ArcGIS.Desktop.DefenseMapping)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_defensemapping_defensemodule"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_defensemapping_treecontextmenu"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_defensemapping_createstructures"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_defensemapping_geonametofeature"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_defensemapping_populateangle"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_defensemapping_elevationpointfromcontour"),
      // 008 (ArcGIS.Desktop.Catalog)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_geodatabase_module"),
      (esriCustomizationRecordType.esriRecTypeModule, "esri_database_module"),
      (esriCustomizationRecordType.esriRecTypeModule, "esri_propertyPage_module"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_catalog_tablePropertySheet"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_catalog_orientedImageryDatasetPropertySheet"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_catalog_topologyPropertySheet"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_catalog_traceNetworkPropertySheet"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_catalog_DataSourcesFilePropertySheet"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_catalog_databasePropertySheet"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_catalog_relationshipClassPropertySheet"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_projectItemEditMetadata"),
      (esriCustomizationRecordType.esriRecTypeModule, "esri_bim_module"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_catalog_BimCloudItemPropertySheet"),
      // 058 (ArcGIS.Desktop.Mapping)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_mapping"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_mapping_mapPane"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_mapping_SubtypesPaneViewModel"),
      (esriCustomizationRecordType.esriRecTypeWizard, "esri_mapping_createSceneLayerPackage_Wizard"),
      (esriCustomizationRecordType.esriRecTypeWizard, "esri_geodatabase_createFeatureClassWizard"),
      (esriCustomizationRecordType.esriRecTypeCategory, "esri_mapping_fieldValueTemplate"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_mapping_locatorPropertySheet"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_mapping_locatorFileLocatorProperties"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_mapping_versionsPane"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_mapping_timelineSwimlanePropertySheet"),
      // 068 (the OBVOZO.ElraVo add-in)
      (esriCustomizationRecordType.esriRecTypeModule, "JPDataCnv_Module"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "JPDataCnv_MOJ_DockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "JPDataCnv_CheckMOJ_DockPane"),
      // 019 (ArcGIS.Desktop.GeoProcessing)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_geoprocessing_module"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_geoprocessing_proNotebookPane"),
      (esriCustomizationRecordType.esriRecTypeCategory, "esri_geoprocessing_valueControls"),
      (esriCustomizationRecordType.esriRecTypeCategory, "gpDataTypeFilters"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_geoprocessing_toolBoxes"),
      (esriCustomizationRecordType.esriRecTypeCategory, "esri_customizedCommandsCategory"),
      (esriCustomizationRecordType.esriRecTypeCategory, "esri_gpDefaultProjectTools"),
      (esriCustomizationRecordType.esriRecTypeCategory, "esri_gpDefaultUserFavoriteTools"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_geoprocessing_FavoritesItemMenu"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_geoprocessing_UserFavoritesItemMenu"),
      // 014 (ArcGIS.Desktop.Editing)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_editing_EditingModule"),
      // 029 (ArcGIS.Desktop.Metadata)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_metadata_module"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_metadata_MetadataEditPane"),
      // 040 (ArcGIS.Desktop.TaskAssistant)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_taskassistant_TaskAssistantModule"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_taskassistant_TaskAssistantViewModel"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_taskassistant_DesignerViewModel"),
      // 071 (ArcGIS.Desktop.DataSourcesRaster)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_datasourcesraster"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_datasourcesraster_STACConnectionPropertySheet"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_datasourcesraster_RFxEditorPaneViewModel"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_datasourcesraster_inspectionViewerPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_datasourcesraster_orthoMappingGCPManager"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_datasourcesraster_orthoMappingImageInspector"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_datasourcesraster_measurementResults"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_datasourcesraster_imageClassificationTools"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_datasourcesraster_imageClassificationReview"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_datasourcesraster_hostedImageryWizard"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_datasourcesraster_hostedImageryRTPropertySheet"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_datasourcesraster_SketchToolsetTool"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_datasourcesraster_EventingSketchTool"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_datasourcesraster_currentDisplaySliceControl"),
      // 004 (ArcGIS.Desktop.Aviation)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_aviation_module"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_aviation_changeReporterPane"),
      // 007 (ArcGIS.Desktop.Cad)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_cad_module"),
      // 012 (ArcGIS.Desktop.Defense)
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_defense_clearingGridsDrawGridsMapTool"),
      // 011 (ArcGIS.Desktop.DataEngineering): the module, the statistics pane and the menus its menus show by reference
      (esriCustomizationRecordType.esriRecTypeModule, "esri_dataengineering"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_dataengineering_OutlineStatisticsViewModel"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataengineering_chartListMenu"), (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataengineering_chartListMenu_dataGrid"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataengineering_cleanToolsMenu"), (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataengineering_integrateToolsMenu"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataengineering_formatToolsMenu"), (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataengineering_contructToolsMenu"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataengineering_cleanToolsMenu_dataGrid"), (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataengineering_integrateToolsMenu_dataGrid"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataengineering_formatToolsMenu_dataGrid"), (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataengineering_contructToolsMenu_dataGrid"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataengineering_selectHeaderMenu"), (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataengineering_rowHeaderMenu"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataengineering_columnHeaderMenu"), (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataengineering_chartHeaderMenu"),
      // 003 (ArcGIS.Desktop.Analyst3D)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_analyst3D_module"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_analyst3D_LasClassFlagModelKeyNoChangeButton"),
      (esriCustomizationRecordType.esriRecTypeWizard, "esri_analyst3D_createTerrainDatasetWizard"),
      (esriCustomizationRecordType.esriRecTypeTab, "esri_analyst3D_TinEditorTab"),
      (esriCustomizationRecordType.esriRecTypeTab, "esri_analyst3D_TINLayerDataTab"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_analyst3d_terrainWizardDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_analyst3d_lasCustomization_profileEditorView"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_analyst3D_LasPointEditingTool"),
      // 028 (ArcGIS.Desktop.Maritime)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_maritime_maritimeModule"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_maritime_associationManagerDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_maritime_mcsDisplayProperties"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_maritime_relationshipManagerDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_maritime_s100ExchangeSetEditorDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_maritime_s57ProductManagerDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_maritime_s58ErrorManagerDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_maritime_vpfNotesEditorDockPane"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_maritime_DisplaceDepthAnnotationTool"),
      // 020 (ArcGIS.Desktop.GeoProcessing.BDC)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_bdc_module"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_bdc_NewBigDataConnectionDockPane"),
      (esriCustomizationRecordType.esriRecTypeWizard, "esri_bdc_NewBigDataConnection_Wizard"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_bdc_BDCDatasetsProperties"),
      // 021 (ArcGIS.Desktop.Geostatistics)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_geostatistics"),
      // 056 (ArcGIS.Desktop.DataReviewer)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_dataReviewer_dataReviewerModule"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_dataReviewer_reviewerResultsDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_dataReviewer_ResultsPaneAttributeEditor"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_dataReviewer_evaluateFeaturesPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_dataReviewer_evaluateFeaturesErrorInspectorPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_dataReviewer_runDataCheckDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_mapping_exportBatchJobToAttributeRulesDockPane"),
      (esriCustomizationRecordType.esriRecTypeTab, "esri_dataReviewer_ManageQualityTab"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataReviewer_batchJob_currentMapExtent"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataReviewer_FlagMissingMapTool"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataReviewer_evalfeaturesmapcoord"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataReviewer_ResultsPaneBurgerButtonContextMenu"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_dataReviewer_EvaluateFeaturesContextMenu"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_motionimagery_metadataViewerDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_motionimagery_VideoObjectTrackerDockPane"),
      // 033 (ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_networkdiagrams_module"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_networkdiagrams_findDiagramsPane"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_networkdiagrams_enableAllLayersModeButton"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_networkdiagrams_diagramLayoutButton"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_networkdiagrams_setRootTool"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_networkdiagrams_setEndTool"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_networkdiagrams_setPivotTool"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_networkdiagrams_setBarrierTool"),
      (esriCustomizationRecordType.esriRecTypeCategory, "esri_networkdiagrams_layouts"),
      // 009 (ArcGIS.Desktop.Charts)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_charts"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_charts_chartsPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_charts_ChartsDockPane"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_charts_chartTOCMenu"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_charts_chartNodeTOCMenu"),
      // 057 (ArcGIS.Desktop.GeoProcessing.SAModels)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_samodels_module"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_geoprocessing_suitabilityDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_geoprocessing_suitabilitySharePane"),
      // 042 (ArcGIS.Desktop.Workflow)
      (esriCustomizationRecordType.esriRecTypeModule, "workflow_module"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_workflow_workflowPane"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_workflow_jobView"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_workflow_jobPropertiesDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_workflow_workerDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_workflow_userConfigurationDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_workflow_attachmentsDockPane"),
      (esriCustomizationRecordType.esriRecTypeTab, "esri_workflow_defineAOITab"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_workflow_createJobContextMenu"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_workflow_createJobFavContextMenu"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_workflow_workflowFolderContextMenu"),
      (esriCustomizationRecordType.esriRecTypeCategory, "esri_workflow_userConfigurationViews"),
      // 026 (ArcGIS.Desktop.KnowledgeGraph)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_knowledgeGraph_module"),
      (esriCustomizationRecordType.esriRecTypeTab, "esri_knowledgeGraph_linkChart_Tab"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_knowledgeGraph_displayColumnsPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_knowledgeGraph_linkChartLayoutSettingsPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_knowledgeGraph_linkChart_expandPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_knowledgeGraph_searchAndFilterPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_knowledgeGraph_createKnowledgeGraphWizardDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_knowledgeGraph_filteredFindPathsPane"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_knowledgeGraph_knowledgeGraphView"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_knowledgeGraph_loadTableView"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_knowledgeGraph_dataModelDesignerView"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_knowledgeGraph_centralityView"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_knowledgeGraph_communityView"),
      // 027 (ArcGIS.Desktop.Layouts)
      (esriCustomizationRecordType.esriRecTypeModule, "esri_layouts"),
      (esriCustomizationRecordType.esriRecTypeModule, "esri_reports_module"),
      (esriCustomizationRecordType.esriRecTypeModule, "esri_presentations"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_layouts_layoutPane"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_reports_reportPane"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_reportTemplates_reportTemplatePane"),
      (esriCustomizationRecordType.esriRecTypePane, "esri_presentations_viewPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_layouts_elementDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_layouts_exportDockPane"),
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_reports_reportsWizardDockPane"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_layouts_defineSeries"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_layouts_layoutContextMenu"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_reports_reportsContextMenu"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_presentations_presentationContextMenu"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_layouts_selectByRectangleTool"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_layouts_newRectangleTool"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_reports_newReportChartFrameTool"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_presentations_exploreTool"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_presentations_pageNavigaionTool"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_reports_propertySheet"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_presentations_propertySheet"),
      (esriCustomizationRecordType.esriRecTypeTab, "esri_layouts_mapFrameDesignTab"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_reports_reportSectionContextMenu"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_presentations_mapNavigaionContextMenu"),
      // 061 (ArcGIS.Desktop.BusinessAnalyst)
      (esriCustomizationRecordType.esriRecTypeDockPane, "esri_businessAnalyst_targetMarketing_TargetMarketingDockPane"),
    };

    // The ids that the second program's code in the build looks up (072, 074): its configuration is the
    // drone mapping part's, which its configuration manager puts in the place of the core's.
    private static readonly (esriCustomizationRecordType Kind, string ID)[] Drone2MapLookedUp =
    {
      (esriCustomizationRecordType.esriRecTypeModule, "esri_drone2map_Drone2MapModule"),
      (esriCustomizationRecordType.esriRecTypeModule, "esri_core_module"),
      (esriCustomizationRecordType.esriRecTypeCommand, "esri_core_saveProjectButton"),
      (esriCustomizationRecordType.esriRecTypePropertySheet, "esri_core_optionsPropertySheet"),
    };

    // The pages of property sheets that the code opens by id (ShowOptionsSheet), with their sheet.
    private static readonly (string Sheet, string Page)[] PagesLookedUp =
    {
      ("esri_core_optionsPropertySheet", "esri_core_locationSourcesPage"),
      ("esri_bdc_BDCDatasetsProperties", "esri_bdc_BDCFieldsPage"),
      ("esri_reports_propertySheet", "esri_reports_reportGeneralPage"),
      ("esri_presentations_propertySheet", "esri_presentations_presentationPageSetupPage"),
      ("esri_core_optionsPropertySheet", "esri_reports_reportPage"),
    };

    /// <summary>
    /// Two levels up from this source file's folder, as the build recorded it, is the folder that
    /// holds the launchers' and parts' folders.
    /// </summary>
    private static string RepositoryFolder([CallerFilePath] string testFile = "") =>
      Path.GetFullPath(Path.Combine(Path.GetDirectoryName(testFile), "..", ".."));

    // Every configuration of the parts that the launcher's build lays out in Extensions\<Folder> (each part's
    // src\**\*.daml) and in the add-ins' archives (AddIns\<AddIn>.esriAddInX), in the order the start reads them
    // (the core's first), with the assembly its root names.
    private static List<(string Path, XDocument Daml)> LaidOutConfigurations()
    {
      // The project is read as plain XML. Descendants matches ExtensionPart and AddInPart by local
      // name with no namespace, which fits a project file that declares no default XML namespace;
      // if one were declared, it would find nothing.
      var project = XDocument.Load(Path.Combine(RepositoryFolder(), "045_ElraVo", "ElraVo.csproj"));
      // Each item's Include is taken relative to the project's folder, with backslashes turned
      // into this system's separator, and cut to its folder: ..\Part\Part.csproj gives a Part
      // folder beside the project's. Distinct drops repeats when several items point into one
      // part. Every .daml file at any depth under that part's src folder is read, and a part
      // without src makes EnumerateFiles throw. OrderBy is stable, so ADCore.daml, matched without
      // regard to case, moves to the front and the rest keep their order.
      var files = project.Descendants("ExtensionPart").Concat(project.Descendants("AddInPart"))
        .Select(p => Path.GetDirectoryName(Path.Combine(RepositoryFolder(), "045_ElraVo", ((string)p.Attribute("Include")).Replace('\\', Path.DirectorySeparatorChar))))
        .Distinct()
        .SelectMany(part => Directory.EnumerateFiles(Path.Combine(part, "src"), "*.daml", SearchOption.AllDirectories))
        .OrderBy(f => Path.GetFileName(f).Equals("ADCore.daml", StringComparison.OrdinalIgnoreCase) ? 0 : 1)
        .ToList();
      // Each file is parsed once and kept with its path, which the failure messages show.
      return files.Select(f => (f, XDocument.Load(f))).ToList();
    }

    // The full names of the types that the assembly declares (nested ones as Outer+Inner, as the configurations name them).
    private static IEnumerable<string> DeclaredTypes(string assemblyPath)
    {
      // The assembly is read as a PE file through System.Reflection.Metadata and is never loaded,
      // so a type whose dependencies cannot load is still listed.
      using var stream = File.OpenRead(assemblyPath);
      using var pe = new System.Reflection.PortableExecutable.PEReader(stream);
      var reader = System.Reflection.Metadata.PEReaderExtensions.GetMetadataReader(pe);
      // A nested type's metadata carries no namespace, so its name is built recursively from its
      // declaring type's full name plus a + sign: Inner inside Outer in namespace A.B gives
      // A.B.Outer+Inner.
      string Name(System.Reflection.Metadata.TypeDefinitionHandle handle)
      {
        var type = reader.GetTypeDefinition(handle);
        // GetDeclaringType is nil for a type that is not nested, which ends the recursion.
        var declaring = type.GetDeclaringType();
        if (!declaring.IsNil)
          return Name(declaring) + "+" + reader.GetString(type.Name);
        // A type in the global namespace gets its bare name, with no leading dot.
        string ns = reader.GetString(type.Namespace);
        return (ns.Length == 0 ? string.Empty : ns + ".") + reader.GetString(type.Name);
      }
      // TypeDefinitions holds every type row, including the metadata's <Module> entry. ToList
      // reads them all before the using declarations dispose the reader and the stream, which a
      // lazy Select would outlive.
      return reader.TypeDefinitions.Select(Name).ToList();
    }

    // The second program reads the core's configuration that its launcher lays out (Extensions\Core), which
    // the drone mapping part's configuration manager replaces by its own (from the part's assembly): it holds
    // each id that the program's code looks up, and the classes it names are declared by the assemblies that
    // Main loads (as the launcher lays them out, by its project's ExtensionPart items).
    [Fact]
    public void SecondProgramsConfiguration_HoldsEachIdItsCodeLooksUp()
    {
      // In the second program's launcher project, each ExtensionPart item gives a part's assembly
      // name, its folder and the path of its project.
      var launcher = XDocument.Load(Path.Combine(RepositoryFolder(), "074_Drone2Map", "Drone2Map.csproj"));
      // The assembly names get .dll so that they can be looked up as files in the test output
      // folder.
      var parts = launcher.Descendants("ExtensionPart").Select(p => (string)p.Attribute("AssemblyName") + ".dll").ToList();
      // Single throws unless exactly one part has Folder set to Core, so a launcher with none or
      // with two fails here.
      var core = launcher.Descendants("ExtensionPart").Single(p => (string)p.Attribute("Folder") == "Core");
      // Include is resolved as in LaidOutConfigurations, giving the core part's folder, whose src
      // folder holds ADCore.daml.
      var coreFolder = Path.GetDirectoryName(Path.Combine(RepositoryFolder(), "074_Drone2Map", ((string)core.Attribute("Include")).Replace('\\', Path.DirectorySeparatorChar)));
      var database = XDocument.Load(Path.Combine(coreFolder, "src", "ADCore.daml"));

      // The manager runs under the en-US UI culture, whatever the machine's own culture is.
      var previousCulture = System.Globalization.CultureInfo.CurrentUICulture;
      System.Globalization.CultureInfo.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
      try
      {
        // The manager type is found by its full name in the assembly of the module type. Passing
        // true lets CreateInstance use a non-public constructor; a wrong name gives null, and
        // CreateInstance then throws.
        var manager = Activator.CreateInstance(typeof(ArcGIS.Desktop.Drone2Map.Drone2MapModule).Assembly.GetType("ArcGIS.Desktop.Drone2Map.Drone2MapConfigurationManager"), true);
        // OnUpdateDatabase is looked up among public and non-public instance methods and handed
        // the loaded document. The lines after this read that same XDocument, so the test sees
        // only the changes the manager makes to the document in place.
        manager.GetType().GetMethod("OnUpdateDatabase", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(manager, new object[] { database });
      }
      finally
      {
        // The restore runs in finally, so a throw from the manager cannot leave later tests in
        // this process under en-US.
        System.Globalization.CultureInfo.CurrentUICulture = previousCulture;
      }
      // Reset leaves only the updated core configuration in the registry.
      Model.Reset();
      // No assembly path is passed here, and the class check below works from metadata, not from
      // the registry.
      Model.CustomizationRegistry.AddConfiguration(database, null);

      // Every table entry without a record becomes one line with its kind and then its id, so one
      // run lists every miss at once.
      var missing = Drone2MapLookedUp.Where(l => Model.CustomizationRegistry.Find(l.Kind, l.ID) == null).Select(l => l.Kind + " " + l.ID).ToList();
      Assert.Empty(missing);

      // Type names come from the launcher's parts and the framework assembly, each read only if
      // its file lies in the test output folder. A part that was not copied there adds no names,
      // so classes that only it declares show up as unresolved.
      var declared = new HashSet<string>(parts.Append("ArcGIS.Desktop.Framework.dll").Where(a => File.Exists(Path.Combine(AppContext.BaseDirectory, a)))
        .SelectMany(assembly => DeclaredTypes(Path.Combine(AppContext.BaseDirectory, assembly))));
      // Every className attribute anywhere in the updated document must match a declared name
      // exactly. Unlike the other test, this check accepts no type-plus-assembly form and no
      // static-method form.
      var unresolved = database.Descendants().Select(e => (string)e.Attribute("className")).Where(n => n != null && !declared.Contains(n)).ToList();
      // The failure message lists each unresolved name on its own line.
      Assert.True(unresolved.Count == 0, string.Join("\n", unresolved));
    }

    // The configurations as the start reads them hold each id that the parts' code looks up, and each class
    // they name (or whose static method they name) is found in the assembly that the configuration's root names (or the one named with the class).
    [Fact]
    public void LaidOutConfigurations_HoldEachIdTheCodeLooksUp()
    {
      // The parts' assemblies lie beside the tests, as they lie in their folders beside the launcher.
      _ = typeof(ArcGIS.Desktop.Core.Project).Assembly;
      // Naming a type from each assembly makes the test depend on it at compile time, and the
      // value itself is discarded.
      _ = typeof(ArcGIS.Desktop.Mapping.ColorFactory).Assembly;
      // Reset leaves only what this test loads in the shared registry.
      Model.Reset();
      var configurations = LaidOutConfigurations();
      // This fails at once if the core's configuration was not found, instead of leaving the id
      // checks to report all of its ids as missing.
      Assert.Contains(configurations, c => Path.GetFileName(c.Path) == "ADCore.daml");
      // Each configuration is added in the order LaidOutConfigurations gives, together with the
      // test output path of the assembly that its root's defaultAssembly attribute names. A root
      // without that attribute gives a null name, on which Path.Combine throws.
      foreach (var (_, daml) in configurations)
        Model.CustomizationRegistry.AddConfiguration(daml, Path.Combine(AppContext.BaseDirectory, (string)daml.Root.Attribute("defaultAssembly")));

      // A page passes only if Find returns a PropertySheetRecord for the sheet id and that record
      // lists a page with the page id. The pattern assigns sheet only on a match, and || reads
      // sheet only then. A page id of one part is checked under whichever sheet the table pairs it
      // with, as with the reports page under the core's options sheet. Page misses are reported as
      // page, sheet/page, after the missing ids.
      var missing = LookedUp.Where(l => Model.CustomizationRegistry.Find(l.Kind, l.ID) == null).Select(l => l.Kind + " " + l.ID)
        .Concat(PagesLookedUp.Where(p => !(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypePropertySheet, p.Sheet) is PropertySheetRecord sheet)
          || !sheet.Pages.Any(page => page.ID == p.Page)).Select(p => "page " + p.Sheet + "/" + p.Page))
        .ToList();
      Assert.Empty(missing);

      // The classes are looked up in the assemblies' metadata: the views and some pages need WPF to load,
      // which the tests leave out. A configuration may name the framework's classes too.
      var declared = new HashSet<string>(configurations.Select(c => (string)c.Daml.Root.Attribute("defaultAssembly")).Append("ArcGIS.Desktop.Framework.dll")
        .SelectMany(assembly => DeclaredTypes(Path.Combine(AppContext.BaseDirectory, assembly))));
      // A name with a comma is read as a type and an assembly. For A.B.C, Lib, the file Lib.dll
      // beside the tests is read again and must declare A.B.C, and anything after a second comma
      // is ignored. Other names must be declared by a root's assembly or by the framework, either
      // exactly or as a type: A.B.Helper.Create passes if A.B.Helper is declared. Math.Max keeps
      // the Substring length from going negative for a name with no dot.
      bool Declared(string name) => name.Contains(',')
        ? DeclaredTypes(Path.Combine(AppContext.BaseDirectory, name.Split(',')[1].Trim() + ".dll")).Contains(name.Split(',')[0].Trim())
        : declared.Contains(name) || declared.Contains(name.Substring(0, Math.Max(0, name.LastIndexOf('.')))); // or a class's static method
      // Every className in every configuration is checked, and each miss is prefixed with its
      // file's name, so the message shows where to look.
      var unresolved = configurations.SelectMany(c => c.Daml.Descendants().Select(e => (string)e.Attribute("className")).Where(n => n != null && !Declared(n))
        .Select(n => Path.GetFileName(c.Path) + ": " + n)).ToList();
      Assert.True(unresolved.Count == 0, string.Join("\n", unresolved));
    }
  }
}
