using System.Windows;

namespace ArcGIS.Desktop.Mapping.Controls
{
	/// <summary>
	/// The event handler used for responding to <see cref="ExpressionBuilder.ExpressionChanged"/> event.
	/// </summary>
	/// <param name="sender">The object that sent this event.</param>
	/// <param name="args">The <see cref="ExpressionChangedEventArgs"/> containing event data.</param>
	public delegate void ExpressionChangedEventHandler(object sender, ExpressionChangedEventArgs args);
}
