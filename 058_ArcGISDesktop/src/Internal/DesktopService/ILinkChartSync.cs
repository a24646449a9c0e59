/*
 * Declares a COM interface of notifications about link chart changes, one method per kind of
 * change for entities, relationships, filter groups, filters and link chart properties. Its
 * methods run parallel to the insert, remove and update calls of ILinkChartService, with the same
 * repository ID, map path and ID arrays. Removals span several link charts and also pass
 * IMapMemberInterop objects; insertions and item property changes target one link chart path,
 * while OnLinkChartPropertiesChanged takes several.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;


namespace ArcGIS.Desktop.Internal.DesktopService
{
    [ComImport]
    [Guid("F942EA3D-36D1-454F-B444-13865274F8C5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    interface ILinkChartSync
    {
        /// <summary>
        /// Besides the link chart paths and entity IDs, removals pass a SAFEARRAY of IUnknown
        /// pointers marshalled as IMapMemberInterop, giving the receiver the link chart interop
        /// objects.
        /// </summary>
        void OnRemoveLinkChartEntities(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartPaths,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartEntityIds,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IMapMemberInterop[] linkChartInterops);
        void OnRemoveLinkChartRelationships(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartPaths,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartRelationshipIds,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IMapMemberInterop[] linkChartInterops);
        void OnRemoveLinkChartFilterGroups(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartPaths,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterGroupIds,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IMapMemberInterop[] linkChartInterops);
        /// <summary>
        /// Filters are addressed by filter group IDs together with filter IDs, one more array than
        /// the other removals take.
        /// </summary>
        void OnRemoveLinkChartFilters(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartPaths,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterGroupIds,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterIds,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] IMapMemberInterop[] linkChartInterops);
        /// <summary>
        /// Entity and relationship insertions deliver their content as one ICIMPayload beside the
        /// ID array, while filter group and filter insertions below deliver string arrays instead.
        /// </summary>
        void OnInsertLinkChartEntities(int repositoryID, 
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string linkChartPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartEntityIds, 
            ICIMPayload linkChartEntityXMLs);
        void OnInsertLinkChartRelationships(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string linkChartPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartLinkSetIds, 
            ICIMPayload linkChartRelationshipXMLs);
        void OnInsertLinkChartFilterGroups(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string linkChartPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterGroupIds, 
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterGroupJsons);
        /// <summary>
        /// Filters take three arrays: the owning filter group IDs, the filter IDs and the filter
        /// strings.
        /// </summary>
        void OnInsertLinkChartFilters(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string linkChartPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterGroupIds, 
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterFiltersIds, 
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterJsons);
        /// <summary>
        /// The properties and values arrays carry no MarshalAs attribute, so they take the default
        /// COM interop array marshalling, a SAFEARRAY, while the path array is set explicitly to a
        /// SAFEARRAY of BSTR.
        /// </summary>
        void OnLinkChartPropertiesChanged(int repositoryID, 
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartPaths, 
            LinkChartProperty[] properties, object[] values);
        /// <summary>
        /// Unlike the link chart level change, this and the following property-change notices apply
        /// to items inside the single link chart named by linkChartPath.
        /// </summary>
        void OnLinkChartEntityPropertiesChanged(int repositoryID, 
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string linkChartPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartEntityIds, 
            LinkChartEntityProperty[] property, object[] values);
        void OnLinkChartRelationshipPropertiesChanged(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string linkChartPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartRelationshipIds, 
            LinkChartRelationshipProperty[] properties, object[] values);
        void OnLinkChartFilterGroupPropertiesChanged(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string linkChartPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterGroupIds, 
            LinkChartFilterGroupProperty[] properties, object[] values);
        /// <summary>
        /// Filters are named by group ID and filter ID arrays, matching how
        /// OnRemoveLinkChartFilters and OnInsertLinkChartFilters address them.
        /// </summary>
        void OnLinkChartFilterPropertiesChanged(int repositoryID,
            [MarshalAs(UnmanagedType.BStr)] string mapPath,
            [MarshalAs(UnmanagedType.BStr)] string linkChartPath,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterGroupIds, 
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterIds, 
            LinkChartFilterProperty[] properties, object[] values);
}
}
