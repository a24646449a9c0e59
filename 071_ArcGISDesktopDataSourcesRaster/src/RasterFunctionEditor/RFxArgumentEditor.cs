using QuaneniaSoftware.Windows.Controls.SyntaxEditor;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using System.Collections.Generic;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    /// <summary>
    /// Represents a scalar input of a raster function
    /// </summary>
    internal interface IRasterFunctionInputScalar
    {
        /// <summary>
        /// Identifier of the raster input this scalar belongs to, in the same id space the raster
        /// info helper methods take.
        /// </summary>
        long ID { get; }
        string Name { get; }
        /// <summary>
        /// Each element is one scalar value of the input.
        /// </summary>
        double[] Values { get; }
    }

    /// <summary>
    /// Represents a table input of a raster function
    /// </summary>
    internal interface IRasterFunctionInputTable
    {
        string Name { get; }
        IReadOnlyList<Field> GetFields();
    }

    /// <summary>
    /// Provides raster information for the raster function editor
    /// </summary>
    internal interface IRasterInfoHelper
    {
        /// <summary>
        /// Every lookup below is keyed by the raster id that the editor's inputs carry.
        /// </summary>
        RasterInfo GetRasterInfo(long id);
        object GetRasterProperty(long id, string name);
        /// <summary>
        /// Same as the raster property lookup, but scoped to one band chosen by bandIndex.
        /// </summary>
        object GetRasterBandProperty(long id, string name, int bandIndex);
        object GetRasterKeyProperty(long id, string name);
        object GetRasterBandKeyProperty(long id, string name, int bandIndex);
        IRasterFunctionInputTable GetRasterAttributeTable(long id);
        IReadOnlyList<Field> GetRasterAttributeTableFields(long id);
        IReadOnlyList<Field> GetCatalogFieldsIfCollection(long id);
        object[] QueryUniqueValues(long id, string fieldName);
        /// <summary>
        /// Returns the native property set as it is, so callers read its keys themselves.
        /// </summary>
        INativePropertySet QueryRasterSourceInfo(long id);
    }

    /// <summary>
    /// Hosts a syntax editor used for raster function expressions
    /// </summary>
    internal interface ISyntaxEditorHost
    {
        /// <summary>
        /// The host receives the editor instance so it can configure it for expressions.
        /// </summary>
        void SetEditor(SyntaxEditor editor);
        string GetResourceString(string resId);
        /// <summary>
        /// Identifiers offered to the expression editor as the variables that are in scope.
        /// </summary>
        IReadOnlyList<string> GetVariableIdentifiers();
    }

    /// <summary>
    /// Represents the method that handles a change of an argument value
    /// </summary>
    internal delegate void RFxArgumentValueChangedEventHandler(object sender, RFxArgumentValueChangedEventArgs e);

    /// <summary>
    /// Defines the geoprocessing type names of raster function arguments
    /// </summary>
    internal static class RFxGPTypeConstants
    {
        /// <summary>
        /// These strings are matched against argument type names, so changing one changes which
        /// editor an argument gets.
        /// </summary>
        public const string TypeChoiceList = "list";
        public const string TypeTableField = "field";
        public const string TypeConstant = "constant";
        public const string TypeLinearUnit = "linearUnit";
    }

    /// <summary>
    /// Tells whether a clip is defined by a geometry or by another raster.
    /// </summary>
    internal enum esriClipSource
    {
        esriClipSourceGeometry,
        esriClipSourceRaster,
    }
}
