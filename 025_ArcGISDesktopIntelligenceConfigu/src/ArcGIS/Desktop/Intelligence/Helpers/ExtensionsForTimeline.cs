/*
 * Converts timeline settings models into CIM timeline definitions and back, and collects the layer
 * URIs and feature layers of a Timeline. GetCIMTimeline sets the URI through BuildCIMPath and then
 * builds either one swimlane holding every layer or one swimlane per layer. Each swimlane and
 * layer gets a fresh GUID ID on every call, so building twice from the same input gives different
 * IDs. TimelineScaleType and esriTimeUnits convert both ways, but not as a round trip for every
 * value. No state is kept between calls.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Timeline = ArcGIS.Desktop.Internal.Mapping.Timeline;

namespace ArcGIS.Desktop.Intelligence.Helpers
{
  internal static class ExtensionsForTimeline
  {
    /// <summary>
    /// Null properties give an empty string instead of a path, but a non-null object whose MapURI
    /// is null fails inside BuildCIMPath.
    /// </summary>
    internal static string GetCIMPath(this TimelineProperties timelineProperties)
    { 
      if (timelineProperties != null)
      {
        return BuildCIMPath(timelineProperties.MapURI, timelineProperties.GUID);
      }

      return string.Empty;
    }

    /// <summary>
    /// Unlike GetCIMPath, this dereferences timelineProperties without a null check, and it builds
    /// the URI from the mapURI argument rather than from timelineProperties.MapURI. With
    /// singleSwimlane true, every layer lands in one swimlane, which may hold zero layers. With
    /// false, each layer gets its own swimlane.
    /// </summary>
    internal static CIMTimeline GetCIMTimeline(this TimelineProperties timelineProperties, string mapURI, bool singleSwimlane = true)
    {
      CIMTimeline cimTimeline = new CIMTimeline()
      {
        URI = BuildCIMPath(mapURI, timelineProperties.GUID),
        Name = timelineProperties.Caption,
        Expanded = true,
        ShowSwimlanes = timelineProperties.RenderSwimlanes,
        ShowSwimlaneLabels = timelineProperties.RenderSwimlaneLabels,
        Swimlanes = singleSwimlane ? new[] { GetCimTimelineSwimlane(timelineProperties.Layers) } : GetCimTimelineSwimlanes(timelineProperties.Layers),
        Units = GetEsriTimeUnits(timelineProperties.SelectedTimelineScaleType)
      };

      return cimTimeline;
    }

    /// <summary>
    /// Null entries are skipped. If none remain, one default swimlane with an empty Layers array is
    /// returned, so the result never has zero swimlanes.
    /// </summary>
    private static CIMTimelineSwimlane[] GetCimTimelineSwimlanes(this IEnumerable<TimelineLayerInfo> timelineLayerInfos)
    {
      var cimTimelineSwimlanes = new List<CIMTimelineSwimlane>();
      foreach (var timelineLayerInfo in timelineLayerInfos)
      {
        if (timelineLayerInfo != null)
        {
          cimTimelineSwimlanes.Add(GetCimTimelineSwimlane(timelineLayerInfo));
        }
      }

      if (cimTimelineSwimlanes.Count != 0)
      {
        return cimTimelineSwimlanes.ToArray();
      }

      var defaultSwimlane = new CIMTimelineSwimlane[1] { GetDefaultSwimlane() };
      return defaultSwimlane;
    }

    /// <summary>
    /// The alias falls back to "Swimlane" when SelectedLayerValue is null, empty or whitespace, and
    /// the swimlane always holds exactly one layer.
    /// </summary>
    private static CIMTimelineSwimlane GetCimTimelineSwimlane(this TimelineLayerInfo timelineLayerInfo)
    {
      var cimTimelineSwimlane = new CIMTimelineSwimlane()
      {
        ID = Guid.NewGuid().ToString(),
        Alias = string.IsNullOrWhiteSpace(timelineLayerInfo.SelectedLayerValue) ? "Swimlane" : timelineLayerInfo.SelectedLayerValue,
        Expanded = true,
        Visibility = true,
        Layers = new CIMTimelineLayer[1]{GetCimTimelineLayer(timelineLayerInfo)}
      };

      return cimTimelineSwimlane;
    }

    /// <summary>
    /// Collects every non-null layer into a single default-named swimlane. An empty or all-null
    /// input still yields a swimlane, with an empty Layers array.
    /// </summary>
    private static CIMTimelineSwimlane GetCimTimelineSwimlane(this IEnumerable<TimelineLayerInfo> timelineLayerInfos)
    {
      var cimTimelineLayers = new List<CIMTimelineLayer>();

      foreach (var timelineLayerInfo in timelineLayerInfos)
      {
        if (timelineLayerInfo != null)
        {
          cimTimelineLayers.Add(GetCimTimelineLayer(timelineLayerInfo));
        }
      }

      return GetDefaultSwimlane(cimTimelineLayers);
    }

    /// <summary>
    /// Null gives an empty array rather than a null Layers value. An empty list also gives an empty
    /// array.
    /// </summary>
    private static CIMTimelineSwimlane GetDefaultSwimlane(List<CIMTimelineLayer> timelineLayers = null)
    {
      return
        new CIMTimelineSwimlane()
        {
          ID = Guid.NewGuid().ToString(),
          Alias = "Swimlane",
          Expanded = true,
          Visibility = true,
          Layers = timelineLayers == null ? Array.Empty<CIMTimelineLayer>() : timelineLayers.ToArray()
        };
    }

    /// <summary>
    /// The alias falls back to "Timeline Layer" when SelectedLayerValue is blank. The URI, category
    /// field and display field are copied unchanged.
    /// </summary>
    private static CIMTimelineLayer GetCimTimelineLayer(this TimelineLayerInfo timelineLayerInfo)
    {
      return
        new CIMTimelineLayer
        {
          ID = Guid.NewGuid().ToString(),
          Alias = string.IsNullOrWhiteSpace(timelineLayerInfo.SelectedLayerValue) ? "Timeline Layer" : timelineLayerInfo.SelectedLayerValue,
          LayerURI = timelineLayerInfo.URI,
          Visibility = true, 
          CategoryField = timelineLayerInfo.CategoryField,
          DisplayField = timelineLayerInfo.DisplayField
        };
    }

    /// <summary>
    /// Builds the settings-side object from an existing timeline layer. featureLayer must be
    /// non-null because IsSelectable is read from it, SelectedCategoryFieldValue receives the
    /// category field name, and SelectedLayerValue is not set here.
    /// </summary>
    internal static TimelineLayerInfo GetTimelineLayerInfo(this TimelineLayer timelineLayer, FeatureLayer featureLayer)
    {
      return new TimelineLayerInfo
      {
        CategoryField = timelineLayer.CategoryField,
        DisplayField = timelineLayer.DisplayField,
        URI = timelineLayer.LayerURI,
        SelectedCategoryFieldValue = timelineLayer.CategoryField,
        SelectedLayerItem = featureLayer,
        IsSelectable = featureLayer.IsSelectable
      };
    }

    /// <summary>
    /// Finer scales map one unit lower: Minute gives seconds and QuarterHour gives minutes, while
    /// FullExtent gives Unknown. Any value not listed throws ArgumentOutOfRangeException.
    /// </summary>
    internal static esriTimeUnits GetEsriTimeUnits(this TimelineScaleType timelineScaleType)
    {
      switch (timelineScaleType)
      {
        case TimelineScaleType.Minute:
          {
            return esriTimeUnits.esriTimeUnitsSeconds;
          }
        case TimelineScaleType.QuarterHour:
          {
            return esriTimeUnits.esriTimeUnitsMinutes;
          }
        case TimelineScaleType.Hour:
          {
            return esriTimeUnits.esriTimeUnitsHours;
          }
        case TimelineScaleType.Day:
          {
            return esriTimeUnits.esriTimeUnitsDays;
          }
        case TimelineScaleType.Week:
          {
            return esriTimeUnits.esriTimeUnitsWeeks;
          }
        case TimelineScaleType.Month:
          {
            return esriTimeUnits.esriTimeUnitsMonths;
          }
        case TimelineScaleType.Year:
          {
            return esriTimeUnits.esriTimeUnitsYears;
          }
        case TimelineScaleType.Decade:
          {
            return esriTimeUnits.esriTimeUnitsDecades;
          }
        case TimelineScaleType.FullExtent:
          {
            return esriTimeUnits.esriTimeUnitsUnknown;
          }
        default:
          {
            throw new ArgumentOutOfRangeException(nameof(timelineScaleType), timelineScaleType, null);
          }
      }
    }

    /// <summary>
    /// Several units share a scale: milliseconds and seconds both give Minute, and decades and
    /// centuries both give Decade. So milliseconds becomes Minute, which converts back to seconds.
    /// Unlisted units throw.
    /// </summary>
    internal static TimelineScaleType GetTimelineScaleType(this esriTimeUnits timeUnits)
    {
      switch (timeUnits)
      {
        case esriTimeUnits.esriTimeUnitsUnknown:
          {
            return TimelineScaleType.FullExtent;
          }
        case esriTimeUnits.esriTimeUnitsMilliseconds:
        case esriTimeUnits.esriTimeUnitsSeconds:
          {
            return TimelineScaleType.Minute;
          }
        case esriTimeUnits.esriTimeUnitsMinutes:
          {
            return TimelineScaleType.QuarterHour;
          }
        case esriTimeUnits.esriTimeUnitsHours:
          {
            return TimelineScaleType.Hour;
          }
        case esriTimeUnits.esriTimeUnitsDays:
          {
            return TimelineScaleType.Day;
          }
        case esriTimeUnits.esriTimeUnitsWeeks:
          {
            return TimelineScaleType.Week;
          }
        case esriTimeUnits.esriTimeUnitsMonths:
          {
            return TimelineScaleType.Month;
          }
        case esriTimeUnits.esriTimeUnitsYears:
          {
            return TimelineScaleType.Year;
          }
        case esriTimeUnits.esriTimeUnitsDecades:
        case esriTimeUnits.esriTimeUnitsCenturies:
          {
            return TimelineScaleType.Decade;
          }
        default:
          {
            throw new ArgumentOutOfRangeException(nameof(timeUnits), timeUnits, null);
          }
      }
    }

    /// <summary>
    /// Keeps everything before the last slash of mapURI and appends the GUID file name. For
    /// example, "CIMPATH=map/map.xml" has its last slash at index 11, which gives
    /// "CIMPATH=map/&lt;guid&gt;.xml". When there is no slash, or the only slash is at index 0, the
    /// result is "CIMPATH=Timeline/&lt;guid&gt;.xml". mapURI must not be null.
    /// </summary>
    private static string BuildCIMPath(string mapURI, Guid guid)
    {
      string prefix = "CIMPATH=Timeline";

      int lastIndexOfForwardSlash = mapURI.LastIndexOf("/");
      if (lastIndexOfForwardSlash > 0)
      {
        prefix = mapURI.Substring(0, lastIndexOfForwardSlash) ?? "";
      }

      return $"{prefix}/{guid.ToString()}.xml";
    }

    /// <summary>
    /// A null timeline gives an empty list. Otherwise the layer URIs of all swimlanes are flattened
    /// in swimlane order, and duplicates are kept.
    /// </summary>
    internal static List<string> GetLayerURIs(this Timeline timeline)
    {
      if (timeline is null)
      {
        return new List<string>();
      }

      return timeline.Swimlanes.SelectMany(timelineMappingSwimlane => timelineMappingSwimlane.TimelineLayers,
          (timelineMappingSwimlane, timelineLayer) => timelineLayer.LayerURI).ToList();
    }

    /// <summary>
    /// Passes the flattened URI list on, so a null timeline leads to a lookup over an empty list.
    /// </summary>
    internal static Task<List<FeatureLayer>> GetFeatureLayersAsync(this Timeline timeline)
    {
      return GetLayerURIs(timeline).GetFeatureLayersForLayerURIsAsync();
    }
  }
}
