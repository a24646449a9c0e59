/*
 * Holds compile-time identifiers and numbers for the layout code: ids for dock panes, panes,
 * tools, context menus, property pages, property sheets and tabs, state and condition ids,
 * settings keys, property names, element type names, clipboard format names and unit conversion
 * factors. Nothing here runs. Every member is a const, so each use is replaced by its literal
 * value when the code that uses it is compiled. Most ids share the "esri_layouts_" prefix, and a
 * few sit under "esri_mapping_", "esri_reports_" or "esri_core_". Because the ids are plain
 * strings, a wrong value still compiles and only fails when a match is made at run time, and some
 * members share one value on purpose or by pattern.
 */
namespace ArcGIS.Desktop.Internal.Layouts
{
  static partial class Constants
  {
    /// <summary>
    /// LayoutType and Layout hold the same text, "Layout", so a comparison against either gives the
    /// same answer; editing only one of them makes them diverge.
    /// </summary>
    internal const string LayoutType = "Layout";
    internal const string Layout = "Layout";
    /// <summary>
    /// Unlike the two constants above, this id is lower case with an underscore, so it cannot stand
    /// in for them in a comparison.
    /// </summary>
    internal const string LayoutTypeID = "cim_layout";

    /// <summary>
    /// The dock pane ids below are exact strings, and only their values matter. Renaming a constant
    /// is harmless, but changing a value changes the id that every user of the constant passes on.
    /// </summary>
    internal const string ElementDockPane = "esri_layouts_elementDockPane";
    internal const string ExportDockPane = "esri_layouts_exportDockPane";
    internal const string SpellCheckDockPane = "esri_layouts_spellCheckDockPane";
    internal const string PrintDockPane = "esri_layouts_printDockPane";

    /// <summary>
    /// The two format names differ, so data tagged with one is never matched by a lookup for the
    /// other.
    /// </summary>
    internal const string Elements_ClipboardFormatString = "ArcGIS Layout Element";
    internal const string MapGraphics_ClipboardFormatString = "ArcGIS Map Graphics";
    
    /// <summary>
    /// A point is 1/72 inch. For example, a 2-inch width is 2 × 72 = 144 points, and 144 points is
    /// 144 / 72 = 2 inches.
    /// </summary>
    internal const double PointsPerInch = 72.0;
    /// <summary>
    /// To convert centimeters to points, divide by this value and then multiply by PointsPerInch.
    /// For example, 5.08 cm / 2.54 = 2 in, and 2 × 72 = 144 pt.
    /// </summary>
    internal const double CentimetersPerInch = 2.54;
    /// <summary>
    /// Equals CentimetersPerInch × MillimetersPerCentimeter (2.54 × 10 = 25.4), so converting
    /// millimeters directly and converting through centimeters agree. For example, 10 mm / 25.4 ≈
    /// 0.3937 in ≈ 28.35 pt.
    /// </summary>
    internal const double MillimetersPerInch = 25.4;
    /// <summary>
    /// Scales centimeters to millimeters directly: 3 cm × 10 = 30 mm, the same as 3 / 2.54 × 25.4.
    /// </summary>
    internal const double MillimetersPerCentimeter = 10.0;

    /// <summary>
    /// The module id is the bare prefix that most other ids in this class extend with an underscore
    /// and a suffix.
    /// </summary>
    internal const string ModuleID = "esri_layouts";
    /// <summary>
    /// The pane id follows the same "esri_layouts_" pattern as the dock pane ids, but its constant
    /// name has no "DockPane" suffix.
    /// </summary>
    internal const string LayoutPaneID = "esri_layouts_layoutPane";

    /// <summary>
    /// The state ids below are single strings each. Code that sets a state and code that tests it
    /// must use the same constant, or the same exact text, to refer to one state.
    /// </summary>
    internal const string DefaultMapFrameExistsStateID = "esri_layouts_defaultMapFrameExists";
    internal const string DefaultMapFrameNotEmptyStateID = "esri_layouts_defaultMapFrameNotEmpty";
    /// <summary>
    /// The value ends in "State" while most sibling values do not, so the value cannot be rebuilt
    /// from the constant name by pattern.
    /// </summary>
    internal const string MapSeriesDefinedStateID = "esri_layouts_mapSeriesDefinedState";
    internal const string MapFrameActivatedStateID = "esri_layouts_mapFrameActivated";
    /// <summary>
    /// SelectedElementOrPartsStateID and SelectedElementsStateID have distinct values, so they name
    /// two separate states even though their names overlap.
    /// </summary>
    internal const string SelectedElementOrPartsStateID = "esri_layouts_selectedElementOrParts";
    internal const string SelectedElementsStateID = "esri_layouts_selectedElements";
    internal const string SingleElementSelectedStateID = "esri_layouts_singleElementSelected";
    internal const string MultipleSelectedElementsStateID = "esri_layouts_multipleSelectedElements";
    /// <summary>
    /// The two values differ only in "Level" versus "Layer" and keep camel case inside the suffix
    /// ("multiLevel", "multiLayer"), while the constant names use "Multilevel" and "Multilayer".
    /// </summary>
    internal const string MultilevelSelectionStateID = "esri_layouts_multiLevelSelection";
    internal const string MultilayerSelectionStateID = "esri_layouts_multiLayerSelection";
    internal const string SelectedGroupElementsStateID = "esri_layouts_selectedGroupElements";
    internal const string SelectedMapSurroundsStateID = "esri_layouts_selectedMapSurrounds";

