namespace ArcGIS.Desktop.Internal.Mapping.LocalResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class IPSMapViewRes {

        private static global::System.Resources.ResourceManager resourceMan;
      
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Mapping.LocalResources.IPSMapViewRes", typeof(IPSMapViewRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
    
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            var cultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
            string val = ResourceManager.GetString(key, cultureInfo);

            for (int i = 0; i < tokens.Length; i += 2)
                val = val.Replace(tokens[i], tokens[i + 1]);

            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    val = System.Text.RegularExpressions.Regex.Replace(val, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch
                {
                    // Ignore
                    // Just leave the original string as is
                }
            }

            return val;
        }

        public static string Active_Positioning_File {
            get {
				return GetResourceString("Active_Positioning_File" );
            }
        }
        
        public static string Apple_IPS_Description {
            get {
				return GetResourceString("Apple_IPS_Description" );
            }
        }
        
        public static string Apple_IPS_Label {
            get {
				return GetResourceString("Apple_IPS_Label" );
            }
        }
        
        public static string Attachment_Property_Label {
            get {
				return GetResourceString("Attachment_Property_Label" );
            }
        }
        
        public static string Attachment_Property_Value {
            get {
				return GetResourceString("Attachment_Property_Value" );
            }
        }
        
        public static string Clear_Button_Label {
            get {
				return GetResourceString("Clear_Button_Label" );
            }
        }
        
        public static string Configuration_Description {
            get {
				return GetResourceString("Configuration_Description" );
            }
        }
        
        public static string Configuration_Title {
            get {
				return GetResourceString("Configuration_Title" );
            }
        }
        
        public static string Data_Service_Created_Date_Label {
            get {
				return GetResourceString("Data_Service_Created_Date_Label" );
            }
        }
        
        public static string Data_Service_Name_Label {
            get {
				return GetResourceString("Data_Service_Name_Label" );
            }
        }
        
        public static string Data_Service_Owner_Label {
            get {
				return GetResourceString("Data_Service_Owner_Label" );
            }
        }
        
        public static string Data_Service_Source {
            get {
				return GetResourceString("Data_Service_Source" );
            }
        }
        
        public static string Data_Service_Url {
            get {
				return GetResourceString("Data_Service_Url" );
            }
        }
        
        public static string Distance_Label {
            get {
				return GetResourceString("Distance_Label" );
            }
        }
        
        public static string GNSS_Description {
            get {
				return GetResourceString("GNSS_Description" );
            }
        }
        
        public static string GNSS_Label {
            get {
				return GetResourceString("GNSS_Label" );
            }
        }
        
        public static string Invalid_Item_Error_Text {
            get {
				return GetResourceString("Invalid_Item_Error_Text" );
            }
        }
        
        public static string Invalid_Portal_Url_Error_Text {
            get {
				return GetResourceString("Invalid_Portal_Url_Error_Text" );
            }
        }
        
        public static string IPS_Positioning {
            get {
				return GetResourceString("IPS_Positioning" );
            }
        }
        
        public static string Latest_Dropdown_Label {
            get {
				return GetResourceString("Latest_Dropdown_Label" );
            }
        }
        
        public static string Latest_Dropdown_Value {
            get {
				return GetResourceString("Latest_Dropdown_Value" );
            }
        }
        
        public static string LearnMoreIPSEnabledMaps {
            get {
				return GetResourceString("LearnMoreIPSEnabledMaps" );
            }
        }
        
        public static string NoneOption {
            get {
				return GetResourceString("NoneOption" );
            }
        }
        
        public static string Path_Snapping_Description {
            get {
				return GetResourceString("Path_Snapping_Description" );
            }
        }
        
        public static string Path_Snapping_Label {
            get {
				return GetResourceString("Path_Snapping_Label" );
            }
        }
        
        public static string Positioning_Dataset_Name {
            get {
				return GetResourceString("Positioning_Dataset_Name" );
            }
        }
        
        public static string Positioning_Data_Service {
            get {
				return GetResourceString("Positioning_Data_Service" );
            }
        }
        
        public static string Positioning_Title {
            get {
				return GetResourceString("Positioning_Title" );
            }
        }
        
        public static string Restore_Default_Button_Label {
            get {
				return GetResourceString("Restore_Default_Button_Label" );
            }
        }
        
        public static string SetDataSource_Button_Label {
            get {
				return GetResourceString("SetDataSource_Button_Label" );
            }
        }
        
        public static string Smoothing_Description {
            get {
				return GetResourceString("Smoothing_Description" );
            }
        }
        
        public static string Smoothing_Label {
            get {
				return GetResourceString("Smoothing_Label" );
            }
        }
        
        public static string Unknown_Value {
            get {
				return GetResourceString("Unknown_Value" );
            }
        }
    }
}
