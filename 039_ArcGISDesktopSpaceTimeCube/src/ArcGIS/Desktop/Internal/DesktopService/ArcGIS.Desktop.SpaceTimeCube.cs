/*
 * Declares, for .NET COM interop, interfaces whose implementations live outside managed code: a
 * module service that hands out chart services, a live chart service, a detached chart service
 * that holds a chart definition, a NetCDF query service and a chart callback, followed by internal
 * enums and one public interface. Because each interface is marked ComImport and
 * InterfaceIsIUnknown, the runtime calls members through vtable slots in declaration order.
 * Members must therefore keep their exact order, signatures and marshaling attributes.
 * IChartsModuleService is where the chart objects are obtained.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO.Compression;
using System.Resources;
using System.Runtime.Versioning;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.DesktopService
{
    /// <summary>
    /// IChartsModuleService
    /// </summary>
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("86726E8F-5601-4215-AC93-61A695BFB8F6")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IChartsModuleService
    {
        /// <summary>
        /// Returns a runtime callable wrapper for a chart service bound to the given repID, path
        /// and chart name; the plain string parameters marshal as BSTR, the default for COM
        /// interface methods.
        /// </summary>
        IChartsService GetChartsService(int repID, string path, string chartName);

        IDisconnectedChartsService GetDisconnectedChartsService(int repID, string path);

        /// <summary>
        /// The result is read as a one-byte value rather than the VARIANT_BOOL default for COM
        /// interfaces, so dropping this attribute would make the runtime read the wrong width.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsLicensed3DAnalyst();

        /// <summary>
        /// Hands back the callback interface declared at the end of this namespace, so managed code
        /// calls its methods on the native object rather than implementing them.
        /// </summary>
        _IChartServiceCallback GetSync();
    }

    /// <summary>
    /// IChartsService
    /// </summary>
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("0B34A20A-A405-4877-9CB3-0F24B9AE9576")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IChartsService
    {
        /// <summary>
        /// Both strings are passed as BSTR, which the interop layer allocates and frees around the
        /// call.
        /// </summary>
        void SetProp(
            [MarshalAs(UnmanagedType.BStr)] string prop,
            [MarshalAs(UnmanagedType.BStr)] string val);

        void CommitChanges();

        void CreateChart(
            [MarshalAs(UnmanagedType.BStr)] string seriesType);

        void DeleteChart();

        /// <summary>
        /// The returned SAFEARRAY of BSTR is converted into a new managed string array.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        string[] QueryChartDataJSON();

        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        string[] QueryUniqueValues(string fieldName);

        /// <summary>
        /// Each flag is sent as a two-byte VARIANT_BOOL, where true is -1 and false is 0; the
        /// result comes back as a VARIANT SAFEARRAY, so each element is a boxed value whose type
        /// depends on its variant type.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        object[] QueryValueRange([MarshalAs(UnmanagedType.VariantBool)] bool bMinX, [MarshalAs(UnmanagedType.VariantBool)] bool bMaxX,
            [MarshalAs(UnmanagedType.VariantBool)] bool bMinY, [MarshalAs(UnmanagedType.VariantBool)] bool bMaxY);

        /// <summary>
        /// The field names array carries no attribute, so it marshals as a SAFEARRAY of BSTR by
        /// default; the result is a VT_BOOL SAFEARRAY converted to bool[].
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BOOL)]
        bool[] ValidateFieldNames(string[] fieldNames);

        void SaveToFile(
            [MarshalAs(UnmanagedType.BStr)] string filePath,
            [MarshalAs(UnmanagedType.BStr)] string contentString);

        void SaveToTable(
            [MarshalAs(UnmanagedType.BStr)] string fullPath,
            [MarshalAs(UnmanagedType.BStr)] string contentString);

        void ApplyTheme([MarshalAs(UnmanagedType.BStr)] string themeName);

        void ApplyThemeFromPath([MarshalAs(UnmanagedType.BStr)] string themePath);

        void SetDefaultTheme([MarshalAs(UnmanagedType.BStr)] string themeName);

        /// <summary>
        /// The row count is a 64-bit unsigned value; declaring it narrower would misread the
        /// returned bits.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U8)]
        ulong GetRowCount();

        void OnChartAdded();

        /// <summary>
        /// The enum is passed as its underlying integer; the unattributed bool flags marshal as
        /// VARIANT_BOOL, the COM interface default.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryStatistics(
             [MarshalAs(UnmanagedType.BStr)]   string valueField,
             [MarshalAs(UnmanagedType.BStr)]  string countField,
             ArcGIS.Core.CIM.ChartDataTransformationType eChartDataTransformationType,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] transformationParameters,
            bool bSelection,
            bool bMedian,
            [MarshalAs(UnmanagedType.BStr)] string seriesID);

        [return: MarshalAs(UnmanagedType.BStr)]
        string QueryChartGraphics(
            [MarshalAs(UnmanagedType.BStr)] string jsonData,
            [MarshalAs(UnmanagedType.BStr)] string jsonMetadata,
            double width,
            double height,
            [MarshalAs(UnmanagedType.BStr)] string exportType);

        /// <summary>
        /// Returns a VT_R8 SAFEARRAY converted into a double array.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)]
        double[] QuerySimpleLinearRegression(
            [MarshalAs(UnmanagedType.BStr)]   string fieldX,
            [MarshalAs(UnmanagedType.BStr)]   string fieldY,
            bool bSelection,
            bool bR2
            );

        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)]
        double[] QueryLeastSquaresFittingRegression(
            [MarshalAs(UnmanagedType.BStr)]   string fieldX,
            [MarshalAs(UnmanagedType.BStr)]   string fieldY,
            bool bSelection,
            bool bR2,
            ArcGIS.Core.CIM.ChartTrendLineFitType eFitType,
               int order
            );

        /// <summary>
        /// With no MarshalAs attribute, this bool is a VARIANT_BOOL, unlike the I1 result of
        /// IsLicensed3DAnalyst.
        /// </summary>
        bool UpdateMapMemberSelection(string selection);

        string GetChartSelection();

        void RemoveSelectionHelper();

        bool IsDBMSEngineEnabled();

        ArcGIS.Core.Data.FieldType QueryExpressionReturnType(string expression);

        /// <summary>
        /// These two methods hold separate, adjacent vtable slots, so neither can be removed or
        /// swapped without shifting every later call.
        /// </summary>
        void OpenChartView();
        void OpenChartViewAndPropertyPane();

        /// <summary>
        /// Object IDs go as a VT_I8 array of 64-bit integers, and coordinates as three separate
        /// VT_R8 arrays.
        /// </summary>
        void AddProfileGraphMouseTrackingMapPGOverlays(int projectID, int mapID, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I8)] long[] oids, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] xs, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] ys, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] zs);

        void RemoveProfileGraphMouseTrackingMapPGOverlays(int projectID, int mapID);

        bool GetProfileGraphIsLineOfSightOutput();

        bool GetProfileGraphHasLineOfSightPointFields();

        /// <summary>
        /// Each out array is allocated by the callee and returned as a new managed array; nothing
        /// the caller held in those variables is sent in.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)]
        double[] GetVerticesActualAndChart(
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I8)] out long[] ppOids,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] out int[] ppPartNums,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] ppXs,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] ppYs,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] ppZs);

    }

    /// <summary>
    /// IDisconnectedChartsService
    /// </summary>
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("6154E523-1DB2-4B11-887A-9DBF614947CC")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IDisconnectedChartsService
    {
        /// <summary>
        /// The seriesType and name are passed as BSTR; the remaining members of this interface work
        /// on the chart definition by series index or as serialized text.
        /// </summary>
        void CreateChart(
            [MarshalAs(UnmanagedType.BStr)] string seriesType,
            [MarshalAs(UnmanagedType.BStr)] string name);

        void AddSeries(
            [MarshalAs(UnmanagedType.BStr)] string seriesType,
            int count);

        void RemoveSeries(int index);

        /// <summary>
        /// The JSON setter and getter are paired, as are the XML setter and getter below; each text
        /// value crosses the boundary as a single BSTR.
        /// </summary>
        void SetChartJSON([MarshalAs(UnmanagedType.BStr)] string jsonCIM);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetChartJSON();

        void SetChartXML([MarshalAs(UnmanagedType.BStr)] string xmlCIM);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetChartXML();
    }

    /// <summary>
    /// INetCDFService
    /// </summary>
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("56AE8D2A-8BEE-45D7-9319-0818AEE57E61")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface INetCDFService
    {
        /// <summary>
        /// Results arrive as a VARIANT SAFEARRAY, so callers must cast each boxed element to its
        /// runtime type.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        object[] GetVariables(string workspacePath);

        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        object[] GetDimensionsForVariable(string workspacePath, string variable, bool bWithCoordVars);

        /// <summary>
        /// Both index parameters are C# long, which is 64 bits wide in the native signature.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        object[] GetValuesByDimIndex(string workspacePath, string variable, long starting_value_index, long dimension_index);

        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        object[] GetValuesForSelectedDimension(string workspacePath, string seldim);

        [return: MarshalAs(UnmanagedType.VariantBool)]
        bool QueryIsDateFieldOrDimension(string workspacePath, string dim);

        ArcGIS.Core.CIM.esriFieldType QueryFieldTypeFieldOrDimension(string workspacePath, string dim);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetValueToDate(string workspacePath, string var, double value);

        [return: MarshalAs(UnmanagedType.R8)]
        double GetDateToValue(string workspacePath, string var, string date);

        /// <summary>
        /// An object parameter with no attribute marshals as a VARIANT, so vValue may carry any
        /// boxed value the VARIANT conversion supports.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I8)]
        long GetIndexFromValue(string workspacePath, string var, object vValue);

        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        object[] GetAttributeValues(string workspacePath, string var, string att);

        [return: MarshalAs(UnmanagedType.BStr)]
        string GetUnitsLabel(string workspacePath, string var);

        /// <summary>
        /// dimNames marshals as a SAFEARRAY of BSTR and dimValues as a SAFEARRAY of VARIANT, both
        /// by default.
        /// </summary>
        void UpdateLayerOrTableByDimensionValues(int repositoryID, string mapPath, string layerPath, string layerName, string[] dimNames, object[] dimValues);
    }

    /// <summary>
    /// _IChartServiceCallback
    /// </summary>
    [ComImport]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Guid("30E74176-4D90-45E1-A6A3-164A97E5EF85")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface _IChartServiceCallback
    {
        /// <summary>
        /// The repository ID is sent as a four-byte integer and the strings as BSTR.
        /// </summary>
        void OnChartCreated(
            [MarshalAs(UnmanagedType.I4)] int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string layerPath,
            [MarshalAs(UnmanagedType.BStr)] string chartName);

        void OnRemoveCharts(
            [MarshalAs(UnmanagedType.I4)] int repositoryID,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]  string[] layerURIs,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] chartNames);

        void OnChartPropertiesChanged(
            [MarshalAs(UnmanagedType.I4)] int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string layerURI,
            [MarshalAs(UnmanagedType.BStr)] string chartName,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] hints);

        /// <summary>
        /// Unlike the bool members of IChartsService, openPropertyPane is marked VariantBool
        /// explicitly.
        /// </summary>
        void OpenChartView([MarshalAs(UnmanagedType.I4)] int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapMemberURI,
            [MarshalAs(UnmanagedType.BStr)] string chartName,
            [MarshalAs(UnmanagedType.VariantBool)] bool openPropertyPane);
    }
}


namespace ArcGIS.Desktop.SpaceTimeCube
{
    #region enumeration
    /// <summary>
    /// Members take implicit values from 0 in declaration order (cell_size is 0, num_loc is 6), so
    /// inserting or reordering members changes any integer already mapped to them.
    /// </summary>
    internal enum CubeProperty
    {
        cell_size,
        cell_units,
        grid_type,
        num_rows,
        num_cols,
        num_obs,
        num_loc
    };

    /// <summary>
    /// Point is 0 and Polygon is 1, by declaration order.
    /// </summary>
    internal enum CubeRepresentation
    {
        Point,
        Polygon
    };

    internal enum CubeType
    {
        SSCube,
        SSPanel
    };

    /// <summary>
    /// Undefined is the last member, value 6.
    /// </summary>
    internal enum FieldNameType
    {
        ValueId,
        EstimatedId,
        AnalysisId,
        ValueId_Analysis,
        ValueId_Analysis_extra,
        DefinedByProperty,
        Undefined
    };

    /// <summary>
    /// These members mix unrelated choices in one enum, with values from RealWorld at 0 to
    /// Allvisiblerangeenableddata at 6.
    /// </summary>
    internal enum GenericOptions
    {
        RealWorld,
        ScreenSpace,
        All,
        SingleSlice,
        Cumulative,
        ThisLayer,
        Allvisiblerangeenableddata
    };

    /// <summary>
    /// Fishnet is 0 and Hexagon is 1; the trailing comma adds no member.
    /// </summary>
    internal enum GridType
    {
        Fishnet,
        Hexagon,
    };
    #endregion enumeration
}

namespace ArcGIS.Desktop.SpaceTimeCube
{
    #region interface
    /// <summary>
    /// Public contract with two members, UpdateValues and GetRefenceName; implementers must provide
    /// both.
    /// </summary>
    public interface ISTCControlInformation
    {
        void UpdateValues();
        string GetRefenceName();
    }
    #endregion Interface
}