    /// <summary>
    /// The context menu ids below each end in "ContextMenu". Several values add a word the constant
    /// name lacks, for example "textElementContextMenu" for TextContextMenuID and
    /// "groupElementContextMenu" for GroupContextMenuID, so search by value, not by name.
    /// </summary>
    internal const string GuideContextMenuID = "esri_layouts_guideContextMenu";
    internal const string ElementContextMenuID = "esri_layouts_elementContextMenu";
    internal const string MapGraphicContextMenuID = "esri_layouts_mapGraphicContextMenu";
    internal const string TableFrameContextMenuID = "esri_layouts_tableFrameContextMenu";
    internal const string TableFrameFieldContextMenuID = "esri_layouts_tableFrameFieldContextMenu";
    internal const string LegendItemContextMenuID = "esri_layouts_legendItemContextMenu";
    internal const string LegendContextMenuID = "esri_layouts_legendContextMenu";
    internal const string MapFrameContextMenuID = "esri_layouts_mapFrameContextMenu";
    internal const string ExtentIndicatorContextMenuID = "esri_layouts_extentIndicatorContextMenu";
    internal const string GridContextMenuID = "esri_layouts_gridContextMenu";
    internal const string TextContextMenuID = "esri_layouts_textElementContextMenu";
    internal const string MapTextContextMenuID = "esri_layouts_mapTextContextMenu";
    internal const string ChartContextMenuID = "esri_layouts_chartContextMenu";
    internal const string GroupContextMenuID = "esri_layouts_groupElementContextMenu";
    internal const string MapSeriesPageContextMenuID = "esri_layouts_mapSeriesPageContextMenu";
    internal const string MapSeriesGroupContextMenuID = "esri_layouts_mapSeriesGroupContextMenu";
    internal const string LayoutContextMenuID = "esri_layouts_layoutContextMenu";
    internal const string MapSeriesContextMenuID = "esri_layouts_mapSeriesContextMenu";
    internal const string CategoryContextMenuID = "esri_layouts_categoryContextMenu";

    /// <summary>
    /// This tool id sits under "esri_mapping_" rather than "esri_layouts_", and its value says
    /// "explore" while the constant name says "MapNav".
    /// </summary>
    internal const string MapNavTool = "esri_mapping_exploreTool";
    /// <summary>
    /// The value names the rectangle variant of selection ("selectByRectangleTool").
    /// ReportSelectTool further down has the same suffix under a different prefix, so the two are
    /// distinct ids.
    /// </summary>
    internal const string SelectTool = "esri_layouts_selectByRectangleTool";
    internal const string InlineEditTool = "esri_layouts_inlineEditTool";
    internal const string EditVerticesTool = "esri_layouts_editVerticesTool";

    /// <summary>
    /// The creation tool ids below follow "esri_layouts_new" plus a shape or element name plus
    /// "Tool". Each value appears once in this block, so each tool id is unique here.
    /// </summary>
    internal const string NewPointTool = "esri_layouts_newPointTool";
    internal const string NewLineTool = "esri_layouts_newLineTool";
    internal const string NewOpenLassoTool = "esri_layouts_newOpenLassoTool";
    internal const string NewRectangleTool = "esri_layouts_newRectangleTool";
    internal const string NewPolygonTool = "esri_layouts_newPolygonTool";
    internal const string NewLassoTool = "esri_layouts_newLassoTool";
    internal const string NewEllipseTool = "esri_layouts_newEllipseTool";
    internal const string NewPointTextTool = "esri_layouts_newPointTextTool";
    internal const string NewSplinedTextTool = "esri_layouts_newSplinedTextTool";
    internal const string NewDynamicTextTool = "esri_layouts_newDynamicTextTool";
    internal const string NewRectangleParagraphTool = "esri_layouts_newRectangleParagraphTool";
    /// <summary>
    /// The constant name is spelled "Polyon", but the value reads "newPolygonParagraphTool". Code
    /// must refer to the constant by this exact name.
    /// </summary>
    internal const string NewPolyonParagraphTool = "esri_layouts_newPolygonParagraphTool";
    internal const string NewCircleParagraphTool = "esri_layouts_newCircleParagraphTool";
    internal const string NewEllipseParagraphTool = "esri_layouts_newEllipseParagraphTool";
    internal const string NewNorthArrowTool = "esri_layouts_newNorthArrowTool";
    internal const string NewScaleBarTool = "esri_layouts_newScaleBarTool";
    internal const string NewLegendTool = "esri_layouts_newLegendTool";
    internal const string NewTableFrameTool = "esri_layouts_newTableFrameTool";
    internal const string NewChartFrameTool = "esri_layouts_newChartFrameTool";
    /// <summary>
    /// The value is "newMeterReferenceTool", without the "Guide" that the constant name includes.
    /// </summary>
    internal const string NewMeterReferenceGuideTool = "esri_layouts_newMeterReferenceTool";
    internal const string NewElevationGuideBarTool = "esri_layouts_newElevationGuideBarTool";
    internal const string NewPictureRectangleTool = "esri_layouts_newPictureRectangleTool";
    internal const string NewDynamicPictureRectangleTool = "esri_layouts_newDynamicPictureRectangleTool";
    internal const string NewMapFrameRectangleTool = "esri_layouts_newMapFrameRectangleTool";
    internal const string NewSlopeGuideTool = "esri_layouts_newSlopeGuideTool";
    internal const string NewProductFeatureGuideTool = "esri_layouts_newProductFeatureGuideTool";
    internal const string NewAutoTextTool = "esri_layouts_newAutoTextTool";
    internal const string NewProductGridStreetIndexTool = "esri_layouts_newProductGridStreetIndexTool";
    internal const string NewGlossaryTableTool = "esri_layouts_newGlossaryTableTool";
    /// <summary>
    /// This is the only tool id here under "esri_reports_", so it never equals SelectTool even
    /// though both end in "selectByRectangleTool".
    /// </summary>
    internal const string ReportSelectTool = "esri_reports_selectByRectangleTool";
    /// <summary>
    /// Set apart from the other state ids near the top of the class, this constant holds a distinct
    /// value of its own, "selectionIsSingleGroup".
    /// </summary>
    internal const string SelectionIsSingleGroupStateID = "esri_layouts_selectionIsSingleGroup";
    internal const string SubElementWholeID = "esri_layouts_subElementWhole";
    /// <summary>
    /// This value has no "esri_" prefix and is plain Pascal-case text, like the property name
    /// constants further down, not like the ids around it.
    /// </summary>
    internal const string ActivatedMapFrame = "ActivatedMapFrame";
    internal const string InlineEditingID = "esri_layouts_inlineEditing";
    internal const string AutoTextToolContextMenuID = "esri_layouts_autoTextToolContextMenu";
    internal const string NewDualScaleBarTool = "esri_layouts_newDualScaleBarTool";
    internal const string SelectedDualScaleBarPartStateID = "esri_layouts_selectedDualScaleBarPart";
    /// <summary>
    /// The value capitalizes "DualScaleBarPart" after the prefix, while the neighbouring ids use a
    /// lower-case first letter, so retyping it by pattern gives different text.
    /// </summary>
    internal const string DualScaleBarPartContextMenuID = "esri_layouts_DualScaleBarPartContextMenu";

