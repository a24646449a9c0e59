using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Model
{
    /// <summary>
    /// The levels of detail a tile layer is cached at.
    /// </summary>
    internal static class LodInfoUtils
    {
        /// <summary>
        /// The levels of the Web Mercator (ArcGIS Online / Bing / Google) tiling scheme.
        /// </summary>
        public static LodInfo WebMercatorLodInfo { get; } = new LodInfo(new[]
        {
            591657527.591555, 295828763.795777, 147914381.897889, 73957190.948944, 36978595.474472,
            18489297.737236, 9244648.868618, 4622324.434309, 2311162.217155, 1155581.108577,
            577790.554289, 288895.277144, 144447.638572, 72223.819286, 36111.909643,
            18055.954822, 9027.977411, 4513.988705, 2256.994353, 1128.497176,
            564.248588, 282.124294, 141.062147, 70.5310735
        });

        /// <summary>
        /// The levels the engine works out for a raster output in its own spatial reference; the scheme it
        /// writes stays in <paramref name="schemeFile"/>. Null when no scheme could be made.
        /// </summary>
        public static LodInfo LoadFromProjectOutput(RasterOutput output, D2MTileCacheFormat format, string schemeFile)
        {
            if (string.IsNullOrWhiteSpace(output?.OutputPath) || string.IsNullOrWhiteSpace(schemeFile))
                return null;
            try
            {
                Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GetRasterLODInfos(output.OutputPath, format, schemeFile);
                if (!File.Exists(schemeFile))
                    return null;
                var scales = XDocument.Load(schemeFile).Descendants()
                    .Where(e => e.Name.LocalName == "LODInfo")
                    .Select(e => e.Elements().FirstOrDefault(s => s.Name.LocalName == "Scale")?.Value)
                    .Where(s => s != null)
                    .Select(s => double.Parse(s, CultureInfo.InvariantCulture))
                    .ToList();
                return scales.Count == 0 ? null : new LodInfo(scales);
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e);
                return null;
            }
        }
    }
}
