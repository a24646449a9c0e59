/*
 * Handles browse commands for ISAT project, photo and camera files and for Applanix project files
 * or image folders. Each handler turns its command parameter into a dialog filter and title, shows
 * a browser, and, when a path comes back, writes it both to a property-info value and to the
 * matching Settings field. A chosen project also becomes the primary input. Cancelled dialogs
 * leave Settings unchanged, and exceptions go to OrthoUtils.ProcessException with the class and
 * method names.
 */
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using System;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class AerialImageCollectionViewModel : ImageCollectionViewModelBase
    {
        private void OnBrowseISATInput(string inputType)
        {
            if (string.IsNullOrEmpty(inputType))
                return;

            try
            {
                string filter = string.Empty, title = string.Empty;
                switch (inputType)
                {
                    case "project":
                        filter = "ISAT Project Files (Project)|Project|All Files (*.*)|*.*";
                        title = OrthoMappingResources.ProjectFile;
                        break;

                    case "photo":
                        filter = "ISAT Photo Files (Photo)|Photo|All Files (*.*)|*.*";
                        title = OrthoMappingResources.PhotoFile;
                        break;

                    case "camera":
                        filter = "ISAT Camera Files (Camera)|Camera|All Files (*.*)|*.*";
                        title = OrthoMappingResources.CameraFile;
                        break;
                }

                // An inputType other than the three cases leaves both strings empty, so this
                // returns before any dialog is shown.
                if (string.IsNullOrEmpty(filter) || string.IsNullOrEmpty(title))
                    return;

                string inputPath = RFxEditorUtils.ShowFileBrowser(title, filter);

                // An empty result is treated as a cancelled dialog.
                if (string.IsNullOrEmpty(inputPath))
                    return;

                switch (inputType)
                {
                    case "project":
                        // The chained assignment stores the path in PrimaryInput and then puts the
                        // same value in the property info, so the two always match.
                        Settings.ISATProjectPropInfo.PropertyValue = Settings.PrimaryInput = inputPath;
                        break;

                    case "photo":
                        Settings.ISATPhotoPropInfo.PropertyValue = Settings.ISATPhotoFile = inputPath;
                        break;

                    case "camera":
                        Settings.ISATCameraPropInfo.PropertyValue = Settings.ISATCameraFile = inputPath;
                        break;

                }
            }
            catch (Exception ex)
            {
                OrthoUtils.ProcessException("AerialImageCollectionViewModel", "OnBrowseISATInput", ex);
            }
        }

        private void OnBrowseApplanixInput(string inputType)
        {
            if (string.IsNullOrEmpty(inputType))
                return;

            try
            {
                // Any inputType other than "folder", including unknown values, gets this text-file
                // dialog.
                string filter = "esri_browseDialogFilters_textFiles";
                string title = OrthoMappingResources.ProjectFile;

                if (inputType == "folder")
                {
                    filter = "esri_browseDialogFilters_folders";
                    title = RasterResources.RTApplanixInputImagesFolder;
                }

                string inputPath = GetSelectedInput(filter, title, title);

                if (string.IsNullOrEmpty(inputPath))
                    return;

                // Only "project" and "folder" store the result, so a path picked for any other
                // inputType is dropped.
                if (inputType == "project")
                {
                    Settings.ApplanixProjectPropInfo.PropertyValue = Settings.PrimaryInput = inputPath;
                }

                if (inputType == "folder")
                {
                    Settings.ApplanixInputFolderPropInfo.PropertyValue = Settings.ApplanixInputFolder = inputPath;
                }
            }
            catch (Exception ex)
            {
                OrthoUtils.ProcessException("AerialImageCollectionViewModel", "OnBrowseApplanixInput", ex);
            }
        }
    }
}
