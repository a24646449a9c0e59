namespace ArcGIS.Desktop.Internal.Mapping;

/// <summary>
/// The numbering starts at 1, so default(NativeColorSpaceType), which is 0, is not a named member.
/// </summary>
public enum NativeColorSpaceType
{
	ColorSpaceTypeRGB = 1,
	ColorSpaceTypeCMYK,
	ColorSpaceTypeHSV,
	ColorSpaceTypeHSL,
	ColorSpaceTypeGray,
	ColorSpaceTypeLAB,
	ColorSpaceTypeXYZ,
	ColorSpaceTypeSpot,
	/// <summary>The color as a CIMRGBColor: the RGB space under the name that the chart pages ask for.</summary>
	NativeColorSpaceType_CIMRGBColor = ColorSpaceTypeRGB,
	/// <summary>The RGB space under the name that the data engineering pane (019) asks for.</summary>
	SRGB = ColorSpaceTypeRGB,
	/// <summary>The RGB space under the names that the suitability comparison's charts (057) ask for.</summary>
	RGB = ColorSpaceTypeRGB,
	enumColorSpaceSRGB = ColorSpaceTypeRGB
}
