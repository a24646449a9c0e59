using System.Windows.Controls;

namespace ArcGIS.Desktop.GeoProcessing
{
    /// <summary>
    /// The function pane's search page: the tools found for the text searched.
    /// </summary>
    internal partial class SearchToolsView : UserControl
    {
        public SearchToolsView()
        {
            this.InitializeComponent();
            this.DataContext = new SearchToolsViewModel();
        }
    }
}
