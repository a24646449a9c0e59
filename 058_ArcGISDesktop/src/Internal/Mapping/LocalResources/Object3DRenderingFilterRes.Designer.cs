namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Object3DRenderingFilterRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.Object3DRenderingFilterRes", typeof(Object3DRenderingFilterRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resourceString = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2) {
                resourceString = resourceString.Replace(tokens[i], tokens[i + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    // only replace the whole words
                    resourceString = System.Text.RegularExpressions.Regex.Replace(resourceString, "\\bArcGIS Pro\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                } catch {
                }
            }
            return resourceString;
        }
        
        public static string DeleteFilterToolTip {
            get {
                return GetResourceString("DeleteFilterToolTip");
            }
        }
        
        public static string DockPaneCaption {
            get {
                return GetResourceString("DockPaneCaption");
            }
        }
        
        public static string DockPaneCaptionHyphen {
            get {
                return GetResourceString("DockPaneCaptionHyphen");
            }
        }
        
        public static string DuplicateFilterToolTip {
            get {
                return GetResourceString("DuplicateFilterToolTip");
            }
        }
        
        public static string EditFilterToolTip {
            get {
                return GetResourceString("EditFilterToolTip");
            }
        }
        
        public static string FilterBlock {
            get {
                return GetResourceString("FilterBlock");
            }
        }
        
        public static string FilterTypeFormat {
            get {
                return GetResourceString("FilterTypeFormat");
            }
        }
        
        public static string LayerDoesNotSupportObject3DRenderingFilters {
            get {
                return GetResourceString("LayerDoesNotSupportObject3DRenderingFilters");
            }
        }
        
        public static string MissingStatisticsFilterNA {
            get {
                return GetResourceString("MissingStatisticsFilterNA");
            }
        }
        
        public static string MultipleLayersSelected {
            get {
                return GetResourceString("MultipleLayersSelected");
            }
        }
        
        public static string NoFilterSelected {
            get {
                return GetResourceString("NoFilterSelected");
            }
        }
        
        public static string NoLayerSelected {
            get {
                return GetResourceString("NoLayerSelected");
            }
        }
        
        public static string NoneAvailable {
            get {
                return GetResourceString("NoneAvailable");
            }
        }
        
        public static string Object3DRenderingFilterGalleryForBLDisabledTooltip {
            get {
                return GetResourceString("Object3DRenderingFilterGalleryForBLDisabledTooltip");
            }
        }
        
        public static string SelectFullModel {
            get {
                return GetResourceString("SelectFullModel");
            }
        }
    }
}
