namespace ArcGIS.Desktop.LocationReferencing {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class ToolRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArcGIS.Desktop.LocationReferencing.LocalResources.ToolRes", typeof(ToolRes).Assembly);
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
        ///   Looks up a localized string similar to Calibration Point.</summary>
        /// <remarks>
        /// Default Label: Calibration Point.</remarks>
        public static string CalibrationPoint {
            get {
                return GetResourceString("CalibrationPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click a point on the route to add a calibration point..</summary>
        /// <remarks>
        /// Default Label: Click a point on the route to add a calibration point..</remarks>
        public static string ClickPointOnRouteToAddCalibrationPoint {
            get {
                return GetResourceString("ClickPointOnRouteToAddCalibrationPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Event.</summary>
        /// <remarks>
        /// Default Label: Event.</remarks>
        public static string Event {
            get {
                return GetResourceString("Event");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Editing with feature services is not currently supported..</summary>
        /// <remarks>
        /// Default Label: Editing with feature services is not currently supported..</remarks>
        public static string FeatureServiceNotSupported {
            get {
                return GetResourceString("FeatureServiceNotSupported");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Honor Referent Location.</summary>
        /// <remarks>
        /// Default Label: Honor Referent Location.</remarks>
        public static string HonorReferentLocation {
            get {
                return GetResourceString("HonorReferentLocation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Honor Route Measure.</summary>
        /// <remarks>
        /// Default Label: Honor Route Measure.</remarks>
        public static string HonorRouteMeasure {
            get {
                return GetResourceString("HonorRouteMeasure");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click on starting point of Location Referencing editing session. (Press Esc to leave editor.).</summary>
        /// <remarks>
        /// Default Label: Click on starting point of Location Referencing editing session. (Press Esc to leave editor.).</remarks>
        public static string LRSDisableTime {
            get {
                return GetResourceString("LRSDisableTime");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Click on map to start Location Referencing editing session..</summary>
        /// <remarks>
        /// Default Label: Click on map to start Location Referencing editing session..</remarks>
        public static string LRSEnableTime {
            get {
                return GetResourceString("LRSEnableTime");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Layers must be visible while editing..</summary>
        /// <remarks>
        /// Default Label: Layers will be made visible when editing is activated..</remarks>
        public static string MakeLayerVisibleMessage {
            get {
                return GetResourceString("MakeLayerVisibleMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure.</summary>
        /// <remarks>
        /// Default Label: Measure.</remarks>
        public static string Measure {
            get {
                return GetResourceString("Measure");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move.</summary>
        /// <remarks>
        /// Default Label: Move.</remarks>
        public static string Move {
            get {
                return GetResourceString("Move");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network.</summary>
        /// <remarks>
        /// Default Label: Network.</remarks>
        public static string Network {
            get {
                return GetResourceString("Network");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please add at least one network layer to this map to use this tool..</summary>
        /// <remarks>
        /// Default Label: Please add at least one network layer to this map to use this tool..</remarks>
        public static string PleaseAddAtLeastOneNetwork {
            get {
                return GetResourceString("PleaseAddAtLeastOneNetwork");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please add a Route event layer to this map to use this tool..
        ///.</summary>
        /// <remarks>
        /// Default Label: Please add a Route event layer to this map to use this tool.</remarks>
        public static string PleaseAddLayerMessage {
            get {
                return GetResourceString("PleaseAddLayerMessage");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Retire.</summary>
        /// <remarks>
        /// Default Label: Retire.</remarks>
        public static string Retire
        {
            get
            {
                return GetResourceString("Retire");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Route ID.</summary>
        /// <remarks>
        /// Default Label: Route ID.</remarks>
        public static string RouteId {
            get {
                return GetResourceString("RouteId");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Route Name.</summary>
        /// <remarks>
        /// Default Label: Route Name.</remarks>
        public static string RouteName {
            get {
                return GetResourceString("RouteName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run.</summary>
        /// <remarks>
        /// Default Label: Run.</remarks>
        public static string RunButtonName {
            get {
                return GetResourceString("RunButtonName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click on the Calibration Point to be deleted..</summary>
        /// <remarks>
        /// Default Label: Click on the Calibration Point to be deleted..</remarks>
        public static string SelectCalibrationPointToDelete {
            get {
                return GetResourceString("SelectCalibrationPointToDelete");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click on the Calibration Point to be edited..</summary>
        /// <remarks>
        /// Default Label: Click on the Calibration Point to be edited..</remarks>
        public static string SelectCalibrationPointToEdit {
            get {
                return GetResourceString("SelectCalibrationPointToEdit");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Snap.</summary>
        /// <remarks>
        /// Default Label: Snap.</remarks>
        public static string Snap {
            get {
                return GetResourceString("Snap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stay Put.</summary>
        /// <remarks>
        /// Default Label: Stay Put.</remarks>
        public static string StayPut {
            get {
                return GetResourceString("StayPut");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cover.</summary>
        /// <remarks>
        /// Default Label: Cover.</remarks>
        public static string Cover
        {
            get
            {
                return GetResourceString("Cover");
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to Go to help topic.</summary>
        /// <remarks>
        /// Default Label: Go to help topic.</remarks>
        public static string HelpButton {
            get {
                return GetResourceString("HelpButton");
            }
        }
    }
}
