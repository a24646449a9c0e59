/*
 * A WPF user control whose code-behind only builds the control from its paired XAML.
 */
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Concurrent;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    /// <summary>
    /// Interaction logic for ImportGPSInfoView.xaml
    /// </summary>
    internal partial class ImportGPSInfoView : UserControl
    {
        public ImportGPSInfoView()
        {
            // Loads the XAML-defined elements; without it the control shows nothing.
            InitializeComponent();
        }
    }
}
