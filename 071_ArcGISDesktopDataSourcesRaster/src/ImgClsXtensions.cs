/*
 * Converts segmentation parameters to and from string-keyed dictionaries using the camelCase keys
 * spectralDetail, spatialDetail, minimumPixelsPerSegment and segmentBoundariesOnly. ToJSON stores
 * the four property values directly, while FromJSON reads only the keys that are present and
 * parses each value as JSON text into the property's type.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ArcGIS.Desktop.DataSourcesRaster
{
    internal static class ImgClsXtensions
    {
        internal static IDictionary<string, object> ToJSON(this SegmentationParams xObj)
        {
            return new Dictionary<string, object>() {
                { "spectralDetail" , xObj.SpectralDetail } ,
                { "spatialDetail" , xObj.SpatialDetail } ,
                { "minimumPixelsPerSegment" , xObj.MinPixelsPerSegment } ,
                { "segmentBoundariesOnly" , xObj.SegmentBoundariesOnly } };
        }

        /// <summary>
        /// Each value must be a string holding JSON text; for example "15" under spatialDetail sets
        /// SpatialDetail to 15. Missing keys leave their property unchanged, and the method returns
        /// true in every case where it finishes.
        /// </summary>
        internal static bool FromJSON(this SegmentationParams xObj, IDictionary<string, object> dictionary)
        {
            if (dictionary.ContainsKey(@"spectralDetail"))
            {
                xObj.SpectralDetail = JsonConvert.DeserializeObject<double>(dictionary[@"spectralDetail"] as string);
            }

            if (dictionary.ContainsKey(@"spatialDetail"))
            {
                xObj.SpatialDetail = JsonConvert.DeserializeObject<int>(dictionary[@"spatialDetail"] as string);
            }

            if (dictionary.ContainsKey(@"minimumPixelsPerSegment"))
            {
                xObj.MinPixelsPerSegment = JsonConvert.DeserializeObject<int>(dictionary[@"minimumPixelsPerSegment"] as string);
            }
            
            if (dictionary.ContainsKey(@"segmentBoundariesOnly"))
            {
                xObj.SegmentBoundariesOnly = JsonConvert.DeserializeObject<bool>(dictionary[@"segmentBoundariesOnly"] as string);
            }

            return true;
        }
    }
}
