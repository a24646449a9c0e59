namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ReassignRouteViewRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.ReassignRouteViewRes", typeof(ReassignRouteViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string str = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                str = str.Replace(tokens[i], tokens[i + 1]);
            }
            return str;
        }
        
        public static string DeleteCalibrationPoints {
            get {
                return GetResourceString("DeleteCalibrationPoints");
            }
        }
        
        public static string Error {
            get {
                return GetResourceString("Error");
            }
        }
        
        public static string InvalidMultiRouteReassignment {
            get {
                return GetResourceString("InvalidMultiRouteReassignment");
            }
        }
        
        public static string InvalidReassignRouteId {
            get {
                return GetResourceString("InvalidReassignRouteId");
            }
        }
        
        public static string InvalidRouteId {
            get {
                return GetResourceString("InvalidRouteId");
            }
        }
        
        public static string MeasureNotValidated {
            get {
                return GetResourceString("MeasureNotValidated");
            }
        }
        
        public static string MeasureOutOfRange {
            get {
                return GetResourceString("MeasureOutOfRange");
            }
        }
        
        public static string MeasureRange {
            get {
                return GetResourceString("MeasureRange");
            }
        }
        
        public static string NotNearestDownstream {
            get {
                return GetResourceString("NotNearestDownstream");
            }
        }
        
        public static string NotNearestUpstream {
            get {
                return GetResourceString("NotNearestUpstream");
            }
        }
        
        public static string NotNearestUpstreamOrDownstream {
            get {
                return GetResourceString("NotNearestUpstreamOrDownstream");
            }
        }
        
        public static string ProvideRouteName {
            get {
                return GetResourceString("ProvideRouteName");
            }
        }
        
        public static string ProvideTargetRouteName {
            get {
                return GetResourceString("ProvideTargetRouteName");
            }
        }
        
        public static string ReassignToDifferentLine {
            get {
                return GetResourceString("ReassignToDifferentLine");
            }
        }
        
        public static string Source {
            get {
                return GetResourceString("Source");
            }
        }
        
        public static string SourceRouteNameIsMissing {
            get {
                return GetResourceString("SourceRouteNameIsMissing");
            }
        }
        
        public static string Method {
            get {
                return GetResourceString("Method");
            }
        }
        
        public static string Method_MergeToAdjacentRoute {
            get {
                return GetResourceString("Method_MergeToAdjacentRoute");
            }
        }
        
        public static string Method_FormNewRoute {
            get {
                return GetResourceString("Method_FormNewRoute");
            }
        }
        
        public static string Method_TransferToAnotherLine {
            get {
                return GetResourceString("Method_TransferToAnotherLine");
            }
        }
        
        public static string Method_MergeToAdjacentRouteTooltip {
            get {
                return GetResourceString("Method_MergeToAdjacentRouteTooltip");
            }
        }
        
        public static string Method_FormNewRouteTooltip {
            get {
                return GetResourceString("Method_FormNewRouteTooltip");
            }
        }
        
        public static string Method_TransferToAnotherLineTooltip {
            get {
                return GetResourceString("Method_TransferToAnotherLineTooltip");
            }
        }
        
        public static string Method_ShowHelpTooltip {
            get {
                return GetResourceString("Method_ShowHelpTooltip");
            }
        }
        
        public static string Target {
            get {
                return GetResourceString("Target");
            }
        }
        
        public static string Reassign {
            get {
                return GetResourceString("Reassign");
            }
        }
        
        public static string UseRouteEndMeasure {
            get {
                return GetResourceString("UseRouteEndMeasure");
            }
        }
        
        public static string UseRouteStartDate {
            get {
                return GetResourceString("UseRouteStartDate");
            }
        }
        
        public static string UseRouteStartMeasure {
            get {
                return GetResourceString("UseRouteStartMeasure");
            }
        }
        
        public static string NonMonotonicFrom {
            get {
                return GetResourceString("NonMonotonicFrom");
            }
        }
        
        public static string NonMonotonicFromTo {
            get {
                return GetResourceString("NonMonotonicFromTo");
            }
        }

        public static string NonMonotonicTo {
            get {
                return GetResourceString("NonMonotonicTo");
            }
        }

        public static string TransferCalibrationPoints {
            get {
                return GetResourceString("TransferCalibrationPoints");
            }
        }

        public static string NonMonotonicDueToCpTransfer {
            get {
                return GetResourceString("NonMonotonicDueToCpTransfer");
            }
        }
        
        public static string ShouldContainRouteStartOrEnd {
            get {
                return GetResourceString("ShouldContainRouteStartOrEnd");
            }
        }
        
        public static string RoutesWillBeRetired {
            get {
                return GetResourceString("RoutesWillBeRetired");
            }
        }
        
        public static string RoutesWillBeRetired_MergeToAdjacentRoute {
            get {
                return GetResourceString("RoutesWillBeRetired_MergeToAdjacentRoute");
            }
        }
        
        public static string RoutesWillBeRetired_FormNewRoute {
            get {
                return GetResourceString("RoutesWillBeRetired_FormNewRoute");
            }
        }
        
        public static string RoutesWillBeRetired_TransferToAnotherLine {
            get {
                return GetResourceString("RoutesWillBeRetired_TransferToAnotherLine");
            }
        }
        
        public static string UnableToReassignRouteErrorDetails {
            get {
                return GetResourceString("UnableToReassignRouteErrorDetails");
            }
        }
        
        public static string ReassignToDifferentLineWithAGap {
            get {
                return GetResourceString("ReassignToDifferentLineWithAGap");
            }
        }
        
        public static string NoSourceRouteSelected {
            get {
                return GetResourceString("NoSourceRouteSelected");
            }
        }

        public static string TargetRouteDoesNotExistForTvd {
            get {
                return GetResourceString("TargetRouteDoesNotExistForTvd");
            }
        }
        
        public static string TargetRouteIsOneOfSourceRoutes {
            get {
                return GetResourceString("TargetRouteIsOneOfSourceRoutes");
            }
        }
        
        public static string TargetRouteNameAlreadyExists {
            get {
                return GetResourceString("TargetRouteNameAlreadyExists");
            }
        }
        
        public static string BranchedResultantRoute {
            get {
                return GetResourceString("BranchedResultantRoute");
            }
        }
        
        public static string UnableToReassign {
            get {
                return GetResourceString("UnableToReassign");
            }
        }
        
        public static string ReassignOnTheSameDate {
            get {
                return GetResourceString("ReassignOnTheSameDate");
            }
        }
        
        public static string NonExistentRouteId {
            get {
                return GetResourceString("NonExistentRouteId");
            }
        }
        
        public static string ProvideTargetRouteId {
            get {
                return GetResourceString("ProvideTargetRouteId");
            }
        }
        
        public static string SourceRouteIDIsMissing {
            get {
                return GetResourceString("SourceRouteIDIsMissing");
            }
        }
        
        public static string InvalidTargetFromMeasure {
            get {
                return GetResourceString("InvalidTargetFromMeasure");
            }
        }
        
        public static string InvalidTargetRouteId {
            get {
                return GetResourceString("InvalidTargetRouteId");
            }
        }
        
        public static string InvalidTargetRouteName {
            get {
                return GetResourceString("InvalidTargetRouteName");
            }
        }
        
        public static string InvalidTargetToMeasure {
            get {
                return GetResourceString("InvalidTargetToMeasure");
            }
        }
        
        public static string InvalidTargetRouteIdMissingValues {
            get {
                return GetResourceString("InvalidTargetRouteIdMissingValues");
            }
        }
        
        public static string TargetRouteCannotBeNewRoute {
            get {
                return GetResourceString("TargetRouteCannotBeNewRoute");
            }
        }
        
        public static string TargetRouteAlreadyExists {
            get {
                return GetResourceString("TargetRouteAlreadyExists");
            }
        }
        
        public static string TargetLineNameCannotBeSourceLineName {
            get {
                return GetResourceString("TargetLineNameCannotBeSourceLineName");
            }
        }
        
        public static string TargetLineIdCannotBeSourceLineId {
            get {
                return GetResourceString("TargetLineIdCannotBeSourceLineId");
            }
        }
        
        public static string TargetRouteMustBeNewOrRetiredOrSameAsSource {
            get {
                return GetResourceString("TargetRouteMustBeNewOrRetiredOrSameAsSource");
            }
        }
    }
}
