/*
 * Exposes a set of strings as static, read-only properties on the internal partial Resources
 * class. Each getter hands one fixed string key to GetResourceString and returns whatever that
 * call yields. Nothing here computes, caches or changes a value, so the text a caller sees depends
 * entirely on GetResourceString and the resource data behind it at the moment of the read. The
 * properties share no state with one another, and none has to be read before any other. Because
 * the class is internal, only code in its own assembly (or an assembly granted access to its
 * internals) can call these properties.
 */
using System.Resources;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Layouts.Properties
{
    internal partial class Resources
    {
        /// <summary>
        /// The getter has no backing field and no setter, so every read calls GetResourceString
        /// again with the literal "RightToLeft". The key is a separate string literal, so renaming
        /// the property with a refactoring tool leaves the requested key unchanged. Editing the
        /// literal, by contrast, changes which entry is requested even though the property name
        /// stays the same.
        /// </summary>
        public static string RightToLeft{get{return GetResourceString("RightToLeft");}}
        /// <summary>
        /// Each property in this part of the class uses the same one-line shape, and its key is
        /// spelled exactly like the property name. Keeping that match lets a maintainer search from
        /// a call site straight to the resource key it requests.
        /// </summary>
        public static string RightToLeftTip{get{return GetResourceString("RightToLeftTip");}}
        /// <summary>
        /// Declaration order has no effect at run time. Each property does its own lookup, so this
        /// entry being declared before TemplatePath changes nothing.
        /// </summary>
        public static string TemplatePathTip{get{return GetResourceString("TemplatePathTip");}}
        public static string TemplatePath{get{return GetResourceString("TemplatePath");}}
        public static string TemplatePathTitle{get{return GetResourceString("TemplatePathTitle");}}
        /// <summary>
        /// Default is an ordinary identifier here; the C# keyword is lowercase default. Callers
        /// therefore write Resources.Default with no escaping.
        /// </summary>
        public static string Default{get{return GetResourceString("Default");}}
        public static string AddBookmarkTip{get{return GetResourceString("AddBookmarkTip");}}
        public static string Bookmark{get{return GetResourceString("Bookmark");}}
        public static string MoveBookmarkDownTip{get{return GetResourceString("MoveBookmarkDownTip");}}
        public static string MoveBookmarkUpTip{get{return GetResourceString("MoveBookmarkUpTip");}}
        public static string RemoveBookmarkTip{get{return GetResourceString("RemoveBookmarkTip");}}
        public static string AddBookmarkToSeries{get{return GetResourceString("AddBookmarkToSeries");}}
        /// <summary>
        /// The literal keeps its capital G ("UnGroup"), while the neighbouring keys are written
        /// Uncategorize and Uncategorized. Whether a key with different casing would still resolve
        /// depends on GetResourceString, so keep each literal exactly as written.
        /// </summary>
        public static string UnGroup{get{return GetResourceString("UnGroup");}}
        public static string Categorize{get{return GetResourceString("Categorize");}}
        public static string Uncategorize{get{return GetResourceString("Uncategorize");}}
        public static string Uncategorized{get{return GetResourceString("Uncategorized");}}
        /// <summary>
        /// The key is passed to GetResourceString letter for letter; no part of it is expanded,
        /// trimmed or rewritten before the lookup.
        /// </summary>
        public static string AddGZDLabels{get{return GetResourceString("AddGZDLabels");}}
        public static string AddGZDLabelsDesc{get{return GetResourceString("AddGZDLabelsDesc");}}
        public static string GZDLabels{get{return GetResourceString("GZDLabels");}}
        public static string MissingFolder{get{return GetResourceString("MissingFolder");}}
        public static string TemplatesMissing{get{return GetResourceString("TemplatesMissing");}}
        public static string PrintLayout{get{return GetResourceString("PrintLayout");}}
        public static string PrintMap{get{return GetResourceString("PrintMap");}}
        /// <summary>
        /// The literal "MapOrTilRangeWithin" is requested as spelled. Changing any letter requests
        /// a different key, and the outcome then rests on how GetResourceString handles a key it
        /// may not find.
        /// </summary>
        public static string MapOrTilRangeWithin{get{return GetResourceString("MapOrTilRangeWithin");}}
        public static string PrinterNotAvailable{get{return GetResourceString("PrinterNotAvailable");}}
        public static string InitPaneError{get{return GetResourceString("InitPaneError");}}
        /// <summary>
        /// OverwriteFile and OverwriteFileCaption are two independent lookups with nothing linking
        /// them here. A caller that shows both makes two separate calls to GetResourceString.
        /// </summary>
        public static string OverwriteFile{get{return GetResourceString("OverwriteFile");}}
        public static string OverwriteFileCaption{get{return GetResourceString("OverwriteFileCaption");}}
        /// <summary>
        /// The three Range keys return only text. No range check, duplicate test or integer parse
        /// happens in this class; any such validation happens wherever these strings are used.
        /// </summary>
        public static string RangeDuplicate{get{return GetResourceString("RangeDuplicate");}}
        public static string RangeNotValidValue{get{return GetResourceString("RangeNotValidValue");}}
        public static string RangeOnlyIntegers{get{return GetResourceString("RangeOnlyIntegers");}}
        public static string ColorProfilesDescription{get{return GetResourceString("ColorProfilesDescription");}}
        /// <summary>
        /// These permission keys and the printing ones that follow are all separate entries.
        /// Nothing in this file groups them or fixes their order, so a list built from them takes
        /// its order from the calling code.
        /// </summary>
        public static string ExportPermissionsEditingFilling{get{return GetResourceString("ExportPermissionsEditingFilling");}}
        public static string ExportPermissionsEditingModify{get{return GetResourceString("ExportPermissionsEditingModify");}}
        public static string ExportPermissionsEditingNo{get{return GetResourceString("ExportPermissionsEditingNo");}}
        public static string ExportPermissionsEditingNoExtraction{get{return GetResourceString("ExportPermissionsEditingNoExtraction");}}
        public static string ExportPermissionsPrintingHigh{get{return GetResourceString("ExportPermissionsPrintingHigh");}}
        public static string ExportPermissionsPrintingLow{get{return GetResourceString("ExportPermissionsPrintingLow");}}
        public static string ExportPermissionsPrintingNo{get{return GetResourceString("ExportPermissionsPrintingNo");}}
        public static string ExportPermissionsEditingFillingCommenting{get{return GetResourceString("ExportPermissionsEditingFillingCommenting");}}
        public static string QualitySliderHeader{get{return GetResourceString("QualitySliderHeader");}}
        public static string ExportMapSeriesPageRangeEnterValue{get{return GetResourceString("ExportMapSeriesPageRangeEnterValue");}}
        public static string ExportMapSeriesPageRangeNumericValues{get{return GetResourceString("ExportMapSeriesPageRangeNumericValues");}}
        /// <summary>
        /// ExportPdfSecurityPasswordDoesntMatch and the later ExportPDFDocumentOpenPasswordMismatch
        /// and ExportPDFPermissionPasswordMismatch are three distinct keys. Choosing one property
        /// over another requests a different entry, even though the names look alike.
        /// </summary>
        public static string ExportPdfSecurityPasswordDoesntMatch{get{return GetResourceString("ExportPdfSecurityPasswordDoesntMatch");}}
        public static string PDFCompressVectorGraphicsLabel{get{return GetResourceString("PDFCompressVectorGraphicsLabel");}}
        public static string PDFCompressVectorGraphicsTooltip{get{return GetResourceString("PDFCompressVectorGraphicsTooltip");}}
        public static string PDFCompressVectorGraphicsTooltipHeader{get{return GetResourceString("PDFCompressVectorGraphicsTooltipHeader");}}
        public static string RemoveThinLineArtifactLabel{get{return GetResourceString("RemoveThinLineArtifactLabel");}}
        public static string RemoveThinLineArtifactTooltip{get{return GetResourceString("RemoveThinLineArtifactTooltip");}}
        public static string RemoveThinLineArtifactErrorMessage{get{return GetResourceString("RemoveThinLineArtifactErrorMessage");}}
        public static string OutputasImageTooltipHeader{get{return GetResourceString("OutputasImageTooltipHeader");}}
        public static string ExportDescriptionSvgz{get{return GetResourceString("ExportDescriptionSvgz");}}
        public static string ExportAllTooltip{get{return GetResourceString("ExportAllTooltip");}}
        public static string ExportAllTooltipHeader{get{return GetResourceString("ExportAllTooltipHeader");}}
        public static string ExportCurrentTooltip{get{return GetResourceString("ExportCurrentTooltip");}}
        public static string ExportCurrentTooltipHeader{get{return GetResourceString("ExportCurrentTooltipHeader");}}
        /// <summary>
        /// This key and the ForOneBit variant on the next line are looked up independently. Neither
        /// falls back to the other, and the getters contain no condition that picks between them.
        /// </summary>
        public static string ExportDockPaneEmbedColorProfileDisabledTooltip{get{return GetResourceString("ExportDockPaneEmbedColorProfileDisabledTooltip");}}
        public static string ExportDockPaneEmbedColorProfileDisabledTooltipForOneBit{get{return GetResourceString("ExportDockPaneEmbedColorProfileDisabledTooltipForOneBit");}}
        public static string ExportPageRangeTooltip{get{return GetResourceString("ExportPageRangeTooltip");}}
        public static string ExportPageRangeTooltipHeader{get{return GetResourceString("ExportPageRangeTooltipHeader");}}
        public static string ExportSelectedIndexFeaturesTooltip{get{return GetResourceString("ExportSelectedIndexFeaturesTooltip");}}
        public static string ExportSelectedIndexFeaturesTooltipHeader{get{return GetResourceString("ExportSelectedIndexFeaturesTooltipHeader");}}
        public static string ExportSelectedPagesTooltip{get{return GetResourceString("ExportSelectedPagesTooltip");}}
        public static string ExportSelectedPagesTooltipHeader{get{return GetResourceString("ExportSelectedPagesTooltipHeader");}}
        public static string ExportPDFPrintProductionHeader{get{return GetResourceString("ExportPDFPrintProductionHeader");}}
        public static string ExportFileHeader{get{return GetResourceString("ExportFileHeader");}}
        public static string FilePathRequired{get{return GetResourceString("FilePathRequired");}}
        /// <summary>
        /// PrnExtensionRequired and PRNExtension on the next line differ in the casing of their
        /// prefix. Each literal is passed as written, so the two casings are not interchangeable in
        /// the key.
        /// </summary>
        public static string PrnExtensionRequired{get{return GetResourceString("PrnExtensionRequired");}}
        public static string PRNExtension{get{return GetResourceString("PRNExtension");}}
        public static string RangeEmpty{get{return GetResourceString("RangeEmpty");}}
        public static string PrintAllTooltip{get{return GetResourceString("PrintAllTooltip");}}
        public static string PrintCurrentTooltip{get{return GetResourceString("PrintCurrentTooltip");}}
        public static string PrintPageRangeTooltip{get{return GetResourceString("PrintPageRangeTooltip");}}
        public static string PrintSelectedIndexFeaturesTooltip{get{return GetResourceString("PrintSelectedIndexFeaturesTooltip");}}
        public static string PrintSelectedPagesTooltip{get{return GetResourceString("PrintSelectedPagesTooltip");}}
        public static string ExportBMPSettingsHeader{get{return GetResourceString("ExportBMPSettingsHeader");}}
        public static string ExportColorManagementHeader{get{return GetResourceString("ExportColorManagementHeader");}}
        public static string ExportCompressionHeader{get{return GetResourceString("ExportCompressionHeader");}}
        public static string ExportFontsHeader{get{return GetResourceString("ExportFontsHeader");}}
        public static string ExportGIFSettingsHeader{get{return GetResourceString("ExportGIFSettingsHeader");}}
        public static string ExportImageSizeHeader{get{return GetResourceString("ExportImageSizeHeader");}}
        public static string ExportVideoSizeHeader{get{return GetResourceString("ExportVideoSizeHeader");}}
        public static string ExportJPEGSettingsHeader{get{return GetResourceString("ExportJPEGSettingsHeader");}}
        public static string ExportMapViewResolutionTooltip{get{return GetResourceString("ExportMapViewResolutionTooltip");}}
        public static string ExportPDFSettingsHeader{get{return GetResourceString("ExportPDFSettingsHeader");}}
        public static string ExportPNGSettingsHeader{get{return GetResourceString("ExportPNGSettingsHeader");}}
        public static string ExportTGASettingsHeader{get{return GetResourceString("ExportTGASettingsHeader");}}
        public static string ExportTIFFSettingsHeader{get{return GetResourceString("ExportTIFFSettingsHeader");}}
        public static string ExportDockPaneGeoTiffLabel{get{return GetResourceString("ExportDockPaneGeoTiffLabel");}}
        public static string ExportDockPaneGeoTiffTooltip{get{return GetResourceString("ExportDockPaneGeoTiffTooltip");}}
        public static string ExportDockPaneGeoTiffTooltipHeader{get{return GetResourceString("ExportDockPaneGeoTiffTooltipHeader");}}
        /// <summary>
        /// Every getter returns a fresh call result. A caller that needs the same text several
        /// times can read the property once and keep the string, rather than repeating the lookup.
        /// </summary>
        public static string CancelMapSeries{get{return GetResourceString("CancelMapSeries");}}
        public static string ExportEncryptAllContent{get{return GetResourceString("ExportEncryptAllContent");}}
        public static string ExportEncryptFileAttach{get{return GetResourceString("ExportEncryptFileAttach");}}
        public static string ExportEncryptNoMetadata{get{return GetResourceString("ExportEncryptNoMetadata");}}
        public static string ExportInvalidInput{get{return GetResourceString("ExportInvalidInput");}}
        public static string ExportInvalidLocation{get{return GetResourceString("ExportInvalidLocation");}}
        public static string ExportLocationPermission{get{return GetResourceString("ExportLocationPermission");}}
        public static string ExportOptionSingle{get{return GetResourceString("ExportOptionSingle");}}
        public static string ExportOptionMultiName{get{return GetResourceString("ExportOptionMultiName");}}
        public static string ExportOptionMultiNumber{get{return GetResourceString("ExportOptionMultiNumber");}}
        public static string ExportPDFDocumentOpenPasswordMismatch{get{return GetResourceString("ExportPDFDocumentOpenPasswordMismatch");}}
        public static string ExportPDFPermissionPasswordMismatch{get{return GetResourceString("ExportPDFPermissionPasswordMismatch");}}
        public static string ExportLocationFileAlreadyOpen{get{return GetResourceString("ExportLocationFileAlreadyOpen");}}
        /// <summary>
        /// Only the raw entry is returned. Whatever structure the string has is interpreted by the
        /// caller, not by this property.
        /// </summary>
        public static string PrinterFileFilter{get{return GetResourceString("PrinterFileFilter");}}
        public static string PrintRasterResampleRatioTooltip{get{return GetResourceString("PrintRasterResampleRatioTooltip");}}
        public static string PrintRasterResampleRatioTooltipHeader{get{return GetResourceString("PrintRasterResampleRatioTooltipHeader");}}
        public static string TileActualSize{get{return GetResourceString("TileActualSize");}}
        public static string InteriorTicks{get{return GetResourceString("InteriorTicks");}}
        public static string SimulateOverprint{get{return GetResourceString("SimulateOverprint");}}
        public static string PrintActualSizeTooltip{get{return GetResourceString("PrintActualSizeTooltip");}}
        public static string ScaleTaldaFenPrinterTooltip{get{return GetResourceString("ScaleTaldaFenPrinterTooltip");}}
        public static string TileTaldaFenPrinterTooltip{get{return GetResourceString("TileTaldaFenPrinterTooltip");}}
        /// <summary>
        /// GetResourceString's result is returned untouched. If the entry holds placeholders, they
        /// are not filled in here, so any formatting with page numbers is left to the caller.
        /// </summary>
        public static string PageCountFormat{get{return GetResourceString("PageCountFormat");}}
        public static string ExportMapShowPreview{get{return GetResourceString("ExportMapShowPreview");}}
        public static string EightbitAdaptivePalette{get{return GetResourceString("EightbitAdaptivePalette");}}
        public static string EightBitGrayScale{get{return GetResourceString("EightBitGrayScale");}}
        public static string OneBitMonochromeThreshold{get{return GetResourceString("OneBitMonochromeThreshold");}}
        public static string ExportClipToGraphicExtent{get{return GetResourceString("ExportClipToGraphicExtent");}}
        public static string ShowSelectionSymbology{get{return GetResourceString("ShowSelectionSymbology");}}
        public static string ShowSelectionSymbologyTooltipHeader{get{return GetResourceString("ShowSelectionSymbologyTooltipHeader");}}
        public static string ShowSelectionSymbologyTooltip{get{return GetResourceString("ShowSelectionSymbologyTooltip");}}
        /// <summary>
        /// Like every property here, ExportDPI and its neighbours are static. They are read through
        /// the class name, with no Resources instance.
        /// </summary>
        public static string ExportDPI{get{return GetResourceString("ExportDPI");}}
        public static string ExportFonts{get{return GetResourceString("ExportFonts");}}
        public static string ExportLayoutHeight{get{return GetResourceString("ExportLayoutHeight");}}
        /// <summary>
        /// The lowercase l in the literal "ExportlayoutWidth" is part of the key. Correcting the
        /// casing of either the property or the literal on its own would break the match between
        /// them described above.
        /// </summary>
        public static string ExportlayoutWidth{get{return GetResourceString("ExportlayoutWidth");}}
        public static string ExportMapSeriesFileGroup{get{return GetResourceString("ExportMapSeriesFileGroup");}}
        public static string ExportMapSeriesPagesOptionGroup{get{return GetResourceString("ExportMapSeriesPagesOptionGroup");}}
        public static string ExportPaneMapSeriesTab{get{return GetResourceString("ExportPaneMapSeriesTab");}}
        public static string ExportPaneSecurityTab{get{return GetResourceString("ExportPaneSecurityTab");}}
        public static string ExportQualityLow{get{return GetResourceString("ExportQualityLow");}}
        public static string ExportQualityMax{get{return GetResourceString("ExportQualityMax");}}
        public static string ExportSecurityPassword{get{return GetResourceString("ExportSecurityPassword");}}
        public static string ExportSecurityPasswordsGroup{get{return GetResourceString("ExportSecurityPasswordsGroup");}}
        public static string ExportSecurityRetypePassword{get{return GetResourceString("ExportSecurityRetypePassword");}}
        /// <summary>
        /// The literal "ExprotResampleRation1to" is the key as requested, letter for letter.
        /// Changing its spelling requests a different entry.
        /// </summary>
        public static string ExprotResampleRation1to{get{return GetResourceString("ExprotResampleRation1to");}}
        public static string ThirtyTwobitWithAlpha{get{return GetResourceString("ThirtyTwobitWithAlpha");}}
        public static string TwentyFourbitTrueColor{get{return GetResourceString("TwentyFourbitTrueColor");}}
        public static string RefreshPrinterTooltip{get{return GetResourceString("RefreshPrinterTooltip");}}
        public static string ExportViewExportedFile{get{return GetResourceString("ExportViewExportedFile");}}
        public static string ExportViewAlertsFile{get{return GetResourceString("ExportViewAlertsFile");}}
        /// <summary>
        /// The Attachment keys from here down are all single, independent lookups. Adding a new one
        /// means adding a matching getter with a key that exists in the resource data.
        /// </summary>
        public static string AttachmentIncludeAllLabel{get{return GetResourceString("AttachmentIncludeAllLabel");}}
        public static string AttachmentMaxImagesLabel{get{return GetResourceString("AttachmentMaxImagesLabel");}}
        public static string AttachmentOptions{get{return GetResourceString("AttachmentOptions");}}
        public static string AttachmentColumnsTooltipDesc{get{return GetResourceString("AttachmentColumnsTooltipDesc");}}
        public static string AttachmentDirection{get{return GetResourceString("AttachmentDirection");}}
        public static string AttachmentDirectionTooltipDesc{get{return GetResourceString("AttachmentDirectionTooltipDesc");}}
        public static string AttachmentDynamicRows{get{return GetResourceString("AttachmentDynamicRows");}}
        public static string AttachmentDynamicRowsTooltipDesc{get{return GetResourceString("AttachmentDynamicRowsTooltipDesc");}}
        public static string AttachmentFrameHeightTooltipDescription{get{return GetResourceString("AttachmentFrameHeightTooltipDescription");}}
        public static string AttachmentFrameSize{get{return GetResourceString("AttachmentFrameSize");}}
        public static string AttachmentFrameWidthTooltipDescription{get{return GetResourceString("AttachmentFrameWidthTooltipDescription");}}
        public static string AttachmentGrid{get{return GetResourceString("AttachmentGrid");}}
        public static string AttachmentGridOptions{get{return GetResourceString("AttachmentGridOptions");}}
        public static string AttachmentImageHeightTooltipDescription{get{return GetResourceString("AttachmentImageHeightTooltipDescription");}}
        public static string AttachmentImageSize{get{return GetResourceString("AttachmentImageSize");}}
        public static string AttachmentImageSizeOptions{get{return GetResourceString("AttachmentImageSizeOptions");}}
        public static string AttachmentImageWidthTooltipDescription{get{return GetResourceString("AttachmentImageWidthTooltipDescription");}}
        public static string AttachmentNumberOfColumns{get{return GetResourceString("AttachmentNumberOfColumns");}}
        public static string AttachmentNumberOfRows{get{return GetResourceString("AttachmentNumberOfRows");}}
        public static string AttachmentRowsTooltipDesc{get{return GetResourceString("AttachmentRowsTooltipDesc");}}
        /// <summary>
        /// The SE prefix stays part of the key as written. SEAttachmentImageBorder and
        /// AttachmentImageBorder further down are different keys and may return different text.
        /// </summary>
        public static string SEAttachmentImageBorder{get{return GetResourceString("SEAttachmentImageBorder");}}
        public static string SEAttachmentImageBackground{get{return GetResourceString("SEAttachmentImageBackground");}}
        public static string AttachmentFrame{get{return GetResourceString("AttachmentFrame");}}
        public static string FormatAttachmentFrame{get{return GetResourceString("FormatAttachmentFrame");}}
        public static string SEAttachmentFrame{get{return GetResourceString("SEAttachmentFrame");}}
        /// <summary>
        /// Only the string is returned; the attachment update the name points to does not happen in
        /// this class.
        /// </summary>
        public static string OperationUpdateAttachments{get{return GetResourceString("OperationUpdateAttachments");}}
        public static string AttachmentColumnSpace{get{return GetResourceString("AttachmentColumnSpace");}}
        public static string AttachmentImageColumnSpaceTooltipDesc{get{return GetResourceString("AttachmentImageColumnSpaceTooltipDesc");}}
        public static string AttachmentImageRowSpaceTooltipDesc{get{return GetResourceString("AttachmentImageRowSpaceTooltipDesc");}}
        public static string AttachmentRowSpace{get{return GetResourceString("AttachmentRowSpace");}}
        public static string AttachmentColumnDirectionTooltipDesc{get{return GetResourceString("AttachmentColumnDirectionTooltipDesc");}}
        public static string AttachmentFrameSizeOptions{get{return GetResourceString("AttachmentFrameSizeOptions");}}
        public static string AttachmentImage{get{return GetResourceString("AttachmentImage");}}
        public static string AttachmentImageBackground{get{return GetResourceString("AttachmentImageBackground");}}
        public static string AttachmentImageBackgroundTooltip{get{return GetResourceString("AttachmentImageBackgroundTooltip");}}
        public static string AttachmentImageBorder{get{return GetResourceString("AttachmentImageBorder");}}
        public static string AttachmentImageBorderTooltip{get{return GetResourceString("AttachmentImageBorderTooltip");}}
        public static string AttachmentIncludeAllTooltipDesc{get{return GetResourceString("AttachmentIncludeAllTooltipDesc");}}
        public static string AttachmentMaxImagesTooltipDesc{get{return GetResourceString("AttachmentMaxImagesTooltipDesc");}}
        public static string AttachmentRowDirectionTooltipDesc{get{return GetResourceString("AttachmentRowDirectionTooltipDesc");}}
        public static string AttachmentSortLabel{get{return GetResourceString("AttachmentSortLabel");}}
        public static string AttachmentSortTooltipDesc{get{return GetResourceString("AttachmentSortTooltipDesc");}}
        public static string CategoryAttachments{get{return GetResourceString("CategoryAttachments");}}
        /// <summary>
        /// CancelCopyLayout, CopyLayout, CancelPasteLayout and PasteLayout are four separate
        /// lookups. No property here derives one of these strings from another.
        /// </summary>
        public static string CancelCopyLayout{get{return GetResourceString("CancelCopyLayout");}}
        public static string CopyLayout{get{return GetResourceString("CopyLayout");}}
        public static string CancelPasteLayout{get{return GetResourceString("CancelPasteLayout");}}
        public static string PasteLayout{get{return GetResourceString("PasteLayout");}}
        /// <summary>
        /// Each tooltip header and its description are separate properties with their own keys.
        /// Nothing here pairs them, so a caller must read both to show a full tooltip.
        /// </summary>
        public static string AttachmentColumnDirectionTooltipHeader{get{return GetResourceString("AttachmentColumnDirectionTooltipHeader");}}
        public static string AttachmentColumnsTooltipHeader{get{return GetResourceString("AttachmentColumnsTooltipHeader");}}
        public static string AttachmentDirectionTooltipHeader{get{return GetResourceString("AttachmentDirectionTooltipHeader");}}
        public static string AttachmentDynamicTooltipHeader{get{return GetResourceString("AttachmentDynamicTooltipHeader");}}
        public static string AttachmentDynamicRowsTooltipHeader{get{return GetResourceString("AttachmentDynamicRowsTooltipHeader");}}
        public static string AttachmentFrameHeightTooltipHeader{get{return GetResourceString("AttachmentFrameHeightTooltipHeader");}}
        public static string AttachmentFrameWidthTooltipHeader{get{return GetResourceString("AttachmentFrameWidthTooltipHeader");}}
        public static string AttachmentImageColumnSpaceTooltipHeader{get{return GetResourceString("AttachmentImageColumnSpaceTooltipHeader");}}
        public static string AttachmentImageHeightTooltipHeader{get{return GetResourceString("AttachmentImageHeightTooltipHeader");}}
        public static string AttachmentImageRowSpaceTooltipHeader{get{return GetResourceString("AttachmentImageRowSpaceTooltipHeader");}}
        public static string AttachmentImageWidthTooltipHeader{get{return GetResourceString("AttachmentImageWidthTooltipHeader");}}
        public static string AttachmentIncludeAllTooltipHeader{get{return GetResourceString("AttachmentIncludeAllTooltipHeader");}}
        public static string AttachmentMaxImagesTooltipHeader{get{return GetResourceString("AttachmentMaxImagesTooltipHeader");}}
        public static string AttachmentRowDirectionTooltipHeader{get{return GetResourceString("AttachmentRowDirectionTooltipHeader");}}
        public static string AttachmentRowsTooltipHeader{get{return GetResourceString("AttachmentRowsTooltipHeader");}}
        public static string AttachmentSortDirectionTooltipDesc{get{return GetResourceString("AttachmentSortDirectionTooltipDesc");}}
        public static string AttachmentSortDirectionTooltipHeader{get{return GetResourceString("AttachmentSortDirectionTooltipHeader");}}
        /// <summary>
        /// The last getter follows the same pattern as all the others. Adding more properties in
        /// this shape, in this part or in another part of the partial class, needs no change to the
        /// existing ones.
        /// </summary>
        public static string AttachmentSortTooltipHeader{get{return GetResourceString("AttachmentSortTooltipHeader");}}
    }
}
