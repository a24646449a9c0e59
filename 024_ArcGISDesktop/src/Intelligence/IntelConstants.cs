/*
 * Holds the identifier strings and a few integers used across the intelligence features, grouped
 * into nested static classes by feature area. The groups cover framework IDs for panes, buttons,
 * states and modules, plus registry paths, geodatabase table and field names, link chart layout
 * names and timeline settings. Nothing here has a method or instance state. Most members are
 * compile-time consts, so their values are built into each caller. The static string fields take
 * their values when their own class is first used. AllSource.Registry is the only group that runs
 * code: it reads the framework's product ID once, the first time it is used.
 */
using System;

namespace ArcGIS.Desktop.Intelligence
{
  /// <summary>
  /// Top-level members are shared by several feature areas, and each nested class scopes the rest.
  /// A full reference reads as the path of class names, for example
  /// IntelConstants.JournalModule.DamlIds.Panes.JournalPaneView. Every member is const or static,
  /// so callers reach them through the type name and never need an instance.
  /// </summary>
  internal class IntelConstants
  {
    internal const string Intelligence = "Intelligence";
    /// <summary>
    /// A bare file name with its extension and no directory, so a full path has to be built by the
    /// caller.
    /// </summary>
    internal const string ArcGISAllSourceExe = "ArcGISAllSource.exe";
    /// <summary>
    /// The link chart has its own pane ID here, separate from DAMLID_MapPane, which holds the
    /// general mapping pane ID.
    /// </summary>
    internal const string esri_intel_linkchart_MapPaneViewID = "esri_intel_linkchart_MapPane";
    internal const string esri_intel_linkchart_PropertiesViewID = "esri_intel_linkchart_PropertiesDockPane";
    /// <summary>
    /// Key strings for property bags and mapper lookups. Some values differ from their constant
    /// names: yFilesGetLinkChartNodesDelegateMapperKey is "GetLinkChartNodes", and
    /// CimViewViewPropertiesMapUriKey is the upper-case "MAPURI". When tracing a key through stored
    /// data, search by value as well as by name.
    /// </summary>
    internal const string LinkChartCimViewPropertyKey = "LinkChartProperties";
    internal const string LinkChartCimViewUriKey = "LinkChartUriKey";
    internal const string LinkChartNodeMapperKey = "LinkChartNodeMapperKey";
    internal const string PartialNodesMapperKey = "PartialNodesMapperKey";
    internal const string PartialEdgesMapperKey = "PartialEdgesMapperKey";
    internal const string MovedNodesMapperKey = "MovedNodesMapperKey";
    internal const string MovedEdgesMapperKey = "MovedEdgesMapperKey";
    internal const string yFilesGetLinkChartNodesDelegateMapperKey = "GetLinkChartNodes";
    internal const string CimViewViewPropertiesMapUriKey = "MAPURI";

    internal const string DAMLID_MapPane = "esri_mapping_mapPane";

    /// <summary>
    /// These regular literals escape each backslash, so the stored value is
    /// "\SOFTWARE\ESRI\ElraVo", with one leading backslash and no trailing one.
    /// AllSource.Registry.BaseKey below has the opposite shape, with no leading backslash and a
    /// trailing one. Watch the separators when joining either form with a subkey or value name.
    /// </summary>
    internal const string REGISTRY_LOCATION_ARCGIS = "\\SOFTWARE\\ESRI\\ElraVo";
    internal const string REGISTRY_LOCATION_INTEL = "\\SOFTWARE\\ESRI\\ElraVoIntelligence";
    internal const string REGISTRY_LOCATION_ALLSOURCE = "\\SOFTWARE\\ESRI\\ArcGISAllSource";
    /// <summary>
    /// A value name to read under one of the registry paths above, not a subkey, so no separator
    /// goes in front of it.
    /// </summary>
    internal const string REGISTRY_KEY_INSTALLATION_DIRECTORY = "InstallDir";
    /// <summary>
    /// This and CUSTOM_BACKGROUND_IMAGE_DIRECTORY are lower-case folder names with no separators.
    /// They are meant to be joined onto a directory path, not compared as full paths.
    /// </summary>
    internal const string SUPPORT_FILES_DIRECTORY = "supportfiles";
    internal const string SettingsKeyIntelLinkCharts = "IntelLinkCharts";

    /// <summary>
    /// REGISTRY_KEY_INSTALL_CONTEXT is all upper case while this one is mixed case. The values are
    /// kept exactly as written here, so lookups see the same casing.
    /// </summary>
    internal const string REGISTRY_KEY_PRODUCT_NAME = "ProductName";
    internal const string REGISTRY_KEY_INSTALL_CONTEXT = "INSTALLCONTEXT";
    internal const string CUSTOM_BACKGROUND_IMAGE_DIRECTORY = "backgroundimage";

    /// <summary>
    /// A state ID in the same esri_intel_ naming scheme as the other state constants in this class.
    /// </summary>
    internal const string ElraVoInstalledState = "esri_intel_elraVoInstalledState";

    /// <summary>
    /// Well-known text for a WGS 1984 geographic coordinate system, followed by semicolon-separated
    /// numeric fields and a closing IsHighPrecision flag. The whole thing is a single literal, so
    /// edits must keep the brackets and semicolons exactly balanced.
    /// </summary>
    internal const string SpatialReferenceGCSWGS1984 = "GEOGCS['GCS_WGS_1984',DATUM['D_WGS_1984',SPHEROID['WGS_1984',6378137.0,298.257223563]],PRIMEM['Greenwich',0.0],UNIT['Degree',0.0174532925199433]];-400 -400 11258999068426.2;-100000 10000;-100000 10000;8.98315284119521E-09;0.001;0.001;IsHighPrecision";

    // Conservative feature class name check that excludes file paths
    internal const string FeatureClassNameMask = @"[^0-9@~""`#$%\^&\*\(\)\+=\|\\,<>\?/\{\}\.!'\]\[:;\s\u1680\u180e\u2000-\u200a\u202f\u205f\u3000\u2028\u2029\u0009-\u000d\u0085\u00a0\-][^@~""`#$%\^&\*\(\)\+=\|\\,<>\?/\{\}\.!'\]\[:;\s\u1680\u180e\u2000-\u200a\u202f\u205f\u3000\u2028\u2029\u0009-\u000d\u0085\u00a0\-]{0,1000}";

    /// <summary>
    /// The product's own name, ID and project extension, set beside Pro's equivalents. ProductId
    /// "ArcGISAllSource" matches both the last segment of REGISTRY_LOCATION_ALLSOURCE and the stem
    /// of ArcGISAllSourceExe.
    /// </summary>
    internal static class AllSource
    {
      internal const string ApplicationName = "ArcGIS AllSource";
      internal const string ProductId = "ArcGISAllSource";
      internal const string ProjectExtension = ".asrx";
      /// <summary>
      /// A static field, not a const, so its value is set when AllSource is first used and could be
      /// reassigned. The same text appears again as ModuleIds.Intelligence.Configuration. The two
      /// are separate literals, so changing one leaves the other as it was.
      /// </summary>
      internal static string ModuleId = "esri_intel_configuration_module";
      internal static class Registry
      {
        /// <summary>
        /// Built once, when this nested class is first touched, from the running product's ID. If
        /// ProductID returned "ElraVo", this would be "Software\ESRI\ElraVo\AllSource\". The
        /// trailing backslash lets subkey names be appended directly, as DevKey does.
        /// </summary>
        internal static string BaseKey = @"Software\ESRI\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + @"\AllSource\";
        /// <summary>
        /// Static field initializers run in the order they appear, so BaseKey must stay above
        /// DevKey. If the order were swapped, DevKey would read BaseKey while it is still null, and
        /// null plus "Dev\" yields just "Dev\". In the documented case the value is
        /// "Software\ESRI\ElraVo\AllSource\Dev\".
        /// </summary>
        internal static string DevKey = BaseKey + @"Dev\";
      }
      internal static class DamlIds
      {
        internal static class Ribbon
        {
          internal static class Tabs
          {
            /// <summary>
            /// These tab IDs are static fields rather than consts. AllSourceImageryTab uses the
            /// "esri_allsource_" prefix, while the other two start with "esri_intel_".
            /// </summary>
            internal static string AllSourceMapTab = "esri_intel_allSource_mapTab";
            internal static string ConfigurationEditingTab = "esri_intel_configuration_editing_editingTab";
            internal static string AllSourceImageryTab = "esri_allsource_imageryTab";
          }
        }
      }
    }

