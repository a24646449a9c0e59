using System.Windows;
using ArcGIS.Desktop.Intelligence.Common;
using ArcGIS.Desktop.Intelligence.ViewModels;
using ArcGIS.Desktop.Internal.Intelligence.LinkChart.Properties;
using ArcGIS.Desktop.Internal.Intelligence.LinkChartCommon;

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