    /// <summary>
    /// The value includes "View" ("activeLayoutViewPaused"), which the constant name omits.
    /// </summary>
    internal const string ActiveLayoutPausedStateID = "esri_layouts_activeLayoutViewPaused";

    /// <summary>
    /// This dock pane id is under "esri_core_", not "esri_layouts_", unlike the dock pane ids near
    /// the top.
    /// </summary>
    internal const string ContentsDockPane = "esri_core_contentsDockPane";

    /// <summary>
    /// The property page ids below are each distinct. Several pairs differ only by the element they
    /// name (for example, element, map frame and north arrow size pages), so picking the wrong
    /// constant still compiles and simply targets another page.
    /// </summary>
    internal const string LayoutGeneralPageID = "esri_layouts_generalLayoutProperties";
    internal const string LayoutPageSetupPageID = "esri_layouts_layoutSetupPage";
    internal const string LayoutMapSeriesPageID = "esri_layouts_mapSeriesPage";
    internal const string ElementGeneralPageID = "esri_layouts_elementGeneralPage";
    internal const string ElementSizePageID = "esri_layouts_elementSizePage";
    internal const string MapFrameSizePageID = "esri_layouts_mapFrameSizePage";
    internal const string NorthArrowSizePageID = "esri_layouts_northArrowSizePage";
    /// <summary>
    /// Unlike its siblings, this constant name ends in "ID" without "Page", but the value still
    /// ends in "Page".
    /// </summary>
    internal const string ElementPositionID = "esri_layouts_elementPositionPage";
    internal const string MapFramePositionPageID = "esri_layouts_mapFramePositionPage";
    internal const string NorthArrowPositionPageID = "esri_layouts_northArrowPositionPage";
    internal const string MapFrameGeneralPageID = "esri_layouts_mapFrameGeneralPage";
    internal const string MapSurroundGeneralPageID = "esri_layouts_mapSurroundGeneralPage";
    internal const string NorthArrowGeneralPageID = "esri_layouts_northArrowGeneralPage";
    internal const string TextAndGraphicsPageID = "esri_layouts_textAndGraphicsPage";
    /// <summary>
    /// The property sheet ids below end in "PropertySheet". MapFrameMultiPropertySheetID
    /// capitalizes "MapFrameMulti" in its value, unlike the lower-case start used by the others.
    /// </summary>
    internal const string LayoutPropertySheetID = "esri_layouts_propertySheet";
    internal const string MapFramePropertySheetID = "esri_layouts_mapFramePropertySheet";
    internal const string MapFrameMultiPropertySheetID = "esri_layouts_MapFrameMultiPropertySheet";
    /// <summary>
    /// This property sheet id is under "esri_core_", and its value says "options" rather than
    /// "backstage".
    /// </summary>
    internal const string BackstagePropertySheetID = "esri_core_optionsPropertySheet";
    
    /// <summary>
    /// The property name strings below are bare member names without a prefix. Layout_Name and
    /// Element_Name both hold "Name", so a test against either matches the same text.
    /// </summary>
    internal const string Layout_Name = "Name";
    internal const string Elements = "Elements";
    internal const string Element_Name = "Name";
    /// <summary>
    /// The value "IsVisible" differs from the constant suffix "Visible", and the same is true for
    /// "IsExpanded" in the next constant, so a name match must use the value.
    /// </summary>
    internal const string Element_Visible = "IsVisible";
    internal const string Element_Expanded = "IsExpanded";
    internal const string Element_Locked = "Locked";
    internal const string Element_LockEnabled = "LockEnabled";
    internal const string Element_LockOpacity = "LockOpacity";
    /// <summary>
    /// The map frame and layout view names below are also plain Pascal-case strings, distinct from
    /// one another.
    /// </summary>
    internal const string MapFrame_MapPath = "MapPath";
    internal const string MapFrame_MapViewInternals = "MapViewInternals";
    internal const string LayoutView_DefaultMapFrame = "DefaultMapFrame";
    internal const string LayoutView_ZoomReadout = "ZoomReadout";
    internal const string LayoutView_IsDrawing = "IsDrawing";

