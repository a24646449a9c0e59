/*
 * Code-behind for a sealed WPF user control with no logic beyond its constructor, which builds the
 * markup-defined content via InitializeComponent.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Views
{
    /// <summary>
    /// Interaction logic for ReportingPageView.xaml
    /// </summary>
    public sealed partial class ReportingPageView : System.Windows.Controls.UserControl
    {
        public ReportingPageView()
        {
            InitializeComponent();
        }
    }
}
