/*
 * Code-behind for the quick changes property page; it only loads the XAML layout through
 * InitializeComponent, with no handlers.
 */
using System.Windows.Controls;


namespace ArcGIS.Desktop.Search.ExtractLocations.PropertyPages
{
    /// <summary>
    /// Interaction logic for QuickChangesView.xaml
    /// </summary>
    internal partial class QuickChangesView : UserControl
    {
        public QuickChangesView()
        {
            InitializeComponent();
        }
    }
}
