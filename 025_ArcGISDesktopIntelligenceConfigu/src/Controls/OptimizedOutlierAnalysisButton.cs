/*
 * Clicking this ribbon button opens the stats.OptimizedOutlierAnalysis tool dialog with its nine
 * parameters prefilled in tool order.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    class OptimizedOutlierAnalysisButton : Button
    {
        protected override void OnClick()
        {
            string inputFeatures = "";
            string outputFeatures = "";
            string analysisField = "";
            string analysisType = "";
            string presetNeighborhood = "";
            string incaseoftiesaretocheckseverallocationoptionsuntilapatternoroutlierappears = "";
            // Only analysisPrecision carries a preset choice; every other argument here is passed
            // as an empty string.
            string analysisPrecision = "Balanced (499 permutations)";
            string defineNeighborhood = "";
            string spatialWeightsMatrixFile = "";
            // The argument order must match the tool's parameter order, since values are assigned
            // by position rather than by variable name.
            IReadOnlyList<string> toolParameters = Geoprocessing.MakeValueArray(inputFeatures, outputFeatures, analysisField, analysisType, presetNeighborhood, incaseoftiesaretocheckseverallocationoptionsuntilapatternoroutlierappears, analysisPrecision, defineNeighborhood, spatialWeightsMatrixFile);
            Geoprocessing.OpenToolDialog("stats.OptimizedOutlierAnalysis", toolParameters);
        }
    }
}
