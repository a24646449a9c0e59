/*
 * Supplies the camera-editing sub view model for a raster type property page and writes its edits
 * back. InitializeAsync takes the stored CameraProperties. Failing that, it reads EXIF tags from
 * the first image of the data source and asks for the closest matching camera, and if that also
 * fails it uses a default set. It passes this set, with the camera file path and the make and
 * model prompt lists, to EditCameraInfoVM. A PropertyChanged subscription on the camera parameters
 * marks the page modified; Uninitialize removes it. CommitAsync stores the path and updated
 * properties only when the sub view model is dirty.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls.UAV;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
    internal class UAVUASCameraViewModel : RasterTypePropertyPageBase
    {
        private EditCameraInfoViewModel _cameraInfoVM = null;
        public EditCameraInfoViewModel EditCameraInfoVM
        {
            get => _cameraInfoVM;
            // SetProperty raises the change notification, so the view rebinds when InitializeAsync
            // assigns this.
            private set => SetProperty(ref _cameraInfoVM, value, () => EditCameraInfoVM);
        }

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            var RTParams = RasterTypePropertiesManager.GetRasterTypeProperties();
            if (RTParams == null) return;

            var camFilePath = RTParams.GetValue("CameraFilePath") as string;
            var camPropsGroup = RTParams.GetValue("CameraProperties") as INativePropertySet;
            // Precedence runs stored properties, then EXIF-derived ones, then defaults; each later
            // source is tried only when the previous one yields null.
            if (camPropsGroup == null)
            {
                var dsPath = RasterTypePropertiesManager.DataSourcePaths;
                if (dsPath != null)
                {
                    camPropsGroup = await PopulateCameraPropsFromDataSourceAsync(dsPath);
                }
                if (camPropsGroup == null)
                {
                    camPropsGroup = await OrthoUtils.CreateDefaultCameraPropertiesSetAsync();
                }
            }

            if (camPropsGroup == null) return;

            var camMakePromptGroup = RTParams.GetValue("AllCameraMakes") as string[];
            var camModelPromptGroup = RTParams.GetValue("AllCameraModels") as INativePropertySet;
            EditCameraInfoVM = new EditCameraInfoViewModel(camPropsGroup, camFilePath, camMakePromptGroup, camModelPromptGroup, ONPSWSyncMode.Explicit);

            ((INotifyPropertyChanged)EditCameraInfoVM.CameraParameters).PropertyChanged += OnCameraParametersChanged;
            // The handler attached just above sets IsModified on any camera parameter change until
            // Uninitialize detaches it.
            await EditCameraInfoVM.InitializeAsync();
        }

        protected override void Uninitialize()
        {
            if (EditCameraInfoVM == null) return;
            ((INotifyPropertyChanged)EditCameraInfoVM.CameraParameters).PropertyChanged -= OnCameraParametersChanged;
        }

        protected override async Task CommitAsync()
        {
            await base.CommitAsync();

            // Null when InitializeAsync returned early, for example with no raster type properties
            // or no camera property set.
            if (EditCameraInfoVM == null || !EditCameraInfoVM.IsDirty) return;
            if (RasterTypePropertiesManager == null) return;

            var RTParams = RasterTypePropertiesManager?.GetRasterTypeProperties();
            if (RTParams != null)
            {
                var updatedProps = EditCameraInfoVM.GetUpatedProperties();
                if (updatedProps == null) return;

                // The camera file path is stored separately from the CameraProperties set.
                RTParams.SetValue("CameraFilePath", EditCameraInfoVM.CameraParameters.CameraFilePath as string);
                RTParams.SetValue("CameraProperties", updatedProps);

                RasterTypePropertiesManager.PropertiesModified = true;
            }
        }

        private void OnCameraParametersChanged(object sender, PropertyChangedEventArgs e)
        {
            IsModified = true;
        }

        /// <summary>
        /// Only the first entry of the comma-separated paths is used. For example, "dirA,dirB"
        /// yields "dirA", while ",dirB" yields an empty first entry and therefore null.
        /// </summary>
        private Task<INativePropertySet> PopulateCameraPropsFromDataSourceAsync(string dsPaths)
        {
            if (string.IsNullOrEmpty(dsPaths)) return Task.FromResult<INativePropertySet>(null);
           var dsPathsArr = dsPaths.Split(',');
            var datasetFirstPath = dsPathsArr.Length > 0 ? dsPathsArr[0] : "";
            if (string.IsNullOrEmpty(datasetFirstPath)) return Task.FromResult<INativePropertySet>(null);

            // For a directory, the first top-level file matching the image-collection search
            // patterns is used. For a file, that file itself is used. Anything else yields null.
            if (System.IO.Directory.Exists(datasetFirstPath))
            {
                datasetFirstPath = ExifUtils.EnumerateFiles(datasetFirstPath, OrthoUtils.GetImageCollectionSearchPatterns(), System.IO.SearchOption.TopDirectoryOnly).FirstOrDefault();
                if (string.IsNullOrEmpty(datasetFirstPath)) return Task.FromResult<INativePropertySet>(null);
            }
            else if (!System.IO.File.Exists(datasetFirstPath))
            {
                return Task.FromResult<INativePropertySet>(null);
            }

            var exifTags = ExifUtils.QueryExifTags(datasetFirstPath);
            if (exifTags == null) return Task.FromResult<INativePropertySet>(null);

            // Returns the lookup's task directly. A null result lets InitializeAsync fall back to
            // the default camera properties.
            return DataSourcesRasterModule.GetClosestMatchCameraParametersAsync(exifTags.CameraMaker, exifTags.CameraModel, exifTags.FocalLength, exifTags.ImageWidth, exifTags.ImageHeight);
        }
    }
}
