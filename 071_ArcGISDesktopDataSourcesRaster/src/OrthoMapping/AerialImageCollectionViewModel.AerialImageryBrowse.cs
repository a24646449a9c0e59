/*
 * Handles three actions of the aerial image collection step: browsing for an image data folder,
 * browsing for an imagery project file, and opening an editor for the chosen Applanix camera
 * model. The two browse handlers show a dialog and return quietly when it is cancelled or yields
 * no path. Otherwise they write the chosen path into Settings and into the matching property info,
 * so the two hold the same value. The camera editor builds a property set on the QueuedTask
 * thread, then shows an editing sub-provider through the parent host, with
 * OnOKEditCameraProperties as its callback. Exceptions in each handler are passed to a shared
 * exception routine.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using static ArcGIS.Desktop.DataSourcesRaster.OrthoMapping.OrthoUtils;
using Microsoft.Win32;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class AerialImageCollectionViewModel : ImageCollectionViewModelBase
    {
        #region Dlg Click Handlers
        private void OnBrowseImageDataPath()
        {
            try
            {
                // A folder browser that includes cloud storage locations and allows only a single
                // selection.
                var dlg = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment("esri_browseDialogFilters_folders_withCloudStorage")
                {
                    Title = LocalResources.OrthoMappingResources.ImageDataPath,
                    IsSaveMode = false,
                    SaveLocation = true,
                    IsMultipleSelect = false,
                };

                var result = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(dlg);
                // Any result other than true, including null, ends the handler without touching
                // Settings.
                if (result != true) { return; }

                var item = dlg.SelectedItems?.FirstOrDefault();
                if (item == null)
                    return;

               //Settings is dynamic: set the ImageData path to the input chosen in the dialog and update its property info
                Settings.AerialImageryDataPathPropInfo.PropertyValue = Settings.ImageDataPath = item.Path;

                // if this is a raster dataset, update Input as well
                if (Settings.RasterType == "Raster Dataset")
                {
                   // For a Raster Dataset the chosen folder is also the primary input; other
                   // raster types keep their existing PrimaryInput.
                   Settings.PrimaryInput = item.Path;
                }
            }
            catch (Exception e)
            {
                DataSourcesRasterUtils.ProcessException(nameof(AerialImageCollectionViewModel), nameof(OnBrowseImageDataPath), e, "");
            }
        }

        private void OnBrowseAerialImageryProject()
        {
            try
            {
                //get raster type's file filter
                string fileFilter = GetRasterTypeFileFilter();
                // With an empty filter no dialog is shown and Settings stays unchanged.
                if (fileFilter.Length == 0)
                    return;

                //add extension filters and Workspace filters
                BrowseProjectFilter filter = new BrowseProjectFilter();
                // Folder entries are offered for every raster type except Vexcel UltraCam, which
                // gets only the file filter.
                if (Settings.RasterType != "Vexcel UltraCam")
                {
                    filter.AddFilter(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_folders"));
                }
                // Example: for RasterType "Vexcel UltraCam" and filter "*.txt", the filter label
                // reads "Vexcel UltraCam File (*.txt)".
                filter.AddFilter(DataSourcesRasterUtils.CreateBrowseFilesFilter(string.Format("{0} File ({1})", Settings.RasterType, fileFilter), fileFilter));

                DataSourcesRasterUtils.BrowseFile(LocalResources.RasterResources.InputData, filter, true, out var filePaths);
                // Only the first selected path is used; a null array or a blank path leaves
                // Settings unchanged.
                string filePath = filePaths?.FirstOrDefault();
                if (string.IsNullOrWhiteSpace(filePath))
                    return;

               // The chained assignment sets PrimaryInput first and then gives the property info
               // the same path.
               Settings.AerialImageryProjectPropInfo.PropertyValue = Settings.PrimaryInput = filePath;
            }
            catch (Exception e)
            {
                DataSourcesRasterUtils.ProcessException(nameof(AerialImageCollectionViewModel), nameof(OnBrowseAerialImageryProject), e, "");
            }
        }

        #endregion Dlg Click Handlers

        #region functions
        private async Task OnEditSelectedCameraProperties()
        {
            try
            {
                //Dynamic typing
                var selectedCameraProps = _dssCameraPropertiesLookup[Settings.ApplanixCameraModel] as INativePropertySet;

                //create a in-memory NativePropertySet with selectedCameraProps
                INativePropertySet applanixProps = null;
                // The property set is created inside QueuedTask.Run, and applanixProps is read
                // only after the await completes.
                await QueuedTask.Run(() =>
                {
                    applanixProps = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
                    applanixProps?.SetValue("CameraProperties", selectedCameraProps);
                });

                // Stops if the service returned no property set or the CameraProperties entry was
                // not stored.
                if (applanixProps == null || !applanixProps.ContainsKey("CameraProperties"))
                    return;

                // The enum value serves as an index: 0 selects the DSS322 title, and any other
                // value selects the DSS439 title.
                int index = (int)Settings.ApplanixCameraModel;
                string title = index == 0
                    ? LocalResources.OrthoMappingResources.EditCameraModel + " : " + LocalResources.RasterResources.RTApplanixCameraModelDSS322
                    : LocalResources.OrthoMappingResources.EditCameraModel + " : " + LocalResources.RasterResources.RTApplanixCameraModelDSS439;

                //pop up the EditCameraPropertiesView as a Subprovidor of the Wizard
                EditApplanixCameraPropertiesViewModel editApplanixCameraPropertiesViewModel = new EditApplanixCameraPropertiesViewModel(_parent?.Host, nameof(EditApplanixCameraPropertiesViewModel),
                    title, applanixProps, index, OnOKEditCameraProperties);
                // If _parent is null, the editor is built but never shown.
                _parent?.Host.ShowSubProvider(editApplanixCameraPropertiesViewModel);
            }
            catch (Exception e)
            {
                OrthoUtils.ProcessException(nameof(AerialImageCollectionViewModel), nameof(OnEditSelectedCameraProperties), e);
            }
        }
        #endregion functions
    }
}
