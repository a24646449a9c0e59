namespace ArcGIS.Desktop.Internal.Catalog.LocalResources {
    using System;
    using ArcGIS.Desktop.Internal.Catalog.Properties;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class BaseNetworkPropertiesViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Catalog.LocalResources.BaseNetworkPropertiesViewRes", typeof(BaseNetworkPropertiesViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string str = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i+=2)
            {
                str = str.Replace(tokens[i], tokens[i+1]);
            }

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    str = System.Text.RegularExpressions.Regex.Replace(str, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }

            return str;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Over Aggregated Lines For Subnet Lines.
        /// </summary>
        public static string AggregatedLinesForSubnetLine {
            get {
                return GetResourceString("AggregatedLinesForSubnetLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alias name.
        /// </summary>
        public static string AliasName {
            get {
                return GetResourceString("AliasName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Any Vertex.
        /// </summary>
        public static string AnyVertex {
            get {
                return GetResourceString("AnyVertex");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Asset group name.
        /// </summary>
        public static string AssetGroupName {
            get {
                return GetResourceString("AssetGroupName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Asset type name.
        /// </summary>
        public static string AssetTypeName {
            get {
                return GetResourceString("AssetTypeName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deletion semantics.
        /// </summary>
        public static string AssociationDeletionSemantics {
            get {
                return GetResourceString("AssociationDeletionSemantics");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Role For The Association Table.
        /// </summary>
        public static string AssociationRole {
            get {
                return GetResourceString("AssociationRole");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cascade.
        /// </summary>
        public static string Cascade {
            get {
                return GetResourceString("Cascade");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Categories.
        /// </summary>
        public static string Categories {
            get {
                return GetResourceString("Categories");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        public static string Category {
            get {
                return GetResourceString("Category");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Container.
        /// </summary>
        public static string Container {
            get {
                return GetResourceString("Container");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Container Split Policy.
        /// </summary>
        public static string ContainerSplitPolicy {
            get {
                return GetResourceString("ContainerSplitPolicy");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Container View Scale.
        /// </summary>
        public static string ContainerViewScale {
            get {
                return GetResourceString("ContainerViewScale");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created Time.
        /// </summary>
        public static string CreatedTime {
            get {
                return GetResourceString("CreatedTime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created With ArcGIS Pro Release.
        /// </summary>
        public static string CreatedWithElraVoRelease {
            get {
                return GetResourceString("CreatedWithElraVoRelease");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string Description {
            get {
                return GetResourceString("Description");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diagram Storage.
        /// </summary>
        public static string DiagramStorage {
            get {
                return GetResourceString("DiagramStorage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diagram Templates.
        /// </summary>
        public static string DiagramTemplates {
            get {
                return GetResourceString("DiagramTemplates");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Directionality.
        /// </summary>
        public static string DirectionalityModel {
            get {
                return GetResourceString("DirectionalityModel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dirty Area Count.
        /// </summary>
        public static string DirtyAreaCount {
            get {
                return GetResourceString("DirtyAreaCount");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disabled.
        /// </summary>
        public static string Disabled {
            get {
                return GetResourceString("Disabled");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disable Topology Duration.
        /// </summary>
        public static string DisableTopologyDuration {
            get {
                return GetResourceString("DisableTopologyDuration");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disable Topology Time.
        /// </summary>
        public static string DisableTopologyTime {
            get {
                return GetResourceString("DisableTopologyTime");
            }
        }

        public static string DoNotSplitContent {
            get {
                return GetResourceString("DoNotSplitContent");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enabled.
        /// </summary>
        public static string Enabled {
            get {
                return GetResourceString("Enabled");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enable Topology Duration.
        /// </summary>
        public static string EnableTopologyDuration {
            get {
                return GetResourceString("EnableTopologyDuration");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enable Topology Time.
        /// </summary>
        public static string EnableTopologyTime {
            get {
                return GetResourceString("EnableTopologyTime");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to End Vertex.
        /// </summary>
        public static string EndVertex {
            get {
                return GetResourceString("EndVertex");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extend Diagram Area.
        /// </summary>
        public static string ExtendDiagram {
            get {
                return GetResourceString("ExtendDiagram");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to False.
        /// </summary>
        public static string False {
            get {
                return GetResourceString("False");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full Validate Duration.
        /// </summary>
        public static string FullValidateTopologyDuration {
            get {
                return GetResourceString("FullValidateTopologyDuration");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full Validate Time.
        /// </summary>
        public static string FullValidateTopologyTime {
            get {
                return GetResourceString("FullValidateTopologyTime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string General {
            get {
                return GetResourceString("General");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hierarchical.
        /// </summary>
        public static string Hierarchical {
            get {
                return GetResourceString("Hierarchical");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Background Import Clean.
        /// </summary>
        public static string ImportCircuitsAsClean {
            get {
                return GetResourceString("ImportCircuitsAsClean");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initial Enable Topology Duration.
        /// </summary>
        public static string InitialEnableTopologyDuration {
            get {
                return GetResourceString("InitialEnableTopologyDuration");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initial Enable Topology Time.
        /// </summary>
        public static string InitialEnableTopologyTime {
            get {
                return GetResourceString("InitialEnableTopologyTime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Enabled.
        /// </summary>
        public static string IsEnabled {
            get {
                return GetResourceString("IsEnabled");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is System.
        /// </summary>
        public static string IsSystem {
            get {
                return GetResourceString("IsSystem");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Modified Time.
        /// </summary>
        public static string LastModifiedTime {
            get {
                return GetResourceString("LastModifiedTime");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line Error Count.
        /// </summary>
        public static string LineErrorCount {
            get {
                return GetResourceString("LineErrorCount");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mesh.
        /// </summary>
        public static string Mesh {
            get {
                return GetResourceString("Mesh");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string Name {
            get {
                return GetResourceString("Name");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network.
        /// </summary>
        public static string Network {
            get {
                return GetResourceString("Network");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edge-Junction Connectivity Policy.
        /// </summary>
        public static string NetworkEdgeConnectivityPolicy {
            get {
                return GetResourceString("NetworkEdgeConnectivityPolicy");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Network Topology.
        /// </summary>
        public static string NetworkTopology {
            get {
                return GetResourceString("NetworkTopology");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string No {
            get {
                return GetResourceString("No");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        public static string None {
            get {
                return GetResourceString("None");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Partial Validate Duration.
        /// </summary>
        public static string PartialValidateTopologyDuration {
            get {
                return GetResourceString("PartialValidateTopologyDuration");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Partial Validate Time.
        /// </summary>
        public static string PartialValidateTopologyTime {
            get {
                return GetResourceString("PartialValidateTopologyTime");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Partitioned.
        /// </summary>
        public static string Partitioned {
            get {
                return GetResourceString("Partitioned");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Point Error Count.
        /// </summary>
        public static string PointErrorCount {
            get {
                return GetResourceString("PointErrorCount");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Policy.
        /// </summary>
        public static string Policy {
            get {
                return GetResourceString("Policy");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Polygon Error Count.
        /// </summary>
        public static string PolygonErrorCount {
            get {
                return GetResourceString("PolygonErrorCount");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Portal Utility Network Owner.
        /// </summary>
        public static string PortalUtilityNetworkOwner {
            get {
                return GetResourceString("PortalUtilityNetworkOwner");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Radial.
        /// </summary>
        public static string Radial {
            get {
                return GetResourceString("Radial");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restricted.
        /// </summary>
        public static string Restricted {
            get {
                return GetResourceString("Restricted");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rules.
        /// </summary>
        public static string Rules {
            get {
                return GetResourceString("Rules");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set To None.
        /// </summary>
        public static string SetToNone {
            get {
                return GetResourceString("SetToNone");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Share Circuit Locations.
        /// </summary>
        public static string ShareCircuitLocations {
            get {
                return GetResourceString("ShareCircuitLocations");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show Defaults.
        /// </summary>
        public static string ShowDefaults {
            get {
                return GetResourceString("ShowDefaults");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single Terminal.
        /// </summary>
        public static string SingleTerminal {
            get {
                return GetResourceString("SingleTerminal");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split Container Content.
        /// </summary>
        public static string SplitContent {
            get {
                return GetResourceString("SplitContent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Structure.
        /// </summary>
        public static string Structure {
            get {
                return GetResourceString("Structure");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subnetwork Controller Class.
        /// </summary>
        public static string SubnetworkControllerType {
            get {
                return GetResourceString("SubnetworkControllerType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subnetwork Field Name.
        /// </summary>
        public static string SubnetworkFieldName {
            get {
                return GetResourceString("SubnetworkFieldName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Build Disjoint Subnetworks.
        /// </summary>
        public static string SupportDisjointSubnetworks {
            get {
                return GetResourceString("SupportDisjointSubnetworks");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Terminal Configuration Name.
        /// </summary>
        public static string TerminalConfigurationName {
            get {
                return GetResourceString("TerminalConfigurationName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Terminal Configurations.
        /// </summary>
        public static string TerminalConfigurations {
            get {
                return GetResourceString("TerminalConfigurations");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Terminals will be registered with full terminal ID names. Upstream terminal is indicated in the terminal name.
        /// </summary>
        public static string TerminalsIDNameUpstreamTerminal {
            get {
                return GetResourceString("TerminalsIDNameUpstreamTerminal");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tier Definition.
        /// </summary>
        public static string TierDefinition {
            get {
                return GetResourceString("TierDefinition");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tier Group Name.
        /// </summary>
        public static string TierGroupName {
            get {
                return GetResourceString("TierGroupName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tier Groups.
        /// </summary>
        public static string TierGroups {
            get {
                return GetResourceString("TierGroups");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tier Name.
        /// </summary>
        public static string TierName {
            get {
                return GetResourceString("TierName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Precedence.
        /// </summary>
        public static string TierRank {
            get {
                return GetResourceString("TierRank");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tiers.
        /// </summary>
        public static string Tiers {
            get {
                return GetResourceString("Tiers");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tier Topology Type.
        /// </summary>
        public static string TierTopologyType {
            get {
                return GetResourceString("TierTopologyType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trace Configuration.
        /// </summary>
        public static string TraceConfiguration {
            get {
                return GetResourceString("TraceConfiguration");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to True.
        /// </summary>
        public static string True {
            get {
                return GetResourceString("True");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Upgraded.
        /// </summary>
        public static string Upgraded {
            get {
                return GetResourceString("Upgraded");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        public static string UtilityNetworkVersion {
            get {
                return GetResourceString("UtilityNetworkVersion");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid Devices.
        /// </summary>
        public static string ValidDevices {
            get {
                return GetResourceString("ValidDevices");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid Lines.
        /// </summary>
        public static string ValidLines {
            get {
                return GetResourceString("ValidLines");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid Paths.
        /// </summary>
        public static string ValidPaths {
            get {
                return GetResourceString("ValidPaths");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid Subnetwork Controllers.
        /// </summary>
        public static string ValidSubnetworkControllers {
            get {
                return GetResourceString("ValidSubnetworkControllers");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        public static string Yes {
            get {
                return GetResourceString("Yes");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apportionable.
        /// </summary>
        public static string Apportionable {
            get {
                return GetResourceString("Apportionable");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Assignments.
        /// </summary>
        public static string Assignments {
            get {
                return GetResourceString("Assignments");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Attribute Name.
        /// </summary>
        public static string AttributeName {
            get {
                return GetResourceString("AttributeName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attributes.
        /// </summary>
        public static string Attributes {
            get {
                return GetResourceString("Attributes");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Attributes and Assignments.
        /// </summary>
        public static string AttributesAndAssignments {
            get {
                return GetResourceString("AttributesAndAssignments");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to BigInteger.
        /// </summary>
        public static string BigInteger {
            get {
                return GetResourceString("BigInteger");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Boolean.
        /// </summary>
        public static string Boolean {
            get {
                return GetResourceString("Boolean");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Class Name.
        /// </summary>
        public static string ClassName {
            get {
                return GetResourceString("ClassName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        public static string Date {
            get {
                return GetResourceString("Date");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Domain Name.
        /// </summary>
        public static string DomainName {
            get {
                return GetResourceString("DomainName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Double.
        /// </summary>
        public static string Double {
            get {
                return GetResourceString("Double");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Field Name.
        /// </summary>
        public static string FieldName {
            get {
                return GetResourceString("FieldName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Field Type.
        /// </summary>
        public static string FieldType {
            get {
                return GetResourceString("FieldType");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Float.
        /// </summary>
        public static string Float {
            get {
                return GetResourceString("Float");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Inline Bit Size.
        /// </summary>
        public static string InlineBitSize {
            get {
                return GetResourceString("InlineBitSize");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Integer.
        /// </summary>
        public static string Integer {
            get {
                return GetResourceString("Integer");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Long.
        /// </summary>
        public static string Long {
            get {
                return GetResourceString("Long");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Network Attribute To Substitute.
        /// </summary>
        public static string NetworkAttributeToSubstitute {
            get {
                return GetResourceString("NetworkAttributeToSubstitute");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nullable.
        /// </summary>
        public static string Nullable {
            get {
                return GetResourceString("Nullable");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Container Asset Group.
        /// </summary>
        public static string ContainerAssetGroup {
            get {
                return GetResourceString("ContainerAssetGroup");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Container Asset Type.
        /// </summary>
        public static string ContainerAssetType {
            get {
                return GetResourceString("ContainerAssetType");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Container Class.
        /// </summary>
        public static string ContainerClass {
            get {
                return GetResourceString("ContainerClass");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Containment.
        /// </summary>
        public static string Containment {
            get {
                return GetResourceString("Containment");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Content Asset Group.
        /// </summary>
        public static string ContentAssetGroup {
            get {
                return GetResourceString("ContentAssetGroup");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Content Asset Type.
        /// </summary>
        public static string ContentAssetType {
            get {
                return GetResourceString("ContentAssetType");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Content Class.
        /// </summary>
        public static string ContentClass {
            get {
                return GetResourceString("ContentClass");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edge-Junction Connectivity.
        /// </summary>
        public static string EdgeJunctionEdgeConnectivity {
            get {
                return GetResourceString("EdgeJunctionEdgeConnectivity");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to From Asset Group.
        /// </summary>
        public static string FromAssetGroup {
            get {
                return GetResourceString("FromAssetGroup");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to From Asset Type.
        /// </summary>
        public static string FromAssetType {
            get {
                return GetResourceString("FromAssetType");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to From Class.
        /// </summary>
        public static string FromClass {
            get {
                return GetResourceString("FromClass");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to From Terminal.
        /// </summary>
        public static string FromTerminal {
            get {
                return GetResourceString("FromTerminal");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ID.
        /// </summary>
        public static string ID {
            get {
                return GetResourceString("ID");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Junction-Edge Connectivity.
        /// </summary>
        public static string JunctionEdgeConnectivity {
            get {
                return GetResourceString("JunctionEdgeConnectivity");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Junction-Junction Connectivity.
        /// </summary>
        public static string JunctionJunctionConnectivity {
            get {
                return GetResourceString("JunctionJunctionConnectivity");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sort By.
        /// </summary>
        public static string SortBy {
            get {
                return GetResourceString("SortBy");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Structural Attachment.
        /// </summary>
        public static string StructuralAttachment {
            get {
                return GetResourceString("StructuralAttachment");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To Asset Group.
        /// </summary>
        public static string ToAssetGroup {
            get {
                return GetResourceString("ToAssetGroup");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To Asset Type.
        /// </summary>
        public static string ToAssetType {
            get {
                return GetResourceString("ToAssetType");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To Class.
        /// </summary>
        public static string ToClass {
            get {
                return GetResourceString("ToClass");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To Terminal.
        /// </summary>
        public static string ToTerminal {
            get {
                return GetResourceString("ToTerminal");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Via Asset Group.
        /// </summary>
        public static string ViaAssetGroup {
            get {
                return GetResourceString("ViaAssetGroup");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Via Asset Type.
        /// </summary>
        public static string ViaAssetType {
            get {
                return GetResourceString("ViaAssetType");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Via Class.
        /// </summary>
        public static string ViaClass {
            get {
                return GetResourceString("ViaClass");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Via Terminal.
        /// </summary>
        public static string ViaTerminal {
            get {
                return GetResourceString("ViaTerminal");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Container Class,  Asset Group, Asset Type (A to Z).
        /// </summary>
        public static string ContainerClassAssetGroupAssetTypeAscending {
            get {
                return GetResourceString("ContainerClassAssetGroupAssetTypeAscending");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Container Class,  Asset Group, Asset Type (Z to A).
        /// </summary>
        public static string ContainerClassAssetGroupAssetTypeDescending {
            get {
                return GetResourceString("ContainerClassAssetGroupAssetTypeDescending");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Content Class,  Asset Group, Asset Type (A to Z).
        /// </summary>
        public static string ContentClassAssetGroupAssetTypeAscending {
            get {
                return GetResourceString("ContentClassAssetGroupAssetTypeAscending");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Content Class,  Asset Group, Asset Type (Z to A).
        /// </summary>
        public static string ContentClassAssetGroupAssetTypeDescending {
            get {
                return GetResourceString("ContentClassAssetGroupAssetTypeDescending");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to From Class,  From Asset Group, From Asset Type (A to Z).
        /// </summary>
        public static string FromClassAssetGroupAssetTypeAscending {
            get {
                return GetResourceString("FromClassAssetGroupAssetTypeAscending");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to From Class,  From Asset Group, From Asset Type (Z to A).
        /// </summary>
        public static string FromClassAssetGroupAssetTypeDescending {
            get {
                return GetResourceString("FromClassAssetGroupAssetTypeDescending");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To Class,  To Asset Group, To Asset Type (A to Z).
        /// </summary>
        public static string ToClassAssetGroupAssetTypeAscending {
            get {
                return GetResourceString("ToClassAssetGroupAssetTypeAscending");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to To Class,  To Asset Group, To Asset Type (Z to A).
        /// </summary>
        public static string ToClassAssetGroupAssetTypeDescending {
            get {
                return GetResourceString("ToClassAssetGroupAssetTypeDescending");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Via Class,  Via Asset Group, Via Asset Type (A to Z).
        /// </summary>
        public static string ViaClassAssetGroupAssetTypeAscending {
            get {
                return GetResourceString("ViaClassAssetGroupAssetTypeAscending");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Via Class,  Via Asset Group, Via Asset Type (Z to A).
        /// </summary>
        public static string ViaClassAssetGroupAssetTypeDescending {
            get {
                return GetResourceString("ViaClassAssetGroupAssetTypeDescending");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ID (Default).
        /// </summary>
        public static string IDDefault {
            get {
                return GetResourceString("IDDefault");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Last Modified Time of Connectivity Changes.
        /// </summary>
        public static string LastUpdateIsConnectedTime {
            get {
                return GetResourceString("LastUpdateIsConnectedTime");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        public static string TraceNetworkVersion {
            get {
                return GetResourceString("TraceNetworkVersion");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Simple Edge.
        /// </summary>
        public static string SimpleEdge {
            get {
                return GetResourceString("SimpleEdge");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Junction.
        /// </summary>
        public static string Junction {
            get {
                return GetResourceString("Junction");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Complex Edge.
        /// </summary>
        public static string ComplexEdge {
            get {
                return GetResourceString("ComplexEdge");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Participating Classes.
        /// </summary>
        public static string ParticipatingClasses {
            get {
                return GetResourceString("ParticipatingClasses");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        public static string Unknown {
            get {
                return GetResourceString("Unknown");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edges Count.
        /// </summary>
        public static string EdgesCount {
            get {
                return GetResourceString("EdgesCount");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Junction Count.
        /// </summary>
        public static string JunctionCount {
            get {
                return GetResourceString("JunctionCount");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update Subnetwork Policy.
        /// </summary>
        public static string UpdateSubnetworkPolicy {
            get {
                return GetResourceString("UpdateSubnetworkPolicy");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edges.
        /// </summary>
        public static string ValidEdgeObjects {
            get {
                return GetResourceString("ValidEdgeObjects");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Junctions.
        /// </summary>
        public static string ValidJunctionObjects {
            get {
                return GetResourceString("ValidJunctionObjects");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Valid Junctions.
        /// </summary>
        public static string ValidJunctions {
            get {
                return GetResourceString("ValidJunctions");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Edge Features With Errors.
        /// </summary>
        public static string LineFeaturesWithErrors {
            get {
                return GetResourceString("LineFeaturesWithErrors");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Junction Features With Errors.
        /// </summary>
        public static string PointFeaturesWithErrors {
            get {
                return GetResourceString("PointFeaturesWithErrors");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Area Features With Errors.
        /// </summary>
        public static string PolygonFeaturesWithErrors {
            get {
                return GetResourceString("PolygonFeaturesWithErrors");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Non-Spatial Features With Errors.
        /// </summary>
        public static string NonSpatialFeaturesWithErrors {
            get {
                return GetResourceString("NonSpatialFeaturesWithErrors");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Portal Trace Network Owner.
        /// </summary>
        public static string PortalTraceNetworkOwner {
            get {
                return GetResourceString("PortalTraceNetworkOwner");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Trace Configurations.
        /// </summary>
        public static string TraceConfigurations {
            get {
                return GetResourceString("TraceConfigurations");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created By.
        /// </summary>
        public static string TraceConfigurationsCreatorColumn {
            get {
                return GetResourceString("TraceConfigurationsCreatorColumn");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tags.
        /// </summary>
        public static string TraceConfigurationsTagsColumn {
            get {
                return GetResourceString("TraceConfigurationsTagsColumn");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Minimum Client Version.
        /// </summary>
        public static string MinimumClientVersion {
            get {
                return GetResourceString("MinimumClientVersion");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cluster Keys.
        /// </summary>
        public static string ClusterKeys {
            get {
                return GetResourceString("ClusterKeys");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Partition ID Size.
        /// </summary>
        public static string PartitionIDSize {
            get {
                return GetResourceString("PartitionIDSize");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Keep Edge Vertices.
        /// </summary>
        public static string KeepEdgeVertices {
            get {
                return GetResourceString("KeepEdgeVertices");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove Linear Containers.
        /// </summary>
        public static string RemoveLinearContainers {
            get {
                return GetResourceString("RemoveLinearContainers");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Persist Aggregations.
        /// </summary>
        public static string PersistAggregations {
            get {
                return GetResourceString("PersistAggregations");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Layer Definitions Sharing.
        /// </summary>
        public static string LayerDefinitionsSharing {
            get {
                return GetResourceString("LayerDefinitionsSharing");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Associated Telecom Domain.
        /// </summary>
        public static string AssociatedTelecomDomain {
            get {
                return GetResourceString("AssociatedTelecomDomain");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to String.
        /// </summary>
        public static string String {
            get {
                return GetResourceString("String");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User Attributes Marking Circuits Dirty.
        /// </summary>
        public static string UserAttributesMarkingCircuitsDirty {
            get {
                return GetResourceString("UserAttributesMarkingCircuitsDirty");
            }
        }

        public static string MaxWavelengths {
            get {
                return GetResourceString("MaxWavelengths");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wavelength Scheme Name.
        /// </summary>
        public static string WavelengthSchemeName {
            get {
                return GetResourceString("WavelengthSchemeName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wavelengths.
        /// </summary>
        public static string Wavelengths {
            get {
                return GetResourceString("Wavelengths");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Wavelength Schemes.
        /// </summary>
        public static string WavelengthSchemes {
            get {
                return GetResourceString("WavelengthSchemes");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color Scheme Name.
        /// </summary>
        public static string ColorSchemeName {
            get {
                return GetResourceString("ColorSchemeName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group Delimiter.
        /// </summary>
        public static string GroupDelimiter {
            get {
                return GetResourceString("GroupDelimiter");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Levels.
        /// </summary>
        public static string Levels {
            get {
                return GetResourceString("Levels");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group Level.
        /// </summary>
        public static string GroupLevel {
            get {
                return GetResourceString("GroupLevel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Group Name.
        /// </summary>
        public static string GroupName {
            get {
                return GetResourceString("GroupName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Labels.
        /// </summary>
        public static string Labels {
            get {
                return GetResourceString("Labels");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Capacity.
        /// </summary>
        public static string Capacity {
            get {
                return GetResourceString("Capacity");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delimiter.
        /// </summary>
        public static string Delimiter {
            get {
                return GetResourceString("Delimiter");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Circuit Properties.
        /// </summary>
        public static string CircuitProperties {
            get {
                return GetResourceString("CircuitProperties");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Telecom Object Divide Policy.
        /// </summary>
        public static string TelecomObjectDividePolicy {
            get {
                return GetResourceString("TelecomObjectDividePolicy");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Telecom Object Combine Policy.
        /// </summary>
        public static string TelecomObjectCombinePolicy {
            get {
                return GetResourceString("TelecomObjectCombinePolicy");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Color Sets.
        /// </summary>
        public static string ColorSets {
            get {
                return GetResourceString("ColorSets");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Color Set Name.
        /// </summary>
        public static string ColorSetName {
            get {
                return GetResourceString("ColorSetName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Color Code Name.
        /// </summary>
        public static string ColorCodeName {
            get {
                return GetResourceString("ColorCodeName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Color Code Label.
        /// </summary>
        public static string ColorCodeLabel {
            get {
                return GetResourceString("ColorCodeLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hex Code.
        /// </summary>
        public static string HexCode {
            get {
                return GetResourceString("HexCode");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Color Schemes.
        /// </summary>
        public static string ColorSchemes {
            get {
                return GetResourceString("ColorSchemes");
            }
        }
    }
}
