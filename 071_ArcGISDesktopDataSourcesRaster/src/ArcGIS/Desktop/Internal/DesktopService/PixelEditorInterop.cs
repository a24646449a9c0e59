using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	// The pixel editor service's enums and operation parameters (IPixelEditorService), with the
	// members its callers use.

	/// <summary>How SelectPixels picks pixels for a region; no caller names its modes yet.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal enum esriPixelSelectionMode : int
	{
	}

	/// <summary>How a reshape geometry changes the selected region.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal enum esriPixelEditorRegionMode : int
	{
		AddToSelected = 0,
		RemoveFromSelected = 1,
		IntersectWithSelected = 2,
	}

	/// <summary>The data edits DoOperation runs; Noop is an operation not yet set.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal enum esriPixelEditorOperation : int
	{
		Noop = 0,
		esriPixelEditorOperationFillDataCaptureRegion = 1,
		esriPixelEditorOperationPasteDataCaptureRegion = 2,
	}

	/// <summary>
	/// DoOperation's parameters: the region it works on, the layer that data is captured from and
	/// whether (and how wide, in pixels) the pasted edge is blended.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal struct PixelEditorOperationParams
	{
		[MarshalAs(UnmanagedType.I1)]
		public bool Blend;
		public int BlendWidth;
		public int RegionID;
		public LayerURI CaptureFromSourceLayerURI;
	}
}
