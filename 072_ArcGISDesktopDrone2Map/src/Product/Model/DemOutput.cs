using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// An elevation model (a surface or a terrain model): a single band raster the project can
    /// use as its elevation and make tile packages from. Its pyramids are compressed without loss.
    /// </summary>
    internal abstract class DemOutput : RasterOutput, ITilePackageSource
    {
        protected DemOutput()
        {
            Flags |= ProjectOutputFlags.ElevationSource | ProjectOutputFlags.SetRasterLayerSymbology;
            LayerOrderDefault = 1;
        }

        [JsonIgnore]
        public virtual int TilePackagePriority => 5;

        public override string GetPyramidCompression(Project.IDroneProject droneProject) => "LZ77";
    }

    /// <summary>
    /// The digital surface model: the source of the surface's shaded relief and contours, of the
    /// clipped surface model and of the project's elevation.
    /// </summary>
    internal abstract class DsmOutput : DemOutput, IShadedReliefSource, IDemContoursSource, IClipSource, ISourceForElevationSourceOutput, IProduct2D
    {
        protected DsmOutput()
        {
            Type = ProjectProductTypeEnum.Dsm;
            Label = Properties.OutputProductNames.Dsm;
            Flags |= ProjectOutputFlags.ElevationSurfaceCreateTrigger;
        }

        [JsonIgnore]
        public ProjectProductTypeEnum ShadedReliefToGenerate => ProjectProductTypeEnum.DsmShadedRelief;

        [JsonIgnore]
        public ProjectProductTypeEnum ContourToGenerate => ProjectProductTypeEnum.DsmContours;

        [JsonIgnore]
        public virtual ProjectProductTypeEnum DerivedClippedProductType => ProjectProductTypeEnum.ClippedDsm;

        /// <summary>
        /// After the terrain model (0) and before the solution points (2).
        /// </summary>
        [JsonIgnore]
        public int ElevationSourcePriority => 1;
    }

    /// <summary>
    /// The digital terrain model: the source of the terrain's shaded relief and contours, of the
    /// clipped terrain model and, first of all, of the project's elevation.
    /// </summary>
    internal abstract class DtmOutput : DemOutput, IShadedReliefSource, IDemContoursSource, IClipSource, ISourceForElevationSourceOutput, IProduct2D
    {
        protected DtmOutput()
        {
            Type = ProjectProductTypeEnum.Dtm;
            Label = Properties.OutputProductNames.Dtm;
        }

        [JsonIgnore]
        public override int TilePackagePriority => 6;

        [JsonIgnore]
        public ProjectProductTypeEnum ShadedReliefToGenerate => ProjectProductTypeEnum.DtmShadedRelief;

        [JsonIgnore]
        public ProjectProductTypeEnum ContourToGenerate => ProjectProductTypeEnum.DtmContours;

        [JsonIgnore]
        public virtual ProjectProductTypeEnum DerivedClippedProductType => ProjectProductTypeEnum.ClippedDtm;

        [JsonIgnore]
        public int ElevationSourcePriority => 0;
    }

    /// <summary>
    /// The surface model clipped to the project's clip area.
    /// </summary>
    internal abstract class ClippedDsmOutput : ClippedDEMOutput, IShadedReliefSource, IDemContoursSource
    {
        protected ClippedDsmOutput()
        {
            Type = ProjectProductTypeEnum.ClippedDsm;
            Label = Properties.OutputProductNames.ClippedDSM;
        }

        public override int TilePackagePriority => 7;

        [JsonIgnore]
        public ProjectProductTypeEnum ShadedReliefToGenerate => ProjectProductTypeEnum.ClippedDsmShadedRelief;

        [JsonIgnore]
        public ProjectProductTypeEnum ContourToGenerate => ProjectProductTypeEnum.ClippedDsmContours;
    }

    /// <summary>
    /// The terrain model clipped to the project's clip area.
    /// </summary>
    internal abstract class ClippedDtmOutput : ClippedDEMOutput, IShadedReliefSource, IDemContoursSource
    {
        protected ClippedDtmOutput()
        {
            Type = ProjectProductTypeEnum.ClippedDtm;
            Label = Properties.OutputProductNames.ClippedDTM;
        }

        public override int TilePackagePriority => 8;

        [JsonIgnore]
        public ProjectProductTypeEnum ShadedReliefToGenerate => ProjectProductTypeEnum.ClippedDtmShadedRelief;

        [JsonIgnore]
        public ProjectProductTypeEnum ContourToGenerate => ProjectProductTypeEnum.ClippedDtmContours;
    }
}
