/*
 * Holds the camera-file and photo-file paths from a raster type's property set so they can be
 * edited. InitializeAsync loads both strings from the property set supplied by
 * RasterTypePropertiesManager, clears the modified flag and creates the two browse commands. The
 * browse methods let the user pick a file and pass the choice through the property setters, which
 * mark the page modified. CommitAsync writes both paths back only when something changed, and the
 * finalizer disconnects the commands.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Windows.Threading;
using System;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Editing.Attributes;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Controls;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using System.Windows.Controls.Primitives;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using RasterResources = global::ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
    internal class ISATViewModel : RasterTypePropertyPageBase
    {
        /// <summary>
        /// Both paths start empty, so if only one is chosen, the other is committed as an empty
        /// string.
        /// </summary>
        private string _cameraFile = string.Empty;
        private string _photoFile = string.Empty;

        /// <summary>
        /// Created in InitializeAsync and exposed through the On...Command properties; they stay
        /// null until initialization reaches its last step.
        /// </summary>
        private RelayCommand _selectCameraFileCommand;
        private RelayCommand _selectPhotoFileCommand;

        public ISATViewModel()  
        {
        }

        /// <summary>
        /// Disconnects whichever commands were created; the null-conditional calls cover a page
        /// that was never initialized.
        /// </summary>
        ~ISATViewModel()
        {
            _selectCameraFileCommand?.Disconnect();
            _selectPhotoFileCommand?.Disconnect();
        }

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();

            if (RasterTypePropertiesManager == null)
                return;

            INativePropertySet rasterTypeProperties = RasterTypePropertiesManager.GetRasterTypeProperties();
            if (rasterTypeProperties == null)
                return;

            // Only string values are taken; a missing key or a value of another type leaves the
            // default empty path.
            var cameraFileObject = rasterTypeProperties.GetValue("CameraFile");
            if (cameraFileObject != null && cameraFileObject is string)
                CameraFile = cameraFileObject as string;

            var photoFileObject = rasterTypeProperties.GetValue("PhotoFile");
            if (photoFileObject != null && photoFileObject is string)
                PhotoFile = photoFileObject as string;
            // The setters above set IsModified, so it is cleared here to make a freshly loaded
            // page count as unchanged.
            IsModified = false;

		    _selectCameraFileCommand = new RelayCommand(() => SelectCameraFile(), true);
		    _selectPhotoFileCommand = new RelayCommand(() => SelectPhotoFile(), true);
            
        }

        /// <summary>
        /// Returns a completed task, and writes nothing when the page is unmodified or there is no
        /// manager. Otherwise both paths overwrite the stored values, and PropertiesModified tells
        /// the manager the property set changed.
        /// </summary>
        protected override Task CommitAsync()
        {
            if (!IsModified || RasterTypePropertiesManager == null)
                return Task.FromResult(0);

            INativePropertySet rasterTypeProperties = RasterTypePropertiesManager.GetRasterTypeProperties();
            if (rasterTypeProperties != null)
            {
                rasterTypeProperties.SetValue("PhotoFile", _photoFile);
                rasterTypeProperties.SetValue("CameraFile", _cameraFile);
                RasterTypePropertiesManager.PropertiesModified = true;
            }

            return Task.FromResult(0);
        }

        public string CameraFile
        {
            get { return _cameraFile; }
            // IsModified is set on every assignment, even when the new value equals the old one.
            set
            {
                SetProperty(ref _cameraFile, value, () => CameraFile);
                IsModified = true;
            }
        }


        public string PhotoFile
        {
            get { return _photoFile; }
            set
            {
                SetProperty(ref _photoFile, value, () => PhotoFile);
                IsModified = true;
            }
        }

        public RelayCommand OnSelectCameraFileCommand
        {
            get { return _selectCameraFileCommand; }
        }
        public RelayCommand OnSelectPhotoFileCommand
        {
            get { return _selectPhotoFileCommand; }
        }

        public void SelectCameraFile()
        {
            var sCamFile = string.Empty;
            BrowseProjectFilter bpf = new BrowseProjectFilter();
            // The ISAT entry passes an empty pattern; the second entry lets any file be chosen.
            bpf.AddFilter(DataSourcesRasterUtils.CreateBrowseFilesFilter(@"ISAT Camera Files (Camera)", string.Empty));
            bpf.AddFilter(DataSourcesRasterUtils.CreateBrowseFilesFilter(@"All Files", @"*.*"));
            bpf.BrowsingFilesMode = true;
            // Only a confirmed selection replaces CameraFile, which also marks the page modified;
            // a cancelled dialog leaves the path and the flag untouched.
            if (BrowseFile(RasterResources.RTSelectCameraFileTitle, bpf, out sCamFile))
            {
                CameraFile = sCamFile;
            }
        }

        public void SelectPhotoFile()
        {
            var sPhotoFile = string.Empty;
            BrowseProjectFilter bpf = new BrowseProjectFilter();
            bpf.AddFilter(DataSourcesRasterUtils.CreateBrowseFilesFilter(@"ISAT Photo Files (Photo)", string.Empty));
            bpf.AddFilter(DataSourcesRasterUtils.CreateBrowseFilesFilter(@"All Files", @"*.*"));
            bpf.BrowsingFilesMode = true;
            // Same flow as SelectCameraFile, with the photo-file title and filter, and it writes
            // PhotoFile.
            if (BrowseFile(RasterResources.RTISATSelectPhotoFileTitle, bpf, out sPhotoFile))
            {
                PhotoFile = sPhotoFile;
            }
        }
    }
}
