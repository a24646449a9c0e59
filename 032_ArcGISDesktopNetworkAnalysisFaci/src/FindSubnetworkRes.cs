using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Threading;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility {
    [GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCodeAttribute()]
    [CompilerGeneratedAttribute()]
    internal class FindSubnetworkRes {
        
        private static ResourceManager resourceMan;
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        private static ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    ResourceManager temp = new ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources.FindSubnetworkRes", typeof(FindSubnetworkRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            CultureInfo resourceCulture = Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, resourceCulture);
            for (int i = 0; (i < tokens.Length); i = (i + 2)) {
                val = val.Replace(tokens[i], tokens[(i + 1)]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
                try {
                    val = System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch {
                }
            return val;
        }

        public static string ActivateSubnetwork {
            get {
                return GetResourceString("ActivateSubnetwork");
            }
        }
        
        public static string FilterByMapExtentCheckBox {
            get {
                return GetResourceString("FilterByMapExtentCheckBox");
            }
        }
        
        public static string FilterByMapSelectionCheckBox {
            get {
                return GetResourceString("FilterByMapSelectionCheckBox");
            }
        }
        
        public static string FilterControl {
            get {
                return GetResourceString("FilterControl");
            }
        }
        
        public static string IsDirty {
            get {
                return GetResourceString("IsDirty");
            }
        }
        
        public static string MapExtentFilterTab {
            get {
                return GetResourceString("MapExtentFilterTab");
            }
        }
        
        public static string Refresh {
            get {
                return GetResourceString("Refresh");
            }
        }
        
        public static string SettingsApplied {
            get {
                return GetResourceString("SettingsApplied");
            }
        }
        
        public static string SQLExtentFilterTab {
            get {
                return GetResourceString("SQLExtentFilterTab");
            }
        }
        
        public static string SubnetworkNameColumn {
            get {
                return GetResourceString("SubnetworkNameColumn");
            }
        }
        
        public static string TierNameColumn {
            get {
                return GetResourceString("TierNameColumn");
            }
        }
        
        public static string TransparencyLabel {
            get {
                return GetResourceString("TransparencyLabel");
            }
        }
        
        public static string TransparencyToolTip {
            get {
                return GetResourceString("TransparencyToolTip");
            }
        }
        
        public static string DomainNetworkName {
            get {
                return GetResourceString("DomainNetworkName");
            }
        }
        
        public static string ErrorMessageNoSubnetworksInExtent {
            get {
                return GetResourceString("ErrorMessageNoSubnetworksInExtent");
            }
        }
        
        public static string ErrorMessageNoSubnetworksInFullExtent {
            get {
                return GetResourceString("ErrorMessageNoSubnetworksInFullExtent");
            }
        }
        
        public static string ErrorMessageNoSubnetworksQuery {
            get {
                return GetResourceString("ErrorMessageNoSubnetworksQuery");
            }
        }
        
        public static string ErrorMessageNoSubnetworkTable {
            get {
                return GetResourceString("ErrorMessageNoSubnetworkTable");
            }
        }
        
        public static string InfoMessageClickApply {
            get {
                return GetResourceString("InfoMessageClickApply");
            }
        }
        
        public static string InfoMessageClickFilter {
            get {
                return GetResourceString("InfoMessageClickFilter");
            }
        }
        
        public static string InfoMessageSelectSubnetwork {
            get {
                return GetResourceString("InfoMessageSelectSubnetwork");
            }
        }
        
        public static string ApplyToolTip {
            get {
                return GetResourceString("ApplyToolTip");
            }
        }
        
        public static string Reset {
            get {
                return GetResourceString("Reset");
            }
        }
        
        public static string Subnetworks {
            get {
                return GetResourceString("Subnetworks");
            }
        }
        
        public static string ActiveSubnetwork {
            get {
                return GetResourceString("ActiveSubnetwork");
            }
        }
        
        public static string ErrorMessageNoSubnetLineInMap {
            get {
                return GetResourceString("ErrorMessageNoSubnetLineInMap");
            }
        }
        
        public static string IntheFullExtent {
            get {
                return GetResourceString("IntheFullExtent");
            }
        }
        
        public static string IntheMapExtent {
            get {
                return GetResourceString("IntheMapExtent");
            }
        }
        
        public static string IntheSubnetworksTable {
            get {
                return GetResourceString("IntheSubnetworksTable");
            }
        }
        
        public static string SelectedSubnetwork {
            get {
                return GetResourceString("SelectedSubnetwork");
            }
        }
        
        public static string SettingsResetFalse {
            get {
                return GetResourceString("SettingsResetFalse");
            }
        }

        public static string SettingsResetTrue {
            get {
                return GetResourceString("SettingsResetTrue");
            }
        }
        
        public static string DomainNetworkNameColumn {
            get {
                return GetResourceString("DomainNetworkNameColumn");
            }
        }
        
        public static string LastUpdateSubnetwork {
            get {
                return GetResourceString("LastUpdateSubnetwork");
            }
        }
        
        public static string MapTypeNotSupported {
            get {
                return GetResourceString("MapTypeNotSupported");
            }
        }
        
        public static string TraceCommand {
            get {
                return GetResourceString("TraceCommand");
            }
        }
        
        public static string UpdateSubnetworkCommand {
            get {
                return GetResourceString("UpdateSubnetworkCommand");
            }
        }
        
        public static string Status {
            get {
                return GetResourceString("Status");
            }
        }
        
        public static string Dirty {
            get {
                return GetResourceString("Dirty");
            }
        }
        
        public static string Invalid {
            get {
                return GetResourceString("Invalid");
            }
        }
        
        public static string SelectSubnetworkLine {
            get {
                return GetResourceString("SelectSubnetworkLine");
            }
        }
        
        public static string SelectSubnetworkController {
            get {
                return GetResourceString("SelectSubnetworkController");
            }
        }
        
        public static string PopupSubnetworkLine {
            get {
                return GetResourceString("PopupSubnetworkLine");
            }
        }
        
        public static string CleanSubnetworks {
            get {
                return GetResourceString("CleanSubnetworks");
            }
        }
        
        public static string DirtySubnetworks {
            get {
                return GetResourceString("DirtySubnetworks");
            }
        }
        
        public static string DeletedSubnetworkControllers {
            get {
                return GetResourceString("DeletedSubnetworkControllers");
            }
        }
        
        public static string NewSubnetworks {
            get {
                return GetResourceString("NewSubnetworks");
            }
        }
        
        public static string InvalidSubnetworks {
            get {
                return GetResourceString("InvalidSubnetworks");
            }
        }
        
        public static string LastExportAcknowledgeHeading {
            get {
                return GetResourceString("LastExportAcknowledgeHeading");
            }
        }
        
        public static string DisplayTitle {
            get {
                return GetResourceString("DisplayTitle");
            }
        }
        
        public static string TraceSettingsLabel {
            get {
                return GetResourceString("TraceSettingsLabel");
            }
        }
        
        public static string ValidateConsistencyLabel {
            get {
                return GetResourceString("ValidateConsistencyLabel");
            }
        }
        
        public static string ExportSubnetworkCommand {
            get {
                return GetResourceString("ExportSubnetworkCommand");
            }
        }
        
        public static string OpenSystemDiagram {
            get {
                return GetResourceString("OpenSystemDiagram");
            }
        }
        
        public static string Pane_ModifySubnetworkController {
            get {
                return GetResourceString("Pane_ModifySubnetworkController");
            }
        }
        
        public static string Pane_FindSubnetworks {
            get {
                return GetResourceString("Pane_FindSubnetworks");
            }
        }
        
        public static string Pane_FavoriteSubnetworks {
            get {
                return GetResourceString("Pane_FavoriteSubnetworks");
            }
        }
        
        public static string Deactivate {
            get {
                return GetResourceString("Deactivate");
            }
        }
        
        public static string ValidateConsistency {
            get {
                return GetResourceString("ValidateConsistency");
            }
        }
        
        public static string Clean {
            get {
                return GetResourceString("Clean");
            }
        }
        
        public static string ExportWithAcknowledged {
            get {
                return GetResourceString("ExportWithAcknowledged");
            }
        }
        
        public static string PurgeSubnetworkCommand {
            get {
                return GetResourceString("PurgeSubnetworkCommand");
            }
        }
        
        public static string OpenSubnetworkTable {
            get {
                return GetResourceString("OpenSubnetworkTable");
            }
        }
        
        public static string Update {
            get {
                return GetResourceString("Update");
            }
        }
        
        public static string ErrorMessageNoSubnetLineForSelectedSubnetwork {
            get {
                return GetResourceString("ErrorMessageNoSubnetLineForSelectedSubnetwork");
            }
        }
        
        public static string ErrorMessageNoSubnetControllersForSelectedSubnetwork {
            get {
                return GetResourceString("ErrorMessageNoSubnetControllersForSelectedSubnetwork");
            }
        }

        public static string PurgingSubnetwork {
            get {
                return GetResourceString("PurgingSubnetwork");
            }
        }
        
        public static string OpeningSystemDiagram {
            get {
                return GetResourceString("OpeningSystemDiagram");
            }
        }

        public static string NoActiveSubnetwork {
            get {
                return GetResourceString("NoActiveSubnetwork");
            }
        }
        
        public static string Apply {
            get {
                return GetResourceString("Apply");
            }
        }
        
        public static string MaxRecordCountDescription {
            get {
                return GetResourceString("MaxRecordCountDescription");
            }
        }
        
        public static string ResetToolTip {
            get {
                return GetResourceString("ResetToolTip");
            }
        }
        
        public static string NoUtilityNetworkInMap {
            get {
                return GetResourceString("NoUtilityNetworkInMap");
            }
        }
        
        public static string UpdateSubnetworkEdits {
            get {
                return GetResourceString("UpdateSubnetworkEdits");
            }
        }
        
        public static string UpdateSubnetworkIsClean {
            get {
                return GetResourceString("UpdateSubnetworkIsClean");
            }
        }
        
        public static string TopologyMustBeEnabled {
            get {
                return GetResourceString("TopologyMustBeEnabled");
            }
        }
        
        public static string DeleteSubnetworkOnDefault {
            get {
                return GetResourceString("DeleteSubnetworkOnDefault");
            }
        }
        
        public static string DeletedSubnetworkOnDeleted {
            get {
                return GetResourceString("DeletedSubnetworkOnDeleted");
            }
        }

        public static string ActivatingSubnetwork {
            get {
                return GetResourceString("ActivatingSubnetwork");
            }
        }
        
        public static string MaxRecordCountToolTip {
            get {
                return GetResourceString("MaxRecordCountToolTip");
            }
        }
    }
}
