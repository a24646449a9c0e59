/*
 * Code-behind for the entity source map symbology editor in link chart properties; its constructor
 * only loads the XAML layout.
 */
using System.Windows;
using ArcGIS.Desktop.Intelligence.Common;
using ArcGIS.Desktop.Intelligence.ViewModels;

namespace ArcGIS.Desktop.Intelligence.Views
{
    internal partial class LinkChartPropertiesEditEntitySourceMapSymbologyView
    {
        public LinkChartPropertiesEditEntitySourceMapSymbologyView()
        {
            InitializeComponent();
        }
    }
}
