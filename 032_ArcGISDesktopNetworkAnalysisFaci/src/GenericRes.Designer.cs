namespace ArcGIS.Desktop.NetworkAnalysis.Facility {
    using System;

    /// <summary>
    ///    A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class GenericRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources.GenericRes", typeof(GenericRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            var result = ResourceManager.GetString(key, culture);
            for (var index = 0; index < tokens.Length; index += 2)
                result = result.Replace(tokens[index], tokens[index + 1]);

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    result = System.Text.RegularExpressions.Regex.Replace(result, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }

            return result;
        }

        public static string Accept {
            get {
                return GetResourceString("Accept");
            }
        }
        
        public static string ActiveItem {
            get {
                return GetResourceString("ActiveItem");
            }
        }
        
        public static string Add {
            get {
                return GetResourceString("Add");
            }
        }
        
        public static string AddFeatures {
            get {
                return GetResourceString("AddFeatures");
            }
        }
        
        public static string AddSelected {
            get {
                return GetResourceString("AddSelected");
            }
        }
        
        public static string AllCircuitsOption {
            get {
                return GetResourceString("AllCircuitsOption");
            }
        }
        
        public static string Apply {
            get {
                return GetResourceString("Apply");
            }
        }
        
        public static string Attributes {
            get {
                return GetResourceString("Attributes");
            }
        }
        
        public static string Barrier {
            get {
                return GetResourceString("Barrier");
            }
        }
        
        public static string Barriers {
            get {
                return GetResourceString("Barriers");
            }
        }
        
        public static string Blob {
            get {
                return GetResourceString("Blob");
            }
        }
        
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }
        
        public static string ChangeSelection {
            get {
                return GetResourceString("ChangeSelection");
            }
        }
        
        public static string ChooseDomainNetwork {
            get {
                return GetResourceString("ChooseDomainNetwork");
            }
        }
        
        public static string CircuitAlreadyExists {
            get {
                return GetResourceString("CircuitAlreadyExists");
            }
        }
        
        public static string CircuitCannotBeDeletedWhenConsumedMessage {
            get {
                return GetResourceString("CircuitCannotBeDeletedWhenConsumedMessage");
            }
        }
        
        public static string CircuitCreatedMessage {
            get {
                return GetResourceString("CircuitCreatedMessage");
            }
        }
        
        public static string CircuitDoesNotExist {
            get {
                return GetResourceString("CircuitDoesNotExist");
            }
        }
        
        public static string CircuitModifiedMessage {
            get {
                return GetResourceString("CircuitModifiedMessage");
            }
        }
        
        public static string CircuitName {
            get {
                return GetResourceString("CircuitName");
            }
        }
        
        public static string CircuitSectionAlreadyExists {
            get {
                return GetResourceString("CircuitSectionAlreadyExists");
            }
        }
        
        public static string CircuitSectionDoesNotExist {
            get {
                return GetResourceString("CircuitSectionDoesNotExist");
            }
        }
        
        public static string CircuitSectionType {
            get {
                return GetResourceString("CircuitSectionType");
            }
        }
        
        public static string CircuitType {
            get {
                return GetResourceString("CircuitType");
            }
        }
        
        public static string Clear {
            get {
                return GetResourceString("Clear");
            }
        }
        
        public static string CompletedMessage {
            get {
                return GetResourceString("CompletedMessage");
            }
        }
        
        public static string Consumer {
            get {
                return GetResourceString("Consumer");
            }
        }
        
        public static string ContextChangeWarning {
            get {
                return GetResourceString("ContextChangeWarning");
            }
        }
        
        public static string CreateCircuit {
            get {
                return GetResourceString("CreateCircuit");
            }
        }
        
        public static string Delete {
            get {
                return GetResourceString("Delete");
            }
        }
        
        public static string DeleteCircuit {
            get {
                return GetResourceString("DeleteCircuit");
            }
        }
        
        public static string DeletedCircuitsOption {
            get {
                return GetResourceString("DeletedCircuitsOption");
            }
        }
        
        public static string Description {
            get {
                return GetResourceString("Description");
            }
        }
        
        public static string Details {
            get {
                return GetResourceString("Details");
            }
        }
        
        public static string DomainNetworkDoesNotExist {
            get {
                return GetResourceString("DomainNetworkDoesNotExist");
            }
        }
        
        public static string Drop {
            get {
                return GetResourceString("Drop");
            }
        }
        
        public static string DuplicateNameMessage {
            get {
                return GetResourceString("DuplicateNameMessage");
            }
        }
        
        public static string Edge {
            get {
                return GetResourceString("Edge");
            }
        }
        
        public static string Edit {
            get {
                return GetResourceString("Edit");
            }
        }
        
        public static string EnterNotes {
            get {
                return GetResourceString("EnterNotes");
            }
        }
        
        public static string EnterDescription {
            get {
                return GetResourceString("EnterDescription");
            }
        }
        
        public static string Error {
            get {
                return GetResourceString("Error");
            }
        }
        
        public static string ExportCircuit {
            get {
                return GetResourceString("ExportCircuit");
            }
        }
        
        public static string FindGaps {
            get {
                return GetResourceString("FindGaps");
            }
        }
        
        public static string FirstUnit {
            get {
                return GetResourceString("FirstUnit");
            }
        }
        
        public static string FromCircuitsOption {
            get {
                return GetResourceString("FromCircuitsOption");
            }
        }
        
        public static string GapsFound {
            get {
                return GetResourceString("GapsFound");
            }
        }
        
        public static string InferConnectivity {
            get {
                return GetResourceString("InferConnectivity");
            }
        }
        
        public static string InferredCircuitLocationWarningMessage {
            get {
                return GetResourceString("InferredCircuitLocationWarningMessage");
            }
        }
        
        public static string InsertGap {
            get {
                return GetResourceString("InsertGap");
            }
        }
        
        public static string InvalidCircuitLocationErrorMessage {
            get {
                return GetResourceString("InvalidCircuitLocationErrorMessage");
            }
        }
        
        public static string InvalidCircuitLocationWarningMessage {
            get {
                return GetResourceString("InvalidCircuitLocationWarningMessage");
            }
        }
        
        public static string InvalidCircuitNameMessage {
            get {
                return GetResourceString("InvalidCircuitNameMessage");
            }
        }
        
        public static string InvalidCircuitTraceLocations {
            get {
                return GetResourceString("InvalidCircuitTraceLocations");
            }
        }
        
        public static string InvalidRangeInformation {
            get {
                return GetResourceString("InvalidRangeInformation");
            }
        }
        
        public static string InvalidSectionOrderMessage {
            get {
                return GetResourceString("InvalidSectionOrderMessage");
            }
        }
        
        public static string InvalidSubcircuitNameMessage {
            get {
                return GetResourceString("InvalidSubcircuitNameMessage");
            }
        }
        
        public static string Load {
            get {
                return GetResourceString("Load");
            }
        }
        
        public static string LoadFromFindCircuits {
            get {
                return GetResourceString("LoadFromFindCircuits");
            }
        }
        
        public static string LoadFromTracePane {
            get {
                return GetResourceString("LoadFromTracePane");
            }
        }
        
        public static string LoadSelected {
            get {
                return GetResourceString("LoadSelected");
            }
        }
        
        public static string MakeSelection {
            get {
                return GetResourceString("MakeSelection");
            }
        }
        
        public static string MakeSelectionFirst {
            get {
                return GetResourceString("MakeSelectionFirst");
            }
        }
        
        public static string MapTypeNotSupported {
            get {
                return GetResourceString("MapTypeNotSupported");
            }
        }
        
        public static string ModifyCircuit {
            get {
                return GetResourceString("ModifyCircuit");
            }
        }
        
        public static string MultipleSections {
            get {
                return GetResourceString("MultipleSections");
            }
        }
        
        public static string MultipleStartLocationsErrorMessage {
            get {
                return GetResourceString("MultipleStartLocationsErrorMessage");
            }
        }
        
        public static string MultipleStopLocationsErrorMessage {
            get {
                return GetResourceString("MultipleStopLocationsErrorMessage");
            }
        }
        
        public static string Name {
            get {
                return GetResourceString("Name");
            }
        }
        
        public static string NamedTraceConfigurationNotSupportedMessage {
            get {
                return GetResourceString("NamedTraceConfigurationNotSupportedMessage");
            }
        }
        
        public static string NoFindCircuitsErrorMessage {
            get {
                return GetResourceString("NoFindCircuitsErrorMessage");
            }
        }
        
        public static string NoPathDiscovered {
            get {
                return GetResourceString("NoPathDiscovered");
            }
        }
        
        public static string NoSubcircuitsFoundWarningMessage {
            get {
                return GetResourceString("NoSubcircuitsFoundWarningMessage");
            }
        }
        
        public static string Notes {
            get {
                return GetResourceString("Notes");
            }
        }
        
        public static string NumberOfUnits {
            get {
                return GetResourceString("NumberOfUnits");
            }
        }
        
        public static string NumUnits {
            get {
                return GetResourceString("NumUnits");
            }
        }
        
        public static string OnlyOneSelectionAllowedMessage {
            get {
                return GetResourceString("OnlyOneSelectionAllowedMessage");
            }
        }
        
        public static string Operation {
            get {
                return GetResourceString("Operation");
            }
        }
        
        public static string Order {
            get {
                return GetResourceString("Order");
            }
        }
        
        public static string OrderArrow {
            get {
                return GetResourceString("OrderArrow");
            }
        }
        
        public static string Parameters {
            get {
                return GetResourceString("Parameters");
            }
        }
        
        public static string PathCircuitsOption {
            get {
                return GetResourceString("PathCircuitsOption");
            }
        }
        
        public static string Physical {
            get {
                return GetResourceString("Physical");
            }
        }
        
        public static string LocationDetails {
            get {
                return GetResourceString("LocationDetails");
            }
        }
        
        public static string Query {
            get {
                return GetResourceString("Query");
            }
        }
        
        public static string Reserve {
            get {
                return GetResourceString("Reserve");
            }
        }
        
        public static string ReserveUnitIDs {
            get {
                return GetResourceString("ReserveUnitIDs");
            }
        }
        
        public static string ReserveUnitIDsProgressMessage {
            get {
                return GetResourceString("ReserveUnitIDsProgressMessage");
            }
        }
        
        public static string Reset {
            get {
                return GetResourceString("Reset");
            }
        }
        
        public static string ResetUnitIDs {
            get {
                return GetResourceString("ResetUnitIDs");
            }
        }
        
        public static string ResetUnitIDsProgressMessage {
            get {
                return GetResourceString("ResetUnitIDsProgressMessage");
            }
        }
        
        public static string ResizeUnitIDs {
            get {
                return GetResourceString("ResizeUnitIDs");
            }
        }
        
        public static string ResizeUnitIDsProgressMessage {
            get {
                return GetResourceString("ResizeUnitIDsProgressMessage");
            }
        }
        
        public static string Run {
            get {
                return GetResourceString("Run");
            }
        }
        
        public static string Search {
            get {
                return GetResourceString("Search");
            }
        }
        
        public static string Section {
            get {
                return GetResourceString("Section");
            }
        }
        
        public static string Sections {
            get {
                return GetResourceString("Sections");
            }
        }
        
        public static string Select {
            get {
                return GetResourceString("Select");
            }
        }
        
        public static string SelectCircuit {
            get {
                return GetResourceString("SelectCircuit");
            }
        }
        
        public static string SelectFeature {
            get {
                return GetResourceString("SelectFeature");
            }
        }
        
        public static string SelectSubcircuit {
            get {
                return GetResourceString("SelectSubcircuit");
            }
        }
        
        public static string StartLocation {
            get {
                return GetResourceString("StartLocation");
            }
        }
        
        public static string Status {
            get {
                return GetResourceString("Status");
            }
        }
        
        public static string StopLocation {
            get {
                return GetResourceString("StopLocation");
            }
        }
        
        public static string SubcircuitAlreadyExists {
            get {
                return GetResourceString("SubcircuitAlreadyExists");
            }
        }
        
        public static string SubcircuitDoesNotExist {
            get {
                return GetResourceString("SubcircuitDoesNotExist");
            }
        }
        
        public static string SubcircuitMustBeAddedToCircuitMessage {
            get {
                return GetResourceString("SubcircuitMustBeAddedToCircuitMessage");
            }
        }
        
        public static string SubcircuitName {
            get {
                return GetResourceString("SubcircuitName");
            }
        }
        
        public static string Subcircuits {
            get {
                return GetResourceString("Subcircuits");
            }
        }
        
        public static string TerminalLabel {
            get {
                return GetResourceString("TerminalLabel");
            }
        }
        
        public static string ToCircuitsOption {
            get {
                return GetResourceString("ToCircuitsOption");
            }
        }
        
        public static string Trace {
            get {
                return GetResourceString("Trace");
            }
        }
        
        public static string Type {
            get {
                return GetResourceString("Type");
            }
        }
        
        public static string UnitIdentifiersFound {
            get {
                return GetResourceString("UnitIdentifiersFound");
            }
        }
        
        public static string UnitIDOperations {
            get {
                return GetResourceString("UnitIDOperations");
            }
        }
        
        public static string Unreserve {
            get {
                return GetResourceString("Unreserve");
            }
        }
        
        public static string UpgradeTraceNetworkForFlowDirectionMessage {
            get {
                return GetResourceString("UpgradeTraceNetworkForFlowDirectionMessage");
            }
        }
        
        public static string UserAttributes {
            get {
                return GetResourceString("UserAttributes");
            }
        }
        
        public static string UsingSubcircuitOption {
            get {
                return GetResourceString("UsingSubcircuitOption");
            }
        }
        
        public static string UsingTraceOption {
            get {
                return GetResourceString("UsingTraceOption");
            }
        }
        
        public static string VerifyCircuit {
            get {
                return GetResourceString("VerifyCircuit");
            }
        }
        
        public static string VerifyingCircuit {
            get {
                return GetResourceString("VerifyingCircuit");
            }
        }
        
        public static string ViewCircuitDifferences {
            get {
                return GetResourceString("ViewCircuitDifferences");
            }
        }
        
        public static string Virtual {
            get {
                return GetResourceString("Virtual");
            }
        }
        
        public static string Copy {
            get {
                return GetResourceString("Copy");
            }
        }
        
        public static string TraceCircuit {
            get {
                return GetResourceString("TraceCircuit");
            }
        }
        
        public static string TracingCircuit {
            get {
                return GetResourceString("TracingCircuit");
            }
        }
        
        public static string LastUnit {
            get {
                return GetResourceString("LastUnit");
            }
        }
        
        public static string Send {
            get {
                return GetResourceString("Send");
            }
        }
        
        public static string SendLocationsToTracePane {
            get {
                return GetResourceString("SendLocationsToTracePane");
            }
        }
        
        public static string Clean {
            get {
                return GetResourceString("Clean");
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
        
        public static string TableName {
            get {
                return GetResourceString("TableName");
            }
        }
        
        public static string Start {
            get {
                return GetResourceString("Start");
            }
        }
        
        public static string End {
            get {
                return GetResourceString("End");
            }
        }
        
        public static string SelectedCircuitsText {
            get {
                return GetResourceString("SelectedCircuitsText");
            }
        }

        public static string Filter {
            get {
                return GetResourceString("Filter");
            }
        }

        public static string TableNotInMapMessage {
            get {
                return GetResourceString("TableNotInMapMessage");
            }
        }

        public static string ErrorWithUserAttributes {
            get {
                return GetResourceString("ErrorWithUserAttributes");
            }
        }

        public static string GenerateDiagram {
            get {
                return GetResourceString("GenerateDiagram");
            }
        }

        public static string CreatingCircuit {
            get {
                return GetResourceString("CreatingCircuit");
            }
        }

        public static string ModifyingCircuit {
            get {
                return GetResourceString("ModifyingCircuit");
            }
        }

        public static string ProceedQuestion {
            get {
                return GetResourceString("ProceedQuestion");
            }
        }

        public static string LoadingCircuits {
            get {
                return GetResourceString("LoadingCircuits");
            }
        }

        public static string FirstUnitTitle {
            get {
                return GetResourceString("FirstUnitTitle");
            }
        }

        public static string LastUnitTitle {
            get {
                return GetResourceString("LastUnitTitle");
            }
        }
    }
}
