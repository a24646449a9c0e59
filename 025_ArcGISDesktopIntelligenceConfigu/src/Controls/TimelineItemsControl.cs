/*
 * An ItemsControl subclass with only an empty constructor, adding nothing to ItemsControl.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class TimelineItemsControl : ItemsControl
    {
        public TimelineItemsControl()
        {
        }
    }
}
