/*
 * Adjusts the host application for this product: it supplies the start, splash and about pages,
 * edits the configuration document before it is used, and lists the Quick Access Toolbar commands.
 * OnUpdateDatabase runs three edits on the same XDocument in order. FilterTabs sets some tab
 * attributes and removes ribbon tabs not on a keep list. FilterOptionsPropertySheetPages removes
 * chosen pages from the Options sheet. UpdateKeytips overwrites keytips on certain buttons, menus
 * and split buttons. All state is read-only lookup tables in fields, except a start page view
 * model that is cached on first use.
 */
using System;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Configuration.UI;

using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Contracts;

using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration
{
  /// <summary>
  /// ICAP implementation of the ConfigurationManager class used to configure the Pro application.
  /// </summary>
  internal class ConfigurationManagerICAP : ConfigurationManager, IConfigurationHelp
  {
    #region Fields
    /// <summary>
    /// Start page view model, created lazily on the first OnShowStartPage call and then reused for
    /// the life of this instance.
    /// </summary>
    private StartPageViewModel _vm;
    #endregion

    #region Properties

    /// <summary>
    /// Fixed value that implements IConfigurationHelp; HelpStartPage supplies the help page part.
    /// </summary>
    public string WebHelpURL => @"https://doc.arcgis.com";
    public string HelpStartPage => @"pro-intelligence/2.9/help";

    protected override string ApplicationName => @"ArcGIS Pro Intelligence";

    #endregion

    #region Overrides

    /// <summary>
    /// This method creates the start page UI
    /// </summary>
    /// <returns>Returns the start page created</returns>
    protected override FrameworkElement OnShowStartPage()
    {
      // Keeps one view model, so every start page built later binds to the same state.
      _vm = _vm ?? new StartPageViewModel();
      // A new view is built on each call, but its DataContext is always the shared _vm.
      return (new IntelStartPage() { DataContext = _vm }) as FrameworkElement;
    }

    /// <summary>
    /// Left empty: cancelEventArgs is not touched, so startup is not cancelled here.
    /// </summary>
    protected override void OnApplicationInitializing(System.ComponentModel.CancelEventArgs cancelEventArgs)
    {
   
    }

    protected override void OnApplicationReady()
    {
    }

    /// <summary>
    /// This method creates the splash screen UI
    /// </summary>
    /// <returns>Returns the splash screen created</returns>
    protected override Window OnShowSplashScreen()
    {
      // Builds a new splash window on each call; nothing is cached.
      return new UI.SplashScreen() as Window;
    }


    /// <summary>
    /// This method creates the about page UI
    /// </summary>
    /// <returns>Returns the about page created</returns>
    protected override FrameworkElement OnShowAboutPage()
    {
      // Builds a new about page on each call.
      return new AboutPage() as FrameworkElement;
    }

    /// <summary>
    /// This method updates the config.daml based on the specific product ids
    /// </summary>
    protected override void OnUpdateDatabase(XDocument database)
    {
      // Any exception that reaches this level is logged with the method name and then swallowed.
      // Elements changed before the failure stay changed.
      try
      {
        // A null document or a document with no root is left as it is.
        if (database?.Root == null)
          return;

        // Each step catches and logs its own exceptions, so a failure in one step does not stop
        // the steps after it.
        OnUpdateDatabase_FilterTabs(database);
        OnUpdateDatabase_FilterOptionsPropertySheetPages(database);
        OnUpdateDatabase_UpdateKeytips(database);
      }
      catch (Exception ex)
      {
        ModuleICAP.Instance.EventLogger.EventLogException(ex, nameof(OnUpdateDatabase));
      }
    }

    private void OnUpdateDatabase_FilterTabs(XDocument database)
    {
      try
      {
        if (database?.Root == null)
          return;

        // Element names are matched in the root's namespace; a name without a namespace would not
        // match namespaced elements. Attribute names such as "id" carry no namespace, because XML
        // attributes do not inherit the default namespace.
        var daml = database.Root.Name.Namespace;
        var segs = database.Root.Descendants(daml + "tab").Select(seg => seg);
        // Tabs to drop are collected here and removed after the loop. Removing elements while the
        // lazy Descendants query is still being enumerated can make it skip elements.
        var commandsToRemoveHashSet = new HashSet<XElement>();
        foreach (var tab in segs)
        {
          // Tabs directly under an element whose name starts with "backstage" are neither updated
          // nor removed. Tabs without an id are also left as they are.
          if (tab.Parent == null || tab.Parent.Name.LocalName.StartsWith("backstage"))
            continue;

          var attId = tab.Attribute("id");
          if (attId == null)
            continue;

          // Attributes are set before the keep or remove decision, so a tab gets its listed
          // attributes even if it is removed later.
          if (_tabsWithAttributesToUpdate.ContainsKey(attId.Value))
          {
            foreach (var tupleAttribute in _tabsWithAttributesToUpdate[attId.Value])
            {
              var attribute = tupleAttribute.Item1;
              var value = tupleAttribute.Item2;

              // SetAttributeValue adds the attribute or replaces its value. For example,
              // esri_editing_EditingKGTab gets insert="after" and placeWith set to the intel
              // editing tab id, and it is then kept because it is in the keep set.
              tab.SetAttributeValue(attribute, value);
            }
          }

          // Kept tabs are those on the keep list and those whose id starts with "esritab" in any
          // letter case.
          if (_tabsToKeepHashSet.Contains(attId.Value) || attId.Value.StartsWith("esritab", StringComparison.OrdinalIgnoreCase))
            continue;

          // Every other tab whose id does not start with "esri_intel" is removed; for example,
          // esri_mapping_homeTab is removed while esri_core_homeTab is kept. Among tabs that do
          // start with "esri_intel", only the one whose id is exactly esri_intel_tab is removed.
          // For example, esri_intel_configuration_editing_editingTab stays.
          if (!attId.Value.StartsWith("esri_intel"))
            commandsToRemoveHashSet.Add(tab);
          else if (attId.Value == "esri_intel_tab")
            commandsToRemoveHashSet.Add(tab);
        }

        // now actually remove the tabs we don't want...
        foreach (var element in commandsToRemoveHashSet)
          element.Remove();
      }
      catch (Exception ex)
      {
        ModuleICAP.Instance.EventLogger.EventLogException(ex, nameof(OnUpdateDatabase_FilterTabs));
      }
    }

    private void OnUpdateDatabase_FilterOptionsPropertySheetPages(XDocument database)
    {
      try
      {
        if (database?.Root == null)
          return;

        var daml = database.Root.Name.Namespace;

        // Only a propertySheets element that is a direct child of the root is searched; if there
        // is none, nothing is removed.
        var propertySheets = database.Root.Element(daml + "propertySheets");
        if (propertySheets == null)
          return;

        // Pages are collected first and removed after the loop, for the same enumeration reason as
        // in the tab filter.
        var pagesToRemoveHashSet = new HashSet<XElement>();
        foreach (var sheet in propertySheets.Descendants(daml + "sheet"))
        {
          var attId = sheet.Attribute("id");
          if (attId == null)
            continue;

          // Only pages of the sheet with this exact id are looked at, using a case-sensitive
          // comparison. Pages on other sheets are never removed.
          if (string.Equals(attId.Value, "esri_core_optionsPropertySheet"))
          {
            foreach (var page in sheet.Descendants(daml + "page"))
            {
              XAttribute att = page.Attribute("id");
              if (att == null)
                continue;
              if (_optionPropertyPagesToRemoveHashSet.Contains(att.Value))
              {
                pagesToRemoveHashSet.Add(page);
                continue;
              }
              // A page with this id is removed only when its className matches the one value
              // below. A page with the same id but another class, or with no className, is kept.
              if (string.Equals(att.Value, "esri_sdk_PropertyPageAppSettings"))
              {
                // Check class in case different SDK impl in installation
                XAttribute attClass = page.Attribute("className");
                if (attClass == null)
                  continue;
                if (string.Equals(attClass.Value, "CrimeAnalysis.CrimeAnalysisSettingsViewModel"))
                {
                  pagesToRemoveHashSet.Add(page);
                  continue;
                }
              }
            }
          }
        }

        // now actually remove the pages we don't want...
        foreach (var element in pagesToRemoveHashSet)
          element.Remove();
      }
      catch (Exception ex)
      {
        ModuleICAP.Instance.EventLogger.EventLogException(ex, nameof(OnUpdateDatabase_FilterOptionsPropertySheetPages));
      }
    }

    /// <summary>
    /// Ids of tabs that survive the tab filter even though they lack the "esri_intel" prefix.
    /// Lookup is exact and case-sensitive, so an id missing from this set is removed unless it
    /// matches the prefix rules.
    /// </summary>
    private readonly HashSet<string> _tabsToKeepHashSet = new HashSet<string>()
    {
      "esri_mapping_animationTab",
      "esri_mapping_homeDesignViewTab",
      "esri_mapping_homeSubtypesViewTab",
      "esri_mapping_homeDomainsViewTab",
      "esri_mapping_tableTab",
      "esri_mapping_rangeTab",
      "esri_charts_formatTab",
      "esri_datasourcesraster_georefModalTab",
      "esri_datasourcesraster_CADGeorefModalTab",
      "esri_datasourcesraster_orthoMappingTab",
      "esri_datasourcesraster_stereoMapHomeTab",
      "FullMotionVideoDataTab",
      "FullMotionVideoViewTab",
      "FullMotionVideoTrackerTab",
      "esri_mapping_labelingTab",
      "esri_mapping_subtypeGroupLayerAppearanceTab",
      "esri_mapping_streamLayerAppearanceTab",
      "esri_mapping_streamLayerWithTrackIdAppearanceTab",
      "esri_mapping_streamLayerLabelingTab",

      "esri_mapping_annotationLayerAppearanceTab",
      "esri_mapping_dimensionLayerAppearanceTab",
      "esri_mapping_mixedLayerAppearanceTab",
      "esri_mapping_wmsSubLayerAppearanceTab",
      "esri_mapping_kmlLayerAppearanceTab",
      "esri_mapping_kmlLayerLabelingTab",
      "esri_mapping_vectorTileLayerAppearanceTab",
      "esri_mapping_sceneLayerAppearanceTab",
      "esri_mapping_integratedMeshLayerAppearanceTab",
      "esri_mapping_elevationSurfacesAppearanceTab",
      "esri_analyst3D_LASDLayerAppearanceTab",
      "esri_analyst3D_LidarClassificationTab",
      "esri_analyst3D_terrainLayerAppearanceTab",
      "esri_analyst3D_TINLayerAppearanceTab",
      "esri_mapping_pointCloudLayerAppearanceTab",
      "esri_mapping_featureLayerAppearanceTab",
      "esri_mapping_rasterLayerAppearanceTab",
      "esri_mapping_mosaicLayerAppearanceTab",
      "esri_mapping_mosaicImageSubLayerAppearanceTab",
      "esri_mapping_imageServiceLayerAppearanceTab",

      // layouts 
      "esri_layouts_homeTab",
      "esri_layouts_FormatTab",
      "esri_layouts_ActivateMapTab",
      "esri_layouts_compositeDesignTab",
      "esri_layouts_multiMapSurroundDesignTab",
      "esri_layouts_northArrowDesignTab",
      "esri_layouts_scaleBarDesignTab",

      "esri_mapping_subtypeGroupLayerDataTab",
      "esri_mapping_streamLayerDataTab",
      "esri_mapping_featureLayerDataTab",
      "esri_mapping_dataLayerDataTab",
      "esri_mapping_annotationLayerDataTab",
      "esri_mapping_dimensionLayerDataTab",
      "esri_mapping_rasterLayerDataTab",
      "esri_mapping_mosaicLayerDataTab",
      "esri_mapping_mosaicImageSubLayerDataTab",
      "esri_mapping_imageServiceLayerDataTab",
      "esri_mapping_sceneLayerDataTab",
      "esri_analyst3D_LASDLayerDataTab",
      "esri_analyst3D_terrainLayerDataTab",
      "esri_analyst3D_TINLayerDataTab",
      "esri_mapping_integratedMeshLayerDataTab",

      // reports
      "esri_reports_homeTab",
      "esri_intel_configuration_layoutReportInsertTab",
      "esri_reports_ReportContainer", // report document
      "esri_reports_compisiteFormatTab",
      "esri_reports_compositeFormatTab",
      "esri_reports_pageHeaderFormatTab",
      "esri_reports_reportHeaderFormatTab",
      "esri_reports_groupHeaderFormatTab",
      "esri_reports_detailsFormatTab",
      "esri_reports_reportFooterFormatTab",
      "esri_reports_groupFooterFormatTab",
      "esri_reports_pageFooterFormatTab",

      // attribute rules tools
      "esri_mapping_homeAttributeRulesViewTab",
      "esri_mapping_homeContingentValuesViewTab",

      "esri_mapping_buildingSceneLayerDataTab",

      //imagery
      "esri_mapping_georeference_GeoreferenceTab",

      "esri_mapping_featureLayerCadTab",
      "esri_mapping_BimContextualTab",
      "esri_mapping_BimCompositeContextualTab",
      "esri_mapping_binContextualTab",
      "esri_datasourcesraster_BimCadGeorefModalTab",
      "esri_datasourcesraster_imageryCoreTab",
      "esri_mapping_timeTab",

      "esri_analyst3D_TinEditorTab",
      "esri_datasourcesraster_pixelEditorModalTab",
      "esri_datasourcesraster_pixelEditorTypeElevationModalTab",
      "esri_datasourcesraster_pixelEditorTypeImageModalTab",
      "esri_datasourcesraster_pixelEditorTypeThematicModalTab",
      "esri_geoprocessing_MBDiagramTab1",
      "esri_geoprocessing_MBHomeTab",
      "esri_geoprocessing_ProNBTab",
      "esri_geoprocessing_SAMTab",
      "esri_mapping_imageServiceLayerMdimTab",
      "esri_mapping_mosaicImageSubLayerMdimTab",
      "esri_mapping_mosaicLayerMdimTab",
      "esri_mapping_rasterLayerMdimTab",
      "esri_mapping_voxelLayerAppearanceTab",
      "esri_mapping_voxelLayerDataTab",

      "esri_mapping_graphicsLayerAppearanceTab",
      "esri_mapping_graphicsLayerGraphicsTab",
      "esri_dataengineering_viewTab",
      "esri_geostatistics_gaLayerAppearanceTab",
      "esri_geostatistics_gaLayerToolsTab",
      "esri_mapping_smartIntegratedMeshLayerAppearanceTab",
      "esri_mapping_smartIntegratedMeshLayerDataTab",
      "esri_core_homeTab",
      "esri_Catalog_Folders_Tab",
      "esri_Catalog_GDB_Tab",
      "esri_core_previewTab",
      "esri_geoprocessing_GPContainer",
      "esri_layouts_LayoutContainer",
      "esri_mapping_dataSourcesEditroTab",
      "esri_mapping_dataSourcesEditorTab",
      // System
      "esri_mapping_MapContainer",
      "esri_mapping_StylesTab",
      "esri_metadata_metadataTab",
      "esri_mapping_locationTab",
      "esri_knowledgeGraph_ContextualTab",
      "esri_knowledgeGraph_investigation_homeTab",
      "esri_knowledgeGraph_linkChart_Tab",
      "esri_knowledgeGraph_loadTableTab",
      "esri_mapping_knowledgeGraphFeatureLayerAppearanceTab",
      "esri_mapping_knowledgeGraphLabelingTab",
      "esri_mapping_knowledgeGraphFeatureLayerDataTab",
      "esri_mapping_knowledgeGraphDataLayerDataTab",
      "esri_mapping_linkChartAggregationLayerAppearanceTab",
      "esri_mapping_linkChartAggregationLayerlabelingTab",
      "esri_mapping_linkChartAggregationLayerDataTab",
      "esri_mapping_linkChartLayerAppearanceTab",
      "esri_mapping_linkChartLayerLabelingTab",
      "esri_mapping_linkChartLayerDataTab",
      "esri_editing_EditingKGTab",
    };

    /// <summary>
    /// Maps a tab id to the attribute name and value pairs written onto that tab. The pairs are
    /// applied in list order.
    /// </summary>
    private readonly Dictionary<string, List<(string, string)>> _tabsWithAttributesToUpdate = new Dictionary<string, List<(string, string)>>()
    {
      // place the knowledge graph editing tab immediately after the editing tab
      { "esri_editing_EditingKGTab", new List<(string, string)>
      {
        ("insert","after"),
        ("placeWith", "esri_intel_configuration_editing_editingTab"),
      }},
      { "esri_intel_configuration_editing_editingTab", new List<(string, string)>
      {
        ("condition","esri_editing_EditingCondition"),
      }},
    };

    /// <summary>
    /// Remove these option property pages
    /// </summary>
    private readonly HashSet<string> _optionPropertyPagesToRemoveHashSet = new HashSet<string>()
    {
      "esri_replica_optionsPropertyPage",
    };

    /// <summary>
    /// Static because it reads only its argument. The nested local functions capture database and
    /// daml from this scope.
    /// </summary>
    private static void OnUpdateDatabase_UpdateKeytips(XDocument database)
    {
      try
      {
        if (database?.Root == null)
          return;

        var daml = database.Root.Name.Namespace;

        // this function updates the keytips and is only called locally from OnUpdateDatabase
        // the idea is that as buttons, buttonpalettes, checkboxes... are added to the 
        // finished config.daml we can modify their attributes as needed here

        // it's best to do this grouped by type
        // first buttons
        void _updateKeytips(string elementFilter, Dictionary<string, string> coreElementIDs2Keytips)
        {
          // Sets the keytip of one element if its id is listed. Elements whose id is missing,
          // blank or not in the map are left unchanged.
          void __updateKeytip(XElement seg, Dictionary<string, string> coreElementIDs2Keytips2)
          {
            var id = seg.Attribute("id")?.Value;

            if (string.IsNullOrWhiteSpace(id))
              return;

            if (!coreElementIDs2Keytips2.ContainsKey(id))
              return;

            // Replaces any keytip already there. For example, a button with id
            // esri_mapping_map2DViewButton ends with keytip="MA".
            seg.SetAttributeValue("keytip", coreElementIDs2Keytips2[id]);
          }

          // Element names are matched exactly and case-sensitively in the root namespace, so
          // "splitButton" does not match elements named differently in case.
          var segs = database.Root.Descendants(daml + elementFilter).Select(seg => seg);

          foreach (var seg in segs)
          {
            __updateKeytip(seg, coreElementIDs2Keytips);
          }
        }

        var coreButtonElementIDs2Keytips = new Dictionary<string, string>
        {
          { "esri_mapping_enableAnimationButton", "AD" }, // Allow Data Animation in the Animation group of buttons
          { "esri_mapping_map2DViewButton", "MA" }, // Map in the Change View group of buttons
          { "esri_mapping_gotoXYControl", "TO" } // Go To XY in the Navigate group of buttons
        };

        // Only elements of the named type are changed, so an id listed under "button" has no
        // effect on a menu element with the same id.
        _updateKeytips("button", coreButtonElementIDs2Keytips);

        var coreMenuElementIDs2Keytips = new Dictionary<string, string>
        {
          { "esri_geodatabase_insertMenu", "CO" }, // Conditions group
        };

        _updateKeytips("menu", coreMenuElementIDs2Keytips);

        var coreSplitbuttonElementIDs2Keytips = new Dictionary<string, string>
        {
          { "esri_mapping_locateSplitButton", "LO" }, // Locate in the Selection group of buttons
        };

        _updateKeytips("splitButton", coreSplitbuttonElementIDs2Keytips);
      }
      catch (Exception ex)
      {
        // A failure is logged and swallowed; keytips written before the failure remain.
        ModuleICAP.Instance.EventLogger.EventLogException(ex, nameof(OnUpdateDatabase_UpdateKeytips));
      }
    }

    /// <summary>
    /// Returns control ids for the Quick Access Toolbar, each paired with true. A new list is built
    /// on each call.
    /// </summary>
    protected override List<Tuple<string, bool>> OnCreateQuickAccessToolbar()
    {
      return new List<Tuple<string, bool>>()
      {
        new Tuple<string, bool>("esri_core_newProjectButton", true),
        new Tuple<string, bool>("esri_core_openProjectButton", true),
        new Tuple<string, bool>("esri_core_saveProjectButton", true),
        new Tuple<string, bool>("esri_core_undoSplitButton", true),
        new Tuple<string, bool>("esri_core_redoSplitButton", true),
        new Tuple<string, bool>("esri_editing_SaveEditsBtn", true),
        new Tuple<string, bool>("esri_mapping_exploreTool", true),
        new Tuple<string, bool>("esri_mapping_rectangleZoom", true),
        new Tuple<string, bool>("esri_mapping_gotoXYControl", true),
        new Tuple<string, bool>("esri_mapping_selectToolPalette", true),
        new Tuple<string, bool>("esri_mapping_clearSelectionButton", true),
        new Tuple<string, bool>("esri_mapping_prevExtentButton", true),
        new Tuple<string, bool>("esri_mapping_nextExtentButton", true),
      };
    }
    #endregion
  }
}
