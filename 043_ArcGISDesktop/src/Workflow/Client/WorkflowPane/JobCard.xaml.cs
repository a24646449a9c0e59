/*
 * Code-behind for a resource dictionary of job card templates: it keeps list items from scrolling
 * themselves into view, and when an inner ScrollViewer is already at its top or bottom it passes
 * the wheel event to the parent element so the outer view scrolls instead.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Steps;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;

namespace ArcGIS.Desktop.Workflow.Client.WorkflowPane
{
    /// <summary>
    /// Interaction logic for JobCard.xaml
    /// </summary>
    internal partial class JobCard : ResourceDictionary
    {
        public JobCard()
        {
            InitializeComponent();
        }

        private void ListBoxItem_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Marking the request handled stops a selected or focused item from scrolling its
            // container on its own.
            e.Handled = true;
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var s = sender as ScrollViewer;
            if (e.Handled == false && sender != null)
            {
                // At an edge a further turn can't scroll; e.g. ExtentHeight 500 and ViewportHeight
                // 200 put the bottom at offset 300, so a downward turn (Delta -120) there is
                // forwarded.
                if (e.Delta > 0 && s.VerticalOffset == 0 ||
                    e.Delta <= 0 && s.VerticalOffset >= s.ExtentHeight - s.ViewportHeight)
                {
                    e.Handled = true;
                    var e2 = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                    e2.RoutedEvent = UIElement.MouseWheelEvent;
                    e2.Source = sender;
                    var parent = ((Control)sender).Parent as UIElement;
                    parent.RaiseEvent(e2);
                }
            }
        }
    }
}
