/*
 * Supplies localized text strings by key from an embedded resource set, for the calling thread's
 * current UI culture. Each public static property passes its own name as the key to
 * GetResourceString. That method fetches the text through a ResourceManager that is built lazily
 * on first use and cached in a static field shared by every property. The text then goes through
 * optional token substitution and, when the host application's name is not "ArcGIS Pro", a rewrite
 * of that phrase to the actual name. No setup call is needed, and any property can be read first.
 */
#pragma warning disable 1591

namespace ArcGIS.Desktop.NetworkAnalysis.Facility {

    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
#pragma warning disable SA1204, RS0041
    internal class ModifyAssociationsRes {

        /// <summary>
        /// Cache for the manager: null until the ResourceManager getter first runs, then reused by
        /// all later lookups. There is no lock, so two threads making the first lookup at once may
        /// each build a manager, with one assignment overwriting the other; both managers read the
        /// same resources.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;

#pragma warning disable
        /// <summary>
        /// Private and marked EditorBrowsableState.Advanced, so only GetResourceString in this
        /// class reaches the manager.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the manifest name of the embedded .resources file
                    // in this class's assembly. ResourceManager searches culture-specific
                    // satellite assemblies by that name and falls back to the neutral resources
                    // when a culture has none. A wrong name does not fail here; it shows at the
                    // first lookup as a MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources.ModifyAssociationsRes", typeof(ArcGIS.Desktop.NetworkAnalysis.Facility.ModifyAssociationsRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Returns the text for key, with tokens read as pairs: tokens[0] is replaced by tokens[1],
        /// tokens[2] by tokens[3], and so on, in that order, so a later pair also acts on text
        /// inserted by an earlier one. Example: the text "Found {0} of {1}" with tokens
        /// "{0}","3","{1}","7" becomes "Found 3 of 7". An odd number of tokens makes the last
        /// tokens[i + 1] read past the array and throw IndexOutOfRangeException.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            // The culture is read from the calling thread on each call, so a thread whose
            // CurrentUICulture differs gets text in that language, and a culture change takes
            // effect on the next read.
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // GetString returns null when the key is absent from every resource set searched; if
            // tokens are present, the Replace call below then throws NullReferenceException.
            // Exceptions from GetString itself are not caught anywhere in this method.
            var localizedString = ResourceManager.GetString(key, culture);

            // string.Replace is ordinal and replaces every occurrence of the token, not only the
            // first.
            for (int i = 0; i < tokens.Length; i += 2)
                localizedString = localizedString.Replace(tokens[i], tokens[i + 1]);

