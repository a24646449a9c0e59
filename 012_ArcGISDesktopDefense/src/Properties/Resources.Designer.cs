// The part's resource class: the strings that its files read, from Resources.resx beside it.
namespace ArcGIS.Desktop.Defense.Properties {
    
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Defense.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AEInvalidInput {
            get {
                return ResourceManager.GetString("AEInvalidInput", resourceCulture);
            }
        }
        
        internal static string CGInvalidStartNextInput {
            get {
                return ResourceManager.GetString("CGInvalidStartNextInput", resourceCulture);
            }
        }
        
        internal static string CSVExportSuccessfulCaption {
            get {
                return ResourceManager.GetString("CSVExportSuccessfulCaption", resourceCulture);
            }
        }
        
        internal static string CaptionError {
            get {
                return ResourceManager.GetString("CaptionError", resourceCulture);
            }
        }
        
        internal static string ClearingGridsToolsLabel {
            get {
                return ResourceManager.GetString("ClearingGridsToolsLabel", resourceCulture);
            }
        }
        
        internal static string DeleteRearrangeOperationName {
            get {
                return ResourceManager.GetString("DeleteRearrangeOperationName", resourceCulture);
            }
        }
        
        internal static string EditingNotEnabledError {
            get {
                return ResourceManager.GetString("EditingNotEnabledError", resourceCulture);
            }
        }
        
        internal static string ErrExportFailed {
            get {
                return ResourceManager.GetString("ErrExportFailed", resourceCulture);
            }
        }
        
        internal static string ErrImportFailed {
            get {
                return ResourceManager.GetString("ErrImportFailed", resourceCulture);
            }
        }
        
        internal static string ErrorDeleteFailed {
            get {
                return ResourceManager.GetString("ErrorDeleteFailed", resourceCulture);
            }
        }
        
        internal static string ErrorFailedToAddFeature {
            get {
                return ResourceManager.GetString("ErrorFailedToAddFeature", resourceCulture);
            }
        }
        
        internal static string ErrorFeatureClassNotFound {
            get {
                return ResourceManager.GetString("ErrorFeatureClassNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidCustomFormat {
            get {
                return ResourceManager.GetString("ErrorInvalidCustomFormat", resourceCulture);
            }
        }
        
        internal static string ErrorInvalidOmitLetters {
            get {
                return ResourceManager.GetString("ErrorInvalidOmitLetters", resourceCulture);
            }
        }
        
        internal static string ExportClearingGridOptionsLabel {
            get {
                return ResourceManager.GetString("ExportClearingGridOptionsLabel", resourceCulture);
            }
        }
        
        internal static string ExportSaveChangesMsg {
            get {
                return ResourceManager.GetString("ExportSaveChangesMsg", resourceCulture);
            }
        }
        
        internal static string FeatureClassNameError {
            get {
                return ResourceManager.GetString("FeatureClassNameError", resourceCulture);
            }
        }
        
        internal static string GridNameLabel {
            get {
                return ResourceManager.GetString("GridNameLabel", resourceCulture);
            }
        }
        
        internal static string ImportClearingGridOptionsLabel {
            get {
                return ResourceManager.GetString("ImportClearingGridOptionsLabel", resourceCulture);
            }
        }
        
        internal static string ImportSuccessfulMsg {
            get {
                return ResourceManager.GetString("ImportSuccessfulMsg", resourceCulture);
            }
        }
        
        internal static string LabelDegreesUnitSymbol {
            get {
                return ResourceManager.GetString("LabelDegreesUnitSymbol", resourceCulture);
            }
        }
        
        internal static string LabelEditingDisabled {
            get {
                return ResourceManager.GetString("LabelEditingDisabled", resourceCulture);
            }
        }
        
        internal static string LabelFeetUnitSymbol {
            get {
                return ResourceManager.GetString("LabelFeetUnitSymbol", resourceCulture);
            }
        }
        
        internal static string LabelGradiansUnitSymbol {
            get {
                return ResourceManager.GetString("LabelGradiansUnitSymbol", resourceCulture);
            }
        }
        
        internal static string LabelInsertNumber {
            get {
                return ResourceManager.GetString("LabelInsertNumber", resourceCulture);
            }
        }
        
        internal static string LabelKilometersUnitSymbol {
            get {
                return ResourceManager.GetString("LabelKilometersUnitSymbol", resourceCulture);
            }
        }
        
        internal static string LabelMetersUnitSymbol {
            get {
                return ResourceManager.GetString("LabelMetersUnitSymbol", resourceCulture);
            }
        }
        
        internal static string LabelMilesUnitSymbol {
            get {
                return ResourceManager.GetString("LabelMilesUnitSymbol", resourceCulture);
            }
        }
        
        internal static string LabelMilsUnitSymbol {
            get {
                return ResourceManager.GetString("LabelMilsUnitSymbol", resourceCulture);
            }
        }
        
        internal static string LabelNauticalMilesUnitSymbol {
            get {
                return ResourceManager.GetString("LabelNauticalMilesUnitSymbol", resourceCulture);
            }
        }
        
        internal static string LabelYardsUnitSymbol {
            get {
                return ResourceManager.GetString("LabelYardsUnitSymbol", resourceCulture);
            }
        }
        
        internal static string MilSymDPMsgInvalidImportFile {
            get {
                return ResourceManager.GetString("MilSymDPMsgInvalidImportFile", resourceCulture);
            }
        }
        
        internal static string MsgCGNonUTMCoordSystem {
            get {
                return ResourceManager.GetString("MsgCGNonUTMCoordSystem", resourceCulture);
            }
        }
        
        internal static string NumberAlreadyExistsMsg {
            get {
                return ResourceManager.GetString("NumberAlreadyExistsMsg", resourceCulture);
            }
        }
        
        internal static string PTBMsgEdit {
            get {
                return ResourceManager.GetString("PTBMsgEdit", resourceCulture);
            }
        }
        
        internal static string PTBMsgSave {
            get {
                return ResourceManager.GetString("PTBMsgSave", resourceCulture);
            }
        }
        
        internal static string RestoreFailed {
            get {
                return ResourceManager.GetString("RestoreFailed", resourceCulture);
            }
        }
        
        internal static string SelectSymbolLabel {
            get {
                return ResourceManager.GetString("SelectSymbolLabel", resourceCulture);
            }
        }
        
        internal static string SuccessTxt {
            get {
                return ResourceManager.GetString("SuccessTxt", resourceCulture);
            }
        }
        
        internal static string TextCreateClearingGrids {
            get {
                return ResourceManager.GetString("TextCreateClearingGrids", resourceCulture);
            }
        }
    }
}
