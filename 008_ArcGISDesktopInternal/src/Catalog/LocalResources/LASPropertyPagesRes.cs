/*
 * Gives the LAS dataset property pages their localized strings. Each static property looks up the
 * resource of its own name through one lazily created ResourceManager, for the current UI culture,
 * and then puts the running application's name in place of the whole words "ArcGIS Pro" when that
 * name differs. The class keeps no string of its own: every read goes back to the resource
 * manager, so a changed UI culture or application name shows on the next read. A key the resources
 * lack reaches the caller as null.
 */
namespace ArcGIS.Desktop.Internal.Catalog.LocalResources {
    using ArcGIS.Desktop.Internal.Framework;
    using System;


    /// <summary>
    ///   The LAS dataset property pages' localized strings.
    /// </summary>
    internal class LASPropertyPagesRes {

        /// <summary>
        /// Created on the first read of ResourceManager and kept for the life of the process; every
        /// property shares it, so the resource sets it loads per culture are loaded only once.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Hidden from ordinary IntelliSense listings; it is private, so only this class reads it.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            // The manager is built on first use rather than in a static initializer, so nothing is
            // loaded until the first string is read.
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name given here, together with this class's own assembly, selects
                    // the embedded resources. If the resources are renamed or moved without
                    // changing this string, lookups can no longer find them.
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Catalog.LocalResources.LASPropertyPagesRes", typeof(LASPropertyPagesRes).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Hidden from ordinary IntelliSense listings like ResourceManager; every property below
        /// goes through this one method.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key) {
            // Reads with the thread's current UI culture on each call, not a culture fixed when
            // the class was loaded. The ResourceManager falls back through parent cultures to the
            // neutral resources, so a culture without its own translation still gets a string if
            // the neutral set has one.
            string resource = ResourceManager.GetString(key, System.Threading.Thread.CurrentThread.CurrentUICulture);
            // Rebrand 'ArcGIS Pro' to the current application name
            if (resource != null && FrameworkApplication.AppName != "ArcGIS Pro")
            {
                // The \b anchors match only the whole words. For example, "Open in ArcGIS Pro."
                // with an application name of "Viewer" becomes "Open in Viewer.", but a longer
                // word such as "ArcGIS Professional" is left as it is. The null check above keeps
                // a missing key from reaching Regex.Replace.
                resource = System.Text.RegularExpressions.Regex.Replace(resource, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
            }
            // Null when the key is absent from every culture's resources; callers must allow for
            // it.
            return resource;
        }

        /// <summary>
        /// Each property passes its own name as a string literal key, so the literal, not the
        /// property name, must match the resource entry. Renaming a property leaves its lookup
        /// unchanged; changing the literal alone can make the property return null.
        /// </summary>
        public static string AddFiles {
            get {
                return GetResourceString("AddFiles");
            }
        }

        public static string AddFilesError {
            get {
                return GetResourceString("AddFilesError");
            }
        }

        public static string AddFolders {
            get {
                return GetResourceString("AddFolders");
            }
        }

        public static string AddSurfaceConstraint {
            get {
                return GetResourceString("AddSurfaceConstraint");
            }
        }

        /// <summary>
        /// Blue, Green, Red and NIR are separate entries, so each channel label can be translated
        /// on its own.
        /// </summary>
        public static string Blue {
            get {
                return GetResourceString("Blue");
            }
        }

        public static string Calculate {
            get {
                return GetResourceString("Calculate");
            }
        }

        public static string CalculateStatistics {
            get {
                return GetResourceString("CalculateStatistics");
            }
        }

        public static string CancelCalculation {
            get {
                return GetResourceString("CancelCalculation");
            }
        }

        /// <summary>
        /// Like every property here, this returns a fresh lookup on each get, so a binding that
        /// reads it again after a UI culture change shows the new language.
        /// </summary>
        public static string ClassCode {
            get {
                return GetResourceString("ClassCode");
            }
        }

