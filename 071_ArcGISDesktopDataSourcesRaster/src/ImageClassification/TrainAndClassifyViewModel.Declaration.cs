using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using APL = ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    internal partial class TrainAndClassifyViewModel : ImageClassificationContentsProviderBase
    {
    }
}
