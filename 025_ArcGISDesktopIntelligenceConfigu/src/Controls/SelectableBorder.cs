/*
 * A WPF Border subclass whose only member is an empty constructor, so it behaves exactly like
 * Border.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Intelligence.Configuration.Behaviors;
using ArcGIS.Desktop.Intelligence.Configuration.Events;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class SelectableBorder : Border
    {
        public SelectableBorder()
        {
        }
    }
}