            // Compared on every call, so the rewrite follows the application name at the time of
            // the read; under "ArcGIS Pro" itself the substituted text is returned untouched.
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != @"ArcGIS Pro") {
                try {
                    // The \b anchors make only the whole phrase match. With AppName "X", "Open
                    // ArcGIS Pro" becomes "Open X", while "ArcGIS Professional" is left alone
                    // because no word boundary follows "Pro". Any exception here is swallowed,
                    // including ArgumentNullException for a null text, so the text from before
                    // this step is returned.
                    localizedString = System.Text.RegularExpressions.Regex.Replace(localizedString, "\\bArcGIS Pro\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch { }
            }

            // May be null when the key was not found; callers receive that null as it is.
            return localizedString;
        }

        /// <summary>
        /// Every property in this class passes only its key, so the token loop in GetResourceString
        /// never runs for them; the result is the resource text after the application-name rewrite
        /// alone. The key literal must match the resource name exactly, since lookups are
        /// case-sensitive by default, and renaming the property does not rename the key.
        /// </summary>
        public static string AddAttachments {
            get {
                return GetResourceString("AddAttachments");
            }
        }
        
        public static string AddContent {
            get {
                return GetResourceString("AddContent");
            }
        }

        public static string AddJunctions {
            get {
                return GetResourceString("AddJunctions");
            }
        }

        public static string ChangeConnection {
            get {
                return GetResourceString("ChangeConnection");
            }
        }

        public static string ChangeContainers {
            get {
                return GetResourceString("ChangeContainers");
            }
        }

        public static string ChangeStructures {
            get {
                return GetResourceString("ChangeStructures");
            }
        }

        public static string ContentVisible {
            get {
                return GetResourceString("ContentVisible");
            }
        }

        public static string Pane_Attachments {
            get {
                return GetResourceString("Pane_Attachments");
            }
        }

        public static string Pane_Connectivity {
            get {
                return GetResourceString("Pane_Connectivity");
            }
        }

        public static string Pane_Containment {
            get {
                return GetResourceString("Pane_Containment");
            }
        }

        public static string SelectConnection {
            get {
                return GetResourceString("SelectConnection");
            }
        }

        public static string SelectContainers {
            get {
                return GetResourceString("SelectContainers");
            }
        }

        /// <summary>
        /// SelectionError also exists in ModifyControllerRes and
        /// ModifyStartingPointsAndBarriersRes, but each class reads its own resource base name, so
        /// the three can return different text.
        /// </summary>
        public static string SelectionError {
            get {
                return GetResourceString("SelectionError");
            }
        }

        public static string SelectStructures {
            get {
                return GetResourceString("SelectStructures");
            }
        }

        public static string AttachmentSelectionError {
            get {
                return GetResourceString("AttachmentSelectionError");
            }
        }

        public static string ContentSelectionError {
            get {
                return GetResourceString("ContentSelectionError");
            }
        }

        public static string ToJunctionSelectionError {
            get {
                return GetResourceString("ToJunctionSelectionError");
            }
        }

        public static string ResetAttachments {
            get {
                return GetResourceString("ResetAttachments");
            }
        }

        public static string ResetContainer {
            get {
                return GetResourceString("ResetContainer");
            }
        }

        public static string ResetContent {
            get {
                return GetResourceString("ResetContent");
            }
        }

        public static string ResetFromConnection {
            get {
                return GetResourceString("ResetFromConnection");
            }
        }

        public static string ResetStructure {
            get {
                return GetResourceString("ResetStructure");
            }
        }

        public static string ResetToConnection {
            get {
                return GetResourceString("ResetToConnection");
            }
        }

        /// <summary>
        /// Short labels like this still pass through the regex step; when the text lacks the
        /// phrase, Regex.Replace returns it unchanged.
        /// </summary>
        public static string Remove {
            get {
                return GetResourceString("Remove");
            }
        }

        public static string AttributeTable {
            get {
                return GetResourceString("AttributeTable");
            }
        }
        
        public static string ResolveLayer {
            get {
                return GetResourceString("ResolveLayer");
            }
        }

        public static string NoRules {
            get {
                return GetResourceString("NoRules");
            }
        }

        public static string MakeAttachmentSelection {
            get {
                return GetResourceString("MakeAttachmentSelection");
            }
        }

        public static string MakeConnectionSelection {
            get {
                return GetResourceString("MakeConnectionSelection");
            }
        }

        public static string MakeContentSelection {
            get {
                return GetResourceString("MakeContentSelection");
            }
        }

        public static string UpdateAttachments {
            get {
                return GetResourceString("UpdateAttachments");
            }
        }

        public static string UpdateConnections {
            get {
                return GetResourceString("UpdateConnections");
            }
        }

        public static string UpdateContents {
            get {
                return GetResourceString("UpdateContents");
            }
        }

        public static string Modify {
            get {
                return GetResourceString("Modify");
            }
        }

        public static string NoContainerSelected {
            get {
                return GetResourceString("NoContainerSelected");
            }
        }

        public static string NoStructureSelected {
            get {
                return GetResourceString("NoStructureSelected");
            }
        }

        /// <summary>
        /// If this key is absent from the resources, the getter returns null rather than throwing.
        /// No tokens are passed, and the regex failure that a null text causes is caught.
        /// </summary>
        public static string MapTypeNotSupported {
            get {
                return GetResourceString("MapTypeNotSupported");
            }
        }

        public static string ContextChangeWarning {
            get {
                return GetResourceString("ContextChangeWarning");
            }
        }

        /// <summary>
        /// Any placeholder inside this resource text comes back unreplaced, since no tokens are
        /// passed here; filling it in is left to whoever reads the property.
        /// </summary>
        public static string ApplyEditsMessage {
            get {
                return GetResourceString("ApplyEditsMessage");
            }
        }

        public static string ActiveItem {
            get {
                return GetResourceString("ActiveItem");
            }
        }

        public static string AttachedTo {
            get {
                return GetResourceString("AttachedTo");
            }
        }

        public static string ContainedIn {
            get {
                return GetResourceString("ContainedIn");
            }
        }

        public static string Contains {
            get {
                return GetResourceString("Contains");
            }
        }

        public static string JunctionEdge {
            get {
                return GetResourceString("JunctionEdge");
            }
        }

        public static string JunctionEdgeMidspan {
            get {
                return GetResourceString("JunctionEdgeMidspan");
            }
        }

        public static string JunctionJunction {
            get {
                return GetResourceString("JunctionJunction");
            }
        }

        /// <summary>
        /// Attachments and the Attachment key below differ only by the trailing letter, yet they
        /// are separate entries; each needs its own resource value in every culture.
        /// </summary>
        public static string Attachments {
            get {
                return GetResourceString("Attachments");
            }
        }

        public static string Attachment {
            get {
                return GetResourceString("Attachment");
            }
        }

        public static string Connectivity {
            get {
                return GetResourceString("Connectivity");
            }
        }

        public static string Containment {
            get {
                return GetResourceString("Containment");
            }
        }
        
        public static string Delete {
            get {
                return GetResourceString("Delete");
            }
        }

        public static string DisplayFilter {
            get {
                return GetResourceString("DisplayFilter");
            }
        }

        public static string LayerName {
            get {
                return GetResourceString("LayerName");
            }
        }

        public static string Visible {
            get {
                return GetResourceString("Visible");
            }
        }

        public static string PercentAlong {
            get {
                return GetResourceString("PercentAlong");
            }
        }

        public static string TerminalHeader {
            get {
                return GetResourceString("TerminalHeader");
            }
        }

        public static string FromToHeader {
            get {
                return GetResourceString("FromToHeader");
            }
        }

        public static string From {
            get {
                return GetResourceString("From");
            }
        }

        public static string To {
            get {
                return GetResourceString("To");
            }
        }

        /// <summary>
        /// Deleted, Modified and New are three independent lookups; even if two of them carry
        /// identical text in one culture, they remain separate entries and must be translated
        /// separately.
        /// </summary>
        public static string Deleted {
            get {
                return GetResourceString("Deleted");
            }
        }

        public static string Modified {
            get {
                return GetResourceString("Modified");
            }
        }

        public static string New {
            get {
                return GetResourceString("New");
            }
        }

        public static string PendingEditsMessage {
            get {
                return GetResourceString("PendingEditsMessage");
            }
        }

        /// <summary>
        /// The AssociationError_ keys below carry the prefix as part of the resource name, so the
        /// entry in the resource file must include it; the getters do no prefix handling.
        /// </summary>
        public static string AssociationError_AssociationMissingEndpoints {
            get {
                return GetResourceString("AssociationError_AssociationMissingEndpoints");
            }
        }

        public static string AssociationError_DiscriminatorFail {
            get {
                return GetResourceString("AssociationError_DiscriminatorFail");
            }
        }

        public static string AssociationError_DisjointSubnetwork {
            get {
                return GetResourceString("AssociationError_DisjointSubnetwork");
            }
        }

        public static string AssociationError_DuplicateVertices {
            get {
                return GetResourceString("AssociationError_DuplicateVertices");
            }
        }

        public static string AssociationError_EdgeDifferentSubtypes {
            get {
                return GetResourceString("AssociationError_EdgeDifferentSubtypes");
            }
        }

        public static string AssociationError_EmptyGeometry {
            get {
                return GetResourceString("AssociationError_EmptyGeometry");
            }
        }

        public static string AssociationError_ErrorInvalidTerminalConfig {
            get {
                return GetResourceString("AssociationError_ErrorInvalidTerminalConfig");
            }
        }

        public static string AssociationError_ErrorMidspanTap {
            get {
                return GetResourceString("AssociationError_ErrorMidspanTap");
            }
        }

        public static string AssociationError_ErrorMidspanTerminal {
            get {
                return GetResourceString("AssociationError_ErrorMidspanTerminal");
            }
        }

        public static string AssociationError_ErrorSettingWeightValues {
            get {
                return GetResourceString("AssociationError_ErrorSettingWeightValues");
            }
        }

        public static string AssociationError_ErrorWithContainment {
            get {
                return GetResourceString("AssociationError_ErrorWithContainment");
            }
        }

        public static string AssociationError_ErrorWithStructuralAttachment {
            get {
                return GetResourceString("AssociationError_ErrorWithStructuralAttachment");
            }
        }

        public static string AssociationError_GeometryError {
            get {
                return GetResourceString("AssociationError_GeometryError");
            }
        }

        public static string AssociationError_InconsistentControllerAssetGroupAssetType {
            get {
                return GetResourceString("AssociationError_InconsistentControllerAssetGroupAssetType");
            }
        }

        public static string AssociationError_InconsistentParentSubnetworkName {
            get {
                return GetResourceString("AssociationError_InconsistentParentSubnetworkName");
            }
        }

        public static string AssociationError_InconsistentSubnetworkName {
            get {
                return GetResourceString("AssociationError_InconsistentSubnetworkName");
            }
        }

        public static string AssociationError_InvalidDataType {
            get {
                return GetResourceString("AssociationError_InvalidDataType");
            }
        }

        public static string AssociationError_InvalidDeviceFeatureDiscovered {
            get {
                return GetResourceString("AssociationError_InvalidDeviceFeatureDiscovered");
            }
        }

        public static string AssociationError_InvalidEdgeObjectDiscovered {
            get {
                return GetResourceString("AssociationError_InvalidEdgeObjectDiscovered");
            }
        }

        public static string AssociationError_InvalidJunctionFeatureDiscovered {
            get {
                return GetResourceString("AssociationError_InvalidJunctionFeatureDiscovered");
            }
        }

        public static string AssociationError_InvalidJunctionObjectDiscovered {
            get {
                return GetResourceString("AssociationError_InvalidJunctionObjectDiscovered");
            }
        }

        public static string AssociationError_InvalidLineFeatureDiscovered {
            get {
                return GetResourceString("AssociationError_InvalidLineFeatureDiscovered");
            }
        }

        public static string AssociationError_InvalidLineTerminal {
            get {
                return GetResourceString("AssociationError_InvalidLineTerminal");
            }
        }

        public static string AssociationError_InvalidParentSubnetwork {
            get {
                return GetResourceString("AssociationError_InvalidParentSubnetwork");
            }
        }

        public static string AssociationError_LineVertices {
            get {
                return GetResourceString("AssociationError_LineVertices");
            }
        }

        public static string AssociationError_LineWithinTolerance {
            get {
                return GetResourceString("AssociationError_LineWithinTolerance");
            }
        }

        public static string AssociationError_ManyJunctionEdgeRules {
            get {
                return GetResourceString("AssociationError_ManyJunctionEdgeRules");
            }
        }

        public static string AssociationError_MidspanConnectivity {
            get {
                return GetResourceString("AssociationError_MidspanConnectivity");
            }
        }

        public static string AssociationError_MissingJunction {
            get {
                return GetResourceString("AssociationError_MissingJunction");
            }
        }

        public static string AssociationError_MultipartLine {
            get {
                return GetResourceString("AssociationError_MultipartLine");
            }
        }

        public static string AssociationError_NoContainmentRule {
            get {
                return GetResourceString("AssociationError_NoContainmentRule");
            }
        }

        public static string AssociationError_NoJunctionEdgeRule {
            get {
                return GetResourceString("AssociationError_NoJunctionEdgeRule");
            }
        }

        public static string AssociationError_NoStructuralAttachmentRule {
            get {
                return GetResourceString("AssociationError_NoStructuralAttachmentRule");
            }
        }

        public static string AssociationError_SelfIntersectingEdgeObject {
            get {
                return GetResourceString("AssociationError_SelfIntersectingEdgeObject");
            }
        }

        public static string AssociationError_SelfIntersectingLine {
            get {
                return GetResourceString("AssociationError_SelfIntersectingLine");
            }
        }

        public static string AssociationError_StackedJunctionObjects {
            get {
                return GetResourceString("AssociationError_StackedJunctionObjects");
            }
        }

        public static string AssociationError_StackedPointFeatures {
            get {
                return GetResourceString("AssociationError_StackedPointFeatures");
            }
        }

        public static string AssociationError_StandaloneJunction {
            get {
                return GetResourceString("AssociationError_StandaloneJunction");
            }
        }

        public static string AssociationError_SubtypeDiscriminatorOutOfRange {
            get {
                return GetResourceString("AssociationError_SubtypeDiscriminatorOutOfRange");
            }
        }

        public static string AssociationError_SubtypeFail {
            get {
                return GetResourceString("AssociationError_SubtypeFail");
            }
        }

        public static string Error_AlreadyContent {
            get {
                return GetResourceString("Error_AlreadyContent");
            }
        }

        /// <summary>
        /// Nothing is cached in this class beyond the manager, so the lookup, culture read and
        /// rewrite run again on every access; reading a property inside a loop repeats that work
        /// each time.
        /// </summary>
        public static string BurgerTooltip {
            get {
                return GetResourceString("BurgerTooltip");
            }
        }

        public static string Clear {
            get {
                return GetResourceString("Clear");
            }
        }

        public static string ExpandAllAssociations {
            get {
                return GetResourceString("ExpandAllAssociations");
            }
        }

        public static string Refresh {
            get {
                return GetResourceString("Refresh");
            }
        }

        public static string RemoveAllAssociations {
            get {
                return GetResourceString("RemoveAllAssociations");
            }
        }

        public static string RemoveAttachmentAssociations {
            get {
                return GetResourceString("RemoveAttachmentAssociations");
            }
        }

        public static string RemoveConnectivityAssociations {
            get {
                return GetResourceString("RemoveConnectivityAssociations");
            }
        }

        public static string RemoveContainmentAssociations {
            get {
                return GetResourceString("RemoveContainmentAssociations");
            }
        }

        /// <summary>
        /// This key and its neighbours use the one shared manager, so whichever property is read
        /// first in the process triggers its creation.
        /// </summary>
        public static string SelectAllAssociations {
            get {
                return GetResourceString("SelectAllAssociations");
            }
        }

        public static string CollapseAllAssociations {
            get {
                return GetResourceString("CollapseAllAssociations");
            }
        }

        public static string ActiveFeaturesTooltip {
            get {
                return GetResourceString("ActiveFeaturesTooltip");
            }
        }

        public static string SelectParentFeaturesTooltip {
            get {
                return GetResourceString("SelectParentFeaturesTooltip");
            }
        }

        /// <summary>
        /// With a different host name, error text like this is rewritten too when it contains the
        /// whole phrase "ArcGIS Pro".
        /// </summary>
        public static string ToFromLimitError {
            get {
                return GetResourceString("ToFromLimitError");
            }
        }

        public static string PercentAlong_ToolTip {
            get {
                return GetResourceString("PercentAlong_ToolTip");
            }
        }

        public static string AssociationError_SystemError {
            get {
                return GetResourceString("AssociationError_SystemError");
            }
        }

        /// <summary>
        /// CommitError_ entries are separate keys from the AssociationError_ ones; this class
        /// attaches no meaning to either prefix.
        /// </summary>
        public static string CommitError_JunctionContainer2Parents {
            get {
                return GetResourceString("CommitError_JunctionContainer2Parents");
            }
        }

        public static string CommitError_InvalidTableInAssociation {
            get {
                return GetResourceString("CommitError_InvalidTableInAssociation");
            }
        }

        public static string FirstUnitLabel {
            get {
                return GetResourceString("FirstUnitLabel");
            }
        }

        public static string NumUnitsLabel {
            get {
                return GetResourceString("NumUnitsLabel");
            }
        }

        /// <summary>
        /// Properties need not be read in any order and none depends on another; FirstUnit and
        /// FirstUnitLabel, for example, are unrelated lookups.
        /// </summary>
        public static string FirstUnit {
            get {
                return GetResourceString("FirstUnit");
            }
        }

        public static string NumUnits {
            get {
                return GetResourceString("NumUnits");
            }
        }

        public static string UnitIdConflictMessage {
            get {
                return GetResourceString("UnitIdConflictMessage");
            }
        }

        public static string UnitIdsMustBeLessThanNextUnitMessage {
            get {
                return GetResourceString("UnitIdsMustBeLessThanNextUnitMessage");
            }
        }

        /// <summary>
        /// ToSideAvailableUnitsError and FromSideAvailableUnitsError are distinct keys. If the two
        /// key literals were swapped, each side would show the other's text with no error, since
        /// both entries exist.
        /// </summary>
        public static string ToSideAvailableUnitsError {
            get {
                return GetResourceString("ToSideAvailableUnitsError");
            }
        }

        public static string FromSideAvailableUnitsError {
            get {
                return GetResourceString("FromSideAvailableUnitsError");
            }
        }

        public static string FirstUnitAvailableUnitsMessage {
            get {
                return GetResourceString("FirstUnitAvailableUnitsMessage");
            }
        }

        public static string NumUnitsAvailableUnitsMessage {
            get {
                return GetResourceString("NumUnitsAvailableUnitsMessage");
            }
        }

        public static string UnitsNotAvailable {
            get {
                return GetResourceString("UnitsNotAvailable");
            }
        }

        public static string SingleToFromAllowedErrorMessage {
            get {
                return GetResourceString("SingleToFromAllowedErrorMessage");
            }
        }

        public static string LastUnit {
            get {
                return GetResourceString("LastUnit");
            }
        }

        public static string LastUnitLabel {
            get {
                return GetResourceString("LastUnitLabel");
            }
        }

        /// <summary>
        /// Like the other unit strings above, this message is its own entry; editing one resource
        /// value leaves the related labels and messages unchanged.
        /// </summary>
        public static string LastUnitAvailableUnitsMessage {
            get {
                return GetResourceString("LastUnitAvailableUnitsMessage");
            }
        }
    }
}

#pragma warning restore 1591
