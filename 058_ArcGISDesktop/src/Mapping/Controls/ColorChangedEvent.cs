using System.Windows;

namespace ArcGIS.Desktop.Mapping.Controls
{
	/// <summary>
	/// The event handler used for responding to <see cref="ColorPicker.ColorChanged"/> event.
	/// </summary>
	/// <param name="sender">The object that sent this event.</param>
	/// <param name="args">The <see cref="ColorChangedEventArgs"/> containing event data.</param>
	public delegate void ColorChangedEventHandler(object sender, ColorChangedEventArgs args);
}
