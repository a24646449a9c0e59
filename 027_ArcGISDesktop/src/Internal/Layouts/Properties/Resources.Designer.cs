namespace ArcGIS.Desktop.Internal.Layouts.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ArcGIS.Desktop.Layouts.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        private static string GetResourceString(string key, params string[] tokens) {
            System.Globalization.CultureInfo ci = global::System.Threading.Thread.CurrentThread.CurrentUICulture;
            string resource = ResourceManager.GetString(key, ci);
            for (int i = 0; i < tokens.Length; i += 2)
                resource = resource.Replace(tokens[i], tokens[i + 1]);
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName != @"ArcGIS Pro")
              try
              {
                resource = System.Text.RegularExpressions.Regex.Replace(resource, @"\bArcGIS Pro\b", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.AppName);
              }
              catch { }
            return resource;
        }

        /// <summary>
        ///   Looks up a localized string similar to An exception error has occurred. You may need to save and restart the current application..
        /// </summary>
        public static string Exception_ErrorFMT {
            get {
                return GetResourceString("Exception_ErrorFMT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to One or more new layouts could not be opened..
        /// </summary>
        public static string LayoutErrorCreateNew {
            get {
                return GetResourceString("LayoutErrorCreateNew");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project.
        /// </summary>
        public static string ProjectCaption {
            get {
                return GetResourceString("ProjectCaption");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The layout &quot;{0}&quot; could not be deleted..
        /// </summary>
        public static string ProjectErrorOnRemoveLayoutFMT {
            get {
                return GetResourceString("ProjectErrorOnRemoveLayoutFMT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Layout from ArcGIS File.
        /// </summary>
        public static string LayoutImport_Title {
            get {
                return GetResourceString("LayoutImport_Title");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS Layout Files.
        /// </summary>
        public static string MSDFile_Desc {
            get {
                return GetResourceString("MSDFile_Desc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS Layout Files.
        /// </summary>
        public static string MXDFile_Desc {
            get {
                return GetResourceString("MXDFile_Desc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcGIS Layout Files.
        /// </summary>
        public static string ArcGISFiles_Desc {
            get {
                return GetResourceString("ArcGISFiles_Desc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout &quot;{0}&quot; could not be loaded from the file &quot;{1}&quot;.
        /// </summary>
        public static string Layout_ErrorLoad {
            get {
                return GetResourceString("Layout_ErrorLoad");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The layout &quot;{0}&quot; could not be imported..
        /// </summary>
        public static string ProjectErrorOnImportLayoutFMT {
            get {
                return GetResourceString("ProjectErrorOnImportLayoutFMT");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout.
        /// </summary>
        public static string ProjectItemLayoutCat {
            get {
                return GetResourceString("ProjectItemLayoutCat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A layout of map and map content..
        /// </summary>
        public static string ProjectItemLayoutDesc {
            get {
                return GetResourceString("ProjectItemLayoutDesc");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading.
        /// </summary>
        public static string Loading {
            get {
                return GetResourceString("Loading");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unloading.
        /// </summary>
        public static string Unloading {
            get {
                return GetResourceString("Unloading");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Getting Layout Information.
        /// </summary>
        public static string GetLayoutInfoProgress {
            get {
                return GetResourceString("GetLayoutInfoProgress");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Layout.
        /// </summary>
        public static string OpenNewLayout {
            get {
                return GetResourceString("OpenNewLayout");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Letter (8.5&quot; x 11&quot;).
        /// </summary>
        public static string PaperLetter {
            get {
                return GetResourceString("PaperLetter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legal (8.5&quot; x 14&quot;).
        /// </summary>
        public static string PaperLegal {
            get {
                return GetResourceString("PaperLegal");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tabloid (11&quot; x 17&quot;).
        /// </summary>
        public static string PaperTabloid {
            get {
                return GetResourceString("PaperTabloid");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ANSI C (17&quot; x 22&quot;).
        /// </summary>
        public static string PaperAnsiC {
            get {
                return GetResourceString("PaperAnsiC");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ANSI D (22&quot; x 34&quot;).
        /// </summary>
        public static string PaperAnsiD {
            get {
                return GetResourceString("PaperAnsiD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ANSI E (34&quot; x 44&quot;).
        /// </summary>
        public static string PaperAnsiE {
            get {
                return GetResourceString("PaperAnsiE");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ARCH A (9&quot; x 12&quot;).
        /// </summary>
        public static string PaperArchA {
            get {
                return GetResourceString("PaperArchA");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ARCH B (12&quot; x 18&quot;).
        /// </summary>
        public static string PaperArchB {
            get {
                return GetResourceString("PaperArchB");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to ARCH C (18&quot; x 24&quot;).
        /// </summary>
        public static string PaperArchC {
            get {
                return GetResourceString("PaperArchC");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ARCH D (24&quot; x 36&quot;).
        /// </summary>
        public static string PaperArchD {
            get {
                return GetResourceString("PaperArchD");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ARCH E (36&quot; x 48&quot;).
        /// </summary>
        public static string PaperArchE {
            get {
                return GetResourceString("PaperArchE");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A5 (148mm x 210mm).
        /// </summary>
        public static string PaperA5 {
            get {
                return GetResourceString("PaperA5");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A4 (210mm x 297mm).
        /// </summary>
        public static string PaperA4 {
            get {
                return GetResourceString("PaperA4");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A3 (297mm x 420mm).
        /// </summary>
        public static string PaperA3 {
            get {
                return GetResourceString("PaperA3");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A2 (420mm x 594mm).
        /// </summary>
        public static string PaperA2 {
            get {
                return GetResourceString("PaperA2");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A1 (594mm x 841mm).
        /// </summary>
        public static string PaperA1 {
            get {
                return GetResourceString("PaperA1");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A0 (841mm x 1189mm).
        /// </summary>
        public static string PaperA0 {
            get {
                return GetResourceString("PaperA0");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More Sizes....
        /// </summary>
        public static string PaperMoreSizes {
            get {
                return GetResourceString("PaperMoreSizes");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Landscape.
        /// </summary>
        public static string Landscape {
            get {
                return GetResourceString("Landscape");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Portrait.
        /// </summary>
        public static string Portrait {
            get {
                return GetResourceString("Portrait");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Centimeter.
        /// </summary>
        public static string Centimeter {
            get {
                return GetResourceString("Centimeter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inches.
        /// </summary>
        public static string Inches {
            get {
                return GetResourceString("Inches");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Millimeter.
        /// </summary>
        public static string Millimeter {
            get {
                return GetResourceString("Millimeter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point.
        /// </summary>
        public static string Point {
            get {
                return GetResourceString("Point");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1:1000 scale International Organization for Standardization (ISO) drawing sheet size expressed in metric units..
        /// </summary>
        public static string ISO {
            get {
                return GetResourceString("ISO");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to American National Standards Institute (ANSI) drawing sheet sizes expressed in imperial units..
        /// </summary>
        public static string ANSI {
            get {
                return GetResourceString("ANSI");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Sizes.
        /// </summary>
        public static string AllSizes {
            get {
                return GetResourceString("AllSizes");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ISO Landscape.
        /// </summary>
        public static string ISOLandscape {
            get {
                return GetResourceString("ISOLandscape");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ISO Portrait.
        /// </summary>
        public static string ISOPortrait {
            get {
                return GetResourceString("ISOPortrait");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ANSI Landscape.
        /// </summary>
        public static string ANSILandscape {
            get {
                return GetResourceString("ANSILandscape");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ANSI Portrait.
        /// </summary>
        public static string ANSIPortrait {
            get {
                return GetResourceString("ANSIPortrait");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom.
        /// </summary>
        public static string PaperCustom {
            get {
                return GetResourceString("PaperCustom");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customized page size..
        /// </summary>
        public static string PaperCustomDescription {
            get {
                return GetResourceString("PaperCustomDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This field accepts only numeric input..
        /// </summary>
        public static string RequiresNumericInput {
            get {
                return GetResourceString("RequiresNumericInput");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This field accepts only positive numeric input..
        /// </summary>
        public static string RequiresPositiveNumericInput {
            get {
                return GetResourceString("RequiresPositiveNumericInput");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        public static string ProjectRemoveLayoutConf {
            get {
                return GetResourceString("ProjectRemoveLayoutConf");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string ProjectDeleteLayoutConf {
            get {
                return GetResourceString("ProjectDeleteLayoutConf");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove/Delete.
        /// </summary>
        public static string ProjectRemoveLayoutCaption {
            get {
                return GetResourceString("ProjectRemoveLayoutCaption");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Architectural.
        /// </summary>
        public static string Architectural {
            get {
                return GetResourceString("Architectural");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Architectural Landscape.
        /// </summary>
        public static string ArchitecturalLandscape {
            get {
                return GetResourceString("ArchitecturalLandscape");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Architectural Portrait.
        /// </summary>
        public static string ArchitecturalPortrait {
            get {
                return GetResourceString("ArchitecturalPortrait");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export.
        /// </summary>
        public static string Export {
            get {
                return GetResourceString("Export");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print.
        /// </summary>
        public static string Print {
            get {
                return GetResourceString("Print");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exporting layout failed. {0}.
        /// </summary>
        public static string LayoutExportError {
            get {
                return GetResourceString("LayoutExportError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exporting Layout {0}.
        /// </summary>
        public static string LayoutExportProgressor {
            get {
                return GetResourceString("LayoutExportProgressor");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export Layout.
        /// </summary>
        public static string LayoutExportTitle {
            get {
                return GetResourceString("LayoutExportTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bitmap.
        /// </summary>
        public static string ExportDescriptionBmp {
            get {
                return GetResourceString("ExportDescriptionBmp");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enhanced windows metafile.
        /// </summary>
        public static string ExportDescriptionEmf {
            get {
                return GetResourceString("ExportDescriptionEmf");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encapsulated PostScript.
        /// </summary>
        public static string ExportDescriptionEps {
            get {
                return GetResourceString("ExportDescriptionEps");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GIF.
        /// </summary>
        public static string ExportDescriptionGif {
            get {
                return GetResourceString("ExportDescriptionGif");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to JPEG.
        /// </summary>
        public static string ExportDescriptionJpg {
            get {
                return GetResourceString("ExportDescriptionJpg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PDF.
        /// </summary>
        public static string ExportDescriptionPdf {
            get {
                return GetResourceString("ExportDescriptionPdf");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PNG.
        /// </summary>
        public static string ExportDescriptionPng {
            get {
                return GetResourceString("ExportDescriptionPng");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scalable vector graphics.
        /// </summary>
        public static string ExportDescriptionSvg {
            get {
                return GetResourceString("ExportDescriptionSvg");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Targa file.
        /// </summary>
        public static string ExportDescriptionTga {
            get {
                return GetResourceString("ExportDescriptionTga");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tagged image file.
        /// </summary>
        public static string ExportDescriptionTif {
            get {
                return GetResourceString("ExportDescriptionTif");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ArcInfo Map File.
        /// </summary>
        public static string ExportDescriptionAix {
            get {
                return GetResourceString("ExportDescriptionAix");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MPEG 4.
        /// </summary>
        public static string ExportDescriptionMP4 {
            get {
                return GetResourceString("ExportDescriptionMP4");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to AVI.
        /// </summary>
        public static string ExportDescriptionAVI {
            get {
                return GetResourceString("ExportDescriptionAVI");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Animated GIF.
        /// </summary>
        public static string ExportDescriptionAnimatedGIF {
            get {
                return GetResourceString("ExportDescriptionAnimatedGIF");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Element.
        /// </summary>
        public static string OperationDeleteElementName {
            get {
                return GetResourceString("OperationDeleteElementName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Element.
        /// </summary>
        public static string Operations_ElementCategory {
            get {
                return GetResourceString("Operations_ElementCategory");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Peterborough Area Streams and Lakes.
        /// </summary>
        public static string TestPageDescription {
            get {
                return GetResourceString("TestPageDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opt_Id=mapdata;Opt_Scale=50000;Mac_Value=20;Type=Tile_Grid.
        /// </summary>
        public static string TestPageID {
            get {
                return GetResourceString("TestPageID");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select from Printer....
        /// </summary>
        public static string SelectFromPrinter {
            get {
                return GetResourceString("SelectFromPrinter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select from a list of supported printers..
        /// </summary>
        public static string SelectFromPrinterDescription {
            get {
                return GetResourceString("SelectFromPrinterDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Populating printer properties....
        /// </summary>
        public static string PopulatingPrinterProperties {
            get {
                return GetResourceString("PopulatingPrinterProperties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} elements selected.
        /// </summary>
        public static string ReadoutSelectionCountFormat {
            get {
                return GetResourceString("ReadoutSelectionCountFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to cm.
        /// </summary>
        public static string AbbreviationCentimeters {
            get {
                return GetResourceString("AbbreviationCentimeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to in.
        /// </summary>
        public static string AbbreviationInches {
            get {
                return GetResourceString("AbbreviationInches");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to mm.
        /// </summary>
        public static string AbbreviationMillimeters {
            get {
                return GetResourceString("AbbreviationMillimeters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to pt.
        /// </summary>
        public static string AbbreviationPoints {
            get {
                return GetResourceString("AbbreviationPoints");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map Page.
        /// </summary>
        public static string PageDescription {
            get {
                return GetResourceString("PageDescription");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {1} x {2} {0}.
        /// </summary>
        public static string LayoutSelectionCountReadoutFormat {
            get {
                return GetResourceString("LayoutSelectionCountReadoutFormat");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New Map Frame.
        /// </summary>
        public static string NewMapFrame {
            get {
                return GetResourceString("NewMapFrame");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Map Frame.
        /// </summary>
        public static string MapFrameLabel {
            get {
                return GetResourceString("MapFrameLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Map Frame to Add or Paste.
        /// </summary>
        public static string ExportPaneMapFrameLabel {
            get {
                return GetResourceString("ExportPaneMapFrameLabel");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insert Element.
        /// </summary>
        public static string OperationInsertElementName {
            get {
                return GetResourceString("OperationInsertElementName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to New Graphic.
        /// </summary>
        public static string NewGraphic {
            get {
                return GetResourceString("NewGraphic");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circle.
        /// </summary>
        public static string ElementCircle {
            get {
                return GetResourceString("ElementCircle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lasso.
        /// </summary>
        public static string ElementLasso {
            get {
                return GetResourceString("ElementLasso");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line.
        /// </summary>
        public static string ElementLine {
            get {
                return GetResourceString("ElementLine");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map Frame.
        /// </summary>
        public static string ElementMapFrame {
            get {
                return GetResourceString("ElementMapFrame");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Lasso.
        /// </summary>
        public static string ElementOpenLasso {
            get {
                return GetResourceString("ElementOpenLasso");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point.
        /// </summary>
        public static string ElementPoint {
            get {
                return GetResourceString("ElementPoint");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Polygon.
        /// </summary>
        public static string ElementPolygon {
            get {
                return GetResourceString("ElementPolygon");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rectangle.
        /// </summary>
        public static string ElementRectangle {
            get {
                return GetResourceString("ElementRectangle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Map Frame Source.
        /// </summary>
        public static string NewMapFrameSource {
            get {
                return GetResourceString("NewMapFrameSource");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (None).
        /// </summary>
        public static string None {
            get {
                return GetResourceString("None");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No other maps in project..
        /// </summary>
        public static string NewMapFrameSourceEmptyTip {
            get {
                return GetResourceString("NewMapFrameSourceEmptyTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All.
        /// </summary>
        public static string All {
            get {
                return GetResourceString("All");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recent.
        /// </summary>
        public static string Recent {
            get {
                return GetResourceString("Recent");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Radius:.
        /// </summary>
        public static string RadiusLabel {
            get {
                return GetResourceString("RadiusLabel");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elements.
        /// </summary>
        public static string ElementPropertySheetTitle {
            get {
                return GetResourceString("ElementPropertySheetTitle");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Elements.
        /// </summary>
        public static string OperationUpdateElements {
            get {
                return GetResourceString("OperationUpdateElements");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Element Properties.
        /// </summary>
        public static string UpdateElementProperties {
            get {
                return GetResourceString("UpdateElementProperties");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to North Arrow.
        /// </summary>
        public static string NorthArrow {
            get {
                return GetResourceString("NorthArrow");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ellipse.
        /// </summary>
        public static string ElementEllipse {
            get {
                return GetResourceString("ElementEllipse");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The map document needs to be saved. Do you want to save the changes to the active map?.
        /// </summary>
        public static string DeleteMapWarning {
            get {
                return GetResourceString("DeleteMapWarning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        public static string Warning {
            get {
                return GetResourceString("Warning");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Elements.
        /// </summary>
        public static string OperationDeleteElementsName {
            get {
                return GetResourceString("OperationDeleteElementsName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Element Z Order.
        /// </summary>
        public static string OperationSetElementZOrderName {
            get {
                return GetResourceString("OperationSetElementZOrderName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale Element.
        /// </summary>
        public static string OperationScaleElementName {
            get {
                return GetResourceString("OperationScaleElementName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Group Elements.
        /// </summary>
        public static string OperationGroupElementsName {
            get {
                return GetResourceString("OperationGroupElementsName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ungroup Element.
        /// </summary>
        public static string OperationUngroupElementName {
            get {
                return GetResourceString("OperationUngroupElementName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ungroup Elements.
        /// </summary>
        public static string OperationUngroupElementsName {
            get {
                return GetResourceString("OperationUngroupElementsName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste Element.
        /// </summary>
        public static string OperationPasteElementName {
            get {
                return GetResourceString("OperationPasteElementName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paste Elements.
        /// </summary>
        public static string OperationPasteElementsName {
            get {
                return GetResourceString("OperationPasteElementsName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inches symbol.
        /// </summary>
        public static string SymbolInches {
            get {
                return GetResourceString("SymbolInches");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Resize.
        /// </summary>
        public static string OperationTempResize {
            get {
                return GetResourceString("OperationTempResize");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Elements.
        /// </summary>
        public static string OperationMoveElements {
            get {
                return GetResourceString("OperationMoveElements");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rotate Elements.
        /// </summary>
        public static string OperationRotateElements {
            get {
                return GetResourceString("OperationRotateElements");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale Elements.
        /// </summary>
        public static string OperationScaleElementsName {
            get {
                return GetResourceString("OperationScaleElementsName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Convert Elements to Graphics.
        /// </summary>
        public static string OperationConvertManyToGraphicsName {
            get {
                return GetResourceString("OperationConvertManyToGraphicsName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Convert Element to Graphic.
        /// </summary>
        public static string OperationConvertOneToGraphicsName {
            get {
                return GetResourceString("OperationConvertOneToGraphicsName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Anchor.
        /// </summary>
        public static string OperationUpdateAnchor {
            get {
                return GetResourceString("OperationUpdateAnchor");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move and Rotate Element.
        /// </summary>
        public static string OperationMoveAndRotateElementName {
            get {
                return GetResourceString("OperationMoveAndRotateElementName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move and Rotate Elements.
        /// </summary>
        public static string OperationMoveAndRotateElementsName {
            get {
                return GetResourceString("OperationMoveAndRotateElementsName");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apply Element Style.
        /// </summary>
        public static string OperationApplyElementStyle {
            get {
                return GetResourceString("OperationApplyElementStyle");
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Apply Element Styles.
        /// </summary>
        public static string OperationApplyElementStyles {
            get {
                return GetResourceString("OperationApplyElementStyles");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename Layout.
        /// </summary>
        public static string OperationRenameLayout {
            get {
                return GetResourceString("OperationRenameLayout");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout.
        /// </summary>
        public static string Operations_LayoutCategory {
            get {
                return GetResourceString("Operations_LayoutCategory");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale Bar.
        /// </summary>
        public static string ScaleBar {
            get {
                return GetResourceString("ScaleBar");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string ElementText {
            get {
                return GetResourceString("ElementText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bezier Curve.
        /// </summary>
        public static string ElementBezierCurve {
            get {
                return GetResourceString("ElementBezierCurve");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picture.
        /// </summary>
        public static string ElementPicture {
            get {
                return GetResourceString("ElementPicture");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dynamic Image Url.
        /// </summary>
        public static string ElementDynamicPicture {
            get {
                return GetResourceString("ElementDynamicPicture");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter Url for Dynamic Image See Help for default properties.
        /// </summary>
        public static string DynamicTextFormat {
            get {
                return GetResourceString("DynamicTextFormat");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select All.
        /// </summary>
        public static string SelectAll {
            get {
                return GetResourceString("SelectAll");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When selecting multiple text use &lt;Ctrl+A&gt; to perform a full select and deletion of all text..
        /// </summary>
        public static string DynamicTextSelectAllTip {
            get {
                return GetResourceString("DynamicTextSelectAllTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legend.
        /// </summary>
        public static string Legend {
            get {
                return GetResourceString("Legend");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multiple.
        /// </summary>
        public static string MultipleElements {
            get {
                return GetResourceString("MultipleElements");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map Frame (Empty).
        /// </summary>
        public static string MapFrameEmpty {
            get {
                return GetResourceString("MapFrameEmpty");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Elements Z Order.
        /// </summary>
        public static string OperationSetElementsZOrderName {
            get {
                return GetResourceString("OperationSetElementsZOrderName");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Layout....
        /// </summary>
        public static string CreateLayout {
            get {
                return GetResourceString("CreateLayout");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paginates including first map.
        /// </summary>
        public static string AlignToZero {
            get {
                return GetResourceString("AlignToZero");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open {0}.
        /// </summary>
        public static string OpenLayout {
            get {
                return GetResourceString("OpenLayout");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Extent Indicator Source.
        /// </summary>
        public static string NewExtentIndicatorSource {
            get {
                return GetResourceString("NewExtentIndicatorSource");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Page.
        /// </summary>
        public static string OperationSetPage {
            get {
                return GetResourceString("OperationSetPage");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Map Series.
        /// </summary>
        public static string OperationSetMapSeries {
            get {
                return GetResourceString("OperationSetMapSeries");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graphics.
        /// </summary>
        public static string CategoryGraphics {
            get {
                return GetResourceString("CategoryGraphics");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Groups.
        /// </summary>
        public static string CategoryGroups {
            get {
                return GetResourceString("CategoryGroups");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Legends.
        /// </summary>
        public static string CategoryLegends {
            get {
                return GetResourceString("CategoryLegends");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map Frames.
        /// </summary>
        public static string CategoryMapFrames {
            get {
                return GetResourceString("CategoryMapFrames");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to North Arrows.
        /// </summary>
        public static string CategoryNorthArrows {
            get {
                return GetResourceString("CategoryNorthArrows");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale Bars.
        /// </summary>
        public static string CategoryScaleBars {
            get {
                return GetResourceString("CategoryScaleBars");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string CategoryText {
            get {
                return GetResourceString("CategoryText");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pictures.
        /// </summary>
        public static string CategoryPictures {
            get {
                return GetResourceString("CategoryPictures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The map frame used for map series..
        /// </summary>
        public static string MapSeriesMapFrame {
            get {
                return GetResourceString("MapSeriesMapFrame");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map Frame that Drives Dynamic Text and Map Series.
        /// </summary>
        public static string MapSeriesMapFrameTip {
            get {
                return GetResourceString("MapSeriesMapFrameTip");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Legend Items.
        /// </summary>
        public static string OperationRemoveLegendItems {
            get {
                return GetResourceString("OperationRemoveLegendItems");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Extent Indicator Leader Lines.
        /// </summary>
        public static string OperationShowExtentIndicatorLeader {
            get {
                return GetResourceString("OperationShowExtentIndicatorLeader");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Extent Indicators.
        /// </summary>
        public static string OperationRemoveExtentIndicators {
            get {
                return GetResourceString("OperationRemoveExtentIndicators");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Navigate Map Frame.
        /// </summary>
        public static string OperationNavigateMapFrame {
            get {
                return GetResourceString("OperationNavigateMapFrame");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Legend Items.
        /// </summary>
        public static string OperationUpdateLegendItems {
            get {
                return GetResourceString("OperationUpdateLegendItems");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Dual Scale Bar Parts.
        /// </summary>
        public static string OperationUpdateDualScaleBarParts {
            get {
                return GetResourceString("OperationUpdateDualScaleBarParts");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Scale Bars.
        /// </summary>
        public static string OperationUpdateScaleBars {
            get {
                return GetResourceString("OperationUpdateScaleBars");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename Element.
        /// </summary>
        public static string OperationRenameElement {
            get {
                return GetResourceString("OperationRenameElement");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reorder Extent Indicators.
        /// </summary>
        public static string OperationReorderExtentIndicators {
            get {
                return GetResourceString("OperationReorderExtentIndicators");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Extent Indicators To Anchor.
        /// </summary>
        public static string OperationMoveExtentIndicators {
            get {
                return GetResourceString("OperationMoveExtentIndicators");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Legend Items.
        /// </summary>
        public static string OperationMoveLegendItems {
            get {
                return GetResourceString("OperationMoveLegendItems");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reorder Legend Items.
        /// </summary>
        public static string OperationReorderLegendItems {
            get {
                return GetResourceString("OperationReorderLegendItems");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Leader Lines.
        /// </summary>
        public static string OperationUpdateLeaders {
            get {
                return GetResourceString("OperationUpdateLeaders");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Legends.
        /// </summary>
        public static string OperationUpdateLegends {
            get {
                return GetResourceString("OperationUpdateLegends");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Associated Map Frame.
        /// </summary>
        public static string OperationUpdateAssociatedMapFrame {
            get {
                return GetResourceString("OperationUpdateAssociatedMapFrame");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Associated Map.
        /// </summary>
        public static string OperationUpdateAssociatedMap {
            get {
                return GetResourceString("OperationUpdateAssociatedMap");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Extent Indicator.
        /// </summary>
        public static string OperationCreateExtentIndicator {
            get {
                return GetResourceString("OperationCreateExtentIndicator");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update North Arrows.
        /// </summary>
        public static string OperationUpdateNorthArrows {
            get {
                return GetResourceString("OperationUpdateNorthArrows");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reshape.
        /// </summary>
        public static string OperationReshape {
            get {
                return GetResourceString("OperationReshape");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename Extent Indicator.
        /// </summary>
        public static string OperationRenameExtentIndicator {
            get {
                return GetResourceString("OperationRenameExtentIndicator");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Extent Indicator Visibility.
        /// </summary>
        public static string OperationUpdateExtentIndicatorVisibility {
            get {
                return GetResourceString("OperationUpdateExtentIndicatorVisibility");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Pictures.
        /// </summary>
        public static string OperationUpdatePictures {
            get {
                return GetResourceString("OperationUpdatePictures");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Graphic Elements.
        /// </summary>
        public static string OperationUpdateGraphicElements {
            get {
                return GetResourceString("OperationUpdateGraphicElements");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Element Visibility.
        /// </summary>
        public static string OperationUpdateElementVisibility {
            get {
                return GetResourceString("OperationUpdateElementVisibility");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Texts.
        /// </summary>
        public static string OperationUpdateTexts {
            get {
                return GetResourceString("OperationUpdateTexts");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Extent Indicators.
        /// </summary>
        public static string OperationUpdateExtentIndicators {
            get {
                return GetResourceString("OperationUpdateExtentIndicators");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Position.
        /// </summary>
        public static string OperationUpdatePosition {
            get {
                return GetResourceString("OperationUpdatePosition");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Size.
        /// </summary>
        public static string OperationUpdateSize {
            get {
                return GetResourceString("OperationUpdateSize");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Rotation.
        /// </summary>
        public static string OperationUpdateRotation {
            get {
                return GetResourceString("OperationUpdateRotation");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Fixed Aspect Ratio.
        /// </summary>
        public static string OperationUpdateFixedAspectRatio {
            get {
                return GetResourceString("OperationUpdateFixedAspectRatio");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Map Grids.
        /// </summary>
        public static string OperationRemoveMapGrids {
            get {
                return GetResourceString("OperationRemoveMapGrids");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Map Grids To Anchor.
        /// </summary>
        public static string OperationMoveMapGrids {
            get {
                return GetResourceString("OperationMoveMapGrids");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reorder Map Grids.
        /// </summary>
        public static string OperationReorderMapGrids {
            get {
                return GetResourceString("OperationReorderMapGrids");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename Map Grid.
        /// </summary>
        public static string OperationRenameMapGrid {
            get {
                return GetResourceString("OperationRenameMapGrid");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Map Grids.
        /// </summary>
        public static string OperationUpdateMapGrids {
            get {
                return GetResourceString("OperationUpdateMapGrids");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update Map Grid Visibility.
        /// </summary>
        public static string OperationUpdateMapGridVisibility {
            get {
                return GetResourceString("OperationUpdateMapGridVisibility");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating Chart Preview.... If this operation continues to take longer than expected quit the operation, contract fewer features and retry..
        /// </summary>
        public static string CreatingChart {
            get {
                return GetResourceString("CreatingChart");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating chart failed..
        /// </summary>
        public static string CreatingChartFailed {
            get {
                return GetResourceString("CreatingChartFailed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Above Bar.
        /// </summary>
        public static string AboveBar {
            get {
                return GetResourceString("AboveBar");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Above Both Ends.
        /// </summary>
        public static string AboveBothEnds {
            get {
                return GetResourceString("AboveBothEnds");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Above Center.
        /// </summary>
        public static string AboveCenter {
            get {
                return GetResourceString("AboveCenter");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Above Left.
        /// </summary>
        public static string AboveLeft {
            get {
                return GetResourceString("AboveLeft");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Above Right.
        /// </summary>
        public static string AboveRight {
            get {
                return GetResourceString("AboveRight");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Grid Elements.
        /// </summary>
        public static string AddGridElements {
            get {
                return GetResourceString("AddGridElements");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add guide.
        /// </summary>
        public static string AddGuide {
            get {
                return GetResourceString("AddGuide");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Guide Borders.
        /// </summary>
        public static string AddGuideBorders {
            get {
                return GetResourceString("AddGuideBorders");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Guide Centers.
        /// </summary>
        public static string AddGuideCenters {
            get {
                return GetResourceString("AddGuideCenters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Guide Tick Intervals.
        /// </summary>
        public static string AddGuideIntervals {
            get {
                return GetResourceString("AddGuideIntervals");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Labels.
        /// </summary>
        public static string AddLabels {
            get {
                return GetResourceString("AddLabels");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Lines.
        /// </summary>
        public static string AddLines {
            get {
                return GetResourceString("AddLines");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Ticks.
        /// </summary>
        public static string AddTicks {
            get {
                return GetResourceString("AddTicks");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjust division size.
        /// </summary>
        public static string AdjustDivision {
            get {
                return GetResourceString("AdjustDivision");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjust division size/Adjust number of divisions .
        /// </summary>
        public static string AdjustDivisionsAndDivision {
            get {
                return GetResourceString("AdjustDivisionsAndDivision");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjust number of divisions.
        /// </summary>
        public static string AdjustNumberOfDivisions {
            get {
                return GetResourceString("AdjustNumberOfDivisions");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjust Width.
        /// </summary>
        public static string AdjustWidth {
            get {
                return GetResourceString("AdjustWidth");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bar Height.
        /// </summary>
        public static string FixedBarWidth {
            get {
                return GetResourceString("FixedBarWidth");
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
        ///   Looks up a localized string similar to After Bar.
        /// </summary>
        public static string AfterBar {
            get {
                return GetResourceString("AfterBar");
            }
        }
    }
}
