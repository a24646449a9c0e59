/*
 * Runs the accuracy assessment by queuing either a create-points or an update-points tool,
 * depending on whether the reference data is already points, executing them, and rendering the
 * last result against the reference dataset; any exception sets IsValid false and shows its
 * message.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    internal partial class AccuracyAssessmentViewModel : ImageClassificationContentsProviderBase
    {
        public async Task ExecuteGPTool()
        {
            try
            {
                // Cleared first so that a failed or cancelled run keeps no confusion matrix from
                // an earlier run.
                _settings.ConfusionMatrix = null;
                List<GPToolInfo> toolInfos = new List<GPToolInfo>();
                if (!_settings.ReferenceDatasetIsPoints)
                {
                    AddCreatePointsToolInfo(toolInfos);
                }
                else
                {
                    AddUpdatePointsToolInfo(toolInfos, _settings.ReferenceDataset);
                }

                IsValid = await ExecuteGPToolsAsync(toolInfos, GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems, null);
                if (!IsValid)
                    return;

                // Recorded only after the tools succeed, even if the result check below then stops
                // rendering.
                _lastRunOpLayerUri = OperationalLayer.URI;
                IGPResult result = GPToolsHandler.GetLastResult();
                if (!GPToolExecuteHandler.IsResultValid(result))
                    return;

                await RenderAssessmentResultAsync(result.ReturnValue, _settings.ReferenceDataset);
            }
            catch (System.Exception ex)
            {
                IsValid = false;
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, Title);
            }
        }
    }
}
