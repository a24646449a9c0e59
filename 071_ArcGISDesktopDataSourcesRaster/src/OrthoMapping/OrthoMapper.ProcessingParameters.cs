/*
 * Copies user-chosen processing options from dynamic option objects into the native parameter sets
 * of a raster type. There is one method per option group: band extraction, stretch, pansharpening
 * and the elevation source for orthorectification. Each method reads a nested property set
 * ("CurrentParameters" or "GeometricFunctionParameters") from the raster type properties and, for
 * the first three groups, first switches on that group's Enable flag. It then writes values under
 * the native parameter names. An exception is passed to ProcessException with the method's name
 * and is not rethrown, so any values written before the failure stay in place.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Microsoft.VisualBasic;
using System;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class OrthoMapper : _IOrthoMappingServiceCallback
    {
        private partial class OrthoMapperSession : IInspectionViewerConfigProvider, IOrthoMapperSession, IBlockGeoreferencingSupport, IFiducialSupport
        {


            /// <summary>
            /// The options arrive typed as object and are tested with is, so an options object of
            /// any other type makes the method return quietly instead of failing.
            /// </summary>
            private void UpdateExtractBandsParameters(INativePropertySet rasterTypeProps, object dataLoaderOptionsObj)
            {
                if (rasterTypeProps == null || !(dataLoaderOptionsObj is ObservableDynamicObject))
                    return;
                try
                {
                    dynamic dataLoaderOptions = dataLoaderOptionsObj as ObservableDynamicObject;
                    // Options that lack BandCombinationMethod leave the parameters untouched,
                    // EnableBandCombo included.
                    if (!dataLoaderOptions.HasDynamicMember("BandCombinationMethod"))
                        return;
                    var tmpVal = rasterTypeProps.GetValue("CurrentParameters");
                    var currentParameters = tmpVal as INativePropertySet;
                    if (null == currentParameters)
                        return;
                    // This flag is set before the method value is read, so it stays true even when
                    // the method matches neither case or a later read throws.
                    currentParameters.SetValue("EnableBandCombo", true);
                    // The dynamic value is cast to int to compare it with the enum constants. For
                    // BC_IDs only BandIDs is written and BandNames keeps its earlier value, and
                    // the reverse holds for BC_Names. Any other method writes no band list at all.
                    switch ((int)dataLoaderOptions.BandCombinationMethod)
                    {
                        case (int)esriBandCombinationMethod.BC_IDs:
                            currentParameters.SetValue("BandIDs", dataLoaderOptions.BandIDs);
                            break;
                        case (int)esriBandCombinationMethod.BC_Names:
                            currentParameters.SetValue("BandNames", dataLoaderOptions.BandNames);
                            break;
                    }
                    // BandCombination is written for every method, after the branch.
                    currentParameters.SetValue("BandCombination", dataLoaderOptions.BandCombination);
                }
                catch (Exception ex)
                {
                    // Failures in the dynamic reads or the SetValue calls end up here, and keys
                    // already written are not rolled back.
                    ProcessException("UpdateExtractBandsParameters", ex);
                }
            }

            /// <summary>
            /// Copies one option into one native parameter whose name may differ. An absent option
            /// is skipped, so the parameter keeps whatever value it already had. The ref parameter
            /// is only read and is never reassigned.
            /// </summary>
            private void SetProcessingParameterValue(ObservableDynamicObject dataLoaderOptionsObj, string propName, string paramName, ref INativePropertySet currentParams)
            {
                if (dataLoaderOptionsObj == null || currentParams == null)
                    return;
                // Because only members that exist are copied, an options object may carry any
                // subset of the options.
                if (dataLoaderOptionsObj.HasDynamicMember(propName))
                    currentParams.SetValue(paramName, dataLoaderOptionsObj[propName]);
            }

            /// <summary>
            /// Maps stretch options onto native names that differ in several places: OutputMin goes
            /// to Min, PercentMax to MaxPercent and StandardDeviations to
            /// NumberOfStandardDeviation.
            /// </summary>
            private void UpdateStretchParameters(INativePropertySet rasterTypeProps, ObservableDynamicObject dataLoaderOptionsObj)
            {
                if (rasterTypeProps == null || dataLoaderOptionsObj == null)
                    return;
                try
                {
                    var tmpVal = rasterTypeProps.GetValue("CurrentParameters");
                    var currentParameters = tmpVal as INativePropertySet;
                    if (null == currentParameters)
                        return;
                    // EnableStretch is turned on whether or not any stretch option is present.
                    currentParameters.SetValue("EnableStretch", true);
                    // Each of the calls below writes a distinct key, so their order does not
                    // affect the result.
                    SetProcessingParameterValue(dataLoaderOptionsObj, "StretchType", "StretchType", ref currentParameters);
                    SetProcessingParameterValue(dataLoaderOptionsObj, "OutputMin", "Min", ref currentParameters);
                    SetProcessingParameterValue(dataLoaderOptionsObj, "OutputMax", "Max", ref currentParameters);
                    SetProcessingParameterValue(dataLoaderOptionsObj, "PercentMin", "MinPercent", ref currentParameters);
                    SetProcessingParameterValue(dataLoaderOptionsObj, "PercentMax", "MaxPercent", ref currentParameters);
                    SetProcessingParameterValue(dataLoaderOptionsObj, "StandardDeviations", "NumberOfStandardDeviation", ref currentParameters);
                    SetProcessingParameterValue(dataLoaderOptionsObj, "UseGamma", "UseGamma", ref currentParameters);
                    SetProcessingParameterValue(dataLoaderOptionsObj, "ComputeGamma", "ComputeGamma", ref currentParameters);
                    SetProcessingParameterValue(dataLoaderOptionsObj, "Gamma", "Gamma", ref currentParameters);
                }
                catch (Exception ex)
                {
                    ProcessException("UpdateStretchParameters", ex);
                }
            }

            /// <summary>
            /// Uses the same pattern as the stretch update. Note that SharpenFilterType is stored
            /// under the generic native key "Type".
            /// </summary>
            private void UpdatePansharpenParameters(INativePropertySet rasterTypeProps, ObservableDynamicObject dataLoaderOptionsObj)
            {
                if (rasterTypeProps == null || dataLoaderOptionsObj == null)
                    return;
                try
                {
                    var tmpVal = rasterTypeProps.GetValue("CurrentParameters");
                    var currentParameters = tmpVal as INativePropertySet;
                    if (null == currentParameters)
                        return;
                    // The flag is set even when none of the three pansharpening options exist.
                    currentParameters.SetValue("EnablePansharpening", true);
                    SetProcessingParameterValue(dataLoaderOptionsObj, "PansharpenType", "PansharpeningType", ref currentParameters);
                    SetProcessingParameterValue(dataLoaderOptionsObj, "SharpenFilterType", "Type", ref currentParameters);
                    SetProcessingParameterValue(dataLoaderOptionsObj, "PansharpenWeights", "Weights", ref currentParameters);
                }
                catch (Exception ex)
                {
                    ProcessException("UpdatePansharpenParameters", ex);
                }
            }

            /// <summary>
            /// Writes into GeometricFunctionParameters rather than CurrentParameters, and the
            /// elevation source type decides which keys change.
            /// </summary>
            private void UpdateOrthorectificationParameters(INativePropertySet rasterTypeProps, object geometricFxArgsObj)
            {
                if (rasterTypeProps == null || !(geometricFxArgsObj is ObservableDynamicObject))
                    return;
                try
                {
                    dynamic geometricFxArgs = geometricFxArgsObj as ObservableDynamicObject;
                    var tmpVal = rasterTypeProps.GetValue("GeometricFunctionParameters");
                    var geomFunctionParams = tmpVal as INativePropertySet;
                    // A missing geometric parameter set is skipped and no error is reported.
                    if (null != geomFunctionParams)
                    {
                        // A source type outside these four cases writes nothing.
                        switch ((esriElevationSrcType)geometricFxArgs.ElevationSourceType)
                        {
                            case esriElevationSrcType.ConstantZ:
                                // Clearing the connection keeps a DEM from an earlier call from
                                // staying in the set alongside the constant height.
                                geomFunctionParams.SetValue("DEMConnection", null);
                                geomFunctionParams.SetValue("ConstantZ", geometricFxArgs.ConstantZ);
                                break;
                            case esriElevationSrcType.DEM:
                                geomFunctionParams.SetValue("DEMConnection", geometricFxArgs.DEMConnection);
                                geomFunctionParams.SetValue("DEM", geometricFxArgs.DEM);
                                // Zeroing ConstantZ and switching off UseAverageZFromDEM stops
                                // values from an earlier ConstantZ or AverageZFromDEM call from
                                // carrying over. ZFactor, ZOffset and CorrectGeoid are written
                                // only in this case.
                                geomFunctionParams.SetValue("ConstantZ", 0.0);
                                geomFunctionParams.SetValue("UseAverageZFromDEM", false);
                                geomFunctionParams.SetValue("ZFactor", geometricFxArgs.ZFactor);
                                geomFunctionParams.SetValue("ZOffset", geometricFxArgs.ZOffset);
                                geomFunctionParams.SetValue("CorrectGeoid", geometricFxArgs.CorrectGeoid);
                                break;
                            case esriElevationSrcType.AverageZFromDEM:
                                // ConstantZ, ZFactor, ZOffset and CorrectGeoid are not written
                                // here, so they keep their earlier values.
                                geomFunctionParams.SetValue("DEMConnection", geometricFxArgs.DEMConnection);
                                geomFunctionParams.SetValue("DEM", geometricFxArgs.DEM);
                                // Only this case is reached here, so the comparison always yields
                                // true. The DEM case resets UseAverageZFromDEM to false; the other
                                // cases leave a value set on an earlier call in the parameter
                                // set.
                                geomFunctionParams.SetValue("UseAverageZFromDEM", geometricFxArgs.ElevationSourceType == esriElevationSrcType.AverageZFromDEM);
                                break;
                            // Only DEMConnection and ConstantZ change in this case; the DEM key is
                            // left as it was.
                            case esriElevationSrcType.AverageZFromMetadata:
                                geomFunctionParams.SetValue("DEMConnection", null);//Empty DEM connection means that Orthorectification fx will use AVZ from metadata if it's available
                                geomFunctionParams.SetValue("ConstantZ", (double)-9999);//We need this to get the flag that indicates that the Z Value was set by AVZ.
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is reported under this method's name, and the elevation keys
                    // written before it remain set.
                    ProcessException("UpdateOrthorectificationParameters", ex);
                }
            }
        }
    }
}
