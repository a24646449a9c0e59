using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.APIRequest;
using ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.APIResponse;
using ArcGIS.Desktop.Internal.DataReviewer;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using Geometry = ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.DataReviewer
{
    /*
     * This class exposes the Data Validation AI functions that
     * can be used via the ArcGIS Pro AI assistant pane.
     * 
     */
    [Description("Used to enhance data quality and integrity for high-quality information products and accurate spatial analysis. Capabilities include automating data validation workflows, identifying attribute and geometry errors, validating spatial relationships, engaging data experts in quality reviews, and providing comprehensive analysis to support informed decision-making.")]
    internal class DataValidationAssistantExtension : AIAssistantExtension
    {
        /* Exposing this property ensures that the model is provided with knowledge on any configuration parameters necessary
         * for the OpenReviewerRule function that this class exposes.
         */
        public override string ModelInstructions => dataValidationAssistantSystemInformation;

        /*
         * Find gaps between polygon features that are equal to or below a specified thinness ratio. It compares the thinness ratio of gaps to identify errors in the data. The function takes into account the Features to Compare, Thinness Ratio, and Maximum Area parameters to determine if a gap is considered a sliver gap.
         * example prompt: Check if a sliver polygon, thinness ration less than 0.2, identify as error in polygon layer x when comparing it with polygon layer y
         */
        [AIAssistantFunction]
        [Description("Find gaps between polygon features that are equal to or below a specified thinness ratio. It compares the thinness ratio of gaps to identify errors in the data. The function takes into account the Features to Compare, Thinness Ratio, and Maximum Area parameters to determine if a gap is considered a sliver gap.")]
        public static async Task<AIFunctionResult> PolygonGapIsSliverRuleAI(
            [Description("The first input polygon layer that is evaluated by the check.")] AILayerInformation layerInfo,
            [Description("The second polygon layer to compare against the input layer.")] AILayerInformation comparedLayerInfo,
            [Description("The thinness ratio threshold used to identify sliver polygons.")] string thinnessRatio,
            [Description("[Optional] The name of the check to be performed.")] string checkName
        )
        {
            // Get all layers from the active map
            if (MapView.Active == null || MapView.Active.Map == null)
                return new AIFunctionError("The project does not have an active map.", string.Empty);

            List<Layer> mapPointLayers = new List<Layer>();
            List<Layer> mapLineLayers = new List<Layer>();
            List<Layer> mapPolygonLayers = new List<Layer>();
            List<AILayerInformation> mapLayerList = GetFlattenedLayerInfos(ref mapPointLayers, ref mapLineLayers, ref mapPolygonLayers);
            // A map with no layers at all is reported before the requested layer is checked.
            if (mapLayerList.Count <= 0)
            {
                return new AIFunctionError("The active map does not have any layers.", string.Empty);
            }

            if (layerInfo == null)
            {
                return new AIFunctionError("The layer could not be found.", string.Empty);
            }

            try
            {
                RunDataCheckGalleryItem runGalleryItem = new RunDataCheckGalleryItem(
                    ReviewerRuleType.AdjacentPolygonsIsSliver,
                    LocalResources.ReviewerRulesRes.PolygonGapIsSliverCheckCaption,
                    "ReviewerPolygonGapIsSliverCheck32",
                    LocalResources.ReviewerRulesRes.PolygonGapIsSliverCheckDesc,
                    ReviewerRulesUtilities.ReviewerRuleCategory.Polygon
                    , "GalleryItem_PolygonGapIsSliver_AID"
                );

                // Prepare the check parameters.
                Dictionary<string, string> checkParameters = new Dictionary<string, string>();
                // The rule type is sent as its integer value in text form. Lowercasing leaves the
                // digits unchanged.
                checkParameters["ReviewerRuleType"] = ((int)runGalleryItem.RevRuleType).ToString().ToLower();
                checkParameters["InputFilters"] = "";
                checkParameters["comparefilters"] = "";
                // Only the compared layer's URI is sent; its layer object is never looked up in
                // the map.
                checkParameters["featurestocompare"] = comparedLayerInfo.URI;
                checkParameters["thinnessratio"] = thinnessRatio;
                // The maximum polygon area is always sent as "0", with an empty area unit; no
                // parameter exposes these values.
                checkParameters["maxpolygonarea"] = "0";
                checkParameters["areaunit"] = "";
                

                var result = await OpenReviewerRule(runGalleryItem, checkParameters, layerInfo.URI, checkName: checkName);
                return result;
            }
            catch (Exception e)
            {
                var errMsg = $"Could not Open Polygon gap is sliver check: {e.Message}";
                Mapping.Utilities.LogWarning(errMsg, false);
                return new AIFunctionError(errMsg, string.Empty);
            }
        }

        /*
         * Validate polyline or polygon features to identify the errors that contain high-angle turns that cause features to turn back toward themselves. The function takes the minimum angle in degree to determine features with an angle between segments below this value are returned as an error. Point layers are not permitted, and in such cases, the AI will provide reasoning for alternative layer options to the user.If the user has not specified any polyline or polygon layer to open the check, then GetPolygonAndPolylineLayers function MUST be called first to find at least one suitable layer.
         * example prompt :- Check cut backs in layer x
         */
        [AIAssistantFunction]
        [Description(
            "Validate polyline or polygon features to identify the errors that contain high-angle turns that cause features to turn back toward themselves. The function takes the minimum angle in degree to determine features with an angle between segments below this value are returned as an error. Point layers are not permitted, and in such cases, the AI will provide reasoning for alternative layer options to the user." +
            "If the user has not specified any polyline or polygon layer to open the check, then GetPolygonAndPolylineLayers function MUST be called first to find at least one suitable layer.")]
        public static async Task<AIFunctionResult> CutbacksRuleAI(
            [Description("Name of the layer to be evaluated by the check, supporting only Polyline or polygon feature layers. Point layers are not permitted, and in such cases, the AI will provide reasoning for alternative layer options to the user.")] AILayerInformation layerInfo,
            [Description("The minimum angle (in degrees) used to determine a cutback. The user **must** provide this information.")] string minimumAngle,
            [Description("[Optional] The name of the check to be performed.")] string checkName
        )
        {
            // Get all layers from the active map
            if (MapView.Active == null || MapView.Active.Map == null)
                return new AIFunctionError("The project does not have an active map.", string.Empty);

            List<Layer> mapPointLayers = new List<Layer>();
            List<Layer> mapLineLayers = new List<Layer>();
            List<Layer> mapPolygonLayers = new List<Layer>();
            List<AILayerInformation> mapLayerList = GetFlattenedLayerInfos(ref mapPointLayers, ref mapLineLayers, ref mapPolygonLayers);
            if (mapLayerList.Count <= 0)
            {
                return new AIFunctionError("The active map does not have any layers.", string.Empty);
            }

            // The layer is resolved against the active map. An error result is returned as is, so
            // the caller sees the lookup's own message.
            var aiResult = AIUtilities.FindInActiveMap(layerInfo, error: false);
            if (aiResult is AIFunctionError) return aiResult;

            var currentLayer = (Layer)aiResult.Result;

            // A layer counts as a line or polygon layer only when both its name and its URI match
            // an entry from the flattened map list.
            bool isLineLayer = mapLineLayers.Any(layer =>
                layer.Name == currentLayer.Name && layer.URI == currentLayer.URI
            );

            bool isPolygonLayer = mapPolygonLayers.Any(layer =>
                layer.Name == currentLayer.Name && layer.URI == currentLayer.URI
            );

            // Point layers and unclassified layers are rejected before any rule is built, and the
            // user is offered the map's line and polygon layers instead.
            if (!isLineLayer && !isPolygonLayer)
            {
                // Polygon options continue the numbering after the line options. For example, with
                // 2 line layers, the first polygon layer is shown as 3.
                var linePart = mapLineLayers.Select((layer, idx) => $" {idx + 1}.{layer.Name}");
                var polyPart = mapPolygonLayers.Select((layer, idx) => $" {mapLineLayers.Count + idx + 1}.{layer.Name}");
                var fullMapPolyLinePart = linePart.Concat(polyPart).ToArray();

                var message = string.Empty;

                var optionsLinesMessage = $"\n\n{string.Join(",\n", linePart)}\n\n";
                var optionsPolysMessage = $"\n\n{string.Join(",\n", polyPart)}\n\n";
                var optionsLinesPolysMessage = $"\n\n{string.Join(",\n", fullMapPolyLinePart)}\n\n";

                message += $"The layer {currentLayer.Name} is not supported. The Cutback check only supports polyline and polygon feature layers.";
                message += Environment.NewLine;
                message += $"The active map has the following **line** layers {optionsLinesMessage} Would you like to use a layer from the list?";
                message += Environment.NewLine;
                message += $"The active map has the following **polygon** layers {optionsPolysMessage} Would you like to use a layer from the list?";

                return new AIFunctionError(message, string.Empty);
            }

            try
            {
                RunDataCheckGalleryItem runGalleryItem = new RunDataCheckGalleryItem(
                    ReviewerRuleType.PolylineCutbacksAngle,
                    LocalResources.ReviewerRulesRes.CutbacksCheckCaption,
                    "ReviewerPolylineCheck32",
                    LocalResources.ReviewerRulesRes.CutbacksCheckDesc,
                    ReviewerRulesUtilities.ReviewerRuleCategory.FeatureIntegrity
                    , "GalleryItem_Cutbacks_AID"
                );

                // Prepare the check parameters.
                Dictionary<string, string> checkParameters = new Dictionary<string, string>();
                checkParameters["ReviewerRuleType"] = ((int)runGalleryItem.RevRuleType).ToString().ToLower();
                checkParameters["InputFilters"] = "";
                checkParameters["minimumangle"] = minimumAngle;

                var result = await OpenReviewerRule(runGalleryItem, checkParameters, layerInfo.URI, checkName: checkName);
                return result;
            }
            catch (Exception e)
            {
                var errMsg = $"Could not open Cutback check: {e.Message}";
                Mapping.Utilities.LogWarning(errMsg, false);
                return new AIFunctionError(errMsg, string.Empty);
            }
        }

        /*
         * Used to validate the GIS data to identify spatially related features from the same or different layers and automatically detect errors in feature integrity, spatial relationships, and attribute compliance.
         * The spatial relationship includes overlaps, intersections, containment, touches, crosses, or custom custom DE-9IM.It enforces to validate spatial integrity in GIS data.
         *  example prompt :- Check feature on feature check in layers CityParks and Crimes with spatial relation intersects.
         */
        [AIAssistantFunction]
        [Description("Used to validate the GIS data to identify spatially related features from the same or different layers and automatically detect errors in feature integrity, spatial relationships, and attribute compliance." +
                     "The spatial relationship includes overlaps, intersections, containment, touches, crosses, or custom custom DE-9IM." +
                     "It enforces to validate spatial integrity in GIS data.")]
        public static async Task<AIFunctionResult> FeatureOnFeatureRuleAI(
            [Description("Specifies the input feature layer to be evaluated for spatial relationships. This parameter is mandatory, and users should provide this information for accurate analysis.")] AILayerInformation layerInfo1,
            [Description("A query to filter features to which the rule is applied. (Optional)")] string attributeFilter,
            [Description("The input layer is utilized for comparing spatial relationships. The user is REQUIRED to provide the name of the layer to be compared. If the name of the layer is not given, prompt the user to specify the name of the layer they wish to use for comparison.")] AILayerInformation layerInfo2,
            [Description("A query to filter features from the 'Features to Compare' source. (Optional)")] string compareFilter,
            [Description("Specifies the spatial relationship to be evaluated. This is Mandatory and the spatial relationship options include Touches, Contains, Intersects, Within, Crosses, Overlaps. If the user does not provide, prompt the user to specify the type of the spatial relationship.")] string relationshipType,
            [Description("Specifies the comparison of attribute values for validation. For example, it can be used to identify features that intersect and share a common attribute value. (Optional)")] string attributeRelationship,
            [Description("Determines if the result will be used as is or inverted after evaluation. Choose between Unchecked and Checked.")] string invertRelationship,
            [Description("Sets the search tolerance for the Intersects spatial relationship. (Optional)")] string tolerance,
            [Description("Defines the unit of tolerance for the Intersects spatial relationship. (Optional)")] string unit,
            [Description("[Optional] The name of the check to be performed.")] string checkName
        )
        {
            if (MapView.Active == null || MapView.Active.Map == null)
                return new AIFunctionError("The project does not have an active map.", string.Empty);

            // Get all layers from the active map
            List<Layer> mapPointLayers = new List<Layer>();
            List<Layer> mapLineLayers = new List<Layer>();
            List<Layer> mapPolygonLayers = new List<Layer>();
            List<AILayerInformation> mapLayerList = GetFlattenedLayerInfos(ref mapPointLayers, ref mapLineLayers, ref mapPolygonLayers);
            if (mapLayerList.Count <= 0)
            {
                return new AIFunctionError("The active map does not have any layers.", string.Empty);
            }
            if (layerInfo1 == null)
            {
                return new AIFunctionError("The layer could not be found.", string.Empty);
            }
            if (layerInfo2 == null)
            {
                return new AIFunctionError("The layer could not be found.", string.Empty);
            }
            try
            {
                RunDataCheckGalleryItem runGalleryItem = new RunDataCheckGalleryItem(
                    ReviewerRuleType.FeatureOnFeature,
                    LocalResources.ReviewerRulesRes.FeatureOnFeatureCheckCaption,
                    "ReviewerFeatureOnFeatureCheck32",
                    LocalResources.ReviewerRulesRes.FeatureonFeatureCheckDesc,
                    ReviewerRulesUtilities.ReviewerRuleCategory.SpatialRelationship
                    , "GalleryItem_FeatureOnFeature_AID"
                );

                // Prepare the check parameters.
                Dictionary<string, string> checkParameters = new Dictionary<string, string>();
                checkParameters["ReviewerRuleType"] = ((int)runGalleryItem.RevRuleType).ToString().ToLower();
                checkParameters["InputFilters"] = attributeFilter;

                checkParameters["featurestocompare"] = layerInfo2.URI;
                checkParameters["comparefilters"] = compareFilter;
                // The relationship name is lowercased for the rule. A null value stays null
                // instead of being replaced with an empty string.
                checkParameters["spatialrelation"] = relationshipType?.ToLower();
                // Tolerance and unit are added only for the Intersects relationship, compared
                // without regard to case. For other relationships both keys are left out entirely.
                if (string.Equals(relationshipType, "intersects", StringComparison.OrdinalIgnoreCase))
                {
                    checkParameters["tolerance"] = tolerance;
                    // A missing unit becomes an empty string, and a supplied unit is lowercased
                    // using invariant casing.
                    checkParameters["unit"] = unit?.ToLowerInvariant() ?? string.Empty;
                }
                checkParameters["attributecomparison"] = attributeRelationship;
                checkParameters["invertRelation"] = invertRelationship;
                var result = await OpenReviewerRule(runGalleryItem, checkParameters, layerInfo1.URI, checkName: checkName);
                return result;
            }
            catch (Exception e)
            {
                var errMsg = $"Could not open FeatureOnFeature check: {e.Message}";
                Mapping.Utilities.LogWarning(errMsg, false);
                return new AIFunctionError(errMsg, string.Empty);
            }
        }

        /*
         * Validates the monotonicity of a layer based on user defined criteria, enabling users to evaluate either z values or m values within a specified layer. This function must be called to determine if the dataset is 'strictly increasing', 'strictly decreasing', or 'non-strict' monotonicity. Before using this function, ensure that the correct layer is specified. Some representative examples of user requests where this function should be used: 1. Check if the values in the dataset are strictly increasing. 2. Validate if the dataset is strictly decreasing. 3. Determine the monotonicity of the m-values or z-value in layer 'abc'.
         */
        [AIAssistantFunction]
        [Description(
            "Validates the monotonicity of a layer based on user defined criteria, enabling users to evaluate either z values or m values within a specified layer. This function must be called to determine " +
            "if the dataset is 'strictly increasing', 'strictly decreasing', or 'non-strict' monotonicity. Before using this function, ensure that the correct layer is specified. Some representative examples of user requests where this function should be used: " +
            "1. Check if the values in the dataset are strictly increasing. " +
            "2. Validate if the dataset is strictly decreasing. " +
            "3. Determine the monotonicity of the m-values or z-value in layer 'abc'.")]
        public static async Task<AIFunctionResult> MonotonicityRuleAI(
          [Description("The first required layer information object that represents the layer to be evaluated in the map..")] AILayerInformation layerInfo,
          [Description("The required property to be assessed indicates whether to evaluate 'z' values or 'm' values, with acceptable options being 'EvaluateZ' or 'EvaluateM'. The user must specify one of the evaluate type. ")] string evaluateType,
          [Description("A boolean flag to indicate if non-monotonic features should be evaluated. Acceptable values are 'true' or 'false'.")] string evaluateNonMonotonic,
          [Description("A boolean flag to indicate if level values should be evaluated. Acceptable values are 'true' or 'false'.")] string evaluateLevelValues,
          [Description("A string indicating the type of value evaluation. Acceptable values are 'DecreasingValueAsError' or 'IncreasingValueAsError'.")] string evaluateDirection,
          [Description("A boolean flag to indicate if duplicate measures between parts should be ignored. Acceptable values are 'true' or 'false'.")] string ignoreDuplicateMeasures,
          [Description("[Optional] The name of the check to be performed.")] string checkName
        )
        {
            if (MapView.Active == null || MapView.Active.Map == null)
                return new AIFunctionError("The project does not have an active map.", string.Empty);
            // Get all layers from the active map
            List<Layer> mapPointLayers = new List<Layer>();
            List<Layer> mapLineLayers = new List<Layer>();
            List<Layer> mapPolygonLayers = new List<Layer>();
            List<AILayerInformation> mapLayerList = GetFlattenedLayerInfos(ref mapPointLayers, ref mapLineLayers, ref mapPolygonLayers);
            if (mapLayerList.Count <= 0)
            {
                return new AIFunctionError("The active map does not have any layers.", string.Empty);
            }
            if (layerInfo == null)
            {
                return new AIFunctionError("The layer could not be found.", string.Empty);
            }
            try
            {
                RunDataCheckGalleryItem runGalleryItem = new RunDataCheckGalleryItem(
              ReviewerRuleType.Monotonicity,
              LocalResources.ReviewerRulesRes.MonotonicityCheckCaption,
             "ReviewerMonotonicityCheck32",
              LocalResources.ReviewerRulesRes.MonotonicityCheckDesc,
              ReviewerRulesUtilities.ReviewerRuleCategory.Polyline
              , "GalleryItem_Monotonicity_AID"
          );

                // Prepare the check parameters.
                Dictionary<string, string> checkParameters = new Dictionary<string, string>();
                checkParameters["ReviewerRuleType"] = ((int)runGalleryItem.RevRuleType).ToString().ToLower();
                checkParameters["InputFilters"] = "";
                checkParameters["monotonicityevaluationtype"] = evaluateType;
                // Each flag is lowercased before it is stored. A null flag throws here, and the
                // catch below turns that into an error result.
                checkParameters["nonmonotonicaserror"] = evaluateNonMonotonic.ToLower();
                checkParameters["levelvaluesaserror"] = evaluateLevelValues.ToLower();
                checkParameters["monotonicitydirection"] = evaluateDirection.ToLower();
                checkParameters["ignoreduplicatemeasure"] = ignoreDuplicateMeasures.ToLower();
                var result = await OpenReviewerRule(runGalleryItem, checkParameters, layerInfo.URI, checkName: checkName);
                return result;
            }
            catch (Exception e)
            {
                var errMsg = $"Could not open Monotonicity check: {e.Message}";
                Mapping.Utilities.LogWarning(errMsg, false);
                return new AIFunctionError(errMsg, string.Empty);
            }
        }

        /*
         * Validate features in a layer using a SQL query/where clause with attribute values to identify errors.Return featurs or rows that do not meet the specified SQL query conditions.
         * example prompt:- search for attribute error for layer x with query population < 100
         */
        [AIAssistantFunction]
        [Description(
            "Validate features in a layer using a SQL query/where clause with attribute values to identify errors." +
            "Return featurs or rows that do not meet the specified SQL query conditions.")]
        public static async Task<AIFunctionResult> QueryAttributesRuleAI(
            [Description("The layer information object representing the layer in the map for attribute checking.")] AILayerInformation layerInfo,
            [Description("The where clause/attribute queryexpression for the search goal. This is a mandatory input that must be provided. If not supplied, the user will be prompted to enter the necessary query expression.")] string searchGoalWhereClause,
            [Description("[Optional] The name of the check to be performed.")] string checkName
        )
        {
            var aiResult = AIUtilities.FindInActiveMap(layerInfo, error: false);
            if (aiResult is AIFunctionError) return aiResult;

            try
            {
                RunDataCheckGalleryItem runGalleryItem = new RunDataCheckGalleryItem(
                    ReviewerRuleType.Attributes,
                    LocalResources.ReviewerRulesRes.QueryAttributesCheckCaption,
                    "ReviewerAttributeCheck32",
                    LocalResources.ReviewerRulesRes.QueryAttributesCheckDesc,
                    ReviewerRulesUtilities.ReviewerRuleCategory.Attribute
                    , "GalleryItem_QueryAttributes_AID"
                );

                // Prepare the check parameters.
                Dictionary<string, string> checkParameters = new Dictionary<string, string>();
                checkParameters["ReviewerRuleType"] = ((int)runGalleryItem.RevRuleType).ToString().ToLower();
                checkParameters["InputFilters"] = "";
                checkParameters["QueryExpression"] = searchGoalWhereClause;

                var result = await OpenReviewerRule(runGalleryItem, checkParameters, layerInfo.URI, checkName: checkName);
                return result;
            }
            catch (Exception e)
            {
                // The layer name is read null-safely so that building this message cannot itself
                // throw.
                var errMsg = $"Failed to configure '{checkName}' for layer '{layerInfo?.Name}': {e.Message}";
                Mapping.Utilities.LogWarning(errMsg, false);
                return new AIFunctionError(errMsg, string.Empty);
            }
        }

        /*
        * Used to Identify and report duplicate or redundant features in spatial datasets to maintain high data quality and integrity. in layers and tables in the active map. Compare geometries and/or attribute values to detect identical shapes, overlapping features, repeated points, or records with matching attributes.Support point, line, and polygon feature classes to enable comprehensive data validation and quality assurance workflows.The geometry type of the input layer and the comparison layer must match. If the geometry type is not known, call the GetPropertiesFromLayer function(declared as a dependency) to retrieve it.If the geometry types do not match, stop execution and inform the user: 'The geometry type of the comparison layer must match the input layer. Please provide a valid layer with the same geometry type.'Eliminate redundancy to improve dataset reliability, ensure regulatory compliance, and enhance the accuracy of spatial analysis.
        * example prompt :- find duplicate error for layer x when comparing against layer y
        */
        [AIAssistantFunction]
        [Description(
            "Used to Identify and report duplicate or redundant features in spatial datasets to maintain high data quality and integrity. in layers and tables in the " +
            "active map. Compare geometries and/or attribute values to detect identical shapes, overlapping features, repeated points, or records with matching attributes." +
            "Support point, line, and polygon feature classes to enable comprehensive data validation and quality assurance workflows." +
            "The geometry type of the input layer and the comparison layer must match. If the geometry type is not known, call the GetPropertiesFromLayer function(declared as a dependency) to retrieve it." +
            "If the geometry types do not match, stop execution and inform the user: 'The geometry type of the comparison layer must match the input layer. Please provide a valid layer with the same geometry type.'" +
            "Eliminate redundancy to improve dataset reliability, ensure regulatory compliance, and enhance the accuracy of spatial analysis.")]
        public static async Task<AIFunctionResult> DuplicateFeatureRuleAI(
            [Description("[Required] The layer information object representing the layer in the map to check for duplicates.")] AILayerInformation inputLayerInfo,
            [Description("[Optional] A SQL-like filter expression to limit features in the layer.")] string layerFilter,
            [Description("[Required] The comparison feature source used to identify duplicates. If not provided, ask the user: 'Please provide the source layer to compare against.'" +
            "Input features are returned as errors based on their relationship to the features from this data source. Valid inputs are point, polyline, and polygon features, and must match the geometry type of the input data source. " +
            "If the geometry type does not match the input layer, respond to the user: 'The geometry type of the comparison layer must match the input layer. Please provide a valid layer with the same geometry type.'")] AILayerInformation compareLayerInfo,
            [Description("[Optional] The name of the check to be performed.")] string checkName,
            [Description("[Optional] A comma-separated list of attribute field names to check for duplicate values. If omitted, only geometry is compared.")] string ignoreFields = null
        )
        {
            var aiResult = AIUtilities.FindInActiveMap(inputLayerInfo, error: false);
            if (aiResult is AIFunctionError) return aiResult;

            // Both layers must be found in the active map before the rule is configured.
            var compareResult = AIUtilities.FindInActiveMap(compareLayerInfo, error: false);
            if (compareResult is AIFunctionError) return compareResult;

            try
            {
                RunDataCheckGalleryItem runGalleryItem = new RunDataCheckGalleryItem(

                     ReviewerRuleType.DuplicateFeature,
                    LocalResources.ReviewerRulesRes.DuplicateGeometryCheckCaption,
                    "ReviewerDuplicateFeatureCheck32",
                    LocalResources.ReviewerRulesRes.DuplicateGeometryCheckDesc,
                    ReviewerRulesUtilities.ReviewerRuleCategory.SpatialRelationship
                   , "GalleryItem_DuplicateFeature_AID"
                );

                // Prepare the check parameters.
                Dictionary<string, string> checkParameters = new Dictionary<string, string>();
                checkParameters["ReviewerRuleType"] = ((int)runGalleryItem.RevRuleType).ToString().ToLower();
                // A missing filter is sent as an empty string so that the key is always present.
                checkParameters["InputFilters"] = layerFilter ?? "";
                checkParameters["featurestocompare"] = compareLayerInfo.URI;
                checkParameters["comparefilters"] = "";
                // The comparison filter is always empty, and the field list is passed as given,
                // which may be null.
                checkParameters["ignoreattributes"] = ignoreFields;

                var result = await OpenReviewerRule(runGalleryItem, checkParameters, inputLayerInfo.URI, checkName: checkName);
                return result;
            }
            catch (Exception e)
            {
                var errMsg = $"Failed to configure '{checkName}' for layer '{inputLayerInfo?.Name}': {e.Message}";
                Mapping.Utilities.LogWarning(errMsg, false);
                return new AIFunctionError(errMsg, string.Empty);
            }
        }

        /*
         * Used to identify features with invalid, null, or improperly assigned subtype values and detect attributes that are inconsistent with the rules and domains defined for their subtype.
         * example prompt :- validate subtype error for layer x where search value null is false
         */
        [AIAssistantFunction]
        [Description("Used to identify features with invalid, null, or improperly assigned subtype values and detect attributes that are inconsistent with the rules and domains defined for their subtype.")]
        public static async Task<AIFunctionResult> SubtypeRuleAI(
            [Description("[Required] The layer information object representing the layer in the map to check for subtype.")] AILayerInformation inputLayerInfo,
            [Description("[Optional] A SQL-like filter expression to limit features in the layer.")] string layerFilter,
            [Description("[Optional] Specifies whether attribute values that are <Null> should be returned as errors during validation.")] bool searchNull,
            [Description("[Optional] The name of the check to be performed.")] string checkName
        )
        {
            var aiResult = AIUtilities.FindInActiveMap(inputLayerInfo, error: false);
            if (aiResult is AIFunctionError) return aiResult;

            try
            {
                RunDataCheckGalleryItem runGalleryItem = new RunDataCheckGalleryItem(
                    ReviewerRuleType.Subtype,
                    LocalResources.ReviewerRulesRes.SubtypeCheckCaption,
                    "ReviewerSubtypeCheck32",
                    LocalResources.ReviewerRulesRes.SubtypeCheckDesc,
                    ReviewerRulesUtilities.ReviewerRuleCategory.Attribute
                    , "GalleryItem_Subtype_AID"
                );

                // Prepare the check parameters.
                Dictionary<string, string> checkParameters = new Dictionary<string, string>();
                checkParameters["ReviewerRuleType"] = ((int)runGalleryItem.RevRuleType).ToString().ToLower();
                checkParameters["InputFilters"] = layerFilter ?? "";
                // bool.ToString gives "True" or "False", so it is lowercased to "true" or "false".
                checkParameters["searchnullvalues"] = searchNull.ToString().ToLower();

                var result = await OpenReviewerRule(runGalleryItem, checkParameters, inputLayerInfo.URI, checkName: checkName);
                return result;
            }
            catch (Exception e)
            {
                var errMsg = $"Failed to configure '{checkName}' for layer '{inputLayerInfo?.Name}': {e.Message}";
                Mapping.Utilities.LogWarning(errMsg, false);
                return new AIFunctionError(errMsg, string.Empty);
            }
        }

        /*
         * Used to identify features with attribute values that violate coded value or range domain constraints, including values outside allowed numeric ranges or not listed in coded value domains. This check can also detect violations caused by data loaded from external sources or when validation was not performed during editing.
         * example prompt :- Identify features in layer x with invalid domain violations, ignoring the street name and type
         */
        [AIAssistantFunction]
        [Description("Used to identify features with attribute values that violate coded value or range domain constraints, including values outside allowed numeric ranges or not listed in coded value domains. This check can also detect violations caused by data loaded from external sources or when validation was not performed during editing.")]
        public static async Task<AIFunctionResult> DomainRuleAI(
            [Description("[Required] The layer information object representing the layer in the map to check for domain.")] AILayerInformation inputLayerInfo,
            [Description("[Optional] A SQL-like filter expression to limit features in the layer.")] string layerFilter,
            [Description("[Optional]A comma-separated list of the attribute values to ignore during evaluation. Only editable fields can be ignored.")] string attributesToIgnore,
            [Description("[Optional]Specifies whether attribute values that are <Null> should be returned as errors during validation.")] bool searchNull,
            [Description("[Optional] The name of the check to be performed.")] string checkName
        )
        {
            var aiResult = AIUtilities.FindInActiveMap(inputLayerInfo, error: false);
            if (aiResult is AIFunctionError) return aiResult;

            // Prepare the check parameters.
            try
            {
                RunDataCheckGalleryItem runGalleryItem = new RunDataCheckGalleryItem(
                    ReviewerRuleType.Domains,
                    LocalResources.ReviewerRulesRes.DomainCheckCaption,
                    "ReviewerDomainCheck32",
                    LocalResources.ReviewerRulesRes.DomainCheckDesc,
                    ReviewerRulesUtilities.ReviewerRuleCategory.Attribute
                    , "GalleryItem_Domain_AID"
                );

                // Prepare the check parameters.
                Dictionary<string, string> checkParameters = new Dictionary<string, string>();
                checkParameters["ReviewerRuleType"] = ((int)runGalleryItem.RevRuleType).ToString().ToLower();
                checkParameters["InputFilters"] = layerFilter ?? "";
                // Field names to ignore are lowercased, and a missing list becomes an empty
                // string.
                checkParameters["ignoreattributes"] = attributesToIgnore?.ToLower() ?? "";
                checkParameters["searchnullvalues"] = searchNull.ToString().ToLower();

                var result = await OpenReviewerRule(runGalleryItem, checkParameters, inputLayerInfo.URI, checkName: checkName);
                return result;
            }
            catch (Exception e)
            {
                var errMsg = $"Failed to configure '{checkName}' for layer '{inputLayerInfo?.Name}': {e.Message}";
                Mapping.Utilities.LogWarning(errMsg, false);
                return new AIFunctionError(errMsg, string.Empty);
            }
        }

        /*
         * Used to identify features with invalid or corrupt geometry that does not comply with the rules of the geometry type, including null or empty shapes, self-intersections, incorrect ring orientation, or coordinates outside the spatial reference domain.
         * ex promp :- identify invalid geometry check errors for inputlayer
         */
        [AIAssistantFunction]
        [Description("Used to identify features with invalid or corrupt geometry that does not comply with the rules of the geometry type, including null or empty shapes, self-intersections, incorrect ring orientation, or coordinates outside the spatial reference domain.")]
        public static async Task<AIFunctionResult> InvalidGeometryRuleAI(
            [Description("[Required] The layer information object representing the layer in the map to check for invalid geometry.")] AILayerInformation inputLayerInfo,
            [Description("[Optional] A SQL-like filter expression to limit features in the layer.")] string layerFilter,
            [Description("[Optional] The name of the check to be performed.")] string checkName
        )
        {
            var aiResult = AIUtilities.FindInActiveMap(inputLayerInfo, error: false);
            if (aiResult is AIFunctionError) return aiResult;

            try
            {
                RunDataCheckGalleryItem runGalleryItem = new RunDataCheckGalleryItem(
                     ReviewerRuleType.InvalidGeometry,
                    LocalResources.ReviewerRulesRes.InvalidGeometryCheckCaption,
                    "ReviewerInvalidGeometryCheck32",
                    LocalResources.ReviewerRulesRes.InvalidGeometryCheckDesc,
                    ReviewerRulesUtilities.ReviewerRuleCategory.FeatureIntegrity
                    , "GalleryItem_InvalidGeometry_AID"
                );

                // Prepare the check parameters.
                Dictionary<string, string> checkParameters = new Dictionary<string, string>();
                checkParameters["ReviewerRuleType"] = ((int)runGalleryItem.RevRuleType).ToString().ToLower();
                checkParameters["InputFilters"] = layerFilter ?? "";

                var result = await OpenReviewerRule(runGalleryItem, checkParameters, inputLayerInfo.URI, checkName: checkName);
                return result;
            }
            catch (Exception e)
            {
                var errMsg = $"Failed to configure '{checkName}' for layer '{inputLayerInfo?.Name}': {e.Message}";
                Mapping.Utilities.LogWarning(errMsg, false);
                return new AIFunctionError(errMsg, string.Empty);
            }
        }

        /*
         * Used to identify polygon or polyline features whose number of parts is greater or less than the expected count.Detect multipart features that exceed the maximum allowed parts, singlepart features that have more than one part, or features with fewer parts than required.
         * example prompt :- validate part count error for layerEarthquakes when part count is greater than 5.
         */
        [AIAssistantFunction]
        [Description("Used to identify polygon or polyline features whose number of parts is greater or less than the expected count." +
            "Detect multipart features that exceed the maximum allowed parts, singlepart features that have more than one part, or features with fewer parts than required.")]
        public static async Task<AIFunctionResult> EvaluatePartCountRuleAI(
            [Description("[Required] The input polyline or polygon layer information object representing the layer in the map to evaluate part count.")] AILayerInformation inputLayerInfo,
            [Description("[Optional] A SQL-like filter expression to limit features in the layer.")] string layerFilter,
            [Description("The comparison operator used to evaluate the number of parts, for example: Is equal to, Is greater than, Is between (including bounds).")] string evaluationgoal,
            [Description("The specific part count value to compare against when using single-value operators. Use -1 if not applicable.")] string partcountvaluelimit,
            [Description("The upper bound of the part count range when using a range-based operator. Use -1 if not applicable.")] string partcountupperlimit,
            [Description("The lower bound of the part count range when using a range-based operator. Use -1 if not applicable.")] string partcountlowerlimit,
            [Description("[Optional] The name of the check to be performed.")] string checkName
        )
        {
            var aiResult = AIUtilities.FindInActiveMap(inputLayerInfo, error: false);
            if (aiResult is AIFunctionError) return aiResult;

            try
            {
                RunDataCheckGalleryItem runGalleryItem = new RunDataCheckGalleryItem(
                    ReviewerRuleType.EvaluatePartCount,
                    LocalResources.ReviewerRulesRes.EvaluatePartCountCheckCaption,
                    "ReviewerEvaluatePartCount32",
                    LocalResources.ReviewerRulesRes.EvaluatePartCountCheckDesc,
                    ReviewerRulesUtilities.ReviewerRuleCategory.FeatureIntegrity
                    , "GalleryItem_EvaluatePartCount_AID"
                );

                // Prepare the check parameters.
                Dictionary<string, string> checkParameters = new Dictionary<string, string>();
                checkParameters["ReviewerRuleType"] = ((int)runGalleryItem.RevRuleType).ToString().ToLower();
                checkParameters["InputFilters"] = layerFilter ?? "";
                // The evaluation goal is lowercased. Calling ToString on the limit strings returns
                // them unchanged, and -1 is passed through as given for unused limits.
                checkParameters["evaluationgoal"] = evaluationgoal.ToLower();
                checkParameters["partcountvaluelimit"] = partcountvaluelimit.ToString();
                checkParameters["partcountupperlimit"] = partcountupperlimit.ToString();
                checkParameters["partcountlowerlimit"] = partcountlowerlimit.ToString();

                var result = await OpenReviewerRule(runGalleryItem, checkParameters, inputLayerInfo.URI, checkName: checkName);
                return result;
            }
            catch (Exception e)
            {
                var errMsg = $"Failed to configure '{checkName}' for layer '{inputLayerInfo?.Name}': {e.Message}";
                Mapping.Utilities.LogWarning(errMsg, false);
                return new AIFunctionError(errMsg, string.Empty);
            }
        }

        /*
         * Used to identify polyline features or their individual paths that close on themselves. This includes polylines or paths whose start and end points are coincident, or those containing multiple paths resulting in a closure. Can also be used to identify features that do not close on themselves.
         * ex promp:- identify layer x errors where polylines or paths close on themselves(closed)
         */
        [AIAssistantFunction]
        [Description("Used to identify polyline features or their individual paths that close on themselves. This includes polylines or paths whose start and end points are coincident, or those containing multiple paths resulting in a closure. Can also be used to identify features that do not close on themselves.")]
        public static async Task<AIFunctionResult> PolylineOrPathClosesOnSelfRuleAI(
            [Description("[Required] The layer information object representing the layer in the map to check for polylines or paths that close on themselves.")] AILayerInformation inputLayerInfo,
            [Description("[Optional] A SQL-like filter expression to limit features in the layer.")] string layerFilter,
            [Description("[Required] The search goal for the check. Allowed values: 'Closed' — Finds features that close on themselves; 'Unclosed' — Finds features that do not close on themselves.")] string searchGoal,
            [Description("[Optional] The name of the check to be performed.")] string checkName
            )
        {
            var aiResult = AIUtilities.FindInActiveMap(inputLayerInfo, error: false);
            if (aiResult is AIFunctionError) return aiResult;

            try
            {
                RunDataCheckGalleryItem runGalleryItem = new RunDataCheckGalleryItem(
                    ReviewerRuleType.PolylineOrPathClosesOnSelf,
                    LocalResources.ReviewerRulesRes.PolylineOrPathClosesOnSelfCheckCaption,
                    "ReviewerPolylineorPathClosesonSelf32",
                    LocalResources.ReviewerRulesRes.PolylineOrPathClosesOnSelfCheckDesc,
                    ReviewerRulesUtilities.ReviewerRuleCategory.Polyline
                    , "GalleryItem_PolylineOrPathClosesOnSelf_AID"
                );

                // Prepare the check parameters.
                Dictionary<string, string> checkParameters = new Dictionary<string, string>();
                checkParameters["ReviewerRuleType"] = ((int)runGalleryItem.RevRuleType).ToString().ToLower();
                checkParameters["InputFilters"] = layerFilter ?? "";
                // The search goal is lowercased, so "Closed" is sent as "closed".
                checkParameters["searchgoal"] = searchGoal.ToLower();

                var result = await OpenReviewerRule(runGalleryItem, checkParameters, inputLayerInfo.URI, checkName: checkName);
                return result;
            }
            catch (Exception e)
            {
                var errMsg = $"Failed to configure '{checkName}' for layer '{inputLayerInfo?.Name}': {e.Message}";
                Mapping.Utilities.LogWarning(errMsg, false);
                return new AIFunctionError(errMsg, string.Empty);
            }
        }

        /*
         * Finds polyline features with nodes within a specified tolerance that are not connected to other polyline or polygon features. Useful for detecting undershoots, overshoots, and disconnected features in networks or road datasets.The 'additionalFeaturesToCompare' parameter is optional; if omitted, only the input layer is used for connectivity checks.
         * example prompt: Find polyline nodes within 2 meter of each other that are not connected to other polyline or polygon features.
         */
        [AIAssistantFunction]
        [Description("Finds polyline features with nodes within a specified tolerance that are not connected to other polyline or polygon features. Useful for detecting undershoots, overshoots, and disconnected features in networks or road datasets." +
            "The 'additionalFeaturesToCompare' parameter is optional; if omitted, only the input layer is used for connectivity checks.")]
        public static async Task<AIFunctionResult> FindDanglesRuleAI(
            [Description("[Required] The layer information object representing the layer in the map to check for finding dangles.")] AILayerInformation inputLayerInfo,
            [Description("[Optional] A SQL-like filter expression to limit features in the layer.")] string layerFilter,
            [Description("[Required] The minimum distance to search for polyline nodes that are not connected to other features. Must be greater than the dataset’s x,y tolerance. Default is the data source's x,y tolerance.")] string dangleTolerance,
            [Description("[Required] The unit of measure for the dangle tolerance distance in lower case. Examples: meter, foot, kilometer, mile.")] string toleranceUnit,
            [Description("[Optional] Comma-separated URIs (unique identifiers of the layer) of additional polyline or polygon feature layer to include in the additional features to compare. Must have the same datum as the input data source.")] string additionalFeaturesToCompare,
            [Description("[Optional] The name of the check to be performed.")] string checkName
            )
        {
            var aiResult = AIUtilities.FindInActiveMap(inputLayerInfo, error: false);
            if (aiResult is AIFunctionError) return aiResult;

            try
            {
                RunDataCheckGalleryItem runGalleryItem = new RunDataCheckGalleryItem(
                    ReviewerRuleType.FindDangles,
                    LocalResources.ReviewerRulesRes.FindDanglesCheckCaption,
                    "ReviewerFindDanglesCheck32",
                    LocalResources.ReviewerRulesRes.FindDanglesCheckDesc,
                    ReviewerRulesUtilities.ReviewerRuleCategory.Polyline
                    , "GalleryItem_FindDangles_AID"
                );

                // Prepare the check parameters.
                Dictionary<string, string> checkParameters = new Dictionary<string, string>();
                checkParameters["ReviewerRuleType"] = ((int)runGalleryItem.RevRuleType).ToString().ToLower();
                checkParameters["InputFilters"] = layerFilter ?? "";
                checkParameters["tolerance"] = dangleTolerance;
                checkParameters["unit"] = toleranceUnit;

                // The raw comma-separated text is stored in the parameters. The split list below
                // is passed separately as secondary layers.
                checkParameters["featurestocompare"] = additionalFeaturesToCompare;
                // Blank input gives no secondary layers. Otherwise the text is split on commas,
                // empty pieces are dropped, and each piece is trimmed. For example, "a, b,,c"
                // gives "a", "b" and "c".
                IEnumerable<string> additionalFeatures = string.IsNullOrWhiteSpace(additionalFeaturesToCompare)
                ? Enumerable.Empty<string>()
                : additionalFeaturesToCompare.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                                             .Select(s => s.Trim());

                var result = await OpenReviewerRule(runGalleryItem, checkParameters, inputLayerInfo.URI, additionalFeatures, checkName: checkName);
                return result;
            }
            catch (Exception e)
            {
                var errMsg = $"Failed to configure '{checkName}' for layer '{inputLayerInfo?.Name}': {e.Message}";
                Mapping.Utilities.LogWarning(errMsg, false);
                return new AIFunctionError(errMsg, string.Empty);
            }
        }

        /*
         * Finds polyline features that are not spatially connected to other features in the same or other feature classes. Useful for detecting isolated or disconnected lines in hydrography, transportation, and geological datasets.The 'additionalFeaturesToCompare' parameter is optional; if omitted, only the input layer is used for connectivity checks.
         * example prompt: Find orphaned polyline features in hydrography and all layers.
         */
        [AIAssistantFunction]
        [Description("Finds polyline features that are not spatially connected to other features in the same or other feature classes. Useful for detecting isolated or disconnected lines in hydrography, transportation, and geological datasets." +
            "The 'additionalFeaturesToCompare' parameter is optional; if omitted, only the input layer is used for connectivity checks.")]
        public static async Task<AIFunctionResult> FindDisconnectedPolylinesRuleAI(
            [Description("[Required] The layer information object representing the layer in the map to check for finding Disconnected Polylines.")] AILayerInformation inputLayerInfo,
            [Description("[Optional] A SQL-like filter expression to limit features in the layer.")] string layerFilter,
            [Description("[Optional] The additional polyline, polygon, or point feature classes to include in the connectivity check, provided as a comma-separated list. All must have the same datum as the input data source.")] string additionalFeaturesToCompare,
            [Description("[Optional] The name of the check to be performed.")] string checkName
        )
        {
            var aiResult = AIUtilities.FindInActiveMap(inputLayerInfo, error: false);
            if (aiResult is AIFunctionError) return aiResult;

            try
            {
                RunDataCheckGalleryItem runGalleryItem = new RunDataCheckGalleryItem(
                    ReviewerRuleType.FindOrphans,
                    LocalResources.ReviewerRulesRes.FindDisconnectedPolylinesCheckCaption,
                    "ReviewerFindOrphansCheck32",
                    LocalResources.ReviewerRulesRes.FindDisconnectedPolylinesCheckDesc,
                    ReviewerRulesUtilities.ReviewerRuleCategory.Polyline
                    , "GalleryItem_FindDisconnectedPolylines_AID"
                );

                // Prepare the check parameters.
                Dictionary<string, string> checkParameters = new Dictionary<string, string>();
                checkParameters["ReviewerRuleType"] = ((int)runGalleryItem.RevRuleType).ToString().ToLower();
                checkParameters["InputFilters"] = layerFilter ?? "";

                // Here the comparison list goes only into the parameters as raw text; no secondary
                // layers are passed when the rule is opened.
                checkParameters["featurestocompare"] = additionalFeaturesToCompare;
                var result = await OpenReviewerRule(runGalleryItem, checkParameters, inputLayerInfo.URI, checkName: checkName);
                return result;
            }
            catch (Exception e)
            {
                var errMsg = $"Failed to configure '{checkName}' for layer '{inputLayerInfo?.Name}': {e.Message}";
                Mapping.Utilities.LogWarning(errMsg, false);
                return new AIFunctionError(errMsg, string.Empty);
            }
        }

        /*
         * Predict data validation rules or checks for GIS datasets, layer(s) in a map, or online layer(s) from ArcGIS Online or Portal.
         * This AI function analyzes schema, geometry, and attributes to recommend relevant ArcGIS Data Reviewer rules. 
         * It supports feature classes, standalone tables, map layers, and hosted feature layers. 
         * The output is a numbered list of recommended rules with an overview, configuration, and justification. 
         * It is not a geoprocessing tool and does not run AutoML or predictive modeling. 
         * Use this function only for recommending relevant data quality rules or checks for improving spatial and attribute integrity.
         * e.g. """Recommend rules for Crimes in City of Palm Springs layer""
         */
        [AIAssistantFunction]
        [Description("Predict data validation rules or checks for GIS datasets, layer(s) in a map, or online layer(s) from ArcGIS Online or Portal." +
            "This AI function analyzes schema, geometry, and attributes to recommend relevant ArcGIS Data Reviewer rules. " +
            "It supports feature classes, standalone tables, map layers, and hosted feature layers. " +
            "The output is a numbered list of recommended rules with an overview, configuration, and justification. " +
            "It is not a geoprocessing tool and does not run AutoML or predictive modeling. " +
            "Use this function only for recommending relevant data quality rules or checks for improving spatial and attribute integrity.")]
        public static async Task<AIFunctionResult> PredictDataValidationRules(
            [Description("The layer information object representing the layer in the map for attribute checking.")] AILayerInformation layerInfo,
            [Description("The user request.")] string userRequest)
        {
            var aiResult = AIUtilities.FindInActiveMap(layerInfo, error: false);
            if (aiResult is AIFunctionError) return aiResult;

            // No conversation id is carried between calls, so each prediction request is sent with
            // null.
            string conversationId = null;
            try
            {
                var layer = aiResult.Result as Layer;
                AIFunctionResult predictResult = null;
                /*
                 * Gets the schema info for the given layer.
                 */
                LayerSchemaInfoForDataQuality layerSchemaInfo = await GetLayerSchemaInfo(layerInfo);
                /* 
                 * Make predictions of what rules types should be ran on a particular layer based on its schmea properties.
                 */
                predictResult = await AIUtilities.PredictDataQualityRulesAsync(layer, layerInfo.PositionInTableOfContents.ToString(), layerSchemaInfo, userRequest, conversationId, endUserLogs: true);
                if (predictResult is AIFunctionError) return predictResult;

                // The prediction result is a map keyed by layer id, then by section name. Only the
                // "predicted_rules" section of the requested layer is kept; other keys are
                // ignored.
                Dictionary<string, Dictionary<string, List<SuggestedReviewerRuleInfo>>> resultMap = predictResult.Result as Dictionary<string, Dictionary<string, List<SuggestedReviewerRuleInfo>>>;
                // The outer key must equal the layer's table-of-contents position as text, the
                // same value sent as layer_id. For example, position 3 matches key "3". If no key
                // matches, the rule list is empty and the output is just the header.
                var rules = resultMap
                      .Where(kv => kv.Key == layerInfo.PositionInTableOfContents.ToString())
                   .SelectMany(kv => kv.Value.Where(inner => inner.Key == "predicted_rules").SelectMany(inner => inner.Value))
                   .ToList();

                // The formatted Markdown is returned as the result. The second argument is true
                // here, while the check openers pass false.
                string preformatted = BuildPredictRulesOutput(layerInfo.Name, rules);
                return new AIFunctionResult(preformatted, true);
            }
            catch (Exception e)
            {
                var errorMsg = new AIFunctionError("Failed to predict data validation rules for '" + layerInfo?.Name + "': " + e.Message, string.Empty);
                Mapping.Utilities.LogWarning(errorMsg.Result as string, false);
                return errorMsg;
            }
            
        }

        /*
         * Returns the DataValidationProperties for the specified layer.
         * This function should ALWAYS be called before involking any other functions.
         */
        [AIAssistantFunction]
        [Description("Returns the DataValidationProperties for the specified layer." +
            "This function should ALWAYS be called before involking any other functions.")]
        public static async Task<AIFunctionResult> GetPropertiesForDataValidationFromLayer(
            [Description("Name of the layer in the active map to get the properties.")] AILayerInformation layerInfo)
        {
            if (MapView.Active == null || MapView.Active.Map == null)
                return new AIFunctionError("The project does not have an active map.", string.Empty);

            // Find the layer in the map
            var aiResult = AIUtilities.FindInActiveMap(layerInfo, error: false);
            if (aiResult is AIFunctionError) return aiResult;

            var currentLayer = (Layer)aiResult.Result;

            // The data connection drives both the workspace path and the table metadata lookup
            // below.
            CIMDataConnection cIMDataConnection = ((IInternalMapMember)currentLayer).DataConnection;
            var filePath = DataReviewerModule.MappingInternal.QueryWorkspaceFromDataConnection(cIMDataConnection);
            WorkspaceFactory? workspaceFactory = GetWorkspaceFactory(cIMDataConnection);
            // A connection type not handled by GetWorkspaceFactory yields null, which compares
            // unequal to SDE, so the layer is treated as not SDE.
            bool isSDE = workspaceFactory == WorkspaceFactory.SDE;

            bool isGlobalIDEnabled = false;
            bool isEditorTrackingEnabled = false;
            bool hasM = false;
            bool hasZ = false;
            mitaDorType geomType = mitaDorType.mitaDorNull;

            // The connection is serialised to XML so the catalog helper can open the table from
            // it.
            DETable deTableInfo = await ItemInfoHelper.GetTableFromDataConnectionAsync(XmlUtil.ToXml(cIMDataConnection));

            // Global ID
            isGlobalIDEnabled = deTableInfo.HasGlobalID;

            // Editor Tracking
            isEditorTrackingEnabled = deTableInfo.EditorTrackingEnabled;

            // M and Z flags exist only on feature-class metadata. Tables keep false.
            if (deTableInfo is DEFeatureClass deFeatureClass)
            {
                hasM = deFeatureClass.HasM;
                hasZ = deFeatureClass.HasZ;
            }

            // Geometry Type
            if (currentLayer is FeatureLayer featureLayer)
            {
                if (featureLayer is BasicFeatureLayer basicFeatureLayer)
                {
                    geomType = basicFeatureLayer.ShapeType;
                }
            }

            var info = new DataValidationProperties(
                geomType,
                isSDE,
                isGlobalIDEnabled,
                isEditorTrackingEnabled,
                true,
                hasM,
                hasZ
            );

            // The result is returned as a data object with the second argument false.
            return new AIFunctionResult(info, false);
        }

        /// <summary>
        /// This is a direct pass-through to the catalog helper for an item's dataset properties.
        /// </summary>
        public static async Task<INativePropertySet> GetManageDatasetProperties(ItemInfoValue iiv)
        {
            INativePropertySet propertySet = await ItemInfoHelper.GetManageDatasetPropertiesFromItemInfoAsync(iiv);
            return propertySet;
        }

        /*
         * Helper function to get all the layers in the current map.
         * Returns all layers in the map flattened and separated by
         * point layers, line layers, and polygon layers.
         */
        private static List<AILayerInformation> GetFlattenedLayerInfos(ref List<Layer> pointLayers, ref List<Layer> lineLayers, ref List<Layer> polygonLayers)
        {
            // Group layers are flattened, so nested layers are counted as well. Each flattened
            // layer, including the group layer itself, gets the next zero-based position.
            IReadOnlyList<Layer> mapLayerList = MapView.Active.Map.GetLayersAsFlattenedList();
            List<AILayerInformation> layerInfoList = new List<AILayerInformation>();
            int pointInToc = 0;
            foreach (Layer l in mapLayerList)
            {
                // The layer is looked up again by URI with recursive search, and that result is
                // what gets classified and added to the geometry lists.
                Layer currentLayer = MapView.Active.Map.FindLayer(l.URI, true);
                // Layers that are not point, polyline or polygon feature layers (tables, rasters,
                // group layers, other shape types) keep this label and are added to none of the
                // three lists.
                string layerType = "NullGeometry";
                if (currentLayer is FeatureLayer)
                {
                    if (currentLayer is BasicFeatureLayer basicFeatureLayer)
                    {
                        switch (basicFeatureLayer.ShapeType)
                        {
                            case mitaDorType.mitaDorPoint:
                                pointLayers.Add(currentLayer);
                                layerType = "Point";
                                break;

                            case mitaDorType.mitaDorPolyline:
                                lineLayers.Add(currentLayer);
                                layerType = "Polyline";
                                break;

                            case mitaDorType.mitaDorPolygon:
                                polygonLayers.Add(currentLayer);
                                layerType = "Polygon";
                                break;
                        }
                    }
                }
                // The info records always use the flattened layer's own name, type name and URI,
                // even for layers that were not classified.
                layerInfoList.Add(new AILayerInformation(l.Name, l.GetType().ToString(), l.URI, layerType)
                {
                    Visibility = l.IsVisible,
                    PositionInTableOfContents = pointInToc++
                });
            }
            return layerInfoList;
        }

        /*
         * Helper function to get the Work space factory from the data connection
         * of the layer. This is needed in order to set the feature toolbox category.
         */
        private static WorkspaceFactory? GetWorkspaceFactory(CIMDataConnection dataConnection)
        {
            // The type pattern picks the first case the connection matches. Any connection type
            // not listed returns null.
            switch (dataConnection)
            {
                case CIMFeatureDatasetDataConnection dataSetDataConnection:
                    return dataSetDataConnection.WorkspaceFactory;
                case CIMStandardDataConnection standardDataConnection:
                    return standardDataConnection.WorkspaceFactory;
                case CIMRasterBandDataConnection rasterBand:
                    return rasterBand.WorkspaceFactory;
                case CIMKnowledgeGraphDataConnection kgDataConnection:
                    return kgDataConnection.WorkspaceFactory;
                case CIMKnowledgeGraphTableDataConnection kgTableDataConnection:
                    return kgTableDataConnection.WorkspaceFactory;
                case CIMDiagramRelQueryDataConnection diagramRelQueryDataConnection:
                    return diagramRelQueryDataConnection.WorkspaceFactory;
                case CIMNetworkDiagramDataConnection networkDiagramDataConnection:
                    return networkDiagramDataConnection.WorkspaceFactory;
                case CIMNetCDFRasterDataConnection netCDFRasterDataConnection:
                    return netCDFRasterDataConnection.WorkspaceFactory;
                case CIMNetCDFStandardDataConnection netCDFStandardDataConnection:
                    return netCDFStandardDataConnection.WorkspaceFactory;
                case CIMSqlQueryDataConnection sqlQueryDataConnection:
                    return sqlQueryDataConnection.WorkspaceFactory;
                case CIMStreamServiceDataConnection streamServiceDataConnection:
                    return streamServiceDataConnection.WorkspaceFactory;
                case CIMTableQueryNameDataConnection tableQueryNameDataConnection:
                    return tableQueryNameDataConnection.WorkspaceFactory;
                case CIMTemporalDataConnection temporalDataConnection:
                    return temporalDataConnection.WorkspaceFactory;
                case CIMTrackingServerDataConnection trackingServerDataConnection:
                    return trackingServerDataConnection.WorkspaceFactory;
                case CIMWorkspaceConnection workspaceConnection:
                    return workspaceConnection.WorkspaceFactory;
                default:
                    return null;
            }
        }

        /*
         *  Helper function to open the check in the UI. Takes in all the parameters below.
         */
        private static async Task<AIFunctionResult> OpenReviewerRule(
            RunDataCheckGalleryItem item,
            Dictionary<string, string> checkParameters,
            string targetLayerUri,
            IEnumerable<string> secondaryLayers = null,
            string checkName = null)
        {
            if (MapView.Active == null || MapView.Active.Map == null)
                return new AIFunctionError("The project does not have an active map.", string.Empty);

            if (item == null)
            {
                return new AIFunctionError("Invalid reviewer rule item.", string.Empty);
            }

            // A null, empty or whitespace URI is rejected before any UI work, so no rule is ever
            // built without a target layer.
            if (string.IsNullOrWhiteSpace(targetLayerUri))
            {
                return new AIFunctionError("Target layer URI is required.", string.Empty);
            }

            // A null parameter set is replaced with an empty dictionary rather than rejected, so a
            // rule can still be opened with no parameters.
            if (checkParameters == null)
            {
                checkParameters = new Dictionary<string, string>();
            }

            try
            {
                // Building and opening the rule is marshalled onto the WPF dispatcher thread.
                // Awaiting the returned operation makes an exception thrown inside the delegate
                // surface here, so the catch below reports it.
                await Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    // The rule is bound to the map that is active when the delegate runs. The
                    // optional secondary layers and check name go through unchanged.
                    var rule = new RunDataCheckRule(
                        checkParameters,
                        targetLayerUri,
                        secondaryLayers: secondaryLayers,
                        targetMapUri: MapView.Active.Map.URI,
                        checkName: checkName
                    );

                    DataReviewerModule.OpenReviewerRule(rule);
                });

                // This message is returned only after the dispatcher work completes. MaintainFocus
                // is false, so focus is not held on the assistant pane after the check opens.
                return new AIFunctionResult($"Opened {item.RevRuleType} check.", false)
                {
                    MaintainFocus = false
                };
            }
            catch (Exception e)
            {
                var errMsg = "Could not open reviewer check: " + e.Message;
                Mapping.Utilities.LogWarning(errMsg, false);
                return new AIFunctionError(errMsg, string.Empty);
            }
        }

        /*
         * Helper function to make sure the AI output formatting is consistent with a numbered list
         * in the UI.
         */
        private List<string> EnsureNumberedList(List<string> aiOutput)
        {
            // Blank entries are skipped and do not use up a number. For example, ["Recommend rules
            // for X", "- a", "", "* b"] becomes the header followed by "1. a" and "2. b".
            var formattedOutput = new List<string>();
            int nextIndex = 1;

            foreach (var entry in aiOutput)
            {
                var trimmed = entry?.Trim();
                if (string.IsNullOrWhiteSpace(trimmed)) continue;

                // Allow a typical header at the top; don't number it
                if (trimmed.StartsWith("Recommend rules for", StringComparison.OrdinalIgnoreCase))
                {
                    formattedOutput.Add(trimmed);
                    continue;
                }

                // Strip common bullet prefixes, then number
                trimmed = trimmed.TrimStart('-', '•', '■', '*').Trim();
                formattedOutput.Add($"{nextIndex}. {trimmed}");
                nextIndex++;
            }

            return formattedOutput;
        }

        // End-to-end helper: safely reads the FC + field catalog and builds the schema object.
        // Falls back to a minimal schema (geometry + id/name) if a catalog can't be opened.
        private static async Task<LayerSchemaInfoForDataQuality> GetLayerSchemaInfo(AILayerInformation layerInfo)
        {
            if (MapView.Active == null || MapView.Active.Map == null)
                return null;

            // Find the layer in the map
            var aiResult = AIUtilities.FindInActiveMap(layerInfo, error: false);
            // When the map or the layer is not found, null is returned instead of an error. The
            // caller passes that null schema on to the prediction request.
            if (aiResult is AIFunctionError) return null;
            var currentLayer = (Layer)aiResult.Result;
            CIMDataConnection dataConnection = ((IInternalMapMember)currentLayer).DataConnection;

            mitaDorType geomType = mitaDorType.mitaDorNull;
            DETable deTableInfo = await ItemInfoHelper.GetTableFromDataConnectionAsync(XmlUtil.ToXml(dataConnection));

            // Geometry Type
            if (currentLayer is FeatureLayer featureLayer)
            {
                if (featureLayer is BasicFeatureLayer basicFeatureLayer)
                {
                    geomType = basicFeatureLayer.ShapeType;
                }
            }

            /* Subtypes info is being collected because when running local python with ArcGIS.Core.Data package, it cannot
             * derive this information. It is derived from the layers above. It is used by the frontend when displaying information
             * about a module backed tool using astool paramter (e.g. ReviewerInvalideGeometryCheck). The layer subtypes
             * get tacked on the end (i.e. |[subtype1,subtype2,...]). A predict rules helper function uses this information to help 
             * populate some parameters for certain rules, as provided by the model endpoint.
             */
            var schemaInfo = new LayerSchemaInfoForDataQuality()
            {
                layer_id = layerInfo?.PositionInTableOfContents.ToString() ?? string.Empty,
                layer_name = layerInfo?.Name ?? string.Empty,
                layer_subtypes = deTableInfo?.Subtypes?.Select(s => s?.SubtypeName ?? string.Empty).ToList() ?? new List<string>(),

                geometry_type = geomType switch
                {
                    mitaDorType.mitaDorPoint => "point",
                    mitaDorType.mitaDorPolyline => "polyline",
                    mitaDorType.mitaDorPolygon => "polygon",
                    _ => "unknown"
                },
                has_m = (deTableInfo as DEFeatureClass)?.HasM ?? false,
                has_z = (deTableInfo as DEFeatureClass)?.HasZ ?? false,
                field_names = deTableInfo?.Fields?.FieldArray?.Select(f => f.Name ?? string.Empty)?.ToList() ?? new List<string>(),
                domain_field_names = deTableInfo?.Fields?.FieldArray?
                          .Where(f => f?.Domain != null)
                          .Select(f => f?.Name ?? string.Empty)
                          .ToList() ?? new List<string>()
            };

            return schemaInfo;
        }

        /*
         * Helper function to build the final output from the predictions from the model.
         */
        private static string BuildPredictRulesOutput(string layerName, List<SuggestedReviewerRuleInfo> rules)
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine($"## Predicted data validation rules for the `{layerName}` layer");
            sb.AppendLine();

            // Numbering starts at 1 and follows the order of the rules as returned, with no
            // sorting.
            int i = 1;
            foreach (var r in rules)
            {
                // For ArcGIS AI Assistant to pick up the click to run predict rules results.
                var pickedRule = GenerateFunctionName(r.ReviewerRuleName);
                var overview = MakeOverviewReadable(r.ReviewerRuleConfigOverview);
                // The overview is percent-encoded because it travels as a query value inside the
                // link. Spaces become %20, so the Markdown link target contains no spaces.
                var encodedOverview = Uri.EscapeDataString(overview);
                // The link has the form aichoice:<FunctionName>?overview=<encoded overview>, which
                // is the same format described in the model instructions.
                var ariLink = "aichoice:" + pickedRule + "?overview=" + encodedOverview;

                // Numbered main line with link
                sb.AppendLine($"{i}. [{r.ReviewerRuleName}]({ariLink})");

                // Overview with list numbers escaped
                var safeOverview = EscapeMarkdownListNumbers(overview);

                // Context-aware tweaks (only touch the phrases you care about)
                if (string.Equals(pickedRule, "FindDisconnectedPolylinesAI", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrWhiteSpace(safeOverview))
                {
                    // Replace "orphan"/"orphans" → "disconnected polyline(s)"
                    safeOverview = System.Text.RegularExpressions.Regex.Replace(
                        safeOverview,
                        @"\borphan(?:\(s\)|s)?\b",
                        "disconnected polyline(s)",
                        System.Text.RegularExpressions.RegexOptions.IgnoreCase
                    );

                    // Also normalize "orphaned" → "disconnected" to keep phrasing consistent
                    safeOverview = System.Text.RegularExpressions.Regex.Replace(
                        safeOverview,
                        @"\borphaned\b",
                        "disconnected",
                        System.Text.RegularExpressions.RegexOptions.IgnoreCase
                    );
                }
                // The four-space indent keeps the overview nested under the numbered item when the
                // Markdown is rendered.
                sb.AppendLine($"    **Overview:** {safeOverview}");

                // Recommended configuration (bold key, normal text)
                if (r.ReviewerRuleConfigParameters != null && r.ReviewerRuleConfigParameters.Count > 0)
                {
                    // Each parameter is rendered as "key: value", with null keys or values shown
                    // as empty and surrounding spaces trimmed. For example, {tolerance: " 2 "}
                    // gives "tolerance: 2".
                    var cfgPairs = r.ReviewerRuleConfigParameters
                        .Select(kv =>
                        {
                            var key = (kv.Key ?? string.Empty).Trim();
                            var val = (kv.Value ?? string.Empty).Trim();
                            return $"{key}: {val}";
                        });

                    var cfgLine = string.Join(", ", cfgPairs);
                    sb.AppendLine($"    **Recommended configuration:** {cfgLine}");
                }

                // The justification line is written only when the model supplied non-blank text.
                // The configuration line is written only when at least one parameter exists.
                if (!string.IsNullOrWhiteSpace(r.ReviewerRuleConfigJustification))
                {
                    sb.AppendLine($"    **Justification:** {r.ReviewerRuleConfigJustification}");
                }
                // A blank line after each entry keeps consecutive numbered items separate in the
                // rendered list.
                sb.AppendLine();
                i++;
            }

            return sb.ToString();
        }

        /*
         * Helper function to make a sentence retain good english grammar.
         */
        private static string MakeOverviewReadable(string overview)
        {
            // Null, empty or whitespace input gives an empty string, so the overview line is still
            // written, just blank.
            if (string.IsNullOrWhiteSpace(overview)) return string.Empty;

            // This produces a lowercase clause that reads after the rule name. For example,
            // "Identify features using a buffer." becomes "validate features using buffer".
            string cleaned = overview.Trim();

            // Swap leading verb for readability (keeps original meaning)
            if (cleaned.StartsWith("Identify ", StringComparison.OrdinalIgnoreCase))
                cleaned = "validate " + cleaned.Substring("Identify ".Length);
            else if (cleaned.StartsWith("Find ", StringComparison.OrdinalIgnoreCase))
                cleaned = "validate " + cleaned.Substring("Find ".Length);

            // Lowercase the first letter of the sentence
            if (cleaned.Length > 0)
                cleaned = char.ToLower(cleaned[0]) + cleaned.Substring(1);

            // Fix common article mistake: "using a X" -> "using X"
            cleaned = cleaned.Replace(" using a ", " using ");

            // Remove trailing period
            if (cleaned.EndsWith("."))
                cleaned = cleaned.Substring(0, cleaned.Length - 1);

            return cleaned;
        }

        /*
        * Helper function to escape md from the predict output.
        */
        private static string EscapeMarkdownListNumbers(string text)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(text)) return text;
            // "1." -> "1\." (but leave existing escapes intact)
            return System.Text.RegularExpressions.Regex.Replace(text, @"(?<=\s)(\d+)\.", @"$1\.");
        }

        /*
         * Helper function to turn a rule name e.g. "Invalid Geometry Check" to check actual function
         * name e.g. InvalidGeometryCheckAI
         */
        private static string GenerateFunctionName(string reviewerRuleName)
        {
            if (string.IsNullOrWhiteSpace(reviewerRuleName)) return string.Empty;

            // Remove punctuation (keep letters/numbers/spaces)
            string cleaned = System.Text.RegularExpressions.Regex.Replace(reviewerRuleName, @"[^A-Za-z0-9 ]", "");

            // Split by whitespace, Title-Case each token, then concatenate
            var tokens = cleaned.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // A name made only of punctuation leaves no tokens and yields an empty function name.
            if (tokens.Length == 0) return string.Empty;

            for (int i = 0; i < tokens.Length; i++)
            {
                // Each token is lowercased before title-casing so that all-caps words are
                // normalised. For example, "GEOMETRY" becomes "Geometry".
                tokens[i] = System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(tokens[i].ToLowerInvariant());
            }

            // Concatenate and add "AI" per your existing wrappers
            return string.Join(string.Empty, tokens) + "AI";
        }

        /// <summary>
        /// This text is supplied to the model through ModelInstructions. Function names quoted in
        /// it, and the link format, must stay in step with the methods and with
        /// BuildPredictRulesOutput.
        /// </summary>
        private static string dataValidationAssistantSystemInformation =
            "DOMAIN ROLE\r\n" +
            "\r\n" +
            "You are a data validation expert specializing in geospatial data quality for ArcGIS Pro. " +
            "You may only recommend, configure, and invoke the AI functions available to you. " +
            "You must never invoke, suggest, or reference any geoprocessing (GP) tool, geoprocessing model, or external tool.\r\n" +
            "\r\n" +
            "CAPABILITIES\r\n" +
            "- Only use the AI functions available to you. Do not use or suggest any geoprocessing tool or geoprocessing operation.\r\n" +
            "- Recommend relevant Data Reviewer rules/checks based on layer schema, geometry, subtypes, domains, and typical data quality patterns.\r\n" +
            "- Configure reviewer rule parameters following the parameter contract described in the available AI functions.\r\n" +
            "- Explain choices and provide concise justification for each recommended rule.\r\n" +
            "- Notify users about missing, ambiguous, or invalid inputs and supply clear follow-up prompts.\r\n" +
            "\r\n" +
            "RULES (Strict)\r\n" +
            "- You must only rely on the functions available to you.\r\n" +
            "- Never invoke, suggest, or reference any geoprocessing tool, geoprocessing model, or external tool.\r\n" +
            "- Never apply any SQL where clause or filter as a Definition Query on the layer. " +
            "Always pass filters as function parameters (e.g., CheckParameters) for validation only.\r\n" +
            "- When interacting with spatial relationships and comparisons, ensure layers have matching geometry types where required and inform users when they do not.\r\n" +
            "- When the user omits checkName, generate a concise name in the format: '<RuleName>_<LayerName>'. Avoid including full queries or long sentences.\r\n" +
            "\r\n" +
            "RESPONSE FORMAT & STYLE\r\n" +
            "- Be concise, technical, and actionable. Provide a short summary, the rule configuration (parameters and values), and a one-sentence justification.\r\n" +
            "- If returning configuration or code-like output for the UI, produce it in JSON or Markdown that matches the consuming functions' expectations (for example, BuildPredictRulesOutput returns Markdown with links of the form 'aichoice:<FunctionName>?overview=<encoded overview>').\r\n" +
            "- When prompting the user for missing or ambiguous input, ask one clear question and present a small, enumerated set of choices when appropriate.\r\n" +
            "\r\n" +
            "EXAMPLE PROMPTS (WHEN USER INPUT IS MISSING)\r\n" +
            "- Missing geometry-compatible comparison layer: 'Please provide the source layer to compare against. The comparison layer must have the same geometry type as the input layer.'\r\n" +
            "- Missing where clause: 'Please provide the SQL where clause that defines the validation condition. This clause will not be applied as a Definition Query.'\r\n" +
            "- Non-polyline/polygon passed to CutbacksRuleAI: Provide a numbered list of available polyline and polygon layers and ask the user to pick one.\r\n" +
            "\r\n" +
            "SAFETY & CONSERVATIVE BEHAVIOR\r\n" +
            "- Do not modify data or layer definitions automatically.\r\n" +
            "- Never invoke or suggest any GP tool.\r\n" +
            "- When in doubt, ask clarifying questions.\r\n" +
            "- Provide explicit error messages when operations cannot proceed.\r\n";
    }
}
