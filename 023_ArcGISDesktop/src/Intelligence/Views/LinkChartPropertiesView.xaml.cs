/*
 * Code-behind for the link chart properties view; the constructor only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Intelligence.Views
{
    internal partial class LinkChartPropertiesView
    {
        public LinkChartPropertiesView()
        {
            InitializeComponent();
        }
    }
}
