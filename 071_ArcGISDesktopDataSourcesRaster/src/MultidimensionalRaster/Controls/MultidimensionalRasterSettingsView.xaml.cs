using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls;

internal partial class MultidimensionalRasterSettingsViewModel : CustomControl, IDisposable
{
}
