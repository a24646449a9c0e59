/*
 * Code-behind for the numerals property page; it only loads the XAML layout through
 * InitializeComponent and adds no logic.
 */
using System.Windows;
using System.Windows.Controls;


namespace ArcGIS.Desktop.Search.ExtractLocations.PropertyPages
{
    /// <summary>
    /// Interaction logic for NumeralsView.xaml
    /// </summary>
    internal partial class NumeralsView : UserControl
    {
        public NumeralsView()
        {
            InitializeComponent();
        }
    }
}
