/*
 * Converts between the add-in's timeline settings and the CIM timeline definition. GetCIMTimeline
 * builds a CIMTimeline from TimelineProperties and passes its layers through the swimlane
 * builders, which call GetCimTimelineLayer once per layer. BuildCIMPath derives the URI from the
 * map URI and the timeline GUID. The scale-type converters map each way between TimelineScaleType
 * and esriTimeUnits. GetLayerURIs and GetFeatureLayersAsync read layer URIs back out of a live
 * timeline so its feature layers can be resolved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
	internal static class ExtensionsForTimeline
	{
		/// <summary>
		/// Returns an empty string for null properties instead of building a path.
		/// </summary>
		internal static string GetCIMPath(this TimelineProperties timelineProperties)
		{
			return timelineProperties != null ? BuildCIMPath(timelineProperties.MapURI, timelineProperties.GUID) : string.Empty;
		}

		/// <summary>
		/// Every swimlane and layer ID is a fresh GUID, so two calls on the same properties give
		/// definitions with different IDs. With singleSwimlane true, all non-null layers share one
		/// swimlane, which may be empty; with false, each non-null layer gets its own swimlane.
		/// </summary>
		internal static CIMTimeline GetCIMTimeline(this TimelineProperties timelineProperties, string mapURI, bool singleSwimlane = true)
		{
			var timeline = new CIMTimeline();
			timeline.URI = BuildCIMPath(mapURI, timelineProperties.GUID);
			timeline.Name = timelineProperties.Caption;
			timeline.Expanded = true;
			timeline.ShowSwimlanes = timelineProperties.RenderSwimlanes;
			timeline.ShowSwimlaneLabels = timelineProperties.RenderSwimlaneLabels;
			timeline.Swimlanes = singleSwimlane
				? new[] { GetCimTimelineSwimlane(timelineProperties.Layers) }
				: GetCimTimelineSwimlanes(timelineProperties.Layers);
			timeline.Units = GetEsriTimeUnits(timelineProperties.SelectedTimelineScaleType);

			return timeline;
		}

		private static CIMTimelineSwimlane[] GetCimTimelineSwimlanes(this IEnumerable<TimelineLayerInfo> timelineLayerInfos)
		{
			var timelineSwimlanes = new List<CIMTimelineSwimlane>();

			foreach (var timelineLayerInfo in timelineLayerInfos)
			{
				if (timelineLayerInfo != null)
				{
					timelineSwimlanes.Add(timelineLayerInfo.GetCimTimelineSwimlane());
				}
			}

			// With no non-null layers, a single empty default swimlane is returned, so this path
			// never returns an empty swimlane array.
			if (timelineSwimlanes.Count == 0)
			{
				return new[] { GetDefaultSwimlane() };
			}

			return timelineSwimlanes.ToArray();
		}

		// Only used for each swimlane with one layer
		private static CIMTimelineSwimlane GetCimTimelineSwimlane(this TimelineLayerInfo timelineLayerInfo)
		{
			var swimlane = new CIMTimelineSwimlane();
			swimlane.ID = Guid.NewGuid().ToString();
			swimlane.Alias = string.IsNullOrWhiteSpace(timelineLayerInfo.SelectedLayerValue) ? "Swimlane" : timelineLayerInfo.SelectedLayerValue;
			swimlane.Expanded = true;
			swimlane.Visibility = true;
			swimlane.Layers = new[] { timelineLayerInfo.GetCimTimelineLayer() };
			return swimlane;
		}

		// Used for default single swimlane option
		private static CIMTimelineSwimlane GetCimTimelineSwimlane(this IEnumerable<TimelineLayerInfo> timelineLayerInfos)
		{
			var timelineLayers = new List<CIMTimelineLayer>();
			foreach (var timelineLayerInfo in timelineLayerInfos)
			{
				if (timelineLayerInfo != null)
				{
					timelineLayers.Add(timelineLayerInfo.GetCimTimelineLayer());
				}
			}
			// Even with no layers this returns one swimlane, with an empty layer array.
			return GetDefaultSwimlane(timelineLayers);
		}

		// if timelinelayers is null then return the empty default
		private static CIMTimelineSwimlane GetDefaultSwimlane(List<CIMTimelineLayer> timelineLayers = null)
		{
			var swimlane = new CIMTimelineSwimlane();
			swimlane.ID = Guid.NewGuid().ToString();
			swimlane.Alias = "Swimlane";
			swimlane.Expanded = true;
			swimlane.Visibility = true;
			swimlane.Layers = timelineLayers == null ? Array.Empty<CIMTimelineLayer>() : timelineLayers.ToArray();
			return swimlane;
		}

		private static CIMTimelineLayer GetCimTimelineLayer(this TimelineLayerInfo timelineLayerInfo)
		{
			var timelineLayer = new CIMTimelineLayer();
			timelineLayer.ID = Guid.NewGuid().ToString();
			timelineLayer.Alias = string.IsNullOrWhiteSpace(timelineLayerInfo.SelectedLayerValue) ? "Timeline Layer" : timelineLayerInfo.SelectedLayerValue;
			timelineLayer.LayerURI = timelineLayerInfo.URI;
			timelineLayer.Visibility = true; // the whole point of using this parameter is to have visible layers
			timelineLayer.CategoryField = timelineLayerInfo.CategoryField;
			timelineLayer.DisplayField = timelineLayerInfo.DisplayField;
			return timelineLayer;
		}

		/// <summary>
		/// featureLayer must be non-null, because IsSelectable is read from it.
		/// SelectedCategoryFieldValue starts out as the layer's category field name.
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
		/// Minute and QuarterHour map to the next finer unit (seconds and minutes), Hour through
		/// Decade map to the unit of the same name, and FullExtent maps to unknown; any other value
		/// throws.
		/// </summary>
		internal static esriTimeUnits GetEsriTimeUnits(this TimelineScaleType timelineScaleType)
		{
			switch (timelineScaleType)
			{
				case TimelineScaleType.Minute:
					return esriTimeUnits.esriTimeUnitsSeconds;
				case TimelineScaleType.QuarterHour:
					return esriTimeUnits.esriTimeUnitsMinutes;
				case TimelineScaleType.Hour:
					return esriTimeUnits.esriTimeUnitsHours;
				case TimelineScaleType.Day:
					return esriTimeUnits.esriTimeUnitsDays;
				case TimelineScaleType.Week:
					return esriTimeUnits.esriTimeUnitsWeeks;
				case TimelineScaleType.Month:
					return esriTimeUnits.esriTimeUnitsMonths;
				case TimelineScaleType.Year:
					return esriTimeUnits.esriTimeUnitsYears;
				case TimelineScaleType.Decade:
					return esriTimeUnits.esriTimeUnitsDecades;
				case TimelineScaleType.FullExtent:
					return esriTimeUnits.esriTimeUnitsUnknown;
			}
			throw new ArgumentOutOfRangeException(nameof(timelineScaleType), timelineScaleType, null);
		}

		/// <summary>
		/// This is the inverse of GetEsriTimeUnits, so each scale type survives a round trip; for
		/// example Week gives esriTimeUnitsWeeks, which gives Week. Milliseconds also yields Minute
		/// and centuries also yields Decade, so those two units do not round-trip, and any other
		/// unit throws.
		/// </summary>
		internal static TimelineScaleType GetTimelineScaleType(this esriTimeUnits timeUnits)
		{
			switch (timeUnits)
			{
				case esriTimeUnits.esriTimeUnitsUnknown:
					return TimelineScaleType.FullExtent;
				case esriTimeUnits.esriTimeUnitsMilliseconds:
				case esriTimeUnits.esriTimeUnitsSeconds:
					return TimelineScaleType.Minute;
				case esriTimeUnits.esriTimeUnitsMinutes:
					return TimelineScaleType.QuarterHour;
				case esriTimeUnits.esriTimeUnitsHours:
					return TimelineScaleType.Hour;
				case esriTimeUnits.esriTimeUnitsDays:
					return TimelineScaleType.Day;
				case esriTimeUnits.esriTimeUnitsWeeks:
					return TimelineScaleType.Week;
				case esriTimeUnits.esriTimeUnitsMonths:
					return TimelineScaleType.Month;
				case esriTimeUnits.esriTimeUnitsYears:
					return TimelineScaleType.Year;
				case esriTimeUnits.esriTimeUnitsDecades:
				case esriTimeUnits.esriTimeUnitsCenturies:
					return TimelineScaleType.Decade;
				default:
					throw new ArgumentOutOfRangeException(nameof(timeUnits), timeUnits, null);
			}
		}

		/// <summary>
		/// mapURI must be non-null. The map URI up to its last '/' becomes the root:
		/// "CIMPATH=map/map.xml" with GUID g gives "CIMPATH=map/g.xml". When there is no '/' after
		/// the first character, the root is "CIMPATH=Timeline".
		/// </summary>
		private static string BuildCIMPath(string mapURI, Guid guid)
		{
			var mapRoot = "CIMPATH=Timeline";
			var index = mapURI.LastIndexOf("/");
			if (index > 0)
			{
				mapRoot = mapURI.Substring(0, index) ?? "";
			}
			return $"{mapRoot}/{guid.ToString()}.xml";

		}

		internal static List<string> GetLayerURIs(this ArcGIS.Desktop.Internal.Mapping.Timeline timeline)
		{
			if (timeline == null)
			{
				return new List<string>();
			}
			// Flattens every swimlane's layers into one list of URIs in swimlane order; a layer
			// URI that appears in several swimlanes is listed once for each time it appears.
			return timeline.Swimlanes.SelectMany(mappingSwimlane => mappingSwimlane?.TimelineLayers, (_, timelineLayer) => timelineLayer.LayerURI).ToList();
		}

		internal static Task<List<FeatureLayer>> GetFeatureLayersAsync(this ArcGIS.Desktop.Internal.Mapping.Timeline timeline)
		{
			// A null timeline yields an empty URI list before the lookup.
			return ExtensionsForLayer.GetFeatureLayersForLayerURIsAsync(timeline.GetLayerURIs());
		}
	}
}
