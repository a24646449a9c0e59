/*
 * Raster orthomosaic product whose name and label depend on the engine that OutputProductUtils
 * reports for it. For the "SURE" engine, compared case-insensitively, the name is "True Ortho";
 * otherwise it is "Orthomosaic". The product is offered as a source for spectral profiles, raster
 * indices, clipping, tile packages and catalog datasets.
 */
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Properties;
using Newtonsoft.Json;
using System;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Drone2Map.Util;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMOrthomosaicOutput : RasterOutput, ISpectralProfileChartSource, IRasterIndicesSource, IClipSource, ITilePackageSource, IEngineAware, ICatalogable
    {
        public int TilePackagePriority => 1;

        public ProjectProductTypeEnum DerivedClippedProductType => ProjectProductTypeEnum.ClippedOrthomosaic;

        /// <summary>
        /// Evaluated on every read, so the name follows whatever engine is reported at that moment.
        /// </summary>
        public override string OutputName => "SURE".Equals(Engine, StringComparison.CurrentCultureIgnoreCase) ? "True Ortho" : "Orthomosaic";

        /// <summary>
        /// The catalog name mirrors OutputName and so follows the same engine switch. JsonIgnore
        /// keeps it out of serialized state.
        /// </summary>
        [JsonIgnore]
        public string CatalogItemName => OutputName;

        [JsonIgnore]
        public string CatalogItemLabel => Label;

        public override string Label => ArcGIS.Desktop.Drone2Map.Util.StringUtils.Instance.GetOrthoResourceString("SURE".Equals(Engine, StringComparison.CurrentCultureIgnoreCase), "Orthomosaic");

        [JsonIgnore]
        public CatalogableItemTypeEnum CatalogDatasetItemType => CatalogableItemTypeEnum.FileBased;

        [JsonIgnore]
        public int DrawOrder => CatalogDatasetUtils.Instance.GetDrawOrder(Type);

        public OMOrthomosaicOutput() : base()
        {
            // These flags are added to the base class's flags. They enable index generation, RGBA
            // profiles and clipped derivatives, the last of which has the type ClippedOrthomosaic.
            Flags |= ProjectOutputFlags.GeneratesIndices | ProjectOutputFlags.GeneratesRgbaProfile | ProjectOutputFlags.ClippedOutput;
            Type = ProjectProductTypeEnum.Orthomosaic;
        }

        public string Engine { get => OutputProductUtils.Instance.GetEngineForOutput(this); }

        /// <summary>
        /// Pyramids are never built for this output, whatever the base class default is.
        /// </summary>
        [JsonIgnore]
        public override bool BuildPyramids => false;

        public int SpectralProfileSourcePriority => 2;
        public int RasterIndicesSourcePriority => 2;
    }

}
