using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Indoors;
using System.ComponentModel;
using System.Threading.Tasks;
using System;

namespace ArcGIS.Desktop.Indoors
{
	internal sealed class IndoorsExtension : PropertyChangedBase, IDisposable
	{
		#region Members
		/// <summary>
		/// Static so any part of the add-in can check it; it is set once on closing and never reset
		/// here.
		/// </summary>
		public static bool IsAppClosing;

		/// <summary>
		/// -1 means no map has been seen yet or the active view closed; it is compared against
		/// incoming ids so a fresh map always registers.
		/// </summary>
		internal int LastActiveMapId { get; set; } = -1;
		#endregion

		#region Constructors
		public IndoorsExtension()
		{
			// Each subscription here must be matched in Dispose, or the handlers keep this
			// instance alive after cleanup.
			ApplicationClosingEvent.Subscribe(OnAppClosing);
			ActiveMapViewChangedEvent.Subscribe(OnMapChanged);
			MapRemovedEvent.Subscribe(OnMapRemoved);
			MapViewInitializedEvent.Subscribe(OnMapViewInitialized);
		}

		#endregion Constructors

		#region IDisposable Support
		public void Dispose()
		{
			// Unsubscribe events
			ApplicationClosingEvent.Unsubscribe(OnAppClosing);
			ActiveMapViewChangedEvent.Unsubscribe(OnMapChanged);
			MapRemovedEvent.Unsubscribe(OnMapRemoved);
			MapViewInitializedEvent.Unsubscribe(OnMapViewInitialized);
		}

		#endregion

		#region Events

		/// <summary>
		/// Perform the necessary actions closing ArcGIS Pro.
		/// </summary>
		private Task OnAppClosing(CancelEventArgs arg)
		{
			IsAppClosing = true;
			return Task.CompletedTask;
		}

		/// <summary>
		/// Perform actions when [active map view changed].
		/// </summary>
		/// <param name="evt">The ActiveMapViewChangedEvent args.</param>
		private void OnMapChanged(ActiveMapViewChangedEventArgs evt)
		{
			var mapId = -1;
			// active view might go to null if there is a single map panel and the user closes the last map
			if (evt.IncomingView != null)
			{
				mapId = MapUtilities.GetMapId(evt.IncomingView.Map);

				// No need to fire if the map source did not change
				if (LastActiveMapId == mapId)
					return;
			}

			// A null incoming view leaves the last id in place, so the previously active map is
			// still remembered after the last map closes.
			if (evt.IncomingView != null)
			{
				LastActiveMapId = mapId;
			}
		}

		/// <summary>
		/// Perform actions when [map removed].
		/// </summary>
		/// <param name="evt">The MapRemoved args.</param>
		private void OnMapRemoved(MapRemovedEventArgs evt)
		{
		}

		/// <summary>
		/// Handles the MapViewInitialized event.
		/// </summary>
		/// <param name="evt">The MapViewInitializedEvent args.</param>
		private void OnMapViewInitialized(MapViewEventArgs evt)
		{
			if (evt.MapView == null || evt.MapView.Map == null)
				return;

			// A newly initialized view overwrites the last id even if it is not the active view.
			LastActiveMapId = MapUtilities.GetMapId(evt.MapView.Map);
		}


		#endregion Events
	}
}
