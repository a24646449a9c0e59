/*
 * When the wizard leaves the configuration page and the settings have changed, works out which
 * image the target-detection tool will read. It keeps the original input when no band subset and
 * no processing extent apply; otherwise it builds a virtual raster on the worker thread from the
 * item info, band selection and extent. The work runs under the host's busy state, and any
 * exception there is reported and blocks the move. On success it sets the workflow map URI if it
 * is unset and clears IsDirty, so an unchanged page skips the rebuild next time.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.TD;

internal partial class ConfigurationViewModel : TargetDetectionContentsProviderBase
{
    #region Overrides
    public override async Task<bool> OnBeforeWizardMovingToNextPageAsync()
    {
        //Capture configuration settings and create Virtual Raster 
        //that will be used as the input raster in the subsequent processing steps.
        if (!IsDirty)
            return true;

        bool success = await Host.RunWithBusyStateAsync(async () =>
        {
            try
            {
                var procXtnInfo = await GetProcessingExtentInfoAsync();//process extent ..
                TDWizardData.InputImageName = Path.GetFileNameWithoutExtension(Settings.InputImage);  
                // The input passes through only when both hold: the band method is below ID or no
                // bands are selected, and the extent string in Item1 is empty.
                if ((Settings.BandSelectionMethod < BandSelectionMethod.ID
                        || string.IsNullOrEmpty(Settings.SelectedBands))
                        && string.IsNullOrEmpty(procXtnInfo.Item1))
                {//use as is..
                    TDWizardData.TDToolInputImage = Settings.InputImage;
                }
                else
                {
                    ItemInfoValue? inputIIV = await GetItemInfoValueAsync(Settings.InputImage as string);
                    // Without item info for the input image the virtual raster cannot be built, so
                    // the move is refused.
                    if (!inputIIV.HasValue)
                        return false;

                    TDWizardData.TDToolInputImage = await QueuedTask.Run(() =>
                    {
                        try
                        {
                            // The map path and preview layer name are filled only when debugging
                            // is enabled; otherwise the service gets empty strings.
                            string mapPath = !IsDebugEnabled() ? String.Empty : DataSourcesRasterModule.MappingInternal.ActiveMapView?.Map?.URI;
                            string previewLayerName = !IsDebugEnabled() ? String.Empty
                                                        : MakePreviewLayerName(SpectralAnalysisResources.Preprocessing);
                            return DataSourcesRasterModule.ImageClassificationService.CreateVirtualInputImageForDIA(
                                                        Project.Current.GetID(), mapPath,
                                                        inputIIV.Value,
                                                        (int)Settings.BandSelectionMethod, Settings.SelectedBands as string,
                                                        procXtnInfo.Item1, procXtnInfo.Item2, previewLayerName);
                        }
                        catch (Exception ex)
                        {
                            DataSourcesRasterUtils.ProcessException(nameof(ConfigurationViewModel), "CreateVirtualInputImageForDIAAsync", ex);
                        }
                        // A failed build yields an empty path, which the check below turns into
                        // false, keeping the wizard on this page.
                        return string.Empty;
                    });
                }
                if (!String.IsNullOrEmpty(TDWizardData.TDToolInputImage))
                {
                    if (String.IsNullOrEmpty(TDWizardData.WorkflowMapURI))
                    {
                        SetWorkflowMapURI(DataSourcesRasterModule.MappingInternal.ActiveMapView?.Map?.URI);
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                DataSourcesRasterUtils.ProcessException(nameof(ConfigurationViewModel), nameof(OnBeforeWizardMovingToNextPageAsync), ex);
            }
            return false;
        });
        if (!success)
            return false;

        // This is cleared only after success, so a failed attempt is retried on the next move.
        IsDirty = false;
        return true;
    }
    #endregion
}
