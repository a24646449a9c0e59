/*
 * Declares two COM interfaces for link charts. ILinkChartService creates link chart interop
 * objects; inserts, removes and updates entities, relationships, filter groups and filters; reads
 * and writes whole link chart definitions as payloads; handles GraphML binary references; and adds
 * a link chart to a map. ILinkChartInterop holds a link chart's URI and its filter value sets as
 * an INativePropertySet. Most service calls address their target by repository or project ID, map
 * path and link chart path, matching the arguments of the ILinkChartSync notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[ComImport]
	[Guid("F656B83F-57E9-4588-870A-38FCDB5D283F")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	interface ILinkChartService
	{
		// Factory Methods - create LinkChart interop
		IMapMemberInterop CreateLinkChartInterop();

		/// <summary>
		/// Unlike the parameterless factory above it, this builds an array of interop objects for a
		/// given repository, map and link chart URI; mapPath has no MarshalAs, so it takes the COM
		/// interop string default, BSTR.
		/// </summary>
		IMapMemberInterop[] CreateLinkChartInterops(int repositoryID, string mapPath, [MarshalAs(UnmanagedType.BStr)] string linkChartURI);

		// List of Ids based on the order of incoming entities
		string[] InsertLinkChartEntities(int repositoryID,
										 [MarshalAs(UnmanagedType.BStr)] string mapPath,
										 [MarshalAs(UnmanagedType.BStr)] string linkChartPath,
										 ICIMPayload linkChartEntityPayload);
		/// <summary>
		/// Relationships follow the same pattern as entities: one ICIMPayload in and a string array
		/// out.
		/// </summary>
		string[] InsertLinkChartRelationships(int repositoryID,
											  [MarshalAs(UnmanagedType.BStr)] string mapPath,
											 [MarshalAs(UnmanagedType.BStr)] string linkChartPath,
											 ICIMPayload linkChartRelationshipPayload);
		/// <summary>
		/// Filter groups go in as a string array instead of a payload, and their IDs come back as a
		/// string array.
		/// </summary>
		string[] InsertLinkChartFilterGroups(int repositoryID,
											 [MarshalAs(UnmanagedType.BStr)] string mapPath,
											 [MarshalAs(UnmanagedType.BStr)] string linkChartPath,
											 [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterGroupJsons);
		/// <summary>
		/// Takes filter group IDs next to the filter strings, the same two arrays that
		/// OnInsertLinkChartFilters receives beside the filter IDs.
		/// </summary>
		string[] InsertLinkChartFilters(int repositoryID,
										[MarshalAs(UnmanagedType.BStr)] string mapPath,
										[MarshalAs(UnmanagedType.BStr)] string linkChartPath,
										[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterGroupIds,
										[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterGroupJsons);

		/// <summary>
		/// prepareUndo defaults to false; the C# compiler inserts that default at each call site
		/// that leaves it out, so callers must pass true to set the flag.
		/// </summary>
		void RemoveLinkChartEntities(int repositoryID, 
			[MarshalAs(UnmanagedType.BStr)] string mapPath,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartPaths, 
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartEntityIds,
			bool prepareUndo = false);
		void RemoveLinkChartRelationships(int repositoryID, 
			[MarshalAs(UnmanagedType.BStr)] string mapPath,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartPaths, 
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartRelationshipIds,
			bool prepareUndo = false);
		void RemoveLinkChartFilterGroups(int repositoryID, 
			[MarshalAs(UnmanagedType.BStr)] string mapPath,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartPaths, 
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterGroupIds,
			bool prepareUndo = false);
		// Remove Filters that are part of the FilterGroups, each layer we remove from
		void RemoveLinkChartFilters(int repositoryID, 
			[MarshalAs(UnmanagedType.BStr)] string mapPath,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartPaths, 
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterGroupIds,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterIds,
			bool prepareUndo = false);

		// Multiple Layers to update attributes, bulk or individual attributes
		void UpdateLinkChartProperties(int repositoryID, 
			[MarshalAs(UnmanagedType.BStr)] string mapPath,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartPaths,
			LinkChartProperty[] properties, object[] values);
		/// <summary>
		/// Entity, relationship, filter group and filter updates target a single link chart path,
		/// unlike UpdateLinkChartProperties, which takes several.
		/// </summary>
		void UpdateLinkChartEntityProperties(int repositoryID, 
			[MarshalAs(UnmanagedType.BStr)] string mapPath,
			[MarshalAs(UnmanagedType.BStr)] string linkChartPath,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartEntityIds,
			LinkChartEntityProperty[] properties, object[] values);
		void UpdateLinkChartRelationshipProperties(int repositoryID, 
			[MarshalAs(UnmanagedType.BStr)] string mapPath,
			[MarshalAs(UnmanagedType.BStr)] string linkChartPath,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartRelationshipIds,
			LinkChartRelationshipProperty[] properties, object[] values);
		void UpdateLinkChartFilterGroupProperties(int repositoryID, 
			[MarshalAs(UnmanagedType.BStr)] string mapPath,
			[MarshalAs(UnmanagedType.BStr)] string linkChartPath,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterGroupIds, 
			LinkChartFilterGroupProperty[] properties, object[] values);
		/// <summary>
		/// Filters are addressed by both filter group IDs and filter IDs, as in
		/// RemoveLinkChartFilters.
		/// </summary>
		void UpdateLinkChartFilterProperties(int repositoryID, 
			[MarshalAs(UnmanagedType.BStr)] string mapPath,
			[MarshalAs(UnmanagedType.BStr)] string linkChartPath,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterGroupIds,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartFilterIds,
			LinkChartFilterProperty[] properties, object[] values);
		
		/// <summary>
		/// Reads definitions for several link charts in one call from map path and link chart path
		/// arrays and returns an array of payloads in the chosen format.
		/// </summary>
		ICIMPayload[] QueryLinkChartDefinitions(int projectID, 
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] mapPaths, 
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartPaths, 
			CIMPayloadFormat format);
		/// <summary>
		/// The write counterpart takes the same two path arrays plus the payloads as a SAFEARRAY of
		/// IUnknown pointers.
		/// </summary>
		void UpdateLinkChartDefinitions(int projectID, 
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] mapPaths,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] string[] linkChartPaths,
			[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UNKNOWN)] ICIMPayload[] linkChartPayloads);

		// Graph
		[return: MarshalAs(UnmanagedType.BStr)]
		string CreateBinaryReferenceForGraphML(int projectId,
			[MarshalAs(UnmanagedType.BStr)] string graphMLFilePath
			);
		/// <summary>
		/// Takes a GraphML CIM path instead of the file path used by
		/// CreateBinaryReferenceForGraphML; both return the reference as a BSTR.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetBinaryReferenceForGraphML(int projectId,
			[MarshalAs(UnmanagedType.BStr)] string graphMLCIMPath);

		/// <summary>Adds the link chart of the payload to the map; returns its URI.</summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string AddLinkChart(int projectId, [MarshalAs(UnmanagedType.BStr)] string mapPath, ICIMPayload linkChartPayload);

	}

	[ComImport]
	[Guid("662767CB-ACF0-4BAF-81E6-D42C192AA85C")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	interface ILinkChartInterop
	{
		/// <summary>
		/// The URI is read and written as a BSTR, the same form in which AddLinkChart returns a
		/// link chart URI.
		/// </summary>
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetURI();
		void SetURI([MarshalAs(UnmanagedType.BStr)] string uri);

		// LinkChart is generating INativePropertySet, so using it to be consistant with PropertySet from Entity Table
		INativePropertySet GetFilterValueSets();
		void SetFilterValueSets(INativePropertySet filterValueSets);
	};
}
