/*
 * An ItemsControl subclass that adds no members of its own.
 */
using System.Windows;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Grids;
using ArcGIS.Desktop.Intelligence.Helpers;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal class TimelineItemsControl : ItemsControl
	{
	}
}
