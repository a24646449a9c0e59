/*
 * Code-behind for the benchmark properties tab. One handler stops child elements from scrolling
 * themselves into view, and the other passes mouse wheel input from a tree view to the nearest
 * enclosing ScrollViewer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using ArcGIS.Desktop.BusinessAnalyst.LocalResources.BenchmarkComparisons;

namespace ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.Views
{
    /// <summary>
    /// Interaction logic for PropertiesBenchmarkTab.xaml
    /// </summary>
    public partial class PropertiesBenchmarkTab: UserControl
    {
        public PropertiesBenchmarkTab()
        {
            this.InitializeComponent();
        }

        private void CancelRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops it from bubbling up to a scroll viewer, so
            // focusing or selecting an item does not jump the page.
            e.Handled = true;
        }

       private void TreeView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (!e.Handled)
            {
                // The tree view would otherwise consume the wheel. Re-raising a copy on the outer
                // ScrollViewer scrolls the page instead.
                e.Handled = true;
                MouseWheelEventArgs eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
                {
                    RoutedEvent = MouseWheelEvent,
                    Source = sender
                };
                // Starts from the logical Parent and then walks the visual parents. If none of
                // them is a ScrollViewer, nothing is raised and the wheel input is dropped.
                UIElement parent = ((Control)sender).Parent as UIElement;
                while (parent != null && !(parent is ScrollViewer)) parent = VisualTreeHelper.GetParent(parent) as UIElement;
                parent?.RaiseEvent(eventArg);
            }
        }
    }
}