        /// <summary>
        /// ErrorStats and its two variants below are distinct keys; a caller picks one, and no
        /// property here chooses between them.
        /// </summary>
        public static string ErrorStats {
            get {
                return GetResourceString("ErrorStats");
            }
        }

        public static string ErrorStatsFileIndices {
            get {
                return GetResourceString("ErrorStatsFileIndices");
            }
        }

        public static string ErrorStatsTooManyFiles {
            get {
                return GetResourceString("ErrorStatsTooManyFiles");
            }
        }

        public static string FeatureClass {
            get {
                return GetResourceString("FeatureClass");
            }
        }

        public static string Files {
            get {
                return GetResourceString("Files");
            }
        }

        /// <summary>
        /// FilesWithoutSpatialRef and FilesWithoutSpatialRefStatus are separate keys, so one can
        /// change without the other.
        /// </summary>
        public static string FilesWithoutSpatialRef {
            get {
                return GetResourceString("FilesWithoutSpatialRef");
            }
        }

        public static string FilesWithoutSpatialRefStatus {
            get {
                return GetResourceString("FilesWithoutSpatialRefStatus");
            }
        }

        public static string Folders {
            get {
                return GetResourceString("Folders");
            }
        }

        public static string Green {
            get {
                return GetResourceString("Green");
            }
        }

        /// <summary>
        /// The Hard and Soft entries (Clip, Erase, Line, Replace, ValFill) each have their own key;
        /// no text is built from a shared prefix or suffix.
        /// </summary>
        public static string HardClip {
            get {
                return GetResourceString("HardClip");
            }
        }

        public static string HardErase {
            get {
                return GetResourceString("HardErase");
            }
        }

        public static string HardLine {
            get {
                return GetResourceString("HardLine");
            }
        }

        public static string HardReplace {
            get {
                return GetResourceString("HardReplace");
            }
        }

        public static string HardValFill {
            get {
                return GetResourceString("HardValFill");
            }
        }

        public static string Intensity {
            get {
                return GetResourceString("Intensity");
            }
        }

        /// <summary>
        /// The numbered LasCode entries follow ordinal string order, so LasCode10 to LasCode18 come
        /// before LasCode2. Callers look them up by property name, so nothing depends on this
        /// order.
        /// </summary>
        public static string LasCode0 {
            get {
                return GetResourceString("LasCode0");
            }
        }

        public static string LasCode1 {
            get {
                return GetResourceString("LasCode1");
            }
        }

        public static string LasCode10 {
            get {
                return GetResourceString("LasCode10");
            }
        }

        public static string LasCode11 {
            get {
                return GetResourceString("LasCode11");
            }
        }

        public static string LasCode12 {
            get {
                return GetResourceString("LasCode12");
            }
        }

        public static string LasCode13 {
            get {
                return GetResourceString("LasCode13");
            }
        }

        public static string LasCode14 {
            get {
                return GetResourceString("LasCode14");
            }
        }

        public static string LasCode15 {
            get {
                return GetResourceString("LasCode15");
            }
        }

        public static string LasCode16 {
            get {
                return GetResourceString("LasCode16");
            }
        }

        public static string LasCode17 {
            get {
                return GetResourceString("LasCode17");
            }
        }

        public static string LasCode18 {
            get {
                return GetResourceString("LasCode18");
            }
        }

        public static string LasCode2 {
            get {
                return GetResourceString("LasCode2");
            }
        }

        public static string LasCode3 {
            get {
                return GetResourceString("LasCode3");
            }
        }

        public static string LasCode4 {
            get {
                return GetResourceString("LasCode4");
            }
        }

        public static string LasCode5 {
            get {
                return GetResourceString("LasCode5");
            }
        }

        public static string LasCode6 {
            get {
                return GetResourceString("LasCode6");
            }
        }

        public static string LasCode7 {
            get {
                return GetResourceString("LasCode7");
            }
        }

