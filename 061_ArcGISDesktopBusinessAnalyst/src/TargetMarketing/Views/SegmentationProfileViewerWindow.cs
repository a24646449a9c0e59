/*
 * Dialog window built from markup whose OK handler reports acceptance by setting DialogResult to
 * true before closing.
 */
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Views
{
    public partial class SegmentationProfileViewerWindow : MetroWindow
    {
        public SegmentationProfileViewerWindow()
        {
            InitializeComponent();
        }

        private void Ok_OnClick(object sender, RoutedEventArgs e)
        {
            // In WPF, setting DialogResult is only valid when the window was opened with
            // ShowDialog.
            DialogResult = true;
            Close();
        }
    }
}
