/*
 * Queries and changes a map's selection, highlights and pop-ups on the native side through a
 * public COM interface. OpenQuerySession turns a project ID and map path into an int session ID
 * that most other calls take, and CloseQuerySession ends that session, so those calls belong
 * between the two. Selections move as long arrays of feature IDs or as opaque IntPtr node handles,
 * and pop-ups come back as two-dimensional object arrays. Several calls page through large
 * selections with a start index and a count.
 */
namespace ArcGIS.Desktop.Internal.DesktopService;

using System;
using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using System.Runtime.InteropServices;
using WKSEnvelope = ArcGIS.Desktop.Internal.Mapping.WKSEnvelope;

/// <summary>
/// As an IUnknown-based ComImport interface, each method is bound to a vtable slot by its place in
/// declaration order, not by name. Inserting, removing or reordering members shifts every later
/// slot onto the wrong native method.
/// </summary>
[ComImport]
[Guid("87A23C00-EFF6-41FC-80EF-9220521FB6D9")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
public interface INativeMapQueryService
{
	/// <summary>
	/// Returns the session ID that the calls below take as querySessionID.
	/// </summary>
	int OpenQuerySession(int projectID, string mapPath);
	void CloseQuerySession(int querySessionID);

	/// <summary>
	/// combinationMethod decides how the given IDs merge with the current selection, and
	/// selectionIdentifier travels with them as a plain string.
	/// </summary>
	void SetSelection(int querySessionID, long[] selection, SelectionCombinationMethod combinationMethod, bool overrideSelectRelatedData, bool maintainStandaloneTableSelection, string selectionIdentifier);
	void SetLayerSelection(int querySessionID, int layerID, long[] selection, bool overrideSelectRelatedData);
	/// <summary>
	/// Applies one ID array to several layers at once, where SetLayerSelection takes a single
	/// layer.
	/// </summary>
	void SetBulkLayerSelection(int querySessionID, int[] layerIDs, long[] selection, bool overrideSelectRelatedData);

	void SetSelectableLayers(int querySessionID, int[] layerIDs);
	void SetSelectionMethod(int querySessionID, esriSpatialRelEnum method);

	/// <summary>
	/// PointSelect, BoxSelect and SelectByShape each return an int and merge their hits by
	/// combinationMethod. SelectByShape takes its geometry as XML.
	/// </summary>
	int PointSelect(int querySessionID, double x, double y, double z, SelectionCombinationMethod combinationMethod);
	int BoxSelect(int querySessionID, double xMin, double yMin, double xMax, double yMax, SelectionCombinationMethod combinationMethod);
	int SelectByShape(int querySessionID, string selectionGeometryXml, SelectionCombinationMethod combinationMethod);
	int GetSelectionCount(int querySessionID);
	int GetSelectionCountEx(int querySessionID);
	int GetLayerSelectionCount(int querySessionID, int layerID);
	/// <summary>
	/// startIndex and count page through one layer's selected IDs, and GetLayerSelectionCount gives
	/// the total to page against. For example, with 250 selected and pages of 100, the calls use
	/// startIndex 0, 100 and 200, the last with count 50.
	/// </summary>
	long[] GetSelectedIDs(int querySessionID, int layerID, int startIndex, int count);
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetSelectedFeatures(int querySessionID, int layerID, int startIndex, int count);
	long[] GetSelectionBuffer(int querySessionID);

	/// <summary>
	/// The three IIDNodeSelection calls work on a raw native handle instead of a session ID, so
	/// that handle must still be valid when they are called.
	/// </summary>
	int IIDNodeSelection_GetPointCount(IntPtr iidNodeSelectionHandle, int layerID, int fileID);
	int IIDNodeSelection_GetTotalPointCount(IntPtr iidNodeSelectionHandle, int layerID);
	/// <summary>
	/// Hands back two arrays through out parameters, one of layer IDs and one of point counts.
	/// </summary>
	void IIDNodeSelection_GetLayerIDPointCounts(IntPtr iidNodeSelectionHandle, out int[] layerIDs, out int[] layerPointCounts);

	void ClearSelectionEx(int querySessionId, int layerID);
	/// <summary>
	/// Takes its IDs as long, while the neighbouring calls take int, and returns a raw node handle.
	/// </summary>
	IntPtr GetSelectionExIIDNode(long querySessionID, long layerID);
	/// <summary>
	/// Applies a node handle to the whole session with a combination method;
	/// SetLayerSelectionExIIDNode does the same for one layer.
	/// </summary>
	void SetSelectionExIIDNode(int querySessionID, IntPtr iidNodeHandle, SelectionCombinationMethod combinationMethod, string selectionIdentifier);
	void SetLayerSelectionExIIDNode(int querySessionID, int LayerID, IntPtr iidNodeHandle, SelectionCombinationMethod combinationMethod, string selectionIdentifier);
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetSelectionExtent(int querySessionID, int[] layerIDs);

	/// <summary>
	/// Identifies at a point for one viewer and returns its results as a two-dimensional object
	/// array.
	/// </summary>
	object[,] GetIdentifyPopups(int querySessionID, double pointX, double pointY, int viewerID, bool topmostOnly);
	/// <summary>
	/// Unlike the other pop-up calls, this one takes a repository ID and map path instead of a
	/// session, plus an envelope and explicit IDs.
	/// </summary>
	object[,] GetSelectionPopups(int repositoryId, int viewerID, string mapPath, WKSEnvelope identifyEnv, long[] selection);
	object[,] GetAuxiliaryPopups(int querySessionID, int viewerID, WKSEnvelope identifyEnv);

	void SetStandaloneTableSelection(int querySessionID, int tableID, long[] selection, bool overrideSelectRelatedData);
	int GetStandaloneTableSelectionCount(int querySessionID, int tableID);
	long[] GetStandaloneTableSelectedIDs(int querySessionID, int tableID, int startIndex, int count);

	object[,] GetPopup(int querySessionID, int viewerID, int layerID, long featureID, string popupXML, LayerHitResultFlags flags);
	/// <summary>
	/// featureIDs is marked In, so the marshaller does not copy the array back after the call.
	/// Apart from the ID array, ignoreHtml is the only difference in shape from GetPopup.
	/// </summary>
	object[,] GetPopups(int querySessionID, int viewerID, int layerID, [In] long[] featureIDs, string popupXML, LayerHitResultFlags flags, bool ignoreHtml);

	bool GetIsPointSelection(long querySessionID);

	string[] GetFeatureDisplayNames(long querySessionID, int[] pLayerIds, long[] pOIDs);

	/// <summary>
	/// ClearSelection names the member by an int ID, while SwitchSelection and SelectAll below name
	/// it by a URI string; isLayer travels with each.
	/// </summary>
	void ClearSelection(int querySessionId, int mapMemberId, bool isLayer);
	void SwitchSelection(int querySessionId, string mapMemberURI, bool isLayer);
	void SelectAll(int querySessionId, string mapMemberURI, bool isLayer);

	/// <summary>
	/// The three ref parameters are In, Out, so callers must set them before the call and read them
	/// afterwards. Their values go to the native side, and whatever it writes comes back. The
	/// return value is a raw handle.
	/// </summary>
	IntPtr GetTopmostHitResult(int querySessionId, int targetPCSType, double defaultWorldPointX, double defaultWorldPointY,
		[In, Out] ref int layerId,
		[In, Out] ref long fId,
		[In, Out] ref string fName);


	void ClearMapSelection(int querySessionId);
	long[] GetAuxiliarySelectionBuffer(int querySessionID);
	bool GetIsSelectingRelatedData(long querySessionID);

	long[] GetHighlightBuffer(int querySessionID);
	/// <summary>
	/// GetMapMemberHighlightIDs and SetMapMemberHighlightIDs read and write one layer's highlight
	/// IDs by session and layer ID.
	/// </summary>
	long[] GetMapMemberHighlightIDs(int querySessionID, int layerID);
	void SetMapMemberHighlightIDs(int querySessionID, int layerID, long[] ids);

	/// <summary>
	/// Dataset pop-ups find their source by data connection XML instead of a layer ID. This
	/// single-feature call takes a long session ID, while GetDatasetPopups takes an int.
	/// </summary>
	object[,] GetDatasetPopup(long querySessionID, string dataConnectionXML, long featureID, LayerHitResultFlags flags);
	object[,] GetDatasetPopups(int querySessionID, string dataConnectionXML, [In] long[] featureIDs, LayerHitResultFlags flags, bool ignoreHtml);
	string[] QueryPopupAttributeResults(int querySessionID, int projectID, int layerID, string mapMemberUri);
}
