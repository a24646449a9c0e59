/*
 * Serves localized text for presentation features from an embedded resource set, with one
 * read-only static property per resource key. Each property passes its key to GetResourceString,
 * which fetches the text through a lazily created ResourceManager in the current thread's UI
 * culture. It then applies any search-and-replace token pairs and, when the running application's
 * name is not "ArcGIS Pro", rewrites whole-word occurrences of that name to the running one. The
 * only shared state is the cached ResourceManager; no resulting string is kept, so every property
 * read repeats the lookup and the rewrites.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.Framework;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal partial class PresentationRes
  {
    /// <summary>
    /// Starts null and is filled on the first read of the ResourceManager property below. Nothing
    /// resets it, so that one instance serves every later lookup for the rest of the process.
    /// </summary>
    private static ResourceManager resourceMan;

    /// <summary>
    /// Creates the ResourceManager on first use rather than in a static initializer, so no resource
    /// set is bound until some string is actually requested.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private static ResourceManager ResourceManager
    {
      get
      {
        // The null test is the whole guard: after the first assignment this branch is skipped and
        // the stored instance is returned as is.
        if ((PresentationRes.resourceMan == null))
        {
          // The base name must equal the manifest name of the embedded .resources file in this
          // class's assembly; note that it does not follow the class's own namespace. If no
          // resource set by this name exists for the requested culture or its neutral fallback,
          // GetString throws MissingManifestResourceException, and that exception reaches whoever
          // read the property.
          resourceMan = new ResourceManager("ArcGIS.Desktop.Layouts.Presentations.PresentationRes", typeof(PresentationRes).Assembly);
        }
        return PresentationRes.resourceMan;
      }
    }

    /// <summary>
    /// Looks up key in the current UI culture, applies tokens as consecutive search/replace pairs,
    /// then rewrites the product name. tokens must hold an even count: pair i is (tokens[i],
    /// tokens[i+1]), so an odd count makes the last step read past the end and throw
    /// IndexOutOfRangeException. Called with only a key, as every property below does, params
    /// supplies an empty array, the loop never runs, and only the product-name step can change the
    /// text.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    private static string GetResourceString(string key, params string[] tokens)
    {
      // Read on every call rather than cached, so a change of CurrentUICulture on this thread
      // shows up on the next property read. Each thread carries its own UI culture, so a read from
      // a background thread can come back in a different language than a read from the UI thread.
      var resCulture = Thread.CurrentThread.CurrentUICulture;
      // ResourceManager falls back from the specific culture to its parent and then to the neutral
      // resources, so a missing translation yields the neutral text. A key absent from every level
      // returns null instead of throwing.
      string s = ResourceManager.GetString(key, resCulture);
      // Pairs run in order and each Replace sees the previous result, so a later pair can rewrite
      // text an earlier pair inserted: with tokens ("A", "B", "B", "C") the text "A" becomes "B"
      // and then "C". Replace is ordinal and hits every occurrence. An empty search string makes
      // it throw ArgumentException, and a null s from a missing key throws NullReferenceException
      // here once any pair is given.
      for (var i = 0; i < tokens.Length; i += 2)
        s = s.Replace(tokens[i], tokens[i + 1]);
      // String == is an ordinal, case-sensitive comparison, so only a name spelled exactly "ArcGIS
      // Pro" skips the rewrite. Any other value, including "arcgis pro" or a null name, enters the
      // block.
      if (FrameworkApplication.AppName != "ArcGIS Pro")
      {
        // The try covers only the rebranding step. Lookup and token failures above still
        // propagate, while any failure in here leaves s exactly as the token pass produced it.
        try
        {
          // The \b anchors make the match whole-word and case-sensitive. For an application named
          // X, "Open in ArcGIS Pro." becomes "Open in X.". "ArcGIS Professional" is left alone
          // because "Pro" is followed by another word character, and "arcgis pro" does not match
          // at all. The name is used as a Regex replacement pattern, so sequences such as "$$" in
          // it are interpreted rather than copied literally.
          s = Regex.Replace(s, @"\bArcGIS Pro\b", FrameworkApplication.AppName);
        }
        catch { }
      }
      // With no tokens, a key that has no entry comes back as null in both branches. When the name
      // is "ArcGIS Pro" the null passes straight through; otherwise the catch swallows the
      // ArgumentNullException from Regex.Replace. Callers therefore get no exception for a missing
      // key and must handle the null themselves.
      return s;
    }

        /// <summary>
        /// Every property below has this shape: a static getter that passes a literal key equal to
        /// its own name and no tokens. Its value is therefore the culture-resolved entry with only
        /// the product-name rewrite applied. The key is a plain string rather than nameof, so
        /// renaming a property leaves its key unchanged.
        /// </summary>
        public static string AppendPage {
            get {
                // ResourceManager matches keys case-sensitively by default, so this literal must
                // agree with the resource entry character for character. A mismatch yields null,
                // not an error.
                return GetResourceString("AppendPage");
            }
        }

        /// <summary>
        /// No value is stored. Each read of this or any sibling property repeats the culture lookup
        /// and, for any name other than "ArcGIS Pro", a Regex pass, so a caller reading it
        /// repeatedly pays that cost each time.
        /// </summary>
        public static string BlankPage {
            get {
                return GetResourceString("BlankPage");
            }
        }

        /// <summary>
        /// BMPFile is one of several file-type entries, along with EMFFile, GIFFile, JPGFile,
        /// PNGFile, SVGFile, TIFFFile and WebPFile. Each resolves through its own key; none is
        /// built from another here.
        /// </summary>
        public static string BMPFile {
            get {
                return GetResourceString("BMPFile");
            }
        }

        /// <summary>
        /// A caller that keeps the returned string keeps that exact text. After a UI-culture change
        /// only a fresh read of this property, or of OK, returns the new language.
        /// </summary>
        public static string Cancel {
            get {
                return GetResourceString("Cancel");
            }
        }

        public static string Copy {
            get {
                return GetResourceString("Copy");
            }
        }

        public static string Delete {
            get {
                return GetResourceString("Delete");
            }
        }

        /// <summary>
        /// DeleteConfirmation, DeleteConfirmationWithParam and DeleteConfirmationMany are three
        /// distinct keys. This class neither chooses among them nor inserts any value into them,
        /// since it passes no tokens.
        /// </summary>
        public static string DeleteConfirmation {
            get {
                return GetResourceString("DeleteConfirmation");
            }
        }

        public static string Duplicate {
            get {
                return GetResourceString("Duplicate");
            }
        }

        public static string ElementOrder {
            get {
                return GetResourceString("ElementOrder");
            }
        }

        public static string ElementOrderDescription {
            get {
                return GetResourceString("ElementOrderDescription");
            }
        }

        public static string EMFFile {
            get {
                return GetResourceString("EMFFile");
            }
        }

        public static string Export {
            get {
                return GetResourceString("Export");
            }
        }

        public static string GIFFile {
            get {
                return GetResourceString("GIFFile");
            }
        }

        public static string ExportToImage {
            get {
                return GetResourceString("ExportToImage");
            }
        }

        public static string ExportToVideo {
            get {
                return GetResourceString("ExportToVideo");
            }
        }

        public static string ImagePage {
            get {
                return GetResourceString("ImagePage");
            }
        }

        public static string Insert {
            get {
                return GetResourceString("Insert");
            }
        }

        public static string InsertBlank {
            get {
                return GetResourceString("InsertBlank");
            }
        }

        public static string InsertImage {
            get {
                return GetResourceString("InsertImage");
            }
        }

        /// <summary>
        /// Returned as stored apart from the product-name rewrite. Any placeholders in the entry
        /// are left for the caller to fill, because no tokens reach GetResourceString from this
        /// getter.
        /// </summary>
        public static string InsertPageFmt {
            get {
                return GetResourceString("InsertPageFmt");
            }
        }

        public static string InsertMap {
            get {
                return GetResourceString("InsertMap");
            }
        }

        public static string InsertPicture {
            get {
                return GetResourceString("InsertPicture");
            }
        }

        public static string InsertVideo {
            get {
                return GetResourceString("InsertVideo");
            }
        }

        public static string JPGFile {
            get {
                return GetResourceString("JPGFile");
            }
        }

        public static string Loading {
            get {
                return GetResourceString("Loading");
            }
        }

        public static string MapPage {
            get {
                return GetResourceString("MapPage");
            }
        }

        public static string OK {
            get {
                return GetResourceString("OK");
            }
        }

        /// <summary>
        /// Like the other Fmt entries, this is the raw template. The product-name rewrite runs
        /// before the caller fills it in, so values the caller formats into it afterwards are not
        /// rewritten by this class.
        /// </summary>
        public static string PageIndexFmt {
            get {
                return GetResourceString("PageIndexFmt");
            }
        }

        public static string PageOrder {
            get {
                return GetResourceString("PageOrder");
            }
        }

        public static string PageOrderDescription {
            get {
                return GetResourceString("PageOrderDescription");
            }
        }

        public static string Paste {
            get {
                return GetResourceString("Paste");
            }
        }

        public static string PastePages {
            get {
                return GetResourceString("PastePages");
            }
        }

        public static string PictureFiles {
            get {
                return GetResourceString("PictureFiles");
            }
        }

        public static string PNGFile {
            get {
                return GetResourceString("PNGFile");
            }
        }

        public static string PresentationLiteral {
            get {
                return GetResourceString("PresentationLiteral");
            }
        }

        public static string PresentationOpFmt {
            get {
                return GetResourceString("PresentationOpFmt");
            }
        }

        /// <summary>
        /// There is no fallback text: a missing entry gives null and a missing resource set throws.
        /// Even an error-message property like this one can therefore fail to produce text.
        /// </summary>
        public static string ProjectErrorOpenView {
            get {
                return GetResourceString("ProjectErrorOpenView");
            }
        }

        public static string Properties {
            get {
                return GetResourceString("Properties");
            }
        }

        /// <summary>
        /// RemovePageFmt and RemovePagesFmt are separate singular and plural entries, as are
        /// UpdatePageFmt/UpdatePagesFmt and InsertPageFmt/InsertPagesFmt. Picking the one that fits
        /// a count is up to the caller; nothing here looks at a count.
        /// </summary>
        public static string RemovePageFmt {
            get {
                return GetResourceString("RemovePageFmt");
            }
        }

        public static string Rename {
            get {
                return GetResourceString("Rename");
            }
        }

        public static string RenameErrorDuplicateName {
            get {
                return GetResourceString("RenameErrorDuplicateName");
            }
        }

        public static string ReorderPages {
            get {
                return GetResourceString("ReorderPages");
            }
        }

        public static string SelectElements {
            get {
                return GetResourceString("SelectElements");
            }
        }

        public static string Selection {
            get {
                return GetResourceString("Selection");
            }
        }

        public static string SelectionClear {
            get {
                return GetResourceString("SelectionClear");
            }
        }

        public static string SelectPages {
            get {
                return GetResourceString("SelectPages");
            }
        }

        public static string SVGFile {
            get {
                return GetResourceString("SVGFile");
            }
        }

        public static string TIFFFile {
            get {
                return GetResourceString("TIFFFile");
            }
        }

        public static string UpdatePageFmt {
            get {
                return GetResourceString("UpdatePageFmt");
            }
        }

        public static string VideoFiles {
            get {
                return GetResourceString("VideoFiles");
            }
        }

        public static string VideoPage {
            get {
                return GetResourceString("VideoPage");
            }
        }

        public static string UpdateMap {
            get {
                return GetResourceString("UpdateMap");
            }
        }

        public static string UpdateAspectRatio {
            get {
                return GetResourceString("UpdateAspectRatio");
            }
        }

        /// <summary>
        /// The suffix here is Format rather than Fmt, but the value resolves the same way: the
        /// stored template after the product-name rewrite only.
        /// </summary>
        public static string CurrentMonitorFormat {
            get {
                return GetResourceString("CurrentMonitorFormat");
            }
        }

        public static string Monitor {
            get {
                return GetResourceString("Monitor");
            }
        }

        public static string MonitorNameFormat {
            get {
                return GetResourceString("MonitorNameFormat");
            }
        }

        public static string ClosePopupTooltip {
            get {
                return GetResourceString("ClosePopupTooltip");
            }
        }

        public static string CollapsePopupTooltip {
            get {
                return GetResourceString("CollapsePopupTooltip");
            }
        }

        public static string Popup {
            get {
                return GetResourceString("Popup");
            }
        }

        public static string Update {
            get {
                return GetResourceString("Update");
            }
        }

        /// <summary>
        /// Image, Map and Video are separate entries from ImagePage, MapPage and VideoPage, and
        /// from the plural ImagePages, MapPages and VideoPages. Each has its own translation; none
        /// is derived from another.
        /// </summary>
        public static string Image {
            get {
                return GetResourceString("Image");
            }
        }

        public static string Map {
            get {
                return GetResourceString("Map");
            }
        }

        public static string Video {
            get {
                return GetResourceString("Video");
            }
        }

        public static string UpdateSourceTooltip {
            get {
                return GetResourceString("UpdateSourceTooltip");
            }
        }

        /// <summary>
        /// IsLoading and Loading are separate keys even though both are read the same way. Editing
        /// one entry leaves the other unchanged.
        /// </summary>
        public static string IsLoading {
            get {
                return GetResourceString("IsLoading");
            }
        }

        public static string SelectPageMessage {
            get {
                return GetResourceString("SelectPageMessage");
            }
        }

        public static string AdvancementDurationTooltip {
            get {
                return GetResourceString("AdvancementDurationTooltip");
            }
        }

        public static string AdvancePage {
            get {
                return GetResourceString("AdvancePage");
            }
        }

        public static string After {
            get {
                return GetResourceString("After");
            }
        }

        public static string Apply {
            get {
                return GetResourceString("Apply");
            }
        }

        public static string ApplyTooltip {
            get {
                return GetResourceString("ApplyTooltip");
            }
        }

        public static string AutomaticAdvancementTooltip {
            get {
                return GetResourceString("AutomaticAdvancementTooltip");
            }
        }

        public static string BackgroundColor {
            get {
                return GetResourceString("BackgroundColor");
            }
        }

        public static string Bottom {
            get {
                return GetResourceString("Bottom");
            }
        }

        public static string BottomMarginTooltip {
            get {
                return GetResourceString("BottomMarginTooltip");
            }
        }

        public static string BrowseMediaFile {
            get {
                return GetResourceString("BrowseMediaFile");
            }
        }

        public static string CancelTooltip {
            get {
                return GetResourceString("CancelTooltip");
            }
        }

        public static string ChangeTheMap {
            get {
                return GetResourceString("ChangeTheMap");
            }
        }

        public static string ChangeTransitionType {
            get {
                return GetResourceString("ChangeTransitionType");
            }
        }

        public static string Duration {
            get {
                return GetResourceString("Duration");
            }
        }

        public static string EnterImagePath {
            get {
                return GetResourceString("EnterImagePath");
            }
        }

        public static string EnterVideoPath {
            get {
                return GetResourceString("EnterVideoPath");
            }
        }

        /// <summary>
        /// Transition labels such as Fade, Swipe and Fly each resolve to their own entry. The
        /// TransitionFadeTooltip-style keys further down are also independent entries, not derived
        /// from these labels.
        /// </summary>
        public static string Fade {
            get {
                return GetResourceString("Fade");
            }
        }

        public static string Left {
            get {
                return GetResourceString("Left");
            }
        }

        public static string LeftMarginTooltip {
            get {
                return GetResourceString("LeftMarginTooltip");
            }
        }

        public static string Margins {
            get {
                return GetResourceString("Margins");
            }
        }

        public static string None {
            get {
                return GetResourceString("None");
            }
        }

        public static string PageType {
            get {
                return GetResourceString("PageType");
            }
        }

        public static string Right {
            get {
                return GetResourceString("Right");
            }
        }

        public static string RightMarginTooltip {
            get {
                return GetResourceString("RightMarginTooltip");
            }
        }

        public static string SelectedPages {
            get {
                return GetResourceString("SelectedPages");
            }
        }

        public static string SelectedPageType {
            get {
                return GetResourceString("SelectedPageType");
            }
        }

        public static string ShowPagePaneTooltip {
            get {
                return GetResourceString("ShowPagePaneTooltip");
            }
        }

        public static string Source {
            get {
                return GetResourceString("Source");
            }
        }

        public static string Swipe {
            get {
                return GetResourceString("Swipe");
            }
        }

        public static string Top {
            get {
                return GetResourceString("Top");
            }
        }

        public static string TopMarginTooltip {
            get {
                return GetResourceString("TopMarginTooltip");
            }
        }

        public static string Transition {
            get {
                return GetResourceString("Transition");
            }
        }

        /// <summary>
        /// The key string is used verbatim, so this lookup succeeds only while the key and the
        /// resource entry are spelled identically. Changing the spelling of one without the other
        /// returns null.
        /// </summary>
        public static string TransitionDuraionTooltip {
            get {
                return GetResourceString("TransitionDuraionTooltip");
            }
        }

        public static string Type {
            get {
                return GetResourceString("Type");
            }
        }

        /// <summary>
        /// AVIFile/AVIVideo and MP4File/MP4Video are each two independent entries. Updating the
        /// text of one member of a pair does not update the other.
        /// </summary>
        public static string AVIFile {
            get {
                return GetResourceString("AVIFile");
            }
        }

        public static string AVIVideo {
            get {
                return GetResourceString("AVIVideo");
            }
        }

        public static string MP4File {
            get {
                return GetResourceString("MP4File");
            }
        }

        public static string MP4Video {
            get {
                return GetResourceString("MP4Video");
            }
        }

        public static string MPEGFile {
            get {
                return GetResourceString("MPEGFile");
            }
        }

        public static string AnimatedGIF {
            get {
                return GetResourceString("AnimatedGIF");
            }
        }

        public static string EndTime {
            get {
                return GetResourceString("EndTime");
            }
        }

        public static string EndTimeTooltip {
            get {
                return GetResourceString("EndTimeTooltip");
            }
        }

        public static string FullLength {
            get {
                return GetResourceString("FullLength");
            }
        }

        public static string FullLengthTooltip {
            get {
                return GetResourceString("FullLengthTooltip");
            }
        }

        public static string StartTime {
            get {
                return GetResourceString("StartTime");
            }
        }

        public static string StartTimeTooltip {
            get {
                return GetResourceString("StartTimeTooltip");
            }
        }

        public static string VideoDuration {
            get {
                return GetResourceString("VideoDuration");
            }
        }

        /// <summary>
        /// This is the plural counterpart of RemovePageFmt, stored and looked up on its own. Like
        /// every Fmt entry it comes back unformatted.
        /// </summary>
        public static string RemovePagesFmt {
            get {
                return GetResourceString("RemovePagesFmt");
            }
        }

        public static string Page {
            get {
                return GetResourceString("Page");
            }
        }

        public static string Blank {
            get {
                return GetResourceString("Blank");
            }
        }

        public static string Bookmarks {
            get {
                return GetResourceString("Bookmarks");
            }
        }

        public static string ImagePathTooltip {
            get {
                return GetResourceString("ImagePathTooltip");
            }
        }

        public static string ImageSource {
            get {
                return GetResourceString("ImageSource");
            }
        }

        public static string InsertBlankPageTooltip {
            get {
                return GetResourceString("InsertBlankPageTooltip");
            }
        }

        public static string InsertImagePageTooltip {
            get {
                return GetResourceString("InsertImagePageTooltip");
            }
        }

        public static string InsertMapPageTooltip {
            get {
                return GetResourceString("InsertMapPageTooltip");
            }
        }

        public static string InsertVideoPageTooltip {
            get {
                return GetResourceString("InsertVideoPageTooltip");
            }
        }

        public static string SelectMap {
            get {
                return GetResourceString("SelectMap");
            }
        }

        public static string VideoPathTooltip {
            get {
                return GetResourceString("VideoPathTooltip");
            }
        }

        public static string VideoSource {
            get {
                return GetResourceString("VideoSource");
            }
        }

        public static string InsertNewPageTooltip {
            get {
                return GetResourceString("InsertNewPageTooltip");
            }
        }

        public static string CreatingPage {
            get {
                return GetResourceString("CreatingPage");
            }
        }

        /// <summary>
        /// PictureSizeLimitReached, ElementCountReached and ElementStorageReached take no numbers
        /// from this class. Any limit value in the message must already be in the stored text or be
        /// supplied by the caller.
        /// </summary>
        public static string PictureSizeLimitReached {
            get {
                return GetResourceString("PictureSizeLimitReached");
            }
        }

        public static string ElementCountReached {
            get {
                return GetResourceString("ElementCountReached");
            }
        }

        public static string ElementStorageReached {
            get {
                return GetResourceString("ElementStorageReached");
            }
        }

        public static string Pause {
            get {
                return GetResourceString("Pause");
            }
        }

        public static string Play {
            get {
                return GetResourceString("Play");
            }
        }

        public static string InsertPage {
            get {
                return GetResourceString("InsertPage");
            }
        }

        public static string InsertNewPage {
            get {
                return GetResourceString("InsertNewPage");
            }
        }

        public static string UpdateMapLayerVis {
            get {
                return GetResourceString("UpdateMapLayerVis");
            }
        }

        public static string CreateMapFromCurExtentTooltip {
            get {
                return GetResourceString("CreateMapFromCurExtentTooltip");
            }
        }

        public static string ExitMapDiscardChangesTooltip {
            get {
                return GetResourceString("ExitMapDiscardChangesTooltip");
            }
        }

        public static string ExitMapSaveChangesTooltip {
            get {
                return GetResourceString("ExitMapSaveChangesTooltip");
            }
        }
        /// <summary>
        /// The braces are laid out differently from its neighbours, but the behaviour is the same:
        /// a fresh lookup of its key with no tokens on every read.
        /// </summary>
        public static string MultiplePages
        {
            get
            {
                return GetResourceString("MultiplePages");
            }
        }

        public static string UpdatePagesFmt
        {
            get
            {
                return GetResourceString("UpdatePagesFmt");
            }
        }

        public static string AspectRatio {
            get {
                return GetResourceString("AspectRatio");
            }
        }

        public static string CustomizeAR {
            get {
                return GetResourceString("CustomizeAR");
            }
        }

        public static string EnterCustomAR {
            get {
                return GetResourceString("EnterCustomAR");
            }
        }

        public static string SetAspectRatio {
            get {
                return GetResourceString("SetAspectRatio");
            }
        }

        /// <summary>
        /// The WithParam suffix adds no parameter handling here. The getter passes only the key, so
        /// any placeholder in the entry is returned untouched.
        /// </summary>
        public static string DeleteConfirmationWithParam {
            get {
                return GetResourceString("DeleteConfirmationWithParam");
            }
        }

        public static string DeleteConfirmationMany {
            get {
                return GetResourceString("DeleteConfirmationMany");
            }
        }

        public static string NewBlankPage {
            get {
                return GetResourceString("NewBlankPage");
            }
        }

        public static string Title {
            get {
                return GetResourceString("Title");
            }
        }

        public static string TitleAndParagraph {
            get {
                return GetResourceString("TitleAndParagraph");
            }
        }

        public static string ChangeCVD {
            get {
                return GetResourceString("ChangeCVD");
            }
        }

        public static string ExportDockPaneCaption {
            get {
                return GetResourceString("ExportDockPaneCaption");
            }
        }

        public static string Custom {
            get {
                return GetResourceString("Custom");
            }
        }

        /// <summary>
        /// Each export-resolution label from here through ExportResWGA480 is looked up by its own
        /// key. This class holds only the display text for them, no width, height or rate values.
        /// </summary>
        public static string ExportRes1610Box1200p {
            get {
                return GetResourceString("ExportRes1610Box1200p");
            }
        }

        public static string ExportRes169Box1080p {
            get {
                return GetResourceString("ExportRes169Box1080p");
            }
        }

        public static string ExportRes169Box180p {
            get {
                return GetResourceString("ExportRes169Box180p");
            }
        }

        public static string ExportRes169Box360p {
            get {
                return GetResourceString("ExportRes169Box360p");
            }
        }

        public static string ExportRes169Box720p {
            get {
                return GetResourceString("ExportRes169Box720p");
            }
        }

        public static string ExportRes169Box900p {
            get {
                return GetResourceString("ExportRes169Box900p");
            }
        }

        public static string ExportRes43Box1200p {
            get {
                return GetResourceString("ExportRes43Box1200p");
            }
        }

        public static string ExportRes43Box2k {
            get {
                return GetResourceString("ExportRes43Box2k");
            }
        }

        public static string ExportRes43Box480p {
            get {
                return GetResourceString("ExportRes43Box480p");
            }
        }

        public static string ExportRes43BoxSVGA {
            get {
                return GetResourceString("ExportRes43BoxSVGA");
            }
        }

        public static string ExportResFWVGA {
            get {
                return GetResourceString("ExportResFWVGA");
            }
        }

        public static string ExportResNTSCD1486 {
            get {
                return GetResourceString("ExportResNTSCD1486");
            }
        }

        public static string ExportResNTSCDV {
            get {
                return GetResourceString("ExportResNTSCDV");
            }
        }

        public static string ExportResPAL576 {
            get {
                return GetResourceString("ExportResPAL576");
            }
        }

        public static string ExportResSquare320 {
            get {
                return GetResourceString("ExportResSquare320");
            }
        }

        public static string ExportResSquare4K {
            get {
                return GetResourceString("ExportResSquare4K");
            }
        }

        public static string ExportResSquare640 {
            get {
                return GetResourceString("ExportResSquare640");
            }
        }

        public static string ExportResWGA480 {
            get {
                return GetResourceString("ExportResWGA480");
            }
        }

        public static string FitToScreenTooltip {
            get {
                return GetResourceString("FitToScreenTooltip");
            }
        }

        public static string FramesPerSecond {
            get {
                return GetResourceString("FramesPerSecond");
            }
        }

        public static string HonorPageAdvancement {
            get {
                return GetResourceString("HonorPageAdvancement");
            }
        }

        public static string HonorPageAdvancementTooltip {
            get {
                return GetResourceString("HonorPageAdvancementTooltip");
            }
        }

        public static string LargeFile {
            get {
                return GetResourceString("LargeFile");
            }
        }

        public static string SmallFile {
            get {
                return GetResourceString("SmallFile");
            }
        }

        public static string TimePerPage {
            get {
                return GetResourceString("TimePerPage");
            }
        }

        public static string TimePerPageTooltip {
            get {
                return GetResourceString("TimePerPageTooltip");
            }
        }

        public static string VideoSettings {
            get {
                return GetResourceString("VideoSettings");
            }
        }

        public static string VideoSize {
            get {
                return GetResourceString("VideoSize");
            }
        }

        public static string OnlyShowOpenViews {
            get {
                return GetResourceString("OnlyShowOpenViews");
            }
        }

        public static string RepairDataSourceTooltip {
            get {
                return GetResourceString("RepairDataSourceTooltip");
            }
        }

        public static string ShowNextPage {
            get {
                return GetResourceString("ShowNextPage");
            }
        }

        public static string ShowPreviousPage {
            get {
                return GetResourceString("ShowPreviousPage");
            }
        }

        /// <summary>
        /// The raw template is returned. Any page numbers are inserted later by the caller, so the
        /// product-name rewrite never sees them.
        /// </summary>
        public static string PageCountFormat {
            get {
                return GetResourceString("PageCountFormat");
            }
        }

        public static string ShowFirstPage {
            get {
                return GetResourceString("ShowFirstPage");
            }
        }

        public static string ShowLastPage {
            get {
                return GetResourceString("ShowLastPage");
            }
        }

        public static string ZoomFullPageExtent {
            get {
                return GetResourceString("ZoomFullPageExtent");
            }
        }
        public static string DisabledInsertMapPageTip
        {
            get
            {
                return GetResourceString("DisabledInsertMapPageTip");
            }
        }

        public static string GeneratingThumbnailMessage {
            get {
                return GetResourceString("GeneratingThumbnailMessage");
            }
        }

        public static string AllFilter {
            get {
                return GetResourceString("AllFilter");
            }
        }

        public static string MapGalleryBookmarkTip {
            get {
                return GetResourceString("MapGalleryBookmarkTip");
            }
        }

        public static string MapGalleryMapTip {
            get {
                return GetResourceString("MapGalleryMapTip");
            }
        }

        public static string MapGallerySceneTip {
            get {
                return GetResourceString("MapGallerySceneTip");
            }
        }

        public static string MapGalleryMapViewTip {
            get {
                return GetResourceString("MapGalleryMapViewTip");
            }
        }

        public static string MapGallerySceneViewTip {
            get {
                return GetResourceString("MapGallerySceneViewTip");
            }
        }
        public static string PresentationPageProperties {
            get {
                return GetResourceString("PresentationPageProperties");
            }
        }
        public static string UncommittedChangesMessage {
            get {
                return GetResourceString("UncommittedChangesMessage");
            }
        }

        /// <summary>
        /// As with every property here, a missing entry yields null rather than an exception. A
        /// caller building a message box from this text would receive null in that case.
        /// </summary>
        public static string NoPagesForExport {
            get {
                return GetResourceString("NoPagesForExport");
            }
        }

        public static string NoValidPresentation {
            get {
                return GetResourceString("NoValidPresentation");
            }
        }

        public static string UpdateColorManagement {
            get {
                return GetResourceString("UpdateColorManagement");
            }
        }

        public static string BrokenMapSourceTooltip {
            get {
                return GetResourceString("BrokenMapSourceTooltip");
            }
        }

        public static string ToggleLock {
            get {
                return GetResourceString("ToggleLock");
            }
        }

        public static string TogglePageLockTooltip {
            get {
                return GetResourceString("TogglePageLockTooltip");
            }
        }

        public static string ToggleVisibility {
            get {
                return GetResourceString("ToggleVisibility");
            }
        }

        public static string CancelPastePresentation {
            get {
                return GetResourceString("CancelPastePresentation");
            }
        }

        public static string PastePresentation {
            get {
                return GetResourceString("PastePresentation");
            }
        }

        public static string Background {
            get {
                return GetResourceString("Background");
            }
        }

        public static string Color {
            get {
                return GetResourceString("Color");
            }
        }

        public static string Paragraph {
            get {
                return GetResourceString("Paragraph");
            }
        }

        public static string Locked {
            get {
                return GetResourceString("Locked");
            }
        }

        public static string ToggleVisibilityTooltip {
            get {
                return GetResourceString("ToggleVisibilityTooltip");
            }
        }

        public static string Visible {
            get {
                return GetResourceString("Visible");
            }
        }

        public static string SaveAsFileTitle {
            get {
                return GetResourceString("SaveAsFileTitle");
            }
        }

        public static string UpdatePageSettings {
            get {
                return GetResourceString("UpdatePageSettings");
            }
        }

        /// <summary>
        /// Only the template text comes from here. No ratio is computed or checked in this class;
        /// the numbers come from whatever the caller formats in.
        /// </summary>
        public static string AspectRatioFmt {
            get {
                return GetResourceString("AspectRatioFmt");
            }
        }

        public static string AutoApply {
            get {
                return GetResourceString("AutoApply");
            }
        }

        public static string AutoApplyTooltip {
            get {
                return GetResourceString("AutoApplyTooltip");
            }
        }

        /// <summary>
        /// FromBottom, FromLeft, FromRight and FromTop are four separate entries. The
        /// TransitionSwipe…Tooltip keys further down are separate again and are not built from
        /// them.
        /// </summary>
        public static string FromBottom {
            get {
                return GetResourceString("FromBottom");
            }
        }

        public static string FromLeft {
            get {
                return GetResourceString("FromLeft");
            }
        }

        public static string FromRight {
            get {
                return GetResourceString("FromRight");
            }
        }

        public static string FromTop {
            get {
                return GetResourceString("FromTop");
            }
        }

        public static string SetSwipeDirectionTooltip {
            get {
                return GetResourceString("SetSwipeDirectionTooltip");
            }
        }

        public static string SwipeDirection {
            get {
                return GetResourceString("SwipeDirection");
            }
        }

        public static string PageBorder {
            get {
                return GetResourceString("PageBorder");
            }
        }

        public static string ShowBorderTooltip {
            get {
                return GetResourceString("ShowBorderTooltip");
            }
        }

        public static string PictureFromFileTip {
            get {
                return GetResourceString("PictureFromFileTip");
            }
        }

        public static string PictureFromURLTip {
            get {
                return GetResourceString("PictureFromURLTip");
            }
        }

        public static string WebPFile {
            get {
                return GetResourceString("WebPFile");
            }
        }
        public static string ExitTiledViewTooltip {
            get {
                return GetResourceString("ExitTiledViewTooltip");
            }
        }

        public static string NextPage {
            get {
                return GetResourceString("NextPage");
            }
        }

        public static string ShowTiledViewTooltip {
            get {
                return GetResourceString("ShowTiledViewTooltip");
            }
        }

        /// <summary>
        /// Returned unformatted like the other Fmt entries. The product-name rewrite applies only
        /// to the stored template text.
        /// </summary>
        public static string PreloadFmt {
            get {
                return GetResourceString("PreloadFmt");
            }
        }

        public static string Fly {
            get {
                return GetResourceString("Fly");
            }
        }

        public static string MapSource {
            get {
                return GetResourceString("MapSource");
            }
        }

        public static string SelectedMap {
            get {
                return GetResourceString("SelectedMap");
            }
        }

        public static string RefreshAllThumbnails {
            get {
                return GetResourceString("RefreshAllThumbnails");
            }
        }

        public static string UpdateThumbnailForPageFmt {
            get {
                return GetResourceString("UpdateThumbnailForPageFmt");
            }
        }

        /// <summary>
        /// PrimaryMonitor and PrimaryMonitorFmt, like InternalDisplay and InternalDisplayFmt below,
        /// are each stored as two entries. The plain label is not produced by formatting its Fmt
        /// twin.
        /// </summary>
        public static string PrimaryMonitor {
            get {
                return GetResourceString("PrimaryMonitor");
            }
        }

        public static string PrimaryMonitorFmt {
            get {
                return GetResourceString("PrimaryMonitorFmt");
            }
        }

        public static string InternalDisplay {
            get {
                return GetResourceString("InternalDisplay");
            }
        }

        public static string InternalDisplayFmt {
            get {
                return GetResourceString("InternalDisplayFmt");
            }
        }

        /// <summary>
        /// Each transition tooltip from here through TransitionSwipeTooltip has its own key.
        /// TransitionFlyDisabledTooltip is a separate entry from TransitionFlyTooltip, and choosing
        /// between them is left to the caller.
        /// </summary>
        public static string TransitionNoneTooltip {
            get {
                return GetResourceString("TransitionNoneTooltip");
            }
        }

        public static string TransitionFadeTooltip {
            get {
                return GetResourceString("TransitionFadeTooltip");
            }
        }

        public static string TransitionFlyTooltip {
            get {
                return GetResourceString("TransitionFlyTooltip");
            }
        }

        public static string TransitionSwipeRightTooltip {
            get {
                return GetResourceString("TransitionSwipeRightTooltip");
            }
        }

        public static string TransitionSwipeLeftTooltip {
            get {
                return GetResourceString("TransitionSwipeLeftTooltip");
            }
        }

        public static string TransitionSwipeTopTooltip {
            get {
                return GetResourceString("TransitionSwipeTopTooltip");
            }
        }

        public static string TransitionSwipeBottomTooltip {
            get {
                return GetResourceString("TransitionSwipeBottomTooltip");
            }
        }

        public static string TransitionFlyDisabledTooltip {
            get {
                return GetResourceString("TransitionFlyDisabledTooltip");
            }
        }

        public static string TransitionSwipeTooltip {
            get {
                return GetResourceString("TransitionSwipeTooltip");
            }
        }

        /// <summary>
        /// This is the plural counterpart of InsertPageFmt. As with that pair, the caller decides
        /// which template fits and supplies the values.
        /// </summary>
        public static string InsertPagesFmt {
            get {
                return GetResourceString("InsertPagesFmt");
            }
        }

        /// <summary>
        /// Any count this text shows is filled in by the caller. GetResourceString receives no
        /// tokens here, so the stored placeholder text is returned as is.
        /// </summary>
        public static string PagesSelectedFmt {
            get {
                return GetResourceString("PagesSelectedFmt");
            }
        }

        public static string UpdateSpeakerNotes {
            get {
                return GetResourceString("UpdateSpeakerNotes");
            }
        }

        public static string ShowSpeakerNotesPanel {
            get {
                return GetResourceString("ShowSpeakerNotesPanel");
            }
        }

        public static string SpeakerNotes {
            get {
                return GetResourceString("SpeakerNotes");
            }
        }

        public static string IncreaseFontSize {
            get {
                return GetResourceString("IncreaseFontSize");
            }
        }

        public static string DecreaseFontSize {
            get {
                return GetResourceString("DecreaseFontSize");
            }
        }
        public static string AutoStartVideo {
            get {
                return GetResourceString("AutoStartVideo");
            }
        }

        public static string AutoStartVideoTooltip {
            get {
                return GetResourceString("AutoStartVideoTooltip");
            }
        }

        /// <summary>
        /// Mute and Unmute are independent entries. A caller switching between them reads whichever
        /// fits the current state; nothing here tracks that state.
        /// </summary>
        public static string Mute {
            get {
                return GetResourceString("Mute");
            }
        }

        public static string Unmute {
            get {
                return GetResourceString("Unmute");
            }
        }

        public static string EndPresentation {
            get {
                return GetResourceString("EndPresentation");
            }
        }

        public static string HiddenPageTooltip {
            get {
                return GetResourceString("HiddenPageTooltip");
            }
        }

        /// <summary>
        /// This is the raw template for a hidden-page label. The separate HiddenPageTooltip,
        /// HiddenPageBannerLabel and HiddenPageBannerTooltip entries are not derived from it.
        /// </summary>
        public static string HiddenPageLabelFmt {
            get {
                return GetResourceString("HiddenPageLabelFmt");
            }
        }

        public static string ImageStretchFill {
            get {
                return GetResourceString("ImageStretchFill");
            }
        }

        public static string ImageStretchFit {
            get {
                return GetResourceString("ImageStretchFit");
            }
        }

        public static string ImageFitType {
            get {
                return GetResourceString("ImageFitType");
            }
        }

        public static string ImageStretchFillTooltip {
            get {
                return GetResourceString("ImageStretchFillTooltip");
            }
        }

        public static string ImageStretchFitTooltip {
            get {
                return GetResourceString("ImageStretchFitTooltip");
            }
        }
        public static string HiddenPageBannerLabel {
            get {
                return GetResourceString("HiddenPageBannerLabel");
            }
        }

        public static string HiddenPageBannerTooltip {
            get {
                return GetResourceString("HiddenPageBannerTooltip");
            }
        }

        public static string TimeIsEnabled {
            get {
                return GetResourceString("TimeIsEnabled");
            }
        }

        public static string RangeIsEnabled {
            get {
                return GetResourceString("RangeIsEnabled");
            }
        }

        /// <summary>
        /// MapPages, BlankPages, ImagePages, VideoPages, VisiblePages and HiddenPages are each
        /// their own entry. None is built by combining the singular labels with a plural marker.
        /// </summary>
        public static string MapPages {
            get {
                return GetResourceString("MapPages");
            }
        }

        public static string BlankPages {
            get {
                return GetResourceString("BlankPages");
            }
        }

        public static string ImagePages {
            get {
                return GetResourceString("ImagePages");
            }
        }

        public static string VideoPages {
            get {
                return GetResourceString("VideoPages");
            }
        }

        public static string VisiblePages {
            get {
                return GetResourceString("VisiblePages");
            }
        }

        public static string HiddenPages {
            get {
                return GetResourceString("HiddenPages");
            }
        }

        public static string EmptySpeakerNotes {
            get {
                return GetResourceString("EmptySpeakerNotes");
            }
        }

        public static string SaveSpeakerNotes {
            get {
                return GetResourceString("SaveSpeakerNotes");
            }
        }

        /// <summary>
        /// Despite the Format suffix, PlainTextFormat and JSONFormat are read exactly like every
        /// other entry. Whether their text holds placeholders depends only on what is stored.
        /// </summary>
        public static string PlainTextFormat {
            get {
                return GetResourceString("PlainTextFormat");
            }
        }

        public static string JSONFormat {
            get {
                return GetResourceString("JSONFormat");
            }
        }

        public static string ReuseMapTooltip {
            get {
                return GetResourceString("ReuseMapTooltip");
            }
        }

        public static string ReuseMapLabel {
            get {
                return GetResourceString("ReuseMapLabel");
            }
        }

        /// <summary>
        /// Linear and Hop are two separate entries. FlyTransition and SetFlyTransitionTooltip below
        /// are further independent keys resolved the same way.
        /// </summary>
        public static string Linear {
            get {
                return GetResourceString("Linear");
            }
        }

        public static string Hop {
            get {
                return GetResourceString("Hop");
            }
        }

        public static string FlyTransition {
            get {
                return GetResourceString("FlyTransition");
            }
        }

        /// <summary>
        /// The last property follows the same pattern as all the others: a case-sensitive key
        /// lookup in the current UI culture, then the whole-word product-name rewrite when the
        /// application name differs from "ArcGIS Pro".
        /// </summary>
        public static string SetFlyTransitionTooltip {
            get {
                return GetResourceString("SetFlyTransitionTooltip");
            }
        }
    }
}
