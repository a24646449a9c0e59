/*
 * Builds two browsable property entries, one for the GPS orientation file and one for the images
 * folder. Each entry pairs a property with a command whose action calls a browse handler, and both
 * use the shared folder-open icon. Three flags report whether the stored orientation parameter set
 * holds specific keys, and the finalizer calls Uninitialize.
 */
using System.Windows;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    partial class ImportGPSInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Parameter set queried by the key flags below; it may be null.
        /// </summary>
        private INativePropertySet _orientationParams;

        /// <summary>
        /// Each flag is false when the set is null, so callers need no null check.
        /// </summary>
        private bool HasGTs => _orientationParams?.ContainsKey("HorizontalGeoTransformations") ?? false;
        private bool HasFCS => _orientationParams?.ContainsKey("FCSIndex") ?? false;
        private bool HasStripNum => _orientationParams?.ContainsKey("StripNumIndex") ?? false;

        /// <summary>
        /// Runs during garbage collection, so Uninitialize executes on the finalizer thread rather
        /// than the UI thread.
        /// </summary>
        ~ImportGPSInfoViewModel()
        {
            Uninitialize();
        }

        private dynamic CreateGPSPropInfo()
        {
            // The cast with "as" gives a null icon if the resource is missing or is not an
            // ImageSource.
            return OrthoUtils.CreateBrowsablePropertyInfo(
                OrientationParameters.OrientationFile,
                new CommandInfo(new RelayCommand(() =>
                    {
                        // The handler runs only when the command executes, not when the entry is
                        // created.
                        OnBrowseGPSFile();
                    }, true), RasterResources.RTUAVUASGPSOrientationFile,
                    RasterResources.RTUAVUASSelectGPSFile,
                    Application.Current.Resources["FolderOpenState16"] as System.Windows.Media.ImageSource, "_selectGPSFile", ""), "_gpsFile", true);
        }

        private dynamic CreateImageFolderPropInfo()
        {
            return OrthoUtils.CreateBrowsablePropertyInfo(
                OrientationParameters.ImagesFolder,
                new CommandInfo(new RelayCommand(() =>
                {
                    // Same pattern as the GPS entry, but here both text resources passed to the
                    // command are the same string.
                    OnBrowseImagesFolder();
                }, true), RasterResources.RTApplanixInputImagesFolder,
                RasterResources.RTApplanixInputImagesFolder,
                Application.Current.Resources["FolderOpenState16"] as System.Windows.Media.ImageSource, "_selectImagesFolder", ""), "_imagesFolder", true);
        }
    }
}
