/*
 * Declares COM interfaces that managed chart code uses to reach a native charts object. The module
 * service hands out a per-chart service, chosen by repository id, path and chart name, and also a
 * callback object. The chart service covers property setting, commits, data and statistics
 * queries, theming, export and profile-graph helpers. The callback carries chart creation,
 * removal, property-change and view-opening notices. ComImport with fixed Guids binds each
 * interface to a COM type, and EditorBrowsable(Never) hides it from editor completion.
 */
namespace ArcGIS.Desktop.Internal.DesktopService
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("86726E8F-5601-4215-AC93-61A695BFB8F6")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IChartsModuleService
    {
        /// <summary>
        /// These interfaces derive from IUnknown only, so calls bind by vtable slot in declaration
        /// order. Reordering or inserting members here breaks the match with the native object.
        /// </summary>
        ArcGIS.Desktop.Internal.DesktopService.IChartsService GetChartsService(int repID, string path, string chartName);
        ArcGIS.Desktop.Internal.DesktopService.IDisconnectedChartsService GetDisconnectedChartsService(int repID, string path);
        /// <summary>
        /// I1 marshals this return as a one-byte bool. The other bool returns here carry no
        /// MarshalAs and use the default bool marshaling.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I1)]
        bool IsLicensed3DAnalyst();
        ArcGIS.Desktop.Internal.DesktopService._IChartServiceCallback GetSync();
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("0B34A20A-A405-4877-9CB3-0F24B9AE9576")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IChartsService
    {
        /// <summary>
        /// Both the property name and its value travel as strings, so typed values must be
        /// converted to text before the call.
        /// </summary>
        void SetProp(string prop, string val);
        void CommitChanges();
        void CreateChart(string seriesType);
        void DeleteChart();
        /// <summary>
        /// The marshaler turns this SAFEARRAY of BSTR into a managed string array.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] QueryChartDataJSON();
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BSTR)]
        string[] QueryUniqueValues(string fieldName);
        /// <summary>
        /// VT_VARIANT elements come back as object, so callers must check or cast the type of each
        /// returned bound.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_VARIANT)]
        object[] QueryValueRange(bool bMinX, bool bMaxX, bool bMinY, bool bMaxY);
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_BOOL)]
        bool[] ValidateFieldNames(string[] fieldNames);
        void SaveToFile(string filePath, string contentString);
        void SaveToTable(string fullPath, string contentString);
        void ApplyTheme(string themeName);
        void ApplyThemeFromPath(string themePath);
        void SetDefaultTheme(string themeName);
        /// <summary>
        /// U8 matches the 64-bit unsigned count.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U8)]
        ulong GetRowCount();
        void OnChartAdded();
        string QueryStatistics(string valueField, string countField, ArcGIS.Core.CIM.ChartDataTransformationType eChartDataTransformationType, double[] transformationParameters, bool bSelection, bool bMedian, string seriesID);
        string QueryChartGraphics(string jsonData, string jsonMetadata, double width, double height, string exportType);
        double[] QuerySimpleLinearRegression(string fieldX, string fieldY, bool bSelection, bool bR2);
        double[] QueryLeastSquaresFittingRegression(string fieldX, string fieldY, bool bSelection, bool bR2, ArcGIS.Core.CIM.ChartTrendLineFitType eFitType, int order);
        bool UpdateMapMemberSelection(string selection);
        string GetChartSelection();
        void RemoveSelectionHelper();
        bool IsDBMSEngineEnabled();
        ArcGIS.Core.Data.FieldType QueryExpressionReturnType(string expression);
        void OpenChartView();
        void OpenChartViewAndPropertyPane();
        void AddProfileGraphMouseTrackingMapPGOverlays(int projectID, int mapID, long[] oids, double[] xs, double[] ys, double[] zs);
        /// <summary>
        /// Removal takes only the project and map ids, not the oids or coordinates passed to the
        /// add call.
        /// </summary>
        void RemoveProfileGraphMouseTrackingMapPGOverlays(int projectID, int mapID);
        bool GetProfileGraphIsLineOfSightOutput();
        bool GetProfileGraphHasLineOfSightPointFields();
        /// <summary>
        /// The callee fills five out arrays besides the returned one, so one call delivers all six.
        /// </summary>
        double[] GetVerticesActualAndChart(out long[] ppOids, out int[] ppPartNums, out double[] ppXs, out double[] ppYs, out double[] ppZs);
    }

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("30E74176-4D90-45E1-A6A3-164A97E5EF85")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface _IChartServiceCallback
    {
        void OnChartCreated(int repositoryID, string layerPath, string chartName);
        void OnRemoveCharts(int repositoryID, string[] layerURIs, string[] chartNames);
        /// <summary>
        /// Hints arrive as an array of strings, not as a typed enum.
        /// </summary>
        void OnChartPropertiesChanged(int repositoryID, string layerURI, string chartName, string[] hints);
        /// <summary>
        /// The openPropertyPane flag folds into one method the choice that IChartsService splits
        /// between OpenChartView and OpenChartViewAndPropertyPane.
        /// </summary>
        void OpenChartView(int repositoryID, string mapMemberURI, string chartName, bool openPropertyPane);
    }
}
