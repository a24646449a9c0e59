using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Mapping.Controls
{
	/// <summary>
	/// The event handler used for responding to <see cref="SpatialReferencePicker.SpatialReferenceChanged"/> event.
	/// </summary>
	/// <param name="sender">The object that sent this event.</param>
	/// <param name="args">The <see cref="SpatialReferenceChangedEventArgs"/> containing event data.</param>
	public delegate void SpatialReferenceChangedEventHandler(object sender, SpatialReferenceChangedEventArgs args);
}
