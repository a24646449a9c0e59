/*
 * Describes one raster function gallery entry. It gives its ID, whether it is a function or a
 * template, its name, category, full path, number of inputs and the underlying RasterFunctionItem.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Mapping;
using System.Text.Json.Nodes;
using System.Windows;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing
{
    public interface IRasterFunctionItemInfo
    {
        string FunctionID { get; }
        esriRasterFunctionType FunctionItemType { get; }
        string Name { get; }
        string CategoryID { get; }
        string FullPath { get; }
        int NumberOfInputs { get; }
        RasterFunctionItem RasterFunction { get; }
    }
}
