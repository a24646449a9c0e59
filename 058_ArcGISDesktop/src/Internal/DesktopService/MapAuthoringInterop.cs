using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	// Engine interop types of the map authoring, renderer and voxel services, declared as their
	// callers use them. Where the native values are unknown the enum members are numbered in name
	// order.

	/// <summary>The kind of conversion a map view undergoes (map to scene, basic scene to map type).</summary>
	public enum ConversionType
	{
		ConversionType_MapScene,
		ConversionType_MapType
	}

	/// <summary>The asynchronous filtering a map member container allows.</summary>
	public enum AsyncFilterType
	{
		None
	}

	/// <summary>Which features of a layer the engine returns geometries for.</summary>
	public enum FeaturesSetType
	{
	}

	/// <summary>The export formats the engine writes beside the standard ones.</summary>
	public enum AdvancedExportFormat
	{
		AnimatedGIF,
		AVI,
		m4v,
		MP4,
		PPTX
	}

	/// <summary>Parameters of an export, handed to the engine as a struct.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ExportParameters
	{
	}

	/// <summary>Arguments of the chart renderer min/max calculation, handed by reference.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ChartRendererArgs
	{
	}

	/// <summary>Arguments of an isosurface creation, handed by reference.</summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CreateIsosurfaceArgs
	{
	}
}
