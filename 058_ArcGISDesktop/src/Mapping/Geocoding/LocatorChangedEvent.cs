using ArcGIS.Core.CIM;
using System.Windows;

namespace ArcGIS.Desktop.Mapping.Geocoding
{
	/// <summary>
	/// Specifies the type of change of a locator.
	/// </summary>
	public enum LocatorChangedType
	{
		/// <summary>
		/// A locator was added.
		/// </summary>
		LocatorAdded = 0,

		/// <summary>
		/// A locator was removed.
		/// </summary>
		LocatorRemoved = 1,

		/// <summary>
		/// Search type configuration changed for a locator.
		/// This will get triggered by changes to the value of <see cref="MapGeocoderSettings.LocatorIndexesForAddress"/> and <see cref="MapGeocoderSettings.LocatorIndexesForPlaceName"/>
		/// </summary>
		LocatorChanged = 2
	}

	/// <summary>
	/// The event handler used for responding to <see cref="Geocoding.Events.LocatorChangedEvent"/> event.
	/// </summary>
	/// <param name="sender">An object sent this event.</param>
	/// <param name="args">The <see cref="LocatorChangedEventArgs"/> containing event data.</param>
	public delegate void LocatorChangedEventHandler(object sender, LocatorChangedEventArgs args);
}
