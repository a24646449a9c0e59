/*
 * Part of a partial view-model class built on OrthoProdProviderBase that holds a fixed minimum
 * cell-size value and a reference to an OrthoProdPointCloudViewModel.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Layouts;
using ProjectionNames = ArcGIS.Core.Geometry.ProjectionNames;
using SpatialReferenceBuilder = ArcGIS.Core.Geometry.SpatialReferenceBuilder;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class OrthoProdDEMsViewModel : OrthoProdProviderBase
    {
        /// <summary>
        /// Being const, this value is fixed at compile time and cannot be changed at run time.
        /// </summary>
        private const double c_MinCellSize = 0.3;
        /// <summary>
        /// Has no initializer, so it is null until assigned, and code reading it must allow for
        /// that.
        /// </summary>
        private OrthoProdPointCloudViewModel _pointCloudParamsVM;
    }
}
