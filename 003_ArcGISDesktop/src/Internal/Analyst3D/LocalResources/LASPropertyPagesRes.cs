namespace ArcGIS.Desktop.Internal.Analyst3D.LocalResources {
    using System;
    
    
    /// <summary>
    ///   Provides access to localized strings synchronized with properties stored in RES files.
    /// </summary>
   internal class LASPropertyPagesRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                // The manager is created on first access and reused for every later lookup. There
                // is no lock, so two threads arriving together may each build one, and the last
                // assignment wins.
                if (object.ReferenceEquals(resourceMan, null)) {
										// The base name must match the embedded resource's
										// manifest name exactly. It is a fixed string, so moving
										// the class to another namespace does not change it. A
										// mismatch only shows up on the first lookup, as a
										// MissingManifestResourceException.
										resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Analyst3D.LocalResources.LASPropertyPagesRes", typeof(LASPropertyPagesRes).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Looks up a localized string and replaces the given token pairs in it.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            // Use the current thread's UI culture when looking up a resource
            System.Globalization.CultureInfo cultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // The culture is read on every call, so a UI-culture change applies to the next
            // property read. Cached strings do not change. If the key is absent from the satellite
            // assemblies, the manager falls back to the parent and neutral cultures. If the key is
            // absent everywhere, GetString returns null.
            string value = ResourceManager.GetString(key, cultureInfo);

            // Iterate the collection replacing any tokens with values
            for (int i = 0; i < tokens.Length; i += 2)
            {
                // Tokens are read as (search, replacement) pairs, so the array length must be
                // even. An odd count throws IndexOutOfRangeException on the last search token. The
                // match is ordinal and replaces every occurrence. For example, with ("{n}", "3"),
                // "Files: {n}" becomes "Files: 3". An empty search token throws ArgumentException.
                // A null value from a missing key throws NullReferenceException here, but only
                // when tokens are passed.
                value = value.Replace(tokens[i], tokens[i + 1]);
            }

            // Replace the product name when the application runs under another name
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                // This runs after token substitution, so an inserted value that contains the
                // product name is renamed as well.
                try
                {
                    // The \b boundaries leave longer words alone: "ArcGIS Professional" is not
                    // changed, because "Pro" is followed by a letter. The application name is used
                    // as a regex replacement pattern, so a "$" in it is read as a substitution
                    // sequence.
                    value = System.Text.RegularExpressions.Regex.Replace(value, @"\bArcGIS Pro\b",
                    ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch { }
            }

            // If the regex throws, the empty catch keeps the token-substituted text. A missing key
            // with no tokens reaches this point as null: Regex.Replace rejects the null, the catch
            // swallows the error, and callers receive null.
            return value;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attributes.
        /// </summary>
        public static string Attributes {
            get {
                // Each property reads the resource again on every access; nothing is cached per
                // property. The key string, not the property name, selects the entry, so renaming
                // a property leaves the resource key unchanged.
                return GetResourceString("Attributes");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Calculate size.
        /// </summary>
        public static string CalculateDatasetSize {
            get {
                return GetResourceString("CalculateDatasetSize");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Calculate.
        /// </summary>
        public static string CalculateSize {
            get {
                return GetResourceString("CalculateSize");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel calculation.
        /// </summary>
        public static string CancelCalculation {
            get {
                return GetResourceString("CancelCalculation");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Classification codes.
        /// </summary>
        public static string ClassificationCodes {
            get {
                return GetResourceString("ClassificationCodes");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Classification flags.
        /// </summary>
        public static string ClassificationFlags {
            get {
                return GetResourceString("ClassificationFlags");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Size:.
        /// </summary>
        public static string DataSizeLabel {
            get {
                return GetResourceString("DataSizeLabel");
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
        ///   Looks up a localized string similar to LAS dataset properties.
        /// </summary>
        public static string LasDatasetProperties {
            get {
                return GetResourceString("LasDatasetProperties");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of files:.
        /// </summary>
        public static string LASFilesLabel {
            get {
                return GetResourceString("LASFilesLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Number of points:.
        /// </summary>
        public static string LASPointsLabel {
            get {
                return GetResourceString("LASPointsLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Surface constraints:.
        /// </summary>
        public static string LASSurfaceConstraintsLabel {
            get {
                return GetResourceString("LASSurfaceConstraintsLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Maximum.
        /// </summary>
        public static string Maximum {
            get {
                return GetResourceString("Maximum");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Minimum.
        /// </summary>
        public static string Minimum {
            get {
                return GetResourceString("Minimum");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to %.
        /// </summary>
        public static string Percentage {
            get {
                return GetResourceString("Percentage");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Point count.
        /// </summary>
        public static string PointCount {
            get {
                return GetResourceString("PointCount");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Range.
        /// </summary>
        public static string Range {
            get {
                return GetResourceString("Range");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Return.
        /// </summary>
        public static string Return {
            get {
                return GetResourceString("Return");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Returns.
        /// </summary>
        public static string Returns {
            get {
                return GetResourceString("Returns");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Statistics (z units).
        /// </summary>
        public static string Statistics {
            get {
                return GetResourceString("Statistics");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Store paths as relative.
        /// </summary>
        public static string StoreRelativePath {
            get {
                return GetResourceString("StoreRelativePath");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Summary.
        /// </summary>
        public static string Summary {
            get {
                return GetResourceString("Summary");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Uncompressed size:.
        /// </summary>
        public static string UncompressedDataSizeLabel {
            get {
                return GetResourceString("UncompressedDataSizeLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to X.
        /// </summary>
        public static string X {
            get {
                return GetResourceString("X");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to XY Linear Unit:.
        /// </summary>
        public static string XYLinearUnitLabel {
            get {
                return GetResourceString("XYLinearUnitLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Y.
        /// </summary>
        public static string Y {
            get {
                return GetResourceString("Y");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Z Max.
        /// </summary>
        public static string ZMax {
            get {
                return GetResourceString("ZMax");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Z Min.
        /// </summary>
        public static string ZMin {
            get {
                return GetResourceString("ZMin");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Z Unit:.
        /// </summary>
        public static string ZUnitLabel {
            get {
                return GetResourceString("ZUnitLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Z.
        /// </summary>
        public static string Z {
            get {
                return GetResourceString("Z");
            }
        }


        public static string ForceRecalculate
        {
            get
            {
                return GetResourceString("ForceRecalculate");
            }
        }

        public static string Update
        {
            get
            {
                return GetResourceString("Update");
            }
        }

        public static string LasFileProperties
        {
            get
            {
                return GetResourceString("LasFileProperties");
            }
        }


        public static string ZlasFileProperties
        {
            get
            {
                return GetResourceString("ZlasFileProperties");
            }
        }

        public static string Calculate
        {
            get
            {
                return GetResourceString("Calculate");
            }
        }

        public static string CalculateStatistics
        {
            get
            {
                return GetResourceString("CalculateStatistics");
            }
        }

        public static string ErrorStats
        {
            get
            {
                return GetResourceString("ErrorStats");
            }
        }

        public static string Extent
        {
            get
            {
                return GetResourceString("Extent");
            }
        }

        public static string LasDatasetDirty
        {
            get
            {
                return GetResourceString("LasDatasetDirty");
            }
        }

        public static string NumberOfBadFiles
        {
            get
            {
                return GetResourceString("NumberOfBadFiles");
            }
        }

        public static string ProcessCancelled
        {
            get
            {
                return GetResourceString("ProcessCancelled");
            }
        }

        public static string StatsNotes
        {
            get
            {
                return GetResourceString("StatsNotes");
            }
        }

        public static string StatsNotesOutOfDate
        {
            get
            {
                return GetResourceString("StatsNotesOutOfDate");
            }
        }

        public static string StatsNotesUpToDate
        {
            get
            {
                return GetResourceString("StatsNotesUpToDate");
            }
        }

        public static string Blue
        {
            get
            {
                return GetResourceString("Blue");
            }
        }

        public static string ClassCode
        {
            get
            {
                return GetResourceString("ClassCode");
            }
        }

        public static string Classification
        {
            get
            {
                return GetResourceString("Classification");
            }
        }

        public static string Green
        {
            get
            {
                return GetResourceString("Green");
            }
        }

        public static string Intensity
        {
            get
            {
                return GetResourceString("Intensity");
            }
        }

        public static string LasCode0
        {
            get
            {
                // LasCode0 through LasCode22 are looked up by key. Callers that build a key from a
                // numeric code need a matching entry for each value, and LasCodeReserved exists
                // for codes without their own entry.
                return GetResourceString("LasCode0");
            }
        }

        public static string LasCode1
        {
            get
            {
                return GetResourceString("LasCode1");
            }
        }

        public static string LasCode10
        {
            get
            {
                return GetResourceString("LasCode10");
            }
        }

        public static string LasCode11
        {
            get
            {
                return GetResourceString("LasCode11");
            }
        }

        public static string LasCode12
        {
            get
            {
                return GetResourceString("LasCode12");
            }
        }

        public static string LasCode13
        {
            get
            {
                return GetResourceString("LasCode13");
            }
        }

        public static string LasCode14
        {
            get
            {
                return GetResourceString("LasCode14");
            }
        }

        public static string LasCode15
        {
            get
            {
                return GetResourceString("LasCode15");
            }
        }

        public static string LasCode16
        {
            get
            {
                return GetResourceString("LasCode16");
            }
        }

        public static string LasCode17
        {
            get
            {
                return GetResourceString("LasCode17");
            }
        }

        public static string LasCode18
        {
            get
            {
                return GetResourceString("LasCode18");
            }
        }

        public static string LasCode2
        {
            get
            {
                return GetResourceString("LasCode2");
            }
        }

        public static string LasCode3
        {
            get
            {
                return GetResourceString("LasCode3");
            }
        }

        public static string LasCode4
        {
            get
            {
                return GetResourceString("LasCode4");
            }
        }

        public static string LasCode5
        {
            get
            {
                return GetResourceString("LasCode5");
            }
        }

        public static string LasCode6
        {
            get
            {
                return GetResourceString("LasCode6");
            }
        }

        public static string LasCode7
        {
            get
            {
                return GetResourceString("LasCode7");
            }
        }

        public static string LasCode8
        {
            get
            {
                return GetResourceString("LasCode8");
            }
        }

        public static string LasCode9
        {
            get
            {
                return GetResourceString("LasCode9");
            }
        }

        public static string LasCodeReserved
        {
            get
            {
                return GetResourceString("LasCodeReserved");
            }
        }

        public static string Max
        {
            get
            {
                return GetResourceString("Max");
            }
        }

        public static string MaxIntensity
        {
            get
            {
                return GetResourceString("MaxIntensity");
            }
        }

        public static string Min
        {
            get
            {
                return GetResourceString("Min");
            }
        }

        public static string MinIntensity
        {
            get
            {
                return GetResourceString("MinIntensity");
            }
        }

        public static string ModelKeyPoint
        {
            get
            {
                return GetResourceString("ModelKeyPoint");
            }
        }

        public static string Name
        {
            get
            {
                return GetResourceString("Name");
            }
        }

        public static string NIR
        {
            get
            {
                return GetResourceString("NIR");
            }
        }

        public static string OverlapPoint
        {
            get
            {
                return GetResourceString("OverlapPoint");
            }
        }

        public static string PointSourceID
        {
            get
            {
                return GetResourceString("PointSourceID");
            }
        }

        public static string Red
        {
            get
            {
                return GetResourceString("Red");
            }
        }

        public static string Return1
        {
            get
            {
                // Return1 through Return15 are distinct keys. A return number outside that range
                // has no entry, and with no tokens the lookup yields null.
                return GetResourceString("Return1");
            }
        }

        public static string Return10
        {
            get
            {
                return GetResourceString("Return10");
            }
        }

        public static string Return11
        {
            get
            {
                return GetResourceString("Return11");
            }
        }

        public static string Return12
        {
            get
            {
                return GetResourceString("Return12");
            }
        }

        public static string Return13
        {
            get
            {
                return GetResourceString("Return13");
            }
        }

        public static string Return14
        {
            get
            {
                return GetResourceString("Return14");
            }
        }

        public static string Return15
        {
            get
            {
                return GetResourceString("Return15");
            }
        }

        public static string Return2
        {
            get
            {
                return GetResourceString("Return2");
            }
        }

        public static string Return3
        {
            get
            {
                return GetResourceString("Return3");
            }
        }

        public static string Return4
        {
            get
            {
                return GetResourceString("Return4");
            }
        }

        public static string Return5
        {
            get
            {
                return GetResourceString("Return5");
            }
        }

        public static string Return6
        {
            get
            {
                return GetResourceString("Return6");
            }
        }

        public static string Return7
        {
            get
            {
                return GetResourceString("Return7");
            }
        }

        public static string Return8
        {
            get
            {
                return GetResourceString("Return8");
            }
        }

        public static string Return9
        {
            get
            {
                return GetResourceString("Return9");
            }
        }

        public static string ReturnAll
        {
            get
            {
                return GetResourceString("ReturnAll");
            }
        }

        public static string ReturnFirstOfMany
        {
            get
            {
                return GetResourceString("ReturnFirstOfMany");
            }
        }

        public static string ReturnLast
        {
            get
            {
                return GetResourceString("ReturnLast");
            }
        }

        public static string ReturnLastOfMany
        {
            get
            {
                return GetResourceString("ReturnLastOfMany");
            }
        }

        public static string ReturnNumber
        {
            get
            {
                return GetResourceString("ReturnNumber");
            }
        }

        public static string ReturnSingle
        {
            get
            {
                return GetResourceString("ReturnSingle");
            }
        }

        public static string ScanAngle
        {
            get
            {
                return GetResourceString("ScanAngle");
            }
        }

        public static string SyntheticPoint
        {
            get
            {
                return GetResourceString("SyntheticPoint");
            }
        }

        public static string SyntheticPointCount
        {
            get
            {
                return GetResourceString("SyntheticPointCount");
            }
        }

        public static string Unknown
        {
            get
            {
                return GetResourceString("Unknown");
            }
        }

        public static string UserData
        {
            get
            {
                return GetResourceString("UserData");
            }
        }

        public static string WithheldPoint
        {
            get
            {
                return GetResourceString("WithheldPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Files....
        /// </summary>
        public static string AddFiles {
            get {
                return GetResourceString("AddFiles");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File.
        /// </summary>
        public static string File {
            get {
                return GetResourceString("File");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Files.
        /// </summary>
        public static string Files {
            get {
                return GetResourceString("Files");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Folder.
        /// </summary>
        public static string Folder {
            get {
                return GetResourceString("Folder");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Missing Files.
        /// </summary>
        public static string MissingFiles {
            get {
                return GetResourceString("MissingFiles");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Outdated Files.
        /// </summary>
        public static string OutdatedFiles {
            get {
                return GetResourceString("OutdatedFiles");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string Remove {
            get {
                return GetResourceString("Remove");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select all.
        /// </summary>
        public static string SelectAll {
            get {
                return GetResourceString("SelectAll");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Show:.
        /// </summary>
        public static string Show {
            get {
                // The "&" in this text marks the keyboard access key for the label, so
                // translations are expected to keep one.
                return GetResourceString("Show");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show full file path.
        /// </summary>
        public static string ShowFullFilePath {
            get {
                return GetResourceString("ShowFullFilePath");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Spatial Reference.
        /// </summary>
        public static string SpatialReference {
            get {
                return GetResourceString("SpatialReference");
            }
        }

        public static string Details
        {
            get
            {
                return GetResourceString("Details");
            }
        }

        public static string LASFile
        {
            get
            {
                return GetResourceString("LASFile");
            }
        }


        /// <summary>
        ///   Looks up a localized string similar to Point spacing.
        /// </summary>
        public static string PointSpacing
        {
            get
            {
                return GetResourceString("PointSpacing");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Statistics for.
        /// </summary>
        public static string StatisticsFor {
            get {
                return GetResourceString("StatisticsFor");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Version:.
        /// </summary>
        public static string Version {
            get {
                return GetResourceString("Version");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        public static string ZLasVersion {
            get
            {
                return GetResourceString("ZLasVersion");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Next file.
        /// </summary>
        public static string NextFile {
            get {
                return GetResourceString("NextFile");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Previous file.
        /// </summary>
        public static string PreviousFile {
            get {
                return GetResourceString("PreviousFile");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Back to File List.
        /// </summary>
        public static string BackToFileList {
            get {
                return GetResourceString("BackToFileList");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Angular unit.
        /// </summary>
        public static string AngularUnit {
            get {
                return GetResourceString("AngularUnit");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Date created.
        /// </summary>
        public static string DateCreated {
            get {
                return GetResourceString("DateCreated");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Datum.
        /// </summary>
        public static string Datum {
            get {
                return GetResourceString("Datum");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to EVLR count.
        /// </summary>
        public static string EVLRCount {
            get {
                return GetResourceString("EVLRCount");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File size.
        /// </summary>
        public static string FileSize {
            get {
                return GetResourceString("FileSize");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File source ID.
        /// </summary>
        public static string FileSourceID {
            get {
                return GetResourceString("FileSourceID");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Generating software.
        /// </summary>
        public static string GeneratingSoftware {
            get {
                return GetResourceString("GeneratingSoftware");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to GPS time standard.
        /// </summary>
        public static string GPSTimeStandard {
            get {
                return GetResourceString("GPSTimeStandard");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to GPS time weekly.
        /// </summary>
        public static string GPSTimeWeekly {
            get {
                return GetResourceString("GPSTimeWeekly");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Has GPS time.
        /// </summary>
        public static string HasGPSTime {
            get {
                return GetResourceString("HasGPSTime");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Has RGB.
        /// </summary>
        public static string HasRGB {
            get {
                return GetResourceString("HasRGB");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ID (Size).
        /// </summary>
        public static string IDAndSize {
            get {
                return GetResourceString("IDAndSize");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Is arranged.
        /// </summary>
        public static string IsArranged {
            get {
                return GetResourceString("IsArranged");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Linear unit.
        /// </summary>
        public static string LinearUnit {
            get {
                return GetResourceString("LinearUnit");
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
        ///   Looks up a localized string similar to No Projection.
        /// </summary>
        public static string NoProjection {
            get {
                return GetResourceString("NoProjection");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Prime meridian.
        /// </summary>
        public static string PrimeMeridian {
            get {
                return GetResourceString("PrimeMeridian");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Project ID.
        /// </summary>
        public static string ProjectID {
            get {
                return GetResourceString("ProjectID");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Projection.
        /// </summary>
        public static string Projection {
            get {
                return GetResourceString("Projection");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to System ID.
        /// </summary>
        public static string SystemID {
            get {
                return GetResourceString("SystemID");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to VLR count.
        /// </summary>
        public static string VLRCount {
            get {
                return GetResourceString("VLRCount");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to VLR over limit.
        /// </summary>
        public static string VLROverlimit {
            get {
                return GetResourceString("VLROverlimit");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to X,Y,Z offsets.
        /// </summary>
        public static string XYZOffsets {
            get {
                return GetResourceString("XYZOffsets");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to X,Y,Z scale factors.
        /// </summary>
        public static string XYZScaleFactors {
            get {
                return GetResourceString("XYZScaleFactors");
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
        
      public static string ErrorStatsFileIndices
        {
            get
            {
                return GetResourceString("ErrorStatsFileIndices");
            }
        }

          public static string ErrorStatsTooManyFiles
        {
            get
            {
                return GetResourceString("ErrorStatsTooManyFiles");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to LAS files (*.las)|*.las|LAZ files (*.laz)|*.laz|LAS and LAZ files (*.las; *.laz)|*.las; *.laz.
        /// </summary>
        public static string LasFileFilter {
            get {
                // The text is pipe-separated (description, pattern) pairs in the format a file
                // dialog filter expects. Each translation must keep an even number of segments, or
                // the filter is rejected when assigned.
                return GetResourceString("LasFileFilter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more folders or files could not be added..
        /// </summary>
        public static string AddFilesError {
            get {
                return GetResourceString("AddFilesError");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add Folders....
        /// </summary>
        public static string AddFolders {
            get {
                return GetResourceString("AddFolders");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File Count.
        /// </summary>
        public static string FileCount {
            get {
                return GetResourceString("FileCount");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove Files.
        /// </summary>
        public static string RemoveFiles {
            get {
                return GetResourceString("RemoveFiles");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to One or more files are missing from the LAS dataset...
        /// </summary>
        public static string MissingFilesStatus {
            get {
                return GetResourceString("MissingFilesStatus");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None (Dynamic LAS dataset).
        /// </summary>
        public static string None {
            get {
                return GetResourceString("None");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update LAS dataset statistics.
        /// </summary>
        public static string UpdateDatasetStats {
            get {
                return GetResourceString("UpdateDatasetStats");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update per-LAS file statistics.
        /// </summary>
        public static string UpdateFilesStats {
            get {
                return GetResourceString("UpdateFilesStats");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Surface Constraints.
        /// </summary>
        public static string SurfaceConstraints {
            get {
                return GetResourceString("SurfaceConstraints");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string Add {
            get {
                return GetResourceString("Add");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Current.
        /// </summary>
        public static string Current {
            get {
                return GetResourceString("Current");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Feature Class.
        /// </summary>
        public static string FeatureClass {
            get {
                return GetResourceString("FeatureClass");
            }
        }
                        
        /// <summary>
        ///   Looks up a localized string similar to Hard Clip.
        /// </summary>
        public static string HardClip {
            get {
                return GetResourceString("HardClip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hard Erase.
        /// </summary>
        public static string HardErase {
            get {
                return GetResourceString("HardErase");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hard Line.
        /// </summary>
        public static string HardLine {
            get {
                return GetResourceString("HardLine");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hard Replace.
        /// </summary>
        public static string HardReplace {
            get {
                return GetResourceString("HardReplace");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hard Val Fill.
        /// </summary>
        public static string HardValFill {
            get {
                return GetResourceString("HardValFill");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Height Source.
        /// </summary>
        public static string HeightSource {
            get {
                return GetResourceString("HeightSource");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mass Points.
        /// </summary>
        public static string MassPoints {
            get {
                return GetResourceString("MassPoints");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to One or more files are absent from the terrain...
        /// </summary>
        public static string MissingFeatureClasses {
            get {
                return GetResourceString("MissingFeatureClasses");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Surface Constraints.
        /// </summary>
        public static string RemoveSurfaceConstraints {
            get {
                return GetResourceString("RemoveSurfaceConstraints");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Soft Clip.
        /// </summary>
        public static string SoftClip {
            get {
                return GetResourceString("SoftClip");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Soft Erase.
        /// </summary>
        public static string SoftErase {
            get {
                return GetResourceString("SoftErase");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Soft Line.
        /// </summary>
        public static string SoftLine {
            get {
                return GetResourceString("SoftLine");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Soft Replace.
        /// </summary>
        public static string SoftReplace {
            get {
                return GetResourceString("SoftReplace");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Soft Val Fill.
        /// </summary>
        public static string SoftValFill {
            get {
                return GetResourceString("SoftValFill");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Surface Type.
        /// </summary>
        public static string SurfaceType {
            get {
                return GetResourceString("SurfaceType");
            }
        }
        
        public static string SurfaceConstraint
        {
            get
            {
                return GetResourceString("SurfaceConstraint");
            }
        }

        public static string AddSurfaceConstraint
        {
            get
            {
                return GetResourceString("AddSurfaceConstraint");
            }
        }
        
        public static string MissingConstraintsStatus
        {
            get
            {
                return GetResourceString("MissingConstraintsStatus");
            }
        }

         public static string ModelKeyPoints
        {
            get
            {
                return GetResourceString("ModelKeyPoints");
            }
        }

         public static string OverlayPoints
        {
            get
            {
                return GetResourceString("OverlayPoints");
            }
        }

         public static string SyntheticPoints
        {
            get
            {
                return GetResourceString("SyntheticPoints");
            }
        }

         public static string WithheldPoints
        {
            get
            {
                return GetResourceString("WithheldPoints");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vertical Datum.
        /// </summary>
        public static string VerticalDatum {
            get {
                return GetResourceString("VerticalDatum");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vertical Linear Unit.
        /// </summary>
        public static string VerticalLinearUnit {
            get {
                return GetResourceString("VerticalLinearUnit");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Positive Down.
        /// </summary>
        public static string PositiveDown {
            get {
                return GetResourceString("PositiveDown");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Positive Up.
        /// </summary>
        public static string PositiveUp {
            get {
                return GetResourceString("PositiveUp");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vertical Direction.
        /// </summary>
        public static string VerticalDirection {
            get {
                return GetResourceString("VerticalDirection");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vertical Shift.
        /// </summary>
        public static string VerticalShift {
            get {
                return GetResourceString("VerticalShift");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Authority.
        /// </summary>
        public static string Authority {
            get {
                return GetResourceString("Authority");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Datum Authority.
        /// </summary>
        public static string DatumAuthority {
            get {
                return GetResourceString("DatumAuthority");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Datum Previous WKID.
        /// </summary>
        public static string DatumPreviousWKID {
            get {
                return GetResourceString("DatumPreviousWKID");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Datum WKID.
        /// </summary>
        public static string DatumWKID {
            get {
                return GetResourceString("DatumWKID");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Previous WKID.
        /// </summary>
        public static string PreviousWKID {
            get {
                return GetResourceString("PreviousWKID");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vertical Authority.
        /// </summary>
        public static string VerticalAuthority {
            get {
                return GetResourceString("VerticalAuthority");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Vertical WKID.
        /// </summary>
        public static string VerticalWKID {
            get {
                return GetResourceString("VerticalWKID");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to WKID.
        /// </summary>
        public static string WKID {
            get {
                return GetResourceString("WKID");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to XY Coordinate System.
        /// </summary>
        public static string XYCoordinateSystem {
            get {
                return GetResourceString("XYCoordinateSystem");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Z Coordinate System.
        /// </summary>
        public static string ZCoordinateSystem {
            get {
                return GetResourceString("ZCoordinateSystem");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coordinate System.
        /// </summary>
        public static string CoordinateSystem {
            get {
                return GetResourceString("CoordinateSystem");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Files Without Spatial Reference.
        /// </summary>
        public static string FilesWithoutSpatialRef {
            get {
                return GetResourceString("FilesWithoutSpatialRef");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to One or more LAS files in the dataset do not have the same spatial reference information as other files in the dataset...
        /// </summary>
        public static string FilesWithoutSpatialRefStatus {
            get {
                return GetResourceString("FilesWithoutSpatialRefStatus");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Folders.
        /// </summary>
        public static string Folders {
            get {
                return GetResourceString("Folders");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to LAS Spatial References.
        /// </summary>
        public static string SpatialReferences {
            get {
                return GetResourceString("SpatialReferences");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string NameLabel {
            get {
                return GetResourceString("NameLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pyramids.
        /// </summary>
        public static string LASHasPyramid {
            get {
                return GetResourceString("LASHasPyramid");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete pyramid....
        /// </summary>
        public static string PyramidDelete {
            get {
                return GetResourceString("PyramidDelete");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pyramid is current:.
        /// </summary>
        public static string PyramidIsCurrent {
            get {
                return GetResourceString("PyramidIsCurrent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point selection method:.
        /// </summary>
        public static string PyramidPointSelectionMethod {
            get {
                return GetResourceString("PyramidPointSelectionMethod");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update pyramid....
        /// </summary>
        public static string PyramidUpdate {
            get {
                return GetResourceString("PyramidUpdate");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pyramid.
        /// </summary>
        public static string Pyramid {
            get {
                return GetResourceString("Pyramid");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Z Max.
        /// </summary>
        public static string PointSelection_ZMax {
            get {
                // These keys are separate from ZMax and ZMin, so the pyramid point-selection
                // labels can be translated without changing the statistics labels.
                return GetResourceString("PointSelection_ZMax");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Z Min.
        /// </summary>
        public static string PointSelection_ZMin {
            get {
                return GetResourceString("PointSelection_ZMin");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Center.
        /// </summary>
        public static string PointSelection_Center {
            get {
                return GetResourceString("PointSelection_Center");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting the LAS dataset pyramid will result in a reduction of the LAS dataset size on disk. Are you sure you want to delete the LAS dataset pyramid?.
        /// </summary>
        public static string DeletePyramidWarningMessage {
            get {
                return GetResourceString("DeletePyramidWarningMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating the LAS dataset pyramid will increase the LAS dataset size on disk and may result in slower update times when adding new LAS files to the dataset. Are you sure you want to update the LAS dataset pyramid?.
        /// </summary>
        public static string UpdatePyramidWarningMessage {
            get {
                return GetResourceString("UpdatePyramidWarningMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm Deletion.
        /// </summary>
        public static string DeletePyramidWarningTitle {
            get {
                return GetResourceString("DeletePyramidWarningTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Class Code.
        /// </summary>
        public static string PointSelection_ClassCode {
            get {
                return GetResourceString("PointSelection_ClassCode");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Most Frequent Class Code.
        /// </summary>
        public static string PointSelection_MostFrequentClassCode {
            get {
                return GetResourceString("PointSelection_MostFrequentClassCode");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Confirm Update.
        /// </summary>
        public static string UpdatePyramidWarningTitle {
            get {
                return GetResourceString("UpdatePyramidWarningTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pyramid Status.
        /// </summary>
        public static string PyramidStatus {
            get {
                return GetResourceString("PyramidStatus");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Current.
        /// </summary>
        public static string PyramidStatusBuilt {
            get {
                // This reads a different key from Current, so the two texts can be translated
                // independently even though they look alike.
                return GetResourceString("PyramidStatusBuilt");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not Built.
        /// </summary>
        public static string PyramidStatusNotBuilt {
            get {
                return GetResourceString("PyramidStatusNotBuilt");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Out of Date.
        /// </summary>
        public static string PyramidStatusOutdated {
            get {
                return GetResourceString("PyramidStatusOutdated");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Overlap.
        /// </summary>
        public static string LasCode19 {
            get {
                return GetResourceString("LasCode19");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove Overlap.
        /// </summary>
        public static string LasCode20 {
            get {
                return GetResourceString("LasCode20");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dart Bottom (Bathy).
        /// </summary>
        public static string LasCode21 {
            get {
                return GetResourceString("LasCode21");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dart Middle (Bathy).
        /// </summary>
        public static string LasCode22 {
            get {
                return GetResourceString("LasCode22");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Classification Scheme.
        /// </summary>
        public static string LASClassScheme_ClassificationScheme {
            get {
                return GetResourceString("LASClassScheme_ClassificationScheme");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Applied Scheme:.
        /// </summary>
        public static string LASClassScheme_AppliedScheme {
            get {
                return GetResourceString("LASClassScheme_AppliedScheme");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply Classification Template.
        /// </summary>
        public static string LASClassScheme_ApplyClassificationTemplate {
            get {
                return GetResourceString("LASClassScheme_ApplyClassificationTemplate");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Classification Scheme.
        /// </summary>
        public static string LASClassScheme_RemoveClassificationScheme {
            get {
                return GetResourceString("LASClassScheme_RemoveClassificationScheme");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This LAS dataset uses the standard set of LAS classification codes.
        /// </summary>
        public static string LASClassScheme_StandardClassesUsed {
            get {
                return GetResourceString("LASClassScheme_StandardClassesUsed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This LAS dataset has a custom class labeling scheme.
        /// </summary>
        public static string LASClassScheme_DefinesCustomClassLabels {
            get {
                return GetResourceString("LASClassScheme_DefinesCustomClassLabels");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (none).
        /// </summary>
        public static string LASClassScheme_None {
            get {
                return GetResourceString("LASClassScheme_None");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;Unnamed&gt;.
        /// </summary>
        public static string LASClassScheme_UnnamedScheme {
            get {
                // The text contains angle brackets. The summary above shows them escaped for XML,
                // but the returned string holds the literal characters.
                return GetResourceString("LASClassScheme_UnnamedScheme");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select LAS Classification Scheme.
        /// </summary>
        public static string LASClassScheme_OpenTemplateFileDialog_Title {
            get {
                return GetResourceString("LASClassScheme_OpenTemplateFileDialog_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LAS Classification Scheme Files.
        /// </summary>
        public static string LASClassScheme_OpenTemplateFileDialog_FilterName {
            get {
                return GetResourceString("LASClassScheme_OpenTemplateFileDialog_FilterName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All files.
        /// </summary>
        public static string LASClassScheme_AllFilesFilter {
            get {
                return GetResourceString("LASClassScheme_AllFilesFilter");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid scheme file.
        /// </summary>
        public static string LASClassScheme_InvalidErrorMsg {
            get {
                return GetResourceString("LASClassScheme_InvalidErrorMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validation Error.
        /// </summary>
        public static string LASClassScheme_InvalidErrorCaption {
            get {
                return GetResourceString("LASClassScheme_InvalidErrorCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to use the scheme file {0}. Reason: {1}.
        /// </summary>
        public static string LASClassScheme_ErrorMsg {
            get {
                // The text has {0} and {1} composite-format placeholders. No tokens are passed
                // here, so callers must fill them with string.Format, in that order.
                return GetResourceString("LASClassScheme_ErrorMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to apply the scheme file.
        /// </summary>
        public static string LASClassScheme_ApplyErrorMsg {
            get {
                return GetResourceString("LASClassScheme_ApplyErrorMsg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error encountered while applying scheme file.
        /// </summary>
        public static string LASClassScheme_ApplyErrorCaption {
            get {
                return GetResourceString("LASClassScheme_ApplyErrorCaption");
            }
        }
    }
}
