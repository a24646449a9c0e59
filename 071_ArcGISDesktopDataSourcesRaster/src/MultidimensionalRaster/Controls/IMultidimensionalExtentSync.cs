/*
 * Keeps a multidimensional raster display in step with the variable and dimension-extent settings.
 * It is initialized with a raster layer, a helper and the starting selection, and is then told of
 * each settings change. UpdatingMultidimDisplay reports whether an update is under way.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
    internal partial interface IMultidimensionalExtentSync
    {
        bool UpdatingMultidimDisplay { get; }

        Task InitializeAsync(IInternalBasicRasterLayer rasterLayer, MultidimensionalInfoHelper2 mdimInfoHelper,
            string[] selectedVariables, List<(string variable, DimensionValue minExtent, DimensionValue maxExtent)> dimensionExtents);

        /// <summary>
        /// Tuple element names do not affect the type, so the same list passed to InitializeAsync
        /// fits here. multidimExtentDef defaults to null.
        /// </summary>
        void OnMultidimensionalRasterSettingsChanged(string[] selectedVariables,
            List<(string, DimensionValue, DimensionValue)> dimensionExtents,
            CIMRasterMultidimensionalExtentDefinition multidimExtentDef = null);
    }
}
