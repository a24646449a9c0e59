/*
 * Ribbon button that opens the message view for solve tasks. A click takes the layer identifiers
 * from the analysis context, gets the matching solve task items from the module's task item store
 * through EnsureExists, and shows their messages only when at least one item comes back; updates
 * leave the button state unchanged.
 */
using System.Linq;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    internal sealed class SolveAnalysisTaskGroupLauncherButton : Button
    {
        /// <summary>
        /// handles button update
        /// </summary>
        protected override void OnUpdate()
        {
        }

        /// <summary>
        /// handles button click
        /// </summary>
        protected override void OnClick()
        {
            var layerIdentifiers = AnalysisContext.NALayerIdentifiers;
            var taskItems = NetworkAnalysisTransportationModule.NATaskItems.EnsureExists(NATaskType.Solve, layerIdentifiers);
            // Null and empty results both skip showing the message view.
            if (null != taskItems && taskItems.Any())
            {
                var viewModel = new NAGPMessagesViewModel(taskItems);
                viewModel.ShowTaskMessages();
            }
        }
    }
}
