using ArcGIS.Desktop.Internal.Catalog;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping
{
	/// <summary>Provides data for listeners to the MapFind Providers Changed events.</summary>
	public class MapFindProvidersEventArgs : EventArgs
	{
		#region Constructor
		/// <summary>Initializes a new instance of the <see cref="MapFindProvidersEventArgs"/> class from the event data.</summary>
		/// <param name="findProvider">The FindProvider.</param>
		/// <param name="findProviderEvent">The Find Provider event.</param>
		public MapFindProvidersEventArgs(FindProvider findProvider, MapFindProviderEvent findProviderEvent)
		{
			// Neither argument is checked; null is stored as passed. Setters are internal, so
			// listeners outside this assembly cannot alter either value.
			FindProvider = findProvider;
			Event = findProviderEvent;
		}
		#endregion

		/// <summary> The <see cref="FindProvider"/> affected by the event.</summary>
		public FindProvider FindProvider { get; internal set; }

		/// <summary> The event affecting the FindProvider - see <see cref="MapFindProviderEvent"/>.</summary>
		public MapFindProviderEvent Event { get; internal set; }
	}
}
