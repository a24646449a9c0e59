/*
 * Supplies the tag "SCAQ" and the localized query tab title for a suitability evaluate tab. Its
 * show and update methods have empty bodies.
 */
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal class SummarizeCAQueryViewModel : SuitabilityEvaluateViewModel
    {
        public override string Tag { get { return "SCAQ"; } }

        public override string Title { get { return LocalResources.SaModelsResources.EvaluateQueryTab; } }

        // Event Handling

        internal void ShowCriteriaAreaQuery()
        {
        }

        internal void UpdateQueryItems(Layer updLayer, string updConnect, string oldName, string newName)
        {
        }
    }
}
