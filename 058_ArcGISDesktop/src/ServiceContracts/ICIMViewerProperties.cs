/*
 * Declares a COM interface from which a viewer's settings are read: the camera, a color as red,
 * green, blue and alpha integers, the viewing mode, color settings, the symbol, shape, graphics
 * and spatial reference as strings, and axis, grid, frame and reset flags.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using System.Runtime.InteropServices;

namespace ServiceContracts
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("F8E0FE67-44D4-410C-AF44-73E0FE2E65BA")]
	[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	internal interface ICIMViewerProperties
	{
		/// <summary>
		/// The camera comes back through an out parameter here, whereas ICIMViewer.GetCamera
		/// returns it.
		/// </summary>
		void GetCamera(out CameraInfo pCamera);

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool IsCameraEmpty();

		int GetRed();

		int GetGreen();

		int GetBlue();

		int GetAlpha();

		[return: MarshalAs(UnmanagedType.I4)]
		MapViewingMode GetViewingMode();

		string GetSymbolXml();

		string GetShapeXml();

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool GetShowAxis();

		[return: MarshalAs(UnmanagedType.VariantBool)]
		bool GetResetOnLoad();

		IColorMgmtArgsInterop GetColorSettings();

		bool IsColorSettingsEmpty();

		string GetGraphicsXml();

		string GetSpatialReference();

		bool GetShowGrid();

		bool GetShowFrame();
	}
}
