/*
 * Button that opens the Geographically Weighted Regression (stats.GWR) tool dialog. It presets the
 * model type, robust prediction and weighting scheme and leaves every other parameter blank. The
 * 22 values are packed in tool order by MakeValueArray, and the dialog assigns each one by
 * position.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Services;
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class GeographicallyWeightedRegressionButton : Button
    {
        protected override void OnClick()
        {
            object inputFeatures = "";            
            object dependentVariable = "";            
            // Model type preset to the Continuous (Gaussian) option.
            object modelType = "Continuous (Gaussian)";            
            object explanatoryVariables = "";            
            object outputFeatures = "";            
            // The neighborhood and search settings stay blank so the dialog starts with them
            // unset.
            object neighborhoodType = "";            
            object neighborhoodSelectionMethod = "";            
            object minimumNeighbors = "";            
            object maximumNeighbors = "";            
            object minimumSearchDistance = "";            
            object maximumSearchDistance = "";            
            object neighborsIncrement = "";            
            object searchDistanceIncrement = "";            
            object numberOfIncrements = "";            
            object numberOfNeighbors = "";            
            object distanceBand = "";            
            object predictionLocations = "";            
            object explanatoryVariablesToMatch = "";            
            object outputPredictedFeatures = "";            
            // This one is a boolean rather than a string; MakeValueArray still turns it into text
            // along with the rest.
            object robustPrediction = true;            
            // Local weighting scheme preset to Bisquare.
            object localWeightingScheme = "Bisquare";            
            object coefficientRasterWorkspace = "";    
                                  
            // Keep this argument list in the tool's parameter order; dropping one blank would
            // shift robustPrediction and the weighting scheme onto the wrong fields.
            System.Collections.Generic.IReadOnlyList<String> parameters = 
            Geoprocessing.MakeValueArray(inputFeatures, dependentVariable, modelType, explanatoryVariables, outputFeatures, neighborhoodType, neighborhoodSelectionMethod, minimumNeighbors, 
            maximumNeighbors, minimumSearchDistance, maximumSearchDistance, neighborsIncrement, searchDistanceIncrement, numberOfIncrements, numberOfNeighbors, distanceBand, predictionLocations, explanatoryVariablesToMatch, 
            outputPredictedFeatures, robustPrediction, localWeightingScheme, coefficientRasterWorkspace); 
            Geoprocessing.OpenToolDialog("stats.GWR", parameters);
        }
    }
}