    /// <summary>
    /// ModuleId is a static field, and its value also appears as
    /// ModuleIds.Intelligence.FeatureCreation. The two literals must be kept equal by hand.
    /// </summary>
    internal static class FeatureCreation
    {
      internal static string ModuleId = "esri_intel_featureCreation_module";

      internal static class States
      {
        /// <summary>
        /// A framework state ID whose value follows the module_name_State pattern used throughout
        /// this class.
        /// </summary>
        internal const string EditSessionActive = "esri_intel_featureCreation_editSessionActiveState";
      }

      internal static class DamlIds
      {
        internal static class DockPanes
        {
          internal const string EditFeatureDockPane = "esri_intel_featureCreation_EditFeatureDockPane";
        }

        internal static class Buttons
        {
          /// <summary>
          /// Framework IDs for the three buttons. Each constant ends in "ButtonId" while its value
          /// ends in "Button", so search by value when matching IDs against the UI.
          /// </summary>
          internal const string SaveInMemoryLayerToGeodatabaseButtonId = "esri_intel_featureCreation_saveInMemoryLayerToGeodatabaseButton";
          internal const string AppendMapMembersToFeatureClassButtonId = "esri_intel_featureCreation_appendMapMembersToFeatureClassButton";
          internal const string MergeMapMembersToNewFeatureClassButtonId = "esri_intel_featureCreation_mergeMapMembersToNewFeatureClassButton";
        }

        internal static class Menus
        {
          /// <summary>
          /// The only menu ID in FeatureCreation. Its value follows the module prefix plus name
          /// pattern.
          /// </summary>
          internal const string FeatureCreationExportMenuId = "esri_intel_featureCreation_featureCreationExportMenu";
        }
      }
    }

    internal static class JournalModule
    {
      /// <summary>
      /// Same text as ModuleIds.Intelligence.Journal, held as a separate static field.
      /// </summary>
      internal static string ModuleId = "esri_intel_journal_module";

      internal static class Registry
      {
        /// <summary>
        /// Registry value names whose text matches their constant names.
        /// </summary>
        internal static string UseJournalModuleBasic = "UseJournalModuleBasic";
        internal static string UseJournalModulePortal = "UseJournalModulePortal";
      }

      internal static class CIMViewProperties
      {
        internal static class JournalPaneView
        {
          /// <summary>
          /// Keys into a journal pane's view properties, one per stored item. JournalDetailsJson
          /// suggests a JSON payload, but the value itself is only the key name.
          /// </summary>
          internal const string JournalURI = "JournalURI";
          internal const string JournalName = "JournalName";
          internal const string Caption = "Caption";
          internal const string JournalDataSetPath = "JournalDataSetPath";
          internal const string JournalDetailsJson = "JournalDetailsJson";
        }
      }

      internal static class DamlIds
      {
        internal static class DockPanes
        {
          internal const string LogContentsDockPane = "esri_intel_journal_logContentsDockPane";
        }

        internal static class Panes
        {
          /// <summary>
          /// This is the pane's framework ID. CIMViewProperties.JournalPaneView above is a
          /// different nested class with the same simple name. Always qualify which one you mean
          /// when editing.
          /// </summary>
          internal const string JournalPaneView = "esri_intel_journal_journalPaneView";
        }

        internal static class ContextMenus
        {
          /// <summary>
          /// The context menu that the FlexGrid button IDs below belong to, going by their shared
          /// "flexGrid" naming.
          /// </summary>
          internal const string FlexGridCellContextMenu = "esri_intel_journal_flexGridCellContextMenu";
        }

        internal static class Buttons
        {
          internal const string JournalFlexGridCopyCellButton = "esri_intel_journal_flexGridCopyCellButton";
          internal const string JournalFlexGridViewDetailsButton = "esri_intel_journal_flexGridViewDetailsButton";
          /// <summary>
          /// The constant says ZoomTo, but the value is "...flexGridViewZoomToButton" with an extra
          /// "View". The other buttons in this group have values that track their names.
          /// </summary>
          internal const string JournalFlexGridZoomToButton = "esri_intel_journal_flexGridViewZoomToButton";
          internal const string JournalFlexGridFlashButton = "esri_intel_journal_flexGridFlashButton";
          internal const string JournalFlexGridViewHistoryButton = "esri_intel_journal_flexGridViewHistoryButton";
          internal const string JournalFlexGridEditButton = "esri_intel_journal_flexGridEditButton";
          internal const string JournalFlexGridDuplicateButton = "esri_intel_journal_flexGridDuplicateButton";
          internal const string JournalFlexGridAddToButton = "esri_intel_journal_flexGridAddToButton";
          internal const string JournalFlexGridStrikeButton = "esri_intel_journal_flexGridStrikeButton";
          internal const string JournalFlexGridUnstrikeButton = "esri_intel_journal_flexGridUnstrikeButton";
        }

        internal static class MapTools
        {
          /// <summary>
          /// Here the constant names are the ID strings themselves, unlike most groups in this
          /// class, which use short names for long values.
          /// </summary>
          internal const string esri_intel_journal_mapPoint_tool = "esri_intel_journal_mapPoint_tool";
          internal const string esri_intel_journal_line_tool = "esri_intel_journal_line_tool";
          internal const string esri_intel_journal_polygon_tool = "esri_intel_journal_polygon_tool";
          internal const string esri_intel_journal_rectangle_tool = "esri_intel_journal_rectangle_tool";
        }

        internal static class States
        {
          /// <summary>
          /// Both capability states end in "IsEnabledState". PaneState has no such suffix.
          /// </summary>
          internal const string BasicJournalIsEnabled = "esri_intel_journal_basicJournalCapabilityIsEnabledState";
          internal const string PortalIsEnabled = "esri_intel_journal_portalCapabilityIsEnabledState";
          internal const string PaneState = "esri_intel_journal_paneState";
        }
      }

      /// <summary>
      /// Table, dataset and column names for the journal geodatabase. Each table class pairs a Name
      /// with a Fields class. Several C# names differ from the stored column text, so always
      /// compare against the value, not the constant name.
      /// </summary>
      internal static class GeodatabaseStructure
      {
        /// <summary>
        /// The dataset name, kept apart from the table classes that follow.
        /// </summary>
        internal const string JournalGeometriesDataset = "JournalGeometries";

