/*
 * Exposes a fixed set of named text values as static read-only string properties of an internal
 * partial class, and each getter hands one key to GetResourceString and returns what that call
 * yields. Every key is a string literal spelled exactly like its property's name. Callers
 * therefore get names the compiler checks, while the lookup itself still happens by string at run
 * time. The getters keep no state and need no call order, and each read is an independent lookup.
 */
using System;
using System.Resources;

namespace ArcGIS.Desktop.Internal.Layouts.Properties
{
	/// <summary>
	/// A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	internal partial class Resources
	{
		/// <summary>
		/// Every property below has the same shape: a static getter with no setter that passes a
		/// literal key. The key is a plain literal rather than nameof, so renaming a property
		/// through a refactoring tool leaves its key unchanged. Editing only the literal makes the
		/// getter read a different entry, and every caller still compiles.
		/// </summary>
		public static string ShowTheMapFrameDisplayUnits { get { return GetResourceString("ShowTheMapFrameDisplayUnits"); } }

		/// <summary>
		/// ShowTheMapFrameEndTime, ShowTheMapFrameStartTime and ShowTheMapFrameTime carry three
		/// different literals. They are three separate lookups, and changing one key leaves the
		/// other two getters untouched.
		/// </summary>
		public static string ShowTheMapFrameEndTime { get { return GetResourceString("ShowTheMapFrameEndTime"); } }

		/// <summary>
		/// No field caches the value here. Two reads of this property mean two calls to
		/// GetResourceString, so a caller that needs one value across a loop should copy it into a
		/// local once.
		/// </summary>
		public static string ShowTheMapFrameMapUnits { get { return GetResourceString("ShowTheMapFrameMapUnits"); } }

		public static string ShowTheMapFrameMetadata { get { return GetResourceString("ShowTheMapFrameMetadata"); } }

		/// <summary>
		/// These properties are static, so they can be read without constructing Resources. They
		/// sit in an internal class, so despite the public modifier they are reachable only from
		/// code in the same assembly.
		/// </summary>
		public static string ShowTheMapFrameName { get { return GetResourceString("ShowTheMapFrameName"); } }

		public static string ShowTheMapFrameReferenceScale { get { return GetResourceString("ShowTheMapFrameReferenceScale"); } }

		public static string ShowTheMapFrameRotation { get { return GetResourceString("ShowTheMapFrameRotation"); } }

		public static string ShowTheMapFrameScale { get { return GetResourceString("ShowTheMapFrameScale"); } }

		public static string ShowTheMapFrameSpatialReference { get { return GetResourceString("ShowTheMapFrameSpatialReference"); } }

		public static string ShowTheMapFrameStartTime { get { return GetResourceString("ShowTheMapFrameStartTime"); } }

		public static string ShowTheMapFrameTime { get { return GetResourceString("ShowTheMapFrameTime"); } }

		/// <summary>
		/// ShowTheMapName lacks the Frame part of the prefix used above, so its literal differs
		/// from ShowTheMapFrameName. The two resolve independently, and swapping one for the other
		/// at a call site changes which entry is read.
		/// </summary>
		public static string ShowTheMapName { get { return GetResourceString("ShowTheMapName"); } }

		/// <summary>
		/// The ShowTheMapSeries keys form their own run of six lookups. Nothing in the getters
		/// links them to the ShowTheMapFrame run, so adding a key to one group has no effect on the
		/// other.
		/// </summary>
		public static string ShowTheMapSeriesAttribute { get { return GetResourceString("ShowTheMapSeriesAttribute"); } }

		public static string ShowTheMapSeriesExpression { get { return GetResourceString("ShowTheMapSeriesExpression"); } }

		public static string ShowTheMapSeriesPageCount { get { return GetResourceString("ShowTheMapSeriesPageCount"); } }

		public static string ShowTheMapSeriesPageIndex { get { return GetResourceString("ShowTheMapSeriesPageIndex"); } }

		public static string ShowTheMapSeriesPageName { get { return GetResourceString("ShowTheMapSeriesPageName"); } }

		public static string ShowTheMapSeriesPageNumber { get { return GetResourceString("ShowTheMapSeriesPageNumber"); } }

		/// <summary>
		/// The ShowTheProject run continues after the three Portal entries below. The getters are
		/// grouped only by where they appear in the source, not by anything the lookup uses.
		/// </summary>
		public static string ShowTheProjectAuthor { get { return GetResourceString("ShowTheProjectAuthor"); } }

		public static string ShowTheProjectCategory { get { return GetResourceString("ShowTheProjectCategory"); } }

		public static string ShowTheProjectComments { get { return GetResourceString("ShowTheProjectComments"); } }

		public static string ShowTheProjectCredits { get { return GetResourceString("ShowTheProjectCredits"); } }

		public static string ShowTheProjectHyperlinkBaseFolder { get { return GetResourceString("ShowTheProjectHyperlinkBaseFolder"); } }

		public static string ShowTheProjectKeywords { get { return GetResourceString("ShowTheProjectKeywords"); } }

		public static string ShowTheProjectMetadata { get { return GetResourceString("ShowTheProjectMetadata"); } }

		/// <summary>
		/// Portal, PortalInfo and ShowPortalInfo sit out of alphabetical order inside the
		/// ShowTheProject run. Declaration order does not affect what any getter returns, so
		/// entries can be moved or regrouped without changing a result.
		/// </summary>
		public static string Portal { get { return GetResourceString("Portal"); } }

		public static string PortalInfo { get { return GetResourceString("PortalInfo"); } }

		public static string ShowPortalInfo { get { return GetResourceString("ShowPortalInfo"); } }

		public static string ShowTheProjectName { get { return GetResourceString("ShowTheProjectName"); } }

		public static string ShowTheProjectPath { get { return GetResourceString("ShowTheProjectPath"); } }

		/// <summary>
		/// The name ShowTheProjectSDefaultFolder is used as it stands in the key. To give callers a
		/// different member name while still reading the same entry, change only the property name
		/// and keep the literal exactly as written.
		/// </summary>
		public static string ShowTheProjectSDefaultFolder { get { return GetResourceString("ShowTheProjectSDefaultFolder"); } }

		public static string ShowTheProjectSDefaultGeodatabase { get { return GetResourceString("ShowTheProjectSDefaultGeodatabase"); } }

		public static string ShowTheProjectSDefaultToolbox { get { return GetResourceString("ShowTheProjectSDefaultToolbox"); } }

		public static string ShowTheProjectSubject { get { return GetResourceString("ShowTheProjectSubject"); } }

		public static string ShowTheRightMidpointOfTheMapFrame { get { return GetResourceString("ShowTheRightMidpointOfTheMapFrame"); } }

		public static string ShowTheUpperLeftCornerOfTheMapFrame { get { return GetResourceString("ShowTheUpperLeftCornerOfTheMapFrame"); } }

		public static string ShowTheUpperMidpointOfTheMapFrame { get { return GetResourceString("ShowTheUpperMidpointOfTheMapFrame"); } }

		public static string ShowTheUpperRightCornerOfTheMapFrame { get { return GetResourceString("ShowTheUpperRightCornerOfTheMapFrame"); } }

		/// <summary>
		/// Like every getter here, this one returns a string. Any yes/no meaning the name suggests
		/// is not parsed or converted in this class, and callers receive only text.
		/// </summary>
		public static string ShowThousandsSeparatorInCount { get { return GetResourceString("ShowThousandsSeparatorInCount"); } }

		public static string ShowVisibleClasses { get { return GetResourceString("ShowVisibleClasses"); } }

		/// <summary>
		/// ShowVisibleClasses and ShowVisibleClassesTip are two independent keys. The getter does
		/// not derive the Tip value by appending to the other, so each needs its own entry to
		/// resolve.
		/// </summary>
		public static string ShowVisibleClassesTip { get { return GetResourceString("ShowVisibleClassesTip"); } }

		/// <summary>
		/// Single, Type and Text share names with framework types that the System import brings
		/// into scope. Inside this class, C# name lookup finds these members before the types, so
		/// code added here must refer to those types by qualified name or keyword.
		/// </summary>
		public static string Single { get { return GetResourceString("Single"); } }

		public static string SingleLabel { get { return GetResourceString("SingleLabel"); } }

		public static string Size { get { return GetResourceString("Size"); } }

		public static string SizeOptions { get { return GetResourceString("SizeOptions"); } }

		public static string Sizing { get { return GetResourceString("Sizing"); } }

		public static string SortAscending { get { return GetResourceString("SortAscending"); } }

		public static string SortAscendingTip { get { return GetResourceString("SortAscendingTip"); } }

		public static string SortField { get { return GetResourceString("SortField"); } }

		public static string SortFieldTip { get { return GetResourceString("SortFieldTip"); } }

		public static string Source { get { return GetResourceString("Source"); } }

		public static string South { get { return GetResourceString("South"); } }

		public static string Spacer { get { return GetResourceString("Spacer"); } }

		public static string Spatial { get { return GetResourceString("Spatial"); } }

		public static string SpatialDesc { get { return GetResourceString("SpatialDesc"); } }

		public static string SpatialReference { get { return GetResourceString("SpatialReference"); } }

		public static string SpatialReferenceField { get { return GetResourceString("SpatialReferenceField"); } }

		public static string SpatialReferenceFieldTip { get { return GetResourceString("SpatialReferenceFieldTip"); } }

		public static string StandardParallel { get { return GetResourceString("StandardParallel"); } }

		/// <summary>
		/// The trailing 2 is part of the key literal. StandardParallel and StandardParallel2 are
		/// separate lookups, and removing the digit would make both properties read the same entry.
		/// </summary>
		public static string StandardParallel2 { get { return GetResourceString("StandardParallel2"); } }

		public static string StartingPageNumber { get { return GetResourceString("StartingPageNumber"); } }

		public static string StartingPageNumberTip { get { return GetResourceString("StartingPageNumberTip"); } }

		/// <summary>
		/// StartTime is a different key from ShowTheMapFrameStartTime near the top of the class.
		/// Similar wording between members does not imply any shared entry.
		/// </summary>
		public static string StartTime { get { return GetResourceString("StartTime"); } }

		public static string Structure { get { return GetResourceString("Structure"); } }

		public static string Style { get { return GetResourceString("Style"); } }

		public static string Subdivisions { get { return GetResourceString("Subdivisions"); } }

		public static string SubElementPanel { get { return GetResourceString("SubElementPanel"); } }

		public static string Subject { get { return GetResourceString("Subject"); } }

		public static string Summary { get { return GetResourceString("Summary"); } }

		public static string SurroundElements { get { return GetResourceString("SurroundElements"); } }

		public static string SVGFile { get { return GetResourceString("SVGFile"); } }

		public static string Symbol { get { return GetResourceString("Symbol"); } }

		public static string SymbolPaneHeader { get { return GetResourceString("SymbolPaneHeader"); } }

		public static string SymbolProperties { get { return GetResourceString("SymbolProperties"); } }

		/// <summary>
		/// SymbolUncommitted is read like any other key. This class applies no formatting, so any
		/// placeholders the stored text holds are left for callers to fill.
		/// </summary>
		public static string SymbolUncommitted { get { return GetResourceString("SymbolUncommitted"); } }

		public static string SyncRotation { get { return GetResourceString("SyncRotation"); } }

		/// <summary>
		/// The SyncRotation keys are four separate literals. Callers picking among them choose the
		/// key, since none of these getters takes an argument or selects a variant.
		/// </summary>
		public static string SyncRotationFixed { get { return GetResourceString("SyncRotationFixed"); } }

		public static string SyncRotationMapFrameLink { get { return GetResourceString("SyncRotationMapFrameLink"); } }

		public static string SyncRotationMapSeriesLink { get { return GetResourceString("SyncRotationMapSeriesLink"); } }

		public static string Tags { get { return GetResourceString("Tags"); } }

		public static string Task { get { return GetResourceString("Task"); } }

		public static string Temporal { get { return GetResourceString("Temporal"); } }

		public static string TemporalDesc { get { return GetResourceString("TemporalDesc"); } }

		public static string Text { get { return GetResourceString("Text"); } }

		public static string TextElement { get { return GetResourceString("TextElement"); } }

		public static string TextElements { get { return GetResourceString("TextElements"); } }

		public static string TextOptions { get { return GetResourceString("TextOptions"); } }

		public static string TextSymbolProperties { get { return GetResourceString("TextSymbolProperties"); } }

		public static string Thematic { get { return GetResourceString("Thematic"); } }

		public static string ThematicDesc { get { return GetResourceString("ThematicDesc"); } }

		public static string ThematicLayer { get { return GetResourceString("ThematicLayer"); } }

		public static string ThematicLayerTip { get { return GetResourceString("ThematicLayerTip"); } }

		public static string TickLengthToolTip { get { return GetResourceString("TickLengthToolTip"); } }

		public static string Ticks { get { return GetResourceString("Ticks"); } }

		/// <summary>
		/// Ticks and Ticks1 are distinct keys, and so are Units and Units1, UpperRight and
		/// UpperRight1, and Visible, Visible1 and Visible2. The digit is part of each literal and
		/// must stay in step with the stored entry's name.
		/// </summary>
		public static string Ticks1 { get { return GetResourceString("Ticks1"); } }

		public static string TIFFFile { get { return GetResourceString("TIFFFile"); } }

		public static string Time { get { return GetResourceString("Time"); } }

		public static string TimeInterval { get { return GetResourceString("TimeInterval"); } }

		public static string TimeRange { get { return GetResourceString("TimeRange"); } }

		public static string TimeTip { get { return GetResourceString("TimeTip"); } }

		public static string Title { get { return GetResourceString("Title"); } }

		public static string TitleFormat { get { return GetResourceString("TitleFormat"); } }

		/// <summary>
		/// TitleSuffixFormat and TitleFormat return text only. Any composing of the returned
		/// strings into a final title happens in their callers, not here.
		/// </summary>
		public static string TitleSuffixFormat { get { return GetResourceString("TitleSuffixFormat"); } }

		public static string ToggleVisibility { get { return GetResourceString("ToggleVisibility"); } }

		public static string TrueNorth { get { return GetResourceString("TrueNorth"); } }

		public static string TrueNorthTip { get { return GetResourceString("TrueNorthTip"); } }

		/// <summary>
		/// Type is another member that shadows a framework type inside this class. A System.Type
		/// expression written here needs the full name, because the unqualified name resolves to
		/// this string property.
		/// </summary>
		public static string Type { get { return GetResourceString("Type"); } }

		public static string TypeOrder { get { return GetResourceString("TypeOrder"); } }

		public static string Units { get { return GetResourceString("Units"); } }

		public static string Units1 { get { return GetResourceString("Units1"); } }

		public static string UnknownUnits { get { return GetResourceString("UnknownUnits"); } }

		public static string UpperLeft { get { return GetResourceString("UpperLeft"); } }

		public static string UpperMiddle { get { return GetResourceString("UpperMiddle"); } }

		public static string UpperRight { get { return GetResourceString("UpperRight"); } }

		public static string UpperRight1 { get { return GetResourceString("UpperRight1"); } }

		public static string Url { get { return GetResourceString("Url"); } }

		public static string UseCurrent { get { return GetResourceString("UseCurrent"); } }

		public static string UseLimit { get { return GetResourceString("UseLimit"); } }

		public static string User { get { return GetResourceString("User"); } }

		public static string UserTip { get { return GetResourceString("UserTip"); } }

		/// <summary>
		/// FirstName through LastNameTip break the alphabetical order of the surrounding keys. As
		/// with the Portal entries, position in the file has no bearing on the lookup.
		/// </summary>
		public static string FirstName { get { return GetResourceString("FirstName"); } }

		public static string FirstNameTip { get { return GetResourceString("FirstNameTip"); } }

		public static string LastName { get { return GetResourceString("LastName"); } }

		public static string LastNameTip { get { return GetResourceString("LastNameTip"); } }

		public static string Value { get { return GetResourceString("Value"); } }

		public static string Vertical { get { return GetResourceString("Vertical"); } }

		public static string Vertical1 { get { return GetResourceString("Vertical1"); } }

		/// <summary>
		/// The ViewConstraint keys come in pairs, each with a matching Tip key, and each one is
		/// looked up on its own. A new constraint label and its tip therefore need two properties
		/// and two entries.
		/// </summary>
		public static string ViewConstraintFixedCenter { get { return GetResourceString("ViewConstraintFixedCenter"); } }

		public static string ViewConstraintFixedCenterAndScale { get { return GetResourceString("ViewConstraintFixedCenterAndScale"); } }

		public static string ViewConstraintFixedCenterAndScaleTip { get { return GetResourceString("ViewConstraintFixedCenterAndScaleTip"); } }

		/// <summary>
		/// ViewConstraintFixedCenterLayerToolTip ends in ToolTip while its neighbours end in Tip.
		/// The literal has to match the stored entry exactly as spelled, so the suffixes cannot be
		/// made uniform in code alone.
		/// </summary>
		public static string ViewConstraintFixedCenterLayerToolTip { get { return GetResourceString("ViewConstraintFixedCenterLayerToolTip"); } }

		public static string ViewConstraintFixedCenterTip { get { return GetResourceString("ViewConstraintFixedCenterTip"); } }

		public static string ViewConstraintFixedExtent { get { return GetResourceString("ViewConstraintFixedExtent"); } }

		public static string ViewConstraintFixedExtentLayerToolTip { get { return GetResourceString("ViewConstraintFixedExtentLayerToolTip"); } }

		public static string ViewConstraintFixedExtentTip { get { return GetResourceString("ViewConstraintFixedExtentTip"); } }

		public static string ViewConstraintFixedScale { get { return GetResourceString("ViewConstraintFixedScale"); } }

		public static string ViewConstraintFixedScaleTip { get { return GetResourceString("ViewConstraintFixedScaleTip"); } }

		public static string ViewConstraintHeader { get { return GetResourceString("ViewConstraintHeader"); } }

		public static string ViewConstraintLinkedCenter { get { return GetResourceString("ViewConstraintLinkedCenter"); } }

		public static string ViewConstraintLinkedCenterAndScale { get { return GetResourceString("ViewConstraintLinkedCenterAndScale"); } }

		public static string ViewConstraintLinkedCenterAndScaleTip { get { return GetResourceString("ViewConstraintLinkedCenterAndScaleTip"); } }

		public static string ViewConstraintLinkedCenterTip { get { return GetResourceString("ViewConstraintLinkedCenterTip"); } }

		public static string ViewConstraintLinkedExtent { get { return GetResourceString("ViewConstraintLinkedExtent"); } }

		public static string ViewConstraintLinkedExtentTip { get { return GetResourceString("ViewConstraintLinkedExtentTip"); } }

		public static string ViewConstraintLinkedLayerToolTip { get { return GetResourceString("ViewConstraintLinkedLayerToolTip"); } }

		public static string ViewConstraintLinkedScale { get { return GetResourceString("ViewConstraintLinkedScale"); } }

		public static string ViewConstraintLinkedScaleTip { get { return GetResourceString("ViewConstraintLinkedScaleTip"); } }

		/// <summary>
		/// ViewConstraintMapSeries and ViewConstraintMapSeriesLink are separate entries, as are
		/// SyncRotationMapSeriesLink and SyncRotationMapFrameLink above. Similar suffixes share
		/// nothing at lookup time.
		/// </summary>
		public static string ViewConstraintMapSeries { get { return GetResourceString("ViewConstraintMapSeries"); } }

		public static string ViewConstraintMapSeriesLink { get { return GetResourceString("ViewConstraintMapSeriesLink"); } }

		public static string ViewConstraintMapSeriesTip { get { return GetResourceString("ViewConstraintMapSeriesTip"); } }

		public static string ViewConstraintNone { get { return GetResourceString("ViewConstraintNone"); } }

		public static string ViewConstraintNoneTip { get { return GetResourceString("ViewConstraintNoneTip"); } }

		public static string ViewConstraintTip { get { return GetResourceString("ViewConstraintTip"); } }

		public static string ViewHeader { get { return GetResourceString("ViewHeader"); } }

		public static string ViewTip { get { return GetResourceString("ViewTip"); } }

		public static string Visible { get { return GetResourceString("Visible"); } }

		public static string Visible1 { get { return GetResourceString("Visible1"); } }

		public static string Visible2 { get { return GetResourceString("Visible2"); } }

		public static string VisibleText { get { return GetResourceString("VisibleText"); } }

		public static string VisibleTip { get { return GetResourceString("VisibleTip"); } }

		public static string West { get { return GetResourceString("West"); } }

		public static string Width { get { return GetResourceString("Width"); } }

		public static string WidthTooltipDescription { get { return GetResourceString("WidthTooltipDescription"); } }

		public static string WidthTooltipHeader { get { return GetResourceString("WidthTooltipHeader"); } }

		public static string WrapText { get { return GetResourceString("WrapText"); } }

		public static string WrapTextTip { get { return GetResourceString("WrapTextTip"); } }

		/// <summary>
		/// The single-letter keys X, Y and Z get no extra checking. A mistyped one-character
		/// literal still compiles and simply asks for a different entry.
		/// </summary>
		public static string X { get { return GetResourceString("X"); } }

		public static string XLocation { get { return GetResourceString("XLocation"); } }

		public static string XTooltipDesc { get { return GetResourceString("XTooltipDesc"); } }

		public static string XTooltipHeader { get { return GetResourceString("XTooltipHeader"); } }

		public static string XYCoordinateTooltip { get { return GetResourceString("XYCoordinateTooltip"); } }

		public static string XYLocation { get { return GetResourceString("XYLocation"); } }

		public static string Y { get { return GetResourceString("Y"); } }

		public static string Yards { get { return GetResourceString("Yards"); } }

		public static string Yes { get { return GetResourceString("Yes"); } }

		public static string YLocation { get { return GetResourceString("YLocation"); } }

		public static string YTooltipDesc { get { return GetResourceString("YTooltipDesc"); } }

		public static string YTooltipHeader { get { return GetResourceString("YTooltipHeader"); } }

		public static string Z { get { return GetResourceString("Z"); } }

		public static string ZCoordinateTooltip { get { return GetResourceString("ZCoordinateTooltip"); } }

		public static string ZoomToSelectedTip { get { return GetResourceString("ZoomToSelectedTip"); } }

		/// <summary>
		/// Easting starts a second run that falls outside the alphabetical sequence ending at
		/// ZoomToSelectedTip. New keys can go anywhere in the class without affecting existing
		/// lookups.
		/// </summary>
		public static string Easting { get { return GetResourceString("Easting"); } }

		public static string EastingIntervalToolTip { get { return GetResourceString("EastingIntervalToolTip"); } }

		public static string Northing { get { return GetResourceString("Northing"); } }

		public static string NorthingIntervalToolTip { get { return GetResourceString("NorthingIntervalToolTip"); } }

		public static string XOffsetToolTip { get { return GetResourceString("XOffsetToolTip"); } }

		public static string YOffsetToolTip { get { return GetResourceString("YOffsetToolTip"); } }

		public static string CoordinateSystemTipTitle { get { return GetResourceString("CoordinateSystemTipTitle"); } }

		public static string UseMapCS { get { return GetResourceString("UseMapCS"); } }

		/// <summary>
		/// CategoryTable, CreateTable, TableFrame, RowTextSymbol and TableName are plain string
		/// lookups like the rest. Reading them creates no table object and has no side effect
		/// beyond the GetResourceString call.
		/// </summary>
		public static string CategoryTable { get { return GetResourceString("CategoryTable"); } }

		public static string CreateTable { get { return GetResourceString("CreateTable"); } }

		public static string TableFrame { get { return GetResourceString("TableFrame"); } }

		public static string RowTextSymbol { get { return GetResourceString("RowTextSymbol"); } }

		public static string TableName { get { return GetResourceString("TableName"); } }

		public static string ChartOptions { get { return GetResourceString("ChartOptions"); } }

		public static string LayerOrTableName { get { return GetResourceString("LayerOrTableName"); } }

		/// <summary>
		/// DeleteChartOrTable and DeleteChartOrTableTitle are two keys, so a caller that shows both
		/// must read both properties. Neither getter returns the other's text.
		/// </summary>
		public static string DeleteChartOrTable { get { return GetResourceString("DeleteChartOrTable"); } }

		public static string DeleteChartOrTableTitle { get { return GetResourceString("DeleteChartOrTableTitle"); } }

		public static string CategoryChart { get { return GetResourceString("CategoryChart"); } }

		public static string OperationUpdateCharts { get { return GetResourceString("OperationUpdateCharts"); } }

		public static string DynamicChartShapeTip { get { return GetResourceString("DynamicChartShapeTip"); } }

		/// <summary>
		/// IsChartDynamicTip is declared far from IsChartDynamic at the end of the class. The
		/// distance has no effect, since each getter depends only on its own literal.
		/// </summary>
		public static string IsChartDynamicTip { get { return GetResourceString("IsChartDynamicTip"); } }

		public static string MapFrameTitle { get { return GetResourceString("MapFrameTitle"); } }

		/// <summary>
		/// Format here is a property name and key, not a method. Within this class it hides
		/// inherited string.Format only for unqualified calls on this type, while string.Format
		/// written in full still works.
		/// </summary>
		public static string Format { get { return GetResourceString("Format"); } }

		/// <summary>
		/// Concatenate2 returns stored text only. Any joining the name suggests is not performed by
		/// this getter.
		/// </summary>
		public static string Concatenate2 { get { return GetResourceString("Concatenate2"); } }

		/// <summary>
		/// The Format-prefixed keys from FormatExtentIndicator to FormatText, plus FormatChartFrame
		/// below, are each a separate entry. Callers must name the exact element-specific property,
		/// because none of these getters falls back to FormatElement.
		/// </summary>
		public static string FormatExtentIndicator { get { return GetResourceString("FormatExtentIndicator"); } }

		public static string FormatLegendItem { get { return GetResourceString("FormatLegendItem"); } }

		public static string FormatMapGrid { get { return GetResourceString("FormatMapGrid"); } }

		public static string FormatElement { get { return GetResourceString("FormatElement"); } }

		public static string FormatFrame { get { return GetResourceString("FormatFrame"); } }

		public static string FormatGroup { get { return GetResourceString("FormatGroup"); } }

		public static string FormatLegend { get { return GetResourceString("FormatLegend"); } }

		public static string FormatLine { get { return GetResourceString("FormatLine"); } }

		public static string FormatLineArrow { get { return GetResourceString("FormatLineArrow"); } }

		public static string FormatMapFrame { get { return GetResourceString("FormatMapFrame"); } }

		public static string FormatMapSurround { get { return GetResourceString("FormatMapSurround"); } }

		public static string FormatNorthArrow { get { return GetResourceString("FormatNorthArrow"); } }

		public static string FormatParagraph { get { return GetResourceString("FormatParagraph"); } }

		public static string FormatPicture { get { return GetResourceString("FormatPicture"); } }

		public static string FormatPoint { get { return GetResourceString("FormatPoint"); } }

		public static string FormatPolygon { get { return GetResourceString("FormatPolygon"); } }

		public static string FormatScaleBar { get { return GetResourceString("FormatScaleBar"); } }

		public static string FormatText { get { return GetResourceString("FormatText"); } }

		/// <summary>
		/// Reports and the three Report keys after it follow the same pattern. The plural and
		/// singular stems are separate literals and cannot be used in place of each other.
		/// </summary>
		public static string Reports { get { return GetResourceString("Reports"); } }

		public static string ReportDesc { get { return GetResourceString("ReportDesc"); } }

		public static string ReportMapTip { get { return GetResourceString("ReportMapTip"); } }

		public static string ReportLayer { get { return GetResourceString("ReportLayer"); } }

		public static string ChooseCoordSysToolTip { get { return GetResourceString("ChooseCoordSysToolTip"); } }

		/// <summary>
		/// The SE prefix is used as it stands in each key. SELineSym, SEArrowheadSym, SEPointSym,
		/// SEPolygonSym and SEChartFrame are five independent lookups.
		/// </summary>
		public static string SELineSym { get { return GetResourceString("SELineSym"); } }

		public static string SEArrowheadSym { get { return GetResourceString("SEArrowheadSym"); } }

		public static string SEPointSym { get { return GetResourceString("SEPointSym"); } }

		public static string SEPolygonSym { get { return GetResourceString("SEPolygonSym"); } }

		public static string SEChartFrame { get { return GetResourceString("SEChartFrame"); } }

		public static string FormatChartFrame { get { return GetResourceString("FormatChartFrame"); } }

		/// <summary>
		/// ChartsMissing returns stored text only. This getter makes no check on whether any chart
		/// exists.
		/// </summary>
		public static string ChartsMissing { get { return GetResourceString("ChartsMissing"); } }

		public static string ChartFrame { get { return GetResourceString("ChartFrame"); } }

		/// <summary>
		/// IsChartDynamic is the last getter and works exactly like the others. Adding another key
		/// means adding one more static getter with a literal that matches a stored entry.
		/// </summary>
		public static string IsChartDynamic { get { return GetResourceString("IsChartDynamic"); } }
	}
}
