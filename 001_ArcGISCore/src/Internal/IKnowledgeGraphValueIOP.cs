/*
 * Declares a COM interface for reading and writing knowledge graph values held behind native
 * handles. Primitive values cross as VARIANTs typed object, each paired with a GraphVarTypeStatus.
 * Geometries, graph values, paths, arrays and graph objects are reached through further handles,
 * with 64-bit unsigned counts and indexes. Named objects, entities and relationships expose IDs,
 * object IDs, type names, labels and origin and destination IDs.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Internal;

#region KnowledgeGraphValueIOP

[ComImport()]
[EditorBrowsable(EditorBrowsableState.Never)]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("d26a4505-0b18-4c74-aeb7-bc81fc701e66")]
internal interface IKnowledgeGraphValueIOP
{
    int KnowledgeGraphValue_GetValueType(IntPtr valueHandle);

    /// <summary>
    /// This and the next three getters share the same trailing parameters. C# fills optional
    /// defaults in at each call site, so callers that omit them pass 0, an empty string and -1.
    /// </summary>
    String KnowledgeGraphValue_GetTimestampOffsetISOString(IntPtr valueHandle, GraphHandleType handleType,
        UInt64 arrayIndex = 0, string key = "", int rowIndex = -1);

    IntPtr KnowledgeGraphValue_GetGeometryValue(IntPtr valueHandle, GraphHandleType handleType,
        UInt64 arrayIndex = 0, string key = "", int rowIndex = -1);

    Object KnowledgeGraphValue_GetBlobValue(IntPtr valueHandle, GraphHandleType handleType,
        UInt64 arrayIndex = 0, string key = "", int rowIndex = -1);

    IntPtr KnowledgeGraphValue_GetGraphValue(IntPtr valueHandle, GraphHandleType handleType,
        UInt64 arrayIndex = 0, string key = "", int rowIndex = -1);
    /// <summary>
    /// These two go the other way: they take a managed value as a VARIANT and return a native
    /// handle.
    /// </summary>
    IntPtr KnowledgeGraphValue_VariantToTimeOffsetHandle(object value);
    IntPtr KnowledgeGraphValue_VariantToBlobHandle(object value);
    object KnowledgeGraphValue_PrimitiveGetValue(IntPtr valueHandle, out GraphVarTypeStatus status);
    UInt64 KnowledgeGraphValue_PathGetEntityCount(IntPtr valueHandle);
    UInt64 KnowledgeGraphValue_PathGetRelationshipCount(IntPtr valueHandle);
    IntPtr KnowledgeGraphValue_PathGetEntity(IntPtr valueHandle, UInt64 index);
    IntPtr KnowledgeGraphValue_PathGetRelationship(IntPtr valueHandle, UInt64 index);
    /// <summary>
    /// Arrays are read by size and 64-bit index. ArraySetValue writes either a VARIANT value or a
    /// handle value with its status, and append is false wherever a caller omits it.
    /// </summary>
    UInt64 KnowledgeGraphValue_ArrayGetSize(IntPtr arrayHandle);

    object KnowledgeGraphValue_ArrayGetValue(IntPtr arrayHandle, UInt64 index,
        out GraphVarTypeStatus value_type);

    void KnowledgeGraphValue_ArraySetValue(IntPtr arrayHandle, UInt64 index, object value,
        IntPtr handle_value, GraphVarTypeStatus status, bool append = false);

    string[] KnowledgeGraphValue_GraphObjectGetKeys(IntPtr objectHandle);

    /// <summary>
    /// Returns all of a graph object's values in one call, with its keys and statuses in two
    /// further out arrays.
    /// </summary>
    object[] KnowledgeGraphValue_GraphObjectGetAll(IntPtr objectHandle, out string[] keys, out GraphVarTypeStatus[] value_types);
    object KnowledgeGraphValue_GraphObjectQueryValue(IntPtr objectHandle, String key,
        out GraphVarTypeStatus value_type);

    void KnowledgeGraphValue_GraphObjectSetValue(IntPtr objectHandle, String key, object value,
        IntPtr handle_value, GraphVarTypeStatus value_type);

    object KnowledgeGraphValue_NamedObjectGetID(IntPtr namedObjectHandle, out GraphVarTypeStatus value_type);

    bool KnowledgeGraphValue_NamedObjectHasObjectID(IntPtr namedObjectHandle);

    Int64 KnowledgeGraphValue_NamedObjectGetObjectID(IntPtr namedObjectHandle);

    string KnowledgeGraphValue_NamedObjectGetTypeName(IntPtr namedObjectHandle);

    string KnowledgeGraphValue_EntityGetLabel(IntPtr entityHandle);

    bool KnowledgeGraphValue_RelationshipHasRelatedEntityIDs(IntPtr relateHandle);

    object KnowledgeGraphValue_RelationshipGetOriginID(IntPtr relateHandle, out GraphVarTypeStatus value_type);

    object KnowledgeGraphValue_RelationshipGetDestinationID(IntPtr relateHandle, out GraphVarTypeStatus value_type);
}

#endregion KnowledgeGraphValueIOP
