/*
 * Serves the add-in's user-facing text from embedded resources through static read-only properties
 * that each name one resource key. Every getter calls GetResourceString, which asks a lazily
 * created ResourceManager for the key in the calling thread's current UI culture. It then applies
 * optional search-and-replace pairs and, when the host application is not ArcGIS Pro, swaps
 * whole-word "ArcGIS Pro" for the host's name. The only state shared between calls is the cached
 * ResourceManager. The strings themselves are looked up again on every read, so a change of UI
 * culture or host name shows up on the next access.
 */
namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Properties {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        
        /// <summary>
        /// Null until the ResourceManager getter first runs, then holds that manager for the rest
        /// of the process; nothing in this class resets it.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is built only on the first read, so loading the class does not touch
                // the assembly's resources, and later reads reuse the same instance.
                // ReferenceEquals keeps the null test a plain reference comparison.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded .resources name in the assembly that
                    // holds this class. If the namespace or resource file is renamed without
                    // updating this string, the constructor still succeeds. The failure appears
                    // later, as MissingManifestResourceException at the first GetString call.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   gets a localized string for a given resource key.
        ///   any occurrence of ArcGIS Pro will be replaced with the name of the running application.
        ///   this is so that all the add-in frameworks can have resource text displayed with their specific tool name.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // The culture is read on each call rather than once. A property can therefore return
            // another language after the UI culture changes, or when it is read from a thread
            // whose UI culture differs.
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            // GetString with an explicit culture searches that culture, then its parent cultures,
            // then the neutral resources in the main assembly. A key found nowhere yields null,
            // while an entry stored as empty text yields an empty string.
            string rtn = ResourceManager.GetString(key, culture);
            //tokens are key value pairs
            for (int x = 0; x < tokens.Length; x = x + 2)
            {
                // tokens is read as pairs: the even index is the text to find and the next index
                // is its replacement, so callers must pass an even count. Pairs apply in order
                // using ordinal, all-occurrence string.Replace, so a later pair also sees text
                // inserted by an earlier one. Example: "Found {0} of {1}" with
                // ("{0}","3","{1}","7") becomes "Found 3 of 7". No getter in this class passes
                // tokens, so for them the loop body never runs.
                rtn = rtn.Replace(tokens[x], tokens[x+1]);
            }

            // The rename step is skipped when the host reports exactly "ArcGIS Pro", so there the
            // text is returned as looked up. It runs after token replacement, so a replacement
            // value that contains ArcGIS Pro is renamed too.
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
              // Any exception from the regex replacement is swallowed. rtn is reassigned only
              // after Replace returns, so the caller then gets the text without the rename instead
              // of an exception.
              try
              {
                // The \b anchors limit the match to the whole phrase. With host name "X", "Open in
                // ArcGIS Pro." becomes "Open in X.", but "ArcGIS Professional" is untouched
                // because no word boundary follows "Pro" there. Matching is case-sensitive, so
                // "arcgis pro" is not changed either.
                rtn = System.Text.RegularExpressions.Regex.Replace(rtn, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
              }
              catch
              {
                // ignored
              }
            }
            // Nothing is cached, so the lookup and, outside ArcGIS Pro, the regex pass are
            // repeated on every property read.
            return rtn;
        }

        /// <summary>
        /// Like every property in this class, the getter passes only the key. The result is the
        /// culture's text with at most the host-name rewrite applied.
        /// </summary>
        public static string ValidateNetworkTopology {
            get {
                return GetResourceString("ValidateNetworkTopology");
            }
        }
        
        /// <summary>
        /// The value is not stored. Two reads around a change of CurrentUICulture return text in
        /// two languages, and a read on a worker thread uses that thread's culture, not the UI
        /// thread's.
        /// </summary>
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }

        /// <summary>
        /// The quoted key, not the property name, picks the entry. Renaming the property leaves the
        /// lookup unchanged, but editing the literal needs a matching entry in the resource file.
        /// </summary>
        public static string CircuitTrace {
            get {
                return GetResourceString("CircuitTrace");
            }
        }

        /// <summary>
        /// The result varies with UI culture and host name. A value saved under one culture or host
        /// will not compare equal to this property read under another.
        /// </summary>
        public static string ContainmentMapName {
            get {
                return GetResourceString("ContainmentMapName");
            }
        }
        
        /// <summary>
        /// The RemoveTerminalConnectionOp getters share a prefix but make four separate lookups,
        /// and each reads the culture at its own moment.
        /// </summary>
        public static string RemoveTerminalConnectionOpCancel {
            get {
                return GetResourceString("RemoveTerminalConnectionOpCancel");
            }
        }

        /// <summary>
        /// If no culture, including the neutral one, holds this key, GetString yields null and the
        /// token loop is skipped. Under ArcGIS Pro the null is returned directly. Elsewhere the
        /// null makes Regex.Replace throw into the empty catch, so the getter still returns null
        /// rather than throwing.
        /// </summary>
        public static string RemoveTerminalConnectionOpError {
            get {
                return GetResourceString("RemoveTerminalConnectionOpError");
            }
        }

        public static string RemoveTerminalConnectionOpName {
            get {
                return GetResourceString("RemoveTerminalConnectionOpName");
            }
        }

        public static string RemoveTerminalConnectionOpProgress {
            get {
                return GetResourceString("RemoveTerminalConnectionOpProgress");
            }
        }

        /// <summary>
        /// This set uses the same Cancel, Error, Name and Progress suffixes as the
        /// RemoveTerminalConnectionOp set. Each suffix is an independent key, so a missing
        /// translation for one falls back to the neutral text without affecting the others.
        /// </summary>
        public static string ModifySubnetworkControllerOpCancel {
            get {
                return GetResourceString("ModifySubnetworkControllerOpCancel");
            }
        }

        public static string ModifySubnetworkControllerOpError {
            get {
                return GetResourceString("ModifySubnetworkControllerOpError");
            }
        }

        public static string ModifySubnetworkControllerOpName {
            get {
                return GetResourceString("ModifySubnetworkControllerOpName");
            }
        }

        public static string ModifySubnetworkControllerOpProgress {
            get {
                return GetResourceString("ModifySubnetworkControllerOpProgress");
            }
        }

        /// <summary>
        /// Short keys are passed exactly as written; no prefix or namespace is added, so this reads
        /// the entry named Error and nothing else.
        /// </summary>
        public static string Error {
            get {
                return GetResourceString("Error");
            }
        }

        /// <summary>
        /// The manager's IgnoreCase is left false, so key matching is case-sensitive.
        /// "Error_noActiveFacilityNetworkLayer" would not find the entry this getter reads.
        /// </summary>
        public static string Error_NoActiveFacilityNetworkLayer {
            get {
                return GetResourceString("Error_NoActiveFacilityNetworkLayer");
            }
        }

        public static string Error_NoActiveMap {
            get {
                return GetResourceString("Error_NoActiveMap");
            }
        }

        public static string Error_NoActiveTracingLayer {
            get {
                return GetResourceString("Error_NoActiveTracingLayer");
            }
        }
        
        public static string Error_SaveEdits {
            get {
                return GetResourceString("Error_SaveEdits");
            }
        }

        /// <summary>
        /// Caption text gets the host-name rewrite as well. Under host "X", a stored "ArcGIS Pro's"
        /// becomes "X's", because the apostrophe gives the boundary that \b needs.
        /// </summary>
        public static string Exception_Caption_ValidateNetworkTopology {
            get {
                return GetResourceString("Exception_Caption_ValidateNetworkTopology");
            }
        }

        public static string Exception_Caption_Tracing {
            get {
                return GetResourceString("Exception_Caption_Tracing");
            }
        }

        public static string ConnectivityAssociation {
            get {
                return GetResourceString("ConnectivityAssociation");
            }
        }

        /// <summary>
        /// The properties are public, but the class is internal. They are reachable only from this
        /// assembly and any friend assemblies it declares, and being static they need no instance.
        /// </summary>
        public static string FacilityNetwork_Caption {
            get {
                return GetResourceString("FacilityNetwork_Caption");
            }
        }
        
        public static string FindConnectedTrace {
            get {
                return GetResourceString("FindConnectedTrace");
            }
        }

        public static string InvalidInputForCreateMultiple_IsAnchor {
            get {
                return GetResourceString("InvalidInputForCreateMultiple_IsAnchor");
            }
        }

        public static string InvalidInputForCreateMultiple_SameObjs {
            get {
                return GetResourceString("InvalidInputForCreateMultiple_SameObjs");
            }
        }

        public static string Loading {
            get {
                return GetResourceString("Loading");
            }
        }

        /// <summary>
        /// There is no setter. Changing the text means editing the resource entry, and callers see
        /// the change at their next read because nothing is held here.
        /// </summary>
        public static string NetworkElementNotEligible {
            get {
                return GetResourceString("NetworkElementNotEligible");
            }
        }

        public static string OpenContainmentView {
            get {
                return GetResourceString("OpenContainmentView");
            }
        }

        public static string SaveEditsTitle {
            get {
                return GetResourceString("SaveEditsTitle");
            }
        }
        
        public static string ToggleVisibility {
            get {
                return GetResourceString("ToggleVisibility");
            }
        }

        public static string Tracing_Subnetwork {
            get {
                return GetResourceString("Tracing_Subnetwork");
            }
        }

        /// <summary>
        /// Tracing_Connected and Tracing_ConnectedToolName are separate entries. Translating or
        /// editing one leaves the other as it was.
        /// </summary>
        public static string Tracing_Connected {
            get {
                return GetResourceString("Tracing_Connected");
            }
        }

        public static string Tracing_ConnectedToolName {
            get {
                return GetResourceString("Tracing_ConnectedToolName");
            }
        }

        public static string Warning {
            get {
                return GetResourceString("Warning");
            }
        }

        public static string Warning_NoMatchingLayer {
            get {
                return GetResourceString("Warning_NoMatchingLayer");
            }
        }
        
        /// <summary>
        /// A stored empty string stays empty through both steps, since neither the token loop nor
        /// the regex finds anything to replace. Empty text is therefore distinct from the null
        /// returned for a missing key.
        /// </summary>
        public static string CircuitSourceLayerName {
            get {
                return GetResourceString("CircuitSourceLayerName");
            }
        }

        public static string DirtyCircuitLayerName {
            get {
                return GetResourceString("DirtyCircuitLayerName");
            }
        }
        
        public static string Tracing_SubnetworkControllers {
            get {
                return GetResourceString("Tracing_SubnetworkControllers");
            }
        }

        /// <summary>
        /// After the first read in a culture, ResourceManager keeps that culture's resource set. A
        /// repeat read then costs a dictionary lookup plus, outside ArcGIS Pro, one regex pass.
        /// </summary>
        public static string Tracing_Downstream {
            get {
                return GetResourceString("Tracing_Downstream");
            }
        }

        public static string Tracing_Upstream {
            get {
                return GetResourceString("Tracing_Upstream");
            }
        }

        public static string Exception_Caption_ImportAssociations {
            get {
                return GetResourceString("Exception_Caption_ImportAssociations");
            }
        }

        public static string Exception_Caption_ImportCircuitSources {
            get {
                return GetResourceString("Exception_Caption_ImportCircuitSources");
            }
        }

        public static string Tracing_DownstreamProtectiveDevice
        {
            get
            {
                return GetResourceString("Tracing_DownstreamProtectiveDevice");
            }
        }

        /// <summary>
        /// Despite the Arg suffix, this getter supplies no token pairs, so any placeholder in the
        /// stored text reaches the caller unchanged. A caller must fill it itself; for example,
        /// string.Format on text "{0}" with "Breaker 7" yields "Breaker 7".
        /// </summary>
        public static string Tracing_DownstreamProtectiveDeviceArg
        {
            get
            {
                return GetResourceString("Tracing_DownstreamProtectiveDeviceArg");
            }
        }

        public static string Tracing_UpstreamProtectiveDevice
        {
            get
            {
                return GetResourceString("Tracing_UpstreamProtectiveDevice");
            }
        }

        public static string Tracing_UpstreamProtectiveDeviceArg
        {
            get
            {
                return GetResourceString("Tracing_UpstreamProtectiveDeviceArg");
            }
        }

        public static string Propagating_Selection
        {
          get
          {
            return GetResourceString("Propagating_Selection");
          }
        }

        public static string All_Maps
        {
          get
          {
            return GetResourceString("All_Maps");
          }
        }

        public static string NoValid_Maps
        {
          get
          {
            return GetResourceString("NoValid_Maps");
          }
        }

        public static string LoadPropagateSelectionGalleryFailed
        {
          get
          {
            return GetResourceString("LoadPropagateSelectionGalleryFailed");
          }
        }

        /// <summary>
        /// The key literal is spelled exactly as the property name, and the resource entry must use
        /// that same spelling for the lookup to find it.
        /// </summary>
        public static string PropagateSelctionTitle
        {
          get
          {
            return GetResourceString("PropagateSelctionTitle");
          }
        }

        public static string Warning_NoMapSelection
        {
          get
          {
            return GetResourceString("Warning_NoMapSelection");
          }
        }

        public static string Progressor_PropagateSelection
        {
          get
          {
            return GetResourceString("Progressor_PropagateSelection");
          }
        }

        /// <summary>
        /// Tracing_Isolation and Tracing_IsolationTraceToolName are two lookups, each resolved
        /// through its own culture fallback.
        /// </summary>
        public static string Tracing_Isolation
        {
            get
            {
                return GetResourceString("Tracing_Isolation");
            }
        }

        public static string Tracing_IsolationTraceToolName
        {
            get
            {
                return GetResourceString("Tracing_IsolationTraceToolName");
            }
        }

        public static string Tracing_Loops
        {
            get
            {
                return GetResourceString("Tracing_Loops");
            }
        }

        public static string Tracing_LoopsTraceToolName
        {
            get
            {
                return GetResourceString("Tracing_LoopsTraceToolName");
            }
        }

        public static string Tracing_UpstreamArg
        {
            get
            {
                return GetResourceString("Tracing_UpstreamArg");
            }

        }

        public static string Phase_Caption
        {
            get
            {
                return GetResourceString("Phase_Caption"); 
            }

        }

        public static string Phase_Energized_Caption
        {
            get
            {
                return GetResourceString("Phase_Energized_Caption");
            }

        }

        public static string Warning_DirtySubnetwork
        {
            get
            {
                return GetResourceString("Warning_DirtySubnetwork");
            }
        }

        public static string Tracing_Neutral
        {
            get
            {
                return GetResourceString("Tracing_Neutral");
            }
        }

        public static string Tracing_NeutralTraceToolName
        {
            get
            {
                return GetResourceString("Tracing_NeutralTraceToolName");
            }
        }
        
        /// <summary>
        /// Only the message is fetched here. The condition it describes is never checked by this
        /// class, and the getter has no inputs.
        /// </summary>
        public static string AttachedFeatureCannotBeStructureFeature {
            get {
                return GetResourceString("AttachedFeatureCannotBeStructureFeature");
            }
        }

        public static string Error_SubtypeDoesNotSupportSubnetworkSource {
            get {
                return GetResourceString("Error_SubtypeDoesNotSupportSubnetworkSource");
            }
        }

        public static string Error_InvalidSourceFeature {
            get {
                return GetResourceString("Error_InvalidSourceFeature");
            }
        }

        public static string Containment_HideContent_Cancel
        {
            get
            {
                return GetResourceString("Containment_HideContent_Cancel");
            }
        }

        public static string Error_NewSelectionRequired {
            get {
                return GetResourceString("Error_NewSelectionRequired");
            }
        }

        /// <summary>
        /// The getter does no formatting. Any counts or names shown alongside this progress text
        /// must be joined to it by the caller.
        /// </summary>
        public static string Progressor_SettingBarriers {
            get {
                return GetResourceString("Progressor_SettingBarriers");
            }
        }

        public static string Error_AddBarrier {
            get {
                return GetResourceString("Error_AddBarrier");
            }
        }

        public static string Error_AddStartingPoint {
            get {
                return GetResourceString("Error_AddStartingPoint");
            }
        }

        public static string Associations_Modify {
            get {
                return GetResourceString("Associations_Modify");
            }
        }

        public static string Associations_Modify_Cancel
        {
            get
            {
                return GetResourceString("Associations_Modify_Cancel");
            }
        }

        public static string Associations_Modify_Progress
        {
            get
            {
                return GetResourceString("Associations_Modify_Progress");
            }
        }

        public static string Error_NoTiersFound {
            get {
                return GetResourceString("Error_NoTiersFound");
            }
        }

        public static string SetTracingPointsOpCancel {
            get {
                return GetResourceString("SetTracingPointsOpCancel");
            }
        }

        public static string SetTracingPointsOpName {
            get {
                return GetResourceString("SetTracingPointsOpName");
            }
        }

        public static string SetTracingPointsOpProgress {
            get {
                return GetResourceString("SetTracingPointsOpProgress");
            }
        }

        /// <summary>
        /// Six Tracing_SubnetworkArg getters follow, each with its own key suffix. None takes a
        /// parameter, so the caller picks among them, and no argument is substituted into the text.
        /// </summary>
        public static string Tracing_SubnetworkArg_All
        {
            get
            {
                return GetResourceString("Tracing_SubnetworkArg_All");
            }
        }

        public static string Tracing_SubnetworkArg_Downstream
        {
            get
            {
                return GetResourceString("Tracing_SubnetworkArg_Downstream");
            }
        }

        public static string Tracing_SubnetworkArg_DownstreamProtectiveDevice
        {
            get
            {
                return GetResourceString("Tracing_SubnetworkArg_DownstreamProtectiveDevice");
            }
        }

        public static string Tracing_SubnetworkArg_Sources
        {
            get
            {
                return GetResourceString("Tracing_SubnetworkArg_Sources");
            }
        }

        public static string Tracing_SubnetworkArg_Upstream
        {
            get
            {
                return GetResourceString("Tracing_SubnetworkArg_Upstream");
            }
        }

        public static string Tracing_SubnetworkArg_UpstreamProtectiveDevice
        {
          get
          {
            return GetResourceString("Tracing_SubnetworkArg_UpstreamProtectiveDevice");
          }
        }

        public static string Tracing_SubnetworkTraceToolName
        {
          get
          {
            return GetResourceString("Tracing_SubnetworkTraceToolName");
          }
        }

        /// <summary>
        /// Several action keys from here on come in pairs of a caption key and a ToolName key. Each
        /// half is fetched separately, so either half may fall back to the neutral culture on its
        /// own.
        /// </summary>
        public static string AddDomainNetwork {
            get {
                return GetResourceString("AddDomainNetwork");
            }
        }

        public static string AddDomainNetworkToolName {
            get {
                return GetResourceString("AddDomainNetworkToolName");
            }
        }

        public static string AddRule {
            get {
                return GetResourceString("AddRule");
            }
        }

        public static string AddRuleToolName {
            get {
                return GetResourceString("AddRuleToolName");
            }
        }

        public static string SetAssociationRole
        {
            get
            {
                return GetResourceString("SetAssociationRole");
            }
        }

        public static string SetAssociationRoleToolName
        {
            get
            {
                return GetResourceString("SetAssociationRoleToolName");
            }
        }

        public static string SetEdgeConnectivity {
            get {
                return GetResourceString("SetEdgeConnectivity");
            }
        }

        public static string SetEdgeConnectivityToolName {
            get {
                return GetResourceString("SetEdgeConnectivityToolName");
            }
        }

        public static string SetNetworkCategory
        {
            get
            {
                return GetResourceString("SetNetworkCategory");
            }
        }

        public static string SetNetworkCategoryToolName
        {
            get
            {
                return GetResourceString("SetNetworkCategoryToolName");
            }
        }

        public static string SetTerminalConfiguration {
            get {
                return GetResourceString("SetTerminalConfiguration");
            }
        }

        public static string SetTerminalConfigurationToolName {
            get {
                return GetResourceString("SetTerminalConfigurationToolName");
            }
        }

        public static string AddTier {
            get {
                return GetResourceString("AddTier");
            }
        }

        public static string AddTierToolName {
            get {
                return GetResourceString("AddTierToolName");
            }
        }

        public static string DeleteRule {
            get {
                return GetResourceString("DeleteRule");
            }
        }

        public static string DeleteRuleToolName {
            get {
                return GetResourceString("DeleteRuleToolName");
            }
        }

        /// <summary>
        /// This ToolName key has no caption partner of the same pattern in this class; the caption
        /// getter near the top uses the bare ValidateNetworkTopology key.
        /// </summary>
        public static string ValidateNetworkTopologyToolName {
            get {
                return GetResourceString("ValidateNetworkTopologyToolName");
            }
        }

        public static string ExportAssociations {
            get {
                return GetResourceString("ExportAssociations");
            }
        }

        public static string ExportAssociationsToolName {
            get {
                return GetResourceString("ExportAssociationsToolName");
            }
        }

        public static string ExportRules {
            get {
                return GetResourceString("ExportRules");
            }
        }

        public static string ExportRulesToolName {
            get {
                return GetResourceString("ExportRulesToolName");
            }
        }

        public static string ExportSources {
            get {
                return GetResourceString("ExportSources");
            }
        }

        public static string ExportSourcesToolName {
            get {
                return GetResourceString("ExportSourcesToolName");
            }
        }

        public static string ExportSubnetwork {
            get {
                return GetResourceString("ExportSubnetwork");
            }
        }

        public static string ExportSubnetworkToolName {
            get {
                return GetResourceString("ExportSubnetworkToolName");
            }
        }

        public static string GroupName_ValidateTopologyAndAssociations {
            get {
                return GetResourceString("GroupName_ValidateTopologyAndAssociations");
            }
        }

        /// <summary>
        /// The GroupName_ getters are related only by their key prefix; the class keeps no list,
        /// grouping or index of them.
        /// </summary>
        public static string GroupName_Other
        {
          get
          {
            return GetResourceString("GroupName_Other");
          }
        }

        public static string GroupName_Rules {
            get {
                return GetResourceString("GroupName_Rules");
            }
        }

        public static string GroupName_SourcesAndSubnetworks {
            get {
                return GetResourceString("GroupName_SourcesAndSubnetworks");
            }
        }

        public static string GroupName_Tracing {
            get {
                return GetResourceString("GroupName_Tracing");
            }
        }

        public static string ImportAssociations {
            get {
                return GetResourceString("ImportAssociations");
            }
        }

        public static string ImportAssociationsToolName {
            get {
                return GetResourceString("ImportAssociationsToolName");
            }
        }

        public static string ImportRules {
            get {
                return GetResourceString("ImportRules");
            }
        }

        public static string ImportRulesToolName {
            get {
                return GetResourceString("ImportRulesToolName");
            }
        }

        public static string ImportSources {
            get {
                return GetResourceString("ImportSources");
            }
        }

        public static string ImportSourcesToolName {
            get {
                return GetResourceString("ImportSourcesToolName");
            }
        }

        public static string UpdateConnected {
            get {
                return GetResourceString("UpdateConnected");
            }
        }

        public static string UpdateConnectedToolName {
            get {
                return GetResourceString("UpdateConnectedToolName");
            }
        }

        public static string UpdateSubnetwork {
            get {
                return GetResourceString("UpdateSubnetwork");
            }
        }

        public static string UpdateSubnetworkToolName {
            get {
                return GetResourceString("UpdateSubnetworkToolName");
            }
        }

        /// <summary>
        /// These three keys share the ValidateNetworkTopology prefix but are separate entries.
        /// Editing one resource changes none of the others.
        /// </summary>
        public static string ValidateNetworkTopology_Cancel {
            get {
                return GetResourceString("ValidateNetworkTopology_Cancel");
            }
        }

        public static string ValidateNetworkTopology_NotEnabled {
            get {
                return GetResourceString("ValidateNetworkTopology_NotEnabled");
            }
        }

        public static string ValidateNetworkTopology_Progress {
            get {
                return GetResourceString("ValidateNetworkTopology_Progress");
            }
        }

        public static string Tracing_ToolName {
            get {
                return GetResourceString("Tracing_ToolName");
            }
        }

        /// <summary>
        /// The Tracing_TraceType_ getters form a set, but nothing here maps a trace kind to one of
        /// them; callers choose the property directly.
        /// </summary>
        public static string Tracing_TraceType_Connected {
            get {
                return GetResourceString("Tracing_TraceType_Connected");
            }
        }

        public static string Tracing_TraceType_Downstream {
            get {
                return GetResourceString("Tracing_TraceType_Downstream");
            }
        }

        public static string Tracing_TraceType_Loops {
            get {
                return GetResourceString("Tracing_TraceType_Loops");
            }
        }

        public static string Tracing_TraceType_Subnetwork
        {
            get
            {
                return GetResourceString("Tracing_TraceType_Subnetwork");
            }
        }

        public static string Tracing_TraceType_SubnetworkControllers {
            get {
                return GetResourceString("Tracing_TraceType_SubnetworkControllers");
            }
        }

        public static string Tracing_TraceType_Upstream {
            get {
                return GetResourceString("Tracing_TraceType_Upstream");
            }
        }

        public static string Error_SubnetworksTableNotFound {
            get {
                return GetResourceString("Error_SubnetworksTableNotFound");
            }
        }

        public static string Error_UnableToSelectSubnetworkControllers
        {
          get
          {
            return GetResourceString("Error_UnableToSelectSubnetworkControllers");
          }
        }

        public static string UpdateTerminalConfigurationOpCancel {
            get {
                return GetResourceString("UpdateTerminalConfigurationOpCancel");
            }
        }

        public static string UpdateTerminalConfigurationOpError {
            get {
                return GetResourceString("UpdateTerminalConfigurationOpError");
            }
        }

        public static string UpdateTerminalConfigurationOpName {
            get {
                return GetResourceString("UpdateTerminalConfigurationOpName");
            }
        }

        public static string UpdateTerminalConfigurationOpProgress {
            get {
                return GetResourceString("UpdateTerminalConfigurationOpProgress");
            }
        }

        public static string SetTerminalConnections {
            get {
                return GetResourceString("SetTerminalConnections");
            }
        }

        public static string SetTerminalConnectionsToolName {
            get {
                return GetResourceString("SetTerminalConnectionsToolName");
            }
        }

        public static string UpdateTerminalConnectionsOpCancel {
            get {
                return GetResourceString("UpdateTerminalConnectionsOpCancel");
            }
        }

        public static string UpdateTerminalConnectionsOpError {
            get {
                return GetResourceString("UpdateTerminalConnectionsOpError");
            }
        }

        public static string UpdateTerminalConnectionsOpName {
            get {
                return GetResourceString("UpdateTerminalConnectionsOpName");
            }
        }

        public static string UpdateTerminalConnectionsOpProgress {
            get {
                return GetResourceString("UpdateTerminalConnectionsOpProgress");
            }
        }

        public static string Exception_Caption_SetDisplayFilters {
            get {
                return GetResourceString("Exception_Caption_SetDisplayFilters");
            }
        }

        public static string Warning_ErrorsWereFoundDuringValidate {
            get {
                return GetResourceString("Warning_ErrorsWereFoundDuringValidate");
            }
        }

        public static string Caption_ValidateNetworkTopology {
            get {
                return GetResourceString("Caption_ValidateNetworkTopology");
            }
        }

        public static string ValidateSuccessful {
            get {
                return GetResourceString("ValidateSuccessful");
            }
        }

        public static string Warning_NoDirtyAreaFoundDuringValidate {
            get {
                return GetResourceString("Warning_NoDirtyAreaFoundDuringValidate");
            }
        }

        /// <summary>
        /// A toast built from a caption and a message reads the culture twice, once per getter,
        /// because each property triggers its own lookup.
        /// </summary>
        public static string EnterContainmentToastCaption {
            get {
                return GetResourceString("EnterContainmentToastCaption");
            }
        }

        public static string EnterContainmentToastMessageNothingSelected {
            get {
                return GetResourceString("EnterContainmentToastMessageNothingSelected");
            }
        }

        public static string EnterContainmentToastMessageSuccess {
            get {
                return GetResourceString("EnterContainmentToastMessageSuccess");
            }
        }

        public static string ExitContainmentToastCaption {
            get {
                return GetResourceString("ExitContainmentToastCaption");
            }
        }

        public static string ExitContainmentToastMessageSuccess {
            get {
                return GetResourceString("ExitContainmentToastMessageSuccess");
            }
        }

        public static string FeatureServiceLayerRequired {
            get {
                return GetResourceString("FeatureServiceLayerRequired");
            }
        }

        public static string ExitContainmentView {
            get {
                return GetResourceString("ExitContainmentView");
            }
        }

        public static string Tracing_ShortestPath
        {
            get
            {
                return GetResourceString("Tracing_ShortestPath");
            }
        }

        public static string Tracing_TraceType_ShortestPath
        {
            get
            {
                return GetResourceString("Tracing_TraceType_ShortestPath");
            }
        }

        /// <summary>
        /// A text read while an operation runs still goes through the full lookup and, outside
        /// ArcGIS Pro, the regex pass.
        /// </summary>
        public static string Cancelling {
            get {
                return GetResourceString("Cancelling");
            }
        }

        public static string TraceSubnetworkCaption {
            get {
                return GetResourceString("TraceSubnetworkCaption");
            }
        }

        public static string TraceSubnetworkError {
            get {
                return GetResourceString("TraceSubnetworkError");
            }
        }

        public static string TracingSubnetwork {
            get {
                return GetResourceString("TracingSubnetwork");
            }
        }

        public static string UpdateSubnetworkError {
            get {
                return GetResourceString("UpdateSubnetworkError");
            }
        }

        public static string UpdatingSubnetwork {
            get {
                return GetResourceString("UpdatingSubnetwork");
            }
        }

        public static string DisableAssociationsViewToastCaption {
            get {
                return GetResourceString("DisableAssociationsViewToastCaption");
            }
        }

        public static string DisableAssociationsViewToastmessageSuccess {
            get {
                return GetResourceString("DisableAssociationsViewToastmessageSuccess");
            }
        }

        public static string EnableAssocationsViewToastCaption {
            get {
                return GetResourceString("EnableAssocationsViewToastCaption");
            }
        }

        public static string EnableAssocationsViewToastMessageSuccess {
            get {
                return GetResourceString("EnableAssocationsViewToastMessageSuccess");
            }
        }

        public static string EnableAssocationsViewToastMessageNoAssociations {
            get {
                return GetResourceString("EnableAssocationsViewToastMessageNoAssociations");
            }
        }

        public static string EnableAssocationsViewToastMessageMaxCountExceeded {
            get {
                return GetResourceString("EnableAssocationsViewToastMessageMaxCountExceeded");
            }
        }

        /// <summary>
        /// E_FAIL and the FDO_E_ getters after it are ordinary keys. The getter inspects no error
        /// code; it only returns the text stored under the literal name.
        /// </summary>
        public static string E_FAIL {
            get {
                return GetResourceString("E_FAIL");
            }
        }

        public static string FDO_E_DEFAULT_GEODATABASE_FOR_TRACE_LOCATIONS_REQUIRED {
            get {
                return GetResourceString("FDO_E_DEFAULT_GEODATABASE_FOR_TRACE_LOCATIONS_REQUIRED");
            }
        }

        public static string FDO_E_DEVICE_MUST_BE_CONNECTED_TO_LINE {
            get {
                return GetResourceString("FDO_E_DEVICE_MUST_BE_CONNECTED_TO_LINE");
            }
        }

        public static string FDO_E_DEVICE_MUST_HAVE_MORE_THAN_ONE_TERMINAL {
            get {
                return GetResourceString("FDO_E_DEVICE_MUST_HAVE_MORE_THAN_ONE_TERMINAL");
            }
        }

        public static string FDO_E_FEATURE_DOES_NOT_HAVE_RULE {
            get {
                return GetResourceString("FDO_E_FEATURE_DOES_NOT_HAVE_RULE");
            }
        }

        public static string FDO_E_FEATURE_HAS_NO_ASSOCIATION_ROLE {
            get {
                return GetResourceString("FDO_E_FEATURE_HAS_NO_ASSOCIATION_ROLE");
            }
        }

        public static string FDO_E_INVALID_ASSOCIATION_PARAMETERS {
            get {
                return GetResourceString("FDO_E_INVALID_ASSOCIATION_PARAMETERS");
            }
        }

        public static string FDO_E_INVALID_CONTAINER_FEATURE_ID {
            get {
                return GetResourceString("FDO_E_INVALID_CONTAINER_FEATURE_ID");
            }
        }

        public static string FDO_E_INVALID_CONTENT_FEATURE_ID {
            get {
                return GetResourceString("FDO_E_INVALID_CONTENT_FEATURE_ID");
            }
        }

        public static string FDO_E_INVALID_NETWORK_FEATURE_CLASS_USAGE_TYPE {
            get {
                return GetResourceString("FDO_E_INVALID_NETWORK_FEATURE_CLASS_USAGE_TYPE");
            }
        }

        public static string FDO_E_INVALID_NETWORK_SOURCE {
            get {
                return GetResourceString("FDO_E_INVALID_NETWORK_SOURCE");
            }
        }

        public static string FDO_E_INVALID_SOURCE_ID {
            get {
                return GetResourceString("FDO_E_INVALID_SOURCE_ID");
            }
        }

        public static string FDO_E_NETWORK_SOURCE_INVALID_NAME {
            get {
                return GetResourceString("FDO_E_NETWORK_SOURCE_INVALID_NAME");
            }
        }

        public static string FDO_E_NO_ACTIVE_CONTAINER_FEATURE {
            get {
                return GetResourceString("FDO_E_NO_ACTIVE_CONTAINER_FEATURE");
            }
        }

        public static string FDO_E_NO_CONTENT {
            get {
                return GetResourceString("FDO_E_NO_CONTENT");
            }
        }

        public static string FDO_E_NO_VALID_SUBNETWORK_CONTROLLERS_FOUND {
            get {
                return GetResourceString("FDO_E_NO_VALID_SUBNETWORK_CONTROLLERS_FOUND");
            }
        }

        public static string FDO_E_ROW_NOT_FOUND {
            get {
                return GetResourceString("FDO_E_ROW_NOT_FOUND");
            }
        }

        public static string FDO_E_SOURCE_NOT_IN_CONTAINER_SET {
            get {
                return GetResourceString("FDO_E_SOURCE_NOT_IN_CONTAINER_SET");
            }
        }

        public static string FDO_E_SUBNETWORK_CONTROLLER_NAME_ALREADY_EXISTS {
            get {
                return GetResourceString("FDO_E_SUBNETWORK_CONTROLLER_NAME_ALREADY_EXISTS");
            }
        }

        public static string FDO_E_SUBTYPE_DOES_NOT_SUPPORT_SUBNETWORK_CONTROLLER {
            get {
                return GetResourceString("FDO_E_SUBTYPE_DOES_NOT_SUPPORT_SUBNETWORK_CONTROLLER");
            }
        }

        public static string FDO_E_TERMINAL_CONFIGURATION_HAS_INVALID_USAGE_TYPE {
            get {
                return GetResourceString("FDO_E_TERMINAL_CONFIGURATION_HAS_INVALID_USAGE_TYPE");
            }
        }

        public static string FDO_E_COINCIDENT_FROM_TO_ASSOCIATION_FOUND {
          get {
            return GetResourceString("FDO_E_COINCIDENT_FROM_TO_ASSOCIATION_FOUND");
          }
        }

        /// <summary>
        /// This getter uses its literal key like every other getter; nothing in this class reads,
        /// caches or alters its value.
        /// </summary>
        public static string UNGalleryCaption {
            get {
                return GetResourceString("UNGalleryCaption");
            }
        }

        public static string Tracing_TraceType_Isolation {
            get {
                return GetResourceString("Tracing_TraceType_Isolation");
            }
        }

        public static string Tracing_TraceType_Path {
            get {
                return GetResourceString("Tracing_TraceType_Path");
            }
        }

        public static string TraceNetworkTraceToolName {
            get {
                return GetResourceString("TraceNetworkTraceToolName");
            }
        }

        public static string AddFeaturesOrObjects {
            get {
                return GetResourceString("AddFeaturesOrObjects");
            }
        }

        /// <summary>
        /// Returned as stored apart from the host rename, so any wording that depends on how many
        /// locations exist must be handled by the caller.
        /// </summary>
        public static string TraceLocationsMessage {
            get {
                return GetResourceString("TraceLocationsMessage");
            }
        }

        public static string Barriers {
            get {
                return GetResourceString("Barriers");
            }
        }

        public static string StartingPoints {
            get {
                return GetResourceString("StartingPoints");
            }
        }

        public static string Progressor_AddingFlowDirection {
            get {
                return GetResourceString("Progressor_AddingFlowDirection");
            }
        }

        public static string FoundAdditionalFlowDirectionEdges {
            get {
                return GetResourceString("FoundAdditionalFlowDirectionEdges");
            }
        }

        public static string Caption_FoundAdditionalFlowDirectionEdges {
            get {
                return GetResourceString("Caption_FoundAdditionalFlowDirectionEdges");
            }
        }

        /// <summary>
        /// The display-filter message and title keys are independent. If the thread's culture
        /// changes between the two reads, a message and its title can come from different cultures.
        /// </summary>
        public static string DisabledDisplayFilters_Message {
            get {
                return GetResourceString("DisabledDisplayFilters_Message");
            }
        }

        public static string DisabledDisplayFilter_Title {
            get {
                return GetResourceString("DisabledDisplayFilter_Title");
            }
        }

        public static string EnabledDisplayFilters_Message {
            get {
                return GetResourceString("EnabledDisplayFilters_Message");
            }
        }

        public static string EnableDisplayFilters_ErrorTitle {
            get {
                return GetResourceString("EnableDisplayFilters_ErrorTitle");
            }
        }

        public static string EnableDisplayFilters_Title {
            get {
                return GetResourceString("EnableDisplayFilters_Title");
            }
        }

        public static string EnableDisplayFilter_ByScaleError {
            get {
                return GetResourceString("EnableDisplayFilter_ByScaleError");
            }
        }

        public static string EnableDisplayFilter_FilterNotFound {
            get {
                return GetResourceString("EnableDisplayFilter_FilterNotFound");
            }
        }

        public static string FDO_E_SUPPORT_MIDSPAN_ONLY_ON_ANY_VERTEX {
            get {
                return GetResourceString("FDO_E_SUPPORT_MIDSPAN_ONLY_ON_ANY_VERTEX");
            }
        }

        public static string FDO_E_SERVER_ERROR_NO_CAPABILITY {
            get {
                return GetResourceString("FDO_E_SERVER_ERROR_NO_CAPABILITY");
            }
        }

        public static string StoppingPoints {
            get {
                return GetResourceString("StoppingPoints");
            }
        }

        public static string Tracing_Path {
            get {
                return GetResourceString("Tracing_Path");
            }
        }
        public static string Tracing_Circuit {
            get {
                return GetResourceString("Tracing_Circuit");
            }
        }

        /// <summary>
        /// Adding another text means a new getter with its own key literal and a matching entry in
        /// every resource file that should translate it. Without the neutral entry, the new getter
        /// returns null.
        /// </summary>
        public static string TNGalleryCaption {
            get {
                return GetResourceString("TNGalleryCaption");
            }
        }
    }
}
