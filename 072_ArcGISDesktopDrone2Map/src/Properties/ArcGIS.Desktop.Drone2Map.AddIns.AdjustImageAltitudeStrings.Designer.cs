namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class AdjustImageAltitudeStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.AdjustImageAltitudeStrings", typeof(AdjustImageAltitudeStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens)
        {
            
        
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.
                CurrentUICulture;
            string result;
        
            result = ResourceManager.GetString(key, culture)!;
        
            for(int iToken = 0; iToken < tokens.Length; iToken += 2)
            {
                result = result.Replace(tokens[iToken], tokens[iToken+1]);
            }
        
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro")
            {
                try
                {
                    if (!DontChangeStrings.Contains(key))
                        result = System.Text.RegularExpressions.Regex.Replace(result,"\\bArcGIS Pro\\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                }
                catch (Exception ex)
                {
                }
        
            }
            return result;
        }
        
    
            public static string AdjustImageAltitudesComplete
            {
                get
                {
                    return GetResourceString("AdjustImageAltitudesComplete");
                }
            }
            
            public static string AdjustUsing
            {
                get
                {
                    return GetResourceString("AdjustUsing");
                }
            }
            
            public static string AllImagesAdjusted
            {
                get
                {
                    return GetResourceString("AllImagesAdjusted");
                }
            }
            
            public static string ElevationService
            {
                get
                {
                    return GetResourceString("ElevationService");
                }
            }
            
            public static string FlightAltitude
            {
                get
                {
                    return GetResourceString("FlightAltitude");
                }
            }
            
            public static string ImageCouldNotBeAdjusted
            {
                get
                {
                    return GetResourceString("ImageCouldNotBeAdjusted");
                }
            }
            
            public static string WhatWasFlightAltitude
            {
                get
                {
                    return GetResourceString("WhatWasFlightAltitude");
                }
            }
            
            public static string AdjustMessageMeters
            {
                get
                {
                    return GetResourceString("AdjustMessageMeters");
                }
            }
            
            public static string AdjustImageAltitudesConfirmation
            {
                get
                {
                    return GetResourceString("AdjustImageAltitudesConfirmation");
                }
            }
            
            public static string AdjustImageAltitudesForImages
            {
                get
                {
                    return GetResourceString("AdjustImageAltitudesForImages");
                }
            }
            
            public static string AdjustingImageAltitudes
            {
                get
                {
                    return GetResourceString("AdjustingImageAltitudes");
                }
            }
            
            public static string AdjustingImageAltitudesUsingDEM
            {
                get
                {
                    return GetResourceString("AdjustingImageAltitudesUsingDEM");
                }
            }
            
            public static string AdjustingImageAltitudesUsingService
            {
                get
                {
                    return GetResourceString("AdjustingImageAltitudesUsingService");
                }
            }
            
            public static string ElevationServiceRequired
            {
                get
                {
                    return GetResourceString("ElevationServiceRequired");
                }
            }
            
            public static string FlightAltitudeRequired
            {
                get
                {
                    return GetResourceString("FlightAltitudeRequired");
                }
            }
            
            public static string AdjustImageAltitudes
            {
                get
                {
                    return GetResourceString("AdjustImageAltitudes");
                }
            }
            
            public static string EnterElevation
            {
                get
                {
                    return GetResourceString("EnterElevation");
                }
            }
            
            public static string SelectionRequired
            {
                get
                {
                    return GetResourceString("SelectionRequired");
                }
            }
            
            public static string SelectService
            {
                get
                {
                    return GetResourceString("SelectService");
                }
            }
            
            public static string SelectSurface
            {
                get
                {
                    return GetResourceString("SelectSurface");
                }
            }
            
            public static string TakeoffElevation
            {
                get
                {
                    return GetResourceString("TakeoffElevation");
                }
            }
            
            public static string AltitudeSpecifiedInMetadata
            {
                get
                {
                    return GetResourceString("AltitudeSpecifiedInMetadata");
                }
            }
            
            public static string ElevationRetrievedFrom
            {
                get
                {
                    return GetResourceString("ElevationRetrievedFrom");
                }
            }
            
            public static string FlightAltitudeAndTakeoffElevationRequired
            {
                get
                {
                    return GetResourceString("FlightAltitudeAndTakeoffElevationRequired");
                }
            }
            
            public static string AdjustingImageAltitudesUsingConstantValue
            {
                get
                {
                    return GetResourceString("AdjustingImageAltitudesUsingConstantValue");
                }
            }
            
            public static string DEMNotIntersectingProject
            {
                get
                {
                    return GetResourceString("DEMNotIntersectingProject");
                }
            }
            
            public static string ServiceNotIntersectingProject
            {
                get
                {
                    return GetResourceString("ServiceNotIntersectingProject");
                }
            }
            
            public static string ImageServiceMustBeElevationBased
            {
                get
                {
                    return GetResourceString("ImageServiceMustBeElevationBased");
                }
            }
            
            public static string LoadingServiceInfo
            {
                get
                {
                    return GetResourceString("LoadingServiceInfo");
                }
            }
            
            public static string RequiredServiceInfoFailed
            {
                get
                {
                    return GetResourceString("RequiredServiceInfoFailed");
                }
            }
            
            public static string CannotAdjustAltitudesWithControlInProject
            {
                get
                {
                    return GetResourceString("CannotAdjustAltitudesWithControlInProject");
                }
            }
            
            public static string CannotAdjustAltitudesInFeetMessage
            {
                get
                {
                    return GetResourceString("CannotAdjustAltitudesInFeetMessage");
                }
            }
            
            public static string InvalidProjectCoordinateSystem
            {
                get
                {
                    return GetResourceString("InvalidProjectCoordinateSystem");
                }
            }
            
            public static string FlightAltitudeTooltip
            {
                get
                {
                    return GetResourceString("FlightAltitudeTooltip");
                }
            }
            
            public static string AdjustmentCancelled
            {
                get
                {
                    return GetResourceString("AdjustmentCancelled");
                }
            }
            
            public static string ZError
            {
                get
                {
                    return GetResourceString("ZError");
                }
            }
        
            public static string ElevationSourceLabel
            {
                get
                {
                    return GetResourceString("ElevationSourceLabel");
                }
            }
        private static System.Collections.Generic.List<string> DontChangeStrings = new() {"OpenInElraVo", "OpenInElraVoRequiresMin", "OpenInElraVoConfirmation"};
    }
}
