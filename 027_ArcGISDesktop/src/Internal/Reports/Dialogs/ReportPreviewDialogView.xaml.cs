/*
 * Code-behind for a report preview window: toolbar handlers pass zoom requests to the zoomBorder
 * element, and the thumbnail list scrolls its selected item into view.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
    internal partial class ReportPreviewDialogView : MetroWindow
    {
        public ReportPreviewDialogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Calls Reset instead of stepping the zoom.
        /// </summary>
        private void ZoomWholePageCmd(object sender, RoutedEventArgs e)
        {
            zoomBorder.Reset();
        }

        private void ZoomInCmd(object sender, RoutedEventArgs e)
        {
            zoomBorder.Zoom(+0.2); // Zoom by 20%
        }

        /// <summary>
        /// Same 0.2 step size as ZoomInCmd, with the sign negated.
        /// </summary>
        private void ZoomOutCmd(object sender, RoutedEventArgs e)
        {
            zoomBorder.Zoom(-0.2); // Zoom by 20%
        }

        /// <summary>
        /// Runs after each selection change, whatever its source, so the newly selected thumbnail
        /// is brought on screen.
        /// </summary>
        private void thumbnailList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((ListBox)thumbnailList).ScrollIntoView(((ListBox)thumbnailList).SelectedItem);
        }
    }
}
