/*
 * Sets out how the raster function editor, its variables editor and the argument value editors
 * interact. IRFxArgumentsEditor is the host that value editors use to read, set, clear and remove
 * argument values, to open rasters, tables, geometries and scalars as inputs, and to run commands
 * or native calls. Many operations come in a synchronous form and a Task-returning form with the
 * same parameters. The input interfaces describe what an opened raster, geometry or record set can
 * report, and IRFxEditor sets inputs by long ids.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Mapping;

using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
    /// <summary>
    /// Provides necessary interactions between RasterFunctionEditor, RasterFunctionVariablesEditor and arguments value editors.
    /// </summary>
    /// <seealso cref="ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor.IRFxArgumentValueEditor" />
    internal interface IRFxArgumentsEditor
    {
        /// <summary>
        /// Both mode flags are read-only, so an editor can learn the host's mode but cannot change
        /// it.
        /// </summary>
        bool IsDialogMode { get; }
        bool IsTemplateEditMode { get; }

        rstPixelType GetFunctionOutputPixelType();
        void SetFunctionOutputPixelType(rstPixelType pixelType);

        /// <summary>
        /// Values are looked up by argument name and typed as object, so the caller casts the
        /// result itself.
        /// </summary>
        object GetArgumentValue(string name);
        Task<object> GetArgumentValueAsync(string name);

        void SetArgumentValue(string name, object value);
        Task SetArgumentValueAsync(string name, object value);

        /// <summary>
        /// Clearing a value, removing a value and removing the argument are three separate members,
        /// each keyed only by name.
        /// </summary>
        void ClearArgumentValue(string name);
        Task ClearArgumentValueAsync(string name);

        void RemoveArgumentValue(string name);
        Task RemoveArgumentValueAsync(string name);

        void RemoveArgument(string name);
        Task RemoveArgumentAsync(string name);

        /// <summary>
        /// SetBusy and SetDirty have no async form.
        /// </summary>
        void SetBusy(bool busy);
        void SetDirty(bool dirty);

        /// <summary>
        /// OnArgumentValueChanged is a method that takes the name and the value, and it is separate
        /// from the ArgumentValueChanged event declared further down.
        /// </summary>
        void OnArgumentValueChanged(string name, object value);

        /// <summary>
        /// Geometry inputs come from an ItemInfoValue, a layer or an EnvelopeN extent; only the
        /// first two also take isCollection.
        /// </summary>
        IRasterFunctionInputGeometry OpenGeometryInput(ItemInfoValue itemInfo, bool isCollection);
        Task<IRasterFunctionInputGeometry> OpenGeometryInputAsync(ItemInfoValue itemInfo, bool isCollection);

        IRasterFunctionInputGeometry GetGeometryFromLayer(Layer layer, bool isCollection);
        Task<IRasterFunctionInputGeometry> GetGeometryFromLayerAsync(Layer layer, bool isCollection);

        /// <summary>
        /// Raster inputs, like table inputs, can be opened from an ItemInfoValue or from a layer.
        /// </summary>
        IRasterFunctionInputRaster OpenRasterInput(ItemInfoValue itemInfo);
        Task<IRasterFunctionInputRaster> OpenRasterInputAsync(ItemInfoValue itemInfo);

        IRasterFunctionInputRaster OpenLayerAsRasterInput(Layer layer);
        Task<IRasterFunctionInputRaster> OpenLayerAsRasterInputAsync(Layer layer);

        IRasterFunctionInputTable OpenLayerAsTableInput(Layer layer);
        Task<IRasterFunctionInputTable> OpenLayerAsTableInputAsync(Layer layer);

        /// <summary>
        /// A scalar input is built from a double array rather than opened from an item.
        /// </summary>
        IRasterFunctionInputScalar CreateScalarInput(double[] values);
        Task<IRasterFunctionInputScalar> CreateScalarInputAsync(double[] values);

        IRasterFunctionInputTable OpenTableInput(ItemInfoValue itemInfo);
        Task<IRasterFunctionInputTable> OpenTableInputAsync(ItemInfoValue itemInfo);

        IRasterFunctionInputGeometry GetExtentAsGeometry(EnvelopeN extent);
        Task<IRasterFunctionInputGeometry> GetExtentAsGeometryAsync(EnvelopeN extent);

        /// <summary>
        /// Execute takes a command string and an object input and returns object, so both sides
        /// must agree on the types used for each command.
        /// </summary>
        object Execute(string command, object input);
        Task<object> ExecuteAsync(string command, object input);

        /// <summary>
        /// ExecuteNativeCall&lt;T&gt; takes a Func&lt;T&gt; and returns T, so ExecuteNativeCall(()
        /// =&gt; 5) is typed int; the async form returns Task&lt;T&gt;.
        /// </summary>
        T ExecuteNativeCall<T>(Func<T> function);
        Task<T> ExecuteNativeCallAsync<T>(Func<T> function);


        event RFxArgumentValueChangedEventHandler ArgumentValueChanged;

        object GetCurrentValue(string name);
        void SetCurrentValue(string name, object value);
        /// <summary>
        /// GetCurrentName, GetArgumentInfo and SetSynthesizedArgumentValue take the calling editor
        /// as well as the name, while GetCurrentValue and SetCurrentValue take the name alone.
        /// </summary>
        string GetCurrentName(IRFxArgumentValueEditor editor, string name);
        RFxArgumentInfo GetArgumentInfo(IRFxArgumentValueEditor editor, string name);
        void SetSynthesizedArgumentValue(IRFxArgumentValueEditor editor, string name, object value);
        /// <summary>
        /// GetResourceString and GetEnumeration are both keyed by a resource id string;
        /// GetEnumeration returns a read-only list of RasterEnumItemInfo.
        /// </summary>
        string GetResourceString(string resourceId);
        IReadOnlyList<RasterEnumItemInfo> GetEnumeration(string resourceId);
    }

    /// <summary>
    /// Read-only description of a geometry input; its ID is a long, the same type that IRFxEditor's
    /// setters take as sourceId.
    /// </summary>
    internal interface IRasterFunctionInputGeometry
    {
        long ID { get; }
        string Name { get; }
        EnvelopeN Extent { get; }
        mitaDorType ShapeType { get; }
        bool IsFromRaster { get; }
        bool UsingIndividualFeatures { get; }
    }

    /// <summary>
    /// A raster input answers queries about itself, such as bands, wavelengths, statistics,
    /// histograms, key properties, attribute table and unique field values. Each query has a
    /// synchronous and an async form except GetRasterInfo, and ReferencingLayer is the only
    /// property besides ID and Name.
    /// </summary>
    internal interface IRasterFunctionInputRaster
    {
        long ID { get; }
        string Name { get; }
        RasterInfo GetRasterInfo();
        string[] GetRasterBandNames();
        Task<string[]> GetRasterBandNamesAsync();

        double[] GetRasterWavelengths();
        Task<double[]> GetRasterWavelengthsAsync();

        RasterStatistics[] GetRasterStatistics();
        Task<RasterStatistics[]> GetRasterStatisticsAsync();

        RasterHistogram[] GetRasterHistogram();
        Task<RasterHistogram[]> GetRasterHistogramAsync();

        string GetMultidimensionalInfo();
        Task<string> GetMultidimensionalInfoAsync();

        string GetRasterGeodataTransform();
        Task<string> GetRasterGeodataTransformAsync();

        object GetRasterKeyProperty(string name);
        Task<object> GetRasterKeyPropertyAsync(string name);

        /// <summary>
        /// Band key properties take an int band index next to the property name.
        /// </summary>
        object GetRasterBandKeyProperty(string name, int bandIndex);
        Task<object> GetRasterBandKeyPropertyAsync(string name, int bandIndex);

        IRasterFunctionInputTable GetRasterAttributeTable();
        Task<IRasterFunctionInputTable> GetRasterAttributeTableAsync();

        IReadOnlyList<Field> GetRasterAttributeTableFields();
        Task<IReadOnlyList<Field>> GetRasterAttributeTableFieldsAsync();

        IReadOnlyList<Field> GetCatalogFieldsIfCollection();
        Task<IReadOnlyList<Field>> GetCatalogFieldsIfCollectionAsync();

        object[] QueryUniqueValues(string fieldName);
        Task<object[]> QueryUniqueValuesAsync(string fieldName);

        Mapping.BasicRasterLayer ReferencingLayer { get; }
    }

    internal interface IRasterFunctionInputRecordSet
    {
        IList<Field> GetFields();

        IList<Record> GetRecords();

        /// <summary>
        /// Initialize takes the fields and the records together and returns a bool that tells the
        /// caller whether the call succeeded.
        /// </summary>
        bool Initialize(IList<Field> fields, IList<Record> records);
    }

    /// <summary>
    /// Each setter takes a long targetId, an argument name and a long sourceId. SetInputRasters
    /// takes an array of source ids and a bool append instead.
    /// </summary>
    internal interface IRFxEditor
    {
        void SetInputRaster(long targetId, string argName, long sourceId);
        Task SetInputRasterAsync(long targetId, string argName, long sourceId);

        void SetInputRasters(long targetId, string argName, long[] sourceIds, bool append);
        Task SetInputRastersAsync(long targetId, string argName, long[] sourceIds, bool append);

        void SetInputTable(long targetId, string argName, long sourceId);
        Task SetInputTableAsync(long targetId, string argName, long sourceId);

        void SetInputGeometry(long targetId, string argName, long sourceId);
        Task SetInputGeometryAsync(long targetId, string argName, long sourceId);

        /// <summary>
        /// CopyArgumentValues takes the target and source ids, each with its own array of argument
        /// names.
        /// </summary>
        void CopyArgumentValues(long targetId, string[] tgtArgNames, long sourceId, string[] srcArgNames);
        Task CopyArgumentValuesAsync(long targetId, string[] tgtArgNames, long sourceId, string[] srcArgNames);

        /// <summary>
        /// These Open, Create and Get members, and Execute below, repeat those of
        /// IRFxArgumentsEditor with identical signatures.
        /// </summary>
        IRasterFunctionInputRaster OpenRasterInput(ItemInfoValue itemInfo);
        Task<IRasterFunctionInputRaster> OpenRasterInputAsync(ItemInfoValue itemInfo);

        IRasterFunctionInputRaster OpenLayerAsRasterInput(Layer layer);
        Task<IRasterFunctionInputRaster> OpenLayerAsRasterInputAsync(Layer layer);

        IRasterFunctionInputTable OpenTableInput(ItemInfoValue itemInfo);
        Task<IRasterFunctionInputTable> OpenTableInputAsync(ItemInfoValue itemInfo);

        IRasterFunctionInputTable OpenLayerAsTableInput(Layer layer);
        Task<IRasterFunctionInputTable> OpenLayerAsTableInputAsync(Layer layer);

        IRasterFunctionInputScalar CreateScalarInput(double[] values);
        Task<IRasterFunctionInputScalar> CreateScalarInputAsync(double[] values);

        IRasterFunctionInputGeometry OpenGeometryInput(ItemInfoValue itemInfo, bool isCollection);
        Task<IRasterFunctionInputGeometry> OpenGeometryInputAsync(ItemInfoValue itemInfo, bool isCollection);

        IRasterFunctionInputGeometry GetGeometryFromLayer(Layer layer, bool isCollection);
        Task<IRasterFunctionInputGeometry> GetGeometryFromLayerAsync(Layer layer, bool isCollection);

        IRasterFunctionInputGeometry GetExtentAsGeometry(EnvelopeN extent);
        Task<IRasterFunctionInputGeometry> GetExtentAsGeometryAsync(EnvelopeN extent);

        object Execute(string command, object input);
        Task<object> ExecuteAsync(string command, object input);
    }
}
