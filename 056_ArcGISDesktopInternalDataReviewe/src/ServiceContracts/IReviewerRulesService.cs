/*
 * Declares the managed side of a native COM rules service: callers pass rules as CIM XML strings
 * with layer, workspace and session details, and get back strings, counts or native handles.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;


namespace ServiceContracts
{
  /// <summary>
  /// ComImport with an IUnknown layout binds each call by vtable slot, so member order must match
  /// the native interface; reordering or inserting members shifts every later call.
  /// </summary>
  [ComImport]
  [Guid("C1363ACC-6F4E-4508-A9A4-6F904BD8C455")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IReviewerRulesService
  {
    [return:MarshalAs(UnmanagedType.BStr)]
    string GetRulesXMLFromBatchJob(string[] inputBatchJobPath);
    IntPtr GetTableHandle (string connectionXML);
    /// <summary>
    /// In/Out by ref lets the native side write into the caller's struct, so callers read its
    /// fields after the call.
    /// </summary>
    void GetLRSEventTableInfo(string eventTableConnectionXML, [In, Out, MarshalAs(UnmanagedType.Struct)] ref LRSEventTableInfo oLRSEventTableInfo);
    void GetLRSRouteTableInfo(string routeTableConnectionXML, [In, Out, MarshalAs(UnmanagedType.Struct)] ref LRSRouteTableInfo oLRSRouteTableInfo);
    /// <summary>
    /// VariantBool maps the COM VARIANT_BOOL to a managed bool.
    /// </summary>
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool SaveRulesToMap(int repositoryID, string mapPath, string cimRulesXML);
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool RunRules(string cimRulesXML, string layerURI, string layerConnectionXML,
      string revWorkspaceConnectionFilePath, string layerDefQuery, long sessionID, long[] selectedFeatureIDs,
      ref RunRuleOptions runRuleOptions, out long totalResultsCount);
    IntPtr RunRules2(int repositoryID, string ID, ArcGIS.Desktop.Internal.Mapping.WKSEnvelope mapExtent,
      string cimRulesXML, string[] mapLayerNames, string[] mapLayerURIs, string[] mapLayerConnectionXMLs, string[] mapLayerDefQueries, object[,] selectedFIDsMap,
      ref RunRuleOptions runRuleOptions, string revWorkspaceConnectionFilePath, int sessionID, 
      IRulesExecutionCallback ipRuleExecutionCallback, IRulesProgressCallback ipProgressCallback,
      string logFilePath, string[] workspaceStateInfos);
    bool CancelRuleExecution(IntPtr requestHandle);
    bool CancelAllRuleExecutions();
    string[] GetUnsavedStateInformation(string[] mapLayerConnectionXMLs);
  }

  /// <summary>
  /// C# structs default to sequential layout, so this field order is the layout marshalled by ref
  /// into both RunRules calls.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal struct RunRuleOptions
  {
    public runRulesMode RunRulesMode;
    public runRuleTypes RunRuleTypes;
  }
}
