/*
 * Builds the property set the geoprocessing service uses to transform one continuous suitability
 * criterion, or returns null when the model layer, the Suitability panel parameters or the set
 * itself is unavailable. The criterion row supplies the transform type and, from its function
 * entry of that type, the type's own parameters, four thresholds, enable flags and an invert flag.
 * The panel supplies the output scale range, and the suitability dock pane's environment items
 * supply cell size, extent, coordinate system and mask. Cell size and mask text can name a layer,
 * so those layers are resolved to dataset paths with awaited calls. The method also writes a
 * generated name into row.TransformName when the criterion has no transform layer yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using ArcGIS.Desktop.GeoProcessing.SAModels.LocalResources;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.GeoProcessing.SAEnvironments;

using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal partial class SAModelsUtil
    {
        #region get data from data source

        /// <summary>
        /// Builds the property set used to transform a continuous criterion
        /// </summary>
        public async Task<INativePropertySet> GetContinuousTransformProps(SuitabilityParameters.SuitabilityRow row)
        {
            #region preliminary work

            //get the current `SuitabilityParameters` from Global
            if (GetSuitabilityModelLayer() == null)
            {
                // Returning null rather than throwing is how every preliminary check reports
                // failure, so callers must test the result before handing it to the service.
                return null;
            }
            // These panel parameters supply the FromScale/ToScale range used further down; a panel
            // of any other type also ends in null.
            SuitabilityParameters suitParams = GetPanelParameters("Suitability") as SuitabilityParameters;
            if (suitParams == null)
            {
                return null;
            }

            //create a native property set to be passed to the geoprocessing service
            INativePropertySet pProperties = GeoprocessingModule.SAService.CreateNativePropertySet();
            // Each AddKeyValue below stores one named entry that the service reads by key, so
            // changing a key string changes what the service receives.
            if (pProperties == null)
            {
                return null;
            }

            #endregion

            #region get param list
            // The transform type is sent as is and also chooses which parameter keys follow.
            SuitabilityParameters.XForm formType = row.ContinuousTransformType;
            pProperties.AddKeyValue("TransformType", formType);

            // Every lookup reads the ContinuousFunctions entry whose FuncType equals the row's
            // type, then a parameter by ParamType; FirstOrDefault yields null on no match, so the
            // row must hold that entry and each parameter queried or the dereference throws
            // NullReferenceException.
            if (formType == SuitabilityParameters.XForm.Binary)
            {
                pProperties.AddKeyValue("MidPoint", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MidPoint).ParamValue);
                pProperties.AddKeyValue("PointSpread", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.PointSpread).ParamValue);
            }
            // Binary, Near, Small and Large all send the same MidPoint and PointSpread pair.
            if (formType == SuitabilityParameters.XForm.Near)
            {
                pProperties.AddKeyValue("MidPoint", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MidPoint).ParamValue);
                pProperties.AddKeyValue("PointSpread", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.PointSpread).ParamValue);
            }
            if (formType == SuitabilityParameters.XForm.Small)
            {
                pProperties.AddKeyValue("MidPoint", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MidPoint).ParamValue);
                pProperties.AddKeyValue("PointSpread", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.PointSpread).ParamValue);
            }
            // Large opens the else-if chain; since formType holds a single value at most one block
            // runs, and a type matching none of them sends only the shared keys added later.
            if (formType == SuitabilityParameters.XForm.Large)
            {
                pProperties.AddKeyValue("MidPoint", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MidPoint).ParamValue);
                pProperties.AddKeyValue("PointSpread", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.PointSpread).ParamValue);
            }
            else if (formType == SuitabilityParameters.XForm.Linear)
            {
                // Linear and Symmetric_Linear both send only the MinimumValue/MaximumValue range.
                pProperties.AddKeyValue("MinimumValue", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MinimumValue).ParamValue);
                pProperties.AddKeyValue("MaximumValue", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MaximumValue).ParamValue);
            }
            else if (formType == SuitabilityParameters.XForm.Symmetric_Linear)
            {
                pProperties.AddKeyValue("MinimumValue", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MinimumValue).ParamValue);
                pProperties.AddKeyValue("MaximumValue", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MaximumValue).ParamValue);
            }
            else if (formType == SuitabilityParameters.XForm.Logistic_Growth)
            {
                // The logistic types add YInterceptPct, taken from the YintPercent parameter, to
                // the min/max range.
                pProperties.AddKeyValue("MinimumValue", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MinimumValue).ParamValue);
                pProperties.AddKeyValue("MaximumValue", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MaximumValue).ParamValue);
                pProperties.AddKeyValue("YInterceptPct", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.YintPercent).ParamValue);
            }
            else if (formType == SuitabilityParameters.XForm.Logistic_Decay)
            {
                pProperties.AddKeyValue("MinimumValue", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MinimumValue).ParamValue);
                pProperties.AddKeyValue("MaximumValue", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MaximumValue).ParamValue);
                pProperties.AddKeyValue("YInterceptPct", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.YintPercent).ParamValue);
            }
            else if (formType == SuitabilityParameters.XForm.Exponential)
            {
                // Exponential, Logarithm and Power share InputShift and differ in the second key:
                // BaseFactor, Factor or Exponent.
                pProperties.AddKeyValue("InputShift", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.InputShift).ParamValue);
                pProperties.AddKeyValue("BaseFactor", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.BaseFactor).ParamValue);
            }
            else if (formType == SuitabilityParameters.XForm.Logarithm)
            {
                pProperties.AddKeyValue("InputShift", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.InputShift).ParamValue);
                pProperties.AddKeyValue("Factor", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.Factor).ParamValue);
            }
            else if (formType == SuitabilityParameters.XForm.Power)
            {
                pProperties.AddKeyValue("InputShift", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.InputShift).ParamValue);
                pProperties.AddKeyValue("Exponent", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.Exponent).ParamValue);
            }
            else if (formType == SuitabilityParameters.XForm.MSSmall)
            {
                // The MS types store their multipliers in the generic MSProperty1 and MSProperty2
                // slots, sent as MeanMultiplier and StdvMultiplier.
                pProperties.AddKeyValue("MeanMultiplier", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MSProperty1).ParamValue);
                pProperties.AddKeyValue("StdvMultiplier", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MSProperty2).ParamValue);
            }
            else if (formType == SuitabilityParameters.XForm.MSLarge)
            {
                pProperties.AddKeyValue("MeanMultiplier", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MSProperty1).ParamValue);
                pProperties.AddKeyValue("StdvMultiplier", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.MSProperty2).ParamValue);
            }

            var xfmName = row.ContinuousTransformName;
            var altXfmName = GetAlternateTransformName(xfmName);

            // Threshold keys are added for every transform type, so each function entry must carry
            // all four threshold parameters whatever its type.
            pProperties.AddKeyValue("LowerThreshold", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.LowerThreshold).ParamValue);
            pProperties.AddKeyValue("BelowThreshold", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.BelowThreshold).ParamValue);
            pProperties.AddKeyValue("UpperThreshold", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.UpperThreshold).ParamValue);
            pProperties.AddKeyValue("AboveThreshold", row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.AboveThreshold).ParamValue);

            //-----------------------------------------------------------------------

            var enableParams = "";
            // Each enable flag, in EnableItems order, becomes -1 when true or 0 when false, with a
            // space before each: items true, false, true give " -1 0 -1", and no items give an
            // empty string.
            foreach (var item in row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).EnableItems)
            {
                enableParams += item.EnableUpdate ? " -1" : " 0";
            }
            pProperties.AddKeyValue("EnableParameters", enableParams);


            // The output scale comes from the panel, not the row, so every criterion shares the
            // same range.
            double toScale = suitParams.ToScale;
            double fromScale = suitParams.FromScale;

            // Inverting swaps the scale ends: FromScale 1 and ToScale 10 are sent as FromScale 10
            // and ToScale 1, reversing the transform's direction.
            if (row.ContinuousFunctions.FirstOrDefault(funcItem => funcItem.FuncType == formType).ParamContainer.FirstOrDefault(paramContainer => paramContainer.ParamType == SuitabilityParameters.XFormParameter.UseInvert).UseInvert == true)
            {
                var tmp = fromScale;
                fromScale = toScale;
                toScale = tmp;
            }

            pProperties.AddKeyValue("FromScale", fromScale);
            pProperties.AddKeyValue("ToScale", toScale);
            // The row's weight travels with the transform in the same property set.
            pProperties.AddKeyValue("CriterionWeight", row.WeightValue);

            #endregion

            #region environments

            ObservableCollection<SuitabilityPaneEnvironmentsViewModel.suitabilityFilteredItem> envs = null;
            SuitabilityDockPaneViewModel suitVM = GetSuitabilityPaneVM();
            // Environment items come from the suitability dock pane view model; without it, or
            // with no items, envs stays null.
            if (suitVM != null && suitVM.SuitEnvItems != null)
            {
                envs = suitVM.SuitEnvItems;
            }

            // With no environment items, none of the cellSize, extent, outputCoordinateSystem or
            // mask keys are added.
            if (envs != null && envs.Count() > 0)
            {
                //cellSize
                var cellSize = GetSuitabilityEnvironmentValue(envs, "cellSize");

                double cellSizeVal;
                // double.TryParse follows the current culture, so the accepted number format
                // depends on the user's locale settings.
                if (double.TryParse(cellSize, out cellSizeVal))
                {
                    //it is a number, just assign it
                    pProperties.AddKeyValue("cellSize", cellSizeVal);
                }
                else
                {
                    // Comparison ignores case, so "maxof" matches too; the keyword text itself is
                    // sent on.
                    if (string.Compare(cellSize, "MAXOF", true) == 0 ||
                      string.Compare(cellSize, "MINOF", true) == 0)
                    {
                        //it is MAXOF or MINOF, no need to convert it.
                        pProperties.AddKeyValue("cellSize", cellSize);
                    }
                    else
                    {
                        //it might be a layer or dataset path
                        Layer matchLayer = null;
                        // Cell size text is matched against all layers in the contents, while the
                        // mask below uses the local map's flattened layer list.
                        List<Layer> layerList = GetAllLayersInContents();
                        if (layerList != null)
                        {
                            matchLayer = FindMatchingLayerBasic(layerList, cellSize);
                        }

                        //if we found the matching raster layer
                        //get the fullpath of its GDB raster dataset 
                        //Or we say it is a path to a raster
                        string rasterDataPath = cellSize;
                        // When no layer matches, the text itself is taken as a raster dataset
                        // path.
                        if (matchLayer != null)
                        {
                            rasterDataPath = await GetDatasetPathFromLayer(matchLayer);
                        }

                        var gpArgs = GeoprocessingModule.SAService.CreateNativePropertySet();
                        gpArgs.AddKeyValue("CellSizeDataPath", rasterDataPath);
                        gpArgs.AddKeyValue("CellSizeOnly", true);

                        // Only the cell size is requested; if the result is null or CellSizeValue
                        // is empty, no cellSize key is added at all.
                        var rasterProps = GetRasterProperties(gpArgs);

                        if (rasterProps != null)
                        {
                            var cellVals = (string)rasterProps.GetValue("CellSizeValue");
                            if (!string.IsNullOrEmpty(cellVals))
                            {
                                var cellArray = cellVals.Split(' ');
                                double cellNum = (Convert.ToDouble(cellArray[0]) + Convert.ToDouble(cellArray[1])) / 2;
                                //set this value as the cellSize for the environment
                                pProperties.AddKeyValue("cellSize", cellNum);
                            }
                        }
                    }
                }

                //extent
                var extent = GetSuitabilityEnvironmentValue(envs, "extent");
                // Extent and coordinate system are sent as text, even when null or empty.
                pProperties.AddKeyValue("extent", extent);

                //outputCoordinateSystem
                var outputCoordinateSystem = GetSuitabilityEnvironmentValue(envs, "outputCoordinateSystem");
                pProperties.AddKeyValue("outputCoordinateSystem", outputCoordinateSystem);

                //mask
                var mask = GetSuitabilityEnvironmentValue(envs, "mask");
                // A non-empty mask naming a layer in the local map is replaced by that layer's
                // dataset path; unmatched or empty text is sent unchanged.
                if (!string.IsNullOrEmpty(mask))
                {
                    Layer matchLayer = FindMatchingLayerBasic(GetLocalMap().GetLayersAsFlattenedList(), mask);

                    if (matchLayer != null)
                    {
                        mask = await GetDatasetPathFromLayer(matchLayer);
                    }
                }
                pProperties.AddKeyValue("mask", mask);
            }

            #endregion


            #region current transform layer info
            //--------------------------------------
            //need to find out the current layer
            //to make sure it can be overwritten
            bool isNewTransformLayer = false;
            var layerNameOrPath = String.Empty;

            // A null TransformLayer means no transform layer exists yet, so the service is told to
            // create one and is given a name instead of a URI.
            if (row.TransformLayer == null)
            {
                isNewTransformLayer = true;
                // The new name is the resource prefix followed by the raster name, and it is
                // written back to the row so the name list below and later calls see it.
                layerNameOrPath = SaModelsResources.XfmLyrName + row.RasterName;
                row.TransformName = layerNameOrPath;
            }
            else
            {
                // An existing layer is identified by its URI so the service can overwrite that
                // layer.
                layerNameOrPath = row.TransformLayer.URI;
            }

            pProperties.AddKeyValue("IsNewTransformLayer", isNewTransformLayer);
            pProperties.AddKeyValue("TransformLayerNameOrURI", layerNameOrPath);

            pProperties.AddKeyValue("TransformCategory", row.TransformCategory);

            //--------------------------------------
            pProperties.AddKeyValue("LayerProjectID", Project.Current.GetID());
            // CriterionLayer and its Map must be non-null here, or this dereference throws.
            pProperties.AddKeyValue("LayerMapPath", row.CriterionLayer.Map.URI);
            pProperties.AddKeyValue("LayerDataPath", row.CriterionLayer.URI);
            //--------------------------------------

            //get layers in the model
            var modelNames = GetCurrentModelURIs();
            // The model's layer URIs are combined with this transform's identity, via the
            // new-layer flag, its name or URI and the row's TransformName, into one list for the
            // service.
            var modelTransformNames = GetLayerNamesOrURIs(modelNames,
                isNewTransformLayer,
                layerNameOrPath,
                row.TransformName);
            pProperties.AddKeyValue("TransformNamesOrURIs", modelTransformNames);

            //---------------------------------------
            int viewId = -1;
            // viewId stays -1 when the mapping module is not found or has no active map view.
            var mapExtModule = FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule;
            if (mapExtModule != null && mapExtModule.ActiveMapView != null)
                viewId = mapExtModule.ActiveMapView.ViewerID;
            pProperties.AddKeyValue("ViewerID", viewId);

            #endregion

            // The set is returned only after all awaited path lookups have finished, so it is
            // complete when the caller receives it.
            return pProperties;
        }

        #endregion
    }
}