        internal static class JournalArea
        {
          internal const string Name = "JournalArea";
          /// <summary>
          /// Column names for the area table. They are the same set, with the same values, as
          /// JournalLine, JournalPoints and JournalLocation below.
          /// </summary>
          internal static class Fields
          {
            internal const string ObjectId = "OBJECTID";
            internal const string GlobalId = "GlobalID";
            internal const string Shape = "Shape";
            internal const string LocationId = "LocationId";
            internal const string ParentEntryId = "ParentEntryId";
            /// <summary>
            /// The constant is named Event but the stored column is "EntryDescription", the same
            /// column name the entry table uses. EventDateTime below likewise maps to
            /// "EntryDateTime".
            /// </summary>
            internal const string EventDescription = "EntryDescription";
            internal const string EventDateTime = "EntryDateTime";
            internal const string CreatedBy = "CreatedBy";
            /// <summary>
            /// The stored name is "CreateDateTime", without the "d", in every table here. Only
            /// ModifiedDateTime keeps the "-ed".
            /// </summary>
            internal const string CreatedDateTime = "CreateDateTime";
            internal const string ModifiedBy = "ModifiedBy";
            internal const string ModifiedDateTime = "ModifiedDateTime";
            internal const string Stricken = "Stricken";
            /// <summary>
            /// In the location tables, LocationVersion and the entity version constants all map to
            /// the plain column name "Version".
            /// </summary>
            internal const string LocationVersion = "Version";
          }
        }

        internal static class JournalAreaHistory
        {
          /// <summary>
          /// The history tables drop Shape and the description and date columns, and add
          /// ActionPerformed. The point, line and area histories share this exact field list.
          /// </summary>
          internal const string Name = "JournalAreaHistory";
          internal static class Fields
          {
            internal const string ObjectId = "OBJECTID";
            internal const string GlobalId = "GlobalID";
            internal const string LocationId = "LocationId";
            internal const string ParentEntryId = "ParentEntryId";
            internal const string ActionPerformed = "ActionPerformed";
            internal const string ModifiedBy = "ModifiedBy";
            internal const string ModifiedDateTime = "ModifiedDateTime";
            internal const string LocationVersion = "Version";
          }
        }

        internal static class JournalAttachments
        {
          /// <summary>
          /// The only table name here with a double underscore, and its column names are all upper
          /// case.
          /// </summary>
          internal const string Name = "JournalEntities__ATTACH";
          internal static class Fields
          {
            internal const string AttachmentId = "ATTACHMENTID";
            internal const string Rel_GlobalId = "REL_GLOBALID";
            internal const string Content_Type = "CONTENT_TYPE";
            internal const string Att_Name = "ATT_NAME";
            internal const string Data_Size = "DATA_SIZE";
            internal const string Data = "DATA";
            /// <summary>
            /// Upper-case "GLOBALID", while every other table in this group uses "GlobalID". Any
            /// lookup that is sensitive to case has to use this constant for this table.
            /// </summary>
            internal const string GlobalId = "GLOBALID";
          }
        }

        internal static class JournalAttachmentsHistory
        {
          /// <summary>
          /// Attachment history uses mixed-case names. Its AttachmentId is "AttachmentId", while
          /// the attachment table's is "ATTACHMENTID".
          /// </summary>
          internal const string Name = "JournalAttachmentsHistory";
          internal static class Fields
          {
            internal const string ParentEntryId = "ParentEntryId";
            internal const string GlobalId = "GlobalID";
            internal const string AttachmentId = "AttachmentId";
            internal const string AttachmentName = "AttachmentName";
            internal const string ActionPerformed = "ActionPerformed";
            internal const string ModifiedBy = "ModifiedBy";
            internal const string ModifiedDateTime = "ModifiedDateTime";
          }
        }

        internal static class JournalEntities
        {
          /// <summary>
          /// The main entry table is the only one here with EntryId, EntryBody, EntryType,
          /// EntryCategory and Organization. The location tables point back to it through
          /// ParentEntryId.
          /// </summary>
          internal const string Name = "JournalEntities";
          internal static class Fields
          {
            internal const string ObjectId = "OBJECTID";
            internal const string GlobalId = "GlobalID";
            internal const string EntryId = "EntryId";
            internal const string EntryBody = "EntryBody";
            internal const string EntryType = "EntryType";
            internal const string EntryDescription = "EntryDescription";
            internal const string EntryCategory = "EntryCategory";
            internal const string EntryDateTime = "EntryDateTime";
            internal const string Organization = "Organization";
            internal const string CreatedBy = "CreatedBy";
            internal const string CreatedDateTime = "CreateDateTime";
            internal const string ModifiedBy = "ModifiedBy";
            internal const string ModifiedDateTime = "ModifiedDateTime";
            /// <summary>
            /// The value is "Version", the same as LocationVersion in the location tables and
            /// ParentEntityVersion in the history table.
            /// </summary>
            internal const string EntryVersion = "Version";
            internal const string Stricken = "Stricken";
          }
        }

        internal static class JournalEntitiesHistory
        {
          /// <summary>
          /// Each row carries a FieldType, a FieldChanged, and an OldValue and NewValue pair,
          /// alongside who made the change and when.
          /// </summary>
          internal const string Name = "JournalEntitiesHistory";
          internal static class Fields
          {
            internal const string ObjectId = "OBJECTID";
            internal const string GlobalId = "GlobalID";
            internal const string ParentEntryId = "ParentEntryId";
            internal const string FieldType = "FieldType";
            internal const string FieldChanged = "FieldChanged";
            internal const string OldValue = "OldValue";
            internal const string NewValue = "NewValue";
            internal const string ModifiedBy = "ModifiedBy";
            internal const string ModifiedDateTime = "ModifiedDateTime";
            /// <summary>
            /// The constant is named ParentEntityVersion, but the column is plain "Version", like
            /// the other version fields.
            /// </summary>
            internal const string ParentEntityVersion = "Version";
          }
        }

        internal static class JournalLine
        {
          /// <summary>
          /// Line features use the same column list and values as JournalArea and JournalPoints.
          /// </summary>
          internal const string Name = "JournalLine";
          internal static class Fields
          {
            internal const string ObjectId = "OBJECTID";
            internal const string GlobalId = "GlobalID";
            internal const string Shape = "Shape";
            internal const string LocationId = "LocationId";
            internal const string ParentEntryId = "ParentEntryId";
            internal const string EventDescription = "EntryDescription";
            internal const string EventDateTime = "EntryDateTime";
            internal const string CreatedBy = "CreatedBy";
            internal const string CreatedDateTime = "CreateDateTime";
            internal const string ModifiedBy = "ModifiedBy";
            internal const string ModifiedDateTime = "ModifiedDateTime";
            internal const string Stricken = "Stricken";
            internal const string LocationVersion = "Version";
          }
        }

        internal static class JournalLineHistory
        {
          internal const string Name = "JournalLineHistory";
          internal static class Fields
          {
            internal const string ObjectId = "OBJECTID";
            internal const string GlobalId = "GlobalID";
            internal const string LocationId = "LocationId";
            internal const string ParentEntryId = "ParentEntryId";
            internal const string ActionPerformed = "ActionPerformed";
            internal const string ModifiedBy = "ModifiedBy";
            internal const string ModifiedDateTime = "ModifiedDateTime";
            internal const string LocationVersion = "Version";
          }
        }

        internal static class JournalLocation
        {
          /// <summary>
          /// This Fields list has the same names and values as the point, line and area location
          /// tables above.
          /// </summary>
          internal static class Fields
          {
            internal const string ObjectId = "OBJECTID";
            internal const string GlobalId = "GlobalID";
            internal const string Shape = "Shape";
            internal const string LocationId = "LocationId";
            internal const string ParentEntryId = "ParentEntryId";
            internal const string EventDescription = "EntryDescription";
            internal const string EventDateTime = "EntryDateTime";
            internal const string CreatedBy = "CreatedBy";
            internal const string CreatedDateTime = "CreateDateTime";
            internal const string ModifiedBy = "ModifiedBy";
            internal const string ModifiedDateTime = "ModifiedDateTime";
            internal const string Stricken = "Stricken";
            internal const string LocationVersion = "Version";
          }
        }

