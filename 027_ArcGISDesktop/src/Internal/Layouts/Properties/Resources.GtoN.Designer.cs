namespace ArcGIS.Desktop.Internal.Layouts.Properties {
    internal partial class Resources {
        
        public static string GroupLayout {
            get {
                return GetResourceString("GroupLayout");
            }
        }
        
        public static string GroupMapFrame {
            get {
                return GetResourceString("GroupMapFrame");
            }
        }
        
        public static string GroupMapFrameCoord {
            get {
                return GetResourceString("GroupMapFrameCoord");
            }
        }
        
        public static string GroupMapFrameTime {
            get {
                return GetResourceString("GroupMapFrameTime");
            }
        }
        
        public static string GroupMapSeries {
            get {
                return GetResourceString("GroupMapSeries");
            }
        }
        
        public static string GroupProject {
            get {
                return GetResourceString("GroupProject");
            }
        }
        
        public static string GroupProjectUnits {
            get {
                return GetResourceString("GroupProjectUnits");
            }
        }
        
        public static string GroupSystem {
            get {
                return GetResourceString("GroupSystem");
            }
        }
        
        public static string Heading {
            get {
                return GetResourceString("Heading");
            }
        }
        
        public static string Height {
            get {
                return GetResourceString("Height");
            }
        }
        
        public static string HeightTooltipDescription {
            get {
                return GetResourceString("HeightTooltipDescription");
            }
        }
        
        public static string HeightTooltipHeader {
            get {
                return GetResourceString("HeightTooltipHeader");
            }
        }
        
        public static string HideRulers {
            get {
                return GetResourceString("HideRulers");
            }
        }
        
        public static string Horizontal {
            get {
                return GetResourceString("Horizontal");
            }
        }
        
        public static string HyperlinkBackstage {
            get {
                return GetResourceString("HyperlinkBackstage");
            }
        }
        
        public static string HyperlinkBase {
            get {
                return GetResourceString("HyperlinkBase");
            }
        }
        
        public static string Inches1 {
            get {
                return GetResourceString("Inches1");
            }
        }
        
        public static string Indent {
            get {
                return GetResourceString("Indent");
            }
        }
        
        public static string Indents {
            get {
                return GetResourceString("Indents");
            }
        }
        
        public static string LegendGroupFilter {
            get {
                return GetResourceString("LegendGroupFilter");
            }
        }
        
        public static string LegendGroupFilterTip {
            get {
                return GetResourceString("LegendGroupFilterTip");
            }
        }
        
        public static string LegendGroupCaption {
            get {
                return GetResourceString("LegendGroupCaption");
            }
        }
        
        public static string IndexLayer {
            get {
                return GetResourceString("IndexLayer");
            }
        }
        
        public static string InsertDynamicText {
            get {
                return GetResourceString("InsertDynamicText");
            }
        }
        
        public static string InsertPicture {
            get {
                return GetResourceString("InsertPicture");
            }
        }
        
        public static string CommandUnavailable {
            get {
                return GetResourceString("CommandUnavailable");
            }
        }
        
        public static string Instructions {
            get {
                return GetResourceString("Instructions");
            }
        }
        
        public static string Interval {
            get {
                return GetResourceString("Interval");
            }
        }
        
        public static string Interval1 {
            get {
                return GetResourceString("Interval1");
            }
        }
        
        public static string InvalidAngle {
            get {
                return GetResourceString("InvalidAngle");
            }
        }
        
        public static string InvalidAngle2 {
            get {
                return GetResourceString("InvalidAngle2");
            }
        }
        
        public static string InvalidHeight {
            get {
                return GetResourceString("InvalidHeight");
            }
        }
        
        public static string InvalidNumber {
            get {
                return GetResourceString("InvalidNumber");
            }
        }
        
        public static string InvalidScale {
            get {
                return GetResourceString("InvalidScale");
            }
        }
        
        public static string InvalidWidth {
            get {
                return GetResourceString("InvalidWidth");
            }
        }
        
        public static string InvalidXCoordinate {
            get {
                return GetResourceString("InvalidXCoordinate");
            }
        }
        
        public static string InvalidYCoordinate {
            get {
                return GetResourceString("InvalidYCoordinate");
            }
        }
        
        public static string JPGFile {
            get {
                return GetResourceString("JPGFile");
            }
        }
        
        public static string Keywords {
            get {
                return GetResourceString("Keywords");
            }
        }
        
        public static string Kilometers {
            get {
                return GetResourceString("Kilometers");
            }
        }
        
        public static string LabelOffsetToolTip {
            get {
                return GetResourceString("LabelOffsetToolTip");
            }
        }
        
        public static string Labels {
            get {
                return GetResourceString("Labels");
            }
        }
        
        public static string Labels1 {
            get {
                return GetResourceString("Labels1");
            }
        }
        
        public static string Landscape1 {
            get {
                return GetResourceString("Landscape1");
            }
        }
        
        public static string LastToolActive {
            get {
                return GetResourceString("LastToolActive");
            }
        }
        
        public static string Latitude {
            get {
                return GetResourceString("Latitude");
            }
        }
        
        public static string Latitude1 {
            get {
                return GetResourceString("Latitude1");
            }
        }
        
        public static string LatitudeIntervalToolTip {
            get {
                return GetResourceString("LatitudeIntervalToolTip");
            }
        }
        
        public static string LatitudeOf1st {
            get {
                return GetResourceString("LatitudeOf1st");
            }
        }
        
        public static string LatitudeOf2nd {
            get {
                return GetResourceString("LatitudeOf2nd");
            }
        }
        
        public static string LatitudeOfCenter {
            get {
                return GetResourceString("LatitudeOfCenter");
            }
        }
        
        public static string LatitudeOfOrigin {
            get {
                return GetResourceString("LatitudeOfOrigin");
            }
        }
        
        public static string Layer {
            get {
                return GetResourceString("Layer");
            }
        }
        
        public static string Layer1 {
            get {
                return GetResourceString("Layer1");
            }
        }
        
        public static string LayerTip {
            get {
                return GetResourceString("LayerTip");
            }
        }
        
        public static string Layout {
            get {
                return GetResourceString("Layout");
            }
        }
        
        public static string LayoutBackstageHeading {
            get {
                return GetResourceString("LayoutBackstageHeading");
            }
        }
        
        public static string GuideColor {
            get {
                return GetResourceString("GuideColor");
            }
        }
        
        public static string GuideColorTip {
            get {
                return GetResourceString("GuideColorTip");
            }
        }
        
        public static string LayoutMetadata {
            get {
                return GetResourceString("LayoutMetadata");
            }
        }
        
        public static string LeaderAdd {
            get {
                return GetResourceString("LeaderAdd");
            }
        }
        
        public static string LeaderRemove {
            get {
                return GetResourceString("LeaderRemove");
            }
        }
        
        public static string LegendArrangmentTip {
            get {
                return GetResourceString("LegendArrangmentTip");
            }
        }
        
        public static string LegendClassIndent {
            get {
                return GetResourceString("LegendClassIndent");
            }
        }
        
        public static string LegendClassIndentTip {
            get {
                return GetResourceString("LegendClassIndentTip");
            }
        }
        
        public static string LegendColumns {
            get {
                return GetResourceString("LegendColumns");
            }
        }
        
        public static string LegendColumnsTip {
            get {
                return GetResourceString("LegendColumnsTip");
            }
        }
        
        public static string LegendDescLabelPatch {
            get {
                return GetResourceString("LegendDescLabelPatch");
            }
        }
        
        public static string LegendDescPatchLabel {
            get {
                return GetResourceString("LegendDescPatchLabel");
            }
        }
        
        public static string LegendGroupGap {
            get {
                return GetResourceString("LegendGroupGap");
            }
        }
        
        public static string LegendGroupGapTip {
            get {
                return GetResourceString("LegendGroupGapTip");
            }
        }
        
        public static string LegendGroupLayerNameGap {
            get {
                return GetResourceString("LegendGroupLayerNameGap");
            }
        }
        
        public static string LegendGroupLayerNameGapTip {
            get {
                return GetResourceString("LegendGroupLayerNameGapTip");
            }
        }
        
        public static string LegendHeadingGap {
            get {
                return GetResourceString("LegendHeadingGap");
            }
        }
        
        public static string LegendHeadingGapTip {
            get {
                return GetResourceString("LegendHeadingGapTip");
            }
        }
        
        public static string LegendHeadingIndent {
            get {
                return GetResourceString("LegendHeadingIndent");
            }
        }
        
        public static string LegendHeadingIndentTip {
            get {
                return GetResourceString("LegendHeadingIndentTip");
            }
        }
        
        public static string LegendHorizontalItemGap {
            get {
                return GetResourceString("LegendHorizontalItemGap");
            }
        }
        
        public static string LegendHorizontalItemGapTip {
            get {
                return GetResourceString("LegendHorizontalItemGapTip");
            }
        }
        
        public static string LegendHorizontalPatchGap {
            get {
                return GetResourceString("LegendHorizontalPatchGap");
            }
        }
        
        public static string LegendHorizontalPatchGapTip {
            get {
                return GetResourceString("LegendHorizontalPatchGapTip");
            }
        }
        
        public static string LegendItemColumns {
            get {
                return GetResourceString("LegendItemColumns");
            }
        }
        
        public static string LegendItemColumnsTip {
            get {
                return GetResourceString("LegendItemColumnsTip");
            }
        }
        
        public static string LegendItemKeepTogether {
            get {
                return GetResourceString("LegendItemKeepTogether");
            }
        }
        
        public static string LegendItemKeepTogetherTip {
            get {
                return GetResourceString("LegendItemKeepTogetherTip");
            }
        }
        
        public static string LegendItemNewColumn {
            get {
                return GetResourceString("LegendItemNewColumn");
            }
        }
        
        public static string LegendItemNewColumnTip {
            get {
                return GetResourceString("LegendItemNewColumnTip");
            }
        }
        
        public static string LegendItemOptions {
            get {
                return GetResourceString("LegendItemOptions");
            }
        }
        
        public static string LegendItemPanelTip {
            get {
                return GetResourceString("LegendItemPanelTip");
            }
        }
        
        public static string LegendItems {
            get {
                return GetResourceString("LegendItems");
            }
        }
        
        public static string LegendLabelDescPatch {
            get {
                return GetResourceString("LegendLabelDescPatch");
            }
        }
        
        public static string LegendLabelPatchDesc {
            get {
                return GetResourceString("LegendLabelPatchDesc");
            }
        }
        
        public static string LegendLayerNameGap {
            get {
                return GetResourceString("LegendLayerNameGap");
            }
        }
        
        public static string LegendLayerNameGapTip {
            get {
                return GetResourceString("LegendLayerNameGapTip");
            }
        }
        
        public static string LegendLayerNameIndent {
            get {
                return GetResourceString("LegendLayerNameIndent");
            }
        }
        
        public static string LegendLayerNameIndentTip {
            get {
                return GetResourceString("LegendLayerNameIndentTip");
            }
        }
        
        public static string LegendOptions {
            get {
                return GetResourceString("LegendOptions");
            }
        }
        
        public static string LegendPatchDescLabel {
            get {
                return GetResourceString("LegendPatchDescLabel");
            }
        }
        
        public static string LegendPatchLabelDesc {
            get {
                return GetResourceString("LegendPatchLabelDesc");
            }
        }
        
        public static string LegendShowItemOptions {
            get {
                return GetResourceString("LegendShowItemOptions");
            }
        }
        
        public static string LegendShowItemOptionsTip {
            get {
                return GetResourceString("LegendShowItemOptionsTip");
            }
        }
        
        public static string LegendShowDefaultItemOptions {
            get {
                return GetResourceString("LegendShowDefaultItemOptions");
            }
        }
        
        public static string LegendShowDefaultItemOptionsTip {
            get {
                return GetResourceString("LegendShowDefaultItemOptionsTip");
            }
        }
        
        public static string LegendShowTitle {
            get {
                return GetResourceString("LegendShowTitle");
            }
        }
        
        public static string LegendTextGap {
            get {
                return GetResourceString("LegendTextGap");
            }
        }
        
        public static string LegendTextGapTip {
            get {
                return GetResourceString("LegendTextGapTip");
            }
        }
        
        public static string LegendTitle {
            get {
                return GetResourceString("LegendTitle");
            }
        }
        
        public static string LegendTitleGap {
            get {
                return GetResourceString("LegendTitleGap");
            }
        }
        
        public static string LegendTitleGapTip {
            get {
                return GetResourceString("LegendTitleGapTip");
            }
        }
        
        public static string LegendTitleTip {
            get {
                return GetResourceString("LegendTitleTip");
            }
        }
        
        public static string LegendVerticalItemGap {
            get {
                return GetResourceString("LegendVerticalItemGap");
            }
        }
        
        public static string LegendVerticalItemGapTip {
            get {
                return GetResourceString("LegendVerticalItemGapTip");
            }
        }
        
        public static string LegendVerticalPatchGap {
            get {
                return GetResourceString("LegendVerticalPatchGap");
            }
        }
        
        public static string LegendVerticalPatchGapTip {
            get {
                return GetResourceString("LegendVerticalPatchGapTip");
            }
        }
        
        public static string LegendWrapDescriptions {
            get {
                return GetResourceString("LegendWrapDescriptions");
            }
        }
        
        public static string LegendWrapDescriptionsTip {
            get {
                return GetResourceString("LegendWrapDescriptionsTip");
            }
        }
        
        public static string LegendWrapLabels {
            get {
                return GetResourceString("LegendWrapLabels");
            }
        }
        
        public static string LegendWrapLabelsTip {
            get {
                return GetResourceString("LegendWrapLabelsTip");
            }
        }
        
        public static string LegendWrapping {
            get {
                return GetResourceString("LegendWrapping");
            }
        }
        
        public static string Length {
            get {
                return GetResourceString("Length");
            }
        }
        
        public static string LineCenters {
            get {
                return GetResourceString("LineCenters");
            }
        }
        
        public static string LineElement {
            get {
                return GetResourceString("LineElement");
            }
        }
        
        public static string LineMidpoints {
            get {
                return GetResourceString("LineMidpoints");
            }
        }
        
        public static string LineNearest {
            get {
                return GetResourceString("LineNearest");
            }
        }
        
        public static string LineSymbolGallery {
            get {
                return GetResourceString("LineSymbolGallery");
            }
        }
        
        public static string Loading1 {
            get {
                return GetResourceString("Loading1");
            }
        }
        
        public static string LocationSettings {
            get {
                return GetResourceString("LocationSettings");
            }
        }
        
        public static string LocationUnits {
            get {
                return GetResourceString("LocationUnits");
            }
        }
        
        public static string Locked {
            get {
                return GetResourceString("Locked");
            }
        }
        
        public static string Locked1 {
            get {
                return GetResourceString("Locked1");
            }
        }
        
        public static string LockedHeight {
            get {
                return GetResourceString("LockedHeight");
            }
        }
        
        public static string LockedScale {
            get {
                return GetResourceString("LockedScale");
            }
        }
        
        public static string LockedText {
            get {
                return GetResourceString("LockedText");
            }
        }
        
        public static string LockedTip {
            get {
                return GetResourceString("LockedTip");
            }
        }
        
        public static string LockUnLockElement {
            get {
                return GetResourceString("LockUnLockElement");
            }
        }
        
        public static string Longitude {
            get {
                return GetResourceString("Longitude");
            }
        }
        
        public static string Longitude1 {
            get {
                return GetResourceString("Longitude1");
            }
        }
        
        public static string LongitudeIntervalToolTip {
            get {
                return GetResourceString("LongitudeIntervalToolTip");
            }
        }
        
        public static string LongitudeOf1st {
            get {
                return GetResourceString("LongitudeOf1st");
            }
        }
        
        public static string LongitudeOf2nd {
            get {
                return GetResourceString("LongitudeOf2nd");
            }
        }
        
        public static string LongitudeOfCenter {
            get {
                return GetResourceString("LongitudeOfCenter");
            }
        }
        
        public static string LongitudeOfOrigin {
            get {
                return GetResourceString("LongitudeOfOrigin");
            }
        }
        
        public static string LowerLeft {
            get {
                return GetResourceString("LowerLeft");
            }
        }
        
        public static string LowerLeft1 {
            get {
                return GetResourceString("LowerLeft1");
            }
        }
        
        public static string LowerMiddle {
            get {
                return GetResourceString("LowerMiddle");
            }
        }
        
        public static string LowerRight {
            get {
                return GetResourceString("LowerRight");
            }
        }
        
        public static string MagneticNorth {
            get {
                return GetResourceString("MagneticNorth");
            }
        }
        
        public static string MagneticNorthTip {
            get {
                return GetResourceString("MagneticNorthTip");
            }
        }
        
        public static string Major {
            get {
                return GetResourceString("Major");
            }
        }
        
        public static string MajorDivisions {
            get {
                return GetResourceString("MajorDivisions");
            }
        }
        
        public static string MajorIntervalLatitudeToolTip {
            get {
                return GetResourceString("MajorIntervalLatitudeToolTip");
            }
        }
        
        public static string MajorIntervalLongitudeToolTip {
            get {
                return GetResourceString("MajorIntervalLongitudeToolTip");
            }
        }
        
        public static string MakeColumnsSameWidth {
            get {
                return GetResourceString("MakeColumnsSameWidth");
            }
        }
        
        public static string MakeColumnsSameWidthTip {
            get {
                return GetResourceString("MakeColumnsSameWidthTip");
            }
        }
        
        public static string Map {
            get {
                return GetResourceString("Map");
            }
        }
        
        public static string MapConnection {
            get {
                return GetResourceString("MapConnection");
            }
        }
        
        public static string MapExtent {
            get {
                return GetResourceString("MapExtent");
            }
        }
        
        public static string MapFrameDisplayCenter {
            get {
                return GetResourceString("MapFrameDisplayCenter");
            }
        }
        
        public static string MapFrameDisplayConstraint {
            get {
                return GetResourceString("MapFrameDisplayConstraint");
            }
        }
        
        public static string MapFrameDisplayExtent {
            get {
                return GetResourceString("MapFrameDisplayExtent");
            }
        }
        
        public static string MapFrameDisplayLayer {
            get {
                return GetResourceString("MapFrameDisplayLayer");
            }
        }
        
        public static string MapFrameDisplayLinkedMapFrame {
            get {
                return GetResourceString("MapFrameDisplayLinkedMapFrame");
            }
        }
        
        public static string MapFrameDisplayMargin {
            get {
                return GetResourceString("MapFrameDisplayMargin");
            }
        }
        
        public static string MapFrameDisplayOptions {
            get {
                return GetResourceString("MapFrameDisplayOptions");
            }
        }
        
        public static string MapFrameDisplayPitch {
            get {
                return GetResourceString("MapFrameDisplayPitch");
            }
        }
        
        public static string MapFrameDisplayRoll {
            get {
                return GetResourceString("MapFrameDisplayRoll");
            }
        }
        
        public static string MapFrameDisplayRotation {
            get {
                return GetResourceString("MapFrameDisplayRotation");
            }
        }
        
        public static string MapFrameDisplayScale {
            get {
                return GetResourceString("MapFrameDisplayScale");
            }
        }
        
        public static string MapFrameDisplaySyncRotation {
            get {
                return GetResourceString("MapFrameDisplaySyncRotation");
            }
        }
        
        public static string MapFrameDisplayTip {
            get {
                return GetResourceString("MapFrameDisplayTip");
            }
        }
        
        public static string MapFrameElements {
            get {
                return GetResourceString("MapFrameElements");
            }
        }
        
        public static string MapFrameExtent {
            get {
                return GetResourceString("MapFrameExtent");
            }
        }
        
        public static string MapFrameLink {
            get {
                return GetResourceString("MapFrameLink");
            }
        }
        
        public static string MapFrameLinkToolTip {
            get {
                return GetResourceString("MapFrameLinkToolTip");
            }
        }
        
        public static string MapFrameNameTip {
            get {
                return GetResourceString("MapFrameNameTip");
            }
        }
        
        public static string MapFrameOptions {
            get {
                return GetResourceString("MapFrameOptions");
            }
        }
        
        public static string MapFrameOrder {
            get {
                return GetResourceString("MapFrameOrder");
            }
        }
        
        public static string MapFrameTip {
            get {
                return GetResourceString("MapFrameTip");
            }
        }
        
        public static string MapGridEmptyName {
            get {
                return GetResourceString("MapGridEmptyName");
            }
        }
        
        public static string MapGridUniqueName {
            get {
                return GetResourceString("MapGridUniqueName");
            }
        }
        
        public static string MapMetadata {
            get {
                return GetResourceString("MapMetadata");
            }
        }
        
        public static string MapName {
            get {
                return GetResourceString("MapName");
            }
        }
        
        public static string MapSeries {
            get {
                return GetResourceString("MapSeries");
            }
        }
        
        public static string MapSeriesField {
            get {
                return GetResourceString("MapSeriesField");
            }
        }
        
        public static string MapSeriesFirstTip {
            get {
                return GetResourceString("MapSeriesFirstTip");
            }
        }
        
        public static string MapSeriesLastTip {
            get {
                return GetResourceString("MapSeriesLastTip");
            }
        }
        
        public static string MapSeriesLayerToolTip {
            get {
                return GetResourceString("MapSeriesLayerToolTip");
            }
        }
        
        public static string MapSeriesLink {
            get {
                return GetResourceString("MapSeriesLink");
            }
        }
        
        public static string MapSeriesLinkToolTip {
            get {
                return GetResourceString("MapSeriesLinkToolTip");
            }
        }
        
        public static string MapSeriesNextTip {
            get {
                return GetResourceString("MapSeriesNextTip");
            }
        }
        
        public static string MapSeriesPrevTip {
            get {
                return GetResourceString("MapSeriesPrevTip");
            }
        }
        
        public static string MapSeriesRefreshTip {
            get {
                return GetResourceString("MapSeriesRefreshTip");
            }
        }
        
        public static string MapSurround {
            get {
                return GetResourceString("MapSurround");
            }
        }
        
        public static string MapSurroundOptions {
            get {
                return GetResourceString("MapSurroundOptions");
            }
        }
        
        public static string MapSurrounds {
            get {
                return GetResourceString("MapSurrounds");
            }
        }
        
        public static string MapUnits {
            get {
                return GetResourceString("MapUnits");
            }
        }
        
        public static string Margin {
            get {
                return GetResourceString("Margin");
            }
        }
        
        public static string MarginMapUnits {
            get {
                return GetResourceString("MarginMapUnits");
            }
        }
        
        public static string MarginMapUnitsTip {
            get {
                return GetResourceString("MarginMapUnitsTip");
            }
        }
        
        public static string MarginPageUnits {
            get {
                return GetResourceString("MarginPageUnits");
            }
        }
        
        public static string MarginPageUnitsTip {
            get {
                return GetResourceString("MarginPageUnitsTip");
            }
        }
        
        public static string MarginPercent {
            get {
                return GetResourceString("MarginPercent");
            }
        }
        
        public static string MarginPercentTip {
            get {
                return GetResourceString("MarginPercentTip");
            }
        }
        
        public static string MarginSize {
            get {
                return GetResourceString("MarginSize");
            }
        }
        
        public static string MarginSizeTip {
            get {
                return GetResourceString("MarginSizeTip");
            }
        }
        
        public static string MarginTip {
            get {
                return GetResourceString("MarginTip");
            }
        }
        
        public static string MarginUnits {
            get {
                return GetResourceString("MarginUnits");
            }
        }
        
        public static string MarginUnitsTip {
            get {
                return GetResourceString("MarginUnitsTip");
            }
        }
        
        public static string Match {
            get {
                return GetResourceString("Match");
            }
        }
        
        public static string MatchHeader {
            get {
                return GetResourceString("MatchHeader");
            }
        }
        
        public static string MatchTip {
            get {
                return GetResourceString("MatchTip");
            }
        }
        
        public static string Metadata {
            get {
                return GetResourceString("Metadata");
            }
        }
        
        public static string Meters {
            get {
                return GetResourceString("Meters");
            }
        }
        
        public static string MiddleLeft {
            get {
                return GetResourceString("MiddleLeft");
            }
        }
        
        public static string MiddleRight {
            get {
                return GetResourceString("MiddleRight");
            }
        }
        
        public static string Miles {
            get {
                return GetResourceString("Miles");
            }
        }
        
        public static string Millimeters {
            get {
                return GetResourceString("Millimeters");
            }
        }
        
        public static string MinFontSize {
            get {
                return GetResourceString("MinFontSize");
            }
        }
        
        public static string MinFontSizeTip {
            get {
                return GetResourceString("MinFontSizeTip");
            }
        }
        
        public static string Minor {
            get {
                return GetResourceString("Minor");
            }
        }
        
        public static string MinorIntervalLatitudeToolTip {
            get {
                return GetResourceString("MinorIntervalLatitudeToolTip");
            }
        }
        
        public static string MinorIntervalLongitudeToolTip {
            get {
                return GetResourceString("MinorIntervalLongitudeToolTip");
            }
        }
        
        public static string MoveGridElementDown {
            get {
                return GetResourceString("MoveGridElementDown");
            }
        }
        
        public static string MoveGridElementUp {
            get {
                return GetResourceString("MoveGridElementUp");
            }
        }
        
        public static string MultipleExtentIndicators {
            get {
                return GetResourceString("MultipleExtentIndicators");
            }
        }
        
        public static string MultipleGrids {
            get {
                return GetResourceString("MultipleGrids");
            }
        }
        
        public static string MultipleLegendItems {
            get {
                return GetResourceString("MultipleLegendItems");
            }
        }
        
        public static string Name {
            get {
                return GetResourceString("Name");
            }
        }
        
        public static string Name1 {
            get {
                return GetResourceString("Name1");
            }
        }
        
        public static string Name2 {
            get {
                return GetResourceString("Name2");
            }
        }
        
        public static string NameField {
            get {
                return GetResourceString("NameField");
            }
        }
        
        public static string NameFieldTip {
            get {
                return GetResourceString("NameFieldTip");
            }
        }
        
        public static string NameFilter {
            get {
                return GetResourceString("NameFilter");
            }
        }
        
        public static string NameFilterTip {
            get {
                return GetResourceString("NameFilterTip");
            }
        }
        
        public static string NauticalMiles {
            get {
                return GetResourceString("NauticalMiles");
            }
        }
        
        public static string NavigateMapSeries {
            get {
                return GetResourceString("NavigateMapSeries");
            }
        }
        
        public static string NavigationToolToolTip {
            get {
                return GetResourceString("NavigationToolToolTip");
            }
        }
        
        public static string NewGuide {
            get {
                return GetResourceString("NewGuide");
            }
        }
    }
}
