/*
 * Serves localized message and label text for location referencing edits from one embedded
 * resource set, with one static property per key. Each property getter passes its own key to
 * GetResourceString. That method reads the text for the calling thread's current UI culture
 * through a ResourceManager that is created on first use and kept in a static field. It can then
 * rewrite the text by replacing tokens given as find-and-replace pairs. Only the manager is kept
 * between reads, so every property access performs a fresh lookup.
 */
namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ErrorMessageRes {
        
        /// <summary>
        /// Holds the one ResourceManager for this class; it stays null until the ResourceManager
        /// getter first runs and is then reused by every later lookup.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Creates the manager lazily, so the embedded resources are not opened until some property
        /// is first read; the attribute only affects how the member is listed in code editors.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    // The base name has to match the manifest resource name embedded in the
                    // assembly that holds this class; ResourceManager also probes satellite
                    // assemblies for culture-specific copies and, when a culture lacks a key,
                    // falls back through parent cultures to the neutral resources.
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.ErrorMessageRes", typeof(ErrorMessageRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        /// Looks up a key and optionally substitutes tokens read as consecutive find-and-replace
        /// pairs; for example, passing "{0}" and "12.5" turns a stored text "Measure {0}" into
        /// "Measure 12.5".
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            // The culture is taken from the calling thread at each call, so two threads with
            // different CurrentUICulture values can receive different texts for the same key.
            global::System.Globalization.CultureInfo current = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            // GetString returns null when no resource set in the culture fallback chain holds the
            // key; with no tokens that null is handed back to the caller unchanged.
            string resourceString = ResourceManager.GetString(key, current);

            // Steps by two because each pair is one replacement. An odd token count makes the last
            // tokens[i + 1] fall outside the array and throws IndexOutOfRangeException. Pairs are
            // applied in order, so a later pair also sees text produced by an earlier one.
            for (int i = 0; i < tokens.Length; i += 2)
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);

            return resourceString;
        }
        
        /// <summary>
        /// Each property in this class passes a key spelled exactly like its own name; keys are
        /// matched case-sensitively by default, so changing the key string without changing the
        /// resource entry makes the getter return null.
        /// </summary>
        public static string AttributeSelectionError {
            get {
                return GetResourceString("AttributeSelectionError");
            }
        }
        
        /// <summary>
        /// Single-noun keys such as this one come from the same resource set as the error texts, so
        /// they follow the same culture fallback.
        /// </summary>
        public static string CalibrationPoint {
            get {
                return GetResourceString("CalibrationPoint");
            }
        }
        
        public static string CannotAcquireLockUserAndVersion {
            get {
                return GetResourceString("CannotAcquireLockUserAndVersion");
            }
        }
        
        public static string CannotSplitBeginOrEndOfRoute {
            get {
                return GetResourceString("CannotSplitBeginOrEndOfRoute");
            }
        }
        
        /// <summary>
        /// Centerline and CenterlineEditError, CenterlineNotFound, CenterlineSequence and
        /// CenterlineSplitException are five separate keys; none of these getters builds its text
        /// from another.
        /// </summary>
        public static string Centerline {
            get {
                return GetResourceString("Centerline");
            }
        }
        
        public static string CenterlineEditError {
            get {
                return GetResourceString("CenterlineEditError");
            }
        }
        
        public static string CenterlineNotFound {
            get {
                return GetResourceString("CenterlineNotFound");
            }
        }
        
        public static string CenterlineSequence {
            get {
                return GetResourceString("CenterlineSequence");
            }
        }
        
        public static string CenterlineSplitException {
            get {
                return GetResourceString("CenterlineSplitException");
            }
        }
        
        public static string DatesOutsideRouteTimeRange {
            get {
                return GetResourceString("DatesOutsideRouteTimeRange");
            }
        }
        
        /// <summary>
        /// EmptyEventOID and EmptyRouteID are read under separate keys, so each can be translated
        /// on its own.
        /// </summary>
        public static string EmptyEventOID {
            get {
                return GetResourceString("EmptyEventOID");
            }
        }
        
        public static string EmptyRouteID {
            get {
                return GetResourceString("EmptyRouteID");
            }
        }
        
        public static string EventAndNetworkLayersCannotBeInDifferentVersions {
            get {
                return GetResourceString("EventAndNetworkLayersCannotBeInDifferentVersions");
            }
        }
        
        public static string EventTable {
            get {
                return GetResourceString("EventTable");
            }
        }
        
        public static string GeometryField {
            get {
                return GetResourceString("GeometryField");
            }
        }
        
        public static string IncompatibleProServerVersions {
            get {
                return GetResourceString("IncompatibleProServerVersions");
            }
        }
        
        public static string Intersection {
            get {
                return GetResourceString("Intersection");
            }
        }
        
        /// <summary>
        /// InvalidMeasure and InvalidToMeasure look up different entries; neither getter falls back
        /// to the other when its key is absent.
        /// </summary>
        public static string InvalidMeasure {
            get {
                return GetResourceString("InvalidMeasure");
            }
        }

        public static string InvalidToMeasure {
            get {
                return GetResourceString("InvalidToMeasure");
            }
        }

        public static string InvalidOrMissingAttributeValue {
            get {
                return GetResourceString("InvalidOrMissingAttributeValue");
            }
        }
        
        public static string InvalidRouteID {
            get {
                return GetResourceString("InvalidRouteID");
            }
        }

        /// <summary>
        /// The two date keys here and FromDateEarlierThanToDate at the end of the class are
        /// independent entries, each fetched with no token substitution.
        /// </summary>
        public static string InvalidFromDate {
            get {
                return GetResourceString("InvalidFromDate");
            }
        }

        public static string InvalidToDate {
            get {
                return GetResourceString("InvalidToDate");
            }
        }
        
        public static string LocationReferencingToolsToEdit {
            get {
                return GetResourceString("LocationReferencingToolsToEdit");
            }
        }
        
        public static string LrsEditUserGeneratedRouteIdsOnlyIfFeatureService {
            get {
                return GetResourceString("LrsEditUserGeneratedRouteIdsOnlyIfFeatureService");
            }
        }
        
        /// <summary>
        /// LrsFeatureEditNotAllowed and LrsTableEditNotAllowed are distinct keys, so callers pick
        /// the text by choosing the property.
        /// </summary>
        public static string LrsFeatureEditNotAllowed {
            get {
                return GetResourceString("LrsFeatureEditNotAllowed");
            }
        }
        
        public static string LrsTableEditNotAllowed {
            get {
                return GetResourceString("LrsTableEditNotAllowed");
            }
        }
        
        public static string MapPointNotSelected {
            get {
                return GetResourceString("MapPointNotSelected");
            }
        }
        
        public static string MeasureNotSpecified {
            get {
                return GetResourceString("MeasureNotSpecified");
            }
        }

        public static string FieldNotValid {
            get {
                return GetResourceString("FieldNotValid");
            }
        }

        /// <summary>
        /// MeasureOutOfRange and the six other keys below whose names contain MeasureOutOfRange are
        /// seven distinct entries; choosing among them is left to the caller, as no getter here
        /// falls back to a sibling.
        /// </summary>
        public static string MeasureOutOfRange {
            get {
                return GetResourceString("MeasureOutOfRange");
            }
        }

        public static string FromMeasureOutOfRange {
            get {
                return GetResourceString("FromMeasureOutOfRange");
            }
        }

        public static string ToMeasureOutOfRange {
            get {
                return GetResourceString("ToMeasureOutOfRange");
            }
        }
        
        public static string MeasureOutOfRangeMinMax {
            get {
                return GetResourceString("MeasureOutOfRangeMinMax");
            }
        }
        
        public static string MeasureOutOfRangeOffsetMinMax {
            get {
                return GetResourceString("MeasureOutOfRangeOffsetMinMax");
            }
        }
        
        /// <summary>
        /// Uses the longest key in this group; the NoDirection suffix is part of the key and must
        /// be kept as written for the lookup to match.
        /// </summary>
        public static string MeasureOutOfRangeOffsetMinMaxNoDirection {
            get {
                return GetResourceString("MeasureOutOfRangeOffsetMinMaxNoDirection");
            }
        }
        
        public static string MeasureOutOfRangeOffsetZero {
            get {
                return GetResourceString("MeasureOutOfRangeOffsetZero");
            }
        }
        
        /// <summary>
        /// MissingAttributeValues, MissingRouteIDAttributeValues and MissingValue are three
        /// separate entries looked up the same way.
        /// </summary>
        public static string MissingAttributeValues {
            get {
                return GetResourceString("MissingAttributeValues");
            }
        }
        
        public static string MissingRouteIDAttributeValues {
            get {
                return GetResourceString("MissingRouteIDAttributeValues");
            }
        }
        
        public static string MissingValue {
            get {
                return GetResourceString("MissingValue");
            }
        }
        
        public static string MultipleEventsAtSplitPoint {
            get {
                return GetResourceString("MultipleEventsAtSplitPoint");
            }
        }
        
        public static string Network {
            get {
                return GetResourceString("Network");
            }
        }
        
        public static string NoRouteAssociatedToCenterline {
            get {
                return GetResourceString("NoRouteAssociatedToCenterline");
            }
        }
        
        public static string NoRoutesFound {
            get {
                return GetResourceString("NoRoutesFound");
            }
        }
        
        public static string NoVisibleNetwork {
            get {
                return GetResourceString("NoVisibleNetwork");
            }
        }
        
        public static string PleaseAddAtLeastOneNetwork {
            get {
                return GetResourceString("PleaseAddAtLeastOneNetwork");
            }
        }
        
        /// <summary>
        /// The PreExplode, PreMerge and PreSplit keys and EventEditError below are four independent
        /// entries with no shared text.
        /// </summary>
        public static string PreExplodeEventError {
            get {
                return GetResourceString("PreExplodeEventError");
            }
        }
        
        public static string PreMergeEventError {
            get {
                return GetResourceString("PreMergeEventError");
            }
        }
        
        public static string PreSplitEventError {
            get {
                return GetResourceString("PreSplitEventError");
            }
        }
        
        public static string EventEditError {
            get {
                return GetResourceString("EventEditError");
            }
        }
        
        public static string Redline {
            get {
                return GetResourceString("Redline");
            }
        }
        
        /// <summary>
        /// Each Unable key from here to UnableToValidateMeasure is fetched on its own; since no
        /// tokens are passed, any placeholders in the stored text come back unfilled for the caller
        /// to fill.
        /// </summary>
        public static string UnableToMergeNonCoincidentEvents {
            get {
                return GetResourceString("UnableToMergeNonCoincidentEvents");
            }
        }
        
        public static string UnableToDeleteCenterlines {
            get {
                return GetResourceString("UnableToDeleteCenterlines");
            }
        }
        
        public static string UnableToSplitAtEventEnd {
            get {
                return GetResourceString("UnableToSplitAtEventEnd");
            }
        }
        
        public static string UnableToSplitCenterline {
            get {
                return GetResourceString("UnableToSplitCenterline");
            }
        }
        
        public static string UnableToValidateMeasure {
            get {
                return GetResourceString("UnableToValidateMeasure");
            }
        }
        
        public static string UnavailableMeasureLocation {
            get {
                return GetResourceString("UnavailableMeasureLocation");
            }
        }
        
        /// <summary>
        /// Like every getter in this class, this one re-reads the resource at each access, so a
        /// change to the thread's UI culture between two reads yields text in the new culture.
        /// </summary>
        public static string FromDateEarlierThanToDate {
            get {
                return GetResourceString("FromDateEarlierThanToDate");
            }
        }
    }
}
