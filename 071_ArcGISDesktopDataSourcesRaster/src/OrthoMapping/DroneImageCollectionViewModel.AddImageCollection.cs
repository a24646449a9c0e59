/*
 * Lets the user pick folders, records new folder paths in settings, crawls each one for images,
 * then refreshes cameras, refetching camera properties only when the user has not edited them.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
    {
        public async Task AddImageCollectionAsync()
        {
            //open a content folder browser
            IEnumerable<Item> items = RFxEditorUtils.ShowContentBrowser("esri_browseDialogFilters_folders_withCloudStorage", OrthoMappingResources.AddImageCollectionBrowserTitle);
            // A null result returns before settings or cameras change.
            if (items is null)
                return;

            foreach (Item item in items)
            {
                // If Files is null, the check passes but the ?. skips the Add.
                if (!string.IsNullOrEmpty(item.Path) && !(Settings.GenericFolderInfo.Files?.Contains(item.Path) ?? false))
                {
                    Settings.GenericFolderInfo.Files?.Add(item.Path);
                }
                // Crawling runs for every item, even paths already listed.
                await CrawlImagesAsync(item.Path);
            }

            // Each camera is refetched in turn before UpdateCameraProperties runs.
            if (!Settings.EditedCameraProperties)
            {
                foreach (dynamic camera in _cameras)
                    camera.CameraProperties = await GetCameraProperties(camera.CameraID, true);

                UpdateCameraProperties();
            }

            UpdateCameras();
        }

    }
}
