/*
 * Decides, when the wizard tries to leave the configuration page, whether it may proceed, and
 * prepares the image the next step's tool reads. Unchanged settings pass straight through.
 * Otherwise it gets the processing extent, records the input image name, then either reuses the
 * input image path or builds a virtual image on the ArcGIS worker thread from the band selection
 * and clip polygon. Moving on is allowed only when a non-empty tool input image results.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
    internal partial class ConfigurationViewModel : AnomalyDetectionContentsProviderBase
    {
        public override async Task<bool> OnBeforeWizardMovingToNextPageAsync()
        {
            //Must return true if the current content pane zero validation errors otherwise must return false

            //If not dirty then return true (no messages or validation is needed)
            if (IsDirty == false)
            {
                return true;
            }

            // The lambda's bool decides the outcome: any false, including one after a caught
            // exception, keeps the wizard on this page.
            if (!await Host.RunWithBusyStateAsync(async () =>
            {
                try
                {
                    var info = await GetProcessingExtentInfoAsync();
                    //Generate virtual CR
                    IAnomalyDetectionWizardData data= ADWizardData;
                    data.InputImageName = Path.GetFileNameWithoutExtension(Settings.InputImage);
                    // A virtual image is needed only when bands are picked by a method at or above
                    // ID with a non-empty band list, or when a clip polygon exists; otherwise the
                    // original path is used as is.
                    if ((Settings.BandSelectionMethod < BandSelectionMethod.ID || string.IsNullOrEmpty(Settings.SelectedBands)) 
                        && string.IsNullOrEmpty(info.polygon))
                    {
                        data.DIAToolInputImage = Settings.InputImage;
                    }
                    else
                    {
                        ItemInfoValue? inputIIV = await GetItemInfoValueAsync(Settings.InputImage as string);
                        if (inputIIV == null)
                            return false;
                        data.DIAToolInputImage = await QueuedTask.Run(() =>
                        {
                            try
                            {
                                // The map URI and preview layer name are passed only when
                                // debugging is on; otherwise both are empty strings.
                                string uri = IsDebugEnabled() ? DataSourcesRasterModule.MappingInternal.ActiveMapView?.Map?.URI : string.Empty;
                                string layerName = IsDebugEnabled() ? MakePreviewLayerName(SpectralAnalysisResources.Preprocessing) : string.Empty;
                                return DataSourcesRasterModule.ImageClassificationService.CreateVirtualInputImageForDIA(Project.Current.GetID(), uri, inputIIV.Value, (int)Settings.BandSelectionMethod, Settings.SelectedBands as string, info.polygon, info.extent, layerName);
                            }
                            catch (Exception ex)
                            {
                                DataSourcesRasterUtils.ProcessException(nameof(ConfigurationViewModel), "CreateVirtualInputImageForDIAAsync", ex);
                            }
                            // An empty path here fails the check below, so a failed build blocks
                            // the move.
                            return string.Empty;
                        });
                    }
                    if (string.IsNullOrEmpty(ADWizardData.DIAToolInputImage) == false)
                        return true;
                }
                catch (Exception ex)
                {
                    DataSourcesRasterUtils.ProcessException(nameof(ConfigurationViewModel), nameof(OnBeforeWizardMovingToNextPageAsync), ex);
                }
                return false;
            }))
            {
                return false;
            }
            // Cleared only after success, so a later attempt with no new changes returns true at
            // once.
            IsDirty = false;
            return true;
        }
    }
}
