using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Geodatabase;
using ArcGIS.Desktop.DataSourcesRaster.Georeferencing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Georeferencing;
using ArcGIS.Desktop.Internal.CatalogPresentation.DataPanel;

namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing.BimCadGeorefUtils
{
    /// <summary>
    /// Unknown is for layers whose source is neither CAD nor BIM.
    /// </summary>
    internal enum LayerDataSourceType
    {
        Cad,
        Bim,
        Unknown
    }
}