    /// <summary>
    /// The geometry and layout property names below are Pascal-case strings.
    /// WidthPercentageProperty and HeightPercentageProperty are separate values from WidthProperty
    /// and HeightProperty, so a match on "Width" does not also match "WidthPercentage" when
    /// compared as whole strings.
    /// </summary>
    internal const string MapFrameProperty = "MapFrame";
    internal const string MapProperty = "Map";
    internal const string RotationProperty = "Rotation";
    internal const string CalibrationAngleProperty = "CalibrationAngle";
    internal const string CalculatedAngleProperty = "CalculatedAngle";
    internal const string WidthProperty = "Width";
    internal const string HeightProperty = "Height";
    internal const string WidthPercentageProperty = "WidthPercentage";
    internal const string HeightPercentageProperty = "HeightPercentage";
    internal const string XProperty = "X";
    internal const string YProperty = "Y";
    /// <summary>
    /// These two constant names lack the "Property" suffix of their neighbours, but their values
    /// follow the same bare-name form.
    /// </summary>
    internal const string LabelWidth = "LabelWidth";
    internal const string DescriptionWidth = "DescriptionWidth";

    /// <summary>
    /// These three constants are public while the others are internal. The class itself has no
    /// access modifier and so is internal, which means they still reach no further than the
    /// assembly and any friend assemblies.
    /// </summary>
    public const string AnchorProperty = "Anchor";
    /// <summary>
    /// The value adds "Checked" ("AspectRatioChecked"), which the constant name does not include.
    /// </summary>
    public const string AspectRatioProperty = "AspectRatioChecked";
    public const string AlternativeColorManagedPatchesLoaded = "AlternativeColorManagedPatchesLoaded";

    /// <summary>
    /// The settings keys below are bare Pascal-case names. LayoutSettingsDefaultText holds
    /// "DefaultText", the same text as DefaultTextType further down, so the two compare equal.
    /// </summary>
    internal const string LayoutSettings = "LayoutSettings";
    internal const string LayoutSettingsDefaultPointSymbol = "DefaultPointSymbol";
    internal const string LayoutSettingsDefaultLineSymbol = "DefaultLineSymbol";
    internal const string LayoutSettingsDefaultPolygonSymbol = "DefaultPolygonSymbol";
    internal const string LayoutSettingsDefaultTextSymbol = "DefaultTextSymbol";
    internal const string LayoutSettingsDefaultText = "DefaultText";
    internal const string LayoutSettingsDefaultFrameBorderSymbol = "DefaultFrameBorderSymbol";
    internal const string LayoutSettingsDefaultNorthArrowStyle = "DefaultNorthArrowStyle";
    internal const string LayoutSettingsDefaultScaleBarStyle = "DefaultScaleBarStyle";
    /// <summary>
    /// These two keys begin with "DDP" in both name and value, unlike the "LayoutSettings" names
    /// around them, and they hold "DDPLayoutURIs" and "DDPSettings".
    /// </summary>
    internal const string DDPExportSettingsDDPLayoutURIs = "DDPLayoutURIs";
    internal const string DDPExportSettingsDDPSettings = "DDPSettings";
    internal const string LayoutSettingsTocState = "TocState";
    /// <summary>
    /// The value "LatLongSettings" drops the "EditControl" part of the constant name.
    /// </summary>
    internal const string LatLongEditControlSettings = "LatLongSettings";

    /// <summary>
    /// The element type names below are full dotted type names. Most are under
    /// "ArcGIS.Desktop.Layouts", and several are under "ArcGIS.Desktop.Internal.Layouts", so the
    /// namespace is part of the match.
    /// </summary>
    internal const string ElementType = "ArcGIS.Desktop.Layouts.Element";
    internal const string GroupElementType = "ArcGIS.Desktop.Layouts.GroupElement";
    internal const string PointElementType = "ArcGIS.Desktop.Layouts.PointElement";
    internal const string LineElementType = "ArcGIS.Desktop.Layouts.LineElement";
    internal const string LineArrowElementType = "ArcGIS.Desktop.Layouts.LineArrowElement";
    internal const string BlockArrowElementType = "ArcGIS.Desktop.Layouts.BlockArrowElement";
    internal const string PolygonElementType = "ArcGIS.Desktop.Layouts.PolygonElement";
    internal const string TextElementType = "ArcGIS.Desktop.Layouts.TextElement";
    internal const string ParagraphElementType = "ArcGIS.Desktop.Layouts.ParagraphElement";
    internal const string PictureElementType = "ArcGIS.Desktop.Layouts.PictureElement";
    internal const string FrameElementType = "ArcGIS.Desktop.Layouts.FrameElement";
    internal const string MapSurroundType = "ArcGIS.Desktop.Layouts.MapSurround";
    internal const string NorthArrowType = "ArcGIS.Desktop.Layouts.NorthArrow";
    internal const string ScaleLineType = "ArcGIS.Desktop.Layouts.ScaleLine";
    internal const string ScaleBarType = "ArcGIS.Desktop.Layouts.ScaleBar";
    internal const string LegendType = "ArcGIS.Desktop.Layouts.Legend";
    internal const string MapFrameType = "ArcGIS.Desktop.Layouts.MapFrame";
    internal const string ChartFrameType = "ArcGIS.Desktop.Layouts.ChartFrame";
    internal const string TableFrameType = "ArcGIS.Desktop.Layouts.TableFrame";
    /// <summary>
    /// This value is under the Internal namespace, like TopoNorthArrowType, SlopeGuideType,
    /// ProductFeatureGuideType, AviationNorthArrowType, CruisingAltitudeDiagramType and
    /// AviationVerticalScaleBar.
    /// </summary>
    internal const string MeterReferenceGuideType = "ArcGIS.Desktop.Internal.Layouts.MeterReferenceGuide";
    internal const string ElevationGuideBarType = "ArcGIS.Desktop.Layouts.ElevationGuideBar";
    /// <summary>
    /// Unlike the other type names, this value is not a dotted type name. It holds only
    /// "DefaultText".
    /// </summary>
    internal const string DefaultTextType = "DefaultText";
    internal const string TopoNorthArrowType = "ArcGIS.Desktop.Internal.Layouts.TopoNorthArrow";
    /// <summary>
    /// The value ends in "ProfileFrame" rather than "TerrainObstacleProfile", so it matches a type
    /// of that other name.
    /// </summary>
    internal const string TerrainObstacleProfileType = "ArcGIS.Desktop.Internal.Layouts.ProfileFrame";
    internal const string SlopeGuideType = "ArcGIS.Desktop.Internal.Layouts.SlopeGuide";
    internal const string ProductFeatureGuideType = "ArcGIS.Desktop.Internal.Layouts.ProductFeatureGuide";
    /// <summary>
    /// The value ends in "AttachmentFrame" while the constant name says "AttachmentElement".
    /// </summary>
    internal const string AttachmentElementType = "ArcGIS.Desktop.Layouts.AttachmentFrame";
    internal const string AviationNorthArrowType = "ArcGIS.Desktop.Internal.Layouts.AviationNorthArrow";
    internal const string CruisingAltitudeDiagramType = "ArcGIS.Desktop.Internal.Layouts.CruisingAltitudeDiagram";
    /// <summary>
    /// This constant name lacks the "Type" suffix its neighbours carry, but its value is still a
    /// full dotted type name.
    /// </summary>
    internal const string AviationVerticalScaleBar = "ArcGIS.Desktop.Internal.Layouts.AviationVerticalScaleBar";
    internal const string ProductGridStreetIndexType = "ArcGIS.Desktop.Layouts.ProductGridStreetIndex";
    internal const string GlossaryTableType = "ArcGIS.Desktop.Layouts.GlossaryTable";
    internal const string DualScaleLineType = "ArcGIS.Desktop.Layouts.DualScaleLine";
    internal const string DualScaleBarType = "ArcGIS.Desktop.Layouts.DualScaleBar";

