namespace ArcGIS.Desktop.Mapping.Controls
{
	/// <summary>
	/// The event handler used for responding to <see cref="LocatorSearchPane.SelectedGeocodeResultChanged"/>.
	/// </summary>
	/// <param name="sender">An object sent this event.</param>
	/// <param name="args">The <see cref="SelectedGeocodeResultsChangedEventArgs"/> containing event data.</param>
	public delegate void SelectedGeocodeResultChangedEventHandler(object sender, SelectedGeocodeResultsChangedEventArgs args);
}
