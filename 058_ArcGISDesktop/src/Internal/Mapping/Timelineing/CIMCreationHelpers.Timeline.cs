using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Timelineing
{
  /// <summary>The stored definitions of a new timeline and of its swimlanes (the timeline module and the add layer dialog make them).</summary>
  internal static partial class CIMCreationHelpers
  {
    /// <summary>
    /// A new timeline of the given name beside the map (the same folder as the map's path), expanded, its swimlanes and their
    /// labels shown, with one swimlane for each map member.
    /// </summary>
    internal static CIMTimeline GetCIMTimeline(string name, string mapURI, IList<MapMember> mapMembers)
    {
      var mapRoot = "CIMPATH=Timeline";
      var index = mapURI?.LastIndexOf("/") ?? -1;
      if (index > 0)
        mapRoot = mapURI.Substring(0, index);

      return new CIMTimeline
      {
        URI = $"{mapRoot}/{Guid.NewGuid()}.xml",
        Name = name,
        Expanded = true,
        ShowSwimlanes = true,
        ShowSwimlaneLabels = true,
        Swimlanes = (mapMembers ?? []).Select(GetCIMTimelineSwimlane).ToArray(),
      };
    }

    /// <summary>A swimlane named after the map member that holds one visible timeline layer of it.</summary>
    internal static CIMTimelineSwimlane GetCIMTimelineSwimlane(MapMember mapMember)
    {
      var timelineLayer = new CIMTimelineLayer
      {
        ID = Guid.NewGuid().ToString(),
        Alias = mapMember.Name,
        LayerURI = mapMember.URI,
        Visibility = true,
        LayerType = TimelineLayerType.Layer,
      };
      return GetCIMTimelineSwimlane([timelineLayer], mapMember.Name);
    }

    /// <summary>A new visible, expanded swimlane of the given name that holds the timeline layers.</summary>
    internal static CIMTimelineSwimlane GetCIMTimelineSwimlane(CIMTimelineLayer[] timelineLayers, string name) => new CIMTimelineSwimlane
    {
      ID = Guid.NewGuid().ToString(),
      Alias = name,
      Expanded = true,
      Visibility = true,
      Layers = timelineLayers ?? [],
    };

    /// <summary>
    /// A timeline layer of the map member whose one data source is the map member: its events labeled by the display field
    /// and sorted by the category field; a filter layer keeps the events of one category value (its type given) and is
    /// named after that value when asked, else the layer takes the map member's name.
    /// </summary>
    internal static CIMTimelineLayer GetCIMTimelineLayer(MapMember mapMember, TimelineLayerType layerType, string categoryField,
      esriFieldType categoryValueType, object categoryValue, string displayField, bool visibility, bool namedAfterCategoryValue) => new CIMTimelineLayer
    {
      ID = Guid.NewGuid().ToString(),
      Alias = namedAfterCategoryValue ? Convert.ToString(categoryValue) : mapMember.Name,
      LayerURI = mapMember.URI,
      DisplayField = displayField,
      CategoryField = categoryField,
      Visibility = visibility,
      LayerType = layerType,
      DataSources =
      [
        new CIMTimelineLaneMapMemberDataSource
        {
          ID = Guid.NewGuid().ToString(),
          MapMemberURI = mapMember.URI,
          DisplayField = displayField,
          CategoryField = categoryField,
          CategoryValue = categoryValue,
          CategoryValueType = categoryValueType,
        }
      ],
    };

    /// <summary>
    /// A visible timeline layer named by the alias whose one data source is the map member of the URI; a category value
    /// layer keeps the events of one value (its type given) of the category field, a leftover layer the events of no
    /// category value layer.
    /// </summary>
    internal static CIMTimelineLayer GetCIMTimelineLayer(string mapMemberURI, TimelineLayerType layerType, string alias, string categoryField,
      esriFieldType categoryValueType, object categoryValue) => new CIMTimelineLayer
    {
      ID = Guid.NewGuid().ToString(),
      Alias = alias,
      Visibility = true,
      LayerType = layerType,
      DataSources =
      [
        new CIMTimelineLaneMapMemberDataSource
        {
          ID = Guid.NewGuid().ToString(),
          MapMemberURI = mapMemberURI,
          CategoryField = categoryField,
          CategoryValue = categoryValue,
          CategoryValueType = categoryValueType,
        }
      ],
    };
  }
}
