/*
 * Code-behind that only loads the XAML for the link chart analysis window.
 */
namespace ArcGIS.Desktop.Intelligence.Views
{
    internal partial class LinkChartAnalysisWindowView
    {
        public LinkChartAnalysisWindowView()
        {
            InitializeComponent();
        }
    }
}
