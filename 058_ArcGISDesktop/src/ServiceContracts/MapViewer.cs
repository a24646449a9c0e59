/*
 * Declares two COM interfaces for a viewer. ICIMViewer sets and reads the viewing mode, zoom and
 * camera, and sets the shape, symbol, color settings, graphics and axis, grid and frame display.
 * ICIMViewerNative sets target and source project IDs and resets the camera. LoadSymbol takes an
 * ICIMViewerProperties, from which the viewer can read all of those settings.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("01994282-65EC-437A-B4A6-7DE077AF022E")]
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	internal interface ICIMViewer
	{
		void SetViewingMode([In, MarshalAs(UnmanagedType.I4)] MapViewingMode mode);

		[return: MarshalAs(UnmanagedType.I4)]
		MapViewingMode GetViewingMode();

		void ShowAxis(
						[In, MarshalAs(UnmanagedType.VariantBool)]
						bool showAxis);

		void SetZoom(double zoomValue);

		double GetZoom();

		void SetShape(string shapeXML);

		CameraInfo GetCamera();

		/// <summary>
		/// The C# compiler fills in ignoreLocking's default of false at each call site; the native
		/// side does not supply it.
		/// </summary>
		void GoTo(CameraInfo camera, [In, MarshalAs(UnmanagedType.VariantBool)] bool ignoreLocking = false);

		void LoadSymbol(
						ICIMViewerProperties viewProperties);

		void SetColorSettings(
						IColorMgmtArgsInterop colorMgmtArgsInterop);

		void SetGraphics(
						string graphicArrayXML);

		void ShowGrid(bool showGrid);

		void ShowFrame(bool showFrame);
	}

	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("6BFE8CDF-35E8-4C12-97BA-9C514991CFEB")]
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	internal interface ICIMViewerNative
	{
		void SetTargetProject(
						int projectId);

		void SetSourceProject(
						int projectId);

		void ResetCamera();
	}
}