    /// <summary>
    /// The condition ids below each end in "Condition" and hold one id per element kind or
    /// sub-part, such as background, border, shadow, line, polygon and text.
    /// </summary>
    internal const string PointCondition = "esri_layouts_pointCondition";
    internal const string LineCondition = "esri_layouts_lineCondition";
    internal const string LineArrowCondition = "esri_layouts_lineArrowCondition";
    internal const string ArrowheadCondition = "esri_layouts_arrowheadCondition";
    internal const string PolygonCondition = "esri_layouts_polygonCondition";
    internal const string TextCondition = "esri_layouts_textCondition";
    internal const string ParagraphCondition = "esri_layouts_paragraphCondition";
    internal const string ParagraphBackgroundCondition = "esri_layouts_paragraphBackgroundCondition";
    internal const string ParagraphBorderCondition = "esri_layouts_paragraphBorderCondition";
    internal const string ParagraphShadowCondition = "esri_layouts_paragraphShadowCondition";
    internal const string PictureCondition = "esri_layouts_pictureCondition";
    internal const string PictureBackgroundCondition = "esri_layouts_pictureBackgroundCondition";
    internal const string PictureBorderCondition = "esri_layouts_pictureBorderCondition";
    internal const string PictureShadowCondition = "esri_layouts_pictureShadowCondition";
    internal const string AttachmentCondition = "esri_layouts_attachmentCondition";
    internal const string AttachmentBackgroundCondition = "esri_layouts_attachmentBackgroundCondition";
    internal const string AttachmentBorderCondition = "esri_layouts_attachmentBorderCondition";
    internal const string AttachmentShadowCondition = "esri_layouts_attachmentShadowCondition";
    internal const string ChartCondition = "esri_layouts_chartCondition";
    internal const string ChartBackgroundCondition = "esri_layouts_chartBackgroundCondition";
    internal const string ChartBorderCondition = "esri_layouts_chartBorderCondition";
    internal const string ChartShadowCondition = "esri_layouts_chartShadowCondition";
    internal const string TableFrameCondition = "esri_layouts_tableFrameCondition";
    internal const string TableFrameBackgroundCondition = "esri_layouts_tableFrameBackgroundCondition";
    internal const string TableFrameBorderCondition = "esri_layouts_tableFrameBorderCondition";
    internal const string TableFrameShadowCondition = "esri_layouts_tableFrameShadowCondition";
    internal const string TableFrameLineCondition = "esri_layouts_tableFrameLineCondition";
    internal const string TableFramePolygonCondition = "esri_layouts_tableFramePolygonCondition";
    internal const string TableFrameFieldCondition = "esri_layouts_tableFrameFieldCondition";
    internal const string TableFrameFieldPolygonCondition = "esri_layouts_tableFrameFieldPolygonCondition";
    internal const string TableFrameFieldLineCondition = "esri_layouts_tableFrameFieldLineCondition";
    /// <summary>
    /// The group condition ids below add point, line and polygon variants alongside background,
    /// border and shadow, and each of them has a value distinct from the others.
    /// </summary>
    internal const string GroupCondition = "esri_layouts_groupCondition";
    internal const string GroupPointCondition = "esri_layouts_groupPointCondition";
    internal const string GroupLineCondition = "esri_layouts_groupLineCondition";
    internal const string GroupPolygonCondition = "esri_layouts_groupPolygonCondition";
    internal const string GroupBackgroundCondition = "esri_layouts_groupBackgroundCondition";
    internal const string GroupBorderCondition = "esri_layouts_groupBorderCondition";
    internal const string GroupShadowCondition = "esri_layouts_groupShadowCondition";

