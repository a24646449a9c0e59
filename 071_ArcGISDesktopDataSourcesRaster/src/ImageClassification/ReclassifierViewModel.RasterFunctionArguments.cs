/*
 * Builds the argument set for a raster function job from the preview layer's serialized raster
 * function template and an output web item. The output item ID and service URL come from Settings,
 * or from a newly created web item when hosted in a wizard. Any missing piece yields null instead
 * of an exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    #region Reclassifier provider
    internal partial class ReclassifierViewModel : ImageClassificationContentsProviderBase
    {
        /// <summary>
        /// Callers must treat a null result as "not ready"; it is returned on every missing
        /// setting, empty template or failed step.
        /// </summary>
        private async Task<IDictionary<string, string>> CurrentRasterFunctionArguments()
        {
            if (Settings == null) return null;
            string serializedRF = await DataSourcesRasterModule.SaveAsRFTXmlAsync(_previewLayer, false);
            if (string.IsNullOrWhiteSpace(serializedRF)) return null;

            // These are declared dynamic so the wizard branch can replace them with values from
            // its own output info.
            dynamic outputItemId = Settings.OutputWebItemID;
            dynamic outputServiceUrl = Settings.OutputServiceURL;

            if (HostIsWizard)
            {
                // Get the output settings from the wizard
                var wdata = this.ICWizardData as IWizardData;

                dynamic wizantWBoutput = wdata?.GetOutputWebItemInfoCopy();
                if (wizantWBoutput == null) return null;

                // The web item must be created successfully before its ID and URL are read; a
                // false result aborts the whole build.
                if (!await CreateWebOutputItemAsync(wizantWBoutput, Settings.OutputLocation)) return null;

                if (String.IsNullOrEmpty(wizantWBoutput.ItemID) || String.IsNullOrEmpty(wizantWBoutput.ImageServiceURL))
                    return null;

                // Note: for the wizard this will override the local output setting (as we are storing to a web item)
                outputItemId = wizantWBoutput.ItemID;
                outputServiceUrl = wizantWBoutput.ImageServiceURL;
            }

            // Both values must be non-empty, whichever branch supplied them.
            if (String.IsNullOrEmpty(outputItemId) || String.IsNullOrEmpty(outputServiceUrl))
                return null;

            var retVals = new Dictionary<string, string>()
            {
                {"rasterFunction", serializedRF},
                {"outputRaster", RFxEditorUtils.MakeJSONString("itemId", outputItemId)},
                {"outputURI", outputServiceUrl}
            };
            retVals.Add("context", "");

            return retVals;
        }
    }
    #endregion Reclassifier provider
}
