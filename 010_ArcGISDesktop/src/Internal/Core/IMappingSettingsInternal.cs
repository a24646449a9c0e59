/*
 * Declares the internal view of mapping options: default fonts, navigation modes and scale,
 * autopilot speed, cache and new-layer defaults, selection and highlight appearance, click
 * tolerance, and elevation-profile and line-of-sight chart defaults. Several groups expose a fixed
 * Default value beside the current one. Current selection values are read-only properties, each
 * paired with its own Set method. The profile and line-of-sight groups are read and written as a
 * single options object through async calls rather than member by member.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
  public interface IMappingSettingsInternal
  {
    List<FontFamilyInfo> GetAllAvailableFontInfo();
    /// <summary>
    /// QueryFontInfo looks a font up by family name, while SetDefaultFont takes the FontFamilyInfo
    /// plus a separate style name and QueryDefaultFont hands back two strings rather than a
    /// FontFamilyInfo.
    /// </summary>
    FontFamilyInfo QueryFontInfo(string fontFamilyName);
    void SetDefaultFont(FontFamilyInfo fontInfo, string fontStyleName);
    Tuple<string, string> QueryDefaultFont();
    /// <summary>
    /// Navigation modes are raw uint values; no enum constrains them here, so the accepted values
    /// are set by the implementation.
    /// </summary>
    uint Default2DNavigationMode { get; set; }
    uint Default3DNavigationMode { get; set; }
    double DefaultNavigationControlScale { get; set; }
    /// <summary>
    /// AutoPilotSpeed has no setter and changes only through SetAutoPilotSpeedAsync, so a read made
    /// before that task completes is not guaranteed to show the new speed.
    /// </summary>
    double AutoPilotSpeed { get; }
    Task SetAutoPilotSpeedAsync(double speed);
    bool ClearCacheWhenAppClosing { get; set; }
    bool NewLayersVisible { get; set; }
    string CheckMapsWhenDeleting { get; }
    string CheckMapsWhenRenaming { get; }
    CIMColor DefaultHighlightColor { get; }
    CIMColor DefaultSelectionColor { get; }
    CIMColor DefaultSelectionFillColor { get; }

    /// <summary>
    /// Unlike the get/set properties above, each current selection and highlight value is read-only
    /// and changes only through its paired Set method.
    /// </summary>
    CIMColor SelectionColor { get; }
    void SetSelectionColor(CIMColor color);
    CIMColor HighlightColor { get; }
    void SetHighlightColor(CIMColor color);
    CIMColor SelectionFillColor { get; }
    void SetSelectionFillColor(CIMColor color);
    bool IsSelectionFillHatched { get; }
    void SetSelectionFillIsHatched(bool isHhatched);
    bool SaveSelection { get; }
    void SetSaveSelection(bool saveSelection);
    bool ShowSelectionGraphic { get; }
    void SetShowSelectionGraphic(bool showSelectionGraphic);
    bool ShowSelectionChip { get; }
    void SetShowSelectionChip(bool showSelectionChip);
    bool KeepInvisibleFeaturesSelected { get; }
    void SetKeepInvisibleFeaturesSelected(bool keepInvisibleFeaturesSelected);
    

    bool EnableClickTolerance { get; }
    void SetEnableClickTolerance(bool enableClickTolerance);
    /// <summary>
    /// SelectionTolerance is an int that changes through SetSelectionTolerance, while
    /// DefaultSelectionTolerance is a separate read-only value.
    /// </summary>
    int SelectionTolerance { get; }
    void SetSelectionTolerance(int selectionTolerance);
    int DefaultSelectionTolerance { get; }

    /// <summary>
    /// Each profile chart color appears twice, as an XML string and as a CIMColor, but
    /// SetElevationProfileOptionsAsync accepts only the XML forms.
    /// </summary>
    string DefaultProfileChartBackgroundColorXml { get; }
    CIMColor DefaultProfileChartBackgroundColor { get; }

    string DefaultProfileChartLineColorXml { get; }
    CIMColor DefaultProfileChartLineColor { get; }

    string DefaultProfileChartGraphColorXml { get; }
    CIMColor DefaultProfileChartGraphColor { get; }

    string DefaultProfileChartHighlightColorXml { get; }
    CIMColor DefaultProfileChartHighlightColor { get; }

    bool DefaultProfileChartShowMinElevation { get; }
    bool DefaultProfileChartShowMaxElevation { get; }
    bool DefaultProfileChartShowAverageElevation { get; }
    bool DefaultProfileChartShowElevationChange { get; }
    bool DefaultProfileChartShowMaxSlope { get; }
    bool DefaultProfileChartShowAverageSlope { get; }

    Task<ElevationProfileOptions> GetElevationProfileOptionsAsync();
    /// <summary>
    /// All ten profile options are set in one call, so a caller changing one value must still pass
    /// the other nine, for example as read from GetElevationProfileOptionsAsync.
    /// </summary>
    Task SetElevationProfileOptionsAsync(string backgroundColorXml, string lineColorXml, string graphColorXml, string highlightColorXml, bool showMinElevation, bool showMaxElevation, bool showAvgElevation, bool showElevationChange, bool showMaxSlope, bool showAvgSlope);

    string DefaultLineOfSightVisibleColorXml { get; }
    CIMColor DefaultLineOfSightVisibleColor { get; }

    string DefaultLineOfSightNotVisibleColorXml { get; }
    CIMColor DefaultLineOfSightNotVisibleColor { get; }

    string DefaultLineOfSightOutOfRangeColorXml { get; }
    CIMColor DefaultLineOfSightOutOfRangeColor { get; }

    string DefaultLineOfSightWireframeColorXml { get; }
    CIMColor DefaultLineOfSightWireframeColor { get; }

    double DefaultLineOfSightLineWidth { get; }

    bool DefaultLineOfSightExtendLines { get; }
    bool DefaultLineOfSightShowEditOverlay { get; }
    bool DefaultLineOfSightShowIntersectionDistance { get; }

    Task<LineOfSightOptions> GetLineOfSightOptionsAsync();
    /// <summary>
    /// All eight line-of-sight options also go in one call: four color XML strings, the line width,
    /// and three flags.
    /// </summary>
    Task SetLineOfSightOptionsAsync(string visibleColorXml, string notVisibleColorXml, string outOfRangeColorXml, string wireframeColorXml, double lineWidth, bool extendLines, bool showEditOverlay, bool showIntersectionDistance);
}
}
