/*
 * Code-behind that only loads the XAML layout for editing entity relation map symbology.
 */
namespace ArcGIS.Desktop.Intelligence.Views
{
    internal partial class LinkChartPropertiesEditEntityRelationMapSymbologyView
    {
        public LinkChartPropertiesEditEntityRelationMapSymbologyView()
        {
            InitializeComponent();
        }
    }
}
