/*
 * Declares the native popup service that managed code calls to read, preview and update popup
 * definitions, walk relates and attachments, query knowledge graph and utility network data, and
 * produce HTML output. Targets are named by integer project, layer and viewer IDs together with
 * map paths or map member URIs, and definitions cross the boundary as XML or JSON strings. The
 * methods fill vtable slots in declaration order after IUnknown, so reordering or inserting
 * members breaks every later call. No method uses PreserveSig, so a failure HRESULT from the
 * native side surfaces as a managed exception.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.DesktopService
{
  //
  // Zusammenfassung:
  //     Defines an interface for querying and updating popups
  [ComImport]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("BCC95444-B71B-4A3F-BA65-0475A64782BD")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IPopupService
  {
    /// <summary>
    /// Returns field descriptions and also fills the caller's PopupInfoDescription; the In and Out
    /// attributes make the marshaler copy the callee's changes back into the struct passed by ref.
    /// </summary>
    IFieldInfoInterop[] GetPopupInfo(int projectId, string mapPath, int layerId, bool isFeatureReductionPopup, [In][Out][MarshalAs(UnmanagedType.Struct)] ref PopupInfoDescription popupInfoDescription);

    bool SupportsPopupConfig(int projectId, int mapMemberId);

    void UpdatePopupInfo(int projectId, int layerId, bool isFeatureReductionPopup, string popupInfoXml);

    [return: MarshalAs(UnmanagedType.BStr)]
    string GetDefaultPopupInfo(int projectId, int layerId, bool isFeatureReductionPopup);

    IPopupRelateInfoInterop[] GetRelateInfo(int projectId, int layerId, string mapPath, RelateRole role, bool includeAttachment);

    /// <summary>
    /// Returns nothing directly and yields two results through out parameters for the given
    /// objectIDs: a path ID and an array of related object IDs, both assigned by the callee.
    /// </summary>
    void GetRelatedData(int projectId, int layerId, string mapPath, string relate, string relateTableName, string destCIMPath, long[] objectIDs, out int relatedPathID, out long[] relatedOIDs);

    int SelectRelatedData(int projectId, int layerId, string mapPath, string relate, string relateTableName, string destCIMPath);

    string GetRelatedDatapath(int projectId, int layerId, string mapPath, string relate, string relateTableName, string sourceDataConnectionXML);

    /// <summary>
    /// The result is a two-dimensional SAFEARRAY of VARIANTs, seen here as object[,], for a single
    /// feature ID, so callers must cast each element to its runtime type.
    /// </summary>
    object[,] GetRelatedFeatureData(int projectId, int layerId, int viewerId, string mapPath, string relate, string relateTableName, string destCIMPath, long featureID, string sourceDataConnectionXML);

    object[,] GetRelatedPopupsForNonOIDTable(int projectId, int layerId, int viewerId, string mapPath, string relate, string relateTableName, string destCIMPath, long featureID, string sourceDataConnectionXML);

    bool HasAttachments(int projectId, int layerId);

    /// <summary>
    /// nonImageIconFile is passed by ref, so the callee can replace the caller's string in addition
    /// to returning its own string result.
    /// </summary>
    string LoadAttachment(int projectId, string uriOrDataConnection, long oid, int attachmentId, ref string nonImageIconFile);

    string[] GetAttachmentTableFields(int projectId, int layerId);

    string GetMediaItemOutput(int projectId, int viewerId, int layerId, int featureId, int mediaId);

    string[] GetRelatedSortOrder(int projectId, int layerId);

    void SetRelatedSortOrder(int projectId, int layerId, string[] relatedSortOrder);

    /// <summary>
    /// Returns nothing itself; validity, a service name and two string arrays come back only
    /// through out parameters.
    /// </summary>
    void ValidateAssociateFeatureLayerURI(string uri, out bool isValid, out string serviceName, out string[] serviceNames, out string[] serviceURLs);

    string AddRelatedDatasetToMap(int projectId, string relatedDataConnectionXML, string mapPath);

    IPopupRelateInfoInterop[] GetDBRelateInfo(int projectId, string mapPath, string relatedDataConnectionXML, RelateRole role, bool includeAttachment);

    object[,] GeneratePopupPreview(int projectId, int viewerId, int layerId, string popupXML);

    string GetPanoramaViewerHtmlTemplate();

    string SavePanoramaToHtml(string base64Image);

    string SaveImageToHtml(string imageUrl);

    string ConvertTablePopupElementToHtml(int projectId, int layerId, bool isFeatureReductionPopup, string tableElementXml);

    void SetTheme(PopupTheme theme);

    string[] FormatDateTime(string dateFormat, double[] oaDates, string[] timestampOffsets, string localeName, long suggestedCalendar);

    bool GetIsJavaScriptBlockedByAdmin();

    int GetCEFBitmapSettings(out bool isCustomBitmapDrawing, out int bitmapScalingMode);

    /// <summary>
    /// C# requires the four ref arguments to be assigned before the call, and the callee may
    /// overwrite any of them.
    /// </summary>
    void GetKnowledgeGraphObjectInfo(int projectId, string mapmemberUri, string connectionString, long objectId, ref string typeName, ref bool isEntity, ref string objectIdField, ref string identifier);

    /// <summary>
    /// Takes a callback interface alongside startIndex and count, and returns a SAFEARRAY of
    /// VARIANTs surfaced as object[].
    /// </summary>
    object[] QueryRelatedKnowledgeGraphObjects(int projectId, string mapmemberUri, string connectionString, string typeName, bool isEntity, string identifier, long objectId, long startIndex, long count, bool returnFullObject, IKnowledgeGraphPopupQueryCallback linkChartPopupQueryCallback);

    object[] QueryKnowledgeGraphObjects(string connectionString, string typeName, bool isEntity, string[] identifiers, long startIndex, long count, bool returnFullObject, IKnowledgeGraphPopupQueryCallback linkChartPopupQueryCallback);

    void CancelKnowledgeGraphQuery(int[] queryId);

    object[,] GeneratePopupsWithKnowledgeGraphAttributes(int projectId, string mapPath, string mapMemberUr, string connectionString, string typeName, string shapeField, mitaDorType geomType, string[] attributeNames, object[] attributeValues, bool ignoreHtml);

    long[] QueryFeatureIDs(int projectId, string mapPath, string mapMemberUri, string[] whereClauses);

    void QueryFeatureIDsAndAttributes(int projectId, string mapPath, string mapMemberUri, string identifierField, string whereClause, string[] attributeFields, out long[] featureIds, out string[] identifiers, out string[] groupIdentifiers, out object[] attributes);

    object[,] GetFeaturePopups(int projectId, string mapPath, string mapMemberUri, long[] objectIds, LayerHitResultFlags flags, bool ignoreHtml);

    object[] QueryUtilityNetworkAssociations(int projectId, string mapPath, string mapMemberUr, long featureId);

    object[] GetKnowledgeGraphTypeInfos(int projectId, string mapMemberUri, string connectionString);
    
    /// <summary>
    /// Takes the values as a native property set together with popup JSON and returns the generated
    /// output as a string.
    /// </summary>
    string GeneratePopupOutput(string popupJSON, INativePropertySet propertiesValues);
    
    void GetFloodSimDisplayStrings(out string[] ppKeys, out string[] ppValues);

    /// <summary>
    /// Both outputs are XML strings returned through out parameters, and
    /// GenerateFloodSimElementPopup takes the same two strings back as inputs.
    /// </summary>
    void GetFloodSimPopupInfo(int projectId, string mapPath, int layerId, out string popupInfoXML, out string elementPropsXML);
    
    string GenerateFloodSimElementPopup(int projectId, int layerId, string popupInfoXML, string elementKey, string elementPropsXML, string[] attributeResults);
  }
}
