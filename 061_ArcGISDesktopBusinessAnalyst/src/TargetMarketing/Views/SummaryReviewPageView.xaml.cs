/*
 * Code-behind for a sealed WPF user control; the constructor only builds its markup-defined
 * content through InitializeComponent.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Views
{
    /// <summary>
    /// Interaction logic for SummaryReviewPageView.xaml
    /// </summary>
    public sealed partial class SummaryReviewPageView : System.Windows.Controls.UserControl
    {
        public SummaryReviewPageView()
        {
            InitializeComponent();
        }
    }
}
