/*
 * Builds the raster type description for a remote task as a dictionary that always holds
 * "rasterTypeName". Only when imgColl2Mos is set and the properties count as satellite or
 * scientific does it add a nested "rasterTypeParameters" dictionary. That dictionary is filled
 * from props in this order: product type, variable settings when VFConsts.IsVF holds, the
 * processing template, then satellite-only stretch, pansharpening and orthorectification values.
 * Because props is dynamic, a missing member fails only at run time.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
    internal partial class HostedImageryUtils
    {
        internal static Dictionary<string, object> BuildRemoteTaskRasterTypeInfoParam(dynamic props, bool imgColl2Mos = false)
        {
            var rasterTypeParam = new Dictionary<string, object>();
            dynamic rasterType = props.RasterTypeName;

            // The tiled imagery layer name is sent as the raster dataset name, and every other
            // name passes through unchanged.
            if (rasterType == RTNameTiledImageryLayer)
                rasterType = RTNameRasterDataset;

            rasterTypeParam.Add("rasterTypeName", rasterType);

            if (imgColl2Mos)
            {
                var isSatellite = IsSatellite(props);
                if (isSatellite || IsScientific(props))
                {
                    var rasterTypeParameters = new Dictionary<string, object>();
                    dynamic processingTemplate = props.ProcessingTemplate;
                    rasterTypeParameters.Add("productType", props.ProductType);

                    // Variable names are joined with ";" and their types are written as name:type
                    // pairs. For example, names U and V with a UV template give "U;V" and
                    // "U:Vector-U;V:Vector-V". The template is then replaced with "Vector Field"
                    // before it is added.
                    if (VFConsts.IsVF(processingTemplate))
                    {
                        rasterTypeParameters.Add("variables", $"{props.VFMagUVarName};{props.VFDirVVarName}");
                        var isVfUV = VFConsts.IsVfUV(processingTemplate);
                        string magUType = isVfUV ? "Vector-U" : "Vector-Magnitude";
                        string dirVType = isVfUV ? "Vector-V" : "Vector-Direction";
                        rasterTypeParameters.Add("variableTypes",
                            string.Format("{0}:{1};{2}:{3}", props.VFMagUVarName, magUType, props.VFDirVVarName, dirVType));
                        processingTemplate = "Vector Field";
                    }

                    rasterTypeParameters.Add("processingTemplate", processingTemplate);

                    if (isSatellite)
                    {
                        // The stretchType key is written only to turn stretching off; when the
                        // default stretch applies, the key is left out.
                        if (!props.ApplyDefaultStretchToEachItem)
                            rasterTypeParameters.Add("stretchType", "None");

                        if (props.SupportsPansharpening)
                        {
                            rasterTypeParameters.Add("pansharpenType", PansharpeningTypeToString(props));
                            rasterTypeParameters.Add("filter", SharpeningFilterTypeToString(props));
                            rasterTypeParameters.Add("pansharpenWeights", props.PSBandWeights);
                        }

                        if (props.SupportsOrthorectification)
                        {
                            // The elevation source type decides which keys appear: a given
                            // constant Z, the fixed constantZ for metadata averages, or else the z
                            // factor, offset and geoid flag plus the source under "dem" for DEM or
                            // "averagezdem" for any other type.
                            if (props.OrthoElevSourceType == RasterResources.ConstantZ)
                            {
                                rasterTypeParameters.Add("constantZ", props.OrthoConstZ);
                            }
                            else if (props.OrthoElevSourceType == RasterResources.AverageElevationFromImageMetadata)
                            {
                                rasterTypeParameters.Add("constantZ", -9999d);
                            }
                            else
                            {
                                rasterTypeParameters.Add("zFactor", props.OrthoZFactor);
                                rasterTypeParameters.Add("zOffset", props.OrthoZOffset);
                                rasterTypeParameters.Add("correctGeoid", props.OrthoGeoid);
                                string elevSourceKey = props.OrthoElevSourceType == RasterResources.DEM ? "dem" : "averagezdem";
                                rasterTypeParameters.Add(elevSourceKey, props.OrthoElevSource);
                            }
                        }
                    }

                    // This entry is added only inside the satellite or scientific branch, so any
                    // other input returns just the name.
                    rasterTypeParam.Add("rasterTypeParameters", rasterTypeParameters);
                }
            }
            return rasterTypeParam;
        }
    }
}
