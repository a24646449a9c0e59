namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.FeatureClass
{
    /// <summary>
    /// The first three are fixed densities; esriSSGAuto lets the grid density be worked out from
    /// the geometry type and extent.
    /// </summary>
    internal enum esriSqlServerGridDensity
    {
        /// <summary>
        /// Specifies a low grid density.
        /// </summary>
        esriSSGDLow,
        /// <summary>
        /// Specifies a medium grid density.
        /// </summary>
        esriSSGDMedium,
        /// <summary>
        /// Specifies a high grid density
        /// </summary>
        esriSSGDHigh,
        /// <summary>
        /// Specifies the grid index density is determined from the Geometry 
        /// data types and size of the extent provided. 
        /// </summary>
        esriSSGAuto
    }
}