        public static string LasCode8 {
            get {
                return GetResourceString("LasCode8");
            }
        }

        public static string LasCode9 {
            get {
                return GetResourceString("LasCode9");
            }
        }

        /// <summary>
        /// LasCodeReserved is a key of its own, apart from the numbered LasCode entries; it is not
        /// built from them.
        /// </summary>
        public static string LasCodeReserved {
            get {
                return GetResourceString("LasCodeReserved");
            }
        }

        /// <summary>
        /// Returned as the resources hold it, with only the "ArcGIS Pro" replacement applied; any
        /// separators inside the string pass through unchanged.
        /// </summary>
        public static string LasFileFilter {
            get {
                return GetResourceString("LasFileFilter");
            }
        }

        public static string MassPoints {
            get {
                return GetResourceString("MassPoints");
            }
        }

        /// <summary>
        /// MissingConstraintsStatus, MissingFilesStatus and the other Status entries are keys of
        /// their own rather than the plain entry with a suffix added here.
        /// </summary>
        public static string MissingConstraintsStatus {
            get {
                return GetResourceString("MissingConstraintsStatus");
            }
        }

        public static string MissingFeatureClasses {
            get {
                return GetResourceString("MissingFeatureClasses");
            }
        }

        public static string MissingFiles {
            get {
                return GetResourceString("MissingFiles");
            }
        }

        public static string MissingFilesStatus {
            get {
                return GetResourceString("MissingFilesStatus");
            }
        }

        public static string ModelKeyPoint {
            get {
                return GetResourceString("ModelKeyPoint");
            }
        }

        public static string NIR {
            get {
                return GetResourceString("NIR");
            }
        }

        /// <summary>
        /// None is only a resource key read through GetResourceString. It is not a null or empty
        /// value, and a missing entry still gives null.
        /// </summary>
        public static string None {
            get {
                return GetResourceString("None");
            }
        }

        public static string NumberOfBadFiles {
            get {
                return GetResourceString("NumberOfBadFiles");
            }
        }

        public static string OutdatedFiles {
            get {
                return GetResourceString("OutdatedFiles");
            }
        }

        public static string OverlapPoint {
            get {
                return GetResourceString("OverlapPoint");
            }
        }

        public static string PointSourceID {
            get {
                return GetResourceString("PointSourceID");
            }
        }

        public static string ProcessCancelled {
            get {
                return GetResourceString("ProcessCancelled");
            }
        }

        public static string Red {
            get {
                return GetResourceString("Red");
            }
        }

        public static string RemoveFiles {
            get {
                return GetResourceString("RemoveFiles");
            }
        }

        public static string RemoveSurfaceConstraints {
            get {
                return GetResourceString("RemoveSurfaceConstraints");
            }
        }

        /// <summary>
        /// The numbered Return entries follow the same ordinal string order as the LasCode entries,
        /// so Return10 to Return15 come before Return2.
        /// </summary>
        public static string Return1 {
            get {
                return GetResourceString("Return1");
            }
        }

        public static string Return10 {
            get {
                return GetResourceString("Return10");
            }
        }

        public static string Return11 {
            get {
                return GetResourceString("Return11");
            }
        }

        public static string Return12 {
            get {
                return GetResourceString("Return12");
            }
        }

        public static string Return13 {
            get {
                return GetResourceString("Return13");
            }
        }

        public static string Return14 {
            get {
                return GetResourceString("Return14");
            }
        }

        public static string Return15 {
            get {
                return GetResourceString("Return15");
            }
        }

        public static string Return2 {
            get {
                return GetResourceString("Return2");
            }
        }

        public static string Return3 {
            get {
                return GetResourceString("Return3");
            }
        }

        public static string Return4 {
            get {
                return GetResourceString("Return4");
            }
        }

        public static string Return5 {
            get {
                return GetResourceString("Return5");
            }
        }

