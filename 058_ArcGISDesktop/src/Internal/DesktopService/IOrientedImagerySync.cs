/*
 * Exchanges oriented imagery viewer state through a COM interface. The calls cover surface
 * elevation under a geometry handle, the viewer's HTTP server port, the best and additional images
 * as JSON strings, and plotted and selected points. They also cover a cached ground point, the
 * camera heading check, the current footprint and the best image's object ID. Every call returns
 * void, so results come only through out parameters.
 */
namespace ArcGIS.Desktop.Internal.DesktopService;

using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

[ComImport]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
[Guid("CEFE384B-3AB7-45E2-8F51-CA8D651B4784")]
[EditorBrowsableAttribute(EditorBrowsableState.Never)]
interface IOrientedImagerySync
{
	void GetSurfaceElevation(IntPtr handleToGeometry, out double surfaceElevation);
	void GetOrientedImageryViewerHttpServerPort(out int serverPort);
	void SetBestAndAdditionalFeatures(String bestImageJString, String additionalImagesJString, bool bLoadImage);
	void PlotPointOnImage(double imagePointX, double imagePointY, string type);
	void UpdateSelectedPoint(IntPtr handleToGeometry, bool toRedrawGroundPoint);
	void CacheGroundPoint(IntPtr handleToGeometry);
	void ValidateCameraHeadingForBestImage(double cameraHeading);
	void SetCurrentFootprint(IntPtr currentFootprintGeomHandle);
	void SetBestImageObjectID(long objectID);
}
