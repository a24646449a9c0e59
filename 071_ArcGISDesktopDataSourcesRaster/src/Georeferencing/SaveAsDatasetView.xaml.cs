/*
 * Code-behind for a MetroWindow whose only job is to build its XAML-defined content.
 */
namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
    using ArcGIS.Desktop.Framework;
    using ArcGIS.Desktop.Internal.Framework.Metro;

    partial class SaveAsDatasetView : MetroWindow
    {
        public SaveAsDatasetView()
        {
            // Loads the XAML markup; without it the window shows no controls.
            InitializeComponent();
        }
    }
}
