/*
 * Holds the static lookup tables behind the raster mosaic property pages and answers queries
 * against them. One table pairs each mosaic property key with a group, a localized label and a
 * typed default value. A second table lists the allowed display values for properties that have a
 * fixed domain, and a set marks the properties that hold several values. The group accessors
 * filter the defaults table into read-only dictionaries, while GetDomain turns a domain's labels
 * into label-to-value pairs whose stored values follow rules chosen per key. All state is static
 * and only read after initialization.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterDatasetPropertyPages.Utils
{
    /// <summary>
    /// All data lives in static fields built once when the type is first used, so every caller
    /// shares the same tables.
    /// </summary>
    internal class PropertiesHelper
    {
        /// <summary>
        /// Each entry is built from a group, a localized resource string and a default whose C#
        /// type (int, double, bool or string) is fixed by the cast here and is returned as is by
        /// GetDefaultValue. There are 19 image, 4 catalog, 5 time, 2 download and 1
        /// vertical-dimension entries.
        /// </summary>
        private static Dictionary<string, MosaicPropertyAttributes> _mosaicDefaultsInfos = new Dictionary<string, MosaicPropertyAttributes>()
        {
            { "MaxImageHeight", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.MaxImageHeight, (int)4100) },
            { "MaxImageWidth", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.MaxImageWidth, (int)15000) },
            { "AllowedCompressions", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.AllowedCompressions, "None,JPEG,LZ77,LERC")},
            { "DefaultResamplingMethod", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.DefaultResamplingMethod, (int)1) },
            { "MaxMosaicImageCount", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.MaxMosaicImageCount, (int)20) },
            { "CellSizeTolerance", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.CellSizeTolerance, (double)0.8) },
            {"AllowedMosaicMethods", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.AllowedMosaicMethods, "NorthWest") },
            { "SortAscending", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.DefaultSortingOrder, (bool)true) },
            { "MosaicOperator", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.DefaultMosaicOperator, (int)1) },
            { "BlendWidthUnits", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.BlendWidthUnits, (int)1) },
            { "BlendWidth", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.BlendWidth, (double)10) },
            { "ViewpointSpacingX", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.ViewpointSpacingX, (double)600) },
            { "ViewpointSpacingY", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.ViewpointSpacingY, (double)300) },
            { "ClipToFootprint", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.ClipToFootprint,  (bool)false) },
            { "ClipOverviewsToFootprint", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.ClipOverviewsToFootprint, (bool)false) },
            { "FootprintMayContainNoData", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.FootprintContainsNoData, (bool)true) },
            { "ClipToBoundary", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.ClipMDToBoundary, (bool)true) },
            { "ApplyColorCorrection", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.ApplyColorCorrection, (bool)false) },
            { "MinimumPixelContribution", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicImage, LocalResources.RasterResources.MinimumPixelContribution, (int)1) },
            { "AllowedItemMetadata", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicCatalog, LocalResources.RasterResources.RasterMetadataLevel, "Basic") },
            { "MaxRecordCount", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicCatalog, LocalResources.RasterResources.MaxRecordCount, (int)1000) },
            { "AllowedFields", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicCatalog, LocalResources.RasterResources.AllowedFields, "") },
            { "MosaicHorizontalGeoTransformations", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicCatalog, LocalResources.RasterResources.GeoTransformations, LocalResources.RasterResources.None) },
            { "StartTimeFieldName", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicTime, LocalResources.RasterResources.StartTimeFieldName, "") },
            { "EndTimeFieldName", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicTime, LocalResources.RasterResources.EndTimeFieldName, "") },
            { "TimeValueFormat", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicTime, LocalResources.RasterResources.TimeValueFormat, "") },
            { "TimeInterval", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicTime, LocalResources.RasterResources.TimeIntervalValue, "") },
            { "TimeIntervalUnits", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicTime, LocalResources.RasterResources.TimeIntervalUnits, "") },
            { "MaxDownloadImageCount", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicDownload, LocalResources.RasterResources.MaxDownloadImageCount, (int)20) },
            { "MaxDownloadSizeLimit", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicDownload, LocalResources.RasterResources.MaxDownloadSizeLimit, (int)2048) },
             {"VerticalDimension", new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicVerticalDimension, LocalResources.RasterResources.VerticalDimension, "") }
        };

        /// <summary>
        /// The order of each array matters: GetDomain derives stored values from array positions,
        /// so reordering a list changes the value saved for a label. Time formats and interval
        /// units are literal strings, not resources, because their text is also their stored value.
        /// </summary>
        private static Dictionary<string, string[]> _propertyDomains = new Dictionary<string, string[]>()
        {
            {"DefaultResamplingMethod", new string[]{ LocalResources.RasterResources.ResamplingTypeNearestLabel,
                LocalResources.RasterResources.ResamplingTypeBilinearLabel,
                LocalResources.RasterResources.ResamplingTypeCubicLabel,
                LocalResources.RasterResources.ResamplingTypeMajorityLabel} },

            {"MosaicOperator", new string[]{ LocalResources.RasterResources.MosaicOperatorFirst,
                LocalResources.RasterResources.MosaicOperatorLast,
                LocalResources.RasterResources.MosaicOperatorMin,
                LocalResources.RasterResources.MosaicOperatorMax,
                LocalResources.RasterResources.MosaicOperatorMean,
                LocalResources.RasterResources.MosaicOperatorBlend,
                LocalResources.RasterResources.MosaicOperatorSum} },

            {"BlendWidthUnits", new string[]{ LocalResources.RasterResources.BlendWidthUnitsPixels,LocalResources.RasterResources.BlendWidthUnitsMap }},
            {"SortAscending", new string[]{ LocalResources.RasterResources.SortOrderAscending,LocalResources.RasterResources.SortOrderDescending }},
            {"TimeValueFormat", new string[]{ "YYYY", "YYYYMM", "YYYY/MM", "YYYY-MM", "YYYYMMDD", "YYYY/MM/DD", "YYYY-MM-DD",
                                                    "YYYYMMDDhhmmss", "YYYY/MM/DD hh:mm:ss", "YYYY-MM-DD hh:mm:ss", "YYYYMMDDhhmmss.s", "YYYY/MM/DD hh:mm:ss.s" , "YYYY-MM-DD hh:mm:ss.s" }},
            {"TimeIntervalUnits", new string[]{"Milliseconds","Seconds","Minutes","Hours","Days","Weeks","Months","Years","Decades","Centuries"}},
            {"SourceType", new string[]{LocalResources.RasterResources.Generic,
                                        LocalResources.RasterResources.Elevation,
                                        LocalResources.RasterResources.Thematic,
                                        LocalResources.RasterResources.Processed,
                                        LocalResources.RasterResources.Scientific,
                                        LocalResources.RasterResources.VectorUV,
                                        LocalResources.RasterResources.VectorMagDir,
                                        LocalResources.RasterResources.VectorMagnitude,
                                        LocalResources.RasterResources.VectorDirection,
                                        LocalResources.RasterResources.DateTime,
                                        LocalResources.RasterResources.Trajectory,
                                        LocalResources.RasterResources.SAR
                                        } },
            {"PixelDepth", new string[]{ LocalResources.RasterResources.PixelDepth1Bit,
                                         LocalResources.RasterResources.PixelDepth2Bit,
                                         LocalResources.RasterResources.PixelDepth4Bit,
                                         LocalResources.RasterResources.PixelDepth8BitUnsigned,
                                         LocalResources.RasterResources.PixelDepth8BitSigned,
                                         LocalResources.RasterResources.PixelDepth16BitUnsigned,
                                         LocalResources.RasterResources.PixelDepth16BitSigned,
                                         LocalResources.RasterResources.PixelDepth32BitUnsigned,
                                         LocalResources.RasterResources.PixelDepth32BitSigned,
                                         LocalResources.RasterResources.PixelDepth32BitFloat,
                                         LocalResources.RasterResources.PixelDepth64Bit
                                         }}
        };

        /// <summary>
        /// Some keys here have no entry in the defaults table, so GetDefaultValue returns null for
        /// them. Membership is checked with the default case-sensitive string comparison.
        /// </summary>
        private static HashSet<string> _propsWithMultiValue = new HashSet<string>()
        { "AllowedCompressions", "AllowedMosaicMethods", "AllowedFields", "NoDataValues", "AllowedMensurationCapabilities", "MosaicHorizontalGeoTransformations", "BandDefinitionKeyword" };

        /// <summary>
        /// Returns the stored ResourceID of the key's entry, or the key itself when that ID is null
        /// or empty.
        /// </summary>
        public static string GetResourceID(string key)
        {
            _mosaicDefaultsInfos.TryGetValue(key, out MosaicPropertyAttributes propertyAttributes);
            if (String.IsNullOrEmpty(propertyAttributes.ResourceID))
                return key;
            return propertyAttributes.ResourceID;
        }

        public static IReadOnlyDictionary<string, MosaicPropertyAttributes> GetMosaicDefaultsInfos()
        {
            // The wrapper exposes the full static table without letting callers add or remove
            // entries through it.
            return new ReadOnlyDictionary<string, MosaicPropertyAttributes>(_mosaicDefaultsInfos);
        }

        public static IReadOnlyDictionary<string, MosaicPropertyAttributes> GetImageDefaultsInfos()
        {
            // Each call builds a new dictionary holding only the image-group entries and wraps it,
            // so callers get a filtered view rather than the shared table.
            return new ReadOnlyDictionary<string, MosaicPropertyAttributes>(_mosaicDefaultsInfos.Where(item => item.Value.MosaicPropertyGroup ==  eMosaicDefaultPropertyGroup.eMosaicImage).
                ToDictionary(item => item.Key, item => item.Value)) ;
        }

        public static IReadOnlyDictionary<string, MosaicPropertyAttributes> GetCatalogDefaultsInfos()
        {
            return new ReadOnlyDictionary<string, MosaicPropertyAttributes>(_mosaicDefaultsInfos.Where(item => item.Value.MosaicPropertyGroup == eMosaicDefaultPropertyGroup.eMosaicCatalog).
                ToDictionary(item => item.Key, item => item.Value));
        }

        public static IReadOnlyDictionary<string, MosaicPropertyAttributes> GetTimeDefaultsInfos()
        {
            return new ReadOnlyDictionary<string, MosaicPropertyAttributes>(_mosaicDefaultsInfos.Where(item => item.Value.MosaicPropertyGroup == eMosaicDefaultPropertyGroup.eMosaicTime).
                ToDictionary(item => item.Key, item => item.Value));
        }

        public static IReadOnlyDictionary<string, MosaicPropertyAttributes> GetDownloadDefaultsInfos()
        {
            return new ReadOnlyDictionary<string, MosaicPropertyAttributes>(_mosaicDefaultsInfos.Where(item => item.Value.MosaicPropertyGroup == eMosaicDefaultPropertyGroup.eMosaicDownload).
                ToDictionary(item => item.Key, item => item.Value));
        }

        /// <summary>
        /// Builds the vertical-dimension entries and may add a FlowDirection entry when the dataset
        /// has one.
        /// </summary>
        public static IReadOnlyDictionary<string, MosaicPropertyAttributes> GetVerticalDimensionDefaultsInfos(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet props)
        {
            var vdInfos = _mosaicDefaultsInfos.Where(item => item.Value.MosaicPropertyGroup == eMosaicDefaultPropertyGroup.eMosaicVerticalDimension).
                ToDictionary(item => item.Key, item => item.Value);
            // props must be non-null, because it is dereferenced here with no check.
            var flowDir = props.GetValue("FlowDirection");
            // The as-cast yields null for a value that is not a string, so only a non-empty string
            // value adds the entry.
            if (flowDir != null && !String.IsNullOrEmpty(flowDir as string))
            {
                var flowDirAttrib = new MosaicPropertyAttributes(eMosaicDefaultPropertyGroup.eMosaicVerticalDimension, 
                    LocalResources.RasterResources.Flowdirection, "");
                // The entry goes into this call's copy only; the static table never gains
                // FlowDirection, so GetDefaultValue and GetResourceID do not know that key.
                vdInfos["FlowDirection"] = flowDirAttrib;
            }

            return new ReadOnlyDictionary<string, MosaicPropertyAttributes>(vdInfos);
        }

        /// <summary>
        /// Reports whether a property holds several values; null or empty keys give false.
        /// </summary>
        public static bool IsMultiValue(string key)
        {
            if (_propsWithMultiValue == null || String.IsNullOrEmpty(key))
                return false;
            return _propsWithMultiValue.Contains(key);
        }

        /// <summary>
        /// Returns label/value pairs for a key with a fixed domain, or null for a null or empty
        /// key, an unknown key or an empty array. How the values are stored depends on the key, as
        /// handled case by case below.
        /// </summary>
        public static ICollection<KeyValuePair<string, object>> GetDomain(string key)
        {
            if (_propertyDomains == null || String.IsNullOrEmpty(key))
                return null;
            // Attempt to retrieve an array of matching values
            if (_propertyDomains.TryGetValue(key, out string[] domainValuesArray) && domainValuesArray.Count() > 0)
            {
                // If a relevant array of values was found, create a collection for holding this
                ICollection<KeyValuePair<string, object>> domainCollection = new Collection<KeyValuePair<string, object>>();

                // Handle special boolean cases. SortAscending is the only property in the Image group using them
                if (String.Compare(key, "SortAscending") == 0 && domainValuesArray.Count() == 2)
                {
                    // The first label maps to true and the second to false, matching the bool
                    // default of SortAscending. If the array ever had a length other than 2, this
                    // branch would be skipped and the index loop below would store 1 and 2
                    // instead.
                    domainCollection.Add(new KeyValuePair<string, object>(domainValuesArray[0], true));
                    domainCollection.Add(new KeyValuePair<string, object>(domainValuesArray[1], false));
                    return domainCollection;
                }

                // Time formats and units are stored as their own trimmed text, so the pair's key
                // and value are the same string.
                if (String.Compare(key, "TimeIntervalUnits") == 0 || String.Compare(key, "TimeValueFormat") == 0)
                {
                    return PropertyPageUtils.ConstructDomainFromValues(domainValuesArray);
                }

                if (String.Compare(key, "SourceType") == 0)
                {
                    // SourceType labels are localized for display, but the stored value must be
                    // the en-US text, so each label is looked up in reverse to find its resource
                    // name.
                    ResourceManager resManager = new ResourceManager("ArcGIS.Desktop.DataSourcesRaster.LocalResources.RasterResources", Assembly.GetExecutingAssembly());
                    // The whole current-UI-culture resource set is scanned once for each of the 12
                    // labels.
                    foreach (string domainValueLocalized in domainValuesArray)
                    {
                        string rsID = string.Empty;
                        //Retrieve resource ID of the localized text item from assembly resources
                        foreach (System.Collections.DictionaryEntry resourceEntry in resManager.GetResourceSet(System.Globalization.CultureInfo.CurrentUICulture, true, true))
                        {
                            // The first entry in enumeration order whose text equals the label
                            // wins; if two resources share that text, either name may be picked.
                            if (resourceEntry.Value.ToString() == domainValueLocalized)
                            {
                                rsID = resourceEntry.Key.ToString();
                                break;
                            }
                        }
                        //Retrieve the English US value of the raster type using the resource ID
                        string domainValueEng = resManager.GetResourceSet(System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), true, true).GetString(rsID);
                        // When no resource matched, or the en-US set lacks that name, the
                        // localized label itself is stored as the value.
                        if (string.IsNullOrEmpty(domainValueEng))
                            domainValueEng = domainValueLocalized;// default to the localized string if the resource was not found
                        // Both parts are trimmed, so stray spaces in a resource string do not
                        // reach the UI or the stored value.
                        domainCollection.Add(new KeyValuePair<string, object>(domainValueLocalized.Trim(), domainValueEng.Trim()));
                    }
                    return domainCollection;
                }

                // Populate the domain value collection with the items in the array
                for (int i = 0; i < domainValuesArray.Count(); i++)
                {
                    // DefaultResamplingMethod and PixelDepth store zero-based indexes, while every
                    // other key stores index + 1. For example, the resampling default 1 selects
                    // Bilinear (index 1), while the MosaicOperator default 1 selects First (index
                    // 0) and BlendWidthUnits Map (index 1) is stored as 2.
                    object keyValue = String.Compare(key, "DefaultResamplingMethod") == 0 || String.Compare(key, "PixelDepth") == 0 ? i : i + 1;
                    domainCollection.Add(new KeyValuePair<string, object>(domainValuesArray[i], keyValue));
                }

                return domainCollection;
            }

            return null;
        }

        /// <summary>
        /// Returns the boxed default of the key's entry, typed as in the defaults table, or null
        /// for a null, empty or unknown key.
        /// </summary>
        public static object GetDefaultValue(string key)
        {
            if (String.IsNullOrEmpty(key))
                return null;

            if (_mosaicDefaultsInfos.TryGetValue(key, out MosaicPropertyAttributes attributes))
                return attributes.DefaultValue;

            return null;
        }

        /// <summary>
        /// Checks to see if a particular value has a fixed domain
        /// </summary>
        /// <param name="key">The name of the value</param>
        /// <returns>bool</returns>
        public bool HasFixedDomain(string key)
        {
            if (String.IsNullOrEmpty(key))
                return false;
            string[] values = null;
            // Only the key's presence matters, and the array is discarded, so the result is true
            // even for keys such as PixelDepth or SourceType that have no default entry, and even
            // for an empty array.
            return _propertyDomains.TryGetValue(key, out values);
        }
    }
}
