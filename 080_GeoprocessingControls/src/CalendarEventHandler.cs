/*
 * Releases the mouse capture that a calendar item still holds once a mouse button is released over
 * the calendar.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Geoprocessing.Controls
{
    // The code-behind class
    partial class CalendarEventHandler : ResourceDictionary
    {
        private void Calendar_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Only a CalendarItem's capture is released, so capture owned by any other element
            // stays as it is.
            if (System.Windows.Input.Mouse.Captured is CalendarItem)
            {
                System.Windows.Input.Mouse.Capture(null);
            }
        }
    }
}
