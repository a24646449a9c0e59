namespace ArcGIS.Desktop.Internal.Catalog.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class WizardsRes {
        private static global::System.Resources.ResourceManager resourceMan;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Catalog.LocalResources.WizardsRes", typeof(WizardsRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.String GetResourceString(global::System.String key, params global::System.String[] tokens) {
            var ci = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            global::System.String res = ResourceManager.GetString(key, ci);
            for (int i = 0; i < tokens.Length; i += 2) {
                res = res.Replace(tokens[i], tokens[i + 1]);
            }
            if (global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    res = global::System.Text.RegularExpressions.Regex.Replace(res, @"\bArcGIS Pro\b", global::ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch {
                }
            }
            return res;
        }
    
        /// <summary>
        ///   Looks up a localized string similar to Business Information Modeling (BIM) File.
        /// </summary>
        public static global::System.String BIMFileLabel {
            get {
                return GetResourceString("BIMFileLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear All.
        /// </summary>
        public static global::System.String Button_ClearAll {
            get {
                return GetResourceString("Button_ClearAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select All.
        /// </summary>
        public static global::System.String Button_SelectAll {
            get {
                return GetResourceString("Button_SelectAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cadastral Fabric.
        /// </summary>
        public static global::System.String CadastralFabricLabel {
            get {
                return GetResourceString("CadastralFabricLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAD Drawing.
        /// </summary>
        public static global::System.String CadDrawingLabel {
            get {
                return GetResourceString("CadDrawingLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Code Value Domain.
        /// </summary>
        public static global::System.String CodedValueDomainLabel {
            get {
                return GetResourceString("CodedValueDomainLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration Keyword.
        /// </summary>
        public static global::System.String ConfigKeyword {
            get {
                return GetResourceString("ConfigKeyword");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The target database has the same name as an item in the import document. The import item will be renamed..
        /// </summary>
        public static global::System.String DatabaseNameConflictToolTip {
            get {
                return GetResourceString("DatabaseNameConflictToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diagram Dataset.
        /// </summary>
        public static global::System.String DiagramDatasetLabel {
            get {
                return GetResourceString("DiagramDatasetLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diagram Folder.
        /// </summary>
        public static global::System.String DiagramFolderLabel {
            get {
                return GetResourceString("DiagramFolderLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain.
        /// </summary>
        public static global::System.String DomainLabel {
            get {
                return GetResourceString("DomainLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The target name cannot be empty..
        /// </summary>
        public static global::System.String EmptyTargetNameToolTip {
            get {
                return GetResourceString("EmptyTargetNameToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error creating a topology in the target workspace..
        /// </summary>
        public static global::System.String Error_CannotCreateTopology {
            get {
                return GetResourceString("Error_CannotCreateTopology");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The import process failed. Please monitor the {0} messages for more details..
        /// </summary>
        public static global::System.String Error_ImportFailedMsg {
            get {
                return GetResourceString("Error_ImportFailedMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to create LAS dataset.
        /// </summary>
        public static global::System.String FailedCreatingLASDataset {
            get {
                return GetResourceString("FailedCreatingLASDataset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature Classes.
        /// </summary>
        public static global::System.String FeatureClasses {
            get {
                return GetResourceString("FeatureClasses");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature Class.
        /// </summary>
        public static global::System.String FeatureClassLabel {
            get {
                return GetResourceString("FeatureClassLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature Dataset.
        /// </summary>
        public static global::System.String UnknownLabel {
            get {
                return GetResourceString("UnknownLabel");
            }
        }
        
        public static global::System.String FeatureDatasetLabel {
            get {
                return GetResourceString("FeatureDatasetLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometric Network.
        /// </summary>
        public static global::System.String GeometricNetworkLabel {
            get {
                return GetResourceString("GeometricNetworkLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a Geometric Network.
        /// </summary>
        public static global::System.String GnToUnAddNetworkButtonLabel {
            get {
                return GetResourceString("GnToUnAddNetworkButtonLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next.
        /// </summary>
        public static global::System.String Next {
            get {
                return GetResourceString("Next");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Previous.
        /// </summary>
        public static global::System.String Previous {
            get {
                return GetResourceString("Previous");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Properties and Options.
        /// </summary>
        public static global::System.String GnToUnPropertiesAndOptions {
            get {
                return GetResourceString("GnToUnPropertiesAndOptions");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standalone Classes.
        /// </summary>
        public static global::System.String GnToUnStandaloneMapping {
            get {
                return GetResourceString("GnToUnStandaloneMapping");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In this step, you can migrate standalone classes. This is optional, but if you do not import them now, you will need to migrate them manually using the .
        /// </summary>
        public static global::System.String GnToUnStepFiveContent {
            get {
                return GetResourceString("GnToUnStepFiveContent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Optional) Migrate standalone classes.
        /// </summary>
        public static global::System.String GnToUnStepFiveLabel {
            get {
                return GetResourceString("GnToUnStepFiveLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In this step, you can configure schema options for your domain networks. Click the  button to review the list of domain networks in your geodatabase to determine if you are migrating existing geometric networks, new tables, or existing tables. The Geometric Network Migration wizard detects your source geometric network automatically and shows you the appropriate utility network version, label, feature dataset, and migration options based on the existing geometric network configuration..
        /// </summary>
        public static global::System.String GnToUnStepFourContent {
            get {
                return GetResourceString("GnToUnStepFourContent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Optional) Modify schema options.
        /// </summary>
        public static global::System.String GnToUnStepFourLabel {
            get {
                return GetResourceString("GnToUnStepFourLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In this step, you can specify the location of the geodatabase where you would like to create your utility network..
        /// </summary>
        public static global::System.String GnToUnStepOneContent {
            get {
                return GetResourceString("GnToUnStepOneContent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click Next to select input.
        /// </summary>
        public static global::System.String GnToUnStepOneLabel {
            get {
                return GetResourceString("GnToUnStepOneLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Optional) Fix geometric network errors.
        /// </summary>
        public static global::System.String GnToUnStepThreeLabel {
            get {
                return GetResourceString("GnToUnStepThreeLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Before proceeding to migrate geometric networks, it is recommended that you review geodatabase errors in your geometric networks. You can decide to address them now using the  wizard. This is optional. Note that the  wizard will run for each geometric network included in the migration. If your geometric network is zoned or has subnetworks, the  wizard will not run for those geometric networks. Those require additional post-migration steps..
        /// </summary>
        public static global::System.String GnToUnStepThreeContent {
            get {
                return GetResourceString("GnToUnStepThreeContent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In this step, you can migrate geometric networks either to a new utility network or to existing domain network. There are some nuances between the two options that are explained in the On the next screen, select the geometric networks that you want to migrate. To see the primary features in your geometric network, expand the geometric network..
        /// </summary>
        public static global::System.String GnToUnStepTwoContent {
            get {
                return GetResourceString("GnToUnStepTwoContent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select input.
        /// </summary>
        public static global::System.String GnToUnStepTwoLabel {
            get {
                return GetResourceString("GnToUnStepTwoLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Summary.
        /// </summary>
        public static global::System.String GnToUnSummary {
            get {
                return GetResourceString("GnToUnSummary");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometric Network Migration.
        /// </summary>
        public static global::System.String GnToUnTitle {
            get {
                return GetResourceString("GnToUnTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain Networks.
        /// </summary>
        public static global::System.String GnToUnUnDomains {
            get {
                return GetResourceString("GnToUnUnDomains");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Utility Network Mapping.
        /// </summary>
        public static global::System.String GnToUnUnMapping {
            get {
                return GetResourceString("GnToUnUnMapping");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The target grid name conflicts with a grid name in the import XML workspace document. The import grid will be renamed..
        /// </summary>
        public static global::System.String GridNameConflictToolTip {
            get {
                return GetResourceString("GridNameConflictToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please wait while Geodatabase schema and data is being imported..
        /// </summary>
        public static global::System.String ImportingProgressorMessage {
            get {
                return GetResourceString("ImportingProgressorMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The target workspace contains a dataset or class with the same name as an item in the import XML workspace document. The import item will be renamed..
        /// </summary>
        public static global::System.String ImportNameConflictToolTip {
            get {
                return GetResourceString("ImportNameConflictToolTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS XML Workspace Contents.
        /// </summary>
        public static global::System.String ImportXMLWorkspaceDocumentInfo {
            get {
                return GetResourceString("ImportXMLWorkspaceDocumentInfo");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error - Invalid XML Workspace Document(s)..
        /// </summary>
        public static global::System.String InvalidXMLWorkspaceMessage {
            get {
                return GetResourceString("InvalidXMLWorkspaceMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Investigation.
        /// </summary>
        public static global::System.String InvestigationLabel {
            get {
                return GetResourceString("InvestigationLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Knowledge Graph.
        /// </summary>
        public static global::System.String KnowledgeGraphLabel {
            get {
                return GetResourceString("KnowledgeGraphLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A name conflict exists in the import XML workspace document. Items with conflicts will be renamed..
        /// </summary>
        public static global::System.String Label_ConflictExists {
            get {
                return GetResourceString("Label_ConflictExists");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter:.
        /// </summary>
        public static global::System.String Label_Filter {
            get {
                return GetResourceString("Label_Filter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data And Schema.
        /// </summary>
        public static global::System.String Label_ImportDataAndSchema {
            get {
                return GetResourceString("Label_ImportDataAndSchema");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        public static global::System.String Label_ImportOptions {
            get {
                return GetResourceString("Label_ImportOptions");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schema.
        /// </summary>
        public static global::System.String Label_ImportSchema {
            get {
                return GetResourceString("Label_ImportSchema");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load Rules.
        /// </summary>
        public static global::System.String Label_LoadRules {
            get {
                return GetResourceString("Label_LoadRules");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Rules.
        /// </summary>
        public static global::System.String Label_SaveRules {
            get {
                return GetResourceString("Label_SaveRules");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the following information to determine which items in the document will be imported..
        /// </summary>
        public static global::System.String Label_SpecifyXML {
            get {
                return GetResourceString("Label_SpecifyXML");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LAS Dataset.
        /// </summary>
        public static global::System.String LasDatasetLabel {
            get {
                return GetResourceString("LasDatasetLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layer File.
        /// </summary>
        public static global::System.String LayerLabel {
            get {
                return GetResourceString("LayerLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout.
        /// </summary>
        public static global::System.String LayoutLabel {
            get {
                return GetResourceString("LayoutLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link Chart.
        /// </summary>
        public static global::System.String LinkChartLabel {
            get {
                return GetResourceString("LinkChartLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Getting name mappings…
        /// </summary>
        public static global::System.String LoadingNameMappingsMessage {
            get {
                return GetResourceString("LoadingNameMappingsMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location Referencing Dataset.
        /// </summary>
        public static global::System.String LocationReferencingDatasetLabel {
            get {
                return GetResourceString("LocationReferencingDatasetLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locator.
        /// </summary>
        public static global::System.String LocatorLabel {
            get {
                return GetResourceString("LocatorLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map.
        /// </summary>
        public static global::System.String MapLabel {
            get {
                return GetResourceString("MapLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mosaic Dataset.
        /// </summary>
        public static global::System.String MosaicDatasetLabel {
            get {
                return GetResourceString("MosaicDatasetLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static global::System.String Name {
            get {
                return GetResourceString("Name");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name Conflicts.
        /// </summary>
        public static global::System.String NameConflicts {
            get {
                return GetResourceString("NameConflicts");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type a source or target name to filter the list.
        /// </summary>
        public static global::System.String NameMappingSearchHint {
            get {
                return GetResourceString("NameMappingSearchHint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network Dataset.
        /// </summary>
        public static global::System.String NetworkDatasetLabel {
            get {
                return GetResourceString("NetworkDatasetLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network Diagram.
        /// </summary>
        public static global::System.String NetworkDiagramLabel {
            get {
                return GetResourceString("NetworkDiagramLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parcel Dataset.
        /// </summary>
        public static global::System.String ParcelDatasetLabel {
            get {
                return GetResourceString("ParcelDatasetLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PlanarGraph.
        /// </summary>
        public static global::System.String PlanarGraphLabel {
            get {
                return GetResourceString("PlanarGraphLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Presentation.
        /// </summary>
        public static global::System.String PresentationLabel {
            get {
                return GetResourceString("PresentationLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating Topology....
        /// </summary>
        public static global::System.String Progressor_CreatingTopology {
            get {
                return GetResourceString("Progressor_CreatingTopology");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Range Domain.
        /// </summary>
        public static global::System.String RangeDomainLabel {
            get {
                return GetResourceString("RangeDomainLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raster Band.
        /// </summary>
        public static global::System.String RasterBandLabel {
            get {
                return GetResourceString("RasterBandLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raster Catalog.
        /// </summary>
        public static global::System.String RasterCatalogLabel {
            get {
                return GetResourceString("RasterCatalogLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raster Dataset.
        /// </summary>
        public static global::System.String RasterDatasetLabel {
            get {
                return GetResourceString("RasterDatasetLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relationship Class.
        /// </summary>
        public static global::System.String RelationshipClassLabel {
            get {
                return GetResourceString("RelationshipClassLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report.
        /// </summary>
        public static global::System.String ReportLabel {
            get {
                return GetResourceString("ReportLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Representation Class.
        /// </summary>
        public static global::System.String RepresentationClassLabel {
            get {
                return GetResourceString("RepresentationClassLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rules.
        /// </summary>
        public static global::System.String Rules {
            get {
                return GetResourceString("Rules");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schematic Dataset.
        /// </summary>
        public static global::System.String SchematicDatasetLabel {
            get {
                return GetResourceString("SchematicDatasetLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source Name.
        /// </summary>
        public static global::System.String SourceName {
            get {
                return GetResourceString("SourceName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standalone Table.
        /// </summary>
        public static global::System.String StandaloneTableLabel {
            get {
                return GetResourceString("StandaloneTableLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Standalone Video.
        /// </summary>
        public static global::System.String StandaloneVideoLabel {
            get {
                return GetResourceString("StandaloneVideoLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Style File.
        /// </summary>
        public static global::System.String StyleLabel {
            get {
                return GetResourceString("StyleLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to _Topology.
        /// </summary>
        public static global::System.String Suffix_TopologyName {
            get {
                return GetResourceString("Suffix_TopologyName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table.
        /// </summary>
        public static global::System.String TableLabel {
            get {
                return GetResourceString("TableLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target Name.
        /// </summary>
        public static global::System.String TargetName {
            get {
                return GetResourceString("TargetName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Terrain.
        /// </summary>
        public static global::System.String TerrainLabel {
            get {
                return GetResourceString("TerrainLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static global::System.String TextLabel {
            get {
                return GetResourceString("TextLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timeline.
        /// </summary>
        public static global::System.String TimelineLabel {
            get {
                return GetResourceString("TimelineLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TIN.
        /// </summary>
        public static global::System.String TinLabel {
            get {
                return GetResourceString("TinLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Importing ArcGIS XML Workspace Document.
        /// </summary>
        public static global::System.String Title_ImportXMLWorkspaceDocument {
            get {
                return GetResourceString("Title_ImportXMLWorkspaceDocument");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected ArcGIS XML Workspace Document.
        /// </summary>
        public static global::System.String Title_SelectXMLWorkspaceDocument {
            get {
                return GetResourceString("Title_SelectXMLWorkspaceDocument");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toolbox.
        /// </summary>
        public static global::System.String ToolboxLabel {
            get {
                return GetResourceString("ToolboxLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Toolboxes.
        /// </summary>
        public static global::System.String ToolLabel {
            get {
                return GetResourceString("ToolLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Topology.
        /// </summary>
        public static global::System.String TopologyLabel {
            get {
                return GetResourceString("TopologyLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Topology Name.
        /// </summary>
        public static global::System.String TopologyName {
            get {
                return GetResourceString("TopologyName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trace Network.
        /// </summary>
        public static global::System.String TraceNetworkLabel {
            get {
                return GetResourceString("TraceNetworkLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static global::System.String Type {
            get {
                return GetResourceString("Type");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Utility Network.
        /// </summary>
        public static global::System.String UtilityNetworkLabel {
            get {
                return GetResourceString("UtilityNetworkLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name you entered already exists. Please specify a new name..
        /// </summary>
        public static global::System.String Validation_NameAlreadyExists {
            get {
                return GetResourceString("Validation_NameAlreadyExists");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finish.
        /// </summary>
        public static global::System.String Finish {
            get {
                return GetResourceString("Finish");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static global::System.String Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learning more about domains.
        /// </summary>
        public static global::System.String GnToUnLearnMoreDomains {
            get {
                return GetResourceString("GnToUnLearnMoreDomains");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page.
        /// </summary>
        public static global::System.String Page {
            get {
                return GetResourceString("Page");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometric networks can have a single source and multiple sinks or a single sink and multiple sources..
        /// </summary>
        public static global::System.String GnToUnSource {
            get {
                return GetResourceString("GnToUnSource");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Utility networks construct sources and sinks from starting points you create programmatically with network events..
        /// </summary>
        public static global::System.String GnToUnSink {
            get {
                return GetResourceString("GnToUnSink");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometric networks with logical configuration are supported..
        /// </summary>
        public static global::System.String GnToUnPartitioned {
            get {
                return GetResourceString("GnToUnPartitioned");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometric networks with subnetworks are not supported..
        /// </summary>
        public static global::System.String GnToUnHierarchical {
            get {
                return GetResourceString("GnToUnHierarchical");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learning more about geodatabase properties.
        /// </summary>
        public static global::System.String GnToUnLearnMoreGeodataProperties {
            get {
                return GetResourceString("GnToUnLearnMoreGeodataProperties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learning more about the Create Utility Network tool.
        /// </summary>
        public static global::System.String GnToUnLearnMoreCreateUn {
            get {
                return GetResourceString("GnToUnLearnMoreCreateUn");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to tool.
        /// </summary>
        public static global::System.String GnToUnGoToTool {
            get {
                return GetResourceString("GnToUnGoToTool");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        public static global::System.String Start {
            get {
                return GetResourceString("Start");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name:.
        /// </summary>
        public static global::System.String GnToUnNameLabel {
            get {
                return GetResourceString("GnToUnNameLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GN mapping:.
        /// </summary>
        public static global::System.String GnToUnGnMappingLabel {
            get {
                return GetResourceString("GnToUnGnMappingLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controller type:.
        /// </summary>
        public static global::System.String GnToUnControllerTypeLabel {
            get {
                return GetResourceString("GnToUnControllerTypeLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tier type:.
        /// </summary>
        public static global::System.String GnToUnTierTypeLabel {
            get {
                return GetResourceString("GnToUnTierTypeLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service area:.
        /// </summary>
        public static global::System.String GnToUnServiceAreaLabel {
            get {
                return GetResourceString("GnToUnServiceAreaLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output:.
        /// </summary>
        public static global::System.String GnToUnOutputLabel {
            get {
                return GetResourceString("GnToUnOutputLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Utility network name:.
        /// </summary>
        public static global::System.String GnToUnUnNameLabel {
            get {
                return GetResourceString("GnToUnUnNameLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature dataset name:.
        /// </summary>
        public static global::System.String GnToUnFeatureDatasetNameLabel {
            get {
                return GetResourceString("GnToUnFeatureDatasetNameLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output name:.
        /// </summary>
        public static global::System.String GnToUnOutputNameLabel {
            get {
                return GetResourceString("GnToUnOutputNameLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Schema options:.
        /// </summary>
        public static global::System.String GnToUnSchemaOptionsLabel {
            get {
                return GetResourceString("GnToUnSchemaOptionsLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Migrate fields:.
        /// </summary>
        public static global::System.String GnToUnMigrateFields {
            get {
                return GetResourceString("GnToUnMigrateFields");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include resources if there are related tables:.
        /// </summary>
        public static global::System.String GnToUnIncludeRelated {
            get {
                return GetResourceString("GnToUnIncludeRelated");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include attachments:.
        /// </summary>
        public static global::System.String GnToUnIncludeAttachments {
            get {
                return GetResourceString("GnToUnIncludeAttachments");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output options:.
        /// </summary>
        public static global::System.String GnToUnOutputOptionsLabel {
            get {
                return GetResourceString("GnToUnOutputOptionsLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load data:.
        /// </summary>
        public static global::System.String GnToUnLoadData {
            get {
                return GetResourceString("GnToUnLoadData");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error analysis:.
        /// </summary>
        public static global::System.String GnToUnErrorAnalysis {
            get {
                return GetResourceString("GnToUnErrorAnalysis");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resolve geodatabase errors:.
        /// </summary>
        public static global::System.String GnToUnResolveGeoErrors {
            get {
                return GetResourceString("GnToUnResolveGeoErrors");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class:.
        /// </summary>
        public static global::System.String GnToUnClassLabel {
            get {
                return GetResourceString("GnToUnClassLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UN type:.
        /// </summary>
        public static global::System.String GnToUnUnTypeLabel {
            get {
                return GetResourceString("GnToUnUnTypeLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controller:.
        /// </summary>
        public static global::System.String GnToUnControllerLabel {
            get {
                return GetResourceString("GnToUnControllerLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Asset group:.
        /// </summary>
        public static global::System.String GnToUnAssetGroupLabel {
            get {
                return GetResourceString("GnToUnAssetGroupLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type field:.
        /// </summary>
        public static global::System.String GnToUnTypeFieldLabel {
            get {
                return GetResourceString("GnToUnTypeFieldLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run.
        /// </summary>
        public static global::System.String Run {
            get {
                return GetResourceString("Run");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Migrating...
        /// </summary>
        public static global::System.String GnToUnMigrating {
            get {
                return GetResourceString("GnToUnMigrating");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The output geodatabase where the utility network will be created..
        /// </summary>
        public static global::System.String GnToUnOutputTooltip {
            get {
                return GetResourceString("GnToUnOutputTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The extent of the service territory..
        /// </summary>
        public static global::System.String GnToUnServiceTerritoryTooltip {
            get {
                return GetResourceString("GnToUnServiceTerritoryTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name of the new utility network..
        /// </summary>
        public static global::System.String GnToUnNetworkNameTooltip {
            get {
                return GetResourceString("GnToUnNetworkNameTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The name of the new feature dataset that will be created to store the utility network..
        /// </summary>
        public static global::System.String GnToUnFeatureDatasetTooltip {
            get {
                return GetResourceString("GnToUnFeatureDatasetTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The feature dataset name cannot be empty. Enter a feature dataset name to continue..
        /// </summary>
        public static global::System.String GnToUnOutputNameTooltip {
            get {
                return GetResourceString("GnToUnOutputNameTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specify the output location where the utility network will be created..
        /// </summary>
        public static global::System.String GnToUnUnMappingTooltip {
            get {
                return GetResourceString("GnToUnUnMappingTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learning more about schema options. Opens in a new window.
        /// </summary>
        public static global::System.String GnToUnLearnMoreOptions {
            get {
                return GetResourceString("GnToUnLearnMoreOptions");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learning more about migrating existing networks. Opens in a new window.
        /// </summary>
        public static global::System.String GnToUnLearnMoreUnMapping {
            get {
                return GetResourceString("GnToUnLearnMoreUnMapping");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learning more about the Migrate Standalone Classes tool. Opens in a new window.
        /// </summary>
        public static global::System.String GnToUnLearnMoreStandaloneMapping {
            get {
                return GetResourceString("GnToUnLearnMoreStandaloneMapping");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Migrates standalone classes.
        /// </summary>
        public static global::System.String GnToUnStandaloneMappingToolip {
            get {
                return GetResourceString("GnToUnStandaloneMappingToolip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imports data and rules..
        /// </summary>
        public static global::System.String GnToUnLoadDataTooltip {
            get {
                return GetResourceString("GnToUnLoadDataTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fields in the source classes will be migrated to the target classes. If the geodatabase has multiple classes that have the same field name, a single field will be created for the migration..
        /// </summary>
        public static global::System.String GnToUnMergeFieldsTooltip {
            get {
                return GetResourceString("GnToUnMergeFieldsTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Includes related non-spatial tables..
        /// </summary>
        public static global::System.String GnToUnRelatedClassTooltip {
            get {
                return GetResourceString("GnToUnRelatedClassTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Migrates attachments stored in the database.
        /// </summary>
        public static global::System.String GnToUnIncludeAttachmentsTooltip {
            get {
                return GetResourceString("GnToUnIncludeAttachmentsTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unversions and compresses the source geodatabase..
        /// </summary>
        public static global::System.String GnToUnUnVersionTooltip {
            get {
                return GetResourceString("GnToUnUnVersionTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location of the source data to be migrated:.
        /// </summary>
        public static global::System.String GnToUnUnVersion {
            get {
                return GetResourceString("GnToUnUnVersion");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add feature class.
        /// </summary>
        public static global::System.String GnToUnAddFeatureClassButtonLabel {
            get {
                return GetResourceString("GnToUnAddFeatureClassButtonLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add class.
        /// </summary>
        public static global::System.String GnToUnAddClassButtonLabel {
            get {
                return GetResourceString("GnToUnAddClassButtonLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Domain networks include one or more feature classes with associated nonspatial tables. Expand the domain network to see the feature class and table information..
        /// </summary>
        public static global::System.String GnToUnDomainNetworksExplanation {
            get {
                return GetResourceString("GnToUnDomainNetworksExplanation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This pane provides a summary of the utility network information detected from input geometric networks. If necessary, you can modify the utility network name or the schema options for migration..
        /// </summary>
        public static global::System.String GnToUnPropertiesExplanation {
            get {
                return GetResourceString("GnToUnPropertiesExplanation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verify sources and targets in your network..
        /// </summary>
        public static global::System.String GnToUnUnMappingExplanation {
            get {
                return GetResourceString("GnToUnUnMappingExplanation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Source classes:.
        /// </summary>
        public static global::System.String GnToUnSourceClassLabel {
            get {
                return GetResourceString("GnToUnSourceClassLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press Next to go to the optional step of migrating standalone classes..
        /// </summary>
        public static global::System.String GnToUnStandaloneClassesExplanation {
            get {
                return GetResourceString("GnToUnStandaloneClassesExplanation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Once you finish this step of the wizard, you can preview your utility network. If everything looks right, you can create your network..
        /// </summary>
        public static global::System.String GnToUnSummaryExplanation {
            get {
                return GetResourceString("GnToUnSummaryExplanation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current:.
        /// </summary>
        public static global::System.String Current {
            get {
                return GetResourceString("Current");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network structure:.
        /// </summary>
        public static global::System.String GnToUnStructure {
            get {
                return GetResourceString("GnToUnStructure");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add geometric network.
        /// </summary>
        public static global::System.String GnToUnAddGeometricNetwork {
            get {
                return GetResourceString("GnToUnAddGeometricNetwork");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add domain network.
        /// </summary>
        public static global::System.String GnToUnAddDomainNetwork {
            get {
                return GetResourceString("GnToUnAddDomainNetwork");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Learning more about migrating existing or new networks. Opens in a new window.
        /// </summary>
        public static global::System.String GnToUnLearnMoreMigrateExisting {
            get {
                return GetResourceString("GnToUnLearnMoreMigrateExisting");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Utility network version:.
        /// </summary>
        public static global::System.String GnToUnUtilityNetworkVersion {
            get {
                return GetResourceString("GnToUnUtilityNetworkVersion");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The geometric network &quot;{0}&quot; has already been added..
        /// </summary>
        public static global::System.String GnToUnNetworkAlreadyAddedMessage {
            get {
                return GetResourceString("GnToUnNetworkAlreadyAddedMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table &quot;{0}&quot; has already been selected..
        /// </summary>
        public static global::System.String GnToUnTablesAlreadyAddedMessage {
            get {
                return GetResourceString("GnToUnTablesAlreadyAddedMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A domain network name is required..
        /// </summary>
        public static global::System.String GnToUnDomainNameRequiredError {
            get {
                return GetResourceString("GnToUnDomainNameRequiredError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A domain network named &quot;{0}&quot; already exists in this utility network..
        /// </summary>
        public static global::System.String GnToUnDuplicateDomainNameError {
            get {
                return GetResourceString("GnToUnDuplicateDomainNameError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A utility network name is required..
        /// </summary>
        public static global::System.String GnToUnUtilityNetworkNameRequiredError {
            get {
                return GetResourceString("GnToUnUtilityNetworkNameRequiredError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A feature dataset name is required..
        /// </summary>
        public static global::System.String GnToUnFeatureDatasetNameRequiredError {
            get {
                return GetResourceString("GnToUnFeatureDatasetNameRequiredError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter an output name..
        /// </summary>
        public static global::System.String GnToUnOutputNameRequiredError {
            get {
                return GetResourceString("GnToUnOutputNameRequiredError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select an output location..
        /// </summary>
        public static global::System.String GnToUnOutputLocationRequiredError {
            get {
                return GetResourceString("GnToUnOutputLocationRequiredError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a service area..
        /// </summary>
        public static global::System.String GnToUnServiceAreaRequiredError {
            get {
                return GetResourceString("GnToUnServiceAreaRequiredError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a target class..
        /// </summary>
        public static global::System.String GnToUnTargetClassRequiredError {
            get {
                return GetResourceString("GnToUnTargetClassRequiredError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometric Network Migration.
        /// </summary>
        public static global::System.String GnToUnErrorDialogTitle {
            get {
                return GetResourceString("GnToUnErrorDialogTitle");
            }
        }
    }
}
