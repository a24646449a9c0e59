/*
 * Fills a ribbon gallery with four raster chart types and starts the matching new-chart command
 * when one is clicked. The items are cleared and rebuilt each time the drop-down opens, so their
 * icons follow the application theme in effect at that moment.
 */
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Charts
{
	internal class RasterChartsGallery : Gallery
    {
        protected override void OnDropDownOpened()
        {
            base.OnDropDownOpened();
            base.Clear();
            base.Add(new GalleryItem(Local.ChartNameTemporalProfile, GetFullIconPath("TemporalChart32.png"), Local.ChartDescTemporalProfile, ""));
            base.Add(new GalleryItem(Local.ChartNameDimensionProfile, GetFullIconPath("RasterDimensionProfile32.png"), Local.ChartDescDimensionProfile, ""));
            base.Add(new GalleryItem(Local.ChartNameChangeDetection, GetFullIconPath("RasterPixelTimeSeriesExplorer32.png"), Local.ChartDescChangeDetection, ""));
            base.Add(new GalleryItem(Local.ChartNameSurfaceProfile, GetFullIconPath("RasterSurfaceProfile32.png"), Local.ChartDescSurfaceProfile, ""));
        }

        /// <summary>
        /// Items are matched by their localized display text, so these names must be the same
        /// resources used when the items were added. An item with any other text does nothing.
        /// </summary>
        protected override void OnClick(GalleryItem item)
        {
            if (item.Text == Local.ChartNameTemporalProfile)
            {
                Commands.NewTemporalProfileChart();
            }
            else if (item.Text == Local.ChartNameDimensionProfile)
            {
                Commands.NewDimensionProfileChart();
            }
            else if (item.Text == Local.ChartNameChangeDetection)
            {
                Commands.NewChangeDetectionChart();
            }
            else if (item.Text == Local.ChartNameSurfaceProfile)
            {
                Commands.NewSurfaceProfileChart();
            }
        }

        /// <summary>
        /// The Default theme uses the light image folder, and every other theme value gets the dark
        /// image folder. The file name is appended unchanged, so each icon must exist in both
        /// folders.
        /// </summary>
        private string GetFullIconPath(string path)
        {
            var lightThemesPath = "pack://application:,,,/ArcGIS.Desktop.Resources;component/Images/";
            var darkThemesPath = "pack://application:,,,/ArcGIS.Desktop.Resources;component/DarkImages/";
            if (FrameworkApplication.ApplicationTheme == ApplicationTheme.Default)
                return lightThemesPath + path;
            else
                return darkThemesPath + path;
        }
    }
}
