/*
 * Drives the oriented imagery viewer from managed code through a COM interface. The calls choose
 * the best and additional images for a selected point, map points between image and ground, draw
 * footprints and overlay graphics, and measure distance, area, height and location on images. They
 * also step through image sequences and video frames and export depth images. Geometries cross as
 * opaque IntPtr handles, and image coordinates as separate X and Y double arrays. Many calls carry
 * a viewer ID and an isScene flag, and several take no input at all, so they act on state left by
 * earlier calls.
 */
namespace ArcGIS.Desktop.Internal.DesktopService;

using System;
using System.ComponentModel;
using ArcGIS.Core.CIM;
using System.Runtime.InteropServices;

[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("D6AEAF94-5212-4945-867F-56A9BD42E50E")]
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
interface IOrientedImageryService
{
	/// <summary>
	/// The where clause, layer URI and selected point handle go to the native side; nothing comes
	/// back through this call.
	/// </summary>
	void GetBestImageAndAdditionalImages(bool isScene, int repositoryID, string layerURI, string whereClause, IntPtr selectedPointGeomHandle);
	void SetCurrentBestImageProperties(double imageHeight, double imageWidth, bool bIsSecondViewerActive);
	void FindSelectedPointOnImage(IntPtr selectedPointGeomHandle);
	void LocateAndDrawGroundPointOnImage(int viewerID, bool isScene, IntPtr groundPointGeomHandle);
	void LocateAndDrawImagePointOnGround(int viewerID, bool isScene, double imagePointX, double imagePointY);
	void SwitchCurrentBestImage(long newImageOID, long oldImageOID, bool bIsSecondViewerActive);
	/// <summary>
	/// The three footprint toggles are ints, not bools, so the native side reads 32-bit values.
	/// </summary>
	void DrawFootprints(int viewerID, bool isScene, int isCurrentFootprintChecked, int isFootprintsChecked, int isCameraLocationsChecked);
	/// <summary>
	/// Takes the points as separate X and Y arrays and returns a VARIANT_BOOL under default
	/// marshalling.
	/// </summary>
	bool UpdateFootprints(bool isScene, bool isZoomPanEvent, double[] pointsX, double[] pointsY);
	/// <summary>
	/// The 360 form takes view angles (yaw, pitch and two fields of view) instead of point arrays.
	/// </summary>
	bool UpdateFootprints360(bool isScene, bool isZoomPanEvent, double yaw,double pitch, double hfov,double vfov);
	void RemoveAllOverlayGraphics(int viewerID);
	void DownloadAttachment(int repositoryID, string layerURI, long objectID, string outImagePath);
	void ExportDepthImage(int repositoryID, string layerURI, string whereClause, string mapURI, MapViewingMode viewingMode, int imageWidth, int imageHeight, int resamplingFactor, string imageBaseName, string exportDirectory);
	void GetFeatureLayerGeometryInCurrentFootprint(bool isScene, IntPtr selectedPointGeomHandle, out IntPtr geomHandleOnImage);
	/// <summary>
	/// The camera locations come back as an array of handles together with object IDs as strings,
	/// whereas SwitchCurrentBestImage takes object IDs as long.
	/// </summary>
	void GetCameraLocationsInCurrentFootprint(bool isScene, out IntPtr[] geomHandleOnImage, out string[] objectIDs);
	/// <summary>
	/// Each of the four measure calls returns a double. The accuracy forms also need the
	/// repository, layer URI and selected point handle, and the area accuracy form adds an image
	/// polygon handle.
	/// </summary>
	double MeasureDistanceForImagePoints(int viewerID, bool isScene, bool isTriangulatedMode, double[] pointsX, double[] pointsY);
	double MeasureDistanceAccuracyForImagePoints(int viewerID, bool isScene, bool isTriangulatedMode, int repositoryID, string layerURI, IntPtr selectedPointGeomHandle, double[] pointsX, double[] pointsY);
	double MeasureAreaForImagePoints(int viewerID, bool isScene, bool isTriangulatedMode, double[] pointsX, double[] pointsY);
	double MeasureAreaAccuracyForImagePoints(int viewerID, bool isScene, bool isTriangulatedMode, int repositoryID, string layerURI, IntPtr selectedPointGeomHandle, IntPtr imagePolygonGeomHandle, double[] pointsX, double[] pointsY);
	void GetCurrentFootprint(out IntPtr geomHandleOnCurrentFootprint);
	string CreateDrawingInfoJSON(int projectID, string mapUri, string featureLayerUri);
	/// <summary>
	/// Returns an angle and a distance through out doubles rather than a height.
	/// </summary>
	void MeasureHeightForImagePoint(int viewerID, bool isScene, double pointX, double pointY, out double angle, out double distance);
	void CorrectHeightForImagePoint(int viewerID, bool isScene, int repositoryID, string layerURI, IntPtr selectedPointGeomHandle, double[] pointsX, double[] pointsY, out double height, out double accuracy);
	void MeasureSurfaceLocationForImagePoint(int viewerID, bool isScene, int repositoryID, string layerURI, IntPtr selectedPointGeomHandle, double  pointX, double pointY, out double accuracy, out IntPtr geomHandleOnImage);
	void MeasureSurfaceLocationAccuracyForImagePoint(int viewerID, bool isScene, bool isTriangulatedMode, int repositoryID, string layerURI, IntPtr selectedPointGeomHandle, double pointX, double pointY, out double xAccuracy, out double yAccuracy, out double zAccuracy);
	/// <summary>
	/// Takes no arguments, so its answer depends on state set by earlier calls.
	/// </summary>
	bool DoesFeatureHasAccuracy();
	/// <summary>
	/// Converts a geometry handle on the image into a handle on the map, with hasZ and the
	/// featureLayerSRS string passed alongside.
	/// </summary>
	void GetGeometryOnGround(bool isScene, bool hasZ, string featureLayerSRS, IntPtr geomHandleOnImage, out IntPtr geomHandleOnMap);
	void GetImagePointsForSecondFeatureUsingImagePointsForFirstFeature(int viewerID, bool isScene, int repositoryID, string layerURI, double[] pointsX, double[] pointsY, out double[] x, out double[] y);
	/// <summary>
	/// Hands back seven measured values through out doubles, from the distance to the angle
	/// accuracy.
	/// </summary>
	void ProcessTriangulatedDistanceResult(int viewerID, bool isScene, int repositoryID, string layerURI, double[] pointsX, double[] pointsY, IntPtr selectedPointGeomHandle, out double distance, out double horizonatlDistance, out double verticalDistance, out double slope, out double aspect, out double accuracy, out double angleAccuracy);
	void ProcessTriangulatedAreaResult(int viewerID, bool isScene, int repositoryID, string layerURI, double[] pointsX, double[] pointsY, IntPtr selectedPointGeomHandle, out double area, out double accuracy);
	/// <summary>
	/// Returns a map geometry handle and an isResultComputed flag through out parameters.
	/// </summary>
	void ProcessTriangulatedLocationResult(int viewerID, bool isScene, int repositoryID, string layerURI, double[] pointsX, double[] pointsY, out IntPtr geomHandleOnMap, out bool isResultComputed);
	/// <summary>
	/// The step here, like the objectID in NavigateInDirection, travels as a string.
	/// </summary>
	void NavigateInSequence(bool isScene, int repositoryID, string layerURI, string whereClause, IntPtr selectedPointGeomHandle, string step);
	void NavigateInDirection(bool isScene, int repositoryID, string layerURI, string whereClause, IntPtr selectedPointGeomHandle, string objectID);
	void ResetMeasurementGraphics();
	/// <summary>
	/// Takes a map URI and a definition query along with the point handle.
	/// UpdateCurrentBestImageUsingVideoFrameOffset takes its offset as a string, while
	/// GetCurrentBestFeatureFrameOffsetFromStart returns one as a double.
	/// </summary>
	void CacheSortedVideoFrameList(bool isScene, int projectID, string mapUri, string defQuery, IntPtr selectedPointGeomHandle);
	void UpdateCurrentBestImageUsingVideoFrameOffset(string offset);
	void ClearVideoFrameCache();
	void GetCurrentBestFeatureFrameOffsetFromStart(out double offsetFromStart);
	void OnVideoPaused(bool isScene, int repositoryID, string layerURI, string whereClause, IntPtr selectedPointGeomHandle);
}
