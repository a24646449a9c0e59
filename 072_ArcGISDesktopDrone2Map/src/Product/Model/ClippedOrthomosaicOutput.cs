/*
 * Describes a clipped orthomosaic product whose output name and label depend on the processing
 * engine reported for it. An engine of "SURE", compared case-insensitively, gives "True Ortho";
 * any other engine gives "Orthomosaic". Its priorities make it the second tile-package candidate
 * and the first source for spectral profiles and raster indices.
 */
using System;


using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Util;

using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    class ClippedOrthomosaicOutput : ClippedRasterOutput, IRasterIndicesSource, ISpectralProfileChartSource, ITilePackageSource, IEngineAware
    {
        #region Tile Package Source

        public int TilePackagePriority => 2;

        #endregion

        #region Spectral Profile

        public int SpectralProfileSourcePriority => 1;

        #endregion

        #region Raster Indices Source

        public int RasterIndicesSourcePriority => 1;

        #endregion

        public override string OutputName => "SURE".Equals(Engine, StringComparison.CurrentCultureIgnoreCase) ? "True Ortho" : "Orthomosaic";
        public override string Label => StringUtils.Instance.GetOrthoResourceString("SURE".Equals(Engine, StringComparison.CurrentCultureIgnoreCase), "Orthomosaic");
        
        /// <summary>
        /// Expression-bodied, so the engine is looked up again on every read, and the name and
        /// label always reflect the current answer.
        /// </summary>
        public string Engine => OutputProductUtils.Instance.GetEngineForOutput(this);

        internal ClippedOrthomosaicOutput() 
        {
            // OR-ing keeps any flags already set by base constructors instead of replacing them.
            Flags |= ProjectOutputFlags.SetRasterLayerSymbology;
            Type = ProjectProductTypeEnum.ClippedOrthomosaic;
        }
    }
}
