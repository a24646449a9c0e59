/*
 * Code-behind page that adds no behaviour of its own beyond building its markup-defined content.
 */
namespace ArcGIS.Desktop.Search
{
    /// <summary>
    /// Interaction logic for IndexAndBrowseWithoutIndexPage.xaml
    /// </summary>
    internal partial class IndexAndBrowseWithoutIndexPage : IndexAndBrowseOptionsDetailsPage
    {
        public IndexAndBrowseWithoutIndexPage()
        {
            // Builds the controls declared in the XAML; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
