using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Intelligence.Proxy;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Models
{
	/// <summary>
	/// A class that holds a mapping between map URIs and overlay objects.
	/// </summary>
	internal sealed class LinkChartOverlayManager : ILinkChartOverlayManager
	{
		/// <summary>
		/// Layer URI to the set of overlay objects drawn for it. The inner dictionary serves as a
		/// concurrent set, so its byte values carry nothing.
		/// </summary>
		private readonly ConcurrentDictionary<
			string,
			ConcurrentDictionary<IDisposable, byte>> _Uri2OverlayObjectsDictionary =
			new ConcurrentDictionary<string, ConcurrentDictionary<IDisposable, byte>>();

		/// <inheritdoc />
		public void ClearOverlayObjects(string layerUri, bool removeEntry = true)
		{
			// An unknown URI is a no-op.
			if (!_Uri2OverlayObjectsDictionary.ContainsKey(layerUri))
			{
				return;
			}

			var overlayObjectDictionary = _Uri2OverlayObjectsDictionary[layerUri];
			// A null or empty set returns here, so its entry stays in the dictionary even when
			// removeEntry is true.
			if (!(overlayObjectDictionary?.Any() == true))
			{
				return;
			}

			// Each overlay must be disposed before Clear below, because Clear drops the only
			// references this class holds to them.
			foreach (IDisposable overlayObject in overlayObjectDictionary.Keys)
			{
				overlayObject.Dispose();
			}

			overlayObjectDictionary.Clear();

			// The parameterless overload passes false and clears the whole dictionary once all
			// sets are emptied.
			if (removeEntry)
			{
				_Uri2OverlayObjectsDictionary.TryRemove(layerUri, out _);
			}
		}

		/// <inheritdoc />
		public void ClearOverlayObjects()
		{
			ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Trace, "Entering the method.");

			// Get each of the dictionary's keys
			foreach (var uri in _Uri2OverlayObjectsDictionary.Keys)
			{
				// Clear the collection of overlay objects for a key
				ClearOverlayObjects(uri, false);
			}

			// finally, clear the entire dictionary
			_Uri2OverlayObjectsDictionary.Clear();
		}

		/// <inheritdoc />
		public Task<Envelope> ShowLinksOnMapAsync(
			string mapURI,
			List<(
				string UniqueId,
				string SourceLayerUri,
				long SourceObjectId,
				string DestinationLayerUri,
				long DestinationObjectId,
				bool DirectedLink,
				LinkChartLinkDrawingInfo LinkDrawingInfo)> linkInfo)
		{
			ProDiagnosticsEventLogger.Instance?.EventLogWrite(EventLog.EventType.Trace, "Entering the method.");

			var layerLinkGeometryDictionary = new Dictionary<string, Dictionary<long, Geometry>>();

			// An empty list returns a completed null envelope at once. No work is queued and
			// existing overlays are left alone.
			if (!linkInfo.Any())
			{
				return Task.FromResult<Envelope>(null);
			}

			// filter URIs down to point to different layers
			// the same URI may be used for source and destination
			var sourceLayerUriList = linkInfo
				.Select(p => p.SourceLayerUri)
				.Distinct()
				.ToList();
			var destLayerUriList = linkInfo
				.Select(p => p.DestinationLayerUri)
				.Distinct()
				.ToList();
			// Each layer appears once, whether it is used as source, destination or both, so
			// geometry is fetched once per layer.
			var aggregateLayerUriList = sourceLayerUriList
				.Union(destLayerUriList)
				.Distinct()
				.ToList();

			// Use the active map view and its map.
			var mapView = MapView.Active;
			// The active view is read on the calling thread, before QueuedTask.Run. Without one,
			// map is null, no geometry is collected and the pane loop below stops at once.
			var map = mapView?.Map;

			// Stops until CIM worker thread is free
			return QueuedTask.Run(async () =>
			{
				Envelope linksEnvelope = null;

				// Create a dictionary for OIDs to geometry for each layer
				// the reason this is split from the MapView's loop is to reduce
				// the amount of IntelService method calls (to the CIM) that occur
				// per MapView on the map.
				for (var i = 0; i < aggregateLayerUriList.Count; i++)
				{
					var layerUri = aggregateLayerUriList[i];

					var linkGeometryDictionary = new Dictionary<long, Geometry>();
					// Seeds every OID this layer needs, each with a null value, before the
					// dictionary is handed to GetFeatureGeometry.
					HydrateLinkGeometryDictionary(linkGeometryDictionary, linkInfo, layerUri);

					// Geometry comes from the active map. A layer that is missing there or is not
					// a FeatureLayer gets no entry.
					if (map?.GetLayerOrStandaloneTable(layerUri) is FeatureLayer featureLayer)
					{
						IntelService.GetFeatureGeometry(
							mapView,
							new FeatureLayerProxy(featureLayer),
							linkGeometryDictionary);

						if (!layerLinkGeometryDictionary.ContainsKey(layerUri))
						{
							layerLinkGeometryDictionary.Add(layerUri, linkGeometryDictionary);
						}
					}
				}

				// Every pane is checked so the links appear in each map pane and layout map frame
				// that shows mapURI.
				for (var paneIndex = 0;
					paneIndex < FrameworkApplication.Panes.Count;
					paneIndex++)
				{
					// Nothing to process without an active map view.
					if (mapView == null)
					{
						break;
					}

					var nextPane = FrameworkApplication.Panes[paneIndex];
					if (nextPane == null)
					{
						continue;
					}

					// Map frames in layouts get overlays, but their envelope is discarded and they
					// are never zoomed.
					if (nextPane is ILayoutPane layoutPane)
					{
						// Get all of the map frames that are in the Layout View since
						// there are potentially more map views to process 
						var mapFrames = layoutPane.LayoutView.Layout.Elements.Where(
							p => p is MapFrame);

						foreach (var mapFrame in mapFrames)
						{
							if (mapFrame is not MapFrame currMapFrame)
							{
								continue;
							}

							var nextMapView = currMapFrame?.GetMapView(
								layoutPane.LayoutView);

							if (nextMapView == null)
							{
								continue;
							}

							// Does this MapView have the intended Map member?
							if (currMapFrame.Map?.URI.Equals(mapURI) != true)
							{
								continue;
							}

							IntelService.CreateOverlayGraphicsForLinks(
								nextMapView,
								_Uri2OverlayObjectsDictionary,
								layerLinkGeometryDictionary,
								linkInfo);
						}

						// Stops a layout pane from also being tested as a map pane.
						continue;
					}

					// Getting evaluations out of way first,
					// for better code readability.
					if (nextPane is not IMapPane mapPane)
					{
						continue;
					}

					var paneMapView = mapPane.MapView;
					if (paneMapView == null)
					{
						continue;
					}

					// Does this MapView have the intended Map member?
					if (paneMapView.Map?.URI.Equals(mapURI) != true)
					{
						continue;
					}

					// Overwritten for each matching map pane, so the returned envelope belongs to
					// the last one. If that pane yields null, the result is null.
					linksEnvelope = IntelService.CreateOverlayGraphicsForLinks(
						paneMapView,
						_Uri2OverlayObjectsDictionary,
						layerLinkGeometryDictionary,
						linkInfo);

					if (linksEnvelope != null)
					{
						await paneMapView.ZoomToAsync(linksEnvelope);
					}
				}

				return linksEnvelope;
			});
		}

		/// <summary>
		/// For the given layerUri, build a geometry dictionary
		/// where the Key is OID, and the Value is default(null).
		/// </summary>
		/// <param name="linkGeometryDictionary"></param>
		/// <param name="linkInfo"></param>
		/// <param name="uri"></param>
		private static void HydrateLinkGeometryDictionary(Dictionary<long, Geometry> linkGeometryDictionary,
			List<(
				string UniqueId,
				string SourceLayerUri,
				long SourceObjectId,
				string DestinationLayerUri,
				long DestinationObjectId,
				bool DirectedLink,
				LinkChartLinkDrawingInfo LinkDrawingInfo)> linkInfo,
			string uri)
		{
			// A link adds its source OID and its destination OID whenever that end's layer is this
			// URI. A link within one layer adds both.
			for (var i = 0; i < linkInfo.Count; i++)
			{
				var id = linkInfo[i];
				if (id.SourceLayerUri.Equals(uri))
				{
					AddOidToDictionary(linkGeometryDictionary, id.SourceObjectId);
				}

				if (id.DestinationLayerUri.Equals(uri))
				{
					AddOidToDictionary(linkGeometryDictionary, id.DestinationObjectId);
				}
			}
		}

		/// <summary>
		/// Duplicate OIDs are ignored, so a feature shared by several links is looked up once.
		/// </summary>
		private static void AddOidToDictionary(
			Dictionary<long, Geometry> linkGeometryDictionary,
			long oid)
		{
			if (!linkGeometryDictionary.ContainsKey(oid))
			{
				linkGeometryDictionary.Add(oid, null);
			}
		}
	}
}
