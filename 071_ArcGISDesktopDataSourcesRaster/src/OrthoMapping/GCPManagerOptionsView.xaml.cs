/*
 * Code-behind for a MetroWindow whose content and bindings come from its XAML; the constructor
 * only calls InitializeComponent to load that markup.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class GCPManagerOptionsView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
    {
        public GCPManagerOptionsView()
        {
            InitializeComponent();
        }
    }
}