    /// <summary>
    /// The multi-element ids for point, line and polygon use "multiElement" in their values, as
    /// their names suggest.
    /// </summary>
    internal const string MultiElementCondition = "esri_layouts_multiElementCondition";
    internal const string MultiElementPointCondition = "esri_layouts_multiElementPointCondition";
    internal const string MultiElementLineCondition = "esri_layouts_multiElementLineCondition";
    internal const string MultiElementPolygonCondition = "esri_layouts_multiElementPolygonCondition";
    /// <summary>
    /// These three values use "multiFrame", not "multiElement". They are identical to
    /// MultiFrameBackgroundCondition, MultiFrameBorderCondition and MultiFrameShadowCondition
    /// below, so each pair compares equal.
    /// </summary>
    internal const string MultiElementBackgroundCondition = "esri_layouts_multiFrameBackgroundCondition";
    internal const string MultiElementBorderCondition = "esri_layouts_multiFrameBorderCondition";
    internal const string MultiElementShadowCondition = "esri_layouts_multiFrameShadowCondition";

    /// <summary>
    /// The north arrow ids add a point variant beside the usual background, border and shadow ids.
    /// The scale bar ids after them add line and polygon variants instead.
    /// </summary>
    internal const string NorthArrowCondition = "esri_layouts_northArrowCondition";
    internal const string NorthArrowPointCondition = "esri_layouts_northArrowPointCondition";
    internal const string NorthArrowBackgroundCondition = "esri_layouts_northArrowBackgroundCondition";
    internal const string NorthArrowBorderCondition = "esri_layouts_northArrowBorderCondition";
    internal const string NorthArrowShadowCondition = "esri_layouts_northArrowShadowCondition";
    internal const string ScaleBarCondition = "esri_layouts_scaleBarCondition";
    internal const string ScaleBarLineCondition = "esri_layouts_scaleBarLineCondition";
    internal const string ScaleBarPolygonCondition = "esri_layouts_scaleBarPolygonCondition";
    internal const string ScaleBarBackgroundCondition = "esri_layouts_scaleBarBackgroundCondition";
    internal const string ScaleBarBorderCondition = "esri_layouts_scaleBarBorderCondition";
    internal const string ScaleBarShadowCondition = "esri_layouts_scaleBarShadowCondition";
    internal const string LegendCondition = "esri_layouts_legendCondition";
    internal const string LegendItemCondition = "esri_layouts_legendItemCondition";
    internal const string LegendBackgroundCondition = "esri_layouts_legendBackgroundCondition";
    internal const string LegendBorderCondition = "esri_layouts_legendBorderCondition";
    internal const string LegendShadowCondition = "esri_layouts_legendShadowCondition";
    internal const string MapFrameCondition = "esri_layouts_mapFrameCondition";
    internal const string MapFrameBackgroundCondition = "esri_layouts_mapFrameBackgroundCondition";
    internal const string MapFrameBorderCondition = "esri_layouts_mapFrameBorderCondition";
    internal const string MapFrameShadowCondition = "esri_layouts_mapFrameShadowCondition";
    /// <summary>
    /// The extent indicator ids split the leader into separate line and polygon conditions, and the
    /// map grid ids below split into line, point, label and polygon conditions.
    /// </summary>
    internal const string ExtentIndicatorCondition = "esri_layouts_extentIndicatorCondition";
    internal const string ExtentIndicatorSymbolCondition = "esri_layouts_extentIndicatorSymbolCondition";
    internal const string ExtentIndicatorLeaderLineCondition = "esri_layouts_extentIndicatorLeaderLineCondition";
    internal const string ExtentIndicatorLeaderPolygonCondition = "esri_layouts_extentIndicatorLeaderPolygonCondition";
    internal const string ExtentIndicatorGeneralizationCondition = "esri_layouts_extentIndicatorGeneralizationCondition";
    internal const string MapGridCondition = "esri_layouts_mapGridCondition";
    internal const string MapGridLineCondition = "esri_layouts_mapGridLineCondition";
    internal const string MapGridPointCondition = "esri_layouts_mapGridPointCondition";
    internal const string MapGridLabelCondition = "esri_layouts_mapGridLabelCondition";
    internal const string MapGridPolygonCondition = "esri_layouts_mapGridPolygonCondition";

    /// <summary>
    /// These multi map surround values use "multiMapSurround" throughout and do not overlap with
    /// any multi-element or multi-frame value.
    /// </summary>
    internal const string MultiMapSurroundCondition = "esri_layouts_multiMapSurroundCondition";
    internal const string MultiMapSurroundBackgroundCondition = "esri_layouts_multiMapSurroundBackgroundCondition";
    internal const string MultiMapSurroundBorderCondition = "esri_layouts_multiMapSurroundBorderCondition";
    internal const string MultiMapSurroundShadowCondition = "esri_layouts_multiMapSurroundShadowCondition";

    /// <summary>
    /// MultiFrameCondition is unique, while the background, border and shadow values here are the
    /// same strings as the three MultiElement constants above.
    /// </summary>
    internal const string MultiFrameCondition = "esri_layouts_multiFrameCondition";
    internal const string MultiFrameBackgroundCondition = "esri_layouts_multiFrameBackgroundCondition";
    internal const string MultiFrameBorderCondition = "esri_layouts_multiFrameBorderCondition";
    internal const string MultiFrameShadowCondition = "esri_layouts_multiFrameShadowCondition";