        internal static class JournalLocationHistory
        {
          /// <summary>
          /// This matches the point, line and area history field lists, entry for entry.
          /// </summary>
          internal static class Fields
          {
            internal const string ObjectId = "OBJECTID";
            internal const string GlobalId = "GlobalID";
            internal const string LocationId = "LocationId";
            internal const string ParentEntryId = "ParentEntryId";
            internal const string ActionPerformed = "ActionPerformed";
            internal const string ModifiedBy = "ModifiedBy";
            internal const string ModifiedDateTime = "ModifiedDateTime";
            internal const string LocationVersion = "Version";
          }
        }

        internal static class JournalPoints
        {
          internal const string Name = "JournalPoints";
          internal static class Fields
          {
            internal const string ObjectId = "OBJECTID";
            internal const string GlobalId = "GlobalID";
            internal const string Shape = "Shape";
            internal const string LocationId = "LocationId";
            internal const string ParentEntryId = "ParentEntryId";
            internal const string EventDescription = "EntryDescription";
            internal const string EventDateTime = "EntryDateTime";
            internal const string CreatedBy = "CreatedBy";
            internal const string CreatedDateTime = "CreateDateTime";
            internal const string ModifiedBy = "ModifiedBy";
            internal const string ModifiedDateTime = "ModifiedDateTime";
            internal const string Stricken = "Stricken";
            internal const string LocationVersion = "Version";
          }
        }

        internal static class JournalPointsHistory
        {
          internal const string Name = "JournalPointsHistory";
          internal static class Fields
          {
            internal const string ObjectId = "OBJECTID";
            internal const string GlobalId = "GlobalID";
            internal const string LocationId = "LocationId";
            internal const string ParentEntryId = "ParentEntryId";
            internal const string ActionPerformed = "ActionPerformed";
            internal const string ModifiedBy = "ModifiedBy";
            internal const string ModifiedDateTime = "ModifiedDateTime";
            internal const string LocationVersion = "Version";
          }
        }

        internal static class JournalVersion
        {
          /// <summary>
          /// JournalVersion has no GlobalId or ObjectId constant. ApplicationVersion is stored as
          /// "AppVersion".
          /// </summary>
          internal const string Name = "JournalVersion";
          internal static class Fields
          {
            internal const string SchemaVersion = "SchemaVersion";
            internal const string ApplicationVersion = "AppVersion";
            internal const string CreatedBy = "CreatedBy";
            internal const string CreatedDateTime = "CreateDateTime";
          }
        }

        /// <summary>
        /// Every relationship class name starts with "RC". In the last six, the constant names say
        /// Location while the values say "Locations". For example, JournalPointToLocationHistory is
        /// "RCJournalPointToLocationsHistory".
        /// </summary>
        internal static class RelationshipClasses
        {
          internal const string JournalEntitiesToHistory = "RCJournalEntitiesToHistory";
          internal const string JournalEntitiesToAttachmentsHistory = "RCJournalEntitiesToAttachmentsHistory";
          internal const string JournalEntitiesToPoints = "RCJournalEntitiesToPoints";
          internal const string JournalEntitiesToAreas = "RCJournalEntitiesToAreas";
          internal const string JournalEntitiesToLines = "RCJournalEntitiesToLines";
          internal const string JournalPointToLocationHistory = "RCJournalPointToLocationsHistory";
          internal const string JournalLineToLocationHistory = "RCJournalLineToLocationsHistory";
          internal const string JournalAreaToLocationHistory = "RCJournalAreaToLocationsHistory";
          internal const string JournalEntitiesToPointLocationHistory = "RCJournalEntitiesToPointLocationsHistory";
          internal const string JournalEntitiesToLineLocationHistory = "RCJournalEntitiesToLineLocationsHistory";
          internal const string JournalEntitiesToAreaLocationHistory = "RCJournalEntitiesToAreaLocationsHistory";
        }

        /// <summary>
        /// Collects names that recur across the journal tables into one place. The values equal
        /// those in the per-table Fields classes. For example, EntryVersion is "Version" and
        /// CreatedDateTime is "CreateDateTime". Attachment columns are not in this list.
        /// </summary>
        internal static class SharedFields
        {
          internal const string ObjectId = "OBJECTID";
          internal const string GlobalId = "GlobalID";
          internal const string Shape = "Shape";
          internal const string EntryId = "EntryId";
          internal const string ParentEntryId = "ParentEntryId";
          internal const string LocationId = "LocationId";
          internal const string EntryType = "EntryType";
          internal const string EntryBody = "EntryBody";
          internal const string EntryDescription = "EntryDescription";
          internal const string EntryCategory = "EntryCategory";
          internal const string EntryDateTime = "EntryDateTime";
          internal const string EntryVersion = "Version";
          internal const string CreatedBy = "CreatedBy";
          internal const string CreatedDateTime = "CreateDateTime";
          internal const string ModifiedBy = "ModifiedBy";
          internal const string ModifiedDateTime = "ModifiedDateTime";
          internal const string Stricken = "Stricken";
          internal const string FieldType = "FieldType";
          internal const string FieldChanged = "FieldChanged";
          internal const string OldValue = "OldValue";
          internal const string NewValue = "NewValue";
          internal const string Organization = "Organization";
          internal const string ActionPerformed = "ActionPerformed";
        }
      }

      internal static class ModuleSettings
      {
        /// <summary>
        /// The key under which the journal module stores its collection of journal details in
        /// module settings.
        /// </summary>
        internal const string JournalDetailsCollectionKey = "JournalDetailsCollection";
      }

      internal static class ProjectItems
      {
        internal static class DisplayTypes
        {
          /// <summary>
          /// The display strings repeat. JournalContainer and Journal are both "Journal", and
          /// JournalFolder and JournalFolderJournals are both "Journal Folder". A display string
          /// alone cannot tell these items apart, so use TypeIds instead.
          /// </summary>
          internal const string JournalContainer = "Journal";
          internal const string JournalFolder = "Journal Folder";
          internal const string JournalFolderJournals = "Journal Folder";
          internal const string Journal = "Journal";
        }

        internal static class TypeIds
        {
          /// <summary>
          /// Folder and journal get distinct IDs here. The container's ID, "Journal", is the same
          /// text as its display type.
          /// </summary>
          internal const string JournalContainer = "Journal";
          internal const string JournalFolder = "journal_folder";
          internal const string Journal = "journal_journal";
        }
      }
    }

    internal static class MappingModule
    {
      /// <summary>
      /// A static field, while EditingModule.ModuleId and ImageObservation.ModuleId are consts.
      /// Only consts can be used in switch labels or attribute arguments.
      /// </summary>
      internal static string ModuleId = "esri_mapping";

      internal static class DamlIds
      {
        /// <summary>
        /// This uses the "esri_mapping_" prefix of the mapping module, not this add-in's
        /// "esri_intel_" prefix.
        /// </summary>
        internal const string ExploreTool = "esri_mapping_exploreTool";
      }
    }

    internal static class MilitaryOverlay
    {
      internal static string ModuleId = "esri_intel_militaryOverlay_module";

      internal static class DamlIds
      {
        internal static class Buttons
        {
          /// <summary>
          /// A button ID whose value names the dock pane it shows. The pane's own ID, in DockPanes,
          /// is a different string.
          /// </summary>
          internal const string ShowEditorDockPane = "esri_intel_militaryOverlay_showMilitaryOverlayDockPane";
        }

