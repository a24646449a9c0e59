/*
 * Code-behind for a sealed WPF user control; the constructor only builds its markup-defined
 * content through InitializeComponent.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Views
{
    /// <summary>
    /// Interaction logic for CreateTargetsPageView.xaml
    /// </summary>
    public sealed partial class CreateTargetsPageView : System.Windows.Controls.UserControl
    {
        public CreateTargetsPageView()
        {
            InitializeComponent();
        }
    }
}
