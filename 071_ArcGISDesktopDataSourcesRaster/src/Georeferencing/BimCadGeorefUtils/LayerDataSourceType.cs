/*
 * Kinds of layer data source: Cad, Bim or Unknown. The members take the implicit values 0, 1 and
 * 2.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.DataSourcesRaster.Georeferencing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing.BimCadGeorefUtils
{
    internal enum LayerDataSourceType
    {
        Cad,
        Bim,
        Unknown
    }
}