        internal static class DockPanes
        {
          internal const string EditorDockPane = "esri_intel_militaryOverlay_EditorDockPane";
        }
      }
    }

    internal static class Cursors
    {
      /// <summary>
      /// Relative pack URIs of the form "/Assembly;component/path", which WPF resolves to a
      /// resource inside the named assembly. Each value starts with "/" and ends in ".cur".
      /// </summary>
      internal const string OpenHandPanCursor = "/ArcGIS.Desktop.Resources;component/Cursors/openhand.cur";
      internal const string PanningCursor = "/ArcGIS.Desktop.Resources;component/Cursors/PanDrag.cur";
      internal const string SelectByRectangleCursor = "/ArcGIS.Desktop.Resources;component/Cursors/selectbyrectangle.cur";
      internal const string ZoomCursor = "/ArcGIS.Desktop.Resources;component/Cursors/ZoomIn.cur";
    }

    internal static class DictionaryRendererNames
    {
      /// <summary>
      /// Mil2525bc2 is "mil2525bc2", while Mil2525cb2 has an underscore: "mil2525c_b2". The two
      /// constant names differ only in letter order, so check the values before picking one.
      /// </summary>
      internal const string Mil2525bc2 = "mil2525bc2";
      internal const string Mil2525cb2 = "mil2525c_b2";
      internal const string Mil2525c = "mil2525c";
      internal const string LegacyStandard = "legacy_standard";
    }

    internal static class EditingModule
    {
      /// <summary>
      /// A const module ID. Its value uses "EditingModule" in mixed case, unlike the lower-case
      /// underscore style of most IDs here.
      /// </summary>
      internal const string ModuleId = "esri_editing_EditingModule";

      internal static class DamlIds
      {
        internal static class DockPanes
        {
          /// <summary>
          /// The editing module's own dock pane for creating features, referenced by its framework
          /// ID.
          /// </summary>
          internal const string CreateFeaturesDockPane = "esri_editing_CreateFeaturesDockPane";
        }

        internal static class Sketching
        {
          /// <summary>
          /// FinishSketch and ClearSketch are commands. The three tools after them name the sketch
          /// geometry, but PolylineSketchTool maps to "...SketchLineTool", not "Polyline".
          /// </summary>
          internal const string FinishSketch = "esri_editing_FinishSketch";
          internal const string ClearSketch = "esri_editing_ClearSketch";
          internal const string PointSketchTool = "esri_editing_SketchPointTool";
          internal const string PolylineSketchTool = "esri_editing_SketchLineTool";
          internal const string PolygonSketchTool = "esri_editing_SketchPolygonTool";
        }

        internal static class Ribbon
        {
          /// <summary>
          /// The value is an abbreviation, "DelSelFeaturesBtn", so a search for the full words will
          /// not find it.
          /// </summary>
          internal const string DeleteSelectedFeaturesButton = "esri_editing_DelSelFeaturesBtn";
        }
      }
    }

    internal static class Fonts
    {
      /// <summary>
      /// Font family names exactly as the OS lists them. "Segoe UI" includes the space.
      /// </summary>
      internal const string Arial = "Arial";
      internal const string SegoeUi = "Segoe UI";
    }

    internal static class IIV
    {
      /// <summary>
      /// Lower-case text, not bool values. Code comparing against these compares strings, so "True"
      /// with a capital letter would not match.
      /// </summary>
      internal const string True = "true";
      internal const string False = "false";
      internal const string Folder = "Folder";
    }

    internal static class ImageObservation
    {
      /// <summary>
      /// A const module ID. Its value says "imageryWorkspace" while the class is named
      /// ImageObservation.
      /// </summary>
      internal const string ModuleId = "esri_intel_imageryWorkspace_module";

      internal static class DamlIds
      {
        /// <summary>
        /// Three wizard IDs. The docked and floating dock panes have separate IDs, and the wizard
        /// itself has a third.
        /// </summary>
        internal const string ImageObservationWizardDockPane = "esri_intel_imageObservation_imageObservationWizardDockPane";

        internal const string ImageObservationWizardFloatingDockPane = "esri_intel_imageObservation_imageObservationWizardFloatingDockPane";

        internal const string ImageObservationWizard = "esri_intel_imageObservation_imageObservationWizard";

        internal const string AddObservationLayerDockPane = "esri_intel_imageObservation_addObservationLayerDockPane";

        internal static class States
        {
          /// <summary>
          /// The first value ends in "IsEnabledState". The second is phrased as a disable condition
          /// and ends in "disable...ButtonState". The two states read in opposite senses.
          /// </summary>
          internal const string AddObservationLayerRibbonButtonCapability = "esri_intel_imageryWorkspace_addObservationLayerRibbonIsEnabledState";
          internal const string ObservationWorkbenchRibbonButtonIsDisabled = "esri_intel_imageryWorkspace_disableObservationWorkbenchRibbonButtonState";
        }

        internal static class MapTools
        {
          internal const string ImageryObservationTool = "esri_intel_imagery_observation_tool";
        }
      }

      internal static class PageIds
      {
        /// <summary>
        /// IDs for two wizard pages, one for image selection and one for elevation selection, both
        /// under the imageObservation prefix.
        /// </summary>
        internal const string ImageSelectionPage = "esri_intel_imageObservation_selectImagePage";

        internal const string ElevationSelectionPage = "esri_intel_imageObservation_selectElevationPage";
      }

      internal static class HelpContextIds
      {
        /// <summary>
        /// Held as a digit string, not an integer, so it passes straight into any API that takes a
        /// string ID.
        /// </summary>
        internal const string ImageObservationWizardHelpContextId = "120005433";
      }

      internal static class Registry
      {
        /// <summary>
        /// A registry value name whose text matches its constant name.
        /// </summary>
        internal const string ImageryAddObservationLayerRibbonButton = "ImageryAddObservationLayerRibbonButton";
      }

      internal static class ObservationLayerSchema
      {
        internal static class Aliases
        {
          /// <summary>
          /// The alias has a space, "Analyst Comment", while the field name in Fields has none,
          /// "AnalystComment". Use the field name for schema work and the alias only for display.
          /// </summary>
          internal const string AnalystComment = "Analyst Comment";
        }

        internal static class Fields
        {
          internal const string Label = "Label";
          internal const string AnalystComment = "AnalystComment";
        }
      }
    }

    internal static class KnowledgeGraph
    {
      internal static class DamlIds
      {
        /// <summary>
        /// The value uses the "esri_knowledgeGraph_" prefix, outside the esri_intel_ family.
        /// </summary>
        internal const string NewInvestigationButtonId = "esri_knowledgeGraph_newKnowledgeGraphInvestigation";
      }
    }

    internal static class LinkChart
    {
      /// <summary>
      /// Two different separators. Analysis results use "|" and copied results use ",". Values that
      /// contain the other character stay inside one part.
      /// </summary>
      internal const string AnalysisResultsDelimiter = "|";
      internal const string CopyResultsDelimiter = ",";

      /// <summary>
      /// Written out in full rather than built from Pro.CIMPathEquals, so changing "CIMPATH=" there
      /// would not change these prefixes.
      /// </summary>
      internal const string GraphMLPathPrefix = @"CIMPATH=graphml";
      internal const string FilterValueSetPathPrefix = @"CIMPATH=linkchartfilterselectionset";

      internal static class DocumentInfo
      {
        internal static class BuildNumbers
        {
          internal const Int32 DefaultValue = 28975;

          internal const Int32 DefaultLabelText = 28976;
        }
      }

