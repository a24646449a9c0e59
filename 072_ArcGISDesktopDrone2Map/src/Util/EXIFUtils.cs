using ArcGIS.Desktop.Drone2Map.Logging;
using System;
using System.Data;
using System.Globalization;
using System.Linq;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// Utility class for EXIF:Native PropertySets
    /// see https://exiftool.org for lists of  key value pairs
    ///
    /// Note: For the "composite" tag which requires parsing ,
    /// use ArcGIS.Desktop.Internal.DesktopService.NativePropertySetExtensions to get the native string
    /// then parse the native string into a .Net NativePropertySet and then access a specific value with the
    /// ArcGIS.Desktop.Internal.DesktopService.NativePropertySetExtensions e.g.
    /// <code>
    ///   var describeRaster = Geoprocessing.OpenToolDialog("management.DescribeRaster", input) as IGPDialog;
    ///   var metaNative = describeRaster?.GetPromptValue&lt;string&gt;("metadata");
    ///   var propSet = ArcGIS.Desktop.Internal.DesktopService.NativePropertySetExtensions.ParseNative(metaNative);
    ///   var propSetValue = ArcGIS.Desktop.Internal.DesktopService.NativePropertySetExtensions.GetValue&lt;double&gt;(childPropSet, "DateTimeOriginal");
    /// </code>
    ///
    /// For a flat list of values, using functions:
    /// <list type="bullet">
    /// <item><description>GetTagValue : Returns the value specified by the tag with type specified. As this is just a call to NativePropertySetExtensions.GetValue, different propertyName keys can be used.</description></item>
    /// <item><description>GetStringTagValueAs : Similar to GetTagValue except will parse the value from a string. Function supports numeric parsing </description></item>
    /// <item><description>GetLatLonTagValue : Supports parsing Lat/Lon values represented as Degree Min Sec values as well as <a href="https://en.wikipedia.org/wiki/Decimal_degrees">decimal degree</a>.</description></item>
    /// </list>
    /// </summary>
    internal class EXIFUtils
    {
        /// <summary>
        /// Returns the value specified by the tag with type specified; compare to NativePropertySetExtensions.GetValue
        /// </summary>
        /// <typeparam name="T">primitive type - usually string but could also be a ArcGIS.Core.Data.Underlying.GeometryXY</typeparam>
        /// <param name="props">the native property set from NativeImage, NativeMapService, ...</param>
        /// <param name="exifTag">exif tag such as GPS:GPSLongitude</param>
        /// <param name="defaultValue">default value</param>
        /// <returns></returns>
        public static T GetTagValue<T>(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet props, string exifTag, T defaultValue = default(T))
        {
            try
            {
                return ArcGIS.Desktop.Internal.DesktopService.NativePropertySetExtensions.GetValue<T>(props, exifTag, defaultValue);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so callers receive defaultValue
                // instead.
                Drone2MapLogger.Error(ex, nameof(EXIFUtils), nameof(GetTagValue));
            }
            return defaultValue;
        }

        /// <summary>
        /// Get tag value as type specified, parsing the native string value of tag - use for a numerical value
        /// </summary>
        /// <typeparam name="T">numeric typename to convert</typeparam>
        /// <param name="props">the native property set from NativeImage - usually ArcGIS.ImageProperties.INativePropertySet but could be from TryGetNativeMapService</param>
        /// <param name="exifTag">tag such as EXIF:FocalLength </param>
        /// <param name="defaultValue">default value to return if there is no tag </param>
        /// <returns>tag value parsed into numeric value</returns>
        public static T GetStringTagValueAs<T>(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet props, string exifTag, T defaultValue = default(T))
        {
            // An empty tag returns default(T), not defaultValue.
            if (string.IsNullOrEmpty(exifTag))
                return default(T);
            try
            {
                // A missing tag reads as an empty string. Numeric and bool parses then fail, while
                // the string case returns the empty string.
                var strValue = ArcGIS.Desktop.Internal.DesktopService.NativePropertySetExtensions.GetValue<string>(props, exifTag, string.Empty);
                // Type codes other than these four fall through to default(T).
                switch (Type.GetTypeCode(typeof(T)))
                {
                    case TypeCode.Int32:
                        // This parse uses the current culture, unlike the double case below.
                        if (int.TryParse(strValue, out var intValue))
                            return (T)(object)intValue;
                        break;
                    case TypeCode.Double:
                        // Invariant culture keeps '.' as the decimal separator. NumberStyles.Any
                        // also accepts signs, exponents and group separators.
                        if (double.TryParse(strValue, NumberStyles.Any, CultureInfo.InvariantCulture, out var doubleValue))
                            return (T)(object)doubleValue;
                        break;
                    case TypeCode.String:
                        return (T)(object)strValue;
                    case TypeCode.Boolean:
                        // This accepts only "true" or "false", in any letter case and with
                        // surrounding white space.
                        if (bool.TryParse(strValue, out var boolValue))
                            return (T)(object)boolValue;
                        break;
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(EXIFUtils), nameof(GetStringTagValueAs));
            }

            // Parse failures and exceptions both end here with defaultValue.
            return defaultValue;
        }

        /// <summary>
        /// Function to parse lat/lon from a NativePropertySet. Supports parsing Lat/Lon values represented
        /// as Degree Min Sec values as well as [https://en.wikipedia.org/wiki/Decimal_degrees]
        /// </summary>
        /// <param name="props">NativePropertySets: ArcGIS.ImageProperties.INativePropertySet or {@link ArcGIS.Core.Data.Raster.TryGetNativeMapService} </param>
        /// <param name="exifTag">key that specifies the lat lon value</param>
        /// <returns></returns>
        public static double GetLatLonTagValue(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet props, string exifTag)
        {
            if (string.IsNullOrEmpty(exifTag))
                return 0.0;
            try
            {
                // When the tag is missing, the empty string yields no parts that parse, so 0.0 is
                // returned.
                var values = ArcGIS.Desktop.Internal.DesktopService.NativePropertySetExtensions.GetValue<string>(props, exifTag, string.Empty);
                // is it in degree min sec (55 deg 29 min 54.29 sec) as DJI etc use - or decimal degree (32.7)

                Double latLonValue = 0.0;
                // Splitting on a single space gives empty parts when spaces repeat. Those parts
                // fail to parse and are ignored.
                var latParts = values.Split(' ');
                // Walking the parts from last to first folds each earlier value in as the larger
                // unit. For "55 deg 29 min 54.29 sec" that gives 54.29, then 54.29/60 + 29 =
                // 29.9048, then 29.9048/60 + 55 = 55.4984. A single part such as "32.7" comes back
                // unchanged.
                for (var latPartsCount = latParts.Count(); latPartsCount > 0; latPartsCount--)
                {
                    // Parts that do not parse, such as "deg" or "min", are skipped without
                    // breaking the fold. Surrounding parentheses are trimmed first so a value like
                    // "(55)" still parses. Invariant culture makes '.' the decimal separator
                    // whatever the machine locale.
                    if (double.TryParse(latParts[latPartsCount - 1].Trim('(').Trim(')'), NumberStyles.Any, CultureInfo.InvariantCulture, out var latPart))
                    {
                        // Every numeric part divides everything after it by 60, so three numbers
                        // read as degrees, minutes and seconds. Two numbers read as degrees and
                        // minutes.
                        latLonValue = latLonValue / 60 + latPart;
                    }
                }
                // No sign is applied here, so the result stays at or above zero unless the text
                // itself carries a minus sign.
                return latLonValue;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(EXIFUtils), nameof(GetLatLonTagValue));
            }

            return 0.0;
        }
    }
}