    /// <summary>
    /// The guide ids below each give a per-part condition for each drawn piece of the element, for
    /// example the elevation guide bar's four band conditions, highest, high, medium and low, which
    /// all have distinct values.
    /// </summary>
    internal const string MeterReferenceCondition = "esri_layouts_meterReferenceCondition";
    internal const string MeterReferenceLineCondition = "esri_layouts_meterReferenceLineCondition";
    internal const string MeterReferenceTextCondition = "esri_layouts_meterReferenceTextCondition";
    internal const string MeterReferenceBackgroundCondition = "esri_layouts_meterReferenceBackgroundCondition";
    internal const string MeterReferenceBorderCondition = "esri_layouts_meterReferenceBorderCondition";
    internal const string MeterReferenceShadowCondition = "esri_layouts_meterReferenceShadowCondition";
    internal const string TopoNorthArrowCondition = "esri_layouts_topoNorthArrowCondition";
    internal const string TopoNorthArrowTextCondition = "esri_layouts_topoNorthArrowTextCondition";
    internal const string TopoNorthArrowLineCondition = "esri_layouts_topoNorthArrowLineCondition";
    /// <summary>
    /// The suffixes "MN" and "TN" are kept in the values exactly as in the constant names, in upper
    /// case.
    /// </summary>
    internal const string TopoNorthArrowMNCondition = "esri_layouts_topoNorthArrowMNCondition";
    internal const string TopoNorthArrowTNCondition = "esri_layouts_topoNorthArrowTNCondition";
    internal const string TopoNorthArrowArcCondition = "esri_layouts_topoNorthArrowArcCondition";
    internal const string TopoNorthArrowBackgroundCondition = "esri_layouts_topoNorthArrowBackgroundCondition";
    internal const string TopoNorthArrowBorderCondition = "esri_layouts_topoNorthArrowBorderCondition";
    internal const string TopoNorthArrowShadowCondition = "esri_layouts_topoNorthArrowShadowCondition";
    internal const string TopoCompassRoseCondition = "esri_layouts_topoCompassRoseCondition";
    internal const string TopoCompassRoseDivisionCondition = "esri_layouts_topoCompassRoseDivisionCondition";
    internal const string TopoCompassRoseSubdivisionCondition = "esri_layouts_topoCompassRoseSubdivisionCondition";
    internal const string TopoCompassRoseDegreeCondition = "esri_layouts_topoCompassRoseDegreeCondition";
    internal const string ElevationGuideBarCondition = "esri_layouts_elevationGuideBarCondition";
    internal const string ElevationGuideBarBackgroundCondition = "esri_layouts_elevationGuideBarBackgroundCondition";
    internal const string ElevationGuideBarBorderCondition = "esri_layouts_elevationGuideBarBorderCondition";
    internal const string ElevationGuideBarShadowCondition = "esri_layouts_elevationGuideBarShadowCondition";
    internal const string ElevationGuideBarTextCondition = "esri_layouts_elevationGuideBarTextCondition";
    internal const string ElevationGuideBarLineCondition = "esri_layouts_elevationGuideBarLineCondition";
    internal const string ElevationGuideBarHighestBandCondition = "esri_layouts_elevationGuideBarHighestBandCondition";
    internal const string ElevationGuideBarHighBandCondition = "esri_layouts_elevationGuideBarHighBandCondition";
    internal const string ElevationGuideBarMediumBandCondition = "esri_layouts_elevationGuideBarMediumBandCondition";
    internal const string ElevationGuideBarLowBandCondition = "esri_layouts_elevationGuideBarLowBandCondition";
    internal const string SlopeGuideCondition = "esri_layouts_slopeGuideCondition";
    internal const string SlopeGuideTitleTextCondition = "esri_layouts_slopeGuideTitleTextCondition";
    internal const string SlopeGuideUnitTextCondition = "esri_layouts_slopeGuideUnitTextCondition";
    internal const string SlopeGuideTextCondition = "esri_layouts_slopeGuideTextCondition";
    internal const string SlopeGuideFootnoteTextCondition = "esri_layouts_slopeGuideFootnoteTextCondition";
    internal const string SlopeGuideVerticalLineCondition = "esri_layouts_slopeGuideVerticalLineCondition";
    internal const string SlopeGuideHorizontalLineCondition = "esri_layouts_slopeGuideHorizontalLineCondition";
    internal const string SlopeGuideTickLineCondition = "esri_layouts_slopeGuideTickLineCondition";
    internal const string SlopeGuideBackgroundCondition = "esri_layouts_slopeGuideBackgroundCondition";
    internal const string SlopeGuideBorderCondition = "esri_layouts_slopeGuideBorderCondition";
    internal const string SlopeGuideShadowCondition = "esri_layouts_slopeGuideShadowCondition";
    internal const string ProductFeatureGuideCondition = "esri_layouts_productFeatureGuideCondition";
    internal const string ProductFeatureGuideTitleTextCondition = "esri_layouts_productFeatureGuideTitleTextCondition";
    internal const string ProductFeatureGuideHeaderTextCondition = "esri_layouts_productFeatureGuideHeaderTextCondition";
    internal const string ProductFeatureGuideGroupTextCondition = "esri_layouts_productFeatureGuideGroupTextCondition";
    internal const string ProductFeatureGuideTextCondition = "esri_layouts_productFeatureGuideTextCondition";
    internal const string ProductFeatureGuideBackgroundCondition = "esri_layouts_productFeatureGuideBackgroundCondition";
    internal const string ProductFeatureGuideBorderCondition = "esri_layouts_productFeatureGuideBorderCondition";
    internal const string ProductFeatureGuideShadowCondition = "esri_layouts_productFeatureGuideShadowCondition";
    internal const string ProductGridStreetIndexCondition = "esri_layouts_productGridStreetIndexCondition";
    internal const string ProductGridStreetIndexTitleTextCondition = "esri_layouts_productGridStreetIndexTitleTextCondition";
    internal const string ProductGridStreetIndexTextCondition = "esri_layouts_productGridStreetIndexTextCondition";
    internal const string ProductGridStreetIndexHeaderCondition = "esri_layouts_productGridStreetIndexHeaderCondition";
    internal const string ProductGridStreetIndexBackgroundCondition = "esri_layouts_productGridStreetIndexBackgroundCondition";
    internal const string ProductGridStreetIndexBorderCondition = "esri_layouts_productGridStreetIndexBorderCondition";
    internal const string ProductGridStreetIndexShadowCondition = "esri_layouts_productGridStreetIndexShadowCondition";
    internal const string GlossaryTableCondition = "esri_layouts_glossaryTableCondition";
    internal const string GlossaryTableTitleTextCondition = "esri_layouts_glossaryTableTitleTextCondition";
    internal const string GlossaryTableTextCondition = "esri_layouts_glossaryTableTextCondition";
    internal const string GlossaryTableHeadingCondition = "esri_layouts_glossaryTableHeadingCondition";
    internal const string GlossaryTableBackgroundCondition = "esri_layouts_glossaryTableBackgroundCondition";
    internal const string GlossaryTableBorderCondition = "esri_layouts_glossaryTableBorderCondition";
    internal const string GlossaryTableShadowCondition = "esri_layouts_glossaryTableShadowCondition";