        public static string Return6 {
            get {
                return GetResourceString("Return6");
            }
        }

        public static string Return7 {
            get {
                return GetResourceString("Return7");
            }
        }

        public static string Return8 {
            get {
                return GetResourceString("Return8");
            }
        }

        public static string Return9 {
            get {
                return GetResourceString("Return9");
            }
        }

        /// <summary>
        /// ReturnAll, ReturnFirstOfMany, ReturnLast, ReturnLastOfMany, ReturnNumber and
        /// ReturnSingle are separate entries, not numbered ones.
        /// </summary>
        public static string ReturnAll {
            get {
                return GetResourceString("ReturnAll");
            }
        }

        public static string ReturnFirstOfMany {
            get {
                return GetResourceString("ReturnFirstOfMany");
            }
        }

        public static string ReturnLast {
            get {
                return GetResourceString("ReturnLast");
            }
        }

        public static string ReturnLastOfMany {
            get {
                return GetResourceString("ReturnLastOfMany");
            }
        }

        public static string ReturnNumber {
            get {
                return GetResourceString("ReturnNumber");
            }
        }

        public static string ReturnSingle {
            get {
                return GetResourceString("ReturnSingle");
            }
        }

        public static string ScanAngle {
            get {
                return GetResourceString("ScanAngle");
            }
        }

        /// <summary>
        /// The Soft entries match the Hard entries above one for one by suffix, but each is looked
        /// up with its own key.
        /// </summary>
        public static string SoftClip {
            get {
                return GetResourceString("SoftClip");
            }
        }

        public static string SoftErase {
            get {
                return GetResourceString("SoftErase");
            }
        }

        public static string SoftLine {
            get {
                return GetResourceString("SoftLine");
            }
        }

        public static string SoftReplace {
            get {
                return GetResourceString("SoftReplace");
            }
        }

        public static string SoftValFill {
            get {
                return GetResourceString("SoftValFill");
            }
        }

        public static string SpatialReferences {
            get {
                return GetResourceString("SpatialReferences");
            }
        }

        /// <summary>
        /// StatisticsFor goes through the same replacement as every other entry; no formatting is
        /// applied here.
        /// </summary>
        public static string StatisticsFor {
            get {
                return GetResourceString("StatisticsFor");
            }
        }

        /// <summary>
        /// StatsNotes, StatsNotesOutOfDate and StatsNotesUpToDate are three independent lookups;
        /// which one is shown is decided by the caller.
        /// </summary>
        public static string StatsNotes {
            get {
                return GetResourceString("StatsNotes");
            }
        }

        public static string StatsNotesOutOfDate {
            get {
                return GetResourceString("StatsNotesOutOfDate");
            }
        }

        public static string StatsNotesUpToDate {
            get {
                return GetResourceString("StatsNotesUpToDate");
            }
        }

        public static string SyntheticPoint {
            get {
                return GetResourceString("SyntheticPoint");
            }
        }

        /// <summary>
        /// Unknown, like None, is an ordinary key, distinct from the null that a missing entry
        /// returns.
        /// </summary>
        public static string Unknown {
            get {
                return GetResourceString("Unknown");
            }
        }

        public static string Update {
            get {
                return GetResourceString("Update");
            }
        }

        public static string UserData {
            get {
                return GetResourceString("UserData");
            }
        }

        public static string WithheldPoint {
            get {
                return GetResourceString("WithheldPoint");
            }
        }

        /// <summary>
        /// X, Y and Z are looked up like every other entry, so their labels can be translated too.
        /// </summary>
        public static string X {
            get {
                return GetResourceString("X");
            }
        }

        public static string Y {
            get {
                return GetResourceString("Y");
            }
        }

        /// <summary>
        /// The last entry follows the same pattern as the rest; a new entry needs a matching
        /// resource name and a property whose literal key spells it exactly.
        /// </summary>
        public static string Z {
            get {
                return GetResourceString("Z");
            }
        }
    }
}