      internal static class Tools
      {
        /// <summary>
        /// Short tool names. Pan, Zoom and Select have the same text as Timeline.Tools, so a bare
        /// value does not tell which view it came from.
        /// </summary>
        internal const string Select = "Select";
        internal const string Pan = "Pan";
        internal const string Viewer = "Viewer";
        internal const string DrawLink = "DrawLink";
        internal const string Zoom = "Zoom";
        internal const string AnalysisTool = "AnalysisTool";
      }

      internal static class Layouts
      {
        /// <summary>
        /// The four directions are private and are only used to build the public names below.
        /// Callers see finished strings only.
        /// </summary>
        private const string TopToBottom = "TopToBottom";
        private const string BottomToTop = "BottomToTop";
        private const string LeftToRight = "LeftToRight";
        private const string RightToLeft = "RightToLeft";

        internal const string Clustered = "Clustered";

        private const string Hierarchy = "Hierarchy";
        /// <summary>
        /// Constant string concatenation is done at compile time, so the result is still a const.
        /// Hierarchy + "_" + TopToBottom gives "Hierarchy_TopToBottom".
        /// </summary>
        internal const string Hierarchy_TopToBottom = Hierarchy + "_" + TopToBottom;
        internal const string Hierarchy_BottomToTop = Hierarchy + "_" + BottomToTop;
        internal const string Hierarchy_LeftToRight = Hierarchy + "_" + LeftToRight;
        internal const string Hierarchy_RightToLeft = Hierarchy + "_" + RightToLeft;

        /// <summary>
        /// These layouts have no direction variants. Each value is a single literal that matches
        /// its constant name.
        /// </summary>
        internal const string Organic = "Organic";
        internal const string Circular_Default = "Circular_Default";
        internal const string Circular_Substructures = "Circular_Substructures";
        internal const string Organic_Substructures = "Organic_Substructures";
        internal const string Organic_Clustered_Substructures = "Organic_Clustered_Substructures";
        internal const string Organic_Clustered = "Organic_Clustered";

        private const string Tree_Multi_Parent_Tree = "Tree_Multi_Parent_Tree";
        /// <summary>
        /// Same pattern, for example "Tree_Multi_Parent_Tree_LeftToRight".
        /// </summary>
        internal const string Tree_Multi_Parent_Tree_TopToBottom = Tree_Multi_Parent_Tree + "_" + TopToBottom;
        internal const string Tree_Multi_Parent_Tree_BottomToTop = Tree_Multi_Parent_Tree + "_" + BottomToTop;
        internal const string Tree_Multi_Parent_Tree_LeftToRight = Tree_Multi_Parent_Tree + "_" + LeftToRight;
        internal const string Tree_Multi_Parent_Tree_RightToLeft = Tree_Multi_Parent_Tree + "_" + RightToLeft;

        private const string Tree_Mindmap = "Tree_Mindmap";
        internal const string Tree_Mindmap_TopToBottom = Tree_Mindmap + "_" + TopToBottom;
        internal const string Tree_Mindmap_BottomToTop = Tree_Mindmap + "_" + BottomToTop;
        internal const string Tree_Mindmap_LeftToRight = Tree_Mindmap + "_" + LeftToRight;
        internal const string Tree_Mindmap_RightToLeft = Tree_Mindmap + "_" + RightToLeft;

        private const string Tree_Compact = "Tree_Compact";
        /// <summary>
        /// Tree_Compact_RightToLeft works out to "Tree_Compact_RightToLeft".
        /// </summary>
        internal const string Tree_Compact_TopToBottom = Tree_Compact + "_" + TopToBottom;
        internal const string Tree_Compact_BottomToTop = Tree_Compact + "_" + BottomToTop;
        internal const string Tree_Compact_LeftToRight = Tree_Compact + "_" + LeftToRight;
        internal const string Tree_Compact_RightToLeft = Tree_Compact + "_" + RightToLeft;

        /// <summary>
        /// Balloon and radial layouts come in two fixed variants each, with no direction suffix.
        /// </summary>
        internal const string Balloon_Default = "Balloon_Default";
        internal const string Balloon_Ray_Like = "Balloon_Ray_Like";

        internal const string Radial_Default = "Radial_Default";
        internal const string Radial_Dendrogram = "Radial_Dendrogram";

        private const string Hierarchy_Curves = "Hierarchy_Curves";
        /// <summary>
        /// The private base already begins with "Hierarchy_", so this value is
        /// "Hierarchy_Curves_TopToBottom". Any prefix test on "Hierarchy_" also matches the curves
        /// and flowchart layouts.
        /// </summary>
        internal const string Hierarchy_Curves_TopToBottom = Hierarchy_Curves + "_" + TopToBottom;
        internal const string Hierarchy_Curves_BottomToTop = Hierarchy_Curves + "_" + BottomToTop;
        internal const string Hierarchy_Curves_LeftToRight = Hierarchy_Curves + "_" + LeftToRight;
        internal const string Hierarchy_Curves_RightToLeft = Hierarchy_Curves + "_" + RightToLeft;

        private const string Hierarchy_Flowchart = "Hierarchy_Flowchart";
        /// <summary>
        /// For example, "Hierarchy_Flowchart_BottomToTop". This also starts with "Hierarchy_".
        /// </summary>
        internal const string Hierarchy_Flowchart_TopToBottom = Hierarchy_Flowchart + "_" + TopToBottom;
        internal const string Hierarchy_Flowchart_BottomToTop = Hierarchy_Flowchart + "_" + BottomToTop;
        internal const string Hierarchy_Flowchart_LeftToRight = Hierarchy_Flowchart + "_" + LeftToRight;
        internal const string Hierarchy_Flowchart_RightToLeft = Hierarchy_Flowchart + "_" + RightToLeft;
      }

      internal static class LinkPlacement
      {
        /// <summary>
        /// Human-readable values with spaces, "Parallel to Link" and "Perpendicular to Link",
        /// unlike the one-word link effect values below.
        /// </summary>
        internal const string Parallel = "Parallel to Link";
        internal const string Perpendicular = "Perpendicular to Link";
      }

      internal static class LinkEffects
      {
        /// <summary>
        /// Each value equals its constant name. DashDotDot comes after Solid, so the order here is
        /// not alphabetical.
        /// </summary>
        internal const string Dash = "Dash";
        internal const string Dot = "Dot";
        internal const string DashDot = "DashDot";
        internal const string Solid = "Solid";
        internal const string DashDotDot = "DashDotDot";
      }

      internal static class States
      {
        /// <summary>
        /// The pane state uses "linkChart" with a capital C, while the shared states below use all
        /// lower-case "linkchart".
        /// </summary>
        internal const string PaneState = "esri_intel_linkChart_paneState";

        // Because these states span multiple LinkChartMapViews, they need
        // to be unique from each other.
        internal const string IsLocked = "esri_intel_linkchart_is_locked_state";

        /// <summary>
        /// These follow IsLocked's unique naming: each value starts with "esri_intel_linkchart_"
        /// and ends in "_state", except HasAtLeastOneEntityTypeStateID, which uses camel case.
        /// </summary>
        internal const string IsPaused = "esri_intel_linkchart_is_paused_state";
        internal const string HasSelection = "esri_intel_linkchart_has_selection_state";
        internal const string HasNodeSelection = "esri_intel_linkchart_has_node_selection_state";
        internal const string HasLinkSets = "esri_intel_linkchart_has_link_sets_state";
        internal const string HasAtLeastOneEntityTypeStateID = "esri_intel_linkchart_hasAtLeastOneEntityTypeState";

        /// <summary>
        /// The loading state follows the same naming pattern as the other link chart states.
        /// </summary>
        internal const string LinkChartLoading = "esri_intel_linkchart_is_loading_state";

