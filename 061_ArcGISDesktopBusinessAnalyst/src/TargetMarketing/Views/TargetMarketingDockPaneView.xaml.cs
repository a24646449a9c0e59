/*
 * Code-behind deriving from Control rather than UserControl; the constructor only calls
 * InitializeComponent to build its markup-defined content.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Views
{
    /// <summary>
    /// Interaction logic for TargetMarketingDockPaneView.xaml
    /// </summary>
    public partial class TargetMarketingDockPaneView : System.Windows.Controls.Control
    {
        public TargetMarketingDockPaneView()
        {
            InitializeComponent();
        }
    }
}
