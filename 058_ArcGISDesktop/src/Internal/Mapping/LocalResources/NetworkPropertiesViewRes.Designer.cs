namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    internal class NetworkPropertiesViewRes {
        
        private const string ASSEMBLY_NAME = "ArcGIS Pro";
        
        private const string WORDBOUNDARY = "\\b";
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.NetworkPropertiesViewRes", typeof(NetworkPropertiesViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            var sFormat = ResourceManager.GetString(key, culture);
            for (int ii = 0; ii < tokens.Length; ii += 2)
                    { sFormat = sFormat.Replace(tokens[ii], tokens[ii + 1]); }
                    
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != ASSEMBLY_NAME)
            {
                try
                {
                    sFormat = System.Text.RegularExpressions.Regex.Replace(sFormat, WORDBOUNDARY + ASSEMBLY_NAME + WORDBOUNDARY, ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }
                    
            return sFormat;
        }
        
        public static string AssociationRules {
            get {
                return GetResourceString("AssociationRules"  );
            }
        }
        
        public static string JunctionJunctionConnectivity {
            get {
                return GetResourceString("JunctionJunctionConnectivity"  );
            }
        }
        
        public static string Containment {
            get {
                return GetResourceString("Containment"  );
            }
        }
        
        public static string CreatedTime {
            get {
                return GetResourceString("CreatedTime"  );
            }
        }
        
        public static string Description {
            get {
                return GetResourceString("Description"  );
            }
        }
        
        public static string DirtyAreaCount {
            get {
                return GetResourceString("DirtyAreaCount"  );
            }
        }
        
        public static string DirtyObjectCount {
            get {
                return GetResourceString("DirtyObjectCount"  );
            }
        }
        
        public static string EdgeClass {
            get {
                return GetResourceString("EdgeClass"  );
            }
        }
        
        public static string FullValidateTopologyDuration {
            get {
                return GetResourceString("FullValidateTopologyDuration"  );
            }
        }
        
        public static string FullValidateTopologyTime {
            get {
                return GetResourceString("FullValidateTopologyTime"  );
            }
        }
        
        public static string ID {
            get {
                return GetResourceString("ID"  );
            }
        }
        
        public static string NetworkTopology {
            get {
                return GetResourceString("NetworkTopology"  );
            }
        }
        
        public static string ImportCircuitsAsClean {
            get {
                return GetResourceString("ImportCircuitsAsClean"  );
            }
        }
        
        public static string InitialEnableTopologyDuration {
            get {
                return GetResourceString("InitialEnableTopologyDuration"  );
            }
        }
        
        public static string InitialEnableTopologyTime {
            get {
                return GetResourceString("InitialEnableTopologyTime"  );
            }
        }
        
        public static string AssociationRole {
            get {
                return GetResourceString("AssociationRole"  );
            }
        }
        
        public static string JunctionClass {
            get {
                return GetResourceString("JunctionClass"  );
            }
        }
        
        public static string Loading {
            get {
                return GetResourceString("Loading"  );
            }
        }
        
        public static string NA {
            get {
                return GetResourceString("NA"  );
            }
        }
        
        public static string NetworkClasses {
            get {
                return GetResourceString("NetworkClasses"  );
            }
        }
        
        public static string PartialValidateTopologyDuration {
            get {
                return GetResourceString("PartialValidateTopologyDuration"  );
            }
        }
        
        public static string PartialValidateTopologyTime {
            get {
                return GetResourceString("PartialValidateTopologyTime"  );
            }
        }
        
        public static string ClassName {
            get {
                return GetResourceString("ClassName"  );
            }
        }
        
        public static string StructuralAttachment {
            get {
                return GetResourceString("StructuralAttachment"  );
            }
        }
        
        public static string SubtypeCode {
            get {
                return GetResourceString("SubtypeCode"  );
            }
        }
        
        public static string AssetGroupName {
            get {
                return GetResourceString("AssetGroupName"  );
            }
        }
        
        public static string UtilityNetworkUnavailable {
            get {
                return GetResourceString("UtilityNetworkUnavailable"  );
            }
        }
        
        public static string ConnectivityPolicy {
            get {
                return GetResourceString("ConnectivityPolicy"  );
            }
        }
        
        public static string AssociationDeletionSemantics {
            get {
                return GetResourceString("AssociationDeletionSemantics"  );
            }
        }
        
        public static string ContainerViewScale {
            get {
                return GetResourceString("ContainerViewScale"  );
            }
        }
        
        public static string Category {
            get {
                return GetResourceString("Category"  );
            }
        }
        
        public static string IsStructure {
            get {
                return GetResourceString("IsStructure"  );
            }
        }
        
        public static string TerminalConfiguratonID {
            get {
                return GetResourceString("TerminalConfiguratonID"  );
            }
        }
        
        public static string NetworkEdgeConnectivityPolicy {
            get {
                return GetResourceString("NetworkEdgeConnectivityPolicy"  );
            }
        }
        
        public static string DomainType {
            get {
                return GetResourceString("DomainType"  );
            }
        }
        
        public static string EdgeWeightID {
            get {
                return GetResourceString("EdgeWeightID"  );
            }
        }
        
        public static string FieldName {
            get {
                return GetResourceString("FieldName"  );
            }
        }
        
        public static string General {
            get {
                return GetResourceString("General"  );
            }
        }
        
        public static string JunctionWeightID {
            get {
                return GetResourceString("JunctionWeightID"  );
            }
        }
        
        public static string MinDirtyAreaSize {
            get {
                return GetResourceString("MinDirtyAreaSize"  );
            }
        }
        
        public static string Name {
            get {
                return GetResourceString("Name"  );
            }
        }
        
        public static string TerminalConfigurations {
            get {
                return GetResourceString("TerminalConfigurations"  );
            }
        }
        
        public static string TerminalConfigurationName {
            get {
                return GetResourceString("TerminalConfigurationName"  );
            }
        }
        
        public static string Type {
            get {
                return GetResourceString("Type"  );
            }
        }
        
        public static string Assignments {
            get {
                return GetResourceString("Assignments"  );
            }
        }
        
        public static string WeightID {
            get {
                return GetResourceString("WeightID"  );
            }
        }
        
        public static string WeightName {
            get {
                return GetResourceString("WeightName"  );
            }
        }
        
        public static string AttributesAndAssignments {
            get {
                return GetResourceString("AttributesAndAssignments"  );
            }
        }
        
        public static string Attributes {
            get {
                return GetResourceString("Attributes"  );
            }
        }
        
        public static string DisableTopologyDuration {
            get {
                return GetResourceString("DisableTopologyDuration"  );
            }
        }
        
        public static string DisableTopologyTime {
            get {
                return GetResourceString("DisableTopologyTime"  );
            }
        }
        
        public static string EnableTopologyDuration {
            get {
                return GetResourceString("EnableTopologyDuration"  );
            }
        }
        
        public static string EnableTopologyTime {
            get {
                return GetResourceString("EnableTopologyTime"  );
            }
        }
        
        public static string UtilityNetworkVersion {
            get {
                return GetResourceString("UtilityNetworkVersion"  );
            }
        }
        
        public static string TerminalsIDNameUpstreamTerminal {
            get {
                return GetResourceString("TerminalsIDNameUpstreamTerminal"  );
            }
        }
        
        public static string FromClass {
            get {
                return GetResourceString("FromClass"  );
            }
        }
        
        public static string FromAssetGroup {
            get {
                return GetResourceString("FromAssetGroup"  );
            }
        }
        
        public static string ToClass {
            get {
                return GetResourceString("ToClass"  );
            }
        }
        
        public static string ToAssetGroup {
            get {
                return GetResourceString("ToAssetGroup"  );
            }
        }
        
        public static string FromTerminal {
            get {
                return GetResourceString("FromTerminal"  );
            }
        }
        
        public static string ToTerminal {
            get {
                return GetResourceString("ToTerminal"  );
            }
        }
        
        public static string ShareCircuitLocations {
            get {
                return GetResourceString("ShareCircuitLocations"  );
            }
        }
        
        public static string ShowDefaults {
            get {
                return GetResourceString("ShowDefaults"  );
            }
        }
        
        public static string ErrorAreaCount {
            get {
                return GetResourceString("ErrorAreaCount"  );
            }
        }
        
        public static string ContainerClass {
            get {
                return GetResourceString("ContainerClass"  );
            }
        }
        
        public static string ContainerAssetGroup {
            get {
                return GetResourceString("ContainerAssetGroup"  );
            }
        }
        
        public static string ContentClass {
            get {
                return GetResourceString("ContentClass"  );
            }
        }
        
        public static string ContentAssetGroup {
            get {
                return GetResourceString("ContentAssetGroup"  );
            }
        }
        
        public static string AttributeName {
            get {
                return GetResourceString("AttributeName"  );
            }
        }
        
        public static string IsFieldEvaluator {
            get {
                return GetResourceString("IsFieldEvaluator"  );
            }
        }
        
        public static string IsEnabled {
            get {
                return GetResourceString("IsEnabled"  );
            }
        }
        
        public static string JunctionEdgeConnectivity {
            get {
                return GetResourceString("JunctionEdgeConnectivity"  );
            }
        }
        
        public static string LineErrorCount {
            get {
                return GetResourceString("LineErrorCount"  );
            }
        }
        
        public static string PointErrorCount {
            get {
                return GetResourceString("PointErrorCount"  );
            }
        }
        
        public static string Policy {
            get {
                return GetResourceString("Policy"  );
            }
        }
        
        public static string LastModifiedTime {
            get {
                return GetResourceString("LastModifiedTime"  );
            }
        }
        
        public static string SortBy {
            get {
                return GetResourceString("SortBy"  );
            }
        }
        
        public static string FromClassAssetGroupAssetTypeAscending {
            get {
                return GetResourceString("FromClassAssetGroupAssetTypeAscending"  );
            }
        }
        
        public static string FromClassAssetGroupAssetTypeDescending {
            get {
                return GetResourceString("FromClassAssetGroupAssetTypeDescending"  );
            }
        }
        
        public static string ToClassAssetGroupAssetTypeAscending {
            get {
                return GetResourceString("ToClassAssetGroupAssetTypeAscending"  );
            }
        }
        
        public static string ToClassAssetGroupAssetTypeDescending {
            get {
                return GetResourceString("ToClassAssetGroupAssetTypeDescending"  );
            }
        }
        
        public static string IDDefault {
            get {
                return GetResourceString("IDDefault"  );
            }
        }
        
        public static string NetworkCapabilities {
            get {
                return GetResourceString("NetworkCapabilities"  );
            }
        }
        
        public static string Rules {
            get {
                return GetResourceString("Rules"  );
            }
        }
        
        public static string Tiers {
            get {
                return GetResourceString("Tiers"  );
            }
        }
        
        public static string DiagramTemplates {
            get {
                return GetResourceString("DiagramTemplates"  );
            }
        }
        
        public static string IsSubnetworkControllerNameRequired {
            get {
                return GetResourceString("IsSubnetworkControllerNameRequired"  );
            }
        }
        
        public static string IsSubnetworkControllerNameUnique {
            get {
                return GetResourceString("IsSubnetworkControllerNameUnique"  );
            }
        }
        
        public static string ValidSubnetworkControllers {
            get {
                return GetResourceString("ValidSubnetworkControllers"  );
            }
        }
        
        public static string AggregatedLinesForSubnetLine {
            get {
                return GetResourceString("AggregatedLinesForSubnetLine"  );
            }
        }
        
        public static string TierName {
            get {
                return GetResourceString("TierName"  );
            }
        }
        
        public static string TierRank {
            get {
                return GetResourceString("TierRank"  );
            }
        }
        
        public static string TierTopologyType {
            get {
                return GetResourceString("TierTopologyType"  );
            }
        }
        
        public static string PolygonClass {
            get {
                return GetResourceString("PolygonClass"  );
            }
        }
        
        public static string EdgeJunctionEdgeConnectivity {
            get {
                return GetResourceString("EdgeJunctionEdgeConnectivity"  );
            }
        }
        
        public static string FromAssetType {
            get {
                return GetResourceString("FromAssetType"  );
            }
        }
        
        public static string ToAssetType {
            get {
                return GetResourceString("ToAssetType"  );
            }
        }
        
        public static string ViaAssetGroup {
            get {
                return GetResourceString("ViaAssetGroup"  );
            }
        }
        
        public static string ViaAssetType {
            get {
                return GetResourceString("ViaAssetType"  );
            }
        }
        
        public static string ViaClass {
            get {
                return GetResourceString("ViaClass"  );
            }
        }
        
        public static string ViaTerminal {
            get {
                return GetResourceString("ViaTerminal"  );
            }
        }
        
        public static string ContainerAssetType {
            get {
                return GetResourceString("ContainerAssetType"  );
            }
        }
        
        public static string ContentAssetType {
            get {
                return GetResourceString("ContentAssetType"  );
            }
        }
        
        public static string AssetTypeName {
            get {
                return GetResourceString("AssetTypeName"  );
            }
        }
        
        public static string SubnetworkControllerType {
            get {
                return GetResourceString("SubnetworkControllerType"  );
            }
        }
        
        public static string ValidLines {
            get {
                return GetResourceString("ValidLines"  );
            }
        }
        
        public static string Categories {
            get {
                return GetResourceString("Categories"  );
            }
        }
        
        public static string ValidPaths {
            get {
                return GetResourceString("ValidPaths"  );
            }
        }
        
        public static string DirectionalityModel {
            get {
                return GetResourceString("DirectionalityModel"  );
            }
        }
        
        public static string TraceConfiguration {
            get {
                return GetResourceString("TraceConfiguration"  );
            }
        }
        
        public static string AliasName {
            get {
                return GetResourceString("AliasName"  );
            }
        }
        
        public static string ValidDevices {
            get {
                return GetResourceString("ValidDevices"  );
            }
        }
        
        public static string SupportDisjointSubnetworks {
            get {
                return GetResourceString("SupportDisjointSubnetworks"  );
            }
        }
        
        public static string TierDefinition {
            get {
                return GetResourceString("TierDefinition"  );
            }
        }
        
        public static string FieldType {
            get {
                return GetResourceString("FieldType"  );
            }
        }
        
        public static string PortalUtilityNetworkOwner {
            get {
                return GetResourceString("PortalUtilityNetworkOwner"  );
            }
        }
        
        public static string SubnetworkFieldName {
            get {
                return GetResourceString("SubnetworkFieldName"  );
            }
        }
        
        public static string TierGroupName {
            get {
                return GetResourceString("TierGroupName"  );
            }
        }
        
        public static string TierGroups {
            get {
                return GetResourceString("TierGroups"  );
            }
        }
        
        public static string DomainName {
            get {
                return GetResourceString("DomainName"  );
            }
        }
        
        public static string PolygonErrorCount {
            get {
                return GetResourceString("PolygonErrorCount"  );
            }
        }
        
        public static string CreatedWithElraVoRelease {
            get {
                return GetResourceString("CreatedWithElraVoRelease"  );
            }
        }
        
        public static string ViaClassAssetGroupAssetTypeAscending {
            get {
                return GetResourceString("ViaClassAssetGroupAssetTypeAscending"  );
            }
        }
        
        public static string ViaClassAssetGroupAssetTypeDescending {
            get {
                return GetResourceString("ViaClassAssetGroupAssetTypeDescending"  );
            }
        }
        
        public static string ContainerClassAssetGroupAssetTypeAscending {
            get {
                return GetResourceString("ContainerClassAssetGroupAssetTypeAscending"  );
            }
        }
        
        public static string ContainerClassAssetGroupAssetTypeDescending {
            get {
                return GetResourceString("ContainerClassAssetGroupAssetTypeDescending"  );
            }
        }
        
        public static string ContentClassAssetGroupAssetTypeAscending {
            get {
                return GetResourceString("ContentClassAssetGroupAssetTypeAscending"  );
            }
        }
        
        public static string ContentClassAssetGroupAssetTypeDescending {
            get {
                return GetResourceString("ContentClassAssetGroupAssetTypeDescending"  );
            }
        }
        
        public static string UsedByTier {
            get {
                return GetResourceString("UsedByTier"  );
            }
        }
        
        public static string DiagramStorage {
            get {
                return GetResourceString("DiagramStorage"  );
            }
        }
        
        public static string Disabled {
            get {
                return GetResourceString("Disabled"  );
            }
        }
        
        public static string Enabled {
            get {
                return GetResourceString("Enabled"  );
            }
        }
        
        public static string No {
            get {
                return GetResourceString("No"  );
            }
        }
        
        public static string Yes {
            get {
                return GetResourceString("Yes"  );
            }
        }
        
        public static string ExtendDiagram {
            get {
                return GetResourceString("ExtendDiagram"  );
            }
        }
        
        public static string ContainerSplitPolicy {
            get {
                return GetResourceString("ContainerSplitPolicy"  );
            }
        }
        
        public static string AnyVertex {
            get {
                return GetResourceString("AnyVertex"  );
            }
        }
        
        public static string DoNotSplitContent {
            get {
                return GetResourceString("DoNotSplitContent"  );
            }
        }
        
        public static string EndVertex {
            get {
                return GetResourceString("EndVertex"  );
            }
        }
        
        public static string None {
            get {
                return GetResourceString("None"  );
            }
        }
        
        public static string SingleTerminal {
            get {
                return GetResourceString("SingleTerminal"  );
            }
        }
        
        public static string SplitContent {
            get {
                return GetResourceString("SplitContent"  );
            }
        }
        
        public static string Container {
            get {
                return GetResourceString("Container"  );
            }
        }
        
        public static string Structure {
            get {
                return GetResourceString("Structure"  );
            }
        }
        
        public static string BigInteger {
            get {
                return GetResourceString("BigInteger"  );
            }
        }
        
        public static string Boolean {
            get {
                return GetResourceString("Boolean"  );
            }
        }
        
        public static string Cascade {
            get {
                return GetResourceString("Cascade"  );
            }
        }
        
        public static string Date {
            get {
                return GetResourceString("Date"  );
            }
        }
        
        public static string Double {
            get {
                return GetResourceString("Double"  );
            }
        }
        
        public static string Float {
            get {
                return GetResourceString("Float"  );
            }
        }
        
        public static string Hierarchical {
            get {
                return GetResourceString("Hierarchical"  );
            }
        }
        
        public static string Integer {
            get {
                return GetResourceString("Integer"  );
            }
        }
        
        public static string Long {
            get {
                return GetResourceString("Long"  );
            }
        }
        
        public static string Mesh {
            get {
                return GetResourceString("Mesh"  );
            }
        }
        
        public static string Partitioned {
            get {
                return GetResourceString("Partitioned"  );
            }
        }
        
        public static string Radial {
            get {
                return GetResourceString("Radial"  );
            }
        }
        
        public static string Restricted {
            get {
                return GetResourceString("Restricted"  );
            }
        }
        
        public static string SetToNone {
            get {
                return GetResourceString("SetToNone"  );
            }
        }
        
        public static string Apportionable {
            get {
                return GetResourceString("Apportionable"  );
            }
        }
        
        public static string InlineBitSize {
            get {
                return GetResourceString("InlineBitSize"  );
            }
        }
        
        public static string NetworkAttributeToSubstitute {
            get {
                return GetResourceString("NetworkAttributeToSubstitute"  );
            }
        }
        
        public static string Nullable {
            get {
                return GetResourceString("Nullable"  );
            }
        }
        
        public static string False {
            get {
                return GetResourceString("False"  );
            }
        }
        
        public static string True {
            get {
                return GetResourceString("True"  );
            }
        }
        
        public static string Network {
            get {
                return GetResourceString("Network"  );
            }
        }
        
        public static string Upgraded {
            get {
                return GetResourceString("Upgraded"  );
            }
        }
        
        public static string ClusterKeys {
            get {
                return GetResourceString("ClusterKeys"  );
            }
        }
        
        public static string LastUpdateIsConnectedTime {
            get {
                return GetResourceString("LastUpdateIsConnectedTime"  );
            }
        }
        
        public static string NotLicensedWithUNExtension {
            get {
                return GetResourceString("NotLicensedWithUNExtension"  );
            }
        }
        
        public static string ComplexEdge {
            get {
                return GetResourceString("ComplexEdge"  );
            }
        }
        
        public static string EdgeCount {
            get {
                return GetResourceString("EdgeCount"  );
            }
        }
        
        public static string Junction {
            get {
                return GetResourceString("Junction"  );
            }
        }
        
        public static string JunctionCount {
            get {
                return GetResourceString("JunctionCount"  );
            }
        }
        
        public static string SimpleEdge {
            get {
                return GetResourceString("SimpleEdge"  );
            }
        }
        
        public static string Unknown {
            get {
                return GetResourceString("Unknown"  );
            }
        }
        
        public static string TraceNetworkVersion {
            get {
                return GetResourceString("TraceNetworkVersion"  );
            }
        }
        
        public static string IsSystem {
            get {
                return GetResourceString("IsSystem"  );
            }
        }
        
        public static string ParticipatingClasses {
            get {
                return GetResourceString("ParticipatingClasses"  );
            }
        }
        
        public static string ValidEdgeObjects {
            get {
                return GetResourceString("ValidEdgeObjects"  );
            }
        }
        
        public static string ValidJunctionObjects {
            get {
                return GetResourceString("ValidJunctionObjects"  );
            }
        }
        
        public static string ValidJunctions {
            get {
                return GetResourceString("ValidJunctions"  );
            }
        }
        
        public static string UpdateSubnetworkPolicy {
            get {
                return GetResourceString("UpdateSubnetworkPolicy"  );
            }
        }
        
        public static string LineFeaturesWithErrors {
            get {
                return GetResourceString("LineFeaturesWithErrors"  );
            }
        }
        
        public static string PointFeaturesWithErrors {
            get {
                return GetResourceString("PointFeaturesWithErrors"  );
            }
        }
        
        public static string PolygonFeaturesWithErrors {
            get {
                return GetResourceString("PolygonFeaturesWithErrors"  );
            }
        }
        
        public static string NonSpatialFeaturesWithErrors {
            get {
                return GetResourceString("NonSpatialFeaturesWithErrors"  );
            }
        }
        
        public static string PortalTraceNetworkOwner {
            get {
                return GetResourceString("PortalTraceNetworkOwner"  );
            }
        }
        
        public static string TraceConfigurations {
            get {
                return GetResourceString("TraceConfigurations"  );
            }
        }
        
        public static string TraceConfigurationsCreatorColumn {
            get {
                return GetResourceString("TraceConfigurationsCreatorColumn"  );
            }
        }
        
        public static string TraceConfigurationsTagsColumn {
            get {
                return GetResourceString("TraceConfigurationsTagsColumn"  );
            }
        }
    }
}
