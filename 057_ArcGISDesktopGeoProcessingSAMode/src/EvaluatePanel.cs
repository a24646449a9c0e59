/*
 * Defines an evaluate panel on SuitabilityBase whose Title starts as a localized resource string
 * and is changed through the base class SetProperty.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;
namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal class EvaluatePanel : SuitabilityBase
    {

        public override string Title { get => _title; set => base.SetProperty(ref _title, value, () => Title); }
        private string _title = SaModelsResources.EvaluateTab;
        public EvaluatePanel() : base()
        {
        }
    }
}
