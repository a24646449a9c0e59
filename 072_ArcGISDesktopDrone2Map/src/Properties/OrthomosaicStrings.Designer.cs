namespace ArcGIS.Desktop.Drone2Map.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class OrthomosaicStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager
        {
            get {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Drone2Map.Properties.OrthomosaicStrings", typeof(OrthomosaicStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        #region Allow changing the App back to ArcGIS Pro
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            global::System.Globalization.CultureInfo culture = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string value = ResourceManager.GetString(key, culture);
            for (int i = 0; i < tokens.Length; i += 2)
            {
                value = value.Replace(tokens[i], tokens[i + 1]);
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != "ArcGIS Pro") {
                try {
                    if (!DontChangeStrings.Contains(key)) {
                        value = System.Text.RegularExpressions.Regex.Replace(value, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
                    }
                }
                catch {}
            }
            return value;
        }
        private static System.Collections.Generic.List<string> DontChangeStrings = new System.Collections.Generic.List<string> {
            "OpenInElraVo", "OpenInElraVoRequiresMin", "OpenInElraVoConfirmation",
        };
        #endregion
        public static string CouldNotGenerateOrthomosaic {
            get {
                return GetResourceString("CouldNotGenerateOrthomosaic");
            }
        }
        
        public static string CouldNotLocateOrthomosaicOnDisk {
            get {
                return GetResourceString("CouldNotLocateOrthomosaicOnDisk");
            }
        }
        
        public static string GenerateOrthomosaicFailed {
            get {
                return GetResourceString("GenerateOrthomosaicFailed");
            }
        }
        
        public static string GenerateTrueOrthoFailed {
            get {
                return GetResourceString("GenerateTrueOrthoFailed");
            }
        }
        
        public static string NoTrueOrthoTilesWereGenerated {
            get {
                return GetResourceString("NoTrueOrthoTilesWereGenerated");
            }
        }
        
        public static string ThereWasAnErrorGeneratingTheOrthomosaic {
            get {
                return GetResourceString("ThereWasAnErrorGeneratingTheOrthomosaic");
            }
        }

        public static string GeneratingOrthomosaic {
            get {
                return GetResourceString("GeneratingOrthomosaic");
            }
        }
        
        public static string GeneratingTrueOrtho {
            get {
                return GetResourceString("GeneratingTrueOrtho");
            }
        }
        
        public static string GeneratedOrthomosaic {
            get {
                return GetResourceString("GeneratedOrthomosaic");
            }
        }
        
        public static string GeneratedTrueOrtho {
            get {
                return GetResourceString("GeneratedTrueOrtho");
            }
        }
        
        public static string TrueOrthoLower {
            get {
                return GetResourceString("TrueOrthoLower");
            }
        }
        
        public static string OrthomosaicLower {
            get {
                return GetResourceString("OrthomosaicLower");
            }
        }
        
        public static string Orthomosaic {
            get {
                return GetResourceString("Orthomosaic");
            }
        }
        
        public static string CreateLowResOrthosAndDEMs {
            get {
                return GetResourceString("CreateLowResOrthosAndDEMs");
            }
        }
        
        public static string TemplateDescription3DProducts {
            get {
                return GetResourceString("TemplateDescription3DProducts");
            }
        }
        
        public static string TemplateDescriptionThermal {
            get {
                return GetResourceString("TemplateDescriptionThermal");
            }
        }
        
        public static string Orthomosaics {
            get {
                return GetResourceString("Orthomosaics");
            }
        }
        
        public static string OrthomosaicTiles {
            get {
                return GetResourceString("OrthomosaicTiles");
            }
        }
        
        public static string SUREOrthoTiles {
            get {
                return GetResourceString("SUREOrthoTiles");
            }
        }
        
        public static string CreateOrthomosaic {
            get {
                return GetResourceString("CreateOrthomosaic");
            }
        }
        
        public static string ControlsSourceFromWhich2DProductsCreated {
            get {
                return GetResourceString("ControlsSourceFromWhich2DProductsCreated");
            }
        }
        
        public static string MergeTilesTooltip {
            get {
                return GetResourceString("MergeTilesTooltip");
            }
        }
        
        public static string DeleteTilesTooltip {
            get {
                return GetResourceString("DeleteTilesTooltip");
            }
        }
        
        public static string OrthomosaicOptionsTooltip {
            get {
                return GetResourceString("OrthomosaicOptionsTooltip");
            }
        }
        
        public static string OrthoPreview {
            get {
                return GetResourceString("OrthoPreview");
            }
        }
        
        public static string OrthoTime {
            get {
                return GetResourceString("OrthoTime");
            }
        }
        
        public static string TrueOrtho {
            get {
                return GetResourceString("TrueOrtho");
            }
        }
        
        public static string OrthoTilesMosaicDataset {
            get {
                return GetResourceString("OrthoTilesMosaicDataset");
            }
        }
        
        public static string ExportOrthomosaic {
            get {
                return GetResourceString("ExportOrthomosaic");
            }
        }
        
        public static string FailedToExportOrthomosaic {
            get {
                return GetResourceString("FailedToExportOrthomosaic");
            }
        }
        
        public static string SuccessfullyExportedOrthomosaic {
            get {
                return GetResourceString("SuccessfullyExportedOrthomosaic");
            }
        }
        
        public static string TrueOrthoTileProcessing {
            get {
                return GetResourceString("TrueOrthoTileProcessing");
            }
        }
        
        public static string ExportOrthomosaicInfo {
            get {
                return GetResourceString("ExportOrthomosaicInfo");
            }
        }
        
        public static string TemplateDescription2DProducts {
            get {
                return GetResourceString("TemplateDescription2DProducts");
            }
        }
        
        public static string TemplateDescriptionMultispectral {
            get {
                return GetResourceString("TemplateDescriptionMultispectral");
            }
        }
        
        public static string AreYouSureYouWantToCancelOrthomosaicExport {
            get {
                return GetResourceString("AreYouSureYouWantToCancelOrthomosaicExport");
            }
        }
        
        public static string PixelEditOrthoLayerTooltip {
            get {
                return GetResourceString("PixelEditOrthoLayerTooltip");
            }
        }
        
        public static string PixelEditNoRastersTooltip {
            get {
                return GetResourceString("PixelEditNoRastersTooltip");
            }
        }
        
        public static string PixelEditNoTrueOrthoNoRastersTooltip {
            get {
                return GetResourceString("PixelEditNoTrueOrthoNoRastersTooltip");
            }
        }
        
        public static string PixelEditNoRastersTooltipStandard {
            get {
                return GetResourceString("PixelEditNoRastersTooltipStandard");
            }
        }
        
        public static string PixelEditNoTrueOrthoRastersTooltipStandard {
            get {
                return GetResourceString("PixelEditNoTrueOrthoRastersTooltipStandard");
            }
        }
        
        public static string ClippedOrthomosaic {
            get {
                return GetResourceString("ClippedOrthomosaic");
            }
        }
        
        public static string OrthoPreviewTooltip {
            get {
                return GetResourceString("OrthoPreviewTooltip");
            }
        }
        
        public static string MergingTrueOrthoTiles {
            get {
                return GetResourceString("MergingTrueOrthoTiles");
            }
        }
    }
}
