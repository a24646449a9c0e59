namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class WfsLayerRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.WfsLayerRes", typeof(WfsLayerRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string for the current UI culture, replaces the given
        ///   token pairs and substitutes the application name where it differs.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            global::System.Globalization.CultureInfo cultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string s = ResourceManager.GetString(key, cultureInfo);
            for (int i = 0; i < tokens.Length; i += 2)
            {
                s = s.Replace(tokens[i], tokens[i + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    s = System.Text.RegularExpressions.Regex.Replace(s, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                    // fallback to just plain 'ole "ArcGIS Pro"
                }
            }
            return s;
        }

        /// <summary>
        ///   Looks up a localized string similar to Axis Order.
        /// </summary>
        public static string AxisOrder {
            get {
                return GetResourceString("AxisOrder");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection Mode.
        /// </summary>
        public static string ConnectionMode {
            get {
                return GetResourceString("ConnectionMode");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection Mode.
        /// </summary>
        public static string ConnectionModeTooltip {
            get {
                return GetResourceString("ConnectionModeTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Features.
        /// </summary>
        public static string MaxFeatures {
            get {
                return GetResourceString("MaxFeatures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Features.
        /// </summary>
        public static string MaxFeaturesTooltip {
            get {
                return GetResourceString("MaxFeaturesTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page Size.
        /// </summary>
        public static string PageSize {
            get {
                return GetResourceString("PageSize");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page Size.
        /// </summary>
        public static string PageSizeTooltip {
            get {
                return GetResourceString("PageSizeTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use WFS Spatial Extent.
        /// </summary>
        public static string UseWfsSpatialExtent {
            get {
                return GetResourceString("UseWfsSpatialExtent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use WFS Spatial Extent.
        /// </summary>
        public static string UseWfsSpatialExtentTooltip {
            get {
                return GetResourceString("UseWfsSpatialExtentTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Swap XY.
        /// </summary>
        public static string SwapXY {
            get {
                return GetResourceString("SwapXY");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Swap XY.
        /// </summary>
        public static string SwapXYTooltip {
            get {
                return GetResourceString("SwapXYTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Swap XY Filter.
        /// </summary>
        public static string SwapXYFilter {
            get {
                return GetResourceString("SwapXYFilter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Swap XY Filter.
        /// </summary>
        public static string SwapXYFilterTooltip {
            get {
                return GetResourceString("SwapXYFilterTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced.
        /// </summary>
        public static string Advanced {
            get {
                return GetResourceString("Advanced");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Http Method.
        /// </summary>
        public static string HttpMethod {
            get {
                return GetResourceString("HttpMethod");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Http Method.
        /// </summary>
        public static string HttpMethodTooltip {
            get {
                return GetResourceString("HttpMethodTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Geometry Type.
        /// </summary>
        public static string CustomGeometryType {
            get {
                return GetResourceString("CustomGeometryType");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Geometry Type.
        /// </summary>
        public static string CustomGeometryTypeTooltip {
            get {
                return GetResourceString("CustomGeometryTypeTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To and from keys should be comma (,) separated. Example: MinInvestment=USINVST,MaxInvestment=USINVST09.
        /// </summary>
        public static string CustomRequestParametersTooltip {
            get {
                return GetResourceString("CustomRequestParametersTooltip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error occurred while retrieving max feature count value.
        /// </summary>
        public static string MaxFeaturesErrorMessage {
            get {
                return GetResourceString("MaxFeaturesErrorMessage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to On Demand.
        /// </summary>
        public static string OnDemand {
            get {
                return GetResourceString("OnDemand");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Snapshot.
        /// </summary>
        public static string SnapShot {
            get {
                return GetResourceString("SnapShot");
            }
        }
    }
}
