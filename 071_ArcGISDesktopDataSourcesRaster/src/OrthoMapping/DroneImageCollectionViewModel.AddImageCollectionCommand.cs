/*
 * Lets the user pick a folder of drone images and adds them to the collection. The chosen folder
 * is crawled, with subfolders only when the command parameter asks for it. Then, unless the user
 * has edited camera properties, each camera's properties are looked up again and applied. Any
 * failure is logged and shown as an error notification.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Core.CIM;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.DataSourcesRaster.Properties;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
    {
        /// <summary>
        /// The command parameter o selects subfolder crawling only when it is the string
        /// "inclSubs"; null or any other value crawls the top folder alone.
        /// </summary>
        private async Task OnAddImageCollectionAsync(object o = null)
        {
            try
            {
                string folderPath = OnBrowseImageCollection();
                // A blank or whitespace path is treated as a cancelled browse, so nothing is
                // crawled.
                if (string.IsNullOrWhiteSpace(folderPath))
                    return;

                await CrawlImagesAsync(folderPath, o as string == "inclSubs");

                // Skipping this block when properties were edited keeps the user's manual camera
                // values from being overwritten.
                if (!Settings.EditedCameraProperties)
                {
                    foreach (dynamic camera in _cameras)
                    {
                        // Cameras are looked up one at a time, each awaited before the next
                        // starts.
                        camera.CameraProperties = await GetCameraProperties(camera.CameraID, true);
                    }
                    UpdateCameraProperties();
                }
            }
            catch (Exception ex)
            {
                // Any exception from browsing, crawling or the camera lookups is logged here, then
                // shown to the user with its message.
                OrthoUtils.ProcessException(nameof(DroneImageCollectionViewModel), nameof(OnAddImageCollectionAsync), ex);
                _parent?.ShowNotification(ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Error, ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources.FailedToObtainDataSourceInfo + ". (" + ex.Message + ")");
            }
        }
    }
}
