/*
 * Keeps one process-wide catalog of raster band indices, keyed by string ID, and hands it out
 * through a lazily created singleton. The private constructor runs on first access to Instance. It
 * fills a shared static dictionary according to the product the application runs as: a larger set
 * spanning vegetation, water, geology and landscape indices, or a vegetation-only subset. Each
 * entry bundles display text, a category, a band arithmetic method, expected band names and a
 * band-count check. Callers read the whole map through AllIndices or look up one entry with
 * GetIndexInfo, and both yield null when no set was built.
 */
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    /// <summary>
    /// Instances come only from Instance, since the constructor is private; the map lives in a
    /// static field, so every caller sees the same entries.
    /// </summary>
    internal class RasterIndicesRegistry
    {
        /// <summary>
        /// Lazy defers building the map until Instance is first read, and in its default
        /// thread-safety mode it runs the constructor once even under concurrent first access.
        /// </summary>
        private static readonly Lazy<RasterIndicesRegistry> _instance = new Lazy<RasterIndicesRegistry>(() => new RasterIndicesRegistry());
        public static RasterIndicesRegistry Instance => _instance.Value;

        /// <summary>
        /// Stays null unless the constructor matched a product type; only the constructor writes
        /// it, and it is exposed read-only.
        /// </summary>
        private static IReadOnlyDictionary<string, RasterIndexInfo> _rasterIndicesInfo = null;

        /// <summary>
        /// The constructor queries these once, so the chosen index set is fixed for the life of the
        /// process.
        /// </summary>
        internal static bool IsRunningAsPro => FrameworkApplication.IsRunningAsProProductType(ProProductType.Pro);
        internal static bool IsRunningAsDrone2Map => FrameworkApplication.IsRunningAsProProductType(ProProductType.Drone2Map);

        /// <summary>
        /// Band-count checks take a band count and use a strict greater-than, so n &gt; 1 means two
        /// or more; a 3-band raster passes the two- and three-band checks and fails the six-band
        /// one.
        /// </summary>
        private static Func<long, bool> DoesHaveAtLeastTwoBands = (n) => n > 1;
        private static Func<long, bool> DoesHaveAtLeastThreeBands = (n) => n > 2;
        /// <summary>
        /// True for six or more bands: 6 passes, 5 fails.
        /// </summary>
        private static Func<long, bool> DoesHaveAtLeastSixBands = (n) => n > 5;
        private RasterIndicesRegistry()
        {
            // Pro gets 22 indices across four categories; Add throws on a repeated key, so IDs
            // within a block must stay unique.
            if (IsRunningAsPro)
            {
                Dictionary<string, RasterIndexInfo> dictionary = new Dictionary<string, RasterIndexInfo>();
                // Vegetation
                dictionary.Add("esri_rasterIndex_NDVI", new RasterIndexInfo(RasterResources.NDVI, RasterResources.NDVIDesc, "RasterBandCombinationVegetation32", RasterResources.VegetationSoils, esriBandArithmeticMethod.NDVI, new string[] { "NearInfrared", "Red" }, DoesHaveAtLeastTwoBands));
                // Arguments in order: resource display name, resource description, a literal
                // string, category heading, arithmetic method, band names and band-count check.
                // The count of band names matches the check, so two names pair with the two-band
                // check.
                dictionary.Add("esri_rasterIndex_GNDVI", new RasterIndexInfo(RasterResources.GNDVI, RasterResources.GNDVIDesc, "RasterBandCombinationVegetation32", RasterResources.VegetationSoils, esriBandArithmeticMethod.GNDVI, new string[] { "NearInfrared", "Green" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_NDVIre", new RasterIndexInfo(RasterResources.NDVIRE, RasterResources.NDVIREDesc, "RasterBandCombinationVegetation32", RasterResources.VegetationSoils, esriBandArithmeticMethod.NDVIre, new string[] { "NearInfrared", "RedEdge" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_SAVI", new RasterIndexInfo(RasterResources.SAVI, RasterResources.SAVIDesc, "VegIndex32", RasterResources.VegetationSoils, esriBandArithmeticMethod.SAVI, new string[] { "NearInfrared", "Red" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_TSAVI", new RasterIndexInfo(RasterResources.TSAVI, RasterResources.TSAVIDesc, "VegIndex32", RasterResources.VegetationSoils, esriBandArithmeticMethod.TSAVI, new string[] { "NearInfrared", "Red" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_MSAVI", new RasterIndexInfo(RasterResources.MSAVI, RasterResources.MSAVIDesc, "VegIndex32", RasterResources.VegetationSoils, esriBandArithmeticMethod.MSAVI, new string[] { "NearInfrared", "Red" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_PVI", new RasterIndexInfo(RasterResources.PVI, RasterResources.PVIDesc, "RasterBandCombinationVegetation32", RasterResources.VegetationSoils, esriBandArithmeticMethod.PVI, new string[] { "NearInfrared", "Red" }, DoesHaveAtLeastTwoBands));
                // Three band names, so this entry takes the three-band check and a two-band raster
                // fails it.
                dictionary.Add("esri_rasterIndex_VARI", new RasterIndexInfo(RasterResources.VARI, RasterResources.VARIDesc, "RasterBandCombinationVegetation32", RasterResources.VegetationSoils, esriBandArithmeticMethod.VARI, new string[] { "Red", "Green", "Blue" }, DoesHaveAtLeastThreeBands));
                dictionary.Add("esri_rasterIndex_SR", new RasterIndexInfo(RasterResources.SR, RasterResources.SRDesc, "RasterBandCombinationVegetation32", RasterResources.VegetationSoils, esriBandArithmeticMethod.SR, new string[] { "NearInfrared", "Red" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_SRre", new RasterIndexInfo(RasterResources.SRRE, RasterResources.SRREDesc, "RasterBandCombinationVegetation32", RasterResources.VegetationSoils, esriBandArithmeticMethod.SRre, new string[] { "NearInfrared", "RedEdge" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_MTVI2", new RasterIndexInfo(RasterResources.MTVI2, RasterResources.MTVI2Desc, "RasterBandCombinationVegetation32", RasterResources.VegetationSoils, esriBandArithmeticMethod.MTVI2, new string[] { "NearInfrared", "Red", "Green" }, DoesHaveAtLeastThreeBands));
                dictionary.Add("esri_rasterIndex_RTVICore", new RasterIndexInfo(RasterResources.RTVICore, RasterResources.RTVICoreDesc, "RasterBandCombinationVegetation32", RasterResources.VegetationSoils, esriBandArithmeticMethod.RTVICore, new string[] { "NearInfrared", "RedEdge", "Green" }, DoesHaveAtLeastThreeBands));
                dictionary.Add("esri_rasterIndex_CIre", new RasterIndexInfo(RasterResources.CIRE, RasterResources.CIREDesc, "RasterBandCombinationVegetation32", RasterResources.VegetationSoils, esriBandArithmeticMethod.CIre, new string[] { "NearInfrared", "RedEdge" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_CIg", new RasterIndexInfo(RasterResources.CIG, RasterResources.CIGDesc, "RasterBandCombinationVegetation32", RasterResources.VegetationSoils, esriBandArithmeticMethod.CIg, new string[] { "NearInfrared", "Green" }, DoesHaveAtLeastTwoBands));
                // Water / Snow
                dictionary.Add("esri_rasterIndex_NDSI", new RasterIndexInfo(RasterResources.NDSI, RasterResources.NDSIDesc, "SnowIndex32", RasterResources.Water, esriBandArithmeticMethod.UserDefined, new string[] { "Green", "ShortWaveInfrared" }, DoesHaveAtLeastTwoBands));
                // From here on entries pass UserDefined as the method, whereas each vegetation
                // entry above passes a method of its own name.
                dictionary.Add("esri_rasterIndex_NDWI", new RasterIndexInfo(RasterResources.NDWI, RasterResources.NDWIDesc, "WaterIndex32", RasterResources.Water, esriBandArithmeticMethod.UserDefined, new string[] { "Green", "ShortWaveInfrared" }, DoesHaveAtLeastTwoBands));
                // ShortWaveInfrared_1 is a different string from the ShortWaveInfrared used by
                // NDSI and NDWI.
                dictionary.Add("esri_rasterIndex_NDMI", new RasterIndexInfo(RasterResources.NDMI, RasterResources.NDMIDesc, "WaterIndex32", RasterResources.Water, esriBandArithmeticMethod.UserDefined, new string[] { "NearInfrared", "ShortWaveInfrared_1" }, DoesHaveAtLeastTwoBands));
                // Geology
                dictionary.Add("esri_rasterIndex_IronOxide", new RasterIndexInfo(RasterResources.IronOxide, RasterResources.IronOxideDesc, "GeologyIndex32", RasterResources.Geology, esriBandArithmeticMethod.UserDefined, new string[] { "Red", "Blue" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_FerrousMinerals", new RasterIndexInfo(RasterResources.FerrousMinerals, RasterResources.FerrousMineralsDesc, "GeologyIndex32", RasterResources.Geology, esriBandArithmeticMethod.UserDefined, new string[] { "ShortWaveInfrared", "NearInfrared" }, DoesHaveAtLeastTwoBands));
                // Both band names are numbered shortwave-infrared names, still under the two-band
                // check.
                dictionary.Add("esri_rasterIndex_ClayMinerals", new RasterIndexInfo(RasterResources.ClayMinerals, RasterResources.ClayMineralsDesc, "GeologyIndex32", RasterResources.Geology, esriBandArithmeticMethod.UserDefined, new string[] { "ShortWaveInfrared_1", "ShortWaveInfrared_2" }, DoesHaveAtLeastTwoBands));
                //Landscape
                dictionary.Add("esri_rasterIndex_NDBI", new RasterIndexInfo(RasterResources.NDBI, RasterResources.NDBIDesc, "UrbanIndex32", RasterResources.Landscape, esriBandArithmeticMethod.UserDefined, new string[] { "ShortWaveInfrared", "NearInfrared" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_NBR", new RasterIndexInfo(RasterResources.NBR, RasterResources.NBRDesc, "FireIndex32", RasterResources.Landscape, esriBandArithmeticMethod.UserDefined, new string[] { "NearInfrared", "ShortWaveInfrared" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_BAI", new RasterIndexInfo(RasterResources.BAI, RasterResources.BAIDesc, "FireIndex32", RasterResources.Landscape, esriBandArithmeticMethod.UserDefined, new string[] { "Red", "NearInfrared" }, DoesHaveAtLeastTwoBands));

                // Assigned only after every Add succeeds, so the shared field never holds a
                // half-filled map.
                _rasterIndicesInfo = dictionary;
            }
            // A separate if rather than else-if: were both checks true, this six-entry map would
            // replace the Pro one; were neither true, the field stays null.
            if (IsRunningAsDrone2Map)
            {
                // The first six Pro vegetation entries, with the same IDs and arguments, so these
                // IDs resolve to matching data in either product.
                Dictionary<string, RasterIndexInfo> dictionary = new Dictionary<string, RasterIndexInfo>();
                // Vegetation
                dictionary.Add("esri_rasterIndex_NDVI", new RasterIndexInfo(RasterResources.NDVI, RasterResources.NDVIDesc, "RasterBandCombinationVegetation32", RasterResources.VegetationSoils, esriBandArithmeticMethod.NDVI, new string[] { "NearInfrared", "Red" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_GNDVI", new RasterIndexInfo(RasterResources.GNDVI, RasterResources.GNDVIDesc, "RasterBandCombinationVegetation32", RasterResources.VegetationSoils, esriBandArithmeticMethod.GNDVI, new string[] { "NearInfrared", "Green" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_NDVIre", new RasterIndexInfo(RasterResources.NDVIRE, RasterResources.NDVIREDesc, "RasterBandCombinationVegetation32", RasterResources.VegetationSoils, esriBandArithmeticMethod.NDVIre, new string[] { "NearInfrared", "RedEdge" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_SAVI", new RasterIndexInfo(RasterResources.SAVI, RasterResources.SAVIDesc, "VegIndex32", RasterResources.VegetationSoils, esriBandArithmeticMethod.SAVI, new string[] { "NearInfrared", "Red" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_TSAVI", new RasterIndexInfo(RasterResources.TSAVI, RasterResources.TSAVIDesc, "VegIndex32", RasterResources.VegetationSoils, esriBandArithmeticMethod.TSAVI, new string[] { "NearInfrared", "Red" }, DoesHaveAtLeastTwoBands));
                dictionary.Add("esri_rasterIndex_MSAVI", new RasterIndexInfo(RasterResources.MSAVI, RasterResources.MSAVIDesc, "VegIndex32", RasterResources.VegetationSoils, esriBandArithmeticMethod.MSAVI, new string[] { "NearInfrared", "Red" }, DoesHaveAtLeastTwoBands));
                
                _rasterIndicesInfo = dictionary;
            }
        }

        /// <summary>
        /// Returns the shared map as built, which is null when neither product type matched.
        /// </summary>
        public IReadOnlyDictionary<string, RasterIndexInfo> AllIndices => _rasterIndicesInfo;

        /// <summary>
        /// Returns null both when no map was built and when the ID is absent, e.g.
        /// "esri_rasterIndex_NDWI" under Drone2Map. String keys compare ordinally and
        /// case-sensitively, and a null indexID throws ArgumentNullException.
        /// </summary>
        public RasterIndexInfo GetIndexInfo(string indexID)
        {
            if (_rasterIndicesInfo == null)
                return null;

            RasterIndexInfo info = null;
            // TryGetValue leaves info null on a miss, so unknown IDs need no separate branch.
            _rasterIndicesInfo.TryGetValue(indexID, out info);
            return info;
        }
    }
}
