using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing
{
    /// <summary>
    /// Defines the available raster function category types.
    /// </summary>
    public enum esriRasterFunctionCategoryType
    {
        /// <summary>
        /// The category is a project category.
        /// </summary>
        Project,

        /// <summary>
        /// The category is a system category.
        /// </summary>
        System,

        /// <summary>
        /// The category is a custom category.
        /// </summary>
        Custom,

        /// <summary>
        /// The category is a user defined system category.
        /// </summary>
        UserDefinedSystem,
    }

    /// <summary>
    /// Defines the available raster function types.
    /// </summary>
    public enum esriRasterFunctionType
    {
        /// <summary>
        /// The item is a raster function.
        /// </summary>
        rasterFunction,

        /// <summary>
        /// The item is a raster function template.
        /// </summary>
        rasterFunctionTemplate,
    }

    /// <summary>
    /// Defines the available gallery view modes.
    /// </summary>
    public enum esriRasterFunctionGalleryViewMode
    {
        /// <summary>
        /// The control is portrayed as part of the raster function management pane.
        /// </summary>
        DockPane,

        /// <summary>
        /// The control is portrayed as part of the raster function editor pane.
        /// </summary>
        FunctionEditor,

        /// <summary>
        /// The control is portrayed inside a task designer.
        /// </summary>
        TaskDesigner,

        /// <summary>
        /// The control is portrayed inside a task viewer.
        /// </summary>
        TaskViewer
    }

}
