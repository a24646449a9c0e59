/*
 * A single shared manager that keeps one FocusedImageInfoControl overlay per map pane view, keyed
 * by ViewerID, and keeps them in step with application events. Initialize subscribes only when the
 * licence flag captured at construction is true, and a guard flag prevents double subscription.
 * Focus changes and newly added focused raster layers create or reuse an overlay in each map pane
 * view of the layer's map and push the layer into it. Removed focused layers, spatial-reference
 * changes to a non-image system and closed panes remove overlays. Removing focused layers also
 * switches their maps from ICS back to the base CS.
 */
using System.Collections.Generic;
using System.Linq;

using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping;


namespace ArcGIS.Desktop.DataSourcesRaster.ImageSpace
{
	internal class ImageSpaceManager
	{
		#region Constructors

		/// <summary>
		/// Makes ConnectToEvents idempotent in both directions, so repeated Initialize or
		/// Uninitialize calls are harmless.
		/// </summary>
		private bool _hooked2Events = false;
		/// <summary>
		/// Entries are added only by GetOrCreateHUD and removed by RemoveHUD or cleared on project
		/// close.
		/// </summary>
		private Dictionary<int, FocusedImageInfoControl> _activeHUDs = new Dictionary<int, FocusedImageInfoControl>();

		/// <summary>
		/// Lazy in its default mode creates exactly one instance, on the first read of Instance.
		/// </summary>
		private static readonly System.Lazy<ImageSpaceManager> _instance
		  = new System.Lazy<ImageSpaceManager>(() =>
		  {
			  return new ImageSpaceManager();
		  });

		/// <summary>
		/// This is evaluated once, when the singleton is built, so Initialize does not see licence
		/// changes made later.
		/// </summary>
		private bool IsLicensed = DataSourcesRasterModule.HasImageAnalystLicense;

		private ImageSpaceManager()
		{
		}

		~ImageSpaceManager()
		{
		}

		#endregion

		#region Internal Properties

		internal static ImageSpaceManager Instance
		{
			get { return _instance.Value; }
		}

		private MapViewInternal ActiveMapView
		{
			get { return DataSourcesRasterModule.MappingInternal.ActiveMapView; }
		}
		#endregion

		#region Internal Methods        

		private MapViewInternal ToInternalMapView(MapView mapView)
		{
			return DataSourcesRasterModule.MappingInternal.GetInternalMapView(mapView);
		}

		/// <summary>
		/// The list is flattened and then made distinct, so a layer listed twice is handled once
		/// before filtering to T.
		/// </summary>
		private IEnumerable<T> GetLayersOfType<T>(IEnumerable<Layer> layers) where T : class
		{
			return layers.GetAsFlattenedList().Distinct().OfType<T>();
		}

		private IEnumerable<MapViewInternal> GetMapViews(Map map)
		{
			// Only map pane views count; null entries are skipped by the null-conditional check.
			return DataSourcesRasterModule.MappingInternal.GetMapViews(map).Where(i => i?.IsMapPaneView == true);
		}

		internal void Initialize()
		{
			// Without a licence no events are hooked, and Uninitialize then returns early because
			// of the guard.
			if (IsLicensed == false) return;
			ConnectToEvents();
		}

		internal void Uninitialize()
		{
			ConnectToEvents(false);
		}

		/// <summary>
		/// Reusing the stored overlay keeps one overlay per view; a new one is initialized with its
		/// view before it is stored.
		/// </summary>
		private FocusedImageInfoControl GetOrCreateHUD(MapViewInternal mapView)
		{
			if (mapView is null) return null;
			if (_activeHUDs.ContainsKey(mapView.ViewerID))
			{
				return _activeHUDs[mapView.ViewerID];
			}

			var hud = new FocusedImageInfoControl();
			hud.Initialize(mapView);
			_activeHUDs[mapView.ViewerID] = hud;
			return hud;

		}

		private FocusedImageInfoControl FindHUD(MapViewInternal mapView)
		{
			if (mapView is null) return null;
			return FindHUD(mapView.ViewerID);
		}

		private FocusedImageInfoControl FindHUD(int key)
		{
			if (_activeHUDs.ContainsKey(key) == false) return null;
			return _activeHUDs[key];
		}

		private void RemoveHUD(MapViewInternal mapView)
		{
			var hud = FindHUD(mapView);
			if (hud is null) return;

			// The overlay is uninitialized before its dictionary entry is dropped.
			hud.Uninitialize();
			_activeHUDs.Remove(mapView.ViewerID);
		}

		#endregion
        #region Event handlers

