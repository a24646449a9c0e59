/*
 * Code-behind for a MetroWindow whose constructor only loads its XAML through InitializeComponent.
 */
using ArcGIS.Desktop.Framework.Controls;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class GCPAccuracyView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {
        public GCPAccuracyView()
        {
            InitializeComponent();
        }
    }
}
