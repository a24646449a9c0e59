/*
 * Formatting helpers for hosted imagery: tables of units keyed by a category code, readable file
 * sizes, a raster-function JSON string built from a color map or attribute table file, and two
 * string rewrites for service names and cloud paths. The methods are static and share no state.
 * Only the JSON lookup is asynchronous; it runs on the QueuedTask worker and hands errors to the
 * shared exception handler instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster.ImageClassification;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
    /// <summary>
    /// Hosted Imagery Utility
    /// </summary>
    internal partial class HostedImageryUtils
    {
        /// <summary>
        /// Maps unit keys to localized display names: code 0 gives linear units, 1 gives speeds, 2
        /// gives temperatures, and any other code gives an empty dictionary.
        /// </summary>
        internal static IReadOnlyDictionary<string, string> GetMeasurementUnitTypes(int type)
        {
            var dict = new Dictionary<string, string>();
            if (type == 0)
            {
                dict.Add("Miles", HostedImageryResources.Miles);
                dict.Add("Kilometers", HostedImageryResources.Kilometers);
                dict.Add("Feet", HostedImageryResources.Feet);
                dict.Add("Feet_us", HostedImageryResources.FeetUS);
                dict.Add("Meters", HostedImageryResources.Meters);
                dict.Add("Yards", HostedImageryResources.Yards);
                dict.Add("NauticalMiles", HostedImageryResources.NauticalMiles);
            }
            else if (type == 1)
            {
                dict.Add("MilesPerHour", HostedImageryResources.MilesPerHour);
                dict.Add("KilometersPerHour", HostedImageryResources.KilometersPerHour);
                dict.Add("FeetPerSec", HostedImageryResources.FeetPerSec);
                dict.Add("MeterPerSec", HostedImageryResources.MetersPerSec);
                dict.Add("Knots", HostedImageryResources.Knots);
            }
            else if (type == 2)
            {
                dict.Add("Celsius", HostedImageryResources.Celsius);
                dict.Add("Fahrenheit", HostedImageryResources.Fahrenheit);
                dict.Add("Kelvin", HostedImageryResources.Kelvin);
            }
            return dict;
        }

        internal static string FileSizeToString(double fsize)
        {
            String[] sizes = { "B", "KB", "MB", "GB", "TB", "PB" };
            int order = 0;
            // Divides by 1024 until the value drops below 1024 or the unit reaches PB. For
            // example, 1536 becomes 1.5 and prints as "1.5 KB", while anything larger than that
            // still prints in PB.
            while (order < sizes.Length - 1 && fsize >= 1024)
            {
                fsize /= 1024;
                order++;
            }
            // The "0.##" format keeps at most two decimals and drops trailing zeros.
            return String.Format("{0:0.##} {1}", fsize, sizes[order]);
        }

        internal static Task<string> GetRATOrColormapRFTJoStrAsync(string file)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    // A null path becomes empty, and lowercasing makes the extension checks
                    // case-insensitive; the rest of the method then works with the lowered path.
                    file = file?.Trim()?.ToLower() ?? string.Empty;
                    var rfEditor = RasterFunctionEditor.RFxEditorProxy.Create(null);
                    if (file.EndsWith(".clr") || file.EndsWith(".act"))
                    {
                        // Color map files ending in .clr or .act go straight to the editor with no
                        // item lookup.
                        return rfEditor.Execute("getColormapRFTJoStr", file) as string;
                    }

                    // A .vat.dbf path is cut back to its raster path, so "a.tif.vat.dbf" becomes
                    // "a.tif" and the lookup finds the raster that owns the table.
                    if (file.EndsWith(".vat.dbf"))
                        file = file.Replace(".vat.dbf", string.Empty);

                    var itemInfoValue = ItemInfoHelper.GetItemInfoValue(file, string.Empty);
                    // Missing item info, like a table that fails to open, returns an empty string
                    // rather than an error.
                    if (!itemInfoValue.HasValue) return string.Empty;

                    var inputTable = rfEditor.OpenTableInput(itemInfoValue.Value) as RasterFunctionEditor.RFxInputTableProxy;
                    if (inputTable == null) return string.Empty;

                    return rfEditor.Execute("getAttributeTableRFTJoStr", inputTable.ID) as string;
                }
                catch(Exception ex) 
                {
                    DataSourcesRasterUtils.ProcessException("HostedImageryUtils", "GetRATOrColormapRFTJoStrAsync", ex, "");
                }
                // Reached only after an exception, so callers get an empty string on failure too.
                return string.Empty;
            }
            );
        }

        internal static string SanitizeServiceName(string name)
        {
            // Spaces become underscores before invalid file-name characters are removed; the name
            // must not be null, since Trim is called on it.
            return ImageClassificationUtils.RemoveInvalidFileNameChars(name.Trim().Replace(" ", "_"));
        }

        internal static string SanitizePathForCloud(string p)
        {
            // Colons, dollar signs and doubled backslashes are swapped for marker text, so
            // "C:\data" becomes "C_LM\data".
            p = p.Replace(":", "_LM").Replace("$", "_RD").Replace("\\\\", "RM_");
            // ".acs" and a vsi prefix after a slash gain an underscore, so "/vsis3/x" becomes
            // "/vsi_s3/x".
            p = p.Replace(".acs", "_acs").Replace("\\vsi", "\\vsi_").Replace("/vsi", "/vsi_");
            return p;
        }
    }
}
