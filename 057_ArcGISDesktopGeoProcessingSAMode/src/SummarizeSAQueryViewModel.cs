/*
 * Gives the suitability-area query tab its tag "SSAQ" and localized query title. The show and
 * update methods have empty bodies.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal class SummarizeSAQueryViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag { get { return "SSAQ"; } }

        public override string Title { get { return LocalResources.SaModelsResources.EvaluateQueryTab; } }

        // Event Handling

        internal void ShowSuitabilityAreaQuery()
        {
        }

        internal void UpdateQueryItems(Layer updLayer, string updConnect, string oldName, string newName)
        {
        }        
    }
}
