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

	/// <summary>The file types the engine exports a map, layout or report to.</summary>
	public enum AdvancedExportFormat
	{
		AIX,
		AnimatedGIF,
		AVI,
		BMP,
		EMF,
		EPS,
		GIF,
		JPEG,
		m4v,
		MP4,
		PDF,
		PNG,
		PPTX,
		SVG,
		SVGZ,
		TGA,
		TIFF,
		XLSX
	}

	/// <summary>
	/// Parameters of an export, handed to the engine as a struct: the settings of the export format
	/// (Utilities.PopulateExportParameters fills it), the enums as their numbers. Fields a format does
	/// not have keep their defaults.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ExportParameters
	{
		[MarshalAs(UnmanagedType.BStr)] public string outputFileName;
		public double width;
		public double height;
		public int resolution;
		public bool clipToGraphicExtent;
		public bool showSelectionSymbology;
		public int colorMode;
		public int imageCompression;
		public int imageCompressionQuality;
		public int imageQuality;
		public int threshold;
		public bool hasWorldFile;
		public bool hasGeoTiffTags;
		[MarshalAs(UnmanagedType.BStr)] public string geoReferenceMapFrameName;
		public bool transparentBackground;
		public bool hasColorProfile;
		public bool embedFonts;
		public bool fullRasterization;
		public bool convertCharacterMarkerSymbolsToPolygon;
		public bool removeThinLineArtifact;
		public bool includeNonVisibleMapLayers;
		public bool compressVectorGraphics;
		public bool simulateOverprint;
		public bool hasGeoRefInfo;
		public int layersAndAttributes;
		[MarshalAs(UnmanagedType.BStr)] public string password;
		[MarshalAs(UnmanagedType.BStr)] public string masterPassword;
		public uint securityPermission;
		[MarshalAs(UnmanagedType.BStr)] public string title;
		[MarshalAs(UnmanagedType.BStr)] public string author;
		[MarshalAs(UnmanagedType.BStr)] public string subject;
		[MarshalAs(UnmanagedType.BStr)] public string keywords;
		[MarshalAs(UnmanagedType.BStr)] public string languageCode;
		public bool includeAccessibilityTags;
		[MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] public string[] accessibilityReadingOrder;
		public bool autoRowHeight;
		public bool removeVerticalSpace;
		public bool useCellMerging;
		public int sheetOption;
		public bool displayGridLines;
		public bool exportValuesAsText;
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
