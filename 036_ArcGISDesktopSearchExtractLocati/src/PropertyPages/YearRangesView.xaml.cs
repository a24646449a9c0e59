/*
 * Code-behind for a WPF user control whose layout comes from XAML.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Search.ExtractLocations.PropertyPages
{
    internal partial class YearRangesView : UserControl
    {
        public YearRangesView()
        {
            // Builds the XAML-declared child elements.
            InitializeComponent();
        }
    }
}
