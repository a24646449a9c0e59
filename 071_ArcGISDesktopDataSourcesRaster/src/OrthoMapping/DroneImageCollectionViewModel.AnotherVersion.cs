/*
 * Handles two kinds of UI events for the drone image collection: property changes that refresh the
 * UAS parameters in the shared wizard data, and requests to edit a camera model. The
 * extract-derived option may only stay checked while the "Elevations" category holds rasters.
 * Otherwise it is unchecked again and a linking warning is recorded. Errors in both handlers are
 * reported through OrthoUtils.ProcessException.
 */
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	/// <summary>
	/// View model for the UI for viewing drone imagery
	/// </summary>
	internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
	{


        private async void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Both cases read and update this one shared wizard data object.
                IOrthoWorkspaceWizardData _wizardData = OrthoUtils.OrthoHelper._wizData;
                switch (e.PropertyName)
                {
                    case nameof(_fillHoles):
                        _wizardData.UpdateUASParameters(UpdateUASParamCornerPt: true);
                        break;
                    case nameof(_checkedDerivedExtract):
                        // First throws if no category named "Elevations" exists, and the catch
                        // below then reports it.
                        IReadOnlyList<FileSystemDatasetViewModel> categories = Categories.ToList();
                        if (_checkedDerivedExtract &&
                            categories.Where(cat => cat.Name == "Elevations").First().Rasters.Count == 0)
                        {
                            // Turning the option back off follows the warning so the checked state
                            // never stays on without elevation rasters.
                            OrthoUtils.OrthoHelper._wizData.RecordStatus(OrthoStatusCodes.UASLinkingWarning, null, false);
                            CheckedDerivedExtract = false;
                            break;
                        }
                        else
                        {
                            _wizardData.UpdateUASParameters(UpdateUASParamCornerPt: true);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                OrthoUtils.ProcessException("DroneImageCollectionViewModel", "OnPropertyChanged", ex);
            }
        }

        private async Task OnEditCameraModelAsync(dynamic camera)
        {
            try
            {
                // The fetched properties are kept in _cameraProperties before the editor is built
                // from them.
                _cameraProperties = await GetCameraProperties(camera);
                var editCameraContent = new EditUAVCameraPropertiesViewModel(_parent?.Host, "EditUAVCameraPropertiesViewModel", LocalResources.OrthoMappingResources.EditCameraModel,
                    _cameraProperties, OnOKEditCameraModel, OnCancelEditCameraModel);
                // With no parent or no host the editor is never shown.
                _parent?.Host?.ShowSubProvider(editCameraContent);
            }
            catch (Exception ex)
            {
                OrthoUtils.ProcessException("DroneImageCollectionViewModel", "OnEditCameraModelAsync", ex);
            }
        }

    }
}
