/*
 * Builds a string-keyed option dictionary for a remote raster task from a dynamic property object,
 * reading props without changing them and returning a new dictionary each call. Entries are added
 * in a fixed sequence: source type, output spatial reference, resampling, compression, band
 * layout, key properties, footprints, NoData, attribute table or colormap, and the
 * multidimensional flag. The flags mosX1 and dynImgColl switch individual entries on or off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Windows;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
    internal partial class HostedImageryUtils
    {
        internal static Dictionary<string, object> BuildRemoteTaskContextObject(dynamic props,bool mosX1 = false, bool dynImgColl = false)
        {
            Dictionary<string, object> o = new();
            // A "Generic" source type leaves out the sourceType key entirely.
            if (props.SourceType != "Generic")
            {
                o.Add("sourceType", props.SourceType);
            }
            // outSR defaults to wkid 3857; a Wkid of 0 keeps 3857, and vcsWkid is added only when
            // positive.
            Dictionary<string, object> osr = new() { { "wkid", 3857 } };
            if (props.OutputSpatialRef is SpatialReference srf)
            {
                if (srf.Wkid > 0)
                    osr["wkid"] = srf.Wkid;
                if (srf.VcsWkid > 0)
                    osr.Add("vcsWkid", srf.VcsWkid);
            }
            o.Add("outSR", osr);
            // Thematic always gets nearest neighbor, even when mosX1 is false; other source types
            // get a resampling entry only when mosX1 is set.
            if (props.SourceType == "Thematic")
                o.Add("resamplingMethod", RasterResamplingTypeToString(RasterResamplingType.NearestNeighbor));
            else if (mosX1)
                o.Add("resamplingMethod", RasterResamplingTypeToString(props));
            if (!dynImgColl)
            {
                // The value is the type, a space, then LERCMaxError for LERC or CompressionQuality
                // otherwise, so a LERC error of 0.5 gives "LERC 0.5".
                o.Add("compression", $"{props.CompressionType} {(props.CompressionType == "LERC" ? props.LERCMaxError : props.CompressionQuality)}");
            }
            // Thematic and Elevation get a single band and no bandMapping; otherwise a default
            // mapping takes priority over a custom one.
            if (props.SourceType == "Thematic" || props.SourceType == "Elevation")
                o.Add("bandCount", 1);
            else if (props.DefaultBandMapping != null)
            {
                o.Add("bandMapping", props.DefaultBandMapping);
            }
            else
            {
                if (props.HasCustomBandMapping && props.CustomBandMapping != null)
                {
                    IList<IDictionary<string, object>> BMP = props.CustomBandMapping as IList<IDictionary<string, object>>;
                    List<IDictionary<string, object>> cbmp = new();
                    // Each custom entry is copied without its "tag" and "bandIndex" keys, so the
                    // source mapping keeps them.
                    foreach (IDictionary<string, object> obj in BMP)
                    {
                        cbmp.Add(obj.Where(p => p.Key != "tag" && p.Key != "bandIndex").ToDictionary(i => i.Key, i => i.Value));
                    }
                    o.Add("bandMapping", cbmp);
                }
            }
            List<string> kpReason = new();
            if (props.HasMeasureAndUnit && props.MeasurementUnit != null)
            {
                kpReason.Add($"Unit {props.MeasurementUnit}");
            }
            if (props.HasAcquisitionDate && props.AcquisitionDate != null)
            {
                // The date is converted to UTC before formatting, so the local calendar day can
                // shift.
                kpReason.Add($"AcquisitionDate {((DateTime)props.AcquisitionDate).ToUniversalTime():yyyy-MM-dd}");
            }
            // Entries are joined with ";", as in "Unit X;AcquisitionDate yyyy-MM-dd".
            if (kpReason.Count > 0)
                o.Add("keyProperties", string.Join(";", kpReason));
            if (dynImgColl)
                o.Add("buildOverview", props.BuildOverviews);
            // buildFootprints is always written; footprintsArguments follows only when it is true,
            // with four user values and fixed constants.
            o.Add("buildFootprints", props.BuildFootprints);
            if (props.BuildFootprints)
            {
                o.Add("footprintsArguments", new Dictionary<string, object>
                {
                    {"method", "RADIOMETRY" },
                    {"minValue", props.BuildFPMinDataValue },
                    {"maxValue", props.BuildFPMaxDataValue },
                    {"numVertices", props.BuildFPApproxNumVertices },
                    {"shrinkDistance", props.BuildFPShrinkDistance },
                    {"skipOverviews", true },
                    {"updateBoundary", true },
                    {"maintainEdge", false },
                    {"simplification", "None" },
                    {"minThinnessRatio", 0.05 },
                    {"maxSliverSize", 20 },
                    {"requestSize", 2000 },
                    {"minRegionSize", 100 },
                });
            }
            o.Add("defineNodata", props.DefineNoData);
            if (props.DefineNoData)
            {
                // A single NoData value is wrapped in a one-element array.
                o.Add("noDataArguments", new Dictionary<string, object>
                {
                    {
                        "noDataValues", new double[]
                        {
                            props.NoDataValue
                        }
                    },
                    {"numberOfBand", 99 },
                    {"compositeValue", true }
                });
            }
            if (props.SourceType == "Thematic" && props.HasRATOrColormap && !string.IsNullOrWhiteSpace(props.RATOrColormapRFTJoStr))
            {
                // A JSON string containing "TableFunction" is stored as rasterAttributeTable; any
                // other string is stored as colormap.
                var rg = props.RATOrColormapRFTJoStr.Contains("TableFunction") ? "rasterAttributeTable" : "colormap";
                o.Add(rg, props.RATOrColormapRFTJoStr);
            }
            if (mosX1)
            {
                // mosX1 is narrowed by IsScientific, so the flag below needs both, or a Scientific
                // source without dynImgColl; the value is the string "true".
                mosX1 = mosX1 && IsScientific(props);
            }
            if (mosX1 || (!dynImgColl && props.SourceType == "Scientific"))
            {
                o.Add("processAsMultidimensional", "true");
            }
            return o;
        }
    }
}
