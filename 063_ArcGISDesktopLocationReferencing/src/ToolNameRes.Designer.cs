namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ToolNameRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.ToolNameRes", typeof(ToolNameRes).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Retrieves the culture-specific string
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i = i + 2) {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            return value;
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Calibration Point.</summary>
        /// <remarks>
        /// Default Label: Add Calibration Point.</remarks>
        public static string AddCalibrationPoint {
            get {
                return GetResourceString("AddCalibrationPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line Event.</summary>
        /// <remarks>
        /// Default Label: Line Event.</remarks>
        public static string AddLineEvent {
            get {
                return GetResourceString("AddLineEvent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line Events.</summary>
        /// <remarks>
        /// Default Label: Line Events.</remarks>
        public static string AddMultipleLineEvents {
            get {
                return GetResourceString("AddMultipleLineEvents");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point Events.</summary>
        /// <remarks>
        /// Default Label: Point Events.</remarks>
        public static string AddMultiplePointEvents {
            get {
                return GetResourceString("AddMultiplePointEvents");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point Event.</summary>
        /// <remarks>
        /// Default Label: Point Event.</remarks>
        public static string AddPointEvent {
            get {
                return GetResourceString("AddPointEvent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration Points.</summary>
        /// <remarks>
        /// Default Label: Calibration Points.</remarks>
        public static string CalibrationConfiguration {
            get {
                return GetResourceString("CalibrationConfiguration");
            }
        }        
        
        /// <summary>
        ///   Looks up a localized string similar to Realign Route.</summary>
        /// <remarks>
        /// Default Label: Realign Route.</remarks>
        public static string CartoRealignConfig {
            get {
                return GetResourceString("CartoRealignConfig");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Route.</summary>
        /// <remarks>
        /// Default Label: Create Route.</remarks>
        public static string CreateRoute {
            get {
                return GetResourceString("CreateRoute");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Calibration Point.</summary>
        /// <remarks>
        /// Default Label: Delete Calibration Point.</remarks>
        public static string DeleteCalibrationPoint {
            get {
                return GetResourceString("DeleteCalibrationPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Calibration Point.</summary>
        /// <remarks>
        /// Default Label: Edit Calibration Point.</remarks>
        public static string EditCalibrationPoint {
            get {
                return GetResourceString("EditCalibrationPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event Replacement.</summary>
        /// <remarks>
        /// Default Label: Event Replacement.</remarks>
        public static string EventReplacement {
            get {
                return GetResourceString("EventReplacement");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extend Route.</summary>
        /// <remarks>
        /// Default Label: Extend Route.</remarks>
        public static string ExtendRoute {
            get {
                return GetResourceString("ExtendRoute");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Realign Route.</summary>
        /// <remarks>
        /// Default Label: Realign Route.</remarks>
        public static string RealignRoute {
            get {
                return GetResourceString("RealignRoute");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reassign Route.</summary>
        /// <remarks>
        /// Default Label: Reassign Route.</remarks>
        public static string ReassignRoute {
            get {
                return GetResourceString("ReassignRoute");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Release Locks.</summary>
        /// <remarks>
        /// Default Label: Release Locks.</remarks>
        public static string ReleaseLocks {
            get {
                return GetResourceString("ReleaseLocks");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename Route.</summary>
        /// <remarks>
        /// Default Label: Rename Route.</remarks>
        public static string RenameRoute {
            get {
                return GetResourceString("RenameRoute");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Retire Route.</summary>
        /// <remarks>
        /// Default Label: Retire Route.</remarks>
        public static string RetireRoute {
            get {
                return GetResourceString("RetireRoute");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reverse Route.</summary>
        /// <remarks>
        /// Default Label: Reverse Route.</remarks>
        public static string ReverseRoute {
            get {
                return GetResourceString("ReverseRoute");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Measure.</summary>
        /// <remarks>
        /// Default Label: Select Measure.</remarks>
        public static string SelectMeasure {
            get {
                return GetResourceString("SelectMeasure");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Intersection.</summary>
        /// <remarks>
        /// Default Label: Select Intersection.</remarks>
        public static string SelectIntersection {
            get {
                return GetResourceString("SelectIntersection");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Feature.</summary>
        /// <remarks>
        /// Default Label: Select Feature.</remarks>
        public static string SelectFeature {
            get {
                return GetResourceString("SelectFeature");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select Location.</summary>
        /// <remarks>
        /// Default Label: Select Location.</remarks>
        public static string SelectLocation {
            get {
                return GetResourceString("SelectLocation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select Offset.</summary>
        /// <remarks>
        /// Default Label: Select Offset.</remarks>
        public static string SelectOffset {
            get {
                return GetResourceString("SelectOffset");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split Centerline.</summary>
        /// <remarks>
        /// Default Label: Split Centerline.</remarks>
        public static string SplitCenterline {
            get {
                return GetResourceString("SplitCenterline");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split Centerline By Measure.</summary>
        /// <remarks>
        /// Default Label: Split Centerline By Measure.</remarks>
        public static string SplitCenterlineByMeasure {
            get {
                return GetResourceString("SplitCenterlineByMeasure");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split Centerline By Point.</summary>
        /// <remarks>
        /// Default Label: Split Centerline By Point.</remarks>
        public static string SplitCenterlineByPoint {
            get {
                return GetResourceString("SplitCenterlineByPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Split Centerlines Into Singlepart Features.</summary>
        /// <remarks>
        /// Default Label: Split Centerlines Into Singlepart Features.</remarks>
        public static string SplitCenterlinesIntoSinglepartFeatures {
            get {
                return GetResourceString("SplitCenterlinesIntoSinglepartFeatures");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Split Event.</summary>
        /// <remarks>
        /// Default Label: Split Event.</remarks>
        public static string SplitEvent
        {
            get
            {
                return GetResourceString("SplitEvent");
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Merge Events.</summary>
        /// <remarks>
        /// Default Label: Merge Events.</remarks>
        public static string MergeEvents
        {
            get
            {
                return GetResourceString("MergeEvents");
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Dynamic Segmentation.</summary>
        /// <remarks>
        /// Default Label: Dynamic Segmentation.</remarks>
        public static string DynamicSegmentation
        {
            get
            {
                return GetResourceString("DynamicSegmentation");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ObjectId.</summary>
        /// <remarks>
        /// Default Label: ObjectId.</remarks>
        public static string ObjectId
        {
            get
            {
                return GetResourceString("ObjectId");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Display Field.</summary>
        /// <remarks>
        /// Default Label: Display Field.</remarks>
        public static string DisplayField
        {
            get
            {
                return GetResourceString("DisplayField");
            }
        }

    }
}
