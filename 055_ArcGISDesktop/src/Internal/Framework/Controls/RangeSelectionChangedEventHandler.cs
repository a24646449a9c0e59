/*
 * Delegate type for handlers that receive a sender and RangeSelectionChangedEventArgs.
 */
namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  public delegate void RangeSelectionChangedEventHandler(object sender, RangeSelectionChangedEventArgs e);
}
