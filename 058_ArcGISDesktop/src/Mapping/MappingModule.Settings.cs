/*
 * Keeps the module's user options and passes engine notices on to the views. Fonts, new-map
 * defaults and the selection options are read from and written to engine services when those
 * services exist. The selection options are also stored in the user settings, which serve as the
 * fallback when there is no engine. The elevation profile and line of sight options live only in
 * the user settings and are read back with built-in defaults. Link chart notices from the engine
 * are checked against the current project, applied to the matching charts and then published on
 * the UI thread. Design view requests either return nothing or hand off to the module's other view
 * openers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping.Events;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json.Linq;
using ServiceContracts;
using Properties = ArcGIS.Desktop.Internal.Mapping.Properties;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The mapping module's options: the default font and the new maps' defaults (through the
  /// engine), the selection, elevation profile and line of sight options (kept in the user
  /// settings; the selection options are handed on to the engine's map query options); the
  /// engine's link chart notices; and what the catalog's design views ask of the module.
  /// </summary>
  internal sealed partial class MappingModule : Module
  {
    /// <summary>
    /// Holds the service once FindService has looked it up; the property passes it by reference, so
    /// the lookup writes into this same field.
    /// </summary>
    private IMapQueryOptionsService _mapQueryOptionsService;

    /// <summary>The engine's selection and query options, or null without an engine.</summary>
    internal IMapQueryOptionsService MapQueryOptionsService => FindService(ref _mapQueryOptionsService);

    /// <summary>
    /// Holds the font service for TextSymbolFontService, filled the same way as
    /// _mapQueryOptionsService through FindService.
    /// </summary>
    private ITextSymbolFontService _textSymbolFontService;

    /// <summary>The engine's fonts: those installed and the default font of new text.</summary>
    internal ITextSymbolFontService TextSymbolFontService => FindService(ref _textSymbolFontService);

    /// <summary>The family and style of the default font new text takes.</summary>
    internal (string FamilyName, string StyleName) QueryDefaultFont()
    {
      // The service returns both names through out parameters; they are packed into a named tuple
      // so callers get the family and style together.
      TextSymbolFontService.QueryDefaultFont(out string familyName, out string styleName);
      return (familyName, styleName);
    }

    /// <summary>Makes the font the default font of new text.</summary>
    internal void SetDefaultFont(string familyName, string styleName, FontType fontType, CIMFontVariation[] fontVariations)
    {
      // The variations are split into two parallel arrays in the same order, so tag i goes with
      // value i. fontVariations must not be null; an empty array passes two empty arrays.
      TextSymbolFontService.SetDefaultFont(familyName, styleName, fontType,
        fontVariations.Select(variation => variation.TagName).ToArray(), fontVariations.Select(variation => variation.Value).ToArray());
    }

    /// <summary>Hands the defaults of new maps and scenes (whether new layers are visible) to the engine.</summary>
    private Task InitMapAndSceneDefaults() => QueuedTask.Run(() =>
    {
      // Without the authoring service the null-conditional yields null, and the method ends
      // without handing any defaults on.
      var defaults = MapAuthoringService?.CreateNativePropertySet();
      if (defaults == null)
        return;
      // nameof makes the key the setting's own name, "LayerVisibleByDefault", and the value comes
      // from the saved user setting.
      defaults.AddKeyValue(nameof(Properties.Settings.LayerVisibleByDefault), Properties.Settings.Default.LayerVisibleByDefault);
      // This runs inside QueuedTask.Run, so the engine gets the defaults on the queued worker
      // thread rather than on the caller's thread.
      MapAuthoringService.SetMapAndSceneDefaults(defaults);
    });

    #region Selection options

    // The engine's map query options are read where there is an engine (the views select with
    // them); the user settings keep the options without one.

    /// <summary>Saves a changed selection option, hands it on to the engine and tells the views.</summary>
    private void SaveSelectionOption(SelectionProperty property, Action<IMapQueryOptionsService> setOnEngine)
    {
      // Each caller writes its user setting before calling this, so Save persists the new value.
      // Without an engine, only this step and the event take effect.
      Properties.Settings.Default.Save();
      // The service is read only once here, so the null check and the handoff to the engine use
      // the same instance.
      var service = MapQueryOptionsService;
      if (service != null)
        setOnEngine(service);
      // The event is published whether or not an engine took the value, so the views always hear
      // about the change.
      SelectionSettingsChangedEvents.Publish(new SelectionSettingsEventArgs(property));
    }

    /// <summary>
    /// The engine's value wins when a service exists; the ?. gives null without one, and ?? then
    /// falls back to the stored user setting.
    /// </summary>
    bool IMappingSettingsInternal.SaveSelection => MapQueryOptionsService?.SaveSelectionWithMaps ?? Properties.Settings.Default.SaveSelection;

    void IMappingSettingsInternal.SetSaveSelection(bool saveSelection)
    {
      // The user setting is written first so that SaveSelectionOption persists it; the same
      // pattern holds for every setter in this region.
      Properties.Settings.Default.SaveSelection = saveSelection;
      SaveSelectionOption(SelectionProperty.SaveSelectionWithMaps, service => service.SaveSelectionWithMaps = saveSelection);
    }

    bool IMappingSettingsInternal.ShowSelectionGraphic => MapQueryOptionsService?.ShowInteractiveSelectionGraphic ?? Properties.Settings.Default.ShowSelectionGraphic;

    void IMappingSettingsInternal.SetShowSelectionGraphic(bool showSelectionGraphic)
    {
      Properties.Settings.Default.ShowSelectionGraphic = showSelectionGraphic;
      SaveSelectionOption(SelectionProperty.ShowInteractiveSelectionGraphic, service => service.ShowInteractiveSelectionGraphic = showSelectionGraphic);
    }

    bool IMappingSettingsInternal.ShowSelectionChip => MapQueryOptionsService?.ShowSelectionChip ?? Properties.Settings.Default.ShowSelectionChip;

    void IMappingSettingsInternal.SetShowSelectionChip(bool showSelectionChip)
    {
      Properties.Settings.Default.ShowSelectionChip = showSelectionChip;
      SaveSelectionOption(SelectionProperty.ShowSelectionChip, service => service.ShowSelectionChip = showSelectionChip);
    }

    /// <summary>
    /// The ! on a bool? is lifted, so a missing service stays null and falls to the setting. For
    /// example, an engine value of ClearInvisibleFeaturesOnNewSelection = true reads as false here.
    /// </summary>
    bool IMappingSettingsInternal.KeepInvisibleFeaturesSelected => !MapQueryOptionsService?.ClearInvisibleFeaturesOnNewSelection ?? Properties.Settings.Default.KeepInvisibleFeaturesSelected;

    void IMappingSettingsInternal.SetKeepInvisibleFeaturesSelected(bool keepInvisibleFeaturesSelected)
    {
      Properties.Settings.Default.KeepInvisibleFeaturesSelected = keepInvisibleFeaturesSelected;
      // The engine's option says the opposite: whether invisible features are cleared from a new selection.
      SaveSelectionOption(SelectionProperty.ClearInvisibleFeaturesOnNewSelection, service => service.ClearInvisibleFeaturesOnNewSelection = !keepInvisibleFeaturesSelected);
    }

    bool IMappingSettingsInternal.EnableClickTolerance => MapQueryOptionsService?.EnableClickTolerance ?? Properties.Settings.Default.EnableClickTolerance;

    void IMappingSettingsInternal.SetEnableClickTolerance(bool enableClickTolerance)
    {
      Properties.Settings.Default.EnableClickTolerance = enableClickTolerance;
      SaveSelectionOption(SelectionProperty.EnableClickTolerance, service => service.EnableClickTolerance = enableClickTolerance);
    }

    /// <summary>
    /// The engine calls the tolerance InteractivePixelTolerance, so it is a count of pixels; the
    /// user setting keeps the same int.
    /// </summary>
    int IMappingSettingsInternal.SelectionTolerance => MapQueryOptionsService?.InteractivePixelTolerance ?? Properties.Settings.Default.SelectionTolerance;

    void IMappingSettingsInternal.SetSelectionTolerance(int selectionTolerance)
    {
      Properties.Settings.Default.SelectionTolerance = selectionTolerance;
      SaveSelectionOption(SelectionProperty.InteractivePixelTolerance, service => service.InteractivePixelTolerance = selectionTolerance);
    }

    /// <summary>
    /// This comes from a constant and not from the engine or the settings, so a reset to default
    /// does not depend on the current value.
    /// </summary>
    int IMappingSettingsInternal.DefaultSelectionTolerance => SelectionSettings.DefaultInteractivePixelTolerance;

    #endregion

    #region Elevation profile and line of sight options

    /// <summary>The color a saved color's XML holds; the default color when none is saved.</summary>
    private static CIMColor ColorFromXml(string colorXml, CIMColor defaultColor) =>
      string.IsNullOrEmpty(colorXml) ? defaultColor : XmlUtil.DeserializeCIMObject(colorXml) as CIMColor ?? defaultColor;

    /// <summary>The color's XML to save; a null color keeps the one saved before.</summary>
    private static string ColorXmlToSave(string colorXml, string savedXml) => string.IsNullOrEmpty(colorXml) ? savedXml : colorXml;

    /// <summary>
    /// The XML is serialized again on every read of this property, as are the other default color
    /// XML properties below.
    /// </summary>
    string IMappingSettingsInternal.DefaultProfileChartBackgroundColorXml => XmlUtil.SerializeCartoXObject(IAColors.DefaultProfileChartBackgroundColor);
    CIMColor IMappingSettingsInternal.DefaultProfileChartBackgroundColor => IAColors.DefaultProfileChartBackgroundColor;

    string IMappingSettingsInternal.DefaultProfileChartLineColorXml => XmlUtil.SerializeCartoXObject(IAColors.DefaultProfileChartLineColor);
    CIMColor IMappingSettingsInternal.DefaultProfileChartLineColor => IAColors.DefaultProfileChartLineColor;

    string IMappingSettingsInternal.DefaultProfileChartGraphColorXml => XmlUtil.SerializeCartoXObject(IAColors.DefaultProfileChartFillColor);
    CIMColor IMappingSettingsInternal.DefaultProfileChartGraphColor => IAColors.DefaultProfileChartFillColor;

    string IMappingSettingsInternal.DefaultProfileChartHighlightColorXml => XmlUtil.SerializeCartoXObject(IAColors.DefaultProfileChartHighlightColor);
    CIMColor IMappingSettingsInternal.DefaultProfileChartHighlightColor => IAColors.DefaultProfileChartHighlightColor;

    bool IMappingSettingsInternal.DefaultProfileChartShowMinElevation => IAConsts.DefaultProfileChartShowMinElevation;
    bool IMappingSettingsInternal.DefaultProfileChartShowMaxElevation => IAConsts.DefaultProfileChartShowMaxElevation;
    bool IMappingSettingsInternal.DefaultProfileChartShowAverageElevation => IAConsts.DefaultProfileChartShowAverageElevation;
    bool IMappingSettingsInternal.DefaultProfileChartShowElevationChange => IAConsts.DefaultProfileChartShowElevationChange;
    bool IMappingSettingsInternal.DefaultProfileChartShowMaxSlope => IAConsts.DefaultProfileChartShowMaxSlope;
    bool IMappingSettingsInternal.DefaultProfileChartShowAverageSlope => IAConsts.DefaultProfileChartShowAverageSlope;

    /// <summary>
    /// The settings are read on the caller's thread, and Task.FromResult returns a task that has
    /// already completed.
    /// </summary>
    Task<ElevationProfileOptions> IMappingSettingsInternal.GetElevationProfileOptionsAsync()
    {
      var settings = Properties.Settings.Default;
      // Each color falls back to its default when its saved XML is empty or does not deserialize
      // to a CIMColor. The flags are taken from the settings as they stand.
      return Task.FromResult(new ElevationProfileOptions()
      {
        BackgroundColor = ColorFromXml(settings.ProfileChartBackgroundColor, IAColors.DefaultProfileChartBackgroundColor),
        LineColor = ColorFromXml(settings.ProfileChartLineColor, IAColors.DefaultProfileChartLineColor),
        GraphColor = ColorFromXml(settings.ProfileChartGraphColor, IAColors.DefaultProfileChartFillColor),
        HighlightColor = ColorFromXml(settings.ProfileChartHighlightColor, IAColors.DefaultProfileChartHighlightColor),
        ShowMinimumElevation = settings.ProfileChartShowMinElevation,
        ShowMaximumElevation = settings.ProfileChartShowMaxElevation,
        ShowAverageElevation = settings.ProfileChartShowAverageElevation,
        ShowElevationChange = settings.ProfileChartShowElevationChange,
        ShowMaximumSlope = settings.ProfileChartShowMaxSlope,
        ShowAverageSlope = settings.ProfileChartShowAverageSlope
      });
    }

    /// <summary>
    /// The colors come in as XML strings; the flags are always overwritten, but each color is
    /// changed only when its XML is non-empty.
    /// </summary>
    Task IMappingSettingsInternal.SetElevationProfileOptionsAsync(string backgroundColorXml, string lineColorXml, string graphColorXml, string highlightColorXml, bool showMinElevation, bool showMaxElevation, bool showAvgElevation, bool showElevationChange, bool showMaxSlope, bool showAvgSlope)
    {
      var settings = Properties.Settings.Default;
      // For example, passing null or "" for the background color leaves the saved background XML
      // as it was, while passing any other string replaces it.
      settings.ProfileChartBackgroundColor = ColorXmlToSave(backgroundColorXml, settings.ProfileChartBackgroundColor);
      settings.ProfileChartLineColor = ColorXmlToSave(lineColorXml, settings.ProfileChartLineColor);
      settings.ProfileChartGraphColor = ColorXmlToSave(graphColorXml, settings.ProfileChartGraphColor);
      settings.ProfileChartHighlightColor = ColorXmlToSave(highlightColorXml, settings.ProfileChartHighlightColor);
      settings.ProfileChartShowMinElevation = showMinElevation;
      settings.ProfileChartShowMaxElevation = showMaxElevation;
      settings.ProfileChartShowAverageElevation = showAvgElevation;
      settings.ProfileChartShowElevationChange = showElevationChange;
      settings.ProfileChartShowMaxSlope = showMaxSlope;
      settings.ProfileChartShowAverageSlope = showAvgSlope;
      // Save runs once after all ten values have been set, so they are persisted together; the
      // method then returns an already completed task.
      settings.Save();
      return Task.CompletedTask;
    }

    string IMappingSettingsInternal.DefaultLineOfSightVisibleColorXml => XmlUtil.SerializeCartoXObject(IAColors.DefaultLineOfSightVisibleColor);
    CIMColor IMappingSettingsInternal.DefaultLineOfSightVisibleColor => IAColors.DefaultLineOfSightVisibleColor;

    string IMappingSettingsInternal.DefaultLineOfSightNotVisibleColorXml => XmlUtil.SerializeCartoXObject(IAColors.DefaultLineOfSightNotVisibleColor);
    CIMColor IMappingSettingsInternal.DefaultLineOfSightNotVisibleColor => IAColors.DefaultLineOfSightNotVisibleColor;

    string IMappingSettingsInternal.DefaultLineOfSightOutOfRangeColorXml => XmlUtil.SerializeCartoXObject(IAColors.DefaultLineOfSightOutOfRangeColor);
    CIMColor IMappingSettingsInternal.DefaultLineOfSightOutOfRangeColor => IAColors.DefaultLineOfSightOutOfRangeColor;

    string IMappingSettingsInternal.DefaultLineOfSightWireframeColorXml => XmlUtil.SerializeCartoXObject(IAColors.DefaultLineOfSightWireframeColor);
    CIMColor IMappingSettingsInternal.DefaultLineOfSightWireframeColor => IAColors.DefaultLineOfSightWireframeColor;

    double IMappingSettingsInternal.DefaultLineOfSightLineWidth => IAConsts.DefaultLineOfSightLineWidth;
    bool IMappingSettingsInternal.DefaultLineOfSightExtendLines => IAConsts.DefaultLineOfSightExtendLines;
    bool IMappingSettingsInternal.DefaultLineOfSightShowEditOverlay => IAConsts.DefaultLineOfSightShowEditOverlay;
    bool IMappingSettingsInternal.DefaultLineOfSightShowIntersectionDistance => IAConsts.DefaultLineOfSightShowIntersectionDistance;

    Task<LineOfSightOptions> IMappingSettingsInternal.GetLineOfSightOptionsAsync()
    {
      var settings = Properties.Settings.Default;
      return Task.FromResult(new LineOfSightOptions()
      {
        VisibleColor = ColorFromXml(settings.LineOfSightVisibleColor, IAColors.DefaultLineOfSightVisibleColor),
        NotVisibleColor = ColorFromXml(settings.LineOfSightNotVisibleColor, IAColors.DefaultLineOfSightNotVisibleColor),
        OutOfRangeColor = ColorFromXml(settings.LineOfSightOutOfRangeColor, IAColors.DefaultLineOfSightOutOfRangeColor),
        WireframeColor = ColorFromXml(settings.LineOfSightWireframeColor, IAColors.DefaultLineOfSightWireframeColor),
        LineWidth = settings.LineOfSightLineWidth,
        ExtendLines = settings.LineOfSightExtendLines,
        ShowEditOverlay = settings.LineOfSightShowEditOverlay,
        ShowIntersectionDistance = settings.LineOfSightShowIntersectionDistance
      });
    }

    Task IMappingSettingsInternal.SetLineOfSightOptionsAsync(string visibleColorXml, string notVisibleColorXml, string outOfRangeColorXml, string wireframeColorXml, double lineWidth, bool extendLines, bool showEditOverlay, bool showIntersectionDistance)
    {
      var settings = Properties.Settings.Default;
      settings.LineOfSightVisibleColor = ColorXmlToSave(visibleColorXml, settings.LineOfSightVisibleColor);
      settings.LineOfSightNotVisibleColor = ColorXmlToSave(notVisibleColorXml, settings.LineOfSightNotVisibleColor);
      settings.LineOfSightOutOfRangeColor = ColorXmlToSave(outOfRangeColorXml, settings.LineOfSightOutOfRangeColor);
      settings.LineOfSightWireframeColor = ColorXmlToSave(wireframeColorXml, settings.LineOfSightWireframeColor);
      settings.LineOfSightLineWidth = lineWidth;
      settings.LineOfSightExtendLines = extendLines;
      settings.LineOfSightShowEditOverlay = showEditOverlay;
      settings.LineOfSightShowIntersectionDistance = showIntersectionDistance;
      settings.Save();
      return Task.CompletedTask;
    }

    #endregion

    #region ILinkChartSync

    /// <summary>The link chart of the map, or null when the project, the map or the chart is another.</summary>
    private static LinkChart FindLinkChart(int repositoryID, string mapPath, string linkChartPath)
    {
      // A notice for a different project is ignored, so a repository ID that does not match the
      // current project's ID finds nothing.
      if (repositoryID != InternalProjectExtensions.GetID(Project.Current))
        return null;
      // A null map from Internal.FindMap gives null through ?., and so does a chart path that the
      // map does not hold.
      return ((IInternalMap)Internal.FindMap(mapPath))?.FindLinkChart(linkChartPath);
    }

    /// <summary>
    /// Removes the items with the IDs from their link charts (the paths and IDs run in parallel)
    /// and gives the charts and the removed items, in parallel.
    /// </summary>
    private static (LinkChart[] LinkCharts, T[] Items) RemoveFromLinkCharts<T>(int repositoryID, string mapPath, string[] linkChartPaths, string[] ids, Func<LinkChart, string[], IReadOnlyList<T>> remove)
    {
      // These two lists are kept in step: one entry of each is added per removed item.
      var linkCharts = new List<LinkChart>();
      var items = new List<T>();
      // A null array counts as length zero, and the loop stops at the shorter array. For example,
      // 2 paths and 3 IDs give two passes, and the third ID is ignored.
      for (int i = 0; i < (linkChartPaths?.Length ?? 0) && i < (ids?.Length ?? 0); i++)
      {
        var linkChart = FindLinkChart(repositoryID, mapPath, linkChartPaths[i]);
        if (linkChart == null)
          continue;
        // Each ID is removed on its own from its own chart. When one removal returns two items,
        // the chart is added twice, so the two arrays stay the same length.
        foreach (var item in remove(linkChart, new[] { ids[i] }))
        {
          linkCharts.Add(linkChart);
          items.Add(item);
        }
      }
      // If every chart is missing, or nothing was removed, both arrays are empty, and the callers
      // then publish nothing.
      return (linkCharts.ToArray(), items.ToArray());
    }

    /// <summary>Tells that the link charts changed: their settings, then the charts as map members.</summary>
    private static void PublishLinkChartsChanged(LinkChart[] linkCharts, LinkChartProperty[] properties)
    {
      // Both event args are built before either is published; their chart arrays are the same
      // instance.
      var linkChartArgs = new LinkChartPropertiesChangedEventArgs(linkCharts, properties);
      // The hints array has one default (null) element per chart, so its length matches the charts
      // array.
      var mapMemberArgs = new MapMemberPropertiesChangedEventArgs(new MapMemberEventHint[linkCharts.Length], linkCharts);
      // The link chart event is published first and the map member event second, in the order the
      // summary states.
      LinkChartPropertiesChangedEvent.Publish(linkChartArgs);
      MapMemberPropertiesChangedEvent.Publish(mapMemberArgs);
    }

    void ILinkChartSync.OnRemoveLinkChartEntities(int repositoryID, string mapPath, string[] linkChartPaths, string[] linkChartEntityIds, IMapMemberInterop[] linkChartInterops)
    {
      // The lambda selects the entity removal; the relationship handler passes the relationship
      // removal instead, and everything else is shared.
      var (linkCharts, entities) = RemoveFromLinkCharts(repositoryID, mapPath, linkChartPaths, linkChartEntityIds, (linkChart, ids) => linkChart.OnLinkChartEntitiesRemoved(ids));
      // The event goes out on the UI thread and only when at least one entity was removed; the
      // charts and entities arrays are parallel.
      if (entities.Length > 0)
        Utilities.RunOnUIThread(() => LinkChartEntitiesRemovedEvent.Publish(new LinkChartEntitiesRemovedEventArgs(linkCharts, entities)));
    }

    void ILinkChartSync.OnRemoveLinkChartRelationships(int repositoryID, string mapPath, string[] linkChartPaths, string[] linkChartRelationshipIds, IMapMemberInterop[] linkChartInterops)
    {
      // This is the same flow as entity removal, but it removes relationships and publishes the
      // relationships-removed event.
      var (linkCharts, relationships) = RemoveFromLinkCharts(repositoryID, mapPath, linkChartPaths, linkChartRelationshipIds, (linkChart, ids) => linkChart.OnLinkChartRelationshipsRemoved(ids));
      if (relationships.Length > 0)
        Utilities.RunOnUIThread(() => LinkChartRelationshipsRemovedEvent.Publish(new LinkChartRelationshipsRemovedEventArgs(linkCharts, relationships)));
    }

    void ILinkChartSync.OnRemoveLinkChartFilterGroups(int repositoryID, string mapPath, string[] linkChartPaths, string[] linkChartFilterGroupIds, IMapMemberInterop[] linkChartInterops)
    {
      // Here only the project is checked; mapPath and the chart paths are passed on as they are to
      // LinkChartFilterGroupsRemoved.
      if (repositoryID == InternalProjectExtensions.GetID(Project.Current))
        LinkChartFilterGroupsRemoved(mapPath, linkChartPaths, linkChartFilterGroupIds);
    }

    void ILinkChartSync.OnRemoveLinkChartFilters(int repositoryID, string mapPath, string[] linkChartPaths, string[] linkChartFilterGroupIds, string[] linkChartFilterIds, IMapMemberInterop[] linkChartInterops)
    {
      // As with filter groups, only the project ID is checked before the parallel arrays are
      // passed on to LinkChartFiltersRemoved.
      if (repositoryID == InternalProjectExtensions.GetID(Project.Current))
        LinkChartFiltersRemoved(mapPath, linkChartPaths, linkChartFilterGroupIds, linkChartFilterIds);
    }

    void ILinkChartSync.OnInsertLinkChartEntities(int repositoryID, string mapPath, string linkChartPath, string[] linkChartEntityIds, ICIMPayload linkChartEntityXMLs)
    {
      var linkChart = FindLinkChart(repositoryID, mapPath, linkChartPath);
      // The payload is deserialized only after the chart is found; a missing chart or a null
      // result ends the method with no event.
      var cimEntities = linkChart == null ? null : InternalCoreModule.CIMPayloadUtil.DeserializeArray<CIMLinkChartEntity>(linkChartEntityXMLs);
      if (cimEntities == null)
        return;
      // The deserialized entities are handed to the chart, and only those it returns are
      // published.
      var entities = linkChart.OnLinkChartEntitiesAdded(cimEntities).ToArray();
      // Enumerable.Repeat fills a chart array the same length as the entities, so each entity is
      // paired with the one chart.
      if (entities.Length > 0)
        Utilities.RunOnUIThread(() => LinkChartEntitiesAddedEvent.Publish(new LinkChartEntitiesAddedEventArgs(Enumerable.Repeat(linkChart, entities.Length).ToArray(), entities)));
    }

    void ILinkChartSync.OnInsertLinkChartRelationships(int repositoryID, string mapPath, string linkChartPath, string[] linkChartLinkSetIds, ICIMPayload linkChartRelationshipXMLs)
    {
      var linkChart = FindLinkChart(repositoryID, mapPath, linkChartPath);
      var cimRelationships = linkChart == null ? null : InternalCoreModule.CIMPayloadUtil.DeserializeArray<CIMLinkChartRelationship>(linkChartRelationshipXMLs);
      if (cimRelationships == null)
        return;
      var relationships = linkChart.OnLinkChartRelationshipsAdded(cimRelationships).ToArray();
      if (relationships.Length > 0)
        Utilities.RunOnUIThread(() => LinkChartRelationshipsAddedEvent.Publish(new LinkChartRelationshipsAddedEventArgs(Enumerable.Repeat(linkChart, relationships.Length).ToArray(), relationships)));
    }

    void ILinkChartSync.OnInsertLinkChartFilterGroups(int repositoryID, string mapPath, string linkChartPath, string[] linkChartFilterGroupIds, string[] linkChartFilterGroupJsons)
    {
      // The chart is looked up by project, map and path; a missing chart or a null JSON array ends
      // the method.
      var linkChart = FindLinkChart(repositoryID, mapPath, linkChartPath);
      if (linkChart == null || linkChartFilterGroupJsons == null)
        return;
      // Each JSON string goes through FromJson and an "as" cast, so a string that is not a filter
      // group reaches the chart as a null element.
      var filterGroups = linkChart.OnLinkChartFilterGroupsAdded(linkChartFilterGroupJsons.Select(json => CIMObject.FromJson(json) as CIMLinkChartFilterGroup)).ToArray();
      if (filterGroups.Length == 0)
        return;
      // The chart array is built before the UI-thread lambda so that the lambda captures one array
      // whose length matches filterGroups.
      var linkCharts = Enumerable.Repeat(linkChart, filterGroups.Length).ToArray();
      Utilities.RunOnUIThread(() =>
      {
        // The groups-added event comes first, then the chart's LinkChartFilterGroups property is
        // reported as changed.
        LinkChartFilterGroupsAddedEvent.Publish(new LinkChartFilterGroupsAddedEventArgs(linkCharts, filterGroups));
        PublishLinkChartsChanged(new[] { linkChart }, new[] { LinkChartProperty.LinkChartFilterGroups });
      });
    }

    void ILinkChartSync.OnInsertLinkChartFilters(int repositoryID, string mapPath, string linkChartPath, string[] linkChartFilterGroupIds, string[] linkChartFilterFiltersIds, string[] linkChartFilterJsons)
    {
      // Group IDs and filter JSON are both required; without the chart or either array, nothing
      // happens.
      var linkChart = FindLinkChart(repositoryID, mapPath, linkChartPath);
      if (linkChart == null || linkChartFilterGroupIds == null || linkChartFilterJsons == null)
        return;
      var filterGroups = new List<LinkChartFilterGroup>();
      var filters = new List<LinkChartFilter>();
      // The group IDs and the filters' JSON run in parallel.
      for (int i = 0; i < linkChartFilterGroupIds.Length && i < linkChartFilterJsons.Length; i++)
      {
        // A group ID that the chart does not know skips this pair, and so does JSON that is not a
        // CIMLinkChartFilter.
        var filterGroup = linkChart.LookupLinkChartFilterGroup(linkChartFilterGroupIds[i]);
        if (filterGroup == null || !(CIMObject.FromJson(linkChartFilterJsons[i]) is CIMLinkChartFilter cimFilter))
          continue;
        var filter = global::ArcGIS.Desktop.Internal.Mapping.LinkCharting.Util.CreateLinkChartFilter(filterGroup, cimFilter);
        // Each filter is added to its group singly. The same group can appear more than once in
        // filterGroups, once for each filter added to it.
        filterGroup.OnLinkChartFiltersAdded(new[] { filter });
        filterGroups.Add(filterGroup);
        filters.Add(filter);
      }
      if (filters.Count == 0)
        return;
      // The charts, groups and filters arrays are all filters.Count long, so index i describes one
      // added filter.
      var linkCharts = Enumerable.Repeat(linkChart, filters.Count).ToArray();
      Utilities.RunOnUIThread(() =>
      {
        // Three events go out in order: the filters added, each group's Filters property changed,
        // and the chart's filter groups changed.
        LinkChartFiltersAddedEvent.Publish(new LinkChartFiltersAddedEventArgs(linkCharts, filterGroups.ToArray(), filters.ToArray()));
        LinkChartFilterGroupPropertiesChangedEvent.Publish(new LinkChartFilterGroupPropertiesChangedEventArgs(linkCharts, filterGroups.ToArray(),
          Enumerable.Repeat(LinkChartFilterGroupProperty.Filters, filters.Count).ToArray()));
        PublishLinkChartsChanged(new[] { linkChart }, new[] { LinkChartProperty.LinkChartFilterGroups });
      });
    }

    void ILinkChartSync.OnLinkChartPropertiesChanged(int repositoryID, string mapPath, string[] linkChartPaths, LinkChartProperty[] properties, object[] values)
    {
      // Any null array ends the method; mapPath is checked only through FindLinkChart.
      if (linkChartPaths == null || properties == null || values == null)
        return;
      var linkCharts = new List<LinkChart>();
      var changed = new List<LinkChartProperty>();
      // Every property (values[i] belongs to properties[i]) is set on every one of the charts.
      foreach (string linkChartPath in linkChartPaths)
      {
        var linkChart = FindLinkChart(repositoryID, mapPath, linkChartPath);
        if (linkChart == null)
          continue;
        // For example, paths [A, B] with properties [P, Q] and values [1, 2] set A.P=1, A.Q=2,
        // B.P=1 and B.Q=2, and record charts [A, A, B, B] with properties [P, Q, P, Q].
        for (int i = 0; i < properties.Length && i < values.Length; i++)
        {
          linkChart.OnLinkChartPropertyChanged(properties[i], values[i]);
          linkCharts.Add(linkChart);
          changed.Add(properties[i]);
        }
      }
      // All the charts' changes go out in one PublishLinkChartsChanged call, and only when at
      // least one chart was found.
      if (linkCharts.Count > 0)
        Utilities.RunOnUIThread(() => PublishLinkChartsChanged(linkCharts.ToArray(), changed.ToArray()));
    }

    void ILinkChartSync.OnLinkChartEntityPropertiesChanged(int repositoryID, string mapPath, string linkChartPath, string[] linkChartEntityIds, LinkChartEntityProperty[] property, object[] values)
    {
      // The chart is found before the arrays are checked, and all four must be non-null before
      // anything changes.
      var linkChart = FindLinkChart(repositoryID, mapPath, linkChartPath);
      if (linkChart == null || linkChartEntityIds == null || property == null || values == null)
        return;
      var entities = new List<LinkChartEntity>();
      var changed = new List<LinkChartEntityProperty>();
      // The entity IDs, properties and values run in parallel.
      for (int i = 0; i < linkChartEntityIds.Length && i < property.Length && i < values.Length; i++)
      {
        // An unknown entity ID skips its pair, so the entities and changed lists stay parallel,
        // with only the updates that were applied.
        var entity = linkChart.LookupLinkChartEntity(linkChartEntityIds[i]);
        if (entity == null)
          continue;
        // Each entity gets one property and value; an entity ID that appears twice is updated
        // twice and listed twice.
        entity.UpdateProperty(property[i], values[i]);
        entities.Add(entity);
        changed.Add(property[i]);
      }
      // The event carries three parallel arrays (the chart repeated, the entities and their
      // changed properties), sent on the UI thread.
      if (entities.Count > 0)
        Utilities.RunOnUIThread(() => LinkChartEntityPropertiesChangedEvent.Publish(
          new LinkChartEntityPropertiesChangedEventArgs(Enumerable.Repeat(linkChart, entities.Count).ToArray(), entities.ToArray(), changed.ToArray())));
    }

    void ILinkChartSync.OnLinkChartRelationshipPropertiesChanged(int repositoryID, string mapPath, string linkChartPath, string[] linkChartRelationshipIds, LinkChartRelationshipProperty[] properties, object[] values)
    {
      // Like the entity handler, this needs the chart and all three arrays before it changes any
      // relationship.
      var linkChart = FindLinkChart(repositoryID, mapPath, linkChartPath);
      if (linkChart == null || linkChartRelationshipIds == null || properties == null || values == null)
        return;
      var relationships = new List<LinkChartRelationship>();
      var changed = new List<LinkChartRelationshipProperty>();
      // The loop runs to the shortest of the three arrays; any entries beyond that in the longer
      // arrays are ignored.
      for (int i = 0; i < linkChartRelationshipIds.Length && i < properties.Length && i < values.Length; i++)
      {
        var relationship = linkChart.LookupLinkChartRelationship(linkChartRelationshipIds[i]);
        if (relationship == null)
          continue;
        relationship.UpdateProperty(properties[i], values[i]);
        relationships.Add(relationship);
        changed.Add(properties[i]);
      }
      // Only the relationships actually found and updated are published, each with the property
      // that changed on it.
      if (relationships.Count > 0)
        Utilities.RunOnUIThread(() => LinkChartRelationshipPropertiesChangedEvent.Publish(
          new LinkChartRelationshipPropertiesChangedEventArgs(Enumerable.Repeat(linkChart, relationships.Count).ToArray(), relationships.ToArray(), changed.ToArray())));
    }

    void ILinkChartSync.OnLinkChartFilterGroupPropertiesChanged(int repositoryID, string mapPath, string linkChartPath, string[] linkChartFilterGroupIds, LinkChartFilterGroupProperty[] properties, object[] values)
    {
      var linkChart = FindLinkChart(repositoryID, mapPath, linkChartPath);
      if (linkChart == null || linkChartFilterGroupIds == null || properties == null || values == null)
        return;
      var filterGroups = new List<LinkChartFilterGroup>();
      var changed = new List<LinkChartFilterGroupProperty>();
      for (int i = 0; i < linkChartFilterGroupIds.Length && i < properties.Length && i < values.Length; i++)
      {
        // An unknown group ID skips its pair; the groups that are found get their property updated
        // and are recorded for the events.
        var filterGroup = linkChart.LookupLinkChartFilterGroup(linkChartFilterGroupIds[i]);
        if (filterGroup == null)
          continue;
        filterGroup.UpdateProperty(properties[i], values[i]);
        filterGroups.Add(filterGroup);
        changed.Add(properties[i]);
      }
      if (filterGroups.Count == 0)
        return;
      // Unlike the entity and relationship handlers, this one also reports the chart's
      // LinkChartFilterGroups property after the group event.
      Utilities.RunOnUIThread(() =>
      {
        LinkChartFilterGroupPropertiesChangedEvent.Publish(
          new LinkChartFilterGroupPropertiesChangedEventArgs(Enumerable.Repeat(linkChart, filterGroups.Count).ToArray(), filterGroups.ToArray(), changed.ToArray()));
        PublishLinkChartsChanged(new[] { linkChart }, new[] { LinkChartProperty.LinkChartFilterGroups });
      });
    }

    void ILinkChartSync.OnLinkChartFilterPropertiesChanged(int repositoryID, string mapPath, string linkChartPath, string[] linkChartFilterGroupIds, string[] linkChartFilterIds, LinkChartFilterProperty[] properties, object[] values)
    {
      // Only the project is checked here; the chart lookup and the parallel arrays are left to
      // LinkChartFiltersUpdated.
      if (repositoryID == InternalProjectExtensions.GetID(Project.Current))
        LinkChartFiltersUpdated(mapPath, linkChartPath, linkChartFilterGroupIds, linkChartFilterIds, properties, values);
    }

    #endregion

    #region IDesignViewItem

    // No file holds the fields, domains or contingent values views: they do not open, which the
    // callers take from the null pane (README). The subtypes, attribute rules and versions views and
    // the field groups dialog open (MappingModule.Subtypes.cs, .AttributeRules.cs, .Versions.cs, .FieldGroups.cs).

    Task<Pane> IDesignViewItem.OpenDomainsViewFromItemAsync(object sourceItem) => Task.FromResult<Pane>(null);

    /// <summary>
    /// The arguments are not used; the caller always gets a completed task with a null pane.
    /// </summary>
    Task<Pane> IDesignViewItem.OpenFieldsViewFromItemAsync(object sourceItem, bool disableSubtypesAndDomains, string[] seletedFields, bool openedFromCatalogPane) => Task.FromResult<Pane>(null);

    Task<Pane> IDesignViewItem.OpenFieldsViewFromItemForAddAsync(object sourceItem) => Task.FromResult<Pane>(null);

    /// <summary>
    /// These three openers and the field groups dialog below forward the source item as it is to
    /// the module's own open methods.
    /// </summary>
    Task<Pane> IDesignViewItem.OpenSubtypesViewFromItemAsync(object sourceItem) => OpenSubtypesViewAsync(sourceItem);

    Task<Pane> IDesignViewItem.OpenVersionsViewFromItemAsync(object sourceItem) => OpenVersionsViewAsync(sourceItem);

    Task<Pane> IDesignViewItem.OpenAttributeRulesViewFromItemAsync(object sourceItem) => OpenAttributeRulesViewAsync(sourceItem);

    Task<Pane> IDesignViewItem.OpenContingentValuesViewFromItemAsync(object sourceItem) => Task.FromResult<Pane>(null);

    Task IDesignViewItem.OpenFieldGroupsDialogFromItemAsync(object sourceItem) => OpenFieldGroupsDialogAsync(sourceItem);

    /// <summary>The program holds no coordinate system providers of a catalog item's layers.</summary>
    Tuple<ICoordinateSystemsProvider, ICustomProjectionProvider, ICoordinateSystemFilterProvider> IDesignViewItem.GetCoordinatePickerLayerProperties() =>
      new Tuple<ICoordinateSystemsProvider, ICustomProjectionProvider, ICoordinateSystemFilterProvider>(null, null, null);

    /// <summary>The engine's properties of the annotation or dimension feature class, one row each.</summary>
    private static ObservableCollection<NameValuePairViewModel> ToNameValuePairs(INativePropertySet properties)
    {
      // A new collection is built on each call, so the caller can change it without touching the
      // property set.
      var pairs = new ObservableCollection<NameValuePairViewModel>();
      // A null property set gives zero rows and an empty collection. Count() is called again on
      // every pass of the loop.
      for (int i = 0; i < (properties?.Count() ?? 0); i++)
      {
        properties.GetKeyValue(i, out string key, out object value);
        // A null value is shown as an empty string; any other value is shown through its ToString.
        pairs.Add(new NameValuePairViewModel(key, value?.ToString() ?? string.Empty));
      }
      return pairs;
    }

    /// <summary>
    /// Without a labeling service, the ?. passes null on, and ToNameValuePairs returns an empty
    /// collection.
    /// </summary>
    ObservableCollection<NameValuePairViewModel> IDesignViewItem.GetAnnotationSourceProperties(string dataConnection) =>
      ToNameValuePairs(ServiceManager.Find<ILabelingService>()?.QueryAnnotationProperties(dataConnection));

    ObservableCollection<NameValuePairViewModel> IDesignViewItem.GetDimensionSourceProperties(string dataConnection) =>
      ToNameValuePairs(ServiceManager.Find<ILabelingService>()?.QueryDimensionProperties(dataConnection));

    /// <summary>
    /// The check runs inside QueuedTask.Run; without a design view service the answer is false.
    /// </summary>
    Task<bool> IDesignViewItem.HasDataReviewerVisualReviewRuleAsync(string dataConnection) =>
      QueuedTask.Run(() => DesignViewService?.HasDataReviewerVisualReviewRule(dataConnection) ?? false);

    // The engine declares no call that writes a visual review rule: nothing is written.

    Task<bool> IDesignViewItem.CreateVisualReviewRulesAsync(ItemInfoValue itemInfo, string key, (int, string)[] descriptions, bool isCustomDescriptions, CIMDataConnection dataConnection) => Task.FromResult(false);

    /// <summary>
    /// Like the other three, this overload returns a completed false task no matter what arguments
    /// it gets.
    /// </summary>
    Task<bool> IDesignViewItem.CreateVisualReviewRulesAsync(ItemInfoValue itemInfo, string key, CIMDataConnection dataConnection, string catalogPath) => Task.FromResult(false);

    Task<bool> IDesignViewItem.DeleteVisualReviewRulesAsync(ItemInfoValue itemInfo, string key, CIMDataConnection dataConnection) => Task.FromResult(false);

    Task<bool> IDesignViewItem.ModifyVisualReviewRulesAsync(ItemInfoValue itemInfo, string key, (int, string)[] descriptions, bool isCustomDescriptions, CIMDataConnection dataConnection) => Task.FromResult(false);

    /// <summary>The rule categories of the visual review rules (browse features, flag missing features).</summary>
    private static readonly int[] VisualReviewRuleCategories = { 11, 12 };

    /// <summary>
    /// The table's visual review rules, each with its category and its description (the JSON
    /// array of its error descriptions).
    /// </summary>
    private (int Category, string Descriptions)[] QueryVisualReviewRules(string dataConnection)
    {
      // The out parameter starts as null, so it stays null when there is no service and the call
      // is skipped.
      IAttributeRuleInterop[] rules = null;
      DesignViewService?.GetAttributeRules(dataConnection, out rules);
      // A null rule array becomes an empty one. The kept rules are in the engine's order, and
      // GetAttributeRuleCategory is called once for the filter and once more for the tuple.
      return (rules ?? Array.Empty<IAttributeRuleInterop>())
        .Where(rule => VisualReviewRuleCategories.Contains(rule.GetAttributeRuleCategory()))
        .Select(rule => (rule.GetAttributeRuleCategory(), rule.GetDescription())).ToArray();
    }

    /// <summary>
    /// The query runs inside QueuedTask.Run, and the named tuples are copied into the unnamed tuple
    /// type the interface declares.
    /// </summary>
    Task<(int, string)[]> IDesignViewItem.GetVisualReviewRuleDescriptionsAsync(string dataConnection) =>
      QueuedTask.Run(() => QueryVisualReviewRules(dataConnection).Select(rule => (rule.Category, rule.Descriptions)).ToArray());

    /// <summary>The error descriptions of the category's rule: each with its error type, whether it is enabled and its text.</summary>
    Task<(int, bool, string)[]> IDesignViewItem.GetVisualReviewRuleDescriptionsAsync(string dataConnection, int vrRuleCategory) =>
      QueuedTask.Run(() => QueryVisualReviewRules(dataConnection)
        .Where(rule => rule.Category == vrRuleCategory && !string.IsNullOrEmpty(rule.Descriptions))
        .SelectMany(rule => JArray.Parse(rule.Descriptions))
        .Select(description => ((int?)description["ErrorType"] ?? 0, (bool?)description["IsEnabled"] ?? false, (string)description["DescriptionString"]))
        .ToArray());

    /// <summary>Visual review is for point, line and polygon feature classes (told by the item's type).</summary>
    Task<bool> IDesignViewItem.IsValidGeometryTypeForEnablingVisualReviewAsync(object sourceItem)
    {
      string typeID = sourceItem is Item item ? item.TypeID : sourceItem is ItemInfoValue itemInfo ? itemInfo.typeID : null;
      // The suffix match ignores case. For example, "a_Point" gives true, but "a_polyline" gives
      // false because it ends in "yline" and not "_line"; a source that is neither kind of item
      // gives false.
      return Task.FromResult(!string.IsNullOrEmpty(typeID) && new[] { "_line", "_polygon", "_point" }.Any(suffix => typeID.EndsWith(suffix, StringComparison.OrdinalIgnoreCase)));
    }

    #endregion
  }
}