        private void OnFocusedImageLayerChanged(FocusedImageLayerChangedEventArgs e)
        {
            try
            {
                if (e.IncomingLayer is not null)
                {
                    var mapViews = GetMapViews(e.IncomingLayer.Map);
                    foreach (var mapView in mapViews)
                    {
                        var hud = GetOrCreateHUD(mapView);
                        // The returned task is not awaited, so the loop continues at once and
                        // errors inside the update do not reach the catch below.
                        hud.SetFocusedImageLayerAsync(e.IncomingLayer);
                    }
                }
                else
                {
                    // Overlays are removed only when focus is cleared; moving focus to another
                    // layer reuses the existing overlays.
                    if (e.OutgoingLayer is not null)
                    {
                        var mapViews = GetMapViews(e.OutgoingLayer.Map);
                        foreach (var mapView in mapViews)
                        {
                            RemoveHUD(mapView);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                OrthoUtils.ProcessException("ImageSpaceManager", "OnFocusedImageLayerChanged", ex);
            }
        }

        private void OnLayersAdded(LayerEventsArgs e)
		{
			try
			{
				// Only layers that are both focusable and already focused get overlays.
				var imageSpaceLayers = GetLayersOfType<IInternalBasicRasterLayer>(e.Layers)
				.Where(l => l.CanFocus && l.IsFocused);

				foreach (var l in imageSpaceLayers)
				{
					var layer = l as Layer;
					var mapViews = GetMapViews(layer.Map);
					foreach (var mapView in mapViews)
					{
						var hud = GetOrCreateHUD(mapView);
						hud.SetFocusedImageLayerAsync(layer);
					}
				}

			}
			catch (System.Exception ex)
			{
				OrthoUtils.ProcessException("ImageSpaceManager", "OnLayersAdded", ex);
			}
		}

		private void OnLayerRemoved(LayerEventsArgs e)
		{
			try
			{
				// Unlike OnLayersAdded, this does not check CanFocus; any focused raster layer
				// counts.
				var focusedImageLayers = GetLayersOfType<IInternalBasicRasterLayer>(e.Layers).Where(l => l.IsFocused);
				// The set deduplicates map URIs, so each map is switched once even when several
				// focused layers came from it.
				var maps = new HashSet<string>();
				foreach (var l in focusedImageLayers)
				{
					var layer = l as Layer;
					var mapViews = GetMapViews(layer.Map);
					foreach (var mapView in mapViews)
					{
						RemoveHUD(mapView);
					}
					maps.Add(layer.Map.URI);

				}
				var projecID = Core.Project.Current.GetID();
				foreach (var mapURI in maps)
				{
					// Overlays are removed before the map is switched, and the switch call is not
					// awaited.
					DataSourcesRasterModule.MappingInternal.SwitchMapFromICSToBaseCSAsync(projecID, mapURI, Progressor.None);
				}
			}
			catch (System.Exception ex)
			{
				OrthoUtils.ProcessException("ImageSpaceManager", "OnLayerRemoved", ex);
			}
		}

		private void OnMapPropertyChanged(MapPropertyChangedEventArgs e)
		{
			try
			{
				// Property changes other than the spatial reference are ignored.
				if (e.EventHints.Contains(MapEventHint.SpatialReference) == false) return;

				foreach (var map in e.Maps)
				{
					// A null or non-image spatial reference removes the map's overlays, while an
					// image spatial reference leaves them in place.
					if (map.SpatialReference?.IsImage != true)
					{
						var mapViews = GetMapViews(map);
						foreach (var mapView in mapViews)
						{
							RemoveHUD(mapView);
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				OrthoUtils.ProcessException("ImageSpaceManager", "OnMapPropertyChanged", ex);
			}
		}

		private void OnMapClosed(MapClosedEventArgs e)
		{
			try
			{
				if (e.MapPane?.MapView is null) return;

				var mapView = this.ToInternalMapView(e.MapPane.MapView);
				RemoveHUD(mapView);
			}
			catch (System.Exception ex)
			{
				OrthoUtils.ProcessException("ImageSpaceManager", "OnMapClosed", ex);
			}
		}

		private void OnMapRemoved(MapRemovedEventArgs e)
		{
		}

		private void OnProjectClosed(ProjectEventArgs e)
		{
			// Entries are dropped without calling Uninitialize on their overlays.
			_activeHUDs.Clear();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Subscribing and unsubscribing cover the same seven events, with the flag set only after
		/// all subscriptions are made.
		/// </summary>
		void ConnectToEvents(bool connect = true)
		{
			if (connect)
			{
				if (_hooked2Events)
					return;

				MapClosedEvent.Subscribe(OnMapClosed, false);
				MapRemovedEvent.Subscribe(OnMapRemoved, false);
				LayersAddedEvent.Subscribe(OnLayersAdded, false);
				ProjectClosedEvent.Subscribe(OnProjectClosed, false);
				LayersRemovedEvent.Subscribe(OnLayerRemoved, false);
				MapPropertyChangedEvent.Subscribe(OnMapPropertyChanged, false);
                FocusedImageLayerChangedEvent.Subscribe(OnFocusedImageLayerChanged, false);
                _hooked2Events = true;
			}
			else
			{
				if (!_hooked2Events)
					return;

				MapClosedEvent.Unsubscribe(OnMapClosed);
				MapRemovedEvent.Unsubscribe(OnMapRemoved);
				LayersAddedEvent.Unsubscribe(OnLayersAdded);
				ProjectClosedEvent.Unsubscribe(OnProjectClosed);
				LayersRemovedEvent.Unsubscribe(OnLayerRemoved);
				MapPropertyChangedEvent.Unsubscribe(OnMapPropertyChanged);
				FocusedImageLayerChangedEvent.Unsubscribe(OnFocusedImageLayerChanged);
				_hooked2Events = false;
			}
		}

		#endregion
	}
}
