/*
 * Declares a COM interface for creating joins from a relationship class and for inspecting joined
 * tables through opaque native handles. Each method that returns a table handle also reports
 * through out parameters whether it is a feature class and its extension CLSID. Most of them also
 * report whether it is a route event source.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal;

[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[EditorBrowsable(EditorBrowsableState.Never)]
[ComImport]
[Guid("D4608473-4B04-46B6-BB60-EA92127297B4")]
internal interface IJoinIOP
{
    /// <summary>
    /// The client-side, database and left-outer flags are forwarded as given.
    /// isJoinPerformedOnClientSide reports back where the join was done, the same flag
    /// Join_GetRelQueryTable returns.
    /// </summary>
    IntPtr Join_CreateJoin(IntPtr relationshipClassHandle, bool isJoinForward, IntPtr queryFilterHandle,
        IntPtr selectionHandle, string targetFields,
        bool requireClientSideJoin, bool requireDatabaseJoin, bool openAsLeftOuterJoin,
        out bool isJoinPerformedOnClientSide);

    IntPtr Join_GetRelationshipClass(IntPtr relQueryTableHandle);

    IntPtr Join_GetOriginTable(IntPtr relQueryTableHandle, out bool isFeatureClass,
        out System.Guid extensionCLSID, out bool isRouteEventSource);

    IntPtr Join_GetDestinationTable(IntPtr relQueryTableHandle, out bool isFeatureClass,
        out System.Guid extensionCLSID, out bool isRouteEventSource);

    bool Join_IsJoinedTable(IntPtr tableHandle);

    IntPtr Join_GetJoinedTable(IntPtr relQueryTableHandle, out bool isFeatureClass,
        out System.Guid extensionCLSID);

    int Join_FindFieldIgnoreQualification(IntPtr relQueryTableHandle, string fieldName);

    IntPtr Join_GetTableAssociatedWithField(IntPtr relQueryTableHandle, string fieldName,
        out bool isFeatureClass, out System.Guid extensionCLSID, out bool isRouteEventSource);

    IntPtr Join_GetRelQueryTable(IntPtr tableHandle, out bool isJoinPerformedOnClientSide, out JoinType joinType);

}