        internal static class TOC
        {
          /// <summary>
          /// These TOC states use the "esri_mapping_" prefix even though they concern link charts.
          /// </summary>
          internal const string LinkChartSelectedStateID = "esri_mapping_LinkChartSelectedState";
          internal const string LinkChartEntitySelectedStateID = "esri_mapping_LinkChartEntitySelectedState";
          internal const string LinkChartRelationshipSelectedStateID = "esri_mapping_LinkChartRelationshipSelectedState";
        }
      }

      internal static class DamlIds
      {
        /// <summary>
        /// The constant names say Create...Type, but the values open the properties pane's node and
        /// link tabs: "...PropertiesNodeTabButton" and "...PropertiesLinkTabButton".
        /// </summary>
        internal const string CreateEntityTypeButtonId = "esri_intel_controls_openLinkChartPropertiesNodeTabButton";

        internal const string CreateRelationshipTypeButtonId = "esri_intel_controls_openLinkChartPropertiesLinkTabButton";

        internal const string LinkChartDrawLinksToolButtonId = "esri_intel_controls_linkChartDrawLinksTool";

        /// <summary>
        /// The draw-links tool and its combo box have separate IDs.
        /// </summary>
        internal const string DrawLinksComboBoxId = "esri_intel_controls_linkChartDrawLinksComboBox";

        internal const string LinkChartSelectToolButtonId = "esri_intel_controls_linkChartSelectTool";

        internal const string LinkChartZoomToolButtonId = "esri_intel_controls_linkChartRectangleZoomButton";

        /// <summary>
        /// Three fixed-zoom buttons share the "esri_intel_controls_linkChartFixedZoom" stem.
        /// </summary>
        internal const string FixedZoomInButtonId = "esri_intel_controls_linkChartFixedZoomInButton";

        internal const string FixedZoomOutButtonId = "esri_intel_controls_linkChartFixedZoomOutButton";

        internal const string FixedZoomFullExtentButtonId = "esri_intel_controls_linkChartFixedZoomFullExtentButton";

        /// <summary>
        /// Lock navigation and plain navigation are separate buttons.
        /// </summary>
        internal const string LinkChartLockNavigateToolButtonId = "esri_intel_controls_linkChartLockNavigationButton";

        internal const string LinkChartNavigateToolButtonId = "esri_intel_controls_linkChartNavigationButton";

        /// <summary>
        /// This has the same value as AnalysisToolButtonId below. Both names resolve to one
        /// framework ID.
        /// </summary>
        internal const string LinkChartAnalysisToolButtonId = "esri_intel_linkChartAnalysisToolButton";

        internal const string ClearSelectionButtonId = "esri_intel_controls_linkChartClearSelectionButton";

        internal const string ExpandSelectionButtonId = "esri_intel_controls_linkChartExpandSelectionButton";

        /// <summary>
        /// The constant is named PlayPause, but the value ends in "LayoutPlayButton".
        /// </summary>
        internal const string PlayPauseButtonId = "esri_intel_controls_linkChartLayoutPlayButton";

        internal const string DisplayLinksOnMapButtonId = "esri_intel_controls_linkChartDisplayLinksOnMapButton";

        internal const string AnalysisToolButtonId = "esri_intel_linkChartAnalysisToolButton";

        /// <summary>
        /// The prefix is "esri_intel_" without "controls_", as with the analysis tool and the
        /// labeling IDs below. Others in this group use "esri_intel_controls_".
        /// </summary>
        internal const string FilterByLinksControlId = "esri_intel_linkChartFilterByLinksControl";

        internal const string ExportButtonId = "esri_intel_controls_linkChartExportButton";

        /// <summary>
        /// The value has an underscore, "new_linkChartButton", where the other IDs here use camel
        /// case.
        /// </summary>
        internal const string NewLinkChartButtonId = "esri_intel_controls_new_linkChartButton";

        /// <summary>
        /// The constant says Enable, but the value says "LabelElements".
        /// </summary>
        internal const string EnableLabelsButtonId = "esri_intel_linkChartLabelElementsButton";

        internal const string LabelFieldComboBoxId = "esri_intel_linkChartLabelComboBox";

        internal const string LabelFontControlId = "esri_intel_linkChartLabelingFontControl";

        /// <summary>
        /// Font size has a combo box plus separate increase and decrease buttons, each with its own
        /// ID.
        /// </summary>
        internal const string LabelFontSizeComboBoxId = "esri_intel_linkChartLabelingFontSizeComboBox";

        internal const string LabelIncreaseFontSizeButtonId = "esri_intel_linkChartLabelingIncreaseSizeButton";

        internal const string LabelDecreaseFontSizeButtonId = "esri_intel_linkChartLabelingDecreaseSizeButton";

        internal const string LabelOrientationComboBoxId = "esri_intel_linkChartLabelOrientationComboBox";

        internal const string LabelFontStyleComboBoxId = "esri_intel_linkChartLabelingFontStyleComboBox";

        /// <summary>
        /// The constant says ComboBox, but the value ends in "ColorPicker".
        /// </summary>
        internal const string LabelColorComboBoxId = "esri_intel_linkChartLabelingColorPicker";
      }
    }

    internal static class ModuleIds
    {
      /// <summary>
      /// IDs of modules outside this add-in, used where those modules are referenced.
      /// </summary>
      internal const string Core = "esri_core_module";
      internal const string GpModule = "esri_geoprocessing_module";
      internal const string Search = "esri_search_module";
      internal const string MissionModule = "esri_mission_module";
      internal const string DataSourceRaster = "esri_datasourcesraster";

      internal static class Intelligence
      {
        /// <summary>
        /// These duplicate the per-feature ModuleId fields as consts. For example, Journal equals
        /// JournalModule.ModuleId. Timeline and LinkChart appear only here, since their classes
        /// have no ModuleId.
        /// </summary>
        internal const string Configuration = "esri_intel_configuration_module";
        internal const string LinkChart = "esri_intel_linkchart_module";
        internal const string Timeline = "esri_intel_timeline_module";
        internal const string Journal = "esri_intel_journal_module";
        internal const string FeatureCreation = "esri_intel_featureCreation_module";
        internal const string MilitaryOverlay = "esri_intel_militaryOverlay_module";
      }
    }

    internal static class Pro
    {
      /// <summary>
      /// The shared "CIMPATH=" prefix. The link chart and timeline path prefixes repeat this text
      /// as literals, not through this constant.
      /// </summary>
      internal const string CIMPathEquals = "CIMPATH=";
      /// <summary>
      /// Both are verbatim strings. InMemoryLocation holds "memory" plus one backslash, and
      /// InMemoryLocationWithBackslash holds "memory" plus two, as the literal reads.
      /// </summary>
      internal const string InMemoryLocation = @"memory\";
      internal const string InMemoryLocationWithBackslash = @"memory\\";
      internal const string ApplicationName = "ArcGIS Pro";
      /// <summary>
      /// Matches the last segment of REGISTRY_LOCATION_ARCGIS. It is a const, unlike
      /// FrameworkApplication.ProductID, which is read when AllSource.Registry is first used.
      /// </summary>
      internal const string ProductId = "ElraVo";
      internal const string ProjectExtension = ".aprx";
      /// <summary>
      /// Package and template extensions sit beside the project extension. Each includes its
      /// leading dot.
      /// </summary>
      internal const string ProjectPackageExtension = ".ppkx";
      internal const string ProjectTemplateExtension = ".aptx";
      /// <summary>
      /// Folder names with no separators, for joining onto a base path.
      /// </summary>
      internal const string ProjectTemplatesLocation = "ProjectTemplates";
      internal const string ArcGISFolderName = "ArcGIS";
    }

