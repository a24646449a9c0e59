using System.Collections.Generic;
using System.Windows.Controls;
using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    ///<summary>The overview tab of the compare parameters panel: the compared models' flow drawn as the images of its canvas.</summary>
    internal class OverviewParametersViewModel : ParametersComparisonViewModel
    {
        public override string Tag => "CPO";

        public override string Title => SaModelsResources.ParametersComparisonOverviewTab;

        /// <summary>The flow canvas's images, taken when the canvas loads.</summary>
        public List<Image> OverviewImages { get; set; }

        /// <summary>Draws the flow's images again.</summary>
        internal void RefreshOverviewImages()
        {
            if (OverviewImages == null)
                return;
            foreach (var image in OverviewImages)
                image.InvalidateVisual();
        }

        /// <summary>The model chosen before is left: the flow is drawn again for the model chosen now.</summary>
        internal void ResetOverviewPanelModelParameters(CompareParameters.ModelInfo removedModel)
        {
            RefreshOverviewImages();
        }
    }
}