    /// <summary>
    /// The dual scale bar ids mirror the scale bar ids above with "dual" inserted, so no dual value
    /// equals a plain scale bar value.
    /// </summary>
    internal const string DualScaleBarCondition = "esri_layouts_dualScaleBarCondition";
    internal const string DualScaleBarLineCondition = "esri_layouts_dualScaleBarLineCondition";
    internal const string DualScaleBarPolygonCondition = "esri_layouts_dualScaleBarPolygonCondition";
    internal const string DualScaleBarBackgroundCondition = "esri_layouts_dualScaleBarBackgroundCondition";
    internal const string DualScaleBarBorderCondition = "esri_layouts_dualScaleBarBorderCondition";
    internal const string DualScaleBarShadowCondition = "esri_layouts_dualScaleBarShadowCondition";
    /// <summary>
    /// The profile frame condition ids belong to the type named by TerrainObstacleProfileType,
    /// whose value also ends in "ProfileFrame", while the constant name is different.
    /// </summary>
    internal const string ProfileFrameCondition = "esri_layouts_profileFrameCondition";
    internal const string ProfileFrameBackgroundCondition = "esri_layouts_profileFrameBackgroundCondition";
    internal const string ProfileFrameBorderCondition = "esri_layouts_profileFrameBorderCondition";
    internal const string ProfileFrameShadowCondition = "esri_layouts_profileFrameShadowCondition";
    internal const string ProfileFramePolygonCondition = "esri_layouts_profileFramePolygonCondition";
    internal const string ProfileFrameLineCondition = "esri_layouts_profileFrameLineCondition";
    internal const string ProfileFrameOISCondition = "esri_layouts_profileFrameOISCondition";
    internal const string ProfileFrameOISLineCondition = "esri_layouts_profileFrameOISLineCondition";
    internal const string ProfileFrameObstacleCondition = "esri_layouts_profileFrameObstacleCondition";
    internal const string AviationNorthArrowCondition = "esri_layouts_aviationNorthArrowCondition";
    internal const string AviationNorthArrowLineCondition = "esri_layouts_aviationNorthArrowLineCondition";
    internal const string AviationNorthArrowTextCondition = "esri_layouts_aviationNorthArrowTextCondition";
    /// <summary>
    /// These two values drop "Diagram" ("cruisingAltitudeTextCondition",
    /// "cruisingAltitudeLineCondition"), which the constant names include.
    /// </summary>
    internal const string CruisingAltitudeDiagramTextCondition = "esri_layouts_cruisingAltitudeTextCondition";
    internal const string CruisingAltitudeDiagramLineCondition = "esri_layouts_cruisingAltitudeLineCondition";
    /// <summary>
    /// The aviation vertical scale bar has only line and text conditions here, with no background,
    /// border or shadow variants.
    /// </summary>
    internal const string AviationVerticalScaleBarLineCondition = "esri_layouts_aviationVerticalScaleBarLineCondition";
    internal const string AviationVerticalScaleBarTextCondition = "esri_layouts_aviationVerticalScaleBarTextCondition";

    /// <summary>
    /// The tab ids below carry the "esri_layouts_" prefix, while DesignTab and FormatTab after them
    /// are bare words, so the two groups are not interchangeable.
    /// </summary>
    internal const string NorthArrowDesignTab = "esri_layouts_northArrowDesignTab";
    internal const string ScaleBarDesignTab = "esri_layouts_scaleBarDesignTab";
    internal const string MapFrameDesignTab = "esri_layouts_mapFrameDesignTab";
    internal const string DesignTab = "DesignTab";
    internal const string FormatTab = "FormatTab";

    /// <summary>
    /// The sub-element names are lower-case single words, unlike the Pascal-case property names
    /// above, so a case-sensitive comparison with "Background" would not match.
    /// </summary>
    internal const string SubElementBackground = "background";
    internal const string SubElementBorder = "border";
    internal const string SubElementShadow = "shadow";

    /// <summary>
    /// This is a fixed English message stored as a constant, not an id, so it stays the same
    /// whatever the user interface language is.
    /// </summary>
    internal const string FailedToCreateElement = "Unable to create element";

    /// <summary>
    /// The value is exactly the constant name, "OnElementsUpdated".
    /// </summary>
    internal const string OnElementsUpdated = "OnElementsUpdated";

    /// <summary>
    /// This is the class's only integer constant, with the value 6; the conversion factors above
    /// are doubles.
    /// </summary>
    internal const int DefaultNumberOfSides = 6;
  }
}