    internal static class States
    {
      /// <summary>
      /// Mapping-related states that live under the shared "esri_intel_" prefix rather than a
      /// feature module.
      /// </summary>
      internal const string HasAtLeastOneFeatureLayerStateID = "esri_intel_mapping_hasAtLeastOneFeatureLayerState";
      internal const string HasAtLeastOneStandaloneTableStateID = "esri_intel_mapping_hasAtLeastOneStandaloneTableState";
      /// <summary>
      /// IsAllSourceStateID's value drops the "StateID" pattern used by its neighbours and ends in
      /// "isArcGISAllSource".
      /// </summary>
      internal const string IsAllSourceStateID = "esri_intel_isArcGISAllSource";
      internal const string HasAtLeastOneMapSceneView = "esri_intel_hasAtLeastOneMapSceneViewState";

      internal static class TOC
      {
        /// <summary>
        /// A mapping-module state, with the "esri_mapping_" prefix.
        /// </summary>
        internal const string SingleTOCItemSelectedStateID = "esri_mapping_singleTOCItemSelectedState";
      }
    }

    internal static class Timeline
    {
      /// <summary>
      /// Integer settings for the timeline. As given, the minimum item height of 45 is below both
      /// maximums, 72 and 87.
      /// </summary>
      internal const Int32 TimelineFeatureCountThreshold = 3000;
      internal const Int32 DefaultMaxTemporalItemHeight = 72;
      internal const Int32 DefaultMinTemporalItemHeight = 45;
      internal const Int32 DefaultMaxTemporalItemHeightSummaryView = 87;
      /// <summary>
      /// Built like the link chart path prefixes: "CIMPATH=" followed by a lower-case name, written
      /// out as one literal.
      /// </summary>
      internal const string SelectionSetPathPrefix = @"CIMPATH=timelineselectionset";

      /// <summary>
      /// A plain int, while the values above are declared Int32. Both are the same type.
      /// </summary>
      internal const int SummaryViewTemporalItemMinimumWidth = 4;

      /// <summary>
      /// Declared with String, which is the same type as string.
      /// </summary>
      internal const String ProjectItemType = "Timeline";

      internal static class DamlIds
      {
        /// <summary>
        /// Two viewer IDs. ViewerNextGen is a separate pane view with its own pane state,
        /// States.NextGenPaneState.
        /// </summary>
        internal const string Viewer = "esri_intel_timeline_MapPaneView";

        internal const string ViewerNextGen = "esri_intel_timeline_nextGen_paneView";

        internal static class ContextMenuButtons
        {
          /// <summary>
          /// Each context-menu action has a standalone table version and a layer version.
          /// </summary>
          internal const string StandaloneTableAddToCurrentTimelineButton = "esri_intel_timeline_standaloneTableAddToCurrentTimelineButton";

          internal const string StandaloneTableAddToNewTimelineButton = "esri_intel_timeline_standaloneTableAddToNewTimelineButton";

          /// <summary>
          /// The time-properties buttons use the "esri_intel_controls_" prefix rather than
          /// "esri_intel_timeline_".
          /// </summary>
          internal const string StandaloneTableTimePropertiesButton = "esri_intel_controls_standaloneTableTimePropertiesButton";

          internal const string LayerAddToCurrentTimelineButton = "esri_intel_timeline_layerAddToCurrentTimelineButton";

          internal const string LayerAddToNewTimelineButton = "esri_intel_timeline_layerAddToNewTimelineButton";

          internal const string LayerTimePropertiesButton = "esri_intel_controls_layerTimePropertiesButton";

          /// <summary>
          /// The button that opens the next-gen timeline also uses the controls prefix.
          /// </summary>
          internal const string OpenNextGenTimelineButton = "esri_intel_controls_openTimelineNextGenButton";
        }

        internal static class DockPanes
        {
          /// <summary>
          /// The dock pane that OpenTimespanSymbologyDockPane opens, going by their shared name.
          /// </summary>
          internal const string TimespanSymbology = "esri_intel_timeline_timespanSymbologyDockPane";
        }

        internal static class RibbonButtons
        {
          /// <summary>
          /// Ribbon button IDs. The constant names drop the "Button" or "ToolButton" suffix that
          /// each value carries.
          /// </summary>
          internal const string Select = "esri_intel_timeline_selectToolButton";
          internal const string ClearSelection = "esri_intel_timeline_clearSelectionButton";
          internal const string FullExtent = "esri_intel_timeline_fullExtentButton";
          internal const string Pan = "esri_intel_timeline_panButton";
          internal const string Zoom = "esri_intel_timeline_zoomToolButton";
          internal const string NextFeature = "esri_intel_timeline_nextFeatureButton";
          internal const string PreviousFeature = "esri_intel_timeline_previousFeatureButton";
          internal const string Export = "esri_intel_timeline_exportTimelineButton";
          internal const string AddLayer = "esri_intel_timeline_addLayerButton";
          internal const string ExpandAll = "esri_intel_timeline_expandAllButton";
          internal const string CollapseAll = "esri_intel_timeline_collapseAllButton";
          internal const string CascadeTimespan = "esri_intel_timeline_cascadeTimespanButton";
          internal const string OpenTimespanSymbologyDockPane = "esri_intel_timeline_openTimespanSymbologyDockPaneButton";
          // View Pan and Zoom Tools
          internal const string MapPan = "esri_intel_timeline_mapPanTool";
          /// <summary>
          /// Together with MapPan, these end in "Tool" rather than "Button".
          /// </summary>
          internal const string MapZoom = "esri_intel_timeline_mapZoomTool";
        }
      }

      internal static class PageIds
      {
        /// <summary>
        /// A property page ID with the "esri_mapping_" prefix.
        /// </summary>
        internal const string CategoryDefinitionPage = "esri_mapping_categoryDefinitionTimelineSwimlanePropertyPage";
      }

      internal static class States
      {
        /// <summary>
        /// Separate pane states for the original viewer and the next-gen viewer.
        /// </summary>
        internal const string PaneState = "esri_intel_timeline_paneState";

        internal const string NextGenPaneState = "esri_intel_timeline_nextGenPaneState";

        /// <summary>
        /// The capability state's value ends in "IsEnabledState", like the journal capability
        /// states.
        /// </summary>
        internal const string TimelineCapabilityIsEnabled = "esri_intel_timeline_TimelineCapabilityIsEnabledState";
      }

      internal static class Tools
      {
        /// <summary>
        /// Same text as LinkChart.Tools.Pan, Zoom and Select. A bare value cannot tell which view
        /// it came from.
        /// </summary>
        internal const string Pan = "Pan";
        internal const string Zoom = "Zoom";
        internal const string Select = "Select";
      }

      internal static class UIElementNames
      {
        internal static class TimelineDefaultView
        {
          /// <summary>
          /// Each value equals its constant's name, so renaming the constant without the value
          /// leaves the string unchanged.
          /// </summary>
          internal const string SwimlaneDataTemplateLeftOverLane = "SwimlaneDataTemplateLeftOverLane";
          internal const string SwimlaneDataTemplateAllTemporalItems = "SwimlaneDataTemplateAllTemporalItems";
          internal const string TimelineLayerDataTemplateContentControl = "TimelineLayerDataTemplateContentControl";
        }
      }

      internal static class ViewState
      {
        /// <summary>
        /// The timeline's view-state key, parallel to LinkChartCimViewUriKey ("LinkChartUriKey").
        /// </summary>
        internal const string Uri = "TimelineUriKey";
      }
    }
  }
}
